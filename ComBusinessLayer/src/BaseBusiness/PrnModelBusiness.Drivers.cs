/*
 * Sends a receipt, given as a list of lines that each carry a height multiplier, to a printer over
 * one of five channels: the Windows print driver, a serial port, a TCP socket, a raw USB driver
 * queue or a parallel port, each reporting an EnumPrinterStatus. The byte-level channels share one
 * build step: a font-size command per line, the line text in Encoding.Default plus a newline,
 * three feed lines and a cut command, merged by PrinterCmdUtils.byteMerger. The serial and
 * parallel paths also surround the text with optional head and end logo bitmaps, and the network
 * path sends a beep command after a successful print. The serial port object and the parallel
 * handle are static state that lives across calls and is closed after each print. The remaining
 * methods open a cash drawer on a background thread and maintain t_print_item_set layout rows in
 * SQLite: importing them from a comma-separated file, copying a report's items and recomputing
 * line-wrap flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System.Reflection;
using System.Data.SQLite;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using SeviceLayer.DbService;
using Models.PrintModels;
using System.Threading;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness :IPrnModelBusiness
    {
        #region 驱动打印
        /// <summary>
        /// Prints through the named Windows printer, with PrnDrvInfo.DriverPrintHandle drawing each
        /// page. A blank or "NONE" printer name returns SetInfoError before anything is created.
        /// There is no try block, so a non-numeric PrnWordWidth or a failing Print call throws to
        /// the caller; otherwise Normal is returned as soon as Print returns.
        /// </summary>
        private static EnumPrinterStatus PrintByDriver(PrnSendDrvInfo PrnDrvInfo, PrinterParam PrnReceipt)
        {
            if (string.IsNullOrWhiteSpace(PrnReceipt.PrnName) || PrnReceipt.PrnName == "NONE")
            {
                return EnumPrinterStatus.SetInfoError;
            }

            PrintDocument printDocument = new PrintDocument();
            // PaperSize takes hundredths of an inch, and the width scales linearly with
            // PrnWordWidth: "48" gives 48*100*80/1066.8 ≈ 359.95, which the int cast truncates to
            // 359.
            printDocument.DefaultPageSettings.PaperSize = new PaperSize("Custom", (int)(double.Parse(PrnReceipt.PrnWordWidth) * 100 * 80 / 1066.8), 12897);
            printDocument.PrinterSettings.PrinterName = PrnReceipt.PrnName;
            printDocument.PrintController = new StandardPrintController();
            printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
            // Page content comes entirely from the caller-supplied handler; this method sets only
            // the paper, the printer name and the controller.
            printDocument.PrintPage += new PrintPageEventHandler(PrnDrvInfo.DriverPrintHandle);
            printDocument.EndPrint += new PrintEventHandler(printDocument_EndPrint);
            printDocument.Print();
            return EnumPrinterStatus.Normal;
        }

        private static void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
        }

        private static void printDocument_EndPrint(object sender, PrintEventArgs e)
        {
        }
        #endregion

        #region 串口
        /// <summary>
        /// Writes the receipt to a serial port in three stages: an optional head logo, the text
        /// lines with font commands, feed and cut, then an optional end logo. Any exception after
        /// the port is open is logged and returns PrnError, and the port is closed in every case
        /// once it has been opened.
        /// </summary>
        private static EnumPrinterStatus PrintByCOM(List<PrnTicketInfo> PrnLineList, PrinterParam PrnReceipt)
        {
            try
            {
                // The port object is created only on the first call; later calls reuse it, so its
                // port name and baud rate come from the call that created it. A non-numeric
                // PrnBaud throws here and is swallowed by the empty catch.
                if (serialPort == null)
                {
                    Log4NetService.NotesToFile2("尝试打开" + PrnReceipt.PrnPort + " 端口:" + PrnReceipt.PrnPort + "，波特率:" + PrnReceipt.PrnBaud);
                    serialPort = new SerialPort(PrnReceipt.PrnPort, int.Parse(PrnReceipt.PrnBaud), Parity.None, 8);
                }
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }
            }
            catch
            {
            }

            // Open failures are swallowed above, so whether the port is usable is decided here: a
            // missing or closed port returns PrnError before anything is built.
            if (serialPort == null || !serialPort.IsOpen)
            {
                return EnumPrinterStatus.PrnError;
            }

            List<byte[]> cmdList = new List<byte[]>();
            try
            {
                //打印头部图片
                if (File.Exists(PrnReceipt.HeadLogoUrl) && !string.IsNullOrWhiteSpace(PrnReceipt.HeadLogoUrl))
                {
                    // The logo goes straight to the port as bitmap bytes from bmpToByte, followed
                    // by a space and a newline, before any text command is queued.
                    Image headImage = Image.FromFile(PrnReceipt.HeadLogoUrl);
                    Bitmap headBitmap = new Bitmap(headImage);
                    byte[] headBytes = PrinterCmdUtils.bmpToByte(headBitmap);
                    byte[] headLineBytes = Encoding.Default.GetBytes(" " + '\n');
                    serialPort.Write(headBytes, 0, headBytes.Length);
                    serialPort.Write(headLineBytes, 0, headLineBytes.Length);
                }

                foreach (PrnTicketInfo ticketInfo in PrnLineList)
                {
                    // iHeigtTimes is nullable and .Value throws when it is null; the catch below
                    // turns that into PrnError for the whole receipt.
                    cmdList.Add(PrinterCmdUtils.fontSetTimes(ticketInfo.iHeigtTimes.Value));
                    cmdList.Add(Encoding.Default.GetBytes(ticketInfo.sPrnLineStr + '\n'));
                }
                cmdList.Add(PrinterCmdUtils.nextLine(3));
                cmdList.Add(PrinterCmdUtils.feedPaperCutPartial());

                byte[] allBytes = PrinterCmdUtils.byteMerger(cmdList);
                // The merged buffer is decoded back to a string and split on '\n', then each
                // segment is re-encoded and written separately with a byte 10 between segments.
                // Since every text line ends in '\n', the last segment holds only the bytes after
                // the final newline, which is why no byte 10 is added after it.
                string[] lines = Encoding.Default.GetString(allBytes).Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    byte[] lineBytes = Encoding.Default.GetBytes(lines[i]);
                    serialPort.Write(lineBytes, 0, lineBytes.Length);
                    if (i + 1 != lines.Length)
                    {
                        serialPort.Write(new byte[] { 10 }, 0, 1);
                    }
                }

                //打印尾部图片
                if (File.Exists(PrnReceipt.EndLogoUrl) && !string.IsNullOrWhiteSpace(PrnReceipt.EndLogoUrl))
                {
                    Image endImage = Image.FromFile(PrnReceipt.EndLogoUrl);
                    Bitmap endBitmap = new Bitmap(endImage);
                    byte[] endBytes = PrinterCmdUtils.bmpToByte(endBitmap);
                    byte[] endLineBytes = Encoding.Default.GetBytes(" " + '\n');
                    serialPort.Write(endBytes, 0, endBytes.Length);
                    serialPort.Write(endLineBytes, 0, endLineBytes.Length);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("串口打印出错：" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            finally
            {
                // Closing here, even after success, means the next call has to reopen the same
                // object at the IsOpen check above.
                if (serialPort != null)
                {
                    serialPort.Close();
                }
            }
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region 网口
        /// <summary>
        /// Connects once, sends the whole buffer, waits 50 ms and closes the socket. Every error,
        /// including an unparsable IP, is only logged, so the caller cannot tell whether the data
        /// arrived.
        /// </summary>
        private static void SendSocketMsg(string ip, int port, byte[] data)
        {
            try
            {
                IPAddress address = IPAddress.Parse(ip);
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socket.Connect(new IPEndPoint(address, port));
                    socket.Send(data, data.Length, SocketFlags.None);
                    Thread.Sleep(50);
                }
                catch (Exception connectEx)
                {
                    Log4NetService.NotesToFile(ip + "," + port.ToString() + "连接打印机失败:" + connectEx.Message);
                }
                finally
                {
                    socket.Close();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("发送打印信息时，出现异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Builds the beep packet as the printer's beep command followed by three bytes: the count
        /// and the interval, both in BCD, and a fixed 3.
        /// </summary>
        private static void Beep(string ip, int port)
        {
            int beepTimes = 1;
            int beepInterval = 20;
            byte[] beepCmd = PrinterCmdUtils.GetBeepCmd();
            byte[] data = new byte[beepCmd.Length + 3];
            beepCmd.CopyTo(data, 0);
            //次数和间隔转为BCD码
            data[beepCmd.Length] = (byte)((255 & beepTimes) + (255 & beepTimes) / 10 * 6);
            data[beepCmd.Length + 1] = (byte)((255 & beepInterval) + (255 & beepInterval) / 10 * 6);
            data[beepCmd.Length + 2] = 3;
            SendSocketMsg(ip, port, data);
        }

        /// <summary>
        /// Sends the text lines, feed and cut over a raw TCP connection, without logos. A build or
        /// send error is logged and returns PrnError; only a complete send is followed by the beep.
        /// </summary>
        private static EnumPrinterStatus PrintByNET(List<PrnTicketInfo> PrnLineList, PrinterParam PrnReceipt)
        {
            // The address is parsed and the socket created outside the try, so an invalid
            // PrnIPAddress throws to the caller instead of returning PrnError.
            IPAddress address = IPAddress.Parse(PrnReceipt.PrnIPAddress);
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                List<byte[]> cmdList = new List<byte[]>();
                foreach (PrnTicketInfo ticketInfo in PrnLineList)
                {
                    cmdList.Add(PrinterCmdUtils.fontSetTimes(ticketInfo.iHeigtTimes.Value));
                    cmdList.Add(Encoding.Default.GetBytes(ticketInfo.sPrnLineStr + '\n'));
                }
                cmdList.Add(PrinterCmdUtils.nextLine(3));
                cmdList.Add(PrinterCmdUtils.feedPaperCutPartial());

                byte[] allBytes = PrinterCmdUtils.byteMerger(cmdList);
                string[] lines = Encoding.Default.GetString(allBytes).Split('\n');
                // The port is always 9100 whatever the settings hold, and the connection opens
                // only after all bytes are built, so a build error never connects.
                socket.Connect(new IPEndPoint(address, 9100));
                for (int i = 0; i < lines.Length; i++)
                {
                    byte[] lineBytes = Encoding.Default.GetBytes(lines[i]);
                    socket.Send(lineBytes, lineBytes.Length, SocketFlags.None);
                    if (i + 1 != lines.Length)
                    {
                        socket.Send(new byte[] { 10 }, 1, SocketFlags.None);
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("网口打印出错:" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            finally
            {
                if (socket != null)
                {
                    socket.Close();
                }
            }
            // The beep uses its own connection to the same address; its failures are only logged
            // and never change the Normal result.
            Beep(PrnReceipt.PrnIPAddress, 9100);
            return EnumPrinterStatus.Normal;
        }

        /// <summary>
        /// Same connect, send and close sequence as SendSocketMsg, without the 50 ms pause before
        /// closing and with its own log texts.
        /// </summary>
        private static void SendSocketMsgAll(string ip, int port, byte[] data)
        {
            try
            {
                IPAddress address = IPAddress.Parse(ip);
                Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socket.Connect(new IPEndPoint(address, port));
                    socket.Send(data, data.Length, SocketFlags.None);
                }
                catch (Exception connectEx)
                {
                    Log4NetService.NotesToFile(ip + "," + port.ToString() + "预打二维码连接打印机失败:" + connectEx.Message);
                }
                finally
                {
                    socket.Close();
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("SendSocketMsgAll异常：" + ex.Message);
            }
        }
        #endregion

        #region USB
        /// <summary>
        /// Sends the whole receipt as one raw job to the printer queue named by PrnName, with no
        /// logos. The font command depends on PrnPageType; a null PrnPageType or a null height
        /// throws inside the try and returns PrnError.
        /// </summary>
        private static EnumPrinterStatus PrintByUSB(List<PrnTicketInfo> PrnLineList, PrinterParam PrnReceipt)
        {
            try
            {
                List<byte[]> cmdList = new List<byte[]>();
                foreach (PrnTicketInfo ticketInfo in PrnLineList)
                {
                    // Branch order matters: a type containing "针" gets the two dot-matrix commands
                    // (Chinese, then English) even if it also contains "58"; otherwise "58"
                    // selects the 58 variant and anything else the default command.
                    if (PrnReceipt.PrnPageType.Contains("针"))
                    {
                        cmdList.Add(PrinterCmdUtils.ZhenDaCHNfontSetTimes(ticketInfo.iHeigtTimes.Value));
                        cmdList.Add(PrinterCmdUtils.ZhenDaENfontSetTimes(ticketInfo.iHeigtTimes.Value));
                    }
                    else if (PrnReceipt.PrnPageType.Contains("58"))
                    {
                        cmdList.Add(PrinterCmdUtils.fontSetTimes58(ticketInfo.iHeigtTimes.Value));
                    }
                    else
                    {
                        cmdList.Add(PrinterCmdUtils.fontSetTimes(ticketInfo.iHeigtTimes.Value));
                    }
                    cmdList.Add(Encoding.Default.GetBytes(ticketInfo.sPrnLineStr + '\n'));
                }
                cmdList.Add(PrinterCmdUtils.nextLine(3));
                //58纸只有设置了切纸才切纸
                if (!PrnReceipt.PrnPageType.Contains("58") || PrnReceipt.JudgeCutPage == "1")
                {
                    cmdList.Add(PrinterCmdUtils.feedPaperCutPartial());
                }

                byte[] allBytes = PrinterCmdUtils.byteMerger(cmdList);
                // The buffer goes out in a single call rather than per line, and the helper's
                // return value is not checked, so a rejected job still reports Normal.
                RawPrinterHelper.SendBytesToPrinter(PrnReceipt.PrnName, allBytes);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("驱动按USB模式打印出错:" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region 并口
        /// <summary>
        /// Stores the CreateFile result in the static iHandle, where -1 means the open failed.
        /// WriteLPT and CloseLPT act on that same handle, so a print must run open, writes and
        /// close in order, and two prints must not overlap.
        /// </summary>
        private static bool OpenLPT(string LptStr)
        {
            //GENERIC_WRITE, OPEN_EXISTING
            iHandle = CreateFile(LptStr, 0x40000000, 0, 0, 3, 0, 0);
            return iHandle != -1;
        }

        private static bool WriteLPT(byte[] mybyte)
        {
            if (iHandle != -1)
            {
                // Each write gets a fresh zeroed OVERLAPPED; the written count is discarded and
                // only WriteFile's success flag is returned.
                OVERLAPPED overlapped = new OVERLAPPED();
                int written = 0;
                return WriteFile(iHandle, mybyte, mybyte.Length, ref written, ref overlapped);
            }
            return false;
        }

        private static bool CloseLPT()
        {
            // iHandle keeps its old value after closing; the next OpenLPT overwrites it.
            return CloseHandle(iHandle);
        }

        /// <summary>
        /// Writes the receipt to a parallel port: head logo, text lines with page-type font
        /// commands and a conditional cut, then end logo. A failed open returns PrnError before the
        /// try, so no close is attempted; once open, the handle is closed on every path.
        /// </summary>
        private static EnumPrinterStatus PrintByLPT(List<PrnTicketInfo> PrnLineList, PrinterParam PrnReceipt)
        {
            if (!OpenLPT(PrnReceipt.PrnPort))
            {
                return EnumPrinterStatus.PrnError;
            }

            List<byte[]> cmdList = new List<byte[]>();
            try
            {
                //打印头部图片
                if (File.Exists(PrnReceipt.HeadLogoUrl) && !string.IsNullOrWhiteSpace(PrnReceipt.HeadLogoUrl))
                {
                    Image headImage = Image.FromFile(PrnReceipt.HeadLogoUrl);
                    Bitmap headBitmap = new Bitmap(headImage);
                    byte[] headBytes = PrinterCmdUtils.bmpToByte(headBitmap);
                    byte[] headLineBytes = Encoding.Default.GetBytes(" " + '\n');
                    // Logo write results are ignored, whereas a failed text write below stops the
                    // print.
                    WriteLPT(headBytes);
                    WriteLPT(headLineBytes);
                }

                foreach (PrnTicketInfo ticketInfo in PrnLineList)
                {
                    if (PrnReceipt.PrnPageType.Contains("针"))
                    {
                        cmdList.Add(PrinterCmdUtils.ZhenDaCHNfontSetTimes(ticketInfo.iHeigtTimes.Value));
                        cmdList.Add(PrinterCmdUtils.ZhenDaENfontSetTimes(ticketInfo.iHeigtTimes.Value));
                    }
                    else if (PrnReceipt.PrnPageType.Contains("58"))
                    {
                        cmdList.Add(PrinterCmdUtils.fontSetTimes58(ticketInfo.iHeigtTimes.Value));
                    }
                    else
                    {
                        cmdList.Add(PrinterCmdUtils.fontSetTimes(ticketInfo.iHeigtTimes.Value));
                    }
                    cmdList.Add(Encoding.Default.GetBytes(ticketInfo.sPrnLineStr + '\n'));
                }
                cmdList.Add(PrinterCmdUtils.nextLine(3));
                //58纸只有设置了切纸才切纸
                if (!PrnReceipt.PrnPageType.Contains("58") || PrnReceipt.JudgeCutPage == "1")
                {
                    cmdList.Add(PrinterCmdUtils.feedPaperCutPartial());
                }

                byte[] allBytes = PrinterCmdUtils.byteMerger(cmdList);
                string[] lines = Encoding.Default.GetString(allBytes).Split('\n');
                for (int i = 0; i < lines.Length; i++)
                {
                    // The first failed write returns PrnError at once; the finally still closes
                    // the handle and the end logo is skipped.
                    if (!WriteLPT(Encoding.Default.GetBytes(lines[i])))
                    {
                        return EnumPrinterStatus.PrnError;
                    }
                    if (i + 1 != lines.Length && !WriteLPT(new byte[] { 10 }))
                    {
                        return EnumPrinterStatus.PrnError;
                    }
                }

                //打印尾部图片
                if (File.Exists(PrnReceipt.EndLogoUrl) && !string.IsNullOrWhiteSpace(PrnReceipt.EndLogoUrl))
                {
                    Image endImage = Image.FromFile(PrnReceipt.EndLogoUrl);
                    Bitmap endBitmap = new Bitmap(endImage);
                    byte[] endBytes = PrinterCmdUtils.bmpToByte(endBitmap);
                    byte[] endLineBytes = Encoding.Default.GetBytes(" " + '\n');
                    WriteLPT(endBytes);
                    WriteLPT(endLineBytes);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("并口打印出错：" + ex.Message);
                return EnumPrinterStatus.PrnError;
            }
            finally
            {
                CloseLPT();
            }
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region 钱箱
        /// <summary>
        /// Opens a cash drawer according to sDrawerPortType; "NONE" returns at once. The work runs
        /// on a background STA thread, so this call returns before anything is sent and errors are
        /// only logged there.
        /// </summary>
        public static void OpenDrawerCmd(string sDrawerPortType, string sPrintName, string sSendCmd)
        {
            if (sDrawerPortType == "NONE")
            {
                return;
            }

            Thread drawerThread = new Thread(() =>
            {
                try
                {
                    // sSendCmd is a comma-separated list of decimal codes, each becoming one char:
                    // "65,66" gives "AB". The literal "外部指令" skips parsing, and any other
                    // non-numeric part makes int.Parse throw, which is logged at the outer catch.
                    string[] cmdParts = sSendCmd.Split(',');
                    string cmdStr = string.Empty;
                    if (sSendCmd != "外部指令")
                    {
                        foreach (string part in cmdParts)
                        {
                            cmdStr += (char)int.Parse(part);
                        }
                    }

                    // "驱动开钱箱" sends through the printer driver, LPT types write to the port
                    // directly, "外部指令" with another non-COM type launches open.dll, and a type
                    // containing COM sends nothing from this method.
                    if (sDrawerPortType == "驱动开钱箱")
                    {
                        // Multiple codes go to the printer queue as a string; a single part is
                        // treated as a program or file to start instead.
                        if (cmdParts.Length > 1)
                        {
                            RawPrinterHelper.SendStringToPrinter(sPrintName, cmdStr);
                        }
                        else
                        {
                            try
                            {
                                // A single part reaches here only if it parsed as an integer or is
                                // "外部指令", because int.Parse above throws otherwise. Start failures
                                // are ignored.
                                Process.Start(cmdParts[0]);
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (!sDrawerPortType.Contains("COM"))
                    {
                        if (sDrawerPortType.Contains("LPT"))
                        {
                            // Uses its own local handle, separate from the static iHandle used by OpenLPT and WriteLPT.
                            var drawerHandle = CreateFile(sDrawerPortType, 0x40000000, 0, 0, 3, 0, 0);
                            byte[] cmdBytes = new byte[cmdStr.Length];
                            for (int i = 0; i < cmdStr.Length; i++)
                            {
                                // The char cast keeps only the low 8 bits, so a code of 300 is
                                // sent as 44.
                                cmdBytes[i] = (byte)cmdStr[i];
                            }
                            if (drawerHandle != -1)
                            {
                                OVERLAPPED overlapped = new OVERLAPPED();
                                int written = 0;
                                WriteFile(drawerHandle, cmdBytes, cmdBytes.Length, ref written, ref overlapped);
                            }
                            // CloseHandle is called even when the open returned -1.
                            CloseHandle(drawerHandle);
                        }
                        else if (sSendCmd == "外部指令")
                        {
                            // Reached only for non-COM, non-LPT port types when sSendCmd is
                            // "外部指令"; nothing happens if the file is absent from the application
                            // base directory.
                            string openFile = AppDomain.CurrentDomain.BaseDirectory + "open.dll";
                            if (File.Exists(openFile))
                            {
                                Process.Start(openFile);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("开钱箱异常：" + ex.Message);
                }
            });
            drawerThread.SetApartmentState(ApartmentState.STA);
            drawerThread.IsBackground = true;
            drawerThread.Start();
        }
        #endregion

        #region 格式设置
        /// <summary>
        /// Appends the text as one line, only to a file that already exists; a missing file is
        /// never created and nothing is reported.
        /// </summary>
        public static void WriteTxtFile(string sFileName, string sContentStr)
        {
            if (File.Exists(sFileName))
            {
                File.AppendAllLines(sFileName, new List<string> { sContentStr });
            }
        }

        /// <summary>
        /// Reads a public member by name, trying a property first and then a field, and throws
        /// FormatException when neither exists.
        /// </summary>
        private static object ValueForName(object oValue, string name)
        {
            Type type = oValue.GetType();
            PropertyInfo property = type.GetProperty(name);
            if (property != null)
            {
                return property.GetValue(oValue, null);
            }
            FieldInfo field = type.GetField(name);
            if (field != null)
            {
                return field.GetValue(oValue);
            }
            throw new FormatException("未找到命名参数: " + name);
        }

        /// <summary>
        /// Imports layout rows from a comma-separated text file into t_print_item_set. A missing
        /// file or any error is only logged, never thrown.
        /// </summary>
        public static void ReadTxtFile(string sFileName)
        {
            try
            {
                if (File.Exists(sFileName))
                {
                    string sql = "insert into t_print_item_set (sStoreID,sTerminalNo,sRepName,sItemName,sItemValue,iItemDigits,iItemValueType,iItemNamePrnYN,sItemOtherName,sUserDefStr,iRepType,iPrnType,iSumWidth,iRepWidth,iRepHeight,iPrnSortNo,iPrnSumLines,iPrnSumItems,iPrnItemRow,iPrnItemCol,iLinePosY,iLineHeight,iPrnFontNo,iSolid,iHeigtTimes,iWidthTimes,iPrnAlign,iItemWidth,iOverWidth,iAreaSort,iAutoWordrap,sMemo) values (@sStoreID,@sTerminalNo,@sRepName,@sItemName,@sItemValue,@iItemDigits,@iItemValueType,@iItemNamePrnYN,@sItemOtherName,@sUserDefStr,@iRepType,@iPrnType,@iSumWidth,@iRepWidth,@iRepHeight,@iPrnSortNo,@iPrnSumLines,@iPrnSumItems,@iPrnItemRow,@iPrnItemCol,@iLinePosY,@iLineHeight,@iPrnFontNo,@iSolid,@iHeigtTimes,@iWidthTimes,@iPrnAlign,@iItemWidth,@iOverWidth,@iAreaSort,@iAutoWordrap,@sMemo)";
                    List<SQLiteParameter[]> paramList = new List<SQLiteParameter[]>();
                    foreach (string line in File.ReadLines(sFileName))
                    {
                        //第一列为序号，不导入
                        List<string> fields = new List<string>(line.Split(','));
                        // Each line must split into at least 33 fields, and a value that contains
                        // a comma shifts every later column. A short line throws, which is caught
                        // at the outer catch, so no row from the file is inserted because the
                        // insert runs only after the loop ends.
                        paramList.Add(new SQLiteParameter[]
                        {
                            new SQLiteParameter("@sStoreID", fields[1]),
                            new SQLiteParameter("@sTerminalNo", fields[2]),
                            new SQLiteParameter("@sRepName", fields[3]),
                            new SQLiteParameter("@sItemName", fields[4]),
                            new SQLiteParameter("@sItemValue", fields[5]),
                            new SQLiteParameter("@iItemDigits", fields[6]),
                            new SQLiteParameter("@iItemValueType", fields[7]),
                            new SQLiteParameter("@iItemNamePrnYN", fields[8]),
                            new SQLiteParameter("@sItemOtherName", fields[9]),
                            new SQLiteParameter("@sUserDefStr", fields[10]),
                            new SQLiteParameter("@iRepType", fields[11]),
                            new SQLiteParameter("@iPrnType", fields[12]),
                            new SQLiteParameter("@iSumWidth", fields[13]),
                            new SQLiteParameter("@iRepWidth", fields[14]),
                            new SQLiteParameter("@iRepHeight", fields[15]),
                            new SQLiteParameter("@iPrnSortNo", fields[16]),
                            new SQLiteParameter("@iPrnSumLines", fields[17]),
                            new SQLiteParameter("@iPrnSumItems", fields[18]),
                            new SQLiteParameter("@iPrnItemRow", fields[19]),
                            new SQLiteParameter("@iPrnItemCol", fields[20]),
                            new SQLiteParameter("@iLinePosY", fields[21]),
                            new SQLiteParameter("@iLineHeight", fields[22]),
                            new SQLiteParameter("@iPrnFontNo", fields[23]),
                            new SQLiteParameter("@iSolid", fields[24]),
                            new SQLiteParameter("@iHeigtTimes", fields[25]),
                            new SQLiteParameter("@iWidthTimes", fields[26]),
                            new SQLiteParameter("@iPrnAlign", fields[27]),
                            new SQLiteParameter("@iItemWidth", fields[28]),
                            new SQLiteParameter("@iOverWidth", fields[29]),
                            new SQLiteParameter("@iAreaSort", fields[30]),
                            new SQLiteParameter("@iAutoWordrap", fields[31]),
                            new SQLiteParameter("@sMemo", fields[32])
                        });
                    }
                    // All rows collected from the file are passed to a single ExecuteSql call with
                    // the one insert statement.
                    DbHelper.ExecuteSql(sql, paramList);
                }
                else
                {
                    Log4NetService.NotesToFile("格式文本文件不存在");
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("读格式文本文件异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Gives placeholder rows a real store ID: sid 5 produces "update t_print_item_set set
        /// sStoreID = 5 where sStoreID = '-1'". Rows with any other store ID are left alone.
        /// </summary>
        public static void UpdatePrintItemSetStoreID(int sid)
        {
            string sql = "update t_print_item_set set sStoreID = " + sid.ToString() + " where sStoreID = '-1'";
            DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// Copies a report's items under a new name by reading them for area sort 2 and inserting
        /// each again with sRepName changed. Each insert also resets the font and bold of the whole
        /// new report, so the last copied item decides them.
        /// </summary>
        public static void AddNewRepItemSet(string sOldRepName, string sNewRepName, int iRepType)
        {
            List<PrnItemSet> itemSetList = GetRepDBAreaItemSetList(sOldRepName, iRepType, 2);
            foreach (PrnItemSet itemSet in itemSetList)
            {
                itemSet.sRepName = sNewRepName;
                InsertPrintItemSetInfo(itemSet);
            }
        }

        /// <summary>
        /// Inserts one layout row, binding info as the parameter source, then applies that row's
        /// font and bold to every row of the same report. If the insert throws, the update is
        /// skipped and the error is only logged.
        /// </summary>
        public static void InsertPrintItemSetInfo(PrnItemSet info)
        {
            try
            {
                string sql = "insert into t_print_item_set (sStoreID,sTerminalNo,sRepName,sItemName,sItemValue,iItemDigits,iItemValueType,iItemNamePrnYN,sItemOtherName,sUserDefStr,iRepType, iPrnType,iSumWidth,iRepWidth,iRepHeight,iPrnSortNo,iPrnSumLines,iPrnSumItems,iPrnItemRow,iPrnItemCol,iLinePosY,iLineHeight,iPrnFontNo,iSolid,iHeigtTimes,iWidthTimes,iPrnAlign,iItemWidth,iOverWidth,iAreaSort,iAutoWordrap,sMemo) values (@sStoreID,@sTerminalNo,@sRepName,@sItemName,@sItemValue,@iItemDigits,@iItemValueType,@iItemNamePrnYN,@sItemOtherName,@sUserDefStr,@iRepType, @iPrnType,@iSumWidth,@iRepWidth,@iRepHeight,@iPrnSortNo,@iPrnSumLines,@iPrnSumItems,@iPrnItemRow,@iPrnItemCol,@iLinePosY,@iLineHeight,@iPrnFontNo,@iSolid,@iHeigtTimes,@iWidthTimes,@iPrnAlign,@iItemWidth,@iOverWidth,@iAreaSort,@iAutoWordrap,@sMemo)";
                DbHelper.ExecuteScalar(sql, info);

                //同一报表统一字体和加粗
                sql = "update t_print_item_set set iPrnFontNo = @iPrnFontNo, iSolid = @iSolid where sRepName = @sRepName";
                // The update matches sRepName only, not the store, terminal or report type, so
                // every row with that report name takes the last inserted item's values.
                List<SQLiteParameter[]> paramList = new List<SQLiteParameter[]>();
                paramList.Add(new SQLiteParameter[]
                {
                    new SQLiteParameter("@iPrnFontNo", (object)info.iPrnFontNo),
                    new SQLiteParameter("@iSolid", (object)info.iSolid),
                    new SQLiteParameter("@sRepName", info.sRepName)
                });
                DbHelper.ExecuteSql(sql, paramList);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertPrintItemSetInfo异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Recomputes iAutoWordrap for one area of a report and writes the flags back; an empty
        /// list changes nothing. Flags are first reset to 0, then set wherever the running width
        /// reaches iSumWidth, and finally on the item with the highest sort number.
        /// </summary>
        public static void PrintItemSetAutoWrap(string sRepName, int iTmpRepType, int iTmpAreaSort)
        {
            List<PrnItemSet> itemSetList = GetRepDBAreaItemSetList(sRepName, iTmpRepType, iTmpAreaSort);
            if (itemSetList == null || itemSetList.Count <= 0)
            {
                return;
            }

            // If any iPrnSortNo is null, Max skips it; only when every value is null does .Value
            // throw, and the exception reaches the caller.
            int maxSortNo = itemSetList.Max(x => x.iPrnSortNo).Value;
            int sumWidth = 0;

            foreach (PrnItemSet itemSet in itemSetList)
            {
                itemSet.iAutoWordrap = 0;
            }
            //累计宽度超过总宽度时换行
            foreach (PrnItemSet itemSet in itemSetList)
            {
                sumWidth += itemSet.iItemWidth.Value;
                // With iSumWidth 40 and widths 20, 15, 10, 30 in list order, the running sums are
                // 20, 35, then 45, so the third item wraps and the sum restarts, and the fourth
                // reaches only 30. The outcome depends on the list order returned by
                // GetRepDBAreaItemSetList.
                if (sumWidth >= itemSet.iSumWidth.Value)
                {
                    itemSet.iAutoWordrap = 1;
                    sumWidth = 0;
                }
            }
            //最后一项换行
            foreach (PrnItemSet itemSet in itemSetList)
            {
                // Only the first item in list order that holds the maximum sort number is flagged.
                if (itemSet.iPrnSortNo == maxSortNo)
                {
                    itemSet.iAutoWordrap = 1;
                    break;
                }
            }

            // Rows are matched by report, sort number, type and area, so rows that share a sort
            // number within one area all take the same flag.
            string sql = "update t_print_item_set set iAutoWordrap = @iAutoWordrap where sRepName = @sRepName and iPrnSortNo = @iPrnSortNo and iRepType = @iRepType and iAreaSort = @iAreaSort";
            List<SQLiteParameter[]> paramList = new List<SQLiteParameter[]>();
            foreach (PrnItemSet itemSet in itemSetList)
            {
                paramList.Add(new SQLiteParameter[]
                {
                    new SQLiteParameter("@iAutoWordrap", (object)itemSet.iAutoWordrap),
                    new SQLiteParameter("@sRepName", sRepName),
                    new SQLiteParameter("@iPrnSortNo", (object)itemSet.iPrnSortNo),
                    new SQLiteParameter("@iRepType", iTmpRepType),
                    new SQLiteParameter("@iAreaSort", iTmpAreaSort)
                });
            }
            if (paramList.Count > 0)
            {
                DbHelper.ExecuteSql(sql, paramList);
            }
        }
        #endregion
    }
}
