/*
 * Drives the self-service main screen. It tracks whether the terminal is online and bound to an
 * account, opens the ordering and menu windows, and rotates the header images. The constructor
 * starts an endless background poll that runs every three seconds: it compares the Rabbit receive
 * date, falls back to an HTTP check, and reacts to update flags by reloading parameters or
 * promotions, or by restarting the program. The constructor then blocks in CheckIsOnLine until a
 * separate thread reports connectivity or a timeout passes. IsOnLine and isBinding are plain
 * fields written from these threads and read by the button commands.
 */
using Commands = Models.Commands;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Threading;


namespace NordeTro.ViewModels
{
    public class MainWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// 网络状态
        /// </summary>
        public bool IsOnLine = false;

        /// <summary>
        /// 是否绑定账户
        /// </summary>
        public bool isBinding = false;

        /// <summary>
        /// Runs UpLoadBWorker_DoWork to upload sale bills; it is started only through
        /// RunUpLoadBWorker, which skips the call while a run is still in progress.
        /// </summary>
        System.ComponentModel.BackgroundWorker UpLoadBWorker;

        #region 属性

        private string m_CopyRightDesc = "版权所有 示例软件有限公司";
        public virtual string CopyRightDesc
        {
            get { return m_CopyRightDesc; }
            set
            {
                m_CopyRightDesc = value;
                RaisePropertyChanged("CopyRightDesc");
            }
        }

        /// <summary>
        /// Last receive date read from the Rabbit channel; UpdateWorking fills it on the first poll
        /// and compares each new value against it to detect activity.
        /// </summary>
        private string m_LastRabbitReceiveDate = null;
        public virtual string LastRabbitReceiveDate
        {
            get { return m_LastRabbitReceiveDate; }
            set
            {
                m_LastRabbitReceiveDate = value;
                RaisePropertyChanged("LastRabbitReceiveDate");
            }
        }

        /// <summary>
        /// 数据更新后台线程
        /// </summary>
        BackgroundWorker BWUpdateData = new BackgroundWorker();

        /// <summary>
        /// Backing field for the header image currently shown; StartImageLoop and the timer tick
        /// swap it, falling back to defaultMainTopImg on errors or an empty list.
        /// </summary>
        private BitmapImage m_bindMainTopImg;

        /// <summary>
        /// 绑定图片对象
        /// </summary>
        public virtual BitmapImage bindMainTopImg
        {
            get { return m_bindMainTopImg; }
            set
            {
                m_bindMainTopImg = value;
                RaisePropertyChanged("bindMainTopImg");
            }
        }


        private List<BitmapImage> m_mainTopImgList;

        /// <summary>
        /// 主页面头部图片集合
        /// </summary>
        public virtual List<BitmapImage> mainTopImgList
        {
            get { return m_mainTopImgList; }
            set
            {
                m_mainTopImgList = value;
                RaisePropertyChanged("mainTopImgList");
            }
        }

        /// <summary>
        /// 默认的头部图片
        /// </summary>
        private BitmapImage defaultMainTopImg = null;

        #endregion


        private string m_navImgTag = "1";

        /// <summary>
        /// 自助模式头部导航按钮组标记
        /// </summary>
        public string navImgTag
        {
            get
            {
                return this.m_navImgTag;
            }
            set
            {
                this.m_navImgTag = value;
                this.RaisePropertyChanged("navImgTag");
            }
        }


        #region  命令

        /// <summary>
        /// Created once by StartImageLoop when there are at least two images and reused afterwards,
        /// so its Tick handler is attached only once; imageIndex is the next list position the tick
        /// will show.
        /// </summary>
        DispatcherTimer imageLoopTimer;
        int imageIndex;

        /// <summary>
        /// 自助系统按钮
        /// </summary>
        public Commands.DelegateCommand BySoftClickCommand { get; set; }

        /// <summary>
        /// 散客点单按钮 
        /// </summary>
        public Commands.DelegateCommand NotVipSalesClickCommand { get; set; }

        /// <summary>
        /// 会员点单按钮
        /// </summary>
        public Commands.DelegateCommand VipSalesClickCommand { get; set; }

        #endregion


        /// <summary>
        /// Number of consecutive polls in which the Rabbit receive date did not change; at 2 or
        /// more UpdateWorking falls back to an HTTP check.
        /// </summary>
        public int RRDatetime = 0;

        /// <summary>
        /// Order matters here: commands and the default header image are set up first, then the
        /// polling worker starts, and finally CheckIsOnLine blocks this constructor until
        /// connectivity is confirmed or its timeout passes.
        /// </summary>
        public MainWindowViewModel()
        {
            //全局标记
            ComBusinessLayer.BaseBusiness.CommBusiness.GlobalHanShuoLabelExeFlag = false;


            BySoftClickCommand = new Commands.DelegateCommand(this.bySoftClickCommand);
            NotVipSalesClickCommand = new Commands.DelegateCommand(this.notVipSalesClickCommand);
            VipSalesClickCommand = new Commands.DelegateCommand(this.vipSalesClickCommand);
            // The packaged default header image, kept so the image loop can fall back to it.
            defaultMainTopImg = new BitmapImage(new Uri("Resource\\Img\\mainTop.png", UriKind.RelativeOrAbsolute));
            bindMainTopImg = defaultMainTopImg;
            if (OEMService.OEMID > 0)
            {
                CopyRightDesc = OEMService.CopyRight;
            }


            UpLoadBWorker = new BackgroundWorker();
            UpLoadBWorker.DoWork += UpLoadBWorker_DoWork;

            BWUpdateData.WorkerSupportsCancellation = true;
            BWUpdateData.DoWork += BWUpdateData_DoWork;

            //开始后台进程
            BWUpdateData.RunWorkerAsync();

            //检测是否有网进入自助界面
            CheckIsOnLine();
        }


        /// <summary>
        /// Never returns: each pass runs UpdateWorking, discards any exception so one failed poll
        /// does not stop the loop, then waits three seconds.
        /// </summary>
        private void BWUpdateData_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                try
                {
                    UpdateWorking();
                }
                catch { }


                System.Threading.Thread.Sleep(3000);//每三秒一次  防止cpu过高
            }

        }


        /// <summary>
        /// Heartbeat logic: a changed receive date means the Rabbit channel is alive, so the
        /// terminal is marked online and the counter is cleared. Example: the first poll stores the
        /// date and counts 1, and an unchanged second poll counts 2 and triggers IsHttpOnline.
        /// Success marks the terminal online and resets the counter to 0. Failure marks it offline
        /// and leaves the counter rising, so HTTP is checked on every later poll until either check
        /// succeeds.
        /// </summary>
        private void UpdateWorking()
        {
            string receiveDate = updateDataBusiness.GetRabbitReceiveDate();
            if (string.IsNullOrWhiteSpace(LastRabbitReceiveDate))
            {
                LastRabbitReceiveDate = receiveDate;
            }
            if (LastRabbitReceiveDate == receiveDate)
            {
                RRDatetime++;
            }
            else
            {
                RRDatetime = 0;
                LastRabbitReceiveDate = receiveDate;
                OnlineDo();
            }

            if (RRDatetime >= 2)
            {
                if (updateDataBusiness.IsHttpOnline())
                {
                    OnlineDo();
                    RRDatetime = 0;
                }
                else
                {
                    OutlineDo();
                }
            }

            //更新参数
            if (updateDataBusiness.GetRabbitUpdateFlag() == "1")
            {

                // The flag is cleared before reloading so the reload runs once per signal;
                // parameters are rebuilt from the store and user held in CommBusiness.systemParam.
                updateDataBusiness.ChangeUpdateFlag();
                IParamBusiness pb = new ParamBusiness();
                Program.systemParam = pb.InitParameter(CommBusiness.systemParam.StoreInfo, CommBusiness.systemParam.SysUserModel);
                Program.sysElecParam = pb.InitsysElecParameter();
            }
            //数据源全部更新
            if (updateDataBusiness.GetRabbitDelDataUpdateFlag() == "1" || updateDataBusiness.GetRabbitDelALLDataUpdateFlag() == "1" || updateDataBusiness.GetRabbitDelSaleDataUpdateFlag() == "1" || updateDataBusiness.GetRabbitDelVIPDataUpdateFlag() == "1")
            {
                // Any of the four delete flags forces a restart: the warning is shown and logged,
                // the program exits, and a new process is launched from this executable's path.
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.RabbitDeleteAllDataWarning, 0);
                Log4NetService.NotesToFile(Constants.RabbitDeleteAllDataWarning);
                Program.Exit();
                Process.Start(Assembly.GetExecutingAssembly().Location);
            }
            //促销更新
            if (updateDataBusiness.GetRabbitPromotionFlag() == "1")
            {
                try
                {
                    // Sync then reload; failures are swallowed and the flag is reset either way,
                    // so a failing sync is not retried on every poll.
                    PromotionService.SynPromotionData();
                    PromotionService.LoadPromotion();
                }
                catch { }

                updateDataBusiness.ResetRabbitPromotionFlag();
            }
        }

        /// <summary>
        /// 设置在线
        /// </summary>
        public void OnlineDo()
        {
            // The status is written to both global parameter objects and to IsOnLine, which the
            // order buttons check.
            Program.systemParam.IsOnline = true;
            CommBusiness.systemParam.IsOnline = true;

            IsOnLine = true;
        }


        public void OutlineDo()
        {
            // Mirror of OnlineDo; the order buttons refuse to open while IsOnLine is false.
            Program.systemParam.IsOnline = false;
            CommBusiness.systemParam.IsOnline = false;

            IsOnLine = false;
        }


        /// <summary>
        /// 自助机上传订单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UpLoadBWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; it uploads only when parameters are loaded and the
            // terminal is online, otherwise the run ends without doing anything.
            if (Program.systemParam != null && Program.systemParam.IsOnline)
            {
                payBusiness.UploadSaleBill(true);
            }
        }

        public void RunUpLoadBWorker()
        {
            // BackgroundWorker.RunWorkerAsync throws if the worker is still busy, so an
            // overlapping request is dropped instead.
            if (UpLoadBWorker.IsBusy) return;
            UpLoadBWorker.RunWorkerAsync();
        }

        #region 按钮命令

        /// <summary>
        /// 自助系统
        /// </summary>
        /// <param name="obj"></param>
        void bySoftClickCommand(object obj)
        {
            // Unbound terminals go straight to the operation menu. Once bound, an authorization
            // code dialog must succeed first, accepted if either ShowDialog or its winDialogResult
            // reports true.
            bool _canNext = false;
            if (!isBinding)
            {
                _canNext = true;
            }
            else
            {
                NordeTro.UI.InputOperCode loginWin = new NordeTro.UI.InputOperCode(EnumInputType.AuthorCode);
                if (loginWin.ShowDialog() == true || loginWin.winDialogResult == true)
                {
                    _canNext = true;
                }
            }
            if (_canNext)
            {
                NordeTro.UI.OperMenu win = new NordeTro.UI.OperMenu("");
                win.ShowDialog();
            }
        }

        /// <summary>
        /// 快餐按钮
        /// </summary>
        /// <param name="obj"></param>
        void notVipSalesClickCommand(object obj)
        {
            // Checks run in order: a usable account (CheckBinding), an online connection, then an
            // actual binding; each failure shows its own warning and stops.
            if (CheckBinding() < 0) return;

            if (IsOnLine == false)
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }

            if (!isBinding)
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.SelfBindUserWarning, 0);
                return;
            }
            NordeTro.UI.PosMain win = new NordeTro.UI.PosMain(null);
            win.ShowDialog();
        }

        /// <summary>
        /// 会员点单
        /// </summary>
        /// <param name="obj"></param>
        void vipSalesClickCommand(object obj)
        {
            // Same gate as walk-in ordering, followed by the member login dialog.
            if (CheckBinding() < 0) return;

            if (IsOnLine == false)
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }

            if (!isBinding)
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.SelfBindUserWarning, 0);
                return;
            }

            NordeTro.UI.MemberLogin loginWin = new NordeTro.UI.MemberLogin();
            // The member found by the dialog is read back from its MemberLoginViewModel; sales
            // open only when the dialog was not cancelled, reported success and produced a member.
            if (loginWin.ShowDialog() != false && loginWin.winDialogResult == true)
            {
                MemberLoginViewModel mlvm = (MemberLoginViewModel)loginWin.DataContext;
                if (mlvm.Member != null)
                {
                    NordeTro.UI.PosMain win = new NordeTro.UI.PosMain(mlvm.Member);
                    win.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 检查绑定账户
        /// </summary>
        /// <returns></returns>
        public int CheckBinding()
        {
            // Returns -1 only when the terminal is unbound, no user is logged in (id "0") and no
            // previous login id is stored. Any other case returns 1, so a stored previous login is
            // enough to pass.
            if (isBinding == false)
            {
                //判断是否在线
                if (CommBusiness.GetLoginUserId() == "0" && string.IsNullOrWhiteSpace(CommBusiness.GetLastLoginUserId()))
                {
                    NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.SelfBindAccoutWarning, 0);
                    return -1;
                }
            }

            return 1;
        }


        public int LoadLastLoginInfo()
        {
            // Each stored credential is normalised to an empty string and required; a blank
            // account, short code or password returns -1 without attempting login.
            string LastLoginAccount = string.IsNullOrWhiteSpace(CommBusiness.GetLastLoginAccount()) ? "" : CommBusiness.GetLastLoginAccount();
            if (string.IsNullOrWhiteSpace(LastLoginAccount))
            {
                return -1;
            }
            string LastLoginShort = string.IsNullOrWhiteSpace(CommBusiness.GetLastLoginShort()) ? "" : CommBusiness.GetLastLoginShort();
            if (string.IsNullOrWhiteSpace(LastLoginShort))
            {
                return -1;
            }
            string LastLoginPassword = string.IsNullOrWhiteSpace(CommBusiness.GetLastLoginUserPwd()) ? "" : CommBusiness.GetLastLoginUserPwd();
            if (string.IsNullOrWhiteSpace(LastLoginPassword))
            {
                return -1;
            }

            // Logs in again with the stored credentials; a failed login returns 0 and leaves
            // isBinding unchanged, while success sets it and returns 1.
            BindAccountViewModel vm = new BindAccountViewModel(null, null, null);
            if (vm.loginSystem(LastLoginAccount,LastLoginShort,LastLoginPassword) < 0) return 0;

            isBinding = true;

            return 1;
        }

        /// <summary>
        /// 判断网络是否正常
        /// </summary>
        /// <returns></returns>
        public bool CheckIsOnLine()
        {
            // The check runs on a background STA thread while the caller spins here; whichever
            // comes first decides the result, the thread setting IsOnLine or TimeOutService
            // reporting a timeout.
            Thread thread = new Thread(() => { Thread_CheckIsOnline(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();


            TimeOutService toService = new TimeOutService(10);
            while (toService.isTimeOut() == false)
            {
                if (IsOnLine == true) return true;
            }

            // On timeout IsOnLine is forced false, although the check thread may still set it true
            // afterwards.
            IsOnLine = false;//超时后
            return false;
        }

        /// <summary>
        /// 线程验证网络
        /// </summary>
        void Thread_CheckIsOnline()
        {
            // On success the response message carries the server time: it is stored as the last
            // request time parameter and used to set the local clock, reformatted as
            // yyyyMMddHHmmss.
            BusunessResult _onlineResult = updateDataBusiness.CheckHttpOnline();
            if (_onlineResult.Success)
            {
                IsOnLine = true;

                string _lastRequestTime = CommBusiness.GetLastRequestTime();
                ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), Constants.LAST_REQUEST_TIME, _onlineResult.Message, ""));
                SetLocalTimeBusiness.SetLocalTimeByStr(Convert.ToDateTime(_onlineResult.Message).ToString("yyyyMMddHHmmss"));
            }
        }



        /// <summary>
        /// 启动图轮播
        /// </summary>
        public void StartImageLoop()
        {
            // Stops any running rotation before the list is rebuilt, so the timer does not tick
            // while the list is being cleared and refilled.
            if (imageLoopTimer != null)
            {
                imageLoopTimer.Stop();
            }

            if (mainTopImgList == null)
            {
                mainTopImgList = new List<BitmapImage>();
            }
            else
            {
                mainTopImgList.Clear();
            }
            // Up to four configured image paths are added in order, skipping blanks;
            // Program.systemParam must already be loaded.
            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfMainImg1))
            {
                mainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfMainImg1, UriKind.RelativeOrAbsolute)));
            }
            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfMainImg2))
            {
                mainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfMainImg2, UriKind.RelativeOrAbsolute)));
            }
            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfMainImg3))
            {
                mainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfMainImg3, UriKind.RelativeOrAbsolute)));
            }
            if (!string.IsNullOrWhiteSpace(Program.systemParam.SelfMainImg4))
            {
                mainTopImgList.Add(new BitmapImage(new Uri(Program.systemParam.SelfMainImg4, UriKind.RelativeOrAbsolute)));
            }
            try
            {
                // Zero images shows the default, one image is shown without starting the timer,
                // and two or more start a three-second rotation; any exception while assigning
                // falls back to the default.
                if (mainTopImgList.Count() > 0)
                {
                    bindMainTopImg = mainTopImgList[0];//设置第一张
                    if (mainTopImgList.Count() > 1) 
                    {
                        if (imageLoopTimer == null) 
	                    {
                            imageLoopTimer = new DispatcherTimer();
                            imageLoopTimer.Tick += new EventHandler(imageLoopTimer_Tick);
                            imageLoopTimer.Interval = TimeSpan.FromSeconds(3);
	                    }
                        
                        // The rotation restarts from index 0 each time the loop is started.
                        imageIndex = 0;
                        imageLoopTimer.Start();
                    }
                }
                else
                {
                    bindMainTopImg = defaultMainTopImg;
                }
            }
            catch
            {
                bindMainTopImg = defaultMainTopImg;
            }
        }

        /// <summary>
        /// 图片轮播事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imageLoopTimer_Tick(object sender,EventArgs e)
        {
            // Wraps to 0 once the index passes the last position. Example with three images after
            // StartImageLoop: ticks show indexes 0, 1 and 2, then 3 exceeds 2, so it wraps and
            // shows 0 again.
            int ImgMaxCount = mainTopImgList.Count() - 1;
            try
            {
                if (imageIndex > ImgMaxCount) 
                {
                    imageIndex = 0;
                }
                bindMainTopImg = mainTopImgList[imageIndex];//设置下一张
                imageIndex++;
            }
            catch
            {
                bindMainTopImg = defaultMainTopImg;
            }
        }



        /// <summary>
        /// 登录后加载数据
        /// </summary>
        /// <param name="LoginStoreInfo"></param>
        /// <param name="LoginUserInfo"></param>
        public void LoadParameter(sys_store_Model LoginStoreInfo, sys_user_Model LoginUserInfo)
        {
            //初始化全局参数
            CommBusiness.systemParam = new SystemParam();
            // CommBusiness globals (store, user, payment platform, SID, SPID) are filled before
            // ParamBusiness builds Program's parameter sets. StartImageLoop and DishAutoInit at
            // the end read Program.systemParam, so this order must be kept.
            CommBusiness.systemParam.StoreInfo = LoginStoreInfo;
            CommBusiness.systemParam.SysUserModel = LoginUserInfo;
            CommBusiness.SetPaymentPlat();
            CommBusiness.SID = LoginStoreInfo.id;
            CommBusiness.SPID = LoginStoreInfo.spid;


            //初始化系统全局参数
            IParamBusiness pb = new ParamBusiness();
            Program.systemParam = pb.InitParameter(LoginStoreInfo, LoginUserInfo);
            Program.sysPrnParam = pb.InitPrnParameter();
            Program.sysElecPrnParam = pb.InitElecPrnParameter();
            Program.sysElecParam = pb.InitsysElecParameter();
            Program.sysCashBoxScreenParam = pb.InitsysCashBoxScreenParameter();

            LeshuaBusiness.InitServeType();

            //加载促销
            PromotionService.LoadPromotion();


            CommViewModel.RabbitUpdate(true);

            // Sets the flag on the instance held by Program, not necessarily this one, then starts
            // the header rotation and dish detection using the parameters just loaded.
            Program.MainWindowViewModel.isBinding = true;
            StartImageLoop();


            //启动菜品检测服务
            DishAutoInit();
        }

        public void DishAutoInit()
        {
            // Runs only when the self-service product auto mode setting is "1".
            if (CommBusiness.GetSelfProductAutoModel() != "1") return;

            string appid = Program.systemParam.SelfDishAPPID;
            string apiKey = Program.systemParam.SelfDishAPIKey;
            string secKey = Program.systemParam.SelfDishSecKey;

            string token = Program.systemParam.SelfDishLastToken;
            string tokenDate = Program.systemParam.SelfDishTokenDate;



            BYSoftFace.ByDishDetectService.init(appid, apiKey, secKey);
            // Token choice: with no stored token a new one is requested; a stored token whose date
            // is more than 15 days old is refreshed, otherwise it is reused. A token with a blank
            // date is neither reused nor refreshed. Example: a token dated 16 days ago gives
            // TotalDays above 15 and is refreshed.
            bool _needReq = false;
            if (string.IsNullOrWhiteSpace(token))
            {
                _needReq = true;
            }
            else if(!string.IsNullOrWhiteSpace(tokenDate))
            {
               // DateTime.Parse throws on a date string it cannot read.
               DateTime dateTime= DateTime.Parse(tokenDate);
               TimeSpan ts = DateTime.Now - dateTime;
               if (ts.TotalDays > 15) //过期
               {
                   _needReq = true;
               }
               else
               {
                   BYSoftFace.ByDishDetectService.setToken(token);
               }
            }
            if (_needReq) 
            {
                token=BYSoftFace.ByDishDetectService.refreshToken();
                // An empty refresh result leaves the stored token and date untouched.
                if (!string.IsNullOrWhiteSpace(token))
                {
                    tokenDate = DateTime.Now.ToString("yyyy-MM-dd");
                    BYSoftFace.ByDishDetectService.setToken(token);
                    List<t_bi_parameter_Model> paramList = new List<t_bi_parameter_Model>();
                    paramList.Add(new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), "SelfDishLastToken", token, ""));
                    paramList.Add(new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), "SelfDishTokenDate", tokenDate, ""));

                    // Saving runs on a background thread: locally first, then to the server, and
                    // only then are the in-memory parameters updated.
                    Thread thread = new Thread(() =>
                    {
                        //保存到本地
                        CompareSynBusiness css = new CompareSynBusiness();
                        css.UpdateParameter(paramList);


                        ClientSynBusiness.UpdateServerParam(paramList);//更新服务器

                        //更新全局变量
                        Program.systemParam.SelfDishLastToken = token;
                        Program.systemParam.SelfDishTokenDate = tokenDate;
                    });
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.IsBackground = true;
                    thread.Start();

                }
            }

        }

        #endregion
    }
}
