/*
 * Dialog that binds its view model, focuses the input box once loaded, runs the view model's OK
 * command on Enter in the grid, and numbers grid rows continuously across pages.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// SupplierSelect.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierSelect : BaseWindow
    {
        SupplierSelectViewModel vm;
        public SupplierSelect()
        {
            InitializeComponent();
            vm = new SupplierSelectViewModel(() => this.Close(), this.okClose);
            this.DataContext = vm;
            // Focus is set on Loaded because controls cannot take keyboard focus before the window
            // is shown.
            this.Loaded += SupplierSelect_Loaded;
        }

        void SupplierSelect_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        public void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void dataGridProduct_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                vm.oKCommand(null);
                // Marking the key handled stops the grid from also moving to the next row.
                e.Handled = true;
            }
        }

        private void dataGridProduct_LoadingRow(object sender, DataGridRowEventArgs e)
        {

            int currPage = int.Parse(vm.currentPage);
            if (currPage == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                // For example, page 3 with Num 20 labels the first row 0 + 2 * 20 + 1 = 41.
                e.Row.Header = e.Row.GetIndex() + (currPage - 1) * vm.Num + 1;
            }
        }
    }
}
