/*
 * Code-behind for a shift and duty dialog. Its view model gets Close and OkClose as callbacks.
 * Once loaded, the input box takes focus and is stored in Program.KeyBoardTagTax. OkClose ends the
 * dialog with a true result.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// 交班及庄别设置
    /// </summary>
    public partial class Duty : BaseWindow
    {
        public Duty()
        {
            InitializeComponent();
            DutyViewModel vm = new DutyViewModel(Close, OkClose);
            this.DataContext = vm;
            this.Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
            Program.KeyBoardTagTax = txtInput;
        }

        /// <summary>
        /// Ok后的操作
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
