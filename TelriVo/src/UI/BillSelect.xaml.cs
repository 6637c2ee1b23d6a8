/*
 * Modal dialog for picking one sale bill from the list it is given. The view model gets the
 * window's Close and OKClose delegates, and OKClose sets DialogResult true before closing, so the
 * caller can tell a confirmed pick from a cancel.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// BillSelect.xaml 的交互逻辑
    /// </summary>
    public partial class BillSelect : BaseWindow
    {
        BillSelectViewModel vm;
        public BillSelect(List<t_sale_master_Model> list)
        {
            InitializeComponent();
            vm = new BillSelectViewModel(Close, OKClose, list);
            this.DataContext = vm;
            this.Loaded += BillSelect_Loaded;
        }

        /// <summary>
        /// Selects and focuses the first row so Enter works straight away; an empty list is left
        /// alone.
        /// </summary>
        private void BillSelect_Loaded(object sender, RoutedEventArgs e)
        {
            if (dataGrid.Items.Count > 0)
            {
                this.dataGrid.SelectedIndex = 0;
                DataGridHelper.FocusFirstRow(this.dataGrid);
            }
        }

        private void OKClose()
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Handled in PreviewKeyDown and marked handled so Enter confirms the selection instead of
        /// letting the DataGrid move to the next row.
        /// </summary>
        private void dataGridCardNum_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                vm.okCommand(null);
                e.Handled = true;
            }
        }
    }
}
