using NordeTro.ViewModels;

namespace NordeTro.UI
{
    /// <summary>
    /// 数据交换: logLoading starts at once (login); otherwise the start button waits. increment 1 incremental, 0 full
    /// </summary>
    public partial class LogLoading : BaseWindow
    {
        public LogLoading(bool logLoading, int increment)
        {
            InitializeComponent();
            this.DataContext = new LogLoadingViewModel(Close, OkClose, logLoading, increment);
        }
    }
}
