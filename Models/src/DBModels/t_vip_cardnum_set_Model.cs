using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_vip_cardnum_set: how many uses (cardnum) of a product a card-count package (typeid) gives, and how long they stay valid.
    /// </summary>
    [Serializable]
    public class t_vip_cardnum_set_Model : NotificationObject
    {
        private long m_id = 0;
        public virtual long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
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
        private string m_typeid = "";
        public virtual string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                RaisePropertyChanged("typeid");
            }
        }
        private string m_productid = "";
        public virtual string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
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
        private decimal m_cardnum = 0;
        public virtual decimal cardnum
        {
            get { return m_cardnum; }
            set
            {
                m_cardnum = value;
                RaisePropertyChanged("cardnum");
            }
        }
        private decimal m_cardnumorg = 0;
        public virtual decimal cardnumorg
        {
            get { return m_cardnumorg; }
            set
            {
                m_cardnumorg = value;
                RaisePropertyChanged("cardnumorg");
            }
        }
        private int m_validflag = 0;
        public virtual int validflag
        {
            get { return m_validflag; }
            set
            {
                m_validflag = value;
                RaisePropertyChanged("validflag");
            }
        }
        private int? m_validday;
        public virtual int? validday
        {
            get { return m_validday; }
            set
            {
                m_validday = value;
                RaisePropertyChanged("validday");
            }
        }
        private int m_isort = 0;
        public virtual int isort
        {
            get { return m_isort; }
            set
            {
                m_isort = value;
                RaisePropertyChanged("isort");
            }
        }
        private int m_status = 0;
        public virtual int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
            }
        }
        private string m_operid = "";
        public virtual string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                RaisePropertyChanged("operid");
            }
        }
        private string m_opername = "";
        public virtual string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                RaisePropertyChanged("opername");
            }
        }
        private DateTime m_createtime;
        public virtual DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }
        private DateTime m_updatetime;
        public virtual DateTime updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }
    }
}
