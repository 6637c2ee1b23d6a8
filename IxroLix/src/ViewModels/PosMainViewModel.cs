/*
 * Backs the label-monitoring window. It loads label-queue rows for a date range and a status
 * filter, then shows them twenty to a page. While monitoring is on, it pushes unsent rows to the
 * label server every few seconds. A one-second DispatcherTimer refreshes the clock texts and, on
 * every fifth tick, starts BWUpdateData. DoWork builds a batch from the unsent rows, posts it, and
 * marks each row's sendstatus from the reply; RunWorkerCompleted then saves those rows and
 * re-queries on the current page. CheckLabelSet gates monitoring: LabelCtrlSend can only be turned
 * on when label type, account and store code are all set, and otherwise the settings panel is
 * shown.
 */
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using IxroLix.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer;
using System.ComponentModel;
using System.Windows.Threading;
using IxroLix.UI;

namespace IxroLix.ViewModels
{
    public class PosMainViewModel : BaseViewModel
    {
        /// <summary>
        /// Builds the commands, fills the header texts and starts the clock timer before the
        /// worker's handlers are attached. This order is harmless because the timer ticks on this
        /// dispatcher thread, so no tick can run until the constructor returns.
        /// </summary>
        public PosMainViewModel()
        {
            CurrSystemParam = Program.systemParam;
            ButtonExitCommand = new DelegateCommand(ButtonExitCommandEvent);
            QueryCommand = new DelegateCommand(QueryCommandEvent);          
            FirstPageCommand = new DelegateCommand(FirstPageCommandEvent);
            PriorPageCommand = new DelegateCommand(PriorPageCommandEvent);
            NextPageCommand = new DelegateCommand(NextPageCommandEvent);
            LastPageCommand = new DelegateCommand(LastPageCommandEvent);
            AutoStartCommand = new DelegateCommand(AutoStartCommandEvent);
            StartLabelCommand = new DelegateCommand(StartLabelCommandEvent);
            StopLabelCommand = new DelegateCommand(StopLabelCommandEvent);
            UpLoadCommand = new DelegateCommand(UpLoadCommandEvent);

            MinimizedCommand = new DelegateCommand(MinimizedCommandEvent);
            ControlCenterCommand = new DelegateCommand(ControlCenterCommandEvent);
            ControlSetCommand = new DelegateCommand(ControlSetCommandEvent);
            SaveParamCommand = new DelegateCommand(SaveParamCommandEvent);
            BackCommand = new DelegateCommand(BackCommandEvent);

            GetTopMessage();           

            DateTimedispatcherTimer.Tick += new EventHandler(DateTimedispatcherTimer_Tick);
            // One-second ticks; combined with the counter in DateTimedispatcherTimer_Tick, a send
            // is attempted every five seconds.
            DateTimedispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            DateTimedispatcherTimer.Start();           
            StatuList = GetStatuList();

            // Values 1 and 2 select the two named edition texts; any other value falls back to the
            // default edition text.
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

            // With incomplete label settings the window opens on the settings panel instead of the
            // center panel, whose backing field otherwise defaults to Visible.
            string checkres = CheckLabelSet();
            if (checkres != "设置成功")
            {
                GrdSetVisibility = Visibility.Visible;
                GrdCenterVisibility = Visibility.Collapsed;
            }

            // Covers today from 00:00:00 to 23:59:59; QueryCommandEvent then moves the start to
            // 00:00:01.
            StartTime = DateTime.Today;
            EndTime = DateTime.Today.AddDays(1).AddSeconds(-1);

            AutoStartCtrl = DBBusiness.GetLabelAutoStartFlag();
            
            // Monitoring starts by itself only when all three label settings pass CheckLabelSet.
            if (checkres != "设置成功")
            {
                LabelCtrlSend = false;
            }
            else
            {
                LabelCtrlSend = true;
            }      
            // Required because RunWorkerCompleted calls CancelAsync, which throws
            // InvalidOperationException when cancellation is not supported.
            BWUpdateData.WorkerSupportsCancellation = true;
            BWUpdateData.DoWork += new DoWorkEventHandler(BWUpdateData_DoWork);
            BWUpdateData.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWUpdateData_RunWorkerCompleted);

            // The first query sets currentPage and totalPage; the page commands and
            // QueryNoRefreshPage parse these with int.Parse, which fails while they are still
            // null.
            QueryCommandEvent(null);
        }
        /// <summary>
        /// Runs on the UI thread after DoWork. Statuses are saved and the grid refreshed only when
        /// DoWork set a result, which it does only after processing a non-empty batch without an
        /// exception.
        /// </summary>
        private void BWUpdateData_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && e.Result != null)
            {
                 comparmSynBusiness.UpdateLabelQueueInfo(CurrLabelSendQueueList);
                 //页面更新 
                 QueryNoRefreshPage(); 
                
            }
            ((BackgroundWorker)sender).CancelAsync();
           
        }
        /// <summary>
        /// A single worker is reused for every send; the IsBusy check in the timer handler keeps
        /// runs from overlapping.
        /// </summary>
        private BackgroundWorker BWUpdateData = new BackgroundWorker();
        /// <summary>
        /// Counts timer ticks from 0 up to 5, then resets, so the worker is started at most once
        /// per five seconds.
        /// </summary>
        private int BWUpdateDataCount = 0;
        /// <summary>
        /// Runs on a thread-pool thread. It reads the unsent queue into CurrLabelSendQueueList,
        /// maps each row to a detail item in one batch, posts the batch, and sets every row's
        /// sendstatus from the reply. Nothing is written to the database here; RunWorkerCompleted
        /// does that.
        /// </summary>
        private void BWUpdateData_DoWork(Object sender, DoWorkEventArgs e)
        {          
            //1.对未发送的进行打包，发送到电子标签服务器，收到返回信息，修改标志
            CurrLabelSendQueueList = labelDBBusiness.QuerySendLabelQueue();
            // An empty queue leaves the result null, so the completion handler skips saving and
            // refreshing.
            if (CurrLabelSendQueueList.Count() <= 0)
            {
                e.Result = null;
                return;
            }
            Log4NetService.NotesToFile("发送标签数据...");
            HanShuoLabelInfo sendModel = new HanShuoLabelInfo();
            sendModel.storeCode = CurrSystemParam.ElecLabelStoreCode;
            sendModel.customerStoreCode = CurrSystemParam.ElecLabelAccount;
          
            // batchSize is the row count as text, and batchNo is the current local time as 17
            // digits running from year to milliseconds.
            sendModel.batchSize = CurrLabelSendQueueList.Count().ToString();
            sendModel.batchNo = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            HanShuoLabelDetailInfo item = new HanShuoLabelDetailInfo();
            foreach (var p in CurrLabelSendQueueList)
            {
                item = new HanShuoLabelDetailInfo();
                item.sku = p.productid;
                item.itemName = p.name;
                item.price1 = p.sellprice;              
                item.ean = p.barcode;
                item.brand = p.brandname;
                item.unit = p.unit;
                item.placeOfOrigin = p.home;
                item.specification = p.size;             
                // A null promotion price or mprice1 is sent as 0 rather than left out.
                item.price2 = (decimal)((p.promotionprice == null) ? 0 : p.promotionprice);
                item.price3 = (decimal)((p.mprice1 == null) ? 0 : p.mprice1);               
                // Both promotion dates are set to the same current timestamp, parsed to long; a
                // non-numeric return would throw and end DoWork with an error.
                item.promoDateFrom = long.Parse(CommBusiness.GetTenTimestamp());
                item.promoDateTo = long.Parse(CommBusiness.GetTenTimestamp());
                item.supprlierCode = p.vendorid;
                item.supplierName = p.vendorname;
                item.storageLife = p.validday.ToString();
                sendModel.items.Add(item);
            }
            string url = "";
            string resMessage = ClientSynBusiness.SendLabelHttpRequest(url, sendModel);
            Log4NetService.NotesToFile("发送电子标签数据返回：" + resMessage);
            // jo stays null when the reply is blank, is not valid JSON, or is JSON that is not an
            // object, because the cast failure is caught too.
            JObject jo = null;
            if (!string.IsNullOrWhiteSpace(resMessage))
            {
                try
                {
                    jo = (JObject)JsonConvert.DeserializeObject(resMessage);
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("解析标签返回数据异常:" + ex.Message);
                }
            }
            string resultCode = "";
            // A null jo or a missing resultCode key throws on ToString; the catch turns either
            // case into null, which counts as failure below.
            try
            {
                resultCode = jo["resultCode"].ToString();
            }
            catch
            {
                resultCode = null;
            }
            bool succFlag = false;
            // Only the exact code "1001" counts as success; any other code, or none, fails the
            // whole batch.
            if (resultCode != null && resultCode.ToString().Equals("1001"))
            {
                succFlag = true;
            }
            else
            {
                succFlag = false;
            }
            // The whole batch shares one outcome: sendstatus 1 on success and -1 on failure. These
            // are the same codes the status filter queries for as submitted and failed.
            if (succFlag)
            {
                foreach (var p in CurrLabelSendQueueList)
                {
                    p.sendstatus = 1;
                }
            }
            else
            {
                foreach (var p in CurrLabelSendQueueList)
                {
                    p.sendstatus = -1;
                }
            }
            // Any non-null result tells RunWorkerCompleted that CurrLabelSendQueueList holds rows
            // to save.
            e.Result = new object();
        }
          
        /// <summary>
        /// These four texts must match the switch cases in QueryCommandEvent and
        /// QueryNoRefreshPage, which turn the selected text into a status code.
        /// </summary>
        public ObservableCollection<object> GetStatuList()
        {
            ObservableCollection<object> list = new ObservableCollection<object>()
            {
                new ComboxItemModel("全部状态"),
                new ComboxItemModel("提交成功"),
                new ComboxItemModel("提交失败"),
                new ComboxItemModel("未提交")
            };
            return list;
        }
        /// <summary>
        /// Runs once a second on the UI thread. For example, ticks 1 to 4 only raise the counter;
        /// tick 5 resets it and starts the worker if monitoring is on and the worker is idle. A
        /// busy worker means that slot is skipped and the next try comes five ticks later.
        /// </summary>
        private void DateTimedispatcherTimer_Tick(object sender, EventArgs e)
        {

            BWUpdateDataCount++;
            if (BWUpdateDataCount >= 5)
            {
                BWUpdateDataCount = 0;
                if (LabelCtrlSend)
                {
                    if (!BWUpdateData.IsBusy)
                    {
                        BWUpdateData.RunWorkerAsync();
                    }
                }              
            }
            DateTimeShorttimeText = System.DateTime.Now.ToShortTimeString();
            DateTimeShortDateText = System.DateTime.Now.ToString("MM-dd");
            // DayOfWeek.ToString gives the English enum name whatever the culture, so the switch
            // can map it to the Chinese weekday text.
            string Week = DateTime.Now.DayOfWeek.ToString();
            switch (Week)
            {
                case "Monday":
                    Week = "星期一";
                    break;
                case "Tuesday":
                    Week = "星期二";
                    break;
                case "Wednesday":
                    Week = "星期三";
                    break;
                case "Thursday":
                    Week = "星期四";
                    break;
                case "Friday":
                    Week = "星期五";
                    break;
                case "Saturday":
                    Week = "星期六";
                    break;
                case "Sunday":
                    Week = "星期日";
                    break;
                default:
                    break;
            }
            DateTimeWeekText = Week;
        }

        /// <summary>
        /// Fills the store, operator and machine-number header texts from the global system
        /// parameters.
        /// </summary>
        public void GetTopMessage()
        {
            storename = Program.systemParam.StoreInfo.name;
            Operatorname = Program.systemParam.SysUserModel.name;
            machno = CommBusiness.GetMachNo();

        }
        #region--数据
        private string m_storename;
        public virtual string storename
        {
            get { return m_storename; }
            set
            {
                m_storename = value;
                RaisePropertyChanged("storename");
            }
        }
        private string m_machno;
        public virtual string machno
        {
            get { return m_machno; }
            set
            {
                m_machno = value;
                RaisePropertyChanged("machno");
            }
        }
        private string m_Operatorname;
        public virtual string Operatorname
        {
            get { return m_Operatorname; }
            set
            {
                m_Operatorname = value;
                RaisePropertyChanged("Operatorname");
            }
        }

        private string m_SearchText = "";
        public virtual string SearchText
        {
            get { return m_SearchText; }
            set
            {
                m_SearchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Set only by ShowPage; stored as text but parsed back to int by the page commands.
        /// </summary>
        private string m_currentPage;
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }
        }

        private string m_totalPage;
        public virtual string totalPage
        {
            get { return m_totalPage; }
            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");
            }
        }

        private string m_MiniVerFlagText = "标准版";
        public virtual string MiniVerFlagText
        {
            get { return m_MiniVerFlagText; }
            set
            {
                m_MiniVerFlagText = value;
                RaisePropertyChanged("MiniVerFlagText");
            }
        }

        /// <summary>
        /// The default matches the first StatuList entry, which queries every status (code 99).
        /// </summary>
        private string m_qryStatu = "全部状态";
        public virtual string qryStatu
        {
            get { return m_qryStatu; }
            set
            {
                m_qryStatu = value;
                RaisePropertyChanged("qryStatu");
            }
        }
        
        private WindowState m_LabelWindowstate;
        public WindowState LabelWindowstate
        {
            get { return m_LabelWindowstate; }
            set
            {
                m_LabelWindowstate = value;
                RaisePropertyChanged("LabelWindowstate");
            }
        }
        private  Boolean m_ElecShowInTaskbar = true;
        public Boolean ElecShowInTaskbar
        {
            get
            {
                return m_ElecShowInTaskbar;
            }
            set
            {
                m_ElecShowInTaskbar = value;
                RaisePropertyChanged("ElecShowInTaskbar");
            }
        }

        private Boolean m_ElecTopMost = true;
        public Boolean ElecTopMost
        {
            get
            {
                return m_ElecTopMost;
            }
            set
            {
                m_ElecTopMost = value;
                RaisePropertyChanged("ElecTopMost");
            }
        }

        /// <summary>
        /// The getter reads only m_LabelCtrlSend, so the text follows the monitoring flag; the
        /// LabelCtrlSend setter raises this property's change so bindings refresh.
        /// </summary>
        private string m_CtrlStatus = "未开启";
        public virtual string CtrlStatus
        {
            get {
                if (m_LabelCtrlSend)
                {
                    return "监控中";
                }
                else
                {
                    return "未开启";
                }
            }
            set
            {
                m_CtrlStatus = value;
                RaisePropertyChanged("CtrlStatus");
            }
        }

        private string m_DateTimeShorttimeText;
        public string DateTimeShorttimeText
        {
            get { return m_DateTimeShorttimeText; }
            set
            {
                m_DateTimeShorttimeText = value;
                RaisePropertyChanged("DateTimeShorttimeText");
            }
        }
        private string m_DateTimeShortDateText;
        public string DateTimeShortDateText
        {
            get { return m_DateTimeShortDateText; }
            set
            {
                m_DateTimeShortDateText = value;
                RaisePropertyChanged("DateTimeShortDateText");
            }
        }
        private string m_DateTimeWeekText;
        public string DateTimeWeekText
        {
            get { return m_DateTimeWeekText; }
            set
            {
                m_DateTimeWeekText = value;
                RaisePropertyChanged("DateTimeWeekText");
            }
        }

        /// <summary>
        /// DateTime.MinValue until the constructor sets it to today.
        /// </summary>
        private DateTime m_StartTime = new DateTime();
        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                RaisePropertyChanged("StartTime");
            }
        }

        private DateTime m_EndTime = new DateTime();
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                RaisePropertyChanged("EndTime");
            }
        }
        /// <summary>
        /// "1" means the program should start with Windows; AutoStartCommandEvent treats any other
        /// value as off.
        /// </summary>
        private string m_AutoStartCtrl = "0";
        public string AutoStartCtrl
        {
            get { return m_AutoStartCtrl; }
            set
            {
                m_AutoStartCtrl = value;
                RaisePropertyChanged("AutoStartCtrl");
            }
        }
        #endregion
        #region  页面控制
        /// <summary>
        /// Left at its default of Visible, so the center panel shows unless the constructor or a
        /// command switches panels.
        /// </summary>
        private Visibility m_GrdCenterVisibility;       
        public Visibility GrdCenterVisibility
        {     
            get
            {
                return m_GrdCenterVisibility;
            }
            set
            {
                m_GrdCenterVisibility = value;
                RaisePropertyChanged("GrdCenterVisibility");
            }
        }
        
        private Visibility m_GrdSetVisibility = Visibility.Collapsed;
        public Visibility GrdSetVisibility
        {
            get
            {
                return m_GrdSetVisibility;
            }
            set
            {
                m_GrdSetVisibility = value;
                RaisePropertyChanged("GrdSetVisibility");
            }
        }
       
        #endregion
        #region 标签控制
        /// <summary>
        /// When true, the timer starts a send every five seconds; it is set only through the
        /// property so CtrlStatus updates with it.
        /// </summary>
        private Boolean m_LabelCtrlSend =false;
        public Boolean LabelCtrlSend
        {
            get
            {
                return m_LabelCtrlSend;
            }
            set
            {
                m_LabelCtrlSend = value;
                RaisePropertyChanged("LabelCtrlSend");
                RaisePropertyChanged("CtrlStatus");
            }
        }
        #endregion
        #region Commands 
        public DelegateCommand ButtonLoginCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }

        public DelegateCommand AutoStartCommand { get; set; }

        public DelegateCommand FirstPageCommand { get; set; }
        public DelegateCommand PriorPageCommand { get; set; }
        public DelegateCommand NextPageCommand { get; set; }
        public DelegateCommand LastPageCommand { get; set; }

        public DelegateCommand ButtonExitCommand { get; set; }
        public DelegateCommand ButtonBaseClickCommand { get; set; }
        public DelegateCommand AccountMouseDoubleClickCommand { get; set; }
        public DelegateCommand UtGotFocusCommand { get; set; }
        public DelegateCommand PwGotFocusCommand { get; set; }
        public DelegateCommand ChangeSkinCommand { get; set; }
        public DelegateCommand ShowSkinCommand { get; set; }

        public DelegateCommand StartLabelCommand { get; set; }
        public DelegateCommand StopLabelCommand { get; set; }
        public DelegateCommand UpLoadCommand { get; set; }

        public DelegateCommand MinimizedCommand { get; set; }
        public DelegateCommand ControlCenterCommand { get; set; }
        public DelegateCommand ControlSetCommand { get; set; }
        public DelegateCommand SaveParamCommand { get; set; }
        public DelegateCommand BackCommand { get; set; }
        #endregion
        #region -

        /// <summary>
        /// The full query result, numbered by recno; ShowPage slices it into pages.
        /// </summary>
        private ObservableCollection<t_label_queue_info_Model> m_CurrLabelQueueList = new ObservableCollection<t_label_queue_info_Model>();
        public ObservableCollection<t_label_queue_info_Model> CurrLabelQueueList
        {
            get
            {
                return m_CurrLabelQueueList;
            }
            set
            {
                m_CurrLabelQueueList = value;
                RaisePropertyChanged("CurrLabelQueueList");
            }
        }

        /// <summary>
        /// Holds only the rows of the current page, rebuilt by each ShowPage call.
        /// </summary>
        private ObservableCollection<t_label_queue_info_Model> m_CurrShowLabelQueueList = new ObservableCollection<t_label_queue_info_Model>();
        public ObservableCollection<t_label_queue_info_Model> CurrShowLabelQueueList
        {
            get
            {
                return m_CurrShowLabelQueueList;
            }
            set
            {
                m_CurrShowLabelQueueList = value;
                RaisePropertyChanged("CurrShowLabelQueueList");
            }
        }

        private ObservableCollection<Object> m_StatuList = new ObservableCollection<Object>();
        public ObservableCollection<Object> StatuList
        {
            get
            {
                return m_StatuList;
            }
            set
            {
                m_StatuList = value;
                RaisePropertyChanged("StatuList");
            }
        }

        private SystemParam m_CurrSystemParam = new SystemParam();
        public SystemParam CurrSystemParam
        {
            get
            {
                return m_CurrSystemParam;
            }
            set
            {
                m_CurrSystemParam = value;
                RaisePropertyChanged("CurrSystemParam");
            }
        }
         
        /// <summary>
        /// Page size used by ShowPage for both the page count and the slice.
        /// </summary>
        public int Num = 20;
        #endregion
        private DispatcherTimer DateTimedispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// Written by DoWork on the worker thread and read by RunWorkerCompleted on the UI thread.
        /// BackgroundWorker raises the completion only after DoWork returns, which orders the
        /// handoff.
        /// </summary>
        private List<t_label_queue_info_Model> CurrLabelSendQueueList = new List<t_label_queue_info_Model>();

        /// <summary>
        /// Normalises the range to whole days: a start of 10:30 on day D becomes D 00:00:01, and an
        /// end at 08:00 on day E becomes E 23:59:59. If the start then falls after the end, the
        /// start becomes 00:00:01 on the day before the end. The method then queries, numbers the
        /// rows and shows page 1.
        /// </summary>
        private void QueryCommandEvent(Object obj)
        {
            string StartDate = StartTime.ToString("yyyy-MM-dd 00:00:01");
            string EndDate = EndTime.ToString("yyyy-MM-dd 23:59:59");
            StartTime = Convert.ToDateTime(StartDate);
            EndTime = Convert.ToDateTime(EndDate);
            if (StartTime > EndTime)
            {
                StartTime = EndTime.AddDays(-1);
                string StartDateNew = StartTime.ToString("yyyy-MM-dd 00:00:01");
                StartTime = Convert.ToDateTime(StartDateNew);
            }
            // Maps the filter text to the status code passed to the query: 99 for all, 0 for not
            // submitted, 1 for success, -1 for failure. An unknown text keeps 0.
            int searchstatus = 0;
            switch (qryStatu)
            {
                case "全部状态":
                    searchstatus = 99;
                    break;
                case "未提交":
                    searchstatus = 0;
                    break;
                case "提交成功":
                    searchstatus = 1;
                    break;
                case "提交失败":
                    searchstatus = -1;
                    break;
                default:
                    break;
            }

            CurrLabelQueueList = BaseHelper.ToObservableCollection(labelDBBusiness.QueryAllLabelQueue(StartTime, EndTime, searchstatus, SearchText));
            // Numbering runs over the whole result, so page 2 with a page size of 20 starts at
            // recno 21.
            int recno = 1;
            foreach (var queue in CurrLabelQueueList)
            {
                queue.recno = recno; recno++;
            }
            ShowPage(1);
        }

        /// <summary>
        /// Used after a background send: repeats the query with the current range and filter,
        /// without normalising the dates, and stays on the current page instead of going back to
        /// page 1.
        /// </summary>
        private void QueryNoRefreshPage()
        {
            int searchstatus = 0;
            switch (qryStatu)
            {
                case "全部状态":
                    searchstatus = 99;
                    break;
                case "未提交":
                    searchstatus = 0;
                    break;
                case "提交成功":
                    searchstatus = 1;
                    break;
                case "提交失败":
                    searchstatus = -1;
                    break;
                default:
                    break;
            }

            CurrLabelQueueList = BaseHelper.ToObservableCollection(labelDBBusiness.QueryAllLabelQueue(StartTime, EndTime, searchstatus, SearchText));
            int recno = 1;
            foreach (var queue in CurrLabelQueueList)
            {
                queue.recno = recno; recno++;
            }
            // Relies on totalPage and currentPage having been set by an earlier ShowPage call.
            if (int.Parse(totalPage) <= 1)
            {
                ShowPage(1);
            }
            else
            {
                ShowPage(int.Parse(currentPage));
            }      
        }

        private void ButtonExitCommandEvent(Object obj)
        {
            if (CMessageBox.Show("是否退出软件", "", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                Program.Exit();
            }
        }
        /// <summary>
        /// Computes the page count by rounding up and shows one slice. For example, 45 rows with
        /// Num 20 gives 45 % 20 = 5, so 45 / 20 + 1 = 3 pages. Page 3 takes the first 60 rows and
        /// skips 40, leaving rows 41 to 45. Zero rows give a totalPage of "0".
        /// </summary>
        private void ShowPage(int currentSize)
        {
            CurrShowLabelQueueList = CurrLabelQueueList;
            int pagecount = CurrLabelQueueList.Count;
            int pagesize = 0;
            if (pagecount % Num == 0)
            {
                pagesize = pagecount / Num;
            }
            else
            {
                pagesize = pagecount / Num + 1;
            }
            // Take runs before Skip, so the slice ends at Num * currentSize and starts Num rows
            // earlier.
            var result = CurrLabelQueueList.Take(Num * currentSize).Skip(Num * (currentSize - 1));
            ObservableCollection<t_label_queue_info_Model> list = new ObservableCollection<t_label_queue_info_Model>();
            if (result != null)
            {
                foreach (var p in result)
                {
                    list.Add(p);
                }
            }
            CurrShowLabelQueueList = list;

            totalPage = pagesize.ToString();
            currentPage = currentSize.ToString();
        }
        private void FirstPageCommandEvent(Object obj)//首页
        {
            ShowPage(1);
        }

        /// <summary>
        /// Does nothing on page 1.
        /// </summary>
        private void PriorPageCommandEvent(Object obj)//上一页
        {
            int current = int.Parse(currentPage);
            if (current > 1)
            {
                ShowPage(current - 1);
            }

        }
        /// <summary>
        /// Does nothing on the last page.
        /// </summary>
        private void NextPageCommandEvent(Object obj)//下一页
        {

            int current = int.Parse(currentPage);
            if (current < int.Parse(totalPage))
            {
                ShowPage(current + 1);
            }

        }
        private void LastPageCommandEvent(Object obj)//尾页
        {

            ShowPage(int.Parse(totalPage));
        }


        /// <summary>
        /// The checks run in order, and each failure overwrites the message from the one before.
        /// When several settings are missing, the store-code message wins over the account message,
        /// which wins over the type message. Callers compare the result against the exact success
        /// text.
        /// </summary>
        private string CheckLabelSet()
        {           
            string mres = "设置成功";
            if (CurrSystemParam.ElecLabelType == "NONE")
            {               
                mres = "您还未选择电子标签类型，无法开启监控！";              
            }
            if (string.IsNullOrWhiteSpace(CurrSystemParam.ElecLabelAccount))
            {               
                mres = "您还未设置客户号，无法开启监控！";               
            }
            if (string.IsNullOrWhiteSpace(CurrSystemParam.ElecLabelStoreCode))
            {
                mres = "您还未设置门店号，无法开启监控！";                
            }
            return mres;
        }
        /// <summary>
        /// On failure, shows the message and keeps monitoring off.
        /// </summary>
        private void StartLabelCommandEvent(Object obj)//启动监控
        {
            string checkres = CheckLabelSet();
            if (checkres != "设置成功")
            {
                CMessageBox.Show(checkres, 0, "");
                LabelCtrlSend = false;
            }
            else
            {
                LabelCtrlSend = true;
            }
        }
        private void StopLabelCommandEvent(Object obj)//停止监控
        {
            LabelCtrlSend = false;
        }

        /// <summary>
        /// Opens the data exchange dialog modally, and only when the label settings are complete;
        /// otherwise it shows why and turns monitoring off.
        /// </summary>
        private void UpLoadCommandEvent(Object obj)//数据导入导出
        {
            string checkres = CheckLabelSet();
            if (checkres != "设置成功")
            {
                CMessageBox.Show(checkres, 0, "");
                LabelCtrlSend = false;
            }
            else
            {
                DataExchange dataExchange = new DataExchange();
                dataExchange.ShowDialog();
            }
        }
        private void MinimizedCommandEvent(Object obj)//最小化
        {
            // Minimises the window through the bound WindowState rather than calling the window
            // directly.
            LabelWindowstate = WindowState.Minimized;
        }

        /// <summary>
        /// Shows the center panel and hides the settings panel, so exactly one of the two is
        /// visible.
        /// </summary>
        private void ControlCenterCommandEvent(Object obj)
        { 
            GrdSetVisibility = Visibility.Collapsed;
            GrdCenterVisibility = Visibility.Visible;        
        }

        private void ControlSetCommandEvent(Object obj)
        {
            GrdSetVisibility = Visibility.Visible;
            GrdCenterVisibility = Visibility.Collapsed;    
        }
        /// <summary>
        /// Writes the three label settings for this sid and spid, with "NONE", "" and "" passed as
        /// the last argument of each parameter. The settings are saved even when incomplete; only
        /// when they pass CheckLabelSet does monitoring turn on and the view return to the center
        /// panel.
        /// </summary>
        private void SaveParamCommandEvent(Object obj)
        {
            List<t_bi_parameter_Model> listpara = new List<t_bi_parameter_Model>();
            listpara.Add(new t_bi_parameter_Model(CurrSystemParam.sid, CurrSystemParam.spid, "ElecLabelType", CurrSystemParam.ElecLabelType, "NONE"));
            listpara.Add(new t_bi_parameter_Model(CurrSystemParam.sid, CurrSystemParam.spid, "ElecLabelAccount", CurrSystemParam.ElecLabelAccount, ""));
            listpara.Add(new t_bi_parameter_Model(CurrSystemParam.sid, CurrSystemParam.spid, "ElecLabelStoreCode", CurrSystemParam.ElecLabelStoreCode, ""));
            
            CompareSynBusiness cpb = new CompareSynBusiness();
            cpb.UpdateParameter(listpara);
            //检查
            string checkres = CheckLabelSet();
            if (checkres == "设置成功")
            {
                CMessageBox.ShowOK("保存成功！", "", 0);
                LabelCtrlSend = true;
                GrdSetVisibility = Visibility.Collapsed;
                GrdCenterVisibility = Visibility.Visible;              
            }
            else
            {
                CMessageBox.Show(checkres, 0, "");
             
            }
        }
        /// <summary>
        /// Goes back to the center panel without saving anything.
        /// </summary>
        private void BackCommandEvent(Object obj)
        {
            GrdSetVisibility = Visibility.Collapsed;
            GrdCenterVisibility = Visibility.Visible;     
        }

        /// <summary>
        /// Registers or removes the program from starting with Windows, depending on AutoStartCtrl.
        /// A result of -2 from either call shows the permission message and returns before the
        /// database update, so the stored flag stays unchanged. Any other result saves the new
        /// flag.
        /// </summary>
        private void AutoStartCommandEvent(Object obj)
        {
            int result = 0;
            if (AutoStartCtrl == "1")
            {
                result = CommBusiness.AutoInitStartExe();
                if (result == (-2))
                {
                    CMessageBox.Show("“开机自动运行数据监控程序”参数保存失败！请将Windows用户权限设置为管理员，并关闭杀毒软件后再设置！", 0, "");
                    return;
                }
            }
            else
            {
                result = CommBusiness.CancelAutoInitStartExe();
                if (result == (-2))
                {
                    CMessageBox.Show("“开机自动运行数据监控程序”参数保存失败！请将Windows用户权限设置为管理员，并关闭杀毒软件后再设置！", 0, "");
                    return;
                }
            }
            //保存
            DBBusiness.UpdateLabelAutoStartFlag(AutoStartCtrl);            
        }
    }  
}
