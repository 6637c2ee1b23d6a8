/*
 * Shows a weighing countdown dialog for a selected product and its pending weight data. The view
 * model gets both values and the window's Close and OkClose callbacks, so it can end the dialog
 * itself. The weighing work starts from the Loaded event, not from the constructor.
 */
using Lierda.WPFHelper;
using Models.DBModels;
using Models.DeviceModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using System.Windows.Threading;
using TelriVo.ViewModels;


namespace TelriVo.UI
{
    /// <summary>
    /// WeightCountDown.xaml 的交互逻辑
    /// </summary>
    public partial class WeightCountDown : BaseWindow
    {
        private WeightCountDownViewModel WeightCountDownVM;

        /// <summary>
        /// Kept so that the Loaded handler can pass the same product and weight data to
        /// RunWeightWorker.
        /// </summary>
        private t_bi_product_Model SelProductInfo = null;
        private WeightData TmpWeightDataInfo = null;

        public WeightCountDown(t_bi_product_Model SelProduct, WeightData TmpWeightData)
        {
            InitializeComponent();
            WeightCountDownVM = new WeightCountDownViewModel(SelProduct,TmpWeightData, Close, OkClose);
            this.DataContext = WeightCountDownVM;
            SelProductInfo = SelProduct;
            TmpWeightDataInfo = TmpWeightData;
            this.Loaded += WeightCountDown_Loaded;
        }

        private void WeightCountDown_Loaded(object sender, RoutedEventArgs e)
        {
            WeightCountDownVM.RunWeightWorker(SelProductInfo,TmpWeightDataInfo);
        }


        /// <summary>
        /// 确认关闭，并返回确认结果
        /// </summary>
        private void OkClose()
        {
            // Setting DialogResult makes the caller's ShowDialog return true, and WPF only accepts
            // it on a window opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

    }
}
