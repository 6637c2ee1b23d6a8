/*
 * Code-behind for a precheck bill window backed by BillKCPreCheckMainViewModel. The view model
 * receives close and OK callbacks plus two focus callbacks that find text boxes in the selected
 * grid row. Editing the count sets each line's qty to its difference from stock. Pressing Enter in
 * the code cell looks the product up and adds it, and Enter in the quantity cell runs another add.
 * A window opened without a master starts with one add once it has loaded.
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
    /// BillKCPreCheckMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillKCPreCheckMain : BaseWindow
    {
        /// <summary>
        /// Set in the constructor when master is null and read by the Loaded handler.
        /// </summary>
        private bool isNew = false;
        private BillKCPreCheckMainViewModel vm;
        public BillKCPreCheckMain(t_kc_precheck_master_Model master = null)
        {
            InitializeComponent();
            vm = new BillKCPreCheckMainViewModel(new Action(this.Close), new Action(this.OkClose), master,
                new BillKCPreCheckMainViewModel.Focus(FocusBarcode),
                new BillKCPreCheckMainViewModel.Focus(FocusQty));

            this.DataContext = vm;

            // The Loaded handler is attached in code. isNew is set just below, before the window
            // can load, so the handler sees the final value.
            Loaded += BillKCPreCheckMain_Loaded;

            if (master == null)
            {
                isNew = true;
            }
        }

        private void BillKCPreCheckMain_Loaded(object sender, RoutedEventArgs e)
        {
            if (isNew)
            {
                ButtonAdd_Click(null, null);
            }
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                // qty is the precheck count minus stock, rounded to two places: precheckqty 8.5
                // and stockqty 10 give -1.5. Unlike the stock-bill windows, amt is not touched
                // here.
                vm.SelectedItem.qty = Math.Round(vm.SelectedItem.precheckqty - vm.SelectedItem.stockqty,2);
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            if (checkBox != null)
            {
                foreach (var detail in vm.KCPreCheckDetailList)
                {
                    detail.IsSelected = checkBox.IsChecked.Value;
                }
            }
        }

        /// <summary>
        /// Unlike the stock-bill windows, this does not mark the event as handled.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            vm.addCommand(null);
        }

        private void txtInputCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // A blank code ends the handler. A product rejected by a negative CheckAdd result
                // clears the code and is not added.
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

                    // Adds the found product with 1 as the second argument, where the other
                    // windows pass 0 or decoption1.
                    vm.AddProduct(list, 1, 0);
                }
            }
        }

        /// <summary>
        /// currentPage must parse as an integer. Page 2 with Num 10 numbers row index 3 as 14.
        /// </summary>
        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            //序
            var num = int.Parse(vm.currentPage);
            if (num == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (num - 1) * vm.Num + 1;
            }
        }

        private void txtInputQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                ButtonAdd_Click(null, null);
            }
        }

        /// <summary>
        /// The cell at column index 2 of the selected row holds txtInputCode. Exceptions are
        /// swallowed, so on failure focus stays where it was.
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
        /// Column index 9 holds txtInputQty; its text is selected so a new count replaces it.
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
    }
}
