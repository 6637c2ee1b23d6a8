/*
 * Drives the navigation of a business window through two button lists: four section buttons in
 * SetNGBarbtList and fifteen page buttons in SettingTopbtList, each page button carrying a page
 * path. The constructor builds the page buttons first and hides those the current user lacks
 * rights for. It then builds the section buttons and opens the first section the user may use.
 * Clicking a section resets the three top menus, checks that section's right, shows one top menu
 * and opens a default page through ShowNavPage. Clicking a page button goes straight to
 * ShowNavPage, which only hands the page path to the caller's showPage delegate and loads nothing
 * itself.
 */
using Models.Commands;
using TelriVo.Update;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.MainModels;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class BusinessViewModel : BaseViewModel
    {
        /// <summary>
        /// Bar size that NGBarCommand toggles; 68 is both the starting value and the value restored
        /// after collapsing to 0.
        /// </summary>
        private int m_NGBar = 68;
        public int NGBar
        {
            get { return m_NGBar; }
            set
            {
                m_NGBar = value;
                RaisePropertyChanged("NGBar");
            }
        }

        /// <summary>
        /// Left unset, this field holds Visibility.Visible, the enum's zero value, so the border
        /// shows until a section click changes it.
        /// </summary>
        private System.Windows.Visibility m_UCborderVisible;
        public System.Windows.Visibility UCborderVisible
        {
            get { return m_UCborderVisible; }
            set
            {
                m_UCborderVisible = value;
                RaisePropertyChanged("UCborderVisible");
            }
        }

        private Visibility m_RPSalesQueryVisible = Visibility.Collapsed;

        /// <summary>
        /// 销售统计
        /// </summary>
        public Visibility RPSalesQueryVisible
        {
            get { return m_RPSalesQueryVisible; }
            set
            {
                m_RPSalesQueryVisible = value;
                RaisePropertyChanged("RPSalesQueryVisible");
            }
        }

        private Visibility m_PSVisible = Visibility.Collapsed;

        /// <summary>
        /// 支付统计
        /// </summary>
        public Visibility PSVisible
        {
            get { return m_PSVisible; }
            set
            {
                m_PSVisible = value;
                RaisePropertyChanged("PSVisible");
            }
        }

        private Visibility m_CTVisible = Visibility.Collapsed;

        /// <summary>
        /// 会员交易统计
        /// </summary>
        public Visibility CTVisible
        {
            get { return m_CTVisible; }
            set
            {
                m_CTVisible = value;
                RaisePropertyChanged("CTVisible");
            }
        }

        /// <summary>
        /// The four section buttons, codes 1 to 4, filled by AddNGBarbt. After any call to
        /// NGBarbtClickcommand, only one of them has IsSelected set.
        /// </summary>
        private ObservableCollection<NGBarbtModels> m_SetNGBarbtList = new ObservableCollection<NGBarbtModels>();
        public ObservableCollection<NGBarbtModels> SetNGBarbtList
        {
            get { return m_SetNGBarbtList; }
            set
            {
                m_SetNGBarbtList = value;
                RaisePropertyChanged("SetNGBarbtList");
            }
        }

        /// <summary>
        /// This flag and the two top menu flags below are reset to Collapsed on every section
        /// click, and at most one of them is then made Visible.
        /// </summary>
        private Visibility m_TopReportVisibility = Visibility.Collapsed;
        /// <summary>
        /// 报表顶部菜单动态显示
        /// </summary>
        public Visibility TopReportVisibility
        {
            get { return m_TopReportVisibility; }
            set
            {
                m_TopReportVisibility = value;
                RaisePropertyChanged("TopReportVisibility");
            }
        }

        private Visibility m_TopBillVisibility = Visibility.Collapsed;
        /// <summary>
        /// 单据顶部菜单动态显示
        /// </summary>
        public Visibility TopBillVisibility
        {
            get { return m_TopBillVisibility; }
            set
            {
                m_TopBillVisibility = value;
                RaisePropertyChanged("TopBillVisibility");
            }
        }

        private Visibility m_TopBaseDataVisiblity = Visibility.Collapsed;
        /// <summary>
        /// 基础数据顶部菜单动态显示
        /// </summary>
        public Visibility TopBaseDataVisiblity
        {
            get { return m_TopBaseDataVisiblity; }
            set
            {
                m_TopBaseDataVisiblity = value;
                RaisePropertyChanged("TopBaseDataVisiblity");
            }
        }

        /// <summary>
        /// Receives a page path such as "BillMP.xaml", or an empty string when the base data
        /// section has no permitted page to open.
        /// </summary>
        public delegate void BusinessShowPage(string page);

        public BusinessShowPage showPage;
        /// <summary>
        /// Order matters here. showPage must be assigned before AddNGBarbt, which opens a section
        /// and calls it. AddTopButtomObject must fill SettingTopbtList first, because ShowNavPage
        /// searches that list and the document section calls First on it, which throws on an empty
        /// list.
        /// </summary>
        public BusinessViewModel(Action closeAction, Action OkcloseAction, BusinessShowPage navPage)

        {
            NGBarCommand = new DelegateCommand(NGBarcommand);
            showPage = navPage;

            AddTopButtomObject();
            AddNGBarbt();
        }

        private void NGBarcommand(object obj)
        {
            // Any value other than 0, for example 30, goes to 0; only 0 goes back to 68.
            NGBar = NGBar == 0 ? 68 : 0;
        }

        /// <summary>
        /// The fifteen page buttons, codes 0 to 14. Codes 0 to 2 belong to base data, 3 to 5 to
        /// reports and 6 to 14 to documents, as NGBarbtClickcommand uses them.
        /// </summary>
        private ObservableCollection<NGBarbtModels> m_SettingTopbtList = new ObservableCollection<NGBarbtModels>();
        public ObservableCollection<NGBarbtModels> SettingTopbtList
        {
            get { return m_SettingTopbtList; }
            set
            {
                m_SettingTopbtList = value;
                RaisePropertyChanged("SettingTopbtList");
            }
        }
        public DelegateCommand NGBarCommand { get; set; }
        /// <summary>
        /// 根据菜单权限动态加载页面
        /// </summary>
        public void AddTopButtomObject()
        {
            // Each pass creates one button whose code equals its index, so a code is also the
            // button's position in the list. Calling this method again appends fifteen more
            // buttons with repeated codes, and lookups by code then reach only the first set.
            for (int i = 0; i < 15; i++)
            {
                NGBarbtModels modle = new NGBarbtModels(topButtonClick);
                modle.code = i;

                modle.isMiniVer = CommBusiness.IsMiniVerion;
                switch (i)
                {
                    case 0://商品类型管理
                        PermissionResult proTypeManage = new PermissionResult();
                        proTypeManage = CommViewModel.OnlyCheckPermission(EnumPermission.商品类型管理);
                        // In the mini version ("1") this button is hidden whatever rights the user
                        // holds.
                        if (!proTypeManage.permission || CommBusiness.IsMiniVerion == "1")                        
                            modle.isVisibility = Visibility.Collapsed;                        

                        modle.PagePath = "UCProductTypeManage.xaml";
                        break;
                    case 1://商品管理
                        PermissionResult productManage = new PermissionResult();
                        productManage = CommViewModel.OnlyCheckPermission(EnumPermission.商品管理);
                        if (!productManage.permission || CommBusiness.IsMiniVerion == "1")                        
                            modle.isVisibility = Visibility.Collapsed;                        

                        modle.PagePath = "UCProductManage.xaml";
                        break;
                    case 2://商品导Excel
                        PermissionResult productExcel = new PermissionResult();
                        // The Excel import page is gated by the same product management right as
                        // code 1. Unlike code 1, it stays visible in the mini version, which is
                        // why the mini base data section opens code 2.
                        productExcel = CommViewModel.OnlyCheckPermission(EnumPermission.商品管理);
                        if (!productExcel.permission)                        
                            modle.isVisibility = Visibility.Collapsed;                        

                        modle.PagePath = "UCExecelImportData.xaml";
                        break;
                    // The report pages 3 to 5 and the document page 14 get no right check here.
                    // The report section as a whole is checked in NGBarbtClickcommand instead.
                    case 3:// 销售统计
                        modle.PagePath = "RPSalesQuery.xaml";
                        break;
                    case 4:// 支付统计
                        modle.PagePath = "PayStatistics.xaml";
                        break;
                    case 5:// 会员交易统计
                        modle.PagePath = "CardTradedetail.xaml";
                        break;
                    case 6:
                        PermissionResult billShopApply = new PermissionResult();
                        billShopApply = CommViewModel.OnlyCheckPermission(EnumPermission.要货申请);
                        if (!billShopApply.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillShopApply.xaml";
                        break;
                    case 7:
                        PermissionResult billShopAllot = new PermissionResult();
                        billShopAllot = CommViewModel.OnlyCheckPermission(EnumPermission.门店调共享);
                        if (!billShopAllot.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillShopAllot.xaml";
                        break;
                    case 8:
                        PermissionResult billKCPreCheck = new PermissionResult();
                        billKCPreCheck = CommViewModel.OnlyCheckPermission(EnumPermission.盘点预盘);
                        if (!billKCPreCheck.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillKCPreCheck.xaml";
                        break;
                    case 9:
                        PermissionResult billKCModify = new PermissionResult();
                        billKCModify = CommViewModel.OnlyCheckPermission(EnumPermission.盘点修正);
                        if (!billKCModify.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillKCModify.xaml";
                        break;
                    case 10:
                        PermissionResult billStockIn = new PermissionResult();
                        billStockIn = CommViewModel.OnlyCheckPermission(EnumPermission.进货入库);
                        if (!billStockIn.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillStockIn.xaml";
                        break;
                    case 11:
                        PermissionResult billKcAdjust = new PermissionResult();
                        billKcAdjust = CommViewModel.OnlyCheckPermission(EnumPermission.内部调整);
                        if (!billKcAdjust.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillKCAdjust.xaml";
                        break;
                    case 12:
                        PermissionResult billMP = new PermissionResult();
                        billMP = CommViewModel.OnlyCheckPermission(EnumPermission.商品报损);
                        if (!billMP.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillMP.xaml";
                        break;
                    case 13:
                        PermissionResult billPFSell = new PermissionResult();
                        billPFSell = CommViewModel.OnlyCheckPermission(EnumPermission.批发销售);
                        if (!billPFSell.permission)
                        {
                            modle.isVisibility = Visibility.Collapsed;
                        }

                        modle.PagePath = "BillPFSell.xaml";
                        break;
                    case 14:                       
                        modle.PagePath = "BillPFSellReturn.xaml";
                        break;
                }
                // Hidden buttons are still added, so the list holds every code from 0 to 14; only
                // their isVisibility differs.
                SettingTopbtList.Add(modle);
            }
        }

        private void topButtonClick(object obj)
        {
            // A null argument passes the cast and is then dropped by the check, while an object of
            // another type throws InvalidCastException.
            NGBarbtModels button = (NGBarbtModels)obj;
            if (button != null)
            {
                ShowNavPage(button.code);//根据菜单权限动态加载页面
            }
        }
        /// <summary>
        /// 显示顶部菜单，并加载页面
        /// </summary>
        /// <param name="code"></param>
        public void ShowNavPage(int code)
        {
            // An unknown code leaves both the selection and the shown page unchanged.
            NGBarbtModels button = SettingTopbtList.FirstOrDefault(c => c.code == code);
            if (button != null)
            {
                // Clearing every selection first keeps a single selected page button. Changing
                // IsSelected does not change the collection, so the Where enumeration is not
                // disturbed.
                foreach (NGBarbtModels btn in SettingTopbtList.Where(a => a.IsSelected))
                {
                    btn.IsSelected = false;
                }
                button.IsSelected = true;
                // showPage is invoked even for a button whose isVisibility is Collapsed, because
                // this method never looks at that property.
                showPage(button.PagePath);
            }
        }



        public void AddNGBarbt()
        {

            NGBarbtModels targetbutton = null;
            // Creates codes 1 to 4. Code 4 has no case in NGBarbtClickcommand, so clicking it only
            // hides the top menus and shows the border.
            for (int i = 1; i < 5; i++)
            {
                NGBarbtModels modle = new NGBarbtModels(NGBarbtClickcommand);
                modle.code = i;
                modle.isMiniVer = CommBusiness.IsMiniVerion;
                SetNGBarbtList.Add(modle);
            }

            PermissionResult result = new PermissionResult();
            // Picks the starting section in a fixed priority of base data, then reports, then
            // documents, taking the first whose right the user holds.
            result = CommViewModel.OnlyCheckPermission(EnumPermission.基础数据);
            if (result.permission)
            {
                targetbutton = SetNGBarbtList.FirstOrDefault(a => a.code == 1);
                NGBarbtClickcommand(SetNGBarbtList.Where(a => a.code == 1).First());
            }
            else
            {
                result = CommViewModel.OnlyCheckPermission(EnumPermission.报表);
                if (result.permission)
                {
                    targetbutton = SetNGBarbtList.FirstOrDefault(a => a.code == 2);
                    NGBarbtClickcommand(SetNGBarbtList.Where(a => a.code == 2).First());
                }
                else
                {
                    result = CommViewModel.OnlyCheckPermission(EnumPermission.单据);
                    if (result.permission)
                    {
                        targetbutton = SetNGBarbtList.FirstOrDefault(a => a.code == 3);
                        NGBarbtClickcommand(SetNGBarbtList.Where(a => a.code == 3).First());
                    }
                }
            }

            // targetbutton stays null when the user holds none of the three rights; then no
            // section is selected and no page is opened at start.
            if (targetbutton != null)
            {
                NGBarbtClickcommand(targetbutton);
            }


        }
        /// <summary>
        /// 基础数据、报表、单据点击
        /// </summary>
        /// <param name="obj"></param>
        private void NGBarbtClickcommand(object obj)
        {
            // Selection moves before any right check, so a section whose check fails still appears
            // selected. A null obj throws NullReferenceException at the assignment below rather
            // than being ignored.
            foreach (NGBarbtModels btn in SetNGBarbtList.Where(a => a.IsSelected))
            {
                btn.IsSelected = false;
            }
            ((NGBarbtModels)obj).IsSelected = true;
            // This is the reset state shared by all codes: border shown and every top menu hidden.
            // An early return below leaves exactly this state.
            UCborderVisible = Visibility.Visible;
            TopBillVisibility = Visibility.Collapsed;
            TopReportVisibility = Visibility.Collapsed;
            TopBaseDataVisiblity = Visibility.Collapsed;     


            PermissionResult result = new PermissionResult();
            PermissionResult resultthird = new PermissionResult();
            switch (((NGBarbtModels)obj).code)
            {
                case 1:
                    {
                        result = CommViewModel.CheckPermission(EnumPermission.基础数据);
                        if (!result.permission)
                        {
                            return;
                        }
                        // Only the base data section hides the border; the report and document
                        // sections leave it Visible.
                        UCborderVisible = Visibility.Collapsed;
                        TopBaseDataVisiblity = Visibility.Visible;

                        // In the mini version type management (code 0) is hidden, so the section
                        // opens the Excel import page (code 2), or an empty path when the user
                        // lacks product rights.
                        if (CommBusiness.IsMiniVerion == "1")//极简版，商品类型管理处隐藏
                        {
                            resultthird = CommViewModel.OnlyCheckPermission(EnumPermission.商品管理);
                            if (resultthird.permission)
                            {
                                ShowNavPage(2);
                            }
                            else
                            {
                                showPage("");
                            }
                        }
                        else
                        {
                            // Outside the mini version the order is code 0, then code 2, then an
                            // empty path. For example, a user without type management but with
                            // product management lands on code 2. Code 1 is never opened directly
                            // from here.
                            resultthird = CommViewModel.OnlyCheckPermission(EnumPermission.商品类型管理);
                            if (resultthird.permission)
                            {
                                ShowNavPage(0);
                            }
                            else
                            {
                                resultthird = CommViewModel.OnlyCheckPermission(EnumPermission.商品管理);
                                if (resultthird.permission)
                                {
                                    ShowNavPage(2);
                                }
                                else
                                {
                                    showPage("");
                                }
                            }
                        }
                       break;//显示顶部菜单，加载相应页面
                    }
                case 2:
                    {
                        result = CommViewModel.CheckPermission(EnumPermission.报表);
                        if (!result.permission)
                        {
                            return;
                        }
                        // Always opens the sales query page, code 3, which has no right check of
                        // its own.
                        TopReportVisibility = Visibility.Visible;
                        ShowNavPage(3);//显示顶部菜单，加载相应页面
                        break;
                    }
                case 3:
                    {
                        result = CommViewModel.CheckPermission(EnumPermission.单据);
                        if (!result.permission)
                        {
                            return;
                        }
                        TopBillVisibility = Visibility.Visible;
                        // Opens the first document button the rights left visible. Code 14 has no
                        // right check, so there is always one.
                        ShowNavPage(SettingTopbtList.First(a => a.code >= 6 && a.isVisibility == Visibility.Visible).code);//显示顶部菜单，加载相应页面
                        break;
                    }
            }
        }

    }
}
