/*
 * Backs an authorisation dialog. A user enters a code and password, and on OK, CheckPermission
 * looks the user up, verifies the password, then applies the check chosen by the constructor's
 * auth type before closing through the OK action. The authorised user is left in AuthUser for the
 * caller to read. Successful permission and discount grants are written to the system log. The
 * view must assign the two focus delegates, because the checks call them to move the cursor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;


namespace TelriVo.ViewModels
{
    public class UserAuthViewModel : BaseViewModel
    {
        /// <summary>
        /// This is a bound flag for the view, and only TagTextChangedcommand changes it.
        /// </summary>
        private int m_IsRFIDInput = 0;
        public sys_user_Model AuthUser;   //授权用户
        private EnumPermission Permission;
        private EnumUserAuthType enumUserAuthType;
        public Focus UserCodeFocus;
        public Focus UserPwdFocus;
        public virtual string Code
        {
            get { return m_Code; }
            set
            {
                m_Code = value;
                RaisePropertyChanged("Code");
            }
        }
        public virtual string Pass
        {
            get { return m_Pass; }
            set
            {
                m_Pass = value;
                RaisePropertyChanged("Pass");
            }
        }

        public virtual int IsRFIDInput
        {
            get { return m_IsRFIDInput; }
            set
            {
                m_IsRFIDInput = value;
                RaisePropertyChanged("IsRFIDInput");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand TagTextChangedCommand { get; set; }
        private string m_Code = string.Empty;
        private string m_Pass = string.Empty;

        /// <summary>
        /// The lowest discount requested; it stays at 100 when the auth type is not MinDiscount.
        /// </summary>
        private decimal userDiscount = 100;

        public UserAuthViewModel(Action close, Action okclose, EnumUserAuthType type,Object data)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            TagTextChangedCommand = new DelegateCommand(TagTextChangedcommand);
            base._closeAction = close;
            base._OkcloseAction = okclose;
            enumUserAuthType = type;
            // data must be boxed as the type the auth type expects, an EnumPermission or a
            // decimal, otherwise the unboxing cast throws. ElecPermission ignores data.
            switch (enumUserAuthType)
            {
                case EnumUserAuthType.Permission:
                    Permission = (EnumPermission)data;
                    break;
                case EnumUserAuthType.MinDiscount:
                    userDiscount = (decimal)data;
                    break;
                case EnumUserAuthType.ElecPermission:
                    break;
            }
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        private void BtClosecommand(object obj)
        {
            Button bt = obj as Button;
            if (bt != null)
            {
                if (bt.Name == "keyClose")
                {
                    BaseClose();

                }
                else if (bt.Name == "keyOk")
                {
                    // A negative result means a check failed and a message or focus change has
                    // already happened, so the dialog stays open.
                    if (CheckPermission() < 0)
                    {
                        return;
                    }
                    BaseOkClose();
                }
            }
        }

        /// <summary>
        /// 检查权限
        /// </summary>
        private int CheckPermission()
        {
            // Returns 1 and sets AuthUser only when every check passes, and returns -1 otherwise,
            // leaving AuthUser unchanged. An empty code moves focus back to the code field.
            if (string.IsNullOrWhiteSpace(Code))
            {
                CMessageBox.Show("请输入用户编号");
                UserCodeFocus();
                return -1;
            }
            
            sys_user_Model model = sysUserBusiness.GetSysUserModelByCodeRFID(Code);
            if (model == null)
            {
                CMessageBox.Show("用户不存在");
                return -1;
            }
            // The password is skipped when the user has none, or when the entered code equals the
            // user's rfid. An empty password only moves focus to the password field, with no
            // message.
            if (!string.IsNullOrWhiteSpace(model.pwd) && Code != model.rfid)
            {
                if (string.IsNullOrWhiteSpace(this.Pass))
                {
                    UserPwdFocus();
                    return -1;
                }
                if (this.Pass != model.pwd)
                {
                    CMessageBox.Show("密码错误，请重新输入！");
                    return -1;
                }
            }
            switch (enumUserAuthType)
            {
                case EnumUserAuthType.Permission:
                    // On success, a log entry naming the authorising user and the granted
                    // permission is added and then sent.
                    PermissionResult result = CommViewModel.CheckPermission(Permission, model);
                    if (!result.permission)
                    {
                        CMessageBox.Show("用户权限不够，请重新授权");
                        return -1;
                    }
                    Program.zmmainVeiwModel.AddSysLog("操作授权", "授权人：" + model.name+"("+model.code + ")，授权模块：" + CommBusiness.ReturnPermissionName(Permission));
                    Program.zmmainVeiwModel.Sendlog();

                    break;
                case EnumUserAuthType.MinDiscount:
                    // The user with code "1001" skips the limit. Any other user is refused when
                    // the requested discount is below their dsc, or when their dsc is 0. For
                    // example, dsc 80 allows a request of 85 but refuses 75.
                    if (model.code != "1001")
                    {
                        if (userDiscount < model.dsc || model.dsc == 0)
                        {
                            CMessageBox.Show("授权用户最低折扣为[" + model.dsc + "]折\r\n请重新授权");
                            return -1;
                        }
                    }
                    Program.zmmainVeiwModel.AddSysLog("最低折扣授权", "授权人：" + model.name + "(" + model.code + "), 授权最低折扣：" + userDiscount);
                    Program.zmmainVeiwModel.Sendlog();
                    break;
                case EnumUserAuthType.ElecPermission:

                    break;
                default:
                    break;
            }
            AuthUser = model;
            return 1;
        }

        private void TagTextChangedcommand(object obj)
        {
            // Codes longer than four characters set IsRFIDInput to 1, and shorter ones reset it to
            // 0. Focus then returns to the code field.
            if (this.Code.Length > 4)
            {
                IsRFIDInput = 1;
            }
            else
            {
                IsRFIDInput = 0;
            }
            UserCodeFocus();
        }

        /// <summary>
        /// The view assigns parameterless callbacks of this type to UserCodeFocus and UserPwdFocus.
        /// Both must be set before OK is pressed, or the checks that invoke them throw on null.
        /// </summary>
        public delegate void Focus();

    }
}
