/*
 * Holds one plan header as bindable properties: ids, bill identifiers, a plan name and type, a
 * category, creator and signer details with their times, a status and a remark. Each setter stores
 * its value and calls RaisePropertyChanged with the property name. Nothing links status to the
 * sign fields, so a sign time may be set while status holds any value. Creation and signing data
 * are filled in separately by the caller.
 */
using System;
namespace Models.DBModels
{
    [Serializable]
    public class t_kc_check_plan_Model : NotificationObject
    {
        private long m_id;
        public long id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }

        private int m_sid;
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }

        private int m_spid;
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }

        private int m_bsid;
        public int bsid
        {
            get { return m_bsid; }
            set { m_bsid = value; RaisePropertyChanged("bsid"); }
        }

        /// <summary>
        /// billid and billno are two separate strings; neither is generated here or kept in step
        /// with the other.
        /// </summary>
        private string m_billid;
        public string billid
        {
            get { return m_billid; }
            set { m_billid = value; RaisePropertyChanged("billid"); }
        }

        private string m_billno;
        public string billno
        {
            get { return m_billno; }
            set { m_billno = value; RaisePropertyChanged("billno"); }
        }

        private string m_planname;
        public string planname
        {
            get { return m_planname; }
            set { m_planname = value; RaisePropertyChanged("planname"); }
        }

        /// <summary>
        /// An int with no range checked here, 0 until set. Changing it does not clear or alter
        /// typeid or typename.
        /// </summary>
        private int m_checktype;
        public int checktype
        {
            get { return m_checktype; }
            set { m_checktype = value; RaisePropertyChanged("checktype"); }
        }

        /// <summary>
        /// typeid is a string here, while t_dr_product_info.typeid is an int, so matching the two
        /// needs a conversion.
        /// </summary>
        private string m_typeid;
        public string typeid
        {
            get { return m_typeid; }
            set { m_typeid = value; RaisePropertyChanged("typeid"); }
        }

        private string m_typename;
        public string typename
        {
            get { return m_typename; }
            set { m_typename = value; RaisePropertyChanged("typename"); }
        }

        private string m_createid;
        public string createid
        {
            get { return m_createid; }
            set { m_createid = value; RaisePropertyChanged("createid"); }
        }

        private string m_createname;
        public string createname
        {
            get { return m_createname; }
            set { m_createname = value; RaisePropertyChanged("createname"); }
        }

        /// <summary>
        /// Starts at new DateTime(), which is DateTime.MinValue. signtime does the same, so an
        /// unsigned plan reads 0001-01-01 for signtime instead of null.
        /// </summary>
        private DateTime m_createtime = new DateTime();
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }

        private string m_signid;
        public string signid
        {
            get { return m_signid; }
            set { m_signid = value; RaisePropertyChanged("signid"); }
        }

        private string m_signname;
        public string signname
        {
            get { return m_signname; }
            set { m_signname = value; RaisePropertyChanged("signname"); }
        }

        private DateTime m_signtime = new DateTime();
        public DateTime signtime
        {
            get { return m_signtime; }
            set { m_signtime = value; RaisePropertyChanged("signtime"); }
        }

        /// <summary>
        /// An int with no defined values in this class, 0 until assigned; the setter accepts any
        /// change from one value to another.
        /// </summary>
        private int m_status;
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }

        private string m_remark;
        public string remark
        {
            get { return m_remark; }
            set { m_remark = value; RaisePropertyChanged("remark"); }
        }
    }
}
