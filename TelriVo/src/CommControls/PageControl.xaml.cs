/*
 * Builds a product picker with three paged areas: a row of top-level type buttons, a block of
 * second-level type buttons, and a grid of product tiles. Type lists come from productBusiness.
 * Product rows come from the DataTable held by Program.zmmainVeiwModel and are filtered in memory
 * with DataTable.Select by the selected types and the entered text. A type click reloads the
 * dependent list, resets its page to 1 and rebuilds the tiles, while typing reloads products on a
 * worker thread and rebuilds the tiles on the UI dispatcher. The Init methods read shared state
 * (page properties, selected types, panel sizes, Program.systemParam counts), and ShowALL fixes
 * their order: types, sub-types, row/column counts, tile size, then tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Models.DBModels;
using System.Data;
using System.Runtime.Remoting.Messaging;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.CommControls
{
    /// <summary>
    /// PageControl.xaml 的交互逻辑
    /// </summary>
    public partial class PageControl : BaseUserControl
    {
        /// <summary>
        /// 静态依赖属性，供触发器绑定使用
        /// </summary>
        public static readonly DependencyProperty NGBarMorePopOpenProperty =
            DependencyProperty.Register("NGBarMorePopOpen", typeof(bool), typeof(PageControl), new PropertyMetadata(false));

        /// <summary>
        /// 当前大类
        /// </summary>
        public t_bi_type_Model CurrentBigType = null;
        /// <summary>
        /// Selected second-level type: id 0 marks the all-sub-types entry, which adds no filter; a
        /// level of 3 filters products on typeid3, any other level on typeid2.
        /// </summary>
        private t_bi_type_Model CurrentSmallType = null;
        /// <summary>
        /// Product table last read from Program.zmmainVeiwModel.DTlist by GetBindProduct; it is
        /// only assigned there.
        /// </summary>
        private System.Data.DataTable list;
        /// <summary>
        /// Kept false while the Loaded handler builds the control, so RefreshControl does nothing
        /// until that first build has finished.
        /// </summary>
        public bool CanRefreshControl = false;
        /// <summary>
        /// 获取大类总数
        /// </summary>
        public int BigtypeCount { get; set; }
        /// <summary>
        /// 大类总页数
        /// </summary>
        public int BigTotalPage { get; set; }
        /// <summary>
        /// 当前大类页数
        /// </summary>
        public int BigCurrentPage { get; set; }
        /// <summary>
        /// 子类数量
        /// </summary>
        public int SmalltypeCount { get; set; }
        /// <summary>
        /// 小类总页数
        /// </summary>
        public int SmallTotalPage { get; set; }
        /// <summary>
        /// 当前小类页面
        /// </summary>
        public int SmallCurrentPage { get; set; }
        /// <summary>
        /// 获取商品显示数量
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 获取总共页数
        /// </summary>
        public int TotalPage { get; set; }
        /// <summary>
        /// 获取当前页数
        /// </summary>
        public int CurrentPage { get; set; }
        /// <summary>
        /// 商品高度
        /// </summary>
        public double childheight { get; set; }
        /// <summary>
        /// 商品宽度
        /// </summary>
        public double childwidth { get; set; }
        /// <summary>
        /// 小类宽度
        /// </summary>
        private double subTypeChildWidth { get; set; }
        /// <summary>
        /// 小类容器高度
        /// </summary>
        private double panelSmallTypeHeight { get; set; }
        /// <summary>
        /// 大类列表
        /// </summary>
        public List<t_bi_type_Model> Bigtypelist = new List<t_bi_type_Model>();
        /// <summary>
        /// 大类按钮列表
        /// </summary>
        public List<Button> Bigtypebtlist = new List<Button>();
        /// <summary>
        /// 小类列表
        /// </summary>
        public List<t_bi_type_Model> BindSmalltypelist = new List<t_bi_type_Model>();
        /// <summary>
        /// 小类按钮列表
        /// </summary>
        public List<Button> Smalltypebtlist = new List<Button>();
        /// <summary>
        /// 商品列表
        /// </summary>
        public DataTable Bindlist = new DataTable();
        /// <summary>
        /// 商品usercontrol列表
        /// </summary>
        public List<UserControl> UClist = new List<UserControl>();
        private DateTime _dt = DateTime.Now;
        /// <summary>
        /// 非标商品文本框控制
        /// </summary>
        public bool NGBarMorePopOpen
        {
            // Backed by NGBarMorePopOpenProperty (default false); while true, the key handlers
            // below mark their key events handled.
            get { return (bool)this.GetValue(NGBarMorePopOpenProperty); }
            set { this.SetValue(NGBarMorePopOpenProperty, value); }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public PageControl()
        {
            // Creates the XAML-declared panels (BigtypePanel, SmalltypePanel, ProductPanel,
            // imgNonProduct) that every Init method writes into.
            InitializeComponent();
        }

        /// <summary>
        /// UserControl初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // In the designer no data is loaded, because every later step calls business objects
            // and Program state.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                CanRefreshControl = false;
                // Runs after load so the panels already have ActualWidth/ActualHeight, which the
                // paging and sizing maths divide.
                InitTypeSetting();
                CanRefreshControl = true;
            }
        }

        /// <summary>
        /// 初始化大类小类，商品数据
        /// </summary>
        public void InitTypeSetting()
        {
            // Data must be loaded before ShowALL, which only lays out what Bigtypelist and
            // BindSmalltypelist already hold.
            RefreshData();
            ShowALL();
        }

        /// <summary>
        /// 刷新大类小类商品数据
        /// </summary>
        public void RefreshData()
        {
            // Order matters: GetsmallTypeData filters by CurrentBigType, which later code may
            // change after the big list is loaded.
            GetBigtypeData();
            GetsmallTypeData();
        }

        /// <summary>
        /// 获取大类
        /// </summary>
        public void GetBigtypeData()
        {
            //商品显示模式 0 大中小类全显示  1 根据商品真实系列显示
            if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.ShowProductAllType == "1")
            {
                //大类
                Bigtypelist = productBusiness.GetData<t_bi_type_Model>("t_bi_type", "and level=1", null);
            }
            else
            {
                // When ShowProductAllType is not "1", the top-level list comes from
                // GetShowTypeSetData instead of the level=1 query.
                Bigtypelist = productBusiness.GetShowTypeSetData<t_bi_type_Model>();
            }
            //热销大类
            if (Program.systemParam.UseHotSaleProduct == "1")
            {
                // Inserted at index 0 so the entry is the first type button; the id -999999 is
                // what GetBindProduct, InitProduct and RefreshHotSaleProduct test for.
                Bigtypelist.Insert(0, new t_bi_type_Model() { id = -999999, name = "热销" });
            }
        }

        /// <summary>
        /// 获取子类
        /// </summary>
        public void GetsmallTypeData()
        {
            // A single space means no extra condition, so every level-2 type is returned when no
            // top-level type, or the id 0 entry, is selected.
            string strsql = " ";
            if (CurrentBigType != null && CurrentBigType.id != 0)
            {
                strsql = " and t.typeid1 = '" + CurrentBigType.typeid + "'";
            }
            BindSmalltypelist = productBusiness.GetShowLevel2TypeData<t_bi_type_Model>(strsql);
        }

        /// <summary>
        /// 初始化商品行数列数，写入参数表
        /// </summary>
        private void InitProductRowCol()
        {
            // Runs only when either count is still 0, so counts set once (here or in the parameter
            // table) are never recalculated from the window size.
            if (Program.systemParam.ProductColumnCount == 0 || Program.systemParam.ProductRowCount == 0)
            {
                int childwidth = ComBusinessLayer.BaseBusiness.Constants.ProdWidth;
                int childheight = ComBusinessLayer.BaseBusiness.Constants.ProdHeight;
                // 180 pixels are kept for the areas above the grid; for example, with ActualHeight
                // 900 and a ProdHeight of 120, (900 - 180) / 120 gives 6 rows, and the cast drops
                // any remainder.
                int productRowCount = (int)((this.ActualHeight - 180) / childheight);
                int productColumnCount = (int)(this.ActualWidth / childwidth);
                // The counts are written both to the in-memory parameters, which SetProductWidth
                // and InitProduct read, and to the parameter table below, so the next start skips
                // this calculation.
                Program.systemParam.ProductColumnCount = productColumnCount;
                Program.systemParam.ProductRowCount = productRowCount;
                //行数
                t_bi_parameter_Model pm = new t_bi_parameter_Model(ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(), ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(), "ProductRowCount", productRowCount.ToString(), "SysParam");
                ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(pm);
                //列数
                t_bi_parameter_Model pm1 = new t_bi_parameter_Model(ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(), ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(), "ProductColumnCount", productColumnCount.ToString(), "SysParam");
                ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(pm1);
            }
        }

        /// <summary>
        /// 大类小类商品
        /// </summary>
        public void ShowALL()
        {
            // The top-level page is reset to 1 and the all-types button is selected (selectall
            // true), so CurrentBigType points at the id 0 entry.
            BigCurrentPage = 1;
            //初始化大类列表
            InitBigType(this.BigCurrentPage,true);
            this.SmallCurrentPage = 1;
            double panelSmallWidth = this.SmalltypePanel.ActualWidth;
            // Each sub-type button takes about 79 pixels; for example, a 632-pixel panel gives 8
            // buttons per row, and 632 / 8 - 4 = 75 pixels of button width, leaving 4 pixels of
            // spacing in the 79-pixel item slot.
            SmalltypeCount = (int)(panelSmallWidth / 79);
            subTypeChildWidth = (panelSmallWidth / SmalltypeCount) - 4;
            //初始化小类列表
            InitSmallType(this.SmallCurrentPage, true);
            //初始化商品行数列数
            InitProductRowCol();
            //设置商品宽高度
            SetProductWidth();
            // Takes whatever GetBindProduct last put in list; if that has not run yet this is null
            // and InitProduct returns without adding tiles.
            Bindlist = list;
            //初始化商品列表
            this.CurrentPage = 1;
            InitProduct(CurrentPage);
        }

        /// <summary>
        /// 设置商品大小
        /// </summary>
        private void SetProductWidth()
        {
            // Count is the number of tile slots per page, nav and setting tiles included; for
            // example, 5 columns by 4 rows gives 20.
            Count = Program.systemParam.ProductColumnCount * Program.systemParam.ProductRowCount;
            int row = Program.systemParam.ProductRowCount;
            double panelheight = 0;
            // The grid height is what is left after 50 and 67 pixels for the other areas and the
            // current height of the sub-type block; for example, 900 - 50 - 67 - 100 = 683, which
            // is 170.75 per row at 4 rows.
            panelheight = this.ActualHeight - 50 - 67 - panelSmallTypeHeight;
            //根据实际高度和显示商品的行数计算每个商品的高度
            childheight = panelheight / (row * 1.0);
            ProductPanel.ItemHeight = panelheight / (row * 1.0);
            double panelwidth = ProductPanel.ActualWidth;
            int column = Program.systemParam.ProductColumnCount;
            childwidth = panelwidth / (column * 1.0);
            //根据实际宽度和显示商品的列数计算每个商品的宽度
            ProductPanel.ItemWidth = panelwidth / (column * 1.0);
        }

        /// <summary>
        /// 设置商品大小
        /// </summary>
        public void RefreshChildheightAndChildwidth(int NGBar)
        {
            int column = Program.systemParam.ProductColumnCount;
            if (NGBar == 0)
            {
                // 68 / column is integer division: with 5 columns the width grows or shrinks by 13
                // pixels per tile, so calling this twice with the same argument moves it twice.
                childwidth = childwidth + 68 / column;
            }
            else
            {
                childwidth = childwidth - 68 / column;
            }
            // Only the panel item width is updated; tiles already built keep the width they got in
            // InitProduct until the next rebuild.
            ProductPanel.ItemWidth = childwidth;
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        private void GetBindProduct()
        {
            // If the shared table is null, Bindlist is left as it was and the tiles keep showing
            // the previous result.
            list = Program.zmmainVeiwModel.DTlist;
            if (list == null)
            {
                return;
            }
            string wherestr = "";
            // The id 0 entry and the id -999999 entry add no typeid1 condition.
            if (CurrentBigType != null && CurrentBigType.id != 0 && CurrentBigType.id != -999999)
            {
                wherestr = " and typeid1 = '" + CurrentBigType.typeid + "'";
            }
            if (CurrentSmallType != null && CurrentSmallType.id != 0)
            {
                if (CurrentSmallType.level == 3)
                {
                    wherestr = wherestr + " and typeid3 = '" + CurrentSmallType.typeid + "'";
                }
                else
                {
                    wherestr = wherestr + " and typeid2 = '" + CurrentSmallType.typeid + "'";
                }
            }
            string code = Program.zmmainVeiwModel.InputProductCode;
            string strcode;
            if (!string.IsNullOrWhiteSpace(code))
            {
                // The text is escaped so the DataTable filter matches it literally.
                strcode = ViewModels.BaseHelper.EscapeLikeValue(code);
                wherestr += string.Format("and ( (code is not null and code like '%{0}%' ) or (name is not null and name like '%{0}%' )  or (shortname is not null and shortname like '%{0}%' ) or (barcode is not null and barcode like '%{0}%')  or (helpcode is not null and helpcode like '%{0}%') ) ", strcode);
            }
            // The leading 1=1 makes the expression valid when no condition was added and lets
            // every added condition start with and.
            wherestr = " 1=1 " + wherestr;
            // The id -999999 entry does not filter the table at all; the rows come from
            // GetHotSaleProductData with the raw input text.
            if (CurrentBigType.id == -999999)
            {
                Bindlist = productBusiness.GetHotSaleProductData(code);
            }
            else
            {
                DataRow[] dt = this.list.Select(wherestr);
                if (dt.Count() > 0)
                {
                    // CopyToDataTable throws on an empty row sequence, so a match with no rows
                    // gets a new empty table instead.
                    Bindlist = dt.CopyToDataTable();
                }
                else
                {
                    Bindlist = new DataTable();
                }
            }
        }

        /// <summary>
        /// Shows the whole product table with no type or text filter; used when the entered text is
        /// empty or after Enter.
        /// </summary>
        private void GetBindALLProduct()
        {
            Bindlist = Program.zmmainVeiwModel.DTlist;
        }

        /// <summary>
        /// Signature of the two loaders, so either can be run with BeginInvoke and ended in
        /// searchAsyncCallBack.
        /// </summary>
        private delegate void DelegateHandler();
        public void RefreshProductShow(bool all = false)
        {
            // Text-driven refreshes only happen in fuzzy-query mode and not when IsListMode is
            // "1"; RefreshProductShowFinal skips these checks.
            if (Program.zmmainVeiwModel.IsFuzzyQuery == false)
            {
                return;
            }
            if (Program.systemParam.IsListMode == "1")
            {
                return;
            }
            RefreshProductShowFinal(all);
        }

        public void RefreshProductShowFinal(bool all = false)
        {
            // The page is reset before the load starts, so the callback always shows page 1 of the
            // new result.
            CurrentPage = 1;
            DelegateHandler dh;
            if (all)
            {
                dh = new DelegateHandler(GetBindALLProduct);
            }
            else
            {
                dh = new DelegateHandler(GetBindProduct);
            }
            // The loader runs on a thread-pool thread; the all flag rides along as AsyncState so
            // the callback knows whether to reselect the all-types button.
            dh.BeginInvoke(new AsyncCallback(searchAsyncCallBack), all);
        }

        /// <summary>
        /// 全选大类
        /// </summary>
        public void SelectAllBigType()
        {
            // Every selected top-level model is cleared first, so after this call only the
            // all-types model is marked selected.
            if(Bigtypelist!=null)
            {
                if(Bigtypelist.Where(a=>a.IsSelected==true).Count()>0)
                {                    
                    foreach(var item in Bigtypelist.Where(a => a.IsSelected == true))
                    {
                        item.IsSelected = false;
                    }
                }
            }
            // The button is found by its text, so this works only while InitBigType still labels
            // its first button with this exact string; if none is found, CurrentBigType stays as
            // it was.
            if(Bigtypebtlist.Where(a=>(a.Content == null ? "" : a.Content.ToString()) == "全部大类").FirstOrDefault()!=null)
            {
                ((t_bi_type_Model)(Bigtypebtlist.Where(a => (a.Content == null ? "" : a.Content.ToString()) == "全部大类").FirstOrDefault().DataContext)).IsSelected = true;
                CurrentBigType = ((t_bi_type_Model)(Bigtypebtlist.Where(a => (a.Content == null ? "" : a.Content.ToString()) == "全部大类").FirstOrDefault().DataContext));
            }
        }

        void searchAsyncCallBack(IAsyncResult result)
        {
            // AsyncResult from System.Runtime.Remoting.Messaging gives back the delegate that was
            // started, which EndInvoke needs.
            AsyncResult ar = (AsyncResult)result;
            DelegateHandler dlg = (DelegateHandler)ar.AsyncDelegate;
            // EndInvoke rethrows any exception raised by the loader, here on the worker thread
            // before any UI work.
            dlg.EndInvoke(result);
            DelegateHandler du = new DelegateHandler(() =>
            {
                try
                {
                    // The all flag set in RefreshProductShowFinal; when true, the type selection
                    // is moved back to the all-types button before the tiles are rebuilt.
                    if((bool)result.AsyncState)
                    {
                        SelectAllBigType();
                    }
                    InitProduct(this.CurrentPage);
                }
                catch
                {

                }
            });
            // Invoke runs the rebuild on the UI thread and blocks the worker until it finishes,
            // because the panels can only be changed on that thread.
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new DelegateHandler(du));
        }

        /// <summary>
        /// 刷新大类小类商品
        /// </summary>
        public void RefreshControl()
        {
            // Rebuilds all three areas from the current pages and data without reloading anything;
            // selectall true reselects both all-type buttons.
            if (CanRefreshControl)
            {
                //初始化大类
                InitBigType(this.BigCurrentPage, true);
                //初始化小类
                InitSmallType(this.SmallCurrentPage, true);
                //初始化商品
                InitProduct(CurrentPage);
            }
        }


        /// <summary>
        /// 初始化大类
        /// </summary>
        /// <param name="BigCurrentPage"></param>
        public void InitBigType(int BigCurrentPage,bool selectall=false)
        {
            // The button list is rebuilt from scratch each call; the paging uses
            // this.BigCurrentPage, so callers set that property before calling.
            Bigtypebtlist.Clear();
            if (Bigtypelist == null)
            {
                return;
            }
            double panelBigWidth = this.BigtypePanel.ActualWidth;
            // Slots per row at about 79 pixels each; one slot is always the all-types button.
            BigtypeCount = (int)(panelBigWidth / 79);
            // One page when the types fit beside the all-types button; for example, with 10 slots,
            // up to 9 types.
            if (Bigtypelist.Count <= BigtypeCount - 1)
            {
                BigTotalPage = 1;
            }
            else
            {
                // Page 1 holds slots - 2 types (all plus next), later pages slots - 3 (all,
                // previous, next); for example, 10 slots and 20 types: (20 - 10 + 2) / 7 rounded
                // up is 2, plus 1 gives 3 pages.
                double showcount = Bigtypelist.Count - this.BigtypeCount + 2;
                BigTotalPage = (int)Math.Ceiling(showcount / (this.BigtypeCount - 3)) + 1;
            }
            double childBigwidth = (panelBigWidth / this.BigtypeCount) - 4;
            this.BigtypePanel.ItemWidth = childBigwidth + 4;
            this.BigtypePanel.ItemHeight = 50;
            int showcout;
            if (BigTotalPage == 1)
            {
                showcout = BigtypeCount - 1;
            }
            else if (this.BigCurrentPage == 1)
            {
                showcout = BigtypeCount - 2;
            }
            else
            {
                showcout = BigtypeCount - 3;
            }
            int begin;
            if (this.BigCurrentPage == 1)
            {
                begin = 0;
            }
            else
            {
                // Page 1 shows one more type than later pages, hence the + 1; in the example, page
                // 2 starts at (2 - 1) * 7 + 1 = 8 and page 3 at 15, giving 8, 7 and 5 types.
                begin = (this.BigCurrentPage - 1) * showcout + 1;
            }

            // The all-types button gets a new model with id 0 on each rebuild, not an element of
            // Bigtypelist.
            t_bi_type_Model btmodel = new t_bi_type_Model();
            Button bt = new Button();
            bt.Content = "全部大类";
            bt.Style = (Style)FindResource("SmalltypebtStyle");
            // This button uses Click, while the type and paging buttons below use
            // PreviewMouseDown.
            bt.Click += bt_BigtypClick;
            btmodel.id = 0;
            bt.DataContext = btmodel;
            bt.Width = childBigwidth;
            Bigtypebtlist.Add(bt);
            // With selectall false the new all-types model is created unselected and
            // CurrentBigType keeps its earlier value.
            if(selectall)
            {
                btmodel.IsSelected = true;
                CurrentBigType = btmodel;
            }
            for (int i = begin; (i < begin + showcout && i < Bigtypelist.Count); i++)
            {
                bt = new Button();
                bt.Content = Bigtypelist[i].name;
                bt.Tag = Bigtypelist[i];
                bt.Style = (Style)FindResource("SmalltypebtStyle");
                bt.PreviewMouseDown += bt_BigtypClick;
                bt.DataContext = Bigtypelist[i];
                bt.Width = childBigwidth;
                Bigtypebtlist.Add(bt);
            }
            if (this.BigCurrentPage > 1)
            {
                bt = new Button();
                bt.Content = "上一页";
                bt.Style = (Style)FindResource("SmalltypebtFYStyle");
                bt.PreviewMouseDown += bt_BigtypPageUpClick;
                bt.Width = childBigwidth;
                Bigtypebtlist.Add(bt);
            }
            if (this.BigCurrentPage < BigTotalPage)
            {
                bt = new Button();
                bt.Content = "下一页";
                bt.Style = (Style)FindResource("SmalltypebtFYStyle");
                bt.PreviewMouseDown += bt_BigtypPageDownClick;
                bt.Width = childBigwidth;
                Bigtypebtlist.Add(bt);
            }
            // The panel is filled only after the whole list is built, so it always shows this
            // call's buttons in order: all, types, previous, next.
            BigtypePanel.Children.Clear();
            foreach (Button b in Bigtypebtlist)
            {
                BigtypePanel.Children.Add(b);
            }
        }


        /// <summary>
        /// 大类点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void bt_BigtypClick(object sender, RoutedEventArgs e)
        {
            // A local named like the field; the assignments with this. below are the ones that
            // change the control's state.
            t_bi_type_Model CurrentBigType = null;
            Button objbt = Button.Equals(sender, null) ? null : (Button)sender;
            if (objbt != null)
            {
                CurrentBigType = (t_bi_type_Model)objbt.DataContext;
            }
            if (CurrentBigType == null)
            {
                return;
            }
            if (this.CurrentBigType != null)
            {
                this.CurrentBigType.IsSelected = false;
                // The previous selection is also cleared on its list element by id, since the
                // model held in the field may not be that element.
                t_bi_type_Model m = Bigtypelist.Find(c => c.id == this.CurrentBigType.id);
                if (m != null)
                {
                    m.IsSelected = false;
                }
            }
            // The model taken from the button becomes the selection; for list buttons it is the
            // Bigtypelist element itself.
            this.CurrentBigType = CurrentBigType;
            this.CurrentBigType.IsSelected = true;
            // The small-type selection is reset; InitSmallType with selectall true then selects
            // the all-sub-types entry on page 1.
            if (this.CurrentSmallType != null)
            {
                this.CurrentSmallType.id = 0;
            }
            this.SmallCurrentPage = 1;
            GetsmallTypeData();
            InitSmallType(this.SmallCurrentPage, true);
            this.CurrentPage = 1;
            // Products are filtered with the new type before SetProductWidth, which needs the new
            // sub-type block height from InitSmallType.
            GetBindProduct();
            SetProductWidth();
            InitProduct(this.CurrentPage);
        }

        /// <summary>
        /// 显示第一页商品
        /// </summary>
        public void ShowPage1Product()
        {
            this.CurrentPage = 1;
            // Reloads the filter with the current selections and text without rebuilding the type
            // buttons.
            GetBindProduct();
            InitProduct(this.CurrentPage);
        }

        /// <summary>
        /// 大类下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_BigtypPageDownClick(object sender, RoutedEventArgs e)
        {
            BigCurrentPage = BigCurrentPage + 1;
            // Past the last page the counter is set back to BigTotalPage and the buttons are not
            // rebuilt.
            if (BigCurrentPage <= BigTotalPage)
            {
                InitBigType(this.BigCurrentPage, false);
            }
            else
            {
                BigCurrentPage = BigTotalPage;
            }
        }

        /// <summary>
        /// 大类上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_BigtypPageUpClick(object sender, RoutedEventArgs e)
        {
            BigCurrentPage = BigCurrentPage - 1;
            if (BigCurrentPage >= 1)
            {
                InitBigType(this.BigCurrentPage, false);
            }
            else
            {
                BigCurrentPage = 1;
            }
        }

        /// <summary>
        /// 初始化子类
        /// </summary>
        /// <param name="SmallCurrentPage"></param>
        public void InitSmallType(int SmallCurrentPage, bool selectall = false)
        {
            // The panel is emptied first, so an empty sub-type list leaves it blank;
            // panelSmallTypeHeight then keeps its last value.
            Smalltypebtlist.Clear();
            SmalltypePanel.Children.Clear();
            if (BindSmalltypelist == null || BindSmalltypelist.Count == 0)
            {
                return;
            }
            //小类每页显示几行
            int rowsum = Program.systemParam.ProductSubTypeRowCount;
            int showcout;
            // One page holds SmalltypeCount buttons per row times ProductSubTypeRowCount rows; the
            // page arithmetic matches InitBigType with pagesize in place of BigtypeCount.
            int pagesize = SmalltypeCount * rowsum;
            if (BindSmalltypelist.Count <= pagesize - 1)
            {
                SmallTotalPage = 1;
            }
            else
            {
                double pagecount = BindSmalltypelist.Count - pagesize + 2;
                // For example, 8 per row and 2 rows give 16 slots; 30 sub-types give (30 - 16 + 2)
                // / 13 rounded up = 2, plus 1 = 3 pages, showing 14, 13 and 3.
                SmallTotalPage = (int)Math.Ceiling(pagecount / (pagesize - 3)) + 1;
            }
            this.SmalltypePanel.ItemWidth = this.subTypeChildWidth + 4;
            this.SmalltypePanel.ItemHeight = 50;
            if (SmallTotalPage == 1)
            {
                showcout = pagesize - 1;
            }
            else if (this.SmallCurrentPage == 1)
            {
                showcout = pagesize - 2;
            }
            else
            {
                showcout = pagesize - 3;
            }

            int begin;
            if (this.SmallCurrentPage == 1)
            {
                begin = 0;
            }
            else
            {
                // As in InitBigType, the + 1 accounts for page 1 holding one more entry than later
                // pages; the page is read from this.SmallCurrentPage.
                begin = (this.SmallCurrentPage - 1) * showcout + 1;
            }

            t_bi_type_Model btmodel = new t_bi_type_Model();
            Button bt = new Button();
            bt.Content = "全部小类";
            bt.Style = (Style)FindResource("SmalltypebtStyle");
            bt.PreviewMouseDown += bt_SmalltypClick;
            btmodel.id = 0;
            bt.DataContext = btmodel;
            bt.Width = this.subTypeChildWidth;
            Smalltypebtlist.Add(bt);
            if (selectall)
            {
                btmodel.IsSelected = true;
                CurrentSmallType = btmodel;
            }
            for (int i = begin; (i < begin + showcout && i < BindSmalltypelist.Count); i++)
            {
                bt = new Button();
                bt.Content = BindSmalltypelist[i].name;
                bt.Tag = BindSmalltypelist[i];
                bt.Style = (Style)FindResource("SmalltypebtStyle");
                bt.PreviewMouseDown += bt_SmalltypClick;
                bt.DataContext = BindSmalltypelist[i];
                bt.Width = this.subTypeChildWidth;
                Smalltypebtlist.Add(bt);
            }

            if (this.SmallCurrentPage > 1)
            {
                bt = new Button();
                bt.Content = "上一页";
                bt.Style = (Style)FindResource("SmalltypebtFYStyle");
                bt.PreviewMouseDown += bt_SmalltypPageUpClick;
                bt.Width = this.subTypeChildWidth;
                Smalltypebtlist.Add(bt);
            }
            if (this.SmallCurrentPage < SmallTotalPage)
            {
                bt = new Button();
                bt.Content = "下一页";
                bt.Style = (Style)FindResource("SmalltypebtFYStyle");
                bt.PreviewMouseDown += bt_SmalltypPageDownClick;
                bt.Width = this.subTypeChildWidth;
                Smalltypebtlist.Add(bt);
            }
            SmalltypePanel.Children.Clear();
            foreach (Button b in Smalltypebtlist)
            {
                SmalltypePanel.Children.Add(b);
            }
            if (SmalltypeCount > 0)
            {
                // Rows used times 50 pixels, the item height; for example, 11 buttons at 8 per row
                // give floor(1.375 + 1) = 2 rows, 100 pixels, which SetProductWidth subtracts from
                // the grid.
                panelSmallTypeHeight = (Math.Floor((double)Smalltypebtlist.Count / (double)SmalltypeCount + (Smalltypebtlist.Count % SmalltypeCount > 0 ? 1 : 0))) * 50;
            }
        }

        /// <summary>
        /// 小类点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_SmalltypClick(object sender, RoutedEventArgs e)
        {
            t_bi_type_Model CurrentTypeModel = null;
            Button objbt = Button.Equals(sender, null) ? null : (Button)sender;
            if (objbt != null)
            {
                CurrentTypeModel = (t_bi_type_Model)objbt.DataContext;
            }
            if (CurrentTypeModel == null)
            {
                return;
            }
            if (this.CurrentSmallType != null)
            {
                this.CurrentSmallType.IsSelected = false;
                t_bi_type_Model m = BindSmalltypelist.Find(c => c.id == this.CurrentSmallType.id);
                if (m != null)
                {
                    m.IsSelected = false;
                }
            }
            this.CurrentSmallType = CurrentTypeModel;
            this.CurrentSmallType.IsSelected = true;
            this.CurrentPage = 1;
            GetBindProduct();
            SetProductWidth();
            InitProduct(this.CurrentPage);
        }

        /// <summary>
        /// 点击下一页事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_SmalltypPageDownClick(object sender, RoutedEventArgs e)
        {
            this.SmallCurrentPage = this.SmallCurrentPage + 1;
            if (SmallCurrentPage <= SmallTotalPage)
            {
                this.InitSmallType(this.SmallCurrentPage, false);
                // With more than one sub-type row the block height can change between pages, so
                // the tile sizes and grid are rebuilt.
                if (Program.systemParam.ProductSubTypeRowCount > 1)
                {
                    SetProductWidth();
                    InitProduct(CurrentPage);
                }
            }
            else
            {
                this.SmallCurrentPage = this.SmallTotalPage;
            }
            // The UI thread is held for 200 ms before the handler returns.
            System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// 点击上一页事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bt_SmalltypPageUpClick(object sender, RoutedEventArgs e)
        {
            this.SmallCurrentPage = this.SmallCurrentPage - 1;
            if (SmallCurrentPage >= 1)
            {
                this.InitSmallType(this.SmallCurrentPage, false);
                // As on page down, tiles are resized only when the sub-type block spans several
                // rows.
                if (Program.systemParam.ProductSubTypeRowCount > 1)
                {
                    SetProductWidth();
                    InitProduct(CurrentPage);
                }
            }
            else
            {
                this.SmallCurrentPage = 1;
            }
        }

        /// <summary>
        /// 点击商品按钮初始化
        /// </summary>
        /// <param name="CurrentPage"></param>
        public void InitProduct(int CurrentPage)
        {
            // The page comes from this.CurrentPage, not the parameter; every caller sets the
            // property first.
            UClist.Clear();
            if (Bindlist == null)
            {
                return;
            }
            // One page when the rows leave room for nothing but them; otherwise page 1 has Count -
            // 1 products (plus next) and later pages Count - 2 (plus previous and next).
            if (Bindlist.Rows.Count < (Count - 1))
            {
                TotalPage = 1;
            }
            else
            {
                double showcount = Bindlist.Rows.Count - Count + 1;
                // For example, Count 20 and 50 rows: (50 - 20 + 1) / 18 rounded up is 2, plus 1
                // gives 3 pages, showing 19, 18 and 13 products.
                TotalPage = (int)Math.Ceiling(showcount / (Count - 2)) + 1;
            }

            int begin;
            int showcout;
            if (this.CurrentPage == 1)
            {
                showcout = Count - 1;
            }
            else
            {
                showcout = Count - 2;
            }
            if (this.CurrentPage == 1)
            {
                begin = 0;
            }
            else
            {
                begin = (this.CurrentPage - 1) * showcout + 1;
            }
            // int.Parse throws if ShowProductFontSize is not a whole number.
            int fontsize = int.Parse(Program.systemParam.ShowProductFontSize);
            if((Program.systemParam.ShowProductMode) == "0")
            {
                t_bi_parameter_Model pm = ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.GetParameter(ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(), ComBusinessLayer.BaseBusiness.Constants.ShowProductFontSize, "0");
                // When ShowProductMode is "0" and the stored font size parameter is "0", a fixed
                // size of 14 is used.
                if (pm.value == "0")
                {
                    fontsize = 14;
                }
            }
            for (int i = begin; (i < begin + showcout && i < Bindlist.Rows.Count); i++)
            {
                UserControl uc = new UserControl();
                uc.Content = productBusiness.DataRowToModel<t_bi_product_Model>(Bindlist.Rows[i]);
                ((t_bi_product_Model)uc.Content).iProductFontSize = fontsize;
                ((t_bi_product_Model)uc.Content).productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc.ToolTip = Bindlist.Rows[i]["name"];
                // ShowProductMode "1" uses ProductTemplate; any other value uses the image
                // template.
                if ((Program.systemParam.ShowProductMode)=="1")
                {
                    uc.ContentTemplate = (DataTemplate)FindResource("ProductTemplate");
                }
                else
                {
                    uc.ContentTemplate = (DataTemplate)FindResource("ProductImgTemplate");
                }
                uc.Width = childwidth;
                uc.Height = childheight;
                uc.MouseLeftButtonUp += Product_MbtClicke;
                UClist.Add(uc);
            }
            // Paging tiles also carry a product model so the font settings reach their templates
            // and ClearCurrentSelect can cast every tile the same way.
            if (this.CurrentPage > 1)
            {
                UserControl uc = new UserControl();
                t_bi_product_Model product = new t_bi_product_Model();
                product.iProductFontSize = fontsize;
                product.productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc.Content = product;
                uc.ContentTemplate = (DataTemplate)FindResource("ProductUpTemplate");
                uc.Width = childwidth;
                uc.Height = childheight;
                uc.MouseLeftButtonUp += PageUpClick;
                UClist.Add(uc);
            }
            if (this.CurrentPage < TotalPage)
            {
                UserControl uc = new UserControl();
                t_bi_product_Model product = new t_bi_product_Model();
                product.iProductFontSize = fontsize;
                product.productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc.Content = product;
                uc.ContentTemplate = (DataTemplate)FindResource("ProductDownTemplate");
                uc.Width = childwidth;
                uc.Height = childheight;
                uc.MouseLeftButtonUp += PageDownClick;
                UClist.Add(uc);
            }
            #region 加入最后一页热销商品设置入口

            // The setting tile goes only on the last page, in the slot no next tile uses, so a
            // page never has more than Count tiles.
            if (CurrentBigType.id == -999999 && this.CurrentPage == TotalPage)
            {
                UserControl uc = new UserControl();
                t_bi_product_Model product = new t_bi_product_Model();
                product.iProductFontSize = fontsize;
                product.productFontBlod = Program.systemParam.ShowProductFontBlod;
                uc.Content = product;
                uc.ContentTemplate = (DataTemplate)FindResource("HotSaleSettingTemplate");
                uc.Width = childwidth;
                uc.Height = childheight;
                uc.MouseLeftButtonUp += HotSaleSettingClick;
                UClist.Add(uc);
            }
            #endregion

            ProductPanel.Children.Clear();
            foreach (UserControl bt in UClist)
            {
                ProductPanel.Children.Add(bt);
            }
            // The empty-result image shows only when no tile at all was added.
            if (ProductPanel.Children.Count > 0)
            {
                this.imgNonProduct.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.imgNonProduct.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 清空选中商品
        /// </summary>
        private void ClearCurrentSelect()
        {
            // Every tile built by InitProduct has a t_bi_product_Model as Content, paging and
            // setting tiles included, so this cast holds for all of them.
            foreach (UserControl uc in UClist)
            {
                ((t_bi_product_Model)uc.Content).IsSelected = false;
            }
        }

        /// <summary>
        /// 点击上一页按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageUpClick(object sender, MouseButtonEventArgs e)
        {
            this.ClearCurrentSelect();
            this.CurrentPage = this.CurrentPage - 1;
            // Going before page 1 resets the counter to 1 and leaves the tiles unchanged.
            if (CurrentPage >= 1)
            {
                this.InitProduct(this.CurrentPage);
            }
            else
            {
                this.CurrentPage = 1;
            }
        }

        /// <summary>
        /// 点击下一页按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageDownClick(object sender, MouseButtonEventArgs e)
        {
            this.ClearCurrentSelect();
            this.CurrentPage = this.CurrentPage + 1;
            // Going past TotalPage resets the counter and leaves the tiles unchanged.
            if (this.CurrentPage <= TotalPage)
            {
                this.InitProduct(this.CurrentPage);
            }
            else
            {
                this.CurrentPage = this.TotalPage;
            }

        }

        /// <summary>
        /// 热销商品设置按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HotSaleSettingClick(object sender, MouseButtonEventArgs e)
        {
            // Shows the setting view through the shared view model and asks it to load its data.
            Program.zmmainVeiwModel.HotSalevisibility = System.Windows.Visibility.Visible;
            Program.main.UCHotSale.Init();
        }

        /// <summary>
        /// 商品点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Product_MbtClicke(object sender, MouseButtonEventArgs e)
        {

            SeviceLayer.Log4NetService.NotesToFile("进入Product_MbtClicke");
            this.ClearCurrentSelect();
            UserControl objbt = UserControl.Equals(sender, null) ? null : (UserControl)sender;
            if (objbt != null)
            {
                t_bi_product_Model product = (t_bi_product_Model)objbt.Content;
                product.IsSelected = true;
                // The product is read again by productid; if that finds nothing, the model built
                // from the grid row is used instead.
                t_bi_product_Model saleproduct = productBusiness.QueryProduct(product.productid);
                if (saleproduct == null)
                {
                    saleproduct = product;
                }
                // The clicked product is handed to the shared view model's product command, then
                // the keyboard is shown.
                Program.zmmainVeiwModel.Prodctcommand(saleproduct);
                Program.zmmainVeiwModel.LongShowKeyboard();
            }
        }

        private void RetrievalTx_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Cleared by the key handlers so the TextChanged event that follows skips its own refresh;
        /// TextChanged sets it back to true, so only one change is skipped per clear.
        /// </summary>
        bool TextChangeCanuse = true;

        public void RetrievalTx_KeyDown(object sender, KeyEventArgs e)
        {
            TextChangeCanuse = false;
            // The event is marked handled while NGBarMorePopOpen is true, but the rest of the
            // handler still runs.
            if (NGBarMorePopOpen)
            {
                e.Handled = true;
            }
            string BarCode = Program.zmmainVeiwModel.InputProductCode.Trim();
            bool all = false;
            if (e.Key == Key.Return)
            {
                // Enter with no text starts payment, but only when the detail list has lines.
                if (string.IsNullOrWhiteSpace(BarCode))
                {
                    // 空值打开付款界面
                    if (Program.zmmainVeiwModel.detailList.Count > 0)
                    {
                        Program.zmmainVeiwModel.Paycommand(null);
                    }
                    return;
                }
                else
                {
                    // The text is cleared before CalulateBarcode receives the saved code, and then
                    // the whole list is shown with the all-types button reselected.
                    Program.zmmainVeiwModel.InputProductCode = "";
                    Program.zmmainVeiwModel.CalulateBarcode(BarCode, Program.zmmainVeiwModel.DTlist);
                    all = true;
                    RefreshProductShow(all);
                }
            }
        }

        private void RetrievalTx_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            TextChangeCanuse = false;
            if (NGBarMorePopOpen)
            {
                e.Handled = true;
            }
            var inputCode = Program.zmmainVeiwModel.InputProductCode;
            switch (e.Key)
            {
                // Up and Down move through the detail list and do not refresh the products.
                case Key.Up:
                    Program.zmmainVeiwModel.DetailListKeyUp();
                    break;
                case Key.Down:
                    Program.zmmainVeiwModel.DetailListKeyDown();
                    break;
                default:
                    {
                        if (Program.zmmainVeiwModel.IsFuzzyQuery)
                        {
                            // Empty text shows the full table; any other text runs the type and
                            // text filter in GetBindProduct.
                            if (string.IsNullOrWhiteSpace(inputCode))
                            {
                                RefreshProductShow(true);
                            }
                            else
                            {
                                RefreshProductShow();
                            }
                        }
                        break;
                    }
            }
        }

        private void RetrievalTx_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Refreshes only for text changes not already handled by a key handler, such as
            // changes set through InputProductCode.
            if (Program.zmmainVeiwModel.IsFuzzyQuery && TextChangeCanuse)
            {
                var Key = Program.zmmainVeiwModel.InputProductCode;
                if (string.IsNullOrWhiteSpace(Key))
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

        #region 刷新热销商品
        /// <summary>
        /// 刷新热销商品
        /// </summary>
        public void RefreshHotSaleProduct()
        {
            // Nothing happens unless the id -999999 entry was inserted into Bigtypelist by
            // GetBigtypeData.
            t_bi_type_Model sourcebigtype = Bigtypelist.Find(c => c.id == -999999);
            if (sourcebigtype == null)
            {
                return;
            }
            if (this.CurrentBigType != null)
            {
                this.CurrentBigType.IsSelected = false;
            }
            // The same reload order as a top-level click: sub-types reset to page 1 with all
            // selected, products filtered, tiles sized, then built.
            this.CurrentBigType = sourcebigtype;
            this.CurrentBigType.IsSelected = true;
            this.SmallCurrentPage = 1;
            GetsmallTypeData();
            InitSmallType(this.SmallCurrentPage, true);
            this.CurrentPage = 1;
            GetBindProduct();
            SetProductWidth();
            InitProduct(this.CurrentPage);
        }
        #endregion
    }
}
