using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_vip_info_more_set: an extra member field (extracolumn names the member property, columntype its kind) and whether it must be filled.
    /// </summary>
    [Serializable]
    public class t_vip_info_more_set_Model : NotificationObject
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
        private string m_title = "";
        public virtual string title
        {
            get { return m_title; }
            set
            {
                m_title = value;
                RaisePropertyChanged("title");
            }
        }
        private string m_extracolumn = "";
        public virtual string extracolumn
        {
            get { return m_extracolumn; }
            set
            {
                m_extracolumn = value;
                RaisePropertyChanged("extracolumn");
            }
        }
        private int m_columntype = 0;
        public virtual int columntype
        {
            get { return m_columntype; }
            set
            {
                m_columntype = value;
                RaisePropertyChanged("columntype");
            }
        }
        private int m_notempty = 0;
        public virtual int notempty
        {
            get { return m_notempty; }
            set
            {
                m_notempty = value;
                RaisePropertyChanged("notempty");
            }
        }
    }
}
