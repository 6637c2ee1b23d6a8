/*
 * Holds one record tied to a product by productid, pairing it with a memocode and a sort position
 * in isort, plus scope, status, audit and timestamp fields, as a bindable object. Each setter
 * stores its value and calls the inherited RaisePropertyChanged with the property's own name, with
 * no check for null, duplicates or equal values.
 */
using System;
using System.Windows;

namespace Models.DBModels
{
    /// <summary>
    /// 商品配料模型
    /// </summary>
    [Serializable]
    public class t_bi_product_memodata_Model : NotificationObject
    {
        /// <summary>
        /// id is a long, while spid and sid are int.
        /// </summary>
        private long m_id;
        public long id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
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
        /// <summary>
        /// productid and memocode are strings that start as null; nothing here checks that either
        /// refers to an existing record.
        /// </summary>
        private string m_productid;
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; RaisePropertyChanged("productid"); }
        }
        private string m_memocode;
        public string memocode
        {
            get { return m_memocode; }
            set { m_memocode = value; RaisePropertyChanged("memocode"); }
        }
        /// <summary>
        /// isort is stored as given; this class does not reorder or renumber entries.
        /// </summary>
        private int m_isort;
        public int isort
        {
            get { return m_isort; }
            set { m_isort = value; RaisePropertyChanged("isort"); }
        }
        private int m_status;
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }
        /// <summary>
        /// Timestamps start at DateTime.MinValue through default(DateTime) until a caller sets
        /// them.
        /// </summary>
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
    }
}
