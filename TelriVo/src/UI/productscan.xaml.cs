/*
 * Product scan window for lookups by type. ProductScanViewModel gets the close and confirm
 * callbacks, the caller's ProductScanHander, the focus method for returning the cursor to
 * txtInput, and the type (1 by default). txtInput also takes focus on load, and okClose sets
 * DialogResult to true before closing.
 */
using Models.SetModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TelriVo.ViewModels;
using TelriVo.CommControls.TagTextBox;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.UI
{
    /// <summary>
    /// 按类型查询的扫描商品
    /// </summary> 
    public partial class ProductScan : BaseWindow
    {
        public ProductScan(ProductScanHander scannEvent, int type = 1)
            : base()
        {
            InitializeComponent();


            this.DataContext = new ProductScanViewModel(this.Close, this.okClose, scannEvent, focus, type);
            this.Loaded += new RoutedEventHandler(ProductScan_Loaded);
        }

        private void ProductScan_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        public void okClose()
        {
            DialogResult = true;
            this.Close();
        }


        public void focus()
        {
            this.txtInput.Focus();

        }
    }
}
