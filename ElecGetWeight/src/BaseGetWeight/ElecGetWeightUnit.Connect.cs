/*
 * Opens and closes the link to an electronic scale, picked by the settings in SYSElecParam, and
 * hands out weight results that other code stores in shared fields. A connection goes one of two
 * ways. When ElecInitDLL is "1", a switch on the scale name calls that model's own open and close
 * routines. Otherwise a SerialPort is built, opened, passed to ReceiveData and sent the configured
 * commands. The flags ib_OpenPort and ib_ClosePort carry connection state between calls, and each
 * open step is skipped while ib_OpenPort is already true. DllAutocloseElecDev undoes only the
 * model-routine path, while AutocloseElecDev covers both; ComWeightInit and DllWeightInit clear
 * the shared result objects before a new weighing.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using ElecGetWeight;
using ElecGetWeight.IBaseGetWeight;
using SeviceLayer;
using Models.DeviceModels;

namespace ElecGetWeight.BaseGetWeight
{
    public partial class ElecGetWeightUnit : IElecGetWeightUnit
    {
        /// <summary>
        /// Calls the C runtime _controlfp, which sets the floating-point control word: the bits
        /// chosen by the second argument, the mask, take their values from the first. It is static
        /// and touches no instance field.
        /// </summary>
        public static void ResetFPCR()
        {
            //精度设置
            _controlfp(589855, 1048575);

        }
        /// <summary>
        /// Keeps the given settings. Every init, close and weighing method below reads
        /// SYSElecParam, so this constructor leaves the object ready to connect.
        /// </summary>
        public ElecGetWeightUnit(Models.DeviceModels.ElectronicParam TmpElecParam)
        {
            SYSElecParam = TmpElecParam;

        }
        /// <summary>
        /// Does not set SYSElecParam, so it must be assigned before any method below that reads it
        /// is called.
        /// </summary>
        public ElecGetWeightUnit()
        {
        }
        /// <summary>
        /// Returns the stored GlobalCurrWeight without asking the scale; the value only changes
        /// when other code stores a new reading.
        /// </summary>
        public decimal getGlobalCurrWeight()
        {
            return GlobalCurrWeight;
        }
        /// <summary>
        /// Like getGlobalCurrWeight, this only reports the stored flag, which can be stale if no
        /// reading has arrived since it was last set.
        /// </summary>
        public bool getGlobalWeightSuccess()
        {
            return GlobalWeightSuccess;
        }
        /// <summary>
        /// 初始化电子秤(打开端口)
        /// </summary>
        public bool InitElecDev()
        {
            // Hands off to AutoInitElecDev, which chooses the serial path or the model-routine
            // path by ElecInitDLL.
            DIGSCAL_NAME = SYSElecParam.ElecName;
            return AutoInitElecDev();
        }
        /// <summary>
        /// 初始化电子秤(DLL)
        /// </summary>
        /// <returns></returns>
        public bool DllInitElecDev()
        {
            // Hands off to DllAutoInitElecDev, which has no serial path: when ElecInitDLL is not
            // "1" it opens nothing.
            DIGSCAL_NAME = SYSElecParam.ElecName;
            return DllAutoInitElecDev();
        }

        /// <summary>
        /// 初始化电子秤(DLL)
        /// </summary>
        /// <returns></returns>
        public bool DllAutoInitElecDev()
        {
            DIGSCAL_NAME = SYSElecParam.ElecName;
            // ElecPort and ElecName must not be null: this test sits outside the try, so a null
            // here reaches the caller instead of the catch. A value of "none" in any letter case,
            // such as "NONE", skips everything.
            if (!"none".Equals(SYSElecParam.ElecPort.ToLower()) && !"none".Equals(DIGSCAL_NAME.ToLower()))
            {
                try
                {
                    // Only PortType "0" can open anything; "1" and every other value force
                    // ib_OpenPort to false.
                    if (SYSElecParam.PortType == "0")
                    {
                        // When ElecInitDLL is not "1", nothing is opened and the method returns
                        // ib_OpenPort unchanged, which is true only if an earlier call opened the
                        // device.
                        if (SYSElecParam.ElecInitDLL == "1")//是否是DLL初始化
                        {
                            // The -1 never reaches a device call, because every case that passes
                            // iPort first runs TryParse, which always overwrites it.
                            int iPort = -1;
                            // The name must equal a case label exactly. An unknown name falls to
                            // default, opens nothing, and the log below reports success or failure
                            // from ib_OpenPort as it already stood.
                            switch (SYSElecParam.ElecName)
                            {
                                case "顶尖PS1XD":

                                    // Each case opens only while ib_OpenPort is false, so calling
                                    // init again after a success does not reopen the device.
                                    if (!ib_OpenPort)
                                    {
                                        // The comm object is created before the port is opened;
                                        // the close paths reverse this, closing the port before
                                        // destroying the object.
                                        createPS1Comm();
                                        ib_OpenPort = openPS1Port(SYSElecParam.ElecPort, 9600);
                                    }
                                    break;
                                case "容大S1/Y系列":

                                    if (!ib_OpenPort)
                                    {
                                        // ElecPort without "COM" is read as the port, so "COM3"
                                        // gives 3 and "COM12" gives 12. If the rest is not a
                                        // number, TryParse leaves iPort at 0.
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // Success means a return of exactly 1. ElecBaud goes
                                        // through int.Parse, so a non-numeric baud throws and the
                                        // catch returns false. Example: ElecPort "COM3" with
                                        // ElecBaud "9600" calls pcbox_OpenComm(3, 9600).
                                        ib_OpenPort = pcbox_OpenComm(iPort, int.Parse(SYSElecParam.ElecBaud)) == 1;
                                    }
                                    break;
                                case "寺岗RM5800":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // The port number is parsed as in the case above, but the
                                        // baud rate is fixed at 9600 whatever ElecBaud holds.
                                        ib_OpenPort = OpenADCom(iPort, 9600);
                                    }
                                    break;
                                case "中崎ZC-U01":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // Passes the port name string, such as "COM3", not the
                                        // parsed number; the baud rate is again fixed at 9600.
                                        ib_OpenPort = Connect_pc(SYSElecParam.ElecPort, 9600);
                                    }
                                    break;
                                case "智崎":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // Same call shape as the case above: the port name string
                                        // plus a fixed 9600.
                                        ib_OpenPort = ZhiQiConnect_pc(SYSElecParam.ElecPort, 9600);
                                    }
                                    break;
                                case "台衡ACS-S313/363":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // Uses the same open routine and fixed baud rate as
                                        // another case, differing only by the name that selects
                                        // it.
                                        ib_OpenPort = OpenADCom(iPort, 9600);
                                    }
                                    break;
                                case "安仕达3代":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // InitImplement runs only after the device opened. If it
                                        // throws, ib_OpenPort stays true while the catch makes the
                                        // method return false.
                                        ib_OpenPort = OpenDevice(iPort, 9600);
                                        if (ib_OpenPort)
                                        {
                                            InitImplement();
                                        }
                                    }
                                    break;
                                case "中科英泰S系列":
                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // Casting to uint keeps the parsed number; a port name
                                        // whose remainder fails to parse passes 0.
                                        ib_OpenPort = OpenACSSCom((uint)iPort, (uint)9600);
                                    }
                                    break;
                                case "托利多iSmart-Evo":
                                    if (!ib_OpenPort)
                                    {
                                        // No device call is made. The flag alone marks this model
                                        // as open, and its close cases only clear the flag.
                                        ib_OpenPort = true;
                                    }
                                    break;
                                case "中科英泰ACS-S373":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // Same pattern as the other uint-based open: parsed port
                                        // number, fixed 9600.
                                        ib_OpenPort = OpenACS373Com((uint)iPort, (uint)9600);
                                    }
                                    break;
                                case "壹佳一C-P1":

                                    if (!ib_OpenPort)
                                    {
                                        // Port and baud go in as one string, such as "COM3:9600",
                                        // and any nonzero result counts as open.
                                        ib_OpenPort = OPO_Open(SYSElecParam.ElecPort + ":" + SYSElecParam.ElecBaud) != 0;
                                    }

                                    break;
                                default:
                                    break;
                            }
                            // Both outcomes are logged with ElecComLog passed along, and the log
                            // follows the flag, not whether this call did anything.
                            if (ib_OpenPort)
                            {
                                Log4NetService.NotesToFile3(SYSElecParam.ElecName + "电子秤端口打开成功", SYSElecParam.ElecComLog);
                            }
                            else
                            {
                                Log4NetService.NotesToFile3(SYSElecParam.ElecName + "电子秤端口打开失败", SYSElecParam.ElecComLog);
                            }

                        }
                    }
                    else if (SYSElecParam.PortType == "1")//拟制秤
                    {
                        // Nothing is opened for this type, so the method returns false even after
                        // an earlier success.
                        ib_OpenPort = false;
                    }
                    else
                    {
                        ib_OpenPort = false;
                    }
                }
                catch (Exception e)
                {
                    // ib_OpenPort keeps whatever a case set before the throw, so the flag can say
                    // open while this returns false.
                    Log4NetService.NotesToFile("初始化电子秤异常，信息：" + e.Message);
                    return false;
                }
                // Returns the shared flag rather than a local result, so a device already open
                // from an earlier call reports true.
                return ib_OpenPort;
            }
            // Reached only when port or name is "none"; ib_OpenPort is left as it was.
            return false;
        }

        /// <summary>
        /// 初始化电子秤(COM)
        /// </summary>
        /// <returns></returns>
        public bool AutoInitElecDev()
        {
            // The checks and model switch repeat DllAutoInitElecDev. This method differs only in
            // the branch taken when ElecInitDLL is not "1", which opens a SerialPort.
            DIGSCAL_NAME = SYSElecParam.ElecName;
            if (!"none".Equals(SYSElecParam.ElecPort.ToLower()) && !"none".Equals(DIGSCAL_NAME.ToLower()))
            {
                try
                {
                    if (SYSElecParam.PortType == "0")
                    {
                        if (SYSElecParam.ElecInitDLL == "1")//是否是DLL初始化
                        {
                            int iPort = -1;
                            switch (SYSElecParam.ElecName)
                            {
                                case "顶尖PS1XD":

                                    if (!ib_OpenPort)
                                    {
                                        createPS1Comm();
                                        ib_OpenPort = openPS1Port(SYSElecParam.ElecPort, 9600);
                                    }
                                    break;
                                case "容大S1/Y系列":

                                    if (!ib_OpenPort)
                                    {
                                        // Same parse as the matching case in DllAutoInitElecDev:
                                        // "COM12" gives 12, and the baud must be numeric or the
                                        // catch returns false.
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        ib_OpenPort = pcbox_OpenComm(iPort, int.Parse(SYSElecParam.ElecBaud)) == 1;
                                    }
                                    break;
                                case "寺岗RM5800":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        ib_OpenPort = OpenADCom(iPort, 9600);
                                    }
                                    break;
                                case "中崎ZC-U01":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        ib_OpenPort = Connect_pc(SYSElecParam.ElecPort, 9600);
                                    }
                                    break;
                                case "智崎":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        ib_OpenPort = ZhiQiConnect_pc(SYSElecParam.ElecPort, 9600);
                                    }
                                    break;
                                case "台衡ACS-S313/363":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        ib_OpenPort = OpenADCom(iPort, 9600);
                                    }
                                    break;
                                case "安仕达3代":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        // As in the DLL version, InitImplement runs only after a
                                        // successful open, and a throw from it leaves the flag
                                        // true while returning false.
                                        ib_OpenPort = OpenDevice(iPort, 9600);
                                        if (ib_OpenPort)
                                        {
                                            InitImplement();
                                        }
                                    }
                                    break;
                                case "中科英泰S系列":
                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        ib_OpenPort = OpenACSSCom((uint)iPort, (uint)9600);
                                    }
                                    break;
                                case "托利多iSmart-Evo":
                                    if (!ib_OpenPort)
                                    {
                                        ib_OpenPort = true;
                                    }
                                    break;
                                case "中科英泰ACS-S373":

                                    if (!ib_OpenPort)
                                    {
                                        int.TryParse(SYSElecParam.ElecPort.Replace("COM", ""), out iPort);
                                        ib_OpenPort = OpenACS373Com((uint)iPort, (uint)9600);
                                    }
                                    break;
                                 case "壹佳一C-P1":

                                    if (!ib_OpenPort)
                                    {
                                        // Port and baud are joined with a colon, and any nonzero
                                        // result counts as open.
                                        ib_OpenPort = OPO_Open(SYSElecParam.ElecPort+":"+SYSElecParam.ElecBaud )!=0;
                                    }

                                    break;
                                default:
                                    break;
                            }
                            if (ib_OpenPort)
                            {
                                Log4NetService.NotesToFile3(SYSElecParam.ElecName + "电子秤端口打开成功", SYSElecParam.ElecComLog);
                            }
                            else
                            {
                                Log4NetService.NotesToFile3(SYSElecParam.ElecName + "电子秤端口打开失败", SYSElecParam.ElecComLog);
                            }
                        }
                        else
                        {
                            // The SerialPort is built only once. After a close the same object is
                            // kept and reopened, so parity, data bits and threshold from the first
                            // build stay in force even if SYSElecParam changes later.
                            if (serialPort == null)
                            {
                                Log4NetService.NotesToFile2("尝试打开" + SYSElecParam.ElecName + " 端口:" + SYSElecParam.ElecPort + "，波特率:" + SYSElecParam.ElecBaud);
                                // A name containing this first marker gets odd parity and 7 data
                                // bits; every other name gets no parity and 8 data bits.
                                // ReceivedBytesThreshold is the number of buffered bytes needed
                                // before the DataReceived event fires.
                                if (SYSElecParam.ElecName.Contains("托利多DIVA"))
                                {
                                    serialPort = new SerialPort(SYSElecParam.ElecPort, int.Parse(SYSElecParam.ElecBaud), Parity.Odd, 7);
                                    serialPort.ReceivedBytesThreshold = 26;
                                }
                                else
                                {
                                    serialPort = new SerialPort(SYSElecParam.ElecPort, int.Parse(SYSElecParam.ElecBaud), Parity.None, 8);
                                    if (SYSElecParam.ElecName.Contains("大华ACS-30AB5位秤"))
                                    {
                                        // Only names containing this marker raise the threshold,
                                        // to 5 bytes; the others keep the SerialPort default of 1.
                                        serialPort.ReceivedBytesThreshold = 5;
                                    }
                                }
                            }
                            // ReceiveData is called only right after an Open, so every reopen runs
                            // it again.
                            if (!serialPort.IsOpen)
                            {
                                serialPort.Open();//打开串口
                                ReceiveData();
                            }
                            if (serialPort.IsOpen)
                            {
                                Log4NetService.NotesToFile("端口打开成功");
                                string command = SYSElecParam.ElecGetCmd;
                                // ElecGetCmd is a list split on "|". Each piece before a bar is
                                // written as it stands, and only the last piece goes through
                                // GetBalCMD. Example: "A|B|C" writes "A", then "B", then
                                // GetBalCMD("C").
                                int index = command.IndexOf("|");
                                // The loop needs index > 0, so an empty piece stops it. For
                                // example, "A||B" writes "A" and then hands "|B" whole to
                                // GetBalCMD.
                                while (index > 0)
                                {
                                    string name = command.Substring(0, index);

                                    serialPort.Write(name);
                                    Log4NetService.NotesToFile2("写指令:" + name);
                                    command = command.Substring(index + 1);
                                    index = command.IndexOf("|");
                                }
                                command = GetBalCMD(command);
                                // A blank result from GetBalCMD writes nothing, but the port still
                                // counts as open.
                                if (string.IsNullOrWhiteSpace(command) == false)
                                {

                                    serialPort.Write(command);

                                }
                                // The final command is logged even when nothing was written.
                                Log4NetService.NotesToFile3("写指令1:" + command, SYSElecParam.ElecComLog);
                                // Set only when the port is open after the steps above. A null
                                // ElecGetCmd throws in IndexOf, and the catch then returns false
                                // while the port stays open.
                                ib_OpenPort = true;

                            }
                        }
                    }
                    else if (SYSElecParam.PortType == "1")//拟制秤
                    {
                        ib_OpenPort = false;
                    }
                    else
                    {
                        ib_OpenPort = false;
                    }
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("初始化电子秤异常，信息：" + e.Message);
                    return false;
                }
                return ib_OpenPort;

            }
            return false;
        }
        /// <summary>
        /// 断开连接(DLL)
        /// </summary>
        /// <returns></returns>
        public bool DllAutocloseElecDev()
        {
            // PortType is not checked here. When ElecInitDLL is not "1", or the model is not open,
            // nothing runs and ib_ClosePort is returned as last set.
            if (SYSElecParam.ElecInitDLL == "1")
            {

                switch (SYSElecParam.ElecName)
                {
                    case "顶尖PS1XD":
                        if (ib_OpenPort)
                        {
                            // Closes the port before destroying the comm object, the reverse of
                            // the open order.
                            closePS1Port();
                            destoryPS1Comm();
                            ib_OpenPort = false;
                            ib_ClosePort = true;
                        }
                        break;
                    case "寺岗RM5800":
                        if (ib_OpenPort)
                        {
                            // The close result goes into ib_ClosePort, while ib_OpenPort is
                            // cleared even if closing failed, so a later init will try to open
                            // again.
                            ib_ClosePort = CloseADCom();
                            ib_OpenPort = false;
                        }
                        break;
                    case "中崎ZC-U01":

                        if (ib_OpenPort)
                        {
                            ib_ClosePort = Disconnect_pc();
                            ib_OpenPort = false;
                        }
                        break;
                    case "智崎":

                        if (ib_OpenPort)
                        {
                            ib_ClosePort = ZhiQiDisconnect_pc();
                            ib_OpenPort = false;
                        }
                        break;
                    case "容大S1/Y系列":

                        if (ib_OpenPort)
                        {
                            // Counts as closed only on a return of exactly 1, matching the open
                            // test.
                            ib_ClosePort = pcbox_CloseComm() == 1;
                            ib_OpenPort = false;
                        }
                        break;
                    case "台衡ACS-S313/363":

                        if (ib_OpenPort)
                        {
                            ib_ClosePort = CloseADCom();
                            ib_OpenPort = false;
                        }
                        break;
                    case "安仕达3代":

                        if (ib_OpenPort)
                        {
                            ib_ClosePort = CloseDevice();
                            ib_OpenPort = false;
                        }
                        break;
                    case "中科英泰S系列":
                        if (ib_OpenPort)
                        {
                            // The close call's result is not read; ib_ClosePort is set to true
                            // regardless.
                            CloseACSSCom();
                            ib_OpenPort = false;
                            ib_ClosePort = true;
                        }
                        break;
                    case "托利多iSmart-Evo":
                        if (ib_OpenPort)
                        {
                            // This model had no device call on open, so closing only flips the
                            // flags.
                            ib_OpenPort = false;
                            ib_ClosePort = true;
                        }
                        break;
                    case "中科英泰ACS-S373":
                        if (ib_OpenPort)
                        {
                            CloseACS373Com();
                            ib_OpenPort = false;
                            ib_ClosePort = true;
                        }
                        break;
                    case "壹佳一C-P1":

                        if (ib_OpenPort)
                        {
                           // Any result of OPO_Close is ignored; the flags record a close either
                           // way.
                           OPO_Close();
                            ib_OpenPort = false;
                            ib_ClosePort = true;
                        }
                        break;
                    default:
                        break;
                }
            }
            return ib_ClosePort;
        }
        /// <summary>
        /// 断开连接(COM)
        /// </summary>
        /// <returns></returns>
        public bool AutocloseElecDev()
        {
            // Handles both paths. The model switch repeats DllAutocloseElecDev, and the other
            // branch closes the shared SerialPort.
            try
            {
                if (SYSElecParam.PortType == "0")
                {
                    if (SYSElecParam.ElecInitDLL == "1")
                    {
                        switch (SYSElecParam.ElecName)
                        {
                            case "顶尖PS1XD":
                                if (ib_OpenPort)
                                {
                                    closePS1Port();
                                    destoryPS1Comm();
                                    ib_OpenPort = false;
                                    ib_ClosePort = true;
                                }
                                break;
                            case "寺岗RM5800":
                                if (ib_OpenPort)
                                {
                                    ib_ClosePort = CloseADCom();
                                    ib_OpenPort = false;
                                }
                                break;
                            case "中崎ZC-U01":

                                if (ib_OpenPort)
                                {
                                    ib_ClosePort = Disconnect_pc();
                                    ib_OpenPort = false;
                                }
                                break;
                            case "智崎":

                                if (ib_OpenPort)
                                {
                                    ib_ClosePort = ZhiQiDisconnect_pc();
                                    ib_OpenPort = false;
                                }
                                break;
                            case "容大S1/Y系列":

                                if (ib_OpenPort)
                                {
                                    ib_ClosePort = pcbox_CloseComm() == 1;
                                    ib_OpenPort = false;
                                }
                                break;
                            case "台衡ACS-S313/363":

                                if (ib_OpenPort)
                                {
                                    ib_ClosePort = CloseADCom();
                                    ib_OpenPort = false;
                                }
                                break;
                            case "安仕达3代":

                                if (ib_OpenPort)
                                {
                                    ib_ClosePort = CloseDevice();
                                    ib_OpenPort = false;
                                }
                                break;
                            case "中科英泰S系列":
                                if (ib_OpenPort)
                                {
                                    CloseACSSCom();
                                    ib_OpenPort = false;
                                    ib_ClosePort = true;
                                }
                                break;
                            case "托利多iSmart-Evo":
                                if (ib_OpenPort)
                                {
                                    ib_OpenPort = false;
                                    ib_ClosePort = true;
                                }
                                break;
                            case "中科英泰ACS-S373":
                                if (ib_OpenPort)
                                {
                                    CloseACS373Com();
                                    ib_OpenPort = false;
                                    ib_ClosePort = true;
                                }
                                break;
                            case "壹佳一C-P1":
                                if (ib_OpenPort)
                                {
                                    OPO_Close();
                                    ib_OpenPort = false;
                                    ib_ClosePort = true;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // The serial branch changes neither flag, so the return value is
                        // ib_ClosePort as last set. serialPort is kept rather than set to null, so
                        // AutoInitElecDev later reopens this same object.
                        if (serialPort != null)
                        {
                            if (serialPort.IsOpen)
                            {
                                if (serialPort != null)
                                {
                                    if (serialPort.IsOpen)
                                    {

                                        // Unread input and unsent output are dropped before Close,
                                        // so a reopen starts with empty buffers.
                                        serialPort.DiscardInBuffer();
                                        serialPort.DiscardOutBuffer();
                                        serialPort.Close();
                                    }
                                }
                            }

                        }

                    }
                }
                else if (SYSElecParam.PortType == "1")//拟制秤
                {
                    // For this type and for any unknown type, both flags are cleared and the
                    // method returns false.
                    ib_OpenPort = false;
                    ib_ClosePort = false;
                }
                else
                {
                    //异常
                    ib_OpenPort = false;
                    ib_ClosePort = false;
                }

            }
            catch (Exception e)
            {
                // Any exception returns false and leaves both flags as they stood when it was
                // thrown.
                Log4NetService.NotesToFile("初始化电子秤异常，信息：" + e.Message);
                return false;
            }

            // Logged on every path that did not throw, including when nothing was closed.
            Log4NetService.NotesToFile("AutocloseElecDev关闭串口"); 
                    
            return ib_ClosePort;
        }

        /// <summary>
        /// 开始称重方式：使用串口通讯
        /// </summary>
        /// <returns></returns>
        public WeightData ElecGetWeightCom()
        {

            // Only for names containing this marker, and only while the port is open, is a request
            // sent before returning; other models just return the stored data. serialPort must not
            // be null when the name matches.
            if (SYSElecParam.ElecName.Contains("耐克斯") && serialPort.IsOpen)
            {
                // Overwrites ElecGetCmd in the shared settings, so a later AutoInitElecDev with
                // the same settings object uses "80" as its single command piece through
                // GetBalCMD.
                SYSElecParam.ElecGetCmd = "80";

                // Sends one character whose code is 80, not the two characters "80".
                string message = ((char)80).ToString();
                if (string.IsNullOrWhiteSpace(message) == false)
                {

                    serialPort.Write(message);

                }
                ib_OpenPort = true;
                // Blocks the calling thread for 200 ms before the stored data is returned.
                System.Threading.Thread.Sleep(200);
            }
            // The port reader has already converted the stored reading to WeightUnit.
                return ComWeightData;
           
        }
        /// <summary>
        /// Clears the shared serial result before a new weighing, zeroing weight and total and
        /// clearing the success flag, so an earlier reading is not reported as new.
        /// </summary>
        public void ComWeightInit()
        {
            boolCtrlComData = false;//将数据接收改为false
            ComWeightData.ProductsWeight = 0;
            ComWeightData.ProductsTotal = 0;
            ComWeightData.WeightSuccess = false;
        }
        #region DLL初始化时用

        /// <summary>
        /// The model-routine counterpart of ComWeightInit: it zeroes DllWeightData the same way but
        /// has no receive flag to reset.
        /// </summary>
        public void DllWeightInit()
        {
            DllWeightData.ProductsWeight = 0;
            DllWeightData.ProductsTotal = 0;
            DllWeightData.WeightSuccess = false;
        }
        #endregion
    }
}
