/*
 * Page that lists card transactions through CardTradedetailViewModel. Once the grid has loaded,
 * the page measures how many rows fit and hands that count to the view model before the first
 * query. Row headers continue the numbering across pages, using the page number and page size
 * stored in the grid's Tag.
 */
using TelriVo.UI;
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// cardtradedetail.xaml 的交互逻辑
    /// </summary>
    public partial class CardTradedetail : Page
    {
        CardTradedetailViewModel vm;
        public int Rcount = 0;

        public CardTradedetail()
        {
            // In the designer the page is neither built nor given a view model, which keeps the
            // designer from running data code.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                this.InitializeComponent();
                Init();
            }
        }

        public void Init()
        {
            if (vm != null) { vm = null; }

            vm = new CardTradedetailViewModel();
            this.DataContext = vm;
        }


        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int page = 1;
            int ItemCount = 15;
            // The grid's Tag, when set, holds the page number at index 0 and the page size at
            // index 1; without it, page 1 with 15 rows is assumed.
            if ((int[])(CTDataGrid.Tag) != null)
            {
                int[] Cdg = (int[])(CTDataGrid.Tag);
                page = Cdg[0];
                ItemCount = Cdg[1];
            }

            if (page == 1)
            {//第1页
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {//多少页
                // On page 3 with 15 rows per page, row index 0 shows 0 + 2 * 15 + 1 = 31.
                e.Row.Header = e.Row.GetIndex() + (page - 1) * ItemCount + 1;
            }
        }

        public void CTDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // One is taken off the row count from DataGridHelper.GetActualRowCount; the query
                // only runs when at least one row is left, and that count becomes the view model's
                // CTRowCount.
                Rcount = DataGridHelper.GetActualRowCount(CTDataGrid) - 1;
                if (Rcount > 0)
                {
                    vm.CTRowCount = Rcount;
                    vm.CTQuryCTData();

                }
            }
        }
    }
}
