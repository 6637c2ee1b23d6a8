/*
 * Dialog for choosing products for a top-sale list. A header check box sets IsSelected on every
 * item in BindTopSaleList, and the row headers show numbers that continue across pages.
 */
using TelriVo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// AddTopSaleProduct.xaml 的交互逻辑
    /// </summary>
    public partial class AddTopSaleProduct : BaseWindow
    {
        private AddTopSaleProductViewModel vm;
        public AddTopSaleProduct()
        {
            InitializeComponent();
            this.vm = new AddTopSaleProductViewModel(new Action(Close), new Action(OkClose));
            this.DataContext = this.vm;

        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var currBox = sender as CheckBox;
            if (currBox != null)
            {
                foreach (var pro in this.vm.BindTopSaleList)
                {
                    // Every item in the bound list takes the header's checked state, not only the
                    // visible rows.
                    pro.IsSelected = currBox.IsChecked.Value;
                }
            }
        }

        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int PageIndex = int.Parse(this.vm.currentPage);
            int PageSize = this.vm.Num;
            if (PageIndex == 1)
            {
                e.Row.Header = (e.Row.GetIndex() + 1);
            }
            else
            {
                // currentPage is parsed from text on each row. For example, page 3 with Num 20
                // shows row index 0 as 41. The page-1 branch gives the same result as this
                // formula.
                e.Row.Header = (e.Row.GetIndex() + (PageIndex - 1) * PageSize + 1);
            }
        }
    }
}
