/*
 * Code-behind for a page that binds a new BillPFSellViewModel as its data context and numbers the
 * rows of its data grid starting at 1.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// BillPFSell.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFSell : Page
    {
        BillPFSellViewModel vm;

        public BillPFSell()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Discards any existing view model and binds a new one, so calling it again resets
        /// everything the page shows.
        /// </summary>
        public void Init()
        {
            if (vm != null)
            {
                vm = null;
            }
            vm = new BillPFSellViewModel();
            this.DataContext = vm;
        }

        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int page = 1;
            int num = 15;
            if (page == 1)
            {
                // Headers show the 1-based row position, e.g. index 0 displays 1.
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (page - 1) * num + 1;
            }
        }
    }
}
