/*
 * Lets the user edit electronic-scale parameters and choose which products are downloaded to a
 * scale. The constructor creates the view model, binds CurrElecDownParam to it and loads the
 * stored parameters. A download list is filled in one of two ways: from the checked nodes of the
 * product-type tree, which is paged into vm.CurrShowProdDownList by ShowPage, or from a free-text
 * search, which shows every match without paging. vm.CurrProdDownList holds every loaded product,
 * and the select-all, paging and valid-day handlers all read it. The barcode test handler briefly
 * writes the edited parameters into Program.sysElecParam, parses the barcode, then writes back the
 * values it saved first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using TelriVo.CommControls.CMessageBox;
using TelriVo.CommControls.SaleDetailLisbox;
using TelriVo.CommControls.TagTextBox;
using TelriVo.CommControls.TreeViewCheckBox;
using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.DeviceModels;
using SeviceLayer.DbService;
using log4net;
using System.Text.RegularExpressions;
using TelriVo;

namespace TelriVo.CommControls
{
    /// <summary>
    /// ElecDownParamSet.xaml 的交互逻辑
    /// </summary>
    public partial class ElecDownParamSet : BaseUserControl
    {
        #region 依赖属性
        /// <summary>
        /// View model created in the constructor and used as DataContext. Its CurrProdDownList
        /// holds all loaded products, CurrShowProdDownList holds the rows on display, and it also
        /// carries the parameter object and the business objects used here.
        /// </summary>
        private ElecDownParamSetViewModel vm;

        /// <summary>
        /// Backing field for Productlist. Each query, from search or from the tree walk, overwrites
        /// it, so it only ever holds the most recent result table.
        /// </summary>
        private DataTable m_Productlist;
        /// <summary>
        /// Page number as text. The paging buttons read it back with int.Parse, so ShowPage must
        /// have run before they are used.
        /// </summary>
        private string m_currentPage;
        /// <summary>
        /// Total page count as text, set by ShowPage together with m_currentPage and parsed by the
        /// next-page and last-page buttons.
        /// </summary>
        private string m_totalPage;
        private ObservableCollection<t_bi_product_Model> m_TmpProdDownList;
        /// <summary>
        /// Select-all state that checkAll_OnClick reads to decide whether every loaded product is
        /// selected or cleared.
        /// </summary>
        private bool m_selectALL;
        private string m_selectStr = "0";
        /// <summary>
        /// Stays false until the user first switches to the download panel. That first switch
        /// rebuilds the tree and empties the list, and later switches keep whatever is loaded.
        /// </summary>
        private bool bOpenParamDown;

        /// <summary>
        /// 每页显示条数
        /// </summary>
        public int Num = 20;

        /// <summary>
        /// Raises a change notification on every assignment, and it is assigned once per query,
        /// including once per checked tree node during a tree load.
        /// </summary>
        public DataTable Productlist
        {
            get { return m_Productlist; }
            set
            {
                m_Productlist = value;
                this.RaisePropertyChanged("Productlist");
            }
        }

        /// <summary>
        /// 当前显示页面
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

        /// <summary>
        /// 总页面数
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

        //左侧树状宽度
        private int m_TreeViewMineWidth = 203;
        public virtual int TreeViewMineWidth
        {
            get
            {
                return m_TreeViewMineWidth;
            }
            set
            {
                m_TreeViewMineWidth = value;
                RaisePropertyChanged("TreeViewMineWidth");
            }
        }

        /// <summary>
        /// Unlike the other properties here, the setter raises no change notification.
        /// </summary>
        public ObservableCollection<t_bi_product_Model> TmpProdDownList
        {
            get
            {
                return m_TmpProdDownList;
            }
            set
            {
                m_TmpProdDownList = value;
            }
        }


        /// <summary>
        /// Bound in the constructor to the data context's CurrElecDownParam, so it refers to vm's
        /// parameter object. Edits made through it, as in tagText_KeyDown and ComboBox_KeyUp,
        /// change that same object.
        /// </summary>
        public ElectronicParam CurrElecDownParam
        {
            get { return (ElectronicParam)GetValue(CurrElecDownParamProperty); }
            set { SetValue(CurrElecDownParamProperty, value); }
        }
        public static readonly DependencyProperty CurrElecDownParamProperty = DependencyProperty.Register("CurrElecDownParam", typeof(ElectronicParam), typeof(ElecDownParamSet));

        public t_bi_product_Model CurrProdDownInfo
        {
            get { return (t_bi_product_Model)GetValue(CurrProdDownInfoProperty); }
            set { SetValue(CurrProdDownInfoProperty, value); }
        }
        public static readonly DependencyProperty CurrProdDownInfoProperty = DependencyProperty.Register("CurrProdDownInfo", typeof(t_bi_product_Model), typeof(ElecDownParamSet));

        public virtual bool selectALL
        {
            get
            {
                return m_selectALL;
            }
            set
            {
                m_selectALL = value;
                RaisePropertyChanged("selectALL");
            }
        }
        public virtual string selectStr
        {
            get
            {
                return m_selectStr;
            }
            set
            {
                m_selectStr = value;
                RaisePropertyChanged("selectStr");
            }
        }

        /// <summary>
        /// Receives the parsed result of a test barcode. tagText_KeyDown calls Clear on it, so a
        /// collection must be assigned before Enter is pressed in the test box.
        /// </summary>
        public ObservableCollection<t_sale_detail_Model> SLdetailList
        {
            get { return (ObservableCollection<t_sale_detail_Model>)GetValue(SLdetailListProperty); }
            set { SetValue(SLdetailListProperty, value); }
        }
        public static readonly DependencyProperty SLdetailListProperty = DependencyProperty.Register("SLdetailList", typeof(ObservableCollection<t_sale_detail_Model>), typeof(ElecDownParamSet));

        #endregion

        #region 构造函数
        /// <summary>
        /// In design mode nothing is initialised, so the designer shows the control without a view
        /// model or loaded parameters.
        /// </summary>
        public ElecDownParamSet()
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
                SetBinding(CurrElecDownParamProperty, new System.Windows.Data.Binding("CurrElecDownParam"));

                // The view model is given iniElecBarCode as a callback, so the view model decides
                // when the product-type tree is rebuilt.
                vm = new ElecDownParamSetViewModel(new Action(iniElecBarCode));

                // CurrElecDownParam is bound to the data context just above, so this assignment
                // is what gives the dependency property vm's parameter object. The parameters
                // loaded next go into that same object.
                this.DataContext = vm;
                vm.ElecParaBusiness.LoadsysElecParameter(CommBusiness.GetSID(), vm.CurrElecDownParam);
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Order matters. The tree is rebuilt first, because SelectAllDownProduct then reads the
        /// checked state of that tree's nodes.
        /// </summary>
        public void init()
        {
            iniElecBarCode();
            SelectAllDownProduct();
        }
        #endregion

        #region Event UserControl Loaded
        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            //(没被引用使用)完成初始化

            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
        }
        #endregion

        #region 关闭界面事件

        // 关闭界面

        private void CloseCommand()
        {
        }
        #endregion

        #region 搜索回车事件
        ////输入框(文本型)搜索回车事件
        public void fkmTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
            }
        }
        #endregion

        #region 初始化电子秤
        /// <summary>
        /// 初始化自编码
        /// </summary>
        public void iniElecBarCode()
        {
            // InitTree rebuilds the nodes. The tree must then have at least one root item, because
            // Items[0] is read straight away to expand the first root so its children show.
            tvwProductType.InitTree();
            TreeItem Item = new TreeItem();
            Item = (TreeItem)tvwProductType.treeViewMine.Items[0];
            Item.IsExpanded = true;
        }
        #endregion

        #region 电子秤参数设置和电子秤商品下载切换
        /// <summary>
        /// 按钮切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btElecSet_Click(object sender, RoutedEventArgs e)
        {
            // The parameter grid and the download grid are shown one at a time. This button shows
            // the parameter grid and hides the download grid.
            grdElecSetInfo.Visibility = Visibility.Visible;
            grdElecDown.Visibility = Visibility.Collapsed;
            //编辑参数无检索功能
        }

        private void btElecDown_Click(object sender, RoutedEventArgs e)
        {
            // Only the first switch to the download panel resets the tree and clears the loaded
            // products, so the checked nodes and list from that visit stay for later visits.
            if (bOpenParamDown == false)
            {
                tvwProductType.InitTree();
                vm.CurrProdDownList.Clear();
            }
            grdElecSetInfo.Visibility = Visibility.Collapsed;
            grdElecDown.Visibility = Visibility.Visible;
            bOpenParamDown = true;
        }
        #endregion

        #region 左侧树状查询区域
        private void ElecProdTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }
        #endregion

        #region 全选
        /// <summary>
        /// 全选/全不选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkAll_OnClick(object sender, RoutedEventArgs e)
        {
            // selectALL already holds the state left by the click. Each branch assigns it again,
            // which raises the notification, and applies it to every loaded product, including
            // those on other pages.
            if (selectALL == false)
            {
                selectALL = false;
                foreach (t_bi_product_Model item in vm.CurrProdDownList)
                {
                    item.IsSelected = false;
                }
            }
            else
            {
                selectALL = true;
                foreach (t_bi_product_Model item in vm.CurrProdDownList)
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// 设置所有商品的选中状态
        /// </summary>
        /// <param name="select"></param>
        private void SelectALLProduct(bool select)
        {
            // Applies the same selection to all of CurrProdDownList, not only the page shown.
            foreach (t_bi_product_Model item in vm.CurrProdDownList)
            {
                item.IsSelected = select;
            }
        }
        #endregion

        #region 检索按钮
        /// <summary>
        /// 搜索按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Search replaces both lists, so results from an earlier tree load or search are
            // dropped before the query runs.
            vm.CurrProdDownList.Clear();

            if (vm.CurrShowProdDownList == null)
            {
                vm.CurrShowProdDownList = new ObservableCollection<t_bi_product_Model>();
            }
            vm.CurrShowProdDownList.Clear();

            string sql = string.Empty;
            // The search text is matched as a substring in five columns, and each column is
            // checked for null first. Single quotes are doubled so the text stays inside the
            // literal, e.g. ab'c becomes 'ab''c'. Empty text gives '%%', which matches any row
            // where at least one of the five columns is non-null.
            sql += string.Format("and ( (code is not null and code like '%{0}%' ) or (name is not null and name like '%{0}%' )  or (shortname is not null and shortname like '%{0}%' ) or (barcode is not null and barcode like '%{0}%')  or (helpcode is not null and helpcode like '%{0}%') ) ", fkmTextBox.Text.Replace("'", "''"));
            // The base filter keeps only rows with pricetype 2 or 3 and status above 0. The search
            // condition is appended after it with "and".
            sql = " Select * from t_bi_product where (pricetype = 2 or pricetype = 3) and (status > 0) " + sql;
            Productlist = DbHelper.ExecuteDataTable(sql);
            // Every matching row is converted, marked selected and added to both lists. Search
            // results are therefore shown all at once, and currentPage and totalPage keep the
            // values from the last ShowPage.
            t_bi_product_Model model = new t_bi_product_Model();
            for (int i = 0; i < Productlist.Rows.Count; i++)
            {
                model = productBusiness.DataRowToModel<t_bi_product_Model>(Productlist.Rows[i]);
                model.IsSelected = true;
                vm.CurrProdDownList.Add(model);

                vm.CurrShowProdDownList.Add(model);
            }
        }
        #endregion

        #region 查询所有 商品爆电子秤
        /// <summary>
        /// 左侧树状查询区域
        /// </summary>
        private void SelectAllDownProduct()
        {
            // Rebuilds the download list from the tree: it resets the shown list, clears the full
            // list, then queries each checked node.
            TmpProdDownList = new ObservableCollection<t_bi_product_Model>();
            vm.CurrShowProdDownList = new ObservableCollection<t_bi_product_Model>();

            if (vm.CurrProdDownList != null)
            {
                vm.CurrProdDownList.Clear();
            }

            // The walk goes three levels below each root, into children, grandchildren and
            // great-grandchildren. Root nodes themselves are never queried. A node's own check
            // state does not stop the walk from visiting its children.
            foreach (TreeItem item in this.tvwProductType.treeViewMine.Items)
            {
                if (item.children.Count > 0)
                {
                    List<TreeItem> lstone = item.children.ToList<TreeItem>();
                    foreach (TreeItem itemone in lstone)
                    {
                        // IsChecked is read through .Value, so every visited node must have a
                        // definite checked state rather than null.
                        if (itemone.IsChecked.Value == true)
                        {
                            // Queries products of this node's typeid, limited to pricetype 2 or 3.
                            // A null result adds nothing.
                            Productlist = productBusiness.GetElecProductData(" and a.typeid = '" + itemone.typeid + "' and (a.pricetype = 2 or a.pricetype = 3) ");
                            if (Productlist != null)
                            {
                                for (int z = 0; z < Productlist.Rows.Count; z++)
                                {
                                    vm.CurrProdDownList.Add(productBusiness.DataRowToModel<t_bi_product_Model>(Productlist.Rows[z]));
                                }
                            }
                        }
                        if (itemone.children.Count > 0)
                        {
                            List<TreeItem> lsttwo = itemone.children.ToList<TreeItem>();
                            foreach (TreeItem itemtwo in lsttwo)
                            {
                                if (itemtwo.IsChecked.Value == true)
                                {
                                    Productlist = productBusiness.GetElecProductData(" and a.typeid = '" + itemtwo.typeid + "' and (a.pricetype = 2 or a.pricetype = 3)  ");
                                    if (Productlist != null)
                                    {
                                        for (int z = 0; z < Productlist.Rows.Count; z++)
                                        {
                                            vm.CurrProdDownList.Add(productBusiness.DataRowToModel<t_bi_product_Model>(Productlist.Rows[z]));
                                        }
                                    }
                                }
                                if (itemtwo.children.Count > 0)
                                {
                                    List<TreeItem> lstthree = itemtwo.children.ToList<TreeItem>();
                                    foreach (TreeItem itemthree in lstthree)
                                    {
                                        if (itemthree.IsChecked.Value == true)
                                        {
                                            Productlist = productBusiness.GetElecProductData(" and a.typeid = '" + itemthree.typeid + "' and (a.pricetype = 2 or a.pricetype = 3) ");
                                            if (Productlist != null)
                                            {
                                                for (int z = 0; z < Productlist.Rows.Count; z++)
                                                {
                                                    vm.CurrProdDownList.Add(productBusiness.DataRowToModel<t_bi_product_Model>(Productlist.Rows[z]));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }


            // A promotion price counts only inside its window. If the window ended yesterday, or
            // starts tomorrow, promotionprice is set to 0 on the loaded model.
            foreach (t_bi_product_Model item in vm.CurrProdDownList)
            {
                //促销日期判断
                if ((DateTime.Now < item.promotionbegintime) || (DateTime.Now > item.promotionendtime))
                {
                    item.promotionprice = 0;
                }
            }

            // Page 1 is built from the full list, then every loaded product is marked selected,
            // and the grid replaces the loading indicator.
            ShowPage(1);

            SelectALLProduct(true);
            DataGridElecDown.Visibility = Visibility.Visible;

            ProductLoading.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region 批量商品加载
        /// <summary>
        /// Queues the delegate on the UI dispatcher. VisibleLoadingInit is read when the queued
        /// call runs, not when it is queued, so VisibleLoading sets the field before calling this.
        /// </summary>
        private void BeginVisibleLoadingInit()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { VisibleLoadingInit.Invoke(); }));
        }
        private void BeginCollapsedLoadingInit()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { CollapsedLoadingInit.Invoke(); }));
        }

        /// <summary>
        /// Each field holds the latest delegate from VisibleLoading or CollapsedLoading, and each
        /// call to those methods overwrites it.
        /// </summary>
        System.Action VisibleLoadingInit, CollapsedLoadingInit;
        /// <summary>
        /// 可见
        /// </summary>
        private void VisibleLoading()
        {
            // Hides the grid and starts the loading indicator. CollapsedLoading below reverses
            // exactly these three steps.
            VisibleLoadingInit = new Action(() =>
            { 
                DataGridElecDown.Visibility = Visibility.Collapsed;
                ProductLoading.Visibility = Visibility.Visible;
                ProductLoading.Start();
            });
            BeginVisibleLoadingInit();
        }
        /// <summary>
        /// 不可见
        /// </summary>
        private void CollapsedLoading()
        {
            CollapsedLoadingInit = new Action(() =>
            {
                DataGridElecDown.Visibility = Visibility.Visible;
                ProductLoading.Visibility = Visibility.Collapsed;
                ProductLoading.Stop();
            });
            BeginCollapsedLoadingInit();
        }
        #endregion

        #region 值发生变化
        /// <summary>
        /// Runs for every property change the tree raises, whatever the property name. The first
        /// queued action shows the loading indicator. The second sends a thread-pool item that
        /// posts SelectAllDownProduct back to the UI dispatcher, so the reload runs on the UI
        /// thread only after the indicator action has run. SelectAllDownProduct hides the indicator
        /// again when it finishes.
        /// </summary>
        private void tvwProductType_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { DataGridElecDown.Visibility = Visibility.Collapsed; ProductLoading.Visibility = Visibility.Visible; ProductLoading.Start(); }));

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                //这里执行大量的代码

                ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object param)
                {
                    //重新安装同步上下文
                    SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(Application.Current.Dispatcher));

                    //推送到UI线程执行
                    SynchronizationContext.Current.Post(new SendOrPostCallback(delegate(object pl)
                    {
                        //执行代码
                        SelectAllDownProduct();
                    }), null);
                }));
            }));
        }
        #endregion

        #region 切换Tab
        private void tabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion

        #region 电子秤自编码

        #region 切换天平
        private void tagText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                #region 最初生效的天平参数
                // Saves the global scale parameters in effect now, so they can be written back
                // after the test parse whichever branch is taken.
                string initDigitalScaleBarCodeId = Program.sysElecParam.DigitalScaleBarCodeId;//电子秤自编码
                string initDigitalScaleBarCodeShow = Program.sysElecParam.DigitalScaleBarCodeShow;//电子秤自编码位数                            
                string initDigitalScaleBarCodeLength = Program.sysElecParam.DigitalScaleBarSelType;//电子秤自编码长度
                string initDigitalScaleAmountPrecision = Program.sysElecParam.DigitalScaleAmountPrecision;//金额精度
                string initDigitalScaleWeightPrecision = Program.sysElecParam.DigitalScaleWeightPrecision;//重量精度
                string initDigitalScaleNumsPrecision = Program.sysElecParam.DigitalScaleNumsPrecision;//数量精度
                #endregion

                // Only one test result is shown at a time, because the list is emptied before each
                // parse.
                SLdetailList.Clear();
                t_sale_detail_Model model;
                string barCode = (((TagTextBox.TagTextBox)sender).BindText);
                // All whitespace is removed, including inner spaces, before the length check and
                // the parse.
                barCode = Regex.Replace(barCode, @"\s", "");

               
                // For a barcode of 13 or more characters, the first two characters become the code
                // id and the next five become the show value. For example, 2812345000150 gives 28
                // and 12345. Those values and the edited precisions are then copied into
                // Program.sysElecParam, so the parse uses the values being edited. Shorter
                // barcodes are parsed with the global values as they were.
                if (barCode.Length >= 13)
                {
                    CurrElecDownParam.DigitalScaleBarCodeId = barCode.Substring(0, 2);
                    CurrElecDownParam.DigitalScaleBarCodeShow = barCode.Substring(2, 5);

                    #region 设置条码参数
                    Program.sysElecParam.DigitalScaleBarCodeId = CurrElecDownParam.DigitalScaleBarCodeId;
                    Program.sysElecParam.DigitalScaleBarCodeShow = CurrElecDownParam.DigitalScaleBarCodeShow;
                    Program.sysElecParam.DigitalScaleBarSelType = CurrElecDownParam.DigitalScaleBarSelType;
                    Program.sysElecParam.DigitalScaleAmountPrecision = CurrElecDownParam.DigitalScaleAmountPrecision;
                    Program.sysElecParam.DigitalScaleWeightPrecision = CurrElecDownParam.DigitalScaleWeightPrecision;
                    Program.sysElecParam.DigitalScaleNumsPrecision = CurrElecDownParam.DigitalScaleNumsPrecision;
                    #endregion
                }

                #region 判断条码格式
                // Only the ElecBarCode type goes on to product lookup. Any other type clears the
                // result and shows the barcode error message.
                EnumBarcode enumBarCode = barCodeBusiness.GetCodeType(barCode);
                if (enumBarCode == EnumBarcode.ElecBarCode)
                {
                    // First looks the barcode up against the main view model's DTlist, then falls
                    // back to JudgeScanBarCode. The error message is shown only when both return
                    // null.
                    model = barCodeBusiness.JudgeElecProduct(Program.zmmainVeiwModel.DTlist, barCode);
                    if (model != null)
                    {
                        SLdetailList.Add(model);
                        detaillistbox.RefreshSCartSvSPanel(false);
                    }
                    else
                    {
                        model = barCodeBusiness.JudgeScanBarCode(barCode);
                        if (model != null)
                        {
                            SLdetailList.Add(model);
                            detaillistbox.RefreshSCartSvSPanel(false);
                        }
                        else
                        {
                            #region 散装条码错误
                            SLdetailList.Clear();
                            detaillistbox.RefreshSCartSvSPanel(false);

                            CMessageBox.CMessageBox.Show(Constants.ScanBarCodeErrorWarning, "条码错误", CMessageBoxButton.OK, CMessageBoxImage.None);
                            #endregion
                        }
                    }
                }
                else
                {
                    #region 条码错误
                    SLdetailList.Clear();
                    detaillistbox.RefreshSCartSvSPanel(false);

                    CMessageBox.CMessageBox.Show(Constants.ScanBarCodeErrorWarning, "条码错误", CMessageBoxButton.OK, CMessageBoxImage.None);
                    #endregion
                }
                #endregion

                //恢复最初生效的天平参数
                Program.sysElecParam.DigitalScaleBarCodeId = initDigitalScaleBarCodeId;
                Program.sysElecParam.DigitalScaleBarCodeShow = initDigitalScaleBarCodeShow;
                Program.sysElecParam.DigitalScaleBarSelType = initDigitalScaleBarCodeLength;
                Program.sysElecParam.DigitalScaleAmountPrecision = initDigitalScaleAmountPrecision;
                Program.sysElecParam.DigitalScaleWeightPrecision = initDigitalScaleWeightPrecision;
                Program.sysElecParam.DigitalScaleNumsPrecision = initDigitalScaleNumsPrecision;
            }

        }
        #endregion
        #endregion

        #region 电子秤类型切换
        /// <summary>
        /// With no selection the handler returns and the download button's visibility stays as it
        /// was.
        /// </summary>
        private void ElecDev_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string elecDevName = "";
            if (cbbElecDev.SelectedValue != null)
            {
                elecDevName = cbbElecDev.SelectedValue.ToString();
            }
            else
            {
                return;
            }
            // Every scale name listed below shows the download button. Any name not listed,
            // including a new device entry, hides it, so a new device must be added here for
            // downloads to be offered.
            switch (elecDevName)
            {
                case "大华电子秤TM5位单价格式1":
                case "大华电子秤TM5位单价格式2":
                case "大华电子秤TM5位单价TM系列":
                case "大华电子秤TM5位单价":
                    {
                        vm.DownLoadVisibility = Visibility.Visible;
                        break;
                    }

                case "大华电子秤TM6位单价格式1":
                case "大华电子秤TM6位单价格式2":
                case "大华电子秤TM6位单价TM系列":
                case "大华电子秤TM6位单价":
                    vm.DownLoadVisibility = Visibility.Visible;
                    break;

                case "大华电子秤TM07年新版格式1":
                case "大华电子秤TM07年新版格式2":
                case "大华电子秤TM07年新版TM系列":
                case "大华电子秤TM07年新版":
                    vm.DownLoadVisibility = Visibility.Visible;
                    break;

                case "容大_RLS1000":
                case "容大格式1":
                case "寺岗SM-110":
                case "耐克斯ADS-P":
                case "商盛电子秤-SS01":
                case "托利多格式1":
                case "托利多格式3":
                case "托利多格式PLUS":
                case "托利多格式MTScaleKey":
                case "托利多通用格式":
                case "太航格式1":
                case "太航格式3":
                case "太航格式4":
                case "太航格式5":
                case "太航格式2":
                case "数衡格式1":
                case "数衡格式2":
                case "友声格式1":
                case "迪宝格式1":
                case "顶尖格式1":
                case "顶尖LS6格式1":
                case "顶尖格式2":
                case "顶尖LS6格式2":
                case "顶尖新SDK格式":
                case "顶尖新SDK格式3":
                case "顶尖LS6新SDK格式":
                case "顶尖AclasSDK格式":
                case "壹佳一C-L1":
                    vm.DownLoadVisibility = Visibility.Visible;
                    break;

                default:
                    vm.DownLoadVisibility = Visibility.Collapsed;
                    break;
            }
        }
        #endregion

        #region DataGridDetail_MouseWheel
        private void DataGridDetail_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.Delta!=0)
            {
                //Delta // 手滚轮滚动的方向，>0 为向上滚动，<0 为向下滚动
            }
        }
        #endregion

        #region 分页查询
        //分页查询先查询结果，后于界面分页查询
        /// <summary>
        ///分页显示
        /// </summary>
        /// <param name="currentSize"></param>
        private void ShowPage(int currentSize)
        {
            vm.CurrShowProdDownList = vm.CurrProdDownList;
            int totalSize = vm.CurrProdDownList.Count;
            // Page count is a ceiling division. 45 products give 45/20 = 2 with remainder 5, so 3
            // pages. 40 give exactly 2 pages, and 0 give 0 pages.
            int totalPages;
            if (totalSize % Num == 0)
            {
                totalPages = totalSize / Num;
            }
            else
            {
                totalPages = (totalSize / Num) + 1;
            }
            //page  分页的核心代码

            var NewProdDownList = vm.CurrProdDownList.Take(Num * (currentSize)).Skip(Num * (currentSize - 1));

            // The Take then Skip above keeps items from (page-1)*Num up to page*Num. For page 3 of
            // 45 items, Take(60) yields all 45 and Skip(40) leaves 5. For page 0, Take(0) is
            // empty, so the page is empty.
            ObservableCollection<t_bi_product_Model> lstData = new ObservableCollection<t_bi_product_Model>();
            if (NewProdDownList != null)
            {
                foreach (t_bi_product_Model item in NewProdDownList)
                {
                    lstData.Add(item);
                }
            }


            // The shown list is replaced by a new collection each time, rather than the current
            // one being edited.
            vm.CurrShowProdDownList = lstData;

            // Stored as text for the paging labels. The previous-page and next-page buttons parse
            // these values back to decide whether to move.
            totalPage = totalPages.ToString();
            currentPage = currentSize.ToString();
        }

        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            // Always goes to page 1, even when there are no products. In that case the page is
            // empty and totalPage is 0.
            ShowPage(1);
           
        }

        /// <summary>
        ///  上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Moves back only when the current page is above 1, so page 1 stays put.
            int currentSize = int.Parse(currentPage);
            if (currentSize > 1)
            {
                ShowPage(currentSize - 1);
             
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            int currentSize = int.Parse(currentPage);
            // Moves forward only while the current page is below the total. With 0 products,
            // totalPage is 0 and this never fires.
            if (currentSize < int.Parse(totalPage))
            {
                ShowPage(currentSize + 1);
               
            }
            
        }

        /// <summary>
        /// 尾页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            // Goes to page totalPage. With 0 products this calls ShowPage(0), which gives an empty
            // page and sets currentPage to 0.
            ShowPage(int.Parse(totalPage));
        
        }
        #endregion

        #region 输入强制
        /// <summary>
        /// Runs after each key release in the code-id box and sends a Backspace keystroke to the
        /// focused control. One is sent when the id is non-empty and not all digits, e.g. 2a, and
        /// another when it is longer than two characters, e.g. 281. This keeps the id to at most
        /// two digits.
        /// </summary>
        private void ComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (!Regex.IsMatch(CurrElecDownParam.DigitalScaleBarCodeId, @"^\d+$"))
            {
                if (CurrElecDownParam.DigitalScaleBarCodeId.Length > 0)
                {
                    System.Windows.Forms.SendKeys.SendWait("{BACKSPACE}");
                }
            }

            if (CurrElecDownParam.DigitalScaleBarCodeId.Length > 2)
            {
                System.Windows.Forms.SendKeys.SendWait("{BACKSPACE}");
            }
        }
        #endregion

        #region 推送促销价
        private void chkDownCuXiaoPrice_Click(object sender, RoutedEventArgs e)
        {
            // Answering Yes keeps the toggle the click just made. Answering No reverts it: 1
            // becomes 0, and any other value becomes 1. Either way, the change is stored only when
            // the user saves.
            if (CMessageBox.CMessageBox.Show("您确定要修改此参数吗？\r\n" +
"1、勾选上此参数时，条码称上的商品价格将会导入为促销价；\r\n" +
"2、不勾选此参数时，条码称上的商品价格将会导入为零售价；\r\n" +
"3、不论是选择确定还是取消后，需要点击“保存”才能生效。",
              CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                return;
            }
            else
            {
                if (vm.CurrElecDownParam.DigitalDownPromotePrice == "1")
                {
                    vm.CurrElecDownParam.DigitalDownPromotePrice = "0";
                }
                else
                {
                    vm.CurrElecDownParam.DigitalDownPromotePrice = "1";
                }
            }
           
        }
        #endregion

        #region 一键修改有效天数
        private void BtnUpdateValidDay_Click(object sender, RoutedEventArgs e)
        {

            int validDay;
            // The retention text must parse as an int, e.g. 7 gives validday 7 on every product in
            // CurrProdDownList.
            if (vm.CurrProdDownList != null && int.TryParse(CurrElecDownParam.DigitalScaleBarCodeRetention, out validDay))
            {
                foreach (t_bi_product_Model item in vm.CurrProdDownList)
                {
                    // Every loaded product gets the same value, whether or not it is selected or
                    // on the shown page. Nothing changes when the retention text is not an int.
                    item.validday = validDay;
                }
            }
        }
        #endregion
    }
}
