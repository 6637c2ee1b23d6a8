/*
 * Drives the login window. At construction it restores the last account, input code and store id
 * through CommBusiness, and it routes on-screen keypad presses into the Code or Password field
 * according to FucsType. On login it validates the inputs and probes connectivity with a
 * background thread that is polled until a timeout. It then takes the online path (server JSON) or
 * the offline path (local data), and either one must fill LoginStoreInfo and LoginUserInfo before
 * anything else runs. After that it checks for logins on other machines, updates the database
 * syntax, builds the global parameters on CommBusiness and Program, opens LogLoading or PosMain,
 * and closes the login window.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Models.Commands;
using IxroLix.CommControls;
using IxroLix.CommControls.CMessageBox;
using IxroLix.UI;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;

namespace IxroLix.ViewModels
{
    public class MainWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// Callback type that the view supplies so the view model can move keyboard focus back to
        /// an input box.
        /// </summary>
        public delegate void TxtFocus();

        /// <summary>
        /// Assigned by OnLineLogin or OffLineLogin and then read by every later step of
        /// buttonLoginCommand.
        /// </summary>
        private sys_user_Model LoginUserInfo;
        private sys_store_Model LoginStoreInfo;

        private string m_Account = "";
        private string m_ShowAccount = "";
        private string m_ScrollShowInfo = "";
        private string m_Code = "";
        private string m_Password = "";
        /// <summary>
        /// Written by the thread started in CheckIsOnLine and read by that method's polling loop.
        /// </summary>
        public  bool IsOnLine;
        /// <summary>
        /// Chooses whether keypad presses edit Code or Password; the two GotFocus commands set it.
        /// </summary>
        private int m_FucsType = 0;    //账号框 0聚焦 1密码框

        private bool m_popOpen = false;
        private int m_CloudVersion;

        private string m_Edition = string.Empty;
        private string m_CopyRightDesc = "版权所有 Contoso Ltd.";
        private string m_MiniVerFlag = "0";

        /// <summary>
        /// Compared with the id of the store that just logged in, to choose the fast mode of
        /// LogLoading.
        /// </summary>
        private string lastLoginStoreID;

        /// <summary>
        /// The view must assign both delegates before a command that calls them runs, because they
        /// are invoked directly.
        /// </summary>
        public TxtFocus userNameFocus;
        public TxtFocus userPwdFocus;

        #region Public Property
        public string Account
        {
            get { return m_Account; }
            set
            {
                m_Account = value;
                RaisePropertyChanged("Account");
                // ShowAccount is derived from m_Account, so a change to Account must also refresh
                // ShowAccount.
                RaisePropertyChanged("ShowAccount");
            }
        }

        public string ShowAccount
        {
            // The getter ignores m_ShowAccount, so the setter only raises a notification; for
            // example, Account "1001" shows as "商户号： 1001".
            get { return "商户号： " + m_Account; }
            set
            {
                m_ShowAccount = value;
                RaisePropertyChanged("ShowAccount");
            }
        }        

        public string ScrollShowInfo
        {
            get { return m_ScrollShowInfo; }
            set
            {
                m_ScrollShowInfo = value;
                RaisePropertyChanged("ScrollShowInfo");
            }
        }

        public string Code
        {
            get { return m_Code; }
            set
            {
                m_Code = value;
                RaisePropertyChanged("Code");
            }
        }

        public string Password
        {
            get { return m_Password; }
            set
            {
                m_Password = value;
                RaisePropertyChanged("Password");
            }
        }

        public virtual int FucsType
        {
            get { return m_FucsType; }
            set
            {
                m_FucsType = value;
                RaisePropertyChanged("FucsType");
            }
        }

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

        public string MiniVerFlag
        {
            get
            {
                return m_MiniVerFlag;
            }
            set
            {
                m_MiniVerFlag = value;
                RaisePropertyChanged("MiniVerFlag");
            }
        }

        #endregion

        #region  ICommand
        public DelegateCommand ButtonLoginCommand { get; set; }
        public DelegateCommand ButtonExitCommand { get; set; }
        public DelegateCommand ButtonBaseClickCommand { get; set; }
        public DelegateCommand AccountMouseDoubleClickCommand { get; set; }
        public DelegateCommand UtGotFocusCommand { get; set; }
        public DelegateCommand PwGotFocusCommand { get; set; }

        public DelegateCommand ChangeSkinCommand { get; set; }
        public DelegateCommand ShowSkinCommand { get; set; }
        #endregion

        public MainWindowViewModel()
        {
            CommBusiness.GlobalHanShuoLabelExeFlag = true;

            #region 按钮
            ButtonLoginCommand = new DelegateCommand(buttonLoginCommand);
            ButtonExitCommand = new DelegateCommand(buttonExitCommand);
            ButtonBaseClickCommand = new DelegateCommand(buttonBaseClickCommand);
            AccountMouseDoubleClickCommand = new DelegateCommand(accountMouseDoubleClickCommand);
            UtGotFocusCommand = new DelegateCommand(UtGotFocuscommand);
            PwGotFocusCommand = new DelegateCommand(PwGotFocuscommand);

            ChangeSkinCommand = new DelegateCommand(changeSkinCommand);
            ShowSkinCommand = new DelegateCommand(showSkinCommand);
            #endregion
            // Empty or whitespace-only stored values leave the fields at their "" defaults.
            string lastAccount = CommBusiness.GetLastLoginAccount();
            string lastInputCode = CommBusiness.GetLastLoginInputCode();
            if (!string.IsNullOrWhiteSpace(lastAccount))
                Account = lastAccount;
            if (!string.IsNullOrWhiteSpace(lastInputCode))
                Code = lastInputCode;

            lastLoginStoreID = CommBusiness.GetLastLoginAccountID();

            //获取是哪个版本在那个在使用 CloudVersion
            CloudVersion = CommBusiness.GetCloudVersion();
            #region 版本号与版权描述
            string VerStr = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Edition = "Ver " + VerStr.Substring(0, VerStr.LastIndexOf("."));
            if (OEMService.OEMID > 0)
            {
                CopyRightDesc = OEMService.CopyRight;
            }
            #endregion

            MiniVerFlag = CommBusiness.GetLastMiniVerFlag();
        }

        private void PwGotFocuscommand(object obj)
        {
            FucsType = 1;
        }

        private void UtGotFocuscommand(object obj)
        {
            FucsType = 0;
        }

        //关闭窗口
        private void buttonExitCommand(object obj)
        {
            Program.Exit();
        }

        private void buttonLoginCommand(object obj)
        {
            // The trimmed values are written back through the setters, so the bound boxes also
            // show them trimmed.
            Code = Code.Trim();
            Password = Password.Trim();
            // Each empty field returns focus to its own box and stops the login before any network
            // work.
            if (string.IsNullOrWhiteSpace(Code))
            {
                userNameFocus();
                return;
            }
            if (string.IsNullOrWhiteSpace(Password))
            {
                userPwdFocus();
                return;
            }

            Log4NetService.NotesToFile("登录检测网络开始");
            // This can block the UI thread for up to the polling timeout in CheckIsOnLine.
            bool isConnected = CheckIsOnLine();
            Log4NetService.NotesToFile("登录检测网络结束，网络状态:" + (isConnected ? "连网" : "断网"));
            //断网
            if (!isConnected)
            {
                // When offline, the login continues only if the user answers Yes to switch to
                // stand-alone cashiering.
                if (CMessageBox.Show("云服务器连接失败\r\n是否进入单机收银？", "登录", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                    return;

                #region 离线登录处理
                // OffLineLogin returns -1 after it has shown its own message, so the login simply
                // stops here.
                if (OffLineLogin() < 0) return;
                #endregion
            }
            else
            {
                #region 在线登录处理
                // A negative result is -1 after a message box, or -2 for an empty server reply
                // with no message; both stop the login.
                if (OnLineLogin() < 0) return;
                #endregion
            }

            Log4NetService.NotesToFile("登录验证成功");

            //加载当前皮肤
            SkinService.InitSkinByVersion();
            Log4NetService.NotesToFile("加载皮肤成功");


            //检查用户在其他机器登录
            var ret = loginBusiness.CheckloggedIn(LoginStoreInfo, LoginUserInfo);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message, 0);
                return;
            }

            //检查数据库语法
            if (DBSyntaxService.CheckSyntaxUpdate())
            {
                // The syntax check runs in LoadingPay_BWAsyn_DoWork on the background worker,
                // while the modal dialog blocks until it finishes.
                LoadingWait l = new LoadingWait(Constants.DatabaseSyntaxWarning, false, false, 0);
                l.BWAsyn.DoWork += LoadingPay_BWAsyn_DoWork;
                l.RunBWAsyn();
                l.ShowDialog();
                Log4NetService.NotesToFile("更新语法成功");
            }

            //检查本机是否有交接零时间，有则生成门店打印统计
            loginBusiness.CheckAfterHandOverFirstLoginTime(LoginStoreInfo, LoginUserInfo);

            // A new SystemParam replaces any previous one; StoreInfo and SysUserModel are set
            // before SetPaymentPlat is called, and IsOnline is set after it.
            CommBusiness.systemParam = new SystemParam();
            CommBusiness.systemParam.StoreInfo = LoginStoreInfo;
            CommBusiness.systemParam.SysUserModel = LoginUserInfo;
            CommBusiness.SetPaymentPlat();
            CommBusiness.systemParam.IsOnline = isConnected;
            IParamBusiness bll = new ParamBusiness();
            // The log lines below read Program.systemParam and Program.sysPrnParam, so these
            // initialisers must run first.
            Program.systemParam = bll.InitParameter(LoginStoreInfo, LoginUserInfo);
            Program.sysPrnParam = bll.InitPrnParameter();
            Program.sysElecParam = bll.InitsysElecParameter();
            Program.sysElecPrnParam = bll.InitElecPrnParameter();
            Program.sysCashBoxScreenParam = bll.InitsysCashBoxScreenParameter();
            Log4NetService.NotesToFile("操作员" + Program.systemParam.SysUserModel.name
                + " 在 " + Program.sysPrnParam.PMHMachineNo +
                " 机号上 登录");
            ClientSynBusiness.SynSysLog("PC电子标签终端", "操作员 " + Program.systemParam.SysUserModel.name
                + " 在 " + Program.sysPrnParam.PMHMachineNo +
                " 机号上 登录");

            CommViewModel.RabbitUpdate(true);

            if (isConnected)
            {
                // For example, a saved id "12" and a store id of 12 give IsFast 1; a different
                // store gives 0.
                int IsFast = (lastLoginStoreID == LoginStoreInfo.id.ToString()) ? 1 : 0;
                LogLoading wLogLoading = new LogLoading(IsFast);
                wLogLoading.Show();

            }
            else
            {
                // The offline path skips the loading window and opens the cashier window directly.
                Program.main = new PosMain();
                Program.main.Show();
            }

            // The login window is closed only after the next window has been shown.
            Program.MainWindow.Close();
        }

        private int OnLineLogin()
        {
            // The reply is JSON text; a null or blank reply returns -2 without a message box.
            string s = ClientSynBusiness.LoginSystem(Account, Code.Trim(), Password);
            if (string.IsNullOrWhiteSpace(s))
            {
                return -2;
            }
            JObject json = (JObject)JsonConvert.DeserializeObject(s);

            // When the server reports failure, its retmsg text is shown to the user.
            if (!ClientSynBusiness.isSuccess(json))
            {
                CMessageBox.Show(json["retmsg"].ToString(), 0);
                return -1;
            }
            JObject data = (JObject)json["data"];
            if (data != null)
            {
                // An optional server message is only displayed and does not stop the login.
                Newtonsoft.Json.Linq.JToken msg = data["msg"];
                if (msg != null && !string.IsNullOrWhiteSpace(msg.ToString()))
                {
                    CMessageBox.Show(msg.ToString(), 0);
                }
                if (data["store"] == null || string.IsNullOrWhiteSpace(data["store"].ToString()))
                {
                    CMessageBox.Show(Constants.LoginExeceptionReLoginWarning, 0);
                    Log4NetService.NotesToFile("登录返回门店为空");
                    return -1;
                }

                // A missing or blank token clears CommBusiness.stoken instead of keeping the
                // previous token.
                if (data["token"] == null || string.IsNullOrWhiteSpace(data["token"].ToString()))
                {
                    CommBusiness.stoken = "";
                }
                else
                {
                    CommBusiness.stoken = data["token"].ToString();
                }

                if (data["user"] == null || string.IsNullOrWhiteSpace(data["user"].ToString()))
                {
                    CMessageBox.Show(Constants.LoginExeceptionReLoginWarning, 0);
                    Log4NetService.NotesToFile("登录返回用户为空");
                    return -1;
                }


                // The whole reply is handed over; on success ArrayData holds the store at index 0
                // and the user at index 1.
                BusunessResult rt = loginBusiness.OnLineLoginData(json);
                if (!rt.Success)
                {
                    CMessageBox.Show(rt.Message, 0);
                    return -1;
                }
                object[] tmpObject = rt.ArrayData;
                this.LoginStoreInfo = (sys_store_Model)tmpObject[0];
                this.LoginUserInfo = (sys_user_Model)tmpObject[1];
            }

            // The input code is saved for the next start only after a successful login.
            CommBusiness.SetLastLoginInputCode(Code);
            return 1;
        }

        private int OffLineLogin()
        {
            // Checks the credentials against local data; on success ArrayData has the same store
            // and user layout as the online path.
            BusunessResult rt = loginBusiness.OffLineLoginData(Account, Code.Trim(), Password);
            if (!rt.Success)
            {
                CMessageBox.Show(rt.Message, 0);
                return -1;
            }
            CommBusiness.SetLastLoginInputCode(Code);
            LoginStoreInfo = (sys_store_Model)rt.ArrayData[0];
            LoginUserInfo = (sys_user_Model)rt.ArrayData[1];
            return 1;
        }

        private void buttonBaseClickCommand(object obj)
        {
            // The pressed Button arrives as the parameter, and its Name chooses between backspace,
            // delete and append.
            Button myButton = obj as Button;
            if (myButton != null)
            {
                if (myButton.Name == "keyBackspace")
                {
                    if (FucsType == 0)       //账号框 0聚焦 1密码框
                    {
                        // Backspace drops the last character, so "123" becomes "12"; a length of 1
                        // or 0 gives an empty string.
                        if (Code.Length > 1)
                        {
                            Code = Code.Substring(0, Code.Length - 1);
                        }
                        else
                        {
                            Code = string.Empty;
                        }
                        userNameFocus();
                    }
                    else
                    {
                        if (Password.Length > 1)
                        {
                            Password = Password.Substring(0, Password.Length - 1);
                        }
                        else
                        {
                            Password = string.Empty;
                        }
                        userPwdFocus();
                    }
                }
                else if (myButton.Name == "keyDelete")
                {
                    if (FucsType == 0)       //账号框 0聚焦 1密码框
                    {
                        Code = string.Empty;
                        userNameFocus();
                    }
                    else
                    {
                        Password = string.Empty;
                        userPwdFocus();
                    }
                }
                else
                {
                    if (FucsType == 0)       //账号框 0聚焦 1密码框
                    {
                        // Any other key appends its Content, so Code "12" plus key "3" gives
                        // "123"; focus is restored only when the key text has no '.'.
                        Code = Code + myButton.Content.ToString();
                        if (!myButton.Content.ToString().Contains('.'))
                        {
                            userNameFocus();
                        }
                    }
                    else
                    {
                        Password = Password + myButton.Content.ToString();
                        if (!myButton.Content.ToString().Contains('.'))
                        {
                            userPwdFocus();
                        }
                    }
                }
            }
        }

        private bool CheckIsOnLine()
        {
            // The probe runs on a background STA thread and sets IsOnLine when it completes.
            Thread td = new Thread(() =>
            {
                Thread_CheckIsOnline();
            });
            td.SetApartmentState(ApartmentState.STA);
            td.IsBackground = true;
            td.Start();
            // When the local connection check fails, the method returns false at once without
            // waiting for the probe thread.
            if (CommBusiness.LocalConnectionStatus() == false)
            {
                return false;
            }
            TimeOutService times = new TimeOutService(10);
            // Busy-waits and returns true as soon as IsOnLine is set, or false once
            // TimeOutService(10) reports a timeout.
            while (!times.isTimeOut())
            {
                if (IsOnLine) return true;
            }
            return false;
        }

        //线程-判断能否和远程连接
        private void Thread_CheckIsOnline()
        {
            IsOnLine = updateDataBusiness.IsHttpOnline();
        }

        public void showSkinCommand(object obj)
        {
            // Toggles the skin popup on each click.
            popOpen = !popOpen;
        }


        private void accountMouseDoubleClickCommand(object obj)
        {
            // Opens an input dialog that validates with checkAccount; only a dialog result of true
            // copies the dialog view model's CurrShowValue into Account.
            InputDataValue inputValue = new InputDataValue(3, checkAccount);
            if (inputValue.ShowDialog() == true)
            {
                this.Account = ((InputDataValueViewModel)inputValue.DataContext).CurrShowValue;
            }
        }

        /// <summary>
        /// Returns 1 for a valid account and -1 after showing a message, for blank input, a failed
        /// query or a null store.
        /// </summary>
        private int checkAccount(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                CMessageBox.Show("请输入商户号", 0);
                return -1;
            }
            BusunessResult rt = ClientSynBusiness.AccountQuery(data);
            if (!rt.Success)
            {
                CMessageBox.Show(rt.Message, 0);
                return -1;
            }
            sys_store_Model info = (sys_store_Model)rt.Data;
            if (info == null)
            {
                CMessageBox.Show("商户[" + data + "]不存在", 0);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 改变皮肤颜色
        /// </summary>
        private void changeSkinCommand(object obj)
        {
            if (obj == null)
                return;

            // The parameter becomes a style number string, so an argument of "2" gives "2".
            string strSystemStyle = Convert.ToInt16(obj).ToString();
            if (Program.SystemStyle != strSystemStyle)
            {
                // The new style is saved as a parameter before the skin change is tried, so a
                // failed change still leaves the saved value updated.
                ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(
                    new t_bi_parameter_Model(0, 0,
                    Constants.SYSTEM_STYLE,
                    strSystemStyle, ""));
                try
                {
                    SkinService.ChangeSkin(int.Parse(strSystemStyle));
                    // Program.SystemStyle is updated only when ChangeSkin does not throw; an
                    // exception is logged instead.
                    Program.SystemStyle = strSystemStyle;
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("换肤失败:" + ex.ToString());
                }
            }
        }

        private void LoadingPay_BWAsyn_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the LoadingWait background worker, not on the UI thread.
            DBSyntaxService.CheckSyntax();
        }

    }
}
