using Models.DBModels;

namespace TelriVo.UI
{
    /// <summary>
    /// LabelPrinterSet.xaml 的交互逻辑
    /// </summary>
    public partial class LabelPrinterSet : BaseWindow
    {
        ViewModels.LabelPrinterSetViewModel LabelPrinterSetVM;

        public LabelPrinterSet(t_bi_print_info_Model DishPrnInfo, int iOperType)
        {
            InitializeComponent();

            LabelPrinterSetVM = new ViewModels.LabelPrinterSetViewModel(DishPrnInfo, this.Close, this.OkClose, iOperType);
            this.DataContext = LabelPrinterSetVM;
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
