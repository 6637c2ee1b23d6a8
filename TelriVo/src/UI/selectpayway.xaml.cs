/*
 * Payment method picker for an amount. SelectPaywayViewModel gets the close and confirm callbacks,
 * payamt and the type that filters which methods appear. OkClose sets DialogResult to true so the
 * caller can tell a chosen method from a cancel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// SelectPayway.xaml 的交互逻辑
    /// </summary> 
    public partial class SelectPayway : BaseWindow
    {
        SelectPaywayViewModel vm;
        /// <param name="type">0时  正常挂单支付方式以及会员储值卡支付方式,1 正常挂单支付方式 ,2 会员储值卡支付方式</param>
        public SelectPayway(decimal payamt, int type = 0)
            : base()
        {
            InitializeComponent();
            vm = new SelectPaywayViewModel(this.Close, OkClose, payamt, type);

            this.DataContext = vm;
        }

        public void OkClose()
        {
            DialogResult = true;
            this.Close();
        }
    }
}
