/*
 * Holds one member balance transaction row: merchant, store, member, pay way and operator keys
 * with their names, an amount, a given amount, a type code and a time. Every setter stores the
 * value and raises PropertyChanged with the property's own name. Nothing is computed or checked,
 * so a negative amount or an unknown itype is kept exactly as given.
 */
using System;
namespace Models.DBModels
{
    /// <summary>
    /// 会员充值记录(PC)

    /// </summary>
    [Serializable]
    public class t_vip_money_detail_pc_Model : NotificationObject
    {
        #region 属性
        /// <summary>
        /// Backing field for createtime, declared apart from its property; new DateTime() equals
        /// DateTime.MinValue, so an unset time is that minimum value rather than null.
        /// </summary>
        private DateTime m_createtime = new DateTime();
        /// <summary>
        /// id is an int, while vipid, payid and operid are strings, so this row mixes numeric and
        /// text keys.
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
        /// 商户主键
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
        /// 门店主键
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
        /// The string keys have no initializer and start as null, not "", so they need a null check
        /// before string operations.
        /// </summary>
        private string m_vipid;
        /// <summary>
        /// 会员主键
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
        private string m_vipno;
        /// <summary>
        /// 会员卡号

        /// </summary>
        public string vipno
        {
            get { return m_vipno; }
            set
            {
                m_vipno = value;
                RaisePropertyChanged("vipno");
            }
        }
        private string m_vipname;
        /// <summary>
        /// 会员名称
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
        /// rramt and giveamt are kept as separate fields and the class holds no combined total;
        /// both start at 0.
        /// </summary>
        private decimal m_rramt;
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal rramt
        {
            get { return m_rramt; }
            set
            {
                m_rramt = value;
                RaisePropertyChanged("rramt");
            }
        }
        /// <summary>
        /// Defaults to 0, which is neither code in the summary, so a row whose itype was never set
        /// can be told apart from either kind.
        /// </summary>
        private int m_itype;
        /// <summary>
        /// 1充值 2退款
        /// </summary>
        public int itype
        {
            get { return m_itype; }
            set
            {
                m_itype = value;
                RaisePropertyChanged("itype");
            }
        }
        private string m_payid;
        /// <summary>
        /// 支付方式主键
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
        private string m_operid;
        /// <summary>
        /// 操作员主键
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
        /// 发生时间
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
        private decimal m_giveamt;
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal giveamt
        {
            get { return m_giveamt; }
            set
            {
                m_giveamt = value;
                RaisePropertyChanged("giveamt");
            }
        }
        #endregion
    }
}
