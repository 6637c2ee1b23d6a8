/*
 * Holds one hot-sale product entry as a bindable object. It combines the saleqty, isort and macno
 * figures with the product's name, prices, unit, spec and barcode. Each setter stores its value
 * and calls the inherited RaisePropertyChanged with the property's own name. sellpricetext is
 * derived from sellprice, and the sellprice setter raises notifications for both names, so a
 * binding to the text refreshes when the price changes.
 */
using System;
using System.Windows;

namespace Models.DBModels
{
    [Serializable]
    public class t_bi_product_hotsale_Model : NotificationObject
    {
        /// <summary>
        /// IsSelected and appupdateflag are virtual while the other properties are not, so only
        /// these two can be overridden.
        /// </summary>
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
        private string m_productid;
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; RaisePropertyChanged("productid"); }
        }
        /// <summary>
        /// saleqty is a decimal, so fractional quantities are kept exactly.
        /// </summary>
        private decimal m_saleqty;
        public decimal saleqty
        {
            get { return m_saleqty; }
            set { m_saleqty = value; RaisePropertyChanged("saleqty"); }
        }
        /// <summary>
        /// isort is a plain int with no ordering enforced here; sorting is left to callers.
        /// </summary>
        private int m_isort;
        public int isort
        {
            get { return m_isort; }
            set { m_isort = value; RaisePropertyChanged("isort"); }
        }
        private string m_macno;
        public string macno
        {
            get { return m_macno; }
            set { m_macno = value; RaisePropertyChanged("macno"); }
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
        private string m_name;
        public string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }
        private decimal m_sellprice;
        public decimal sellprice
        {
            get { return m_sellprice; }
            // Raising "sellpricetext" here keeps the derived text in step. Any new property
            // derived from sellprice would need its own notification added to this setter.
            set { m_sellprice = value; RaisePropertyChanged("sellprice"); RaisePropertyChanged("sellpricetext"); }
        }

        /// <summary>
        /// Formats sellprice with a ￥ prefix using the custom format #,###.00 under the current
        /// culture. For example, 1234.5 gives "￥1,234.50", 0.5 gives "￥.50" because # prints no
        /// leading zero, and 0 gives "￥.00".
        /// </summary>
        public virtual string sellpricetext
        {
            get
            {
                return "￥" + m_sellprice.ToString("#,###.00");
            }
        }
        private int m_appupdateflag;
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set { m_appupdateflag = value; RaisePropertyChanged("appupdateflag"); }
        }
        /// <summary>
        /// mprice1 has no text counterpart, and its setter raises only its own name.
        /// </summary>
        private decimal m_mprice1;
        public decimal mprice1
        {
            get { return m_mprice1; }
            set { m_mprice1 = value; RaisePropertyChanged("mprice1"); }
        }
        /// <summary>
        /// unit and spec start as empty strings, while name and barcode start as null.
        /// </summary>
        private string m_unit = "";
        public string unit
        {
            get { return m_unit; }
            set { m_unit = value; RaisePropertyChanged("unit"); }
        }
        private string m_spec = "";
        public string spec
        {
            get { return m_spec; }
            set { m_spec = value; RaisePropertyChanged("spec"); }
        }
        private string m_barcode;
        public string barcode
        {
            get { return m_barcode; }
            set { m_barcode = value; RaisePropertyChanged("barcode"); }
        }
    }
}
