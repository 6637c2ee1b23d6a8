using NordeTro.ViewModels;
using Models.DBModels;
using Models.DeviceModels;
using Models.PrintModels;
using System.Windows;

namespace NordeTro
{
    /// <summary>
    /// 程序全局: the parameters loaded at login and the home screen's view model
    /// </summary>
    public static class Program
    {
        public static SystemParam systemParam;
        public static PrinterParam sysPrnParam;
        public static ElectronicParam sysElecParam;
        public static ElecPrnParam sysElecPrnParam;
        public static CashBoxParam sysCashBoxScreenParam;

        /// <summary>
        /// 首页视图模型 (the home screen's DataContext)
        /// </summary>
        public static MainWindowViewModel MainWindowViewModel;

        /// <summary>
        /// 已做全部下载 (set by LogLoading after a full download)
        /// </summary>
        public static bool bindUpdateALL;

        /// <summary>
        /// 云端的新版本 (null when none), read by UpdateLoading
        /// </summary>
        public static versioninfo version;

        /// <summary>
        /// 退出程序: stops the updater, then ends the application
        /// </summary>
        public static void Exit()
        {
            CommViewModel.RabbitUpdate(false);
            Application.Current.Shutdown();
        }
    }
}
