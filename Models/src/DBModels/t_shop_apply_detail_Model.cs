using System;

namespace Models.DBModels
{
    /// <summary>
    /// A line of a shop stock request.
    /// </summary>
    [Serializable]
    public class t_shop_apply_detail_Model : NotificationObject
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
        private decimal m_sellamt = 0;
        public virtual decimal sellamt
        {
            get { return m_sellamt; }
            set
            {
                m_sellamt = value;
                RaisePropertyChanged("sellamt");
            }
        }
        private decimal m_notapplyqty = 0;
        public virtual decimal notapplyqty
        {
            get { return m_notapplyqty; }
            set
            {
                m_notapplyqty = value;
                RaisePropertyChanged("notapplyqty");
            }
        }
        private decimal m_stockqty = 0;
        public virtual decimal stockqty
        {
            get { return m_stockqty; }
            set
            {
                m_stockqty = value;
                RaisePropertyChanged("stockqty");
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
