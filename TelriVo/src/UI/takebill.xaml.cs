/*
 * A window that lists bills from TakeBillViewModel in TakeBillGrid and lets the keyboard drive it:
 * Enter in the grid confirms through OKcommand, and Delete anywhere in the window calls
 * Delcommand. The view model gets Close, OkClose and RefreshData as callbacks, so it can close the
 * window or have the grid rebound after it changes MasterBilllist.
 */
using TelriVo.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AForge.Video;
using AForge.Video.DirectShow;
using TelriVo.CommControls.CMessageBox;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.UI
{
    public partial class TakeBill : BaseWindow
    {
        private TakeBillViewModel tm;

        public TakeBill()
        {
            InitializeComponent();
            tm = new TakeBillViewModel(new Action(Close), new Action(OkClose), new Action(RefreshData));
            this.DataContext = tm;

            this.Loaded += new RoutedEventHandler(TakeBill_Loaded);
        }

        private void TakeBill_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting and focusing the first row on load lets Enter and Delete act without a
            // click; an empty list leaves nothing selected.
            if (TakeBillGrid.Items.Count > 0)
            {
                TakeBillGrid.SelectedIndex = 0;
                DataGridHelper.FocusFirstRow(TakeBillGrid);
            }
        }

        void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        public void RefreshData()
        {
            // Clearing ItemsSource first forces the grid to rebuild from the collection, even when
            // the same list instance is reassigned.
            TakeBillGrid.ItemsSource = null;
            TakeBillGrid.ItemsSource = tm.MasterBilllist;
            // Index is treated as one-based: Index 3 selects MasterBilllist[2], while an Index of
            // 0 or an empty list clears the selection.
            if (tm.MasterBilllist.Count > 0 && tm.Index > 0)
            {
                tm.selectMasterBill = tm.MasterBilllist[tm.Index - 1];
            }
            else
            {
                tm.selectMasterBill = null;//没有数据或索引无效时清空选中项
            }
        }
        private void DetailDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void TakeBillGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marked handled so the DataGrid's own Enter behaviour, moving to the next row, does
            // not run after the confirm.
            if (e.Key == Key.Return)
            {
                tm.OKcommand(null);
                e.Handled = true;
            }
        }

        private void TakeBillGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (this.TakeBillGrid.SelectedItem != null)
            {
                // Keeps the selected row visible when the selection moves by keyboard or after a
                // rebind.
                TakeBillGrid.ScrollIntoView(TakeBillGrid.SelectedItem);
            }
        }

        private void BaseWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown on the window tunnels before any child sees the key, so Delete in any
            // focused element triggers Delcommand; the event is not marked handled, so the key
            // still reaches that element.
            if (e.Key == Key.Delete)
            {
                tm.Delcommand(null);
            }

        }
    }
}
