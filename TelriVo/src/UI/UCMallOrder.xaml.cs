/*
 * Shows online mall orders as a paged grid of tiles, with the selected order's lines in a detail
 * list, and moves orders through their statuses. Init must run first: it loads parameters, sizes
 * the grid once, loads orders and counts, starts a one-second refresh timer and fetches the mall's
 * open state on a background call. Searches, paging and status buttons all go through
 * RefreshPanel, which filters OrderList into BindMallOrderMasterList and builds one page of tiles.
 * Completed orders (status 5) are fetched from the server page by page for a date range.
 * ConfirmBill and DetectBill push the current order to the server, taking payment or saving a
 * local bill first where needed, and Disposed stops the timer.
 */
using Models.Commands;
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using TelriVo.CommControls.keyboard;
using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Media;
using Lierda.WPFHelper;

namespace TelriVo.UI
{
    /// <summary>
    /// UCMallOrder.xaml 的交互逻辑
    /// </summary>
    public partial class UCMallOrder : BaseUserControl
    {
        #region Datas
        /// <summary>
        /// Search text matched in RefreshPanel against the take code (with a '#' added in front),
        /// the consignee mobile or the flow number; RefreshPanel empties it at the end of every
        /// refresh.
        /// </summary>
        private string m_InputCode = "";
        public string InputCode
        {
            get
            {
                return m_InputCode;
            }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }
        /// <summary>
        /// Per-status order counts filled by RefreshNums; autoRefreshPanel compares the values from
        /// before and after a recount to decide whether the shown list must be reloaded.
        /// </summary>
        private int m_Status1Count = 0;
        virtual public int Status1Count
        {
            get
            {
                return m_Status1Count;
            }
            set
            {
                m_Status1Count = value;
                RaisePropertyChanged("Status1Count");
            }
        }
        private int m_Status2Count = 0;
        virtual public int Status2Count
        {
            get
            {
                return m_Status2Count;
            }
            set
            {
                m_Status2Count = value;
                RaisePropertyChanged("Status2Count");
            }
        }
        private int m_Status3Count = 0;
        virtual public int Status3Count
        {
            get
            {
                return m_Status3Count;
            }
            set
            {
                m_Status3Count = value;
                RaisePropertyChanged("Status3Count");
            }
        }
        private int m_Status4Count = 0;
        virtual public int Status4Count
        {
            get
            {
                return m_Status4Count;
            }
            set
            {
                m_Status4Count = value;
                RaisePropertyChanged("Status4Count");
            }
        }
        private int m_Status6Count = 0;
        virtual public int Status6Count
        {
            get
            {
                return m_Status6Count;
            }
            set
            {
                m_Status6Count = value;
                RaisePropertyChanged("Status6Count");
            }
        }
        /// <summary>
        /// Set true by Init and false by Disposed.
        /// </summary>
        private bool m_ShowCountTips = false;
        virtual public bool ShowCountTips
        {
            get
            {
                return m_ShowCountTips;
            }
            set
            {
                m_ShowCountTips = value;
                RaisePropertyChanged("ShowCountTips");
            }
        }
        /// <summary>
        /// The order whose lines fill detailList and whose IsSelected is true; ConfirmBill,
        /// DetectBill, GenLocalBill and printCommand all act on this order.
        /// </summary>
        private t_mall_order_master_Model m_CurrentMallOrder;
        public t_mall_order_master_Model CurrentMallOrder
        {
            get
            {
                return m_CurrentMallOrder;
            }
            set
            {
                m_CurrentMallOrder = value;
                RaisePropertyChanged("CurrentMallOrder");
            }
        }
        /// <summary>
        /// Refilled in place with Clear and Add when the selection changes, so bindings to the
        /// collection see the new lines without the property being replaced.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<t_mall_order_detail_Model> m_detailList =
            new System.Collections.ObjectModel.ObservableCollection<t_mall_order_detail_Model>();
        public System.Collections.ObjectModel.ObservableCollection<t_mall_order_detail_Model> detailList
        {
            get
            {
                return m_detailList;
            }
            set
            {
                m_detailList = value;
                RaisePropertyChanged("detailList");
            }
        }
        private string m_StoreName = "";
        virtual public string StoreName
        {
            get
            {
                return m_StoreName;
            }
            set
            {
                m_StoreName = value;
                RaisePropertyChanged("StoreName");
            }
        }
        /// <summary>
        /// Toggled by chooseNumKeyboardCommand and set false by the keypad's close and OK keys.
        /// </summary>
        private bool m_ShowNumKeyboard = false;
        public bool ShowNumKeyboard
        {
            get
            {
                return m_ShowNumKeyboard;
            }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }
        /// <summary>
        /// One-based page number. For statuses other than 5 it indexes the local
        /// BindMallOrderMasterList; for status 5 it is sent to the server query.
        /// </summary>
        private int m_prodCurrentPage;
        private int m_prodPageCount;
        /// <summary>
        /// Total number of orders in the current view; for status 5 it comes from the server's
        /// total rather than the page size.
        /// </summary>
        private int m_orderCount;

        /// <summary>
        /// Date range for the completed-order query; Init sets both to today's date.
        /// </summary>
        private DateTime m_StartDate = new DateTime();
        public DateTime StartDate
        {
            get
            {
                return m_StartDate;
            }
            set
            {
                m_StartDate = value;
                RaisePropertyChanged("StartDate");
            }
        }

        private DateTime m_EndDate = new DateTime();
        public DateTime EndDate
        {
            get
            {
                return m_EndDate;
            }
            set
            {
                m_EndDate = value;
                RaisePropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Visible only in the completed-order view (queryFinishionCommand) and collapsed again by
        /// searchCommand.
        /// </summary>
        private Visibility m_ShowDateVisibility = System.Windows.Visibility.Collapsed;
        public Visibility ShowDateVisibility
        {
            get
            {
                return m_ShowDateVisibility;
            }
            set
            {
                m_ShowDateVisibility = value;
                RaisePropertyChanged("ShowDateVisibility");
            }
        }

        public int prodCurrentPage
        {
            get
            {
                return m_prodCurrentPage;
            }
            set
            {
                m_prodCurrentPage = value;
                RaisePropertyChanged("prodCurrentPage");
            }
        }

        public int prodPageCount
        {
            get
            {
                return m_prodPageCount;
            }
            set
            {
                m_prodPageCount = value;
                RaisePropertyChanged("prodPageCount");
            }
        }
        public int orderCount
        {
            get
            {
                return m_orderCount;
            }
            set
            {
                m_orderCount = value;
                RaisePropertyChanged("orderCount");
            }
        }
        /// <summary>
        /// Mirrors the auto-fetch parameter: only the stored value "1" reads as true, and
        /// autoGetClickCommand writes it back as "1" or "0".
        /// </summary>
        private bool m_AutoGetFlag = true;
        public bool AutoGetFlag
        {
            get
            {
                return m_AutoGetFlag;
            }
            set
            {
                m_AutoGetFlag = value;
                RaisePropertyChanged("AutoGetFlag");
            }
        }
        /// <summary>
        /// Print copy count kept as text; printCommand parses it and saves it back to the parameter
        /// before printing.
        /// </summary>
        private string m_SysMallOrderPrnNums = "1";
        public string SysMallOrderPrnNums
        {
            get
            {
                return m_SysMallOrderPrnNums;
            }
            set
            {
                m_SysMallOrderPrnNums = value;
                RaisePropertyChanged("SysMallOrderPrnNums");
            }
        }

        //当前营业状态
        private bool m_MallStatusFlag = false;
        /// <summary>
        /// Also raises MallStatusText because that text is derived from this flag.
        /// </summary>
        public bool MallStatusFlag
        {
            get
            {
                return m_MallStatusFlag;
            }
            set
            {
                m_MallStatusFlag = value;
                RaisePropertyChanged("MallStatusFlag");
                RaisePropertyChanged("MallStatusText");
            }
        }
        private string m_MallStatusText = "";
        /// <summary>
        /// The getter returns text derived from m_MallStatusFlag only; whatever the setter stores
        /// in m_MallStatusText is never read back.
        /// </summary>
        virtual public string MallStatusText
        {
            get
            {
                if (m_MallStatusFlag == false)
                {
                    return "已打烊";
                }
                else
                {
                    return "营业中";
                }

            }
            set
            {
                m_MallStatusText = value;
                RaisePropertyChanged("MallStatusText");
            }
        }
        #endregion

        #region 命令字段
        /// <summary>
        /// Each command is bound to its handler in the constructor.
        /// </summary>
        public DelegateCommand SearchCommand { get; set; } //查询商品
        public DelegateCommand PageUpCommand { get; set; } //上一页
        public DelegateCommand PageDownCommand { get; set; } //下一页
        public DelegateCommand PrintCommand { get; set; } //打印
        public DelegateCommand ALLPrintCommand { get; set; } //一键打印
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }//勾选打开数字键盘
        public DelegateCommand BtCloseCommand { get; set; }//按键盘关闭
        public DelegateCommand ButtonBaseClickCommand { get; set; }//开启数字盘点
        public DelegateCommand QueryFinishionCommand { get; set; }//查询已完成
        public DelegateCommand AutoGetClickCommand { get; set; }//自动拉取订单
        public DelegateCommand UpdateMallCommand { get; set; }//营业状态
        #endregion

        /// <summary>
        /// Tiles per page; InitPageInfo replaces the initial 50 with rowOrderCount * colOrderCount,
        /// and getFinishOrderList uses it as the server page size.
        /// </summary>
        private int goodsOrderCount = 50;
        /// <summary>
        /// rowOrderCount is worked out from the window height in InitShowRows; colOrderCount stays
        /// 1 here, so each row holds one order tile.
        /// </summary>
        public int rowOrderCount = 5;
        public int colOrderCount = 1;
        string buttonBackgroundColor = "#84b7b8";
        string buttonIsPressBackgroundColor = "#00595c";
        /// <summary>
        /// OrderList holds every order from GetOrderList; BindMallOrderMasterList is the filtered,
        /// sorted subset, or the server page for status 5, that the tiles are built from.
        /// </summary>
        List<t_mall_order_master_Model> OrderList = new List<t_mall_order_master_Model>();
        private List<t_mall_order_master_Model> FinishionOrderList = new List<t_mall_order_master_Model>();
        private List<t_mall_order_master_Model> BindMallOrderMasterList = new List<t_mall_order_master_Model>();
        /// <summary>
        /// 0 shows all orders, 1 to 4 and 6 show orders whose orderstatus equals it, and 5 switches
        /// to the server query for completed orders. searchCommand sets it from the pressed
        /// button's Tag.
        /// </summary>
        int SelectOrderStatus = 1;
        /// <summary>
        /// Built by InitMallOrderControls and moved into ShowPanel by ShowMallOorder.
        /// </summary>
        List<UserControl> MProdcutControls;
        /// <summary>
        /// Grid area in pixels set by InitShowRows; queryFinishionCommand lowers panelHeight by 55
        /// and searchCommand sets it back to the full height.
        /// </summary>
        double panelWidth;
        double panelHeight;
        DispatcherTimer timer;

        /// <summary>
        /// Makes the grid sizing and the colour choice run only on the first Init.
        /// </summary>
        bool isInitRows = false;
        t_bi_parameter_Model mallOrderAutoGetParam;//自动拉取商城订单
        t_bi_parameter_Model mallOrderPrnNumsParam;//商城订单打印次数

        /// <summary>
        /// DataContext is this control, so the XAML binds straight to these properties and
        /// commands. ButtonBaseClickCommand and BtCloseCommand share the keypad handler, which acts
        /// on the pressed button's Name or Content.
        /// </summary>
        public UCMallOrder()
        {
            InitializeComponent();
            SearchCommand = new DelegateCommand(searchCommand); //查询商品
            PageUpCommand = new DelegateCommand(pageUpCommand);//上一页
            PageDownCommand = new DelegateCommand(pageDownCommand);//下一页
            PrintCommand = new DelegateCommand(printCommand);//打印

            ALLPrintCommand = new DelegateCommand(aLLPrintCommand);//一键打印
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);//数字键盘
            BtCloseCommand = new DelegateCommand(btCloseCommand);//按键盘关闭
            ButtonBaseClickCommand = new DelegateCommand(btCloseCommand);//开启数字盘点
            QueryFinishionCommand = new DelegateCommand(queryFinishionCommand);//查询已完成订单
            AutoGetClickCommand = new DelegateCommand(autoGetClickCommand);//自动拉取订单
            UpdateMallCommand = new DelegateCommand(updateMallCommand);//营业状态
            this.DataContext = this;
        }
        #region 初始化

        public void Init()
        {
            SelectOrderStatus = 1;
            ShowCountTips = true;
            StartDate = System.DateTime.Now.Date;
            EndDate = System.DateTime.Now.Date;

            //获取参数
            mallOrderAutoGetParam = ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MallOrderAutoGetFlag, "0");
            // Only the exact text "1" turns auto-fetch on; any other stored value reads as off.
            AutoGetFlag = mallOrderAutoGetParam.value == "1" ? true : false;

            mallOrderPrnNumsParam = ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MallOrderPrnNums, "1");
            //获取系统打印参数
            SysMallOrderPrnNums = mallOrderPrnNumsParam.value;

            // InitShowRows reads Program.main's ActualWidth and ActualHeight, so the main window
            // must already be laid out on the first Init or the grid gets sized from zero.
            if (!isInitRows)
            {
                InitShowRows();
                isInitRows = true;

                // Program.SystemStyle chooses the idle and pressed button colours; a style not
                // listed keeps the field initial values.
                switch (Program.SystemStyle)
                {
                    case "1":
                        buttonBackgroundColor = "#84b7b8";
                        buttonIsPressBackgroundColor = "#00595c";
                        break;
                    case "2":
                        buttonBackgroundColor = "#b8cbe0";
                        buttonIsPressBackgroundColor = "#124e94";
                        break;
                    case "3":
                        buttonBackgroundColor = "#D97E93";
                        buttonIsPressBackgroundColor = "#ad3753";
                        break;
                    case "4":
                        buttonBackgroundColor = "#b8d1ab";
                        buttonIsPressBackgroundColor = "#297a00";
                        break;
                    case "5":
                        buttonBackgroundColor = "#FF8DAAF3";
                        buttonIsPressBackgroundColor = "#FF476DD1";
                        break;
                    case "6":
                        buttonBackgroundColor = "#EFA086";
                        buttonIsPressBackgroundColor = "#CB5C21";
                        break;
                    case "99":
                        buttonBackgroundColor = "#FF444757";
                        buttonIsPressBackgroundColor = "#FF476DD1";
                        break;
                }
            }
            // With hardCode true the buttons are recoloured even when this button's Tag matches
            // SelectOrderStatus.
            SetButtonBackgroundColor(btnOrderStatus1, true);

            StoreName = Program.systemParam.StoreInfo.name;

            // Orders and counts are loaded before RefreshPanel, which filters the loaded OrderList
            // and calls InitPageInfo for status 1.
            OrderList = CommBusiness.mallOrderBusuness.GetOrderList();
            RefreshNums();
            RefreshPanel(true);

            // Focus moves to the search box so typed input and Enter reach RetrievalTx_KeyDown.
            RetrievalTx.Focus();
            //开启定时器刷新商城订单状态
            if (timer == null)
            {
                // The timer and its Tick handler are created only once, so repeated Init calls do
                // not stack handlers; Start restarts it after Disposed has stopped it.
                timer = new DispatcherTimer();
                timer.Tick += new EventHandler(timer_Tick);
                timer.Interval = new TimeSpan(0, 0, 1);//（执行时间间隔）1秒
            }
            timer.Start();

            //加载商户状态
            GetMallStatusHander handerSync = new GetMallStatusHander(getMallStatus);
            // BeginInvoke on a delegate runs getMallStatus on a thread-pool thread so the server
            // call does not block the UI. This asynchronous delegate call, and the Remoting
            // AsyncResult cast in the callback, exist only on .NET Framework.
            handerSync.BeginInvoke(new AsyncCallback(getMallStatusCallBack), null);
        }

        /// <summary>
        /// DispatcherTimer raises Tick on the UI thread, so the per-status count queries in
        /// autoRefreshPanel run synchronously on it every second.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            autoRefreshPanel();
        }

        #region 后台读取异步事件
        //后台异步方法委托
        private delegate BusunessResult GetMallStatusHander();

        /// <summary>
        /// 获取商城营业状态
        /// </summary>
        /// <returns></returns>
        private BusunessResult getMallStatus()
        {
            return CommBusiness.mallOrderBusuness.GetMallStatus();
        }
        /// <summary>
        /// Runs on the worker thread. EndInvoke rethrows anything getMallStatus threw; such errors
        /// are logged and leave MallStatusFlag unchanged. The result is applied through
        /// Dispatcher.BeginInvoke because message boxes and bound properties must be touched on the
        /// UI thread.
        /// </summary>
        private void getMallStatusCallBack(IAsyncResult result)
        {
            //获取委托对象实例
            GetMallStatusHander asyncDelegate = (GetMallStatusHander)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate;

            BusunessResult br;
            try
            {
                br = asyncDelegate.EndInvoke(result);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("GetMallStatus " + ex.Message);
                return;
            }

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (br.Success == false)
                {
                    CMessageBox.Show(br.Message);
                    return;
                }
                // An iRetValue of 1 means open; any other value means closed.
                MallStatusFlag = (br.iRetValue == 1) ? true : false;
            }));
        }
        #endregion

        /// <summary>
        /// Takes a snapshot of the counts, recounts, and reloads the list only when the count of
        /// the shown status changed. Example: status 1 is shown with 3 orders and a new one
        /// arrives, so Status1Count becomes 4 and the list reloads; if a status 2 order arrives
        /// instead, only the counters change. Views 0 and 5 never reload here, and an order change
        /// that leaves the counts equal is not picked up.
        /// </summary>
        private void autoRefreshPanel()
        {
            int oldStatus1Count = Status1Count;
            int oldStatus2Count = Status2Count;
            int oldStatus3Count = Status3Count;
            int oldStatus4Count = Status4Count;
            int oldStatus6Count = Status6Count;

            RefreshNums();

            bool freshFlag = false;

            if (oldStatus1Count != Status1Count)
            {
                if (SelectOrderStatus == 1)
                {
                    freshFlag = true;
                }
            }

            if (oldStatus2Count != Status2Count)
            {
                if (SelectOrderStatus == 2)
                {
                    freshFlag = true;
                }
            }

            if (oldStatus3Count != Status3Count)
            {
                if (SelectOrderStatus == 3)
                {
                    freshFlag = true;
                }
            }

            if (oldStatus4Count != Status4Count)
            {
                if (SelectOrderStatus == 4)
                {
                    freshFlag = true;
                }
            }

            if (oldStatus6Count != Status6Count)
            {
                if (SelectOrderStatus == 6)
                {
                    freshFlag = true;
                }
            }

            if (freshFlag)
            {
                // The reload goes back to page 1 and selects the first order, because RefreshPanel
                // runs InitPageInfo and the selection step again.
                OrderList = CommBusiness.mallOrderBusuness.GetOrderList();
                RefreshPanel();
            }
        }

        /// <summary>
        /// 刷新订单统计
        /// </summary>
        private void RefreshNums()
        {
            // Five separate count queries; completed orders (status 5) have no counter here.
            Status1Count = CommBusiness.mallOrderBusuness.GetStatusNums(1);
            Status2Count = CommBusiness.mallOrderBusuness.GetStatusNums(2);
            Status3Count = CommBusiness.mallOrderBusuness.GetStatusNums(3);
            Status4Count = CommBusiness.mallOrderBusuness.GetStatusNums(4);
            Status6Count = CommBusiness.mallOrderBusuness.GetStatusNums(6);
        }

        /// <summary>
        /// 初始化商城订单显示行列数
        /// </summary>
        private void InitShowRows()
        {
            // Each order row gets 118 pixels. Example: a main window 1080 high gives 874 usable,
            // and (int)874 / 118 = 7 rows. Width drops 68 when NGBar is nonzero, then 10 + 365
            // more; a 1920-wide window with NGBar 0 gives a panelWidth of 1545.
            int oneRowHeght = 118;

            double panalWidth = Program.zmmainVeiwModel.NGBar == 0 ? Program.main.ActualWidth : Program.main.ActualWidth - 68;
            double panalHeight = Program.main.ActualHeight - 206;
            
            rowOrderCount = (int)panalHeight / oneRowHeght;

            panelWidth = panalWidth - 10 - 365;
            panelHeight = panalHeight;

            SeviceLayer.Log4NetService.NotesToFile("panelWidth=" + panelWidth.ToString());
            SeviceLayer.Log4NetService.NotesToFile("panelHeight=" + panelHeight.ToString());
        }

        /// <summary>
        /// 根据订单+订单详情更新显示
        /// </summary>
        /// <param name="getData"></param>
        private void RefreshPanel(bool getData = true)
        {
            // With getData false only the tiles for prodCurrentPage are rebuilt from the existing
            // BindMallOrderMasterList; the filtering, sorting, page reset and selection steps are
            // skipped.
            if (getData)
            {
                InputCode = InputCode.Trim();
                if (this.SelectOrderStatus == 5)
                {
                    // Status 5 fetches just the current page from the server; getFinishOrderList
                    // sets orderCount and prodPageCount itself, so InitPageInfo is skipped and
                    // prodCurrentPage is kept.
                    BindMallOrderMasterList = getFinishOrderList();
                }
                else
                {
                    if (this.SelectOrderStatus == 0)
                    {
                        // Status 0 uses the OrderList instance directly rather than a copy.
                        BindMallOrderMasterList = OrderList;
                    }
                    else
                    {
                        BindMallOrderMasterList = OrderList.Where(c => c.orderstatus == this.SelectOrderStatus).ToList();
                    }

                    // The search narrows the list only when it matches something; a code with no
                    // match leaves every order of the status shown. Example: InputCode "12"
                    // matches takecode "#12", a consigneemobile of "12" or a flowno of "12".
                    if (!string.IsNullOrWhiteSpace(InputCode))
                    {
                        string takecode = "#" + InputCode;
                        if (BindMallOrderMasterList.Where(c => c.takecode == takecode
                            || c.consigneemobile == InputCode || c.flowno == InputCode).Count() > 0)
                        {
                            this.BindMallOrderMasterList = BindMallOrderMasterList.Where(c => c.takecode == takecode
                            || c.consigneemobile == InputCode || c.flowno == InputCode).ToList();
                        }
                    }

                    // For statuses 1 and 3 urgent orders come first, newest first within each
                    // urgentstatus value; other statuses keep the order GetOrderList returned.
                    if (SelectOrderStatus == 1 || SelectOrderStatus == 3)
                    {
                        BindMallOrderMasterList = BindMallOrderMasterList.OrderByDescending(c => c.urgentstatus)//急单先排序
                                                    .ThenByDescending(c => c.createtime).ToList();
                    }
                    orderCount = this.BindMallOrderMasterList.Count;
                    InitPageInfo();
                }

                // When the new list is empty, CurrentMallOrder and detailList keep the previous
                // order's values; only its IsSelected flag is cleared.
                if (this.CurrentMallOrder != null)
                {
                    CurrentMallOrder.IsSelected = false;
                }
                if (BindMallOrderMasterList.Count > 0)
                {
                    this.CurrentMallOrder = this.BindMallOrderMasterList[0];
                    CurrentMallOrder.IsSelected = true;
                    detailList.Clear();
                    CurrentMallOrder.detailList.ForEach(x =>
                    {
                        this.detailList.Add(x);
                    });
                }
            }
            // InitMallOrderControls recomputes its startIndex parameter from prodCurrentPage, so
            // the page shown depends only on prodCurrentPage and not on the value passed here.
            InitMallOrderControls(startIndex, goodsOrderCount);
            ShowMallOorder();
            // Counts are refreshed and InputCode emptied after every refresh, so each search
            // applies once; the next refresh shows the whole status again.
            RefreshNums();
            InputCode = "";
        }

        /// <summary>
        /// 初始化商品分页信息
        /// </summary>
        private void InitPageInfo()
        {
            // Example: 23 orders with 5 rows and 1 column give 5 per page, so 23 / 5 = 4 full
            // pages plus 1 for the remainder of 3, 5 pages in all. With no orders prodPageCount is
            // 0 and paging down does nothing.
            goodsOrderCount = rowOrderCount * colOrderCount;
            prodCurrentPage = 1;
            prodPageCount = this.BindMallOrderMasterList.Count / goodsOrderCount + (this.BindMallOrderMasterList.Count % goodsOrderCount == 0 ? 0 : 1);
        }

        int startIndex = 0;
        /// <summary> 
        /// 按搜索结果创建商品控件，到商品集合 
        /// </summary> 
        public void InitMallOrderControls(int startIndex, int goodscount)
        {
            MProdcutControls = new List<UserControl>();

            //更新订单模板尺寸
            double mWith = panelWidth;
            int columns = colOrderCount;
            double iWidth = (mWith - (double)0) / (double)columns;
            this.ShowPanel.ItemWidth = mWith / columns;

            int rows = rowOrderCount;
            double mHeight = panelHeight;
            double iHeight = (mHeight - (double)0) / (double)rows;
            this.ShowPanel.ItemHeight = mHeight / rows;

            if (SelectOrderStatus == 5)
            {
                startIndex = 0;
            }
            else
            {
                if (this.prodCurrentPage == 1)
                {
                    startIndex = 0;
                }
                else
                {
                    startIndex = (this.prodCurrentPage - 1) * goodscount;
                }
            }

            for (int i = startIndex; i < (startIndex + goodscount) && i < this.BindMallOrderMasterList.Count; i++)
            {
                UserControl mc = new UserControl();
                mc.Content = this.BindMallOrderMasterList[i];
                mc.ToolTip = this.BindMallOrderMasterList[i].billno;
                // FindResource throws if no MallOrderTemplate resource can be found from this
                // control.
                mc.ContentTemplate = this.FindResource("MallOrderTemplate") as DataTemplate;
                mc.Width = iWidth;
                mc.Height = iHeight;
                mc.MouseLeftButtonUp += new MouseButtonEventHandler(MallOrder_MouseLeftButtonUp);
                MProdcutControls.Add(mc);
            }
        }

        /// <summary>
        /// 显示商城订单
        /// </summary>
        public void ShowMallOorder()
        {
            // Replaces every tile in ShowPanel with the list built by InitMallOrderControls, so
            // InitMallOrderControls must run first.
            this.ShowPanel.Children.Clear();
            foreach (UserControl mc in MProdcutControls)
            {
                this.ShowPanel.Children.Add(mc);
            }
        }
        #endregion
        /// <summary>
        /// 商城订单点击一遍切换
        /// </summary>
        public void MallOrder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The tile's Content is the order model set in InitMallOrderControls; selecting it
            // uses the same deselect, select and detail refill steps as RefreshPanel.
            t_mall_order_master_Model master = (t_mall_order_master_Model)((UserControl)sender).Content;
            if (this.CurrentMallOrder != null)
            {
                CurrentMallOrder.IsSelected = false;
            }
            CurrentMallOrder = master;
            CurrentMallOrder.IsSelected = true;
            detailList.Clear();
            CurrentMallOrder.detailList.ForEach(x =>
            {
                this.detailList.Add(x);
            });
        }

        /// <summary>
        /// For status 5 the new page has to come from the server, so the data is fetched again;
        /// other statuses only rebuild tiles from the list already held. RefreshPanel empties
        /// InputCode, so later page requests in the completed view are sent without a search code.
        /// </summary>
        private void pageUpCommand(object obj)
        {
            if (prodCurrentPage > 1)
            {
                prodCurrentPage--;
                if (SelectOrderStatus == 5)
                {
                    this.RefreshPanel(true);
                }
                else
                {
                    this.RefreshPanel(false);
                }
            }
        }

        private void pageDownCommand(object obj)
        {
            if (prodCurrentPage < prodPageCount)
            {
                prodCurrentPage++;
                if (SelectOrderStatus == 5)
                {
                    this.RefreshPanel(true);
                }
                else
                {
                    this.RefreshPanel(false);
                }
            }
        }

        /// <summary>
        /// The status comes from the button's Tag, which int.Parse turns into SelectOrderStatus.
        /// SetButtonBackgroundColor runs before SelectOrderStatus changes, so pressing the button
        /// that is already active changes no colours. Any status other than 5 restores the full
        /// panel height, hides the date row and reloads from GetOrderList.
        /// </summary>
        private void searchCommand(object obj)
        {
            Button btn = (Button)obj;
            if (btn == null)
            {
                return;
            }
            SetButtonBackgroundColor(btn);
            this.SelectOrderStatus = int.Parse(btn.Tag.ToString());
            if (this.SelectOrderStatus == 5)
            {
                this.queryFinishionCommand(null);
                return;
            }

            panelHeight = Program.main.ActualHeight - 206;
            this.ShowDateVisibility = System.Windows.Visibility.Collapsed;

            OrderList = CommBusiness.mallOrderBusuness.GetOrderList();
            RefreshPanel();
        }

        /// <summary>
        /// 几个状态按钮的背景色修改
        /// </summary>
        /// <param name="button"></param>
        private void SetButtonBackgroundColor(Button button, bool hardCode = false)
        {
            // Recolours only when the button's Tag differs from SelectOrderStatus, or when
            // hardCode is true. All seven listed status buttons get the idle colour and a black
            // label, or white when IsMiniVerion is "1"; the pressed button then gets the pressed
            // colour and white text.
            if (button != null)
            {
                Brush background = (new BrushConverter().ConvertFromString(this.buttonBackgroundColor) as Brush);
                SolidColorBrush wordBrush = new SolidColorBrush(Colors.Black);
                if (CommBusiness.IsMiniVerion == "1")
                {
                    wordBrush = new SolidColorBrush(Colors.White);
                }
                if (button.Tag.ToString() != this.SelectOrderStatus.ToString() || hardCode)
                {
                    this.btnOrderAll.Background = background;
                    this.btnOrderStatus1.Background = background;
                    this.btnOrderStatus2.Background = background;
                    this.btnOrderStatus3.Background = background;
                    this.btnOrderStatus4.Background = background;
                    this.btnOrderStatus5.Background = background;
                    this.btnOrderStatus7.Background = background;

                    this.btnOrderAll.Foreground = wordBrush;
                    this.btnOrderStatus1.Foreground = wordBrush;
                    this.btnOrderStatus2.Foreground = wordBrush;
                    this.btnOrderStatus3.Foreground = wordBrush;
                    this.btnOrderStatus4.Foreground = wordBrush;
                    this.btnOrderStatus5.Foreground = wordBrush;
                    this.btnOrderStatus7.Foreground = wordBrush;

                    button.Background = (new BrushConverter().ConvertFromString(this.buttonIsPressBackgroundColor) as Brush);
                    button.Foreground = new SolidColorBrush(Colors.White);
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Disposed()
        {
            if (this.timer != null)
            {
                this.timer.Stop();
            }

            ShowCountTips = false;
            ShowNumKeyboard = false;
            this.ShowPanel.Children.Clear();
            FinishionOrderList.Clear();
            BindMallOrderMasterList.Clear();
        }



        /// <summary>
        /// Enter goes back to page 1 and reruns the full filter with the typed InputCode.
        /// </summary>
        private void RetrievalTx_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    {
                        this.prodCurrentPage = 1;
                        this.RefreshPanel(true);
                        InputCode = "";
                        break;
                    }
            }
        }

        /// <summary>
        /// The copy count must parse as an integer, and it is saved to the parameter before the
        /// selection is checked, so it is stored even when no order is selected. Each copy prints a
        /// deep clone of CurrentMallOrder and waits 100 ms on the calling thread; "2" prints twice
        /// and blocks for about 200 ms, while 0 or a negative count prints nothing. The obj
        /// argument is not used.
        /// </summary>
        private void printCommand(object obj)
        {
            int prnNums;
            if (!int.TryParse(SysMallOrderPrnNums, out prnNums))
            {
                CMessageBox.Show("打印份数无效");
                return;
            }
            mallOrderPrnNumsParam.code = Constants.MallOrderPrnNums;
            mallOrderPrnNumsParam.value = SysMallOrderPrnNums;
            DBBusiness.ParamBusiness.UpdateParameter(mallOrderPrnNumsParam);

            if (CurrentMallOrder == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            for (int i = 0; i < int.Parse(mallOrderPrnNumsParam.value); i++)
            {
                CommBusiness.mallOrderBusuness.PrintOrder(CurrentMallOrder.DeepClone());
                System.Threading.Thread.Sleep(100);
            }
        }


        /// <summary>
        /// 一健打印
        /// </summary>
        /// <param name="obj"></param>
        private void aLLPrintCommand(object obj)
        {
        }

        /// <summary>
        /// 控制数字键盘
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            // Flips the keypad's visibility.
            ShowNumKeyboard = !ShowNumKeyboard;
        }
        /// <summary>
        /// 数字键盘按键处理
        /// </summary>
        /// <param name="obj"></param>
        private void btCloseCommand(object obj)
        {
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    InputCode = "";
                    ShowNumKeyboard = false;
                }
                else if (btn.Name == "keyOk")
                {
                    this.RefreshPanel(true);
                    InputCode = "";
                    ShowNumKeyboard = false;
                }
                else if (btn.Name == "keyBackspace")
                {
                    // Removes the last character, or empties the box when one character or fewer
                    // is left, then puts the caret at the end.
                    if (RetrievalTx.Text.Length > 1)
                    {
                        RetrievalTx.Text = RetrievalTx.Text.Substring(0, RetrievalTx.Text.Length - 1);
                    }
                    else
                    {
                        RetrievalTx.Text = string.Empty;
                    }
                    RetrievalTx.Focus();
                    RetrievalTx.SelectionStart = RetrievalTx.Text.Length;
                }
                else
                {
                    
                    // Allows at most one '.' and one '-'; for example, pressing '.' when the text
                    // is "1.5" does nothing.
                    if (btn.Content.ToString().ToCharArray().Contains('.') && RetrievalTx.Text != null && RetrievalTx.Text.ToCharArray().Contains('.'))
                    {
                        return;
                    }
                    if (btn.Content.ToString().ToCharArray().Contains('-') && RetrievalTx.Text != null && RetrievalTx.Text.ToCharArray().Contains('-'))
                    {
                        return;
                    }

                    // When any text is selected, the whole box is replaced, not only the
                    // selection.
                    if (!string.IsNullOrWhiteSpace(RetrievalTx.SelectedText))
                    {
                        RetrievalTx.Text = "";
                    }
                    RetrievalTx.Text += btn.Content.ToString();                    

                    // After a '.' key the box is not refocused and the caret is left where it was.
                    if (!btn.Content.ToString().ToCharArray().Contains('.'))
                    {
                        RetrievalTx.Focus();
                        RetrievalTx.SelectionStart = RetrievalTx.Text.Length;
                    }
                }
            }
        }
        #region 商城订单的业务处理
        /// <summary>
        /// 确认
        /// </summary>
        public void ConfirmBill()
        {
            // Every status change here needs the server, so nothing happens while offline.
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (CurrentMallOrder == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            string msgText = "";
            int newOrderStatus = 0;
            string flowno = CurrentMallOrder.flownoFormat;
            // newOrderStatus is the code passed to UpdateStatus, not always the next orderstatus:
            // 1 means accept, 2 goes to 4, 3 goes to 3 with delivery details, 4 goes to 5 and 6
            // means approve cancel. The order's real new status is read from the server reply
            // afterwards.
            switch (CurrentMallOrder.orderstatus)
            {
                case 1://待接单
                    newOrderStatus = 1;
                    msgText = flowno + " 订单是否确认【接单】？";
                    break;
                case 2://待取货
                    newOrderStatus = 4;
                    // For cash-on-delivery orders the payment dialog replaces the confirm box:
                    // msgText stays empty, and a negative CODPay result stops before any status
                    // change.
                    if (CurrentMallOrder.payoption == 2)
                    {
                        //新增货到付款
                        if (this.CODPay(CurrentMallOrder, 1) < 0)
                        {
                            return;
                        }
                    }
                    else
                    {
                        msgText = flowno + " 订单是否确认【取货】？";
                    }
                    break;
                case 3://待配送
                    newOrderStatus = 3;
                    msgText = flowno + " 订单是否确认【配送】？";
                    break;
                case 4://配送中
                    newOrderStatus = 5;
                    if (CurrentMallOrder.payoption == 2)
                    {
                        //新增货到付款
                        if (this.CODPay(CurrentMallOrder, 0) < 0)
                        {
                            return;
                        }
                    }
                    else
                    {
                        msgText = flowno + " 订单是否确认【配送完成】？";
                    }
                    break;
                case 6://待取消
                    newOrderStatus = 6;
                    msgText = flowno + " 订单【同意】取消取单？";
                    break;
                //不允许操作的订单状态列出
                case 5:
                // Completed orders and unknown statuses return without a message.
                default:
                    return;
            }

            Dictionary<string, object> attrs = new Dictionary<string, object>();
            if (!string.IsNullOrWhiteSpace(msgText))
            {
                // Delivery needs express details from the MallOrderDelivery dialog instead of a
                // confirm box. Only a false result cancels; a null result goes on and reads the
                // dialog's view model as it is.
                if (newOrderStatus == 3) //配送要有配送信息
                {
                    MallOrderDelivery delivery = new MallOrderDelivery(CurrentMallOrder.addressNew);
                    bool? bRef;
                    bRef = delivery.ShowDialog();
                    if (bRef == false)
                    {
                        return;
                    }

                    MallOrderDeliveryViewModel mddvm = (MallOrderDeliveryViewModel)delivery.DataContext;

                    attrs.Add("expressid", mddvm.expressid);
                    attrs.Add("expressno", mddvm.expressno);
                }
                else if (CMessageBox.Show(msgText, CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
                {
                    return;
                }
            }

            //线下收款+生成本地订单
            if (newOrderStatus == 1)
            {
                // Accepting saves and prints a local bill through GenLocalBill before the server
                // is told; a negative result stops the acceptance.
                if (GenLocalBill() < 0)
                {
                    return;
                }
            }
            else if (newOrderStatus == 6)//如果订单已同意取消
            {
                // Approving a cancel asks a second time, because paid amounts are refunded to the
                // original payment.
                if (CMessageBox.Show("同意退单已支付金额会原路退回" + "\r\n" + "是否继续？", CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
                {
                    return;
                }
            }

            BusunessResult br = CommBusiness.mallOrderBusuness.UpdateStatus(CurrentMallOrder, newOrderStatus, attrs);

            if (br.Success == false)
            {
                CMessageBox.Show(br.Message);
                return;
            }

            // On success the status and express fields are copied from the server's returned order
            // into the selected instance, so the tile and detail bindings show the new values.
            t_mall_order_master_Model newMaster = (t_mall_order_master_Model)br.Data;
            CurrentMallOrder.orderstatus = newMaster.orderstatus;
            CurrentMallOrder.expressid = newMaster.expressid;
            CurrentMallOrder.expressname = newMaster.expressname;
            CurrentMallOrder.expressno = newMaster.expressno;

            // Recounts and reloads the list if the shown status's count changed, for example when
            // an accepted order leaves status 1.
            autoRefreshPanel();

            CMessageBox.ShowOK(Constants.OperSuccessfully);
        }

        /// <summary>
        /// Returns 1 when a local bill already exists for this bill number, so a repeated
        /// acceptance only resends the status change without saving or printing again. It returns
        /// -1 when the order has no lines, has no payment records while not cash on delivery, or
        /// the local save fails. Cash-on-delivery orders are not saved here; CODPay saves them when
        /// payment is taken.
        /// </summary>
        private int GenLocalBill()
        {
            if (CommBusiness.mallOrderBusuness.getLocalBillCount(CurrentMallOrder.billno) > 0)
            {
                Log4NetService.NotesToFile("订单[" + CurrentMallOrder.billno + "]\r\n已接单,状态为[" + CurrentMallOrder.orderstatusText + "], 准备再次调用状态变更...");
                return 1;
            }

            if (CurrentMallOrder.detailList == null || CurrentMallOrder.detailList.Count <= 0)
            {
                CMessageBox.Show("订单[" + this.CurrentMallOrder.billno + "]\r\n明细商品无效,不能接单\r\n请试试手动交换数据");
                return -1;
            }
            bool bRef = false;
            if (CurrentMallOrder.payoption == 2)
            {
                //货到付款订单直接返回成功
                bRef = true;
            }
            else
            {
                if (CurrentMallOrder.payList == null || CurrentMallOrder.payList.Count <= 0)
                {
                    CMessageBox.Show("订单[" + this.CurrentMallOrder.billno + "]\r\n无付款记录,不能接单\r\n请试试手动交换数据");
                    return -1;
                }
                else
                {
                    //生成本地订单
                    if (CommBusiness.mallOrderBusuness.SaveBill(CurrentMallOrder, null) > 0)
                    {
                        bRef = true;
                        // A saved bill starts the upload worker.
                        Program.zmmainVeiwModel.RunUpLoadBWorker();//调度订单上传
                    }
                    else
                    {
                        CMessageBox.Show("保存本地订单失败，接单失败");
                        return -1;
                    }
                }
            }

            if (bRef)
            {
                // printCommand prints CurrentMallOrder using the stored copy count; the order
                // passed in is not used.
                this.printCommand(CurrentMallOrder);
            }

            return 1;
        }

        /// <summary>
        /// 拒绝接订单
        /// </summary>
        public void DetectBill()
        {
            if (CurrentMallOrder == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }

            int newOrderStatus = 0;
            string msgText = "";
            string flowno = CurrentMallOrder.flownoFormat;
            switch (CurrentMallOrder.orderstatus)
            {
                case 1://待接单
                    newOrderStatus = 2;
                    msgText = flowno + " 订单是否确认【不接单】？";
                    break;
                case 6://待取消
                    newOrderStatus = 7;
                    msgText = flowno + " 订单【不同意】取消取单？";
                    break;
                //不允许操作的订单状态列出 
                default:
                    return;
            }

            if (CMessageBox.Show(msgText, CMessageBoxButton.OKCancel) == CMessageBoxResult.Cancel)
            {
                return;
            }
            BusunessResult br = CommBusiness.mallOrderBusuness.UpdateStatus(CurrentMallOrder, newOrderStatus);

            if (br.Success == false)
            {
                CMessageBox.Show(br.Message);
                return;
            }

            t_mall_order_master_Model newMaster = (t_mall_order_master_Model)br.Data;
            // Only orderstatus is copied back here, since a rejection carries no express details.
            CurrentMallOrder.orderstatus = newMaster.orderstatus;

            autoRefreshPanel();

            CMessageBox.ShowOK(Constants.OperSuccessfully);
        }

        /// <summary>
        /// 查询已完成的订单
        /// </summary>
        /// <param name="obj"></param>
        private void queryFinishionCommand(object obj)
        {
            // The panel loses 55 pixels for the date row while the row count stays the same, so
            // tiles get shorter: 819 / 7 is 117 pixels, against 874 / 7.
            panelHeight = Program.main.ActualHeight - 206 - 55;//+ 55 定时查询已完成修改panel尺寸为布局
            this.ShowDateVisibility = System.Windows.Visibility.Visible;

            this.SelectOrderStatus = 5;
            this.prodCurrentPage = 1;
            this.RefreshPanel(true);
        }

        /// <summary>
        /// 查询完成订单
        /// </summary>
        /// <returns></returns>
        private List<t_mall_order_master_Model> getFinishOrderList()
        {
            // This local list has the same name as the class field and is the only list the method
            // fills and returns.
            List<t_mall_order_master_Model> FinishionOrderList = new List<t_mall_order_master_Model>();

            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return FinishionOrderList;
            }

            BusunessResult br = CommBusiness.mallOrderBusuness.QueryFinishOrder(StartDate, EndDate, prodCurrentPage, goodsOrderCount, InputCode);
            if (br.Success == false)
            {
                CMessageBox.Show(br.Message);
                return FinishionOrderList;
            }

            object[] retData = br.ArrayData;
            orderCount = (int)retData[0];
            FinishionOrderList = (List<t_mall_order_master_Model>)retData[1];

            prodPageCount = orderCount / goodsOrderCount + (orderCount % goodsOrderCount == 0 ? 0 : 1);

            return FinishionOrderList;
        }

        /// <summary>
        /// 商城取购设置
        /// </summary>
        /// <param name="obj"></param>
        private void autoGetClickCommand(object obj)
        {
            try
            {
                mallOrderAutoGetParam.value = AutoGetFlag ? "1" : "0";
                DBBusiness.ParamBusiness.UpdateParameter(mallOrderAutoGetParam);

                CommBusiness.MachGetMallOrderAuto = mallOrderAutoGetParam.value;

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 货到付款收款
        /// </summary>
        /// <param name="type">0-送达 1-取货</param>
        /// <returns></returns>
        private int CODPay(t_mall_order_master_Model master, int type)
        {
            if (CommBusiness.mallOrderBusuness.getLocalBillCount(master.billno) > 0)
            {
                Log4NetService.NotesToFile("商城订单" + master.billno + "，已收款, 准备再次调用状态变更...");
                return 1;
            }
            decimal PayAmt = master.payableamt;
            SelectPayway sp = new SelectPayway(PayAmt, type);
            bool? bRef;
            bRef = sp.ShowDialog();
            // Only an explicit false cancels; a null dialog result goes on to read the chosen
            // payment method.
            if (bRef == false)
            {
                return -1;
            }

            SelectPaywayViewModel spvm = (SelectPaywayViewModel)sp.DataContext;
            PaywayinfoModel Payway = spvm.CurrentPayway;
            if (Payway == null)
            {
                Log4NetService.NotesToFile("商城订单" + master.billno + "，CODPay 支付币种无效");
                return -1;
            }

            //会员卡刷卡
            if (FinalyPay(Payway, PayAmt, master.billno) < 0)
            {
                return -1;
            }
            // After a member card payment the payer's vip id, number and name are taken from the
            // last member payment and stored with the payment record.
            if (Payway.code == Constants.PAY_MEMBERCARD)
            {
                t_vip_info_Model vim = TelriVo.ViewModels.CommViewModel.GetLastMemberPayInfo();
                if (vim != null)
                {
                    Payway.vipid = vim.vipid;
                    Payway.vipno = vim.vipno;
                    Payway.vipname = vim.vipname;
                }
            }
            Payway.payamt = PayAmt;

            if (CommBusiness.mallOrderBusuness.SaveBill(master, Payway) > 0)
            {
                Program.zmmainVeiwModel.RunUpLoadBWorker();//调度订单上传
            }
            else
            {
                CMessageBox.Show("保存本地订单失败，收款失败");
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// 刷卡支付
        /// </summary>
        /// <param name="Payway"></param>
        /// <param name="PayAmt"></param>
        /// <returns></returns>
        private int FinalyPay(PaywayinfoModel Payway, decimal PayAmt, string BillNo)
        {
            // Codes "03" and "04" go through CommWechatPay and "02" through CommMemberPay; any
            // other code returns 1 without a device step.
            switch (Payway.code)
            {
                case "03":
                case "04":
                    if (!CommViewModel.CommWechatPay(Payway, PayAmt, BillNo))
                    {
                        return -1;
                    }
                    break;
                case "02":
                    if (!CommViewModel.CommMemberPay(Payway, PayAmt, BillNo))
                    {
                        return -1;
                    }
                    break;
            }

            return 1;
        }
        #endregion

        #region 基础设置
        /// <summary>
        /// 勾选营业状态
        /// </summary>
        /// <param name="obj"></param>
        private void updateMallCommand(object obj)
        {
            // The flag flips before the server call, and the old value is put back if the call
            // fails. The call runs synchronously on the UI thread.
            bool oldStatus = this.MallStatusFlag;
            string tipText = "";
            if (this.MallStatusFlag == true)
            {
                tipText = "商城正在营业中，要打烊吗？";
            }
            else
            {
                tipText = "商城已打烊，准备开始营业吗？";
            }

            if (CMessageBox.Show(tipText, CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                this.MallStatusFlag = !this.MallStatusFlag;

                int newMallStatusFlag = this.MallStatusFlag == true ? 1 : 0;
                //修改当前营业状态
                BusunessResult br = CommBusiness.mallOrderBusuness.UpdateMallStatus(newMallStatusFlag);
                if (br.Success == false)
                {
                    CMessageBox.Show(br.Message);
                    this.MallStatusFlag = oldStatus;
                }
            }
            else
            {
                // Reassigning the same value still raises both change notifications, so bound
                // controls read the flag again.
                this.MallStatusFlag = oldStatus;
            }
        }
        #endregion

    }
}
