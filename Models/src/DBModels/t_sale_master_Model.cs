/*
 * Models one t_sale_master bill together with its detail and payway lists, and derives the money
 * amounts a bound view shows from a few stored fields. Most properties are plain store-and-notify
 * pairs. The money properties instead recompute in their getters from amt, payment, RemoveZero,
 * retailamt, roundamtbydetail and rate, and several write the result back into their own backing
 * field. Setters of those inputs also raise notifications for the derived names that depend on
 * them, so listeners re-read those getters. ShowDueinamt reads the cached m_Dueinamt, so its value
 * is current only after Dueinamt's getter has run.
 */
using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// 表t_sale_master的Model类文件
    /// </summary>
    [Serializable]
    public class t_sale_master_Model : NotificationObject
    {
        #region Variables

        private int m_id;
        private int m_spid;
        private int m_sid;
        private bool m_IsSelected;
        private string m_saleid;
        private string m_billno;
        private DateTime m_billdate = DateTime.MinValue;
        /// <summary>
        /// Empty string rather than null, so cashid reads as "" until assigned, while cashname and
        /// cashcode start null.
        /// </summary>
        private string m_cashid = "";
        private string m_cashname;
        private string m_cashcode;
        private string m_vipid;
        private string m_vipno;
        private string m_vipname;
        private string m_machno;
        private string m_tableno;
        private int m_personnum;
        private string m_billflow;
        private decimal m_retailamt;
        private decimal m_discountamt;
        private decimal m_amt;
        private decimal m_RemoveZero;
        private decimal m_Showamt;
        private decimal m_payment;
        private decimal m_Showpayment;
        private decimal m_ShowDueinamt;
        private decimal m_Dueinamt;
        /// <summary>
        /// Defaults to 1, so Showamt, Showpayment and ShowDueinamt equal amt minus RemoveZero,
        /// payment and Dueinamt until a different rate is set.
        /// </summary>
        private decimal m_rate = new decimal(1);
        private decimal m_roundamt;
        private decimal m_change;
        private string m_mallbill;
        private int m_saletype;
        private string m_memo;
        private int m_makedataflag;
        private int m_upflag;
        /// <summary>
        /// status starts at 1, not the int default 0, on a newly built model.
        /// </summary>
        private int m_status = 1;
        private DateTime m_createtime = DateTime.MinValue;
        private DateTime m_updatetime = DateTime.MinValue;
        private int m_billflag;
        private string m_returnbillno;
        private string m_BillWxTrade = "";
        private decimal m_Billdiscountamt;
        private decimal m_deliveryfee;
        private string m_deliveryinfo;
        private decimal m_roundamtbydetail;
        private string m_InputCode = "";
        private string m_mallExpressInfo;
        private int m_deailcount;

        #endregion
        #region Attributes

        public int id {get{return m_id;}set{m_id=value;RaisePropertyChanged("id");}}
        public int spid{ get{ return m_spid;} set {m_spid=value;  RaisePropertyChanged("spid");} }
        public int sid{ get{ return m_sid;} set {m_sid=value;  RaisePropertyChanged("sid");} }
        public virtual bool IsSelected {
            get { return m_IsSelected; }
            set {
                m_IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        public string saleid{ get{ return m_saleid;} set {m_saleid=value;  RaisePropertyChanged("saleid");} }
        public string billno{ get{ return m_billno;} set {m_billno=value;  RaisePropertyChanged("billno");} }
        public DateTime billdate{ get{ return m_billdate;} set {m_billdate=value;  RaisePropertyChanged("billdate");} }
        public string cashid{ get{ return m_cashid;} set {m_cashid=value;  RaisePropertyChanged("cashid");} }
        public string cashname{ get{ return m_cashname;} set {m_cashname=value;  RaisePropertyChanged("cashname");} }
        public string cashcode{ get{ return m_cashcode;} set {m_cashcode=value;  RaisePropertyChanged("cashcode");} }
        public string vipid{ get{ return m_vipid;} set {m_vipid=value;  RaisePropertyChanged("vipid");} }
        public string vipno{ get{ return m_vipno;} set {m_vipno=value;  RaisePropertyChanged("vipno");} }
        public string vipname{ get{ return m_vipname;} set {m_vipname=value;  RaisePropertyChanged("vipname");} }
        public string machno{ get{ return m_machno;} set {m_machno=value;  RaisePropertyChanged("machno");} }
        public string tableno{ get{ return m_tableno;} set {m_tableno=value;  RaisePropertyChanged("tableno");} }
        public int personnum{ get{ return m_personnum;} set {m_personnum=value;  RaisePropertyChanged("personnum");} }
        public string billflow{ get{ return m_billflow;} set {m_billflow=value;  RaisePropertyChanged("billflow");} }
        public decimal retailamt{ get{ return m_retailamt;} set {m_retailamt=value;  RaisePropertyChanged("retailamt");} }
        /// <summary>
        /// Derived, not stored: the getter returns retailamt minus amt minus roundamtbydetail and
        /// ignores m_discountamt. For example, retailamt 100, amt 85 and roundamtbydetail 0.5 give
        /// 14.5. The setter only feeds m_discountamt, which Billdiscountamt reads.
        /// </summary>
        public decimal discountamt
        {
            get
            {
                return m_retailamt - m_amt - m_roundamtbydetail;
            }
            set
            {
                m_discountamt = value;
                RaisePropertyChanged("discountamt");
                RaisePropertyChanged("Billdiscountamt");
            }
        }
        public decimal amt
        {
            get
            {
                // Reading amt rounds m_amt to two places with Math.Round's default banker's
                // rounding and writes it back, so 12.345 becomes 12.34 and 12.355 becomes 12.36.
                // Showamt reads m_amt directly and sees the unrounded value if amt has not been
                // read since it was set.
                m_amt = Math.Round(m_amt, 2);
                return m_amt;
            }
            set
            {
                // Also raises Dueinamt, ShowDueinamt and Showamt, since all three getters compute
                // from m_amt.
                m_amt = value;
                RaisePropertyChanged("amt");
                RaisePropertyChanged("Dueinamt");
                RaisePropertyChanged("ShowDueinamt");
                RaisePropertyChanged("Showamt");
              }
        }

        /// <summary>
        /// Subtracted in both Showamt and Dueinamt, which is why its setter notifies those names
        /// and ShowDueinamt too.
        /// </summary>
        public decimal RemoveZero
        {
            get { return m_RemoveZero; }
            set
            {
                m_RemoveZero = value;
                RaisePropertyChanged("RemoveZero");
                RaisePropertyChanged("Showamt");
                RaisePropertyChanged("Dueinamt");
                RaisePropertyChanged("ShowDueinamt");
            }
        }

        public decimal Showamt
        {
            get
            {
                // A zero rate skips the division and returns whatever m_Showamt last held, from an
                // earlier read or from the setter, instead of throwing DivideByZeroException.
                if (m_rate != new decimal(0))
                {
                    // Example: amt 100, RemoveZero 0.4 and rate 2 give 50 - 0.2 = 49.8, which is
                    // stored in m_Showamt before it is returned.
                    m_Showamt = m_amt / m_rate - m_RemoveZero / m_rate;
                }
                return m_Showamt;
            }
            set
            {
                // A value set here survives only while rate is zero; any read with a non-zero rate
                // overwrites it.
                m_Showamt = value;
                RaisePropertyChanged("Showamt");
            }
        }

        public decimal payment
        {
            get { return m_payment; }
            set
            {
                m_payment = value;
                RaisePropertyChanged("payment");
                RaisePropertyChanged("Dueinamt");
                RaisePropertyChanged("Showpayment");
                
            }
        }

        public decimal Showpayment
        {
            get 
            {
                // Same zero-rate guard as Showamt: payment 60 at rate 2 reads as 30, while rate 0
                // returns the last cached m_Showpayment.
                if (m_rate != new decimal(0))
                {
                    m_Showpayment = m_payment / m_rate;
                }
                return m_Showpayment;
            }
            set
            {
                m_Showpayment = value;
                RaisePropertyChanged("Showpayment");
            }
        }

        public decimal ShowDueinamt
        {
            get
            {
                // Starts from the cached m_Dueinamt rather than calling Dueinamt, so a stale due
                // amount carries through until Dueinamt's getter refreshes the field. With rate 0
                // that cached value is returned undivided, and with Dueinamt 30 at rate 2 it reads
                // 15.
                m_ShowDueinamt = m_Dueinamt;
                if (m_rate != new decimal(0))
                {
                    m_ShowDueinamt= m_Dueinamt /m_rate;
                }
                return m_ShowDueinamt;
            }
            set
            {
                m_ShowDueinamt = value;
                RaisePropertyChanged("ShowDueinamt");
            }
        }

        public decimal Dueinamt
        {
            get
            {
                // For billflag 0, a negative result is clamped to zero when amt is positive: amt
                // 50 with payment 60 gives -10 and then 0. If amt is zero or negative, the sign is
                // kept.
                if (m_billflag == 0)
                {
                    m_Dueinamt = Math.Round(m_amt - m_payment - m_RemoveZero, 2);
                    if (m_Dueinamt < new decimal(0) && m_amt > new decimal(0))
                    {
                        m_Dueinamt = new decimal(0);
                    }
                }
                else
                {
                    // Any other billflag keeps the sign, so the same amt 50 and payment 60 read as
                    // -10.
                    m_Dueinamt = Math.Round(m_amt - m_payment - m_RemoveZero, 2);
                }

                // Turns any result smaller than one cent in size into an exact zero.
                if (Math.Abs(m_Dueinamt) < new decimal(0.01))
                {
                    m_Dueinamt = new decimal(0);
                }

                return m_Dueinamt;
            }
            set
            {
                // The getter recomputes from amt, payment and RemoveZero on every read, so a value
                // stored here lasts only until the next read of Dueinamt, though ShowDueinamt can
                // see it before then.
                m_Dueinamt = value;
                RaisePropertyChanged("Dueinamt");
                RaisePropertyChanged("ShowDueinamt");
            }
        }
        
        /// <summary>
        /// Changing rate notifies all three Show properties, because each of them divides by it.
        /// </summary>
        public decimal rate{ get{ return m_rate;} set {m_rate=value;  RaisePropertyChanged("rate");   RaisePropertyChanged("ShowDueinamt");  RaisePropertyChanged("Showpayment");   RaisePropertyChanged("Showamt");  } }
        /// <summary>
        /// roundamt feeds Billdiscountamt only; discountamt's getter uses roundamtbydetail instead.
        /// </summary>
        public decimal roundamt{ get{ return m_roundamt;} set {m_roundamt=value;  RaisePropertyChanged("roundamt");   RaisePropertyChanged("Billdiscountamt"); } }
        public decimal change{ get{ return m_change;} set {m_change=value;  RaisePropertyChanged("change");} }
        public string mallbill{ get{ return m_mallbill;} set {m_mallbill=value;  RaisePropertyChanged("mallbill");} }
        public int saletype{ get{ return m_saletype;} set {m_saletype=value;  RaisePropertyChanged("saletype");} }
        public string memo{ get{ return m_memo;} set {m_memo=value;  RaisePropertyChanged("memo");} }
        public int makedataflag{ get{ return m_makedataflag;} set {m_makedataflag=value;  RaisePropertyChanged("makedataflag");} }
        public int upflag{ get{ return m_upflag;} set {m_upflag=value;  RaisePropertyChanged("upflag");} }
        public int status{ get{ return m_status;} set {m_status=value;  RaisePropertyChanged("status");} }
        public DateTime createtime{ get{ return m_createtime;} set {m_createtime=value;  RaisePropertyChanged("createtime");} }
        public DateTime updatetime{ get{ return m_updatetime;} set {m_updatetime=value;  RaisePropertyChanged("updatetime");} }
        public int billflag{ get{ return m_billflag;} set {m_billflag=value;  RaisePropertyChanged("billflag");} }
        public string returnbillno{ get{ return m_returnbillno;} set {m_returnbillno=value;  RaisePropertyChanged("returnbillno");} }
        public string BillWxTrade{get { return m_BillWxTrade; }set { m_BillWxTrade = value; RaisePropertyChanged("BillWxTrade"); }}
        /// <summary>
        /// Adds roundamt to the stored m_discountamt, which comes from the discountamt setter and
        /// not from discountamt's derived getter. With m_discountamt 5 and roundamt 0.3 it reads
        /// 5.3.
        /// </summary>
        public decimal Billdiscountamt
        {get { return m_discountamt + m_roundamt; }set { m_Billdiscountamt = value; RaisePropertyChanged("Billdiscountamt"); }}
        public decimal deliveryfee{get { return m_deliveryfee; }set { m_deliveryfee = value; RaisePropertyChanged("deliveryfee"); }}
        public string deliveryinfo{get { return m_deliveryinfo; }set { m_deliveryinfo = value; RaisePropertyChanged("deliveryinfo"); }}
        /// <summary>
        /// Notifies discountamt because that getter subtracts this value.
        /// </summary>
        public decimal roundamtbydetail{get { return m_roundamtbydetail; }set { m_roundamtbydetail = value; RaisePropertyChanged("roundamtbydetail"); RaisePropertyChanged("discountamt");}}
        public string InputCode {get { return m_InputCode; }set { m_InputCode = value; RaisePropertyChanged("InputCode"); }}
        public string mallExpressInfo{get { return m_mallExpressInfo; }set { m_mallExpressInfo = value; RaisePropertyChanged("mallExpressInfo"); }}
        public int deailcount{get { return m_deailcount; }set { m_deailcount = value; RaisePropertyChanged("deailcount"); }}

        #endregion
        #region 其它开单相关字段

        /// <summary>
        /// Assigning a new list raises a notification, but adding to or removing from the
        /// List&lt;T&gt; itself raises none, since List&lt;T&gt; has no change events.
        /// </summary>
        private List<t_sale_detail_Model> m_detailList;
        public virtual List<t_sale_detail_Model> detailList
        {
            get { return m_detailList; }
            set {
                m_detailList = value; 
                RaisePropertyChanged("detailList");
            }
        }

        /// <summary>
        /// Same rule as detailList: only assigning a new list notifies.
        /// </summary>
        private List<t_sale_payway_Model> m_paywayList;
        public virtual List<t_sale_payway_Model> paywayList
        {
            get { return m_paywayList; }
            set {
                m_paywayList = value;
                RaisePropertyChanged("paywayList");
            }
        }
        #endregion
    }
}
