/*
 * Defines the stored payment-method record: ids, code and name, discount rate, 0/1 flags, payment
 * type, timestamps, operator and bank link. Every setter stores into its private field and calls
 * RaisePropertyChanged with its own name. opencashflag's setter additionally pushes its value into
 * opendrawer. vipaddflag and changeflag default to 1, and the other numeric fields to 0.
 * PaywayinfoModel derives from this class and copies most of these fields in its Voluation.
 */
using System;

namespace Models.DBModels
{
	/// <summary>
	/// 支付方式模型数据
	/// </summary>
	[Serializable]
    public class t_payway_info_Model:NotificationObject
    { 
		#region 基础属性
		/// <summary>
		/// Unless an initializer says otherwise, ints and the decimal start at 0 and strings at
		/// null.
		/// </summary>
		private int            m_id ;
		private int            m_spid ;
		private string         m_code ;
		private string         m_name ;
		/// <summary>
		/// No range check is made; values such as 0 or above 1 are stored as given.
		/// </summary>
		private decimal        m_rate ;
		private int            m_handoverflag ;
		private int            m_stopflag ;
		private int            m_status ;
		private int            m_isort ;
		private int            m_paytype ;
        /// <summary>
        /// default(DateTime) is DateTime.MinValue, so an unset timestamp reads as that value rather
        /// than null, because these properties are not nullable.
        /// </summary>
        private DateTime       m_createtime = default(DateTime);
        private DateTime       m_udpatetime = default(DateTime);
        private int            m_pointflag;
        private int m_opendrawer;
        private int m_opencashflag;
        /// <summary>
        /// vipaddflag and changeflag start at 1, so a new instance allows top-up and changes unless
        /// set otherwise.
        /// </summary>
        private int m_vipaddflag = 1;
        private int m_changeflag = 1;
        private string m_payid;
        private string m_operid;
        private string m_opername;
        private string m_bankid;

        /// <summary>
        /// 支付ID
        /// </summary>
        public int id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }
        /// <summary>
        /// 代码
        /// </summary>
        public string code
        {
            get { return m_code; }
            set { m_code = value; RaisePropertyChanged("code"); }
        }
        /// <summary>
        /// 支付名称
        /// </summary>
        public string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }
        /// <summary>
        /// 折扣率(比如VIP卡，折扣率0.95)
        /// </summary>
        public decimal rate
        {
            get { return m_rate; }
            set { m_rate = value; RaisePropertyChanged("rate"); }
        }
        /// <summary>
        /// 是否移交(0否1是)
        /// </summary>
        public int handoverflag
        {
            get { return m_handoverflag; }
            set { m_handoverflag = value; RaisePropertyChanged("handoverflag"); }
        }
        /// <summary>
        /// 是否计算结存(0否1是)
        /// </summary>
        public int stopflag
        {
            get { return m_stopflag; }
            set { m_stopflag = value; RaisePropertyChanged("stopflag"); }
        }
        /// <summary>
        /// 状态(0停用1正常)
        /// </summary>
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }
        /// <summary>
        /// 顺序
        /// </summary>
        public int isort
        {
            get { return m_isort; }
            set { m_isort = value; RaisePropertyChanged("isort"); }
        }
        /// <summary>
        /// 支付类型(0现金1银行卡2会员卡3应收款4充值卡5折扣卡6微信7第三方服务卡8优惠券9支付宝10转账支付11挂账（非代客会员，公司账））
        /// <![CDATA[
        /// 0.现金，1.银行卡，2.会员卡，3.应收款，4.充值卡，5.折扣卡，6.微信支付，7.第三方服务卡，8.优惠券，9.支付宝，10.代客会员（转账支付），11.挂账（非代客会员，公司账）
        /// ]]>
        /// </summary>
        public int paytype
        {
            // Stored as a plain int with no check against the listed codes, so any number is
            // accepted.
            get { return m_paytype; }
            set { m_paytype = value; RaisePropertyChanged("paytype"); }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime udpatetime
        {
            get { return m_udpatetime; }
            set { m_udpatetime = value; RaisePropertyChanged("udpatetime"); }
        }
        /// <summary>
        /// 是否计算积分
        /// </summary>
        public int pointflag
        {
            get { return m_pointflag; }
            set { m_pointflag = value; RaisePropertyChanged("pointflag"); }
        }
        /// <summary>
        /// 支付方式是否打开钱箱，扩展支付方式使用
        /// </summary>
        public int opendrawer
        {
            get { return m_opendrawer; }
            // Setting opendrawer never touches opencashflag, so the two differ if opendrawer is
            // assigned after opencashflag.
            set { m_opendrawer = value; RaisePropertyChanged("opendrawer"); }
        }
        /// <summary>
        /// 支付方式是否打开钱箱，扩展支付方式使用
        /// </summary>
        public int opencashflag
        {
            get { return m_opencashflag; }
            set { m_opencashflag = value; RaisePropertyChanged("opencashflag"); 
                    // After storing and notifying, the setter passes the new value through
                    // opendrawer's setter, which raises a second notification; setting
                    // opencashflag to 1 leaves both at 1.
                    opendrawer = opencashflag;
            }
        }
        /// <summary>
        /// 支付编号（如果支付类别是支付宝，微信，表示平台编号，如果是VIp卡，第三方服务，微信会员等等支付方式，表示平台子类别，如果是其他支付方式，暂时为空）
        /// </summary>
        public string payid
        {
            get { return m_payid; }
            set { m_payid = value; RaisePropertyChanged("payid"); }
        }
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string operid
        {
            get { return m_operid; }
            set { m_operid = value; RaisePropertyChanged("operid"); }
        }
        /// <summary>
        /// 操作人名称
        /// </summary>
        public string opername
        {
            get { return m_opername; }
            set { m_opername = value; RaisePropertyChanged("opername"); }
        }
        /// <summary>
        /// 是否可以充值(1是，0否) 仅会员卡支付方式有效 
        /// </summary>
        public int vipaddflag
        {
            get { return m_vipaddflag; }
            set { m_vipaddflag = value; RaisePropertyChanged("vipaddflag"); }
        }
        /// <summary>
        /// 是否可以修改(1是，0否) 仅会员卡支付方式有效 
        /// </summary>
        public int changeflag
        {
            get { return m_changeflag; }
            set { m_changeflag = value; RaisePropertyChanged("changeflag"); }
        }
        /// <summary>
        /// 银行类型的支付方式需要 与 银行卡Model 对应
        /// </summary>
        public string bankid
        {
            // Null by default, and PaywayinfoModel.Voluation does not copy it.
            get { return m_bankid; }
            set { m_bankid = value; RaisePropertyChanged("bankid"); }
        }
        #endregion
    }
}
