/*
 * Holds a member's card number, this purchase's card spending, and the card balance before and
 * after it, for receipt printing; every setter notifies bound views.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 小票打印 会员卡号和余额
    /// </summary>
    [Serializable]
    public class PrnVipInfo : NotificationObject
    {
        /// <summary>
        /// Starts empty rather than null, so formatting it before assignment yields an empty
        /// string.
        /// </summary>
        private string m_VipCardNo = "";
        /// <summary>
        /// 小票打印 会员卡号
        /// </summary>
        public virtual string VipCardNo
        {
            get { return m_VipCardNo; }
            set { m_VipCardNo = value; RaisePropertyChanged("VipCardNo"); }
        }

        private decimal m_VipSaleMoney;
        /// <summary>
        /// 本次会员消费
        /// </summary>
        public virtual decimal VipSaleMoney
        {
            get { return m_VipSaleMoney; }
            set { m_VipSaleMoney = value; RaisePropertyChanged("VipSaleMoney"); }
        }
        /// <summary>
        /// PriorVipCardYe and VipCardYe are stored independently; nothing here computes one from
        /// the other or from VipSaleMoney.
        /// </summary>
        private decimal m_PriorVipCardYe;
        /// <summary>
        /// 小票打印 会员卡本次消费前余额
        /// </summary>
        public virtual decimal PriorVipCardYe
        {
            get { return m_PriorVipCardYe; }
            set { m_PriorVipCardYe = value; RaisePropertyChanged("PriorVipCardYe"); }
        }

        
        private decimal m_VipCardYe;



        /// <summary>
        /// 小票打印 会员卡本次余额
        /// </summary>
        public virtual decimal VipCardYe
        {
            get { return m_VipCardYe; }
            set { m_VipCardYe = value; RaisePropertyChanged("VipCardYe"); }
        }
    }
}
