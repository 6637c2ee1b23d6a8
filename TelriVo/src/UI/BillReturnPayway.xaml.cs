/*
 * Lets the user split a refund amount across payment ways, handing the amount to the view model
 * with Close and okClose callbacks. Payment lines are numbered from 1, and the total is
 * recalculated each time an amount box changes.
 */
using System.Windows;
using System.Windows.Controls;
using ComBusinessLayer;
using Models.DBModels;
using TelriVo.ViewModels;


namespace TelriVo.UI
{
    /// <summary>
    /// BillReturnPayway.xaml 的交互逻辑
    /// </summary>
    public partial class BillReturnPayway : BaseWindow
    {
        BillReturnPaywayViewModel vm;

        public BillReturnPayway(decimal rtnamt)
        {
            InitializeComponent();
            vm = new BillReturnPaywayViewModel(Close, okClose, rtnamt);
            DataContext = vm;
        }
        void okClose()
        { 
            DialogResult = true;
            this.Close();
        }

        void DetailDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1; ;
        }


        /// <summary>
        /// 计算输入的付款金额
        /// </summary>
        private void txtInputQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The total is recalculated on every keystroke, so it follows each partly typed
            // amount.
            vm.CalcTotalAmt();
        }


    }
}
