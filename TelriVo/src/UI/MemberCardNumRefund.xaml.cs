/*
 * Code-behind for a dialog whose logic lives in a MemberCardNumRefundViewModel; the view model
 * receives the window's Close and OkClose callbacks, and txtInput gets focus once the window has
 * loaded.
 */
using TelriVo.CommControls.keyboard;
using TelriVo.ViewModels;
using ComBusinessLayer;
using log4net;
using Models;
using Models.DBModels;
using SeviceLayer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberCardNumRefund.xaml 的交互逻辑
    /// </summary>
    public partial class MemberCardNumRefund : BaseWindow
    {
        public MemberCardNumRefund()
        {
            InitializeComponent();
            this.DataContext = new MemberCardNumRefundViewModel(Close, OkClose);
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void OkClose()
        {
            // The ShowDialog caller receives true.
            this.DialogResult = true;
            this.Close();
        }

    }
}
