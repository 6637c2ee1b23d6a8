using NordeTro.ViewModels;

namespace NordeTro.UI
{
    /// <summary>
    /// 绑定账户: logs the kiosk in to the store account; the view model reads txtPwd
    /// </summary>
    public partial class BindAccount : BaseWindow
    {
        public BindAccount()
        {
            InitializeComponent();
            this.DataContext = new BindAccountViewModel(Close, OkClose, this);
        }
    }
}
