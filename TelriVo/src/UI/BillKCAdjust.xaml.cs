/*
 * Page for a stock adjustment bill. Init replaces the view model with a fresh one and rebinds
 * DataContext, so calling it again resets the page state.
 */
using TelriVo.ViewModels;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// BillKCAdjust.xaml 的交互逻辑
    /// </summary>
    public partial class BillKCAdjust : Page
    {
        private BillKCAdjustViewModel vm;
        public BillKCAdjust()
        {
            InitializeComponent();
            Init();
        }
        public void Init()
        {
            if (vm != null)
            {
                vm = null;
            }
            vm = new BillKCAdjustViewModel();
            this.DataContext = vm;
        }

        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The page values are fixed at 1 and 15, so each header is GetIndex() + 1; for
            // example, the first row shows 1.
            int PageIndex = 1;
            int PageSize = 15;
            if (PageIndex == 1)
            {
                e.Row.Header = (e.Row.GetIndex() + 1);
            }
            else
            {
                e.Row.Header = (e.Row.GetIndex() + (PageIndex - 1) * PageSize + 1);
            }
        }

    }
}
