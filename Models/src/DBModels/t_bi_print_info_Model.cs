/*
 * Describes one printer and its live state as a bindable object: connection settings, paper and
 * cut options, beep settings and a status block. Every setter stores its value and calls the
 * inherited RaisePropertyChanged with the property's own name, and every member is virtual so a
 * subclass can override it. FormatExceptionTime is the one derived value. It reads ExceptionTime
 * and PrintStatus, but no setter raises a notification for it, so a bound view shows new text only
 * when it reads the property again.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 打印机基本信息模型
    /// </summary>
    [Serializable]
    public class t_bi_print_info_Model : NotificationObject
    {
        private bool m_IsSelected;
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        private int m_ID;
        public virtual int ID
        {
            get { return m_ID; }
            set { m_ID = value; RaisePropertyChanged("ID"); }
        }
        private long m_SID;
        public virtual long SID
        {
            get { return m_SID; }
            set { m_SID = value; RaisePropertyChanged("SID"); }
        }
        private string m_Name = "厨房打印";
        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value; RaisePropertyChanged("Name"); }
        }
        private string m_PrintTitle;
        public virtual string PrintTitle
        {
            get { return m_PrintTitle; }
            set { m_PrintTitle = value; RaisePropertyChanged("PrintTitle"); }
        }

        private string m_IP = "127.0.0.1";
        public virtual string IP
        {
            get { return m_IP; }
            set { m_IP = value; RaisePropertyChanged("IP"); }
        }
        private string m_Port = "9100";
        public virtual string Port
        {
            get { return m_Port; }
            set { m_Port = value; RaisePropertyChanged("Port"); }
        }
        private int m_Cut;
        public virtual int Cut
        {
            get { return m_Cut; }
            set { m_Cut = value; RaisePropertyChanged("Cut"); }
        }
        private int m_FreeCount;
        public virtual int FreeCount
        {
            get { return m_FreeCount; }
            set { m_FreeCount = value; RaisePropertyChanged("FreeCount"); }
        }
        /// <summary>
        /// PageType starts at 80 and PageCharNum at 42; nothing in the class keeps the two in step
        /// when one changes.
        /// </summary>
        private int m_PageType = 80;
        public virtual int PageType
        {
            get { return m_PageType; }
            set { m_PageType = value; RaisePropertyChanged("PageType"); }
        }
        private int m_PrintType = 1;
        public virtual int PrintType
        {
            get { return m_PrintType; }
            set { m_PrintType = value; RaisePropertyChanged("PrintType"); }
        }
        private int m_PrintWay;
        public virtual int PrintWay
        {
            get { return m_PrintWay; }
            set { m_PrintWay = value; RaisePropertyChanged("PrintWay"); }
        }
        private int m_PrinterType = 1;
        public virtual int PrinterType
        {
            get { return m_PrinterType; }
            set { m_PrinterType = value; RaisePropertyChanged("PrinterType"); }
        }
        private int m_StopFlag;
        public virtual int StopFlag
        {
            get { return m_StopFlag; }
            set { m_StopFlag = value; RaisePropertyChanged("StopFlag"); }
        }
        private int m_UpdateID;
        public virtual int UpdateID
        {
            get { return m_UpdateID; }
            set { m_UpdateID = value; RaisePropertyChanged("UpdateID"); }
        }
        /// <summary>
        /// Status and PrintStatus both start at 1, and StatusDesc starts at its default text. These
        /// are separate fields, so setting one does not update the others.
        /// </summary>
        private int m_Status = 1;
        public virtual int Status
        {
            get { return m_Status; }
            set { m_Status = value; RaisePropertyChanged("Status"); }
        }
        private int m_PageCharNum = 42;
        public virtual int PageCharNum
        {
            get { return m_PageCharNum; }
            set { m_PageCharNum = value; RaisePropertyChanged("PageCharNum"); }
        }
        private int m_NoPrintCount;
        public virtual int NoPrintCount
        {
            get { return m_NoPrintCount; }
            set { m_NoPrintCount = value; RaisePropertyChanged("NoPrintCount"); }
        }

        private int m_PrintStatus = 1;
        public virtual int PrintStatus
        {
            get { return m_PrintStatus; }
            set { m_PrintStatus = value; RaisePropertyChanged("PrintStatus"); }
        }

        private string m_StatusDesc = "正常";
        public virtual string StatusDesc
        {
            get { return m_StatusDesc; }
            set { m_StatusDesc = value; RaisePropertyChanged("StatusDesc"); }
        }
        /// <summary>
        /// ExceptionTime stays DateTime.MinValue until set, and FormatExceptionTime treats that
        /// value as no exception.
        /// </summary>
        private DateTime m_ExceptionTime;
        public virtual DateTime ExceptionTime
        {
            get { return m_ExceptionTime; }
            set { m_ExceptionTime = value; RaisePropertyChanged("ExceptionTime"); }
        }
        private int m_BeepTimes = 3;
        public virtual int BeepTimes
        {
            get { return m_BeepTimes; }
            set { m_BeepTimes = value; RaisePropertyChanged("BeepTimes"); }
        }
        private int m_BeepTimeLen = 1;
        public virtual int BeepTimeLen
        {
            get { return m_BeepTimeLen; }
            set { m_BeepTimeLen = value; RaisePropertyChanged("BeepTimeLen"); }
        }
        private int m_ChkStatus = 1;
        public virtual int ChkStatus
        {
            get { return m_ChkStatus; }
            set { m_ChkStatus = value; RaisePropertyChanged("ChkStatus"); }
        }

        /// <summary>
        /// Shows how long the printer has been in its exception state, in whole minutes rounded up,
        /// or an empty string.
        /// </summary>
        public virtual string FormatExceptionTime
        {
            get
            {
                // Returns an empty string when no exception time was ever set, or when PrintStatus
                // is 1, the same value the field starts with.
                if (m_ExceptionTime == DateTime.MinValue || m_PrintStatus == 1)
                    return "";
                // Duration makes the span positive even if ExceptionTime lies in the future, so
                // the text never shows a negative count.
                TimeSpan ts = DateTime.Now.Subtract(m_ExceptionTime).Duration();
                // Example: an exception 90 seconds ago gives 1.5 minutes, which Math.Ceiling turns
                // into 2, so the result is "2分钟"; one 3 seconds ago still gives "1分钟".
                return Math.Ceiling(ts.TotalMinutes).ToString() + "分钟";
            }
        }

        /// <summary>
        /// Locker starts null, and the class never creates it or locks on it; whatever object a
        /// caller assigns is handed out through this property.
        /// </summary>
        private object m_Locker;
        public virtual object Locker
        {
            get { return m_Locker; }
            set { m_Locker = value; RaisePropertyChanged("Locker"); }
        }

        private string m_StatusCmd = "22";
        public virtual string StatusCmd
        {
            get { return m_StatusCmd; }
            set { m_StatusCmd = value; RaisePropertyChanged("StatusCmd"); }
        }

        /// <summary>
        /// PrintTimes starts at 1, and the report name and printer name start at their default
        /// texts, with "NONE" as the printer name.
        /// </summary>
        private int m_PrintTimes = 1;
        public virtual int PrintTimes
        {
            get { return m_PrintTimes; }
            set { m_PrintTimes = value; RaisePropertyChanged("PrintTimes"); }
        }

        private string m_sPrnRepName = "默认格式";
        public virtual string sPrnRepName
        {
            get { return m_sPrnRepName; }
            set { m_sPrnRepName = value; RaisePropertyChanged("sPrnRepName"); }
        }

        private string m_sPrinterName = "NONE";
        public virtual string sPrinterName
        {
            get { return m_sPrinterName; }
            set { m_sPrinterName = value; RaisePropertyChanged("sPrinterName"); }
        }

        /// <summary>
        /// PrinterPortType starts at 0; its setter comes before its getter, which has no effect on
        /// behaviour.
        /// </summary>
        private int m_PrinterPortType;
        public virtual int PrinterPortType
        {
            set { m_PrinterPortType = value; RaisePropertyChanged("PrinterPortType"); }
            get { return m_PrinterPortType; }
        }
    }
}
