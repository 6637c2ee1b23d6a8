/*
 * Asks the user how to handle a product entered twice, passing the product, its current quantity
 * and the new quantity to the view model with Close and okClose callbacks.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Models.DBModels;
using TelriVo.ViewModels;


namespace TelriVo.UI
{
    /// <summary>
    /// BillProductDupSelect.xaml 的交互逻辑
    /// </summary>
    public partial class BillProductDupSelect : BaseWindow
    {
        public BillProductDupSelect(t_bi_product_Model dupProduct,decimal qty,decimal newqty)
        {
            // InitializeComponent is skipped in the designer, so the designer can create the
            // window without loading its XAML content.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
            }
            DataContext = new BillProductDupSelectViewModel(Close, okClose, dupProduct, qty, newqty);
        }


        private void okClose()
        {
            DialogResult = true;
            this.Close();
        }


    }
}
