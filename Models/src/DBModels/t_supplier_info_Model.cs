using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_supplier_info: a supplier.
    /// </summary>
    [Serializable]
    public class t_supplier_info_Model : NotificationObject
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
        private string m_supid = "";
        public virtual string supid
        {
            get { return m_supid; }
            set
            {
                m_supid = value;
                RaisePropertyChanged("supid");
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
