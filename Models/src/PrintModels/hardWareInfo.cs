/*
 * Describes one printer entry: an id, a name, a receipt-length setting, several command strings,
 * and lists of selectable ports, cash-drawer commands, baud rates and export formats. DevType
 * tells receipt, barcode and mixed devices apart. The list properties start as null and are
 * replaced as a whole through their setters. Adding items to an existing list in place raises no
 * change notification, because only assigning a new list calls RaisePropertyChanged.
 */
using System;
using System.Collections.Generic;

namespace Models.PrintModels
{
    /// <summary>
    /// 打印机基本信息
    /// <para>打印机信息类</para>
    /// </summary>
    [Serializable]
    public class hardWareInfo : NotificationObject
    {

        /// <summary>
        /// ID starts at 0. All the string and list fields start as null, so readers need a null
        /// check until the entry is filled.
        /// </summary>
        private int m_ID;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; RaisePropertyChanged("ID"); }
        }

        /// <summary>
        /// The backing field is lowercase m_name, but the notification uses the property name
        /// "Name".
        /// </summary>
        private string m_name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("Name"); }
        }
        /// <summary>
        /// The receipt-length control is stored as text, and no numeric check is made.
        /// </summary>
        private string m_ReceiptLength;
        /// <summary>
        /// 小票长度控制
        /// </summary>
        public string ReceiptLength
        {
            get { return m_ReceiptLength; }
            set { m_ReceiptLength = value; RaisePropertyChanged("ReceiptLength"); }
        }
        private List<string> m_ports;
        /// <summary>
        /// 端口列表
        /// </summary>
        public List<string> Ports
        {
            get { return m_ports; }
            set { m_ports = value; RaisePropertyChanged("Ports"); }
        }
        private string m_cutpageCmd;
        /// <summary>
        /// 切纸指令
        /// </summary>
        public string CutpageCmd
        {
            get { return m_cutpageCmd; }
            set { m_cutpageCmd = value; RaisePropertyChanged("CutpageCmd"); }
        }
        /// <summary>
        /// Here this is a list of commands, whereas CashBoxParam holds a single string under the
        /// same property name.
        /// </summary>
        private List<string> m_openCashierBoxCmd;
        /// <summary>
        /// 钱箱指令
        /// </summary>
        public List<string> OpenCashierBoxCmd        
        {
            get { return m_openCashierBoxCmd; }
            set { m_openCashierBoxCmd = value; RaisePropertyChanged("OpenCashierBoxCmd"); }
        }
        private string m_elcCmd;
        /// <summary>
        /// 标签大小指令
        /// </summary>
        public string ElcCmd
        {
            get { return m_elcCmd; }
            set { m_elcCmd = value; RaisePropertyChanged("ElcCmd"); }
        }
        /// <summary>
        /// StartCmd and EndCmd are independent strings. This class does not check that both are set
        /// or that they pair up with ElcCmd.
        /// </summary>
        private string m_startCmd;
        /// <summary>
        /// 标签起始
        /// </summary>
        public string StartCmd
        {
            get { return m_startCmd; }
            set { m_startCmd = value; RaisePropertyChanged("StartCmd"); }
        }
        private string m_endCmd;
        /// <summary>
        /// 标签结束
        /// </summary>
        public string EndCmd
        {
            get { return m_endCmd; }
            set { m_endCmd = value; RaisePropertyChanged("EndCmd"); }
        }
        private List<string> m_baud;
        /// <summary>
        /// 波特率
        /// </summary>
        public List<string> Baud
        {
            get { return m_baud; }
            set { m_baud = value; RaisePropertyChanged("Baud"); }
        }
        /// <summary>
        /// The codes "0", "1" and "2" listed in the summary are stored as text. The setter accepts
        /// any other string without checking.
        /// </summary>
        private string m_devType;
        /// <summary>
        /// 设备类型
        /// <para>0-小票打印机</para>
        /// <para>1-条码机</para>
        /// <para>2-小票标签混合</para>
        /// </summary>
        public string DevType
        {
            get { return m_devType; }
            set { m_devType = value; RaisePropertyChanged("DevType"); }
        }
        private List<string> m_expFormat;
        /// <summary>
        /// 导出格式  
        /// </summary>
        public List<string> ExpFormat
        {
            get { return m_expFormat; }
            set { m_expFormat = value; RaisePropertyChanged("ExpFormat"); }
        }
    }
}
