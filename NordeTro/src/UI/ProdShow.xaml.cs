/*
 * Product browser window with a column of category buttons and a paged grid of product tiles sized
 * to fill the primary screen. The grid is filtered by the selected category and by the typed
 * InputCode. The constructor must run InitProductRowCol before InitProductPanel, because the page
 * size and tile sizes are read back from the row and column counts it stores in
 * Program.systemParam. Picking a category, pressing OK or releasing a key in the input box reloads
 * page 1 through ShowProduct, and the page commands move one page at a time. Clicking a tile opens
 * ProdRegister modally with that product and its overall position in the result list.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Models.Commands;
using SeviceLayer;

namespace NordeTro.UI
{
    /// <summary>
    /// ProdShow.xaml 的交互逻辑
    /// </summary>
    public partial class ProdShow : BaseWindow
    {
        /// <summary>
        /// Search text passed to GetProductList together with the category; the setter only
        /// notifies bindings and never reloads the list by itself.
        /// </summary>
        private string m_InputCode;
        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        /// <summary>
        /// Flag exposed to the XAML bindings, toggled by ChooseNumKeyboardCommand and set to false
        /// by OK and when the window closes.
        /// </summary>
        private bool m_ShowNumKeyboard;
        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        /// <summary>
        /// Category buttons in display order, with the '全部' entry first; rebuilt on each InitType
        /// call.
        /// </summary>
        private List<Button> MTypeControls;

        public double childheight { get; set; }
        public double childwidth { get; set; }
        /// <summary>
        /// Page size, columns times rows, set in SetProductWidth; also used to turn a tile's index
        /// into an overall position.
        /// </summary>
        public int Count { get; set; }
        public int TotalPage { get; set; }
        /// <summary>
        /// 1-based page currently shown; it changes only when ShowProduct actually displays a page.
        /// </summary>
        public int CurrentPage { get; set; }

        public List<t_bi_type_Model> Bigtypelist = new List<t_bi_type_Model>();
        public t_bi_type_Model CurrentBigType = new t_bi_type_Model();
        private List<t_bi_product_Model> prodList = new List<t_bi_product_Model>();
        public List<UserControl> UClist = new List<UserControl>();
        private t_bi_product_Model CurrentProduct = new t_bi_product_Model();

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }
        public DelegateCommand OKSettingCommand { get; set; }
        public DelegateCommand ReturnMainCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand TypePageUpCommand { get; set; }
        public DelegateCommand TypePageDownCommand { get; set; }

        public IProductDBBusiness productBusiness = new ProductDBBusiness();

        public ProdShow()
        {
            InitializeComponent();

            OKCommand = new DelegateCommand(okCommand);
            PageUpCommand = new DelegateCommand(pageUpCommand);
            PageDownCommand = new DelegateCommand(pageDownCommand);
            OKSettingCommand = new DelegateCommand(oKSettingCommand);
            ReturnMainCommand = new DelegateCommand(returnMainCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            TypePageUpCommand = new DelegateCommand(typePageUpCommand);
            TypePageDownCommand = new DelegateCommand(typePageDownCommand);

            // The window is its own binding source, so the XAML binds directly to these commands
            // and properties.
            this.DataContext = this;

            // InitProductRowCol stores the counts that SetProductWidth (called from
            // InitProductPanel) divides by, so this order must hold.
            InitProductRowCol();
            InitType();
            InitProductPanel();
        }

        /// <summary>
        /// 初始化分类
        /// </summary>
        private void InitType()
        {
            CurrentBigType = null;
            Bigtypelist = productBusiness.GetData<t_bi_type_Model>("t_bi_type", "and level=1", null);

            MTypeControls = new List<Button>();

            // Category buttons split the height left after 420 pixels into slots of at least 120.
            // A 1080-high screen gives (1080-420)/120 = 5.5, truncated to 5, so each button is
            // 660/5 = 132 high.
            int count = (int)((SystemParameters.PrimaryScreenHeight - 420) / 120);

            double width = btTypeUp.Width;
            double height = (SystemParameters.PrimaryScreenHeight - 420) / count;

            // The '全部' button carries a fresh type model with only id set to 0. It starts out
            // selected, and its typeid is what ShowProduct filters by until another category is
            // picked.
            Button bt = new Button();
            bt.Content = "全部";
            bt.Style = (Style)FindResource("BigtypebtStyle");
            bt.Click += bt_BigtypClick;
            t_bi_type_Model bimodel = new t_bi_type_Model();
            bimodel.id = 0;
            bt.DataContext = bimodel;
            bt.Width = width;
            bt.Height = height;
            MTypeControls.Add(bt);

            CurrentBigType = bimodel;
            CurrentBigType.IsSelected = true;

            for (int i = 0; i < Bigtypelist.Count; i++)
            {
                Button bts = new Button();
                bts.Content = Bigtypelist[i].name;
                bts.Tag = Bigtypelist[i];
                bts.Style = (Style)FindResource("BigtypebtStyle");
                // Category buttons react to PreviewMouseDown, on press, while the '全部' button
                // reacts to Click.
                bts.PreviewMouseDown += bt_BigtypClick;
                bts.DataContext = Bigtypelist[i];
                bts.Width = width;
                bts.Height = height;
                MTypeControls.Add(bts);
            }

            typePanel.Children.Clear();
            foreach (Button item in MTypeControls)
            {
                typePanel.Children.Add(item);
            }
        }

        public void bt_BigtypClick(object sender, RoutedEventArgs e)
        {
            t_bi_type_Model model = null;
            Button bt = (Button)sender;
            if (bt != null)
            {
                model = (t_bi_type_Model)bt.DataContext;
            }

            if (model == null) return;

            if (CurrentBigType != null)
            {
                CurrentBigType.IsSelected = false;
                // Also clears the list entry with the same id, for the case where CurrentBigType
                // is a different instance. For the '全部' model (id 0) this finds nothing unless a
                // category has id 0.
                t_bi_type_Model type = Bigtypelist.Find(c => c.id == CurrentBigType.id);
                if (type != null)
                {
                    type.IsSelected = false;
                }
            }
            CurrentBigType = model;
            CurrentBigType.IsSelected = true;

            // Any category change restarts at page 1 with the current InputCode.
            InitProductPanel();
        }

        /// <summary>
        /// 加载产品
        /// </summary>
        private void InitProductPanel()
        {
            SetProductWidth();
            ShowProduct(1);
        }

        /// <summary>
        /// 动态计算行列数
        /// </summary>
        private void InitProductRowCol()
        {
            // Rows and columns are how many fixed-size tiles fit in the screen minus 460 pixels of
            // height and 260 of width, truncated. For example, a 1080-high screen and a tile
            // height of 150 give (1080-460)/150 = 4.13, so 4 rows.
            int width = Constants.SelfProdWidth;
            int height = Constants.SelfProdHeight;

            //动态计算行数 -460
            int rowcount = (int)((SystemParameters.PrimaryScreenHeight - 460) / height);

            //动态计算列数 -260
            int colCount = (int)((SystemParameters.PrimaryScreenWidth - 260) / width);

            Log4NetService.NotesToFile("this.Height=" + this.Height + ", this.ActHeight=" + this.ActualHeight + ", PrimaryScreenHeight=" + SystemParameters.PrimaryScreenHeight);
            Log4NetService.NotesToFile("this.Width=" + this.Width + ", this.ActualWidth=" + this.ActualWidth + ", PrimaryScreenWidth=" + SystemParameters.PrimaryScreenWidth);
            Log4NetService.NotesToFile("rowCount=" + rowcount + ", colCount=" + colCount);

            // Read back by SetProductWidth for the page size and the tile size.
            Program.systemParam.SelfProductColumnCount = colCount;//动态计算列数
            Program.systemParam.SelfProductRowCount = rowcount; //动态计算行数

            //保存参数
            t_bi_parameter_Model model = new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), "SelfProductRowCount", rowcount.ToString(), "SysParam");
            // The counts are also written to the parameter store under SelfProductRowCount and
            // SelfProductColumnCount, and they are recomputed each time this window is
            // constructed.
            DBBusiness.ParamBusiness.UpdateParameter(model);

            t_bi_parameter_Model model2 = new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), "SelfProductColumnCount", colCount.ToString(), "SysParam");
            DBBusiness.ParamBusiness.UpdateParameter(model2);
        }

        /// <summary>
        /// 设置列宽行高
        /// </summary>
        private void SetProductWidth()
        {
            Count = Program.systemParam.SelfProductColumnCount * Program.systemParam.SelfProductRowCount;
            int rowcount = Program.systemParam.SelfProductRowCount;

            double height = 0;
            height = SystemParameters.PrimaryScreenHeight - 460;
            // Tiles stretch to share the same area evenly. With 620 pixels and 4 rows each tile is
            // 155 high, at least the configured tile height when the counts come from
            // InitProductRowCol.
            double h = height / rowcount;
            childheight = h;
            ProductPanel.ItemHeight = height / rowcount;

            double width = SystemParameters.PrimaryScreenWidth - 260;
            int colcount = Program.systemParam.SelfProductColumnCount;
            double w = width / colcount;
            childwidth = w;
            ProductPanel.ItemWidth = width / colcount;
        }

        /// <summary>
        /// 加载商品列表
        /// </summary>
        /// <param name="page"></param>
        private void ShowProduct(int page)
        {
            // Stays an empty string when no category is set. GetProductList then receives this
            // typeid, the search text, the page number and a page size of Count.
            string typeid = "";
            if (CurrentBigType != null)
            {
                typeid = CurrentBigType.typeid;
            }

            UClist.Clear();
            List<t_bi_product_Model> result = productBusiness.GetProductList(typeid, InputCode, page, Count);
            // On an empty result after page 1 the panel and CurrentPage keep the previous page.
            // This is what stops paging past the last page.
            if ((result != null && result.Count > 0) || page == 1)
            {
                prodList = result ?? new List<t_bi_product_Model>();
                for (int i = 0; i < prodList.Count; i++)
                {
                    UserControl uc = new UserControl();
                    // The model is the tile's Content, so the template can render it and
                    // Product_MbtClicke can read it back from the sender.
                    uc.Content = prodList[i];
                    uc.ToolTip = prodList[i].name;
                    uc.ContentTemplate = (DataTemplate)FindResource("ProductImgTemplate");
                    uc.Width = childwidth;
                    uc.Height = childheight;
                    uc.MouseLeftButtonUp += Product_MbtClicke;
                    UClist.Add(uc);
                }
                ProductPanel.Children.Clear();
                foreach (UserControl item in UClist)
                {
                    ProductPanel.Children.Add(item);
                }
                CurrentPage = page;
            }
        }

        /// <summary>
        /// 商品点击事件
        /// </summary>
        /// <param name="obj"></param>
        private void Product_MbtClicke(object sender, MouseButtonEventArgs e)
        {
            t_bi_product_Model model = null;
            UserControl uc = (UserControl)sender;
            if (uc != null)
            {
                model = (t_bi_product_Model)uc.Content;
            }

            if (model == null) return;

            if (CurrentProduct != null)
            {
                CurrentProduct.IsSelected = false;
            }
            CurrentProduct = model;
            CurrentProduct.IsSelected = true;

            // Overall 1-based position: page 2 with Count 32 and the tile at index 3 gives 32 + 3
            // + 1 = 36. IndexOf finds the tile because its Content is the same instance held in
            // prodList.
            int wz = (this.CurrentPage - 1) * this.Count + prodList.IndexOf(CurrentProduct) + 1;

            ProdRegister prodReg = new ProdRegister(CurrentProduct, wz, CurrentBigType.typeid);
            prodReg.ShowDialog();
            // Clearing the search text only updates the binding; the grid keeps its current page
            // until the next reload.
            InputCode = "";
        }

        /// <summary>
        /// 确认事件
        /// </summary>
        /// <param name="obj"></param>
        private void okCommand(object obj)
        {
            // Re-queries from page 1 with the current search text and hides the keypad.
            ShowProduct(1);
            ShowNumKeyboard = false;
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="obj"></param>
        private void oKSettingCommand(object obj)
        {
            // This window is closed first and Setting is then shown modally; the rest of this
            // method still runs after Close.
            this.Close();
            Setting set = new Setting();
            set.ShowDialog();
        }

        /// <summary>
        /// 返回首页
        /// </summary>
        /// <param name="obj"></param>
        private void returnMainCommand(object obj)
        {
            this.Close();
        }

        private void pageUpCommand(object obj)
        {
            if (CurrentPage > 1)
            {
                int page = CurrentPage - 1;
                ShowProduct(page);
            }
        }

        private void pageDownCommand(object obj)
        {
            // Each press runs a GetProductList query, even when it is already past the last page.
            int page = CurrentPage + 1;
            ShowProduct(page);
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the search box so that key releases reach txtInput_PreviewKeyUp.
            txtInput.Focus();
        }

        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        private void BaseWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowNumKeyboard = false;
        }

        private void typePageUpCommand(object obj)
        {
            double offset = typeScroller.VerticalOffset;
            double height = typeScroller.ViewportHeight;

            // Scrolls the category column back by one viewport height; typePageDownCommand adds
            // the same step.
            typeScroller.ScrollToVerticalOffset(offset - height);
        }

        private void typePageDownCommand(object obj)
        {
            double offset = typeScroller.VerticalOffset;
            double height = typeScroller.ViewportHeight;

            typeScroller.ScrollToVerticalOffset(offset + height);
        }

        private void txtInput_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Every key release in the input box re-runs the query from page 1 with the current
            // InputCode.
            ShowProduct(1);
        }
    }
}
