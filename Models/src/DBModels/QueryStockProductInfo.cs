using System;

namespace Models.DBModels
{
    /// <summary>
    /// A product (with colour, size and batch) whose batch stock is asked for.
    /// </summary>
    [Serializable]
    public class QueryStockProductInfo : NotificationObject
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
        private string m_cscode = "";
        public virtual string cscode
        {
            get { return m_cscode; }
            set
            {
                m_cscode = value;
                RaisePropertyChanged("cscode");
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
    }
}
