/*
 * Dialog that hands its Close and OkClose methods to a new MemberPointViewModel and puts focus in
 * txtInput once loaded.
 */
using TelriVo.ViewModels;
using System.Windows;

namespace TelriVo.UI
{
    /// <summary>
    /// 线上积分消费接口
    /// </summary>
    public partial class MemberPoint : BaseWindow
    {
        public MemberPoint()
        {
            InitializeComponent();
            this.DataContext = new MemberPointViewModel(Close, OkClose);
            this.Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        /// <summary>
        /// The view model calls this to end the dialog with a true DialogResult.
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        
    }
}
