/*
 * Drives a WPF view that shows product categories as a tree of up to three levels under a
 * synthetic root, and lets the user add, modify, view, delete, search and expand or collapse them.
 * The constructor binds each command to a private handler and then runs Init, which loads the
 * category list, builds the tree and decides which button area is visible. Add, modify and delete
 * refuse to run offline and rebuild the tree through RefreshProductTypeList once a dialog or sync
 * succeeds. Search builds a filtered tree from a code query joined against productTypeALLLIst, the
 * full list cached at each rebuild. Every action works on the node held in
 * CurrentSelectPTypeModels.
 */
using Models;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using TelriVo.UI;
using Models.DBModels;
using Models.SetModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.ViewModels
{
    public class UCProductTypeManageViewModel : BaseViewModel
    {

        /// <summary>
        /// Each command wraps one private handler. Init runs last, so the tree and both visibility
        /// flags are already set when the constructor returns.
        /// </summary>
        public UCProductTypeManageViewModel()
        {
            this.BtAddPTCommand = new DelegateCommand(new Action<object>(BtAddPTcommand));
            this.BtModifyPTCommand = new DelegateCommand(new Action<object>(BtModifyPTcommand));
            this.BtAllOpenPTCommand = new DelegateCommand(new Action<object>(BtAllOpenPTcommand));
            this.BtDelPTCommand = new DelegateCommand(new Action<object>(BtDelPTcommand));
            this.TypeBtLookCommand = new DelegateCommand(new Action<object>(TypeBtLookcommand));
            this.CloseCommand = new DelegateCommand(new Action<object>(Closecommand));
            this.ShowKbPopupCommand = new DelegateCommand(new Action<object>(showKbPopupCommand));
            this.SearchTypeCommand = new DelegateCommand(new Action<object>(searchTypeCommand));
            this.Init();
        }

        private void Closecommand(object obj)
        {
            // Closes the view through the base class first and only then calls
            // CommViewModel.ExitBusiness.
            BaseClose();
            CommViewModel.ExitBusiness();
        }

        private void Init()
        {
            // The full category list is read here and again on every rebuild of the tree. Every
            // search works from the latest copy.
            productTypeALLLIst = productBusiness.QueryProductTypeAll();
            RefreshProductTypeList();
            // When sid differs from spid, only the area bound to TypeLookVisible is shown; when
            // they are equal, only the area bound to TypefunctionVisible is. The two flags are
            // always set to opposite values.
            if (Program.systemParam.sid != Program.systemParam.spid)
            {
                TypeLookVisible = Visibility.Visible;
                TypefunctionVisible = Visibility.Collapsed;
            }
            else
            {
                TypeLookVisible = Visibility.Collapsed;
                TypefunctionVisible = Visibility.Visible;
            }
        }

        #region 事件

        /// <summary>
        /// Created once and never null here. RefreshProductTypeList and search clear and refill
        /// this same instance instead of assigning a new one, so the view sees those changes
        /// through the collection's own notifications, not through this setter.
        /// </summary>
        private ObservableCollection<ProductTypeModels> m_ProductTypeList = new ObservableCollection<ProductTypeModels>();
        public ObservableCollection<ProductTypeModels> ProductTypeList
        {
            get { return m_ProductTypeList; }
            set
            {
                m_ProductTypeList = value;
                RaisePropertyChanged("ProductTypeList");
            }
        }


        /// <summary>
        /// Add, modify, view and delete all act on this node. A null value makes each of them show
        /// a message and stop, except add when the tree is empty.
        /// </summary>
        private ProductTypeModels m_CurrentSelectPTypeModels;
        public ProductTypeModels CurrentSelectPTypeModels
        {
            get { return m_CurrentSelectPTypeModels; }
            set
            {
                this.m_CurrentSelectPTypeModels = value;
                this.RaisePropertyChanged("CurrentSelectPTypeModels");
            }
        }

        /// <summary>
        /// A plain field with no change notification. Modify and view read its name without a null
        /// check, so it must be set before either command runs.
        /// </summary>
        public ProductTypeModels CurrentParamSelectPTypeModels;

        //商品类别管理操作区可操作
        private Visibility m_TypefunctionVisible;
        public Visibility TypefunctionVisible
        {
            get { return m_TypefunctionVisible; }
            set
            {
                this.m_TypefunctionVisible = value;
                this.RaisePropertyChanged("TypefunctionVisible");
            }
        }
        /// <summary>
        /// Starts collapsed; Init sets it and TypefunctionVisible together.
        /// </summary>
        private Visibility m_TypeLookVisible = Visibility.Collapsed;
        public Visibility TypeLookVisible
        {
            get { return m_TypeLookVisible; }
            set
            {
                this.m_TypeLookVisible = value;
                this.RaisePropertyChanged("TypeLookVisible");
            }
        }

        #region 按钮显示
        /// <summary>
        /// Flipped by showKbPopupCommand and cleared after a search that finds matches.
        /// </summary>
        private bool m_PMShowKbPopup = false;
        public bool PMShowKbPopup
        {
            get { return m_PMShowKbPopup; }
            set
            {
                this.m_PMShowKbPopup = value;
                this.RaisePropertyChanged("PMShowKbPopup");
            }
        }
        #endregion

        #region 添加/修改/删除/搜索
        /// <summary>
        /// Search text: blank or whitespace restores the full tree, otherwise the trimmed value is
        /// passed to the code query.
        /// </summary>
        private string m_CodeText;
        public string CodeText
        {
            get { return m_CodeText; }
            set
            {
                this.m_CodeText = value;
                this.RaisePropertyChanged("CodeText");
            }
        }
        public DelegateCommand BtAddPTCommand { get; set; }
        public DelegateCommand BtDelPTCommand { get; set; }
        public DelegateCommand BtModifyPTCommand { get; set; }
        public DelegateCommand BtAllOpenPTCommand { get; set; }
        public DelegateCommand TypeBtLookCommand { get; set; }
        /// <summary>
        /// The label also stores the expand state. BtAllOpenPTcommand compares it against these
        /// exact two strings, so a change to either text must be made there as well.
        /// </summary>
        private string m_BtOpenContent = "全部展开";
        public string BtOpenContent
        {
            get { return m_BtOpenContent; }
            set
            {
                this.m_BtOpenContent = value;
                this.RaisePropertyChanged("BtOpenContent");
            }
        }
        public DelegateCommand CloseCommand { get; set; }

        //展开按钮
        public DelegateCommand ShowKbPopupCommand { get; set; }
        public DelegateCommand SearchTypeCommand { get; set; }

        /// <summary>
        /// 全部商品类别
        /// </summary>
        private List<t_bi_type_Model> productTypeALLLIst;
        #endregion


        #endregion

        #region Command
        //添加
        private void BtAddPTcommand(object obj)
        {
            // Add, modify and delete all start with this online check; view does not.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            // The selection and level checks run whenever the list holds a node.
            if (ProductTypeList != null && ProductTypeList.Count > 0)
            {
                if (CurrentSelectPTypeModels == null)
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeNoselect, CMessageBoxButton.OK);
                    return;
                }

                // Level 3 is the deepest level the tree builds, so adding beneath a third-level
                // node is refused.
                if (CurrentSelectPTypeModels.level == 3)
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeZJselect, CMessageBoxButton.OK);
                    return;
                }
            }
            // A search that matched nothing leaves the list empty, which skips the checks above,
            // so the dialog can get a null CurrentSelectPTypeModels. Add passes true and no name;
            // modify passes false with a name.
            UCProductTypeManageAdd ucProductTypeManageAdd = new UCProductTypeManageAdd(CurrentSelectPTypeModels, true, null, 0);
            bool? dialogResult = ucProductTypeManageAdd.ShowDialog();
            // Only an explicit true result rebuilds the tree. Cancel or a closed dialog leaves it
            // as it is.
            if ((dialogResult ?? false) && dialogResult.HasValue)
            {
                RefreshProductTypeList();
            }
        }

        //全部展开/收起
        private void BtAllOpenPTcommand(object obj)
        {
            // The current label chooses the direction. It changes only when there are nodes, so on
            // an empty list the button keeps its text.
            if (BtOpenContent == "全部展开")
            {
                if (ProductTypeList != null && ProductTypeList.Count > 0)
                {
                    ProductTypeListAllOpen(ProductTypeList, true);
                    BtOpenContent = "全部收起";
                }
            }
            else if (BtOpenContent == "全部收起")
            {
                if (ProductTypeList != null && ProductTypeList.Count > 0)
                {
                    ProductTypeListAllOpen(ProductTypeList, false);
                    BtOpenContent = "全部展开";
                }
            }
        }
        /// <summary>
        /// Depth-first walk that sets IsExpanded on every node at every level. It reads m.Children
        /// without a null check, so each node's Children must exist, as the tree builders here
        /// ensure by adding to it.
        /// </summary>
        private void ProductTypeListAllOpen(ObservableCollection<ProductTypeModels> list, bool IsExpanded)
        {
            if (list != null)
            {
                foreach (ProductTypeModels m in list)
                {
                    m.IsExpanded = IsExpanded;
                    if (m.Children.Count > 0)
                    {
                        ProductTypeListAllOpen(m.Children, IsExpanded);
                    }
                }
            }
        }

        //修改
        private void BtModifyPTcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            if (CurrentSelectPTypeModels == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeNoselect, CMessageBoxButton.OK);
                return;
            }
            // Code "-1" marks the synthetic root made by RefreshProductTypeList and search. It has
            // no stored record, so editing it is refused.
            if (CurrentSelectPTypeModels.code == "-1")
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeZAllJselect, CMessageBoxButton.OK);
                return;
            }
            UCProductTypeManageAdd ucProductTypeManageAdd = new UCProductTypeManageAdd(CurrentSelectPTypeModels, false, CurrentParamSelectPTypeModels.name, 0);
            bool? dialogResult = ucProductTypeManageAdd.ShowDialog();
            if ((dialogResult ?? false) && dialogResult.HasValue)
            {
                RefreshProductTypeList();
            }
        }

        /// <summary>
        /// Opens the same dialog as modify with mode 1. It has no online check, ignores the dialog
        /// result and never rebuilds the tree.
        /// </summary>
        private void TypeBtLookcommand(object obj)
        {
            if (CurrentSelectPTypeModels == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeNoselectLook, CMessageBoxButton.OK);
                return;
            }
            if (CurrentSelectPTypeModels.code == "-1")
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeZAllJselectLook, CMessageBoxButton.OK);
                return;
            }
            UCProductTypeManageAdd ucProductTypeManageAdd = new UCProductTypeManageAdd(CurrentSelectPTypeModels, false, CurrentParamSelectPTypeModels.name, 1);
            ucProductTypeManageAdd.ShowDialog();
        }

        //删除
        private void BtDelPTcommand(object obj)
        {
            {
                if (!Program.systemParam.IsOnline)
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.ProductTypeOutlineWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
                if (CurrentSelectPTypeModels == null)
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeNoselect, CMessageBoxButton.OK);
                    return;
                }
                // Only leaf categories can be deleted. A node with any child is refused before any
                // product check.
                if (CurrentSelectPTypeModels.Children != null && CurrentSelectPTypeModels.Children.Count() > 0)
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeZDel, CMessageBoxButton.OK);
                    return;
                }
                //为了封装，手动添加判断商品是否存在这个类别
                if (productBusiness.IshaveProductByType(CurrentSelectPTypeModels.code))
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeZDelHaveProduct, CMessageBoxButton.OK);
                    return;
                }
                // The delete is a status change: the flags are written onto the selected node in
                // place, then sent to the server, then saved locally.
                CurrentSelectPTypeModels.appupdateflag = 2;
                CurrentSelectPTypeModels.updatetime = CommBusiness.GetDateTimeNow();
                CurrentSelectPTypeModels.status = 0;
                BusunessResult rs = ClientSynBusiness.SynProductType(CurrentSelectPTypeModels);
                //本地修改
                if (rs.Success == true && productBusiness.ReplaceProductType(CurrentSelectPTypeModels))
                {
                    CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SetVMProudctTreeZDelOK, CMessageBoxButton.OK);
                    RefreshProductTypeList();
                }
                else
                {
                    CMessageBox.Show(rs.Message, CMessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole tree from a fresh query and replaces the cache that search joins
        /// against. The root "-1" is added even when the query returns null, so after this call the
        /// list always holds exactly one top node.
        /// </summary>
        private void RefreshProductTypeList()
        {
            if (ProductTypeList != null)
            {
                ProductTypeList.Clear();
            }

            List<t_bi_type_Model> allAEL_TypeList = new List<t_bi_type_Model>();
            productTypeALLLIst = productBusiness.QueryProductTypeAll();
            allAEL_TypeList = productTypeALLLIst;
            ProductTypeModels alltype = new ProductTypeModels();
            alltype.code = "-1";
            alltype.name = "全部商品类别";
            alltype.Showname = "全部商品类别";
            alltype.IsExpanded = true;
            if (allAEL_TypeList != null)
            {
                // Rows are grouped by level. A row whose level is not 1, 2 or 3 never appears in
                // the tree.
                List<t_bi_type_Model> Type1List = allAEL_TypeList.Where(a => a.level == 1).ToList();
                List<t_bi_type_Model> Type2List = allAEL_TypeList.Where(a => a.level == 2).ToList();
                List<t_bi_type_Model> Type3List = allAEL_TypeList.Where(a => a.level == 3).ToList();
                foreach (var model in Type1List)
                {
                    ProductTypeModels Typemodel1 = new ProductTypeModels();
                    Typemodel1 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(model);
                    // Display text is the code in parentheses and then the name, so code 01 and
                    // name Drinks give " (01) Drinks".
                    Typemodel1.Showname = " (" + Typemodel1.code + ") " + Typemodel1.name;
                    if (Type2List != null && Type2List.Count > 0)
                    {
                        // A level-2 row goes under every level-1 row with the same typeid1. For
                        // example, a level-1 row with typeid1 5 gets all level-2 rows whose
                        // typeid1 is 5.
                        List<t_bi_type_Model> Type1modelList = Type2List.Where(a => a.typeid1 == model.typeid1).ToList();
                        if (Type1modelList != null && Type1modelList.Count > 0)
                        {
                            foreach (var Type1model in Type1modelList)
                            {
                                ProductTypeModels Typemodel2 = new ProductTypeModels();
                                Typemodel2 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type1model);
                                Typemodel2.Showname = " (" + Typemodel2.code + ") " + Typemodel2.name;
                                if (Type3List != null && Type3List.Count > 0)
                                {
                                    // Level-3 rows are matched to level-2 rows the same way,
                                    // through a shared typeid2.
                                    List<t_bi_type_Model> Type2modelList = Type3List.Where(a => a.typeid2 == Type1model.typeid2).ToList();
                                    if (Type2modelList != null && Type2modelList.Count > 0)
                                    {
                                        foreach (var Type2model in Type2modelList)
                                        {
                                            ProductTypeModels Typemodel3 = new ProductTypeModels();
                                            Typemodel3 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type2model);
                                            Typemodel3.Showname = " (" + Typemodel3.code + ") " + Typemodel3.name;
                                            Typemodel2.Children.Add(Typemodel3);
                                        }
                                    }
                                }
                                Typemodel1.Children.Add(Typemodel2);
                            }
                        }
                    }
                    alltype.Children.Add(Typemodel1);
                }
            }
            this.ProductTypeList.Add(alltype);
            // Selected after it is added, so a refresh always ends with the root selected,
            // whatever was selected before.
            alltype.IsSelected = true;
        }

        private void showKbPopupCommand(object obj)
        {
            // Toggles the popup flag.
            PMShowKbPopup = PMShowKbPopup == true ? false : true;
        }

        private void searchTypeCommand(object obj)
        {
            List<t_bi_type_Model> data = null;
            if (string.IsNullOrWhiteSpace(CodeText))
            {
                RefreshProductTypeList();
                return;
            }
            // Only the rows matching the code come from the database. Their ancestors are looked
            // up in productTypeALLLIst, so categories changed since the last rebuild are not seen
            // here.
            data = productBusiness.QueryProductTypeByCode(CodeText.Trim());

            if (ProductTypeList != null)
            {
                ProductTypeList.Clear();
            }
            ProductTypeModels alltype = new ProductTypeModels();
            alltype.code = "-1";
            alltype.name = "全部商品类别";
            alltype.Showname = "全部商品类别";
            alltype.IsExpanded = true;
            // With no matches the tree is cleared and the root is not added, leaving an empty list
            // and PMShowKbPopup unchanged.
            if (data == null || data.Count() <= 0)
            {
                return;
            }
            // Each matched row brings in its level-1 ancestor by typeid1, its level-2 ancestor by
            // typeid2 and its level-3 entry by typeid3, so a match at any level shows its full
            // path.
            var list1 = from alllist in productTypeALLLIst
                        join typelist in data
                        on alllist.typeid equals typelist.typeid1
                        where alllist.level == 1
                        select alllist;
            var list2 = from alllist in productTypeALLLIst
                        join typelist in data
                        on alllist.typeid equals typelist.typeid2
                        where alllist.level == 2
                        select alllist;
            var list3 = from alllist in productTypeALLLIst
                        join typelist in data
                        on alllist.typeid equals typelist.typeid3
                        where alllist.level == 3
                        select alllist;
            // Distinct collapses a cached row that the join returned once for each of several
            // matches sharing it, so a parent with two matching children appears once.
            List<t_bi_type_Model> Type1List = list1.Distinct().ToList();
            List<t_bi_type_Model> Type2List = list2.Distinct().ToList();
            List<t_bi_type_Model> Type3List = list3.Distinct().ToList();
            foreach (var model in Type1List)
            {
                ProductTypeModels Typemodel1 = new ProductTypeModels();
                Typemodel1 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(model);
                Typemodel1.Showname = " (" + Typemodel1.code + ") " + Typemodel1.name;
                // Unlike RefreshProductTypeList, children are linked to a parent through the
                // parent's own typeid. A parent with children is expanded so the matches are
                // visible.
                List<t_bi_type_Model> Type1modelList = Type2List.FindAll(c => c.typeid1 == model.typeid);
                if (Type1modelList != null && Type1modelList.Count() > 0)
                {
                    Typemodel1.IsExpanded = true;
                    foreach (var Type1model in Type1modelList)
                    {
                        ProductTypeModels Typemodel2 = new ProductTypeModels();
                        Typemodel2 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type1model);
                        Typemodel2.Showname = " (" + Typemodel2.code + ") " + Typemodel2.name;
                        // A level-3 row goes under the level-2 row whose typeid equals the child's
                        // typeid2.
                        List<t_bi_type_Model> Type2modelList = Type3List.FindAll(c => c.typeid2 == Type1model.typeid);
                        if (Type2modelList != null && Type2modelList.Count() > 0)
                        {
                            Typemodel2.IsExpanded = true;
                            foreach (var Type2model in Type2modelList)
                            {
                                ProductTypeModels Typemodel3 = new ProductTypeModels();
                                Typemodel3 = BaseHelper.AutoCopy<t_bi_type_Model, ProductTypeModels>(Type2model);
                                Typemodel3.Showname = " (" + Typemodel3.code + ") " + Typemodel3.name;
                                Typemodel2.Children.Add(Typemodel3);
                            }
                        }
                        Typemodel1.Children.Add(Typemodel2);
                    }
                }
                alltype.Children.Add(Typemodel1);
            }
            // A successful search, like a refresh, ends with one selected root and then closes the
            // popup.
            this.ProductTypeList.Add(alltype);
            alltype.IsSelected = true;
            PMShowKbPopup = false;
        }


        /// <summary>
        /// 键盘回车键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void PMTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same search as SearchTypeCommand and passes no argument.
            if (e.Key == Key.Return)
            {
                searchTypeCommand(null);
            }
        }
        #endregion
    }
}
