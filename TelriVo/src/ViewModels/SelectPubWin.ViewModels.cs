/*
 * Two view models back the product picking dialogs for a sale detail line: one picks a color/size
 * entry, the other picks a size and its prices. Each constructor loads its list from
 * productBusiness for DetailModel.productid, marks the first entry selected, and wires commands
 * that move the selection, commit through BaseOkClose or cancel through BaseClose. On commit, the
 * chosen values are written straight into the t_sale_detail_Model passed in. The color/size model
 * keeps an unfiltered list beside the displayed one. When the system is online, it also loads
 * batch stock on a background delegate call and copies quantities onto matching entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using TelriVo;

namespace TelriVo.ViewModels
{
    #region 颜色尺码
    /// <summary>
    /// Color/size picker. thisWin is kept so the paging commands can drive the window's
    /// ProdColorScroller directly rather than through bindings.
    /// </summary>
    public class SelectProductColorSizeViewModel : BaseViewModel
    {
        private Models.DBModels.t_sale_detail_Model m_DetailModel;
        public Models.DBModels.t_sale_detail_Model DetailModel
        {
            get { return m_DetailModel; }
            set
            {
                m_DetailModel = value;
                RaisePropertyChanged("DetailModel");
            }
        }

        /// <summary>
        /// The setter also raises Title, because the Title getter embeds the current entry's color
        /// and size names.
        /// </summary>
        private Models.DBModels.ProductColorSizeModel m_CurrentProductColorSize;
        public Models.DBModels.ProductColorSizeModel CurrentProductColorSize
        {
            get { return m_CurrentProductColorSize; }
            set
            {
                m_CurrentProductColorSize = value;
                RaisePropertyChanged("CurrentProductColorSize");
                RaisePropertyChanged("Title");
            }
        }

        private ObservableCollection<Models.DBModels.ProductColorSizeModel> m_ProductColorSizeList;
        public ObservableCollection<Models.DBModels.ProductColorSizeModel> ProductColorSizeList
        {
            get { return m_ProductColorSizeList; }
            set
            {
                m_ProductColorSizeList = value;
                RaisePropertyChanged("ProductColorSizeList");
            }
        }

        /// <summary>
        /// Unfiltered list, loaded once in the constructor. LessZeroStockcommand rebuilds the
        /// displayed list from it, and the stock callback writes stockQty onto its items.
        /// </summary>
        private List<Models.DBModels.ProductColorSizeModel> OrgProductColorSizeList;

        private string m_Title = "";
        /// <summary>
        /// The getter rebuilds m_Title from DetailModel.colorsizeflag on every read, so DetailModel
        /// must be set before the view reads it.
        /// </summary>
        public string Title
        {
            get
            {
                if (DetailModel.colorsizeflag == (int)ColorSizeFlagEnum.COLOR)
                {
                    m_Title = "选择颜色";
                }
                else if (DetailModel.colorsizeflag == (int)ColorSizeFlagEnum.SIZE)
                {
                    m_Title = "选择尺码";
                }
                else
                {
                    m_Title = "选择颜色/尺码";
                }

                string cs = "";
                if (CurrentProductColorSize != null)
                {
                    if (!string.IsNullOrWhiteSpace(CurrentProductColorSize.colorname))
                    {
                        cs += CurrentProductColorSize.colorname;
                    }
                    if (!string.IsNullOrWhiteSpace(CurrentProductColorSize.sizename))
                    {
                        // A slash goes in only when a color name is already present. Color "A"
                        // with size "B" gives "prefix:A/B", size alone gives "prefix:B", and with
                        // no current entry the result is the prefix followed by a bare colon.
                        if (!string.IsNullOrWhiteSpace(cs))
                        {
                            cs += "/";
                        }
                        cs += CurrentProductColorSize.sizename;
                    }
                }

                return m_Title + ":" + cs;
            }
            set
            {
                m_Title = value;
                RaisePropertyChanged("Title");
            }
        }

        private Visibility m_ShowStockQty;
        public Visibility ShowStockQty
        {
            get { return m_ShowStockQty; }
            set
            {
                m_ShowStockQty = value;
                RaisePropertyChanged("ShowStockQty");
            }
        }

        /// <summary>
        /// When true, LessZeroStockcommand shows every entry; when false, it hides entries whose
        /// stockQty is negative.
        /// </summary>
        private bool m_LessZeroStockFlag = true;
        public bool LessZeroStockFlag
        {
            get { return m_LessZeroStockFlag; }
            set
            {
                m_LessZeroStockFlag = value;
                RaisePropertyChanged("LessZeroStockFlag");
            }
        }

        /// <summary>
        /// Set once from the constructor. When false, clicking an entry commits at once and OK
        /// copies codes into DetailModel. When true, clicks toggle IsSelected and OK only checks
        /// that something is marked.
        /// </summary>
        private bool MultiSelect = false;

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand KeyLeftCommand { get; set; }
        public DelegateCommand KeyRightCommand { get; set; }
        public DelegateCommand LessZeroStockCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }
        public DelegateCommand SelectColorCommand { get; set; }
        public DelegateCommand KeyUpCommand { get; set; }
        public DelegateCommand KeyDownCommand { get; set; }

        #region 库存
        /// <summary>
        /// Delegate type that lets searchStock run through BeginInvoke off the UI thread, with the
        /// result collected in searchStockAsyncCallBack.
        /// </summary>
        delegate List<Models.DBModels.t_kc_batch_total_Model> SearchProductStockHandler();
        #endregion

        private TelriVo.UI.SelectProductColorSize thisWin;

        public SelectProductColorSizeViewModel(Action close, Action okclose, Models.DBModels.t_sale_detail_Model model, TelriVo.UI.SelectProductColorSize win, bool multiSelect)
        {
            thisWin = win;

            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            KeyLeftCommand = new DelegateCommand(KeyLeftcommand);
            KeyRightCommand = new DelegateCommand(KeyRightcommand);
            LessZeroStockCommand = new DelegateCommand(LessZeroStockcommand);
            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            SelectColorCommand = new DelegateCommand(SelectColorcommand);
            KeyUpCommand = new DelegateCommand(KeyUpcommand);
            KeyDownCommand = new DelegateCommand(KeyDowncommand);

            _closeAction = close;
            _OkcloseAction = okclose;

            MultiSelect = multiSelect;

            this.DetailModel = model;

            // DetailModel must be assigned first because its productid selects the list to load.
            OrgProductColorSizeList = productBusiness.GetProductColorSizeList(this.DetailModel.productid);

            ProductColorSizeList = OrgProductColorSizeList.ToObservableCollection();

            if (ProductColorSizeList.Count() > 0)
            {
                CurrentProductColorSize = ProductColorSizeList[0];
                CurrentProductColorSize.IsSelected = true;
                // rowCount becomes the number of entries sharing the first entry's colorid, so
                // Up/Down step by that count. For example, 5 entries of that color give rowCount
                // 5. With an empty list it keeps its initial 8.
                rowCount = ProductColorSizeList.Where(c => c.colorid == CurrentProductColorSize.colorid).Count();
            }

            //在线模式需显示库存
            if (!CommBusiness.systemParam.IsOnline)
            {
                // Offline mode hides the stock column; online mode leaves ShowStockQty at its
                // default, Visibility.Visible.
                ShowStockQty = Visibility.Collapsed;
            }
            else
            {

                SearchProductStockHandler sh = new SearchProductStockHandler(searchStock);
                // No state object is passed; the callback recovers the delegate from the
                // IAsyncResult itself and runs on a worker thread.
                sh.BeginInvoke(new AsyncCallback(searchStockAsyncCallBack), null);
            }
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// A bound item in obj replaces the current entry before committing, while a null obj, as
        /// passed from SelectColorcommand, commits whatever is current.
        /// </summary>
        private void OKcommand(object obj)
        {
            if (obj != null)
            {
                CurrentProductColorSize = (Models.DBModels.ProductColorSizeModel)obj;
            }
            if (CurrentProductColorSize != null)
            {
                if (!MultiSelect)
                {                    
                    // Codes are copied into the colorid/sizeid fields only when non-blank, so a
                    // size-only product keeps the detail line's existing color, and vice versa.
                    if (!string.IsNullOrWhiteSpace(CurrentProductColorSize.colorcode))
                    {
                        DetailModel.colorid = CurrentProductColorSize.colorcode;
                        DetailModel.colorname = CurrentProductColorSize.colorname;
                    }

                    if (!string.IsNullOrWhiteSpace(CurrentProductColorSize.sizecode))
                    {
                        DetailModel.sizeid = CurrentProductColorSize.sizecode;
                        DetailModel.sizename = CurrentProductColorSize.sizename;
                    }
                }
                else
                {
                    // In multi-select mode, DetailModel is left untouched; with nothing marked, a
                    // message is shown and the dialog stays open.
                    if (ProductColorSizeList.Where(c => c.IsSelected).Count() <= 0)
                    {
                        CommControls.CMessageBox.CMessageBox.Show(Constants.SelectItemFirst, 0);
                        return;
                    }
                }

                //OK操作
                BaseOkClose();
            }
        }

        private void KeyLeftcommand(object obj)
        {
            MoveCurrentColorSize(-1);
        }

        private void KeyRightcommand(object obj)
        {
            MoveCurrentColorSize(1);
        }

        private void KeyUpcommand(object obj)
        {
            // Moves back one color's worth of entries, then scrolls so the page holding the new
            // entry is shown.
            MoveCurrentColorSize(rowCount * (-1));
            GotoCurrentPage();
        }

        private void KeyDowncommand(object obj)
        {
            MoveCurrentColorSize(rowCount);
            GotoCurrentPage();
        }

        private int rowCount = 8;

        /// <summary>
        /// Moves the current entry by num positions, clearing IsSelected on the entry being left
        /// and setting it on the new one. An out-of-range target does nothing: with 10 entries,
        /// position 8 and num 5 give 13, so the selection stays. If the current entry is not in the
        /// displayed list, IndexOf returns -1 and nothing moves.
        /// </summary>
        private void MoveCurrentColorSize(int num)
        {
            if (CurrentProductColorSize == null)
            {
                CurrentProductColorSize = ProductColorSizeList[0];
            }

            int position = ProductColorSizeList.IndexOf(CurrentProductColorSize);
            if (position >= 0)
            {
                int newposition = position + num;
                if (newposition >= 0 && newposition < ProductColorSizeList.Count())
                {
                    if (CurrentProductColorSize.IsSelected)
                    {
                        CurrentProductColorSize.IsSelected = false;
                    }
                    CurrentProductColorSize = ProductColorSizeList[newposition];
                    CurrentProductColorSize.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Replaces the displayed collection rather than filtering in place, so the current entry
        /// may drop out of it; arrow keys then do nothing until another entry is picked.
        /// </summary>
        private void LessZeroStockcommand(object obj)
        {
            if (LessZeroStockFlag)
            {
                ProductColorSizeList = OrgProductColorSizeList.ToObservableCollection();
            }
            else
            {
                ProductColorSizeList = OrgProductColorSizeList.Where(c => c.stockQty >= 0).ToObservableCollection();
            }
        }

        private void PageUpcommand(object obj)
        {
            // Pages by one viewport height from the current offset.
            double currentVScroly = thisWin.ProdColorScroller.VerticalOffset;
            double viewheight = thisWin.ProdColorScroller.ViewportHeight;

            thisWin.ProdColorScroller.ScrollToVerticalOffset(currentVScroly - viewheight);
        }

        private void PageDowncommand(object obj)
        {
            double currentVScroly = thisWin.ProdColorScroller.VerticalOffset;
            double viewheight = thisWin.ProdColorScroller.ViewportHeight;

            thisWin.ProdColorScroller.ScrollToVerticalOffset(currentVScroly + viewheight);
        }

        /// <summary>
        /// Toggles the clicked entry, then applies the OverStockPerSale rule to it, and in
        /// single-select mode commits it.
        /// </summary>
        private void SelectColorcommand(object obj)
        {
            Models.DBModels.ProductColorSizeModel psmodel = (Models.DBModels.ProductColorSizeModel)obj;

            if(psmodel == null)
            {
                return;
            }
            CurrentProductColorSize = psmodel;

            if (CurrentProductColorSize.IsSelected)
            {
                CurrentProductColorSize.IsSelected = false;
            }
            else
            {
                CurrentProductColorSize.IsSelected = true;
            }

            // Value "3" forbids selling below zero stock: the message is shown and the whole
            // dialog is cancelled through BaseClose, even if other entries were marked. "2" only
            // warns and carries on; any other value skips the check.
            if (CommBusiness.systemParam.OverStockPerSale == "3")
            {
                if(CurrentProductColorSize.stockQty < 0)
                {
                    CommControls.CMessageBox.CMessageBox.Show("库存不足，不允许销售！", 0);
                    BaseClose();
                    return;
                }
            }
            else if (CommBusiness.systemParam.OverStockPerSale == "2")
            {
                if (CurrentProductColorSize.stockQty < 0)
                {
                    CommControls.CMessageBox.CMessageBox.Show("库存不足，请及时补货！", 0);
                }
            }

            // In single-select mode the click commits at once, even if the toggle just cleared
            // IsSelected on that entry.
            if (!MultiSelect)
            {
                OKcommand(null);
            }
        }

        /// <summary>
        /// Scrolls to the page containing the current entry, using a page of 6 rows of rowCount
        /// entries and a fixed 430 scroll units per page.
        /// </summary>
        private void GotoCurrentPage()
        {
            int pcount = 6 * rowCount;

            // The 1-based position is integer-divided by the page size. With rowCount 8, the page
            // holds 48 entries: index 46 gives 47/48 = 0 and offset 0, while index 47 gives 48/48
            // = 1 and offset 430.
            int clocintion = ProductColorSizeList.IndexOf(CurrentProductColorSize) + 1;

            int page = clocintion / pcount;//前几页

            double b = page * 430;// 滚动

            thisWin.ProdColorScroller.ScrollToVerticalOffset(b);
        }

        #region 库存
        private List<Models.DBModels.t_kc_batch_total_Model> searchStock()
        {
            // Builds a quoted SQL string literal with single quotes doubled; a null productid
            // becomes an empty literal.
            string strPro = "'" + (DetailModel.productid ?? "").Replace("'", "''") + "'";

            Models.DBModels.BusunessResult result = stockBusiness.QueryBatchStockList(strPro);

            // A failed query yields null, which the callback treats as nothing to update.
            if (result.Success)
            {
                return (List<Models.DBModels.t_kc_batch_total_Model>)result.Data;
            }
            return null;
        }

        private void searchStockAsyncCallBack(IAsyncResult result)
        {
            if (result == null) return;

            // The delegate is recovered from the remoting AsyncResult so EndInvoke can be called
            // on the same instance; that call returns the list and rethrows any exception from
            // searchStock.
            SearchProductStockHandler handler = (SearchProductStockHandler)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate;

            List<Models.DBModels.t_kc_batch_total_Model> stocklist = handler.EndInvoke(result);

            if (stocklist == null) return;

            foreach (var item in OrgProductColorSizeList)
            {
                // Stock rows match on product, with the entry's colorcode and sizecode compared
                // against the row's colorid and sizeid. The first match wins, and entries with no
                // match keep their current stockQty.
                Models.DBModels.t_kc_batch_total_Model stm = stocklist.FirstOrDefault(c => c.productid == item.productid && c.colorid == item.colorcode && c.sizeid == item.sizecode);

                if (stm != null)
                {
                    item.stockQty = stm.qty;

                    //同时更新
                    int position = ProductColorSizeList.IndexOf(item);
                    // The displayed list may be a filtered collection that lacks this entry, so it
                    // is only updated when IndexOf finds it.
                    if (position >= 0)
                    {
                        ProductColorSizeList[position].stockQty = stm.qty;
                    }
                }
            }
        }
        #endregion
    }
    #endregion

    #region 尺码
    /// <summary>
    /// Size picker for a sale line. It has no stock lookup, multi-select or paging; OK copies the
    /// chosen size's name and prices into the line.
    /// </summary>
    public class SelectProductSizeViewModel : BaseViewModel
    {
        private Models.DBModels.t_sale_detail_Model DetailModel;
        private ObservableCollection<Models.DBModels.t_bi_product_size_Model> m_ProductSizeList;
        public ObservableCollection<Models.DBModels.t_bi_product_size_Model> ProductSizeList
        {
            get { return m_ProductSizeList; }
            set
            {
                m_ProductSizeList = value;
                RaisePropertyChanged("ProductSizeList");
            }
        }
        /// <summary>
        /// Public field with no change notification, so the view is not told when it changes.
        /// </summary>
        public Models.DBModels.t_bi_product_size_Model CurrentProductSize;

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand KeyLeftCommand { get; set; }
        public DelegateCommand KeyRightCommand { get; set; }

        public SelectProductSizeViewModel(Action close, Action okclose, Models.DBModels.t_sale_detail_Model model)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            KeyLeftCommand = new DelegateCommand(KeyLeftcommand);
            KeyRightCommand = new DelegateCommand(KeyRightcommand);

            _closeAction = close;
            _OkcloseAction = okclose;

            this.DetailModel = model;

            ProductSizeList = productBusiness.GetProductSizeList(DetailModel.productid).ToObservableCollection();

            if (ProductSizeList.Count() > 0)
            {
                CurrentProductSize = ProductSizeList[0];
                CurrentProductSize.IsSelected = true;
            }
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// Writes sizename into specid and sellprice into both sellprice and rrprice. When
        /// ProductInfo exists, it always copies sellprice and minsellprice.
        /// </summary>
        private void OKcommand(object obj)
        {
            if (obj != null)
            {
                CurrentProductSize = (Models.DBModels.t_bi_product_size_Model)obj;
            }
            if (CurrentProductSize != null)
            {
                DetailModel.specid = CurrentProductSize.sizename;
                DetailModel.sellprice = CurrentProductSize.sellprice;
                DetailModel.rrprice = CurrentProductSize.sellprice;

                if (DetailModel.ProductInfo != null)
                {
                    DetailModel.ProductInfo.sellprice = CurrentProductSize.sellprice;

                    DetailModel.ProductInfo.minsellprice = CurrentProductSize.minsellprice;

                    // The mprice values are copied only when positive. A size with mprice2 of 0
                    // therefore leaves ProductInfo.mprice2 at the product's existing value.
                    if (CurrentProductSize.mprice1 > 0)
                    {
                        DetailModel.ProductInfo.mprice1 = CurrentProductSize.mprice1;
                    }

                    if (CurrentProductSize.mprice2 > 0)
                    {
                        DetailModel.ProductInfo.mprice2 = CurrentProductSize.mprice2;
                    }

                    if (CurrentProductSize.mprice3 > 0)
                    {
                        DetailModel.ProductInfo.mprice3 = CurrentProductSize.mprice3;
                    }

                    
                }

                //OK操作
                BaseOkClose();
            }
        }

        /// <summary>
        /// Unlike the color/size picker, this stops at the first entry, and it re-marks the current
        /// entry selected even when nothing moves. At position 0, the selection stays put and
        /// IsSelected is set true.
        /// </summary>
        private void KeyLeftcommand(object obj)
        {
            if (CurrentProductSize == null)
            {
                CurrentProductSize = ProductSizeList[0];
            }

            int position = ProductSizeList.IndexOf(CurrentProductSize);

            if (position > 0)
            {
                if (CurrentProductSize.IsSelected)
                {
                    CurrentProductSize.IsSelected = false;
                }
                CurrentProductSize = ProductSizeList[position - 1];
            }
            CurrentProductSize.IsSelected = true;
        }

        private void KeyRightcommand(object obj)
        {
            if (CurrentProductSize == null)
            {
                CurrentProductSize = ProductSizeList[0];
            }

            int position = ProductSizeList.IndexOf(CurrentProductSize);

            // At the last entry the selection stays. If the current entry is missing from the
            // list, position -1 passes this check and the selection jumps to index 0.
            if (position < ProductSizeList.Count() - 1)
            {
                if (CurrentProductSize.IsSelected)
                {
                    CurrentProductSize.IsSelected = false;
                }
                CurrentProductSize = ProductSizeList[position + 1];
            }
            CurrentProductSize.IsSelected = true;
        }
    }
    #endregion
}
