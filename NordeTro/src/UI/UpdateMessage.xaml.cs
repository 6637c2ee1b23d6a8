/*
 * Update prompt that shows a version label and the trimmed release text through
 * UpdateMessageViewModel. Confirming opens an UpdateLoading window and closes this one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NordeTro.ViewModels;

namespace NordeTro.UI
{
    /// <summary>
    /// 升级消息界面
    /// </summary>
    public partial class UpdateMessage : BaseWindow
    {
        private UpdateMessageViewModel vm;
        public UpdateMessage(string version, string info ,Models.DBModels .versioninfo newVersion)
        {
            InitializeComponent();
            vm = new UpdateMessageViewModel(Close, OkClose,newVersion);
            // info is trimmed directly, so it must not be null.
            vm.Message = info.Trim();
            vm.Version = "版本号：" + version;
            vm.versionName = version;
            vm.newVersionInfo = newVersion;
            this.DataContext = vm;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // The loading window is queued on the dispatcher and opens after this handler has
            // closed the prompt.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                UpdateLoading ul = new UpdateLoading();
                ul.Show();
            }));
            this.Close();
        }
    }
}
