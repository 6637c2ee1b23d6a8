using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_customer_info: a wholesale customer with its salesman.
    /// </summary>
    [Serializable]
    public class t_customer_info_Model : NotificationObject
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
        private string m_custid = "";
        public virtual string custid
        {
            get { return m_custid; }
            set
            {
                m_custid = value;
                RaisePropertyChanged("custid");
            }
        }
        private string m_code = "";
        public virtual string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                RaisePropertyChanged("code");
            }
        }
        private string m_name = "";
        public virtual string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }
        private string m_linkman = "";
        public virtual string linkman
        {
            get { return m_linkman; }
            set
            {
                m_linkman = value;
                RaisePropertyChanged("linkman");
            }
        }
        private string m_mobile = "";
        public virtual string mobile
        {
            get { return m_mobile; }
            set
            {
                m_mobile = value;
                RaisePropertyChanged("mobile");
            }
        }
        private string m_address = "";
        public virtual string address
        {
            get { return m_address; }
            set
            {
                m_address = value;
                RaisePropertyChanged("address");
            }
        }
        private string m_salesmanid = "";
        public virtual string salesmanid
        {
            get { return m_salesmanid; }
            set
            {
                m_salesmanid = value;
                RaisePropertyChanged("salesmanid");
            }
        }
        private string m_salesmanname = "";
        public virtual string salesmanname
        {
            get { return m_salesmanname; }
            set
            {
                m_salesmanname = value;
                RaisePropertyChanged("salesmanname");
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
        private int m_stopflag = 0;
        public virtual int stopflag
        {
            get { return m_stopflag; }
            set
            {
                m_stopflag = value;
                RaisePropertyChanged("stopflag");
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
