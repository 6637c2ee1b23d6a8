using System.Runtime.InteropServices;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// IC 卡读卡器动态库 mwrf32.dll (rf_* 接口)
    /// </summary>
    public static class iccardcommon
    {
        private const string DllName = "mwrf32.dll";

        [DllImport(DllName)]
        public static extern int rf_init(short port, int baud);

        [DllImport(DllName)]
        public static extern short rf_card(int icdev, int mode, out uint snr);

        [DllImport(DllName)]
        public static extern short rf_beep(int icdev, int msec);

        [DllImport(DllName)]
        public static extern short rf_reset(int icdev, int msec);

        [DllImport(DllName)]
        public static extern short rf_exit(int icdev);
    }
}
