using System;

namespace Models.DBModels
{
    /// <summary>
    /// A product proposed for a stock request from its sales (saleqty), with the quantity and price to ask for.
    /// </summary>
    [Serializable]
    public class RepleBySaleModel : NotificationObject
    {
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
        private decimal m_saleqty = 0;
        public virtual decimal saleqty
        {
            get { return m_saleqty; }
            set
            {
                m_saleqty = value;
                RaisePropertyChanged("saleqty");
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
