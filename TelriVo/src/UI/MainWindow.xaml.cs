using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public partial class MainWindow : BaseWindow
    {
        /// <summary>
        /// 服务器上的新版本（无新版本时为 null），升级时下载
        /// </summary>
        public versioninfo version;

        MainWindowViewModel vm;

        public MainWindow()
        {
            IFWinFull = false;
            InitializeComponent();
            vm = new MainWindowViewModel();
            vm.userNameFocus = () => { ustext.Focus(); ustext.SelectionStart = ustext.Text.Length; };
            vm.userPwdFocus = () => pstext.Focus();
            vm.PropertyChanged += vm_PropertyChanged;
            this.DataContext = vm;
            this.ContentRendered += MainWindow_ContentRendered;
        }

        private void MainWindow_ContentRendered(object sender, EventArgs e)
        {
            CheckVersion();
            if (string.IsNullOrWhiteSpace(vm.Code))
            {
                vm.userNameFocus();
            }
            else
            {
                vm.userPwdFocus();
            }
        }

        /// <summary>
        /// 检查新版本，按“更新提示”设置（0 下次，1 不再提示，或提示日期）提示升级
        /// </summary>
        private void CheckVersion()
        {
            string current = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            version = ClientSynBusiness.CheckVersion(current.Replace(".", ""));
            if (version == null)
            {
                return;
            }
            string cue = SettingsHelper.ReadSetting("updatecue");
            DateTime cueDate;
            bool remindLater = cue == "1" || (DateTime.TryParse(cue, out cueDate) && DateTime.Now < cueDate);
            if (version.forceupdate == 1 || !remindLater)
            {
                new UpdateMessage(version.vname, version.updateinfo ?? "", version).ShowDialog();
            }
        }

        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Password" && pstext.Password != vm.Password)
            {
                pstext.Password = vm.Password;
            }
        }

        private void pstext_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (vm.Password != pstext.Password)
            {
                vm.Password = pstext.Password;
            }
        }
    }
}
