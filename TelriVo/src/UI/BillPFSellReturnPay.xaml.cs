/*
 * Takes payment for a wholesale sell return through a view model that gets the caller's payment
 * info dictionary together with Close and OkClose callbacks. On load the caret goes to txtInput.
 * Key presses anywhere in the window are handed to paywaycontrol, so its key handling works
 * without that control having focus.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer;
using Models.DBModels;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// BillPFSellReturnPay.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFSellReturnPay : BaseWindow
    {
        BillPFSellReturnPayViewModel vm;

        public BillPFSellReturnPay(Dictionary<object, object> dicPayInfo)
        {
            InitializeComponent();

            vm = new BillPFSellReturnPayViewModel(Close, OkClose, dicPayInfo);
            DataContext = vm;
            this.Loaded += new RoutedEventHandler(BillPFSellPay_Loaded);
        }

        void BillPFSellPay_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        /// <summary>
        ///  保存
        /// </summary>
        private void OkClose()
        {
            // A true DialogResult marks the payment as saved for the ShowDialog caller.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 支付
        /// </summary>
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // The window's sender and event args are passed through unchanged.
            paywaycontrol.BaseUserControl_KeyDown(sender, e);
        }

    }
}
