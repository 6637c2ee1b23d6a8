using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_bi_product_size: a size (or package) of a product with its own prices.
    /// </summary>
    [Serializable]
    public class t_bi_product_size_Model : NotificationObject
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
        private string m_sizecode = "";
        public virtual string sizecode
        {
            get { return m_sizecode; }
            set
            {
                m_sizecode = value;
                RaisePropertyChanged("sizecode");
            }
        }
        private string m_sizename = "";
        public virtual string sizename
        {
            get { return m_sizename; }
            set
            {
                m_sizename = value;
                RaisePropertyChanged("sizename");
            }
        }
        private string m_packageid = "";
        public virtual string packageid
        {
            get { return m_packageid; }
            set
            {
                m_packageid = value;
                RaisePropertyChanged("packageid");
            }
        }
        private int m_packageflag = 0;
        public virtual int packageflag
        {
            get { return m_packageflag; }
            set
            {
                m_packageflag = value;
                RaisePropertyChanged("packageflag");
            }
        }
        private decimal? m_packagenum;
        public virtual decimal? packagenum
        {
            get { return m_packagenum; }
            set
            {
                m_packagenum = value;
                RaisePropertyChanged("packagenum");
            }
        }
        private decimal m_packagerate = 0;
        public virtual decimal packagerate
        {
            get { return m_packagerate; }
            set
            {
                m_packagerate = value;
                RaisePropertyChanged("packagerate");
            }
        }
        private int m_ptype = 0;
        public virtual int ptype
        {
            get { return m_ptype; }
            set
            {
                m_ptype = value;
                RaisePropertyChanged("ptype");
            }
        }
        private int m_psort = 0;
        public virtual int psort
        {
            get { return m_psort; }
            set
            {
                m_psort = value;
                RaisePropertyChanged("psort");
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
        private decimal? m_mprice1;
        public virtual decimal? mprice1
        {
            get { return m_mprice1; }
            set
            {
                m_mprice1 = value;
                RaisePropertyChanged("mprice1");
            }
        }
        private decimal? m_mprice2;
        public virtual decimal? mprice2
        {
            get { return m_mprice2; }
            set
            {
                m_mprice2 = value;
                RaisePropertyChanged("mprice2");
            }
        }
        private decimal? m_mprice3;
        public virtual decimal? mprice3
        {
            get { return m_mprice3; }
            set
            {
                m_mprice3 = value;
                RaisePropertyChanged("mprice3");
            }
        }
        private decimal? m_minsellprice;
        public virtual decimal? minsellprice
        {
            get { return m_minsellprice; }
            set
            {
                m_minsellprice = value;
                RaisePropertyChanged("minsellprice");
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
        private string m_operid = "";
        public virtual string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                RaisePropertyChanged("operid");
            }
        }
        private string m_opername = "";
        public virtual string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                RaisePropertyChanged("opername");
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
