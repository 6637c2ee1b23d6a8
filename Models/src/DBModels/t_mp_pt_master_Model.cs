using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_mp_pt_master: a promotion (billtype tells its kind), valid from startdate to enddate, daily from starttime to endtime, on the weekdays in effectday, for everyone (salebound 1) or the member type viptypeid.
    /// </summary>
    [Serializable]
    public class t_mp_pt_master_Model : NotificationObject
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
        private string m_billname = "";
        public virtual string billname
        {
            get { return m_billname; }
            set
            {
                m_billname = value;
                RaisePropertyChanged("billname");
            }
        }
        private int m_billtype = 0;
        public virtual int billtype
        {
            get { return m_billtype; }
            set
            {
                m_billtype = value;
                RaisePropertyChanged("billtype");
            }
        }
        private int m_itemtype = 0;
        public virtual int itemtype
        {
            get { return m_itemtype; }
            set
            {
                m_itemtype = value;
                RaisePropertyChanged("itemtype");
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
        private string m_mdstore = "";
        public virtual string mdstore
        {
            get { return m_mdstore; }
            set
            {
                m_mdstore = value;
                RaisePropertyChanged("mdstore");
            }
        }
        private DateTime m_startdate;
        public virtual DateTime startdate
        {
            get { return m_startdate; }
            set
            {
                m_startdate = value;
                RaisePropertyChanged("startdate");
            }
        }
        private DateTime m_enddate;
        public virtual DateTime enddate
        {
            get { return m_enddate; }
            set
            {
                m_enddate = value;
                RaisePropertyChanged("enddate");
            }
        }
        private DateTime m_starttime;
        public virtual DateTime starttime
        {
            get { return m_starttime; }
            set
            {
                m_starttime = value;
                RaisePropertyChanged("starttime");
            }
        }
        private DateTime m_endtime;
        public virtual DateTime endtime
        {
            get { return m_endtime; }
            set
            {
                m_endtime = value;
                RaisePropertyChanged("endtime");
            }
        }
        private string m_effectday = "";
        public virtual string effectday
        {
            get { return m_effectday; }
            set
            {
                m_effectday = value;
                RaisePropertyChanged("effectday");
            }
        }
        private int m_salebound = 0;
        public virtual int salebound
        {
            get { return m_salebound; }
            set
            {
                m_salebound = value;
                RaisePropertyChanged("salebound");
            }
        }
        private string m_viptypeid = "";
        public virtual string viptypeid
        {
            get { return m_viptypeid; }
            set
            {
                m_viptypeid = value;
                RaisePropertyChanged("viptypeid");
            }
        }
        private decimal m_upmoney = 0;
        public virtual decimal upmoney
        {
            get { return m_upmoney; }
            set
            {
                m_upmoney = value;
                RaisePropertyChanged("upmoney");
            }
        }
        private decimal m_decmoney = 0;
        public virtual decimal decmoney
        {
            get { return m_decmoney; }
            set
            {
                m_decmoney = value;
                RaisePropertyChanged("decmoney");
            }
        }
        private int m_privilege = 0;
        public virtual int privilege
        {
            get { return m_privilege; }
            set
            {
                m_privilege = value;
                RaisePropertyChanged("privilege");
            }
        }
        private int m_fulltype = 0;
        public virtual int fulltype
        {
            get { return m_fulltype; }
            set
            {
                m_fulltype = value;
                RaisePropertyChanged("fulltype");
            }
        }
        private int m_repeatpresent = 0;
        public virtual int repeatpresent
        {
            get { return m_repeatpresent; }
            set
            {
                m_repeatpresent = value;
                RaisePropertyChanged("repeatpresent");
            }
        }
        private string m_memo = "";
        public virtual string memo
        {
            get { return m_memo; }
            set
            {
                m_memo = value;
                RaisePropertyChanged("memo");
            }
        }
        private int m_singflag = 0;
        public virtual int singflag
        {
            get { return m_singflag; }
            set
            {
                m_singflag = value;
                RaisePropertyChanged("singflag");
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
        /// <summary>
        /// Time of day the promotion starts (the time part of starttime), to compare with the time of day now.
        /// </summary>
        public TimeSpan newstarttime
        {
            get { return starttime.TimeOfDay; }
        }
        /// <summary>
        /// Time of day the promotion ends (the time part of endtime).
        /// </summary>
        public TimeSpan newendtime
        {
            get { return endtime.TimeOfDay; }
        }
    }
}
