/*
 * Holds per-job switches for ticket printing: a cash drawer command value, the copy count, reprint
 * and pre-print flags, a text field, member-info and mall-order flags, and an operator flag with
 * its name. Every property stores its value and raises a change notification. No property
 * validates its value or depends on another, so combinations such as reprint and pre-print both
 * being true are not prevented here.
 */
using System;

namespace Models.PrintModels
{
    /// <summary>
    /// 参数控制实体
    /// </summary>
    [Serializable]
    public class PrnSendModel : NotificationObject
    {
        #region 小票

        /// <summary>
        /// 是否开钱箱 （1 开钱箱 2 不开钱箱）cmd000000
        /// </summary>
        private int m_JudgeOpenBoxCmd = 0;
        /// <summary>
        /// Plain int rather than an enum, so any number is accepted; it starts at 0.
        /// </summary>
        public int JudgeOpenBoxCmd
        {
            get { return m_JudgeOpenBoxCmd; }
            set
            {
                m_JudgeOpenBoxCmd = value;
                this.RaisePropertyChanged("JudgeOpenBoxCmd");
            }
        }


        /// <summary>
        /// 打印份数
        /// </summary>
        private int m_PrnTicketNums = 1;
        /// <summary>
        /// Starts at 1, and zero or negative counts are not rejected here.
        /// </summary>
        public int PrnTicketNums
        {
            get { return m_PrnTicketNums; }
            set
            {
                m_PrnTicketNums = value;
                this.RaisePropertyChanged("PrnTicketNums");
            }
        }

        /// <summary>
        /// 补打标志
        /// </summary>
        private bool m_TicketRePrint = false;
        /// <summary>
        /// Reprint and pre-print are separate booleans, both false by default.
        /// </summary>
        public bool TicketRePrint
        {
            get { return m_TicketRePrint; }
            set
            {
                m_TicketRePrint = value;
                this.RaisePropertyChanged("TicketRePrint");
            }
        }
        
        /// <summary>
        /// 预打印标志
        /// </summary>
        private bool m_TicketPrePrint = false;
        public bool TicketPrePrint
        {
            get { return m_TicketPrePrint; }
            set
            {
                m_TicketPrePrint = value;
                this.RaisePropertyChanged("TicketPrePrint");
            }
        }

        /// <summary>
        /// BBB管家婆刷卡打印
        /// </summary>
        private string m_TradeAssistant = "";
        /// <summary>
        /// A text value that starts empty and has no format check.
        /// </summary>
        public string TradeAssistant
        {
            get { return m_TradeAssistant; }
            set
            {
                m_TradeAssistant = value;
                this.RaisePropertyChanged("TradeAssistant");
            }
        }

        /// <summary>
        /// 打印会员信息
        /// </summary>
        private bool m_TicketPrnVipInfo = false;
        public bool TicketPrnVipInfo
        {
            get { return m_TicketPrnVipInfo; }
            set
            {
                m_TicketPrnVipInfo = value;
                this.RaisePropertyChanged("TicketPrnVipInfo");
            }
        }


        /// <summary>
        /// 商城订单标志
        /// </summary>
        private bool m_PrnMallOrderFlag = false;
        public bool PrnMallOrderFlag
        {
            get { return m_PrnMallOrderFlag; }
            set
            {
                m_PrnMallOrderFlag = value;
                this.RaisePropertyChanged("PrnMallOrderFlag");
            }
        }

        /// <summary>
        /// 是否需要商城菜品打印
        /// </summary>
        private bool m_NeedPrnMallDish = true;
        /// <summary>
        /// The only boolean here that starts as true; the others begin false.
        /// </summary>
        public bool NeedPrnMallDish
        {
            get { return m_NeedPrnMallDish; }
            set
            {
                m_NeedPrnMallDish = value;
                this.RaisePropertyChanged("NeedPrnMallDish");
            }
        }


        /// <summary>
        /// 操作员打印标志（READ BILL从数据获取了值）
        /// </summary>
        private bool m_PrnByUserRep = false;
        /// <summary>
        /// PrnByUserRep and PrnByUserRepName are set independently, so the name is not cleared when
        /// the flag becomes false.
        /// </summary>
        public bool PrnByUserRep
        {
            get { return m_PrnByUserRep; }
            set
            {
                m_PrnByUserRep = value;
                this.RaisePropertyChanged("PrnByUserRep");
            }
        }


        /// <summary>
        /// 操作员打印标志名称
        /// </summary>
        private string m_PrnByUserRepName = "";
        public string PrnByUserRepName
        {
            get { return m_PrnByUserRepName; }
            set
            {
                m_PrnByUserRepName = value;
                this.RaisePropertyChanged("PrnByUserRepName");
            }
        }
        #endregion


    }
}
