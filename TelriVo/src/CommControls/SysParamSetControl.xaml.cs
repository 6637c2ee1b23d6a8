namespace TelriVo.CommControls
{
    /// <summary>
    /// SysParamSetControl.xaml 的交互逻辑：系统参数、钱箱、副屏和类别显示设置，DataContext 为设置界面的 SetViewModel
    /// </summary>
    public partial class SysParamSetControl : BaseUserControl
    {
        public SysParamSetControl()
        {
            InitializeComponent();
        }
    }
}
