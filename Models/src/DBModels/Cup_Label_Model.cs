using System;

namespace Models.DBModels
{
    /// <summary>
    /// The values printed on a cup label of a sale line (all as text).
    /// </summary>
    [Serializable]
    public class Cup_Label_Model : NotificationObject
    {
        private string m_prnlabelbillno = "";
        public virtual string prnlabelbillno
        {
            get { return m_prnlabelbillno; }
            set
            {
                m_prnlabelbillno = value;
                RaisePropertyChanged("prnlabelbillno");
            }
        }
        private string m_prnorderno = "";
        public virtual string prnorderno
        {
            get { return m_prnorderno; }
            set
            {
                m_prnorderno = value;
                RaisePropertyChanged("prnorderno");
            }
        }
        private string m_prnlabeltableno = "";
        public virtual string prnlabeltableno
        {
            get { return m_prnlabeltableno; }
            set
            {
                m_prnlabeltableno = value;
                RaisePropertyChanged("prnlabeltableno");
            }
        }
        private string m_prnlabelmemo = "";
        public virtual string prnlabelmemo
        {
            get { return m_prnlabelmemo; }
            set
            {
                m_prnlabelmemo = value;
                RaisePropertyChanged("prnlabelmemo");
            }
        }
        private string m_labelproductnums = "";
        public virtual string labelproductnums
        {
            get { return m_labelproductnums; }
            set
            {
                m_labelproductnums = value;
                RaisePropertyChanged("labelproductnums");
            }
        }
        private string m_labelproductrrprice = "";
        public virtual string labelproductrrprice
        {
            get { return m_labelproductrrprice; }
            set
            {
                m_labelproductrrprice = value;
                RaisePropertyChanged("labelproductrrprice");
            }
        }
        private string m_labelproductrramt = "";
        public virtual string labelproductrramt
        {
            get { return m_labelproductrramt; }
            set
            {
                m_labelproductrramt = value;
                RaisePropertyChanged("labelproductrramt");
            }
        }
        private string m_prnsellpriceint = "";
        public virtual string prnsellpriceint
        {
            get { return m_prnsellpriceint; }
            set
            {
                m_prnsellpriceint = value;
                RaisePropertyChanged("prnsellpriceint");
            }
        }
        private string m_prnsellpricedot = "";
        public virtual string prnsellpricedot
        {
            get { return m_prnsellpricedot; }
            set
            {
                m_prnsellpricedot = value;
                RaisePropertyChanged("prnsellpricedot");
            }
        }
    }
}
