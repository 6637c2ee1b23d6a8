using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_bi_product_colorsize_list: one colour and size code of a product.
    /// </summary>
    [Serializable]
    public class t_bi_product_colorsize_list_Model : NotificationObject
    {
        private long m_id = 0;
        public virtual long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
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
        private string m_colorcode = "";
        public virtual string colorcode
        {
            get { return m_colorcode; }
            set
            {
                m_colorcode = value;
                RaisePropertyChanged("colorcode");
            }
        }
        private string m_sizecode = "";
        public virtual string sizecode
        {
            get { return m_sizecode; }
            set
            {
                m_sizecode = value;
                RaisePropertyChanged("sizecode");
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
        private string m_cscodeother = "";
        public virtual string cscodeother
        {
            get { return m_cscodeother; }
            set
            {
                m_cscodeother = value;
                RaisePropertyChanged("cscodeother");
            }
        }
        private int m_status = 0;
        public virtual int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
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
        private string m_operid = "";
        public virtual string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                RaisePropertyChanged("operid");
            }
        }
        private string m_opername = "";
        public virtual string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                RaisePropertyChanged("opername");
            }
        }
        private DateTime m_createtime;
        public virtual DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }
        private DateTime m_updatetime;
        public virtual DateTime updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                RaisePropertyChanged("updatetime");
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
