/*
 * Code-behind for the inventory reconciliation query dialog. The start and end times go to the
 * view model with a fixed title, an empty string argument and the two close callbacks, and the
 * search box is focused on load.
 */
using System.Windows;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// 查询
    /// </summary>
    public partial class InventoryCheck : BaseWindow
    {
        public InventoryCheck(System.DateTime startTime, System.DateTime endTime)
        {
            InitializeComponent();
            this.DataContext = new InventoryCheckViewModel(startTime, endTime, "库存对账查询","", Close, OkClose); ;
            this.Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.tagTxtSearch.Focus();
        }

        //Ok后的操作
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
