/*
 * Backs the settings screen. It works on editable parameter objects (CurrSystemParam,
 * CurrPrnParam, CurrElecParam, CurrCashBoxDownParam and CurrDoubleScreenParam) and shows one
 * settings panel at a time through Visibility flags the view binds to. Two tiers of navigation
 * drive this: a left button in SetNGBarbtList picks a section, and choosing the parameter section
 * rebuilds the ten top buttons in SettingTopbtList, whose click sets CurrSetParam. Saving turns
 * each parameter object into code/value rows by reflection and stores them in one UpdateParameter
 * call. When online it also uploads the server-tracked system parameters on a background thread,
 * then reloads every parameter object on Program from storage. Two public methods answer
 * label-printing queries by writing comma-separated text files under LabelPrint.
 */
using AForge.Video;
using TelriVo;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DBModels;
using Models.DeviceModels;
using Models.MainModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using ComBusinessLayer.IBaseBusiness;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Each bindable property below stores its backing field and raises RaisePropertyChanged with
    /// its own name as a string, so renaming a property means changing that string too. BaseClose
    /// and BaseOkClose used by the close handlers come from BaseViewModel.
    /// </summary>
    public class SetViewModel : BaseViewModel
    {
        public int index; // 标识设置子菜单
        #region 定义

        /// <summary>
        /// NGBarcommand toggles this between 68, the starting value, and 0.
        /// </summary>
        private int m_NGBar = 68;
        public int NGBar
        {
            get { return this.m_NGBar; }
            set
            {
                this.m_NGBar = value;
                base.RaisePropertyChanged("NGBar");
            }
        }

        private Visibility m_FastGetWeightModeVisibility = Visibility.Collapsed;
        public Visibility FastGetWeightModeVisibility
        {
            get { return this.m_FastGetWeightModeVisibility; }
            set
            {
                this.m_FastGetWeightModeVisibility = value;
                base.RaisePropertyChanged("FastGetWeightModeVisibility");
            }
        }

        private Visibility m_DecTareWeightVisibility = Visibility.Collapsed;
        public Visibility DecTareWeightVisibility
        {
            get { return this.m_DecTareWeightVisibility; }
            set
            {
                this.m_DecTareWeightVisibility = value;
                base.RaisePropertyChanged("DecTareWeightVisibility");
            }
        }


        /// <summary>
        /// Set once in the constructor: visible only when GetMemoFlag returns "1".
        /// </summary>
        private Visibility m_ElecPrnMemoVisibility = Visibility.Collapsed;
        public Visibility ElecPrnMemoVisibility
        {
            get { return this.m_ElecPrnMemoVisibility; }
            set
            {
                this.m_ElecPrnMemoVisibility = value;
                base.RaisePropertyChanged("ElecPrnMemoVisibility");
            }
        }

        /// <summary>
        /// Set once in the constructor: visible only when GetICDishFlag returns "1".
        /// </summary>
        private Visibility m_WriteLabelVisibility = Visibility.Collapsed;
        public Visibility WriteLabelVisibility
        {
            get { return this.m_WriteLabelVisibility; }
            set
            {
                this.m_WriteLabelVisibility = value;
                base.RaisePropertyChanged("WriteLabelVisibility");
            }
        }


        /// <summary>
        /// Decided in the constructor from the store's SPID and the last login account. Every other
        /// store and account leaves it collapsed.
        /// </summary>
        private Visibility m_VHKCloudPayVisibility = Visibility.Collapsed;
        public Visibility VHKCloudPayVisibility
        {
            get { return this.m_VHKCloudPayVisibility; }
            set
            {
                this.m_VHKCloudPayVisibility = value;
                base.RaisePropertyChanged("VHKCloudPayVisibility");
            }
        }

        private Visibility m_TableNoSetVisibility = Visibility.Collapsed;
        public Visibility TableNoSetVisibility
        {
            get { return this.m_TableNoSetVisibility; }
            set
            {
                this.m_TableNoSetVisibility = value;
                base.RaisePropertyChanged("TableNoSetVisibility");
            }
        }

        /// <summary>
        /// The constructor may show the dish, table-number and glass-label panels. Every top-button
        /// click collapses the dish and glass panels again, and only codes 8 and 10 reopen them.
        /// </summary>
        private Visibility m_DishSetVisibility = Visibility.Collapsed;
        public Visibility DishSetVisibility
        {
            get { return this.m_DishSetVisibility; }
            set
            {
                this.m_DishSetVisibility = value;
                base.RaisePropertyChanged("DishSetVisibility");
            }
        }

        private Visibility m_GlassLabelVisibility = Visibility.Collapsed;
        public Visibility GlassLabelVisibility
        {
            get { return this.m_GlassLabelVisibility; }
            set
            {
                this.m_GlassLabelVisibility = value;
                base.RaisePropertyChanged("GlassLabelVisibility");
            }
        }

        private Visibility m_ElecPrnLabelVisibility = Visibility.Collapsed;
        public Visibility ElecPrnLabelVisibility
        {
            get { return m_ElecPrnLabelVisibility; }
            set
            {
                this.m_ElecPrnLabelVisibility = value;
                base.RaisePropertyChanged("ElecPrnLabelVisibility");
            }
        }


        /// <summary>
        /// Both navigation click handlers hide this. Nothing in this class shows it again.
        /// </summary>
        private Visibility m_FuncInfoVisibility = Visibility.Collapsed;
        public Visibility FuncInfoVisibility
        {
            get { return this.m_FuncInfoVisibility; }
            set
            {
                this.m_FuncInfoVisibility = value;
                base.RaisePropertyChanged("FuncInfoVisibility");
            }
        }
        /// <summary>
        /// 是否菜单版，1-菜单， 0-非菜单
        /// </summary>
        private string m_IsDishMemoVer = "0";
        /// <summary>
        /// Filled in the constructor from CommBusiness.IsDishMemoVersion.
        /// </summary>
        public string IsDishMemoVer
        {
            get { return m_IsDishMemoVer; }
            set
            {
                m_IsDishMemoVer = value;
                RaisePropertyChanged("IsDishMemoVer");
            }
        }

        /// <summary>
        /// Caption for the back button. The constructor switches it to the weighing text in server
        /// weight-print mode and leaves the cashier text otherwise.
        /// </summary>
        private string m_BackShowInfo = "返回收银";
        public string BackShowInfo
        {
            get { return m_BackShowInfo; }
            set
            {
                m_BackShowInfo = value;
                RaisePropertyChanged("BackShowInfo");
            }
        }

        /// <summary>
        /// Replaced with Program.sysElecPrnParam when top button 9 is clicked, so the label panel
        /// shows the parameters last loaded from storage.
        /// </summary>
        private ElecPrnParam m_CurrElecPrnLabelParam = new ElecPrnParam();
        public ElecPrnParam CurrElecPrnLabelParam
        {
            get { return this.m_CurrElecPrnLabelParam; }
            set
            {
                m_CurrElecPrnLabelParam = value;
                RaisePropertyChanged("CurrElecPrnLabelParam");
            }
        }




        /// <summary>
        /// Replaced by GetStockList with each new query result. It is a plain field, so bindings
        /// get no change notification when it is replaced.
        /// </summary>
        public ObservableCollection<t_kc_batch_total_Model> QryStockList = new ObservableCollection<t_kc_batch_total_Model>();
        private ObservableCollection<string> m_PrnNameList;
        /// <summary>
        /// The constructor fills this with "NONE" followed by the installed printer names.
        /// </summary>
        public ObservableCollection<string> PrnNameList
        {
            get { return this.m_PrnNameList; }
            set
            {
                this.m_PrnNameList = value;
                base.RaisePropertyChanged("PrnNameList");
            }
        }

        /// <summary>
        /// The constructor fills this with "NONE" followed by the .rmf template file names found in
        /// RepPrint.
        /// </summary>
        private ObservableCollection<string> m_PrnRepNameList;
        public ObservableCollection<string> PrnRepNameList
        {
            get { return this.m_PrnRepNameList; }
            set
            {
                this.m_PrnRepNameList = value;
                base.RaisePropertyChanged("PrnRepNameList");
            }
        }

        /// <summary>
        /// Used by the constructor to reload the printer, label, scale and screen parameter objects
        /// on Program.
        /// </summary>
        public IParamBusiness paraBusiness = new ParamBusiness();
        private int m_CurrSetParam;
        /// <summary>
        /// Holds the code of the selected top button for codes 1 to 6. It is 0 after a left-button
        /// click and for codes 7 to 10, which open their own panels instead. SaveParamCommandEvent
        /// reads it to decide whether to show the relogin notice (codes 3, 5 and 6).
        /// </summary>
        public int CurrSetParam
        {
            get { return this.m_CurrSetParam; }
            set
            {
                this.m_CurrSetParam = value;

                base.RaisePropertyChanged("CurrSetParam");
            }
        }

        private bool m_ShowKbPopup;
        /// <summary>
        /// BtShowKbPopupCommand flips this on each press: closed, open, closed.
        /// </summary>
        public bool ShowKbPopup
        {
            get { return m_ShowKbPopup; }
            set
            {
                m_ShowKbPopup = value;
                RaisePropertyChanged("ShowKbPopup");
            }
        }

        private DispatcherTimer TestGetWeightTimmer = new DispatcherTimer();

        private bool m_bPermitEdit;
        public bool bPermitEdit
        {
            get { return this.m_bPermitEdit; }
            set
            {
                this.m_bPermitEdit = value;
                RaisePropertyChanged("bPermitEdit");
            }
        }

        /// <summary>
        /// This field has no initializer, so it starts as Visibility.Visible (the enum's default
        /// value), unlike the Collapsed flags around it.
        /// </summary>
        private Visibility m_RepCenterScrollerVisibility;
        public Visibility RepCenterScrollerVisibility
        {
            get { return m_RepCenterScrollerVisibility; }
            set
            {
                m_RepCenterScrollerVisibility = value;
                RaisePropertyChanged("RepCenterScrollerVisibility");
            }
        }

        private Visibility m_UserDefRepCenterScrollerVisibility = Visibility.Collapsed;
        public Visibility UserDefRepCenterScrollerVisibility
        {
            get { return m_UserDefRepCenterScrollerVisibility; }
            set
            {
                m_UserDefRepCenterScrollerVisibility = value;
                RaisePropertyChanged("UserDefRepCenterScrollerVisibility");
            }
        }

        private string m_MiddleLastLineHeight = "35";
        public string MiddleLastLineHeight
        {
            get { return m_MiddleLastLineHeight; }
            set
            {
                m_MiddleLastLineHeight = value;
                RaisePropertyChanged("MiddleLastLineHeight");
            }
        }

        private string m_TabModelNameWidth = "423";

        public string TabModelNameWidth
        {
            get { return m_TabModelNameWidth; }
            set
            {
                m_TabModelNameWidth = value;
                RaisePropertyChanged("TabModelNameWidth");
            }
        }
        /// <summary>
        /// Set in the constructor: visible only when GetColorSizeFlag returns "1".
        /// </summary>
        private Visibility m_bMargeColorSizeVisibility = Visibility.Collapsed;
        public Visibility bMargeColorSizeVisibility
        {
            get { return m_bMargeColorSizeVisibility; }
            set
            {
                this.m_bMargeColorSizeVisibility = value;
                RaisePropertyChanged("bMargeColorSizeVisibility");
            }
        }

        /// <summary>
        /// The constructor always overwrites this starting value. It ends up false when offline,
        /// and when online it is true only if GetSID equals GetSPID.
        /// </summary>
        private bool m_bIsZongDian = true;
        public bool bIsZongDian
        {
            get { return m_bIsZongDian; }
            set
            {
                this.m_bIsZongDian = value;
                RaisePropertyChanged("bIsZongDian");
            }
        }

        private PrnJZDItem m_PrnJZDAllItem = new PrnJZDItem();
        public PrnJZDItem PrnJZDAllItem
        {
            get { return m_PrnJZDAllItem; }
            set
            {
                this.m_PrnJZDAllItem = value;
                RaisePropertyChanged("PrnJZDAllItem");
            }
        }

        private PrnItemSet m_PrnRepCurrItemInfo = new PrnItemSet();
        public virtual PrnItemSet PrnRepCurrItemInfo
        {
            get { return m_PrnRepCurrItemInfo; }
            set
            {
                this.m_PrnRepCurrItemInfo = value;
                RaisePropertyChanged("PrnRepCurrItemInfo");
            }
        }
        private ObservableCollection<string> m_PrnItemSetList = new ObservableCollection<string>();
        public virtual ObservableCollection<string> PrnItemSetList
        {
            get { return m_PrnItemSetList; }
            set
            {
                this.m_PrnItemSetList = value;
                RaisePropertyChanged("PrnItemSetList");
            }
        }


        private PrinterParam m_CurrPrnParam = new PrinterParam();
        /// <summary>
        /// 当前打印参数
        /// </summary>
        public PrinterParam CurrPrnParam
        {
            get { return this.m_CurrPrnParam; }
            set
            {
                this.m_CurrPrnParam = value;
                base.RaisePropertyChanged("CurrPrnParam");
            }
        }

        /// <summary>
        /// The scale test reads ElecName and ElecPort from this object. Saving stores exactly
        /// twelve of its properties, picked by name.
        /// </summary>
        private ElectronicParam m_CurrElecParam = new ElectronicParam();
        /// <summary>
        /// 当前电子秤
        /// </summary>
        public ElectronicParam CurrElecParam
        {
            get { return this.m_CurrElecParam; }
            set
            {
                this.m_CurrElecParam = value;
                base.RaisePropertyChanged("CurrElecParam");
            }
        }

        /// <summary>
        /// Holds the weight read by the scale test as text. It must parse as a decimal, and a value
        /// of exactly 0 is reported as a setup error.
        /// </summary>
        private string m_TestGetWeight = "0.00";
        public string TestGetWeight
        {
            get { return m_TestGetWeight; }
            set
            {
                m_TestGetWeight = value;
                RaisePropertyChanged("TestGetWeight");
            }
        }

        /// <summary>
        /// On save, every non-null public property of this object is stored with type
        /// SYS_sysCashBoxParam and the cash-box backup type.
        /// </summary>
        private CashBoxParam m_CurrCashBoxDownParam = new CashBoxParam();
        /// <summary>
        /// 当前钱箱侧参数
        /// </summary>
        public CashBoxParam CurrCashBoxDownParam
        {
            get { return this.m_CurrCashBoxDownParam; }
            set
            {
                this.m_CurrCashBoxDownParam = value;
                base.RaisePropertyChanged("CurrCashBoxDownParam");
            }
        }

        /// <summary>
        /// Uses the same CashBoxParam type as the cash-box object. On save only its eleven named
        /// screen fields are stored, with the screen backup type. Its DeputyScreenDPI also decides
        /// IsOpenDeputyScreen.
        /// </summary>
        private CashBoxParam m_CurrDoubleScreenParam = new CashBoxParam();
        /// <summary>
        /// 当前副屏参数
        /// </summary>
        public CashBoxParam CurrDoubleScreenParam
        {
            get { return this.m_CurrDoubleScreenParam; }
            set
            {
                this.m_CurrDoubleScreenParam = value;
                base.RaisePropertyChanged("CurrDoubleScreenParam");
            }
        }
        /// <summary>
        /// 当前系统参数 
        /// </summary>
        private SystemParam m_CurrSystemParam = new SystemParam();
        /// <summary>
        /// Every public property with a non-null value is saved as a SYS_PARAMETER row whose code
        /// is the property name. Adding a property here therefore adds a stored parameter.
        /// </summary>
        public SystemParam CurrSystemParam
        {
            get { return this.m_CurrSystemParam; }
            set
            {
                this.m_CurrSystemParam = value;
                base.RaisePropertyChanged("CurrSystemParam");
            }
        }

        private string m_ImportTips = string.Empty;
        public virtual string ImportTips
        {
            get { return m_ImportTips; }
            set
            {
                this.m_ImportTips = value;
                RaisePropertyChanged("ImportTips");
            }
        }

        private DataTable m_Productlist;
        public DataTable Productlist
        {
            get { return m_Productlist; }
            set
            {
                this.m_Productlist = value;
                RaisePropertyChanged("Productlist");
            }
        }

        /// <summary>
        /// Left navigation buttons, built by AddNGBarbt with codes 1 and 2.
        /// </summary>
        private ObservableCollection<NGBarbtModels> m_SetNGBarbtList = new ObservableCollection<NGBarbtModels>();
        public ObservableCollection<NGBarbtModels> SetNGBarbtList
        {
            get { return this.m_SetNGBarbtList; }
            set
            {
                this.m_SetNGBarbtList = value;
                base.RaisePropertyChanged("SetNGBarbtList");
            }
        }

        /// <summary>
        /// Top buttons of the parameter section. The list is cleared on every left-button click and
        /// rebuilt with codes 1 to 10 when code 1 is chosen.
        /// </summary>
        private ObservableCollection<NGBarbtModels> m_SettingTopbtList = new ObservableCollection<NGBarbtModels>();
        public ObservableCollection<NGBarbtModels> SettingTopbtList
        {
            get { return this.m_SettingTopbtList; }
            set
            {
                this.m_SettingTopbtList = value;
                base.RaisePropertyChanged("SettingTopbtList");
            }
        }

        /// <summary>
        /// Made visible by the first left-button click. No code in this class hides it again.
        /// </summary>
        private Visibility m_UCborderVisible = Visibility.Collapsed;
        public Visibility UCborderVisible
        {
            get { return m_UCborderVisible; }
            set
            {
                m_UCborderVisible = value;
                RaisePropertyChanged("UCborderVisible");
            }
        }

        /// <summary>
        /// These four list properties return the same static dictionaries to every instance. A
        /// change to one of them is therefore seen by every SetViewModel.
        /// </summary>
        public Dictionary<string, string> AmountHandleTypeList
        {
            get { return SetViewModel.DicAmountHandleTypeList; }
        }


        public Dictionary<string, string> ProductSortTypeList
        {
            get { return SetViewModel.DicProductSortTypeList; }
        }

        public Dictionary<string, string> BillnoRuleList
        {
            get { return SetViewModel.DicBillnoRuleList; }
        }

        public Dictionary<string, string> LeshuaServeTypeList
        {
            get { return SetViewModel.DicLeshuaServeTypeList; }
        }

        /// <summary>
        /// ParamSetVisibility and SettingTopSPVisibility are shown only for left button 1.
        /// TopVerUpdateVisibility is shown only for left button 2.
        /// </summary>
        private Visibility m_ParamSetVisibility = Visibility.Collapsed;
        public Visibility ParamSetVisibility
        {
            get { return this.m_ParamSetVisibility; }
            set
            {
                this.m_ParamSetVisibility = value;
                base.RaisePropertyChanged("ParamSetVisibility");
            }
        }

        private Visibility m_ShortCutKeyVisibility = Visibility.Collapsed;
        public Visibility ShortCutKeyVisibility
        {
            get { return this.m_ShortCutKeyVisibility; }
            set
            {
                this.m_ShortCutKeyVisibility = value;
                base.RaisePropertyChanged("ShortCutKeyVisibility");
            }
        }

        private Visibility m_SettingTopSPVisibility = Visibility.Collapsed;
        public Visibility SettingTopSPVisibility
        {
            get { return this.m_SettingTopSPVisibility; }
            set
            {
                this.m_SettingTopSPVisibility = value;
                base.RaisePropertyChanged("SettingTopSPVisibility");
            }
        }

        /// <summary>
        /// BTCollapsed resets BackVisible and SaveVisible, and the click handler that runs last
        /// decides their final state.
        /// </summary>
        private Visibility m_BackVisible = Visibility.Collapsed;
        public Visibility BackVisible
        {
            get { return this.m_BackVisible; }
            set
            {
                this.m_BackVisible = value;
                base.RaisePropertyChanged("BackVisible");
            }
        }

        private Visibility m_SaveVisible = Visibility.Collapsed;
        public Visibility SaveVisible
        {
            get { return this.m_SaveVisible; }
            set
            {
                this.m_SaveVisible = value;
                base.RaisePropertyChanged("SaveVisible");
            }
        }

        /// <summary>
        /// Category rows for the product-type display setting. ShowTypeCommandEvent loads them, and
        /// they are saved only after that method has run.
        /// </summary>
        private ObservableCollection<t_bi_type_Model> m_ShowTypeList = new ObservableCollection<t_bi_type_Model>();
        public ObservableCollection<t_bi_type_Model> ShowTypeList
        {
            get { return this.m_ShowTypeList; }
            set
            {
                this.m_ShowTypeList = value;
                base.RaisePropertyChanged("ShowTypeList");
            }
        }

        /// <summary>
        /// True only when the system parameter StartWXFacePay is "1" at construction.
        /// </summary>
        private bool m_ShowWXFacePaySet = false;
        public bool ShowWXFacePaySet
        {
            get { return this.m_ShowWXFacePaySet; }
            set
            {
                this.m_ShowWXFacePaySet = value;
                base.RaisePropertyChanged("ShowWXFacePaySet");
            }
        }

        private Visibility m_TopVerUpdateVisibility = Visibility.Collapsed;
        public Visibility TopVerUpdateVisibility
        {
            get { return this.m_TopVerUpdateVisibility; }
            set
            {
                this.m_TopVerUpdateVisibility = value;
                base.RaisePropertyChanged("TopVerUpdateVisibility");
            }
        }


        /// <summary>
        /// Each command is bound to its handler in the constructor. None of these handlers reads
        /// the command parameter passed as obj.
        /// </summary>
        public DelegateCommand NGBarCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand FuncMoveCommand { get; set; }
        public DelegateCommand ShowTypeCommand { get; set; }
        public DelegateCommand SelectAllCommand { get; set; }
        public DelegateCommand CancelAllCommand { get; set; }
        public DelegateCommand TestGetWeightCommand { get; set; }
        public DelegateCommand SaveParamCommand { get; set; }
        public DelegateCommand OkcloseCommand { get; set; }
        public DelegateCommand LableCbSelectionCommand { get; set; }
        public DelegateCommand BtShowKbPopupCommand { get; set; }
        public DelegateCommand CalcProdRowCommand { get; set; }
        public DelegateCommand TestConnCommand { get; set; }
        public DelegateCommand BakupParamCommand { get; set; }

        public delegate void ExitFull();
        public ExitFull ExitFullScreen;

        public Action actElecBarCodeExe;

        /// <summary>
        /// The view supplies this callback. It is called with (2, 1) when the version-update
        /// section is chosen.
        /// </summary>
        public delegate void SetNavInitHander(int navCode, int topIndex);
        private SetNavInitHander setNavTopCommandInit;
        #endregion

        private bool firstRCK = true;
        /// <summary>
        /// Wires every command, keeps the view's callbacks, makes sure the RepPrint folder exists,
        /// fills the printer and template lists, reloads four parameter objects on Program and sets
        /// the feature flags. It does not build the navigation buttons; the caller must call
        /// AddNGBarbt for that.
        /// </summary>
        public SetViewModel(Action closeAction, Action OkcloseAction, System.Action actiondo, Action actiondo2, Action actiondo3, Action actElecBarCode, Action _UCloadingstart, Action _UCloadingstop, SetNavInitHander _navInit)
        {
            IsDishMemoVer = CommBusiness.IsDishMemoVersion;

            this.NGBarCommand = new DelegateCommand(this.NGBarcommand);
            this.CloseCommand = new DelegateCommand(this.Closecommand);
            this.SelectAllCommand = new DelegateCommand(this.SelectAllCommandEvent);
            this.CancelAllCommand = new DelegateCommand(this.CancelAllCommandEvent);
            this.TestGetWeightCommand = new DelegateCommand(this.TestGetWeightCommandEvent);
            this.FuncMoveCommand = new DelegateCommand(this.FuncMoveCommandEvent);
            this.ShowTypeCommand = new DelegateCommand(this.ShowTypeCommandEvent);
            this.SaveParamCommand = new DelegateCommand(this.SaveParamCommandEvent);
            this.OkcloseCommand = new DelegateCommand(this.Okclosecommand);
            this.LableCbSelectionCommand = new DelegateCommand(this.LableCbSelectionCommandEvent);//切换卡1行模式后，模板类型选择
            this.BtShowKbPopupCommand = new DelegateCommand(this.BtShowKbPopupcommand);
            this.CalcProdRowCommand = new DelegateCommand(this.CalcProdRowcommand);
            this.TestConnCommand = new DelegateCommand(this.TestConnCommandEvent);
            this.BakupParamCommand = new DelegateCommand(this.bakupParamCommand);

            //所有串口操作标志变量清0
            CommBusiness.bStartTest = false;
            // With bStartTest false, the first scale test on this screen calls StartAutoElc.
            CommBusiness.bLoadingTypeFlag = false;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            _ActionDo = actiondo;
            _ActionDo2 = actiondo2;
            _ActionDo3 = actiondo3;
            this.actElecBarCodeExe = actElecBarCode;
            this._UCLoadingStart = _UCloadingstart;
            this._UCLoadingStop = _UCloadingstop;

            this.setNavTopCommandInit = _navInit;

            // The folder is created first because GetRepNameList enumerates it, and
            // DirectoryInfo.GetFiles throws when the folder is missing.
            string pathreplist = System.IO.Directory.GetCurrentDirectory() + "/RepPrint";
            if (!System.IO.Directory.Exists(pathreplist))
            {
                System.IO.Directory.CreateDirectory(pathreplist);
            }


            try
            {
                // An empty collection is assigned first, so the list stays non-null if reading the
                // installed printers throws. The failure is only logged.
                this.PrnNameList = new ObservableCollection<string>();
                this.PrnNameList = SetViewModel.GetPrnNameList();
            }
            catch (Exception exp)
            {
                Log4NetService.NotesToFile("获取打印机列表异常：" + exp.Message);
            }


            try
            {
                // Same pattern for report templates: if listing fails, the list stays empty and
                // the error is logged.
                this.PrnRepNameList = new ObservableCollection<string>();
                this.PrnRepNameList = SetViewModel.GetRepNameList();
            }
            catch (Exception exp)
            {
                Log4NetService.NotesToFile("获取打印模版文件列表异常：" + exp.Message);
            }

            // These four parameter objects are read again from storage each time a SetViewModel is
            // constructed.
            Program.sysPrnParam = paraBusiness.InitPrnParameter();
            Program.sysElecPrnParam = paraBusiness.InitElecPrnParameter();
            Program.sysElecParam = paraBusiness.InitsysElecParameter();
            Program.sysCashBoxScreenParam = paraBusiness.InitsysCashBoxScreenParameter();

            if (Program.systemParam.IsOnline)
            {
                if (CommBusiness.GetSID() == CommBusiness.GetSPID())
                {
                    bIsZongDian = true;
                }
                else
                {
                    bIsZongDian = false;
                }
            }
            else
            {
                bIsZongDian = false;
            }

            // Feature flags from CommBusiness are compared with the string "1". Any other value,
            // including null, hides the related setting.
            if (CommBusiness.GetColorSizeFlag() != "1")
            {
                bMargeColorSizeVisibility = Visibility.Collapsed;
            }
            else
            {
                bMargeColorSizeVisibility = Visibility.Visible;
            }
            if (CommBusiness.GetICDishFlag() == "1")
            {
                WriteLabelVisibility = Visibility.Visible;
            }
            else
            {
                WriteLabelVisibility = Visibility.Collapsed;
            }

            if (CommBusiness.GetMemoFlag() == "1")
            {
                ElecPrnMemoVisibility = Visibility.Visible;
            }
            else
            {
                ElecPrnMemoVisibility = Visibility.Collapsed;
            }
            if (CommBusiness.GetSPID() == 59 || CommBusiness.GetSPID() == 3048 || CommBusiness.GetLastLoginAccount() == "00000218")
            {
                VHKCloudPayVisibility = Visibility.Visible;
            }
            else
            {
                VHKCloudPayVisibility = Visibility.Collapsed;
            }


            // The table, dish and glass-label panels are shown only when dish printing or memo is
            // on and server weight-print mode is off. If a flag is on but server mode is also on,
            // nothing is assigned here and they keep their Collapsed starting values.
            if (CommBusiness.GetPrnDishFlag() == "1" || CommBusiness.GetMemoFlag() == "1")
            {
                if (!CommBusiness.ServerWeightPrnSet)
                {
                    TableNoSetVisibility = Visibility.Visible;
                    DishSetVisibility = Visibility.Visible;
                    GlassLabelVisibility = Visibility.Visible;
                }
            }

            else
            {
                TableNoSetVisibility = Visibility.Collapsed;
                DishSetVisibility = Visibility.Collapsed;
                GlassLabelVisibility = Visibility.Collapsed;
            }

            if (Program.systemParam.StartWXFacePay == "1")
            {
                ShowWXFacePaySet = true;
            }
            else
            {
                ShowWXFacePaySet = false;
            }

            if (CommBusiness.ServerWeightPrnSet)
            {
                BackShowInfo = "返回称重";
            }
            else
            {
                BackShowInfo = "返回收银";
            }
        }

        private void BtShowKbPopupcommand(object obj)
        {
            this.ShowKbPopup = !this.ShowKbPopup;
        }

        private void LableCbSelectionCommandEvent(object obj)
        {
        }

        /// <summary>
        /// Builds the two left buttons, codes 1 and 2, each wired to NGBarbtClickcommand, then
        /// selects code 1 so the parameter section opens. A second call appends two more buttons,
        /// and First then picks the earliest button with code 1.
        /// </summary>
        public void AddNGBarbt()
        {
            for (int i = 1; i < 3; i++)
            {
                NGBarbtModels btModels = new NGBarbtModels(this.NGBarbtClickcommand);
                btModels.code = i;
                this.SetNGBarbtList.Add(btModels);
            }
            this.NGBarbtClickcommand(this.SetNGBarbtList.Where(a => a.code == 1).First());
        }

        /// <summary>
        /// Handles a left-button click: clears the old selection, marks the clicked model, hides
        /// every section panel, resets CurrSetParam and then builds the chosen section. obj must be
        /// an NGBarbtModels, or the casts throw.
        /// </summary>
        private void NGBarbtClickcommand(object obj)
        {
            this.FuncInfoVisibility = Visibility.Collapsed;
            foreach (NGBarbtModels ngbtmodel in this.SetNGBarbtList.Where(a => a.IsSelected))
            {
                ngbtmodel.IsSelected = false;
            }
            ((NGBarbtModels)obj).IsSelected = true;
            this.UCborderVisible = Visibility.Visible;
            this.ParamSetVisibility = Visibility.Collapsed;
            this.SettingTopSPVisibility = Visibility.Collapsed;
            this.TopVerUpdateVisibility = Visibility.Collapsed;
            this.SaveVisible = Visibility.Collapsed;
            this.BackVisible = Visibility.Collapsed;
            this.CurrSetParam = 0;
            this.BTCollapsed();
            // The top list is rebuilt on every left click, so the top selection returns to its
            // starting button each time the parameter section is entered.
            this.SettingTopbtList.Clear();
            this.CurrSetParam = 0;
            PermissionResult Permission = new PermissionResult();
            switch (((NGBarbtModels)obj).code)
            {
                case 1:
                    this.ParamSetVisibility = Visibility.Visible;
                    this.SettingTopSPVisibility = Visibility.Visible;
                    this.SaveVisible = Visibility.Visible;
                    this.BackVisible = Visibility.Visible;
                    // In server weight-print mode the section opens on top button 3 instead of 1.
                    if (CommBusiness.ServerWeightPrnSet)
                    {
                        for (int i = 1; i < 11; i++)
                        {
                            NGBarbtModels btModels = new NGBarbtModels(this.SettingTopbtClickcommand);
                            if (i == 3)
                            {
                                btModels.IsSelected = true;
                            }
                            btModels.code = i;


                            //未开放
                            if (i == 3 || i == 9)
                            {
                                // In this mode buttons 3 and 9 get isMiniVer "0" and the other
                                // eight get "1".
                                btModels.isMiniVer = "0";
                            }
                            else
                            {
                                btModels.isMiniVer = "1";
                            }


                            this.SettingTopbtList.Add(btModels);
                        }
                        // The preselected button is passed through the normal click handler, so
                        // CurrSetParam and the Back and Save flags match the selection exactly as
                        // after a user click.
                        this.SettingTopbtClickcommand(this.SettingTopbtList.Where(a => a.code == 3).First());
                    }
                    else
                    {
                        for (int i = 1; i < 11; i++)
                        {
                            NGBarbtModels btModels = new NGBarbtModels(this.SettingTopbtClickcommand);
                            if (i == 1)
                            {
                                btModels.IsSelected = true;
                            }
                            btModels.code = i;

                            // Outside server mode only button 9 takes isMiniVer from
                            // CommBusiness.IsMiniVerion; the other nine get "0".
                            if (i == 9)
                            {
                                btModels.isMiniVer = CommBusiness.IsMiniVerion;
                            }
                            else
                            {
                                btModels.isMiniVer = "0";
                            }

                            this.SettingTopbtList.Add(btModels);
                        }
                        this.SettingTopbtClickcommand(this.SettingTopbtList.Where(a => a.code == 1).First());
                    }
                    break;
                case 2:
                    // The version section has no top buttons here. The view's callback sets up its
                    // navigation instead.
                    this.TopVerUpdateVisibility = Visibility.Visible;
                    this.setNavTopCommandInit(2, 1);
                    break;
            }
        }

        /// <summary>
        /// Hides the per-button panels and the Back and Save buttons so the caller can show only
        /// what the chosen section needs. ParamSetVisibility and SettingTopSPVisibility are left as
        /// they are.
        /// </summary>
        private void BTCollapsed()
        {
            this.ShortCutKeyVisibility = Visibility.Collapsed;//快捷键
            this.DishSetVisibility = Visibility.Collapsed;
            this.GlassLabelVisibility = Visibility.Collapsed;
            this.ElecPrnLabelVisibility = Visibility.Collapsed;

            this.BackVisible = Visibility.Collapsed;
            this.SaveVisible = Visibility.Collapsed;
        }
        /// <summary>
        /// Handles a top-button click. CurrSetParam takes the button code, but codes 7 to 10 reset
        /// it to 0 and open their own panels with Save hidden. obj must be an NGBarbtModels.
        /// </summary>
        private void SettingTopbtClickcommand(object obj)
        {
            this.FuncInfoVisibility = Visibility.Collapsed;
            foreach (NGBarbtModels ngbtmodel in this.SettingTopbtList.Where(a => a.IsSelected))
            {
                ngbtmodel.IsSelected = false;
            }
            ((NGBarbtModels)obj).IsSelected = true;
            BTCollapsed();//隐藏一行界面控件
            CurrSetParam = ((NGBarbtModels)obj).code;
            int icode = CurrSetParam;
            // Back and Save end up visible for every code at this point. The cases below hide Save
            // again for codes 7 to 10.
            if (icode == 3 || icode == 5 || icode == 6 || icode == 7 || icode == 8 || icode == 9 || icode == 10)
            {
                this.BackVisible = Visibility.Visible;
                this.SaveVisible = Visibility.Visible;
            }
            else
            {
                this.BackVisible = Visibility.Visible;
                this.SaveVisible = Visibility.Visible;
            }
            this.ShortCutKeyVisibility = Visibility.Collapsed;
            this.DishSetVisibility = Visibility.Collapsed;
            this.GlassLabelVisibility = Visibility.Collapsed;
            this.ElecPrnLabelVisibility = Visibility.Collapsed;
            switch (((NGBarbtModels)obj).code)
            {
                // Code 6 also sets showTypesSetting through ShowTypeCommandEvent, so a later save
                // rewrites the category display set.
                case 6:
                    this.ShowTypeCommandEvent(null);//类型设置  临时调用原因：初始化SetNGBarbtList刷新类别设置中选中状态
                    break;
                case 7:
                    this.CurrSetParam = 0;
                    this.SaveVisible = Visibility.Collapsed;//保存
                    this.ShortCutKeyVisibility = Visibility.Visible;//快捷键
                    this.BackVisible = Visibility.Visible;
                    break;
                case 8:
                    this.CurrSetParam = 0;
                    this.SaveVisible = Visibility.Collapsed;//保存
                    this.DishSetVisibility = Visibility.Visible;
                    this.BackVisible = Visibility.Visible;
                    break;
                case 9:
                    this.CurrSetParam = 0;//电子桌牌参数
                    this.CurrElecPrnLabelParam = Program.sysElecPrnParam;
                    this.SaveVisible = Visibility.Collapsed;
                    this.ElecPrnLabelVisibility = Visibility.Visible;
                    this.BackVisible = Visibility.Visible;
                    break;
                case 10:
                    this.CurrSetParam = 0;
                    this.SaveVisible = Visibility.Collapsed;//保存
                    this.GlassLabelVisibility = Visibility.Visible;
                    this.BackVisible = Visibility.Visible;
                    break;
            }
        }


        /// <summary>
        /// "NONE" is always the first entry, so on a machine with no printers installed the list
        /// holds only "NONE".
        /// </summary>
        private static ObservableCollection<string> GetPrnNameList()
        {
            ObservableCollection<string> result = new ObservableCollection<string>();
            result.Add("NONE");
            foreach (string pkInstalledPrinter in PrinterSettings.InstalledPrinters)
            {
                result.Add(pkInstalledPrinter);
            }
            return result;
        }

        /// <summary>
        /// Returns "NONE" followed by the bare file names of the *.rmf files in RepPrint. The
        /// folder is resolved from the current working directory, while the LabelPrint files
        /// further down are resolved from the application base directory.
        /// </summary>
        private static ObservableCollection<string> GetRepNameList()
        {
            ObservableCollection<string> result = new ObservableCollection<string>();
            string path = System.IO.Directory.GetCurrentDirectory() + "/RepPrint";
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(path);

            result.Add("NONE");
            foreach (System.IO.FileInfo file in dirInfo.GetFiles("*.rmf"))
            {
                result.Add(file.Name);
            }
            return result;
        }
        /// <summary>
        /// Each key is the code for an option and each value is the text shown for it. For example,
        /// key "2" in DicBillnoRuleList pairs with the time-based serial number option.
        /// </summary>
        private static Dictionary<string, string> DicAmountHandleTypeList = new Dictionary<string, string> { { "0", "币种抹零"}, { "1", "单品抹零"} };
        private static Dictionary<string, string> DicProductSortTypeList = new Dictionary<string, string> { { "1", "按建档时间排序" }, { "2", "按条码排序" }, { "3", "按自编码排序" }, { "4", "按品名排序" }, { "5", "按零售价排序" } };
        private static Dictionary<string, string> DicBillnoRuleList = new Dictionary<string, string> { { "1", "每天归零"}, { "2", "按时间作为流水号"} };
        private static Dictionary<string, string> DicLeshuaServeTypeList = new Dictionary<string, string> { { "1", "服务器1" }, { "2", "服务器2" }, { "3", "服务器3" } };


        private void Okclosecommand(object obj)
        {
            BaseOkClose();
        }

        /// <summary>
        /// Marks every category row as selected.
        /// </summary>
        private void SelectAllCommandEvent(object obj)
        {
            foreach (t_bi_type_Model d in ShowTypeList)
            {
                d.IsSelected = true;
            }
        }

        /// <summary>
        /// Flips each row's selection instead of clearing it. For example, rows that are selected,
        /// unselected, selected become unselected, selected, unselected.
        /// </summary>
        private void CancelAllCommandEvent(object obj)
        {
            foreach (t_bi_type_Model d in ShowTypeList)
            {
                if (d.IsSelected)
                {
                    d.IsSelected = false;
                }
                else
                {
                    d.IsSelected = true;
                }
            }
        }



        private void FuncMoveCommandEvent(object obj)
        {

        }

        private bool showTypesSetting = false;
        /// <summary>
        /// Reloads every category and numbers the rows. iSortNo is always the 1-based position.
        /// itypesortno keeps a stored non-zero order and falls back to the position when it is 0:
        /// for example, a third row with 0 gets 3, while a row with 7 keeps 7.
        /// </summary>
        private void ShowTypeCommandEvent(object obj)
        {
            showTypesSetting = true;

            this.ShowTypeList = productBusiness.GetShowAllTypeSetData<t_bi_type_Model>().ToObservableCollection();
            int i = 1;
            foreach (t_bi_type_Model d in this.ShowTypeList)
            {
                d.iSortNo = i;
                if (d.itypesortno == 0)
                {
                    d.itypesortno = i;
                }
                i++;
            }
        }

        /// <summary>
        /// Tests the scale with the edited model and port without saving them. The global
        /// CommBusiness.sysElecParam name, port and DLL flag are copied into locals first,
        /// overwritten for the test, and restored on both the normal path and the exception path.
        /// </summary>
        private void TestGetWeightCommandEvent(object obj)
        {
            string elecName = "";
            string elecPort = "";
            string elecInitDLL = "";
            try
            {
                elecName = CommBusiness.sysElecParam.ElecName;
                elecPort = CommBusiness.sysElecParam.ElecPort;
                elecInitDLL = CommBusiness.sysElecParam.ElecInitDLL;

                // The port and model are compared with "none" case-insensitively. A null port or
                // model throws inside the try and ends in the generic error message.
                if ("none".Equals(this.CurrElecParam.ElecPort.ToLower()))
                {
                    /*电子秤没有选择指定的端口，返回没有选择*/
                    CMessageBox.Show("您还未设置端口！", 0);
                    return;
                }
                if ("none".Equals(this.CurrElecParam.ElecName.ToLower()))
                {
                    CMessageBox.Show("您还未设置型号！", 0);
                    return;
                }
                CommBusiness.sysElecParam.ElecName = this.CurrElecParam.ElecName;
                CommBusiness.sysElecParam.ElecPort = this.CurrElecParam.ElecPort;
                // Models matching this list get ElecInitDLL "0" and every other model gets "1".
                // Most entries match by substring, and three of them (the OS2X, PBX and PBX1
                // names) must match exactly.
                if (this.CurrElecParam.ElecName.Contains("大华") || this.CurrElecParam.ElecName == "顶尖OS2X" || this.CurrElecParam.ElecName == "顶尖PBX" || this.CurrElecParam.ElecName == "顶尖PBX1" || this.CurrElecParam.ElecName.Contains("耐克斯") || this.CurrElecParam.ElecName.Contains("衡顶PC秤") || this.CurrElecParam.ElecName.Contains("麟罗ACS-PC") || this.CurrElecParam.ElecName.Contains("耀华XK3190") || this.CurrElecParam.ElecName.Contains("安衡") || this.CurrElecParam.ElecName.Contains("托利多DIVA") || this.CurrElecParam.ElecName.Contains("托利多VIVA") || this.CurrElecParam.ElecName.Contains("凯士") || this.CurrElecParam.ElecName.Contains("迪宝G系列") || this.CurrElecParam.ElecName.Contains("友声ACS15A") || this.CurrElecParam.ElecName.Contains("建宇XK3190") || this.CurrElecParam.ElecName.Contains("湘平ES-H") || this.CurrElecParam.ElecName.Contains("AMPT安普特") || this.CurrElecParam.ElecName.Contains("太航ACS-L-POS") || this.CurrElecParam.ElecName.Contains("托利多8位DIVA") || this.CurrElecParam.ElecName.Contains("托利多VIVA") || this.CurrElecParam.ElecName.Contains("建宇TCS-15"))
                {
                    CommBusiness.sysElecParam.ElecInitDLL = "0";
                }
                else
                {
                    CommBusiness.sysElecParam.ElecInitDLL = "1";
                }

                // Polling is started only while bStartTest is false. The sleep then blocks the
                // calling thread for 300 ms before the weight is read.
                if (!CommBusiness.bStartTest)
                {
                    CommBusiness.StartAutoElc();
                }
                Thread.Sleep(300);
                // The read path depends on Program.sysElecParam.ElecInitDLL: "1" uses
                // ElecGetWeightDll, and any other value reads the global current weight.
                if (Program.sysElecParam.ElecInitDLL == "1")
                {
                    this.TestGetWeight = electronicBusiness.ElecGetWeightDll().ProductsWeight.ToString();
                }
                else
                {
                    this.TestGetWeight = electronicBusiness.getGlobalCurrWeight().ToString();
                }

                // A reading of exactly 0 shows the checklist message. A reading that is not a
                // number throws here and reaches the same message through the catch.
                if (Convert.ToDecimal(this.TestGetWeight) == 0)
                {
                    CMessageBox.Show("电子秤设置有误，请检查\r\n  1、端口是否设置正确\r\n  2、型号是否设置正确\r\n  3、秤上是否放有实物\r\n", 0);
                }
                else
                {
                    CMessageBox.ShowOK("测试获取重量成功，退出设置界面前，请点击“保存”按钮", "", 0);
                }
                CommBusiness.sysElecParam.ElecName = elecName;
                CommBusiness.sysElecParam.ElecPort = elecPort;
                CommBusiness.sysElecParam.ElecInitDLL = elecInitDLL;
            }
            catch (Exception)
            {
                CommBusiness.sysElecParam.ElecName = elecName;
                CommBusiness.sysElecParam.ElecPort = elecPort;
                CommBusiness.sysElecParam.ElecInitDLL = elecInitDLL;
                CMessageBox.Show("电子秤设置有误，请检查\r\n  1、端口是否设置正确\r\n  2、型号是否设置正确\r\n  3、秤上是否放有实物\r\n", 0);
            }
        }

        private void TestGetWeightTimmer_Tick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Validates the input, then writes every parameter group in one UpdateParameter call,
        /// uploads server-tracked system parameters when online, saves the category display set if
        /// it was opened, refreshes the main product page and reloads every parameter object on
        /// Program. Any exception shows the save error with its message. An exception after
        /// UpdateParameter leaves the stored rows in place but skips the steps after the throw.
        /// </summary>
        private void SaveParamCommandEvent(object obj)
        {
            try
            {
                // DeputyProductWidth becomes "390" when blank and must be at least 390. A value of
                // 300, for example, shows the message, resets the field to "390" and returns
                // before anything is saved. A width that is not a number makes int.Parse throw and
                // ends in the save error.
                if (string.IsNullOrWhiteSpace(this.CurrDoubleScreenParam.DeputyProductWidth))
                {
                    this.CurrDoubleScreenParam.DeputyProductWidth = "390";
                }
                if (int.Parse(this.CurrDoubleScreenParam.DeputyProductWidth) < 390)
                {
                    CMessageBox.Show("副屏商品列表宽度不能小于390！", 0);
                    this.CurrDoubleScreenParam.DeputyProductWidth = "390";
                    return;
                }

                // num keeps the auto-start result. On -2 the flag goes back to its previous value
                // and the success message at the end is skipped, but the rest of the save still
                // runs and stores the restored flag.
                int num = 0;
                if (CurrSystemParam.AutoInitStartYZM == "1")
                {
                    num = CommBusiness.AutoInitStartExe();
                    if (num == -2)
                    {
                        CurrSystemParam.AutoInitStartYZM = "0";
                        CMessageBox.Show("“开机自动启动云专卖”参数保存失败！请将Windows用户权限设置为管理员，并关闭杀毒软件后再设置！", 0);
                    }
                }
                else
                {
                    num = CommBusiness.CancelAutoInitStartExe();
                    if (num == -2)
                    {
                        CurrSystemParam.AutoInitStartYZM = "1";
                        CMessageBox.Show("“开机自动启动云专卖”参数保存失败！请将Windows用户权限设置为管理员，并关闭杀毒软件后再设置！", 0);
                    }
                }
                List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
                // When IsOnlinePayway is "1", SystemAutoScanPayCode is forced to "0" before the
                // rows are built.
                if (this.CurrSystemParam.IsOnlinePayway == "1")
                {
                    this.CurrSystemParam.SystemAutoScanPayCode = "0";
                }
                // IsOpenDeputyScreen is not edited directly. It is derived from the display DPI:
                // any DPI above 0 turns it on. It is set before the loop so the derived value is
                // saved. An empty or non-numeric DPI counts as 0.
                int deputyScreenDpi;
                if (int.TryParse(this.CurrDoubleScreenParam.DeputyScreenDPI, out deputyScreenDpi) && deputyScreenDpi > 0)
                {
                    CurrSystemParam.IsOpenDeputyScreen = 1;
                }
                else
                {
                    CurrSystemParam.IsOpenDeputyScreen = 0;
                }
                new ParamBusiness();
                List<t_bi_parameter_Model> list2 = new List<t_bi_parameter_Model>();
                List<t_bi_parameter_Model> UpLoadSystemParamList = new List<t_bi_parameter_Model>();
                // A system parameter is also queued for upload when its property name exactly
                // matches the name of an EnumServerParam member.
                Array enumServerParamList = Enum.GetValues(typeof(EnumServerParam));

                // Each public property of CurrSystemParam with a non-null value becomes one row,
                // with the property name as code and its ToString text as value. No row is written
                // for a property whose value is null.
                PropertyInfo[] properties = this.CurrSystemParam.GetType().GetProperties();
                foreach (PropertyInfo systemparam in properties)
                {
                    string paramName = systemparam.Name;
                    string paramValue = "";
                    object obj3 = systemparam.GetValue(this.CurrSystemParam, null);
                    if (obj3 != null)
                    {
                        paramValue = obj3.ToString();
                        foreach (object obj4 in enumServerParamList)
                        {
                            if (paramName == obj4.ToString())
                            {
                                t_bi_parameter_Model listobj = new t_bi_parameter_Model();
                                listobj.sid = CommBusiness.GetSID();
                                listobj.spid = CommBusiness.GetSPID();
                                listobj.code = paramName;
                                listobj.value = paramValue;
                                UpLoadSystemParamList.Add(listobj);

                            }
                        }
                        list2.Add(new t_bi_parameter_Model
                        {
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            code = paramName,
                            value = paramValue,
                            type = Constants.SYS_PARAMETER
                        });
                    }
                }
                list.AddRange(list2);
                //更新服务器参数
                if (Program.systemParam.IsOnline)
                {
                    // The upload runs on a background STA thread and the save does not wait for
                    // it. Because it is a background thread, it does not keep the process alive at
                    // exit.
                    try
                    {
                        ThreadStart start = delegate ()
                        {
                            ClientSynBusiness.UpdateServerParam(UpLoadSystemParamList);
                        };
                        Thread updateThread = new Thread(start);
                        updateThread.SetApartmentState(ApartmentState.STA);
                        updateThread.IsBackground = true;
                        updateThread.Start();
                    }
                    catch (Exception E1)
                    {
                        Log4NetService.NotesToFile("上传服务器参数异常：" + E1.Message);
                    }
                }

                List<t_bi_parameter_Model> list3 = new List<t_bi_parameter_Model>();
                // Only the twelve scale fields named below are stored. Other ElectronicParam
                // properties are not saved here.
                PropertyInfo[] properties2 = this.CurrElecParam.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo in properties2)
                {
                    string name2 = propertyInfo.Name;
                    string value2 = "";
                    object obj6 = propertyInfo.GetValue(this.CurrElecParam, null);
                    if (obj6 != null)
                    {

                        if (name2 == "ElecName" || name2 == "ElecPort" || name2 == "ElecBaud" || name2 == "WeightAuto" || name2 == "WeightUnit" || name2 == "WeightAutoIntev" || name2 == "WeightAdd" || name2 == "ElecGetWeightCom" || name2 == "ElecComLog" || name2 == "GetComWeightMode" || name2 == "GetWeightStabilizeMode" || name2 == "DecTareWeightMode")
                        {
                            value2 = obj6.ToString();
                            list3.Add(new t_bi_parameter_Model
                            {
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                code = name2,
                                value = value2,
                                type = Constants.SYS_sysElecParam,
                                baktype = Constants.PARA_BAKTYPE_ELEC
                            });
                        }
                    }
                }
                list.AddRange(list3);
                List<t_bi_parameter_Model> list4 = new List<t_bi_parameter_Model>();
                // Every non-null printer property is stored, under SYS_PRNPARAM with the print
                // backup type.
                PropertyInfo[] properties3 = this.CurrPrnParam.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo2 in properties3)
                {
                    string name3 = propertyInfo2.Name;
                    string value3 = "";
                    object obj7 = propertyInfo2.GetValue(this.CurrPrnParam, null);
                    if (obj7 != null)
                    {
                        value3 = obj7.ToString();
                        list4.Add(new t_bi_parameter_Model
                        {
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            code = name3,
                            value = value3,
                            type = Constants.SYS_PRNPARAM,
                            baktype = Constants.PARA_BAKTYPE_PRINT
                        });
                    }
                }
                list.AddRange(list4);
                List<t_bi_parameter_Model> list5 = new List<t_bi_parameter_Model>();
                PropertyInfo[] properties4 = this.CurrCashBoxDownParam.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo3 in properties4)
                {
                    string name4 = propertyInfo3.Name;
                    string value4 = "";
                    object obj8 = propertyInfo3.GetValue(this.CurrCashBoxDownParam, null);
                    if (obj8 != null)
                    {
                        value4 = obj8.ToString();
                        list5.Add(new t_bi_parameter_Model
                        {
                            sid = CommBusiness.GetSID(),
                            spid = CommBusiness.GetSPID(),
                            code = name4,
                            value = value4,
                            type = Constants.SYS_sysCashBoxParam,
                            baktype = Constants.PARA_BAKTYPE_CASHBOX
                        });
                    }
                }
                list.AddRange(list5);
                List<t_bi_parameter_Model> list6 = new List<t_bi_parameter_Model>();
                // Only the eleven screen fields named below are stored, under SYS_sysCashBoxParam
                // with the screen backup type.
                PropertyInfo[] properties5 = this.CurrDoubleScreenParam.GetType().GetProperties();
                foreach (PropertyInfo propertyInfo4 in properties5)
                {
                    string name5 = propertyInfo4.Name;
                    string value5 = "";
                    object obj9 = propertyInfo4.GetValue(this.CurrDoubleScreenParam, null);
                    if (obj9 != null)
                    {
                        if (name5 == "DeputyScreenDPI" || name5 == "DeputyScreenWidth" || name5 == "DeputyScreenHeight" || name5 == "ScrollShowInfo" || name5 == "ShowGoodsListFlag" || name5 == "ShowGoodsImg" || name5 == "ServicePhone" || name5 == "ShowFaceFlag" || name5 == "ShowEWLogoCode" || name5 == "EWCodePath" || name5 == "DeputyProductWidth")
                        {
                            value5 = obj9.ToString();
                            list6.Add(new t_bi_parameter_Model
                            {
                                sid = CommBusiness.GetSID(),
                                spid = CommBusiness.GetSPID(),
                                code = name5,
                                value = value5,
                                type = Constants.SYS_sysCashBoxParam,
                                baktype = Constants.PARA_BAKTYPE_SCREEN
                            });
                        }
                    }
                }
                list.AddRange(list6);
                // The system, scale, printer, cash-box and screen rows go to storage together, in
                // that order, in a single call.
                ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(list);
                // The category display set is changed only if ShowTypeCommandEvent ran on this
                // instance. When ShowProductAllType is "1" the set is cleared. Otherwise it is
                // cleared and then rewritten from ShowTypeList with its current selections.
                if (showTypesSetting)
                {
                    if (CurrSystemParam.ShowProductAllType == "1")
                    {
                        productBusiness.DelAllShowType();
                    }
                    else
                    {
                        productBusiness.DelAllShowType();
                        productBusiness.SaveAllShowTypeSet(this.ShowTypeList.ToList<t_bi_type_Model>());
                    }
                }
                // The main page is refreshed with the saved display settings before the parameter
                // objects on Program are reloaded.
                Program.main.Pagecontrol.RefreshData();//集中显示商品列表
                Program.main.Pagecontrol.InitBigType(1);
                IParamBusiness impar = new ParamBusiness();
                // Every parameter object on Program is rebuilt from storage so the rest of the
                // program sees the saved values. CommBusiness supplies the store and user info
                // that InitParameter needs.
                Program.systemParam = impar.InitParameter(CommBusiness.systemParam.StoreInfo, CommBusiness.systemParam.SysUserModel);
                Program.sysPrnParam = impar.InitPrnParameter();
                Program.sysElecPrnParam = impar.InitElecPrnParameter();
                Program.sysElecParam = impar.InitsysElecParameter();
                Program.sysCashBoxScreenParam = impar.InitsysCashBoxScreenParameter();
                // InitParameter rebuilds systemParam, so IsOpenDeputyScreen is derived again from
                // the reloaded display DPI; an empty or non-numeric DPI counts as 0.
                int reloadedScreenDpi;
                if (int.TryParse(Program.sysCashBoxScreenParam.DeputyScreenDPI, out reloadedScreenDpi) && reloadedScreenDpi > 0)
                {
                    Program.systemParam.IsOpenDeputyScreen = 1;
                }
                else
                {
                    Program.systemParam.IsOpenDeputyScreen = 0;
                }
                // Message choice: no message after an auto-start failure, the relogin notice for
                // top buttons 3, 5 and 6, a warning about disk growth when serial logging is on,
                // and a plain success message otherwise.
                if (num != -2)
                {
                    if (CurrSetParam == 3 || CurrSetParam == 5 || CurrSetParam == 6)
                    {
                        CMessageBox.ShowOK("保存成功,重新登录程序后此参数才能生效！", "", 0);
                    }
                    else if (Program.sysElecParam.ElecComLog == "1")
                    {
                        CMessageBox.ShowOK("保存成功！注意：您已经勾选了“串口日志跟踪”参数，日志文件会快速增长，请及时取消该参数，以免占用过多磁盘空间！", "", 0);
                    }
                    else
                    {
                        CMessageBox.ShowOK("保存成功！", "", 2);
                    }
                }

                //计算乐刷服务地址
                LeshuaBusiness.InitServeType();
            }
            catch (Exception E)
            {
                CMessageBox.Show("保存出错：" + E.Message, 0);
            }

        }

        /// <summary>
        /// In server weight-print mode the screen closes and returns to the weighing page.
        /// Otherwise the main view's weighing buttons are set from Program.sysElecParam before
        /// closing.
        /// </summary>
        private void Closecommand(object obj)
        {
            if (CommBusiness.ServerWeightPrnSet)
            {
                BaseClose();

                Program.zmmainVeiwModel.WeightPrintCommandEvent(null);//服务器打印模式，回到称重页面

            }
            else
            {
                //判断完毕后，对计量、扣皮计量参数赋值，解决不用重启收银程序，修改完计量参数后，对计量、扣皮计量显示不更改问题
                if (Program.sysElecParam.WeightAdd == "1")
                {
                    Program.zmmainVeiwModel.AccuWeightSetVisibility = Visibility.Collapsed;//隐藏计量
                    Program.zmmainVeiwModel.DecTareWeightSetVisibility = Visibility.Collapsed;//隐藏扣皮计量
                }
                else
                {
                    // Only the exact text "NONE" counts as no model here.
                    if (Program.sysElecParam.ElecName != "NONE")
                    {
                        Program.zmmainVeiwModel.AccuWeightSetVisibility = Visibility.Visible;//显示计量
                    }
                    else
                    {
                        Program.zmmainVeiwModel.AccuWeightSetVisibility = Visibility.Collapsed;
                    }
                    if (Program.sysElecParam.DecTareWeightMode == "1")
                    {
                        Program.zmmainVeiwModel.DecTareWeightSetVisibility = Visibility.Visible;//显示扣皮重量
                    }
                    else
                    {
                        Program.zmmainVeiwModel.DecTareWeightSetVisibility = Visibility.Collapsed;//隐藏扣皮计量
                    }
                }
                BaseClose();
            }
        }

        /// <summary>
        /// 0 becomes 68, and any non-zero width becomes 0.
        /// </summary>
        private void NGBarcommand(object obj)
        {
            this.NGBar = ((this.NGBar == 0) ? 68 : 0);
        }

        /// <summary>
        /// Fits the product grid to the main page: rows = (ActualHeight − 180) / ProdHeight and
        /// columns = ActualWidth / ProdWidth, each truncated toward zero. For example, a page 900
        /// high with a ProdHeight of 120 gives (900 − 180) / 120 = 6 rows. The font size is reset
        /// to "14". Nothing is stored until SaveParamCommandEvent runs.
        /// </summary>
        private void CalcProdRowcommand(object obj)
        {
            int ProdWidth = ComBusinessLayer.BaseBusiness.Constants.ProdWidth;           //商品图片宽度
            int ProdHeight = ComBusinessLayer.BaseBusiness.Constants.ProdHeight;              //商品图片高度
            
            int RowCount = (int)((Program.main.Pagecontrol.ActualHeight - 180) / ProdHeight);
            int ColumnCount = (int)(Program.main.Pagecontrol.ActualWidth / ProdWidth);

            this.CurrSystemParam.ProductRowCount = RowCount;
            this.CurrSystemParam.ProductColumnCount = ColumnCount;
            this.CurrSystemParam.ShowProductFontSize = "14";
        }

        /// <summary>
        /// Only the device type string is checked. The Windows device type gets a notice that no IP
        /// or connection test is needed, and any other type gets the connection-failure message.
        /// </summary>
        private void TestConnCommandEvent(object obj)
        {
            if (this.CurrSystemParam.WXFacePayDevType == "Windows微信刷脸设备")
            {
                CMessageBox.Show("Windows微信刷脸设备无需设置IP和连接测试！", 0);
            }
            else
            {
                CMessageBox.Show("连接失败，请检查设备！", 0);
            }
        }

        /// <summary>
        /// Answers a stock-in bill query by writing the matching bills and their details as
        /// comma-separated lines to a text file, or "ERROR" when there is nothing to write.
        /// </summary>
        public void GetStockInBillList(string sQryStockInStr)
        {
            string startDateTime = "";
            string endDateTime = "";
            string sBillNo = "";
            string vbData = "";
            int billcount = 1;
            // sQryStockInStr holds a 10-character start date at 0, one separator, a 10-character
            // end date at 11, one separator, and the bill number from 22. It must be at least 22
            // characters long or Substring throws. Both dates must parse with Convert.ToDateTime.
            // A bill number of "NONE" means no bill filter.
            startDateTime = sQryStockInStr.Substring(0, 10);
            endDateTime = sQryStockInStr.Substring(11, 10);
            sBillNo = sQryStockInStr.Substring(22);
            if (sBillNo == "NONE") { sBillNo = ""; }
            ObservableCollection<t_cg_stockin_master_Model> StockInBillList = new ObservableCollection<t_cg_stockin_master_Model>();
            // A failed query or an empty result writes only "ERROR" to the file.
            BusunessResult tempresult = this.shopBillBusiness.LabelGetStockInBillList(Convert.ToDateTime(startDateTime), Convert.ToDateTime(endDateTime), sBillNo);
            if (!tempresult.Success)
            {
                vbData = "ERROR";
            }
            else
            {
                StockInBillList = ((List<t_cg_stockin_master_Model>)tempresult.Data).ToObservableCollection<t_cg_stockin_master_Model>();
                if (StockInBillList.Count > 0)
                {
                    try
                    {
                        foreach (t_cg_stockin_master_Model sibill in StockInBillList)
                        {
                            // Each bill becomes one DM line: running bill number, billno, supplier
                            // name, store name, creator, creation time as yyyyMMddHHmmss, supid
                            // and status. One DD line per detail follows, carrying the same bill
                            // number and a 1-based line number. Fields are joined by commas and
                            // each line ends in CRLF.
                            vbData = vbData + "DM," + billcount.ToString() + "," + sibill.billno + "," + sibill.supname + "," + sibill.storename.ToString() + "," + sibill.createname + "," + sibill.createtime.ToString("yyyyMMddHHmmss") + "," + sibill.supid + "," + sibill.status.ToString() + "\r\n";
                            int i = 1;
                            // colorid and sizeid are reset once per bill, not per detail line.
                            // Within a bill, a detail with a blank color or size therefore repeats
                            // the last non-blank value written before it.
                            string colorid = "";
                            string sizeid = "";
                            foreach (t_cg_stockin_detail_Model sidl in sibill.DetailList)
                            {
                                if (!string.IsNullOrWhiteSpace(sidl.colorid)) { colorid = sidl.colorid; }     //2021-01-20新需求 只有颜色码或者只有颜色编码名称  都要能正常传输
                                if (!string.IsNullOrWhiteSpace(sidl.sizeid)) { sizeid = sidl.sizeid; }        //2021-01-20新需求 只有尺码码或者只有尺码编码名称  都要能正常传输
                                vbData = vbData + "DD," + billcount.ToString() + "," + i.ToString() + "," + sidl.productcode + "," + sidl.productname + "," + sidl.productunit + "," + sidl.productsize + "," + sidl.sellprice.ToString() + "," + sidl.qty.ToString() + "," + sidl.amt.ToString() + "," + colorid + "," + sizeid + "," + sidl.productid.ToString() + "," + sidl.code.ToString() + "," + sidl.fabric.ToString() + "," + sidl.lining.ToString() + "," + sidl.component.ToString() + "," + sidl.home.ToString() + "\r\n";
                                i++;
                            }
                            billcount++;
                        }
                    }
                    catch (Exception E)
                    {
                        // If a row throws partway through, the lines built so far are discarded
                        // and the file gets the "ERROR" marker instead.
                        Log4NetService.NotesToFile("查询入库单异常：" + E.ToString());
                        vbData = "ERROR";
                    }
                }
                else
                {
                    vbData = "ERROR";
                }
            }
            // The result goes to LabelPrint\RetStockInBill.txt under the application base
            // directory. FileMode.Create replaces any earlier result, and StreamWriter writes
            // UTF-8. If the folder is missing or the file cannot be opened, the error is only
            // logged.
            string file = AppDomain.CurrentDomain.BaseDirectory + "LabelPrint\\RetStockInBill.txt";
            {
                try
                {
                    FileStream fileStream = new FileStream(file, FileMode.Create);
                    StreamWriter streamWriter = null;
                    streamWriter = new StreamWriter(fileStream);
                    streamWriter.Write(vbData);
                    streamWriter.Close();
                }
                catch (Exception ex2)
                {
                    Log4NetService.NotesToFile("WriteRetStockInBill异常：" + ex2.Message);
                }
            }
        }

        /// <summary>
        /// Writes the current stock for QryProductID to LabelPrint\RetProduct.txt, one
        /// CRLF-terminated line per stock row. In color/size mode a line is
        /// productid,colorid,sizeid,qty, with a blank color or size written as NONE; otherwise it
        /// is productid,qty. A failed query is logged and the method returns without touching the
        /// file, so the previous file stays. An empty result writes an empty file.
        /// </summary>
        public void GetStockList(string QryProductID)
        {
            BusunessResult result = null;
            result = this.stockBusiness.QueryALLStockList(QryProductID);
            if (!result.Success)
            {
                Log4NetService.NotesToFile("查询库存失败");
                return;
            }
            QryStockList = ((List<t_kc_batch_total_Model>)result.Data).ToObservableCollection<t_kc_batch_total_Model>();

            Log4NetService.NotesToFile("返回记录数：" + QryStockList.Count.ToString());
            string vbData = "";
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                foreach (var img in QryStockList)
                {
                    vbData += img.productid + "," + (string.IsNullOrWhiteSpace(img.colorid) ? "NONE" : img.colorid) + ","
                        + (string.IsNullOrWhiteSpace(img.sizeid) ? "NONE" : img.sizeid) + "," + img.qty.ToString() + "\r\n"; //修改VBScript发送给标牌打印程序的文本格式
                }
            }
            else
            {
                foreach (var img in QryStockList)
                {
                    vbData += img.productid + "," + img.qty.ToString() + "\r\n";   //修改VBScript发送给标牌打印程序的文本格式
                }
            }
            string file = AppDomain.CurrentDomain.BaseDirectory + "LabelPrint\\RetProduct.txt";
            {
                try
                {
                    // FileMode.Create truncates the old file, and any failure to open or write it
                    // is only logged.
                    FileStream fileStream = new FileStream(file, FileMode.Create);
                    StreamWriter streamWriter = null;
                    streamWriter = new StreamWriter(fileStream);
                    streamWriter.Write(vbData);
                    streamWriter.Close();
                }
                catch (Exception ex2)
                {
                    Log4NetService.NotesToFile("WriteRetProductTxt异常：" + ex2.Message);
                }
            }

        }

        /// <summary>
        /// Works only online. The current edits go through SaveParamCommandEvent before the backup
        /// dialog opens. If that save stops at its own checks, such as a width below 390, the
        /// dialog still opens.
        /// </summary>
        private void bakupParamCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }
            
            SaveParamCommandEvent(null);

            TelriVo.UI.BackUpPara backUpPara = new TelriVo.UI.BackUpPara();
            backUpPara.ShowDialog();
        }


    }
}
