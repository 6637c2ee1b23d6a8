/*
 * Drives a product picker dialog that shows a tree of product types beside a paged, nine-row
 * product list with multi-select. The constructor builds either the full three-level type tree or
 * a tree limited to one type and its subtypes. Choosing a type or confirming keyboard input runs a
 * search that fills ProductTable, and the paging methods slice that table into ProductList.
 * Selections are kept in SelectedProductList by productid across pages and searches, so each newly
 * shown page is re-marked from it. OK passes the selection to the optional check callback, then
 * puts only the selected products in ProductList and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.SetModels;
using ComBusinessLayer.IBaseBusiness;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 销售单下拉列表接口
    /// </summary>
    public class ProductSelectViewModel : BaseViewModel
    {
        #region 变量
        //注：一页显示九条数据

        /// <summary>
        /// 商品信息集合（当前查询出来的）-PM
        /// </summary>
        private DataTable m_ProductTable = new DataTable();

        /// <summary>
        /// 商品集合
        /// </summary>
        private ObservableCollection<t_bi_product_Model> m_ProductList = new ObservableCollection<t_bi_product_Model>();

        /// <summary>
        /// 商品类型集合
        /// </summary>
        private ObservableCollection<ProductTypeModels> m_ProductTypeList = new ObservableCollection<ProductTypeModels>();

        /// <summary>
        /// 键盘输入信息
        /// </summary>
        private string m_InputCode;

        /// <summary>
        /// 当前所选商品类型
        /// </summary>
        private ProductTypeModels m_CurrentSelectProductModels;

        /// <summary>
        /// 显示数字键盘
        /// </summary>
        private bool m_ShowNumKeyboard;

        /// <summary>
        /// 一页显示行数
        /// </summary>
        public int PMRowCount = 9;//在窗体加载时候的数量加载查询

        /// <summary>
        /// 总记录数-PM
        /// </summary>
        private int m_PMTotalCount;

        ///<summary>
        /// 当前分页下标   -PM
        /// </summary>
        public int PMindex = 0;

        /// <summary>
        /// 当前记录数-PM
        /// </summary>
        private int m_PMindexnum = 1;

        ///<summary>
        /// 最大页数 -PM
        /// </summary>
        private int m_PMmaxnum = 0;

        /// <summary>
        /// 当前选中商品
        /// </summary>
        private t_bi_product_Model m_CurrentProduct;

        /// <summary>
        /// When not blank, the constructor builds only this type's subtree, and a search run before
        /// any type is chosen filters by this id.
        /// </summary>
        public string onlyTypeID = "";

        /// <summary>
        /// 已经选择的商品
        /// </summary>
        private List<t_bi_product_Model> SelectedProductList = new List<t_bi_product_Model>();

        /// <summary>
        /// 选择所有商品
        /// </summary>
        private bool m_SelectAllChecked;
        #endregion

        #region 属性
        /// <summary>
        /// 键盘输入信息
        /// </summary>
        public string InputCode
        {
            [DebuggerStepThrough]
            get { return m_InputCode; }
            [DebuggerStepThrough]
            set
            {
                m_InputCode = value;
                this.RaisePropertyChanged("InputCode");
            }
        }

        /// <summary>
        /// 商品信息集合（当前查询出来的）
        /// </summary>
        public DataTable ProductTable
        {
            [DebuggerStepThrough]
            get { return m_ProductTable; }
            [DebuggerStepThrough]
            set
            {
                m_ProductTable = value;
                this.RaisePropertyChanged("ProductTable");
            }
        }

        /// <summary>
        /// 商品集合
        /// </summary>
        public ObservableCollection<t_bi_product_Model> ProductList
        {
            [DebuggerStepThrough]
            get { return m_ProductList; }
            [DebuggerStepThrough]
            set { m_ProductList = value; 
            this.RaisePropertyChanged("ProductList");
            }
        }

        /// <summary>
        /// 商品类型集合
        /// </summary>
        public ObservableCollection<ProductTypeModels> ProductTypeList
        {
            [DebuggerStepThrough]
            get { return m_ProductTypeList; }
            [DebuggerStepThrough]
            set
            {
                m_ProductTypeList = value;
            this.RaisePropertyChanged("ProductTypeList");
            }
        }

        /// <summary>
        /// 获取或设置 当前选择类别
        /// </summary>
        /// <value>当前选择类别</value>
        public ProductTypeModels CurrentSelectProductModels
        {
            get
            {
                return m_CurrentSelectProductModels;
            }
            set
            {
                m_CurrentSelectProductModels = value;
                // Setting the type reruns the search at once, before change notification, so
                // ProductTable and the first page already match the new type when listeners are
                // told; a null type falls back to onlyTypeID in the search when that is set.
                searchCommand(null);
                this.RaisePropertyChanged("CurrentSelectProductModels");
            }
        }

        /// <summary>
        /// 显示数字键盘
        /// </summary>
        public bool ShowNumKeyboard
        {
            [DebuggerStepThrough]
            get { return m_ShowNumKeyboard; }
            [DebuggerStepThrough]
            set
            {
                m_ShowNumKeyboard = value;
                this.RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        /// <summary>
        /// 总记录数-PM
        /// </summary>
        public int PMTotalCount
        {
            set
            {
                m_PMTotalCount = value;
                this.RaisePropertyChanged("PMTotalCount");
                // ShowTotalPageInfo is computed from the backing fields, so each of the three
                // paging setters also raises its notification to keep the page text current.
                this.RaisePropertyChanged("ShowTotalPageInfo");
            }
            get
            {
                return m_PMTotalCount;
            }
        }

        /// <summary>
        /// 当前记录数-PM
        /// </summary>
        public int PMindexnum
        {
            set
            {
                m_PMindexnum = value;
                this.RaisePropertyChanged("PMindexnum");
                this.RaisePropertyChanged("ShowTotalPageInfo");
            }
            get { return m_PMindexnum; }
        }

        /// <summary>
        /// 最大页数-PM
        /// </summary>
        public int PMmaxnum
        {
            set
            {
                m_PMmaxnum = value;
                this.RaisePropertyChanged("PMmaxnum");
                this.RaisePropertyChanged("ShowTotalPageInfo");
            }
            get { return m_PMmaxnum; }
        }

        /// <summary>
        /// 当前选中商品
        /// </summary>
        public t_bi_product_Model CurrentProduct
        {
            get
            {
                return m_CurrentProduct;
            }
            set
            {
                m_CurrentProduct = value;
                // Every non-null assignment, even of the item already current, toggles that item's
                // selection through SelectProduct; null is ignored there.
                SelectProduct();
                this.RaisePropertyChanged("CurrentProduct");
            }
        }

        /// <summary>
        /// 总记录数,当前记录,下一条数据索引; 下一条数据索引 = 当前记录数 + 一页的行数
        /// </summary>
        public virtual string ShowTotalPageInfo
        {
            get
            {
                // Shows the total row count, the one-based current page and the page count; for
                // example, 20 rows on the first page give 共 20 条 第 1 页/共 3 页.
                string PageInfo = "共 " + m_PMTotalCount.ToString() + " 条  " +
                                  "第 " + m_PMindexnum.ToString() + " 页/" +
                                  "共 " + m_PMmaxnum.ToString() + " 页";

                return PageInfo;
            }
        }

        /// <summary>
        /// 选择所有商品
        /// </summary>
        public bool SelectAllChecked
        {
            get
            {
                return m_SelectAllChecked;
            }
            set
            {
                // Only stores the flag; selectAllCommand reads it to decide whether the page is
                // checked or cleared, and RefreshIsSelected sets it after each page is loaded.
                m_SelectAllChecked = value;
                this.RaisePropertyChanged("SelectAllChecked");
            }

        }

        /// <summary>
        /// OK命令
        /// </summary>
        public DelegateCommand OKCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 数字键盘关闭命令
        /// </summary>
        public DelegateCommand BtCloseCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 选择数字键盘
        /// </summary>
        public DelegateCommand ChooseNumKeyboardCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 搜索命令
        /// </summary>
        public DelegateCommand SearchCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 上一页命令
        /// </summary>
        public DelegateCommand PageUpCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 下一页命令
        /// </summary>
        public DelegateCommand PageDownCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 全选命令
        /// </summary>
        public DelegateCommand SelectAllCommand
        { get; set; }

        /// <summary>
        /// Optional callback that receives the full selection on OK; a negative result keeps the
        /// dialog open and leaves ProductList unchanged.
        /// </summary>
        private ProductSelectCheckProductHandler checkProduct;

        public bool IsSingleSelect = false;
        #endregion
        #region 函数接口

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="closeAction">命令调用的方法</param>
        public ProductSelectViewModel(Action closeAction, Action OkcloseAction, string typeid, ProductSelectCheckProductHandler checkProuctEvent)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            BtCloseCommand = new DelegateCommand(btCloseCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            SearchCommand = new DelegateCommand(searchCommand);
            PageUpCommand = new DelegateCommand(pageUpCommand);
            PageDownCommand = new DelegateCommand(pageDownCommand);
            SelectAllCommand = new DelegateCommand(selectAllCommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            onlyTypeID = typeid;
            checkProduct = checkProuctEvent;
            // A non-blank type id limits the tree to that type and its subtypes; otherwise every
            // type is loaded under a synthetic root.
            if (!string.IsNullOrWhiteSpace(onlyTypeID))
            {
                this.RefreshTreeByType();
            }
            else
            {
                this.RefreshTree();
            }
            
        }
        #endregion
        /// <summary>
        /// 刷新商品树(默认当前商品)
        /// </summary>
        private void RefreshTree()
        {
            // Loads every type as a flat list and nests them by level: level 1 goes under the
            // root, level 2 under the level 1 type with the same typeid1, and level 3 under the
            // level 2 type with the same typeid2. Types of any other level are left out.
            List<t_bi_type_Model> typelist = productBusiness.QueryProductTypeAll();
            ProductTypeModels globeProModel = new ProductTypeModels();// 
            // Code -1 marks the all-types root; its typeid is not set here.
            globeProModel.code = "-1";
            globeProModel.name = "全部商品类别";
            globeProModel.Showname = "全部商品类别";
            globeProModel.IsExpanded = true;

            // With no type list the tree still gets the bare root.
            if (typelist != null)
            {
                List<t_bi_type_Model> LevelList1 = typelist.Where(a => a.level == 1).ToList();
                List<t_bi_type_Model> LevelList2 = typelist.Where(a => a.level == 2).ToList();
                List<t_bi_type_Model> LevelList3 = typelist.Where(a => a.level == 3).ToList();
                foreach (t_bi_type_Model model in LevelList1)
                {
                    ProductTypeModels proModel = new ProductTypeModels();//一级
                    proModel = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(model);
                    // The display name puts the code in brackets before the name, e.g. code 01 and
                    // name Drinks give " (01) Drinks".
                    proModel.Showname = " (" + proModel.code + ") " + proModel.name;
                    proModel.IsExpanded = true;
                    if (LevelList2 != null && LevelList2.Count > 0)
                    {
                        List<t_bi_type_Model> Level2select = LevelList2.Where(a => a.typeid1 == model.typeid1).ToList();
                        if (Level2select != null && Level2select.Count > 0)
                        {
                            foreach (t_bi_type_Model Type1model in Level2select)
                            {
                                ProductTypeModels protype1 = new ProductTypeModels();//二级
                                protype1 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type1model);
                                protype1.Showname = " (" + protype1.code + ") " + protype1.name;
                                if (LevelList3 != null && LevelList3.Count > 0)
                                {
                                    List<t_bi_type_Model> Level3select = LevelList3.Where(a => a.typeid2 == Type1model.typeid2).ToList();
                                    if (Level3select != null && Level3select.Count > 0)
                                    {
                                        foreach (t_bi_type_Model Type2model in Level3select)
                                        {
                                            ProductTypeModels protype2 = new ProductTypeModels();//三级
                                            protype2 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type2model);
                                            protype2.Showname = " (" + protype2.code + ") " + protype2.name;
                                            protype1.Children.Add(protype2);
                                        }
                                    }
                                }
                                proModel.Children.Add(protype1);
                            }
                        }
                    }
                    globeProModel.Children.Add(proModel);
                }

            }
            // The root is added to the bound list before it is marked selected.
            ProductTypeList.Add(globeProModel);
            globeProModel.IsSelected = true;

        }

        private void RefreshTreeByType()
        {
            // Fetches the chosen type together with all of its subtypes; a null result leaves the
            // tree empty.
            List<t_bi_type_Model> typelist = productBusiness.QueryTypeAndAllSubType(onlyTypeID);
            if (typelist == null) return;
            ProductTypeModels globeProModel = new ProductTypeModels();// 商品类别
            globeProModel.typeid = onlyTypeID;
            globeProModel.code = "";
            globeProModel.name = "商品类别";
            globeProModel.Showname = "商品类别";
            globeProModel.IsExpanded = true;

            ProductTypeModels proModel = null;//一级
            // The chosen type itself must be in the result; otherwise nothing is added and the
            // tree stays empty.
            t_bi_type_Model rootModel = typelist.FirstOrDefault(c => c.typeid == onlyTypeID);
            if (rootModel != null)
            {
                // Only typeid, code and name are copied for this node, whereas the other nodes use
                // AutoCopy.
                proModel = new ProductTypeModels();
                proModel.typeid = rootModel.typeid;
                proModel.code = rootModel.code;
                proModel.name = rootModel.name;
                proModel.Showname = " (" + rootModel.code + ") " + rootModel.name;
            }
            if (proModel == null) return;
            // The chosen type is excluded from both level lists so it cannot appear again below
            // itself.
            List<t_bi_type_Model> LevelList2 = typelist.Where(a => a.level == 2 && a.typeid != onlyTypeID).ToList();
            List<t_bi_type_Model> LevelList3 = typelist.Where(a => a.level == 3 && a.typeid != onlyTypeID).ToList();
            // With level 2 subtypes present, each one gets the level 3 subtypes that share its
            // typeid2. Only when there are none are the level 3 subtypes hung directly under the
            // chosen type, which covers a chosen type that is itself level 2.
            if (LevelList2.Count > 0)
            {
                proModel.IsExpanded = true;

                foreach (t_bi_type_Model Type1model in LevelList2)
                {
                    ProductTypeModels protype1 = new ProductTypeModels();//二级
                    protype1 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type1model);
                    protype1.Showname = " (" + protype1.code + ") " + protype1.name;
                    if (LevelList3 != null && LevelList3.Count > 0)
                    {
                        List<t_bi_type_Model> Level3select = LevelList3.Where(a => a.typeid2 == Type1model.typeid2).ToList();
                        if (Level3select != null && Level3select.Count > 0)
                        {
                            foreach (t_bi_type_Model Type2model in Level3select)
                            {
                                ProductTypeModels protype2 = new ProductTypeModels();//三级
                                protype2 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type2model);
                                protype2.Showname = " (" + protype2.code + ") " + protype2.name;
                                protype1.Children.Add(protype2);
                            }
                        }
                    }
                    proModel.Children.Add(protype1);
                }
            }
            else if (LevelList3.Count > 0)
            {
                proModel.IsExpanded = true;
                foreach (t_bi_type_Model Type2model in LevelList3)
                {
                    ProductTypeModels protype2 = new ProductTypeModels();//三级
                    protype2 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type2model);
                    protype2.Showname = " (" + protype2.code + ") " + protype2.name;
                    proModel.Children.Add(protype2);
                }
            }
            // The synthetic root carries the chosen type id, and both roots are added only after
            // the subtree is complete.
            globeProModel.Children.Add(proModel);
            ProductTypeList.Add(globeProModel);
            globeProModel.IsSelected = true;
        }

        /// <summary>
        /// 选择数字键盘
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            // Each call flips the keyboard panel between shown and hidden.
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        /// <summary>
        /// 关闭数字键盘命令
        /// </summary>
        /// <param name="obj"></param>
        private void btCloseCommand(object obj)
        {
            // Only a Button argument has an effect: keyClose discards the typed code, keyOk
            // searches with it, and any button then hides the keyboard.
            Button button = (obj as Button);
            if (button != null)
            {
                string name = button.Name;
                if (name == "keyClose")
                {
                    InputCode = "";
                }
                else if (name == "keyOk")
                {
                    searchCommand(null);
                }
                ShowNumKeyboard = false;
            }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        /// <param name="obj">This parameter is not used.</param>
        private void closeCommand(object obj)
        {
            // Closes through BaseClose and leaves ProductList and the selection as they are.
            this.BaseClose();
        }

        /// <summary>
        /// OK命令
        /// </summary>
        /// <param name="obj">This parameter is not used.</param>
        public void oKCommand(object obj)
        {
            // Pending keyboard input takes precedence, so OK then acts as a search and the dialog
            // stays open.
            if (!string.IsNullOrWhiteSpace(InputCode))
            {
                searchCommand(null);
                return;
            }
            // An empty selection shows a message and keeps the dialog open.
            if (SelectedProductList.Count() <= 0)
            {
                TelriVo.CommControls.CMessageBox.CMessageBox.Show(Constants.ProductAddSelectNot, 0,"");
                return;
            }
            if (checkProduct != null)
            {
                int res = checkProduct(SelectedProductList);
                if (res < 0)
                {
                    return;
                }
            }
            // ProductList is rebuilt from the selection gathered across all pages, with each item
            // flagged as selected, before the OK close runs.
            ProductList.Clear();
            foreach (t_bi_product_Model Model in SelectedProductList)
            {
                Model.IsSelected = true;
                ProductList.Add(Model);
            }
            this.BaseOkClose();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="obj">This parameter is not used.</param>
        private void searchCommand(object obj)
        {
            t_bi_product_Model productModel = null;
            // When the color-size flag is "1" and a code was typed, an exact color-code match
            // replaces the list with that one product and adds it to the selection. The paging
            // counters are left as they were.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                if (!string.IsNullOrWhiteSpace(InputCode))
                {
                    productModel = productBusiness.QueryProductByColorCode(InputCode);
                    if (productModel != null)
                    {
                        ProductList.Clear();
                        productModel.IsSelected = true;
                        RefreshSelectedProductList(productModel);
                        ProductList.Add(productModel);
                    }
                }
            }
            // Otherwise, including when the color-code lookup finds nothing, a general search
            // fills ProductTable and the list returns to page 1.
            if (productModel == null)
            {
                // Before any type is chosen, a temporary type holding only onlyTypeID keeps the
                // search inside the restricted type.
                if (CurrentSelectProductModels == null && !string.IsNullOrWhiteSpace(onlyTypeID))
                {
                    ProductTypeModels model = new ProductTypeModels();
                    model.typeid = onlyTypeID;
                    ProductTable = productBusiness.SearchProduct(model, InputCode, "");
                }
                else
                {
                    ProductTable = productBusiness.SearchProduct(CurrentSelectProductModels, InputCode, "");
                }
                this.PMbtnFirstPage();
            }
            // The input is cleared after every search, whether or not anything matched.
            InputCode = "";
        }

        // 以下设计的思路是采用LINQ 的Skip和Taken方法
        // Skip方法的作用是跳过指定数量的数据，Taken是取出指定数量的数据
        // 思路是依据当前页面的PMindex和PMindexnum来决定要跳过的数据行和要抓取的行数
      
        #region 第一页

        /// <summary>
        /// 第一页  -PM
        /// </summary>
        public void PMbtnFirstPage()
        {
            if (ProductTable != null)
            {
                // Recomputes the whole paging state from the full table and then shows the first
                // nine rows.
                this.PMTotalCount = ProductTable.Rows.Count;  //总记录数

                // The page count is rounded up: 20 rows give 20 / 9 + 1 = 3 pages and 18 rows give
                // 2. An empty table gives 0 pages while the current page stays 1, so page down is
                // blocked.
                if (PMTotalCount % PMRowCount == 0)
                {
                    PMmaxnum = PMTotalCount / PMRowCount;
                }
                else
                {
                    PMmaxnum = PMTotalCount / PMRowCount + 1;
                }

                // PMindex is the number of rows to skip, not a page number, and it moves by
                // PMRowCount per page.
                this.PMindex = 0;//因为我们第一页的索引是 0
                this.PMindexnum = 1;//把当前记录数定位到第1页

                var products = ProductTable.Rows.Cast<DataRow>().Skip(this.PMindex).Take(PMRowCount);
                if (products.Count() > 0)
                {
                    // ProductList is replaced with a collection built from the slice, and
                    // RefreshIsSelected then matches its items to SelectedProductList by productid
                    // rather than by reference.
                    ProductList = products.CopyToDataTable().ToObservableCollection<t_bi_product_Model>();
                    RefreshIsSelected();
                }
                else
                {
                    ProductList.Clear();
                }
            }
            else
            {
                ProductList.Clear();
            }
        }
        #endregion

        #region 上一页

        /// <summary>
        /// 上一页   -PM
        /// </summary>
        public void pageUpCommand(object obj)
        {
            if (ProductTable != null)
            {
                // Works only from page 2 onward; for example, on page 3 the offset goes from 18
                // back to 9 and rows 9 to 17 are shown.
                if (this.PMindexnum > 1)
                {
                    this.PMindex = this.PMindex - PMRowCount;
                    this.PMindexnum = this.PMindexnum - 1;

                    var products = ProductTable.Rows.Cast<DataRow>().Skip(this.PMindex).Take(PMRowCount);
                    if (products.Count() > 0)
                    {
                        ProductList = products.CopyToDataTable().ToObservableCollection<t_bi_product_Model>();
                        RefreshIsSelected();
                    }
                    else
                    {
                        ProductList.Clear();
                    }
                }
            }
            else
            {
                ProductList.Clear();
            }
        }
        #endregion

        #region 下一页

        /// <summary>
        /// 下一页  -PM
        /// </summary>
        public void pageDownCommand(object obj)
        {
            if (ProductTable != null)
            {
                // Moves forward only while the current page is below the page count; on page 1 of
                // 3 the offset goes from 0 to 9, and the last page may hold fewer than nine rows.
                if (this.PMindexnum < this.PMmaxnum)
                {
                    this.PMindex = this.PMindex + PMRowCount;
                    this.PMindexnum = this.PMindexnum + 1;

                    var products = ProductTable.Rows.Cast<DataRow>().Skip(this.PMindex).Take(PMRowCount);
                    if (products.Count() > 0)
                    {
                        ProductList = products.CopyToDataTable().ToObservableCollection<t_bi_product_Model>();
                        RefreshIsSelected();
                    }
                    else
                    {
                        ProductList.Clear();
                    }
                }
            }
            else
            {
                ProductList.Clear();
            }
        }
        #endregion

        /// <summary>
        /// 选择所有商品
        /// </summary>
        /// <param name="obj"></param>
        public void selectAllCommand(object obj)
        {
            // Applies the current SelectAllChecked value to the items on the visible page only,
            // adding each to or removing each from the cross-page selection; items on other pages
            // keep their state.
            if (!SelectAllChecked)
            {
                foreach (t_bi_product_Model item in ProductList)
                {
                    item.IsSelected = false;
                    RefreshSelectedProductList(item);
                }
            }
            else
            {
                foreach (t_bi_product_Model item in ProductList)
                {
                    item.IsSelected = true;
                    RefreshSelectedProductList(item);
                }
            }
        }

        public void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clears the current item without toggling anything, since SelectProduct ignores null.
            CurrentProduct = null;
        }

        /// <summary>
        /// 选择或取消商品
        /// </summary>
        public void SelectProduct()
        {
            if (CurrentProduct != null)
            {
                // Flips the flag first, then brings the cross-page selection list in line with the
                // new value.
                CurrentProduct.IsSelected = !CurrentProduct.IsSelected;
                RefreshSelectedProductList(CurrentProduct);
            }
        }

        /// <summary>
        /// 刷新已选择商品的列表
        /// </summary>
        /// <param name="Model">当前商品model</param>
        private void RefreshSelectedProductList(t_bi_product_Model Model)
        {
            // Entries are keyed by productid: selecting adds the model only if no entry with that
            // id exists, and deselecting removes the stored entry with that id, which may be a
            // different instance from the one passed in.
            if (Model.IsSelected)
            {
                if (SelectedProductList.Where(c => c.productid == Model.productid).Count() <= 0)
                {
                    SelectedProductList.Add(Model);
                }
            }
            else
            {
                t_bi_product_Model selectModel = SelectedProductList.FirstOrDefault(c => c.productid == Model.productid);
                if (selectModel != null)
                {
                    SelectedProductList.Remove(selectModel);
                }
            }
        }

        /// <summary>
        /// 刷新页面显示的商品已选规格和全选按钮的状态
        /// </summary>
        private void RefreshIsSelected()
        {
            // Only sets flags to true; items that are not in the selection keep whatever
            // IsSelected value they were loaded with.
            foreach (t_bi_product_Model item in ProductList)
            {
                if (SelectedProductList.Where(c => c.productid == item.productid).Count() > 0)
                {
                    item.IsSelected = true;
                }
            }
            // The select-all box ends up checked only when no item on the visible page is
            // unselected.
            if (ProductList.Where(c => !c.IsSelected).Count() > 0)
            {
                SelectAllChecked = false;
            }
            else
            {
                SelectAllChecked = true;
            }
        }

    }
}
