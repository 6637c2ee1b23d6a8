using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_vip_cardnum_detail: one use or top-up of a member's counted product (opertype tells which).
    /// </summary>
    [Serializable]
    public class t_vip_cardnum_detail_Model : NotificationObject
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
        private string m_vipid = "";
        public virtual string vipid
        {
            get { return m_vipid; }
            set
            {
                m_vipid = value;
                RaisePropertyChanged("vipid");
            }
        }
        private string m_vipno = "";
        public virtual string vipno
        {
            get { return m_vipno; }
            set
            {
                m_vipno = value;
                RaisePropertyChanged("vipno");
            }
        }
        private string m_vipname = "";
        public virtual string vipname
        {
            get { return m_vipname; }
            set
            {
                m_vipname = value;
                RaisePropertyChanged("vipname");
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
        private decimal m_addnum = 0;
        public virtual decimal addnum
        {
            get { return m_addnum; }
            set
            {
                m_addnum = value;
                RaisePropertyChanged("addnum");
            }
        }
        private decimal m_decnum = 0;
        public virtual decimal decnum
        {
            get { return m_decnum; }
            set
            {
                m_decnum = value;
                RaisePropertyChanged("decnum");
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
        private int m_opertype = 0;
        public virtual int opertype
        {
            get { return m_opertype; }
            set
            {
                m_opertype = value;
                RaisePropertyChanged("opertype");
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
    }
}
