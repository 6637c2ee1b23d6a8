/*
 * Drives the product management screen: it builds a three-level category tree, queries products
 * for the chosen category and barcode text into a DataTable, and shows that table one page of
 * PMRowCount rows at a time in ProductList. Setting CurrentSelectProductModels runs SearchProduct,
 * which replaces ProductTable (its setter recounts PMTotalCount) and then jumps to the first page,
 * so category choice, search and paging all share one table and one offset. Row selection lives in
 * each product's IsSelected flag, and the add, modify, copy-and-add, view, delete and
 * label-writing commands read those flags. Editing dialogs re-run the search only when they close
 * with a true result, and Init decides which buttons show from the store identifiers and the
 * dish-port setting.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.SetModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Models.Commands;
using System.Threading;


namespace TelriVo.ViewModels
{
    /// <summary>
    /// 商品管理主页面控制器
    /// </summary>
    public class UCProductManageViewModel : BaseViewModel
    {
        #region 变量
        /// <summary>
        /// 当前选中的商品
        /// </summary>
        private t_bi_product_Model m_CurrentselectProduct;

        /// <summary>
        /// Each assignment, including one of the row already held, flips that row's IsSelected
        /// through IsSelectMethod before raising the change notice; assigning null flips nothing.
        /// </summary>
        public t_bi_product_Model CurrentselectProduct
        {
            get { return m_CurrentselectProduct; }
            set { m_CurrentselectProduct = value; IsSelectMethod(); RaisePropertyChanged("CurrentselectProduct"); }
        }

        /// <summary>
        /// 相关操作按钮是否可见，如果连接总部 可见否则不可见
        /// </summary>
        private Visibility m_functionVisible;
        /// <summary>
        /// Made visible only when systemParam.sid equals systemParam.spid; Init always sets it to
        /// the opposite of LookVisible.
        /// </summary>
        public Visibility functionVisible
        {
            get { return m_functionVisible; }
            set { m_functionVisible = value; RaisePropertyChanged("functionVisible"); }
        }

        /// <summary>
        /// 相关操作按钮查看是否可见,如果未连接总部可见
        /// </summary>
        private Visibility m_LookVisible = Visibility.Collapsed;
        /// <summary>
        /// Starts collapsed and is made visible by Init when sid differs from spid, so the
        /// view-only button takes the place of the editing ones.
        /// </summary>
        public Visibility LookVisible
        {
            get { return m_LookVisible; }
            set { m_LookVisible = value; RaisePropertyChanged("LookVisible"); }
        }

        /// <summary>
        /// 复制并新增按钮是否可用
        /// </summary>
        private Visibility m_CopyAndAddVisibility;

        /// <summary>
        /// Init collapses it whenever sid differs from spid, with no exception for addproductflag;
        /// PMBtModifyAddcommand still checks that flag itself.
        /// </summary>
        public Visibility CopyAndAddVisibility
        {
            get { return m_CopyAndAddVisibility; }
            set { m_CopyAndAddVisibility = value; RaisePropertyChanged("CopyAndAddVisibility"); }
        }

        /// <summary>
        /// 修改按钮是否可见
        /// </summary>
        private Visibility m_ModifyVisibility;
        /// <summary>
        /// Collapsed only when sid differs from spid and StoreInfo.addproductflag is not 1; every
        /// other case leaves it as it was or makes it visible.
        /// </summary>
        public Visibility ModifyVisibility
        {
            get { return m_ModifyVisibility; }
            set { m_ModifyVisibility = value; RaisePropertyChanged("ModifyVisibility"); }
        }

        /// <summary>
        /// 写餐盘标签按钮是否可见
        /// </summary>
        private Visibility m_WriteLabelVisibility = Visibility.Collapsed;
        /// <summary>
        /// Visible exactly when ICDishPort, compared in upper case, is not "NONE".
        /// </summary>
        public Visibility WriteLabelVisibility
        {
            get { return m_WriteLabelVisibility; }
            set { m_WriteLabelVisibility = value; RaisePropertyChanged("WriteLabelVisibility"); }
        }
        
        /// <summary>
        /// 当前存储的类别
        /// </summary>
        private ProductTypeModels m_CurrentSelectProductModels;

        /// <summary>
        /// Setting a category runs SearchProduct before the change notice, so any code that assigns
        /// it, such as PMBtAddcommand or PMSearchAllProduct, also reloads the product table and
        /// returns to page one.
        /// </summary>
        public ProductTypeModels CurrentSelectProductModels
        {
            get { return m_CurrentSelectProductModels; }
            set { m_CurrentSelectProductModels = value; SearchProduct(); RaisePropertyChanged("CurrentSelectProductModels"); }
        }

        /// <summary>
        /// 商品国际条码
        /// </summary>
        private string m_LmProductCodeText;
        /// <summary>
        /// Passed as-is to the business search together with the category; it is neither trimmed
        /// nor checked for empty here.
        /// </summary>
        public string LmProductCodeText
        {
            get { return m_LmProductCodeText; }
            set { m_LmProductCodeText = value; RaisePropertyChanged("LmProductCodeText"); }
        }

        /// <summary>
        /// 全盘查询出来的行总数
        /// </summary>
        private int m_PMTotalCount;

        /// <summary>
        /// Filled by PMCalTotalCount from ProductTable's row count whenever ProductTable is set; a
        /// null table leaves the previous count in place.
        /// </summary>
        public int PMTotalCount
        {
            get { return m_PMTotalCount; }
            set { m_PMTotalCount = value; RaisePropertyChanged("PMTotalCount"); }
        }

        /// <summary>
        /// 在当页序列
        /// </summary>
        private int m_PMindexnum = 1;

        /// <summary>
        /// One-based number of the page on screen; PMbtnFirstPage resets it to 1 and the page
        /// methods move it only between 1 and PMmaxnum.
        /// </summary>
        public int PMindexnum
        {
            get { return m_PMindexnum; }
            set { m_PMindexnum = value; RaisePropertyChanged("PMindexnum"); }
        }

        /// <summary>
        /// 每页显示的行数
        /// </summary>
        public int PMRowCount = 11;

        /// <summary>
        /// 页数
        /// </summary>
        private int m_PMmaxnum;
        /// <summary>
        /// Page count rounded up, recomputed by PMbtnFirstPage after each search: 23 rows give 3
        /// pages, 22 rows give 2, and an empty table gives 0.
        /// </summary>
        public int PMmaxnum
        {
            get { return m_PMmaxnum; }
            set { m_PMmaxnum = value; RaisePropertyChanged("PMmaxnum"); }
        }

        /// <summary>
        /// 搜索商品集合
        /// </summary>
        private DataTable m_ProductTable = new DataTable();

        /// <summary>
        /// Assigning a table recounts PMTotalCount but does not refresh the visible page; callers
        /// must run PMbtnFirstPage afterwards, as SearchProduct does.
        /// </summary>
        public DataTable ProductTable
        {
            get { return m_ProductTable; }
            set { m_ProductTable = value; PMCalTotalCount(); RaisePropertyChanged("ProductTable"); }
        }

        /// <summary>
        /// 查询出来的DataGridView显示数量的集合
        /// </summary>
        private ObservableCollection<t_bi_product_Model> m_ProductList = new ObservableCollection<t_bi_product_Model>();

        /// <summary>
        /// Holds only the current page's rows converted to product models; every selection-based
        /// command reads IsSelected from this collection, so rows on other pages are never acted
        /// on.
        /// </summary>
        public ObservableCollection<t_bi_product_Model> ProductList
        {
            get { return m_ProductList; }
            set { m_ProductList = value; RaisePropertyChanged("ProductList"); }
        }
        
        public int index;

        /// <summary>
        /// Zero-based row offset of the current page in ProductTable, kept in step with PMindexnum
        /// as (PMindexnum - 1) * PMRowCount, e.g. page 3 starts at row 22.
        /// </summary>
        public int PMindex;

        /// <summary>
        /// 商品类别集合
        /// </summary>
        private ObservableCollection<ProductTypeModels> m_ProductTreeList = new ObservableCollection<ProductTypeModels>();

        /// <summary>
        /// Holds a single root node with code "-1" whose children are the level-one categories;
        /// RefreshProductTypeList rebuilds it.
        /// </summary>
        public ObservableCollection<ProductTypeModels> ProductTreeList
        {
            get { return m_ProductTreeList; }
            set { m_ProductTreeList = value; RaisePropertyChanged("ProductTreeList"); }
        }

        /// <summary>
        /// 显示搜索键盘的popup
        /// </summary>
        private bool m_PMShowKbPopup;
        /// <summary>
        /// Toggled by BtPMShowKbPopupcommand and forced to false after each search command.
        /// </summary>
        public bool PMShowKbPopup
        {
            get { return m_PMShowKbPopup; }
            set { m_PMShowKbPopup = value; RaisePropertyChanged("PMShowKbPopup"); }
        }
        /// <summary>
        /// 是否全选了
        /// </summary>
        private bool m_SelectAllChecked=false;
        /// <summary>
        /// Reset to false by the page-up and page-down methods but not by PMbtnFirstPage; the
        /// select-all commands change rows without touching it.
        /// </summary>
        public bool SelectAllChecked
        {
            get { return m_SelectAllChecked; }
            set { m_SelectAllChecked = value; RaisePropertyChanged("SelectAllChecked"); }
        }
        #endregion

        #region 命令
        /// <summary>
        /// Each command is bound in the constructor to the private handler of matching name.
        /// </summary>
        public DelegateCommand PMSearchCommand { get; set; }
        public DelegateCommand PMPageUpCommand { get; set; }
        public DelegateCommand PMPageDownCommand { get; set; }
        public DelegateCommand PMBtAddCommand { get; set; }
        public DelegateCommand PMBtModifyCommand { get; set; }
        public DelegateCommand PMBtModifyAddCommand { get; set; }
        public DelegateCommand SelectedAllCheckCommand { get; set; }
        public DelegateCommand SelectedAllUnCheckCommand { get; set; }
        public DelegateCommand PMBtLookCommand { get; set; }
        public DelegateCommand PMBtWriteLabelCardCommand { get; set; }
        public DelegateCommand PMBtDelCommand { get; set; }
        public DelegateCommand BtPMShowKbPopupCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public UCProductManageViewModel()
        {
            this.PMSearchCommand = new DelegateCommand(PMSearchcommand);
            this.PMPageUpCommand = new DelegateCommand(PMPageUpcommand);
            this.PMPageDownCommand = new DelegateCommand(PMPageDowncommand);
            this.PMBtAddCommand = new DelegateCommand(PMBtAddcommand);
            this.PMBtModifyCommand = new DelegateCommand(PMBtModifycommand);
            this.PMBtModifyAddCommand = new DelegateCommand(PMBtModifyAddcommand);
            this.PMBtWriteLabelCardCommand = new DelegateCommand(PMBtWriteLabelCardCommandEvent);
            this.PMBtDelCommand = new DelegateCommand(PMBtDelcommand);
            this.PMBtLookCommand = new DelegateCommand(PMBtLookcommand);
            this.BtPMShowKbPopupCommand = new DelegateCommand(BtPMShowKbPopupcommand);
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.SelectedAllCheckCommand = new DelegateCommand(selectedAllCheckCommand);
            this.SelectedAllUnCheckCommand = new DelegateCommand(selectedAllUnCheckCommand);
            // Init loads the category tree from productBusiness and sets button visibility; it
            // does not itself call SearchProduct.
            Init();
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            // Closes this view through BaseClose before CommViewModel.ExitBusiness runs.
            BaseClose();
            CommViewModel.ExitBusiness();
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        private void Init()
        {
            RefreshProductTypeList();
            // A store whose sid differs from spid gets the view-only layout: Look shown, editing
            // buttons hidden, and Modify kept only when addproductflag is 1.
            if (Program.systemParam.sid != Program.systemParam.spid)
            {
                LookVisible = Visibility.Visible;
                functionVisible = Visibility.Collapsed;
                CopyAndAddVisibility = Visibility.Collapsed;
                if (Program.systemParam.StoreInfo.addproductflag != 1)
                {
                    ModifyVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                LookVisible = Visibility.Collapsed;
                functionVisible = Visibility.Visible;
                CopyAndAddVisibility = Visibility.Visible;
                ModifyVisibility = Visibility.Visible;
            }
            // ToUpper makes the test case-insensitive, so "none" or "None" also hide the label
            // button.
            if (Program.sysCashBoxScreenParam.ICDishPort.ToUpper() != "NONE")
            {
                WriteLabelVisibility = Visibility.Visible;
            }
            else { WriteLabelVisibility = Visibility.Collapsed; }

        }

        /// <summary>
        /// 刷新商品类别
        /// </summary>
        private void RefreshProductTypeList()
        {
            // Clearing rather than replacing keeps the same collection instance that the view is
            // bound to.
            if (ProductTreeList != null)
            {
                ProductTreeList.Clear();
            }
            List<t_bi_type_Model> source = new List<t_bi_type_Model>();
            // The empty list is replaced by the query result, which may be null; in that case only
            // the root node is added.
            source = this.productBusiness.QueryProductTypeAll();
            // The synthetic root uses code "-1", the value PMBtAddcommand treats as no real
            // category chosen.
            ProductTypeModels typemodel = new ProductTypeModels();
            typemodel.code = "-1";
            typemodel.name = "全部商品类别";
            typemodel.Showname = "全部商品类别";
            typemodel.IsExpanded = true;
            if (source != null)
            {
                // Categories are split into levels 1, 2 and 3 and any other level is ignored;
                // level-two rows attach to level-one nodes sharing typeid1, and level-three rows
                // to level-two nodes sharing typeid2.
                List<t_bi_type_Model> list2 = source.Where<t_bi_type_Model>(a => a.level == 1).ToList<t_bi_type_Model>();
                List<t_bi_type_Model> list3 = source.Where<t_bi_type_Model>(a => a.level == 2).ToList<t_bi_type_Model>();
                List<t_bi_type_Model> list4 = source.Where<t_bi_type_Model>(a => a.level == 3).ToList<t_bi_type_Model>();
                foreach (t_bi_type_Model type2model in list2)
                {
                    ProductTypeModels model2 = new ProductTypeModels();
                    model2 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(type2model);
                    // Display text is the code in brackets followed by the name, with a leading
                    // space, e.g. code 01 and name Drinks give " (01) Drinks".
                    model2.Showname = " (" + model2.code + ") " + model2.name;
                    if (list3 != null && list3.Count > 0)
                    {
                        // A level-two row is placed under every level-one node with the same
                        // typeid1, so repeated typeid1 values among level-one rows repeat its
                        // subtree.
                        List<t_bi_type_Model> list5 = list3.Where<t_bi_type_Model>(a => a.typeid1 == type2model.typeid1).ToList<t_bi_type_Model>();
                        if ((list5 != null) && (list5.Count > 0))
                        {
                            foreach (t_bi_type_Model type1model in list5)
                            {
                                ProductTypeModels model3 = new ProductTypeModels();
                                model3 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(type1model);
                                model3.Showname = " (" + model3.code + ") " + model3.name;
                                if (list4 != null && list4.Count > 0)
                                {
                                    List<t_bi_type_Model> list6 = list4.Where<t_bi_type_Model>(a => a.typeid2 == type1model.typeid2).ToList<t_bi_type_Model>();
                                    if ((list6 != null) && (list6.Count > 0))
                                    {
                                        foreach (t_bi_type_Model model4 in list6)
                                        {
                                            ProductTypeModels model5 = new ProductTypeModels();
                                            model5 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(model4);
                                            model5.Showname = " (" + model5.code + ") " + model5.name;
                                            model3.Children.Add(model5);
                                        }
                                    }
                                }
                                // The level-two node is attached after its children are filled,
                                // whether or not any level-three rows matched.
                                model2.Children.Add(model3);
                            }
                        }
                    }
                    typemodel.Children.Add(model2);
                }
            }
            // The root is always added, even when the query returned nothing, and is marked
            // selected only after it is in the tree.
            ProductTreeList.Add(typemodel);
            typemodel.IsSelected = true;
        }

        /// <summary>
        /// 显示键盘Popup command
        /// </summary>
        /// <param name="obj"></param>
        private void BtPMShowKbPopupcommand(object obj)
        {
            // Flips the search keyboard popup between open and closed; PMSearchcommand closes it
            // unconditionally.
            PMShowKbPopup = PMShowKbPopup == false ? true : false;
        }

        /// <summary>
        /// 选中取反
        /// </summary>
        private void IsSelectMethod()
        {
            // A null selection leaves every row unchanged; otherwise the row's checkbox state
            // flips, so passing the same row through the setter twice unchecks it.
            if (CurrentselectProduct != null)
                CurrentselectProduct.IsSelected = CurrentselectProduct.IsSelected == false ? true : false;
        }

        /// <summary>
        /// 计算总数methond
        /// </summary>
        private void PMCalTotalCount()
        {
            // With a null table PMTotalCount keeps its old value rather than dropping to zero.
            if (ProductTable != null)
                PMTotalCount = ProductTable.Rows.Count;
        }

        #endregion

        #region 分页查询
        /// <summary>
        /// 查询商品信息
        /// </summary>
        /// <param name="obj"></param>
        private void PMSearchcommand(object obj)
        {
            // Runs the same search as a category change, then closes the keyboard popup.
            SearchProduct();
            this.PMShowKbPopup = false;
        }

        public void PMTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter starts a search; other keys are ignored and e.Handled is not set.
            if (e.Key == Key.Enter)
            {
                PMSearchcommand(null);
            }
        }
        /// <summary>
        /// 第一页
        /// </summary>
        public void PMbtnFirstPage()
        {
            if (ProductTable != null)
            {
                // Rounds the page count up: with 11 rows per page, 23 rows give 23 % 11 = 2, so
                // floor(23/11) + 1 = 3 pages, while 22 rows divide evenly into 2; an empty table
                // gives 0 pages while PMindexnum is still set to 1.
                if ((ProductTable.Rows.Count % PMRowCount) == 0)
                {
                    this.PMmaxnum = (int)Math.Floor(((decimal)ProductTable.Rows.Count) / this.PMRowCount);

                }
                else
                {
                    this.PMmaxnum = ((int)Math.Floor(((decimal)ProductTable.Rows.Count) / this.PMRowCount)) + 1;
                }
                this.PMindex = 0;
                this.PMindexnum = 1;
                // With PMindex 0 this takes the first PMRowCount rows, rows 0 to 10 for the
                // default of 11.
                var rows = ProductTable.Rows.Cast<DataRow>().Skip(PMindex).Take(PMRowCount);
                // CopyToDataTable throws on a sequence with no rows, so the empty case clears
                // ProductList instead of converting.
                if (rows.Count() > 0)
                    ProductList = rows.CopyToDataTable().ToObservableCollection<t_bi_product_Model>();
                else ProductList.Clear();
            }
            else { ProductList.Clear(); }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void PMUpPage()
        {
            if (ProductTable != null)
            {
                // On page 1 nothing moves, though SelectAllChecked is still cleared below.
                if (this.PMindexnum > 1)
                {
                    // Going back subtracts one page from the offset, e.g. page 3 (offset 22) to
                    // page 2 (offset 11).
                    this.PMindex -= this.PMRowCount;
                    this.PMindexnum--;
                    var rows = ProductTable.Rows.Cast<DataRow>().Skip(PMindex).Take(this.PMRowCount);
                    if (rows.Count() > 0)
                        ProductList = rows.CopyToDataTable().ToObservableCollection<t_bi_product_Model>();
                    else ProductList.Clear();
                }
            }
            else { ProductList.Clear(); }
            // Clears the select-all box after every call, even when the page did not change.
            SelectAllChecked = false;
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void PMDownPage()
        {
            if (ProductTable != null)
            {
                // Stops at PMmaxnum, so with 0 pages from an empty table the next-page command
                // does nothing.
                if (this.PMindexnum < this.PMmaxnum)
                {
                    // The offset grows by one page, e.g. page 1 (offset 0) to page 2 (offset 11);
                    // Take returns fewer rows on the last page, such as 1 row on page 3 of 23.
                    this.PMindex += this.PMRowCount;
                    this.PMindexnum++;
                    var rows = this.ProductTable.Rows.Cast<DataRow>().Skip(PMindex).Take(this.PMRowCount);
                    if (rows.Count() > 0)
                        ProductList = rows.CopyToDataTable().ToObservableCollection<t_bi_product_Model>();
                    else ProductList.Clear();
                }
            }
            else { ProductList.Clear(); }
            SelectAllChecked = false;
        }

        public void SearchProduct()
        {
            // The category object, the barcode text and a fixed newest-first ordering go to
            // productBusiness.SearchProduct; the ProductTable setter updates PMTotalCount before
            // PMbtnFirstPage recomputes the page count and shows page 1.
            ProductTable = this.productBusiness.SearchProduct(CurrentSelectProductModels, LmProductCodeText, " order by updatetime desc");
            PMbtnFirstPage();
        }

        /// <summary>
        /// 上一页命令
        /// </summary>
        /// <param name="obj"></param>
        private void PMPageUpcommand(object obj)
        {
            PMUpPage();
        }
        /// <summary>
        /// 下一页命令
        /// </summary>
        /// <param name="obj"></param>
        private void PMPageDowncommand(object obj)
        {
            PMDownPage();
        }
        /// <summary>
        /// 取消选中状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With null, IsSelectMethod changes no row, so this clears only the current-item
            // reference and checked rows stay checked.
            this.CurrentselectProduct = null;
        }
        /// <summary>
        /// 搜索所有的商品methon
        /// </summary>
        public void PMSearchAllProduct()
        {
            if (ProductTreeList != null && ProductTreeList.Count > 0)
            {
                // Choosing the root node with code "-1" triggers SearchProduct through the
                // CurrentSelectProductModels setter.
                CurrentSelectProductModels = ProductTreeList.FirstOrDefault();
            }
        }


        #endregion

        #region 新增 修改 删除方法

        /// <summary>
        /// 新增商品command
        /// </summary>
        /// <param name="obj"></param>
        private void PMBtAddcommand(object obj)
        {
            // Adding, modifying, double-click editing, copy-adding and deleting all refuse to run
            // while systemParam.IsOnline is false.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK);
                return;
            }
            // When no real category is chosen, the first level-one category is used; assigning it
            // goes through the setter, so the product list reloads for that category before the
            // dialog opens.
            if (CurrentSelectProductModels == null || (CurrentSelectProductModels != null && CurrentSelectProductModels.code == "-1"))
            {
                // Relies on the root node that RefreshProductTypeList always adds; a root with no
                // children means no category exists yet.
                if (ProductTreeList.FirstOrDefault().Children == null || (ProductTreeList.FirstOrDefault().Children != null && ProductTreeList.FirstOrDefault().Children.Count() == 0))
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeNuLL, "", CMessageBoxButton.OK);
                    return;
                }
                CurrentSelectProductModels = ProductTreeList.FirstOrDefault().Children.FirstOrDefault();
            }
            ProductAdd dd = new ProductAdd(CurrentSelectProductModels, ProductTreeList);
            bool? rr = dd.ShowDialog();
            // The list is reloaded only when the dialog returns true, which also returns the view
            // to page 1; false or null leave it as is.
            if (rr != false && rr == true)
            {
                SearchProduct();
            }
        }

        /// <summary>
        /// 修改商品command
        /// </summary>
        /// <param name="obj"></param>
        private void PMBtModifycommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK);
                return;
            }
            // Exactly one checked row on the current page is required; zero or several rows show
            // the same message.
            if (ProductList == null || (ProductList != null && ProductList.Where(a => a.IsSelected).Count() != 1))
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductAddSelectNotOne, "", CMessageBoxButton.OK);
                return;
            }
            // The same ProductAdd dialog serves modify, copy-and-add and view, told apart by the
            // last two arguments: false, 0 here, true, 0 for copy-and-add and true, 1 for view.
            ProductAdd dd = new ProductAdd(CurrentSelectProductModels, ProductTreeList, ProductList.Where(a => a.IsSelected).First(), false, 0);
            bool? rr = dd.ShowDialog();
            if (rr != false && rr == true)
            {
                SearchProduct();
            }
        }
        /// <summary>
        /// 双击修改
        /// </summary>
        public void DoubleClickModify()
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK);
                return;
            }
            // Unlike the Modify button, a double-click does not require exactly one checked row:
            // it edits the first checked row and does nothing when none is checked.
            var m_Product = ProductList.FirstOrDefault(c => c.IsSelected);
            if (m_Product != null)
            {
                ProductAdd dd = new ProductAdd(CurrentSelectProductModels, ProductTreeList, m_Product, false, 0);
                bool? rr = dd.ShowDialog();
                if (rr != false && rr == true)
                {
                    SearchProduct();
                }
            }
        }

        /// <summary>
        /// 写标签卡命令
        /// </summary>
        /// <param name="obj"></param>
        private void PMBtWriteLabelCardCommandEvent(object obj)
        {
            // Writing needs a configured dish port; the same upper-case "NONE" test hides the
            // button in Init.
            if (Program.sysCashBoxScreenParam.ICDishPort.ToUpper() == "NONE")
            {
                CMessageBox.Show("您还未设置智能餐盘的参数，无法使用此功能！");
                return;
            }
            if (ProductList == null || (ProductList != null && ProductList.Where(a => a.IsSelected).Count() != 1))
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductAddSelectNotOne, "", CMessageBoxButton.OK);
                return;
            }
            string barcode = ProductList.Where(a => a.IsSelected).First().barcode;
            // Command code 3 and the barcode of the single checked row are sent through the main
            // view model.
            Program.zmmainVeiwModel.SendDishDevCMD(3, barcode);//发送串口写标签命令
            // The result is read after a fixed three-second wait on the calling thread; whatever
            // iWriteSuccNums holds then is taken as the outcome, and any positive value is
            // reported as the number of cards written.
            Thread.Sleep(3000);
            if(Program.zmmainVeiwModel.iWriteSuccNums>0)
            {
                CMessageBox.ShowOK("标签卡写入成功：" + Program.zmmainVeiwModel.iWriteSuccNums.ToString() + " 张", "", 0);
            }
            else{
                CMessageBox.Show("智能餐盘参数设置有误或者设备未连接，标签卡写入失败，请检查设备及参数！");
            }
        }

        /// <summary>
        /// 修改并新增command
        /// </summary>
        /// <param name="obj"></param>
        private void PMBtModifyAddcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK);
                return;
            }
            // This test compares StoreInfo.id with StoreInfo.spid, whereas Init compares
            // systemParam.sid with spid.
            if (Program.systemParam.StoreInfo.id != Program.systemParam.StoreInfo.spid)//分店
            {
                if (Program.systemParam.StoreInfo.addproductflag != 1)//不允许增加
                {
                    CMessageBox.BeepShow("门店新增商品功能未开放");
                    return;
                }
            }
            if (ProductList == null || (ProductList != null && ProductList.Where(a => a.IsSelected).Count() != 1))
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductAddSelectNotOne, "", CMessageBoxButton.OK);
                return;
            }

            ProductAdd dd = new ProductAdd(CurrentSelectProductModels, ProductTreeList, ProductList.Where(a => a.IsSelected).First(), true, 0);
            bool? rr = dd.ShowDialog();
            if (rr != false && rr == true)
            {
                SearchProduct();
            }
        }


        /// <summary>
        /// 查看商品command
        /// </summary>
        /// <param name="obj"></param>
        private void PMBtLookcommand(object obj)
        {
            // Viewing has no online check, so it also works offline, and it uses its own message
            // for a selection that is not exactly one row.
            if (ProductList == null || (ProductList != null && ProductList.Where(a => a.IsSelected).Count() != 1))
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductAddSelectNotOneLook, "", CMessageBoxButton.OK);
                return;
            }
            ProductAdd dd = new ProductAdd(CurrentSelectProductModels, ProductTreeList, ProductList.Where(a => a.IsSelected).First(), true, 1);
            // The view dialog's result is ignored and no search follows.
            dd.ShowDialog();
        }

        public void DoubleClickLook()
        {
            // Opens the first checked row in view mode with no online check; with no row checked
            // it returns quietly.
            var m_Product = ProductList.FirstOrDefault(c => c.IsSelected);
            if (m_Product == null)
                return;
            ProductAdd dd = new ProductAdd(CurrentSelectProductModels, ProductTreeList, m_Product, true, 1);
            dd.ShowDialog();
        }


        /// <summary>
        /// 商品删除command
        /// </summary>
        /// <param name="obj"></param>
        private void PMBtDelcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK);
                return;
            }
            // Deletion accepts any number of checked rows, but only those on the current page.
            if (ProductList == null || (ProductList != null && ProductList.Where(a => a.IsSelected).Count() == 0))
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductAddSelectNot, "", CMessageBoxButton.OK);
                return;
            }
            List<t_bi_product_Model> list = ProductList.Where(a => a.IsSelected).ToList();
            string str = "";
            // Scans the main view model's detailList for any checked product; the first match
            // stops the scan and blocks the whole deletion, naming that entry's index and name.
            foreach (t_sale_detail_Model notemodel in Program.zmmainVeiwModel.detailList)
            {
                if (list.Where(a => a.productid == notemodel.productid).Count() > 0)
                {
                    str = "序号: " + notemodel.index + " 品名: " + notemodel.productname + " 已存在购物车中不可删除";
                    break;
                }
            }
            if (!string.IsNullOrWhiteSpace(str))
            {
                CMessageBox.Show(str, "", CMessageBoxButton.OK);
                return;
            }
            // The remote deletion runs first; the rows are then stamped in memory whatever br
            // reports, but UpdateProductManage runs only when br.Success is true, because && stops
            // at the first false operand.
            BusunessResult br = ClientSynBusiness.SynchDelProductInfo(list);
            foreach (t_bi_product_Model productModel in list)
            {
                productModel.updatetime = CommBusiness.GetDateTimeNow();
                // The deletion is saved here as an update that sets status to 0, not as a row
                // removal.
                productModel.status = 0;
            }
            if (br.Success && productBusiness.UpdateProductManage(list, null, null, null))
            {
                foreach (t_bi_product_Model productModel in list)
                {
                    // One log entry per deleted product, written only after both the remote and
                    // local steps report success.
                    ClientSynBusiness.SynSysLog("PC删除商品", "条码" + productModel.barcode + " 品名:" + productModel.name);
                }
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeZDelOK, CMessageBoxButton.OK);
                SearchProduct();
            }
            else
            {
                // Any failure, remote or local, shows br.Message.
                CMessageBox.Show(br.Message, CMessageBoxButton.OK);
            }
        }

        private void selectedAllCheckCommand(object obj)
        {
            // Checks every row on the current page only; SelectAllChecked is not changed here.
            foreach(t_bi_product_Model Product in ProductList){
                Product.IsSelected = true;
            }
        }
        private void selectedAllUnCheckCommand(object obj)
        {
            // Unchecks every row on the current page only, leaving rows on other pages as they
            // were.
            foreach (t_bi_product_Model Product in ProductList)
            {
                Product.IsSelected = false;
            }
        }
        #endregion
    }
}
