using System;

namespace Models.DBModels
{
    /// <summary>
    /// A member's counted card: uses bought, used, refunded and left.
    /// </summary>
    [Serializable]
    public class t_vip_cardnum_total_Model : NotificationObject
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
        private string m_saleid = "";
        public virtual string saleid
        {
            get { return m_saleid; }
            set
            {
                m_saleid = value;
                RaisePropertyChanged("saleid");
            }
        }
        private string m_productid = "";
        public virtual string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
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
        private decimal m_sellprice = 0;
        public virtual decimal sellprice
        {
            get { return m_sellprice; }
            set
            {
                m_sellprice = value;
                RaisePropertyChanged("sellprice");
            }
        }
        private int m_addnum = 0;
        public virtual int addnum
        {
            get { return m_addnum; }
            set
            {
                m_addnum = value;
                RaisePropertyChanged("addnum");
            }
        }
        private decimal m_decnum = 0;
        public virtual decimal decnum
        {
            get { return m_decnum; }
            set
            {
                m_decnum = value;
                RaisePropertyChanged("decnum");
            }
        }
        private int m_refundnum = 0;
        public virtual int refundnum
        {
            get { return m_refundnum; }
            set
            {
                m_refundnum = value;
                RaisePropertyChanged("refundnum");
            }
        }
        private int m_surplus = 0;
        public virtual int surplus
        {
            get { return m_surplus; }
            set
            {
                m_surplus = value;
                RaisePropertyChanged("surplus");
            }
        }
        private int m_Opernum = 0;
        public virtual int Opernum
        {
            get { return m_Opernum; }
            set
            {
                m_Opernum = value;
                RaisePropertyChanged("Opernum");
            }
        }
        private int m_validflag = 0;
        public virtual int validflag
        {
            get { return m_validflag; }
            set
            {
                m_validflag = value;
                RaisePropertyChanged("validflag");
            }
        }
        private DateTime? m_validdate;
        public virtual DateTime? validdate
        {
            get { return m_validdate; }
            set
            {
                m_validdate = value;
                RaisePropertyChanged("validdate");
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
