/*
 * Lets the user pick a wholesale sell bill in a window whose view model gets Close and OkClose
 * callbacks, where OkClose returns a true DialogResult. Focus starts in txtInput. Both grids show
 * 1-based row numbers, and the detail grid keeps counting across pages.
 */
using System.Windows;
using System.Windows.Controls;
using Models.DBModels;
using TelriVo.ViewModels;


namespace TelriVo.UI
{
    /// <summary>
    /// BillPFSellSelect.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFSellSelect : BaseWindow
    {
        BillPFSellSelectViewModel vm;

        public BillPFSellSelect()
        {
            InitializeComponent();
            vm = new BillPFSellSelectViewModel(Close, OkClose);
            DataContext = vm;
            this.Loaded += new RoutedEventHandler(BillPFSellSelect_Loaded);
        }

        void BillPFSellSelect_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();

        }

        /// <summary>
        /// 确定关闭
        /// </summary>
        private void OkClose()
        {
            DialogResult = true;
            this.Close();
        }


        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The header is the zero-based row index plus one, with no page offset.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        
        private void DataGridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // currentPage is parsed as a string, and each earlier page adds vm.Num rows: page 2
            // with Num 15 makes row index 4 show 20.
            int PageIndex = int.Parse(vm.currentPage);
            if (PageIndex == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = (e.Row.GetIndex() + (PageIndex - 1) * vm.Num + 1);
            }
        }

    }

}
