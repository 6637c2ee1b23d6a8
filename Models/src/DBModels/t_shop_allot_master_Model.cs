using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// Shop transfer (调拨单) from the shop outsid to the shop insid, signed out and in.
    /// </summary>
    [Serializable]
    public class t_shop_allot_master_Model : NotificationObject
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
        private string m_refbillid = "";
        public virtual string refbillid
        {
            get { return m_refbillid; }
            set
            {
                m_refbillid = value;
                RaisePropertyChanged("refbillid");
            }
        }
        private string m_refbillno = "";
        public virtual string refbillno
        {
            get { return m_refbillno; }
            set
            {
                m_refbillno = value;
                RaisePropertyChanged("refbillno");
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
        private int m_outsid = 0;
        public virtual int outsid
        {
            get { return m_outsid; }
            set
            {
                m_outsid = value;
                RaisePropertyChanged("outsid");
            }
        }
        private string m_outname = "";
        public virtual string outname
        {
            get { return m_outname; }
            set
            {
                m_outname = value;
                RaisePropertyChanged("outname");
            }
        }
        private int m_insid = 0;
        public virtual int insid
        {
            get { return m_insid; }
            set
            {
                m_insid = value;
                RaisePropertyChanged("insid");
            }
        }
        private string m_inname = "";
        public virtual string inname
        {
            get { return m_inname; }
            set
            {
                m_inname = value;
                RaisePropertyChanged("inname");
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
        private string m_outsignid = "";
        public virtual string outsignid
        {
            get { return m_outsignid; }
            set
            {
                m_outsignid = value;
                RaisePropertyChanged("outsignid");
            }
        }
        private string m_outsignname = "";
        public virtual string outsignname
        {
            get { return m_outsignname; }
            set
            {
                m_outsignname = value;
                RaisePropertyChanged("outsignname");
            }
        }
        private DateTime m_outsigntime;
        public virtual DateTime outsigntime
        {
            get { return m_outsigntime; }
            set
            {
                m_outsigntime = value;
                RaisePropertyChanged("outsigntime");
            }
        }
        private string m_insignid = "";
        public virtual string insignid
        {
            get { return m_insignid; }
            set
            {
                m_insignid = value;
                RaisePropertyChanged("insignid");
            }
        }
        private string m_insignname = "";
        public virtual string insignname
        {
            get { return m_insignname; }
            set
            {
                m_insignname = value;
                RaisePropertyChanged("insignname");
            }
        }
        private DateTime m_insigntime;
        public virtual DateTime insigntime
        {
            get { return m_insigntime; }
            set
            {
                m_insigntime = value;
                RaisePropertyChanged("insigntime");
            }
        }
        private List<t_shop_allot_detail_Model> m_DetailList;
        public virtual List<t_shop_allot_detail_Model> DetailList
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
