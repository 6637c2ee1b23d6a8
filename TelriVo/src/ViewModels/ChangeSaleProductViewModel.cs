/*
 * Fills two product slots, OldProduct for the item being exchanged and NewProduct for its
 * replacement, from barcodes typed into the dialog. Both search commands go through searchProduct,
 * which asks Program's zmmainVeiwModel for the barcode and may open a colour/size picker to
 * complete the match. OK works in steps. A typed barcode that has not yet been resolved to a
 * product is searched first, and OK must then be pressed again. An empty slot sends focus to its
 * input box on thisWin. Identical products are refused, and only a confirmed Yes closes the dialog
 * with OK.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using TelriVo.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace TelriVo.ViewModels
{
    /// <summary>
    /// Dialog for picking the product being exchanged and its replacement, each found by barcode.
    /// </summary>
    public class ChangeSaleProductViewModel : BaseViewModel
    {
        /// <summary>
        /// The dialog window, kept so the view model can move keyboard focus between its old and
        /// new barcode inputs.
        /// </summary>
        ChangeSaleProduct thisWin;
        public ChangeSaleProductViewModel(Action close, Action okclose, ChangeSaleProduct win)
        {
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            OKCommand = new Models.Commands.DelegateCommand(oKCommand);
            SearchOldProductCommand = new Models.Commands.DelegateCommand(searchOldProductCommand);
            SearchNewProductCommand = new Models.Commands.DelegateCommand(searchNewProductCommand);
            _closeAction = close;
            _OkcloseAction = okclose;
            thisWin = win;
        }


        /// <summary>
        /// Starts as an empty model so the barcode input has an object to bind to before any
        /// search. A successful search replaces the whole object.
        /// </summary>
        private Models.DBModels.t_bi_product_Model m_OldProduct = new Models.DBModels.t_bi_product_Model();
        public Models.DBModels.t_bi_product_Model OldProduct
        {
            get
            {
                return m_OldProduct;
            }
            set
            {
                m_OldProduct = value;
                RaisePropertyChanged("OldProduct");
            }
        }

        private Models.DBModels.t_bi_product_Model m_NewProduct = new Models.DBModels.t_bi_product_Model();
        public Models.DBModels.t_bi_product_Model NewProduct
        {
            get
            {
                return m_NewProduct;
            }
            set
            {
                m_NewProduct = value;
                RaisePropertyChanged("NewProduct");
            }
        }

        public Models.Commands.DelegateCommand OKCommand { get; set; }
        public Models.Commands.DelegateCommand CloseCommand { get; set; }
        public Models.Commands.DelegateCommand SearchOldProductCommand { get; set; }
        public Models.Commands.DelegateCommand SearchNewProductCommand { get; set; }


        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// A typical pass takes three presses of OK. The first resolves the old barcode, the second
        /// resolves the new one, and the third compares the two products and asks for confirmation.
        /// </summary>
        private void oKCommand(object obj)
        {
            //先搜索
            if (!string.IsNullOrWhiteSpace(OldProduct.barcode) && (OldProduct == null || string.IsNullOrWhiteSpace(OldProduct.productid)))
            {
                // The method returns even when the search succeeds, so the result is shown to the
                // user before the exchange can be confirmed.
                searchOldProductCommand(null);
                return;
            }
            if (OldProduct == null || string.IsNullOrWhiteSpace(OldProduct.barcode))
            {
                thisWin.inputold.Focus();
                return;
            }

            // Same rule as for the old product: a pending new barcode is looked up before anything
            // is confirmed.
            if (!string.IsNullOrWhiteSpace(NewProduct.barcode) && (NewProduct == null || string.IsNullOrWhiteSpace(NewProduct.productid)))
            {
                searchNewProductCommand(null);
                return;
            }
            if (NewProduct == null || string.IsNullOrWhiteSpace(NewProduct.barcode))
            {
                thisWin.inputNew.Focus();
                return;
            }

            // Products count as the same only when product, color and size all match, so swapping
            // just the color or size is allowed.
            if (OldProduct.productid == NewProduct.productid
                    && OldProduct.colorcode == NewProduct.colorcode
                    && OldProduct.sizecode == NewProduct.sizecode)
            {
                CMessageBox.Show("新旧商品相同\r\n请选择正确的换货商品");
                return;
            }

            // Only an explicit Yes closes with OK.
            if(CMessageBox.Show(Constants.ConfirmSaleChange, "换货处理", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }


            BaseOkClose();
        }

        private void searchOldProductCommand(object obj)
        {
            // A failed lookup leaves OldProduct, including the typed barcode, as it was.
            var _product = searchProduct(OldProduct.barcode);
            if(_product != null)
            {
                OldProduct = _product;
                
                // Focus moves to the new-product input only after the old product is found.
                thisWin.inputNew.Focus();
            }
        }

        private void searchNewProductCommand(object obj)
        {
            // Unlike the old-product search, this one leaves focus where it is.
            var _product = searchProduct(NewProduct.barcode);
            if (_product != null)
            {
                NewProduct = _product;
            }
        }

        /// <summary>
        /// Returns null for a blank barcode or when nothing matches; the barcode is trimmed before
        /// lookup.
        /// </summary>
        private Models.DBModels.t_bi_product_Model searchProduct(string barcode)
        {
            Models.DBModels.t_bi_product_Model product = null;
            if (string.IsNullOrWhiteSpace(barcode))
            {
                return product;
            }

            barcode = barcode.Trim();
            // The lookup itself is delegated to the main view model held by Program.
            product = Program.zmmainVeiwModel.SearchProductByALL(barcode);


            if(product!=null)
            {
                //商品带色码港码
                if (CommBusiness.GetColorSizeFlag() == "1")
                {
                    //隐藏色码为空 且 无默认值 调用色码选择
                    if (product.colorsizeflag != 0 && string.IsNullOrWhiteSpace(product.colorname) && string.IsNullOrWhiteSpace(product.sizename))
                    {
                         // This sale detail is built only to pass the product id to the picker. It
                         // is not kept after the method returns.
                         var currentDetail = new Models.DBModels.t_sale_detail_Model
                            {
                                productid = product.productid
                            };
                            SelectProductColorSize SelectProductColorSize = new SelectProductColorSize(currentDetail, false);
                            // If the picker is cancelled, the product is still returned with blank
                            // colour and size. The slot is filled anyway, and the same-product
                            // check in OK then compares those blank codes.
                            if (!SelectProductColorSize.ShowDialog().GetValueOrDefault())
                            {
                                return product;
                            }
                            var currentproduct = ((SelectProductColorSizeViewModel)SelectProductColorSize.DataContext).CurrentProductColorSize;
                            // If the picker closes with OK but nothing selected, the product is
                            // returned unchanged.
                            if (currentproduct != null)
                            {
                                // The chosen codes are copied onto the product. The same-product
                                // check in OK compares colorcode and sizecode, so they decide
                                // whether a colour or size swap is accepted.
                                product.colorcode = currentproduct.colorcode;
                                product.colorname = currentproduct.colorname;
                                product.sizecode = currentproduct.sizecode;
                                product.sizename = currentproduct.sizename;
                            }
                    }
                }
            }
            
            return product;
        }
    }
}
