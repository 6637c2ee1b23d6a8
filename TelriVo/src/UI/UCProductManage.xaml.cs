/*
 * Code-behind for a product management page. The constructor points the on-screen keyboard at the
 * search box and runs Init, which makes a fresh view model the data context and focuses that box.
 * When the grid loads, it measures how many rows fit and runs the first search. Each row gets a
 * page-aware number and a double-click handler, and a double-click opens the product for viewing
 * or editing depending on two system parameters.
 */
#region using

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

#endregion using

namespace TelriVo.UI
{
    /// <summary>
    /// UCProductManage.xaml 的交互逻辑
    /// </summary>
    public partial class UCProductManage : Page
    {
        #region member

        ViewModels.UCProductManageViewModel vm;

        #endregion member

        #region construct

        public UCProductManage()
        {
            InitializeComponent();
            // The keyboard control needs its target text box before Init moves focus to that box.
            PMKeyboardAllCtl.textbox = PMRetrievalTx;
            Init();
        }

        #endregion construct

        #region event handler

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            if (vm != null)
                vm = null;
            vm = new ViewModels.UCProductManageViewModel();
            this.DataContext = vm;
            PMRetrievalTx.Focus();
        }

        /// <summary>
        /// 树形结构选择
        /// </summary>
        private void treeView1_Selected(object sender, RoutedEventArgs e)
        {
            var targetItem = e.OriginalSource as TreeViewItem;
            vm.CurrentSelectProductModels = targetItem.Header as Models.SetModels.ProductTypeModels;
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The row header is the 1-based position across all pages: with PMindexnum 3 and
            // PMRowCount 10, the row at index 4 shows 4 + 2*10 + 1 = 25; on page 1 the general
            // formula would give the same value.
            if (vm.PMindexnum == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + ((vm.PMindexnum - 1) * vm.PMRowCount) + 1;
            }

            // LoadingRow can fire again for a row object the grid reuses, so removing before
            // adding keeps exactly one double-click handler on each row.
            e.Row.MouseDoubleClick -= new System.Windows.Input.MouseButtonEventHandler(Row_MouseDoubleClick);
            e.Row.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(Row_MouseDoubleClick);
        }

        void Row_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // When sid differs from spid the product opens through DoubleClickLook; when they are
            // equal it opens through DoubleClickModify.
            if (Program.systemParam.sid != Program.systemParam.spid)
            {
                vm.DoubleClickLook();
            }
            else
            {
                vm.DoubleClickModify();
            }
        }

        private void DataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                // The page size is the number of rows the grid can show minus one; the first
                // search is skipped in the designer and when that size is zero or less.
                vm.PMRowCount = DataGridHelper.GetActualRowCount(DataGrid) - 1;
                if (vm.PMRowCount > 0)
                    vm.PMSearchAllProduct();
            }
        }

        #endregion event handler
    }
}
