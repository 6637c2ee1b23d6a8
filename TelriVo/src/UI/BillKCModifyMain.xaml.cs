/*
 * Code-behind for a stock-bill window that runs BillKCModifyMainViewModel in Modify mode. It can
 * be seeded with an existing master or with a list of sale detail lines. It passes close and focus
 * callbacks to the view model and keeps each line's amt equal to qty times costprice, rounded to
 * two places. Pressing Enter in the code cell adds the typed product. Opened with neither a master
 * nor details, the window runs one add as soon as it loads.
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
    /// BillKCModifyMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillKCModifyMain : BaseWindow
    {
        /// <summary>
        /// True only when both master and detailList are null, so a window seeded with sale details
        /// does not start with an add.
        /// </summary>
        private bool isNew = false;
        private BillKCModifyMainViewModel vm;
        public BillKCModifyMain(t_kc_modify_master_Model master = null, List<t_sale_detail_Model> detailList = null)
        {
            InitializeComponent();

            // FocusQty fills both the quantity slot and the last focus slot, so both kinds of
            // focus request land on txtInputQty.
            vm = new BillKCModifyMainViewModel(new Action(this.Close), new Action(this.OkClose), master
                ,ComBusinessLayer.BaseBusiness.EnumKCBillType.Modify , 
                new BillKCModifyMainViewModel.Focus(FocusBarcode),
                new BillKCModifyMainViewModel.Focus(FocusQty), detailList, new BillKCModifyMainViewModel.Focus(FocusQty));

            this.DataContext = vm;

            if (master == null && detailList == null)
            {
                isNew = true;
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
                // Only amt is recomputed here: qty 2.5 at costprice 1.999 gives 4.9975, rounded to
                // 5.00.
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
        /// Handled is set only when a real event object arrives; Loaded and the quantity Enter key
        /// call this with nulls.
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
                if (string.IsNullOrWhiteSpace(vm.SelectedItem.productcode))
                {
                    return;
                }

                // Unlike the adjust and precheck windows, this lookup passes true as its second
                // argument.
                var p = Program.zmmainVeiwModel.SearchProductByALL(vm.SelectedItem.productcode.Trim(), true);
                if (p != null)
                {
                    if (vm.CheckAdd(p) < 0)
                    {
                        vm.SelectedItem.productcode = "";
                        return;
                    }

                    List<t_bi_product_Model> list = new List<t_bi_product_Model>();
                    list.Add(p);

                    // A positive decoption1 becomes the starting quantity, rounded to three
                    // places, so 1.23456 gives 1.235; zero or a negative value gives 0.
                    decimal qty = p.decoption1 > 0 ? Math.Round(p.decoption1, 3) : 0;
                    vm.AddProduct(list, qty, 0);
                }
            }
        }

        /// <summary>
        /// currentPage must parse as an integer. Page 2 with Num 15 turns row index 0 into header
        /// 16.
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

        /// <summary>
        /// Focuses txtInputCode in the selected row's cell at column index 2. Exceptions are
        /// ignored, so a failed lookup leaves focus unchanged.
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
        /// Same lookup at column index 9; SelectAll lets new typing replace the old quantity.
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
        /// Enter in the quantity box triggers the same add as the button.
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
