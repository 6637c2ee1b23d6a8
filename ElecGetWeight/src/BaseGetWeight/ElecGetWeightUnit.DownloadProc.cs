/*
 * Sends product data to networked barcode scales and sends tare and zero commands to a scale
 * attached to the PC. ElecDownLoadProc first writes an export file for the product list, then
 * chooses a brand-specific download routine by the export-format name. The Aclas SDK routines
 * shown here initialize the SDK and look up each scale by its address. They then run a download
 * task for that scale and wait for it, while a progress callback appends result lines to a shared
 * message string. Static fields carry state between these steps: sIpAddr names the scale currently
 * being served, and sAclasSDK_Info collects the text returned in ElecDownloadRet. Scale records
 * are kept in table t_bi_ElecDev, and the first record's logpath chooses the export file.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Net.Sockets;
using System.IO.Ports;
using System.Xml;
using ElecGetWeight.IBaseGetWeight;
using Models.DBModels;
using Models.DeviceModels;
using SeviceLayer.DbService;
using SeviceLayer;

namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {

        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1); //窗口置于所有非顶层（top-most）窗口的上面。即使该窗口未被激活该窗口也保持topmost位置
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);//窗口置于所有非顶层窗口(位于 topmost 窗口的后面)的顶部。如果窗口已经是non-topmost 窗口则该标志不起作用。

        /// <summary>
        /// Fields are marshalled in declared order with ANSI strings, so reordering, inserting or
        /// retyping a field changes what native code reads; PLUCluster below lays four of these end
        /// to end.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct PLU
        {
            public string Name;     //品名
            public Int64 Lfcode;    //条码前缀
            public string Code;     //品码
            public Int64 BarCode;   //IFPLUS码
            public Int64 UnitPrice; //价格
            public Int64 WeightUnit;//重量单位 0=g,1=kg,2=oz,3=b,4=jin
            public Int32 Deptment;  //小类号
            public Double Tare;     //皮重
            public Int32 ShlefTime; //保质天数
            public Int32 PackageType;   //预包装品种
            public Double PackageWeight;//预包装重量
            public Int32 Tolerance;     //允许误差
            public byte[] Message1;
            public byte[] Reserved;
            public Int32 Reserved1;
            public byte[] Message2;
            public byte[] Reserved2;
            public byte[] Multilabel;
            public Int32 Rebate;    //让利类型0到X
            public Int32 Account;   //实行让利重量

        };

        /// <summary>
        /// Narrower than PLU (Int32 where PLU has Int64, single bytes where PLU has byte arrays).
        /// With Pack = 1 there is no padding, so the single-byte fields from Message1 to Rebate sit
        /// in consecutive bytes, with the Int16 after Reserved, and Account follows Rebate
        /// directly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct PLU_RLS1000
        {
            public string Name;     //品名
            public Int32 LFcode;    //条码前缀
            public string Code;     //品码
            public Int32 BarCode;   //IFPLUS码
            public Int32 UnitPrice; //价格
            public Int32 WeightUnit;//重量单位 0=g,1=kg,2=oz,3=b,4=jin
            public Int32 Deptment;  //小类号
            public Double Tare;     //皮重
            public Int32 ShlefTime; //保质天数
            public Int32 PackageType;   //预包装品种
            public Double PackageWeight;//预包装重量
            public Int32 Tolerance;     //允许误差
            public byte Message1;
            public byte Reserved;
            public Int16 Reserved1;
            public byte Message2;
            public byte Reserved2;
            public byte Multilabel;
            public byte Rebate;    //让利类型0到X
            public Int32 Account;   //实行让利重量
        };

        public delegate void OnCallBack(string sResult, int sResultLength);

        #region 声明变量定义
        /// <summary>
        /// Each SDK download routine resets this string at its start; failure branches and the
        /// progress callbacks append to it, and it is returned as DownloadRetStr.
        /// </summary>
        public static string sAclasSDK_Info = "";
        /// <summary>
        /// Set to a scale's address before that scale's tasks run, so the progress callbacks can
        /// put the address into their messages.
        /// </summary>
        public static string sIpAddr = "";
        /// <summary>
        /// ElecDownLoadProc assigns the caller's collection reference here, so later changes the
        /// caller makes to that collection are seen through this field.
        /// </summary>
        public static ObservableCollection<t_bi_product_Model> DownProductsList = new ObservableCollection<t_bi_product_Model>();
        public static ObservableCollection<t_bi_product_Model> ElecProductsList = new ObservableCollection<t_bi_product_Model>();
        public static ObservableCollection<t_bi_type_Model> Categories_DEST = new ObservableCollection<t_bi_type_Model>();

        private static string DIGSCAL_NAME = "";

        private static bool boolElecDown = false;//电子秤数据传输标志

        private static bool boolCtrlComData = false;//是否用串口控制电子秤数据传输 add:2007-10-13

        private static bool ib_OpenPort = false;//打开串口成功的标志 add:2007-10-13

        private static bool ib_ClosePort = false;//关串口成功的标志  add:2007-10-13

        /// <summary>
        /// The tare and zero commands for the 顶尖PBX, 顶尖OS2X and 衡顶PC秤 brands are written here, and
        /// only when the port reports IsOpen.
        /// </summary>
        private static SerialPort serialPort = null;

        public static DataTable dataTableReturn = new DataTable();//返回的货号列表数据

        /// <summary>
        /// Filled by AclasSDK_GetDevicesInfo; its Addr, Port and ProtocolType are then passed to
        /// AclasSDK_ExecTaskA. The ByValArray fields are inline fixed-size buffers (16 bytes for
        /// Name, 177 for Adjunct), so their sizes must match the native layout exactly. Without a
        /// StructLayout attribute the struct uses default sequential layout with normal padding.
        /// </summary>
        public struct TASSDKDeviceInfo
        {
            public uint ProtocolType;
            public uint Addr;
            public uint Port;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Name;
            public uint ID;
            public uint Version;
            public byte Country;
            public byte DepartmentID;
            public byte KeyType;
            public UInt64 PrinterDot;
            public Int64 PrnStartDate;
            public uint LabelPage;
            public uint PrinterNo;
            public UInt16 PLUStorage;
            public UInt16 HotKeyCount;
            public UInt16 NutritionStorage;
            public UInt16 DiscountStorage;
            public UInt16 Note1Storage;
            public UInt16 Note2Storage;
            public UInt16 Note3Storage;
            public UInt16 Note4Storage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 177)]
            public byte[] Adjunct;
        }
        /// <summary>
        /// Field order differs from TASSDKDeviceInfo: Addr and Port come before ProtocolType, and
        /// the inline buffers are 16, 7 and 192 bytes long.
        /// </summary>
        public struct TASSDKDeviceInfoJalteVo
        {
            public uint Addr;
            public uint Port;
            public uint ProtocolType;   //通信模式：0-TCP,1-COM
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] DeviceNo;
            public uint Version;
            public byte LanguageID;
            public byte KeyID;
            public UInt16 PLUStorage;
            public UInt16 Note1Storage;
            public UInt16 Note2Storage;
            public UInt16 Note3Storage;
            public UInt16 Note4Storage;
            public byte BoardType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] PrintEnableDate;
            public double PrinterKm;
            public uint PrinterPaperCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 192)]
            public byte[] Reserve;
        }

        /// <summary>
        /// Used by DownToDingJian_AclasSDK30. Unlike TASSDKDeviceInfo it is packed to 1, so
        /// PrinterDot follows the three single-byte fields Country, DepartmentID and KeyType with
        /// no alignment gap.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct TASSDK30DeviceInfo
        {
            public UInt32 ProtocolType;
            public UInt32 Addr;
            public UInt32 Port;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Name;
            public UInt32 ID;
            public UInt32 Version;
            public byte Country;
            public byte DepartmentID;
            public byte KeyType;
            public UInt64 PrinterDot;
            public Int64 PrnStartDate;
            public UInt32 LabelPage;
            public UInt32 PrinterNo;
            public UInt16 PLUStorage;
            public UInt16 HotKeyCount;
            public UInt16 NutritionStorage;
            public UInt16 DiscountStorage;
            public UInt16 Note1Storage;
            public UInt16 Note2Storage;
            public UInt16 Note3Storage;
            public UInt16 Note4Storage;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
            public byte[] FirmwareVersion;
            public byte DefaultProtocol;
            public byte LFCodeLen;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] DeviceId;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] StockId;// big-endian
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 155)]
            public byte[] Adjunct;
        }

        //声明一个PLU,使其变为包含4个PLU的结构体
        [StructLayout(LayoutKind.Sequential)]
        private struct PLUCluster
        {
            public PLU Data1;
            public PLU Data2;
            public PLU Data3;
            public PLU Data4;
        };

        /// <summary>
        /// Signature of the progress callbacks handed to the native task calls: an error code, an
        /// index, a total, and the user-data pointer passed as IntPtr.Zero here. StdCall must match
        /// what the native library expects.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void TASSDK30OnProgressEvent(UInt32 nErrorCode, UInt32 Index, UInt32 Total, System.IntPtr lpUserData);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void TASSDKOnProgressEvent(UInt32 nErrorCode, UInt32 Index, UInt32 Total, System.IntPtr lpUserData);
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void TASSDKOnProgressEventJalteVo(UInt32 nErrorCode, UInt32 Index, UInt32 Total, System.IntPtr lpUserData);

        static private string oldvalues = "";//旧数据
        //参数设置
        static private decimal last_weight = 0;

        static private Models.DeviceModels.WeightData ComWeightData = new Models.DeviceModels.WeightData();//接收串口数据的模型
        static private Models.DeviceModels.WeightData DllWeightData = new Models.DeviceModels.WeightData();//接收动态数据的模型

        /// <summary>
        /// Per-instance settings: DigitalScaleDefaultExport is the file the SDK routines send,
        /// while ElecName and ElecPort decide whether and how tare and zero commands go out.
        /// </summary>
        private ElectronicParam SYSElecParam = new ElectronicParam();

        static private decimal GlobalCurrWeight = 0;
        static private bool GlobalWeightSuccess = false;

        #endregion

        #region     电子秤类设备为用
        /// <summary>
        /// Runs the older Aclas SDK for each listed scale. A scale with a blank address is skipped.
        /// For the others, the address is looked up, the PLU task runs on the default export file
        /// and is waited for, and then, if downhotkey is set, a hotkey task runs. The SDK is
        /// initialized once before the loop and finalized after it.
        /// </summary>
        public ElecDownloadRet DownToDingJian_NewAclasSDK(ObservableCollection<ElecDevItem> DownElecList)
        {
            ElecDownloadRet retobj = new ElecDownloadRet();
            uint addr;
            uint nOption;
            string file = SYSElecParam.DigitalScaleDefaultExport;
            nOption = 0;

            int num = 0;
            sAclasSDK_Info = "";
            AclasSDK_Initialize(IntPtr.Zero);
            foreach (ElecDevItem dev in DownElecList)//循环每个选中的秤执行下传
            {
                try
                {
                    sIpAddr = dev.ipaddress;
                    if (!string.IsNullOrEmpty(sIpAddr))
                    {
                        // addr is only used for the device lookup. The task itself takes
                        // info.Addr, info.Port and info.ProtocolType as the lookup returns them.
                        addr = MakeHostToDWord(sIpAddr);

                        //数据下传
                        nOption = ASSDK_DataType_PLU;
                        TASSDKDeviceInfo info = new TASSDKDeviceInfo();
                        if (AclasSDK_GetDevicesInfo(addr, 0, 0, ref info))
                        {
                            TASSDKOnProgressEvent CallBack = AclasSDK_OnProgressEvent;
                            IntPtr nTaskID = AclasSDK_ExecTaskA(info.Addr, info.Port, info.ProtocolType, ASSDK_ProcType_Down, nOption, file, CallBack, IntPtr.Zero);
                            // The loop goes on to the next scale only after this wait returns, so
                            // sIpAddr still names this scale while the task's callbacks write
                            // their messages.
                            AclasSDK_WaitForTask(nTaskID);
                            // num rises once the wait returns, whatever error code the callback
                            // received. A transfer the callback reports as failed still counts
                            // here, and only its message text shows the failure.
                            num++;
                        }
                        else
                        {
                            // A failed lookup adds a message and leaves num unchanged, so the
                            // overall result becomes false.
                            sAclasSDK_Info += sIpAddr + " 是无效的电子秤地址\r\n";
                        }

                        //热键下传
                        if (dev.downhotkey)
                        {
                            // ASSDK_DataType_HotKey with HotKey.txt selects the hotkey task. The relative file
                            // name resolves against the process's current directory. Hotkeys are
                            // tried even when the data download above failed.
                            nOption = ASSDK_DataType_HotKey;
                            info = new TASSDKDeviceInfo();
                            if (AclasSDK_GetDevicesInfo(addr, 0, 0, ref info))
                            {
                                TASSDKOnProgressEvent CallBack = AclasSDK_OnProgressEvent;
                                IntPtr nTaskID = AclasSDK_ExecTaskA(info.Addr, info.Port, info.ProtocolType, ASSDK_ProcType_Down, nOption, "HotKey.txt", CallBack, IntPtr.Zero);
                                AclasSDK_WaitForTask(nTaskID);
                            }
                            else
                            {
                                sAclasSDK_Info += sIpAddr + " 下传热键失败\r\n";
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    sAclasSDK_Info += ex.Message;
                    AclasSDK_Finalize();
                }
            }
            AclasSDK_Finalize();
            // num counts scales whose data task ran; one with a blank address or a failed lookup
            // adds 0. Success is reported only when num equals the list count.
            if (DownElecList.Count == num)
            {
                retobj.DownloadRetStr = sAclasSDK_Info;
                retobj.DownloadSuccess = true;
                return retobj;
            }
            else
            {
                retobj.DownloadRetStr = sAclasSDK_Info;
                retobj.DownloadSuccess = false;
                return retobj;
            }
        }
        /// <summary>
        /// Same flow as DownToDingJian_NewAclasSDK, but through the SDK30 entry points, constants
        /// and device struct. An exception here is only appended to the messages; the loop
        /// continues and finalization happens once after it.
        /// </summary>
        public ElecDownloadRet DownToDingJian_AclasSDK30(ObservableCollection<ElecDevItem> DownElecList)
        {
            ElecDownloadRet retobj = new ElecDownloadRet();
            uint addr;
            uint nOption;
            string file = SYSElecParam.DigitalScaleDefaultExport;
            nOption = 0;

            int num = 0;
            sAclasSDK_Info = "";
            // Unlike the older SDK routine, this one has no hotkey step.
            AclasSDK30_Initialize(IntPtr.Zero);
            foreach (ElecDevItem dev in DownElecList)//循环每个选中的秤执行下传
            {
                try
                {
                    sIpAddr = dev.ipaddress;

                    if (!string.IsNullOrEmpty(sIpAddr))
                    {
                        addr = MakeHostToDWord(sIpAddr);

                        //数据下传
                        nOption = ASSDK30_DataType_PLU;
                        TASSDK30DeviceInfo info = new TASSDK30DeviceInfo();
                        if (AclasSDK30_GetDevicesInfo(addr, 0, 0, ref info))
                        {
                            TASSDK30OnProgressEvent CallBack = AclasSDK30_OnProgressEvent;
                            IntPtr nTaskID = AclasSDK30_ExecTaskA(info.Addr, info.Port, info.ProtocolType, ASSDK30_ProcType_Down, nOption, file, CallBack, IntPtr.Zero);
                            AclasSDK30_WaitForTask(nTaskID);
                            num++;
                        }
                        else
                        {
                            sAclasSDK_Info += sIpAddr + " 是无效的电子秤地址\r\n";
                        }
                    }
                }
                catch (Exception ex)
                {
                    sAclasSDK_Info += ex.Message;
                }
            }
            AclasSDK30_Finalize();
            if (DownElecList.Count == num)
            {
                retobj.DownloadRetStr = sAclasSDK_Info;
                retobj.DownloadSuccess = true;
                return retobj;
            }
            else
            {
                retobj.DownloadRetStr = sAclasSDK_Info;
                retobj.DownloadSuccess = false;
                return retobj;
            }
        }

        /// <summary>
        /// Called by the SDK30 for a running task. Success appends the address and Total, for
        /// example "&lt;address&gt; 传输成功,共120条" when Total is 120. Terminate and any other code
        /// append the address and the numeric code. Progress ticks add nothing, so the text holds
        /// only final outcomes.
        /// </summary>
        public void AclasSDK30_OnProgressEvent(UInt32 nErrorCode, UInt32 Index, UInt32 Total, IntPtr lpUserData)
        {
            switch (nErrorCode)
            {
                case ASSDK30_Err_Success:
                    sAclasSDK_Info = sAclasSDK_Info + string.Format("{0} 传输成功,共{1}条", sIpAddr, Total) + "\r\n";
                    break;
                case ASSDK30_Err_Terminate:
                    sAclasSDK_Info = sAclasSDK_Info + string.Format("{0} 传输被中止!", sIpAddr) + ",错误代码：" + nErrorCode + "\r\n";
                    break;
                case ASSDK30_Err_Progress:
                    break;
                default:
                    sAclasSDK_Info = sAclasSDK_Info + string.Format("{0} 传输失败!", sIpAddr) + ",错误代码：" + nErrorCode + "\r\n";
                    break;
            }
        }
        /// <summary>
        /// Same message rules as AclasSDK30_OnProgressEvent, matched against the older SDK's error
        /// constants.
        /// </summary>
        public void AclasSDK_OnProgressEvent(UInt32 nErrorCode, UInt32 Index, UInt32 Total, IntPtr lpUserData)
        {
            switch (nErrorCode)
            {
                case ASSDK_Err_Success:
                    sAclasSDK_Info = sAclasSDK_Info + string.Format("{0} 传输成功,共{1}条", sIpAddr, Total) + "\r\n";
                    break;
                case ASSDK_Err_Terminate:
                    sAclasSDK_Info = sAclasSDK_Info + string.Format("{0} 传输被中止!", sIpAddr) + ",错误代码：" + nErrorCode + "\r\n";
                    break;
                case ASSDK_Err_Progress:
                    break;
                default:
                    sAclasSDK_Info = sAclasSDK_Info + string.Format("{0} 传输失败!", sIpAddr) + ",错误代码：" + nErrorCode + "\r\n";
                    break;
            }
        }
        #endregion

        #region 保存的电子秤类设备功能

        /// <summary>
        /// Writes the export file only, with no download. The name "NONE" returns at once with the
        /// prompt text. Otherwise the file goes to the first stored scale's logpath, or to
        /// output.txt in the application base when that path is blank, no scales are stored, the
        /// list is null, or reading the list threw (the exception is logged and the empty list is
        /// kept).
        /// </summary>
        public ElecDownloadRet ElecExportProc(string sTranElecName, ObservableCollection<t_bi_product_Model> ProductList)
        {
            ElecDownloadRet retobj = new ElecDownloadRet();
            string elecDoc = "";

            elecDoc = sTranElecName;

            if (elecDoc == "NONE")
            {
                retobj.DownloadRetStr = "请先选择并保存条码秤导出格式！";
                return retobj;
            }

            List<ElecDevItem> elecList = new List<ElecDevItem>();
            try
            {
                elecList = GetElecDevList<ElecDevItem>();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("条码称下传列表生成异常：" + ex.Message);
            }
            if (elecList != null)
            {
                if (elecList.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(elecList[0].logpath))
                    {
                        retobj = ElecExportFile(ProductList, elecList[0].logpath);
                    }
                    else
                    {
                        retobj = ElecExportFile(ProductList, System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "output.txt");
                    }
                }
                else
                {
                    retobj = ElecExportFile(ProductList, System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "output.txt");
                }
            }
            else
            {
                retobj = ElecExportFile(ProductList, System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "output.txt");
            }

            return retobj;
        }

        /// <summary>
        /// Steps in order: remember the product list, write SGSM110.txt for the 寺岗SM-110 format,
        /// return early for "NONE", export the products to the first scale's logpath, then dispatch
        /// on the format name. A failed export stops before any download, and any exception becomes
        /// a failed result carrying the message.
        /// </summary>
        public ElecDownloadRet ElecDownLoadProc(string sTranElecName, ObservableCollection<t_bi_product_Model> ProductList, ObservableCollection<ElecDevItem> DownElecList)
        {
            ElecDownloadRet retobj = new ElecDownloadRet();
            ElecDownloadRet exportObj = new ElecDownloadRet();
            string elecDoc = "";
            DownProductsList = ProductList;

            elecDoc = sTranElecName;

            //准备和电子秤通讯的网络参数
            string ipStr = "";
            // Joins the scale addresses with CRLF, leaving none after the last one. The blank test
            // applies to the text built so far, so leading blank addresses add no separator.
            // Example: "", "b" gives "b". By contrast, "a", "", "b" gives "a", CRLF, CRLF, "b".
            int i = 1;
            foreach (ElecDevItem dev in DownElecList)
            {
                ipStr += dev.ipaddress;
                if (i != DownElecList.Count)
                    if (!string.IsNullOrWhiteSpace(ipStr))
                        ipStr += "\r\n";

                i++;
            }

            //添加寺岗SM110的参数 
            if (!string.IsNullOrWhiteSpace(ipStr) && elecDoc == "寺岗SM-110")
            {
                //GB 2312 编码转换
                byte[] bytesArr = System.Text.Encoding.GetEncoding("gb2312").GetBytes(ipStr);
                // FileMode.Create overwrites any earlier file. The file is written before the
                // "NONE" check and before the export, so it is updated even when the run later
                // stops.
                FileStream fs = new FileStream(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "SGSM110.txt", FileMode.Create);
                fs.Write(bytesArr, 0, bytesArr.Length);
                fs.Close();
                fs.Dispose();
            }

            try
            {
                if (elecDoc == "NONE")
                {
                    exportObj.DownloadRetStr = "请先选择并保存条码秤导出格式！";
                    return exportObj;
                }

                // An empty DownElecList makes index 0 throw; the catch below reports it as a
                // failure. The first scale's logpath serves as the export
                // file for the whole list.
                retobj = ElecExportFile(ProductList, DownElecList[0].logpath);

                if (!retobj.DownloadSuccess)
                {
                    retobj.DownloadRetStr = "生成条码称导入文档失败！";
                    retobj.DownloadSuccess = false;
                    return retobj;
                }
                else if (sTranElecName.Contains("顶尖"))
                {
                    retobj.DownloadSuccess = true;
                }

                // Only a successful export gets here. Every case below, default included,
                // replaces retobj or sets its fields, so the download result is what is returned.
                switch (elecDoc)
                {
                    case "大华电子秤TM5位单价":
                    case "大华电子秤TM5位单价格式1":
                    case "大华电子秤TM5位单价格式2":
                    case "大华电子秤TM5位单价TM系列":
                        // Each group of four 大华 format names maps to one second argument: "1" for
                        // the 5-digit-price names, "2" for the 6-digit names, "3" for the 07
                        // new-version names. All of them pass the first scale's logpath.
                        retobj = DownToDaHuaTM(DownElecList, "1", DownElecList[0].logpath);
                        break;
                    case "大华电子秤TM6位单价":
                    case "大华电子秤TM6位单价格式1":
                    case "大华电子秤TM6位单价格式2":
                    case "大华电子秤TM6位单价TM系列":
                        retobj = DownToDaHuaTM(DownElecList, "2", DownElecList[0].logpath);
                        break;
                    case "大华电子秤TM07年新版":
                    case "大华电子秤TM07年新版格式1":
                    case "大华电子秤TM07年新版格式2":
                    case "大华电子秤TM07年新版TM系列":
                        retobj = DownToDaHuaTM(DownElecList, "3", DownElecList[0].logpath);
                        break;
                    // This format name is routed to the same routine as the 顶尖 LS6 formats below,
                    // not to a 容大 routine.
                    case "容大_RLS1000":
                        retobj = DownToDingJianLS6(DownElecList);
                        break;
                    case "容大格式1":
                        retobj = DownToRongDa(DownElecList);
                        break;
                    case "耐克斯ADS-P":
                        retobj = DownToNaiKeSiADSP(DownElecList);
                        break;
                    case "商盛电子秤-SS01":
                        retobj = DownToShangShengSS01(DownElecList);
                        break;
                    case "寺岗SM-110":
                        retobj = DownToSGSM110(DownElecList);
                        break;
                    case "托利多格式1":
                        retobj = DownToTuoLiDuo(DownElecList);
                        break;
                    case "托利多格式PLUS":
                        retobj = DownToTuoLiDuoPLUS(DownElecList);
                        break;
                    case "托利多格式3":
                        retobj = DownToTuoLiDuoThree(DownElecList);
                        break;
                    // Shares DownToTuoLiDuo with 托利多格式1, so both names produce the same download.
                    case "托利多通用格式":
                        retobj = DownToTuoLiDuo(DownElecList);
                        break;
                    case "托利多格式MTScaleKey":
                        retobj = DownToTuoLiDuoMT(DownElecList);
                        break;
                    case "太航格式1":
                    case "太航格式3":
                    case "太航格式4":
                    case "太航格式5":
                        retobj = DownToTaiHang_FBx(DownElecList);
                        break;
                    case "太航格式2":
                        retobj = DownToTaiHang(DownElecList);
                        break;
                    case "数衡格式1":
                        retobj = DownToShuHeng_1(DownElecList);
                        break;
                    case "数衡格式2":
                        retobj = DownToShuHeng_2(DownElecList);
                        break;
                    case "友声格式1":
                        retobj = DownToYouSheng(DownElecList);
                        break;
                    case "迪宝格式1":
                        retobj = DownToDiBao(DownElecList);
                        break;
                    case "顶尖格式1":
                    case "顶尖LS6格式1":
                    case "顶尖格式2":
                    case "顶尖LS6格式2":
                        retobj = DownToDingJianLS6(DownElecList);
                        break;
                    case "顶尖新SDK格式":
                    case "顶尖LS6新SDK格式":
                        retobj = DownToDingJian_AclasSDK(DownElecList);
                        break;
                    case "顶尖AclasSDK格式"://增加顶尖AclasSDK的支持
                        retobj = DownToDingJian_NewAclasSDK(DownElecList);
                        break;
                    case "顶尖新SDK格式3":
                        retobj = DownToDingJian_AclasSDK30(DownElecList);
                        break;
                    case "壹佳一C-L1":
                        retobj = DownToJalteVoElec(DownElecList);
                        break;
                    case "佰伦斯":
                        retobj = DownToMUABLS(DownElecList);
                        break;
                    default:
                        // Unknown format names end here as a failure. By this point the export
                        // file has already been written.
                        retobj.DownloadRetStr = "系统目前不支持此品牌电子秤的下传，请使用导出功能，通过电子秤软件下传";
                        retobj.DownloadSuccess = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Also catches the index-0 access on an empty scale list, so the caller receives a
                // failed result with the exception text instead of an exception.
                Log4NetService.NotesToFile("ElecDownLoadProc异常：" + ex.Message);
                retobj.DownloadRetStr = "错误信息：" + ex.Message;
                retobj.DownloadSuccess = false;
            }
            return retobj;
        }

        /// <summary>
        /// 清空本地电子秤设备信息
        /// </summary>
        public void DeleteElecDev()
        {
            // The statement has no WHERE clause, so every stored scale row is removed.
            string sqlstr = "delete from t_bi_ElecDev";
            DbHelper.ExecuteSql(sqlstr);
        }

        /// <summary>
        /// 电子秤去皮
        /// </summary>
        public void ElecDecTare()
        {

            // Sends a tare command according to the brand in ElecName, but only when ElecPort is
            // not "none" in any letter case. Brands with no port, and any unlisted brand, fall
            // into the shared default and do nothing. Serial brands write through serialPort; the
            // other brands go through their own helper calls.
            DIGSCAL_NAME = SYSElecParam.ElecName;

            string sCmd = "";

            char cb = (char)11;

            char lb = '<';
            char T = 'T';
            char K = 'K';
            char rb = '>';
            char right = '\t';

            char cmt = (char)255;

            if (!"none".Equals(SYSElecParam.ElecPort.ToLower()))//已设置端口号时执行去皮
            {
                string temp = "";
                switch (DIGSCAL_NAME)//获取电子秤品牌名称
                {
                    case "大华ACS"://ACS没有通讯口
                    case "大华ACS-30AB"://ACS没有通讯口
                    case "迪宝G系列"://迪宝G系列没有通讯口
                    case "友声ACS15A"://友声ACS15A没有通讯口
                    case "建宇XK3190"://建宇XK3190没有通讯口
                    case "凯士CAS":
                    case "凯士PR"://凯士PR：没有串口
                    case "湘平ES-H"://湘平ES-H没有通讯口
                    case "AMPT安普特"://AMPT安普特没有通讯口
                    case "太航ACS-L-POS"://太航ACS-L-POS：没有串口
                    case "耐克斯ADS-P"://耐克斯ADS-P：没有串口
                    case "托利多DIVA"://托利多DIVA没有通讯口
                    case "托利多VIVA"://托利多VIVA没有通讯口
                    default:
                        break;
                    case "顶尖PBX":
                    case "顶尖OS2X":

                        if(!serialPort.IsOpen)break;
                        // For the 顶尖 serial scales the command is the five characters '<', 'T',
                        // 'K', '>' and a tab.
                        sCmd = new string(new char[] { lb, T, K, rb, right });
                        if (string.IsNullOrWhiteSpace(sCmd))break;
                        serialPort.Write(sCmd);
                        break;
                    case "衡顶PC秤":
                        if (!serialPort.IsOpen) break;
                        // Two characters: code 255 followed by code 11, the value of cb in this
                        // method.
                        temp = new string(new char[] { cmt, cb});
                        if(string.IsNullOrEmpty(temp))break;
                        serialPort.Write(temp);
                        break;
                    case "中科英泰S系列":
                        // Both this brand and 托利多iSmart-Evo pass the text "0.0000" as
                        // Encoding.Default bytes to their tare helpers.
                        temp = "0.0000";
                        byte[]  TareBytes = Encoding.Default.GetBytes(temp);
                        DecTareACSSWeight(TareBytes);
                        break;
                    case "托利多iSmart-Evo":
                        temp = "0.0000";
                        byte[] TareBytes1 = Encoding.Default.GetBytes(temp);
                        DecTareISmartEvoWeight(TareBytes1);
                        break;
                    case "容大S1/Y系列":
                        pcbox_tare();
                        break;
                    case "壹佳一C-P1":
                        OPO_Tare();
                        break;
                    case "龙飞PC秤":
                        // A string of 18 zero characters is encoded and passed to the 龙飞 tare
                        // helper.
                        temp = "000000000000000000";
                        byte[] TareBytes2 = Encoding.Default.GetBytes(temp);
                        LFclear_tare(TareBytes2);
                        break;
                }
            }
        }

        /// <summary>
        /// 电子秤调零
        /// </summary>
        public void ElecZero()
        {

            // Mirrors ElecDecTare with the same port check and brand grouping. The 顶尖 command uses
            // 'Z' in place of 'T', and the 衡顶 command ends with code 10 instead of 11. The
            // helper-based brands call zero routines that take no argument.
            DIGSCAL_NAME = SYSElecParam.ElecName;

            string sCmd = "";

            char cb = (char)10;

            char lb = '<';
            char Z = 'Z';
            char K = 'K';
            char rb = '>';
            char right = '\t';

            char cmt = (char)255;

            if (!"none".Equals(SYSElecParam.ElecPort.ToLower()))//已设置端口号时执行调零
            {
                string temp = "";
                switch (DIGSCAL_NAME)//获取电子秤品牌名称
                {
                    case "大华ACS"://ACS没有通讯口
                    case "大华ACS-30AB":
                    case "迪宝G系列":
                    case "友声ACS15A":
                    case "建宇XK3190":
                    case "凯士CAS":
                    case "凯士PR":
                    case "湘平ES-H":
                    case "AMPT安普特":
                    case "太航ACS-L-POS":
                    case "耐克斯ADS-P":
                    case "托利多DIVA":
                    case "托利多VIVA":
                    default:
                        break;
                    case "顶尖PBX":
                    case "顶尖OS2X":

                        if (!serialPort.IsOpen) break;
                        sCmd = new string(new char[] { lb, Z, K, rb, right });
                        if (string.IsNullOrWhiteSpace(sCmd)) break;
                        serialPort.Write(sCmd);
                        break;
                    case "衡顶PC秤":
                        if (!serialPort.IsOpen) break;
                        temp = new string(new char[] { cmt, cb});
                        if(string.IsNullOrEmpty(temp))break;
                        serialPort.Write(temp);
                        break;
                    case "中科英泰S系列":
                        ZeroACSSWeight();
                        break;
                    case "托利多iSmart-Evo":
                        ZeroISmartEvoWeight();
                        break;
                    case "容大S1/Y系列":
                        pcbox_zero();
                        break;
                    case "壹佳一C-P1":
                        OPO_Zero();
                        break;
                    case "龙飞PC秤":
                        LFsend_zero();
                        break;

                }
            }
        }

        /// <summary>
        /// 插入要下传的电子秤信息
        /// </summary>
        /// <param name="DevInfo"></param>
        /// <returns></returns>
        public int InsertElecDev(ElecDevItem DevInfo)
        {
            try
            {
                // Inserts one row, then reads last_insert_rowid() (a SQLite function) in the same
                // call so that the new row's id is returned.
                string sqlstr = "insert into t_bi_ElecDev " +
                    " (weigher_no,weigher_name,ipaddress,port,des,model,subtype,part,groupno,logpath, transremark,downhotkey)  " +
                    " values (@weigher_no,@weigher_name,@ipaddress,@port,@des,@model,@subtype,@part,@groupno,@logpath,@transremark,@downhotkey); select last_insert_rowid() from t_bi_ElecDev;";

                // The anonymous type takes its property names from the ElecDevItem members, and
                // these names must match the @ parameter names in the SQL.
                object pamars = new 
                        {
                            DevInfo.weigher_no,
                            DevInfo.weigher_name,
                            DevInfo.ipaddress,
                            DevInfo.port,
                            DevInfo.des,
                            DevInfo.model,
                            DevInfo.subtype,
                            DevInfo.part,
                            DevInfo.groupno,
                            DevInfo.logpath,
                            DevInfo.transremark,
                            DevInfo.downhotkey
                        };

                // A database error, or a scalar that does not parse as int, is logged and leads to
                // the -1 return below.
                return int.Parse(DbHelper.ExecuteScalar(sqlstr, pamars).ToString());
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("电子秤设备信息保存出错！" + ex.Message);
            }
            return -1;
        }

        /// <summary>
        /// 耐克斯设备下传接口，借用深电联接口
        /// </summary>
        /// <param name="DownElecList">要下传的电子秤列表</param>
        /// <returns>是否下传成功</returns>
        public ElecDownloadRet DownToNaiKeSiADSP(ObservableCollection<ElecDevItem> DownElecList)
        {
            // Writes IP.xml in the application directory, then launches SDLSync.exe, which is
            // expected to read it. Each scale becomes DocumentElement > NetMachine > IpAddress and
            // IpPort.
            ElecDownloadRet Reobj = new ElecDownloadRet();
            //创建IP.xml，添加设备IP，供SDLSync.exe 使用
            string sDir = System.AppDomain.CurrentDomain.BaseDirectory + "IP.xml";
            XmlDocument xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "utf-8", null));
            //根节点
            XmlElement root = xDoc.CreateElement("DocumentElement");
            xDoc.AppendChild(root);
            foreach (ElecDevItem IPOBJ in DownElecList)
            {
                //第二级
                XmlElement netMachineEl = xDoc.CreateElement("NetMachine");
                netMachineEl.InnerText = "";
                root.AppendChild(netMachineEl);

                //第三级
                XmlElement ipAddressEl = xDoc.CreateElement("IpAddress");
                ipAddressEl.InnerText = IPOBJ.ipaddress;
                netMachineEl.AppendChild(ipAddressEl);

                XmlElement Port = xDoc.CreateElement("IpPort");
                Port.InnerText = IPOBJ.port;
                netMachineEl.AppendChild(Port);
            }
            // Save overwrites any existing IP.xml, and happens even when SDLSync.exe turns out to
            // be absent.
            xDoc.Save(sDir);
            if (!File.Exists(System.AppDomain.CurrentDomain.BaseDirectory + "SDLSync.exe"))
            {
                Reobj.DownloadRetStr = System.AppDomain.CurrentDomain.BaseDirectory + "SDLSync.exe 不存在！请从驱动程序目录下复制。";
                Reobj.DownloadSuccess = false;
                return Reobj;
            }
            Reobj.DownloadRetStr = "开始启动上传";
            Reobj.DownloadSuccess = true;
            // Process.Start does not wait for the program to finish, so success here only means
            // that SDLSync.exe was started, not that any data reached the scales.
            System.Diagnostics.Process.Start(System.AppDomain.CurrentDomain.BaseDirectory + "SDLSync.exe");
            return Reobj;
        }

        /// <summary>
        /// 查询本地电子秤下传列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns>电子秤设备下传列表</returns>
        public List<T> GetElecDevList<T>()
        {
            // Every column of every row is read, and DbHelper.ExecuteList maps the rows onto T.
            // ElecExportProc relies on the first row for its logpath.
            string sqlstr = "select * from t_bi_ElecDev ";
            return DbHelper.ExecuteList<T>(sqlstr);
        }

        #endregion
    }
}
