using System;

namespace Models.DBModels
{
    /// <summary>
    /// A product on an electronic shelf label.
    /// </summary>
    [Serializable]
    public class HanShuoLabelDetailInfo : NotificationObject
    {
        private string m_sku = "";
        public virtual string sku
        {
            get { return m_sku; }
            set
            {
                m_sku = value;
                RaisePropertyChanged("sku");
            }
        }
        private string m_ean = "";
        public virtual string ean
        {
            get { return m_ean; }
            set
            {
                m_ean = value;
                RaisePropertyChanged("ean");
            }
        }
        private string m_itemName = "";
        public virtual string itemName
        {
            get { return m_itemName; }
            set
            {
                m_itemName = value;
                RaisePropertyChanged("itemName");
            }
        }
        private string m_brand = "";
        public virtual string brand
        {
            get { return m_brand; }
            set
            {
                m_brand = value;
                RaisePropertyChanged("brand");
            }
        }
        private string m_unit = "";
        public virtual string unit
        {
            get { return m_unit; }
            set
            {
                m_unit = value;
                RaisePropertyChanged("unit");
            }
        }
        private string m_specification = "";
        public virtual string specification
        {
            get { return m_specification; }
            set
            {
                m_specification = value;
                RaisePropertyChanged("specification");
            }
        }
        private string m_placeOfOrigin = "";
        public virtual string placeOfOrigin
        {
            get { return m_placeOfOrigin; }
            set
            {
                m_placeOfOrigin = value;
                RaisePropertyChanged("placeOfOrigin");
            }
        }
        private decimal m_price1 = 0;
        public virtual decimal price1
        {
            get { return m_price1; }
            set
            {
                m_price1 = value;
                RaisePropertyChanged("price1");
            }
        }
        private decimal m_price2 = 0;
        public virtual decimal price2
        {
            get { return m_price2; }
            set
            {
                m_price2 = value;
                RaisePropertyChanged("price2");
            }
        }
        private decimal m_price3 = 0;
        public virtual decimal price3
        {
            get { return m_price3; }
            set
            {
                m_price3 = value;
                RaisePropertyChanged("price3");
            }
        }
        private long m_promoDateFrom = 0;
        public virtual long promoDateFrom
        {
            get { return m_promoDateFrom; }
            set
            {
                m_promoDateFrom = value;
                RaisePropertyChanged("promoDateFrom");
            }
        }
        private long m_promoDateTo = 0;
        public virtual long promoDateTo
        {
            get { return m_promoDateTo; }
            set
            {
                m_promoDateTo = value;
                RaisePropertyChanged("promoDateTo");
            }
        }
        private string m_supprlierCode = "";
        public virtual string supprlierCode
        {
            get { return m_supprlierCode; }
            set
            {
                m_supprlierCode = value;
                RaisePropertyChanged("supprlierCode");
            }
        }
        private string m_supplierName = "";
        public virtual string supplierName
        {
            get { return m_supplierName; }
            set
            {
                m_supplierName = value;
                RaisePropertyChanged("supplierName");
            }
        }
        private string m_storageLife = "";
        public virtual string storageLife
        {
            get { return m_storageLife; }
            set
            {
                m_storageLife = value;
                RaisePropertyChanged("storageLife");
            }
        }
    }
}
