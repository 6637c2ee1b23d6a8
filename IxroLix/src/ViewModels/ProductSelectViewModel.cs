/*
 * Backs a product-picking dialog. The constructor receives the candidate list and two close
 * callbacks, and preselects the first product. OK requires a selection before calling BaseOkClose,
 * while Close calls BaseClose directly.
 */
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using IxroLix.CommControls.CMessageBox;
using Models.Commands;

namespace IxroLix.ViewModels
{
    public class ProductSelectViewModel : BaseViewModel
    {
        #region -

        private ObservableCollection<t_bi_product_Model> m_ProductList = new ObservableCollection<t_bi_product_Model>();
        public ObservableCollection<t_bi_product_Model> ProductList
        {
            get { return m_ProductList; }
            set
            {
                m_ProductList = value;
                RaisePropertyChanged("ProductList");
            }
        }

        private t_bi_product_Model m_selectProduct;
        public t_bi_product_Model selectProduct
        {
            get { return m_selectProduct; }
            set
            {
                m_selectProduct = value;
                RaisePropertyChanged("selectProduct");
            }
        }

        #endregion
        #region -

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }

        #endregion

        /// <summary>
        /// The callbacks are stored before the list is loaded. An empty or null list leaves
        /// selectProduct null, so OK shows the selection prompt until the user picks a row.
        /// </summary>
        public ProductSelectViewModel(Action closeAction, Action OkcloseAction, List<t_bi_product_Model> list)
        {
            CloseCommand = new DelegateCommand(closeCommand);
            OKCommand = new DelegateCommand(okCommand);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            ProductList = BaseHelper.ToObservableCollection(list);
            if (ProductList != null && ProductList.Count() > 0)
            {
                selectProduct = ProductList[0];
            }
        }
       
        /// <summary>
        /// Closes through BaseOkClose only when a product is selected; otherwise it shows the
        /// prompt and the dialog stays open.
        /// </summary>
        private void okCommand(Object objpara)
        {
            if (selectProduct == null)
            {
                 CMessageBox.Show("请选择商品", 0, "");
                 return;
            }
            this.BaseOkClose();
        }
        private void closeCommand(object obj)
        {
            this.BaseClose();
        }
    }
}
