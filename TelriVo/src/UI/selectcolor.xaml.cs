/*
 * Window for choosing a product's color and size. SelectColorViewModel is given the close and
 * confirm callbacks, the product model and its list of color/size entries. OkClose sets
 * DialogResult to true before closing, so the caller reads the choice only after a confirmed
 * close.
 */
using Models.DBModels;
using Models.SetModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using TelriVo.ViewModels;


namespace TelriVo.UI
{
    /// <summary>
    /// 颜色码尺码码选择
    /// </summary> 
    public partial class SelectColor : BaseWindow
    {
        SelectColorViewModel vm;
        public SelectColor(t_bi_product_Model model, List<ProductColorSizeModel> list)
            : base()
        {
            InitializeComponent(); vm = new SelectColorViewModel(this.Close, OkClose, model, list);

            this.DataContext = vm;
        }

        public void OkClose()
        {
            DialogResult = true;
            this.Close();
        }
    }
}
