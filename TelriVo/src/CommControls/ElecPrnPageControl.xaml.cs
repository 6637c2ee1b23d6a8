/*
 * Builds a touch-style product picker for a WPF user control: paged rows of category buttons sit
 * above a paged grid of product tiles. The buttons are either big types with a row of small types
 * below them, or one flat list of types. Category lists come from productBusiness, while product
 * rows come from the view model's DTlist table; they are filtered with DataTable.Select into
 * Bindlist, which InitProduct turns into tiles. Clicking a category updates the Current*
 * selection, refilters and redraws page 1, and clicking a tile passes its model to the view model.
 * Search text runs the same filter on a worker thread and draws the result back on the UI thread.
 * Sizes come from panel widths and the row and column counts in Program.systemParam, so the
 * buttons must be built before the product tiles are sized.
 */
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace TelriVo.CommControls
{
    /// <summary>
    /// ElecPrnPageControl.xaml 的交互逻辑
    /// </summary>
    public partial class ElecPrnPageControl : BaseUserControl
    {
        /// <summary>
        /// Parameterless delegate used both to run the product filters through BeginInvoke on a
        /// thread-pool thread and to wrap the UI-thread callback passed to Dispatcher.Invoke.
        /// </summary>
        private delegate void DelegateHandler();

        /// <summary>
        /// 热销分类的id
        /// </summary>
        private const int HotSaleTypeId = -999999;

        /// <summary>
        /// Number of type buttons that fit in one row of BigtypePanel in flat-type mode, panel
        /// width / 79 px; InitAllType sets it and derives its page split from it.
        /// </summary>
        public int AllTypeCount { get; set; }
        /// <summary>
        /// 整个数据分类在表格显示分类的总页数
        /// </summary>
        public int AllTotalPage { get; set; }
        /// <summary>
        /// 整个数据分类在表格显示分类的当前页码
        /// </summary>
        public int AllCurrentPage { get; set; }

        /// <summary>
        /// Number of big-type buttons that fit in one row of BigtypePanel, panel width / 79 px;
        /// InitBigType sets it and derives the page split from it.
        /// </summary>
        public int BigtypeCount { get; set; }
        /// <summary>
        /// 大类分类在表格显示分类的总页数
        /// </summary>
        public int BigTotalPage { get; set; }
        /// <summary>
        /// 大类分类在表格显示分类的当前页码
        /// </summary>
        public int BigCurrentPage { get; set; }
        /// <summary>
        /// 大类
        /// </summary>
        public List<t_bi_type_Model> Bigtypelist = new List<t_bi_type_Model>();
        /// <summary>
        /// 大类List
        /// </summary>
        public List<Button> Bigtypebtlist = new List<Button>();
        /// <summary>
        /// 整个数据分类
        /// </summary>
        public List<t_bi_type_Model> AllTypelist = new List<t_bi_type_Model>();
        /// <summary>
        /// 整个数据分类List
        /// </summary>
        public List<Button> Alltypebtlist = new List<Button>();

        /// <summary>
        /// Small-type buttons per row, SmalltypePanel width / 79 px, set only in ShowALL;
        /// InitSmallType multiplies it by the configured row count to get one page's capacity, and
        /// also divides the button count by it when sizing panelSmallTypeHeight.
        /// </summary>
        public int SmalltypeCount { get; set; }
        /// <summary>
        /// 小类分类在表格显示分类的总页数
        /// </summary>
        public int SmallTotalPage { get; set; }
        /// <summary>
        /// 小类分类在表格显示分类的当前页码
        /// </summary>
        public int SmallCurrentPage { get; set; }


        /// <summary>
        /// Product slots per page, ProductColumnCount × ProductRowCount, set by SetProductWidth or
        /// SetAllProductWidth; InitProduct reserves one or two of these slots for paging tiles, so
        /// it must be set before InitProduct runs.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 产品在表格显示分类的总页数
        /// </summary>
        public int TotalPage { get; set; }
        /// <summary>
        /// 产品在表格显示分类的当前页码
        /// </summary>
        public int CurrentPage { get; set; }

        //微定时扫描,用于微调查询
        private DateTime _dt = DateTime.Now;

        /// <summary>
        /// 产品子项的高度
        /// </summary>
        public double childheight { get; set; }
        /// <summary>
        /// 产品子项的宽度
        /// </summary>
        public double childwidth { get; set; }

        /// <summary>
        /// Selected big type: an entry of Bigtypelist, including the hot-sale entry, or the id-0
        /// model behind the 全部大类 button, which stands for no big-type filter.
        /// </summary>
        public t_bi_type_Model CurrentBigType = null;
        /// <summary>
        /// Selected entry in flat-type mode; id 0 is the 全部分类 button and means no type filter in
        /// GetAllTypeBindProduct.
        /// </summary>
        public t_bi_type_Model CurrentAllType = null;
        /// <summary>
        /// Selected small type; id 0 means no small-type filter, and its level picks whether
        /// GetBindProduct filters on typeid3 or typeid2.
        /// </summary>
        t_bi_type_Model CurrentSmallType = null;

        //大分类里的数据
        //通过快捷进来的正常分类数据
        public List<t_bi_type_Model> BindSmalltypelist = new List<t_bi_type_Model>();
        /// <summary>
        /// Buttons of the current small-type page in panel order: 全部小类 first, then the types, then
        /// the paging buttons; its count sets panelSmallTypeHeight.
        /// </summary>
        public List<Button> Smalltypebtlist = new List<Button>();
        /// <summary>
        /// Width of one small-type button, set in ShowALL as panel width / SmalltypeCount - 4; a
        /// 790 px panel gives 10 buttons of 75 px, each in a 79 px slot.
        /// </summary>
        double subTypeChildWidth { get; set; }
        //通过快捷进来的小类
        public DataTable Bindlist = new DataTable();
        /// <summary>
        /// Tiles of the current product page, rebuilt by InitProduct; ClearCurrentSelect walks this
        /// list to unselect every tile's model.
        /// </summary>
        public List<UserControl> UClist = new List<UserControl>();
        /// <summary>
        /// Unfiltered product table last read from the view model's DTlist by a filter method; it
        /// stays null until one runs, and it is also passed to CalulateBarcode on Return.
        /// </summary>
        private System.Data.DataTable list = null;

        /// <summary>
        /// Height taken by the small-type rows, 50 px per row, computed in InitSmallType and
        /// subtracted by SetProductWidth from the space left for product tiles.
        /// </summary>
        private double panelSmallTypeHeight { get; set; }

        /// <summary>
        /// Gate for RefreshControl: false until the Loaded handler has finished its first build, so
        /// a refresh cannot run against lists and sizes that are not yet set.
        /// </summary>
        public bool CanRefreshControl = false;

        #region NG气泡相关
        /// <summary>
        /// Dependency property that, while true, makes the key handlers mark their key events as
        /// handled; it defaults to false.
        /// </summary>
        public static readonly DependencyProperty NGBarMorePopOpenElecProperty =
       DependencyProperty.Register("NGBarMorePopOpenElec", typeof(bool), typeof(ElecPrnPageControl), new PropertyMetadata(false));
        public bool NGBarMorePopOpenElec
        {
            get { return (bool)GetValue(NGBarMorePopOpenElecProperty); }
            set { SetValue(NGBarMorePopOpenElecProperty, value); }
        }
        #endregion

        public ElecPrnPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the first full build once the control is loaded, when ActualWidth and ActualHeight
        /// are known; the button and tile sizes are computed from them.
        /// </summary>
        public void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // No data is loaded in the designer.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // RefreshControl stays disabled while InitTypeSetting runs and is enabled only after
            // it returns.
            CanRefreshControl = false;
            InitTypeSetting();
            CanRefreshControl = true;
        }

        #region 大类和小类显示的数据
        /// <summary>
        /// Loads big and small types, then builds the whole big/small-type screen from page 1.
        /// </summary>
        public void InitTypeSetting()
        {
            RefreshData();
            ShowALL();
        }

        public void RefreshData()
        {
            GetBigtypeData();
            // Filters by CurrentBigType as it stands now; on first load it is null, so every
            // level-2 type is loaded.
            GetsmallTypeData();
        }

        public void GetBigtypeData()
        {
            // With ShowProductAllType "1", every level-1 row of t_bi_type is a big type; otherwise
            // the configured type set from GetShowTypeSetData is used.
            if (CommBusiness.systemParam.ShowProductAllType == "1")
            {
                Bigtypelist = productBusiness.GetData<t_bi_type_Model>("t_bi_type", "and level=1", null);
            }
            else
            {
                Bigtypelist = productBusiness.GetShowTypeSetData<t_bi_type_Model>();
            }
            // The hot-sale pseudo type is inserted at index 0, so its button comes right after
            // 全部大类 on the first page; it carries only an id and a name.
            if (Program.systemParam.UseHotSaleProduct == "1")
            {
                Bigtypelist.Insert(0, new t_bi_type_Model() { id = HotSaleTypeId, name = "热销" });
            }
        }

        public void GetsmallTypeData()
        {
            string where = " ";
            // With no big type, or with the id-0 all button, the where clause stays blank and
            // every level-2 type is loaded; otherwise only the types under the selected big type's
            // typeid1 are loaded.
            if (CurrentBigType != null && CurrentBigType.id != 0)
            {
                where = " and t.typeid1 = '" + CurrentBigType.typeid + "'";
            }
            BindSmalltypelist = productBusiness.GetShowLevel2TypeData<t_bi_type_Model>(where);
        }


        /// <summary>
        /// Fills in the product grid shape: when either count in Program.systemParam is 0, both are
        /// computed from the control size and saved to the database, after which this method does
        /// nothing.
        /// </summary>
        private void InitProductRowCol()
        {
            if (Program.systemParam.ProductColumnCount == 0 || Program.systemParam.ProductRowCount == 0)
            {
                int productWidth = Constants.ProdWidth;
                int productHeight = Constants.ProdHeight;
                // 180 px of the control height is held back from the product rows; e.g.
                // ActualHeight 900 with ProdHeight 120 gives (900-180)/120 = 6 rows, truncated
                // toward zero.
                int productRowCount = (int)((ActualHeight - 180) / productHeight);
                int productColumnCount = (int)(ActualWidth / productWidth);
                Program.systemParam.ProductColumnCount = productColumnCount;
                Program.systemParam.ProductRowCount = productRowCount;
                // Each count is saved as its own SysParam parameter row, keyed by its name.
                t_bi_parameter_Model model = new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSID(), "ProductRowCount", productRowCount + "", "SysParam");
                //更新数据库
                DBBusiness.ParamBusiness.UpdateParameter(model);
                t_bi_parameter_Model model2 = new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSID(), "ProductColumnCount", productColumnCount + "", "SysParam");
                //更新数据库
                DBBusiness.ParamBusiness.UpdateParameter(model2);
            }
        }


        /// <summary>
        /// The big-type and small-type buttons are built first because InitSmallType sets
        /// panelSmallTypeHeight, which SetProductWidth then subtracts from the tile area.
        /// </summary>
        public void ShowALL()
        {
            BigCurrentPage = 1;
            //大类显示
            InitBigType(BigCurrentPage, true);

            SmallCurrentPage = 1;
            double totalWidth = SmalltypePanel.ActualWidth;
            // Small-type buttons per row at 79 px each; e.g. 790 px gives 10, and
            // subTypeChildWidth becomes 790/10 - 4 = 75.
            SmalltypeCount = (int)(totalWidth / 79);
            subTypeChildWidth = (totalWidth / SmalltypeCount) - 4;

            InitSmallType(SmallCurrentPage, true);
            InitProductRowCol();
            SetProductWidth();
            // Shows the unfiltered table last read into list, or nothing if no filter has run yet,
            // since InitProduct returns early on a null Bindlist.
            Bindlist = list;
            //初始化下商品显示
            CurrentPage = 1;
            InitProduct(CurrentPage);
        }

        /// <summary>
        /// Sizes product tiles for big/small mode: the height is split across ProductRowCount rows
        /// after 50 + 67 px and the small-type rows are taken off, and the width is split across
        /// ProductColumnCount columns.
        /// </summary>
        private void SetProductWidth()
        {
            Count = Program.systemParam.ProductColumnCount * Program.systemParam.ProductRowCount;
            var rowcount = Program.systemParam.ProductRowCount;
            double totalheight = 0;
            // Example: ActualHeight 717 with two small-type rows (panelSmallTypeHeight 100) leaves
            // 500 px, so with 5 rows each tile is 100 px high.
            totalheight = ActualHeight - 50 - 67 - panelSmallTypeHeight;
            childheight = totalheight / (rowcount);
            ProductPanel.ItemHeight = totalheight / rowcount;
            var totalwidth = ProductPanel.ActualWidth;
            var colcount = Program.systemParam.ProductColumnCount;
            childwidth = totalwidth / colcount;
            ProductPanel.ItemWidth = totalwidth / colcount;
        }

        /// <summary>
        /// Widens tiles when NGBar is 0 and narrows them otherwise, by 68 px spread over the
        /// columns. The division is integer, so with 5 columns each tile changes by 13 px, not
        /// 13.6. Repeated calls with the same NGBar add up, because the method adjusts the current
        /// childwidth instead of recomputing it.
        /// </summary>
        public void RefreshChildheightAndChildwidth(int NGBar)
        {
            var colcount = Program.systemParam.ProductColumnCount;
            childwidth = NGBar == 0 ? childwidth + (68 / colcount) : childwidth - (68 / colcount);
            ProductPanel.ItemWidth = childwidth;
        }

        #endregion

        #region 商品展示(增加:快捷分类商品展示)
        /// <summary>
        /// Rebuilds Bindlist from the view model's product table using the current big type, small
        /// type and search text. It runs on a worker thread when called through RefreshProductShow
        /// and on the UI thread when called from click handlers.
        /// </summary>
        private void GetBindProduct()
        {
            // Reads the latest table each time; if there is none, Bindlist is left unchanged.
            list = Program.zmmainVeiwModel.DTlist;
            if (list == null)
            {
                return;
            }
            string filter = "";
            // The id-0 all button and the hot-sale pseudo type add no typeid1 clause.
            if (CurrentBigType != null && CurrentBigType.id != 0 && CurrentBigType.id != HotSaleTypeId)//全部大类
            {
                filter = " and typeid1 = '" + CurrentBigType.typeid + "'";
            }
            if (CurrentSmallType != null && CurrentSmallType.id != 0)
            {
                // Level-3 small types filter on typeid3; any other level filters on typeid2.
                if (CurrentSmallType.level == 3)
                {
                    filter = filter + " and typeid3 = '" + CurrentSmallType.typeid + "'";
                }
                else
                {
                    filter = filter + " and typeid2 = '" + CurrentSmallType.typeid + "'";
                }
            }
            string barCodeOrName = Program.zmmainVeiwModel.InputProductCode;
            if (!string.IsNullOrWhiteSpace(barCodeOrName))
            {
                // DataTable.Select treats ' as the string delimiter and * as a LIKE wildcard, so
                // the text is escaped to match literally. Example: a'b becomes a''b.
                string value = ViewModels.BaseHelper.EscapeLikeValue(barCodeOrName);
                filter += string.Format("and ( (code is not null and code like '%{0}%' ) or (name is not null and name like '%{0}%' )  or (shortname is not null and shortname like '%{0}%' ) or (barcode is not null and barcode like '%{0}%')  or (helpcode is not null and helpcode like '%{0}%') ) ", value);
            }
            // The 1=1 prefix lets every clause above begin with and, and it still works when none
            // was added; e.g. big type A with no small type and no text gives 1=1 and typeid1 =
            // 'A'.
            filter = " 1=1 " + filter;
            // Hot sale ignores the table and the type clauses and asks the business layer for its
            // rows, passing the raw, unescaped search text.
            if (CurrentBigType.id == HotSaleTypeId)
            {
                Bindlist = productBusiness.GetHotSaleProductData(barCodeOrName);
            }
            else
            {
                DataRow[] drs = list.Select(filter);
                // CopyToDataTable throws on an empty row set, so when nothing matches a new empty
                // table is used, which InitProduct shows as the no-product image.
                if (drs.Count() > 0)
                {
                    Bindlist = drs.CopyToDataTable();
                }
                else
                {
                    Bindlist = new DataTable();
                }
            }
        }

        /// <summary>
        /// Binds the whole product table with no filter; it is reached when the search text is
        /// empty or after Return.
        /// </summary>
        private void GetBindALLProduct()
        {
            Bindlist = Program.zmmainVeiwModel.DTlist;
        }


        /// <summary>
        /// Refreshes products for search input, but only when fuzzy query is on and list mode is
        /// off. It resets to page 1 and runs the full or the filtered binding on a thread-pool
        /// thread. The all flag also travels as AsyncState, so the callback knows whether to
        /// reselect 全部大类.
        /// </summary>
        public void RefreshProductShow(bool all = false)
        {
            if (!Program.zmmainVeiwModel.IsFuzzyQuery)
            {
                return;
            }
            if (Program.systemParam.IsListMode == "1")
            {
                return;
            }
            // The page is reset before the worker starts, so the callback's
            // InitProduct(CurrentPage) draws page 1.
            CurrentPage = 1;
            
            if (all)
            {
                DelegateHandler handler = new DelegateHandler(GetBindALLProduct);
                handler.BeginInvoke(new AsyncCallback(searchAsyncCallBack), all);
            }
            else
            {
                DelegateHandler handler = new DelegateHandler(GetBindProduct);
                handler.BeginInvoke(new AsyncCallback(searchAsyncCallBack), all);
            }
        }

        /// <summary>
        /// Clears the selection flag of every big type and selects the model behind the 全部大类
        /// button, making it CurrentBigType. The button is found by its text, so nothing is
        /// selected if InitBigType has not built it.
        /// </summary>
        public void SelectAllBigType()
        {
            if (Bigtypelist != null)
            {
                if (Bigtypelist.Where(a => a.IsSelected == true).Count() > 0)
                {
                    foreach (var item in Bigtypelist.Where(a => a.IsSelected == true))
                    {
                        item.IsSelected = false;
                    }
                }

            }
            if (Bigtypebtlist.Where(a => (a.Content != null ? a.Content.ToString() : "") == "全部大类").FirstOrDefault() != null)
            {
                ((t_bi_type_Model)Bigtypebtlist.Where(a => (a.Content != null ? a.Content.ToString() : "") == "全部大类").FirstOrDefault().DataContext).IsSelected = true;
                CurrentBigType = (t_bi_type_Model)Bigtypebtlist.Where(a => (a.Content != null ? a.Content.ToString() : "") == "全部大类").FirstOrDefault().DataContext;
            }
        }

        private void searchAsyncCallBack(IAsyncResult result)
        {
            // Runs on the worker thread. An exception thrown while filtering surfaces at EndInvoke
            // and ends the callback without rebuilding the tiles.
            DelegateHandler handler = (DelegateHandler)((AsyncResult)result).AsyncDelegate;
            try
            {
                handler.EndInvoke(result);
            }
            catch
            {
                return;
            }
            // Drawing runs on the UI thread because it creates controls and changes panels; any
            // exception thrown there is caught and dropped.
            System.Action resultHandler = new System.Action(() =>
            {
                try
                {
                    if ((bool)result.AsyncState)
                    {
                        SelectAllBigType();
                    }
                    InitProduct(CurrentPage);
                }
                catch
                {
                }
            });
            // Invoke is synchronous, so the worker thread waits until the tiles are built.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new DelegateHandler(resultHandler));
        }

        /// <summary>
        /// Redraws the three areas from the current page numbers without reloading any data.
        /// Passing true makes the 全部大类 and 全部小类 models current again, while Bindlist keeps its last
        /// contents.
        /// </summary>
        public void RefreshControl()
        {
            if (!CanRefreshControl)
                return;

            //左侧商品分类
            InitBigType(BigCurrentPage, true);
            //右侧小类
            InitSmallType(SmallCurrentPage, true);
            InitProduct(CurrentPage);
        }

        #endregion

        #region 整个商品分类显示的数据
        /// <summary>
        /// Flat-type counterpart of InitTypeSetting: loads the weighted type list, then builds its
        /// buttons and product tiles from page 1.
        /// </summary>
        public void InitAllTypeSetting()
        {
            RefreshAllData();
            ShowALLData();
        }

        public void RefreshAllData()
        {
            GetAllTypeData();
        }

        public void GetAllTypeData()
        {
            // One list of types of any level, read from GetShowWeightData; GetAllTypeBindProduct
            // uses each entry's level to pick the filter column.
            AllTypelist = productBusiness.GetShowWeightData<t_bi_type_Model>();
        }

        /// <summary>
        /// There is no small-type row here, so SetAllProductWidth sizes the tiles without
        /// subtracting panelSmallTypeHeight.
        /// </summary>
        public void ShowALLData()
        {
            AllCurrentPage = 1;
            //大类显示李
            InitAllType(AllCurrentPage, true);

            InitProductRowCol();
            SetAllProductWidth();
            Bindlist = list;
            //初始化下商品显示
            CurrentPage = 1;
            InitProduct(CurrentPage);
        }

        /// <summary>
        /// Same as SetProductWidth, but the tiles get the full height after the 50 + 67 px bands;
        /// e.g. ActualHeight 717 with 5 rows gives 120 px tiles.
        /// </summary>
        private void SetAllProductWidth()
        {
            Count = Program.systemParam.ProductColumnCount * Program.systemParam.ProductRowCount;
            var rowcount = Program.systemParam.ProductRowCount;
            double totalheight = 0;
            totalheight = ActualHeight - 50 - 67;
            childheight = totalheight / (rowcount);
            ProductPanel.ItemHeight = totalheight / rowcount;
            var totalwidth = ProductPanel.ActualWidth;
            var colcount = Program.systemParam.ProductColumnCount;
            childwidth = totalwidth / colcount;
            ProductPanel.ItemWidth = totalwidth / colcount;
        }

        /// <summary>
        /// Flat-mode filter: works like GetBindProduct, but the single selected type filters on
        /// typeid1, typeid3 or typeid2 by its level, and only rows with pricetype 2 or 3 are kept.
        /// </summary>
        private void GetAllTypeBindProduct()
        {
            list = Program.zmmainVeiwModel.DTlist;
            if (list == null)
            {
                return;
            }
            string filter = "";
            if (CurrentAllType != null && CurrentAllType.id != 0 && CurrentAllType.id != HotSaleTypeId)//全部大类
            {
                // Level 1 filters on typeid1, level 3 on typeid3, and every other level on
                // typeid2.
                if (CurrentAllType.level == 1)
                {
                    filter = " and typeid1 = '" + CurrentAllType.typeid + "'";
                }
                else if (CurrentAllType.level == 3)
                {
                    filter = filter + " and typeid3 = '" + CurrentAllType.typeid + "'";
                }
                else
                {
                    filter = filter + " and typeid2 = '" + CurrentAllType.typeid + "'";
                }
            }
            string barCodeOrName = Program.zmmainVeiwModel.InputProductCode;
            if (!string.IsNullOrWhiteSpace(barCodeOrName))
            {
                string value = ViewModels.BaseHelper.EscapeLikeValue(barCodeOrName);
                filter += string.Format("and ( (code is not null and code like '%{0}%' ) or (name is not null and name like '%{0}%' )  or (shortname is not null and shortname like '%{0}%' ) or (barcode is not null and barcode like '%{0}%')  or (helpcode is not null and helpcode like '%{0}%') ) ", value);
            }
            // The pricetype clause applies to every flat-mode result except hot sale.
            filter = " 1=1 and (pricetype = 2 or pricetype = 3) " + filter;
            // This branch tests CurrentAllType, the selection of this mode.
            if (CurrentAllType != null && CurrentAllType.id == HotSaleTypeId)
            {
                Bindlist = productBusiness.GetHotSaleProductData(barCodeOrName);
            }
            else
            {
                DataRow[] drs = list.Select(filter);
                if (drs.Count() > 0)
                {
                    Bindlist = drs.CopyToDataTable();
                }
                else
                {
                    Bindlist = new DataTable();
                }
            }
        }
        #endregion
        #region 大类显示
        /// <summary>
        /// 商品分类按钮的建立
        /// </summary>
        public void InitAllType(int AllCurrentPage, bool selectall = false)
        {
            // Builds one page of flat-mode type buttons in BigtypePanel. The page shown is the
            // AllCurrentPage property, not the parameter of the same name, so callers set the
            // property first.
            Alltypebtlist.Clear();
            if (AllTypelist == null)
            {
                return;
            }
            double totalWidth = BigtypePanel.ActualWidth;

            // Paging keeps one slot for 全部分类 and, on multi-page lists, one or two more for the
            // paging buttons. Example with 10 slots and 20 types: 20 > 9, so pages =
            // ceil((20-10+2)/7)+1 = 3; page 1 shows 8 types, page 2 starts at (2-1)*7+1 = 8 and
            // page 3 at 15.
            AllTypeCount = (int)(totalWidth / 79);
            if (AllTypelist.Count <= AllTypeCount - 1)
            {
                AllTotalPage = 1;
            }
            else
            {
                double pagecount = AllTypelist.Count - AllTypeCount + 2;
                AllTotalPage = (int)(Math.Ceiling(pagecount / ((AllTypeCount - 3))) + 1);
            }
            int Currentcnt;
            // This local childwidth is the button width and is separate from the product tile
            // field of the same name; each button leaves 4 px of its slot free.
            double childwidth = (totalWidth / AllTypeCount) - 4;
            BigtypePanel.ItemWidth = childwidth + 4;
            BigtypePanel.ItemHeight = 50;
            // Collapses the small-type row, which flat mode does not use.
            SmalltypePanel.ItemHeight = 0;
            int Count;
            // Slots for types: all but one (for 全部分类) on a single page; on page 1 of several, one
            // fewer for 下一页; on later pages, minus both 上一页 and 下一页, even on the last page where
            // 下一页 is absent.
            if (AllTotalPage == 1)
            {
                Count = AllTypeCount - 1;
            }
            else
            {
                if (this.AllCurrentPage == 1)
                    Count = AllTypeCount - 2;
                else
                    Count = AllTypeCount - 3;
            }
            if (this.AllCurrentPage == 1)
            {
                Currentcnt = 0;
            }
            else
            {
                // Page 1 held Count + 1 types, so later pages start one index further on, at
                // (page-1)*Count+1.
                Currentcnt = ((this.AllCurrentPage - 1) * Count) + 1;
            }
            Button bt4 = new Button();
            bt4.Content = "全部分类";
            bt4.Style = FindResource("SmalltypebtStyle") as Style;
            // The all button uses Click while the type buttons use PreviewMouseDown; the handler's
            // RoutedEventArgs parameter lets it serve both events.
            bt4.Click += new RoutedEventHandler(bt_AllTypeClick);
            t_bi_type_Model type = new t_bi_type_Model();
            type.id = 0;
            bt4.DataContext = type;
            bt4.Width = childwidth;
            Alltypebtlist.Add(bt4);
            // With selectall, the fresh id-0 model becomes the current type; page turns pass false
            // and keep the existing selection.
            if (selectall)
            {
                type.IsSelected = true;
                CurrentAllType = type;
            }
            // Stops at the end of the list, so the last page may hold fewer buttons.
            for (int i = Currentcnt; i < Currentcnt + Count && i < AllTypelist.Count; i++)
            {
                Button bt5 = new Button();
                bt5.Content = AllTypelist[i].name;
                bt5.Tag = AllTypelist[i];
                bt5.Style = FindResource("SmalltypebtStyle") as Style;
                bt5.PreviewMouseDown += new MouseButtonEventHandler(bt_AllTypeClick);
                bt5.DataContext = AllTypelist[i];
                bt5.Width = childwidth;
                Alltypebtlist.Add(bt5);
            }
            if (this.AllCurrentPage > 1)
            {
                Button bt6 = new Button();
                bt6.Content = "上一页";
                bt6.Style = FindResource("SmalltypebtFYStyle") as Style;
                bt6.PreviewMouseDown += new MouseButtonEventHandler(bt_AllTypePageUpClick);
                bt6.Width = childwidth;
                Alltypebtlist.Add(bt6);
            }
            if (this.AllCurrentPage < AllTotalPage)
            {
                Button bt7 = new Button();
                bt7.Content = "下一页";
                bt7.Style = FindResource("SmalltypebtFYStyle") as Style;
                bt7.PreviewMouseDown += new MouseButtonEventHandler(bt_AllTypePageDownClick);
                bt7.Width = childwidth;
                Alltypebtlist.Add(bt7);
            }
            // The panel is refilled only after the whole button list is built.
            BigtypePanel.Children.Clear();
            foreach (Button bt in Alltypebtlist)
            {
                BigtypePanel.Children.Add(bt);
            }
        }
        /// <summary>
        /// 分类按钮单击事件
        /// </summary>
        public void bt_AllTypeClick(Object sender, RoutedEventArgs e)
        {
            // Selects the clicked type, unselects the previous one, and redraws page 1 of products
            // synchronously on the UI thread.
            t_bi_type_Model typemodel = null;
            Button bt = (Button)sender;
            if (bt != null)
            {
                typemodel = (t_bi_type_Model)bt.DataContext;
            }
            if (typemodel == null)
            {
                return;
            }

            if (CurrentAllType != null)
            {
                CurrentAllType.IsSelected = false;
                // The previous selection is also cleared on the list entry with the same id, so
                // the flag is reset even when that entry is a different object from
                // CurrentAllType.
                if (AllTypelist.Find(c => c.id == CurrentAllType.id) is t_bi_type_Model currModel)
                {
                    currModel.IsSelected = false;
                }
            }
            CurrentAllType = typemodel;
            CurrentAllType.IsSelected = true;

            CurrentPage = 1;
            GetAllTypeBindProduct();
            // Sizes the tiles with SetProductWidth, so the panelSmallTypeHeight from the last
            // small-type build is still subtracted here.
            SetProductWidth();
            InitProduct(CurrentPage);
        }

        /// <summary>
        /// 分类下一页单击事件
        /// </summary>
        private void bt_AllTypePageDownClick(object sender, RoutedEventArgs e)
        {
            // The else branch keeps the page number within AllTotalPage.
            AllCurrentPage = AllCurrentPage + 1;
            if (AllCurrentPage <= AllTotalPage)
            {
                InitAllType(AllCurrentPage);
            }
            else
            {
                AllCurrentPage = AllTotalPage;
            }
        }
        /// <summary>
        /// 分类上一页单击事件
        /// </summary>
        private void bt_AllTypePageUpClick(object sender, RoutedEventArgs e)
        {
            AllCurrentPage = AllCurrentPage - 1;
            if (AllCurrentPage >= 1)
            {
                InitAllType(AllCurrentPage);
            }
            else
            {
                AllCurrentPage = 1;
            }
        }
        #endregion

        #region 大类显示
        /// <summary>
        /// 商品分类按钮的建立
        /// </summary>
        public void InitBigType(int BigCurrentPage, bool selectall = false)
        {
            // Big-type counterpart of InitAllType, with the same slot arithmetic; it reads
            // this.BigCurrentPage rather than its parameter. Bigtypebtlist is cleared first, so a
            // null Bigtypelist empties that list but leaves the panel's old buttons in place.
            Bigtypebtlist.Clear();
            if (Bigtypelist == null)
            {
                return;
            }
            double totalWidth = BigtypePanel.ActualWidth;

            // Example: a 632 px panel gives 8 slots; with 6 big types, 6 <= 7, so there is one
            // page showing 全部大类 and all six types.
            BigtypeCount = (int)(totalWidth / 79);
            if (Bigtypelist.Count <= BigtypeCount - 1)
            {
                BigTotalPage = 1;
            }
            else
            {
                double pagecount = Bigtypelist.Count - BigtypeCount + 2;
                BigTotalPage = (int)(Math.Ceiling(pagecount / ((BigtypeCount - 3))) + 1);
            }
            int Currentcnt;
            double childwidth = (totalWidth / BigtypeCount) - 4;
            BigtypePanel.ItemWidth = childwidth + 4;
            BigtypePanel.ItemHeight = 50;
            int Count;
            if (BigTotalPage == 1)
            {
                Count = BigtypeCount - 1;
            }
            else
            {
                if (this.BigCurrentPage == 1)
                    Count = BigtypeCount - 2;
                else
                    Count = BigtypeCount - 3;
            }
            if (this.BigCurrentPage == 1)
            {
                Currentcnt = 0;
            }
            else
            {
                // Example with 8 slots and 12 types: pages = ceil((12-8+2)/5)+1 = 3; page 1 shows
                // indexes 0-5, page 2 starts at 1*5+1 = 6 and page 3 at 11.
                Currentcnt = ((this.BigCurrentPage - 1) * Count) + 1;
            }
            Button bt4 = new Button();
            bt4.Content = "全部大类";
            bt4.Style = FindResource("SmalltypebtStyle") as Style;
            bt4.Click += new RoutedEventHandler(bt_BigtypClick);
            t_bi_type_Model type = new t_bi_type_Model();
            type.id = 0;
            bt4.DataContext = type;
            bt4.Width = childwidth;
            Bigtypebtlist.Add(bt4);
            // Only full rebuilds pass selectall; page turns keep CurrentBigType, whose model may
            // be on another page.
            if (selectall)
            {
                type.IsSelected = true;
                CurrentBigType = type;
            }
            for (int i = Currentcnt; i < Currentcnt + Count && i < Bigtypelist.Count; i++)
            {
                Button bt5 = new Button();
                bt5.Content = Bigtypelist[i].name;
                bt5.Tag = Bigtypelist[i];
                bt5.Style = FindResource("SmalltypebtStyle") as Style;
                bt5.PreviewMouseDown += new MouseButtonEventHandler(bt_BigtypClick);
                bt5.DataContext = Bigtypelist[i];
                bt5.Width = childwidth;
                Bigtypebtlist.Add(bt5);
            }
            if (this.BigCurrentPage > 1)
            {
                Button bt6 = new Button();
                bt6.Content = "上一页";
                bt6.Style = FindResource("SmalltypebtFYStyle") as Style;
                bt6.PreviewMouseDown += new MouseButtonEventHandler(bt_BigtypPageUpClick);
                bt6.Width = childwidth;
                Bigtypebtlist.Add(bt6);
            }
            if (this.BigCurrentPage < BigTotalPage)
            {
                Button bt7 = new Button();
                bt7.Content = "下一页";
                bt7.Style = FindResource("SmalltypebtFYStyle") as Style;
                bt7.PreviewMouseDown += new MouseButtonEventHandler(bt_BigtypPageDownClick);
                bt7.Width = childwidth;
                Bigtypebtlist.Add(bt7);
            }
            BigtypePanel.Children.Clear();
            foreach (Button bt in Bigtypebtlist)
            {
                BigtypePanel.Children.Add(bt);
            }
        }
        /// <summary>
        /// 分类按钮单击事件
        /// </summary>
        public void bt_BigtypClick(Object sender, RoutedEventArgs e)
        {
            // Selecting a big type drives the small-type row too: the small types are reloaded for
            // it and shown from page 1 with 全部小类 selected. The products are then refiltered and
            // resized, since the small-type row height may have changed.
            t_bi_type_Model typemodel = null;
            Button bt = (Button)sender;
            if (bt != null)
            {
                typemodel = (t_bi_type_Model)bt.DataContext;
            }
            if (typemodel == null)
            {
                return;
            }

            if (CurrentBigType != null)
            {
                CurrentBigType.IsSelected = false;
                if (Bigtypelist.Find(c => c.id == CurrentBigType.id) is t_bi_type_Model currModel)
                {
                    currModel.IsSelected = false;
                }
            }
            CurrentBigType = typemodel;
            CurrentBigType.IsSelected = true;
            if (CurrentSmallType != null)
            {
                CurrentSmallType.id = 0;
            }
            SmallCurrentPage = 1;
            GetsmallTypeData();
            InitSmallType(SmallCurrentPage, true);

            CurrentPage = 1;
            GetBindProduct();
            SetProductWidth();
            InitProduct(CurrentPage);
        }

        /// <summary>
        /// 商品显示数据重置
        /// </summary>
        public void ShowPage1Product()
        {
            // Refilters with the current selections and shows page 1 without resizing the tiles.
            CurrentPage = 1;
            GetBindProduct();
            InitProduct(CurrentPage);
        }

        /// <summary>
        /// 分类下一页单击事件
        /// </summary>
        private void bt_BigtypPageDownClick(object sender, RoutedEventArgs e)
        {
            BigCurrentPage = BigCurrentPage + 1;
            if (BigCurrentPage <= BigTotalPage)
            {
                InitBigType(BigCurrentPage);
            }
            else
            {
                BigCurrentPage = BigTotalPage;
            }
        }
        /// <summary>
        /// 分类上一页单击事件
        /// </summary>
        private void bt_BigtypPageUpClick(object sender, RoutedEventArgs e)
        {
            // The else branch keeps the page number at 1 or above.
            BigCurrentPage = BigCurrentPage - 1;
            if (BigCurrentPage >= 1)
            {
                InitBigType(BigCurrentPage);
            }
            else
            {
                BigCurrentPage = 1;
            }
        }

        #endregion

        #region 小类显示
        /// <summary>
        /// 子分类分类按钮的建立
        /// </summary>
        public void InitSmallType(int SmallCurrentPage, bool selectall = false)
        {
            // Builds one page of small-type buttons. A page holds SmalltypeCount ×
            // ProductSubTypeRowCount slots under the same reservation rules as the big types, and
            // the page shown is this.SmallCurrentPage.
            Smalltypebtlist.Clear();
            SmalltypePanel.Children.Clear();
            if (BindSmalltypelist == null || BindSmalltypelist.Count == 0)
            {
                // An empty list leaves the panel empty and returns before panelSmallTypeHeight is
                // recomputed, so the height from the previous build stays in effect.
                return;
            }
            int smallTypeRowCount = Program.systemParam.ProductSubTypeRowCount;
            int currentcnt;
            // Example: 10 per row and 2 rows give 20 slots; 30 small types exceed 19, so pages =
            // ceil((30-20+2)/17)+1 = 2; page 1 shows 18 types and page 2 starts at 1*17+1 = 18.
            int CurrentSmallTotalPagecnt = SmalltypeCount * smallTypeRowCount;
            if (BindSmalltypelist.Count <= CurrentSmallTotalPagecnt - 1)
            {
                SmallTotalPage = 1;
            }
            else
            {
                double pagecount = BindSmalltypelist.Count - CurrentSmallTotalPagecnt + 2;
                SmallTotalPage = (int)(Math.Ceiling(pagecount / ((CurrentSmallTotalPagecnt - 3))) + 1);
            }
            SmalltypePanel.ItemWidth = subTypeChildWidth + 4;
            SmalltypePanel.ItemHeight = 50;
            int Count;
            if (SmallTotalPage == 1)
            {
                Count = CurrentSmallTotalPagecnt - 1;
            }
            else
            {
                if (this.SmallCurrentPage == 1)
                    Count = CurrentSmallTotalPagecnt - 2;
                else
                    Count = CurrentSmallTotalPagecnt - 3;
            }
            if (this.SmallCurrentPage == 1)
            {
                currentcnt = 0;
            }
            else
            {
                currentcnt = ((this.SmallCurrentPage - 1) * Count) + 1;
            }
            Button bt1 = new Button();
            bt1.Content = "全部小类";
            bt1.Style = FindResource("SmalltypebtStyle") as Style;
            bt1.PreviewMouseDown += new MouseButtonEventHandler(bt_SmalltypClick);
            t_bi_type_Model type = new t_bi_type_Model();
            type.id = 0;
            bt1.DataContext = type;
            bt1.Width = subTypeChildWidth;
            Smalltypebtlist.Add(bt1);
            if (selectall)
            {
                type.IsSelected = true;
                CurrentSmallType = type;
            }
            for (int i = currentcnt; i < currentcnt + Count && i < BindSmalltypelist.Count; i++)
            {
                Button bt2 = new Button();
                bt2.Content = BindSmalltypelist[i].name;
                bt2.Tag = BindSmalltypelist[i];
                bt2.Style = FindResource("SmalltypebtStyle") as Style;
                bt2.PreviewMouseDown += new MouseButtonEventHandler(bt_SmalltypClick);
                bt2.DataContext = BindSmalltypelist[i];
                bt2.Width = subTypeChildWidth;
                Smalltypebtlist.Add(bt2);
            }
            if (this.SmallCurrentPage > 1)
            {
                Button bt3 = new Button();
                bt3.Content = "上一页";
                bt3.Style = FindResource("SmalltypebtFYStyle") as Style;
                bt3.PreviewMouseDown += new MouseButtonEventHandler(bt_SmalltypPageUpClick);
                bt3.Width = subTypeChildWidth;
                Smalltypebtlist.Add(bt3);
            }
            if (this.SmallCurrentPage < SmallTotalPage)
            {
                Button bt3 = new Button();
                bt3.Content = "下一页";
                bt3.Style = FindResource("SmalltypebtFYStyle") as Style;
                bt3.PreviewMouseDown += new MouseButtonEventHandler(bt_SmalltypPageDownClick);
                bt3.Width = subTypeChildWidth;
                Smalltypebtlist.Add(bt3);
            }
            SmalltypePanel.Children.Clear();
            foreach (Button bt in Smalltypebtlist)
            {
                SmalltypePanel.Children.Add(bt);
            }
            // When bCurrShowElecPrn is set, no height is reserved for the row; otherwise the
            // button count is divided by the per-row count and rounded up, times 50 px, e.g. 13
            // buttons at 10 per row take 2 rows, 100 px.
            if (CommBusiness.bCurrShowElecPrn)
            {
                panelSmallTypeHeight = 0;
            }
            else
            {
                if (SmalltypeCount > 0)
                {
                    panelSmallTypeHeight = Math.Floor((double)Smalltypebtlist.Count / SmalltypeCount + ((double)Smalltypebtlist.Count % SmalltypeCount > 0 ? 1 : 0)) * 50;
                }
            }
        }
        /// <summary>
        /// 分类按钮单击事件
        /// </summary>
        private void bt_SmalltypClick(Object sender, RoutedEventArgs e)
        {
            // Selecting a small type keeps the big type, refilters products within both, then
            // resizes the tiles and shows page 1.
            t_bi_type_Model typemodel = null;
            Button bt = (Button)sender;
            if (bt != null)
            {
                typemodel = (t_bi_type_Model)bt.DataContext;
            }
            if (typemodel == null)
            {
                return;
            }


            if (CurrentSmallType != null)
            {
                CurrentSmallType.IsSelected = false;
                if (BindSmalltypelist.Find(c => c.id == CurrentSmallType.id) is t_bi_type_Model currModel)
                {
                    currModel.IsSelected = false;
                }
            }
            CurrentSmallType = typemodel;
            CurrentSmallType.IsSelected = true;
            CurrentPage = 1;
            GetBindProduct();
            SetProductWidth();
            InitProduct(CurrentPage);
        }
        /// <summary>
        /// 分类下一页单击事件
        /// </summary>
        private void bt_SmalltypPageDownClick(object sender, RoutedEventArgs e)
        {
            SmallCurrentPage = SmallCurrentPage + 1;
            if (SmallCurrentPage <= SmallTotalPage)
            {
                InitSmallType(SmallCurrentPage);
                // Each page fills at most SmalltypeCount × row-count buttons, so with more than
                // one row the last page can use fewer rows; that changes panelSmallTypeHeight, and
                // the tiles are resized and redrawn.
                if (Program.systemParam.ProductSubTypeRowCount > 1)
                {
                    SetProductWidth();
                    InitProduct(CurrentPage);
                }
            }
            else
            {
                SmallCurrentPage = SmallTotalPage;
            }
            // Blocks the UI thread for 200 ms after every 下一页 press.
            System.Threading.Thread.Sleep(200);
        }
        /// <summary>
        /// 分类上一页单击事件
        /// </summary>
        private void bt_SmalltypPageUpClick(object sender, RoutedEventArgs e)
        {
            SmallCurrentPage = SmallCurrentPage - 1;
            if (SmallCurrentPage >= 1)
            {
                InitSmallType(SmallCurrentPage);
                if (Program.systemParam.ProductSubTypeRowCount > 1)
                {
                    SetProductWidth();
                    InitProduct(CurrentPage);
                }
            }
            else
            {
                SmallCurrentPage = 1;
            }
        }
        #endregion


        /// <summary>
        /// 商品展示
        /// </summary>
        public void InitProduct(int CurrentPage)
        {
            // Builds the tile page from Bindlist using Count slots: one goes to 下一页 on page 1, and
            // two go to 上一页 and 下一页 on later pages. It reads this.CurrentPage, not the parameter.
            // A null Bindlist returns before the panel is touched, so the previous tiles remain.
            UClist.Clear();
            if (Bindlist == null)
            {
                return;
            }
            // Example with 4×5 = 20 slots and 50 rows: pages = ceil((50-20+1)/18)+1 = 3; page 1
            // shows rows 0-18, page 2 starts at 1*18+1 = 19, and page 3 starts at 37 and shows the
            // last 13. With exactly 19 rows the formula still gives one page.
            if (Bindlist.Rows.Count < Count - 1)
            {
                TotalPage = 1;
            }
            else
            {
                double pagecount = Bindlist.Rows.Count - Count + 1;
                TotalPage = (int)(Math.Ceiling(pagecount / (Count - 2)) + 1);
            }

            int currentcnt;
            int Rowcnt;
            if (this.CurrentPage == 1)
            {
                Rowcnt = Count - 1;
            }
            else
            {
                Rowcnt = Count - 2;
            }
            if (this.CurrentPage == 1)
            {
                currentcnt = 0;
            }
            else
            {
                currentcnt = ((this.CurrentPage - 1) * Rowcnt) + 1;
            }
            // ShowProductFontSize must parse as an integer. In mode "0" the stored parameter is
            // read again, and a stored value of "0" means a font size of 14.
            int fontsize = int.Parse(Program.systemParam.ShowProductFontSize);
            if (Program.systemParam.ShowProductMode == "0")//文本模式
            {
                //获取最新的字体大小
                t_bi_parameter_Model model = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.ShowProductFontSize, "0");
                if (model.value == "0")
                {
                    fontsize = 14;
                }
            }
            // Each row becomes a tile whose content is its product model, with the configured font
            // size and weight copied onto it; mode "1" uses ProductTemplate and any other mode
            // uses ProductImgTemplate.
            for (int i = currentcnt; i < currentcnt + Rowcnt && i < Bindlist.Rows.Count; i++)
            {
                UserControl uc = new UserControl();
                uc.Content = productBusiness.DataRowToModel<t_bi_product_Model>(Bindlist.Rows[i]);
                //赋值字体大小和粗细
                ((t_bi_product_Model)uc.Content).iProductFontSize = fontsize;
                ((t_bi_product_Model)uc.Content).productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc.ToolTip = Bindlist.Rows[i]["name"];
                if (Program.systemParam.ShowProductMode == "1")
                {
                    uc.ContentTemplate = FindResource("ProductTemplate") as DataTemplate;
                }
                else
                {
                    uc.ContentTemplate = FindResource("ProductImgTemplate") as DataTemplate;
                }
                uc.Width = childwidth;
                uc.Height = childheight;
                uc.MouseLeftButtonUp += new MouseButtonEventHandler(Product_MbtClicke);
                UClist.Add(uc);
            }
            // Paging tiles hold an empty product model carrying the font settings; because every
            // tile's content is a product model, ClearCurrentSelect can cast each one.
            if (this.CurrentPage > 1)
            {
                UserControl uc1 = new UserControl();
                t_bi_product_Model prod1 = new t_bi_product_Model();
                prod1.iProductFontSize = fontsize;
                prod1.productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc1.Content = prod1;
                uc1.ContentTemplate = FindResource("ProductUpTemplate") as DataTemplate;
                uc1.Width = childwidth;
                uc1.Height = childheight;
                uc1.MouseLeftButtonUp += new MouseButtonEventHandler(PageUpClick);
                UClist.Add(uc1);
            }
            if (this.CurrentPage < TotalPage)
            {
                UserControl uc1 = new UserControl();
                t_bi_product_Model prod1 = new t_bi_product_Model();
                prod1.iProductFontSize = fontsize;
                prod1.productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc1.Content = prod1;
                uc1.ContentTemplate = FindResource("ProductDownTemplate") as DataTemplate;
                uc1.Width = childwidth;
                uc1.Height = childheight;
                uc1.MouseLeftButtonUp += new MouseButtonEventHandler(PageDownClick);
                UClist.Add(uc1);
            }
            //加入【热销设置】按钮
            if (CurrentBigType.id == HotSaleTypeId && this.CurrentPage == TotalPage)
            {
                UserControl uc1 = new UserControl();
                t_bi_product_Model prod1 = new t_bi_product_Model();
                prod1.iProductFontSize = fontsize;
                prod1.productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc1.Content = prod1;
                uc1.ContentTemplate = FindResource("HotSaleSettingTemplate") as DataTemplate;
                uc1.Width = childwidth;
                uc1.Height = childheight;
                uc1.MouseLeftButtonUp += new MouseButtonEventHandler(HotSaleSettingClick);
                UClist.Add(uc1);
            }
            ProductPanel.Children.Clear();
            foreach (UserControl uc in UClist)
            {
                ProductPanel.Children.Add(uc);
            }

            // The no-product image shows only when no tile at all was added.
            if (ProductPanel.Children.Count > 0)
            {
                imgNonProduct.Visibility = Visibility.Collapsed;
            }
            else
            {
                imgNonProduct.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Unselects the models of all tiles on the current page, paging tiles included.
        /// </summary>
        private void ClearCurrentSelect()
        {
            foreach (UserControl uc in UClist)
            {
                ((t_bi_product_Model)uc.Content).IsSelected = false;
            }
        }

        /// <summary>
        /// Selection does not carry over to another page: the current tiles are unselected before
        /// the redraw.
        /// </summary>
        private void PageUpClick(Object sender, MouseButtonEventArgs e)
        {
            ClearCurrentSelect();
            CurrentPage = CurrentPage - 1;
            if (CurrentPage >= 1)
            {
                InitProduct(CurrentPage);
            }
            else
            {
                CurrentPage = 1;
            }
        }

        private void PageDownClick(Object sender, MouseButtonEventArgs e)
        {
            ClearCurrentSelect();
            CurrentPage = CurrentPage + 1;
            if (CurrentPage <= TotalPage)
            {
                InitProduct(CurrentPage);
            }
            else
            {
                CurrentPage = TotalPage;
            }
        }
        /// <summary>
        /// 热销设置窗口
        /// </summary>
        private void HotSaleSettingClick(Object sender, MouseButtonEventArgs e)
        {
            // Shows the main window's hot-sale settings panel and initializes it.
            Program.zmmainVeiwModel.HotSalevisibility = Visibility.Visible;
            Program.main.UCHotSale.Init();
        }
        /// <summary>
        /// 商品按钮单击事件
        /// </summary>
        private void Product_MbtClicke(Object sender, MouseButtonEventArgs e)
        {
            // Only one tile is selected at a time: all are cleared, then the clicked product's
            // model is marked and handed to ElecPrnProdctCommandEvent, and LongShowKeyboard is
            // called.
            ClearCurrentSelect();
            UserControl ser = (UserControl)sender;
            if (ser != null)
            {
                t_bi_product_Model model = (t_bi_product_Model)ser.Content;
                model.IsSelected = true;
                Program.zmmainVeiwModel.ElecPrnProdctCommandEvent(model);
                Program.zmmainVeiwModel.LongShowKeyboard();
            }
        }


        #region 输入框相关事件

        private void RetrievalTx_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// 输入框的回车键响应
        /// </summary>
        /// 
        private bool TextChangeCanuse = true;
        /// <summary>
        /// Handles Return in the search box. With empty text, it pays for the current detail list
        /// if the list has lines. Otherwise the text is cleared and handed with the product table
        /// to CalulateBarcode, and the grid is rebound to the whole table with 全部大类 selected.
        /// </summary>
        public void RetrievalTx_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handlers clear TextChangeCanuse, so the TextChanged that follows skips its own
            // refresh once and then sets the flag back.
            TextChangeCanuse = false;
            if (NGBarMorePopOpenElec)
            {
                // The key is marked handled while the pop-up is open so it stops routing, yet the
                // rest of this method still runs.
                e.Handled = true;
            }
            // Read before InputProductCode is cleared below.
            string barcode = Program.zmmainVeiwModel.InputProductCode.Trim();
            bool isFuzzyQuery = false;
            switch (e.Key)
            {
                case Key.Return:
                    if (string.IsNullOrWhiteSpace(barcode))
                    {
                        if (Program.zmmainVeiwModel.detailList.Count() > 0)
                        {
                            Program.zmmainVeiwModel.Paycommand(null);
                        }
                        return;
                    }
                    Program.zmmainVeiwModel.InputProductCode = "";
                    Program.zmmainVeiwModel.CalulateBarcode(barcode, list);
                    isFuzzyQuery = true;
                    // Passed as the all flag of RefreshProductShow, which still does nothing
                    // unless fuzzy query is on.
                    RefreshProductShow(isFuzzyQuery);
                    break;

            }
        }

        /// <summary>
        /// Up and Down move the detail list selection; any other key refilters when fuzzy query is
        /// on, showing the whole table for empty text and the filtered one otherwise.
        /// </summary>
        private void RetrievalTx_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextChangeCanuse = false;
            if (NGBarMorePopOpenElec)
            {
                e.Handled = true;
            }
            var value = Program.zmmainVeiwModel.InputProductCode;
            switch (e.Key)
            {
                case Key.Up:
                    Program.zmmainVeiwModel.DetailListKeyUp();
                    break;
                case Key.Down:
                    Program.zmmainVeiwModel.DetailListKeyDown();
                    break;
                default:
                    if (!Program.zmmainVeiwModel.IsFuzzyQuery)
                    {
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        RefreshProductShow(true);
                    }
                    else
                    {
                        RefreshProductShow(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Refilters on text changes that did not come right after a key handler cleared the flag,
        /// then restores the flag for the next change.
        /// </summary>
        private void RetrievalTx_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (Program.zmmainVeiwModel.IsFuzzyQuery && TextChangeCanuse == true)
            {
                var value = Program.zmmainVeiwModel.InputProductCode;
                if (string.IsNullOrWhiteSpace(value))
                {
                    RefreshProductShow(true);
                }
                else
                {
                    RefreshProductShow(false);
                }
            }
            TextChangeCanuse = true;
        }
        #endregion

        /// <summary>
        /// Selects the hot-sale pseudo type from code, as a click on its button would, but without
        /// rebuilding the big-type buttons. Does nothing when hot sale is not in Bigtypelist.
        /// </summary>
        public void RefreshHotSaleProduct()
        {
            //普通商品展示的选择逻辑
            var model = Bigtypelist.Find(c => c.id == HotSaleTypeId);
            if (model == null)
            {
                return;
            }
            if (CurrentBigType != null)
            {
                CurrentBigType.IsSelected = false;
            }
            CurrentBigType = model;
            CurrentBigType.IsSelected = true;
            SmallCurrentPage = 1;
            GetsmallTypeData();
            // The small-type row is rebuilt from page 1 with 全部小类 selected, before the products
            // are refiltered and resized to its new height.
            InitSmallType(SmallCurrentPage, true);

            CurrentPage = 1;

            GetBindProduct();
            SetProductWidth();
            InitProduct(CurrentPage);
        }
    }
}
