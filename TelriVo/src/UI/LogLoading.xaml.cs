/*
 * Code-behind for the startup loading window. Its view model runs the data load through
 * LoadedCommand when the window loads, and after the first render a background thread initialises
 * FaceService.
 */
using ComBusinessLayer;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// LogLoading.xaml 的交互逻辑
    /// </summary>
    public partial class LogLoading : BaseWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LogLoading(int increment)
        {
            this.InitializeComponent();
            this.DataContext = new LogLoadingViewModel(new Action(this.Close), true, increment);

            this.ContentRendered += LogLoading_ContentRendered;
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // 开始同步数据，完成后打开收银主界面
            ((LogLoadingViewModel)this.DataContext).LoadedCommand.Execute(null);
        }

        private void LogLoading_ContentRendered(object sender, EventArgs e)
        {
            // Waits one second on a background STA thread, then calls FaceService.Init away from
            // the UI thread. IsBackground keeps this thread from holding the process open on exit.
            Thread thread = new Thread(() =>
            {
                Thread.Sleep(1000);
                FaceService.Init();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
