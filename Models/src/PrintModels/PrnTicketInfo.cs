/*
 * Describes one receipt line: its text, bold and underline switches, font size, and a height
 * multiplier derived from the size. DriverPrintHandle reads the text, size, bold and underline of
 * each item in list order, and bold or underline applies only when the value is exactly 1.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 小票单项                   
    /// </summary>
    [Serializable]
    public class PrnTicketInfo : NotificationObject
    {

        /// <summary>
        /// 打印字符串
        /// </summary>
        private string m_sPrnLineStr = "";
        public virtual string sPrnLineStr
        {
            get { return m_sPrnLineStr; }
            set
            {
                m_sPrnLineStr = value;
                this.RaisePropertyChanged("sPrnLineStr");
            }
        }


        /// <summary>
        /// 加粗
        /// </summary>
        private int? m_iSolid = 0;
        /// <summary>
        /// Nullable with a default of 0; setting it to null makes DriverPrintHandle throw when it
        /// reads .Value.
        /// </summary>
        public virtual int? iSolid
        {
            get { return m_iSolid; }
            set
            {
                m_iSolid = value;
                this.RaisePropertyChanged("iSolid");
            }
        }

        /// <summary>
        /// 下划线
        /// </summary>
        private int? m_iUnderLine = 0;
        public virtual int? iUnderLine
        {
            get { return m_iUnderLine; }
            set
            {
                m_iUnderLine = value;
                this.RaisePropertyChanged("iUnderLine");
            }
        }


        /// <summary>
        /// 字体大小
        /// </summary>
        private int? m_iPrnFontNo = 9;
        public virtual int? iPrnFontNo
        {
            get { return m_iPrnFontNo; }
            set
            {
                m_iPrnFontNo = value;
                this.RaisePropertyChanged("iPrnFontNo");
            }
        }


        /// <summary>
        /// 行高
        /// </summary>
        private int? m_iHeigtTimes = 0;
        public virtual int? iHeigtTimes
        {
            get
            {
                // Recomputed on every read: a size of 15 or less gives 0, and a larger or null
                // size gives 2 (9 gives 0, 18 gives 2). The stored field is overwritten, so a
                // value set through the setter lasts only until the next get.
                if (iPrnFontNo <= 15 && iPrnFontNo != null)
                {
                    m_iHeigtTimes = 0;
                }
                else
                {
                    m_iHeigtTimes = 2;
                }
                return m_iHeigtTimes;
            }
            set
            {
                m_iHeigtTimes = value;
                this.RaisePropertyChanged("iHeigtTimes");
            }
        }
    }
}
