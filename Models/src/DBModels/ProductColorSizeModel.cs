using System;

namespace Models.DBModels
{
    /// <summary>
    /// A product colour and size code joined with the colour and size names and its stock.
    /// </summary>
    [Serializable]
    public class ProductColorSizeModel : t_bi_product_colorsize_list_Model
    {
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
        private string m_colorRGB = "";
        public virtual string colorRGB
        {
            get { return m_colorRGB; }
            set
            {
                m_colorRGB = value;
                RaisePropertyChanged("colorRGB");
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
        private decimal m_stockQty = 0;
        public virtual decimal stockQty
        {
            get { return m_stockQty; }
            set
            {
                m_stockQty = value;
                RaisePropertyChanged("stockQty");
            }
        }
    }
}
