/*
 * Guards startup of the WPF application. The constructor takes a named mutex built from the entry
 * assembly's name and shuts down if that mutex already existed. It then shuts down if any process
 * named "TelriVo" or "NordeTro" is running. If startup goes ahead, Application_Startup creates the
 * main window and stores it in Program.MainWindow, where the update view models read the version
 * data.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Threading;
namespace IxroLix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held in a field so the mutex stays referenced, and owned, for as long as the application
        /// object lives.
        /// </summary>
        Mutex mut;

        public App()
        {
            Boolean createNew;
            string ExeName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
            // createNew comes back false when a mutex with this name already exists, which means
            // another copy of the executable holds it.
            mut = new Mutex(true, ExeName, out createNew);

            if (!createNew || !createNew)
            {
                MessageBox.Show("已有一个云专卖电子标签程序在运行!");
                // Shutdown does not end the constructor, so the return is needed to skip the
                // process checks below.
                Current.Shutdown();
                return;
            }

            //启动前台程序，需要退出前台程序
            string fromexe = "TelriVo";
            System.Diagnostics.Process[] process = System.Diagnostics.Process.GetProcessesByName(fromexe);
            if (process != null && process.Count() > 0)
            {
                MessageBox.Show("前台程序正在运行，请退出前台程序后，再登录电子标签程序!");
                Application.Current.Shutdown();       //退出程序
                return;
            }

            //启动自助收银程序，需要退出自助收银程序
            string fromexe2 = "NordeTro";
            System.Diagnostics.Process[] process2 = System.Diagnostics.Process.GetProcessesByName(fromexe2);
            if (process2 != null && process2.Count() > 0)
            {
                MessageBox.Show("自助收银程序正在运行，请退出自助收银程序后，再登录电子标签程序!");
                Application.Current.Shutdown();       //退出程序
            }
        }

        /// <summary>
        /// 打开登录窗口 (kept in Program.MainWindow, which the login and the updater read)
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Assigned before Show so that code reached from this window can already read
            // Program.MainWindow.
            Program.MainWindow = new MainWindow();
            Program.MainWindow.Show();
        }
    }
}
