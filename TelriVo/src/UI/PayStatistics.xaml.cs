/*
 * Page that shows payment statistics through a PayStatisticsViewModel; once the grid has loaded,
 * it measures how many rows fit and queries with that row count.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// PayStatistics.xaml 的交互逻辑
    /// </summary>
    public partial class PayStatistics : Page
    {
        public PayStatistics()
        {
            // In the designer the page is left uninitialised, so no view model is created and no
            // query runs.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) //添加此判断
            {
                this.InitializeComponent();
                Init();
            }
        }
        private PayStatisticsViewModel vm;
        public int Rcount = 0;

        public void Init()
        {
            if (vm != null)
            {
                vm = null;
            }
            vm = new PayStatisticsViewModel();
            this.DataContext = vm;
        }
        public void PSdataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                Rcount = DataGridHelper.GetActualRowCount(PSdataGrid);
                // A count of zero, for example before the grid has a size, skips the query.
                if (Rcount > 0)
                {
                    vm.PSRowCount = Rcount;
                    vm.PSQuryPSData();
                }
            }
        }








    }
}
