/*
 * Code-behind for a dialog around a t_bi_print_info_Model. The two-argument constructor wraps the
 * model and iOperType in DishPrinterSetViewModel and makes it the binding source. It also passes
 * Close for cancelling and OkClose for confirming with a true DialogResult. The work of the dialog
 * is carried by the view model.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// DishPrinterSet.xaml 的交互逻辑
    /// </summary>
    public partial class DishPrinterSet :BaseWindow
    {
        ViewModels.DishPrinterSetViewModel DishPrinterSetVM;

        /// <summary>
        /// This constructor creates no view model and sets no DataContext, so DishPrinterSetVM
        /// stays null and bindings have no source.
        /// </summary>
        public DishPrinterSet()
        {
            InitializeComponent();
        }

        public DishPrinterSet(t_bi_print_info_Model DishPrnInfo ,int iOperType)
        {
            InitializeComponent();

            // The argument order is the record, the cancel callback, the confirm callback, and
            // then the operation type.
            DishPrinterSetVM = new ViewModels.DishPrinterSetViewModel( DishPrnInfo, this.Close ,this.OkClose, iOperType);
            this.DataContext = DishPrinterSetVM;
            this.Loaded += DishPrinterSet_Loaded;
        }

        private void DishPrinterSet_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void OkClose()
        {
            // DialogResult true is what makes ShowDialog report a confirmed result to the caller.
            this.DialogResult = true;
            this.Close();

        }

        public void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        #region 事件 
        private void ElecChkAll_click(object sender, RoutedEventArgs e)
        {
     
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
       
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
       
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        
        }
         
        private void ComboBox_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
      
        }
        #endregion


    }
}
