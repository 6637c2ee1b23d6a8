/*
 * Holds peripheral settings as string properties. They cover the cash-drawer port and command, the
 * display model with its port and baud rate, the ICReader and ICDish ports and baud rates, the
 * DeputyScreen size and content flags, the VDM device address and position, and EWCodePath.
 * Defaults come from the field initializers. Each setter stores the value and then calls
 * RaisePropertyChanged with the property's name as a literal. DeputyScreenDPI is the only setter
 * with side effects: it maps a preset code to a width and height.
 */
using System;

namespace Models.PrintModels
{
    [Serializable]
    public class CashBoxParam : NotificationObject
    {
        #region 外围设置
        private string m_OpenCashierBoxPort = "NONE";
        public string OpenCashierBoxPort
        {
            get { return m_OpenCashierBoxPort; }
            set { m_OpenCashierBoxPort = value; RaisePropertyChanged("OpenCashierBoxPort"); }
        }

        private string m_OpenCashierBoxCmd = "NONE";
        public string OpenCashierBoxCmd
        {
            get { return m_OpenCashierBoxCmd; }
            set { m_OpenCashierBoxCmd = value; RaisePropertyChanged("OpenCashierBoxCmd"); }
        }

        private string m_DisplayModel = "NONE";
        public string DisplayModel
        {
            get { return m_DisplayModel; }
            set { m_DisplayModel = value; RaisePropertyChanged("DisplayModel"); }
        }

        private string m_DisplayPort = "NONE";
        public string DisplayPort
        {
            get { return m_DisplayPort; }
            set { m_DisplayPort = value; RaisePropertyChanged("DisplayPort"); }
        }

        private string m_DisplayBaud = "9600";
        public string DisplayBaud
        {
            get { return m_DisplayBaud; }
            set { m_DisplayBaud = value; RaisePropertyChanged("DisplayBaud"); }
        }

        /// <summary>
        /// ICReaderPort and ICReaderBaud are separate from ICDishPort and ICDishBaud further down.
        /// Each pair has its own defaults and is set independently.
        /// </summary>
        private string m_ICReaderPort = "NONE";
        public string ICReaderPort
        {
            get { return m_ICReaderPort; }
            set { m_ICReaderPort = value; RaisePropertyChanged("ICReaderPort"); }
        }

        private string m_ICReaderBaud = "9600";
        public string ICReaderBaud
        {
            get { return m_ICReaderBaud; }
            set { m_ICReaderBaud = value; RaisePropertyChanged("ICReaderBaud"); }
        }

        private string m_DisplayProdShow = "0";
        public string DisplayProdShow
        {
            get { return m_DisplayProdShow; }
            set { m_DisplayProdShow = value; RaisePropertyChanged("DisplayProdShow"); }
        }
        private string m_DisplayVoice = "1";
        public string DisplayVoice
        {
            get { return m_DisplayVoice; }
            set { m_DisplayVoice = value; RaisePropertyChanged("DisplayVoice"); }
        }
        private string m_DeputyScreenDPI = "0";
        public string DeputyScreenDPI
        {
            get { return m_DeputyScreenDPI; }
            set { m_DeputyScreenDPI = value; RaisePropertyChanged("DeputyScreenDPI"); 
                // After storing and notifying, the setter maps the preset to a size: "1" gives 800
                // by 600, "2" gives 1024 by 768, and "3" gives 1920 by 1080. Any other value,
                // including the default "0", leaves the width and height unchanged, so explicitly
                // set sizes survive. The DPI notification fires before the size changes, so a
                // handler reacting to it still reads the old width and height. Each matched preset
                // then raises two more notifications.
                if (m_DeputyScreenDPI =="1")
	            {
                    DeputyScreenWidth="800";DeputyScreenHeight="600";
		        }
                if (m_DeputyScreenDPI == "2")
                {
                    DeputyScreenWidth = "1024"; DeputyScreenHeight = "768";
                }
                if (m_DeputyScreenDPI == "3")
                {
                    DeputyScreenWidth = "1920"; DeputyScreenHeight = "1080";
                }
            }
        }
        /// <summary>
        /// Width and height start empty rather than at a preset, because the default DPI "0" is
        /// assigned to the field and never goes through the setter. They stay empty until a preset
        /// is chosen or a value is assigned directly.
        /// </summary>
        private string m_DeputyScreenWidth = "";
        public string DeputyScreenWidth
        {
            get { return m_DeputyScreenWidth; }
            set { m_DeputyScreenWidth = value; RaisePropertyChanged("DeputyScreenWidth"); }
        }
        private string m_DeputyScreenHeight = "";
        public string DeputyScreenHeight
        {
            get { return m_DeputyScreenHeight; }
            set { m_DeputyScreenHeight = value; RaisePropertyChanged("DeputyScreenHeight"); }
        }

        private string m_ScrollShowInfo = "欢迎光临！谢谢惠顾！";
        public string ScrollShowInfo
        {
            get { return m_ScrollShowInfo; }
            set { m_ScrollShowInfo = value; RaisePropertyChanged("ScrollShowInfo"); }
        }

        private string m_ServicePhone = "400-000-0000";
        public string ServicePhone
        {
            get { return m_ServicePhone; }
            set { m_ServicePhone = value; RaisePropertyChanged("ServicePhone"); }
        }

        /// <summary>
        /// ShowGoodsListFlag defaults to "1", while ShowGoodsImg, ShowFaceFlag and ShowEWLogoCode
        /// default to "0".
        /// </summary>
        private string m_ShowGoodsListFlag = "1";
        public string ShowGoodsListFlag
        {
            get { return m_ShowGoodsListFlag; }
            set { m_ShowGoodsListFlag = value; RaisePropertyChanged("ShowGoodsListFlag"); }
        }

        private string m_ShowGoodsImg = "0";
        public string ShowGoodsImg
        {
            get { return m_ShowGoodsImg; }
            set { m_ShowGoodsImg = value; RaisePropertyChanged("ShowGoodsImg"); }
        }

        private string m_ShowFaceFlag = "0";
        public string ShowFaceFlag
        {
            get { return m_ShowFaceFlag; }
            set { m_ShowFaceFlag = value; RaisePropertyChanged("ShowFaceFlag"); }
        }

        private string m_ShowEWLogoCode = "0";
        public string ShowEWLogoCode
        {
            get { return m_ShowEWLogoCode; }
            set { m_ShowEWLogoCode = value; RaisePropertyChanged("ShowEWLogoCode"); }
        }

        private string m_DeputyProductWidth = "390";
        public string DeputyProductWidth
        {
            get { return m_DeputyProductWidth; }
            set { m_DeputyProductWidth = value; RaisePropertyChanged("DeputyProductWidth"); }
        }
        private string m_VDMDevType = "NONE";
        public virtual string VDMDevType
        {
            get { return m_VDMDevType; }
            set { m_VDMDevType = value; RaisePropertyChanged("VDMDevType"); }
        }
        private string m_VDMDevIP = "127.0.0.1";
        public virtual string VDMDevIP
        {
            get { return m_VDMDevIP; }
            set { m_VDMDevIP = value; RaisePropertyChanged("VDMDevIP"); }
        }
        private string m_VDMDevPort = "6605";
        public virtual string VDMDevPort
        {
            get { return m_VDMDevPort; }
            set { m_VDMDevPort = value; RaisePropertyChanged("VDMDevPort"); }
        }
        private string m_VDMSerialsNo = "";
        public virtual string VDMSerialsNo
        {
            get { return m_VDMSerialsNo; }
            set { m_VDMSerialsNo = value; RaisePropertyChanged("VDMSerialsNo"); }
        }
        private string m_VDMDevXPos = "10";
        public virtual string VDMDevXPos
        {
            get { return m_VDMDevXPos; }
            set { m_VDMDevXPos = value; RaisePropertyChanged("VDMDevXPos"); }
        }
        private string m_VDMDevYPos = "10";
        public virtual string VDMDevYPos
        {
            get { return m_VDMDevYPos; }
            set { m_VDMDevYPos = value; RaisePropertyChanged("VDMDevYPos"); }
        }
        /// <summary>
        /// ic 读卡器
        /// </summary>
        private string m_ICDishPort = "NONE";

        public string ICDishPort
        {
            get { return m_ICDishPort; }
            set { m_ICDishPort = value; RaisePropertyChanged("ICDishPort"); }
        }

        /// <summary>
        /// Defaults to "38400", unlike the "9600" default of the display and ICReader baud rates.
        /// </summary>
        private string m_ICDishBaud = "38400";
        /// <summary>
        /// 波特率
        /// </summary>
        public string ICDishBaud
        {
            get { return m_ICDishBaud; }
            set { m_ICDishBaud = value; RaisePropertyChanged("ICDishBaud"); }
        }

        /// <summary>
        /// 微信转支付宝 二维码转换路径
        /// </summary>
        private string m_EWCodePath = "";
        public string EWCodePath
        {
            get { return m_EWCodePath; }
            set { m_EWCodePath = value; RaisePropertyChanged("EWCodePath"); }
        }
        #endregion
    }
}
