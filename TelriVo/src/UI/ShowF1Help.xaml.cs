/*
 * Help dialog that binds a view model given two callbacks: a plain close and okClose, which makes
 * ShowDialog return true before closing.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// ShowF1Help.xaml 的交互逻辑
    /// </summary>
    public partial class ShowF1Help : BaseWindow
    {
        public ShowF1Help()
        {
            InitializeComponent(); ;
            this.DataContext = new ShowF1HelpViewModel(() => this.Close(), this.okClose);
        }

        void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
