using System;

namespace Models.DBModels
{
    /// <summary>
    /// A line of a purchase receipt, with its batch and dates.
    /// </summary>
    [Serializable]
    public class t_cg_stockin_detail_Model : NotificationObject
    {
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
        private string m_mbillid = "";
        public virtual string mbillid
        {
            get { return m_mbillid; }
            set
            {
                m_mbillid = value;
                RaisePropertyChanged("mbillid");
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
        private string m_productcode = "";
        public virtual string productcode
        {
            get { return m_productcode; }
            set
            {
                m_productcode = value;
                RaisePropertyChanged("productcode");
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
        private string m_productname = "";
        public virtual string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }
        private string m_productsize = "";
        public virtual string productsize
        {
            get { return m_productsize; }
            set
            {
                m_productsize = value;
                RaisePropertyChanged("productsize");
            }
        }
        private string m_productunit = "";
        public virtual string productunit
        {
            get { return m_productunit; }
            set
            {
                m_productunit = value;
                RaisePropertyChanged("productunit");
            }
        }
        private string m_producttypeid = "";
        public virtual string producttypeid
        {
            get { return m_producttypeid; }
            set
            {
                m_producttypeid = value;
                RaisePropertyChanged("producttypeid");
            }
        }
        private string m_colorid = "";
        public virtual string colorid
        {
            get { return m_colorid; }
            set
            {
                m_colorid = value;
                RaisePropertyChanged("colorid");
            }
        }
        private string m_colorname = "";
        public virtual string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                RaisePropertyChanged("colorname");
            }
        }
        private string m_sizeid = "";
        public virtual string sizeid
        {
            get { return m_sizeid; }
            set
            {
                m_sizeid = value;
                RaisePropertyChanged("sizeid");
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
        private decimal m_qty = 0;
        public virtual decimal qty
        {
            get { return m_qty; }
            set
            {
                m_qty = value;
                RaisePropertyChanged("qty");
            }
        }
        private decimal m_presentqty = 0;
        public virtual decimal presentqty
        {
            get { return m_presentqty; }
            set
            {
                m_presentqty = value;
                RaisePropertyChanged("presentqty");
            }
        }
        private decimal m_price = 0;
        public virtual decimal price
        {
            get { return m_price; }
            set
            {
                m_price = value;
                RaisePropertyChanged("price");
            }
        }
        private decimal m_oldprice = 0;
        public virtual decimal oldprice
        {
            get { return m_oldprice; }
            set
            {
                m_oldprice = value;
                RaisePropertyChanged("oldprice");
            }
        }
        private decimal m_amt = 0;
        public virtual decimal amt
        {
            get { return m_amt; }
            set
            {
                m_amt = value;
                RaisePropertyChanged("amt");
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
        private string m_batchno = "";
        public virtual string batchno
        {
            get { return m_batchno; }
            set
            {
                m_batchno = value;
                RaisePropertyChanged("batchno");
            }
        }
        private DateTime? m_birthdate;
        public virtual DateTime? birthdate
        {
            get { return m_birthdate; }
            set
            {
                m_birthdate = value;
                RaisePropertyChanged("birthdate");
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
        private string m_component = "";
        public virtual string component
        {
            get { return m_component; }
            set
            {
                m_component = value;
                RaisePropertyChanged("component");
            }
        }
        private string m_fabric = "";
        public virtual string fabric
        {
            get { return m_fabric; }
            set
            {
                m_fabric = value;
                RaisePropertyChanged("fabric");
            }
        }
        private string m_lining = "";
        public virtual string lining
        {
            get { return m_lining; }
            set
            {
                m_lining = value;
                RaisePropertyChanged("lining");
            }
        }
        private string m_home = "";
        public virtual string home
        {
            get { return m_home; }
            set
            {
                m_home = value;
                RaisePropertyChanged("home");
            }
        }
        private string m_remark = "";
        public virtual string remark
        {
            get { return m_remark; }
            set
            {
                m_remark = value;
                RaisePropertyChanged("remark");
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
