using System;

namespace Models.DBModels
{
    /// <summary>
    /// A row of the stock check (盘点) query: a product with its category codes and its stock (dckc).
    /// </summary>
    [Serializable]
    public class queryStockCheckInfo : NotificationObject
    {
        private int m_rowno = 0;
        public virtual int rowno
        {
            get { return m_rowno; }
            set
            {
                m_rowno = value;
                RaisePropertyChanged("rowno");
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
        private string m_helpcode = "";
        public virtual string helpcode
        {
            get { return m_helpcode; }
            set
            {
                m_helpcode = value;
                RaisePropertyChanged("helpcode");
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
        private string m_size = "";
        public virtual string size
        {
            get { return m_size; }
            set
            {
                m_size = value;
                RaisePropertyChanged("size");
            }
        }
        private string m_namesize = "";
        public virtual string namesize
        {
            get { return m_namesize; }
            set
            {
                m_namesize = value;
                RaisePropertyChanged("namesize");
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
        private string m_typeid = "";
        public virtual string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                RaisePropertyChanged("typeid");
            }
        }
        private string m_typeid1 = "";
        public virtual string typeid1
        {
            get { return m_typeid1; }
            set
            {
                m_typeid1 = value;
                RaisePropertyChanged("typeid1");
            }
        }
        private string m_typeid2 = "";
        public virtual string typeid2
        {
            get { return m_typeid2; }
            set
            {
                m_typeid2 = value;
                RaisePropertyChanged("typeid2");
            }
        }
        private string m_typeid3 = "";
        public virtual string typeid3
        {
            get { return m_typeid3; }
            set
            {
                m_typeid3 = value;
                RaisePropertyChanged("typeid3");
            }
        }
        private string m_typename = "";
        public virtual string typename
        {
            get { return m_typename; }
            set
            {
                m_typename = value;
                RaisePropertyChanged("typename");
            }
        }
        private decimal m_inprice = 0;
        public virtual decimal inprice
        {
            get { return m_inprice; }
            set
            {
                m_inprice = value;
                RaisePropertyChanged("inprice");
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
        private decimal m_dckc = 0;
        public virtual decimal dckc
        {
            get { return m_dckc; }
            set
            {
                m_dckc = value;
                RaisePropertyChanged("dckc");
            }
        }
    }
}
