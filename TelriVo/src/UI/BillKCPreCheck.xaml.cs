/*
 * Page that shows precheck bills through a BillKCPreCheckViewModel bound as its DataContext,
 * numbering rows from 1.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// BillKCPreCheck.xaml 的交互逻辑
    /// </summary>
    public partial class BillKCPreCheck : Page
    {
        private BillKCPreCheckViewModel vm;
        public BillKCPreCheck()
        {
            InitializeComponent();

            Init();
        }

        /// <summary>
        /// Each call swaps in a new view model and rebinds the DataContext, so the old instance's
        /// state is no longer shown.
        /// </summary>
        public void Init()
        {
            if (vm != null)
                vm = null;
            vm = new BillKCPreCheckViewModel();
            this.DataContext = vm;

        }

        /// <summary>
        /// With num 1 and size 15, each header is the index plus one; for example, index 9 shows
        /// 10.
        /// </summary>
        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            //序
            var num = 1;
            var size = 15;
            if (num == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (num - 1) * size + 1;
            }
        }
    }
}
