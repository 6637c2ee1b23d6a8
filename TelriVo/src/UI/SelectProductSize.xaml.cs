/*
 * Dialog that hands a sale detail record to its view model with two callbacks: one closes the
 * window, and the other sets a true dialog result before closing.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// SelectProductSize.xaml 的交互逻辑
    /// </summary>
    public partial class SelectProductSize : BaseWindow
    {
        SelectProductSizeViewModel vm;
        public SelectProductSize(t_sale_detail_Model model)
        {
            InitializeComponent();
            vm = new SelectProductSizeViewModel(() => Close(), () => OkClose(), model);
            this.DataContext = vm;
        }

        public void OkClose()
        {
            // This works only when the window was opened with ShowDialog; otherwise WPF throws
            // here.
            this.DialogResult = true;
            this.Close();
        }
    }
}
