/*
 * Dialog for editing a bill's detail lines, built from an optional master record and optional
 * detail list; with neither, it counts as new and adds an empty line after loading. The view model
 * gets callbacks to close, to confirm, and to focus the current row's code or quantity cell. Enter
 * in the code cell looks up a product and adds it; Enter in the quantity or present-quantity cell
 * appends another line. Editing quantity recomputes the line amount, and editing amount recomputes
 * price, both rounded to two decimals.
 */
using TelriVo.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelriVo.ViewModels;
using Models.DBModels;

namespace TelriVo.UI
{
    /// <summary>
    /// BillPFSellMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFSellMain : BaseWindow
    {
        /// <summary>
        /// True only when both master and detailList were null; read on Loaded to add the first
        /// blank line.
        /// </summary>
        private bool isNew;
        BillPFSellMainViewModel vm;

        public BillPFSellMain(t_pf_sell_master_Model master = null, List<t_sale_detail_Model> detailList = null)
        {
            InitializeComponent();
            // The view model gets these methods as delegates so it can close, confirm or move
            // focus without touching controls.
            vm = new BillPFSellMainViewModel(Close, OkClose, master, FocusBarcode, FocusQty, detailList);
            this.DataContext = vm;
            this.Loaded += BillPFSellMain_Loaded;
            // Passing either a master or a detail list skips the automatic first line.
            if (master == null && detailList == null)
            {
                this.isNew = true;
            }
        }

        private void BillPFSellMain_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.isNew)
            {
                ButtonAdd_Click(null, null);
            }
        }

        private void OkClose()
        {
            // DialogResult true tells the caller of ShowDialog that the bill was confirmed.
            this.DialogResult = true;
            this.Close();
        }

        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.vm.SelectedItem != null)
            {
                // amt = qty × price to two decimals, e.g. qty 3 and price 1.333 give 3.999, stored
                // as 4.00.
                this.vm.SelectedItem.amt = Math.Round(this.vm.SelectedItem.qty * this.vm.SelectedItem.price, 2);
            }
        }

        //全选
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                // Copies the header checkbox state onto every line in PFSellDetailList.
                foreach (t_pf_sell_detail_Model detail in vm.PFSellDetailList)
                {
                    detail.IsSelected = checkbox.IsChecked.Value;
                }
            }
        }

        //新建一行
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            // Appends a line through the view model's add command; called with null arguments from
            // code.
            vm.addCommand(null);
        }

        private void txtInputCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;

            // The typed code is bound to SelectedItem.productcode; blank input does nothing.
            if (string.IsNullOrWhiteSpace(this.vm.SelectedItem.productcode))
                return;
            //根据输入码查询商品主数据
            t_bi_product_Model searchProduct = Program.zmmainVeiwModel.SearchProductByALL(this.vm.SelectedItem.productcode.Trim(), false);
            // The single match is wrapped in a list and passed to AddProduct with the fixed
            // arguments 1m, true and 0; no match adds nothing.
            if (searchProduct != null)
            {
                List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
                productList.Add(searchProduct);
                this.vm.AddProduct(productList, 1m, true, 0);
            }
        }
        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // currentPage is a string; e.g. page 2 with Num 15 makes row index 0 show 0 + 15 + 1 =
            // 16.
            int page = int.Parse(this.vm.currentPage);
            if (page == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (page - 1) * this.vm.Num + 1;
            }
        }

        private void txtInputQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;
            // Enter in the quantity cell finishes the row and appends a new line.
            ButtonAdd_Click(null, null);
        }

        private void txtInputPresentQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;
            // Enter in the present-quantity cell also appends a new line.
            ButtonAdd_Click(null, null);
        }

        private void FocusBarcode()
        {
            try
            {
                // Finds the cell at the selected row and column 2, then the named TextBox; any
                // exception is swallowed, leaving focus unchanged.
                int indexRow = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                DataGridCell cell = DataGridHelper.GetCell(this.DatagridDetail, indexRow, 2);
                if (cell != null)
                {
                    TextBox textBox = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputCode");

                    if (textBox != null)
                    {
                        textBox.Focus();
                    }
                }
            }
            catch
            {
            }
        }

        private void FocusQty()
        {
            try
            {
                int indexRow = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                // Same lookup at column 9; SelectAll lets typing replace the whole quantity.
                DataGridCell cell = DataGridHelper.GetCell(this.DatagridDetail, indexRow, 9);
                if (cell != null)
                {
                    TextBox textBox = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputQty");

                    if (textBox != null)
                    {
                        textBox.Focus();
                        textBox.SelectAll();
                    }
                }
            }
            catch
            {

            }

        }

        private void txtInputAmt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Zero quantity is skipped to avoid dividing by zero; otherwise price = amt ÷ qty to
            // two decimals, e.g. amt 10 and qty 3 give 3.33.
            if (this.vm.SelectedItem != null && this.vm.SelectedItem.qty != 0)
            {
                this.vm.SelectedItem.price = Math.Round(this.vm.SelectedItem.amt / this.vm.SelectedItem.qty, 2);
            }
        }
    }
}
