/*
 * Dialog for changing the quantity of a product. The view model gets the product name, the current
 * quantity as text and as a number, and the close callbacks.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// ChangeCount.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeCount : BaseWindow
    {
        private decimal _sl;
        private bool UseTagTextChanged = true;
        private bool firstChange = true;


        public ChangeCount(string _productname, decimal sl)
        {
            this.InitializeComponent();

            _sl = sl;
            ChangeCountViewModel vm = new ChangeCountViewModel(_productname, sl.ToString(), this.Close, this.OkClose, sl);
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(ChangeCount_Loaded);
        }

        void ChangeCount_Loaded(object sender, RoutedEventArgs e)
        {
            // On load the quantity box gets focus and its text is all selected, so a typed number
            // replaces the old quantity.
            this.sl.Focus();
            this.sl._textbox.SelectAll();
        }

        /// <summary>
        /// 完成关闭
        /// </summary>
        public void OkClose()
        {
            // DialogResult true lets the caller's ShowDialog tell a confirmed change apart from a
            // cancel.
            this.DialogResult = true;
            this.Close();
        }

        private void sl_TagTextChanged(object sender, RoutedEventArgs e)
        {
        }
    }
}
