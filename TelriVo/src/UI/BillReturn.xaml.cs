/*
 * Returns lines from a sale: the view model gets the sale master, a permission result, the Close
 * and OkClose callbacks, and firstRow so it can select the first master row after a query. Ticking
 * lines, whether one at a time or all at once, fills in a default return quantity. The master grid
 * keeps its selected row scrolled into view.
 */
using System.Windows;
using System.Windows.Controls;
using Models.DBModels;
using ComBusinessLayer;
using TelriVo.CommControls;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// BillReturn.xaml 的交互逻辑
    /// </summary>
    public partial class BillReturn : BaseWindow
    {
        /// <summary>
        /// This is flipped only by the header check box; ticking single rows does not change it.
        /// </summary>
        private bool selectAll = false;
        private BillRetrunBeiwModel vm;

        public BillReturn(t_sale_master_Model zjmMaster, PermissionResult result)
        {
            InitializeComponent();

            vm = new BillRetrunBeiwModel(Close, OkClose, zjmMaster, firstRow, result);
            this.DataContext = vm;
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void OkClose()
        {
            DialogResult = true;
            this.Close();
        }

        private void DetailDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
           
        }

        /// <summary>
        /// 切换到PC状态，焦点会丢失，重新获取焦点
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Program.KeyBoardTagTax = txtInput;
        }

        private void MasterDataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (MasterDataGrid.SelectedItem != null)
            {
                // This keeps the selected master row visible, for example when the selection
                // changes from the keyboard.
                this.MasterDataGrid.ScrollIntoView(MasterDataGrid.SelectedItem);
            }
        }

        private void checkAll_OnClick(object sender, RoutedEventArgs e)
        {
            this.selectAll = !selectAll;
            foreach (t_sale_detail_Model m in vm.BinddetailList)
            {
                m.IsSelected = selectAll;

                // Only zero quantities are filled in, so values already entered survive:
                // returnable 5 with current 0 becomes 5, while current 2 stays 2. Unticking all
                // clears IsSelected but leaves quantities as they are.
                if (selectAll && m.currentrtnqty == 0)
                {
                    m.currentrtnqty = m.returnableqty;
                }
            }
        }


        /// <summary>
        /// 设置数量默认选择
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb != null && cb.IsChecked == true)
            {
                // The line comes from the row that holds the ticked box.
                var m = cb.DataContext as t_sale_detail_Model;
                // This follows the same rule as select-all, filling a zero return quantity with
                // the returnable quantity.
                if (m != null && m.currentrtnqty == 0)
                {
                    m.currentrtnqty = m.returnableqty;
                }
            }
        }

        /// <summary>
        /// 查询之后把选中行切换到第一行
        /// </summary>
        private void firstRow()
        {
            // An empty result leaves the selection untouched.
            if (MasterDataGrid.Items.Count > 0)
            {
                MasterDataGrid.SelectedIndex = 0;
                DataGridHelper.FocusFirstRow(MasterDataGrid);
            }
        }

        
    }
}
