/*
 * Code-behind for a bill query view that uses a BillQueryViewModel as its data context and sizes
 * the view model's page length from the main window height once the view has loaded. It numbers
 * grid rows across pages and moves the selection one row at a time, asking the view model to turn
 * the page at either end; Init loads data only once RowCount is positive, then queues focus to
 * txtInput.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using TelriVo.ViewModels;
using TelriVo.CommControls.TagTextBox;
using TelriVo.CommControls;
using Models;
using ComBusinessLayer.BaseBusiness;
using System.Windows.Threading;

namespace TelriVo.UI
{
    /// <summary>
    /// BillQuerys.xaml 的交互逻辑
    /// </summary>
    public partial class BillQuerys : BaseUserControl
    {
        public BillQueryViewModel bv = null;
        int DTGRidRC;

        public BillQuerys()
        {
            // In the designer none of this runs, so bv stays null and the XAML is not initialized
            // by this constructor.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();

                // The view model is handed TextFoucs so it can send focus back to txtInput.
                bv = new BillQueryViewModel(TextFoucs);

                this.DataContext = bv;
                Loaded += new RoutedEventHandler(BillQuery_Loaded);
            }
        }

        private void BillQuery_Loaded(object sender, RoutedEventArgs e)
        {
            // Subtracts fixed pixel heights from the main window height and divides by a 40-pixel
            // row, e.g. at 800: (800 - 493) / 40 = 7.675, which floors to 7 rows.
            DTGRidRC = Convert.ToInt32(Math.Floor((Program.main.ActualHeight - 58 - 0 - 106 - 0 - 63 - 216 - 50) / 40));
            // A result of zero leaves the view model's existing RowCount in place.
            bv.RowCount = DTGRidRC == 0 ? bv.RowCount : DTGRidRC;
        }

        public void Init()
        {
            try
            {
                Program.KeyBoardTagTax = this.txtInput;
                if (bv.RowCount > 0)
                {
                    bv.AddData();
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("BillQuerys.Init错误" + ex.Message);
            }
            // Queued at Loaded priority and outside the try, so focus is set after pending layout
            // work even when loading data threw.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => 
            {
                this.txtInput.Focus();
            }));
        }
        public void TextFoucs()
        {
            txtInput.Focus();
        }

        private void DetailDataGrid_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void DetailDataGrid1_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
            if (bv.indexnum == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
                return;
            }
            else
            {
                // Numbers rows continuously across pages: on page 3 with 7 rows per page, the
                // first row shows 0 + 2*7 + 1 = 15.
                e.Row.Header = e.Row.GetIndex() + (bv.indexnum - 1) * bv.RowCount + 1;
            }
        }
        public void LastRow()
        {
            int pIndex = DataGrid.SelectedIndex;
            if (DataGrid.Items.Count > 0)
            {
                // At the first row, or with no selection (-1), it turns back a page; the new
                // page's last row is selected only if UpPage reports success.
                if (pIndex > 0)
                {
                    DataGrid.SelectedIndex = DataGrid.SelectedIndex - 1;
                }
                else
                {
                    if (bv.UpPage())
                    {
                        DataGrid.SelectedIndex = DataGrid.Items.Count - 1;
                    }
                }
            }
        }

        public void NextRow()
        {
            int pIndex = DataGrid.SelectedIndex;
            if (DataGrid.Items.Count > 0)
            {
                // At the last row it selects the first row only when DownPage succeeds; with no
                // selection, pIndex -1 becomes 0 and the first row is selected.
                if (pIndex == (DataGrid.Items.Count - 1))
                {
                    if (bv.DownPage())
                    {
                        DataGrid.SelectedIndex = 0;
                    }
                }
                else
                {
                    pIndex++;
                    DataGrid.SelectedIndex = pIndex;
                }
            }
        }
        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
