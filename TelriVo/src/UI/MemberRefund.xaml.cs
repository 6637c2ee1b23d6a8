/*
 * Refund dialog that hands Close and OkClose to a MemberRefundViewModel. It preselects and focuses
 * the input when loaded, and it forwards key presses to the pay-way control.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    public partial class MemberRefund : BaseWindow
    {
        public MemberRefund()
        {
            InitializeComponent();
            this.DataContext = new MemberRefundViewModel(Close, OkClose);
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The inner text box's contents are selected before focus, so typing replaces the
            // existing value.
            this.txtInput._textbox.SelectAll();
            this.txtInput.Focus();
        }

      
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BaseWindow_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            paywaycontrol.BaseUserControl_KeyDown(sender, e);
        }
    }
}
