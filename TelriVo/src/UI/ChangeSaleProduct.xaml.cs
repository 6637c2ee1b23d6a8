/*
 * Dialog for swapping a product in a sale; its view model receives the close command, okClose and
 * the window itself.
 */
using TelriVo.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// ChangeSaleProduct.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeSaleProduct : BaseWindow
    {
        public ChangeSaleProduct()
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                this.InitializeComponent();
            }
            // okClose sets DialogResult to true, so the caller learns the change was confirmed.
            this.DataContext = new ChangeSaleProductViewModel(this.CloseUICommand, this.okClose, this);
        }

        private void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The old-product input gets focus as soon as the window opens.
            this.inputold.Focus();
        }

    }
}
