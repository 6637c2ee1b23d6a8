/*
 * Dialog for choosing replenishment lines. The view model gets Close and okClose, and okClose sets
 * DialogResult true, so the caller can tell a confirm from a cancel.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    public partial class BillShopApplyReplenish : BaseWindow
    {
        bool selectAll;
        BillShopApplyReplenishViewModel vm;
        public BillShopApplyReplenish()
        {
            InitializeComponent();
            vm = new BillShopApplyReplenishViewModel(Close, okClose);
            this.DataContext = vm;
        }

        public void okClose()
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Flips a stored flag rather than reading the check box, so clicks alternate between
        /// selecting and clearing every line, starting with select.
        /// </summary>
        private void checkAll_OnClick(object sender, RoutedEventArgs e)
        {
            selectAll = !selectAll;
            foreach (var v in vm.repleBySaleList)
                v.IsSelected = selectAll;
        }
    }
}
