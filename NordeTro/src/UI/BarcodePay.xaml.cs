using NordeTro.ViewModels;
using Models.DBModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace NordeTro.UI
{
    /// <summary>
    /// 付款码支付: the scanner types the shopper's payment code, Enter pays
    /// </summary>
    public partial class BarcodePay : BaseWindow
    {
        PayViewModel vm;

        public BarcodePay(t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> DetailList, ObservableCollection<t_sale_payway_Model> salePaywaylist, MemberInfoModel member, PaywayinfoModel pay)
        {
            InitializeComponent();
            vm = new PayViewModel(Close, OkClose, master, DetailList, salePaywaylist, member, pay);
            this.DataContext = vm;
        }

        /// <summary>
        /// 扫描器扫描键盘事件: digits collect into the code, Enter pays with it
        /// </summary>
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                string code = vm.InputCode;
                vm.InputCode = "";
                vm.CodePay(code);
                return;
            }
            string digit = KeyDigit(e.Key);
            if (digit != null) vm.InputCode += digit;
        }
    }
}
