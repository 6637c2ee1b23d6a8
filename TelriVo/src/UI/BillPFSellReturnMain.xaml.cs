/*
 * Edits one wholesale sell return bill in a window whose view model receives Close, OkClose,
 * FocusBarcode and FocusQty as callbacks, so it can close the window with or without a result and
 * move the caret into grid cells. The window is opened with an existing master and detail list, or
 * with neither, which starts a new bill by running the add command once the window has loaded.
 * Pressing Enter in a line's code cell looks the product up and hands it to the view model's
 * AddProduct. Edits to quantity or amount recompute the other money field of the selected line,
 * and row headers keep counting across pages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ComBusinessLayer;
using Models.DBModels;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// BillPFSellReturnMain.xaml 的交互逻辑
    /// </summary>
    public partial class BillPFSellReturnMain : BaseWindow
    {
        /// <summary>
        /// This is true only when the constructor gets neither a master nor a detail list, and it
        /// is read by the Loaded handler.
        /// </summary>
        bool isNew = false;

        BillPFSellReturnMainViewModel vm;

        public BillPFSellReturnMain(t_pf_sell_master_Model master = null, List<t_sale_detail_Model> detailList = null)
        {
            InitializeComponent();

            vm = new BillPFSellReturnMainViewModel(Close, OkClose, master, FocusBarcode, FocusQty, detailList);
            DataContext = vm;
            this.Loaded += new RoutedEventHandler(BillPFSellMain_Loaded);

            // If either argument is supplied, the window edits that bill and no blank line is
            // added on load.
            if (master == null && detailList == null)
            {
                isNew = true;
            }
        }

        void BillPFSellMain_Loaded(object sender, RoutedEventArgs e)
        {
            if (isNew)
            {
                ButtonAdd_Click(null, null);
            }
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void OkClose()
        {
            // Setting DialogResult to true is what lets the ShowDialog caller tell a confirmed
            // return from a plain Close, which is the view model's other callback.
            DialogResult = true;
            this.Close();
        }

        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                // The amount is recomputed from quantity times price and rounded to two decimals:
                // qty 3 at price 1.333 gives 3.999, stored as 4.00.
                vm.SelectedItem.amt = Math.Round(vm.SelectedItem.qty * vm.SelectedItem.price, 2);
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null)
            {
                // The header check box's state is copied onto every line in PFSellDetailList.
                foreach (t_pf_sell_detail_Model m in vm.PFSellDetailList)
                {
                    m.IsSelected = (bool)cb.IsChecked;
                }

            }
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            vm.addCommand(null);
        }

        /// <summary>
        /// 输入编码回车
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInputCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key goes on to the product lookup.
            if (e.Key != Key.Return && e.Key != Key.Return)
            {
                return;
            }

            // A blank or whitespace code leaves the line as it is.
            if (string.IsNullOrWhiteSpace(vm.SelectedItem.productcode))
            {
                return;
            }
            t_bi_product_Model product = Program.zmmainVeiwModel.SearchProductByALL(vm.SelectedItem.productcode.Trim(), false);

            if (product != null)
            {
                List<t_bi_product_Model> proList = new List<t_bi_product_Model>();
                proList.Add(product);
                // AddProduct takes a list, so the single product found is wrapped in a one-item
                // list.
                vm.AddProduct(proList, 1, true, 0);
            }
        }


        /// <summary>
        /// 编号
        /// </summary>
        private void DatagridDetail_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // currentPage is a string and is parsed for every row, and later pages are offset by
            // vm.Num rows per page: page 3 with Num 20 gives row index 0 the header 41.
            int PageIndex = int.Parse(vm.currentPage);
            if (PageIndex == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = (e.Row.GetIndex() + (PageIndex - 1) * vm.Num + 1);
            }
        }

        /// <summary>
        /// Enter in the quantity cell adds a line, just as the add button does.
        /// </summary>
        private void txtInputQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return && e.Key != Key.Return)
            {
                return;
            }
            this.ButtonAdd_Click(null, null);
        }
        /// <summary>
        /// Enter in the present quantity cell also adds a line.
        /// </summary>
        private void txtInputPresentQty_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return && e.Key != Key.Return)
            {
                return;
            }
            this.ButtonAdd_Click(null, null);
        }
        /// <summary>
        /// This finds the selected line's row, takes grid column 2, and focuses the TextBox named
        /// txtInputCode inside it; if no cell or box is found, or any step throws, focus stays
        /// where it was.
        /// </summary>
        private void FocusBarcode()
        {
            try
            {
                int index = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cell = DataGridHelper.GetCell(DatagridDetail, index, 2);
                if (cell != null)
                {
                    TextBox txt = DataGridHelper.FindVisualChildByName<TextBox>(cell, "txtInputCode");
                    if (txt != null)
                    {
                        txt.Focus();
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// This works like FocusBarcode but uses column 8 and txtInputQty, and it selects all of
        /// the text so that typing replaces the quantity.
        /// </summary>
        private void FocusQty()
        {
            try
            {
                int index1 = DatagridDetail.Items.IndexOf(vm.SelectedItem);
                var cell1 = DataGridHelper.GetCell(DatagridDetail, index1, 8);
                if (cell1 != null)
                {
                    TextBox txt1 = DataGridHelper.FindVisualChildByName<TextBox>(cell1, "txtInputQty");
                    if (txt1 != null)
                    {
                        txt1.Focus();
                        txt1.SelectAll();
                    }
                }
            }
            catch { }
        }

        private void txtInputAmt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm.SelectedItem != null)
            {
                // Lines with zero quantity are skipped to avoid dividing by zero; otherwise price
                // is amount divided by quantity, rounded to two decimals: amt 10 with qty 4 gives
                // 2.50.
                if (vm.SelectedItem.qty != 0)
                {
                    vm.SelectedItem.price = Math.Round(vm.SelectedItem.amt / vm.SelectedItem.qty, 2);
                }
            }
        }
    }
}
