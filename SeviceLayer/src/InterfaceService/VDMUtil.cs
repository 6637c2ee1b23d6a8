using System.Runtime.InteropServices;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// 视频叠加器 SDK (wfsdk.dll)
    /// </summary>
    public static class VDMUtil
    {
        private const string DllName = "wfsdk.dll";

        [StructLayout(LayoutKind.Sequential)]
        private struct WSAData
        {
            public short wVersion, wHighVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 400)] public byte[] data;
        }

        [DllImport("ws2_32.dll")]
        private static extern int WSAStartup(short wVersionRequested, out WSAData wsaData);

        /// <summary>
        /// 初始化 Winsock 2.2
        /// </summary>
        public static int Socket_WSAStartup()
        {
            WSAData data;
            return WSAStartup(0x0202, out data);
        }

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int initWfSDK(string ip, uint port);

        [DllImport(DllName)]
        public static extern int WFOSD_setOsdDisplayLineNum(uint lineNum);

        [DllImport(DllName)]
        public static extern int exitWfSDK();

        [DllImport(DllName)]
        public static extern int WFOSD_clearOsd();

        [DllImport(DllName, CharSet = CharSet.Ansi)]
        public static extern int WFOSD_addOsdString(string title, string text);
    }
}
