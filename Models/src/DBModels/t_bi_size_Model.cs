using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_bi_size: a size name.
    /// </summary>
    [Serializable]
    public class t_bi_size_Model : NotificationObject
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
    }
}
