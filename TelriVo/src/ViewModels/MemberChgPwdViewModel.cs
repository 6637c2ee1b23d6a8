/*
 * Runs a dialog that changes either a member's password or the logged-in operator's password,
 * chosen by enumChgPwdType. InitShowText fills the code and name labels; it runs from the
 * constructor and whenever Member is set, but only while ShowCode is blank. The keyOk button goes
 * through BtClosecommand to ChangeMemberPassword or ChangeUserPassword. Each of these runs
 * CheckPassword, compares the old password, asks for confirmation and calls the business layer,
 * and a positive result closes the dialog. A separate command, shown only to permitted users in
 * member mode, resets the member password to empty.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class MemberChgPwdViewModel: BaseViewModel
    {
        /// <summary>
        /// The view assigns txtInputNewFocus and txtInputCheckFocus so that CheckPassword can move
        /// focus. CheckPassword calls them without a null check, so they must be set before the OK
        /// button is used.
        /// </summary>
        public delegate void TxtFocus();

        // 会员信息
        private MemberInfoModel m_Member;
        /// <summary>
        /// Setting Member also refreshes the labels. The constructor's first InitShowText call in
        /// member mode runs with Member still null, which leaves ShowCode blank, so this later
        /// assignment fills in vipno. Once ShowCode holds a value, later assignments, such as the
        /// one after a successful change, no longer change the labels.
        /// </summary>
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
                InitShowText();
            }
        }

        // 原密码 txtOrgPassword
        private string m_OldPswWidth;
        /// <summary>
        /// Width of the old-password box as a string: 240 when the init button is collapsed and 340
        /// when it is shown, set by the btnVipInitPswVisible setter.
        /// </summary>
        public String OldPswWidth
        {
            get { return m_OldPswWidth; }
            set
            {
                m_OldPswWidth = value;
                RaisePropertyChanged("OldPswWidth");
            }
        }

        private  Visibility m_btnVipInitPswVisible= Visibility.Collapsed;
        public Visibility btnVipInitPswVisible
        {
            get { return m_btnVipInitPswVisible; }
            set
            {
                m_btnVipInitPswVisible = value;
                // Reads the value just stored through the getter, so OldPswWidth always follows
                // the latest visibility.
                if( btnVipInitPswVisible == System.Windows.Visibility.Collapsed)
                {
                    OldPswWidth = "240";
                }
                else
                {
                    OldPswWidth = "340";
                }
                RaisePropertyChanged("btnVipInitPswVisible");
            }
        }

        private string m_OrgPassword;
        public String OrgPassword
        {
            get { return m_OrgPassword; }
            set
            {
                m_OrgPassword = value;
                RaisePropertyChanged("OrgPassword");
            }
        }

        // 新密码 txtNewPassword

        private string m_NewPassword = "";
        public string NewPassword
        {
            get { return m_NewPassword; }
            set
            {
                m_NewPassword = value;
                RaisePropertyChanged("NewPassword");
            }
        }

        // 再次输入新密码 txtReNewPassword
        private string m_ReNewPassword = "";
        public string ReNewPassword
        {
            get { return m_ReNewPassword; }
            set
            {
                m_ReNewPassword = value;
                RaisePropertyChanged("ReNewPassword");
            }
        }

        public TxtFocus txtInputNewFocus;
        public TxtFocus txtInputCheckFocus;

        //会员卡号或者用户编码
        private string m_ShowCodeTabel = "";
        public string ShowCodeTabel
        {
            get { return m_ShowCodeTabel; }
            set
            {
                m_ShowCodeTabel = value;
                RaisePropertyChanged("ShowCodeTabel");
            }
        }

        private string m_ShowCode = "";
        public string ShowCode
        {
            get { return m_ShowCode; }
            set
            {
                m_ShowCode = value;
                RaisePropertyChanged("ShowCode");
            }
        }
        //会员姓名或者 用户名称
        private string m_ShowNameLabel = "";
        public string ShowNameLabel
        {
            get { return m_ShowNameLabel; }
            set
            {
                m_ShowNameLabel = value;
                RaisePropertyChanged("ShowNameLabel");
            }
        }

        private string m_ShowName = "";
        public string ShowName
        {
            get { return m_ShowName; }
            set
            {
                m_ShowName = value;
                RaisePropertyChanged("ShowName");
            }
        }

        private EnumChagPwdType m_enumChgPwdType = EnumChagPwdType.Member;
        public EnumChagPwdType enumChgPwdType
        {
            get { return m_enumChgPwdType; }
            set
            {
                m_enumChgPwdType = value;
                RaisePropertyChanged("enumChgPwdType");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand VipInitPswCommand { get; set; }

        /// <summary>
        /// This overload creates neither VipInitPswCommand nor an OK-close action and does not call
        /// InitShowText. The labels stay blank until Member is set, and the type stays at the
        /// Member default.
        /// </summary>
        public MemberChgPwdViewModel(Action closeAction)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);

            this._closeAction = closeAction;
        }

        public MemberChgPwdViewModel(Action closeAction, Action OkcloseAction,EnumChagPwdType enumType)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.VipInitPswCommand = new DelegateCommand(VipInitPswCommandEvent);

            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            this.enumChgPwdType = enumType;

            // The init button is visible only when the permission check passes and the dialog is
            // in member mode; otherwise it stays collapsed.
            var per = CommViewModel.OnlyCheckPermission(EnumPermission.Vip卡初始化密码,null,true);

            if (per.permission == false || this.enumChgPwdType != EnumChagPwdType.Member)
            {
                this.btnVipInitPswVisible = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.btnVipInitPswVisible = System.Windows.Visibility.Visible;
            }


            InitShowText();
        }

        #region
        /// <summary>
        /// 初始化显示文本
        /// </summary>
        private void InitShowText()
        {
            // Labels are set only while ShowCode is blank. This is why a null Member, which yields
            // "", leaves room for a later fill.
            if (string.IsNullOrWhiteSpace(ShowCode))
            {
                switch (enumChgPwdType)
                {
                    case EnumChagPwdType.Member:
                        ShowCodeTabel = "会员卡号：";
                        ShowCode = (Member == null) ? "" : Member.vipno;
                        ShowNameLabel = "会员姓名：";
                        ShowName = (Member == null) ? "" : Member.vipname;
                        break;
                    case EnumChagPwdType.User:
                        ShowCodeTabel = "用户编码：";
                        ShowCode =(Program.systemParam == null) ? "" : Program.systemParam.SysUserModel.code;
                        ShowNameLabel = "用户名称：";
                        ShowName =  (Program.systemParam == null) ? "" : Program.systemParam.SysUserModel.name;
                        break;
                }
            }
        }
        #endregion

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// obj must be a Button. The name "keyClose" cancels and "keyOk" runs the change for the
        /// current type. Any other name, or a non-Button, does nothing.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            System.Windows.Controls.Button c = obj as System.Windows.Controls.Button;
            if (c != null)
            {
                if (c.Name == "keyClose")
                {
                    BaseClose();
                    return;
                }
                if (c.Name == "keyOk")
                {
                    switch(enumChgPwdType)
                    {
                        case EnumChagPwdType.Member:
                            {
                                var iResult = ChangeMemberPassword();
                                // A result of 0 or less keeps the dialog open so the user can
                                // correct the input.
                                if (iResult <= 0)
                                {
                                    return;
                                }
                                break;
                            }
                        case EnumChagPwdType.User:
                            {
                                var iResult = ChangeUserPassword();
                                if (iResult <= 0)
                                {
                                    return;
                                }
                                break;
                            }
                    }
                    BaseOkClose();
                }
            }
        }

        #region
        /// <summary>
        /// 验证密码    
        /// </summary>
        private int CheckPassword()
        {
            // In member mode a blank new password is refused and focus moves to the new-password
            // box. In user mode a blank new password is allowed; for example, both boxes blank
            // pass all three checks and return 1.
            if (string.IsNullOrWhiteSpace(NewPassword) && enumChgPwdType== EnumChagPwdType.Member )
            {
                txtInputNewFocus();
                return -1;
            }

            // The retype box is required only when a new password was entered.
            if (string.IsNullOrWhiteSpace(ReNewPassword) && !string.IsNullOrWhiteSpace(NewPassword))
            {
                txtInputCheckFocus();
                return -1;
            }

            // Ordinal, case-sensitive comparison; "Abc" and "abc" differ and give the mismatch
            // warning.
            if (!ReNewPassword.Equals(NewPassword))
            {
                CMessageBox.Show(Constants.NewPasswordDiffWaring);
                return -1;
            }

            return 1;
        
        }
        #endregion

        #region 
        /// <summary>
        /// 会员修改密码
        /// </summary>
        /// <returns></returns>
        private int ChangeMemberPassword()
        {
            if (CheckPassword() < 0)
            {
                return -1;
            }

            // 原密码不正确
            if ((OrgPassword ?? "") != (Member.password ?? ""))
            {
                CMessageBox.Show(Constants.OldPasswordError);
                return -1;
            }

            // 新密码不能与原密码一致
            if (ReNewPassword.Equals(OrgPassword))
            {
                CMessageBox.Show(Constants.NewPasswordEqualOldPass);
                return -1;
            }

            // 确认修改密码？
            if (CMessageBox.Show(Constants.ConfirmChangePassword, "修改密码", CMessageBoxButton.YesNO) !=
                CMessageBoxResult.Yes)
            {
                return -1;
            }

            // 修改会员密码
            var busiResult = memberBusiness.MemberChangePwd(Member,OrgPassword, NewPassword);
            if (!busiResult.Success)
            {
                CMessageBox.Show(busiResult.Message);
                return -1;
            }
            // Data holds the updated member. Because ShowCode is already filled, the labels stay
            // as they were.
            Member = (MemberInfoModel)busiResult.Data;
            CMessageBox.ShowOK(Constants.SaveSuccessfully, "修改密码");
            return 1;
        }

        /// <summary>
        /// 会员初始化密码
        /// </summary>
        private void  VipInitPswCommandEvent(object obj)
        {
            // 确认初始化密码？
            if (CMessageBox.Show(Constants.ConfirmInitPassword, "初始化密码", CMessageBoxButton.YesNO) !=
                CMessageBoxResult.Yes)
            {
                return;
            }

            // 会员修改密码
            var busiResult = memberBusiness.MemberChangePwd(Member, Member.password, "");
            if (!busiResult.Success)
            {
                CMessageBox.Show(busiResult.Message);
                return;
            }
            Member = (MemberInfoModel)busiResult.Data;
            Log4NetService.NotesToFile("会员初始化密码成功");
            CMessageBox.ShowOK(Constants.SaveSuccessfully, "初始化密码");

        }

        /// <summary>
        /// 工作台修改密码
        /// </summary>
        /// <returns></returns>
        private int ChangeUserPassword()
        {
            // Same validation as the member path, but compared against the logged-in operator's
            // cached pwd.
            if (CheckPassword() < 0)
            {
                return -1;
            }

            // 原密码不正确
            if ((OrgPassword ?? "") != (Program.systemParam.SysUserModel.pwd ?? ""))
            {
                CMessageBox.Show(Constants.OldPasswordError);
                return -1;
            }

            // 确认修改密码？
            if (CMessageBox.Show(Constants.ConfirmChangePassword, "修改密码", CMessageBoxButton.YesNO) !=
                CMessageBoxResult.Yes)
            {
                return -1;
            }
            // 修改操作员密码
            var busiResult = sysUserBusiness.ChangePassWord(OrgPassword, NewPassword);
            if (!busiResult.Success)
            {
                CMessageBox.Show(busiResult.Message);
                return -1;
            }
            Log4NetService.NotesToFile("会员修改密码成功");
            CMessageBox.ShowOK(Constants.OperSuccessfully, "修改密码");
            // Updates the cached operator password after success, so later old-password checks in
            // this session compare against the new value.
            Program.systemParam.SysUserModel.pwd = NewPassword; 
            return 1;
        }
        #endregion
    }
}
