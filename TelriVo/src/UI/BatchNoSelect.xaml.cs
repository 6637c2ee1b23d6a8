/*
 * Dialog for choosing a stock batch of one product. The product id and an optional preloaded batch
 * list go to the view model, which closes the window through cancel or OK callbacks. txtInput is
 * focused on load.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Windows;

namespace TelriVo.UI
{
    /// <summary>
    /// BatchNoSelect.xaml 的交互逻辑
    /// </summary>
    public partial class BatchNoSelect : BaseWindow
    {
        public BatchNoSelect(string productid, List<t_kc_batch_total_Model> batchList = null)
        {
            InitializeComponent();
            this.DataContext = new BatchNoSelectViewModel(new Action(Close), new Action(OkClose), productid, batchList);
            this.Loaded += new RoutedEventHandler(BatchNoSelect_Loaded);
        }
        private void BatchNoSelect_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
