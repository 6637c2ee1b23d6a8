/*
 * Code-behind for a dialog whose view model gets Close for cancelling and OKClose for confirming;
 * once loaded, focus goes to the input box.
 */
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;

namespace TelriVo.UI
{
    /// <summary>
    /// DeleteSaleByProduct.xaml 的交互逻辑
    /// </summary>
    public partial class DeleteSaleByProduct : BaseWindow
    {
        public DeleteSaleByProduct()
        {
         
            InitializeComponent();
            this.DataContext = new ViewModels.DeleteSaleByProductViewModel(Close, OKClose);
     
            this.Loaded += DeleteSaleByProduct_Loaded;
           
        }
        private void DeleteSaleByProduct_Loaded(object sender, RoutedEventArgs e)
        {

              txtInput.Focus();

            

        }
        private void OKClose()
        {
            // Setting DialogResult to true makes ShowDialog return true to the caller before the
            // window closes.
            this.DialogResult = true;
            this.Close();

        }
    }
}
