/*
 * Dialog for adding or editing a product type. The view model receives the window's Close and
 * OkClose callbacks so it can end the dialog itself. OkClose sets DialogResult to true, so the
 * caller can tell a save from a cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// UCProductTypeManageAdd.xaml 的交互逻辑
    /// </summary>
    public partial class UCProductTypeManageAdd : BaseWindow
    {
        public ViewModels.UCProductTypeManageAddViewModel svm;

        public UCProductTypeManageAdd(Models.SetModels.ProductTypeModels models, bool addOperation = true, string superiorClass = null,int Islook=0)
        {
            InitializeComponent();
            // Islook 1 opens the dialog for viewing only, with both save buttons hidden; any other
            // value leaves them visible.
            if (Islook == 1)
            {
                Savebt.Visibility = Visibility.Collapsed;
                SaveAndNewbt.Visibility = Visibility.Collapsed;
            }
            svm = new ViewModels.UCProductTypeManageAddViewModel(Close, OkClose,models, addOperation, superiorClass);
            this.DataContext = svm;
            
        }

        private void OkClose()
        {
            DialogResult = true;
            Close();
        }
    }
}
