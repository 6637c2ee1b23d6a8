/*
 * Page that shows the shop request bill list, bound to a BillShopApplyViewModel that Init creates;
 * calling Init again replaces the view model and so resets the page's data.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// BillShopApply.xaml 的交互逻辑
    /// </summary>
    public partial class BillShopApply : System.Windows.Controls.Page
    {
        BillShopApplyViewModel vm;
        public int Rcount;
        private string m_PrintPT = "1";
        /// <summary>
        /// Virtual print setting backed by m_PrintPT, which starts as "1"; a derived page can
        /// override it.
        /// </summary>
        public virtual string PrintPT
        {
            get { return m_PrintPT; }
            set { m_PrintPT = value; }
        }
        public BillShopApply()
        {
            InitializeComponent();
            Init();
        }
        public void Init()
        {
            if (vm != null)
                vm = null;
            vm = new BillShopApplyViewModel();
            this.DataContext = vm;
        }

        /// <summary>
        /// Numbers the rows from one, so row index 0 shows header 1.
        /// </summary>
        public void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            int index = 1;
            int PageRowNum = 15;
            if (index == 1)
                e.Row.Header = e.Row.GetIndex() + 1;
            else
                e.Row.Header = e.Row.GetIndex() + (index - 1) * PageRowNum + 1;
        }

        public void RPDataGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            
        }

    }
}
