/*
 * Product picker window. ProductSelectViewModel is given the close and confirm callbacks, an
 * optional type ID that narrows the list, and an optional product check handler. Selecting a tree
 * node sets the view model's current type. Grid row headers show a running number across pages. In
 * multi-select mode the checkbox selects all, and Return in the grid confirms the choice through
 * oKCommand.
 */
using Models.SetModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TelriVo.CommControls;
using TelriVo.ViewModels;
using TelriVo.CommControls.keyboard;
using TelriVo.CommControls.TagTextBox;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.UI
{
    /// <summary>
    /// 商品选择
    /// </summary>
    public partial class ProductSelect : BaseWindow
    {
        public ProductSelectViewModel vm;
        public ProductSelect(bool IssingleSelect=false, string onlyTypeID = "", ProductSelectCheckProductHandler checkProduct=null)
            : base()
        {
            InitializeComponent();
            IsSingleSelect = IssingleSelect;
            vm = new ProductSelectViewModel(this.Close, okClose, onlyTypeID, checkProduct);
            vm.IsSingleSelect = IssingleSelect;
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(ProductSelect_Loaded);
        }
        
        private void ProductSelect_Loaded(object sender, RoutedEventArgs e)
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
             var source= e.OriginalSource as TreeViewItem;
             vm.CurrentSelectProductModels = source.Header as ProductTypeModels; 
        }

        /// <summary>
        /// Copy of the single-select flag also given to the view model. In single-select mode the
        /// header checkbox does not trigger select-all.
        /// </summary>
        private bool IsSingleSelect = false;
        private void dataGridProduct_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // PMindexnum is the 1-based page number and PMRowCount is the page size. Example: page
            // 3 with 20 rows, row index 4 gives 4 + 2×20 + 1 = 45. Page 1 reduces to index + 1,
            // the same result as the general formula.
            if (vm.PMindexnum == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;    
            }
            else
            {
                e.Row.Header = (e.Row.GetIndex()+(vm.PMindexnum-1)*vm.PMRowCount) + 1;    
            }
            
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (IsSingleSelect == false)
            {
                vm.selectAllCommand(null);
            }
        }

        /// <summary>
        /// 回车选择
        /// </summary>         
        private void dataGridProduct_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                vm.oKCommand(null);
                // Marked handled so that Return only confirms and the grid does not also move to
                // the next row.
                e.Handled = true;
            }
        }
    }
}
