/*
 * Code-behind for a product-type management page, set up like the product page: the keyboard
 * control is bound to the search box and a fresh view model becomes the data context. Selecting a
 * tree node records its type, then walks up the visual tree to record the parent node's type when
 * the node has one.
 */
#region using

using System.Windows;
using System.Windows.Controls;

#endregion using

namespace TelriVo.UI
{
    /// <summary>
    /// UCProductTypeManage.xaml 的交互逻辑
    /// </summary>
    public partial class UCProductTypeManage : Page
    {
        #region member

        ViewModels.UCProductTypeManageViewModel vm;

        #endregion member

        #region construct

        public UCProductTypeManage()
        {
            InitializeComponent();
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
            vm = new ViewModels.UCProductTypeManageViewModel();
            this.DataContext = vm;
            PMRetrievalTx.Focus();
        }

        private void treeView1_Selected(object sender, RoutedEventArgs e)
        {
            var targetItem = e.OriginalSource as TreeViewItem;
            vm.CurrentSelectPTypeModels = targetItem.Header as Models.SetModels.ProductTypeModels;

            TreeViewItem item = targetItem;

            // A nested item's visual parent is the StackPanel inside its parent's ItemsPresenter,
            // and that presenter's templated parent is the parent TreeViewItem; for a top-level
            // node the chain ends at the TreeView, so the cast yields null.
            DependencyObject parentObject = System.Windows.Media.VisualTreeHelper.GetParent(item);
            StackPanel sp = parentObject as StackPanel;
            ItemsPresenter ip = sp.TemplatedParent as ItemsPresenter;

            TreeViewItem treeViewItem = ip.TemplatedParent as TreeViewItem;

            // For a top-level node CurrentParamSelectPTypeModels is not reassigned and keeps its
            // previous value.
            if (treeViewItem != null)
            {
                vm.CurrentParamSelectPTypeModels = (Models.SetModels.ProductTypeModels)treeViewItem.Header;
            }
        }

        #endregion event handler
    }
}
