/*
 * Holds one product barcode record as a bindable object: the barcode string in code, the related
 * product in productid, a memo and a status, plus scope, audit and timestamp fields. Each setter
 * stores its value and then calls the inherited RaisePropertyChanged with the property's own name,
 * and it accepts null and duplicate values without checks.
 */
using System;
using System.Windows;

namespace Models.DBModels
{
    /// <summary>
    /// 商品条码管理模型
    /// </summary>
    [Serializable]
    public class t_bi_product_barcode_Model : NotificationObject
    {
        /// <summary>
        /// The key here is an int, while several of the other record models use a long id.
        /// </summary>
        private int m_id;
        public int id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }
        private int m_sid;
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }
        private int m_spid;
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }
        private string m_code;
        public string code
        {
            get { return m_code; }
            set { m_code = value; RaisePropertyChanged("code"); }
        }
        /// <summary>
        /// productid is a string rather than a number, so comparing it with a numeric product key
        /// needs a conversion.
        /// </summary>
        private string m_productid;
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; RaisePropertyChanged("productid"); }
        }
        private string m_memo;
        public string memo
        {
            get { return m_memo; }
            set { m_memo = value; RaisePropertyChanged("memo"); }
        }
        private int m_status;
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }
        /// <summary>
        /// Timestamps start at DateTime.MinValue through default(DateTime).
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
