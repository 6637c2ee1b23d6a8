/*
 * Represents one t_sale_monitor_detail row as a bindable object. Each property stores a private
 * field and, on set, calls the inherited RaisePropertyChanged with its own name. None is computed
 * from another: rramt and discount are stored as given, not derived from qty or the prices.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 表t_sale_monitor_detail的Model类文件
    /// </summary>
    [Serializable]
    public class t_sale_monitor_detail_Model : NotificationObject
    {
        #region Variables

        /// <summary>
        /// Declared as a 64-bit long here, while t_sale_master_Model and t_sale_payway_Model
        /// declare it as int.
        /// </summary>
        private long m_id;
        private int m_spid;
        private int m_sid;
        private string m_monitorid;
        private string m_saleid;
        private string m_productid;
        private string m_productcode;
        private string m_productname;
        private decimal m_qty;
        private decimal m_sellprice;
        private decimal m_rrprice;
        private decimal m_rramt;
        private decimal m_discount;
        /// <summary>
        /// appupdateflag starts at 1 for a newly built model, rather than the int default 0.
        /// </summary>
        private int m_appupdateflag = 1;

        #endregion

        #region Attributes

        public long id{ get{ return m_id;} set {m_id=value;  RaisePropertyChanged("id");} }
        public int spid{ get{ return m_spid;} set {m_spid=value;  RaisePropertyChanged("spid");} }
        public int sid{ get{ return m_sid;} set {m_sid=value;  RaisePropertyChanged("sid");} }
        public string monitorid{ get{ return m_monitorid;} set {m_monitorid=value;  RaisePropertyChanged("monitorid");} }
        public string saleid{ get{ return m_saleid;} set {m_saleid=value;  RaisePropertyChanged("saleid");} }
        public string productid{ get{ return m_productid;} set {m_productid=value;  RaisePropertyChanged("productid");} }
        public string productcode{ get{ return m_productcode;} set {m_productcode=value;  RaisePropertyChanged("productcode");} }
        public string productname{ get{ return m_productname;} set {m_productname=value;  RaisePropertyChanged("productname");} }
        public decimal qty{ get{ return m_qty;} set {m_qty=value;  RaisePropertyChanged("qty");} }
        public decimal sellprice{ get{ return m_sellprice;} set {m_sellprice=value;  RaisePropertyChanged("sellprice");} }
        public decimal rrprice{ get{ return m_rrprice;} set {m_rrprice=value;  RaisePropertyChanged("rrprice");} }
        public decimal rramt{ get{ return m_rramt;} set {m_rramt=value;  RaisePropertyChanged("rramt");} }
        public decimal discount{ get{ return m_discount;} set {m_discount=value;  RaisePropertyChanged("discount");} }
        /// <summary>
        /// Declared virtual, so a subclass can override how appupdateflag is read or set, and such
        /// an override need not raise the notification.
        /// </summary>
        public virtual int appupdateflag{get { return m_appupdateflag; }set { m_appupdateflag = value; RaisePropertyChanged("appupdateflag"); }}

        #endregion
    }
}
