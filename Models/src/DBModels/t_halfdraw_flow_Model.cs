/*
 * Holds one flow record as bindable properties: ids, a machine and operator, an amount, a cashier,
 * a memo and two int flags. Each setter writes its field and then calls RaisePropertyChanged with
 * the property name. Values start at their type defaults, except appupdateflag, which starts at 1.
 */
using System;
namespace Models.DBModels
{
    [Serializable]
    public class t_halfdraw_flow_Model : NotificationObject
    {
        private int m_id;
        public int id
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

        private string m_machno;
        public string machno
        {
            get { return m_machno; }
            set { m_machno = value; RaisePropertyChanged("machno"); }
        }

        private string m_operid;
        public string operid
        {
            get { return m_operid; }
            set { m_operid = value; RaisePropertyChanged("operid"); }
        }

        private string m_opername;
        public string opername
        {
            get { return m_opername; }
            set { m_opername = value; RaisePropertyChanged("opername"); }
        }

        /// <summary>
        /// Has no initializer, so createtime starts at default(DateTime), the same 0001-01-01 value
        /// that other models here get from new DateTime().
        /// </summary>
        private DateTime m_createtime;
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }

        /// <summary>
        /// Stored as given; nothing here rejects zero or negative amounts.
        /// </summary>
        private decimal m_amt;
        public decimal amt
        {
            get { return m_amt; }
            set { m_amt = value; RaisePropertyChanged("amt"); }
        }

        private string m_cashid;
        public string cashid
        {
            get { return m_cashid; }
            set { m_cashid = value; RaisePropertyChanged("cashid"); }
        }

        private string m_cashname;
        public string cashname
        {
            get { return m_cashname; }
            set { m_cashname = value; RaisePropertyChanged("cashname"); }
        }

        private string m_memo;
        public string memo
        {
            get { return m_memo; }
            set { m_memo = value; RaisePropertyChanged("memo"); }
        }

        /// <summary>
        /// Starts at 0, while appupdateflag starts at 1. The two flags are separate, and setting
        /// one leaves the other unchanged.
        /// </summary>
        private int m_upflag;
        public int upflag
        {
            get { return m_upflag; }
            set { m_upflag = value; RaisePropertyChanged("upflag"); }
        }

        /// <summary>
        /// Initialized to 1, so a new instance already carries that value before any assignment.
        /// The property is virtual, so a subclass can override how it is read or notified.
        /// </summary>
        private int m_appupdateflag = 1;
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set { m_appupdateflag = value; RaisePropertyChanged("appupdateflag"); }
        }
    }
}
