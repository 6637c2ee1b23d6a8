/*
 * Lets the user build and reorder a hot-sale product list, shown as a paged grid of tiles sized to
 * fit the window. Init loads the list from ProductBusiness, works out rows and columns from the
 * current layout, and builds the first page; every later edit changes the in-memory
 * ProductHotSaleList and RemoveList and then rebuilds the panel. Each item carries an
 * appupdateflag: 1 for items added in this session and 3 for edited ones, and removed items get 2.
 * Save sorts items into inserts and updates by that flag and by id. After a successful save the
 * list may also be uploaded on a background thread when the system is online.
 */
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models.DBModels;
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.ViewModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace TelriVo.UI
{
    /// <summary>
    /// UCHotSaleSetting.xaml 的交互逻辑
    /// </summary>
    public partial class UCHotSaleSetting : CommControls.BaseUserControl
    {
        #region 变量
        //商品分页
        private int startIndex;
        /// <summary>
        /// One-based index of the page shown; InitPageInfo resets it to 1 and the page-up and
        /// page-down handlers move it by one.
        /// </summary>
        private int prodCurrentPage;
        /// <summary>
        /// Total pages as computed by InitPageInfo, counting the slots taken by the page-up and
        /// page-down tiles.
        /// </summary>
        private int prodPageCount;
        //商品列表
        private List<UserControl> MProdcutControls;
        //当前热销商品
        public t_bi_product_hotsale_Model CurrentProductHotSale = null;
        /// <summary>
        /// 保存
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// 取消
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 选择商品
        /// </summary>
        public DelegateCommand SelectProductCommand { get; set; }
        /// <summary>
        /// 销量榜
        /// </summary>
        public DelegateCommand SalesProductCommand { get; set; }
        /// <summary>
        /// 上移首位
        /// </summary>
        public DelegateCommand HotTopCommand { get; set; }
        /// <summary>
        /// 下移末位
        /// </summary>
        public DelegateCommand HotEndCommand { get; set; }
        /// <summary>
        /// 上移
        /// </summary>
        public DelegateCommand HotUpCommand { get; set; }
        /// <summary>
        /// 下移
        /// </summary>
        public DelegateCommand HotDownCommand { get; set; }
        /// <summary>
        /// 清空移除
        /// </summary>
        public DelegateCommand HotClearCommand { get; set; }
        /// <summary>
        /// 移除
        /// </summary>
        public DelegateCommand HotReMoveCommand { get; set; }
        /// <summary>
        /// Working copy of the hot-sale list. Its order is the display order, and after any move it
        /// is re-sorted by isort.
        /// </summary>
        private List<t_bi_product_hotsale_Model> ProductHotSaleList = new List<t_bi_product_hotsale_Model>();
        /// <summary>
        /// Items taken out of the list since the last successful save. Save turns the ones with id
        /// &gt; 0 into status -1 updates and drops the ones that were never stored.
        /// </summary>
        private List<t_bi_product_hotsale_Model> RemoveList = new List<t_bi_product_hotsale_Model>(); //移除记录
        /// <summary>
        /// Usable panel width and height, captured by InitShowRows and later divided by colCount
        /// and rowCount to size each tile.
        /// </summary>
        private double panelWidth;
        private double panelHeight;
        /// <summary>
        /// Tiles per page. InitPageInfo overwrites this with colCount * rowCount, so 50 only holds
        /// until the first refresh.
        /// </summary>
        private int goodsCount = 50;
        /// <summary>
        /// Defaults that InitShowRows replaces with values measured from the window and control
        /// size.
        /// </summary>
        public int rowCount = 5;
        public int colCount = 5;
        #endregion

        #region 初始化
        /// <summary>
        /// Commands are created here so they exist before Init sets DataContext and the XAML
        /// bindings resolve against this instance.
        /// </summary>
        public UCHotSaleSetting()
        {
            InitializeComponent();
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            SelectProductCommand = new DelegateCommand(selectProductCommand);
            SalesProductCommand = new DelegateCommand(salesProductCommand);
            HotTopCommand = new DelegateCommand(hotTopCommand);
            HotEndCommand = new DelegateCommand(hotEndCommand);
            HotUpCommand = new DelegateCommand(hotUpCommand);
            HotDownCommand = new DelegateCommand(hotDownCommand);
            HotClearCommand = new DelegateCommand(hotClearCommand);
            HotReMoveCommand = new DelegateCommand(hotReMoveCommand);
        }
        /// <summary>
        /// Depends on ActualHeight and ShowPanel.ActualHeight, which WPF fills in only after
        /// layout, so call it once the control has been measured and shown.
        /// </summary>
        public void Init()
        {
            this.DataContext = this;
            //初始展示行列
            this.InitShowRows();
            //初始商品列表
            this.InitProductHotSale();
            // Selects the first item by default so the move and remove commands have a target
            // right away.
            if (ProductHotSaleList != null && ProductHotSaleList.Count > 0)
            {
                CurrentProductHotSale = ProductHotSaleList[0];
                CurrentProductHotSale.IsSelected = true;
            }
        }
        /// <summary>
        /// 初始展示行列
        /// </summary>
        private void InitShowRows()
        {
            // Nominal tile size in pixels; the grid fits as many whole tiles of this size as the
            // space allows.
            int width = 108;
            int height = 88;
            // When NGBar is nonzero, 68 pixels are taken off the main window width before columns
            // are counted.
            double actualWidth = Program.zmmainVeiwModel.NGBar == 0 ? Program.main.Width : Program.main.Width - 68d;
            // Reserves 100 pixels of height. For example, ActualHeight 640 gives (640-100)/88 = 6
            // rows, and a width of 1024 gives 1024/108 = 9 columns, i.e. 54 tiles per page.
            rowCount = (int)((this.ActualHeight - 100) / height);
            colCount = (int)(actualWidth / width);
            this.panelWidth = (actualWidth - 10);
            this.panelHeight = ShowPanel.ActualHeight;
        }
        private void InitProductHotSale()
        {
            // Replaces the working list with the stored list; anything in RemoveList is not
            // touched here.
            ProductHotSaleList = ProductBusiness.GetProductHotSale();

            this.InitPageInfo();

            this.InitProductControls(startIndex, goodsCount);
            this.ShowProduct();
        }
        /// <summary>
        /// Any edit to the list goes through here. InitPageInfo resets the view to page 1, so after
        /// an edit the first page is always shown.
        /// </summary>
        private void RefreshPanel()
        {
            this.InitPageInfo();

            this.InitProductControls(startIndex, goodsCount);
            this.ShowProduct();
        }
        /// <summary>
        /// Both parameters are reassigned below from prodCurrentPage and goodsCount, so the values
        /// passed in do not change which items are shown.
        /// </summary>
        public void InitProductControls(int startIndex, int goodscount)
        {
            MProdcutControls = new List<UserControl>();
            double actualWidth = panelWidth;
            int colCount = this.colCount;
            // Tile size is the panel divided evenly, which stretches the nominal 108x88 cells to
            // fill the panel exactly.
            double width = (actualWidth - 0) / colCount;
            // Setting ItemWidth and ItemHeight on ShowPanel keeps its layout in step with the tile
            // size, so colCount tiles fit per row.
            ShowPanel.ItemWidth = actualWidth / colCount;
            int rowCount = this.rowCount;
            double actualheight = panelHeight;
            double height = (actualheight - 0) / rowCount;
            ShowPanel.ItemHeight = actualheight / rowCount;

            //产品控件
            if (prodCurrentPage == 1)
            {
                //首页显示，最后一页会自动填补控件
                goodscount = goodsCount - 1;
            }
            else
            {
                // Later pages give up two slots, one for page-up and one for page-down. The last
                // page has no page-down tile and its items simply stop early.
                goodscount = goodsCount - 2;
            }
            if (prodCurrentPage == 1)
            {
                startIndex = 0;
            }
            else
            {
                // Skips the goodsCount-1 items of page 1 and then goodsCount-2 per middle page.
                // With goodsCount 25, page 2 starts at 1*23+1 = 24, right after page 1's items
                // 0..23, and page 3 starts at 47.
                startIndex = (prodCurrentPage - 1) * goodscount + 1;
            }
            // The Count bound stops the last page short when fewer items remain than slots.
            for (int i = startIndex; i < startIndex + goodscount && i < ProductHotSaleList.Count; i++)
            {
                UserControl goodControl = new UserControl();
                // Content is the model object itself, so the click handler recovers the item from
                // it and the DataTemplate binds to its fields.
                goodControl.Content = ProductHotSaleList[i];
                goodControl.ToolTip = ProductHotSaleList[i].name;
                // FindResource throws if the key is missing from the resource lookup chain.
                goodControl.ContentTemplate = (DataTemplate)this.FindResource("ProductSortTemplate");
                goodControl.Width = width;
                goodControl.Height = height;
                goodControl.MouseLeftButtonUp += new MouseButtonEventHandler(this.Goods_MouseLeftButtonUp);
                this.MProdcutControls.Add(goodControl);
            }
            //向上翻页功能控件
            if (prodCurrentPage > 1)
            {
                UserControl prePageControl = new UserControl();
                // The navigation tiles get an empty product model only so their templates have
                // something to bind to; their own handlers never read it.
                prePageControl.Content = new t_bi_product_Model();
                prePageControl.ToolTip = "上一页";
                prePageControl.ContentTemplate = (DataTemplate)this.FindResource("ProductUpTemplate");
                prePageControl.Width = width;
                prePageControl.Height = height;
                prePageControl.MouseLeftButtonUp += new MouseButtonEventHandler(this.PageUp_MouseLeftButtonUp);
                this.MProdcutControls.Add(prePageControl);
            }
            // No page-down tile on the last page, which is why that page can hold one more item
            // than a middle page.
            if (prodCurrentPage < prodPageCount)
            {
                UserControl nextPageControl = new UserControl();
                nextPageControl.Content = new t_bi_product_Model();
                nextPageControl.ToolTip = "下一页";
                nextPageControl.ContentTemplate = (DataTemplate)this.FindResource("ProductDownTemplate");
                nextPageControl.Width = width;
                nextPageControl.Height = height;
                nextPageControl.MouseLeftButtonUp += new MouseButtonEventHandler(this.PageDown_MouseLeftButtonUp);
                this.MProdcutControls.Add(nextPageControl);
            }
        }
        public void Goods_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only item tiles use this handler, so the cast to the hot-sale model holds; the
            // navigation tiles carry a different model and their own handlers.
            t_bi_product_hotsale_Model goods = (t_bi_product_hotsale_Model)((UserControl)sender).Content;
            if (CurrentProductHotSale != null)
            {
                // Clears the old IsSelected flag first so that only one item is marked as selected
                // at a time.
                CurrentProductHotSale.IsSelected = false;
            }
            CurrentProductHotSale = goods;
            CurrentProductHotSale.IsSelected = true;
        }
        public void PageUp_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Changes the page and rebuilds without calling InitPageInfo, which would reset the
            // page back to 1.
            prodCurrentPage--;
            this.InitProductControls(startIndex, goodsCount);
            this.ShowProduct();
        }
        public void PageDown_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            prodCurrentPage++;
            this.InitProductControls(startIndex, goodsCount);
            this.ShowProduct();
        }
        public void ShowProduct()
        {
            // Replaces the panel's children with the freshly built tiles, so tiles from the
            // previous page are removed.
            ShowPanel.Children.Clear();
            foreach (var control in MProdcutControls)
            {
                ShowPanel.Children.Add(control);
            }
        }
        private void InitPageInfo()
        {
            // Every visible grid cell counts as one slot, including those later given to
            // navigation tiles.
            goodsCount = colCount * rowCount; //商品数量为可显示行列总数
            prodCurrentPage = 1;
            // A list shorter than goodsCount fits on page 1, which holds goodsCount-1 items plus
            // the unused page-down slot.
            if (ProductHotSaleList.Count < goodsCount) //商品数量为可显示行列总数
            {
                prodPageCount = 1;
            }
            else
            {
                //商品数量大于可显示行列总数 -向上控件
                double productSum = ProductHotSaleList.Count - goodsCount + 1;
                // Page 1 holds goodsCount-1 items and each later page holds goodsCount-2. With 30
                // items and goodsCount 25: productSum = 6, ceil(6/23) = 1, plus 1 gives 2 pages,
                // that is 24 items on page 1 and 6 on page 2.
                prodPageCount = (int)(Math.Ceiling(productSum / (goodsCount - 2))) + 1; //向上向下控件
            }
        }
        /// <summary>
        /// Used both when the panel is cancelled and after a successful save, so pending removals
        /// that were not saved are dropped.
        /// </summary>
        public void Disposed()
        {
            if (ProductHotSaleList != null)
                ProductHotSaleList.Clear();
            RemoveList.Clear();
            ShowPanel.Children.Clear();
        }
        #endregion

        #region 事件
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="obj"></param>
        private void closeCommand(object obj)
        {
            // Hiding the panel goes through the main view model's HotSalevisibility; unsaved edits
            // are thrown away by Disposed.
            Program.zmmainVeiwModel.HotSalevisibility = System.Windows.Visibility.Collapsed;
            this.Disposed();
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="obj"></param>
        private void oKCommand(object obj)
        {
            if (CMessageBox.Show("是否保存？", "热销商品", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // The panel is closed and cleared only when Save reports success; on failure the edits
            // stay so the user can try again.
            if (this.Save())
            {
                CMessageBox.ShowOK(Constants.SaveSuccessfully, "");
                Program.zmmainVeiwModel.HotSalevisibility = System.Windows.Visibility.Collapsed;
                this.Disposed();
                // The main page reloads its hot-sale display so the saved changes appear there.
                Program.main.Pagecontrol.RefreshHotSaleProduct();
                if (Program.systemParam.IsOnline)
                {
                    try
                    {
                        System.Threading.Thread thread = new System.Threading.Thread(
                      new System.Threading.ThreadStart(() =>
                      {
                          //同步商品到云服务器
                          ClientSynBusiness.UploadHotSaleProducts();
                      }));
                        // The upload runs on its own background STA thread so the UI thread does
                        // not wait on it and the thread does not keep the process alive at exit.
                        thread.SetApartmentState(System.Threading.ApartmentState.STA);
                        thread.IsBackground = true;
                        thread.Start();
                    }
                    catch (Exception ex)
                    {
                        // This catch only sees exceptions raised while creating or starting the
                        // thread, not those thrown inside the upload delegate.
                        Log4NetService.NotesToFile("上传热销商品：" + ex.Message);
                    }
                }
            }
            else
            {
                CMessageBox.Show(Constants.SaveFail);
            }
        }
        private bool Save()
        {
            bool result = true;
            //保存新增热销商品
            List<t_bi_product_hotsale_Model> lstAddHotSale = Enumerable.ToList(ProductHotSaleList).FindAll(c => c.appupdateflag == 1 && c.id == 0);
            if (lstAddHotSale != null && lstAddHotSale.Count > 0)
            {
                // A failed insert sets result false, and the update step below is then skipped.
                if (!productBusiness.InsertProductHotSale(lstAddHotSale))
                {
                    result = false;
                }
            }
            //保存修改的热销商品
            List<t_bi_product_hotsale_Model> lstUpdate = Enumerable.ToList(ProductHotSaleList).FindAll(c => c.appupdateflag > 0 && c.id > 0);
            // Removed items with id 0 were never stored, so they are just dropped rather than
            // written.
            List<t_bi_product_hotsale_Model> lstRemove = RemoveList.FindAll(c => c.id > 0);
            foreach (var item in lstRemove)
            {
                // Removal is saved as status -1 on the existing row rather than as a delete.
                item.status = -1;
                if (item.appupdateflag != 1)
                {
                    item.appupdateflag = 2;
                }
            }
            // Edits and removals are sent to the store in a single UpdateProductHotSale call.
            lstUpdate.AddRange(lstRemove);
            if (result)
            {
                if (!productBusiness.UpdateProductHotSale(lstUpdate))
                {
                    result = false;
                }
                else
                {
                    // RemoveList is cleared only after the update succeeds, so a failed save keeps
                    // the pending removals.
                    RemoveList.Clear();
                }
            }
            return result;
        }

        /// <summary>
        /// 商品选择
        /// </summary>
        /// <param name="obj"></param>
        private void selectProductCommand(object obj)
        {
            // If the dialog is closed without confirming, nothing changes.
            ProductSelect productSelect = new ProductSelect(false, "");
            if (productSelect.ShowDialog() == false) return;
            var productselectlist = ((ProductSelectViewModel)productSelect.DataContext).ProductList.ToList().FindAll(c => c.IsSelected);
            if (productselectlist == null || productselectlist.Count <= 0) return;
            int isort = 0;
            if (ProductHotSaleList.Count > 0)
            {
                // New items are numbered after the current highest isort. With a max of 7, two new
                // products get 8 and 9 and so land at the end.
                isort = ProductHotSaleList.Max(c => c.isort);
            }
            foreach (var item in productselectlist)
            {
                // Products already in the list, matched by productid, are skipped, so adding the
                // same product twice has no effect.
                t_bi_product_hotsale_Model find = ProductHotSaleList.FirstOrDefault(c => c.productid == item.productid);
                if (find == null)
                {
                    isort += 1;
                    ProductHotSaleList.Add(new t_bi_product_hotsale_Model
                    {
                        appupdateflag = 1,
                        spid = CommBusiness.systemParam.StoreInfo.spid,
                        sid = CommBusiness.systemParam.StoreInfo.id,
                        productid = item.productid,
                        name = item.name,
                        sellprice = item.sellprice,
                        isort = isort,
                        status = 1,
                        saleqty = 0,
                        macno = CommBusiness.GetMachNo(),
                        createtime = CommBusiness.GetDateTimeNow(),
                        updatetime = CommBusiness.GetDateTimeNow(),
                        operid = CommBusiness.systemParam.SysUserModel.userid,
                        opername = CommBusiness.systemParam.SysUserModel.name
                    });
                }
            }
            // After the rebuild the first item is reselected, because RefreshPanel has gone back
            // to page 1.
            RefreshPanel();
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = false;
            }
            if (ProductHotSaleList != null && ProductHotSaleList.Count > 0)
            {
                CurrentProductHotSale = ProductHotSaleList[0];
                CurrentProductHotSale.IsSelected = true;
            }
        }
        /// <summary>
        /// 销售榜
        /// </summary>
        /// <param name="obj"></param>
        private void salesProductCommand(object obj)
        {
            // The sales-ranking dialog is only offered when the system is online; otherwise a
            // warning is shown and nothing changes.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            AddTopSaleProduct addTopSale = new AddTopSaleProduct();
            if (addTopSale.ShowDialog() == true)
            {
                AddTopSaleProductViewModel addTop = (AddTopSaleProductViewModel)addTopSale.DataContext;
                // Only entries ticked in the ranking dialog are added, merged the same way as in
                // selectProductCommand.
                List<t_bi_product_hotsale_Model> lstTopSale = addTop.TopSaleList.FindAll(c => c.IsSelected);
                if (lstTopSale != null && lstTopSale.Count > 0)
                {
                    int isort = 0;
                    if (ProductHotSaleList.Count > 0)
                    {
                        isort = ProductHotSaleList.Max(c => c.isort);
                    }
                    foreach (var item in lstTopSale)
                    {
                        t_bi_product_hotsale_Model find = ProductHotSaleList.FirstOrDefault(c => c.productid == item.productid);
                        if (find == null)
                        {
                            isort += 1;
                            ProductHotSaleList.Add(new t_bi_product_hotsale_Model
                            {
                                appupdateflag = 1,
                                spid = CommBusiness.systemParam.StoreInfo.spid,
                                sid = CommBusiness.systemParam.StoreInfo.id,
                                productid = item.productid,
                                name = item.name,
                                sellprice = item.sellprice,
                                isort = isort,
                                status = 1,
                                saleqty = item.saleqty,
                                macno = CommBusiness.GetMachNo(),
                                createtime = CommBusiness.GetDateTimeNow(),
                                updatetime = CommBusiness.GetDateTimeNow(),
                                operid = CommBusiness.systemParam.SysUserModel.userid,
                                opername = CommBusiness.systemParam.SysUserModel.name
                            });
                        }
                    }
                    RefreshPanel();
                    if (CurrentProductHotSale != null)
                    {
                        CurrentProductHotSale.IsSelected = false;
                    }
                    if (ProductHotSaleList != null && ProductHotSaleList.Count > 0)
                    {
                        CurrentProductHotSale = ProductHotSaleList[0];
                        CurrentProductHotSale.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// The four move commands do nothing when no item is selected and otherwise pass a position
        /// keyword to RemoveProduct.
        /// </summary>
        private void hotTopCommand(object obj)
        {
            if (CurrentProductHotSale != null)
            {
                this.RemoveProduct(CurrentProductHotSale, "START");
            }
        }

        private void hotEndCommand(object obj)
        {
            if (CurrentProductHotSale != null)
            {
                this.RemoveProduct(CurrentProductHotSale, "END");
            }
        }

        private void hotUpCommand(object obj)
        {
            if (CurrentProductHotSale != null)
            {
                this.RemoveProduct(CurrentProductHotSale, "UP");
            }
        }

        private void hotDownCommand(object obj)
        {
            if (CurrentProductHotSale != null)
            {
                this.RemoveProduct(CurrentProductHotSale, "NEXT");
            }
        }
        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="obj"></param>
        private void hotClearCommand(object obj)
        {
            // Does nothing on an empty list, so the confirmation box is not shown for nothing.
            if (ProductHotSaleList.Count <= 0) return;
            if (CMessageBox.Show("是否清空热销商品？", "热销商品", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            // Every item goes to RemoveList, so the clear is only saved when the user saves;
            // cancelling keeps the stored list.
            RemoveList.AddRange(ProductHotSaleList);
            ProductHotSaleList.Clear();
            RefreshPanel();
            // Nothing is selected after a clear, so the move commands do nothing until an item is
            // added and chosen.
            CurrentProductHotSale = null;
        }
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="obj"></param>
        private void hotReMoveCommand(object obj)
        {
            if (ProductHotSaleList.Count <= 0) return;
            if (CurrentProductHotSale == null)
            {
                CMessageBox.Show("请选择要移除的商品");
                return;
            }
            // The selection flag is cleared before the item moves to RemoveList, and the first
            // remaining item then becomes the selection.
            CurrentProductHotSale.IsSelected = false;
            RemoveList.Add(CurrentProductHotSale);
            ProductHotSaleList.Remove(CurrentProductHotSale);
            RefreshPanel();
            if (ProductHotSaleList.Count > 0)
            {
                CurrentProductHotSale = ProductHotSaleList[0];
                CurrentProductHotSale.IsSelected = true;
            }
        }
        /// <summary>
        /// 调整热销商品位置
        /// </summary>
        /// <param name="hotSale"> 当前可以操作的热销商品</param>
        /// <param name="position">首位START，末位END，上移UP，下移NEXT</param>
        private void RemoveProduct(t_bi_product_hotsale_Model hotSale, string position)
        {
            // Changes isort values and then re-sorts the list by them. Items touched keep flag 1
            // if new, otherwise become 3 so Save writes them as updates.
            int currentPosition = 0;
            int count = 0;
            if (ProductHotSaleList.Count <= 0) return;
            switch (position)
            {
                case "START":
                    int min = ProductHotSaleList.Min(c => c.isort);
                    // One below the current minimum puts the item first; with a minimum of 1 it
                    // becomes 0, and values can go negative.
                    hotSale.isort = min - 1;
                    if (hotSale.appupdateflag != 1)
                    {
                        hotSale.appupdateflag = 3; //编辑
                    }
                    hotSale.updatetime = CommBusiness.GetDateTimeNow();
                    break;
                case "END":
                    // One above the current maximum puts the item last.
                    int max = ProductHotSaleList.Max(c => c.isort);
                    hotSale.isort = max + 1;
                    if (hotSale.appupdateflag != 1)
                    {
                        hotSale.appupdateflag = 3; //编辑
                    }
                    hotSale.updatetime = CommBusiness.GetDateTimeNow();
                    break;
                case "UP":
                    currentPosition = ProductHotSaleList.IndexOf(hotSale);
                    // An item already at index 0 cannot move up, so no values change, but the list
                    // is still re-sorted and the panel rebuilt.
                    if (currentPosition <= 0) break;
                    count = hotSale.isort;
                    var upHotSale = ProductHotSaleList[currentPosition - 1];
                    // Swaps isort with the neighbour at the previous index. For example, an item
                    // with isort 5 after one with 3 takes 3 and gives 5 to the neighbour, so
                    // sorting puts it first.
                    hotSale.isort = upHotSale.isort;
                    if (hotSale.appupdateflag != 1)
                    {
                        hotSale.appupdateflag = 3; //编辑
                    }
                    hotSale.updatetime = CommBusiness.GetDateTimeNow();
                    upHotSale.isort = count;
                    if (upHotSale.appupdateflag != 1)
                    {
                        upHotSale.appupdateflag = 3; //编辑
                    }
                    upHotSale.updatetime = CommBusiness.GetDateTimeNow();
                    break;
                case "NEXT":
                    currentPosition = ProductHotSaleList.IndexOf(hotSale);
                    // The last item cannot move down; as with UP, only the re-sort and refresh
                    // still run.
                    if (currentPosition >= (ProductHotSaleList.Count - 1)) break;
                    count = hotSale.isort;
                    var nextHotSale = ProductHotSaleList[currentPosition + 1];
                    hotSale.isort = nextHotSale.isort;
                    if (hotSale.appupdateflag != 1)
                    {
                        hotSale.appupdateflag = 3; //编辑
                    }
                    hotSale.updatetime = CommBusiness.GetDateTimeNow();
                    nextHotSale.isort = count;
                    if (nextHotSale.appupdateflag != 1)
                    {
                        nextHotSale.appupdateflag = 3; //编辑
                    }
                    nextHotSale.updatetime = CommBusiness.GetDateTimeNow();
                    break;
                default:
                    // An unknown keyword returns before any re-sort or refresh.
                    return;
            }
            // The productid is kept so the moved item can be found and selected again in the
            // re-sorted list.
            string selectid = hotSale.productid;

            // OrderBy is stable, so items with equal isort keep their relative order; the result
            // becomes the new display order.
            ProductHotSaleList = Enumerable.ToList(ProductHotSaleList.OrderBy(c => c.isort));
            // Because the panel goes back to page 1, an item moved on a later page stays selected
            // but may no longer be visible.
            RefreshPanel();
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = false;
            }
            CurrentProductHotSale = ProductHotSaleList.FirstOrDefault(c => c.productid == selectid);
            if (CurrentProductHotSale != null)
            {
                CurrentProductHotSale.IsSelected = true;
            }
        }
        #endregion

    }
}
