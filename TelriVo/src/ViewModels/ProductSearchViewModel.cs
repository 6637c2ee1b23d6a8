/*
 * View model for a product lookup screen that searches products, shows them in pages of pageSize
 * rows, and shows stock for the selected product. When the app is online and
 * ShowNotZeroStockProduct is "1", the search asks the server one page at a time. Otherwise it
 * filters the main view model's DataTable on a worker thread. If that finds nothing, it tries the
 * barcode, color-code and size-code lookups in turn. searchCommand sets getFromServer,
 * serverSearchCode and drLocalProducts, and ShowPage reads them on every page change, so a search
 * must run before paging. Selecting a product resets the tabs and, when online, loads its stock
 * asynchronously. Stock for this store is kept apart from stock in other warehouses, and products
 * with color/size variants get a variant list with a quantity on each row.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class ProductSearchViewModel : BaseViewModel
    {
        private string m_InputCode = "";

        /// <summary>
        /// 输入的代码
        /// </summary>
        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        private bool m_ShowNumKeyboard;

        /// <summary>
        /// 数字键盘显示
        /// </summary>
        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        private ObservableCollection<t_bi_product_Model> m_ProductList = new ObservableCollection<t_bi_product_Model>();

        /// <summary>
        /// 商品列表
        /// </summary>
        public ObservableCollection<t_bi_product_Model> ProductList
        {
            get { return m_ProductList; }
            set
            {
                m_ProductList = value;
                RaisePropertyChanged("ProductList");
            }
        }

        private t_bi_product_Model m_SelectedProduct;

        /// <summary>
        /// 选中的商品
        /// </summary>
        public t_bi_product_Model SelectedProduct
        {
            get { return m_SelectedProduct; }
            set
            {
                m_SelectedProduct = value;
                RaisePropertyChanged("SelectedProduct");
            }
        }

        private sys_store_Model m_StorageModelBySelf;

        /// <summary>
        /// 商品的本仓库库存
        /// </summary>
        public sys_store_Model StorageModelBySelf
        {
            get { return m_StorageModelBySelf; }
            set
            {
                m_StorageModelBySelf = value;
                RaisePropertyChanged("StorageModelBySelf");
            }
        }

        private ObservableCollection<sys_store_Model> m_StorageList = new ObservableCollection<sys_store_Model>();

        /// <summary>
        /// 其他仓库的库存
        /// </summary>
        public ObservableCollection<sys_store_Model> StorageList
        {
            get { return m_StorageList; }
            set
            {
                m_StorageList = value;
                RaisePropertyChanged("StorageList");
            }
        }

        /// <summary>
        /// Filled only in color/size mode, from the store query in the constructor.
        /// </summary>
        private ObservableCollection<object> m_StoreList = new ObservableCollection<object> { };

        /// <summary>
        /// 分子公司list
        /// </summary>
        public ObservableCollection<object> StoreList
        {
            get { return m_StoreList; }
            set
            {
                m_StoreList = value;
                RaisePropertyChanged("StoreList");
            }
        }

        /// <summary>
        /// Set to the value from CommBusiness.GetSID() in color/size mode. searchStock passes it as
        /// a string to the batch stock query.
        /// </summary>
        private int m_SelectedStoreID;
        /// <summary>
        /// 选中的分子公司
        /// </summary>
        public int SelectedStoreID
        {
            get { return m_SelectedStoreID; }
            set
            {
                m_SelectedStoreID = value;
                RaisePropertyChanged("SelectedStoreID");
            }
        }

        private int m_TabSelectedIndex;

        /// <summary>
        /// 选择的TAB
        /// </summary>
        public int TabSelectedIndex
        {
            get { return m_TabSelectedIndex; }
            set
            {
                m_TabSelectedIndex = value;
                RaisePropertyChanged("TabSelectedIndex");
            }
        }

        private Visibility m_InPriceVisibility;

        /// <summary>
        /// 进货价格可见状态
        /// </summary>
        public Visibility InPriceVisibility
        {
            get { return m_InPriceVisibility; }
            set
            {
                m_InPriceVisibility = value;
                RaisePropertyChanged("InPriceVisibility");
            }
        }

        /// <summary>
        /// Replaced, not only cleared, on each selection in color/size mode.
        /// searchStockAsyncCallBack writes quantities into the rows it holds at that moment.
        /// </summary>
        private ObservableCollection<ProductColorSizeModel> m_ProductColorSizeList;

        /// <summary>
        /// 商品颜色尺码List
        /// </summary>
        public ObservableCollection<ProductColorSizeModel> ProductColorSizeList
        {
            get { return m_ProductColorSizeList; }
            set
            {
                m_ProductColorSizeList = value;
                RaisePropertyChanged("ProductColorSizeList");
            }
        }

        private Visibility m_OtherStockVisibility;

        /// <summary>
        /// 其他仓库库存界面可见性
        /// </summary>
        public Visibility OtherStockVisibility
        {
            get { return m_OtherStockVisibility; }
            set
            {
                m_OtherStockVisibility = value;
                RaisePropertyChanged("OtherStockVisibility");
            }
        }

        private Visibility m_StoreVisibility = Visibility.Collapsed;

        /// <summary>
        /// 总支店可见性
        /// </summary>
        public Visibility StoreVisibility
        {
            get { return m_StoreVisibility; }
            set
            {
                m_StoreVisibility = value;
                RaisePropertyChanged("StoreVisibility");
            }
        }

        /// <summary>
        /// "1" means only stocked products are wanted. When the app is online, this sends searches
        /// to the server and shows the stock column.
        /// </summary>
        string m_ShowNotZeroStockProduct = "0";
        public string ShowNotZeroStockProduct
        {
            get
            {
                return m_ShowNotZeroStockProduct;
            }

            set
            {
                m_ShowNotZeroStockProduct = value;
                RaisePropertyChanged("ShowNotZeroStockProduct");
            }
        }

        /// <summary>
        /// 搜索总条数
        /// </summary>
        private int m_TotalRowCount;
        /// <summary>
        /// Set only when page 1 is shown and kept for later pages. It is the basis of totalPage.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return m_TotalRowCount;
            }

            set
            {
                m_TotalRowCount = value;
                RaisePropertyChanged("TotalRowCount");
            }
        }

        /// <summary>
        /// Held as text but read back with int.Parse by the paging commands, so it must always hold
        /// digits. The initial "0" makes both paging commands do nothing until a search has run.
        /// </summary>
        string m_currentPage = "0";
        /// <summary>
        /// 当前页
        /// </summary>
        public virtual string currentPage
        {
            get
            {
                return m_currentPage;
            }

            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }
        }

        string m_totalPage = "0";
        /// <summary>
        /// 共有页
        /// </summary>
        public virtual string totalPage
        {
            get
            {
                return m_totalPage;
            }

            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");
            }
        }

        /// <summary>
        /// Rows per page for both the server and local paths. 10 means page 2 shows rows 10 to 19.
        /// </summary>
        public int pageSize = 10;

        /// <summary>
        /// Chosen again by every search and read by every ShowPage call. It keeps paging on the
        /// same source the last search used.
        /// </summary>
        private bool getFromServer = false;
        /// <summary>
        /// Term of the last server search, kept for paging after the input is cleared.
        /// </summary>
        private string serverSearchCode = "";
        /// <summary>
        /// Rows matched by the last local search. The local branch of ShowPage indexes into this
        /// array and uses its length as the row count.
        /// </summary>
        private DataRow[] drLocalProducts;

        private Visibility m_StockVisibility = Visibility.Collapsed;

        /// <summary>
        /// 库存可见性
        /// </summary>
        public Visibility StockVisibility
        {
            get { return m_StockVisibility; }
            set
            {
                m_StockVisibility = value;
                RaisePropertyChanged("StockVisibility");
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 查询按钮
        /// </summary>
        public DelegateCommand SearchCommand { get; set; }

        /// <summary>
        /// 快捷销售按钮
        /// </summary>
        public DelegateCommand GoToSaleCommand { get; set; }

        /// <summary>
        /// TAB修改按钮
        /// </summary>
        public DelegateCommand TabChangeCommand { get; set; }

        /// <summary>
        /// 数字框挑降按钮
        /// </summary>
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }

        /// <summary>
        /// 数据列表选择
        /// </summary>
        public DelegateCommand SelectionChangedCommand { get; set; }

        /// <summary>
        /// 关闭数字标签
        /// </summary>
        public DelegateCommand BtCloseCommand { get; set; }

        /// <summary>
        /// 文本框变化
        /// </summary>
        public DelegateCommand TagTextChangedCommand { get; set; }
        public DelegateCommand SearchColorSizeStockCommand { get; set; }
        /// <summary>
        /// 上一页
        /// </summary>
        public DelegateCommand PageUpCommand { get; set; }
        /// <summary>
        /// 下一页
        /// </summary>
        public DelegateCommand PageDownCommand { get; set; }
        /// <summary>
        /// 显示库存不为零的
        /// </summary>
        public DelegateCommand ShowNotZeroStockClickCommand { get; set; }
        /// <summary>
        /// Called at the end of each successfully shown page to put focus on the grid's first row.
        /// </summary>
        Action datagridFocusFirstRow;
        /// <summary>
        /// 构造器
        /// </summary>
        /// DataGrid.SelectedIndex = 0,无法更改分页列表焦点，改成此委托
        public ProductSearchViewModel(Action actFocusFirstRow)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            SearchCommand = new DelegateCommand(searchCommand);
            GoToSaleCommand = new DelegateCommand(goToSaleCommand);
            TabChangeCommand = new DelegateCommand(tabChangeCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            SelectionChangedCommand = new DelegateCommand(selectionChangedCommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            TagTextChangedCommand = new DelegateCommand(tagTextChangedCommand);
            SearchColorSizeStockCommand = new DelegateCommand(searchColorSizeStockCommand);
            PageUpCommand = new DelegateCommand(pageUpCommand);
            PageDownCommand = new DelegateCommand(pageDownCommand);
            ShowNotZeroStockClickCommand = new DelegateCommand(showNotZeroStockClickCommand);
            datagridFocusFirstRow = actFocusFirstRow;
            // The purchase price stays visible only for users whose newinpriceflag is exactly 1.
            if (Program.systemParam.SysUserModel.newinpriceflag != 1)
            {
                InPriceVisibility = Visibility.Collapsed;
            }

            // A color/size flag of "1" turns on store selection, which the batch stock query
            // needs.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                SelectedStoreID = CommBusiness.GetSID();
                StoreList = BaseHelper.ToObservableCollection<object>(storeBusiness.QueryStoreList<sys_store_Model>());
            }

            // A store whose id differs from its spid, and whose storestockflag is not 1, may not
            // see other warehouses' stock. Both panels are hidden for it.
            if (Program.systemParam.StoreInfo.id != Program.systemParam.StoreInfo.spid
                && Program.systemParam.StoreInfo.storestockflag != 1)
            {
                OtherStockVisibility = Visibility.Collapsed;
                StoreVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Empties only the two lists. Paging state, the selection and the cached local rows are
        /// left as they are.
        /// </summary>
        public void Disposed()
        {
            ProductList.Clear();
            StorageList.Clear();
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
        }

        /// <summary>
        /// 输入文字变化时
        /// </summary>
        /// <param name="obj"></param>
        private void tagTextChangedCommand(object obj)
        {
        }
        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="obj"></param>
        private void searchCommand(object obj)
        {
            // Reset on every search so the local path never pages through an earlier server
            // result.
            getFromServer = false;
            StorageList.Clear();
            // InputCode starts as "", so Trim is safe unless a binding sets it to null.
            InputCode = InputCode.Trim();
            if (Program.systemParam.IsOnline
                && ShowNotZeroStockProduct == "1")
            {
                // The server search needs a term; a blank one only shows a message and leaves the
                // current list alone.
                if (string.IsNullOrWhiteSpace(InputCode))
                {
                    CMessageBox.Show("请输入商品条码或名称\r\n（显示有库存的商品时，将从服务器查询商品）");
                    return;
                }

                getFromServer = true;
                serverSearchCode = InputCode;
                // Runs synchronously on the calling thread, so ProductList already holds page 1
                // when it is checked below.
                ShowPage(1);

                // Selecting the first hit and clearing the box readies the screen for the next
                // code. When nothing is found, the typed text is kept for editing.
                if (ProductList.Count > 0)
                {
                    SelectedProduct = ProductList[0];
                    InputCode = "";
                }
            }
            else
            {
                //异步
                SearchProductHandler searcheEvent = searchProduct;
                // searchProduct runs on a thread-pool thread, and searchAsyncCallBack then runs on
                // that same worker thread, not on the UI thread.
                searcheEvent.BeginInvoke(searchAsyncCallBack, null);
            }
        }
        /// <summary>
        /// 搜索商品返回
        /// </summary>
        /// <param name="result"></param>
        void searchAsyncCallBack(IAsyncResult result)
        {
            // The original delegate is recovered from the AsyncResult so EndInvoke can return the
            // matched rows or rethrow an exception from searchProduct.
            SearchProductHandler searcheEvent = ((AsyncResult)result).AsyncDelegate as SearchProductHandler;
            drLocalProducts = searcheEvent.EndInvoke(result);

            SelectedProduct = null;
            // ShowPage changes the bound ProductList, so it is run through the UI dispatcher.
            // Invoke blocks until it is done, so the count checks below see the new page.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                ShowPage(1);
            }));

            //商品查询

            //没有查询到产品，查询条码表
            if (ProductList.Count <= 0)
            {
                var barcodeProduct = productBusiness.QueryProductBarCodeByCode(InputCode);
                if (barcodeProduct != null)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        ProductList.Add(barcodeProduct);
                    }));
                }
            }

            //查颜色编号
            if (ProductList.Count <= 0 && CommBusiness.GetColorSizeFlag() == "1")
            {
                var colorsizeProduct = productBusiness.QueryProductByColorCode(InputCode);
                if (colorsizeProduct != null)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        ProductList.Add(colorsizeProduct);
                    }));
                }
            }

            //没有查询到，查临时表
            if (ProductList.Count <= 0)
            {
                var sizeProduct = productBusiness.QueryProductBarCodeBySizeCode(InputCode);
                if (sizeProduct != null)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        ProductList.Add(sizeProduct);
                    }));
                }
            }

            // As in the server branch, the first hit is selected and the input is cleared.
            if (ProductList.Count > 0)
            {
                SelectedProduct = ProductList[0];
                InputCode = "";
            }
        }

        /// <summary>
        /// 查找数据
        /// </summary>
        /// <returns></returns>
        private DataRow[] searchProduct()
        {
            //在code,name,shortname,helpcode,barcode中查
            string inputCode = BaseHelper.EscapeLikeValue(InputCode);
            // The input is matched literally. Empty input gives '%%', which matches every row with
            // any of the five columns set.
            string selectStr = string.Format(" (code is not null and code like '%{0}%') or (name is not null and name like '%{0}%') or (shortname is not null  and shortname like '%{0}%') or (barcode is not null and barcode like '%{0}%') or (helpcode is not null and helpcode like '%{0}%') ", inputCode);
            return Program.zmmainVeiwModel.DTlist.Select(selectStr);
        }

        /// <summary>
        /// 跳转销售
        /// </summary>
        /// <param name="obj"></param>
        private void goToSaleCommand(object obj)
        {
            // A product must be selected before switching to the sale screen.
            if (SelectedProduct == null)
            {
                CMessageBox.Show(Constants.SelectSaleProductFirst);
                return;
            }
            // Hands the product to the main view model first, then switches its screen to sale.
            Program.zmmainVeiwModel.Prodctcommand(SelectedProduct);
            Program.zmmainVeiwModel.ShowSaleMain();
        }

        /// <summary>
        /// 切换TAB
        /// </summary>
        /// <param name="obj"></param>

        private void tabChangeCommand(object obj)
        {
            // A null parameter is ignored. Otherwise it is read as the tab index: 0 is the first
            // tab, 1 is other warehouses' stock, and 2 shows the store selector when allowed.
            if (obj == null)
            {
                return;
            }

            int tabIndex = Convert.ToInt16(obj);
            // The store selector is hidden on every tab change and comes back only for tab 2.
            StoreVisibility = Visibility.Collapsed;

            //其他仓库库存
            if (tabIndex == 1)
            {
                // Tab 1 needs the STOCK_STORE permission. On denial the bound index is set back to
                // 0, so the view returns to the first tab.
                PermissionResult pr = CommViewModel.CheckPermission(EnumPermission.STOCK_STORE, null, true);
                if (!pr.permission)
                {
                    TabSelectedIndex = 0;
                    return;
                }
            }
            else if (tabIndex == 2)
            {
                // Same rule as in the constructor: only a store whose id equals its spid, or one
                // with storestockflag 1, may pick other stores.
                if (Program.systemParam.StoreInfo.id == Program.systemParam.StoreInfo.spid || Program.systemParam.StoreInfo.storestockflag == 1)
                    StoreVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 切换数字键盘
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        /// <summary>
        /// 查询本仓库库存
        /// </summary>
        /// <returns></returns>
        private BusunessResult QueryStorageStock()
        {
            //查询库存
            return stockBusiness.QueryStockList(SelectedProduct.productid, 0);
        }

        /// <summary>
        /// 查询回调
        /// </summary>
        /// <param name="result"></param>
        private void storageHandlerCallBack(IAsyncResult result)
        {
            // Runs on the worker thread after QueryStorageStock. The row whose id equals
            // systemParam.sid is this store's stock and is removed from the list, so StorageList
            // holds only other warehouses. For example, with rows 5, 7 and 9 and sid 7, row 7's
            // batchqty becomes the product's stock and StorageList shows 5 and 9. An empty or null
            // list leaves StorageList as it was.
            if (result == null)
            {
                return;
            }
            //查本仓库
            SearchStorageStockHandler searchStorageEvent = ((AsyncResult)result).AsyncDelegate as SearchStorageStockHandler;
            BusunessResult busunessResult = searchStorageEvent.EndInvoke(result);
            if (busunessResult == null)
            {
                return;
            }

            // Cleared before filling, so the old product's figure is not shown when this product
            // has no row for this store.
            StorageModelBySelf = null;
            if (busunessResult.Success)
            {
                try
                {
                    List<sys_store_Model> storageList = (List<sys_store_Model>)busunessResult.Data;
                    if (storageList != null && storageList.Count > 0)
                    {
                        //将库存表分开
                        StorageModelBySelf = storageList.FirstOrDefault(c => c.id == Program.systemParam.sid);
                        if (StorageModelBySelf != null)
                        {
                            storageList.Remove(StorageModelBySelf);
                            //显示库存
                            if (SelectedProduct != null)
                            {
                                SelectedProduct.stock = StorageModelBySelf.batchqty;
                            }
                        }
                        //仓库库存
                        StorageList = BaseHelper.ToObservableCollection(storageList);
                    }
                }
                catch
                {
                }
            }
            else
            {
                // A failed query shows the selected product's stock as 0.
                if (SelectedProduct != null)
                {
                    SelectedProduct.stock = 0;
                }
            }
        }

        /// <summary>
        /// 产品dg选择发生变化
        /// </summary>
        /// <param name="obj"></param>
        private void selectionChangedCommand(object obj)
        {
            // The selection becomes null when the list is rebuilt, and that case is ignored.
            if (SelectedProduct == null)
            {
                return;
            }
            // Each new product starts on the first tab, with the store selector hidden and the
            // color/size panel collapsed.
            TabSelectedIndex = 0;
            StoreVisibility = Visibility.Collapsed;
            if (Program.systemParam.StoreInfo.id == Program.systemParam.StoreInfo.spid || Program.systemParam.StoreInfo.storestockflag == 1)
                OtherStockVisibility = Visibility.Visible;
            ColorSizeFlagVisibility = Visibility.Collapsed;
            // Offline, only the panel states are reset and no stock is loaded.
            if (Program.systemParam.IsOnline)
            {
                //查本仓库异步
                SearchStorageStockHandler searchStorageEvent = QueryStorageStock;
                searchStorageEvent.BeginInvoke(storageHandlerCallBack, null);

                if (ProductColorSizeList != null)
                {
                    ProductColorSizeList.Clear();
                }
                //是多尺码和多颜色
                if (SelectedProduct.colorsizeflag != 0)
                {
                    OtherStockVisibility = Visibility.Collapsed;
                    ColorSizeFlagVisibility = Visibility.Visible;
                    ProductColorSizeList = BaseHelper.ToObservableCollection(productBusiness.GetProductColorSizeList(SelectedProduct.productid));
                    // A product found by color or size code carries that code, so the list is
                    // narrowed to variants whose color and size both equal the product's. For
                    // colorcode "R" with sizecode null, only variants with colorcode "R" and a
                    // null sizecode remain.
                    if (!string.IsNullOrWhiteSpace(SelectedProduct.colorcode) || !string.IsNullOrWhiteSpace(SelectedProduct.sizecode))
                    {
                        //重新获取颜色和尺码
                        ProductColorSizeList = BaseHelper.ToObservableCollection(ProductColorSizeList.Where(c => c.colorcode == SelectedProduct.colorcode && c.sizecode == SelectedProduct.sizecode));
                    }

                    if (Program.systemParam.IsOnline)
                    {
                        //查
                        SearchProductStockHandler searchEvent = searchStock;
                        // Fills stockQty on the variant rows once the batch stock query returns.
                        searchEvent.BeginInvoke(searchStockAsyncCallBack, null);
                    }
                }
            }
        }

        /// <summary>
        /// 数字框点击发生改变
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // Only Button senders are handled. "keyOk" runs a search before the keyboard hides,
            // while "keyClose" or any other name only hides it.
            Button button = obj as Button;
            if (button != null)
            {
                if (button.Name == "keyClose")
                {

                }
                else if (button.Name == "keyOk")
                {
                    searchCommand(null);
                }
                ShowNumKeyboard = false;
            }
        }

        /// <summary>
        /// 查询库存
        /// </summary>
        /// <returns></returns>
        private List<t_kc_batch_total_Model> searchStock()
        {
            if (SelectedProduct != null)
            {
                // The product id is wrapped in single quotes, so 123 becomes '123'.
                string productids = "'" + SelectedProduct.productid + "'";
                BusunessResult result = stockBusiness.QueryBatchStockList(productids, SelectedStoreID.ToString());
                if (result.Success)
                {
                    return (List<t_kc_batch_total_Model>)result.Data;
                }
            }
            // Returns null when nothing is selected or the query fails, and the callback then
            // leaves quantities untouched.
            return null;
        }

        /// <summary>
        /// 查询box回调执行
        /// </summary>
        /// <param name="result"></param>
        private void searchStockAsyncCallBack(IAsyncResult result)
        {
            if (result == null)
            {
                return;
            }
            // Each variant is matched on productid, colorid against colorcode, and sizeid against
            // sizecode. A variant with no matching stock row gets 0, so quantities from an earlier
            // fetch never remain.
            SearchProductStockHandler searchEvent = ((AsyncResult)result).AsyncDelegate as SearchProductStockHandler;
            var stocks = searchEvent.EndInvoke(result);
            if (stocks == null)
            {
                return;
            }
            //填充库存
            if (ProductColorSizeList != null)
            {
                foreach (var item in ProductColorSizeList)
                {
                    var model = stocks.FirstOrDefault(c => c.productid == item.productid &&
                                                           c.colorid == item.colorcode &&
                                                           c.sizeid == item.sizecode);
                    if (model != null)
                    {
                        item.stockQty = model.qty;
                    }
                    else
                    {
                        item.stockQty = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 查询商城库存
        /// </summary>
        /// <param name="obj"></param>
        private void searchColorSizeStockCommand(object obj)
        {
            // Re-runs the batch stock lookup with the current SelectedStoreID. Offline it does
            // nothing.
            if (Program.systemParam.IsOnline)
            {
                //查
                SearchProductStockHandler searchEvent = searchStock;
                searchEvent.BeginInvoke(searchStockAsyncCallBack, null);
            }
        }

        #region  ==============分页==================
        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="obj"></param>
        private void pageUpCommand(object obj)
        {
            // Page 1 and the initial "0" both fail the test, so page up does nothing there.
            int c_page = int.Parse(currentPage);
            if (c_page > 1)
            {
                ShowPage(c_page - 1);
                return;
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="obj"></param>
        private void pageDownCommand(object obj)
        {
            // Stops at the last page. With no search yet, both values are "0" and nothing happens.
            int c_page = int.Parse(currentPage);
            if (c_page < int.Parse(totalPage))
            {
                ShowPage(c_page + 1);
                return;
            }
        }

        /// <summary>
        /// 商品分页查询
        /// </summary>
        /// <param name="currentSize"></param>
        private void ShowPage(int currentSize)
        {
            // The page number is 1-based. For the server, ArrayData[0] is the total row count and
            // ArrayData[1] is the list for this page. Totals are worked out only on page 1, and
            // later pages reuse them.
            if (getFromServer)
            {
                BusunessResult returnResult = productBusiness.GetStockProductList(serverSearchCode, currentSize, pageSize);
                if (!returnResult.Success)
                {
                    // On failure, the old list and page numbers stay, and the grid's first row is
                    // not focused.
                    CMessageBox.Show("服务器查找数据失败:\r\n" + returnResult.Message);
                    return;
                }

                var dataObject = returnResult.ArrayData;
                int totalCount = Convert.ToInt32(dataObject[0]);
                ProductList = BaseHelper.ToObservableCollection((List<t_bi_product_Model>)dataObject[1]);

                if (currentSize == 1)
                {
                    //赋值总条数
                    TotalRowCount = totalCount;
                    //赋值总页数
                    if (TotalRowCount % pageSize == 0)
                    {
                        totalPage = (TotalRowCount / pageSize).ToString();
                    }
                    else
                    {
                        totalPage = (TotalRowCount / pageSize + 1).ToString();
                    }
                }
                //赋值当前页数
                currentPage = currentSize.ToString();
            }
            else
            {
                // Needs drLocalProducts from a finished local search. The server branch replaces
                // the collection, but this one clears and refills the same one.
                if (currentSize == 1)
                {
                    //赋值总条数
                    TotalRowCount = drLocalProducts.Count();
                    //赋值总页数
                    if (TotalRowCount % pageSize == 0)
                    {
                        totalPage = (TotalRowCount / pageSize).ToString();
                    }
                    else
                    {
                        totalPage = (TotalRowCount / pageSize + 1).ToString();
                    }
                }

                ProductList.Clear();
                // Takes rows (p-1)*pageSize up to the smaller of p*pageSize and the total. Page 3
                // of 25 rows takes indexes 20 to 24.
                for (int j = (currentSize - 1) * pageSize; j < pageSize * currentSize && j < TotalRowCount; j++)
                {
                    ProductList.Add(productBusiness.DataRowToModel<t_bi_product_Model>(drLocalProducts[j]));
                }

                //赋值当前页数
                currentPage = currentSize.ToString();
            }
            //增加产品列表第一行焦点
            datagridFocusFirstRow();
        }

        #endregion

        /// <summary>
        /// Each delegate wraps one background query so it can be started with BeginInvoke and
        /// finished in its callback with EndInvoke.
        /// </summary>
        delegate DataRow[] SearchProductHandler();

        delegate List<t_kc_batch_total_Model> SearchProductStockHandler();

        delegate BusunessResult SearchStorageStockHandler();

        /// <summary>
        /// 点击按钮得到显示的列表
        /// </summary>
        /// <param name="obj"></param>
        private void showNotZeroStockClickCommand(object obj)
        {
            // Only shows or hides the stock column. The flag itself comes from the binding, and
            // the current list is not searched again. Offline the column is always hidden.
            if (Program.systemParam.IsOnline)
            {
                if (ShowNotZeroStockProduct == "1")
                {
                    StockVisibility = Visibility.Visible;
                }
                else
                {
                    StockVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                StockVisibility = Visibility.Collapsed;
            }
        }
    }
}
