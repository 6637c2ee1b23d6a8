/*
 * Reads a card serial number from the reader whose port and baud rate come from
 * CommBusiness.sysCashBoxScreenParam. Read_Card opens the port with rf_init, looks for a card with
 * rf_card (which fills the static snr), beeps, and formats snr through getICCardSNR. Every attempt
 * that gets past the "NONE" port check ends in ExitCard, which resets the reader and closes the
 * handle held in icdev.
 */
using System;
using System.Timers;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;
using System.Windows.Threading;
using Models.DBModels;
using ElecGetWeight;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Reads a contactless card's serial number through the reader functions in
    /// SeviceLayer.InterfaceService.iccardcommon. Every failure comes back as an empty string.
    /// </summary>
    public class ICCardBusiness : IICCardBusiness
    {
        private string membercode;


        public string ReadCard()
        {
            return Read_Card();
        }

        /// <summary>
        /// These fields are static, so all instances share them. getICCardSNR reads the snr left by
        /// the last rf_card call, so it is only meaningful right after a successful rf_card in the
        /// same read.
        /// </summary>
        private static ushort tagtype = 0;
        private static byte size = 0;
        private static uint snr = 0;
        private string portname = "COM1";
        public static short st;
        public static int sec;
        private int baud = 4;
        private delegate string MyDelegate2();
        private short port;
        /// <summary>
        /// Handle returned by rf_init. ExitCard resets and closes whatever handle is stored here,
        /// so it must hold the handle of the current read.
        /// </summary>
        public int icdev;

        public ICCardBusiness()
        {

        }
        public string Read_Card()
        {
            string cCardno = "";

            // Cleared at the start of every read because snr is shared, static state.
            snr = 0;
            // The "NONE" setting, in any letter case, switches the reader off. This return comes
            // before the try block, so no port is opened and ExitCard is not called.
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() == "NONE")
            {
                return cCardno;
            }

            try
            {
                portname = CommBusiness.sysCashBoxScreenParam.ICReaderPort;
                // The trailing digits of the port name are used, so "COM3" gives 3. port-- then
                // makes it zero-based (3 becomes 2).
                short.TryParse(portname.Substring(portname.TrimEnd("0123456789".ToCharArray()).Length), out port);  //得到com口    

                // Int32.Parse throws on a non-numeric baud setting. The empty catch below then
                // makes Read_Card return "".
                baud = Int32.Parse(CommBusiness.sysCashBoxScreenParam.ICReaderBaud);    //得到波特率
                port--;
                icdev = SeviceLayer.InterfaceService.iccardcommon.rf_init(port, baud);//初始化通讯端口

                if (icdev < 0)
                {
                    Log4NetService.NotesToFile("初始化读卡器失败");
                    ExitCard();

                    return "";
                }

                st = SeviceLayer.InterfaceService.iccardcommon.rf_card(icdev, 0, out snr); //寻天线范围内的卡，状态装入st，卡序列号装入snr,天带天线范围内多张卡，自动选择一张卡号最小的卡进行选卡 

                if (st != 0)//判断是否寻到卡
                {
                    ExitCard();

                    return "";
                }

                SeviceLayer.InterfaceService.iccardcommon.rf_beep(icdev, 10);//蜂鸣器响

                cCardno = getICCardSNR();//获取卡号

                SeviceLayer.Log4NetService.NotesToFile("读卡成功：" + cCardno);


            }
            catch
            {
            }
            finally
            {
                ExitCard();
            }

            return cCardno;
        }

        public void ExitCard()
        {
            try
            {
                SeviceLayer.InterfaceService.iccardcommon.rf_reset(icdev, 10);//结束处理后，进入休眠状态
                SeviceLayer.InterfaceService.iccardcommon.rf_exit(icdev);//断开端口
            }
            catch
            {
            }
        }

        public string getICCardSNR()
        {
            // A uint has at most 10 decimal digits, so the result is always exactly 10 characters.
            // For example, snr 12345 gives "0000012345".
            return (snr.ToString().PadLeft(10, '0'));
        }
    }
}
