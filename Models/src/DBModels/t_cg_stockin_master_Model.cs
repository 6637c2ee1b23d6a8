using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// Purchase receipt (采购入库单) from a supplier.
    /// </summary>
    [Serializable]
    public class t_cg_stockin_master_Model : NotificationObject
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
        private int m_bsid = 0;
        public virtual int bsid
        {
            get { return m_bsid; }
            set
            {
                m_bsid = value;
                RaisePropertyChanged("bsid");
            }
        }
        private string m_storename = "";
        public virtual string storename
        {
            get { return m_storename; }
            set
            {
                m_storename = value;
                RaisePropertyChanged("storename");
            }
        }
        private string m_billid = "";
        public virtual string billid
        {
            get { return m_billid; }
            set
            {
                m_billid = value;
                RaisePropertyChanged("billid");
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
        private string m_supname = "";
        public virtual string supname
        {
            get { return m_supname; }
            set
            {
                m_supname = value;
                RaisePropertyChanged("supname");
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
        private decimal m_billamt = 0;
        public virtual decimal billamt
        {
            get { return m_billamt; }
            set
            {
                m_billamt = value;
                RaisePropertyChanged("billamt");
            }
        }
        private string m_createid = "";
        public virtual string createid
        {
            get { return m_createid; }
            set
            {
                m_createid = value;
                RaisePropertyChanged("createid");
            }
        }
        private string m_createname = "";
        public virtual string createname
        {
            get { return m_createname; }
            set
            {
                m_createname = value;
                RaisePropertyChanged("createname");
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
        private string m_signid = "";
        public virtual string signid
        {
            get { return m_signid; }
            set
            {
                m_signid = value;
                RaisePropertyChanged("signid");
            }
        }
        private string m_signname = "";
        public virtual string signname
        {
            get { return m_signname; }
            set
            {
                m_signname = value;
                RaisePropertyChanged("signname");
            }
        }
        private DateTime m_signtime;
        public virtual DateTime signtime
        {
            get { return m_signtime; }
            set
            {
                m_signtime = value;
                RaisePropertyChanged("signtime");
            }
        }
        private List<t_cg_stockin_detail_Model> m_DetailList;
        public virtual List<t_cg_stockin_detail_Model> DetailList
        {
            get { return m_DetailList; }
            set
            {
                m_DetailList = value;
                RaisePropertyChanged("DetailList");
            }
        }
    }
}
