using System.Runtime.InteropServices;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// 标签/报表打印动态库 ZMPrnSaleDLL.dll (Delphi, stdcall, ANSI 字符串)
    /// </summary>
    public static class ZMPrnSaleDLL
    {
        private const string DllName = "ZMPrnSaleDLL.dll";

        /// <summary>
        /// 标签打印, 大于 0 为已打印
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int LoadDataAndLabelPrint(string dbPath, string printerName, string repPath, string productIds, string repName, string prnFlag, string dataFile, string workDir);

        /// <summary>
        /// 称重标签打印
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int LoadDataAndElecLabelPrint(string dbPath, string printerName, string repPath, string productIds, string repName, string prnFlag, string dataFile, string workDir);

        /// <summary>
        /// 向指定类名和标题的窗口发送消息
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int DLLSendMessage(string className, string caption, string msg);

        /// <summary>
        /// 报表设计, 0 为成功
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int LoadSpecRep(string appDir, string keyName);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int RepExport(string dataDir, string keyName, string fileName);

        [DllImport(DllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int RepImport(string appDir, string fileName);
    }
}
