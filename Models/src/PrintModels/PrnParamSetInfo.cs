/*
 * Builds the option lists offered when setting up a printer: two fixed printer models, plus the
 * port and baud choices for one port type. The port type is given as one of five Chinese labels
 * (driver, serial, network, USB, parallel). The constructor is private, so only code inside this
 * class can create an instance. The lists can later be replaced through setters that raise change
 * notifications.
 */
using System;
using System.Collections.Generic;
namespace Models.PrintModels
{
    /// <summary>
    /// 打印参数设置模型
    /// </summary>
    [Serializable]
    public class PrnParamSetInfo : NotificationObject
    {
        /// <summary>
        /// 打印机型号列表
        /// </summary>
        private List<string> m_PrnModelList;
        public List<string> PrnModelList
        {
            get { return m_PrnModelList; }
            set
            {
                m_PrnModelList = value;
                this.RaisePropertyChanged("PrnModelList");
            }
        }

        /// <summary>
        /// 打印机端口列表
        /// </summary>
        private List<string> m_PrnPortList ;
        public List<string> PrnPortList
        {
            get { return m_PrnPortList; }
            set
            {
                m_PrnPortList = value;
                this.RaisePropertyChanged("PrnPortList");
            }
        }

        /// <summary>
        /// 打印机波特率列表
        /// </summary>
        private List<string> m_PrnBaudList ;
        public List<string> PrnBaudList
        {
            get { return m_PrnBaudList; }
            set
            {
                m_PrnBaudList = value;
                this.RaisePropertyChanged("PrnBaudList");
            }
        }



        /// <summary>
        /// 初始化打印机端口和波特率
        /// </summary>
        /// <param name="sPrnPortType">打印口类型</param>
        private PrnParamSetInfo(string sPrnPortType)
        {
            // The lists are created before any branch, so for an unrecognised port type all three
            // still exist, with the port and baud lists left empty.
            PrnPortList = new List<string>();
            PrnBaudList = new List<string>();
            PrnModelList = new List<string>();

            PrnModelList.Add("芯烨XP-80C");

            PrnModelList.Add("佳博GP-160C");
            
            // Matching is exact string equality; the branches are separate ifs, but a single
            // string can match at most one of them.
            if (sPrnPortType == "驱动")
            {
                // Each recognised type lists "NONE" first, so index 0 is the no-port choice in
                // every case.
                PrnPortList.Add ("NONE");
            }
                

            if (sPrnPortType == "串口")
            {
                PrnPortList.Add("NONE");
                PrnPortList.Add("COM1");
                PrnPortList.Add("COM2");
                PrnPortList.Add("COM3");
                PrnPortList.Add("COM4");
                PrnPortList.Add("COM5");
                PrnPortList.Add("COM6");
                PrnPortList.Add("COM7");
                PrnPortList.Add("COM8");

                // Baud rates are filled only for the serial type; every other type leaves
                // PrnBaudList empty.
                PrnBaudList.Add("2400");
                PrnBaudList.Add("4800");
                PrnBaudList.Add("9600");
                PrnBaudList.Add("19200");
            }
            

            if (sPrnPortType == "网口")
            {
                PrnPortList.Add("NONE");
                // The network type offers only the literal "NET"; no address is held in this
                // model.
                PrnPortList.Add("NET");
            }
            

            if (sPrnPortType == "U口")
            {
                PrnPortList.Add("NONE");
                PrnPortList.Add("USB");
            }
            

            if (sPrnPortType == "并口")
            {
                PrnPortList.Add("NONE");
                PrnPortList.Add("LPT1");
                PrnPortList.Add("LPT2");
                PrnPortList.Add("LPT3");
                PrnPortList.Add("LPT4");
            }
        }


    }
}
