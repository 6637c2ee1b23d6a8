/*
 * Shows an online-payment refund warning for the given payment name. The view model receives Close
 * and OkClose, which reports DialogResult true, and txtInput is focused once the window loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// OnlinePayRefundWarning.xaml 的交互逻辑
    /// </summary>
    public partial class OnlinePayRefundWarning
    {
        public OnlinePayRefundWarning(string payname)
        {
            InitializeComponent();

            ViewModels.OnlinePayRefundWarningViewModel vm = new ViewModels.OnlinePayRefundWarningViewModel(Close, OkClose, payname);
            this.DataContext = vm;
            this.Loaded += OnlinePayRefundWarning_Loaded;
        }

        private void OnlinePayRefundWarning_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void OkClose()
        {
            this.DialogResult = true;
            Close();
        }

    }
}
