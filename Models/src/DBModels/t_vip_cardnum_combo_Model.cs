using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_vip_cardnum_combo: a card-count package for sale at salemoney.
    /// </summary>
    [Serializable]
    public class t_vip_cardnum_combo_Model : NotificationObject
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
        private string m_typecode = "";
        public virtual string typecode
        {
            get { return m_typecode; }
            set
            {
                m_typecode = value;
                RaisePropertyChanged("typecode");
            }
        }
        private string m_typename = "";
        public virtual string typename
        {
            get { return m_typename; }
            set
            {
                m_typename = value;
                RaisePropertyChanged("typename");
            }
        }
        private decimal m_salemoney = 0;
        public virtual decimal salemoney
        {
            get { return m_salemoney; }
            set
            {
                m_salemoney = value;
                RaisePropertyChanged("salemoney");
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
        private bool m_IsSelected = false;
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
    }
}
