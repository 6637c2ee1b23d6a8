/*
 * Opens the cash drawer by choosing a route from shared settings in CommBusiness. A port set to
 * "NONE" does nothing, and the scale-printing printer type hands the job to the weighing unit.
 * Otherwise the port name picks a serial write, the printer-layer drawer command, or both. The
 * serial route keeps one static SerialPort for all instances, opens it on demand and closes it
 * after each command. The entry method logs exceptions; the serial route catches its own and logs
 * only a failed program start.
 */
using System;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using System.IO.Ports;
using ComBusinessLayer.BaseBusiness;
using SeviceLayer;
using ElecGetWeight.BaseGetWeight;

namespace ComBusinessLayer.BaseBusiness.DevBusiness
{
    public class CashBoxBusiness : ICashBoxBusiness
    {
        /// <summary>
        /// Shared by every instance and created on the first serial opening with the port name
        /// configured at that moment, so a later port-name change is not picked up while the
        /// process runs.
        /// </summary>
        static SerialPort serialPort;
        /// <summary>
        /// 打开钱箱
        /// </summary>
        public void PushCashBoxHandle()
        {
            try
            {
                if ("NONE".Equals(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort))
                {
                    return;
                }

                if (CommBusiness.sysPrnParam.PrnPortType == "电子秤打印")
                {
                    OpenCashBoxByDev();
                }
                else
                {
                    // The COM check and the LPT/driver check are independent, so a port name
                    // containing both markers runs both routes.
                    if (CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort.Contains("COM"))
                    {
                        OpenCashBoxByCom();
                    }
                    if (CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort.Contains("LPT") || CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort.Contains("驱动"))
                    {
                        OpenCashBoxByLPT();
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("开钱箱异常:" + ex.Message);
            }
        }

        private void OpenCashBoxByCom()
        {
            try
            {
                if (serialPort == null)
                {
                    Log4NetService.NotesToFile2("尝试打开端口:" + CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort);
                    // Fixed at 9600 baud, no parity and 8 data bits; stop bits keep the SerialPort
                    // default.
                    serialPort = new SerialPort(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort, 9600, Parity.None, 8);
                }

                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }

                if (serialPort.IsOpen)
                {
                    // The command is a comma-separated list of decimal character codes. Split
                    // always yields at least one element, so a value without commas falls to the
                    // single-element branch.
                    string[] cmStrs = CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd.Split(',');

                    if (cmStrs.Length > 1)
                    {
                        string cmd = string.Empty;
                        foreach (string cm in cmStrs)
                        {
                            // Each code becomes one char; for example "1,2,3" gives three chars
                            // with codes 1, 2 and 3. A non-numeric entry throws, and the outer
                            // catch ends the attempt.
                            cmd += (char)int.Parse(cm);
                        }

                        serialPort.Write(cmd);

                        Log4NetService.NotesToFile2("写开钱箱指令:" + cmd);
                    }
                    else if (cmStrs.Length == 1)
                    {
                        try
                        {
                            // A single entry is passed to Process.Start as a program or file to
                            // run instead of being sent as serial bytes; an empty setting throws
                            // here and is logged.
                            System.Diagnostics.Process.Start(cmStrs[0]);
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("钱箱指令异常：" + ex.Message);
                        }
                    }

                    if (serialPort != null)
                    {
                        // The port is closed after every attempt, so the next call reopens it.
                        serialPort.Close();
                    }
                }
            }
            catch
            {

            }
        }

        private void OpenCashBoxByUSB()
        {

        }

        private void OpenCashBoxByDev()
        {
            ElecGetWeightUnit.ACSOpenDrawer();
        }

        private void OpenCashBoxByLPT()
        {
            PrnModelBusiness.OpenDrawerCmd(CommBusiness.sysCashBoxScreenParam.OpenCashierBoxPort,
                    CommBusiness.sysPrnParam.PrnName,
                    CommBusiness.sysCashBoxScreenParam.OpenCashierBoxCmd);
        }

        private void OpenCashBoxByNET()
        {

        }
        
    }
}
