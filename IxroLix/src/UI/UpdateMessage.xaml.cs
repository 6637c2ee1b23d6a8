/*
 * Window announcing a new version: the constructor fills UpdateMessageViewModel with the text to
 * show, and confirming closes it and opens the update progress window.
 */
using IxroLix.ViewModels;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxroLix.UI
{
    /// <summary>
    /// UpdateMessage.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateMessage : BaseWindow
    {
        UpdateMessageViewModel vm = null;

        public UpdateMessage(string version, string info, versioninfo newVersion)
        {
            InitializeComponent();
            vm = new UpdateMessageViewModel(Close, OkClose, newVersion);
            // info must not be null, since Trim is called on it.
            vm.Message = info.Trim();
            vm.Version = "版本号：" + version;
            vm.versionName = version;
            vm.newVersionInfo = newVersion;
			this.DataContext = vm;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // The new window is queued on the dispatcher, so it is shown after this window has
            // closed.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateLoading updateLoading = new UpdateLoading();
                updateLoading.Show();
            }));
            this.Close();
        }
    }
}
