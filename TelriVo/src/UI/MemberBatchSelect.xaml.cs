/*
 * Code-behind for the member batch selection dialog. It creates the view model with Close and
 * okClose and focuses the search box on load. A selected tree node's header becomes the view
 * model's current member type, and checkbox clicks go to the view model's select-all command. Grid
 * row headers number members across pages from the view model's current page and page size.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriVo.UI
{
    /// <summary>
    /// 会员批量选择界面
    /// </summary>
    public partial class MemberBatchSelect : BaseWindow
    {
        /// <summary>
        /// 会员批量选择列表VM
        /// </summary>
        private MemberBatchSelectViewModel vm;
        /// <summary>
        /// 会员批量选择列表VM
        /// </summary>
        public MemberBatchSelect()
        {
            InitializeComponent();
            vm = new MemberBatchSelectViewModel(Close, okClose);
            this.DataContext = vm;
            this.Loaded += MemberBatchSelect_Loaded;
        }

        void MemberBatchSelect_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        public void okClose()
        {
            DialogResult = true;
            this.Close();
        }
        private void treeView1_Selected(object sender, RoutedEventArgs e)
        {
            var currentTreeViewItem = e.OriginalSource as TreeViewItem;
            // If the header is not a MemberTypeTreeModels, as yields null and the current type is
            // cleared.
            vm.CurrentSelectMemberTypeModels = currentTreeViewItem.Header as Models.SetModels.MemberTypeTreeModels;
        }

        private void dataGridMember_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (vm.currentPage == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                // Numbering continues from earlier pages: with TransNum 20 on page 3, index 0
                // shows 0 + 2*20 + 1 = 41.
                e.Row.Header = e.Row.GetIndex() + (vm.currentPage - 1) * vm.TransNum + 1;
            }
        }
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The select-all command is invoked with a null parameter.
            vm.selectAllCommand(null);
        }
    }
}
