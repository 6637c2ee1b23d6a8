/*
 * Dialog whose view model receives a product record and a list of color-size entries, with a plain
 * close callback and one that sets a true dialog result.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TelriVo.UI
{
    /// <summary>
    /// SelectSize.xaml 的交互逻辑
    /// </summary>
    public partial class SelectSize : BaseWindow
    {
        SelectSizeViewModel vm;
        public SelectSize(t_bi_product_Model model, List<ProductColorSizeModel> list)
        {
            InitializeComponent();
            // The first lambda closes with no result, so ShowDialog returns false; the second
            // makes it return true.
            vm = new SelectSizeViewModel(() => Close(), () => OkClose(), model, list);
            this.DataContext = vm;
        }

        public void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
