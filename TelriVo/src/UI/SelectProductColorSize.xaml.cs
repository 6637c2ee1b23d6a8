/*
 * Dialog that builds its view model from a sale detail record, an optional multi-select flag and
 * the window itself, binds it, and lets the view model close plainly or with a true dialog result.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// SelectProductColorSize.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProductColorSize : BaseWindow
    {
        SelectProductColorSizeViewModel vm;
        public SelectProductColorSize(t_sale_detail_Model model,bool multiSelect = false)
        {
            InitializeComponent();
            vm = new SelectProductColorSizeViewModel(() => Close(), () => OkClose(), model, this, multiSelect);
            this.DataContext = vm;
        }

        public void OkClose()
        {
            // Setting DialogResult throws unless the window was opened with ShowDialog, so the
            // catch lets Close still run.
            try
            {
                this.DialogResult = true;
            }
            catch { }
            this.Close();
        }
    }
}
