/*
 * Sends an amount and its label type to a customer display over a serial port, with the byte
 * layout chosen by the configured display model. DisplayHandle runs Display on a new background
 * STA thread so the caller does not wait on the port, and any exception there is dropped. Display
 * reads port, baud, model and voice settings from CommBusiness on every call, reuses one static
 * SerialPort, opens it, writes, and closes it again. FillStringtoDecimal pads plain numbers for
 * the numeric models, and ReturnDisplayInfo supplies text labels for the PD9000 model.
 */
using System;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using System.IO.Ports;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public class DisplayBusiness : IDisplayBusiness
    {
        /// <summary>
        /// Static, so every instance and every background thread started by DisplayHandle use this
        /// same port object.
        /// </summary>
        static SerialPort serialPort;

        public DisplayBusiness()
        {
            
        }

        /// <summary>
        /// 客显
        /// </summary>
        /// <param name="sDisplayContent"></param>
        /// <param name="iDisplayType"></param>
        public void DisplayHandle(string sDisplayContent,DisplayInfoType iDisplayType)
        {
            System.Threading.Thread th = new System.Threading.Thread(() =>            
            {
                try
                {
                    Display(sDisplayContent, iDisplayType);
                }
                catch
                {

                }
            });

            // IsBackground lets the process exit without waiting for a pending display write.
            th.SetApartmentState(System.Threading.ApartmentState.STA);
            th.IsBackground = true;
            th.Start();
        }

        public void Display(string sDisplayContent, DisplayInfoType iDisplayType)
        {
            char esc = (char)(int.Parse("27"));

            // An empty or "NONE" port setting turns the display off, and the method returns
            // without writing.
            if (!string.IsNullOrEmpty(CommBusiness.sysCashBoxScreenParam.DisplayPort) && !"NONE".Equals(CommBusiness.sysCashBoxScreenParam.DisplayPort))
            {
                if (serialPort == null)
                {
                    // DisplayBaud must parse as an integer; otherwise a FormatException leaves the
                    // method, and the thread wrapper in DisplayHandle drops it.
                    serialPort = new SerialPort(CommBusiness.sysCashBoxScreenParam.DisplayPort,
                        int.Parse(CommBusiness.sysCashBoxScreenParam.DisplayBaud),
                        Parity.None, 8);
                }

                if (!serialPort.IsOpen)
                {
                    try
                    {
                        // Port name and baud are reapplied before each open, so changed settings
                        // take effect on the next call even though the object was created earlier.
                        serialPort.PortName = CommBusiness.sysCashBoxScreenParam.DisplayPort;
                        serialPort.BaudRate = int.Parse(CommBusiness.sysCashBoxScreenParam.DisplayBaud);

                        serialPort.Open();
                    }
                    catch (Exception ex)
                    {
                        // A failed open is only logged; the IsOpen check below then skips the
                        // write.
                        Log4NetService.NotesToFile("打开串口异常：" + ex.Message);
                    }
                }

                if (serialPort.IsOpen)
                {
                    //提示操作员主机所发数据的信息
                    try
                    {
                        Log4NetService.NotesToFile("发送给客显的显示信息：" + sDisplayContent + "；显示类别：" + Convert.ToInt32(iDisplayType).ToString());
                    }
                    catch
                    {

                    }

                    if (CommBusiness.sysCashBoxScreenParam.DisplayModel == "PD9000")
                    {
                        // PD9000 gets one text line of label, colon and content; for example type
                        // 2 with "15.00" sends "总计:15.00". Types outside 1 to 4 give an empty
                        // label.
                        serialPort.WriteLine(ReturnDisplayInfo(Convert.ToInt32(iDisplayType))+":"+sDisplayContent);
                    }
                    else
                    {
                        string vioceStartStr = "";

                        // Voice setting "0" sends no prefix. Values "1" to "3" pick a fixed byte
                        // prefix, and any other value writes an empty string.
                        if ("0" != CommBusiness.sysCashBoxScreenParam.DisplayVoice)
                        {
                            switch (CommBusiness.sysCashBoxScreenParam.DisplayVoice)
                            {
                                case "1":
                                    vioceStartStr = ((char)31).ToString() + ((char)35).ToString() + ((char)48).ToString() + ((char)48).ToString() + ((char)48).ToString() + ((char)48).ToString() + ((char)48).ToString() + ((char)48).ToString();
                                    break;
                                case "2":
                                    vioceStartStr = ((char)31).ToString() + ((char)35).ToString() + ((char)49).ToString() + ((char)48).ToString() + ((char)49).ToString() + ((char)50).ToString() + ((char)51).ToString() + ((char)49).ToString();
                                    break;
                                case "3":
                                    vioceStartStr = ((char)31).ToString() + ((char)35).ToString() + ((char)49).ToString() + ((char)48).ToString() + ((char)49).ToString() + ((char)50).ToString() + ((char)51).ToString() + ((char)49).ToString();
                                    break;
                                default:
                                    break;
                            }                            

                            serialPort.Write(vioceStartStr);
                        }

                        if (CommBusiness.sysCashBoxScreenParam.DisplayModel == "DIY8N")
                        {
                            // DIY8N sends the content as given, without the decimal padding the
                            // other models use, and sends the type selection after the content
                            // rather than before it.
                            if (!string.IsNullOrEmpty(sDisplayContent))
                            {
                                string curValue = FillStringtoDecimal(sDisplayContent);

                                serialPort.Write(((char)27).ToString() + ((char)81).ToString() + ((char)65).ToString() + sDisplayContent + ((char)13).ToString());

                                serialPort.Write(((char)27).ToString() + ((char)115).ToString() + Convert.ToInt32(iDisplayType).ToString());
                            }
                        }
                        else if (CommBusiness.sysCashBoxScreenParam.DisplayModel == "LED8N")
                        {
                            // For LED8N and the default model, the sequence is the esc "@" write,
                            // then the type selection, then the padded content ending in a
                            // carriage return. WriteLine also appends the port's NewLine.
                            serialPort.Write(esc + "@");

                            string sCmd = esc + "s"+Convert.ToInt32(iDisplayType).ToString();

                            serialPort.Write(sCmd);

                            if (!string.IsNullOrEmpty(sDisplayContent))
                            {
                                serialPort.WriteLine(((char)27).ToString() + ((char)81).ToString() + ((char)65).ToString() + FillStringtoDecimal(sDisplayContent) + (char)13);
                            }
                        }
                        else
                        {
                            serialPort.Write(esc + "@");

                            string sCmd = esc + "s" + Convert.ToInt32(iDisplayType).ToString();

                            serialPort.Write(sCmd);

                            if (!string.IsNullOrEmpty(sDisplayContent))
                            {
                                serialPort.WriteLine(((char)27).ToString() + ((char)81).ToString() + ((char)65).ToString() + FillStringtoDecimal(sDisplayContent) + (char)13);
                            }
                        }
                    }

                    // Closed after every message, so the next call reopens the port with the
                    // current settings.
                    serialPort.Close();                   
                }
            }

            return;
        }

        /// <summary>
        /// 主机显示信息转化
        /// </summary>
        /// <param name="text"></param>
        private string FillStringtoDecimal(string text)
        {
            // Callers pass only non-empty text. Worked cases: "12" (short, no dot) becomes
            // "12.00"; "1.5" (length 3, dot after the first char) becomes "1.50"; "1234567" and
            // "12.5" are returned unchanged.
            if (text.Length < 7 && text.IndexOf(".") < 0)
            {
                text += ".00";
            }
            else if (text.Length == 3 && text.IndexOf(".") > 0)
            {
                text += "0";
            }

            return text;
        }

        /// <summary>
        /// 主机行头信息说明
        /// </summary>
        /// <param name="iType"></param>
        private string ReturnDisplayInfo(int iType)
        {
            string sResChar = "";
            // Maps display types 1 to 4 to the labels unit price, total, payment received and
            // change; any other value yields an empty string.
            switch (iType)
            {
                case 1:
                    sResChar = "单价";
                    break;
                case 2:
                    sResChar = "总计";
                    break;
                case 3:
                    sResChar = "收款";
                    break;
                case 4:
                    sResChar = "找零";
                    break;
                default:
                    break;
            }

            return sResChar;
        }
    }
}
