using System.Windows;

namespace SeviceLayer.InterfaceService
{
    public static class WindowUtils
    {
        /// <summary>
        /// 退出全屏: 恢复普通窗口和边框, 取消置顶
        /// </summary>
        public static void ExitFullscreen(Window window)
        {
            window.WindowState = WindowState.Normal;
            window.WindowStyle = WindowStyle.SingleBorderWindow;
            window.Topmost = false;
        }
    }
}
