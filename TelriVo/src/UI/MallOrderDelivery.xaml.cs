/*
 * Code-behind for a mall order delivery dialog seeded with an address. The focus method goes to
 * the view model as a callback and also runs on load, so both the view model and the window can
 * return focus to the input box.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// MallOrderDelivery.xaml 的交互逻辑
    /// </summary>
    public partial class MallOrderDelivery : BaseWindow
    {
        public MallOrderDelivery(string address)
        {
            InitializeComponent();
            MallOrderDeliveryViewModel vm = new MallOrderDeliveryViewModel(Close, OkClose, focus,address);
            this.DataContext = vm;
            this.Loaded += MallOrderDelivery_Loaded;
        }
        void MallOrderDelivery_Loaded(object sender, RoutedEventArgs e)
        {
            focus();
        }

        public void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        public void focus()
        {
            txtInput.Focus();
        }
    }
}
