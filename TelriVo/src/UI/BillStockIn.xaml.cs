/*
 * Page that binds a new BillStockInViewModel as its DataContext and numbers the rows of its detail
 * grid.
 */
using System.Windows;
using System.Windows.Controls;
using Models.DBModels;
using TelriVo.ViewModels;
using ComBusinessLayer;

namespace TelriVo.UI
{
    /// <summary>
    /// 采购单 已废弃 用BillStockInMain 代替现在使用
    /// </summary>
    public partial class BillStockIn : Page
    {
        BillStockInViewModel vm;

        public BillStockIn()
        {
            InitializeComponent();

            Init();
        }

        public void Init()
        {
            // Init can run again to rebuild the page state: the old view model is dropped and the
            // new one replaces it as the DataContext.
            if (vm != null) { vm = null; }

            vm = new BillStockInViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        /// 设置明细列表工號
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // With i set to 1, each header is the zero-based row index plus one, so index 0 shows
            // 1 and index 14 shows 15.
            int i = 1;
            int Num = 15;

            if (i == 1)
            {
                //第1页
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                //多少页
                e.Row.Header = e.Row.GetIndex() + (i - 1) * Num + 1;
            }
        }
    }
}
