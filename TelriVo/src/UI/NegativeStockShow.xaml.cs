/*
 * Shows negative-stock items in a dialog. Its view model receives the items, a ShowType value and
 * two close callbacks; OkClose sets DialogResult true.
 */
using Models.ReportCTModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// NegativeStockShow.xaml 的交互逻辑
    /// </summary>
    public partial class NegativeStockShow
    {
        private ViewModels.NegativeStockShowViewModel NegativeStockShowVM;

        public NegativeStockShow(System.Collections.ObjectModel.ObservableCollection<NegativeStockModel> prolist, int ShowType)
        {
            InitializeComponent();

            NegativeStockShowVM = new ViewModels.NegativeStockShowViewModel(prolist, ShowType, Close, OkClose);
            this.DataContext = NegativeStockShowVM;
            this.Loaded += NegativeStockShow_Loaded;

        }

        private void NegativeStockShow_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void OkClose()
        {
            this.DialogResult = true;
            Close();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is headed 1.
            e.Row.Header = e.Row.GetIndex() + 1; //设置行号
        }
    }
}
