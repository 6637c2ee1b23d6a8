/*
 * Editor window for a shop allocation bill with an editable detail grid. The view model receives
 * the window's Close and OkClose delegates, the master and detail lines to load, and the
 * FocusBarcode and FocusQty callbacks, so it can move keyboard focus into the grid. Entry goes row
 * by row: Enter in the code cell looks up and adds the product, Enter in price moves to quantity,
 * and Enter in quantity runs the add command again. When neither a master nor details are passed,
 * the add command runs once as soon as the window loads.
 */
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
    /// BillShopAllotMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillShopAllotMain : BaseWindow
    {
        /// <summary>
        /// True only when both constructor arguments are null, meaning a new bill rather than an
        /// existing one.
        /// </summary>
        bool isNew;
        BillShopAllotMainViewModel vm;
        public BillShopAllotMain(t_shop_allot_master_Model master = null, List<t_sale_detail_Model> detailList = null)
        {
            InitializeComponent();

            vm = new BillShopAllotMainViewModel(Close, OkClose, master, FocusBarcode, FocusQty, detailList);
            this.DataContext = vm;
            this.Loaded += BillShopAllotMain_Loaded;

            if (master == null && detailList == null)
                isNew = true;
        }

        private void BillShopAllotMain_Loaded(object sender, RoutedEventArgs e)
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
        /// Header check box: copies its checked state onto every detail line.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                foreach (var v in vm.ShopAllotDetailList)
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


                // AddProduct takes a list, so the single product found is wrapped in one.
                List<t_bi_product_Model> lstProduct = new List<t_bi_product_Model>();
                lstProduct.Add(pro);

                vm.AddProduct(lstProduct, 1, 0);
            }
        }

        /// <summary>
        /// Row headers continue across pages: with currentPage "3", Num 20 and row index 4 the
        /// header is 4 + 2 × 20 + 1 = 45. currentPage is a string, so a non-numeric value makes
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

        private void txtInputPrice_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;
            FocusQty();
        }

        private void txtInputQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter && e.Key != Key.Return)
                return;
            ButtonAdd_Click(null, null);
        }

        /// <summary>
        /// Recomputes the line amount as qty × price rounded to two places, e.g. qty 3 and price
        /// 2.5 give 7.5; does nothing when no line is selected.
        /// </summary>
        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
                vm.SelectedItem.amt = Math.Round(vm.SelectedItem.qty * vm.SelectedItem.price, 2);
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
        /// Same lookup as FocusBarcode but for the quantity box in column 9, and it selects the
        /// text so typing replaces the old value.
        /// </summary>
        private void FocusQty()
        {
            try
            {
                int row = this.DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cellcode = DataGridHelper.GetCell(this.DatagridDetail, row, 9);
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
    }
}
