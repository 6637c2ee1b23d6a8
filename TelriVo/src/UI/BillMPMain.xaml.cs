/*
 * Dialog for editing a bill's detail lines, built from an optional master record; with none, the
 * window counts as new and adds an empty line once loaded. The view model receives callbacks to
 * close, to confirm, and to focus the current row's barcode or new-sell-price cell. Pressing Enter
 * moves entry along a row: in the code cell it looks up the product and adds it, in the sell-price
 * cell it checks the price against the purchase price before moving to the first VIP price cell,
 * and there it appends another line.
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
    /// BillMPMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillMPMain : BaseWindow
    {
        /// <summary>
        /// Set only when the constructor gets no master record; read on Loaded to add the first
        /// blank line.
        /// </summary>
        private bool isNew;
        BillMPMainViewModel vm;

        public BillMPMain(t_mp_master_Model master = null)
        {
            InitializeComponent();
            // Passing these methods as delegates lets the view model close, confirm or move focus
            // without touching controls.
            vm = new BillMPMainViewModel(Close, OkClose, master, FocusBarcode, FocusNewSellPrice);
            this.DataContext = vm;
            if (master == null)
            {
                this.isNew = true;
            }
        }

        private void OkClose()
        {
            // DialogResult true tells the caller of ShowDialog that the edit was confirmed.
            this.DialogResult = true;
            this.Close();
        }

        //全选
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkbox = sender as CheckBox;
            if (checkbox != null)
            {
                // Copies the header checkbox state onto every line in MPDetailList.
                foreach (t_mp_detail_Model detail in vm.MPDetailList)
                {
                    detail.IsSelected = checkbox.IsChecked.Value;
                }
            }
        }

        //新建一行
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            vm.addCommand(null);
            // e is null when this is called from code rather than a click, so Handled is set only
            // for real clicks.
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.isNew)
            {
                // Reuses the add-row path with null arguments so a new bill starts with one empty
                // line.
                ButtonAdd_Click(null, null);
            }
        }

        private void txtInputCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;

            // The code typed in the current row is bound to SelectedItem.productcode; blank input
            // does nothing.
            if (string.IsNullOrWhiteSpace(this.vm.SelectedItem.productcode))
                return;
            //根据输入码查询商品主数据
            t_bi_product_Model searchProduct = Program.zmmainVeiwModel.SearchProductByALL(this.vm.SelectedItem.productcode.Trim(), false);
            // AddProduct takes a list, so the single match is wrapped in one; when no product
            // matches, nothing is added.
            if (searchProduct != null)
            {
                List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
                productList.Add(searchProduct);
                this.vm.AddProduct(productList);
            }
        }

        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // currentPage is a string; headers continue across pages, e.g. page 3 with Num 15
            // gives row index 0 the header 0 + 2 × 15 + 1 = 31.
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

        private void FocusBarcode()
        {
            try
            {
                // Finds the cell at the selected item's row and column 2, then the named TextBox
                // inside it; any exception is swallowed, so a failed lookup just leaves focus
                // where it was.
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

        private void FocusNewSellPrice()
        {
            try
            {
                // Same lookup at column 7; SelectAll lets the next keystroke replace the whole
                // price.
                int indexRow = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                DataGridCell cell = DataGridHelper.GetCell(this.DatagridDetail, indexRow, 7);
                if (cell != null)
                {
                    TextBox textBox = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputNewSellPrice");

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

        private void FocusNewVipPrice1()
        {
            try
            {
                int indexRow = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                // Same lookup at column 9 for the first VIP price box.
                DataGridCell cell = DataGridHelper.GetCell(this.DatagridDetail, indexRow, 9);
                if (cell != null)
                {
                    TextBox textBox = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputNewVipPrice1");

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

        private void txtInputNewVipPrice1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;
            // Enter in the last price cell finishes the row and appends a new line.
            ButtonAdd_Click(null, null);
        }

        private void txtInputNewSellPrice_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;
            // When the SalePriceLessInpriceFlag parameter is "0", a new sell price at or below
            // inprice is rejected, e.g. inprice 5 and newsellprice 5, and focus returns to the
            // price cell.
            if (this.vm.SelectedItem != null && this.vm.SelectedItem.inprice >= this.vm.SelectedItem.newsellprice && Program.systemParam.SalePriceLessInpriceFlag == "0")
            {
                CMessageBox.Show("零售价不能小于进价");
                this.FocusNewSellPrice();
                return;
            }
            this.FocusNewVipPrice1();
        }
    }
}
