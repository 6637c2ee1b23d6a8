/*
 * Authorization window. The view model is built from an authorization type and data, and it
 * receives Close and okClose callbacks. It raises events that ask the window to focus the
 * user-code or password input, and the main input takes focus on load.
 */
#region using

using System.Windows;

#endregion using

namespace TelriVo.UI
{
    /// <summary>
    /// UserAuth.xaml 的交互逻辑
    /// </summary>
    public partial class UserAuth : BaseWindow
    {
        private ViewModels.UserAuthViewModel userVM;
        public UserAuth(ViewModels.EnumUserAuthType type, object data)
        {
            InitializeComponent();
            userVM = new ViewModels.UserAuthViewModel(Close, okClose, type, data);
            this.DataContext = userVM;
            this.userVM.UserCodeFocus += userCodeFocus;
            this.userVM.UserPwdFocus += userPwdFocus;
            Loaded += UserAuth_Loaded;
        }

        private void UserAuth_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        private void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void userCodeFocus()
        {
            // When IsRFIDInput is 1 the code arrives in txtInput2, otherwise in txtInput; setting
            // the selection start to the code's length places the caret after the text already
            // there.
            if (userVM.IsRFIDInput == 1)//输入框为RFID内容后台赋值userCode
            {
                txtInput2._textbox.SelectionStart = userVM.Code.Length;
                txtInput2.Focus();
            }
            else
            {
                txtInput._textbox.SelectionStart = userVM.Code.Length;
                txtInput.Focus();
            }
        }

        private void userPwdFocus()
        {
            this.txtPwd.Focus();
        }
    }
}
