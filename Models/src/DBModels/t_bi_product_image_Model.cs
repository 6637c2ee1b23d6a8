/*
 * Holds one product image record as a bindable object, with an isVisibility value computed from
 * id. Each setter stores its value and calls the inherited RaisePropertyChanged with the
 * property's own name. The id setter also raises "isVisibility", because that value depends on id.
 * Unlike the neighbouring models, this class has no [Serializable] attribute.
 */
using System;
using System.Windows;

namespace Models.DBModels
{
    /// <summary>
    /// 商品图片模型
    /// </summary>
    public class t_bi_product_image_Model : NotificationObject
    {
        private bool m_IsSelected;
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        private long m_id;
        public long id
        {
            get { return m_id; }
            // The second notification makes bindings re-read isVisibility, so changing id from 0
            // to a positive value switches it to Visible without touching isVisibility itself.
            set { m_id = value; RaisePropertyChanged("id"); RaisePropertyChanged("isVisibility"); }
        }
        private int m_spid;
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }
        private int m_sid;
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }
        private string m_productid;
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; RaisePropertyChanged("productid"); }
        }
        private string m_congsign;
        public string congsign
        {
            get { return m_congsign; }
            set { m_congsign = value; RaisePropertyChanged("congsign"); }
        }
        private string m_imageurl;
        public string imageurl
        {
            get { return m_imageurl; }
            set { m_imageurl = value; RaisePropertyChanged("imageurl"); }
        }
        /// <summary>
        /// status starts at 1 here, unlike the otherdata, barcode, hotsale and memodata models,
        /// where it starts at 0.
        /// </summary>
        private int m_status = 1;
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }
        private DateTime m_createtime = default(DateTime);
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }
        private DateTime m_updatetime = default(DateTime);
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set { m_updatetime = value; RaisePropertyChanged("updatetime"); }
        }
        private string m_operid;
        public string operid
        {
            get { return m_operid; }
            set { m_operid = value; RaisePropertyChanged("operid"); }
        }
        private string m_opername;
        public string opername
        {
            get { return m_opername; }
            set { m_opername = value; RaisePropertyChanged("opername"); }
        }
        /// <summary>
        /// Computed from id alone: an id of 15 gives Visible, while 0 or any negative id gives
        /// Collapsed.
        /// </summary>
        private Visibility m_isVisibility;
        public Visibility isVisibility {
            get {
                if(m_id>0)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            // The setter stores into m_isVisibility and raises a notification, but the getter
            // never reads that field, so assigning this property does not change the value
            // returned.
            set { m_isVisibility = value; RaisePropertyChanged("isVisibility"); } 
        }
    }
}
