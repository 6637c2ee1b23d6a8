/*
 * Represents one t_sale_payway row, the type t_sale_master_Model holds in its paywayList, as a
 * bindable object. Every property stores its private field and calls the inherited
 * RaisePropertyChanged with its name on set, and none computes a value in its getter. Unlike the
 * master's Showpayment, Showpayamt is a separate stored value that is not derived from payamt and
 * rate. Code that sets payamt therefore has to set Showpayamt itself if the two should agree.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 表t_sale_payway的Model类文件
    /// </summary>
    [Serializable]
    public class t_sale_payway_Model : NotificationObject
    {
        #region Variables

        private int m_id;
        private int m_spid;
        private int m_sid;
        private string m_saleid;
        private string m_payid;
        private string m_payname;
        private decimal m_Showpayamt;
        private decimal m_payamt;
        private int m_opendrawer;
        /// <summary>
        /// m_rate has no initializer, so it starts at 0, whereas t_sale_master_Model starts its
        /// rate at 1. Nothing in this class divides by it.
        /// </summary>
        private decimal m_rate;
        private decimal m_rramt;
        private decimal m_changeamt;
        private string m_vipid;
        /// <summary>
        /// vipno starts as an empty string, while vipid, vipname and the other strings start null.
        /// </summary>
        private string m_vipno = "";
        private string m_vipname;
        private string m_voucher;
        private decimal m_faceamt;
        private string m_wxtrade;
        private string m_wxrefund;
        private string m_wxclientid;
        private decimal m_vipnowmoney;
        private string m_paycode;
        private string m_viptypeid;
        private int m_pointflag;
        private decimal m_subsidyamt;
        private decimal m_subsidyqty;
        private decimal m_favcardnotpay;
        private decimal m_vippocketmoney;
        #endregion
        #region Attributes

    
        public int id{ get{ return m_id;} set {m_id=value;  RaisePropertyChanged("id");} }
        public int spid{ get{ return m_spid;} set {m_spid=value;  RaisePropertyChanged("spid");} }
        public int sid{ get{ return m_sid;} set {m_sid=value;  RaisePropertyChanged("sid");} }
        public string saleid{ get{ return m_saleid;} set {m_saleid=value;  RaisePropertyChanged("saleid");} }
        public string payid{ get{ return m_payid;} set {m_payid=value;  RaisePropertyChanged("payid");} }
        public string payname{ get{ return m_payname;} set {m_payname=value;  RaisePropertyChanged("payname");} }
        /// <summary>
        /// Returns m_Showpayamt as last assigned; only this setter changes it.
        /// </summary>
        public decimal Showpayamt{ get{ return m_Showpayamt; } set { m_Showpayamt = value;  RaisePropertyChanged("Showpayamt"); } }
        /// <summary>
        /// Setting payamt also raises Showpayamt but leaves m_Showpayamt unchanged, so listeners
        /// that re-read Showpayamt get the old value unless it was assigned as well.
        /// </summary>
        public decimal payamt{ get{ return m_payamt;} set {m_payamt=value;  RaisePropertyChanged("payamt");  RaisePropertyChanged("Showpayamt");} }
        public int opendrawer{ get{ return m_opendrawer;} set {m_opendrawer=value;  RaisePropertyChanged("opendrawer");} }
        /// <summary>
        /// Stored without any effect on payamt or Showpayamt; setting it notifies only rate.
        /// </summary>
        public decimal rate{ get{ return m_rate;} set {m_rate=value;  RaisePropertyChanged("rate");} }
        public decimal rramt{ get{ return m_rramt;} set {m_rramt=value;  RaisePropertyChanged("rramt");} }
        public decimal changeamt{ get{ return m_changeamt;} set {m_changeamt=value;  RaisePropertyChanged("changeamt");} }
        public string vipid{ get{ return m_vipid;} set {m_vipid=value;  RaisePropertyChanged("vipid");} }
        public string vipno{ get{ return m_vipno;} set {m_vipno=value;  RaisePropertyChanged("vipno");} }
        public string vipname{ get{ return m_vipname;} set {m_vipname=value;  RaisePropertyChanged("vipname");} }
        public string voucher{ get{ return m_voucher;} set {m_voucher=value;  RaisePropertyChanged("voucher");} }
        public decimal faceamt{ get{ return m_faceamt;} set {m_faceamt=value;  RaisePropertyChanged("faceamt");} }
        public string wxtrade{ get{ return m_wxtrade;} set {m_wxtrade=value;  RaisePropertyChanged("wxtrade");} }
        public string wxrefund{ get{ return m_wxrefund;} set {m_wxrefund=value;  RaisePropertyChanged("wxrefund");} }
        public string wxclientid{ get{ return m_wxclientid;} set {m_wxclientid=value;  RaisePropertyChanged("wxclientid");} }
        public decimal vipnowmoney{get { return m_vipnowmoney; } set { m_vipnowmoney = value; RaisePropertyChanged("vipnowmoney"); }}
        public string paycode{get { return m_paycode; } set { m_paycode = value; RaisePropertyChanged("paycode"); }}
        public string viptypeid{get { return m_viptypeid; } set { m_viptypeid = value; RaisePropertyChanged("viptypeid"); }}
        public int pointflag{get { return m_pointflag; } set { m_pointflag = value; RaisePropertyChanged("pointflag"); }}
        public decimal subsidyamt{get { return m_subsidyamt; } set { m_subsidyamt = value; RaisePropertyChanged("subsidyamt"); }}
        public decimal subsidyqty{get { return m_subsidyqty; } set { m_subsidyqty = value; RaisePropertyChanged("subsidyqty"); }}
        public decimal favcardnotpay{get { return m_favcardnotpay; } set { m_favcardnotpay = value; RaisePropertyChanged("favcardnotpay"); }}
        public decimal vippocketmoney{ get { return m_vippocketmoney; } set { m_vippocketmoney = value; RaisePropertyChanged("vippocketmoney"); } }
        #endregion
    }
}
