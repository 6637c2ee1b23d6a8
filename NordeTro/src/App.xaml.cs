using NordeTro.UI;
using NordeTro.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace NordeTro
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        Mutex mut;

        /// <summary>
        /// One instance only, and not next to the cashier or the label program. Then the home screen,
        /// the saved login, and when that fails the account binding (full download, authorisation code).
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Boolean createNew;
            string ExeName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
            mut = new Mutex(true, ExeName, out createNew);
            if (!createNew)
            {
                MessageBox.Show("已有一个自助收银程序在运行!");
                Shutdown();
                return;
            }

            //启动前台程序，需要退出前台程序
            if (System.Diagnostics.Process.GetProcessesByName("TelriVo").Count() > 0)
            {
                MessageBox.Show("前台程序正在运行，请退出前台程序后，再登录自助收银程序!");
                Shutdown();
                return;
            }

            //启动电子标签程序，需要退出电子标签程序
            if (System.Diagnostics.Process.GetProcessesByName("IxroLix").Count() > 0)
            {
                MessageBox.Show("电子标签程序正在运行，请退出电子标签程序后，再登录自助收银程序!");
                Shutdown();
                return;
            }

            Program.MainWindowViewModel = new MainWindowViewModel();
            MainWindow = new MainWindow();
            MainWindow.Show();

            if (Program.MainWindowViewModel.LoadLastLoginInfo() <= 0)
            {
                new BindAccount().ShowDialog();
            }
        }
    }
}
