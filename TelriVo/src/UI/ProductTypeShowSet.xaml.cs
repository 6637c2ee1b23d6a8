/*
 * Dialog over a list of product types. The list goes to ProductTypeShowSetViewModel along with
 * Close and OkClose as callbacks, so the view model decides when the window ends and whether it
 * ends with a true DialogResult.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// ProductTypeShowSet.xaml 的交互逻辑
    /// </summary>
    public partial class ProductTypeShowSet :BaseWindow
    {
        /// <summary>
        /// CurrSystemParam is a dependency property so XAML can bind to it; its value lives in
        /// GetValue and SetValue rather than a field.
        /// </summary>
        public static readonly DependencyProperty CurrSystemParamProperty =
        DependencyProperty.Register("CurrSystemParam", typeof(SystemParam), typeof(ProductTypeShowSet));

        public SystemParam CurrSystemParam
        {
            get { return (SystemParam)this.GetValue(CurrSystemParamProperty); }
            set { this.SetValue(CurrSystemParamProperty, value); }
        }
        private TelriVo.ViewModels.ProductTypeShowSetViewModel ProdTypeVM;
        public ProductTypeShowSet(System.Collections.ObjectModel.ObservableCollection<t_bi_type_Model> prolist)
        {
            InitializeComponent();
           
            ProdTypeVM = new ProductTypeShowSetViewModel(prolist,new Action(this.Close), new Action(OkClose));
            this.DataContext = this.ProdTypeVM;            
            this.Loaded += new RoutedEventHandler(ProductTypeShowSet_Loaded);
        }

        private void ProductTypeShowSet_Loaded(object sender, RoutedEventArgs e)
        {
 
        }

        private void OkClose()
        {
            DialogResult = true;
            this.Close();
        }

    }
}
