using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using SeviceLayer;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        #region 定时器定义部分

        private void AutoStartdispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so this start-up step runs only once, even though the
            // timer would otherwise keep ticking.
            AutoStartdispatcherTimer.Stop();
            if (Program.main != null)
            {
                // Minimizing and setting the size to 0×0 keeps the main window out of sight while
                // the start-up weighing action runs.
                Program.main.WindowState = WindowState.Minimized;
                Program.main.Height = 0;
                Program.main.Width = 0;
            }

            //这里调用下开机自动称重打印
            if (ComBusinessLayer.BaseBusiness.CommBusiness.GlobalFirstAutoStartWeightFlag
                && ComBusinessLayer.BaseBusiness.CommBusiness.ServerWeightPrnSet)
            {
                //传递此参数即可
                this.Setcommand(null);

            }
            else
            {
                this.WeightPrintCommandEvent(null);
            }
        }

        #endregion


        #region 条码处理

        /// <summary>
        /// Only key-down events (wParam 0x0100) with nCode 0 are handled. Every event, handled or
        /// not, is still passed on with CallNextHookEx so other windows keep getting keystrokes.
        /// </summary>
        int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode == 0)
            {
                EventMsg evenMsg = (EventMsg)Marshal.PtrToStructure(lParam, typeof(EventMsg));
                if (wParam == 0x0100)
                {
                    barCode.VirtKey = evenMsg.message & 0xff;
                    barCode.ScanCode = evenMsg.paramL & 0xff;
                    StringBuilder strKeyName = new StringBuilder(225);

                    // Multiplying by 65536 moves the scan code into bits 16–23, the lParam layout
                    // GetKeyNameText reads. For example, scan code 0x1C becomes 0x1C0000.
                    if (GetKeyNameText(barCode.ScanCode * 65536, strKeyName, 255) > 0)
                    {
                        barCode.KeyName = strKeyName.ToString().Trim(' ');
                    }
                    else
                    {
                        barCode.KeyName = "";
                    }

                    byte[] keystate = new byte[256];
                    uint key = 0;
                    GetKeyboardState(keystate);
                    if (ToAscii(barCode.VirtKey, barCode.ScanCode, keystate, ref key, 0))
                    {
                        barCode.Ascll = key;
                        barCode.Chr = Convert.ToChar(key);
                    }

                    // Key timing tells typing from a scanner. A gap of more than 50 ms since the
                    // previous key counts as manual input, and a gap of 50 ms or less counts as
                    // scanner input. The first key of a scan follows a pause, so it is appended in
                    // the manual branch. The fast keys after it go to the scanner branch and
                    // extend the same strBarCode.
                    TimeSpan timeSpan = DateTime.Now.Subtract(barCode.Time);
                    if (timeSpan.TotalMilliseconds > 50)//两次击键50ms以上 手动输入
                    {
                        strBarCode += barCode.Chr.ToString();
                        // The text box mirrors the buffer only from the second character on, so a
                        // single stray key never shows as a product code.
                        if (strBarCode.Length > 1)
                        {
                            Program.zmmainVeiwModel.InputProductCode = strBarCode;
                        }
                        if (((evenMsg.message & 0xff) == '\r') && strBarCode.Length > 1) //如果是回车并且条码信息长度大于1          
                        {
                            Program.zmmainVeiwModel.CalulateBarcode(Program.zmmainVeiwModel.InputProductCode, Program.zmmainVeiwModel.DTlist);
                            Program.zmmainVeiwModel.InputProductCode = "";
                            strBarCode = "";
                        }
                    }
                    else //扫描枪
                    {
                        // A scanned code must be longer than 3 characters before Enter submits it.
                        // Shorter input stays in the buffer.
                        if (((evenMsg.message & 0xff) == '\r') && strBarCode.Length > 3) //如果是回车并且条码信息长度大于3
                        {
                            barCode.BarCode = strBarCode;
                            Program.zmmainVeiwModel.InputProductCode = strBarCode;
                            Program.zmmainVeiwModel.CalulateBarcode(Program.zmmainVeiwModel.InputProductCode, Program.zmmainVeiwModel.DTlist);
                            Program.zmmainVeiwModel.InputProductCode = "";
                            strBarCode = "";
                            barCode.IsValid = true;


                            //分发消息给各个页面
                            return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
                        }
                        else //扫描信息
                        {
                            strBarCode += barCode.Chr.ToString();
                        }
                    }
                    barCode.Time = DateTime.Now;

                    // asm is an optional listener. When it is null, keys are only buffered and
                    // looked up.
                    if (asm != null)
                    {
                        asm(barCode);
                    }
                    barCode.IsValid = false;

                }
            }
            return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
        }

        public bool StartHook()
        {
            if (hKeyboardHook == 0)
            {
                hookproc = KeyboardHookProc;//因为SetWindowsHookEx需要一个安装的钩子函数(HOOKPROC类型)作为参数，所以必须创建一个局部变量来储存回调函数（ 如果时实时用KeyboardHookProc ，该实例会随时被c#垃圾回收器回收掉，导致以后无法调用到
                IntPtr pInstance = GetModuleHandle(System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName);
                hKeyboardHook = SetWindowsHookEx(13, hookproc, pInstance, 0);//WH_KEYBOARD_LL
            }
            // Success means SetWindowsHookEx returned a non-zero handle. A second call while a
            // hook exists only reports that handle.
            return hKeyboardHook == 0 ? false : true;
        }
        public bool StopHook()
        {
            if (hKeyboardHook == 0)
                return true;
            else
                return UnhookWindowsHookEx(hKeyboardHook);
        }


        #endregion


        #region 电子秤相关方法

        private void bwAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            // This loop never ends. It polls about ten times a second (100 ms sleep) and updates
            // the shared weight and the status images.
            while (true)
            {
                // A scale named "NONE" turns polling off, but the loop still sleeps and rechecks,
                // so a later change of settings is picked up.
                if (Program.sysElecParam != null && Program.sysElecParam.ElecName != "NONE")
                {
                    if (Program.sysElecParam.ElecInitDLL == "1")
                    {
                        ComBusinessLayer.BaseBusiness.CommBusiness.GlobalCurrWeight = electronicBusiness.ElecGetWeightDll().ProductsWeight;
                        ComBusinessLayer.BaseBusiness.CommBusiness.GlobalWeightSuccess = electronicBusiness.ElecGetWeightDll().WeightSuccess;
                    }
                    else
                    {
                        ComBusinessLayer.BaseBusiness.CommBusiness.GlobalCurrWeight = electronicBusiness.getGlobalCurrWeight();
                        ComBusinessLayer.BaseBusiness.CommBusiness.GlobalWeightSuccess = electronicBusiness.getGlobalWeightSuccess();
                    }

                    // The displayed weight is the raw weight minus AccuWeight. For example, 1.5 −
                    // 0.2 shows as 1.3.
                    this.CurrElecWeight = (ComBusinessLayer.BaseBusiness.CommBusiness.GlobalCurrWeight - AccuWeight).ToString();

                    // The amount is recalculated only when the weight is not "0" and a price is
                    // set. Otherwise CurrElecSellAmt keeps its previous value. For example, weight
                    // 1.3 at price 10 gives 13.
                    if (ComBusinessLayer.BaseBusiness.CommBusiness.bCurrShowElecPrn
                        && !String.IsNullOrWhiteSpace(CurrElecWeight)
                        && CurrElecWeight != "0"
                        && CurrElecSellPrice != 0)
                    {
                        this.CurrElecSellAmt = Convert.ToDecimal(CurrElecWeight) * CurrElecSellPrice;
                    }

                    if (ComBusinessLayer.BaseBusiness.CommBusiness.GlobalWeightSuccess)
                    {
                        WeightSuccessImg = true;
                        WeightFailImg = false;
                    }
                    else
                    {
                        WeightSuccessImg = false;
                        WeightFailImg = true;
                    }
                }

               

                System.Threading.Thread.Sleep(100);
            }
        }

        #endregion

        private void MallOrderFlashTimer_Tick(object sender, EventArgs e)
        {

            // MallNewNums must parse as an integer, or this throws. While it is above zero the
            // flag flips on every tick, so one on/off blink spans two ticks.
            if (int.Parse(MallNewNums) > 0)
            {
                MallOrderFlash = !MallOrderFlash;
            }
            else
            {
                MallOrderFlash = false;
            }
        }

        public string GetBalCMD(string cmd)
        {
            // For the scale names listed below, the given command is replaced by a fixed frame.
            // Any other name passes the command through unchanged.
            string retuten = cmd;
            //处理特殊指令下需要需要特定指令
            switch (Program.sysElecParam.ElecName)
            {
                case "托利多DIVA":
                case "托利多VIVA":
                case "托利多8位DIVA":
                    retuten = new string(new char[] { (char)0x04, (char)0x02, (char)0x31, (char)0x30, (char)0x03 });
                    break;
                case "太航ACS-L-POS":
                    retuten = new string(new char[] { (char)0x02, (char)0x31, (char)0x30, (char)0x03, (char)0x0D, (char)0x0A });
                    break;
                case "迪宝G系列":
                    retuten = new string(new char[] { (char)0x24 });
                    break;
                case "耐克斯ADS-P":
                    retuten = new string(new char[] { (char)0x50 });
                    break;
            }
            return retuten;
        }

        public void CloseElecPort()
        {
            try
            {
                if (ElecSerialPort != null && ElecSerialPort.IsOpen)
                {
                    if (ElecSerialPort != null && ElecSerialPort.IsOpen)
                    {
                        ElecSerialPort.DiscardInBuffer();
                        ElecSerialPort.DiscardOutBuffer();
                        ElecSerialPort.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A new SerialPort is built only when ElecSerialPort is null. An existing object is
        /// reopened with its first port, baud and framing, and sDevPort and sDevBaud are then
        /// ignored.
        /// </summary>
        public bool OpenElecPort(string sDevPort, string sDevBaud)
        {
            string sComName = sDevPort;
            string sBaud = sDevBaud;
            try
            {
                if (ElecSerialPort == null)
                {
                    Log4NetService.NotesToFile("尝试打开端口:" + sComName + "，波特率:" + sBaud);

                    //托利多需要单独设置
                    if (Program.sysElecParam.ElecName.Contains("托利多DIVA"))
                    {
                        ElecSerialPort = new SerialPort(sComName, int.Parse(sBaud), Parity.Odd, 7);
                        // DataReceived is raised only after this many bytes are buffered.
                        ElecSerialPort.ReceivedBytesThreshold = 26;
                    }
                    else
                    {
                        ElecSerialPort = new SerialPort(sComName, int.Parse(sBaud), Parity.None, 8);
                        if (Program.sysElecParam.ElecName.Contains("大华ACS-30AB5位秤"))
                        {
                            ElecSerialPort.ReceivedBytesThreshold = 5;
                        }
                    }
                }
                if (!ElecSerialPort.IsOpen)
                {
                    ElecSerialPort.Open();
                }

                if (ElecSerialPort.IsOpen)
                {
                    if (ElecSerialPort.IsOpen)
                    {
                        Log4NetService.NotesToFile("端口打开成功");
                        //写入取数指令
                        //需要判断当前设备的指令

                        string cmdString = Program.sysElecParam.ElecGetCmd;

                        // ElecGetCmd holds commands split by '|'. Each piece before a '|' is
                        // written as it is, and the last piece goes through GetBalCMD. For
                        // example, "A|B|C" writes "A", then "B", then "C" or its replacement. A
                        // '|' at index 0 stops the loop at once.
                        int idex = cmdString.IndexOf("|");
                        while (idex > 0)
                        {
                            string cmdX = cmdString.Substring(0, idex);
                            ElecSerialPort.Write(cmdX);
                            Log4NetService.NotesToFile2("写指令:" + cmdX);
                            cmdString = cmdString.Substring(idex + 1);
                            idex = cmdString.IndexOf("|");
                        }

                        //设置特殊内容
                        cmdString = GetBalCMD(cmdString);
                        if (!String.IsNullOrWhiteSpace(cmdString))
                        {
                            ElecSerialPort.Write(cmdString);
                        }
                        Log4NetService.NotesToFile2("写指令1:" + cmdString);

                        this.ib_OpenPort = true;
                        // The handler is removed before it is added, so opening the port more than
                        // once never subscribes it twice.
                        ElecSerialPort.DataReceived -= new SerialDataReceivedEventHandler(ElecSerialPort_DataReceived);
                        ElecSerialPort.DataReceived += new SerialDataReceivedEventHandler(ElecSerialPort_DataReceived);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("初始化电子秤异常：" + ex.Message);
                return false;
            }
        }

        public bool OpenICDishDev(string sDevPort, string sDevBaud)
        {
            try
            {
                sICDishPort = sDevPort;
                sICDishBaud = sDevBaud;

                // As with the scale port, the port object is created only once. Later calls reuse
                // its original port and baud.
                if (ICDishserialPort == null)
                {
                    Log4NetService.NotesToFile("尝试打开端口:" + sICDishPort + "，波特率:" + sICDishBaud);

                    ICDishserialPort = new SerialPort(sICDishPort, int.Parse(sICDishBaud), Parity.None, 8);
                }

                if (!ICDishserialPort.IsOpen)
                {
                    ICDishserialPort.Open();
                }

                if (ICDishserialPort.IsOpen)
                {
                    Log4NetService.NotesToFile("端口打开成功");
                    this.ib_OpenPort = true;
                    ICDishserialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    ICDishserialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("初始化智能餐盘端口出错：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// This returns true only when an open port was actually closed. A null or already closed
        /// port returns false. After an exception it returns whatever ib_ClosePort held before.
        /// </summary>
        public bool CloseICDishDev()
        {
            try
            {
                if (ICDishserialPort != null && ICDishserialPort.IsOpen)
                {
                    if (ICDishserialPort.IsOpen)
                    {
                        ICDishserialPort.DiscardInBuffer();
                        ICDishserialPort.DiscardOutBuffer();

                        ICDishserialPort.Close();
                        this.ib_ClosePort = true;

                    }
                    else
                    {
                        this.ib_ClosePort = false;
                    }
                }
                else
                {
                    this.ib_ClosePort = false;
                }
            }
            catch
            {
            }

            return this.ib_ClosePort;
        }


        public void SendDishDevCMD(int SendCMDType, string sWriteStr)
        {
            try
            {
                // The "NONE" check ignores case.
                if (Program.sysCashBoxScreenParam.ICDishPort.ToUpper() == "NONE")
                {
                    TelriVo.CommControls.CMessageBox.CMessageBox.Show("您还未设置智能餐盘的参数，无法使用此功能！", 0, "");
                }
                else
                {
                    byte[] aFFInstruct = null;//初始化
                    byte[] sQueryWeight = null;//初始化

                    byte[] WriteTagMessageInstruct = new byte[43];//初始化
                    byte[] WriteTagMessageData = new byte[47];//初始化

                    int i = 0;
                    Byte sXorCodeByte = 0;
                    switch (SendCMDType)
                    {
                        case 1: //复位

                            aFFInstruct = new byte[] { 0xA5, 0x02, 0x05, 0x00, 0x00, 0x00, 0xFE, 0xEC, 0x17, 0x03 };//复位指令 8单元重量归零
                            ICDishserialPort.Write(aFFInstruct, 0, 10);


                            break;

                        case 3: //往标签里面写入生鲜信息

                            // At least 36 bytes must come out of the encoding below. If fewer do,
                            // the copy loop throws and no frame is sent.
                            sWriteStr = sWriteStr.SubStringByCharLeft(36, " ");


                            WriteTagMessageData[0] = 0xA5;
                            WriteTagMessageData[1] = 0x02;

                            WriteTagMessageInstruct[0] = 0x2A;
                            WriteTagMessageInstruct[1] = 0x00;
                            WriteTagMessageInstruct[2] = 0x00;
                            WriteTagMessageInstruct[3] = 0x00;
                            WriteTagMessageInstruct[4] = (Byte)(33);//33=标签类型1+标签号1+标签个数+32-通信主机向标签发送的自定义字符串
                            WriteTagMessageInstruct[5] = (Byte)(0x01);
                            // The instruction holds 7 fixed bytes plus 36 text bytes, 43 in all.
                            WriteTagMessageInstruct[6] = (Byte)(0x09);

                            Byte[] byteCode = System.Text.Encoding.Default.GetBytes(sWriteStr);


                            for (i = 0; i < (36); i++)
                            {
                                WriteTagMessageInstruct[7 + i] = byteCode[i];
                            }

                            // The XOR check byte covers only the 43 instruction bytes, not the two
                            // leading frame bytes.
                            foreach (Byte c in WriteTagMessageInstruct)
                                sXorCodeByte ^= c;

                            for (i = 0; i < (43); i++)
                                WriteTagMessageData[2 + i] = WriteTagMessageInstruct[i];

                            // Frame size: 2 leading bytes + 43 instruction bytes + 1 check byte +
                            // 1 closing 0x03 = 47.
                            WriteTagMessageData[45] = sXorCodeByte;
                            WriteTagMessageData[46] = 0x03;

                            ICDishserialPort.Write(WriteTagMessageData, 0, 47);

                            break;

                        case 4://称重询问

                            sQueryWeight = new byte[] { 0xA5, 0x02, 0x06, 0x00, 0x00, 0x00, 0x23, 0x01, 0x09, 0x2D, 0x03 };//称重询问
                            ICDishserialPort.Write(sQueryWeight, 0, 11);

                            break;

                        case 5: //测试通讯

                            byte[] aCheckService = new byte[] { 0xA5, 0x02, 0x04, 0x00, 0x00, 0x00, 0x01, 0x05, 0x03 };//标签服务器查询
                            ICDishserialPort.Write(aCheckService, 0, 9);

                            break;
                    }
                }


            }
            catch
            {
            }

        }
    }
}
