using System;

namespace Models.ReportCTModels
{
    /// <summary>
    /// A row of the sales query report; showbarcolvalue is the barcode column shown.
    /// </summary>
    [Serializable]
    public class RQdtGridModel : NotificationObject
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
        private string m_showbarcolvalue = "";
        public virtual string showbarcolvalue
        {
            get { return m_showbarcolvalue; }
            set
            {
                m_showbarcolvalue = value;
                RaisePropertyChanged("showbarcolvalue");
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
        private decimal m_rrprice = 0;
        public virtual decimal rrprice
        {
            get { return m_rrprice; }
            set
            {
                m_rrprice = value;
                RaisePropertyChanged("rrprice");
            }
        }
        private decimal m_rramt = 0;
        public virtual decimal rramt
        {
            get { return m_rramt; }
            set
            {
                m_rramt = value;
                RaisePropertyChanged("rramt");
            }
        }
    }
}
