/*
 * Shows a wholesale sell return page backed by a new BillPFSellReturnViewModel set as its
 * DataContext, and numbers the rows of its data grid starting at 1.
 */
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer;
using Models.DBModels;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// BillPFSellReturn.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFSellReturn : Page
    {
        BillPFSellReturnViewModel vm;

        public BillPFSellReturn()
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
            // Each call to Init builds a new view model and rebinds DataContext, so the page's
            // bindings read only the newest instance.
            vm = new BillPFSellReturnViewModel();
            DataContext = vm;
        }

        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int PageIndex = 1;
            int NumOfPage = 15;
            if (PageIndex == 1)
            {
                // PageIndex is fixed at 1 here, so the header is the row's zero-based index plus
                // one: row index 0 shows 1.
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = (e.Row.GetIndex() + (PageIndex - 1) * NumOfPage + 1);
            }
        }
    }
}
