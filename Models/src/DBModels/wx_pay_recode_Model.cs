/*
 * Holds one payment record row: merchant and store ids, bill and sub-order numbers, three amounts,
 * status and bill-type codes, member and payer ids, pay way, device fields and times. Every setter
 * stores the value and raises PropertyChanged with the property's own name. The class derives
 * nothing, so amt, sendamt and payamt are not checked against each other, and status may be set to
 * any value in any order.
 */
using System;
namespace Models.DBModels
{
    /// <summary>
    /// 微信支付记录

    /// </summary>
    [Serializable]
    public class wx_pay_recode_Model : NotificationObject
    {
        #region 属性
        /// <summary>
        /// Backing fields for the two times are declared ahead of the others. new DateTime() is
        /// DateTime.MinValue, so unset times are never null and read as that minimum value.
        /// </summary>
        private DateTime m_updatetime = new DateTime();
        private DateTime m_createtime = new DateTime();
        /// <summary>
        /// id, spid and sid are ints, while the member, pay way and order keys are strings.
        /// </summary>
        private int m_id;
        /// <summary>
        /// id
        /// </summary>
        public int id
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
        /// 商户spid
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
        /// 门店sid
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
        /// billno and mbillid are separate strings, and nothing here links a sub-order number to
        /// its bill.
        /// </summary>
        private string m_billno;
        /// <summary>
        /// 票据号
        /// </summary>
        public string billno
        {
            get { return m_billno; }
            set
            {
                m_billno = value;
                RaisePropertyChanged("billno");
            }
        }
        /// <summary>
        /// The amounts start at 0, and decimal keeps cents exact, so 19.99 stays 19.99 through
        /// additions.
        /// </summary>
        private decimal m_amt;
        /// <summary>
        /// 交易金额
        /// </summary>
        public decimal amt
        {
            get { return m_amt; }
            set
            {
                m_amt = value;
                RaisePropertyChanged("amt");
            }
        }
        private decimal m_sendamt;
        /// <summary>
        /// 商家补贴
        /// </summary>
        public decimal sendamt
        {
            get { return m_sendamt; }
            set
            {
                m_sendamt = value;
                RaisePropertyChanged("sendamt");
            }
        }
        private decimal m_payamt;
        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal payamt
        {
            get { return m_payamt; }
            set
            {
                m_payamt = value;
                RaisePropertyChanged("payamt");
            }
        }
        /// <summary>
        /// Defaults to 0, the unpaid code in its summary, so a new record reads as unpaid until set
        /// to 1 or 2.
        /// </summary>
        private int m_status;
        /// <summary>
        /// 状态 0未支付 1已支付 2已退款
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
        /// Defaults to 0, which is neither bill type in the summary, so an unset record matches
        /// neither a sale nor a recharge.
        /// </summary>
        private int m_billtype;
        /// <summary>
        /// 单据类型 1销售 2充值
        /// </summary>
        public int billtype
        {
            get { return m_billtype; }
            set
            {
                m_billtype = value;
                RaisePropertyChanged("billtype");
            }
        }
        private string m_vipid;
        /// <summary>
        /// 会员id
        /// </summary>
        public string vipid
        {
            get { return m_vipid; }
            set
            {
                m_vipid = value;
                RaisePropertyChanged("vipid");
            }
        }
        private string m_vipname;
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string vipname
        {
            get { return m_vipname; }
            set
            {
                m_vipname = value;
                RaisePropertyChanged("vipname");
            }
        }
        /// <summary>
        /// Null until set, like every string field in this class.
        /// </summary>
        private string m_openid;
        /// <summary>
        /// openid
        /// </summary>
        public string openid
        {
            get { return m_openid; }
            set
            {
                m_openid = value;
                RaisePropertyChanged("openid");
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
        /// <summary>
        /// Kept apart from billno as its own order number and is null until set.
        /// </summary>
        private string m_leshua_order_id;
        /// <summary>
        /// 乐刷订单号
        /// </summary>
        public string leshua_order_id
        {
            get { return m_leshua_order_id; }
            set
            {
                m_leshua_order_id = value;
                RaisePropertyChanged("leshua_order_id");
            }
        }
        private string m_mbillid;
        /// <summary>
        /// 子订单号
        /// </summary>
        public string mbillid
        {
            get { return m_mbillid; }
            set
            {
                m_mbillid = value;
                RaisePropertyChanged("mbillid");
            }
        }
        private string m_payid;
        /// <summary>
        /// 支付方式id
        /// </summary>
        public string payid
        {
            get { return m_payid; }
            set
            {
                m_payid = value;
                RaisePropertyChanged("payid");
            }
        }
        private string m_payname;
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string payname
        {
            get { return m_payname; }
            set
            {
                m_payname = value;
                RaisePropertyChanged("payname");
            }
        }
        /// <summary>
        /// fid and fno are stored as given, with no format or length imposed here.
        /// </summary>
        private string m_fid;
        /// <summary>
        /// 硬件序列号
        /// </summary>
        public string fid
        {
            get { return m_fid; }
            set
            {
                m_fid = value;
                RaisePropertyChanged("fid");
            }
        }
        private string m_fno;
        /// <summary>
        /// fno
        /// </summary>
        public string fno
        {
            get { return m_fno; }
            set
            {
                m_fno = value;
                RaisePropertyChanged("fno");
            }
        }
        #endregion
    }
}
