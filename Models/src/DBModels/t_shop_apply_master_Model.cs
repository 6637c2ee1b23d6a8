using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// Shop stock request (要货申请单): the shop applysid asks the sending shop sendsid for goods.
    /// </summary>
    [Serializable]
    public class t_shop_apply_master_Model : NotificationObject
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
        private int m_applysid = 0;
        public virtual int applysid
        {
            get { return m_applysid; }
            set
            {
                m_applysid = value;
                RaisePropertyChanged("applysid");
            }
        }
        private string m_applyname = "";
        public virtual string applyname
        {
            get { return m_applyname; }
            set
            {
                m_applyname = value;
                RaisePropertyChanged("applyname");
            }
        }
        private int m_sendsid = 0;
        public virtual int sendsid
        {
            get { return m_sendsid; }
            set
            {
                m_sendsid = value;
                RaisePropertyChanged("sendsid");
            }
        }
        private string m_sendname = "";
        public virtual string sendname
        {
            get { return m_sendname; }
            set
            {
                m_sendname = value;
                RaisePropertyChanged("sendname");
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
        private List<t_shop_apply_detail_Model> m_DetailList;
        public virtual List<t_shop_apply_detail_Model> DetailList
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
