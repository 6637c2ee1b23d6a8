/*
 * Payment dialog that builds BillPFSellPayViewModel from the caller's pay-info dictionary, puts
 * focus in the input box once loaded, and closes with DialogResult true on confirm.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// BillPFSellPay.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFSellPay : BaseWindow
    {
        BillPFSellPayViewModel vm;

        public BillPFSellPay(Dictionary<object, object> dicPayInfo)
        {
            InitializeComponent();
            vm = new BillPFSellPayViewModel(Close, OkClose, dicPayInfo);
            this.DataContext = vm;
            this.Loaded += BillPFSellPay_Loaded;
        }

        private void BillPFSellPay_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Key presses that reach the window are passed to the embedded pay-way control's
            // handler, so that control can react to them wherever focus sits.
            this.paywaycontrol.BaseUserControl_KeyDown(sender, e);
        }


    }
}
