/*
 * Holds one detail row of a bill identified by mbillid, with product, colour and size fields,
 * quantities, prices, batch dates and a selection flag. Each property setter stores its value in a
 * private field and then calls RaisePropertyChanged, inherited from NotificationObject, with the
 * property's name, so bound views can refresh. The two amounts amt and inamt are computed on each
 * read from the stored quantities and price. For that reason the setters of qty, inqty and price
 * also announce those amounts. Setters do no validation, and no property checks another.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 表t_shop_allot_detail的Model类文件
    /// </summary>
    [Serializable]
    public class t_shop_allot_detail_Model : NotificationObject
    {
        #region Variables

        private long m_id;
        private int m_spid;
        private int m_sid;
        private string m_mbillid;
        private string m_productid;
        private string m_productcode;
        private string m_productname;
        private string m_productunit;
        private string m_productsize;
        /// <summary>
        /// Quantity read by the amt getter; together with m_price it is the only input of amt.
        /// </summary>
        private decimal m_qty;
        private decimal m_price;
        private decimal m_amt;
        private decimal m_costprice;
        private decimal m_inqty;
        private decimal m_inamt;
        private decimal m_incostprice;
        private int m_isort;
        private string m_batchno;
        /// <summary>
        /// The batch dates are nullable and start as null, so a missing date is null rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? m_birthdate = null;
        private DateTime? m_validdate = null;
        private string m_colorid;
        private string m_colorname;
        private string m_sizeid;
        private string m_sizename;
        private string m_remark;
        private decimal m_stockqty;
        private bool m_IsSelected;
        #endregion

        #region Attributes
        /// <summary>
        /// The name passed to RaisePropertyChanged is a string literal equal to the property name,
        /// so renaming a property needs the literal changed too, or listeners watching the new name
        /// get no notice.
        /// </summary>
        public long id{get{return m_id;}set{m_id=value;RaisePropertyChanged("id");}}
        public int spid{ get{ return m_spid;} set {m_spid=value;  RaisePropertyChanged("spid");} }
        public int sid{ get{ return m_sid;} set {m_sid=value;  RaisePropertyChanged("sid");} }
        public string mbillid{ get{ return m_mbillid;} set {m_mbillid=value;  RaisePropertyChanged("mbillid");} }
        public string productid{ get{ return m_productid;} set {m_productid=value;  RaisePropertyChanged("productid");} }
        public string productcode{ get{ return m_productcode;} set {m_productcode=value;  RaisePropertyChanged("productcode");} }
        public string productname{ get{ return m_productname;} set {m_productname=value;  RaisePropertyChanged("productname");} }
        public string productunit{ get{ return m_productunit;} set {m_productunit=value;  RaisePropertyChanged("productunit");} }
        public string productsize{ get{ return m_productsize;} set {m_productsize=value;  RaisePropertyChanged("productsize");} }
        /// <summary>
        /// amt is derived from qty, so changing the quantity also notifies amt.
        /// </summary>
        public decimal qty{ get{ return m_qty;} set {m_qty=value;  RaisePropertyChanged("qty");  RaisePropertyChanged("amt");} }
        /// <summary>
        /// price feeds both computed amounts, so one change raises three notices. For example, with
        /// qty 3 and inqty 2, setting price to 4.125 makes amt 12.375 rounded half-to-even to
        /// 12.38, and inamt 8.25.
        /// </summary>
        public decimal price{ get{ return m_price;} set {m_price=value;  RaisePropertyChanged("price");  RaisePropertyChanged("amt");  RaisePropertyChanged("inamt");} }
        /// <summary>
        /// Derived as qty * price, rounded half-to-even to two places. For example, 3 × 1.335 =
        /// 4.005 gives 4.00. The value assigned through the setter is not returned.
        /// </summary>
        public decimal amt {get{return Math.Round(m_qty * m_price, 2);}set {m_amt=value;  RaisePropertyChanged("amt");}}
        /// <summary>
        /// costprice is only stored; neither computed amount reads it, so changing it notifies
        /// costprice alone.
        /// </summary>
        public decimal costprice{ get{ return m_costprice;} set {m_costprice=value;  RaisePropertyChanged("costprice");} }
        /// <summary>
        /// inamt is derived from inqty, so changing it also notifies inamt.
        /// </summary>
        public decimal inqty{ get{ return m_inqty;} set {m_inqty=value;  RaisePropertyChanged("inqty");  RaisePropertyChanged("inamt");} }
        /// <summary>
        /// Derived from inqty and price, not from incostprice. For example, 2 × 4.125 = 8.25. The
        /// value assigned through the setter is not returned.
        /// </summary>
        public decimal inamt{get { return Math.Round(m_inqty * m_price, 2); }set {m_inamt=value;  RaisePropertyChanged("inamt");}}
        /// <summary>
        /// Like costprice, incostprice only raises its own name, since no getter here depends on
        /// it.
        /// </summary>
        public decimal incostprice{ get{ return m_incostprice;} set {m_incostprice=value;  RaisePropertyChanged("incostprice");} }
        public int isort{ get{ return m_isort;} set {m_isort=value;  RaisePropertyChanged("isort");} }
        public string batchno{ get{ return m_batchno;} set {m_batchno=value;  RaisePropertyChanged("batchno");} }
        public DateTime? birthdate { get { return m_birthdate; } set { m_birthdate = value; RaisePropertyChanged("birthdate"); } }
        public DateTime? validdate { get { return m_validdate; } set { m_validdate = value; RaisePropertyChanged("validdate"); } }
        public string colorid{ get{ return m_colorid;} set {m_colorid=value;  RaisePropertyChanged("colorid");} }
        public string colorname{ get{ return m_colorname;} set {m_colorname=value;  RaisePropertyChanged("colorname");} }
        public string sizeid{ get{ return m_sizeid;} set {m_sizeid=value;  RaisePropertyChanged("sizeid");} }
        public string sizename{ get{ return m_sizename;} set {m_sizename=value;  RaisePropertyChanged("sizename");} }
        public string remark{ get{ return m_remark;} set {m_remark=value;  RaisePropertyChanged("remark");} }
        /// <summary>
        /// stockqty is independent of qty; nothing here compares the two, and setting it notifies
        /// only stockqty.
        /// </summary>
        public decimal stockqty { get { return m_stockqty; } set { m_stockqty = value; RaisePropertyChanged("stockqty"); } }
        /// <summary>
        /// Virtual, so a subclass can replace the selection flag; an override that does not call
        /// this setter also drops the IsSelected notification unless it raises it itself.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        #endregion
    }
}
