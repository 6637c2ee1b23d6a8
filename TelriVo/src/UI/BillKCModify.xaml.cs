/*
 * Page that lists stock modification bills through a BillKCModifyViewModel set as its DataContext,
 * numbering grid rows from 1.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// BillKCModify.xaml 的交互逻辑
    /// </summary>
    public partial class BillKCModify : Page
    {
        private BillKCModifyViewModel vm;
        public BillKCModify()
        {
            InitializeComponent();

            Init();
        }

        /// <summary>
        /// Calling Init again replaces the view model, so every binding on the page then reads from
        /// the new instance.
        /// </summary>
        public void Init()
        {
            if (vm != null)
                vm = null;
            vm = new BillKCModifyViewModel();
            this.DataContext = vm;

        }

        /// <summary>
        /// num and size are fixed at 1 and 15, so each header is the row index plus one; for
        /// example, index 0 shows 1.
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
