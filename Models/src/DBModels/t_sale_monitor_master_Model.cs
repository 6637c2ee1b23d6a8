/*
 * Represents one t_sale_monitor_master row as a bindable object. Each setter stores its value and
 * calls the inherited RaisePropertyChanged with the property name, and each getter returns the
 * field unchanged. Unlike t_sale_master_Model, amt here is neither rounded nor tied to any other
 * property.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 表t_sale_monitor_master的Model类文件
    /// </summary>
    [Serializable]
    public class t_sale_monitor_master_Model : NotificationObject
    {
        #region Variables

        /// <summary>
        /// A long, matching t_sale_monitor_detail_Model. monitorid and saleid are strings that the
        /// detail model also carries.
        /// </summary>
        private long m_id;
        private int m_spid;
        private int m_sid;
        private string m_monitorid;
        private string m_saleid;
        private string m_billno;
        /// <summary>
        /// billdate, createtime and updatetime all start at DateTime.MinValue, the same value as
        /// default(DateTime).
        /// </summary>
        private DateTime m_billdate = DateTime.MinValue;
        private string m_cashid;
        private string m_cashname;
        private int m_opertype;
        private decimal m_amt;
        private string m_machno;
        private int m_upflag;
        private DateTime m_createtime = DateTime.MinValue;
        private DateTime m_updatetime = DateTime.MinValue;
        /// <summary>
        /// appupdateflag starts at 1 on a new instance, the same default as in
        /// t_sale_monitor_detail_Model.
        /// </summary>
        private int m_appupdateflag = 1;

        #endregion

        #region Attributes

        public long id{ get{ return m_id;} set {m_id=value;  RaisePropertyChanged("id");} }
        public int spid{ get{ return m_spid;} set {m_spid=value;  RaisePropertyChanged("spid");} }
        public int sid{ get{ return m_sid;} set {m_sid=value;  RaisePropertyChanged("sid");} }
        public string monitorid{ get{ return m_monitorid;} set {m_monitorid=value;  RaisePropertyChanged("monitorid");} }
        public string saleid{ get{ return m_saleid;} set {m_saleid=value;  RaisePropertyChanged("saleid");} }
        public string billno{ get{ return m_billno;} set {m_billno=value;  RaisePropertyChanged("billno");} }
        public DateTime billdate{ get{ return m_billdate;} set {m_billdate=value;  RaisePropertyChanged("billdate");} }
        public string cashid{ get{ return m_cashid;} set {m_cashid=value;  RaisePropertyChanged("cashid");} }
        public string cashname{ get{ return m_cashname;} set {m_cashname=value;  RaisePropertyChanged("cashname");} }
        public int opertype{ get{ return m_opertype;} set {m_opertype=value;  RaisePropertyChanged("opertype");} }
        /// <summary>
        /// Stored exactly as given, with no rounding on read, so any decimal scale passes through
        /// to readers.
        /// </summary>
        public decimal amt{ get{ return m_amt;} set {m_amt=value;  RaisePropertyChanged("amt");} }
        public string machno{ get{ return m_machno;} set {m_machno=value;  RaisePropertyChanged("machno");} }
        public int upflag{ get{ return m_upflag;} set {m_upflag=value;  RaisePropertyChanged("upflag");} }
        public DateTime createtime{ get{ return m_createtime;} set {m_createtime=value;  RaisePropertyChanged("createtime");} }
        public DateTime updatetime{ get{ return m_updatetime;} set {m_updatetime=value;  RaisePropertyChanged("updatetime");} }
        /// <summary>
        /// Virtual like the detail model's appupdateflag, so a subclass may change how it is read
        /// or set.
        /// </summary>
        public virtual int appupdateflag{get { return m_appupdateflag; }set { m_appupdateflag = value; RaisePropertyChanged("appupdateflag"); }}

        #endregion
    }
}
