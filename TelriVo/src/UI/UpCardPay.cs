/*
 * Payment dialog for a due amount. The view model receives the amount and the Close and OkClose
 * callbacks, and OkClose sets the dialog result to true before closing. Once the window has
 * loaded, focus moves to the amount input.
 */
namespace TelriVo.UI
{
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;

    /// <summary>
    /// UpCardPay.xaml 的交互逻辑
    /// </summary>
    public partial class UpCardPay : BaseWindow
    {
        #region member
        public TelriVo.ViewModels.UpCardPayViewModel dvm;
        #endregion member

        #region construct

        public UpCardPay(decimal Dueinamt)
        {
            InitializeComponent();
            dvm = new TelriVo.ViewModels.UpCardPayViewModel(Dueinamt, Close, OkClose);
            this.DataContext = dvm;

            // Focus is set in Loaded because a control cannot take keyboard focus before its
            // window is shown.
            this.Loaded += this.OnLoaded;
        }

        #endregion construct

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtInputAmt.Focus();
        }
    }
}
