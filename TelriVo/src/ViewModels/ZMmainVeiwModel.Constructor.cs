/*
 * Builds the main sales screen's view model: field defaults for its display state and devices,
 * plus a constructor that brings the till into a usable state. The constructor stores three UI
 * callbacks and picks the list or grid layout. It loads system parameters and starts the optional
 * devices: overlay, face payment, serial scale and dish reader. It then restores the stored open
 * sale or creates a new one, totals it, binds the commands, and configures timers and background
 * workers. Much of this state lives in the static Program and CommBusiness settings, so the order
 * matters: parameters load before they are read, and the sale's rows are filled in before the
 * totals are calculated.
 */
using System;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Models;
using Models.DBModels;
using Models.MainModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using Models.Commands;
using System.Windows.Controls;
using ElecGetWeight;
using Models.DeviceModels;
using System.Windows.Threading;
using Lierda.WPFHelper;
using System.Threading;
using BYSoftFace;
using Newtonsoft.Json;
using AForge.Video;
using AForge.Video.DirectShow;
using System.ComponentModel;
using System.Drawing;
namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        private BarCodes barCode = new BarCodes();
        private string strBarCode = "";
        /// <summary>
        /// Default bar value; the constructor replaces it with the stored NGBar parameter unless
        /// that lookup returns -1.
        /// </summary>
        private int m_NGBar = 68;
        private t_sale_master_Model m_Master = new t_sale_master_Model();
        private string m_ShoppingCartImg = "1";
        private string m_CurrProdImgUrl = "";
        private string m_CurrProdImgHeight = "0";
        private sys_store_Model m_StoreInfo = new sys_store_Model();
        private string m_TareZeroReWeightEnabled = "1";
        private WeightData m_CurrWeightData = new WeightData();
        private string m_CurrElecWeight = "0";
        private Visibility m_ParamSetBackVisibility = Visibility.Collapsed;
        private Visibility m_AccuWeightSetVisibility = Visibility.Collapsed;
        private Visibility m_DecTareWeightSetVisibility = Visibility.Collapsed;

        /// <summary>
        /// Line items of the current sale; the constructor fills the detailList property from the
        /// stored rows when an open master already exists.
        /// </summary>
        private ObservableCollection<t_sale_detail_Model> m_detailList = new ObservableCollection<t_sale_detail_Model>();
        private ObservableCollection<t_sale_detail_Model> m_DeputyPaydetailList = new ObservableCollection<t_sale_detail_Model>();
        public ObservableCollection<t_sale_payway_Model> SalePaywaylist = new ObservableCollection<t_sale_payway_Model>();
        private string m_isShowPayForm = "0";
        private Visibility m_OverPayInfoVisibility = Visibility.Collapsed;
        private string m_PayWXTextFlag = "0";
        private Visibility m_ReadLabelVisibility = Visibility.Collapsed;

        /// <summary>
        /// The constructor starts this timer with a one-second interval and attaches
        /// DateTimedispatcherTimer_Tick to it.
        /// </summary>
        private DispatcherTimer DateTimedispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Given a 100 ms interval in the constructor, but started only when
        /// CommBusiness.ServerWeightPrnSet is true.
        /// </summary>
        private DispatcherTimer AutoStartdispatcherTimer = new DispatcherTimer();

        private ElectronicParam m_CurrElecDownParam = new ElectronicParam();

        private Visibility m_SelectGridVisibility = Visibility.Collapsed;
        private Visibility m_LMGridVisibility = Visibility.Collapsed;
        private Visibility m_GDbtVisibility = Visibility.Collapsed;
        private Visibility m_QDbtVisibility = Visibility.Collapsed;
        private Visibility m_GetBillbtVisibility = Visibility.Collapsed;
        private Visibility m_WholeDiscountsVisibility = Visibility.Collapsed;

        private Visibility m_TestGetMoneyVisible = Visibility.Collapsed;

        private ObservableCollection<t_bi_product_Model> m_CurrProdSelDownList = new ObservableCollection<t_bi_product_Model>();
        /// <summary>
        /// Default edition label, used for any miniverflag other than 1 or 2.
        /// </summary>
        private string m_MiniVerFlagText = "标准版";

        private SystemParam m_CurrMainSystemParam = new SystemParam();
        private Visibility m_ServerLoginVisibility = Visibility.Collapsed;
        private Visibility m_VipInfoVisibility = Visibility.Collapsed;
        private Visibility m_NGBarMallVisibility = Visibility.Collapsed;
        private Visibility m_MallOrdervisibility = Visibility.Collapsed;
        /// <summary>
        /// Placeholder text; the constructor overwrites it with the cash box screen's configured
        /// scroll text.
        /// </summary>
        private string m_ScrollShowInfo = "欢迎光临！谢谢惠顾！";
        private string m_ServicePhoneInfo = "400-000-0000";

        private Visibility m_DeputyQrcodeEvaluateVisibility = Visibility.Collapsed;

        private Visibility m_visibleVipCardBalance = Visibility.Collapsed;

        private bool ShowPosPanel = true;
        private string m_MallNewNums = "0";
        private Visibility m_Elecvisibility = Visibility.Collapsed;
        /// <summary>
        /// The constructor enables cancellation on this worker and attaches both DoWork and
        /// RunWorkerCompleted handlers, but does not start it.
        /// </summary>
        private BackgroundWorker BWUpdateData = new BackgroundWorker();
        private DispatcherTimer BWUpdateDatadispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// The constructor replaces this instance with a new worker before attaching its DoWork
        /// handler, so the handler is only on the new instance.
        /// </summary>
        private BackgroundWorker BWAutoRefreshPromotion = new BackgroundWorker();

        #region 自定义快捷按钮UI部分
        private ObservableCollection<NGBarbtModels> m_NGBarbtList = new ObservableCollection<NGBarbtModels>();

        private Visibility m_ReturnBtVisisber = Visibility.Collapsed;

        private string m_ReturnBtColor = "0";

        private string m_PayButtonStyle = "1";
        #endregion
        private string m_IsOnlineImg = "1";

        private Visibility m_IsAMweightVisibility = Visibility.Collapsed;//计价秤页面自动重量显示开关
        private Visibility m_IsDeputyweightVisibility = Visibility.Collapsed;//计价秤页面副屏重量显示开关
        private int m_TopWeighJXHeigh = 56;
        private int m_TopWeighHeigh = 56;
        private int m_TopDeputyWeighWidth = 390;
        private int m_TopDeputyWeighHeigh = 40;

        private Visibility m_ProductSearchvisibility = Visibility.Collapsed;
        private Visibility m_MemberSearchvisibility = Visibility.Collapsed;
        private Visibility m_HandOvervisibility = Visibility.Collapsed;
        private Visibility m_HotSalevisibility = Visibility.Collapsed;
        private Visibility m_BillQuerysvisibility = Visibility.Collapsed;
        /// <summary>
        /// 记录原扫码区域输入条码
        /// </summary>
        private string m_InputProductCode = "";
        private Visibility m_genBillVisibility = Visibility.Collapsed;
        private string m_genBillType = "";

        //脚部信息
        public List<SysLog> MSysloglist = new List<SysLog>();//日志
        public List<string> MVDMloglist = new List<string>();//本地数字信息
        /// <summary>
        /// Per its comment, text received from the serial scale is appended here until a reading
        /// can be taken from it.
        /// </summary>
        private string oldvalues = "";//串口秤累积的接收数据
        private System.IO.Ports.SerialPort ElecSerialPort;//串口秤
        /// <summary>
        /// The previous and current weight readings are kept separately so a new reading can be
        /// compared with the last one.
        /// </summary>
        private decimal StartLastWeight;//上次读到的重量
        private decimal StartWeightVal;//本次读到的重量
        private Action<BarCodes> asm;//扫码监听

        /// <summary>
        /// 记录一条操作日志，由日志线程上传
        /// </summary>
        public void AddSysLog(string menuname, string operate)
        {
            // Each call appends one entry with no check for duplicates; the entries stay in memory
            // until the log thread handles them.
            MSysloglist.Add(new SysLog { menuname = menuname, operate = operate });
        }

        /// <summary>
        /// The default port uses the same "NONE" value that the constructor compares against,
        /// ignoring case, to decide whether to open the dish reader.
        /// </summary>
        private string sICDishPort = "NONE";
        private string sICDishBaud = "38400";
        private string sGlobalComRetHexStr = "";
        private string sGlobalPackHexStr = "";
        private string sGlobalStartHexStr = "";
        private string sGlobalMidHexStr = "";
        private string sGlobalEndHexStr = "";
        private string sGlobalNextPackHexStr = "";
        private string sGlobalComRetStr = "";
        public List<string> sListZhiPanNo = new List<string>();
        public BackgroundWorker bwAsyn = new BackgroundWorker();
        /// <summary>
        /// Polls the scale every 0.3 s or every 0.1 s, depending on ElecInitDLL, and only when a
        /// scale is named and GetComWeightMode is not "1".
        /// </summary>
        private DispatcherTimer CountDownTimmer = new DispatcherTimer();
        /// <summary>
        /// Started with a 0.3 s interval only when GetComWeightMode and ElecInitDLL are both "1".
        /// </summary>
        private DispatcherTimer ElecDllCountDownTimmer = new DispatcherTimer();
        /// <summary>
        /// Started with a 0.5 s interval only when mall order fetching is enabled and the install
        /// is not the mini version.
        /// </summary>
        private DispatcherTimer MallOrderFlashTimer = new DispatcherTimer();

        //@加载！
        public ZMmainVeiwModel(Action _actionDo, Action _actionPagecontrolInit, Action _Focus)
        {
            // The three callbacks are only stored here; other members of the class invoke them
            // later.
            _ActionDo = _actionDo;
            _ActionPagecontrolInit = _actionPagecontrolInit;
            _FocuseAction = _Focus;
            // List mode hides the selection grid with Hidden rather than Collapsed, so it keeps
            // its layout space; the more button is collapsed entirely.
            if (Program.systemParam.IsListMode == "1")
            {
                LMGridVisibility = Visibility.Visible;
                SelectGridVisibility = Visibility.Hidden;
                NGBarMoreBtVisibility = Visibility.Collapsed;
            }
            else
            {
                LMGridVisibility = Visibility.Hidden;
                SelectGridVisibility = Visibility.Visible;
                NGBarMoreBtVisibility = Visibility.Visible;
            }
            OEMService.LoadOEM();
            // Fills CommBusiness.systemParam for the current store id; this must happen before the
            // IsOnlinePayway check below reads that object.
            DBBusiness.ParamBusiness.LoadSystemParameter(CommBusiness.GetSID(), CommBusiness.systemParam);
            if (CommBusiness.systemParam.IsOnlinePayway == "1")
            {//如果线上扩展启用,那么系统默认启用扫收款码
                // The override is applied after loading, so a stored SystemAutoScanPayCode value
                // is replaced whenever IsOnlinePayway is "1".
                CommBusiness.systemParam.SystemAutoScanPayCode = "0";
            }
            //@检查并加载并配置叠加器
            if (Program.sysCashBoxScreenParam.VDMDevType.ToLower() != "none")
            {
                // Any device type other than "none", in any letter case, triggers setup. A
                // non-numeric port makes uint.Parse throw; the catch logs it, and construction
                // continues without the overlay device.
                try
                {
                    VDMUtil.Socket_WSAStartup();
                    // Waits 200 ms after socket startup before the SDK is given the device address
                    // and port.
                    System.Threading.Thread.Sleep(200);
                    VDMUtil.initWfSDK(Program.sysCashBoxScreenParam.VDMDevIP, uint.Parse(Program.sysCashBoxScreenParam.VDMDevPort));
                    uint uiline = uint.Parse("16");
                    VDMUtil.WFOSD_setOsdDisplayLineNum(uiline);
                }
                catch
                {
                    Log4NetService.NotesToFile("初始化叠加器异常");
                }
            }
            //@初始化微信刷脸控件
            if (Program.systemParam.StartWXFacePay == "1")
            {
                // The result is kept on Program for other code to check; PayWXTextFlag mirrors it
                // as "1" or "0". When face pay is off, the flag keeps its previous value.
                Program.InitWeiXinFaceService = FaceSwipService.InitFaceSwip();
                if (Program.InitWeiXinFaceService == true)
                {
                    PayWXTextFlag = "1";
                }
                else
                {
                    PayWXTextFlag = "0";
                }
            }
            // Both across-day markers, for sales and for labels, start cleared for this session.
            CommBusiness.bHasAcrossDay = false;
            CommBusiness.bLabelHasAcrossDay = false;
            //@打开电子秤串口
            if (Program.sysElecParam.GetComWeightMode == "1" && Program.sysElecParam.ElecInitDLL == "0" &&
                Program.sysElecParam.ElecName != "NONE") //获取串口串重量方式
            {
                // Reached only when all three conditions hold: GetComWeightMode is "1",
                // ElecInitDLL is "0" and a scale is named. The 100 ms pause gives the port time
                // before the next steps.
                OpenElecPort(Program.sysElecParam.ElecPort, Program.sysElecParam.ElecBaud);
                System.Threading.Thread.Sleep(100);
            }
            //@打开IC读取disk设备
            if (Program.sysCashBoxScreenParam.ICDishPort.ToUpper() != "NONE")
            {
                // The read-label control is shown at width 106 only while a dish reader port is
                // configured; otherwise its width is set to 0.
                ReadLabelVisibility = Visibility.Visible;
                ReadLabelWidth = 106;
                OpenICDishDev(Program.sysCashBoxScreenParam.ICDishPort, Program.sysCashBoxScreenParam.ICDishBaud);
                // Waits 200 ms after opening the reader before sending command 1 to it.
                System.Threading.Thread.Sleep(200);
                SendDishDevCMD(1, "");
            }
            else
            {
                ReadLabelVisibility = Visibility.Collapsed;
                ReadLabelWidth = 0;
            }
            //@初始化乐刷
            LeshuaBusiness.InitServeType();
            //@初始化离线w脱机
            if (Program.systemParam.IsOnline == false)
            {
                // Runs the offline setup only when the system is configured as not online.
                OutlineDo();
            }
            //@加载查询商品信息
            GetAllProduct(true);
            //@获取主单信息
            Master = masterDB.CheckMaster();
            //@若主单为空，则创建一个主单new
            if (Master == null)
            {
                // No stored open sale was found, so a new master is created; the recalculation
                // below then runs on that new master.
                Refreshmaster(null);
            }
            else//@否则读取原有的detial
            {
                // Restores the rows that belong to the stored master's saleid.
                detailList = detaillistToObservableCollection(detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(Master.saleid));
                //@若detail 条数大于0 ，检测是否全部为presentflag==2,若是则变为退货模式,并修改billflag
                if (detailList != null && detailList.Count > 0)
                {
                    // No row with presentflag other than 2 means every row has presentflag 2. For
                    // example, flags 2,2 switch the sale to return mode, while 2,0 leave it
                    // unchanged. The Count > 0 check stops an empty list from matching.
                    if (detailList.FirstOrDefault(c => c.presentflag != 2) == null)
                    {
                        Master.billflag = (int)BillType.退货单;
                        EnumTradeType = tradetype.returntype;
                        // Saves the return bill type to the database as well as to the in-memory
                        // Master, so a later reload sees the same mode.
                        DBBusiness.MasterDBBusiness.UpdateBillflagByMasterID(Master.id, (int)BillType.退货单);
                    }
                }
                //@若billflag==1 ，修改ReReturnBtColor值为2
                if (Master.billflag == (int)BillType.退货单)
                {
                    ReturnBtColor = "2";
                    EnumTradeType = tradetype.returntype;
                }
                //@遍历detiallist ，为productInfo,isMiniver,cookflag,labelflag,SystemStyle赋值
                foreach (t_sale_detail_Model item in detailList)
                {
                    // Product data is looked up again for each row. A product that cannot be found
                    // is replaced by an empty model, so the property reads below do not hit null.
                    item.ProductInfo = ProductBusiness.QueryProduct(item.productid);
                    if (item.ProductInfo == null)
                    {
                        item.ProductInfo = new t_bi_product_Model();
                    }
                    item.isMiniVer = CommBusiness.IsMiniVerion;
                    item.cookflag = item.ProductInfo.cookflag;
                    item.labelflag = item.ProductInfo.labelflag;
                    item.SystemStyle = Program.SystemStyle;
                    //@按系统配置和商品中设置属性 重新取这些信息显示 商品最近一行显示“条码/色码/自编码”信息
                    if (CommBusiness.systemParam.ShowBarColContent == "条码")
                    {
                        item.showbarcolvalue = item.productcode;
                    }
                    if (CommBusiness.systemParam.ShowBarColContent == "色码")
                    {
                        item.showbarcolvalue = item.ProductInfo.colorcode;
                    }
                    if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                    {
                        // The own-code option falls back to the row's productcode when the product
                        // has no code; for example, a blank code shows the barcode instead.
                        if (string.IsNullOrWhiteSpace(item.ProductInfo.code))
                        {
                            item.showbarcolvalue = item.productcode;
                        }
                        else
                        {
                            item.showbarcolvalue = item.ProductInfo.code;
                        }
                    }
                }
            }
            //@计算主单信息
            CalulateMasterTotal();
            //@命令重定向
            NGBarCommand = new DelegateCommand();
            NGBarCommand.ExecuteAction = new Action<object>(NGBarcommand);
            ExitCommand = new DelegateCommand();
            ExitCommand.ExecuteAction = new Action<object>(Exitcommand);
            MinimizedCommand = new DelegateCommand();
            MinimizedCommand.ExecuteAction = new Action<object>(Minimizedcommand);
            ProdctCommand = new DelegateCommand();
            ProdctCommand.ExecuteAction = new Action<object>(Prodctcommand);
            NGBarChangeCommand = new DelegateCommand();
            NGBarChangeCommand.ExecuteAction = new Action<object>(NGBarChangecommand);
            UpPageCommand = new DelegateCommand();
            UpPageCommand.ExecuteAction = new Action<object>(UpPagecommand);
            DownPageCommand = new DelegateCommand();
            DownPageCommand.ExecuteAction = new Action<object>(DownPagecommand);
            DeldetailallCommand = new DelegateCommand();
            DeldetailallCommand.ExecuteAction = new Action<object>(Deldetailallcommand);
            WeighMoreCommand = new DelegateCommand();
            WeighMoreCommand.ExecuteAction = new Action<object>(WeighMorecommand);

            PayCommand = new DelegateCommand(Paycommand);
            WXCommand = new DelegateCommand(WXcommand);

            ZFBCommand = new DelegateCommand(ZFBcommand);
            ZNCPCommand = new DelegateCommand(ZNCPCommandEvent);
            ElecPrnProdctCommand = new DelegateCommand(ElecPrnProdctCommandEvent);
            ElecLogoSetCommand = new DelegateCommand(ElecLogoSetCommandEvent);
            SetCommand = new DelegateCommand(Setcommand);
            ServerLoginCommand = new DelegateCommand(ServerLoginCommandEvent);
            RegisterCommand = new DelegateCommand(Registercommand);
            //@挂单相关
            ReturnBtCommand = new DelegateCommand(ReturnBtcommand);
            ReturnBtLostFocusCommand = new DelegateCommand(ReturnBtLostFocuscommand);
            ProductReturnCommand = new DelegateCommand(ProductReturncommand);
            BillReturnCommand = new DelegateCommand(BillReturncommand);
            ProductScanCodecommand = new DelegateCommand(ActProductScanCode);
            MemberClickCommand = new DelegateCommand(memberClickCommand);
            MemberClearClickCommand = new DelegateCommand(memberClearClickCommand);
            #region 自定义按钮命令绑定
            TakeBillCommand = new DelegateCommand(TakeBillcommand);
            SalesClerkSelectCommand = new DelegateCommand(SalesClerkSelectcommand);
            DelSalesClerkCommand = new DelegateCommand(DelSalesClerkcommand);
            LockScreenCommand = new DelegateCommand(LockScreencommand);
            SelectBatchNoCommand = new DelegateCommand(selectBatchNoCommand);
            CardNumPayCommand = new DelegateCommand(cardNumPayCommand);
            ChangePWDCommand = new DelegateCommand(changePWDCommand);
            MemberLeaveAdd = new DelegateCommand(memberLeaveAdd);
            MemberLeaveDec = new DelegateCommand(memberLeaveDec);
            WeightPrintCommand = new DelegateCommand(WeightPrintCommandEvent);
            MemberPointToCommand = new DelegateCommand(memberPointToCommand);
            ProgramTestClickCommand = new DelegateCommand(ProgramTestClickCommandEvent);
            PracticeSaleCommand = new DelegateCommand(practiceSaleCommand);
            RePrintCommand = new DelegateCommand(rePrintCommand);
            DecTareCommand = new DelegateCommand(ActDecTareCommand);
            ZeroCommand = new DelegateCommand(ActZeroCommand);
            HandDecTareCommand = new DelegateCommand(HandDecTareCommandEvent);
            ReWeightCommand = new DelegateCommand(ReWeightCommandEvent);
            OpenDrawerCommand = new DelegateCommand(OpenDrawerEvent);
            PRePrintCommand = new DelegateCommand(prePrintCommand);
            MidRefundCommand = new DelegateCommand(midRefundCommand);
            BillDiscountCommand = new DelegateCommand(billDiscountCommand);
            DataExchangeCommand = new DelegateCommand(dataExchangeCommand);
            KeyBindingCommand = new DelegateCommand(keyBindingCommand);
            ShortCutKeyButtonCommand = new DelegateCommand(ShortCutKeyButtoncommand);
            BtlmShowKbPopupCommand = new DelegateCommand(BtlmShowKbPopupcommand);
            BtShowKbPopupCommand = new DelegateCommand(BtShowKbPopupcommand);
            FuzzyQueryCommand = new DelegateCommand(FuzzyQuerycommand);
            KeyUpCommand = new DelegateCommand(KeyUpcommand);
            KeyDownCommand = new DelegateCommand(KeyDowncommand);
            F1HelpCommand = new DelegateCommand(F1Helpcommand);
            ChangeOnLineCommand = new DelegateCommand(ChangeOnLinecommand);
            ChangeSaleProductCommand = new DelegateCommand(ChangeSaleProductcommand);
            GetMallOrderCommand = new DelegateCommand(GetMallOrdercommand);
            GenStockInCommand = new DelegateCommand(GenStockIncommand);
            GenKCModifyCommand = new DelegateCommand(GenKCModifycommand);
            InputTableNoCommand = new DelegateCommand(InputTableNoCommandEvent);
            BackSaleCommand = new DelegateCommand(BackSalecommand);
            GenBillCommand = new DelegateCommand(GenBillcommand);
            BusinessCommand = new DelegateCommand(Businesscommand);
            LabelPrintCommand = new DelegateCommand(LabelPrintcommand);
            BarcodeElcCommand = new DelegateCommand(BarcodeElcommand);
            GenPFSellCommand = new DelegateCommand(GenPFSellcommand);
            GenShopApplyCommand = new DelegateCommand(GenShopApplycommand);
            GenByBillCommand = new DelegateCommand(GenByBillcommand);
            ElecWeightPrnCloseCommand = new DelegateCommand(ElecWeightPrnCloseCommandEvent);
            ParamSetBackCommand = new DelegateCommand(ParamSetBackCommandEvent);
            // Runs the weigh-more handler once directly at startup, with no command parameter.
            WeighMorecommand(null);
            #endregion
            //@判断按钮显示
            if (Program.sysElecParam.WeightAuto == "自动" && Program.sysElecParam.ElecName != "NONE")
            {
                IsAMweightVisibility = Visibility.Visible;
            }
            if (Program.sysElecParam.ElecName != "NONE")
            {
                IsDeputyweightVisibility = Visibility.Visible;
            }
            AddNGBarbt();
            //@获取顶部消息
            GetTopMessage();
            #region 时间调度器相关
            //时间
            DateTimedispatcherTimer.Tick += new EventHandler(DateTimedispatcherTimer_Tick);
            // The Tick handler is attached before the timer starts, so the first tick arrives
            // about one second later.
            DateTimedispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            DateTimedispatcherTimer.Start();// 开始计时器
            #endregion
            // For example, a miniverflag of 2 selects the second label; 0 or any other unlisted
            // value uses the default label.
            switch (Program.systemParam.StoreInfo.miniverflag)
            {
                case 1:
                    MiniVerFlagText = "经典版";
                    break;
                case 2:
                    MiniVerFlagText = "尊享版";
                    break;
                default:
                    MiniVerFlagText = "标准版";
                    break;
            }
            #region 后台线程
            //更新线程
            BWUpdateData.WorkerSupportsCancellation = true;
            BWUpdateData.DoWork += new DoWorkEventHandler(BWUpdateData_DoWork);
            BWUpdateData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWUpdateData_RunWorkerCompleted);
            UpLoadBWorker = new BackgroundWorker();
            UpLoadBWorker.DoWork += new DoWorkEventHandler(UpLoadBWorker_DoWork);
            PrnAppLabelBWorker = new BackgroundWorker();
            PrnAppLabelBWorker.DoWork += new DoWorkEventHandler(PrnAppLabelBWorker_DoWork);
            //@自动刷新活动信息
            BWAutoRefreshPromotion = new BackgroundWorker();
            BWAutoRefreshPromotion.DoWork += new DoWorkEventHandler(BWAutoRefreshPromotion_DoWork);
            UpLogWorker = new BackgroundWorker();
            UpLogWorker.DoWork += new DoWorkEventHandler(UpLogWorker_DoWork);
            if (Program.sysCashBoxScreenParam.VDMDevType.ToLower() != "none")
            {
                // The overlay worker is created only under the same device-type check used for the
                // overlay setup above.
                VDMWorker = new BackgroundWorker();
                VDMWorker.DoWork += new DoWorkEventHandler(UpVDMWorker_DoWork);
            }
            #endregion
            PromotionService.LoadPromotion();//@加载活动单
            StoreInfo = Program.systemParam.StoreInfo;//@加载店铺信息
            ScrollShowInfo = Program.sysCashBoxScreenParam.ScrollShowInfo;//@显示商家欢迎信息和客服电话
            // The configured service phone number is shown after a fixed label prefix.
            ServicePhoneInfo = "服务热线：" + Program.sysCashBoxScreenParam.ServicePhone;
            IsDishMemoVer = CommBusiness.IsDishMemoVersion;

            //列表模式
            {
                // The braces only scope retnum. A result of -1 keeps the default bar value; for
                // example, a return of 68 or 72 replaces it.
                int retnum = ComBusinessLayer.BaseBusiness.DBBusiness.GetNGBarParameter(Program.systemParam.IsListMode);
                if (retnum != -1)
                {
                    NGBar = retnum;
                }
                //系统管理员，收营员验证

                ServerLoginVisibility = Program.systemParam.SysUserModel.roleid == "1007" || Program.systemParam.SysUserModel.roleid == "1004" ? Visibility.Collapsed : Visibility.Visible;
                IsFuzzyQuery = ComBusinessLayer.BaseBusiness.DBBusiness.GetFuzzyQueryParameter(Program.systemParam.IsListMode);
            }
            // The path depends on two flags. GetComWeightMode "1" with ElecInitDLL "1" starts the
            // 0.3 s DLL timer, and GetComWeightMode "1" with any other ElecInitDLL starts no
            // timer. With a different GetComWeightMode and a named scale, CountDownTimmer runs at
            // 0.3 s when ElecInitDLL is "1" and at 0.1 s otherwise.
            if (Program.sysElecParam.GetComWeightMode == "1")
            {
                if (Program.sysElecParam.ElecInitDLL == "1") //初始化，加载串口重量读取
                {
                    //电子秤读取
                    ElecDllCountDownTimmer.Tick += new EventHandler(ElecDllCountDownTimmer_Tick);
                    ElecDllCountDownTimmer.Interval = System.TimeSpan.FromSeconds(.3);
                    ElecDllCountDownTimmer.Start();
                }
            }
            else
            {
                if (Program.sysElecParam.ElecName != "NONE") //初始化，加载串口串重量读取
                {
                    if (Program.sysElecParam.ElecInitDLL == "1") //初始化，加载串口串重量读取
                    {
                        //电子秤读取
                        CountDownTimmer.Tick += new EventHandler(CountDownTimmer_Tick);
                        CountDownTimmer.Interval = System.TimeSpan.FromSeconds(.3);
                        CountDownTimmer.Start();
                    }
                    else
                    {
                        //电子秤读取
                        CountDownTimmer.Tick += new EventHandler(CountDownTimmer_Tick);
                        CountDownTimmer.Interval = System.TimeSpan.FromSeconds(0.1);
                        CountDownTimmer.Start();
                    }
                }
            }

            // The ticket title comes from the store name; a blank or whitespace name falls back to
            // the fixed title below.
            OEMService.TicketTitle = CommBusiness.systemParam.StoreInfo.name;
            if (string.IsNullOrWhiteSpace(OEMService.TicketTitle))
            {
                OEMService.TicketTitle = "示例系统";
            }
            CommViewModel.RabbitUpdate(true);
            #region 后台线程

            #region 功能插件后台识别启动
            // Plug-in detection runs on its own STA thread alongside the rest of the constructor.
            // Because it is a background thread, it does not keep the process alive at exit.
            ThreadStart childref = new ThreadStart(() =>
                {
                    CheckPlugIn();
                });
            Thread childThread = new Thread(childref);
            childThread.SetApartmentState(ApartmentState.STA);
            childThread.IsBackground = true;
            childThread.Start();
            try
            {
                // Stamps the print item settings with the current store id; any exception is
                // swallowed so startup continues.
                ComBusinessLayer.BaseBusiness.PrnModelBusiness.UpdatePrintItemSetStoreID(ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.sid);
            }
            catch
            {
            }
            #endregion

            #endregion
            #region 获取设置打印标签的数据，获取前端界面的自动称重

            try
            {
                // The path is built from the process's current working directory, not from the
                // executable's folder.
                DBIniFile AppIni = new DBIniFile(Environment.CurrentDirectory + @"\LabelPrint\LabelSignPrnset.ini");
                // The printer for this label type falls back in order: AndroidPrnName, then
                // PrnName, then the system default printer.
                CommBusiness.sAndroidDeSignRepName = AppIni.ReadString("PrnSet", "PrnAndroidDeSign", @"系统标签1.rmf");
                CommBusiness.sAndroidLabelPrnName = AppIni.ReadString("PrnSet", "AndroidPrnName", "");
                if (string.IsNullOrWhiteSpace(CommBusiness.sAndroidLabelPrnName))
                {
                    CommBusiness.sAndroidLabelPrnName = AppIni.ReadString("PrnSet", "PrnName", PrnModelBusiness.DefaultPrinter());
                }
                // A key that exists but is blank would bypass the read default, so a blank name is
                // reset explicitly.
                if (string.IsNullOrWhiteSpace(CommBusiness.sAndroidDeSignRepName))
                {
                    CommBusiness.sAndroidDeSignRepName = "系统标签1.rmf";
                }

                CommBusiness.sAndroidDeSignPath = Environment.CurrentDirectory + @"\LabelPrint\LabelSign\" + CommBusiness.sAndroidDeSignRepName;

                // This label type reads its template and printer from the same PrnSet section,
                // with the same blank-name reset afterwards.
                CommBusiness.sElecLabelRepName = AppIni.ReadString("PrnSet", "PrnSign", @"标签格式1.xml");
                CommBusiness.sElecLabelPrnName = AppIni.ReadString("PrnSet", "PrnName", PrnModelBusiness.DefaultPrinter());
                if (string.IsNullOrWhiteSpace(CommBusiness.sElecLabelRepName))
                {
                    CommBusiness.sElecLabelRepName = "标签格式1.xml";
                }
                CommBusiness.sElecLabelRepPath = Environment.CurrentDirectory + @"\LabelPrint\LabelSign\" + CommBusiness.sElecLabelRepName;
            }
            catch
            {
                // Any failure in the block, whether in the ini reader or the default printer
                // lookup, resets both template paths. Printer names assigned before the failure
                // keep their values.
                CommBusiness.sAndroidDeSignPath = Environment.CurrentDirectory + @"\LabelPrint\LabelSign\系统标签1.rmf";
                CommBusiness.sElecLabelRepPath = Environment.CurrentDirectory + @"\LabelPrint\LabelSign\标签格式1.xml";
            }

            // Only a non-blank stored value overrides AdvertSetupPlayTime; a missing parameter or
            // a blank value leaves it unchanged.
            t_bi_parameter_Model AdTime = ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.GetParameterWithType(ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(), "advertplaytime", "SysParam", "3000");
            if (AdTime != null && !string.IsNullOrWhiteSpace(AdTime.value))
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.AdvertSetupPlayTime = Convert.ToInt32(AdTime.value);
            }
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachGetMallOrderFlag() == "1" && isMiniVer != "1")
            {
                // The mall button and its 0.5 s flash timer are enabled together, only when the
                // mall order flag is "1" and the install is not the mini version.
                NGBarMallVisibility = Visibility.Visible;
                MallOrderFlashTimer.Tick += new EventHandler(MallOrderFlashTimer_Tick);
                MallOrderFlashTimer.Interval = System.TimeSpan.FromSeconds(.5);
                MallOrderFlashTimer.Start();
            }
            #region 检测电子秤自动称重参数
            // DPI starts at 96 and is then replaced by the screen's DPI, read from a Graphics
            // object for the desktop window handle; the using block disposes that object.
            CommBusiness.GlobaldpiX = 96;
            CommBusiness.GlobaldpiY = 96;
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                CommBusiness.GlobaldpiX = graphics.DpiX;
                CommBusiness.GlobaldpiY = graphics.DpiY;
            }
            CloudVersion = ComBusinessLayer.BaseBusiness.CommBusiness.GetCloudVersion();
            // The flag is true only when the store's auto-login scale print setting is exactly
            // "1".
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetAutoLoginElecPrnExeFlag(ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.sid) == "1")//启动时点击自动称重
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.GlobalAutoStartWeightFlag = true;
            }
            else
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.GlobalAutoStartWeightFlag = false;
            }


            AutoStartdispatcherTimer.Tick += new EventHandler(AutoStartdispatcherTimer_Tick);
            AutoStartdispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            // Together with the next block, the timer starts whenever ServerWeightPrnSet is true,
            // whatever GlobalFirstAutoStartWeightFlag holds; both blocks also hide the back and
            // exit controls.
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GlobalFirstAutoStartWeightFlag && ComBusinessLayer.BaseBusiness.CommBusiness.ServerWeightPrnSet)  //启动时点击自动称重
            {
                ParamSetBackVisibility = Visibility.Visible;
                ZMMainBackVisibility = Visibility.Collapsed;
                BtnExitVisibility = Visibility.Collapsed;
                AutoStartdispatcherTimer.Start();
            }
            if (!ComBusinessLayer.BaseBusiness.CommBusiness.GlobalFirstAutoStartWeightFlag && ComBusinessLayer.BaseBusiness.CommBusiness.ServerWeightPrnSet)  //启动时点击自动称重
            {
                //进入商品小秤界面
                ParamSetBackVisibility = Visibility.Visible;
                ZMMainBackVisibility = Visibility.Collapsed;
                BtnExitVisibility = Visibility.Collapsed;
                AutoStartdispatcherTimer.Start();
            }
            #endregion
            #endregion
            // Set near the end of the constructor, after startup has finished its setup steps.
            ComBusinessLayer.BaseBusiness.CommBusiness.bFirstLoginIn = true;
            //是否显示累计秤
            if (ComBusinessLayer.BaseBusiness.CommBusiness.sysElecParam.WeightAdd == "1")
            {
                AccuWeightSetVisibility = Visibility.Collapsed;
                DecTareWeightSetVisibility = Visibility.Collapsed;
            }
            else
            {
                if (ComBusinessLayer.BaseBusiness.CommBusiness.sysElecParam.ElecName != "NONE")
                {
                    AccuWeightSetVisibility = Visibility.Visible;
                }
                else
                {
                    AccuWeightSetVisibility = Visibility.Collapsed;
                }
                if (ComBusinessLayer.BaseBusiness.CommBusiness.sysElecParam.DecTareWeightMode == "1")
                {
                    DecTareWeightSetVisibility = Visibility.Visible;
                }
                else
                {
                    DecTareWeightSetVisibility = Visibility.Collapsed;
                }
            }
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetPrintSourceQrcode() == "1")
            {
                DeputyQrcodeEvaluateVisibility = Visibility.Visible;
                DeputyEvaluateStoreInfo = new sys_store_Model();
                // The new model from the line above is replaced at once by the DeepClone result
                // taken from Program's store info.
                DeputyEvaluateStoreInfo = Program.systemParam.StoreInfo.DeepClone();
            }
            // Sales clerk setup runs last, after every display flag and device above has been set.
            InitSalesClerk();
        }
    }
}
