/*
 * Window for entering a purchase order. The view model gets the master record, the detail rows,
 * the close callbacks and two focus callbacks, so it can move the cursor into the grid. When the
 * window opens with neither master nor details, it adds an empty row at once. Enter moves the
 * cursor from barcode to quantity to gift quantity, and from there adds a new row. Editing the
 * quantity recomputes the amount, and editing the amount recomputes the unit price.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Models.DBModels;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// 采购单主界面
    /// </summary>
    public partial class BillStockInMain : BaseWindow
    {
        BillStockInMainViewModel vm;
        private bool isNew = false;  //界面是新建进入？还是从列表直接打开？

        public BillStockInMain(t_cg_stockin_master_Model master = null, List<t_sale_detail_Model> detailList = null)
        {
            InitializeComponent();

            vm = new BillStockInMainViewModel(this.Close, this.OkClose, master, this.FocusBarcode, this.FocusQty, detailList);
            this.DataContext = vm;

            this.Loaded += BillStockInMain_Loaded;

            // Only when both arguments are null is this a new order; passing either one means an
            // existing order is being opened.
            if (master == null && detailList == null)
            {
                isNew = true;
            }
        }

        void BillStockInMain_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.isNew)
            {
                // Loaded runs this after the grid exists, so the row that addCommand adds can be
                // shown and focused.
                this.ButtonAdd_Click(null, null);
            }
        }

        /// <summary>
        /// 完成关闭
        /// </summary>
        private void OkClose()
        {
            // Setting DialogResult to true makes ShowDialog return true for the caller, which
            // tells a save apart from a plain close.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 修改单价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                // The amount is qty times price, rounded to 2 decimals: qty 3 at price 0.333 gives
                // 0.999, stored as 1.00.
                vm.SelectedItem.amt = Math.Round((vm.SelectedItem.qty * vm.SelectedItem.price), 2);
            }
        }

        /// <summary>
        /// 表头选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if (null != chkBox)
            {
                // The header check box sets the IsSelected flag of every detail row to its own
                // state.
                foreach (var item in vm.StockInDetailList)
                {
                    item.IsSelected = (bool)chkBox.IsChecked;
                }
            }
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            vm.addCommand(null);
        }

        /// <summary>
        /// 条码回车
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInputCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
            {
                return;
            }

            // A blank barcode is ignored, so pressing Enter in an empty cell does nothing.
            if(string.IsNullOrWhiteSpace(this.vm.SelectedItem.productcode))
            {
                return;
            }

            // The trimmed code goes to the main view model's product search; when it returns null,
            // the row is left as typed.
            t_bi_product_Model p = Program.zmmainVeiwModel.SearchProductByALL(this.vm.SelectedItem.productcode.Trim(),false);
            if (null != p)
            {
                
                // A negative result from CheckAdd rejects the product: the code is cleared so the
                // user can scan again.
                if (this.vm.CheckAdd(p) < 0)
                {
                    this.vm.SelectedItem.productcode = "";
                    return;
                }

                List<t_bi_product_Model> list = new List<t_bi_product_Model>();
                list.Add(p);
                // The found product is added with a quantity of 1 and a final argument of 0.
                vm.AddProduct(list, new decimal(1), 0);
            }
           
        }

        /// <summary>
        /// 设置明细列表工號
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Int32.Parse throws if currentPage is not a whole number. On page 2 with Num 20, row
            // index 4 shows 4 + 20 + 1 = 25.
            int i = Int32.Parse(this.vm.currentPage);
            if (i == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (i - 1) * vm.Num + 1;
            }
        }

        private void txtInputQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return) { return; }
            // Enter in the quantity cell moves on to the gift quantity cell of the same row.
            FocusPresentQty();
        }

        private void txtInputPresentQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return) { return; }
            // Enter in the gift quantity ends the row and calls the same add handler as the Add
            // button, so keyboard entry can go on without the mouse.
            ButtonAdd_Click(null, null);
        }

        /// <summary>
        /// 焦点到当前条码
        /// </summary>
        private void FocusBarcode()
        {
            try
            {
                // The selected item's row, then column 2, is where the barcode text box must be;
                // the column numbers here and below must match the column order of the grid.
                int row = this.DatagridDetail.Items.IndexOf(vm.SelectedItem);
                DataGridCell cell = DataGridHelper.GetCell(this.DatagridDetail, row, 2);
                if (null != cell)
                {
                    TextBox txt = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputCode");
                    if (null != txt)
                    {
                        txt.Focus();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 焦点到当前数量
        /// </summary>
        private void FocusQty()
        {
            try
            {
                int row = this.DatagridDetail.Items.IndexOf(vm.SelectedItem);
                // Column 8 holds the quantity box; SelectAll lets the next keystrokes replace the
                // old value.
                DataGridCell cell = DataGridHelper.GetCell(this.DatagridDetail, row, 8);
                if (null != cell)
                {
                    TextBox txt = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputQty");
                    if (null != txt)
                    {
                        txt.Focus();
                        txt.SelectAll();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 焦点到赠品数量
        /// </summary>
        private void FocusPresentQty()
        {
            try
            {
                int row = this.DatagridDetail.Items.IndexOf(vm.SelectedItem);
                // Column 9 holds the gift quantity box, found by its name txtInputPresentQty.
                DataGridCell cell = DataGridHelper.GetCell(this.DatagridDetail, row, 9);
                if (null != cell)
                {
                    TextBox txt = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputPresentQty");
                    if (null != txt)
                    {
                        txt.Focus();
                        txt.SelectAll();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// 修改价格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInputAmt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The zero-quantity check stops a division by zero; amt 10 over qty 3 gives a price of
            // 3.33.
            if (vm.SelectedItem != null && vm.SelectedItem.qty != 0)
            {
                vm.SelectedItem.price = Math.Round((vm.SelectedItem.amt / vm.SelectedItem.qty), 2);
            }
        }
    }
}
