/*
 * Holds one detail line as bindable properties: product ids and display fields, stock and entered
 * quantities, prices and an amount, batch and optional dates, color and size, a sort order and a
 * selection flag. Each setter stores its value and calls RaisePropertyChanged with the property
 * name. No property is derived from another, so the quantities, prices and amt are each set by the
 * caller. colorid and sizeid start as "00" rather than null, and IsSelected is virtual, so a
 * subclass can override it.
 */
using System;
namespace Models.DBModels
{
    [Serializable]
    public class t_kc_modify_detail_Model : NotificationObject
    {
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

        private string m_mbillid;
        public string mbillid
        {
            get { return m_mbillid; }
            set { m_mbillid = value; RaisePropertyChanged("mbillid"); }
        }

        private string m_productid;
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; RaisePropertyChanged("productid"); }
        }

        /// <summary>
        /// stockqty and the later stock_qty are two distinct fields with distinct notification
        /// names; setting one leaves the other unchanged.
        /// </summary>
        private decimal m_stockqty;
        public decimal stockqty
        {
            get { return m_stockqty; }
            set { m_stockqty = value; RaisePropertyChanged("stockqty"); }
        }

        private decimal m_qty;
        public decimal qty
        {
            get { return m_qty; }
            set { m_qty = value; RaisePropertyChanged("qty"); }
        }

        /// <summary>
        /// Not computed from stockqty and qty. For example, stockqty 8 and qty 5 leave modifyqty at
        /// whatever was last assigned, which is 0 on a new instance.
        /// </summary>
        private decimal m_modifyqty;
        public decimal modifyqty
        {
            get { return m_modifyqty; }
            set { m_modifyqty = value; RaisePropertyChanged("modifyqty"); }
        }

        private decimal m_costprice;
        public decimal costprice
        {
            get { return m_costprice; }
            set { m_costprice = value; RaisePropertyChanged("costprice"); }
        }

        private decimal m_saleprice;
        public decimal saleprice
        {
            get { return m_saleprice; }
            set { m_saleprice = value; RaisePropertyChanged("saleprice"); }
        }

        /// <summary>
        /// Not computed from the quantities or prices: setting modifyqty to 3 and costprice to 2
        /// leaves amt at its previous value rather than making it 6.
        /// </summary>
        private decimal m_amt;
        public decimal amt
        {
            get { return m_amt; }
            set { m_amt = value; RaisePropertyChanged("amt"); }
        }

        /// <summary>
        /// An int flag with no allowed values defined here; it starts at 0.
        /// </summary>
        private int m_outflag;
        public int outflag
        {
            get { return m_outflag; }
            set { m_outflag = value; RaisePropertyChanged("outflag"); }
        }

        /// <summary>
        /// Accepts any int; the class neither assigns sort numbers nor makes them unique.
        /// </summary>
        private int m_isort;
        public int isort
        {
            get { return m_isort; }
            set { m_isort = value; RaisePropertyChanged("isort"); }
        }

        private string m_batchno;
        public string batchno
        {
            get { return m_batchno; }
            set { m_batchno = value; RaisePropertyChanged("batchno"); }
        }

        /// <summary>
        /// Nullable, so null means the line carries no date. This matches the nullable dates in
        /// t_kc_batch_total_Model, while updatetime there cannot be null.
        /// </summary>
        private DateTime? m_birthdate;
        public DateTime? birthdate
        {
            get { return m_birthdate; }
            set { m_birthdate = value; RaisePropertyChanged("birthdate"); }
        }

        private DateTime? m_validdate;
        public DateTime? validdate
        {
            get { return m_validdate; }
            set { m_validdate = value; RaisePropertyChanged("validdate"); }
        }

        /// <summary>
        /// Starts as "00" instead of null, so a line with no color chosen still carries a non-null
        /// id; colorname stays null and is not filled in to match.
        /// </summary>
        private string m_colorid = "00";
        public string colorid
        {
            get { return m_colorid; }
            set { m_colorid = value; RaisePropertyChanged("colorid"); }
        }

        private string m_colorname;
        public string colorname
        {
            get { return m_colorname; }
            set { m_colorname = value; RaisePropertyChanged("colorname"); }
        }

        /// <summary>
        /// Uses the same "00" default as colorid; sizename stays null until it is set.
        /// </summary>
        private string m_sizeid = "00";
        public string sizeid
        {
            get { return m_sizeid; }
            set { m_sizeid = value; RaisePropertyChanged("sizeid"); }
        }

        private string m_sizename;
        public string sizename
        {
            get { return m_sizename; }
            set { m_sizename = value; RaisePropertyChanged("sizename"); }
        }

        private string m_remark;
        public string remark
        {
            get { return m_remark; }
            set { m_remark = value; RaisePropertyChanged("remark"); }
        }

        /// <summary>
        /// productcode through productsize are values stored on the line itself; changing productid
        /// does not refresh them.
        /// </summary>
        private string m_productcode;
        public string productcode
        {
            get { return m_productcode; }
            set { m_productcode = value; RaisePropertyChanged("productcode"); }
        }

        private string m_productname;
        public string productname
        {
            get { return m_productname; }
            set { m_productname = value; RaisePropertyChanged("productname"); }
        }

        private string m_productunit;
        public string productunit
        {
            get { return m_productunit; }
            set { m_productunit = value; RaisePropertyChanged("productunit"); }
        }

        private string m_productsize;
        public string productsize
        {
            get { return m_productsize; }
            set { m_productsize = value; RaisePropertyChanged("productsize"); }
        }

        /// <summary>
        /// Defaults to false and affects no other field in this class.
        /// </summary>
        private bool m_IsSelected;
        /// <summary>
        /// 是否选择
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Separate from stockqty: it has its own field and its own notification name, "stock_qty".
        /// </summary>
        private decimal m_stock_qty;
        public decimal stock_qty
        {
            get { return m_stock_qty; }
            set { m_stock_qty = value; RaisePropertyChanged("stock_qty"); }
        }
    }
}
