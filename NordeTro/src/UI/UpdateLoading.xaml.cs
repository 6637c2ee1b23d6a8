/*
 * Update progress window that binds to an UpdateLoadingViewModel, which is given the window's
 * Close and OkClose methods.
 */
using System.Windows;
using System.Windows.Controls;
using NordeTro.ViewModels;

namespace NordeTro.UI
{
    /// <summary>
    /// 升级加载界面
    /// </summary>
    public partial class UpdateLoading : BaseWindow
    {
        public UpdateLoading()
        {
            InitializeComponent();

            this.DataContext = new UpdateLoadingViewModel(Close, OkClose);
        }
    }
}
