using ComBusinessLayer.BaseBusiness;
using IxroLix.UI;
using IxroLix.ViewModels;
using Models.DBModels;
using System;
using System.Threading;
using System.Windows;

namespace IxroLix
{
    /// <summary>
    /// 登录窗口
    /// </summary>
    public partial class MainWindow : Window
    {
        MainWindowViewModel vm;

        /// <summary>
        /// 云端的新版本 (null when none), read by UpdateLoading
        /// </summary>
        public versioninfo version;

        public MainWindow()
        {
            InitializeComponent();
            vm = new MainWindowViewModel();
            vm.userNameFocus = () => txtCode.Focus();
            vm.userPwdFocus = () => txtPwd.Focus();
            // The keypad edits vm.Password; a PasswordBox cannot be bound, so it follows here.
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Password" && txtPwd.Password != vm.Password)
                    txtPwd.Password = vm.Password;
            };
            this.DataContext = vm;
            this.Loaded += MainWindow_Loaded;
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtCode.Focus();
            // 版本检查, off the UI thread; the version code is the version without its last part and dots
            string VerStr = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string vcode = VerStr.Substring(0, VerStr.LastIndexOf(".")).Replace(".", "");
            Thread td = new Thread(() =>
            {
                versioninfo newVersion = ClientSynBusiness.CheckVersion(vcode);
                if (newVersion == null || !UpdateCueDue()) return;
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    version = newVersion;
                    new UpdateMessage(newVersion.vname, newVersion.updateinfo ?? "", newVersion).ShowDialog();
                }));
            });
            td.IsBackground = true;
            td.Start();
        }

        /// <summary>
        /// updatecue as UpdateMessage saves it: "0" ask next time, "1" never, else the date to ask again from
        /// </summary>
        private static bool UpdateCueDue()
        {
            string cue = SettingsHelper.ReadSetting("updatecue");
            DateTime date;
            if (string.IsNullOrWhiteSpace(cue) || cue == "0") return true;
            if (cue == "1") return false;
            return !DateTime.TryParse(cue, out date) || DateTime.Now >= date;
        }

        private void txtCode_GotFocus(object sender, RoutedEventArgs e)
        {
            vm.UtGotFocusCommand.Execute(null);
        }

        private void txtPwd_GotFocus(object sender, RoutedEventArgs e)
        {
            vm.PwGotFocusCommand.Execute(null);
        }

        private void txtPwd_PasswordChanged(object sender, RoutedEventArgs e)
        {
            vm.Password = txtPwd.Password;
        }
    }
}
