/*
 * Carries one record's values as change-notifying properties: four text fields, five decimal
 * amounts, an int type code and a list of t_vip_leave_item_Model. Each setter stores the value and
 * then calls RaisePropertyChanged, supplied by NotificationObject, with the property's own name.
 * Bound views therefore refresh on every assignment, even when the new value equals the old one.
 * No property reads another, so callers may set them in any order.
 */
using System;
using System.Collections.Generic;
namespace Models.DBModels
{
    [Serializable]
    public class PrnVipOperInfo : NotificationObject
    {
        #region 属性
        /// <summary>
        /// Starts as an empty string rather than null, like the other text fields here, so it can
        /// be printed or concatenated before anything sets it.
        /// </summary>
        private string m_VipOperPayType = "";
        public virtual string VipOperPayType
        {
            get { return m_VipOperPayType; }
            set
            {
                // The field is assigned before the notification is raised, so a handler that reads
                // the property sees the new value.
                m_VipOperPayType = value;
                RaisePropertyChanged("VipOperPayType");
            }
        }
        /// <summary>
        /// Decimal keeps money exact in sums; for example 0.1 + 0.2 stays 0.3, with no binary
        /// rounding error.
        /// </summary>
        private decimal m_VipOperPayMoney = 0;
        public virtual decimal VipOperPayMoney
        {
            get { return m_VipOperPayMoney; }
            set
            {
                m_VipOperPayMoney = value;
                RaisePropertyChanged("VipOperPayMoney");
            }
        }
        private decimal m_VipOperAddMoney = 0;
        public virtual decimal VipOperAddMoney
        {
            get { return m_VipOperAddMoney; }
            set
            {
                m_VipOperAddMoney = value;
                RaisePropertyChanged("VipOperAddMoney");
            }
        }
        private decimal m_VipOperSendMoney = 0;
        public virtual decimal VipOperSendMoney
        {
            get { return m_VipOperSendMoney; }
            set
            {
                m_VipOperSendMoney = value;
                RaisePropertyChanged("VipOperSendMoney");
            }
        }
        /// <summary>
        /// Held as text rather than DateTime, so the caller's formatting is kept as is and no
        /// parsing or culture conversion happens here.
        /// </summary>
        private string m_VipOperTime = "";
        public virtual string VipOperTime
        {
            get { return m_VipOperTime; }
            set
            {
                m_VipOperTime = value;
                RaisePropertyChanged("VipOperTime");
            }
        }
        private string m_VipAddMemo = "";
        public virtual string VipAddMemo
        {
            get { return m_VipAddMemo; }
            set
            {
                m_VipAddMemo = value;
                RaisePropertyChanged("VipAddMemo");
            }
        }
        /// <summary>
        /// Defaults to 1, unlike the numeric fields that start at 0, so an instance whose type is
        /// never set still carries code 1.
        /// </summary>
        private int m_VipOperType = 1;
        public virtual int VipOperType
        {
            get { return m_VipOperType; }
            set
            {
                m_VipOperType = value;
                RaisePropertyChanged("VipOperType");
            }
        }
        private string m_VipOperUser = "";
        public virtual string VipOperUser
        {
            get { return m_VipOperUser; }
            set
            {
                m_VipOperUser = value;
                RaisePropertyChanged("VipOperUser");
            }
        }
        private decimal m_VipOperDecFen = 0;
        public virtual decimal VipOperDecFen
        {
            get { return m_VipOperDecFen; }
            set
            {
                m_VipOperDecFen = value;
                RaisePropertyChanged("VipOperDecFen");
            }
        }
        private decimal m_VipOperChangeYe = 0;
        public virtual decimal VipOperChangeYe
        {
            get { return m_VipOperChangeYe; }
            set
            {
                m_VipOperChangeYe = value;
                RaisePropertyChanged("VipOperChangeYe");
            }
        }
        /// <summary>
        /// Has no initializer, so it is null until assigned and readers must check for null before
        /// iterating. The setter keeps the caller's list instance, so a later Add or Remove on that
        /// list changes this object without raising a GetLeaveItemList notification.
        /// </summary>
        private List<t_vip_leave_item_Model> m_GetLeaveItemList;
        public virtual List<t_vip_leave_item_Model> GetLeaveItemList
        {
            get { return m_GetLeaveItemList; }
            set
            {
                m_GetLeaveItemList = value;
                RaisePropertyChanged("GetLeaveItemList");
            }
        }
        #endregion
    }
}
