/*
 * Holds one recharge rule row: merchant and store, a member type key, a money range, a bonus type
 * with its value and points, two stop-related codes, times and the operator. Each setter stores
 * the value and calls RaisePropertyChanged with its own name. The class does no matching itself.
 * Checking whether an amount lies between frommoney and tomoney, or how stopflag and status
 * combine, is left to whatever code reads these rows.
 */
using System;
namespace Models.DBModels
{
    /// <summary>
    /// 会员登记充值前台设置表

    /// </summary>
    [Serializable]
    public class t_vip_recharge_scope_Model : NotificationObject
    {
        #region 属性
        /// <summary>
        /// id is a long here, while spid and sid are ints.
        /// </summary>
        private long m_id;
        /// <summary>
        /// id
        /// </summary>
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }
        private int m_spid;
        /// <summary>
        /// 商户id
        /// </summary>
        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }
        private int m_sid;
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }
        /// <summary>
        /// Stored as text, so the default key named in the summary is the string "0", not a number;
        /// unset, it is null.
        /// </summary>
        private string m_typeid;
        /// <summary>
        /// 会员类型主键 0为默认 其他为t_viptype表的typeid
        /// </summary>
        public string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                RaisePropertyChanged("typeid");
            }
        }
        /// <summary>
        /// Both bounds start at 0, and nothing here keeps frommoney at or below tomoney, so a
        /// reversed range is stored as given.
        /// </summary>
        private decimal m_frommoney;
        /// <summary>
        /// 充值范围下限值
        /// </summary>
        public decimal frommoney
        {
            get { return m_frommoney; }
            set
            {
                m_frommoney = value;
                RaisePropertyChanged("frommoney");
            }
        }
        private decimal m_tomoney;
        /// <summary>
        /// 充值范围上线值

        /// </summary>
        public decimal tomoney
        {
            get { return m_tomoney; }
            set
            {
                m_tomoney = value;
                RaisePropertyChanged("tomoney");
            }
        }
        /// <summary>
        /// Defaults to 0, which matches none of the three codes in its summary.
        /// </summary>
        private int m_rechargetype;
        /// <summary>
        /// 充值赠送类型1：返金额2：返积分 3：按比例送金额
        /// </summary>
        public int rechargetype
        {
            get { return m_rechargetype; }
            set
            {
                m_rechargetype = value;
                RaisePropertyChanged("rechargetype");
            }
        }
        private decimal m_rechargeset;
        /// <summary>
        /// 赠送数值
        /// </summary>
        public decimal rechargeset
        {
            get { return m_rechargeset; }
            set
            {
                m_rechargeset = value;
                RaisePropertyChanged("rechargeset");
            }
        }
        /// <summary>
        /// A decimal, so fractional points such as 2.5 are held without rounding.
        /// </summary>
        private decimal m_rechargpoint;
        /// <summary>
        /// 获取积分
        /// </summary>
        public decimal rechargpoint
        {
            get { return m_rechargpoint; }
            set
            {
                m_rechargpoint = value;
                RaisePropertyChanged("rechargpoint");
            }
        }
        private string m_memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string memo
        {
            get { return m_memo; }
            set
            {
                m_memo = value;
                RaisePropertyChanged("memo");
            }
        }
        /// <summary>
        /// stopflag and status both use codes 1 and 2 according to their summaries, yet both
        /// default to 0, and nothing here keeps the two in agreement.
        /// </summary>
        private int m_stopflag;
        /// <summary>
        /// 是否使用停止充值功能1为使用2为停止使用
        /// </summary>
        public int stopflag
        {
            get { return m_stopflag; }
            set
            {
                m_stopflag = value;
                RaisePropertyChanged("stopflag");
            }
        }
        private int m_status;
        /// <summary>
        /// 充值方式1：充值2：停止充值（由于存储过程，做了一个改动，那么就变为不可用）
        /// </summary>
        public int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
            }
        }
        /// <summary>
        /// Non-nullable, so unset times read as DateTime.MinValue rather than null, unlike the
        /// nullable times on t_vip_type_Model.
        /// </summary>
        private DateTime m_createtime = new DateTime();
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }
        private DateTime m_updatetime = new DateTime();
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }
        private string m_operid;
        /// <summary>
        /// 操作员id
        /// </summary>
        public string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                RaisePropertyChanged("operid");
            }
        }
        private string m_opername;
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                RaisePropertyChanged("opername");
            }
        }
        /// <summary>
        /// Defaults to 0; the class puts no range on the value.
        /// </summary>
        private int m_usetype;
        public int usetype
        {
            get { return m_usetype; }
            set
            {
                m_usetype = value;
                RaisePropertyChanged("usetype");
            }
        }
        #endregion
    }
}
