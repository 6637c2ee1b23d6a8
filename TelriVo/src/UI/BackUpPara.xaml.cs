/*
 * Dialog for backup parameters. Its view model closes it through two callbacks: Close for cancel,
 * and OkClose, which sets DialogResult true. txtInput gets keyboard focus once the window loads.
 */
using TelriVo.ViewModels;
using System;
using System.Windows;
using System.Windows.Threading;

namespace TelriVo.UI
{
    /// <summary>
    /// BackUpPara.xaml 的交互逻辑
    /// </summary>
    public partial class BackUpPara : BaseWindow
    {
        public BackUpPara()
        {
            InitializeComponent();
            this.DataContext = new BackUpParaViewModel(new Action(Close), new Action(OkClose));
            this.Loaded += new RoutedEventHandler(BackUpPara_Loaded);
        }
        private void BackUpPara_Loaded(object sender, RoutedEventArgs e)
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
