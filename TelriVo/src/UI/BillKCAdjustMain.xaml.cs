/*
 * Code-behind for a stock-bill window that runs BillKCModifyMainViewModel in Adjust mode and binds
 * it as the DataContext. The view model receives close callbacks and three focus callbacks. Each
 * focus callback finds a TextBox inside a DataGrid cell of the selected row and focuses it.
 * Editing either quantity box recomputes the selected line: the first derives qty from the target
 * and stock quantities, and the second derives the target quantity from qty by bill type. Both
 * then reprice amt. Pressing Enter after a product code looks the product up and adds it, and a
 * new bill opens with one add already run.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// BillKCAdjustMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillKCAdjustMain : BaseWindow
    {
        /// <summary>
        /// Set only when no master is passed; the Loaded handler reads it to start a new bill with
        /// an add.
        /// </summary>
        private bool isNew = false;
        private BillKCModifyMainViewModel vm;
        public BillKCAdjustMain(t_kc_modify_master_Model master = null)
        {
            InitializeComponent();

            // Arguments are positional: barcode focus, quantity focus, a null where
            // BillKCModifyMain passes its sale detail list, then the second quantity focus in the
            // last slot.
            vm = new BillKCModifyMainViewModel(new Action(this.Close), new Action(this.OkClose), master
                , ComBusinessLayer.BaseBusiness.EnumKCBillType.Adjust,
                new BillKCModifyMainViewModel.Focus(FocusBarcode),
                new BillKCModifyMainViewModel.Focus(FocusQty), null,
                new BillKCModifyMainViewModel.Focus(FocusQty2));

            this.DataContext = vm;

            if (master == null)
            {
                isNew = true;
            }
        }

        /// <summary>
        /// Given to the view model as its OK action; setting DialogResult before closing lets the
        /// caller of ShowDialog see true, which the plain Close action does not.
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                // qty is the change from stock to the target: modifyqty 12 and stockqty 10 give
                // qty 2; with costprice 3.456 amt is 6.912, rounded to 6.91.
                vm.SelectedItem.qty = vm.SelectedItem.modifyqty - vm.SelectedItem.stockqty;
                vm.SelectedItem.amt = Math.Round(vm.SelectedItem.qty * vm.SelectedItem.costprice, 2);
            }
        }

        /// <summary>
        /// Works in the opposite direction from txtInputQty: qty is taken as typed, and modifyqty
        /// is derived from stockqty according to the bill type.
        /// </summary>
        private void txtInputQty2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                switch (vm.KCModifyMaster.billtype)
                {
                    // Types 1 and 2 subtract: stockqty 10 and qty 3 give modifyqty 7, while type 3
                    // adds and gives 13.
                    case 1:
                    case 2:
                        vm.SelectedItem.modifyqty = vm.SelectedItem.stockqty - vm.SelectedItem.qty;
                        break;
                    case 3:
                        vm.SelectedItem.modifyqty = vm.SelectedItem.stockqty + vm.SelectedItem.qty;
                        break;
                    case 4://--outtype：1：减 2.加
                        if (vm.KCModifyMaster.outtype == 1)//减
                        {
                            vm.SelectedItem.modifyqty = vm.SelectedItem.stockqty - vm.SelectedItem.qty;
                        }
                        else
                        {
                            vm.SelectedItem.modifyqty = vm.SelectedItem.stockqty + vm.SelectedItem.qty;
                        }
                        break;
                }

                // Bill types outside 1 to 4 leave modifyqty unchanged, but amt is still repriced
                // from qty.
                vm.SelectedItem.amt = Math.Round(vm.SelectedItem.qty * vm.SelectedItem.costprice, 2);
            }
        }

        private void txtInputCode_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                foreach (var detail in vm.KCModifyDetailList)
                {
                    detail.IsSelected = checkBox.IsChecked.Value;
                }
            }
        }

        /// <summary>
        /// e is null when this is called from Loaded or from the quantity Enter key, so Handled is
        /// set only for a real click.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            vm.addCommand(null);
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (isNew)
            {
                ButtonAdd_Click(null, null);
            }
        }

        private void txtInputCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // Enter with a blank code does nothing. A product whose CheckAdd result is
                // negative clears the code and is not added.
                if (string.IsNullOrWhiteSpace(vm.SelectedItem.productcode))
                {
                    return;
                }

                var p = Program.zmmainVeiwModel.SearchProductByALL(vm.SelectedItem.productcode.Trim(), false);
                if (p != null)
                {
                    if (vm.CheckAdd(p) < 0)
                    {
                        vm.SelectedItem.productcode = "";
                        return;
                    }

                    List<t_bi_product_Model> list = new List<t_bi_product_Model>();
                    list.Add(p);

                    // The single product is wrapped in a list to suit AddProduct, with 0 as the
                    // second argument in this window.
                    vm.AddProduct(list, 0, 0);
                }
            }
        }

        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            //序
            var num = int.Parse(vm.currentPage);
            // Rows are numbered across pages, so currentPage must parse as an integer. With page
            // 3, Num 20 and row index 4, the header is 4 + 40 + 1 = 45.
            if (num == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (num - 1) * vm.Num + 1;
            }
        }

        /// <summary>
        /// Finds the selected item's row, takes the cell at column index 2 and focuses txtInputCode
        /// inside it. Any exception is ignored, so a failed lookup leaves focus where it was.
        /// </summary>
        private void FocusBarcode()
        {
            try
            {
                var index = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cell = DataGridHelper.GetCell(DatagridDetail, index, 2);
                if (cell != null)
                {
                    var txt = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputCode");
                    if (txt != null)
                    {
                        txt.Focus();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same lookup at column index 9; SelectAll makes new typing replace the current quantity.
        /// </summary>
        private void FocusQty()
        {
            try
            {
                var index = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cell = DataGridHelper.GetCell(DatagridDetail, index, 9);
                if (cell != null)
                {
                    var txt = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputQty");
                    if (txt != null)
                    {
                        txt.Focus();
                        txt.SelectAll();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same lookup at column index 10 for txtInputQty2; the view model receives this as its
        /// last focus callback.
        /// </summary>
        private void FocusQty2()
        {
            try
            {
                var index = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cell = DataGridHelper.GetCell(DatagridDetail, index, 10);
                if (cell != null)
                {
                    var txt = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputQty2");
                    if (txt != null)
                    {
                        txt.Focus();
                        txt.SelectAll();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter in the quantity box runs the same add as the button.
        /// </summary>
        private void txtInputQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ButtonAdd_Click(null, null);
            }
        }
    }
}
