/*
 * Editor window for a shop request bill with an editable detail grid. The view model receives the
 * window's Close and OkClose delegates, the master to load, and the FocusBarcode and FocusQty
 * callbacks, so it can move keyboard focus into the grid. Enter in the code cell looks up and adds
 * the product, and Enter in quantity runs the add command again. A null master means a new bill,
 * and in that case the add command runs once as soon as the window loads.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.ViewModels;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// BillShopApplyMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillShopApplyMain : BaseWindow
    {
        bool isNew;
        BillShopApplyMainViewModel vm;
        public BillShopApplyMain(t_shop_apply_master_Model master)
        {
            InitializeComponent();

            vm = new BillShopApplyMainViewModel(Close, OkClose, master, FocusBarcode, FocusQty);
            this.DataContext = vm;
            this.Loaded += BillShopApplyMain_Loaded;

            if (master == null)
                isNew = true;
        }

        private void BillShopApplyMain_Loaded(object sender, RoutedEventArgs e)
        {
            if (isNew)
                ButtonAdd_Click(null, null);
        }

        private void OkClose()
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Recomputes both the cost amount (qty × price) and the sell amount (qty × sellprice),
        /// each rounded to two places. For example, qty 2, price 1.5 and sellprice 2 give amt 3 and
        /// sellamt 4. Does nothing when no line is selected.
        /// </summary>
        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                vm.SelectedItem.amt = Math.Round(vm.SelectedItem.qty * vm.SelectedItem.price, 2);
                vm.SelectedItem.sellamt = Math.Round(vm.SelectedItem.qty * vm.SelectedItem.sellprice, 2);
            }
        }

        /// <summary>
        /// Header check box: copies its checked state onto every request line.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                foreach (var v in vm.ApplyDetailList)
                    v.IsSelected = cb.IsChecked.Value;
            } 
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            vm.addCommand(null);
        }

        private void txtInputCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;

            // Blank or whitespace codes are ignored, and the code is trimmed before the product
            // search.
            if (string.IsNullOrWhiteSpace(vm.SelectedItem.productcode))
                return;

            // A product can't be added until the bill has a requesting store; an applysid of 0
            // shows a message and stops.
            if (vm.ApplyMaster.applysid == 0)
            {
                CommControls.CMessageBox.CMessageBox.Show("请选择要货门店");
                return;
            }

            var pro = Program.zmmainVeiwModel.SearchProductByALL(vm.SelectedItem.productcode.Trim(), false);
            if (pro != null)
            {
                // A negative CheckAdd result rejects the product: the typed code is cleared and
                // nothing is added.
                if (vm.CheckAdd(pro) < 0)
                {
                    vm.SelectedItem.productcode = ""; ;
                    return;
                }

                List<t_bi_product_Model> lstProduct = new List<t_bi_product_Model>();
                lstProduct.Add(pro);

                vm.AddProduct(lstProduct, 1, 0);
            }
        }

        /// <summary>
        /// Row headers continue across pages: with currentPage "2", Num 15 and row index 0 the
        /// header is 0 + 1 × 15 + 1 = 16. currentPage is a string, so a non-numeric value makes
        /// int.Parse throw.
        /// </summary>
        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            var currentpage = int.Parse(vm.currentPage);
            if (currentpage == 1)
                e.Row.Header = e.Row.GetIndex() + 1;
            else
                e.Row.Header = e.Row.GetIndex() + (currentpage - 1) * vm.Num + 1;
        }

        /// <summary>
        /// Finds the selected line's row, then the code text box in column 2, and focuses it; if
        /// the cell or box is missing, or an exception is caught, focus stays where it was.
        /// </summary>
        private void FocusBarcode()
        {
            try
            {
                int row = this.DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cellcode = DataGridHelper.GetCell(this.DatagridDetail, row, 2);
                if (cellcode != null)
                {
                    var t_code = DataGridHelper.FindVisualChildByName<TextBox>(cellcode, "txtInputCode");
                    if (t_code != null)
                    {
                        t_code.Focus();
                    }

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Same lookup as FocusBarcode, but for the quantity box in column 8 of this grid, and it
        /// selects the text so typing replaces the old value.
        /// </summary>
        private void FocusQty()
        {
            try
            {
                int row = this.DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cellcode = DataGridHelper.GetCell(this.DatagridDetail, row, 8);
                if (cellcode != null)
                {
                    var t_qty = DataGridHelper.FindVisualChildByName<TextBox>(cellcode, "txtInputQty");
                    if (t_qty != null)
                    {
                        t_qty.Focus();
                        t_qty.SelectAll();
                    }

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Enter in quantity moves straight on to a new line through the add command.
        /// </summary>
        private void txtInputQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;
            ButtonAdd_Click(null, null);
        }
    }
}
