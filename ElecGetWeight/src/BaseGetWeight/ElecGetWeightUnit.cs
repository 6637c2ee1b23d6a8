/*
 * Declares, as static members of one partial class behind IElecGetWeightUnit, the native entry
 * points this program uses to drive many kinds of electronic scales, balances and scale SDK
 * libraries, plus a few Win32 window calls. The only managed logic is GetWindowRect, which
 * converts a Win32 RECT into a WPF Rect. The library groups follow a similar shape: open a port,
 * address or IP; read a weight into a caller-supplied buffer or by-ref values; zero or tare; close
 * again. Many transfer calls hand data to a scale through a file name, and the SDK groups return a
 * task handle that is later waited on or stopped. Shared state is limited to the static
 * OnOPOModule callback field and the instance field DownLoadState. Where two libraries export the
 * same name, EntryPoint gives each import its own C# name so they can live in one class.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;
using System.Windows;
using Models;
using ElecGetWeight.IBaseGetWeight;
using System;

namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {

        #region 外部接口使用:窗体置前

        /// <summary>
        /// These are single-bit Win32 SetWindowPos option values, so they can be OR-ed together and
        /// tested independently of each other.
        /// </summary>
        const uint SWP_NOSIZE = 0x0001;
        const uint SWP_NOMOVE = 0x0002;
        const uint SWP_NOZORDER = 0x0004;
        const uint SWP_NOREDRAW = 0x0008;
        const uint SWP_NOACTIVATE = 0x0010;
        const uint SWP_FRAMECHANGED = 0x0020;
        const uint SWP_SHOWWINDOW = 0x0040;
        const uint SWP_HIDEWINDOW = 0x0080;
        const uint SWP_NOCOPYBITS = 0x0100;
        const uint SWP_NOOWNERZORDER = 0x0200;
        const uint SWP_NOSENDCHANGING = 0x0400;
        /// <summary>
        /// 0x0002 | 0x0001 gives 0x0003: with both bits set, SetWindowPos ignores the X, Y, cx and
        /// cy arguments and only the Z-order changes.
        /// </summary>
        const uint TOPMOST_FLAGS = SWP_NOMOVE | SWP_NOSIZE;


        /// <summary>
        /// Public so that code outside this class can raise a window, usually one whose handle came
        /// from FindWindow; Windows may refuse to change the foreground window, in which case the
        /// call returns false.
        /// </summary>
        [DllImport("USER32.DLL")]
        //将创建指定窗口的线程设置到前台，并且激活该窗口.键盘输入转向该窗口，并为用户改各种可视的记号。
        //系统给创建前台窗口的线程分配的权限稍高于其他线程。  
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Either argument may be null to match any class or title; when no top-level window
        /// matches, the result is IntPtr.Zero, and that value should be checked before it is passed
        /// on.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// The native export is renamed so that the managed wrapper below can take the
        /// GetWindowRect name with a WPF Rect out parameter.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRectNative(IntPtr hwnd, out RECT rect);
        /// <summary>
        /// Returns the native success flag, but rect is built in every case, so callers must check
        /// the return value before trusting the rectangle.
        /// </summary>
        private static bool GetWindowRect(IntPtr hwnd, out Rect rect)
        {
            RECT native;
            bool ok = GetWindowRectNative(hwnd, out native);
            // Rect(Point, Point) spans both corners; for example, Left 10, Top 20, Right 110,
            // Bottom 70 gives X 10, Y 20, Width 100, Height 50, with the int screen pixels widened
            // to double.
            rect = new Rect(new Point(native.Left, native.Top), new Point(native.Right, native.Bottom));
            return ok;
        }
        /// <summary>
        /// Sequential layout with four 32-bit ints in this order matches the Win32 RECT, so
        /// reordering or retyping these fields would scramble the values the native call writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Z-order placement comes from hWndlnsertAfter; pass TOPMOST_FLAGS as Flags to keep the
        /// window's position and size unchanged.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern bool SetWindowPos(
        IntPtr hWnd,                // 窗口句柄
        IntPtr hWndlnsertAfter,    // 置于 CWnd 对象之前的 CWnd 对象
        int X,                   // 新左边位置
        int Y,                   // 新顶部位置
        int cx,                // 新宽度
        int cy,                  // 新高度
        uint Flags               // 窗口定位选项
        );

        #endregion



        #region  以太网传输部分 专用: 

        /// <summary>
        /// //函数TransferEth是一个导出来的函数，作用是自动以网络的方式将系统中的数据传送给电子秤，
        ///主要用于第三方与电子秤的软件通讯对接操作。
        /// 参数表示
        /// szTrfout 输出文本文件，传送数据放在这个文件中，用于记录错误和数据接收信息 
        /// DLL输出 0：成功 1：传送文件有误、打不开等原因  2：Ini文件中NetAdress参数值有误
        /// </summary>
        /// <param name="szTrfout">参考描述</param>
        /// <returns>返回值描述</returns>
        [DllImport("TransferEth.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Transfer_Ethernet(string szTrfout);

        #endregion

        #region 精密传输

        // 3.用此函数来实现传输某一文件的请求，此函数为异步函数，调用后立即返回，可用以下函数检测传输是否完成。
        // 加上ErrCode
        //输出	0--传输成功
        //		1--等待传输
        //		2--用户取消传输
        //		3--传输ID与秤端的ID冲突（发生错误是因为最后一次下的传输操作相对于当前下载模板）
        //		4--传输类型不被支持
        //		5--找不到传输指令中的输入文件
        //		6--传输数据失败（一般是秤连接不上，由于不同操作系统不同网卡的tcp/ip配置错误等造成的）
        //		7--接收数据错误（主要是发送获取命令后接受全部是0，也有可能屏蔽了上传功能）
        //		8--分析数据错误（主要是接受的数据格式错误）
        //		9-- 打开传输指令中的输出文件
        [DllImport("MTScaleAPI.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool ExecuteTaskInFile(StringBuilder szTaskID, StringBuilder szInputFile, StringBuilder szOutputFile, bool bSynch);

        #endregion

        #region 必兴 BX2:[需要注意原点的位置]

        #region M系列
        /// <summary>
        /// Takes the window handle as IntPtr, while addprice below declares it as int; both send
        /// the file named by filename to the scale at addr and report an int status.
        /// </summary>
        [DllImport("Pethnet.DLL", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int dnallprice(IntPtr hWnd, string addr, string filename);

        /// <summary>
        /// The same DLL and argument order as dnallprice, differing only in the type declared for
        /// the handle.
        /// </summary>
        [DllImport("Pethnet.DLL", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int addprice(int hWnd, string addr, string filename);

        #endregion

        #region D系列

        /// <summary>
        /// Standard C runtime call that changes the floating-point control word: mask selects which
        /// bits change, n supplies their new values, and the return is the resulting word. Cdecl is
        /// required because that is how the runtime exports it.
        /// </summary>
        [DllImport("msvcr71.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int _controlfp(int n, int mask);

        /// <summary>
        /// The StringBuilder arguments are passed as writable ANSI buffers; chenhao, ComStyle,
        /// Flag, sm and iFB go through unchanged as native values.
        /// </summary>
        [DllImport("ACS_FBd200.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DownAllPLU(IntPtr hWnd, int chenhao,
                                            StringBuilder addr,
                                            StringBuilder FileName,
                                            int ComStyle,
                                            Char Flag,
                                            int sm, int iFB);

        /// <summary>
        /// DB_Open and DB_Close take the same ip string and bracket the record and file calls
        /// below; with CharSet.Auto, strings are marshaled as UTF-16 on Windows.
        /// </summary>
        [DllImport("DBAPI.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int DB_Open(string ip);

        [DllImport("DBAPI.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int DB_Close(string ip);

        /// <summary>
        /// Writes the error text into the caller's StringBuilder, whose Capacity sets the size of
        /// buffer the native side receives, so create it large enough before the call.
        /// </summary>
        [DllImport("DBAPI.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int DB_GetError(StringBuilder buffer);

        /// <summary>
        /// Removes a single record chosen by its Plu number, while DB_Delete_Plu_Document below
        /// takes only the ip and no record number.
        /// </summary>
        [DllImport("DBAPI.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int DB_Delete_Plu_Record(string ip, int Plu);

        [DllImport("DBAPI.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int DB_Delete_Plu_Document(string ip);

        /// <summary>
        /// Writes a record from the file filename into the document selected by docno at ip.
        /// </summary>
        [DllImport("DBAPI.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int DB_Write_Record_FromFile(string ip, int docno, string filename);


        /// <summary>
        /// The first parameter is named as a list of IPs, so one call can address several scales
        /// with a single file.
        /// </summary>
        [DllImport("DBAPI.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern int DB_Write_Plu_File(string IPList, string FileName);

        #endregion

        #endregion

        #region 新瑞桥 B3

        /// <summary>
        /// Returns void, so no status comes back through the call itself; only the two file names
        /// are exchanged.
        /// </summary>
        [DllImport("DB3API.dll", EntryPoint = "DB3DownloadPLUSimple")]
        private static extern void DB3DownloadPLUSimple(String DownloadDefineFileName, String ResultDefineFileName);

        /// <summary>
        /// Pairs with PBusDisConnectEx using the same IPAddr; the two file names are passed as ANSI
        /// strings because no CharSet is set.
        /// </summary>
        [DllImport("pbusdrv.dll")]
        private static extern Int32 PBusConnectEx(string zkfile, string cfgfile, string IPAddr);

        /// <summary>
        /// ref passes the native side a pointer to the caller's PLUCluster rather than the struct
        /// by value.
        /// </summary>
        [DllImport("pbusdrv.dll")]
        private static extern int PBusTransferPLUCluster(ref PLUCluster PPLUCluster);

        [DllImport("pbusdrv.dll")]
        private static extern Int32 PBusDisConnectEx(string IPAddr);


        #endregion

        #region 停用: F300L 前期专用

        /// <summary>
        /// Takes no arguments and hands its result back as a managed string built from the returned
        /// native text.
        /// </summary>
        [DllImport("Dibalscop.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        private static extern string DataSend();

        /// <summary>
        /// EntryPoint binds the export DownAllPLU from a second DLL to a distinct C# name, since
        /// DownAllPLU is already taken by the import above with the identical parameter list.
        /// </summary>
        [DllImport("FBx2.dll", EntryPoint = "DownAllPLU", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int DownShangShengAllPLU(IntPtr hWnd, int chenhao,
                                    StringBuilder addr,
                                    StringBuilder FileName,
                                    int ComStyle,
                                    char Flag,
                                    int sm, int iFB);

        #endregion

        #region  瑞特MT:需要注意原点的位置

        /// <summary>
        /// Converts the PLU_RLS1000 array into text written into ptr; size the StringBuilder before
        /// the call, because the native side writes into its buffer.
        /// </summary>
        [DllImport("rtscaledrv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscalePLUToStr(PLU_RLS1000[] LPPLU, StringBuilder ptr);

        /// <summary>
        /// Connection is keyed by IPAddr, and rtscaleDisConnectEx takes the same address to close
        /// it.
        /// </summary>
        [DllImport("rtscaledrv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleConnectEx(string RefLFZKFileName, string RefCFGFileName, string IPAddr);

        [DllImport("rtscaledrv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleDisConnectEx(string IPAddr);

        /// <summary>
        /// Takes no address, so it acts on whatever connection or buffer the DLL itself keeps.
        /// </summary>
        [DllImport("rtscaledrv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleClearPLUData();

        /// <summary>
        /// Transfers PLU_RLS1000 records as an array, not through a file as most other transfer
        /// calls in this class do.
        /// </summary>
        [DllImport("rtscaledrv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleTransferPLUCluster(PLU_RLS1000[] plu);

        /// <summary>
        /// Sends a table of int hotkey entries together with TableIndex, which chooses the table
        /// being written.
        /// </summary>
        [DllImport("rtscaledrv.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int rtscaleTransferHotkey(int[] HotkeyTable, int TableIndex);

        #endregion



        #region 普通电子秤

        #region 串口电子秤
        /// <summary>
        /// Takes only the port number, while pcbox_OpenComm below also takes a baud rate;
        /// pcbox_CloseComm takes no port, so the DLL tracks the single open port itself.
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_InitAndOpenComm(int comn);
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_OpenComm(int comn, int AbaundRate);
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_CloseComm();
        /// <summary>
        /// pcbox_tare, pcbox_zero and pcbox_reset return void, so their effect can only be observed
        /// through a later pcbox_GetWeight.
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_tare();
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_zero();
        [DllImport("pcboxdllv1.dll")]
        public static extern void pcbox_reset();
        /// <summary>
        /// Fills five ints by reference: net weight, tare weight and three state flags; the int
        /// return is the call status, separate from those outputs.
        /// </summary>
        [DllImport("pcboxdllv1.dll")]
        public static extern int pcbox_GetWeight(ref int NetWeight, ref int TareWeight, ref int IsStable, ref int AtZero, ref int AtTare);
        /// <summary>
        /// The PS1 calls are grouped by lifecycle: create, openPS1Port, read, closePS1Port,
        /// destroy; EntryPoint gives them C# names that differ from the exports.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "CreateComm")]
        public static extern void createPS1Comm();
        [DllImport("PS1DLL.dll", EntryPoint = "closeport")]
        public static extern void closePS1Port();
        [DllImport("PS1DLL.dll", EntryPoint = "destoryComm")]
        public static extern void destoryPS1Comm();
        /// <summary>
        /// The DLL keeps the text it returns, so it comes back as a pointer to be copied with
        /// Marshal.PtrToStringAnsi; a string return would have the marshaler free it.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "GetWeight")]
        public static extern IntPtr getPS1Weight();
        /// <summary>
        /// Also returns a raw pointer, so the marshaler frees nothing and the caller decides how to
        /// read the text.
        /// </summary>
        [DllImport("PS1DLL.dll")]
        public static extern IntPtr GetAllValue();
        /// <summary>
        /// The port is passed as a string name, not a number as in the pcbox and pos_th calls.
        /// </summary>
        [DllImport("PS1DLL.dll", EntryPoint = "openport")]
        public static extern bool openPS1Port(string iCom, int iBaud);
        /// <summary>
        /// This DLL is imported twice over: the plain exports Connect, Disconnect, SetNetWeight,
        /// SetZero, GetWeight, and the EB_-prefixed set below, each with its own C# names.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "Connect")]
        public static extern bool Connect_pc(string strPort, int nBaudrate);
        [DllImport("ZQEBSDK.dll", EntryPoint = "Disconnect")]
        public static extern bool Disconnect_pc();
        [DllImport("ZQEBSDK.dll")]
        public static extern bool SetNetWeight();
        [DllImport("ZQEBSDK.dll")]
        public static extern bool SetZero();
        /// <summary>
        /// Renamed because the export GetWeight is also imported from PS1DLL.dll; the byte array is
        /// pinned and passed as a pointer, so it must be large enough for the text the DLL writes.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "GetWeight")]
        public static extern int ZQGetWeight(bool bIsAuto, byte[] pstrWeight);
        /// <summary>
        /// EB_ counterpart of Connect_pc with the same port string and baud arguments; the bool
        /// return marshals as a 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Connect")]
        public static extern bool ZhiQiConnect_pc(string strPort, int nBaudrate);
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_Disconnect")]
        public static extern bool ZhiQiDisconnect_pc();
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetNetWeight")]
        public static extern bool ZhiQiSetNetWeight();
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_SetZero")]
        public static extern bool ZhiQiSetZero();
        /// <summary>
        /// Same shape as ZQGetWeight: bIsAuto is forwarded as a BOOL and the weight text lands in
        /// the caller's byte array.
        /// </summary>
        [DllImport("ZQEBSDK.dll", EntryPoint = "EB_GetWeight")]
        public static extern int ZhiQiGetWeight(bool bIsAuto, byte[] pstrWeight);
        /// <summary>
        /// The port is an int here; CloseADCom takes nothing, so only one port is tracked by the
        /// DLL at a time.
        /// </summary>
        [DllImport("pos_th_dll.dll")]
        public static extern bool OpenADCom(int port, int iBaud);
        [DllImport("pos_th_dll.dll")]
        public static extern bool CloseADCom();
        /// <summary>
        /// The reading is written into the StringBuilder, whose Capacity must cover the longest
        /// reading expected.
        /// </summary>
        [DllImport("pos_th_dll.dll")]
        public static extern int read_standard(StringBuilder buf);
        /// <summary>
        /// These exports are given LF-prefixed C# names because read_standard is already the C#
        /// name for the pos_th_dll import above.
        /// </summary>
        [DllImport("lf_pos_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFsend_zero();
        [DllImport("lf_pos_dll.dll", EntryPoint = "clear_tare", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFclear_tare(byte[] buf);
        /// <summary>
        /// Unlike read_standard above, this variant writes into a byte array, so decoding the bytes
        /// into text is left to the caller.
        /// </summary>
        [DllImport("lf_pos_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.StdCall)]
        public static extern int LFread_standard(byte[] buf);
        /// <summary>
        /// OpenDevice takes port and baud as ints, and CloseDevice takes nothing, mirroring the
        /// other single-port libraries.
        /// </summary>
        [DllImport("ElectronBalance.dll")]
        public static extern bool OpenDevice(int APort, int ABaudRate);
        [DllImport("ElectronBalance.dll")]
        public static extern bool CloseDevice();
        /// <summary>
        /// InitImplement and ForceInitImplement both take no arguments and return C# long, which is
        /// 64-bit.
        /// </summary>
        [DllImport("ElectronBalance.dll")]
        public static extern long InitImplement();
        [DllImport("ElectronBalance.dll")]
        public static extern long ForceInitImplement();
        /// <summary>
        /// Weight comes back as a double by reference, and ALight as a second by-ref value next to
        /// it.
        /// </summary>
        [DllImport("ElectronBalance.dll")]
        public static extern long ReadWeight(ref double Weight, ref long ALight);

        #endregion


        #region 字卡：需要注意原点的位置

        #region 普通接口
        /// <summary>
        /// This group binds the _stdcall exports of pos_ad_dll.dll; the group at OpenACS373Com
        /// binds the plain Cdecl exports of the same DLL, and each import's calling convention must
        /// match its export or the stack is left unbalanced.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern bool OpenACSSCom(UInt32 port, UInt32 baud);

        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern void CloseACSSCom();

        /// <summary>
        /// Writes the reading into the caller's byte array with no size argument, so the array must
        /// already be large enough; the Cdecl ReadACS373Weight passes an explicit size instead.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadACSSWeight(byte[] buf);

        /// <summary>
        /// Taring by key also takes a byte array, so the DLL can write a result back into it.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "set_tare_bykey_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecTareACSSWeight(byte[] buf);

        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ZeroACSSWeight();

        /// <summary>
        /// The text is marshaled as an ANSI string; BeginPrint via PrintACSText with a printerType
        /// then prints what was sent.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendACSText(string str, int FontSize);

        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintACSText(int printerType);

        /// <summary>
        /// Opens the cash drawer attached to the same device and returns an int status.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ACSOpenDrawer();

        #endregion

        #region V系列

        /// <summary>
        /// Same export names as the pos_ad_dll _stdcall group, but from pos_ad_dll_tld.dll, so each
        /// gets an ISmartEvo-based C# name.
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "read_standard_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadISmartEvoWeight(byte[] buf);
        /// <summary>
        /// Reads base information into a byte array, alongside the weight reading declared just
        /// above.
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "read_baseinfo_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ReadISmartEvoBaseWeight(byte[] buf);
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "set_tare_bykey_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int DecTareISmartEvoWeight(byte[] buf);

        /// <summary>
        /// Declared with a bool return, while the matching ZeroACSSWeight declares int.
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "send_zero_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern bool ZeroISmartEvoWeight();

        /// <summary>
        /// SendISmartEvoText, PrintISmartEvoText and ISmartEvoOpenDrawer repeat the print and
        /// drawer sequence of the pos_ad_dll group against this DLL.
        /// </summary>
        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "PrintText_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int SendISmartEvoText(string str, int FontSize);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "BeginPrint_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int PrintISmartEvoText(int printerType);

        [DllImport("pos_ad_dll_tld.dll", EntryPoint = "OpenCashDrawerEx_stdcall", CallingConvention = CallingConvention.StdCall)]
        public static extern int ISmartEvoOpenDrawer();
        #endregion
        #endregion

        #region 昌鸿

        #region 普通接口
        /// <summary>
        /// Cdecl imports of the undecorated exports of pos_ad_dll.dll; the ACS373 names keep them
        /// apart from the _stdcall imports of the same DLL above.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "OpenADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OpenACS373Com(UInt32 port, UInt32 baud);

        [DllImport("pos_ad_dll.dll", EntryPoint = "CloseADCom", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CloseACS373Com();

        [DllImport("pos_ad_dll.dll", EntryPoint = "send_zero", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ZeroACS373();

        /// <summary>
        /// Takes a byte array rather than a string, so the caller picks the text encoding before
        /// sending.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "PrintText", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SendACS373(byte[] str, int FontSize);

        [DllImport("pos_ad_dll.dll", EntryPoint = "BeginPrint", CallingConvention = CallingConvention.Cdecl)]
        public static extern int PrintACS373(int printerType);

        /// <summary>
        /// size tells the DLL how many bytes buf holds, so it can stay within the array.
        /// </summary>
        [DllImport("pos_ad_dll.dll", EntryPoint = "read_standard", CallingConvention = CallingConvention.Cdecl)]
        public static extern int ReadACS373Weight(byte[] buf, int size);
        #endregion

        #region 雅伦接口:[需要SYNC_SDK.dll + Usb_XXXX.dll]

        #region SYNC_SDK接口的 C# 内容：升级包

        #region Sync_SDK S1:[SYNC_SDK.dll 专用 20190108 初始做法]

        /// <summary>
        /// Holds the same file name that is written literally in the DllImport attributes below.
        /// </summary>
        const string LibraryNameTMC = "SyncSDK.dll";

        //公司内部方法:【统一采用 W字符串类型】

        [DllImport("SyncSDK.dll")]
        public static extern bool SDK_Initialize(IntPtr Adjuct = default(IntPtr));

        /// <summary>
        /// Counterpart of SDK_Initialize, declared just above with an optional Adjuct that defaults
        /// to IntPtr.Zero.
        /// </summary>
        [DllImport("SyncSDK.dll")]
        public static extern void SDK_Finalize();

        [DllImport("SyncSDK.dll", CharSet = CharSet.Ansi)]
        public static extern bool SDK_GetDevicesInfo(UInt32 Addr, ref TASSDKDeviceInfoJalteVo DeviceInfo);

        /// <summary>
        /// SDK_ExecTaskA, SDK_ExecTaskW and SDK_ExecTask each return a task handle that is passed
        /// to SDK_WaitForTask or SDK_StopTask. OnProgress is marshaled as a native function
        /// pointer, so the delegate must stay referenced for as long as the task may call it.
        /// </summary>
        [DllImport("SyncSDK.dll")]
        public static extern IntPtr SDK_ExecTaskA(UInt32 Addr,
        UInt32 ProcType,
        UInt32 DataType,
        string FileName,
        TASSDKOnProgressEventJalteVo OnProgress,
        IntPtr lpUserData);

        /// <summary>
        /// Same parameters as SDK_ExecTaskA; only the export it binds to differs.
        /// </summary>
        [DllImport("SyncSDK.dll")]
        public static extern IntPtr SDK_ExecTaskW(UInt32 Addr,
            UInt32 ProcType,
            UInt32 DataType,
            string FileName,
            TASSDKOnProgressEventJalteVo OnProgress,
            IntPtr lpUserData);

        /// <summary>
        /// The only one of the three that states StdCall explicitly; the others use the platform
        /// default.
        /// </summary>
        [DllImport("SyncSDK.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr SDK_ExecTask(UInt32 Addr,
            UInt32 ProcType,
            UInt32 DataType,
            string FileName,
            TASSDKOnProgressEventJalteVo OnProgress,
            IntPtr lpUserData);

        /// <summary>
        /// Takes the handle returned by one of the SDK_ExecTask variants.
        /// </summary>
        [DllImport("SyncSDK.dll")]
        public static extern void SDK_WaitForTask(IntPtr TaskHandle);

        /// <summary>
        /// Also takes a task handle from the SDK_ExecTask variants.
        /// </summary>
        [DllImport("SyncSDK.dll")]
        public static extern void SDK_StopTask(IntPtr TaskHandle);

        #endregion

        #endregion

        #endregion

        #region ScalesSDK.dll : 雅伦升级包且新增功能接口:20190914 启用 [需要同时有 ScalesSDK.dll + Usb_CP2102.dll]
        /// <summary>
        /// Action codes 0, 1 and 2 select download, upload or delete.
        /// </summary>
        const int Sync_Action_DownLoad = 0;
        const int Sync_Action_UpLoad = 1;
        const int Sync_Action_Delete = 2;

        const int SDK_ProtocolType_None = 0;
        const int SDK_ProtocolType_Sttp = 1;
        /// <summary>
        /// 0xFFFF is 65535 and lies outside both the small record type numbers and the 0x1000 and
        /// higher blocks below.
        /// </summary>
        const int Sync_DataType_nil = 0xFFFF;
        /// <summary>
        /// The numbers here belong to this SDK only; PLU is 18 here but 0 in the ASSDK30 and ASSDK
        /// sets below, so constants must not be mixed between libraries.
        /// </summary>
        const int Sync_DataType_PLU = 18;
        const int Sync_DataType_Department = 1;
        const int Sync_DataType_Unit = 2;
        const int Sync_DataType_Hotkey = 3;
        const int Sync_DataType_CustomBarcode = 4;
        const int Sync_DataType_Note1 = 5;
        const int Sync_DataType_Note2 = 6;
        const int Sync_DataType_Note3 = 7;
        const int Sync_DataType_Note4 = 8;
        const int Sync_DataType_HeaderInfo = 9;
        const int Sync_DataType_FooterInfo = 10;
        const int Sync_DataType_Advertisement = 11;
        const int Sync_DataType_SystemOptions = 12;
        const int Sync_DataType_Time = 13;
        /// <summary>
        /// Data types above the record range are grouped by block: 0x1000 (4096) and up for font,
        /// firmware and modules, 0x2000 for labels, 0x3000 for zip files.
        /// </summary>
        const int Sync_DataType_Font = (0x1000);
        const int Sync_DataType_Firmware = (0x1001);
        const int Sync_DataType_ADModule = (0x1002);
        const int Sync_DataType_PrinterModule = (0x1003);
        const int Sync_DataType_Label = (0x2000);
        const int Sync_DataType_LabelBackGround = (0x2001);
        const int Sync_DataType_LabelFile = (0x2002);
        const int Sync_DataType_ZipFile = (0x3000);
        /// <summary>
        /// Codes 0 to 2 report task status (done, in progress, stopped); real errors start at 256.
        /// </summary>
        const int SDK_Err_Success = 0;
        const int SDK_Err_Progress = 1;
        const int SDK_Err_Terminate = 2;
        const int SDK_Err_ProtocolTypeNotSupport = 256;
        const int SDK_Err_DataTypeNotSupport = 257;
        const int SDK_Err_CannotOpenInputFile = 258;
        const int SDK_Err_ImportDataFailed = 259;
        const int SDK_Err_CommDataFailed = 260;
        const int SDK_Err_ParseDataFailed = 261;
        const int SDK_Err_CannotCreateOutputFile = 262;
        const int SDK_Err_ParamError = 263;
        const int SDK_Err_CannotConnect = 264;
        const int SDK_Err_NotHaveThisCommand = 265;
        const int SDK_Err_DataOutOfRange = 266;
        const int SDK_Err_WriteError = 267;
        const int SDK_Err_DiskNotEnough = 268;
        const int SDK_Err_ReadError = 269;
        const int SDK_Err_PackageNoError = 270;
        const int SDK_Err_CommandError = 271;
        const int SDK_Err_DataError = 272;
        const int SDK_Err_MissPaper = 273;
        const int SDK_Err_MD5CheckError = 274;
        const int SDK_Err_ErrorPackageLenError = 275;
        const int SDK_Err_PackageLenError = 276;
        const int SDK_Err_DataErrNotErrCode = 277;
        const int SDK_Err_HaveNoThisLabelNo = 278;
        /// <summary>
        /// 0x1FF is 511, above every named error code from 256 to 278.
        /// </summary>
        const int SDK_Err_NoThisErrorCode = 0x1FF;
        const string SDK_DateTimeFormat = "YYYY-MM-DD HH:mm:SS";

        /// <summary>
        /// Same file name as the literal in the DllImport attributes that follow.
        /// </summary>
        const string dllname = "ScalesSDK.dll";

        /// <summary>
        /// The OnCallBack delegate is handed to native code as a function pointer, so whatever
        /// instance is passed must stay reachable while the DLL may still call it.
        /// </summary>
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SetModuleCallBack(OnCallBack OnOPOMoudle);

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SetAutoMode();

        /// <summary>
        /// Opens using a single connection string rather than separate port and baud values.
        /// </summary>
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Open(string sConnect);

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Close();

        /// <summary>
        /// Writes the weight text into the caller's StringBuilder, so set its Capacity before the
        /// call; OPO_AngleGetResult below fills its buffer the same way.
        /// </summary>
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_GetResult(StringBuilder sWeight);

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_AngleGetResult(StringBuilder sWeight);

        /// <summary>
        /// Passes a plain int value; OPO_PreTare and OPO_SetUnit below take an int the same way,
        /// and every OPO_ call here returns an int status.
        /// </summary>
        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SendFre(int Value);

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Zero();

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_Tare();

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_PreTare(int Value);

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_SetUnit(int Value);

        [DllImport("ScalesSDK.dll")]
        public static extern int OPO_PowOnZero();


        #endregion

        #region AclasSDK_Three.dll:[增强版 3.0 软件应用，首次点秤不能采集到数据，需要对着电子秤重复调用弥补]



        #region USB连接
        /// <summary>
        /// As a static field, any delegate stored here stays reachable for the life of the process,
        /// which is what a callback registered through OPO_SetModuleCallBack needs.
        /// </summary>
        public static OnCallBack OnOPOModule;    //USB 回调

        /// <summary>
        /// The only instance field in this part of the class, so each ElecGetWeightUnit keeps its
        /// own value, unlike the static callback field.
        /// </summary>
        private uint DownLoadState;

        #endregion
        #region COM端口连接[电子秤 以太网/串口]

        #region [AclasSDK_Three.dll] 0.0.04 Version: 已 测试，正常使用，始样式板
        #region 常量参数
        /// <summary>
        /// Names the DLL that the AclasSDK30_ imports below bind to; the attributes repeat it as a
        /// literal.
        /// </summary>
        const string AclasSDKLibraryName = "AclasSDK_Three.dll";
        /// <summary>
        /// ASSDK30_Err_Success, ASSDK30_Err_Progress and ASSDK30_Err_Terminate mirror
        /// SDK_Err_Success, SDK_Err_Progress and SDK_Err_Terminate: 0, 1 and 2.
        /// </summary>
        const int ASSDK30_Err_Success = 0;
        const int ASSDK30_Err_Progress = 1;
        const int ASSDK30_Err_Terminate = 2;
        const int ASSDK30_ProtocolType_None = 0;
        const int ASSDK30_ProtocolType_Pecr = 1;
        const int ASSDK30_ProtocolType_Hecr = 2;
        const int ASSDK30_ProtocolType_TSecr = 3;
        /// <summary>
        /// Proc types run from 0 to 5, with 16 set apart as reserved.
        /// </summary>
        const int ASSDK30_ProcType_Down = 0;
        const int ASSDK30_ProcType_UP = 1;
        const int ASSDK30_ProcType_Edit = 2;
        const int ASSDK30_ProcType_Del = 3;
        const int ASSDK30_ProcType_List = 4;
        const int ASSDK30_ProcType_Empty = 5;
        const int ASSDK30_ProcType_Reserve = 16;
        /// <summary>
        /// Declared as UInt32, matching the DataType parameter of the task calls; the other int
        /// constants here are non-negative, so they also convert implicitly.
        /// </summary>
        const UInt32 ASSDK30_DataType_PLU = 0;
        const int ASSDK30_DataType_Unit = 1;
        const int ASSDK30_DataType_Department = 2;
        const int ASSDK30_DataType_HotKey = 3;
        const int ASSDK30_DataType_Group = 4;
        const int ASSDK30_DataType_Discount = 5;
        const int ASSDK30_DataType_Origin = 6;
        const int ASSDK30_DataType_Country = 7;
        const int ASSDK30_DataType_SlaughterHouse = 8;
        const int ASSDK30_DataType_Cuttinghall = 9;
        const int ASSDK30_DataType_Tare = 10;
        const int ASSDK30_DataType_Nutrition = 11;
        const int ASSDK30_DataType_Note1 = 12;
        const int ASSDK30_DataType_Note2 = 13;
        const int ASSDK30_DataType_Note3 = 14;
        /// <summary>
        /// The numbering skips 15, so Options is 16, not 15.
        /// </summary>
        const int ASSDK30_DataType_Options = 16;
        const int ASSDK30_DataType_CustomBarcode = 17;
        const int ASSDK30_DataType_LabelPrintRecord = 18;
        const int ASSDK30_DataType_HeaderInfo = 19;
        const int ASSDK30_DataType_FooterInfo = 20;
        const int ASSDK30_DataType_AdvertisementInfo = 21;
        const int ASSDK30_DataType_HeaderLogo = 22;
        const int ASSDK30_DataType_FooterLogo = 23;
        const int ASSDK30_DataType_LabelAdvertisement = 24;
        const int ASSDK30_DataType_VendorInfo = 25;
        const int ASSDK30_DataType_NutritionElement = 26;
        const int ASSDK30_DataType_NutritionInfo = 27;
        const int ASSDK30_DataType_Note4 = 28;
        #endregion

        #region 接口函数
        /// <summary>
        /// The AclasSDK30_ prefix via EntryPoint keeps these imports apart from the identically
        /// named exports of AclasSDK.dll imported further down.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_Initialize", CallingConvention = CallingConvention.StdCall)]
        public static extern bool AclasSDK30_Initialize(IntPtr Adjuct = default(IntPtr));

        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_Finalize", CallingConvention = CallingConvention.StdCall)]
        public static extern void AclasSDK30_Finalize();

        /// <summary>
        /// Fills the caller's TASSDK30DeviceInfo in place for the device at Addr and Port using
        /// ProtocolType.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_GetDevicesInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool AclasSDK30_GetDevicesInfo(UInt32 Addr,
                                                       UInt32 Port,
                                                       UInt32 ProtocolType,
                                                       ref TASSDK30DeviceInfo DeviceInfo);

        /// <summary>
        /// Takes an unmanaged buffer pointer and an entry count instead of a managed array, so the
        /// caller allocates room for dwCount device records and reads them back.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_GetNetworkSectionDevicesInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int AclasSDK30_GetNetworkSectionDevicesInfo(UInt32 Addr,
                                                              UInt32 Port,
                                                              UInt32 ProtocolType,
                                                              IntPtr lpDeviceInfos,
                                                              UInt32 dwCount);


        /// <summary>
        /// AclasSDK30_ExecTaskA, AclasSDK30_ExecTask and AclasSDK30_ExecTaskW share one parameter
        /// list and each returns a task handle; the progress delegate must stay referenced until
        /// the task ends.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_ExecTaskA", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr AclasSDK30_ExecTaskA(UInt32 Addr,
                                                UInt32 Port,
                                                UInt32 ProtocolType,
                                                UInt32 ProcType,
                                                UInt32 DataType,
                                                string FileName,
                                                TASSDK30OnProgressEvent OnProgress,
                                                IntPtr lpUserData);

        /// <summary>
        /// Binds to the undecorated AclasSDK_ExecTask export.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_ExecTask", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr AclasSDK30_ExecTask(UInt32 Addr,
            UInt32 Port,
            UInt32 ProtocolType,
            UInt32 ProcType,
            UInt32 DataType,
            string FileName,
            TASSDK30OnProgressEvent OnProgress,
            IntPtr lpUserData);

        /// <summary>
        /// Binds to the W export; the managed signature is the same as the other two.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_ExecTaskW", CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr AclasSDK30_ExecTaskW(UInt32 Addr,
                                                UInt32 Port,
                                                UInt32 ProtocolType,
                                                UInt32 ProcType,
                                                UInt32 DataType,
                                                string FileName,
                                                TASSDK30OnProgressEvent OnProgress,
                                                IntPtr lpUserData);

        /// <summary>
        /// In this class, the matching success value is ASSDK30_Err_Success, which is 0.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_GetLastTaskError", CallingConvention = CallingConvention.StdCall)]
        /// <summary>
        /// 返回最近一次任务的运行状态，若返回值不为 ASS_Err_Success 则表示最近一次任务执行出错
        /// </summary>
        public static extern int AclasSDK30_GetLastTaskError();


        /// <summary>
        /// Takes a handle returned by one of the AclasSDK30_ExecTask variants.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_StopTask", CallingConvention = CallingConvention.StdCall)]
        public static extern void AclasSDK30_StopTask(IntPtr TaskHandle);

        /// <summary>
        /// Also takes a handle returned by one of the AclasSDK30_ExecTask variants.
        /// </summary>
        [DllImport("AclasSDK_Three.dll", EntryPoint = "AclasSDK_WaitForTask", CallingConvention = CallingConvention.StdCall)]
        public static extern void AclasSDK30_WaitForTask(IntPtr TaskHandle);

        #endregion

        #endregion

        #region 如遇到问题使用：AclasSDK.dll 特指USB设备使用

        #region 常量参数

        /// <summary>
        /// Names the DLL bound by the un-prefixed AclasSDK_ imports below.
        /// </summary>
        const string LibraryName = "AclasSDK.dll";

        const int ASSDK_Err_Success = 0; //函数执行成功
        const int ASSDK_Err_Progress = 1; //函数进度回调
        const int ASSDK_Err_Terminate = 2; //函数终止执行

        /// <summary>
        /// PLU is 0 and HotKey is 3, the same numbers as in the ASSDK30 set above.
        /// </summary>
        const int ASSDK_DataType_PLU = 0;    // 商品数据
        const int ASSDK_DataType_HotKey = 3;    // 热键数据

        const int ASSDK_ProtocolType_None = 0;    // 无通信协议
        // 作业类型
        const int ASSDK_ProcType_Down = 0;    // 下载作业
        #endregion

        #region 接口函数


        /// <summary>
        /// Same export name as the AclasSDK30_Initialize import, but bound from AclasSDK.dll under
        /// its own name, with the optional Adjuct defaulting to IntPtr.Zero.
        /// </summary>
        [DllImport("AclasSDK.dll")]
        public static extern bool AclasSDK_Initialize(IntPtr Adjuct = default(IntPtr));

        /// <summary>
        /// Counterpart of AclasSDK_Initialize for this DLL.
        /// </summary>
        [DllImport("AclasSDK.dll")]
        public static extern void AclasSDK_Finalize();

        /// <summary>
        /// Uses TASSDKDeviceInfo, not the TASSDK30DeviceInfo used by the AclasSDK_Three.dll import.
        /// </summary>
        [DllImport("AclasSDK.dll", CharSet = CharSet.Ansi)]
        public static extern bool AclasSDK_GetDevicesInfo(UInt32 Addr,
                                                       UInt32 Port,
                                                       UInt32 ProtocolType,
                                                       ref TASSDKDeviceInfo DeviceInfo);


        /// <summary>
        /// No calling convention is set, so the platform default applies; the returned handle goes
        /// to AclasSDK_WaitForTask.
        /// </summary>
        [DllImport("AclasSDK.dll")]
        public static extern IntPtr AclasSDK_ExecTaskA(UInt32 Addr,
                                                UInt32 Port,
                                                UInt32 ProtocolType,
                                                UInt32 ProcType,
                                                UInt32 DataType,
                                                string FileName,
                                                TASSDKOnProgressEvent OnProgress,
                                                IntPtr lpUserData);

        /// <summary>
        /// Takes the handle returned by AclasSDK_ExecTaskA.
        /// </summary>
        [DllImport("AclasSDK.dll")]
        public static extern void AclasSDK_WaitForTask(IntPtr TaskHandle);

        #endregion
        #endregion


        #endregion

        #endregion

        #endregion
        #endregion
    }
}
