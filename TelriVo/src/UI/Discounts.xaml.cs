/*
 * Discount dialog code-behind that seeds DiscountsVeiwModel from a sale detail line. It copies the
 * discount, unit price, amount, sell price and quantity into the view model, then keeps copies of
 * the three text values as the "old" values. CanChangeTxt is held false during this setup and is
 * set true only after the DataContext is assigned.
 */
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;


namespace TelriVo.UI
{
    /// <summary>
    /// Discounts.xaml 的交互逻辑
    /// </summary>
    public partial class Discounts : BaseWindow
    {
        public ViewModels.DiscountsVeiwModel dvm;

        public Discounts(t_sale_detail_Model model)
        {
            InitializeComponent();
            dvm = new ViewModels.DiscountsVeiwModel(model, Close, OkClose);
            dvm.CanChangeTxt = false;
            // Example: discount 0 with rrprice 12.5 and sellprice 12.5 shows "100". Discount 0
            // with rrprice 10 and sellprice 12 shows "0".
            if (model.discount == 0 && model.rrprice == model.sellprice)
            {
                //显示方式不同 -- 实际折扣1的整数位为0
                dvm.zlTagTextBoxText = "100";
            }
            else
            {
                dvm.zlTagTextBoxText = model.discount.ToString();
            }
            dvm.djTagTextBoxText = model.rrprice.ToString();
            dvm.jeTagTextBoxText = model.rramt.ToString();
            dvm.sellprice = model.sellprice;
            dvm.qty = model.qty;  

            // The copies are taken after the branch above, so the old discount text matches what
            // is displayed, including "100".
            dvm.olddjTagTextBoxText = dvm.djTagTextBoxText;
            dvm.oldzlTagTextBoxText = dvm.zlTagTextBoxText;
            dvm.oldjeTagTextBoxText = dvm.jeTagTextBoxText;
            
            this.DataContext = dvm;
            dvm.CanChangeTxt = true;
        }
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Tabcommand runs first, then TagTextType is set to 1, so the view model is left with
            // type 1 whatever Tabcommand set.
            dvm.Tabcommand(null);
            dvm.TagTextType = 1;
        }
    }

}
