/*
 * Holds one member item's name, the uses this sale consumed and the uses remaining, for receipt
 * printing; every setter notifies bound views.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 小票打印 会员商品消费次数和剩余次数
    /// </summary>
    [Serializable]
    public class PrnVipTimes : NotificationObject
    {
        private string m_VipItemName = "";
        /// <summary>
        /// 小票打印  VIP商品名称
        /// </summary>
        public virtual string VipItemName
        {
            get { return m_VipItemName; }
            set { m_VipItemName = value; RaisePropertyChanged("VipItemName"); }
        }

        /// <summary>
        /// Counts are int, so fractional uses cannot be stored; both default to 0, and neither is
        /// derived from the other.
        /// </summary>
        private int m_VipSaleTimes;
        /// <summary>
        /// 小票打印  VIP商品消费次数
        /// </summary>
        public virtual int VipSaleTimes
        {
            get { return m_VipSaleTimes; }
            set { m_VipSaleTimes = value; RaisePropertyChanged("VipSaleTimes"); }
        }
        private int m_VipRemainTimes;
        /// <summary>
        /// 小票打印  VIP商品剩余次数
        /// </summary>
        public virtual int VipRemainTimes
        {
            get { return m_VipRemainTimes; }
            set { m_VipRemainTimes = value; RaisePropertyChanged("VipRemainTimes"); }
        }
    }
}
