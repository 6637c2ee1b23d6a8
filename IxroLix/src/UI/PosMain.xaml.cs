/*
 * Main window code-behind that hides the window to a system tray icon on minimise and brings it
 * back from the icon's menu or a double-click. It also forwards the auto-start check box and the
 * mouse wheel to commands on its PosMainViewModel. The tray icon is built in the Loaded handler,
 * so until then, or if building it fails, notifyIcon is null and minimising leaves the window on
 * the taskbar. wsl holds the last non-minimised state for the restore.
 */
using IxroLix.ViewModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DBModels;
using SeviceLayer;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace IxroLix.UI
{
    /// <summary>
    /// PosMain.xaml 的交互逻辑
    /// </summary>
    public partial class PosMain : BaseWindow
    {
        /// <summary>
        /// Null until icon() succeeds; the state and closing handlers test it before use.
        /// </summary>
        NotifyIcon notifyIcon;
        WindowState wsl;
        WindowState ws;
        public DispatcherTimer dispatcherTimer = new DispatcherTimer();//分页定时器
        public int Num = 20;//每页条数

        public PosMain()
        {
            InitializeComponent();
            this.Loaded += windowLabelCtrl_Loaded;
            // Handlers here cast DataContext to PosMainViewModel, so it must stay that type.
            this.DataContext = new PosMainViewModel();
        }

        #region cs定义的方法

        /// <summary>
        /// cs定义的添加小图标的方法
        /// </summary>
        #region 窗口初始化,小图标
        private void icon()
        {
            notifyIcon = new NotifyIcon();
            notifyIcon.BalloonTipText = "电子标签程序";
            // The icon file is read by a relative path, so it resolves against the current working
            // directory; if it can't be loaded, the exception reaches the Loaded handler, which
            // logs it.
            notifyIcon.Icon = new System.Drawing.Icon("LabelSend.ico");
            notifyIcon.Visible = true;
            notifyIcon.MouseDoubleClick += OnNotifyIconDoubleClick;
            var m1 = new System.Windows.Forms.MenuItem("显示");
            m1.Click += m1_Click;
            var m2 = new System.Windows.Forms.MenuItem("退出");
            m2.Click += m2_Click;
            System.Windows.Forms.MenuItem[] childen = new System.Windows.Forms.MenuItem[] { m1, m2 };
            notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(childen);
        }
        #endregion

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The tray icon would stay in the notification area after the program ends.
            if (notifyIcon != null)
                notifyIcon.Dispose();
        }
        #region 双击小图标事件, 右击小图标事件
        /// <summary>
        /// Exiting is left to the view model's command rather than done here.
        /// </summary>
        private void m2_Click(object sender, EventArgs e)
        {
            ((PosMainViewModel)DataContext).ButtonExitCommand.Execute(null);
        }

        private void m1_Click(object sender, EventArgs e)
        {
            // Show undoes the Hide done on minimise; the saved state then replaces Minimized, and
            // Activate brings the window to the front.
            this.Show();
            this.WindowState = wsl;
            this.Activate();
        }

        private void OnNotifyIconDoubleClick(object sender, EventArgs e)
        {
            m1_Click(sender, e);
        }


        /// <summary>
        /// Minimised, the window goes to the tray; wsl keeps the state to come back to.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {
            ws = this.WindowState;
            // Without a tray icon the window stays on the taskbar, or nothing could bring it back.
            if (ws == WindowState.Minimized && notifyIcon != null)
            {
                this.Hide();
                // The balloon shows the BalloonTipText set in icon(), with a 1000 ms timeout.
                notifyIcon.ShowBalloonTip(1000);
            }
            else if (ws != WindowState.Minimized)
            {
                wsl = ws;
            }
        }


        #endregion
        #endregion

        #region Xaml定义的方法

        private void windowLabelCtrl_Loaded(object sender, RoutedEventArgs e)
        {
            // Seeded here so a restore works even if the first state change is a minimise.
            wsl = this.WindowState;
            // Only the string "1" checks the box; any other value leaves it unchecked.
            chkAutoStart.IsChecked = ((PosMainViewModel)DataContext).AutoStartCtrl == "1";
            try
            {
                // A failed tray icon is only logged; the window still runs without it.
                icon();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("托盘图标加载失败:" + ex.Message);
            }
        }

        private void chkAutoStart_Click(object sender, RoutedEventArgs e)
        {
            PosMainViewModel vm = (PosMainViewModel)DataContext;
            // IsChecked is a nullable bool, so only true gives "1" and false or null gives "0";
            // the command runs after the property holds the new value.
            vm.AutoStartCtrl = chkAutoStart.IsChecked == true ? "1" : "0";
            vm.AutoStartCommand.Execute(null);
        }
        #region 定时器跳页代码

        private void DataGridDetail_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var d = e.Delta;//向上滑动为120，向下滑动为-120 
            PosMainViewModel vm = (PosMainViewModel)DataContext;
            // Wheel up pages back, wheel down pages forward, and a zero delta changes nothing.
            if (d > 0)
                vm.PriorPageCommand.Execute(null);
            else if (d < 0)
                vm.NextPageCommand.Execute(null);
            // Marking the event handled keeps handlers later on its route from also acting on it,
            // so the wheel turns pages instead of scrolling the grid.
            e.Handled = true;
        }

        private void ShowPage(int currentSize)
        {

        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {

        }


        #endregion

        #endregion

    }
}
