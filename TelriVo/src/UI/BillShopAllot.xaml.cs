/*
 * Page that shows the shop allocation bill list, bound to a BillShopAllotViewModel that Init
 * creates; calling Init again replaces the view model and so resets the page's data.
 */
using TelriVo.ViewModels;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// BillShopAllot.xaml 的交互逻辑
    /// </summary>
    public partial class BillShopAllot : System.Windows.Controls.Page
    {
        BillShopAllotViewModel vm;
        public BillShopAllot()
        {
            InitializeComponent();
            Init();
        }
        public void Init()
        {
            if (vm != null)
                vm = null;
            vm = new BillShopAllotViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        /// Numbers the rows from one, so row index 0 shows header 1.
        /// </summary>
        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int index = 1;
            int PageRowNum = 15;
            if (index == 1)
                e.Row.Header = e.Row.GetIndex() + 1;
            else
                e.Row.Header = e.Row.GetIndex() + (index - 1) * PageRowNum + 1;
        }

        public void RPDataGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }
    }
}
