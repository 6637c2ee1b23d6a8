using NordeTro.ViewModels;
using System.Windows.Input;

namespace NordeTro.UI
{
    /// <summary>
    /// 会员登录: a scanned member code (or, when allowed, a typed card number) then Enter
    /// </summary>
    public partial class MemberLogin : BaseWindow
    {
        MemberLoginViewModel vm;

        public MemberLogin()
        {
            InitializeComponent();
            vm = new MemberLoginViewModel(Close, OkClose);
            this.DataContext = vm;
        }

        /// <summary>
        /// 扫描器扫描键盘事件: digits collect into the code unless typed into the box; Enter logs in
        /// </summary>
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.MemberLogin();
                return;
            }
            if (txtCode.IsKeyboardFocusWithin) return;
            string digit = KeyDigit(e.Key);
            if (digit != null) vm.InputCode += digit;
        }
    }
}
