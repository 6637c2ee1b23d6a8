/*
 * Full-screen result window for a face payment. The string constructor builds the view model from
 * the pay value and the Close and OkClose callbacks. On load, the window is stretched over the
 * primary screen before the view model starts its display.
 */
using TelriVo.ViewModels;
using Lierda.WPFHelper;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// WxFacePaySuccess.xaml 的交互逻辑
    /// </summary>
    public partial class WxFacePaySuccess : BaseWindow
    {
        private WxFacePaySuccessViewModel WxFacePaySuccessVM;

        /// <summary>
        /// This constructor leaves DataContext unset and registers no Loaded handler, so no view
        /// model runs.
        /// </summary>
        public WxFacePaySuccess()
        {
            InitializeComponent();
        }

        public WxFacePaySuccess(string TmpPay)
        {
            InitializeComponent();
            WxFacePaySuccessVM = new WxFacePaySuccessViewModel(TmpPay, Close, OkClose);
            this.DataContext = WxFacePaySuccessVM;

            this.Loaded += WxFacePay_Loaded;
        }

        private void WxFacePay_Loaded(object sender, RoutedEventArgs e)
        {
            this.Left = 0;
            this.Top = 0;
            this.Width = SystemParameters.PrimaryScreenWidth;
            this.Height = SystemParameters.PrimaryScreenHeight;

            WxFacePaySuccessVM.RunFacePayShow();
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// 确认关闭，并返回确认结果
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Closes without setting DialogResult, so a caller using ShowDialog gets false rather than
        /// true.
        /// </summary>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
