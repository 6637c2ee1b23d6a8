/*
 * Page that gives itself a new RPSalesQueryViewModel as its data context, numbers grid rows so the
 * numbering continues across pages, and starts the view model's query once the grid has loaded.
 * The row count handed to the view model comes from the loaded grid, so the query can only run
 * after layout.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;

namespace TelriVo.UI
{
    /// <summary>
    /// RPSalesQuery.xaml 的交互逻辑
    /// </summary>
    public partial class RPSalesQuery : Page
    {
        RPSalesQueryViewModel vm = null;
        public int Rcount = 0;
        public RPSalesQuery()
        {
            // Skips component setup and view model creation in the designer, so the designer shows
            // an empty page without running query code.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
                Init();
            }
        }
        public void Init()
        {
            // Drops any previous view model and binds a new one, so calling Init again resets the
            // page's data context.
            if (vm != null) vm = null;
            vm = new RPSalesQueryViewModel();
            this.DataContext = vm;
        }
        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int pageIndex = 1;
            int pageRowCount = 15;
            // Tag is expected to hold an int array of page index then rows per page; without it
            // the defaults are page 1 and 15 rows.
            if (RPDataGrid.Tag != null)
            {
                int[] p = (int[])RPDataGrid.Tag;
                pageIndex = p[0];
                pageRowCount = p[1];
            }
            // Header is the row's number across all pages: on page 3 with 15 rows, index 0 gives 0
            // + 2 * 15 + 1 = 31.
            if (pageIndex == 1)
                e.Row.Header = e.Row.GetIndex() + 1;
            else
                e.Row.Header = e.Row.GetIndex() + (pageIndex - 1) * (pageRowCount) + 1;
        }
        public void RPDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // Uses the helper's count for the grid minus one, and queries only when that is
                // positive.
                Rcount = DataGridHelper.GetActualRowCount(RPDataGrid) - 1;
                if (Rcount > 0)
                {
                   
                    vm.RowCount = Rcount;
                    vm.QuryRPData();
                }
            }
        }

        private void LableCb_Changed(object sender, RoutedEventArgs e)
        {

        }
    }
}
