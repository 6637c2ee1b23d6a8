/*
 * Dialog for choosing purchase-request entries before a purchase order is added. The view model
 * holds the data and receives Close and OkClose, so it can end the dialog either way. OkClose sets
 * DialogResult to true, so the caller's ShowDialog returns true only on confirmation. Both grids
 * number their rows; only the detail grid adds the offset of earlier pages.
 */
using TelriVo.ViewModels;
using TelriVo.CommControls.TagTextBox;
using TelriVo;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// 添加采购单前 选择申请单界面
    /// </summary>
    public partial class BillShopApplySelect : BaseWindow
    {
        BillShopApplySelectViewModel vm;

        public BillShopApplySelect()
        {
            this.InitializeComponent();

            this.vm = new BillShopApplySelectViewModel(this.Close, this.OkClose);
            this.DataContext = vm;

            this.Loaded += BillShopApplySelect_Loaded;
        }

        void BillShopApplySelect_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void DataGridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int i = Int32.Parse(this.vm.currentPage);
            if (i == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                // On page 3 with Num 20, row index 4 shows 4 + 2 * 20 + 1 = 45, continuing the
                // numbering from the earlier pages.
                e.Row.Header = e.Row.GetIndex() + (i - 1) * this.vm.Num + 1;
            }
        }
    }
}
