/*
 * Small dialog whose view model gets two callbacks, one that just closes and one that closes with
 * DialogResult true. The input box takes focus after the window has loaded.
 */
using TelriVo.ViewModels;
using System.Windows;

namespace TelriVo.UI
{
    /// <summary>
    /// Interaction logic for MemberSupple.xaml
    /// </summary>
    public partial class MemberSupple : BaseWindow
    {
        public MemberSupple()
        {
            InitializeComponent();
            this.DataContext = new MemberSuppleViewModel(() =>
            {
                this.Close();
            }, () =>
            {
                OkClose();
            });
            this.Loaded += OnLoaded;
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
