/*
 * Sends a PLU data file to a networked scale through the native AclasSDK.dll, and reports the
 * outcome in downStatus and downMessage. DownToDingJian_AclasSDK_DO checks the inherited
 * ipaddress, converts it to a numeric address, initializes the SDK and probes the device. It
 * starts an asynchronous download task only when the probe finds a device. The SDK then reports
 * progress and the final result to AclasSDK_OnProgressEvent, which writes the two status
 * properties, so callers must expect them to change after the call returns. Outcomes and every
 * callback are logged through Log4NetService.
 */
using Models.DeviceModels;
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using SeviceLayer;

namespace ElecGetWeight.BaseGetWeight
{
    public  class downAclasSDKPLUInfo:ElecDevItem
    {
        /// <summary>
        /// Every SDK import resolves this DLL by name at its first call, so the DLL must be
        /// loadable from the process search path.
        /// </summary>
        private const string LibraryName = "AclasSDK.dll";

        //  SDK各函数返回信息
        private const int ASSDK_Err_Success = 0;
        private const int ASSDK_Err_Progress = 1;
        private const int ASSDK_Err_Terminate = 2;

        //  数据类型
        private const int ASSDK_DataType_PLU = 0;
        private const int ASSDK_DataType_HotKey = 3;

        //  通信协议类型
        private const int ASSDK_ProtocolType_None = 0;

        //  处理类型
        private const int ASSDK_ProcType_Down = 0;

        //  TASSDKDeviceInfo结构
        public struct TASSDKDeviceInfo
        {
            public uint ProtocolType;
            public uint Addr;
            public uint Port;
            /// <summary>
            /// SizeConst embeds exactly 16 bytes inline rather than a pointer; Adjunct below embeds
            /// 177 bytes in the same way.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Name;
            public uint ID;
            public uint Version;
            public byte Country;
            public byte DepartmentID;
            public byte KeyType;
            public ulong PrinterDot;
            public Int64 PrnStartDate;
            public uint LabelPage;
            public uint PrinterNo;
            public ushort PLUStorage;
            public ushort HotKeyCount;
            public ushort NutritionStorage;
            public ushort DiscountStorage;
            public ushort Note1Storage;
            public ushort Note2Storage;
            public ushort Note3Storage;
            public ushort Note4Storage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 177)]
            public byte[] Adjunct;
        };

        //  进度回调函数类型
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void TASSDKOnProgressEvent(uint nErrorCode, uint Index, uint Total, IntPtr lpUserData);

        //  SDK初始化
        [DllImport(LibraryName, EntryPoint = "AclasSDK_Initialize")]
        public static extern bool AclasSDK_Initialize(IntPtr Adjuct = default(IntPtr));

        //  SDK反初始化
        [DllImport(LibraryName, EntryPoint = "AclasSDK_Finalize")]
        public static extern void AclasSDK_Finalize();

        //  获取设备信息
        [DllImport(LibraryName, EntryPoint = "AclasSDK_GetDevicesInfo", CharSet = CharSet.Ansi)]
        public static extern bool AclasSDK_GetDevicesInfo(uint Addr, uint Port, uint ProtocolType, ref TASSDKDeviceInfo DeviceInfo);

        //  异步执行秤通信任务
        [DllImport(LibraryName, EntryPoint = "AclasSDK_ExecTaskA")]
        public static extern IntPtr AclasSDK_ExecTaskA(uint Addr, uint Port, uint ProtocolType, 
            uint ProcType, uint DataType, string FileName, TASSDKOnProgressEvent OnProgress, IntPtr lpUserData);

        //  等待任务处理完成
        [DllImport(LibraryName, EntryPoint = "AclasSDK_WaitForTask")]
        public static extern void AclasSDK_WaitForTask(IntPtr TaskHandle);

        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(IntPtr wnd, int msg, IntPtr wP, IntPtr lP);

        #region 属性
        /// <summary>
        /// Outcome code: -1 for any failure, 2 for a started task, 1 for a successful finish and 3
        /// for a task the SDK terminated.
        /// </summary>
        public int downStatus { get; set; }
        public string downMessage { get; set; }
        public IntPtr winHandle { get; set; }
        #endregion

        /// <summary>
        /// Holds the callback delegate for the object's lifetime, so the garbage collector does not
        /// reclaim it while native code can still call through its pointer. A local variable alone
        /// would not keep the delegate alive after the method returns.
        /// </summary>
        private TASSDKOnProgressEvent progressEvent;

        public downAclasSDKPLUInfo() { }

        public void DownToDingJian_AclasSDK_DO(string exportFileName)
        {
            // A null, empty or blank address stops the method before the SDK is touched, so the
            // message starts with that blank value.
            if (string.IsNullOrWhiteSpace(this.ipaddress))
            {
                this.downMessage = this.ipaddress + " IP地址为空，下传失败";
                this.downStatus = -1;
                Log4NetService.NotesToFile(this.downMessage);
                return;
            }
            Log4NetService.NotesToFile(this.ipaddress + "准备下传");
            ElecGetWeightUnit EG = new ElecGetWeightUnit();
            uint uiIP = EG.MakeHostToDWord(this.ipaddress);
            TASSDKDeviceInfo tassdkDeviceInfo = new TASSDKDeviceInfo();
            AclasSDK_Initialize();
            // Port 0 and protocol 0 go to the probe, which fills tassdkDeviceInfo. The Addr, Port
            // and ProtocolType it returns, not the input values, drive the task below. A false
            // return is reported as an invalid scale address.
            if (AclasSDK_GetDevicesInfo(uiIP, 0, 0, ref tassdkDeviceInfo))
            {
                // A successful probe can still report protocol None, and that case is treated as
                // no device found.
                if (tassdkDeviceInfo.ProtocolType == ASSDK_ProtocolType_None)
                {
                    this.downMessage = this.ipaddress + " 未找到设备，未开始下传";
                    this.downStatus = -1;
                    Log4NetService.NotesToFile(this.downMessage);
                    return;
                }
                TASSDKOnProgressEvent pEvent = this.AclasSDK_OnProgressEvent;
                this.progressEvent = pEvent;
                // 2 marks the transfer as started; the callback later changes it to 1, 3 or -1.
                // It is set before the task starts, so a quick callback is not overwritten.
                this.downStatus = 2;
                // The task runs in the background and its handle is not waited on, so the result
                // arrives only through the progress callback.
                AclasSDK_ExecTaskA(tassdkDeviceInfo.Addr, tassdkDeviceInfo.Port, tassdkDeviceInfo.ProtocolType, ASSDK_ProcType_Down, ASSDK_DataType_PLU, exportFileName, pEvent, IntPtr.Zero);
                // This is logged right after the task is dispatched, before any result is known.
                Log4NetService.NotesToFile(this.ipaddress + "已发送下传");
            }
            else
            {
                this.downMessage = this.ipaddress + " 是无效的电子秤地址";
                this.downStatus = -1;
                Log4NetService.NotesToFile(this.downMessage);
            }
        }        

        /// <summary>
        /// The SDK calls this with the StdCall convention. Index and Total are only logged, except
        /// that Total fills the success message. For example, code 0 with Total 250 gives
        /// "&lt;ip&gt; 传输成功,共250条" and status 1.
        /// </summary>
        public void AclasSDK_OnProgressEvent(uint nErrorCode, uint Index, uint Total, IntPtr lpUserData)
        {
            Log4NetService.NotesToFile(this.ipaddress + " 进入AclasSDK_OnProgressEvent " 
                + string.Format(",nErrorCode={0}", nErrorCode) + string.Format(",Index={0}", Index) + string.Format(",Total={0}", Total));

            // Progress reports are only logged and leave status and message unchanged.
            switch (nErrorCode)
            {
                case ASSDK_Err_Success:
                    this.downMessage = string.Format("{0} 传输成功,共{1}条", this.ipaddress, Total);
                    Log4NetService.NotesToFile(this.ipaddress + " 下传成功");
                    this.downStatus = 1;
                    return;
                // Termination sets status 3 and puts code 2 in the message text.
                case ASSDK_Err_Terminate:
                    this.downMessage = string.Format("{0} 传输被中止!", this.ipaddress) + ",错误代码：" + nErrorCode;
                    Log4NetService.NotesToFile(this.ipaddress + " 下传中止,错误代码：" + nErrorCode);
                    this.downStatus = 3;
                    break;
                case ASSDK_Err_Progress:
                    break;
                // Any code other than 0, 1 or 2, for example 7, sets status -1 and puts that code
                // in the message.
                default:
                    this.downMessage = string.Format("{0} 传输失败!", this.ipaddress) + ",错误代码：" + nErrorCode;
                    Log4NetService.NotesToFile(this.ipaddress + " 下传失败,错误代码：" + nErrorCode);
                    this.downStatus = -1;
                    return;
            }
        }
    }
}
