/*
 * Code-behind for a selection dialog backed by CustomerSelectViewModel, which gets the window's
 * Close and okClose so it can end the dialog with or without a result. The window focuses the
 * input box on load, turns Enter in the grid into the OK command, and numbers rows so that
 * numbering continues across pages.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;

namespace TelriVo.UI
{
    /// <summary>
    /// CustomerSelect.xaml 的交互逻辑
    /// </summary>
    public partial class CustomerSelect :BaseWindow 
    {
        private ViewModels.CustomerSelectViewModel vm;

        public CustomerSelect()
        {
            InitializeComponent();
            vm = new ViewModels.CustomerSelectViewModel(Close, okClose);
            this.DataContext = vm;
            this.Loaded += CustomerSelect_Loaded;
        }

        private void CustomerSelect_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        /// <summary>
        /// 选择之后，返回选择结果
        /// </summary>
        public void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void dataGridProduct_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key== Key.Return)
            {
                vm.oKCommand(null);
                // Marking the key handled stops the grid's own Enter handling, which would
                // otherwise move the selection to the next row.
                e.Handled = true;
            }
        }
        #region 界面操作
        /// <summary>
        /// 行号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridProduct_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int currPage = int.Parse(vm.currentPage);
            if (currPage == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                // vm.currentPage must parse as an integer, or int.Parse throws. Example: page 3,
                // vm.Num 20 and row index 4 give 4 + 40 + 1 = 45.
                e.Row.Header = e.Row.GetIndex() + (currPage - 1) * vm.Num + 1;
            }
        }
        #endregion
    }
}
