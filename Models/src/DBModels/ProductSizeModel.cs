using System;

namespace Models.DBModels
{
    /// <summary>
    /// A pack size of a product with the barcode, name and unit of the pack product (packageid) and the price before an edit.
    /// </summary>
    [Serializable]
    public class ProductSizeModel : t_bi_product_size_Model
    {
        private string m_barcode = "";
        public virtual string barcode
        {
            get { return m_barcode; }
            set
            {
                m_barcode = value;
                RaisePropertyChanged("barcode");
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
        private decimal m_oldsellprice = 0;
        public virtual decimal oldsellprice
        {
            get { return m_oldsellprice; }
            set
            {
                m_oldsellprice = value;
                RaisePropertyChanged("oldsellprice");
            }
        }
    }
}
