/*
 * Drives the login window: it binds the merchant number, operator code and password, accepts input
 * from an on-screen keypad, and logs in against the cloud server or, after the user confirms,
 * against local data. On construction it restores the values saved from the last login and reads
 * the stored weighing flags. When all three of those flags allow it, a one-shot timer runs an
 * unattended login. Both login paths probe the network first, then fill LoginStoreInfo and
 * LoginUserInfo, check the session, and load system, print, scale and screen parameters into the
 * static Program and CommBusiness state. They end by opening the next window and closing
 * Program.MainWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Models.Commands;
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using Process = System.Diagnostics.Process;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Sockets;


namespace TelriVo.ViewModels
{
    /// <summary>
    /// Most properties raise a change notification with their own name string, so a renamed
    /// property must also have its string changed or bindings stop updating.
    /// </summary>
    public class MainWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// Callback shape the view uses to move keyboard focus back to a text box.
        /// </summary>
        public delegate void TxtFocus();

        /// <summary>
        /// The commands call this and userPwdFocus directly, with no null check, so the view must
        /// assign both before any login or keypad command runs.
        /// </summary>
        public TxtFocus userNameFocus;

        public TxtFocus userPwdFocus;

        private string m_Account = "";

        /// <summary>
        /// Also raises ShowAccount, because that property's text is built from this field.
        /// </summary>
        public string Account
        {
            get
            {
                return m_Account;
            }

            set
            {
                m_Account = value;
                RaisePropertyChanged("Account");
                RaisePropertyChanged("ShowAccount");
            }
        }

        private string m_ShowAccount = "";

        /// <summary>
        /// The getter ignores m_ShowAccount and always returns the prefix followed by m_Account, so
        /// the setter only sends a notification.
        /// </summary>
        public string ShowAccount
        {
            get { return "商户号： " + m_Account; }
            set
            {
                m_ShowAccount = value;
                RaisePropertyChanged("ShowAccount");
            }
        }

        private string m_ScrollShowInfo = "";

        public string ScrollShowInfo
        {
            get
            {
                return m_ScrollShowInfo;
            }

            set
            {
                m_ScrollShowInfo = value;
                RaisePropertyChanged("ScrollShowInfo");
            }
        }

        private string m_Code = "";

        public string Code
        {
            get
            {
                return m_Code;
            }

            set
            {
                m_Code = value;
                RaisePropertyChanged("Code");
            }
        }

        private string m_Password = "";
        public string Password
        {
            get { return m_Password; }
            set
            {
                m_Password = value;
                RaisePropertyChanged("Password");
            }
        }
        /// <summary>
        /// Written only by the background thread started in CheckIsOnLine and polled by that
        /// method's wait loop.
        /// </summary>
        public bool IsOnLine;

        /// <summary>
        /// This field and LoginStoreInfo are filled from element 1 and element 0 of the ArrayData
        /// returned by the online or offline login business call. The rest of the login sequence
        /// reads them.
        /// </summary>
        private sys_user_Model LoginUserInfo;

        private sys_store_Model LoginStoreInfo;

        private int m_FucsType;
        /// <summary>
        /// 0 means keypad input goes to Code and any other value sends it to Password. The
        /// got-focus commands set it to 0 and 1.
        /// </summary>
        public virtual int FucsType
        {
            get { return m_FucsType; }
            set
            {
                m_FucsType = value;
                RaisePropertyChanged("FucsType");
            }
        }
        private bool m_popOpen;

        /// <summary>
        /// Flipped by showSkinCommand, presumably to open or close the skin picker bound to it.
        /// </summary>
        public bool popOpen
        {
            get
            {
                return m_popOpen;
            }

            set
            {
                m_popOpen = value;
                RaisePropertyChanged("popOpen");
            }
        }
        private int m_CloudVersion;

        public int CloudVersion
        {
            get
            {
                return m_CloudVersion;
            }

            set
            {
                m_CloudVersion = value;
                RaisePropertyChanged("CloudVersion");
            }
        }

        private string m_Edition = string.Empty;

        public virtual string Edition
        {
            get
            {
                return m_Edition;
            }

            set
            {
                m_Edition = value;
                RaisePropertyChanged("Edition");
            }
        }

        private string m_CopyRightDesc = "版权所有 示例软件有限公司";

        public virtual string CopyRightDesc
        {
            get
            {
                return m_CopyRightDesc;
            }

            set
            {
                m_CopyRightDesc = value;
                RaisePropertyChanged("CopyRightDesc");
            }
        }

        string m_MiniVerFlag = "0";

        public string MiniVerFlag
        {
            get { return m_MiniVerFlag; }
            set 
            { 
                m_MiniVerFlag = value;
                RaisePropertyChanged("MiniVerFlag");
            }
        }

        /// <summary>
        /// Store id saved at the last login, kept as a string. It is parsed to an int for the flag
        /// lookups and compared with the new store id after an online login.
        /// </summary>
        private string lastLoginStoreID;

        public DelegateCommand ButtonLoginCommand { get; set; }

        public DelegateCommand ButtonExitCommand { get; set; }

        public DelegateCommand ButtonBaseClickCommand { get; set; }

        public DelegateCommand AccountMouseDoubleClickCommand { get; set; }

        public DelegateCommand UtGotFocusCommand { get; set; }

        public DelegateCommand PwGotFocusCommand { get; set; }

        public DelegateCommand ChangeSkinCommand { get; set; }

        public DelegateCommand ShowSkinCommand { get; set; }

        /// <summary>
        /// Fires at most once: it starts only in the constructor, and its Tick handler stops it
        /// before doing anything else.
        /// </summary>
        DispatcherTimer AutoStartdispatcherTimer = new DispatcherTimer();
        public MainWindowViewModel()
        {
            // Resets this shared flag to false each time the login window model is created.
            ComBusinessLayer.BaseBusiness.CommBusiness.GlobalHanShuoLabelExeFlag = false;
            ButtonLoginCommand = new DelegateCommand(buttonLoginCommand);
            ButtonExitCommand = new DelegateCommand(buttonExitCommand);
            ButtonBaseClickCommand = new DelegateCommand(buttonBaseClickCommand);
            AccountMouseDoubleClickCommand = new DelegateCommand(accountMouseDoubleClickCommand);
            UtGotFocusCommand = new DelegateCommand(UtGotFocuscommand);
            PwGotFocusCommand = new DelegateCommand(PwGotFocuscommand);
            ChangeSkinCommand = new DelegateCommand(changeSkinCommand);
            ShowSkinCommand = new DelegateCommand(showSkinCommand);

            // A blank saved value leaves the "" default in place instead of overwriting it.
            string lastLoginAccount = ComBusinessLayer.BaseBusiness.CommBusiness.GetLastLoginAccount();
            string lastLoginInputCode = ComBusinessLayer.BaseBusiness.CommBusiness.GetLastLoginInputCode();
            if (!string.IsNullOrWhiteSpace(lastLoginAccount))
            {
                Account = lastLoginAccount;
            }
            if (!string.IsNullOrWhiteSpace(lastLoginInputCode))
            {
                Code = lastLoginInputCode;
            }
            lastLoginStoreID = ComBusinessLayer.BaseBusiness.CommBusiness.GetLastLoginAccountID();
            CloudVersion = ComBusinessLayer.BaseBusiness.CommBusiness.GetCloudVersion();
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Edition = "Ver " + version.Substring(0, version.LastIndexOf("."));
            if (OEMService.OEMID > 0)
            {
                CopyRightDesc = OEMService.CopyRight;
            }
            MiniVerFlag = ComBusinessLayer.BaseBusiness.CommBusiness.GetLastMiniVerFlag();

            // A missing or non-numeric saved id falls back to 0, e.g. "abc" makes int.Parse throw
            // and storeId stays 0. The flag lookups below are then made with store 0.
            int storeId = 0;
            if (!string.IsNullOrWhiteSpace(lastLoginStoreID))
            {
                try
                {
                    storeId = int.Parse(lastLoginStoreID);
                }
                catch
                {
                    storeId = 0;
                }
            }

            // Any saved value other than "0" clears GlobalFirstAutoStartWeightFlag. Only an exact
            // "0" sets it.
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetLastAutoStartWeightFlag(storeId) != "0")
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.GlobalFirstAutoStartWeightFlag = false;
            }
            else
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.GlobalFirstAutoStartWeightFlag = true;
            }

            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetAutoLoginElecPrnExeFlag(storeId) == "1")
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.GlobalAutoStartWeightFlag = true;
            }
            else
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.GlobalAutoStartWeightFlag = false;
            }

            if (ComBusinessLayer.BaseBusiness.CommBusiness.GetMachBalPrint(storeId) == "1")
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.ServerWeightPrnSet = true;
            }
            else
            {
                ComBusinessLayer.BaseBusiness.CommBusiness.ServerWeightPrnSet = false;
            }

            AutoStartdispatcherTimer.Tick += new EventHandler(AutoStartdispatcherTimer_Tick);
            AutoStartdispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            // Unattended login is scheduled only when the saved flag is not "0", the auto-login
            // flag is "1" and the machine scale-print flag is "1". OnLineLogin tests the same
            // three flags to choose which password to send.
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GlobalFirstAutoStartWeightFlag == false && ComBusinessLayer.BaseBusiness.CommBusiness.GlobalAutoStartWeightFlag == true && ComBusinessLayer.BaseBusiness.CommBusiness.ServerWeightPrnSet == true)
            {
                AutoStartdispatcherTimer.Start();
            }
        }
        void AutoStartdispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stops the timer first so the 100 ms tick runs just once. It then minimizes the
            // window and shrinks it to 0x0 before logging in with no user input.
            AutoStartdispatcherTimer.Stop();
            if (Program.MainWindow!=null)
            {
                Program.MainWindow.WindowState = System.Windows.WindowState.Minimized;
                Program.MainWindow.Height = 0;
                Program.MainWindow.Width = 0;
            }
            AutoLoginCommand(null);
        }

        private void PwGotFocuscommand(object obj)
        {
            FucsType = 1;
        }
        private void UtGotFocuscommand(object obj)
        {
            FucsType = 0;
        }

        private void buttonExitCommand(object obj)
        {
            Program.Exit();
        }

        /// <summary>
        /// Runs the batch file from its own directory, with no shell and no console window. It
        /// returns as soon as the process has started, without waiting for it to exit.
        /// </summary>
        public static void RunBat(string batPath)
        {
            Process proc = new Process();
            FileInfo fiBatPath = new FileInfo(batPath);

            //工作目录
            proc.StartInfo.WorkingDirectory = fiBatPath.Directory.FullName;
            //要启动的应用程序
            proc.StartInfo.FileName = batPath;
            //是否使用Shell
            proc.StartInfo.UseShellExecute = false;
            //不显示Dos窗口
            proc.StartInfo.CreateNoWindow = true;
            //启动应用程序
            proc.Start();
        }

        /// <summary>
        /// Login used by the auto-start timer. Unlike buttonLoginCommand, it does not check Code or
        /// Password for blanks, does not save the scale-print credentials, and does not push the
        /// promotion-price parameters.
        /// </summary>
        private void AutoLoginCommand(object obj)
        {
            Log4NetService.NotesToFile("登录检测网络开始");
            // The user is asked before falling back to local login. If they decline, or
            // OffLineLogin fails, nothing else happens and the window stays open.
            bool isOnline = CheckIsOnLine();
            Log4NetService.NotesToFile("登录检测网络结束，网络状态:" + (isOnline ? "连网" : "断网"));
            int beforeOnlionValue;
            if (!isOnline)
            {
                if (CMessageBox.Show("云服务器连接失败\r\n是否进入单机收银？", "登录", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
                else
                {
                    if (OffLineLogin() < 0)
                        return;

                }
            }
            else
            {
                // OnLineLogin returns -2 when the server sent nothing, which is handled as a
                // timeout with an offline fallback. Any other negative value has already shown its
                // message, so the method just returns.
                beforeOnlionValue = OnLineLogin();
                if (beforeOnlionValue < 0)
                {
                    if (beforeOnlionValue == -2)
                    {
                        if (CMessageBox.Show("登录超时\r\n是否进入单机收银？", "登录", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                        {
                            return;
                        }
                        else
                        {
                            if (OffLineLogin() < 0)
                                return;
                            // Cleared after an offline fallback so the rest of the method, and
                            // systemParam.IsOnline, treat the session as offline.
                            isOnline = false;
                        }

                    }
                    else
                    {
                        return;
                    }
                }

            }
            Log4NetService.NotesToFile("登录验证成功");
            SkinService.InitSkinByVersion();
            Log4NetService.NotesToFile("加载皮肤成功");

            //系统登录校验
            BusunessResult result = loginBusiness.CheckloggedIn(this.LoginStoreInfo, this.LoginUserInfo);
            // Checks the session for the store and user found by either login path. A failed check
            // shows its message and stops before any shared parameter state is touched.
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }

            //数据库语法校验
            if (DBSyntaxService.CheckSyntaxUpdate())
            {
                // ShowDialog blocks until the loading window closes, while RunBWAsyn runs
                // LoadingPay_BWAsyn_DoWork as the worker's DoWork handler.
                LoadingWait loadingWait = new LoadingWait(Constants.DatabaseSyntaxWarning);
                loadingWait.BWAsyn.DoWork += new DoWorkEventHandler(LoadingPay_BWAsyn_DoWork);
                loadingWait.RunBWAsyn();
                loadingWait.ShowDialog();
                Log4NetService.NotesToFile("更新语法成功");
            }

            //更新最后登录用户输入值
            CommBusiness.SetLastLoginInputCode(this.Code);

            //检测交接班表中是否存在该用户，如果不存在添加至交接班表中，并更新首次登录时间
            loginBusiness.CheckAfterHandOverFirstLoginTime(this.LoginStoreInfo, this.LoginUserInfo);

            // A new SystemParam is built and given the store and user before SetPaymentPlat is
            // called, so code that reads CommBusiness.systemParam sees this login's data.
            CommBusiness.systemParam = new SystemParam();
            CommBusiness.systemParam.StoreInfo = this.LoginStoreInfo;
            CommBusiness.systemParam.SysUserModel = this.LoginUserInfo;
            CommBusiness.SetPaymentPlat();
            CommBusiness.systemParam.IsOnline = isOnline;
            //初始化系统参数
            ComBusinessLayer.IBaseBusiness.IParamBusiness paramBusiness = new ComBusinessLayer.BaseBusiness.ParamBusiness();
            // Program.systemParam comes from InitParameter. The operator log line further down
            // reads SysUserModel.name from it, so this call must come first.
            Program.systemParam = paramBusiness.InitParameter(this.LoginStoreInfo, this.LoginUserInfo);
            Program.sysPrnParam = paramBusiness.InitPrnParameter();
            Program.sysElecParam = paramBusiness.InitsysElecParameter();
            Program.sysElecPrnParam = paramBusiness.InitElecPrnParameter();
            Program.sysCashBoxScreenParam = paramBusiness.InitsysCashBoxScreenParameter();

             //口味参数
            if (CommBusiness.GetMemoFlag() == "1" || CommBusiness.GetPrnDishFlag() == "1")
            {
                // Dish memo mode is "1" when either the memo flag or the dish print flag is "1",
                // and "0" otherwise.
                CommBusiness.IsDishMemoVersion = "1";
            }
            else
            {
                CommBusiness.IsDishMemoVersion = "0";
            }
            // Shows a warning only. The login goes on whatever the user does with the box.
            if (Program.sysElecParam.ElecComLog == "1")
            {
                CMessageBox.ShowOK("注意：您已经勾选了“串口日志跟踪”参数，日志文件会快速增长，请及时取消该参数，以免占用过多磁盘空间！");
            }
            //启动称重服务
            try
            {
                // Mode "1" starts the scale through DllStartAutoElc and any other mode uses
                // StartAutoElc. Both are skipped when the scale name is "NONE". Any exception is
                // only logged, so a scale fault never blocks login.
                if (Program.sysElecParam.GetComWeightMode == "1")
                {
                    if (Program.sysElecParam.ElecName != "NONE")
                        CommBusiness.DllStartAutoElc();
                }
                else
                {
                    if (Program.sysElecParam.ElecName != "NONE")
                        CommBusiness.StartAutoElc();
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("称重设备初始化失败，异常信息：" + e.Message);
            }

            //将登录信息存到日志
            Log4NetService.NotesToFile("操作员" + Program.systemParam.SysUserModel.name + " 在 " + Program.sysPrnParam.PMHMachineNo + " 机号上 登录");
            // Writes the same operator and machine-number text to the local log and to the server
            // sync log.
            ClientSynBusiness.SynSysLog("PC前台", "操作员 " + Program.systemParam.SysUserModel.name + " 在 " + Program.sysPrnParam.PMHMachineNo + " 机号上 登录");

            if (isOnline)
            {
                // The flag is 1 only when the saved store id string matches the new store id, e.g.
                // "105" and id 105 give 1, and a different or empty saved id gives 0.
                int OnlineSuccessFlag = lastLoginStoreID == this.LoginStoreInfo.id.ToString() ? 1 : 0;
                LogLoading log = new LogLoading(OnlineSuccessFlag);
                log.Show();
            }
            else
            {
                Program.main = new TelriVo.UI.ZMmain();
                Program.main.Show();
            }
            // Closed after the next window has been shown.
            Program.MainWindow.Close();
        }

        /// <summary>
        /// 登录事件
        /// </summary>
        /// <param name="obj"></param>
        private void buttonLoginCommand(object obj)
        {
            // The trimmed values are written back to the properties, so the bound text boxes show
            // them too. A blank code moves focus to the code box and a blank password to the
            // password box, each followed by a return.
            this.Code = this.Code.Trim();
            this.Password = this.Password.Trim();
            if (string.IsNullOrWhiteSpace(Code))
            {
                this.userNameFocus();
                return;
            }
            if (string.IsNullOrWhiteSpace(Password))
            {
                this.userPwdFocus();
                return;
            }
            Log4NetService.NotesToFile("登录检测网络开始");
            bool isOnline = CheckIsOnLine();
            Log4NetService.NotesToFile("登录检测网络结束，网络状态:" + (isOnline ? "连网" : "断网"));
            int beforeOnlionValue;
            if (!isOnline)
            {
                if (CMessageBox.Show("云服务器连接失败\r\n是否进入单机收银？", "登录", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
                else
                {
                    if (OffLineLogin() < 0)
                        return;

                }
            }
            else
            {
                // Same return-code handling as in AutoLoginCommand: -2 offers offline login and
                // other negatives stop here.
                beforeOnlionValue = OnLineLogin();
                if (beforeOnlionValue < 0)
                {
                    if (beforeOnlionValue == -2)
                    {
                        if (CMessageBox.Show("登录超时\r\n是否进入单机收银？", "登录", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                        {
                            return;
                        }
                        else
                        {
                            if (OffLineLogin() < 0)
                                return;
                            isOnline = false;
                        }

                    }
                    else
                    {
                        return;
                    }
                }

            }
            Log4NetService.NotesToFile("登录验证成功");
            SkinService.InitSkinByVersion();
            Log4NetService.NotesToFile("加载皮肤成功");
            
            //系统登录校验
            BusunessResult result = loginBusiness.CheckloggedIn(this.LoginStoreInfo, this.LoginUserInfo);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }

            //数据库语法校验
            if (DBSyntaxService.CheckSyntaxUpdate())
            {
                LoadingWait loadingWait = new LoadingWait(Constants.DatabaseSyntaxWarning);
                loadingWait.BWAsyn.DoWork += new DoWorkEventHandler(LoadingPay_BWAsyn_DoWork);
                loadingWait.RunBWAsyn();
                loadingWait.ShowDialog();
                Log4NetService.NotesToFile("更新语法成功");
            }

            //更新最后登录用户输入值
            CommBusiness.SetLastLoginInputCode(this.Code);

            //检测交接班表中是否存在该用户，如果不存在添加至交接班表中，并更新首次登录时间
            loginBusiness.CheckAfterHandOverFirstLoginTime(this.LoginStoreInfo, this.LoginUserInfo);

            // Same ordering rule as the automatic path. CommBusiness.systemParam must exist with
            // store and user set, because the scale-print block below reads its sid and spid.
            CommBusiness.systemParam = new SystemParam();
            CommBusiness.systemParam.StoreInfo = this.LoginStoreInfo;
            CommBusiness.systemParam.SysUserModel = this.LoginUserInfo;
            CommBusiness.SetPaymentPlat();
            CommBusiness.systemParam.IsOnline = isOnline;
            //初始化系统参数
            ComBusinessLayer.IBaseBusiness.IParamBusiness paramBusiness = new ComBusinessLayer.BaseBusiness.ParamBusiness();
            Program.systemParam = paramBusiness.InitParameter(this.LoginStoreInfo, this.LoginUserInfo);
            Program.sysPrnParam = paramBusiness.InitPrnParameter();
            Program.sysElecParam = paramBusiness.InitsysElecParameter();
            Program.sysElecPrnParam = paramBusiness.InitElecPrnParameter();

            // When machine scale printing is enabled, the operator code and password just entered
            // are stored as the scale-print credentials. The auto-start weighing parameter is also
            // set to "1".
            if (CommBusiness.ServerWeightPrnSet == true)
            {
                //使用收银登录账号，密码登录称重
                List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
                list.Add(new t_bi_parameter_Model(CommBusiness.systemParam.sid, CommBusiness.systemParam.spid, "BalPrintUserCode", Code, ""));
                list.Add(new t_bi_parameter_Model(CommBusiness.systemParam.sid, CommBusiness.systemParam.spid, "BalPrintUserPsw", Password, ""));
                list.Add(new t_bi_parameter_Model(CommBusiness.systemParam.sid, CommBusiness.systemParam.spid, Constants.LAST_AUTOSTARTWEIGHTFLAG, "1", "1"));
                ComBusinessLayer.BaseBusiness.CompareSynBusiness compareSynBusiness = new ComBusinessLayer.BaseBusiness.CompareSynBusiness();
                compareSynBusiness.UpdateParameter(list);
            }
            //判断是否启用数显活动标签功能
            if (Program.sysElecParam.DigitalDownPromotePrice == "1")
            {
                // Copies the flag into both parameter objects before the reflection pass, so the
                // uploaded list contains the current value.
                CommBusiness.systemParam.DigitalDownPromotePrice = Program.sysElecParam.DigitalDownPromotePrice;
                Program.systemParam.DigitalDownPromotePrice = Program.sysElecParam.DigitalDownPromotePrice;
                List<t_bi_parameter_Model> UpLoadSystemParamList = new List<t_bi_parameter_Model>();
                //首先获取称重参数通过枚举进行判断是否上传服务器
                Array enumArray = Enum.GetValues(typeof(EnumPromotePriceServerParam));
                // Builds one upload entry for each public property of CommBusiness.systemParam
                // whose name equals a member name of EnumPromotePriceServerParam. Properties with
                // no matching member are not sent.
                PropertyInfo[] promotePriceProp = CommBusiness.systemParam.GetType().GetProperties();
                foreach (PropertyInfo prop in promotePriceProp)
                {
                    string propName = prop.Name;
                    string value="";
                    object newValue=prop.GetValue(CommBusiness.systemParam, null);
                    // Properties whose value is null are skipped. Other values are sent as their
                    // ToString text, with sid and spid from CommBusiness.
                    if (newValue != null)
                    {
                        value = newValue.ToString();
                        foreach (object item in enumArray)
                        {
                            if (propName == item.ToString())
                            {
                                t_bi_parameter_Model TempParamModel = new t_bi_parameter_Model();
                                TempParamModel.sid = CommBusiness.GetSID();
                                TempParamModel.spid = CommBusiness.GetSPID();
                                TempParamModel.code = propName;
                                TempParamModel.value = value;
                                UpLoadSystemParamList.Add(TempParamModel);
                            }
                        }
                    }
                }
                // When offline, nothing is uploaded here, as the existing comment describes.
                if (Program.systemParam.IsOnline)
                {
                    //如果是联网状态则需要实时更新服务器,如果当前没有连接服务器，则参数保存在本地，等下次连接上服务器的时候再提交服务器。
                    try
                    {
                        // The upload runs on a background STA thread so the login goes on at once.
                        // The try block covers only creating and starting the thread, not the
                        // upload itself.
                        Thread tempThread = new Thread(delegate()
                        {
                            ComBusinessLayer.BaseBusiness.ClientSynBusiness.UpdateServerParam(UpLoadSystemParamList);
                        });
                        tempThread.SetApartmentState(System.Threading.ApartmentState.STA);
                        tempThread.IsBackground = true;
                        tempThread.Start();
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("上传服务器参数异常：" + ex.Message);
                    }
                }
            }
            // Screen parameters are loaded after the promotion block on this path, while the
            // automatic path loads them together with the other parameters.
            Program.sysCashBoxScreenParam = paramBusiness.InitsysCashBoxScreenParameter();
            //口味参数
            if (CommBusiness.GetMemoFlag() == "1" || CommBusiness.GetPrnDishFlag() == "1")
            {
                CommBusiness.IsDishMemoVersion = "1";
            }
            else
            {
                CommBusiness.IsDishMemoVersion = "0";
            }
            if (Program.sysElecParam.ElecComLog == "1")
            {
                CMessageBox.ShowOK("注意：您已经勾选了“串口日志跟踪”参数，日志文件会快速增长，请及时取消该参数，以免占用过多磁盘空间！");
            }
            //启动称重服务
            try
            {
                if (Program.sysElecParam.GetComWeightMode == "1")
                {
                    if (Program.sysElecParam.ElecName != "NONE")
                        CommBusiness.DllStartAutoElc();
                }
                else
                {
                    if (Program.sysElecParam.ElecName != "NONE")
                        CommBusiness.StartAutoElc();
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("称重设备初始化失败，异常信息：" + e.Message);
            }
            
            //将登录信息存到日志
            Log4NetService.NotesToFile("操作员" + Program.systemParam.SysUserModel.name + " 在 " + Program.sysPrnParam.PMHMachineNo + " 机号上 登录");
            ClientSynBusiness.SynSysLog("PC前台", "操作员 " + Program.systemParam.SysUserModel.name + " 在 " + Program.sysPrnParam.PMHMachineNo + " 机号上 登录");

            // Opens the same follow-up windows as AutoLoginCommand.
            if (isOnline)
            {
                int OnlineSuccessFlag = lastLoginStoreID == this.LoginStoreInfo.id.ToString() ? 1 : 0;
                LogLoading log = new LogLoading(OnlineSuccessFlag);
                log.Show();
            }
            else
            {
                Program.main = new ZMmain();
                Program.main.Show();
            }
            Program.MainWindow.Close();
        }

        /// <summary>
        /// Returns the server's data value plus one, e.g. data "0" gives 1 and "2" gives 3. It
        /// returns -1 for an empty response, a failed result (after showing retmsg) or missing
        /// data.
        /// </summary>
        private int OnLineGetMemoFlag()
        {
            string jsonContent = ClientSynBusiness.GetServerMemoFlag();
            int memoValue = -1;
            if (string.IsNullOrWhiteSpace(jsonContent))
            {
                Log4NetService.NotesToFile("获取口味标识异常");
                return -1;
            }
            Log4NetService.NotesToFile("获取版本标识：" + jsonContent);
            JObject queryAccountJson = (JObject)JsonConvert.DeserializeObject(jsonContent);
            if (!ClientSynBusiness.isSuccess(queryAccountJson))
            {
                CMessageBox.Show(queryAccountJson["retmsg"].ToString());
                return -1;
            }
            if (queryAccountJson["data"] != null)
            {
                // int.Parse throws on a data value that is not an integer.
                memoValue = int.Parse(queryAccountJson["data"].ToString()) + 1;
            }
            return memoValue;
        }

        /// <summary>
        /// Returns -2 when the server sends no content, -1 when the call or the returned data is
        /// rejected (the user has already seen a message), and 1 otherwise.
        /// </summary>
        private int OnLineLogin()
        {
            string jsonContent = "";
            // In unattended mode the password is taken from the stored scale-print password for
            // the parsed last store id. It is written into Password before the login request.
            if (!CommBusiness.GlobalFirstAutoStartWeightFlag && CommBusiness.GlobalAutoStartWeightFlag && CommBusiness.ServerWeightPrnSet)
            {
                int storeId = 0;
                if (!string.IsNullOrWhiteSpace(lastLoginStoreID))
                {
                    try
                    {
                        storeId = int.Parse(lastLoginStoreID);
                    }
                    catch
                    {
                        storeId = 0;
                    }
                }
                string balPrintUserPsw = ComBusinessLayer.BaseBusiness.CommBusiness.GetBalPrintUserPsw(storeId);
                Password = balPrintUserPsw;
                jsonContent = ClientSynBusiness.LoginSystem(Account, Code.Trim(), Password);
            }
            else
            {
                jsonContent = ClientSynBusiness.LoginSystem(Account, Code.Trim(), Password);
            }

            // An empty response is the only case that returns -2, and the callers treat it as a
            // login timeout.
            if (string.IsNullOrWhiteSpace(jsonContent))
            {
                return -2;
            }

            JObject queryAccountJson = (JObject)JsonConvert.DeserializeObject(jsonContent);
            if (!ClientSynBusiness.isSuccess(queryAccountJson))
            {
                CMessageBox.Show(queryAccountJson["retmsg"].ToString());
                return -1;
            }
            // When data is null the checks below are skipped and 1 is returned, leaving
            // LoginStoreInfo and LoginUserInfo as they were.
            JObject queryData = (JObject)queryAccountJson["data"];

            // Any non-empty msg is shown to the user but does not stop the login.
            if (queryData != null)
            {

                JToken valueMsg = queryData["msg"];
                if (valueMsg != null && !string.IsNullOrWhiteSpace(valueMsg.ToString()))
                {
                    CMessageBox.Show(valueMsg.ToString());
                }
                if (queryData["store"] == null || string.IsNullOrWhiteSpace(queryData["store"].ToString()))
                {
                    CMessageBox.Show("登录返回门店为空\r\n" + Constants.LoginExeceptionReLoginWarning);
                    Log4NetService.NotesToFile("登录返回门店为空");
                    return -1;
                }
                // A missing or blank token clears CommBusiness.stoken instead of keeping an
                // earlier one.
                if (queryData["token"] == null || string.IsNullOrWhiteSpace(queryData["token"].ToString()))
                {
                    CommBusiness.stoken = "";
                }
                else
                {
                    CommBusiness.stoken = queryData["token"].ToString();
                }
                if (queryData["user"] == null || string.IsNullOrWhiteSpace(queryData["user"].ToString()))
                {
                    CMessageBox.Show("登录返回用户为空\r\n" + Constants.LoginExeceptionReLoginWarning);
                    Log4NetService.NotesToFile("登录返回用户为空");
                    return -1;
                }
                // The whole response object, not just data, is passed on. Element 0 of the result
                // is the store and element 1 the user.
                BusunessResult onlineResult = loginBusiness.OnLineLoginData(queryAccountJson);
                if (!onlineResult.Success)
                {
                    CMessageBox.Show(onlineResult.Message);
                    return -1;
                }
                object[] onlineArrayData = onlineResult.ArrayData;
                this.LoginStoreInfo = (sys_store_Model)onlineArrayData[0];
                this.LoginUserInfo = (sys_user_Model)onlineArrayData[1];
            }
            return 1;
        }

        /// <summary>
        /// Checks the merchant number, trimmed code and password against local data. It returns -1
        /// after showing the failure message, or 1 after filling store and user from the same
        /// two-element layout as the online path.
        /// </summary>
        private int OffLineLogin()
        {
            BusunessResult offlineResult = loginBusiness.OffLineLoginData(this.Account, this.Code.Trim(), this.Password);
            if (!offlineResult.Success)
            {
                CMessageBox.Show(offlineResult.Message);
                return -1;
            }
            this.LoginStoreInfo = (sys_store_Model)offlineResult.ArrayData[0];
            this.LoginUserInfo = (sys_user_Model)offlineResult.ArrayData[1];
            return 1;
        }

        /// <summary>
        /// Keypad handler. The pressed button's Name picks backspace or clear, and any other button
        /// appends its Content to the field chosen by FucsType.
        /// </summary>
        private void buttonBaseClickCommand(object obj)
        {
            Button key = obj as Button;
            if (key != null)
            {
                // Backspace removes one character, e.g. "123" becomes "12". A length of 1 or 0
                // gives an empty string, so Substring is never called on an empty value.
                if (key.Name == "keyBackspace")
                {
                    if (this.FucsType == 0)
                    {
                        if (this.Code.Length > 1)
                        {
                            this.Code = this.Code.Substring(0, this.Code.Length - 1);
                        }
                        else
                        {
                            this.Code = string.Empty;
                        }
                        this.userNameFocus();
                    }
                    else
                    {
                        if (this.Password.Length > 1)
                        {
                            this.Password = this.Password.Substring(0, this.Password.Length - 1);
                        }
                        else
                        {
                            this.Password = string.Empty;
                        }
                        this.userPwdFocus();
                    }
                    return;
                }
                else if (key.Name == "keyDelete")
                {
                    if (this.FucsType == 0)
                    {
                        this.Code = string.Empty;
                        this.userNameFocus();
                    }
                    else
                    {
                        this.Password = string.Empty;
                        this.userPwdFocus();
                    }
                    return;
                }
                // Appends the key's Content text, e.g. Code "12" with key "3" becomes "123".
                if (this.FucsType == 0)
                {
                    this.Code = this.Code + key.Content.ToString();
                    // Focus is handed back to the text box only when the key text has no '.' in
                    // it.
                    if (!key.Content.ToString().Contains('.'))
                    {
                        this.userNameFocus();
                    }
                }
                else
                {
                    this.Password = this.Password + key.Content.ToString();
                    if (!key.Content.ToString().Contains('.'))
                    {
                        this.userPwdFocus();
                    }
                }
                
            }
        }

        /// <summary>
        /// Starts the HTTP probe on a background thread. If the local connection check fails it
        /// returns false at once without waiting.
        /// </summary>
        private bool CheckIsOnLine()
        {
            Thread trd = new System.Threading.Thread(delegate ()
            {
                Thread_CheckIsOnline();
            });
            trd.SetApartmentState(System.Threading.ApartmentState.STA);
            trd.IsBackground = true;
            trd.Start();
            // The background probe keeps running even after this early return.
            if (!CommBusiness.LocalConnectionStatus())
            {
                return false;
            }
            // Spins without sleeping, rechecking IsOnLine until the TimeOutService built with 10
            // reports a timeout. It returns true as soon as the flag reads true, and false on
            // timeout.
            TimeOutService timeOutService = new TimeOutService(10);
            while (!timeOutService.isTimeOut())
            {
                if (IsOnLine)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs on the background thread and stores the HTTP reachability result for the polling
        /// loop.
        /// </summary>
        private void Thread_CheckIsOnline()
        {
            IsOnLine = updateDataBusiness.IsHttpOnline();
        }

        /// <summary>
        /// Opens the input dialog with checkAccount as its validator. Account changes only when the
        /// dialog returns true, taking the dialog view model's CurrShowValue.
        /// </summary>
        private void accountMouseDoubleClickCommand(object obj)
        {
            InputDataValue inputValue = new InputDataValue(3, checkAccount);
            if (inputValue.ShowDialog()==true)
            {
                InputDataValueViewModel dataValue = (InputDataValueViewModel)inputValue.DataContext;
                this.Account = dataValue.CurrShowValue;
            }
        }

        /// <summary>
        /// Validator for the merchant-number dialog. It returns -1 after a message for a blank
        /// entry, a failed query or an unknown merchant, and 1 when the server returns a store.
        /// </summary>
        private int checkAccount(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                CMessageBox.Show("请输入商户号");
                return -1;
            }
            BusunessResult result = ClientSynBusiness.AccountQuery(data);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            sys_store_Model storeModel = (sys_store_Model)result.Data;
            if (storeModel == null)
            {
                CMessageBox.Show("商户[" + data + "]不存在");
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Toggles the bound popOpen flag.
        /// </summary>
        public void showSkinCommand(object obj) {
            popOpen = !popOpen;
        }

        /// <summary>
        /// Does nothing for a null parameter or a number equal to the current style.
        /// </summary>
        private void changeSkinCommand(object obj) { 
            if(obj == null)
            {
                return;
            }
            // The parameter is converted to a 16-bit integer and back to text, e.g. "2" or the int
            // 2 both give "2". Input that cannot be converted throws here.
            var skinNum = Convert.ToInt16(obj).ToString();
            if (Program.SystemStyle != skinNum)
            {
                // The style parameter is saved before the skin is applied. If ChangeSkin throws,
                // the error is only logged and Program.SystemStyle keeps its old value.
                ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(new t_bi_parameter_Model(0, 0, Constants.SYSTEM_STYLE, skinNum, ""));
                try
                {
                    SkinService.ChangeSkin(int.Parse(skinNum));
                    Program.SystemStyle = skinNum;
                }
                catch (Exception err)
                {
                    Log4NetService.NotesToFile("换肤失败:" + err.ToString());
                }
            }
        }

        /// <summary>
        /// DoWork handler for the loading window's worker, so the database syntax update runs while
        /// the modal dialog is shown.
        /// </summary>
        private void LoadingPay_BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {            
            DBSyntaxService.CheckSyntax();
        }
    }
}
