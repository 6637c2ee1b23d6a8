using System;

namespace Models.DBModels
{
    /// <summary>
    /// A sale line of a member's purchases (member purchase report).
    /// </summary>
    [Serializable]
    public class VIPCardTransModel : NotificationObject
    {
        private int m_seq = 0;
        public virtual int seq
        {
            get { return m_seq; }
            set
            {
                m_seq = value;
                RaisePropertyChanged("seq");
            }
        }
        private int m_sid = 0;
        public virtual int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }
        private int m_spid = 0;
        public virtual int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }
        private DateTime m_billdate;
        public virtual DateTime billdate
        {
            get { return m_billdate; }
            set
            {
                m_billdate = value;
                RaisePropertyChanged("billdate");
            }
        }
        private string m_billno = "";
        public virtual string billno
        {
            get { return m_billno; }
            set
            {
                m_billno = value;
                RaisePropertyChanged("billno");
            }
        }
        private string m_productcode = "";
        public virtual string productcode
        {
            get { return m_productcode; }
            set
            {
                m_productcode = value;
                RaisePropertyChanged("productcode");
            }
        }
        private string m_productname = "";
        public virtual string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }
        private string m_unit = "";
        public virtual string unit
        {
            get { return m_unit; }
            set
            {
                m_unit = value;
                RaisePropertyChanged("unit");
            }
        }
        private string m_colorname = "";
        public virtual string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                RaisePropertyChanged("colorname");
            }
        }
        private string m_sizename = "";
        public virtual string sizename
        {
            get { return m_sizename; }
            set
            {
                m_sizename = value;
                RaisePropertyChanged("sizename");
            }
        }
        private decimal m_rrprice = 0;
        public virtual decimal rrprice
        {
            get { return m_rrprice; }
            set
            {
                m_rrprice = value;
                RaisePropertyChanged("rrprice");
            }
        }
        private decimal m_qty = 0;
        public virtual decimal qty
        {
            get { return m_qty; }
            set
            {
                m_qty = value;
                RaisePropertyChanged("qty");
            }
        }
        private decimal m_rramt = 0;
        public virtual decimal rramt
        {
            get { return m_rramt; }
            set
            {
                m_rramt = value;
                RaisePropertyChanged("rramt");
            }
        }
    }
}
