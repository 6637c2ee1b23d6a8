/*
 * Shows the member payment dialog. The window builds a PayViewModel from the sale's master record,
 * detail lines, payment lines, member and chosen payment method, and gives it the window's close
 * callbacks and a delegate that reads the password box. Digit keys pressed in the window build up
 * the view model's InputCode one character at a time. Enter hands that code to SearchMember and
 * then clears it, so the next code starts empty.
 */
using NordeTro.CommControls;
using NordeTro.ViewModels;
using ComBusinessLayer.BaseBusiness;
using log4net;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace NordeTro.UI
{
    /// <summary>
    /// MemberPay.xaml 的交互逻辑
    /// </summary>
    public partial class MemberPay : BaseWindow
    {
        /// <summary>
        /// 支付窗体VM
        /// </summary>
        PayViewModel vm;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="master">单据主表</param>
        /// <param name="DetailList">单据明细</param>
        /// <param name="salePaywaylist">支付方式明细</param>
        /// <param name="member">会员</param>
        /// <param name="pay">支付方式</param>
        public MemberPay(t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> DetailList, ObservableCollection<t_sale_payway_Model> salePaywaylist, MemberInfoModel member, PaywayinfoModel pay)
        {
            this.InitializeComponent();
            // The view model receives Close and OkClose so it can end this dialog itself through
            // either callback.
            vm = new PayViewModel(Close, OkClose, master, DetailList, salePaywaylist, member, pay);
            // The view model reads the password on demand through this event instead of holding a
            // reference to the text box.
            vm.GetMemberPwd += GetMemberPwd;

            this.DataContext = vm;
            this.Loaded += MemberPay_Loaded;
        }

        /// <summary>
        /// 窗口显示的时候触发
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        void MemberPay_Loaded(object sender, RoutedEventArgs e)
        {
            // Once the window is shown, keyboard focus goes to the password box.
            txtPwd.Focus();
        }

        /// <summary>
        /// 获取会员密码
        /// </summary>
        private string GetMemberPwd()
        {
            // Leading and trailing spaces are stripped before the password is returned, and an
            // empty box gives an empty string.
            return this.txtPwd.Text.Trim();
        }

        /// <summary>
        /// 按键事件
        /// </summary>
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                try
                {
                    // Any exception from the search is swallowed, so the dialog stays open and
                    // InputCode is still cleared below.
                    vm.SearchMember(vm.InputCode);
                }
                catch
                {
                }
                vm.InputCode = "";
                return;
            }


            // Only top-row and numpad digit keys extend InputCode, and every other key falls
            // through the switch unchanged. For example, pressing 1, NumPad2 and then 3 gives
            // "123".
            switch (e.Key)
            {
                case Key.D0:
                case Key.NumPad0:
                    vm.InputCode += "0";
                    break;
                case Key.D1:
                case Key.NumPad1:
                    vm.InputCode += "1";
                    break;
                case Key.D2:
                case Key.NumPad2:
                    vm.InputCode += "2";
                    break;
                case Key.D3:
                case Key.NumPad3:
                    vm.InputCode += "3";
                    break;
                case Key.D4:
                case Key.NumPad4:
                    vm.InputCode += "4";
                    break;
                case Key.D5:
                case Key.NumPad5:
                    vm.InputCode += "5";
                    break;
                case Key.D6:
                case Key.NumPad6:
                    vm.InputCode += "6";
                    break;
                case Key.D7:
                case Key.NumPad7:
                    vm.InputCode += "7";
                    break;
                case Key.D8:
                case Key.NumPad8:
                    vm.InputCode += "8";
                    break;
                case Key.D9:
                case Key.NumPad9:
                    vm.InputCode += "9";
                    break;
            }
        }
    }
}
