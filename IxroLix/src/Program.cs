using IxroLix.UI;
using IxroLix.ViewModels;
using Models.DBModels;
using Models.DeviceModels;
using Models.PrintModels;
using System.Windows;

namespace IxroLix
{
    /// <summary>
    /// 程序全局: the parameters loaded at login, the login window and the label monitor window
    /// </summary>
    public static class Program
    {
        public static SystemParam systemParam;
        public static PrinterParam sysPrnParam;
        public static ElectronicParam sysElecParam;
        public static ElecPrnParam sysElecPrnParam;
        public static CashBoxParam sysCashBoxScreenParam;

        /// <summary>
        /// 登录窗口
        /// </summary>
        public static MainWindow MainWindow;

        /// <summary>
        /// 电子标签监控窗口
        /// </summary>
        public static PosMain main;

        /// <summary>
        /// 当前皮肤 (1-6)
        /// </summary>
        public static string SystemStyle = "1";

        /// <summary>
        /// 退出程序: stops the updater, then ends the application (the tray icon goes with PosMain)
        /// </summary>
        public static void Exit()
        {
            CommViewModel.RabbitUpdate(false);
            Application.Current.Shutdown();
        }
    }
}
