/*
 * Window announcing a new version, showing its notes and version number. When the version is
 * marked as forced, the controls for declining or closing are hidden. Confirming queues the update
 * progress window and closes this one.
 */
#region using

using TelriVo.ViewModels;
using Models.DBModels;
using System;
using System.Windows;
using System.Windows.Controls;

#endregion using

namespace TelriVo.UI
{
    /// <summary>
    /// UpdateMessage.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateMessage : BaseWindow
    {
        #region member

        ViewModels.UpdateMessageViewModel vm;

        #endregion member

        #region construct

        
        public UpdateMessage(string version, string info,Models.DBModels.versioninfo newVersion)
        {
            IFWinFull = false;
            InitializeComponent();
            vm = new ViewModels.UpdateMessageViewModel(Close, OkClose, newVersion);

            vm.Message = info.Trim();
            vm.Version = "版本号：" + version;
            vm.versionName = version;
            vm.newVersionInfo = newVersion;

            // With forceupdate 1, the decline button, the show-update panel and the close button
            // are collapsed; any other value leaves them visible.
            if (newVersion.forceupdate == 1)
            {
                btnNoUpdate.Visibility = Visibility.Collapsed;
                panelShowUpdate.Visibility = Visibility.Collapsed;
                btClose.Visibility = Visibility.Collapsed;
            }

            this.DataContext = vm;
        }

        #endregion construct

        #region event handler

        private void OkClose()
        {
             this.DialogResult = true;
             this.Close();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // BeginInvoke queues the progress window, so it opens only after this handler returns
            // and Close has run; it is created without a version, so its view model receives null.
            System.Windows.Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                UpdateLoading loading = new UpdateLoading();
                loading.Show();
            }));
            Close();
        }

        #endregion event handler
    }
}
