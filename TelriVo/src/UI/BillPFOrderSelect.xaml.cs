/*
 * Selection dialog bound to BillPFOrderSelectViewModel, which receives the window's Close and a
 * confirm callback that sets DialogResult true. The input box takes focus on load. It numbers two
 * grids: the first always from 1, the detail grid continuing across pages using the view model's
 * currentPage and Num.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// BillPFOrderSelect.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFOrderSelect : BaseWindow
    {
        BillPFOrderSelectViewModel vm;

        public BillPFOrderSelect()
        {
            InitializeComponent();
            vm = new BillPFOrderSelectViewModel(Close, OkClose);
            this.DataContext = vm;
            this.Loaded += BillPFOrderSelect_Loaded;
        }

        private void BillPFOrderSelect_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void DataGridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // currentPage is a string; e.g. page 2 with Num 20 makes row index 4 show 4 + 20 + 1 =
            // 25.
            int page = int.Parse(this.vm.currentPage);
            if (page == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (page - 1) * this.vm.Num + 1;
            }
        }
    }
}
