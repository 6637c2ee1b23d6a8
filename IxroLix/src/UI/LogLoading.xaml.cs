using IxroLix.ViewModels;
using System;

namespace IxroLix.UI
{
    /// <summary>
    /// 登录后的数据下载; opens PosMain when it ends
    /// </summary>
    public partial class LogLoading : BaseWindow
    {
        public LogLoading(int increment)
        {
            this.InitializeComponent();
            LogLoadingViewModel vm = new LogLoadingViewModel(new Action(this.Close), true, increment);
            this.DataContext = vm;
            // The view model does not start the download itself.
            this.Loaded += (s, e) => vm.LoadedCommand.Execute(null);
        }
    }
}
