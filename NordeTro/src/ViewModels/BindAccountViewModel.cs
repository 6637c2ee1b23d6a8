/*
 * View model for the account binding window. It prefills account, user code and password from the
 * last login kept by CommBusiness. Its OK command validates input and calls loginSystem. On
 * success it closes the window, shows a modal loading window and, if there is no RFID user, asks
 * for an authorization code. loginSystem parses the server's JSON reply, checks the store, user
 * and token fields, gets the store and user models from the login business, saves them as the last
 * login, checks for an existing session and then loads them into the main window view model. It
 * returns 1 on success and -1 after showing a message on any failure.
 */
using Models.Commands;
using NordeTro.CommControls.CMessageBox;
using NordeTro.UI;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using System;
using ComBusinessLayer.BaseBusiness;
using Newtonsoft.Json;
using System.Data;

namespace NordeTro.ViewModels
{
    public class BindAccountViewModel : BaseViewModel
    {
        //登录相关
        private sys_user_Model LoginUserInfo;
        private sys_store_Model LoginStoreInfo;

        private BindAccount thisWin;
        #region 属性
        private string m_Account = "";
        public virtual string Account
        {
            get
            {
                return m_Account;
            }
            set
            {
                m_Account = value;
                RaisePropertyChanged("Account");
            }
        }

        private string m_UserCode = "";
        public virtual string UserCode
        {
            get
            {
                return m_UserCode;
            }
            set
            {
                m_UserCode = value;
                RaisePropertyChanged("UserCode");
            }
        }

        private string m_Pwd = "";
        public virtual string Pwd
        {
            get
            {
                return m_Pwd;
            }
            set
            {
                m_Pwd = value;
                RaisePropertyChanged("Pwd");
            }
        }

        #endregion

        #region 命令
        public DelegateCommand CloseCommand { get; set; }//关闭
        public DelegateCommand OKCommand { get; set; }//登录
        #endregion

        private string lastAccount = "";

        public BindAccountViewModel(Action closeAction, Action OkcloseAction, BindAccount win)
            : base()
        {

            CloseCommand = new DelegateCommand(closeCommand);
            OKCommand = new DelegateCommand(okCommand);

            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            this.thisWin = win;


            // Blank stored values become "", so the bound fields never start as null.
            Account = string.IsNullOrWhiteSpace(CommBusiness.GetLastLoginAccount()) ? "" : CommBusiness.GetLastLoginAccount();
            UserCode = string.IsNullOrWhiteSpace(CommBusiness.GetLastLoginShort()) ? "" : CommBusiness.GetLastLoginShort();
            Pwd = string.IsNullOrWhiteSpace(CommBusiness.GetLastLoginUserPwd()) ? "" : CommBusiness.GetLastLoginUserPwd();
            lastAccount = Account;//挪到之前 取消账套时启用

        }

        private void okCommand(object objpara)
        {
            //验证账号密码
            //验证数据

            if (string.IsNullOrWhiteSpace(UserCode))
            {
                CMessageBox.Show("请输入用户名");
                return;
            }
            // The user code is trimmed only after the emptiness check. The trimmed value is what
            // is sent to the server and saved as the last login.
            UserCode = UserCode.Trim();


            // The password is taken straight from the window's text box, replacing whatever is
            // bound to Pwd, and is trimmed before it is checked.
            Pwd = thisWin.txtPwd.Text.Trim();

            if (string.IsNullOrWhiteSpace(Pwd))
            {
                CMessageBox.Show("请输入密码");
                return;
            }

            if (loginSystem(Account, UserCode, Pwd) < 0) return;

            CMessageBox.ShowOK("绑定成功", "", 0);
            // The close is only queued on the dispatcher. It runs once the dispatcher is free,
            // which happens inside the modal loop of the loading dialog below.
            BaseOkClose();



            //主界面 获取主界面数据
            LogLoading LogLoading = new LogLoading(true, 0);
            LogLoading.ShowDialog();

            //检测权限
            if (sysUserBusiness.RFIDUserCount() <= 0)
            {
                InputOperCode inputOperCode = new InputOperCode(EnumInputType.SetAuthorCode);
                inputOperCode.ShowDialog();
            }

        }

        private void closeCommand(object obj)
        {
            BaseClose();
        }


        public int loginSystem(string accout, string user, string pwd)
        {
            #region 登录数据

            string jsonret = ClientSynBusiness.LoginSystem(accout, user, pwd);

            // A null or blank reply is treated as no response, and the generic re-login warning is
            // shown.
            if (string.IsNullOrWhiteSpace(jsonret))
            {
                CMessageBox.Show(Constants.LoginExeceptionReLoginWarning);
                return -1;
            }

            JObject jo = (JObject)JsonConvert.DeserializeObject(jsonret);
            // When the result is a failure, the server's retmsg text is shown as it is.
            if (!ClientSynBusiness.isSuccess(jo))
            {
                CMessageBox.Show(jo["retmsg"].ToString());
                return -1;
            }

            JObject data = (JObject)jo.GetValue("data");
            if (data != null)
            {
                // A non-empty msg is only shown to the user; the login then carries on.
                var msg = data["msg"];
                if (msg != null && !string.IsNullOrWhiteSpace(msg.ToString()))
                {
                    CMessageBox.Show(msg.ToString());
                }

                if (data["store"] == null || string.IsNullOrWhiteSpace(data["store"].ToString()))
                {
                    CMessageBox.Show(Constants.LoginExeceptionReLoginWarning);
                    SeviceLayer.Log4NetService.NotesToFile("登录返回门店为空");
                    return -1;
                }
                // A missing token clears CommBusiness.stoken instead of keeping an earlier value.
                // Unlike a missing store or user, it does not stop the login.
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
                    CMessageBox.Show(Constants.LoginExeceptionReLoginWarning);
                    SeviceLayer.Log4NetService.NotesToFile("登录返回用户为空");
                    return -1;
                }

                // The whole reply is passed on, not just data. ArrayData is read as the store
                // model at index 0 and the user model at index 1.
                BusunessResult retloginData = loginBusiness.OnLineLoginData(jo);
                if (!retloginData.Success)
                {
                    CMessageBox.Show(retloginData.Message);
                    return -1;

                }
                object[] loginObj = retloginData.ArrayData;
                LoginStoreInfo = (sys_store_Model)loginObj[0];
                LoginUserInfo = (sys_user_Model)loginObj[1];
            }

            #endregion

            ///本机会记录上次的登录信息
            CommBusiness.SetLastLoginInputCode(user);
            // The saved account comes from the store the server returned, not from the account the
            // user typed.
            CommBusiness.LastLoginAccount = LoginStoreInfo.account;
            CommBusiness.LastLoginShort = user;


            //5.0.1.44 加联机控制
            BusunessResult loginresult = loginBusiness.CheckloggedIn(LoginStoreInfo, LoginUserInfo);
            if (!loginresult.Success)
            {
                CMessageBox.Show(loginresult.Message);
                return -1;
            }

            ///处理收银员的首次登陆时间
            loginBusiness.CheckAfterHandOverFirstLoginTime(LoginStoreInfo, LoginUserInfo);

            //最后将登录者权限赋予主界面
            Program.MainWindowViewModel.LoadParameter(LoginStoreInfo, LoginUserInfo);

            return 1;


        }
    }
}
