/*
 * Holds one flow record as bindable properties: identifiers, a member reference, issue and use
 * dates, three amounts, a validity range, type and scope values, and a list of limit ids, plus an
 * IsSelected flag. Every setter stores its value and then calls RaisePropertyChanged with the
 * property's name, even when the value is unchanged. IsSelected and usescope are virtual, so a
 * subclass can override them and replace or extend that notification. Nothing here checks that
 * validstart precedes validend, or that realamt relates to faceamt or minamt.
 */
using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    [Serializable]
    public class t_favourable_flow_Model : NotificationObject
    {
        /// <summary>
        /// Defaults to false and is not tied to any other field in this class.
        /// </summary>
        private bool m_IsSelected;
        /// <summary>
        /// 是否选择
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// id is a long here, unlike the int id of t_halfdraw_flow_Model, so copying it into an int
        /// needs an explicit cast that can lose the high bits.
        /// </summary>
        private long m_id;
        public long id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }

        private int m_spid;
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }

        private int m_sid;
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }

        private string m_memberid;
        public string memberid
        {
            get { return m_memberid; }
            set { m_memberid = value; RaisePropertyChanged("memberid"); }
        }

        private string m_fno;
        public string fno
        {
            get { return m_fno; }
            set { m_fno = value; RaisePropertyChanged("fno"); }
        }

        private string m_name;
        public string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }

        /// <summary>
        /// Every DateTime field in this class starts at new DateTime(), that is DateTime.MinValue,
        /// so an unused use time or validity bound reads as 0001-01-01 rather than null.
        /// </summary>
        private DateTime m_disttime = new DateTime();
        public DateTime disttime
        {
            get { return m_disttime; }
            set { m_disttime = value; RaisePropertyChanged("disttime"); }
        }

        private int m_usespid;
        public int usespid
        {
            get { return m_usespid; }
            set { m_usespid = value; RaisePropertyChanged("usespid"); }
        }

        private int m_usesid;
        public int usesid
        {
            get { return m_usesid; }
            set { m_usesid = value; RaisePropertyChanged("usesid"); }
        }

        private DateTime m_usetime = new DateTime();
        public DateTime usetime
        {
            get { return m_usetime; }
            set { m_usetime = value; RaisePropertyChanged("usetime"); }
        }

        /// <summary>
        /// Stored independently of usetime: setting useflag does not stamp usetime, and setting
        /// usetime does not change useflag.
        /// </summary>
        private int m_useflag;
        public int useflag
        {
            get { return m_useflag; }
            set { m_useflag = value; RaisePropertyChanged("useflag"); }
        }

        private string m_memo;
        public string memo
        {
            get { return m_memo; }
            set { m_memo = value; RaisePropertyChanged("memo"); }
        }

        private string m_openid;
        public string openid
        {
            get { return m_openid; }
            set { m_openid = value;RaisePropertyChanged("openid"); }
        }

        /// <summary>
        /// faceamt, minamt and realamt are three independent decimals, all 0 until set. For
        /// example, faceamt 10 with minamt 50 is stored exactly as given, and realamt is not
        /// computed from them.
        /// </summary>
        private decimal m_faceamt;
        public decimal faceamt
        {
            get { return m_faceamt; }
            set { m_faceamt = value; RaisePropertyChanged("faceamt"); }
        }

        private decimal m_minamt;
        public decimal minamt
        {
            get { return m_minamt; }
            set { m_minamt = value; RaisePropertyChanged("minamt"); }
        }

        private decimal m_realamt;
        public decimal realamt
        {
            get { return m_realamt; }
            set { m_realamt = value; RaisePropertyChanged("realamt"); }
        }

        private DateTime m_validstart = new DateTime();
        public DateTime validstart
        {
            get { return m_validstart; }
            set { m_validstart = value; RaisePropertyChanged("validstart"); }
        }

        /// <summary>
        /// No ordering is enforced here, so validend may hold an earlier date than validstart.
        /// </summary>
        private DateTime m_validend = new DateTime();
        public DateTime validend
        {
            get { return m_validend; }
            set { m_validend = value; RaisePropertyChanged("validend"); }
        }

        private string m_fid;
        public string fid
        {
            get { return m_fid; }
            set { m_fid = value; RaisePropertyChanged("fid"); }
        }

        private DateTime m_createtime = new DateTime();
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }

        private int m_coupontype;
        public int coupontype
        {
            get { return m_coupontype; }
            set { m_coupontype = value; RaisePropertyChanged("coupontype"); }
        }

        private string m_billno;
        public string billno
        {
            get { return m_billno; }
            set { m_billno = value; RaisePropertyChanged("billno"); }
        }

        /// <summary>
        /// Virtual, like IsSelected, so a derived class may change how this value is stored or
        /// notified.
        /// </summary>
        private string m_usescope;
        public virtual string usescope
        {
            get { return m_usescope; }
            set { m_usescope = value; RaisePropertyChanged("usescope"); }
        }

        private int m_itemlimit;
        public int itemlimit
        {
            get { return m_itemlimit; }
            set { m_itemlimit = value; RaisePropertyChanged("itemlimit"); }
        }

        /// <summary>
        /// Starts as null. Only replacing the whole list calls RaisePropertyChanged; adding or
        /// removing ids on the existing List&lt;string&gt; goes through List methods and raises
        /// nothing from this class. itemlimit is a separate int and is not compared with the list's
        /// count.
        /// </summary>
        private List<string> m_limitidlist;
        public List<string> limitidlist
        {
            get { return m_limitidlist; }
            set { m_limitidlist = value; RaisePropertyChanged("limitidlist"); }
        }
    }
}
