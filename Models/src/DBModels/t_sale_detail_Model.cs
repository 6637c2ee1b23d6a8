/*
 * Models one sale line item whose settable properties raise a change notification under their own
 * name, and whose setters also announce any derived property that reads the changed field.
 * Quantity, retail price and retail amount are linked. Setting qty or rrprice recomputes rramt
 * through calcRRAmt. Setting rramt recomputes qty through calcRRQty, but only when pricetype is 7.
 * Getters such as showProductName, ProductSpecInfo, sellamt, returnableqty and shopdetailprice
 * build their result from backing fields on every read, so assigning to them never changes what
 * they return. Round supplies the half-away-from-zero rounding used for money amounts.
 */
using System;

namespace Models.DBModels
{
    [Serializable]
    public class t_sale_detail_Model : NotificationObject
    {
        public t_sale_detail_Model()
        {
        }
        
        private int m_id = default(Int32);
        public int id
        {
            get { return m_id; }
            set { m_id = value; this.RaisePropertyChanged("id"); }
        }
        
        private int m_spid = default(Int32);
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; this.RaisePropertyChanged("spid"); }
        }
        
        private int m_sid = default(Int32);
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; this.RaisePropertyChanged("sid"); }
        }

        private bool m_IsSelected = default(bool);
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Starts as "1" rather than null, so readers of a new line get a non-null style value.
        /// </summary>
        private string m_SystemStyle = "1";
        public string SystemStyle
        {
            get { return m_SystemStyle; }
            set { m_SystemStyle = value; this.RaisePropertyChanged("SystemStyle"); }
        }

        private int m_index = default(Int32);
        public int index
        {
            get { return m_index; }
            set { m_index = value; this.RaisePropertyChanged("index"); }
        }
        
        private string m_saleid = default(String);
        public string saleid
        {
            get { return m_saleid; }
            set { m_saleid = value; this.RaisePropertyChanged("saleid"); }
        }
        
        private string m_productid = default(String);
        public string productid
        {
            get { return m_productid; }
            set { m_productid = value; this.RaisePropertyChanged("productid"); }
        }
        /// <summary>
        /// Starts as an empty string, unlike most string fields here, which start as null.
        /// </summary>
        private string m_productcode = "";
        public string productcode
        {
            get { return m_productcode; }
            set { m_productcode = value; this.RaisePropertyChanged("productcode"); }
        }
        
        private string m_productno = default(String);
        public string productno
        {
            get { return m_productno; }
            set { m_productno = value; this.RaisePropertyChanged("productno"); }
        }
        
        private string m_productname = default(String);
        public string productname
        {
            get { return m_productname; }
            // The extra notifications are needed because both showProductName and ProductSpecInfo
            // read m_productname in their getters.
            set { m_productname = value; this.RaisePropertyChanged("productname");
            this.RaisePropertyChanged("showProductName");
            this.RaisePropertyChanged("ProductSpecInfo");
            }
        }

        /// <summary>
        /// The setter writes this field, but the getter never reads it, so assigning
        /// showProductName only raises a notification.
        /// </summary>
        private string m_showProductName = default(String);
        public string showProductName
        {
          
            // specid takes priority over spec, and both branches need a non-blank product name.
            // For example, productname " Tea " with specid "500ml" gives "Tea(500ml)", and with
            // only spec " large " it gives "Tea large". The specid text is not trimmed, while spec
            // is.
            get { if (!String.IsNullOrWhiteSpace(m_specid) && !String.IsNullOrWhiteSpace(m_productname))
            { return m_productname.Trim()+"("+m_specid+")"; }
            else if (!String.IsNullOrWhiteSpace(m_spec)&& !String.IsNullOrWhiteSpace(m_productname))
            {
                return m_productname.Trim()+" "+m_spec.Trim();
            }
            else 
            {
                // Reached when the name is blank or neither spec field has text, so this may
                // return null or whitespace unchanged.
                return m_productname;
            }
            }
            set { m_showProductName = value; RaisePropertyChanged("showProductName"); }
        }
        private string m_ProductSpecInfo = default(String);
        public string ProductSpecInfo
        {
            get
            {
                // Uses the same branch order as showProductName but returns only the spec part. It
                // gives an empty string when the product name is blank, even if spec or specid has
                // text.
                if (!String.IsNullOrWhiteSpace(m_specid) && !String.IsNullOrWhiteSpace(m_productname))
                { return m_specid; }
                else if (!String.IsNullOrWhiteSpace(m_spec)&& !String.IsNullOrWhiteSpace(m_productname))
                {
                    return m_spec.Trim();
                }
                else
                {
                    return "";
                }
            }
            set { m_ProductSpecInfo = value; RaisePropertyChanged("ProductSpecInfo"); }
        }

        private string m_typeid = default(String);
        public string typeid
        {
            get { return m_typeid; }
            set { m_typeid = value; this.RaisePropertyChanged("typeid"); }
        }
        
        private string m_name = default(String);
        public string name
        {
            get { return m_name; }
            set { m_name = value; this.RaisePropertyChanged("name"); }
        }
        
        private string m_brand = default(String);
        public string brand
        {
            get { return m_brand; }
            set { m_brand = value; this.RaisePropertyChanged("brand"); }
        }
        
        private string m_unit = default(String);
        public string unit
        {
            get { return m_unit; }
            set { m_unit = value; this.RaisePropertyChanged("unit"); }
        }
        
        private string m_supid = default(String);
        public string supid
        {
            get { return m_supid; }
            set { m_supid = value; this.RaisePropertyChanged("supid"); }
        }
        
        private string m_supname = default(String);
        public string supname
        {
            get { return m_supname; }
            set { m_supname = value; this.RaisePropertyChanged("supname"); }
        }
        
        private string m_spec = default(String);
        public string spec
        {
            get { return m_spec; }
            // Notifies showProductName as well, because that getter falls back to m_spec when
            // specid is blank.
            set { m_spec = value; this.RaisePropertyChanged("spec");
            this.RaisePropertyChanged("showProductName");
            }
        }
        private string m_colorid = default(String);
        public string colorid
        {
            get { return m_colorid; }
            set { m_colorid = value; this.RaisePropertyChanged("colorid"); }
        }
        /// <summary>
        /// Starts empty so showcolorsize can concatenate it without a null. The setter notifies
        /// showcolorsize, which reads this field.
        /// </summary>
        private string m_colorname = "";
        public string colorname
        {
            get { return m_colorname; }
            set { m_colorname = value; this.RaisePropertyChanged("colorname");
            this.RaisePropertyChanged("showcolorsize");
            }
        }

        private string m_sizeid = default(String);
        public string sizeid
        {
            get { return m_sizeid; }
            set { m_sizeid = value; this.RaisePropertyChanged("sizeid"); }
        }
        private string m_size = default(String);
        public string size
        {
            get { return m_size; }
            set { m_size = value; this.RaisePropertyChanged("size"); }
        }

        /// <summary>
        /// Starts empty for the same reason as colorname, and its setter also notifies
        /// showcolorsize.
        /// </summary>
        private string m_sizename = "";
        public string sizename
        {
            get { return m_sizename; }
            set { m_sizename = value; this.RaisePropertyChanged("sizename");
            this.RaisePropertyChanged("showcolorsize");
            }
        }
        
        private decimal m_qty = default(Decimal);
        public decimal qty
        {
            get { return m_qty; }
            // rramt is recomputed before any notification, so a listener reacting to qty already
            // reads the new amount. sellamt and returnableqty are announced because their getters
            // read m_qty directly.
            set { m_qty = value; 
                // For example, qty 2.5 at rrprice 3.99 gives 9.975, and Round turns that into
                // 9.98.
                calcRRAmt();
                this.RaisePropertyChanged("qty");
                this.RaisePropertyChanged("sellamt");
                this.RaisePropertyChanged("rramt");
                this.RaisePropertyChanged("returnableqty");
                RaisePropertyChanged("formatrramt");
            }
        }
        
        private decimal m_costprice = default(Decimal);
        public decimal costprice
        {
            get { return m_costprice; }
            set { m_costprice = value; this.RaisePropertyChanged("costprice"); }
        }
        
        /// <summary>
        /// Defaults to 1, not 0, so sellamt is qty × 1 until a price is assigned.
        /// </summary>
        private decimal m_sellprice = 1;
        public decimal sellprice
        {
            get { return m_sellprice; }
            set
            {
                m_sellprice = value;
                this.RaisePropertyChanged("sellprice");
                RaisePropertyChanged("shopdetailprice");
                this.RaisePropertyChanged("sellamt");
            }
        }
        
        /// <summary>
        /// Defaults to 100, which discountDesc treats the same as 0: no discount to show.
        /// </summary>
        private decimal m_discount = 100;
        public decimal discount
        {
            get { return m_discount; }
            set
            {
                m_discount = value; this.RaisePropertyChanged("discount");
                 RaisePropertyChanged("discountDesc");
            }
        }
        public string discountDesc
        {
            get
            {
                // Both 0 and 100 mean there is no discount to display.
                if(m_discount==0||m_discount==100)
                {
                    return "";
                }
                // The "#00" format has no decimal places, so the value prints as a whole number
                // with at least two digits. For example, 85 gives "85折".
                return m_discount.ToString("#00") + "折";
            }
        }
        private decimal m_rrprice = default(Decimal);
        public decimal rrprice
        { 
            get { return m_rrprice; }
            // Recomputes rramt from the current qty first, then notifies the formatted texts and
            // shopdetailprice, whose getter compares rrprice with sellprice.
            set { m_rrprice = value;
             calcRRAmt();
                this.RaisePropertyChanged("rrprice");
                this.RaisePropertyChanged("rramt");
                RaisePropertyChanged("formatrrprice");
                RaisePropertyChanged("formatrramt");
                RaisePropertyChanged("shopdetailprice");
            }
        }
        public virtual string formatrrprice
        {
            // Prefixes the currency sign and always shows two decimals; 3.5 gives "￥3.50".
            // ToString uses the current culture's decimal separator.
            get{ return "￥"+m_rrprice.ToString("#0.00"); 
            }
        }
        private decimal m_rramt = default(Decimal);
        public decimal rramt
        {
            get { return m_rramt; }
            // The entered amount is kept as given. calcRRQty may then overwrite m_qty, and qty,
            // sellamt and returnableqty are notified either way. With pricetype 7, rrprice 12 and
            // rramt 10, qty becomes 0.833, while rramt stays 10 rather than 0.833 × 12.
            set { m_rramt = value;
             calcRRQty();
                this.RaisePropertyChanged("rramt");
                RaisePropertyChanged("formatrramt");
                this.RaisePropertyChanged("qty");
                this.RaisePropertyChanged("sellamt");
                this.RaisePropertyChanged("returnableqty");
            }
        }
        public virtual string formatrramt
        {
            get { return "￥" +  m_rramt.ToString("#0.00"); }
        }
        /// <summary>
        /// Writes the field directly without notifying. Each caller raises rramt and formatrramt
        /// itself after calling this.
        /// </summary>
        void calcRRAmt()
        {
            m_rramt = Round(m_qty * m_rrprice, 2);
        }
        /// <summary>
        /// Back-solves quantity from an amount only for pricetype 7. A null pricetype compares
        /// unequal to 7 and is skipped. The zero-price check avoids the DivideByZeroException that
        /// decimal division would throw.
        /// </summary>
        void calcRRQty()
        {
            if(m_pricetype==7)
            {
                if(m_rrprice != 0)
                {
                    // Math.Round on a decimal with no mode uses banker's rounding (to even),
                    // unlike the away-from-zero Round used for amounts.
                    m_qty = Math.Round(m_rramt / m_rrprice, 3);
                }
            }
        }
        private decimal m_sellamt = default(Decimal);
        public decimal sellamt
        {
            // Recomputed on every read from qty and sellprice only, and cached in m_sellamt. A
            // value assigned through the setter is overwritten at the next read. For example, qty
            // 3 at 1.335 gives 4.005, which becomes 4.01.
            get {
                m_sellamt = Round(m_qty * m_sellprice, 2);
                return m_sellamt; 
            }
            set { m_sellamt = value; this.RaisePropertyChanged("sellamt"); }
        }
 
        private string m_batchno = default(string);
        public string batchno
        {
            get { return m_batchno; }
            set { m_batchno = value; this.RaisePropertyChanged("batchno");
            this.RaisePropertyChanged("batchnoText");
            }
        }
        public virtual string batchnoText
        {
            get
            {
                // Blank or null batch numbers produce no label, so a view can bind this without
                // showing an empty prefix.
                if (string.IsNullOrWhiteSpace(m_batchno))
                {
                    return "";
                }
                else
                {
                    return "批次："+m_batchno;
                }
            }
        }
        
        private DateTime m_birthdate = default(DateTime);
        public DateTime birthdate
        {
            get { return m_birthdate; }
            set { m_birthdate = value; this.RaisePropertyChanged("birthdate"); }
        }
        
        private DateTime m_vialddate = default(DateTime);
        public DateTime vialddate
        {
            get { return m_vialddate; }
            set { m_vialddate = value; this.RaisePropertyChanged("vialddate"); }
        }
        
        private int m_presentflag = default(Int32);
        public int presentflag
        {
            get { return m_presentflag; }
            set { m_presentflag = value; this.RaisePropertyChanged("presentflag"); }
        }
        
        private string m_presentid = default(String);
        public string presentid
        {
            get { return m_presentid; }
            set { m_presentid = value; this.RaisePropertyChanged("presentid"); }
        }
        
        private string m_presentname = default(String);
        public string presentname
        {
            get { return m_presentname; }
            set { m_presentname = value; this.RaisePropertyChanged("presentname"); }
        }
        
        private string m_salesid = default(String);
        public string salesid
        {
            get { return m_salesid; }
            set { m_salesid = value; this.RaisePropertyChanged("salesid"); }
        }

        private string m_salercode = "";
        public string salercode
        {
            get { return m_salercode; }
            set { m_salercode = value; this.RaisePropertyChanged("salercode"); }
        }
        private string m_salesname = "";
        public string salesname
        {
            get { return m_salesname; }
            set { m_salesname = value; this.RaisePropertyChanged("salesname"); }
        }
        
        private decimal m_saleductamt = default(Decimal);
        public decimal saleductamt
        {
            get { return m_saleductamt; }
            set { m_saleductamt = value; this.RaisePropertyChanged("saleductamt"); }
        }
        
        private string m_operid = default(String);
        public string operid
        {
            get { return m_operid; }
            set { m_operid = value; this.RaisePropertyChanged("operid"); }
        }
        
        private string m_opername = default(String);
        public string opername
        {
            get { return m_opername; }
            set { m_opername = value; this.RaisePropertyChanged("opername"); }
        }
        
        private DateTime m_createtime = default(DateTime);
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; this.RaisePropertyChanged("createtime"); }
        }
        
        private decimal m_addpoint = default(Decimal);
        public decimal addpoint
        {
            get { return m_addpoint; }
            set { m_addpoint = value; this.RaisePropertyChanged("addpoint"); }
        }
        
        private string m_specid = default(String);
        public string specid
        {
            get { return m_specid; }
            set { m_specid = value; this.RaisePropertyChanged("specid");
            this.RaisePropertyChanged("showProductName");
            }
        }
        
        private int m_specpriceflag = default(Int32);
        public int specpriceflag
        {
            get { return m_specpriceflag; }
            set { m_specpriceflag = value; this.RaisePropertyChanged("specpriceflag"); }
        }
        /// <summary>
        /// Nullable, defaulting to 0. Value 7 enables calcRRQty, and values 2 and 3 select the
        /// special branches in shopdetailprice.
        /// </summary>
        private int? m_pricetype = 0;
        public int? pricetype
        {
            get { return m_pricetype; }
            set { m_pricetype = value; this.RaisePropertyChanged("pricetype"); }
        }
        /// <summary>
        /// Nullable, defaulting to 1. Value 7 makes shopdetailprice prefer productspecprice when
        /// pricetype is 2 or 3.
        /// </summary>
        private int? m_itemtype = 1;
        public int? itemtype
        {
            get { return m_itemtype; }
            set { m_itemtype = value; this.RaisePropertyChanged("itemtype"); }
        }

        private int m_bxxpxxflag = default(Int32);
        public int bxxpxxflag
        {
            get { return m_bxxpxxflag; }
            set { m_bxxpxxflag = value; this.RaisePropertyChanged("bxxpxxflag"); }
        }
        
        private int m_productfalg = default(Int32);
        public int productfalg
        {
            get { return m_productfalg; }
            set { m_productfalg = value; this.RaisePropertyChanged("productfalg"); }
        }
        
        private int m_saleno = default(Int32);
        public int saleno
        {
            get { return m_saleno; }
            set { m_saleno = value; this.RaisePropertyChanged("saleno"); }
        }
        private decimal m_LMWidth = default(decimal);
        public decimal LMWidth
        {
            get { return m_LMWidth; }
            set { m_LMWidth = value; this.RaisePropertyChanged("LMWidth"); }
  
         }
        /// <summary>
        /// Holds whatever reference is assigned, with no copy, so changes to that object are
        /// visible through this property.
        /// </summary>
        t_bi_product_Model m_ProductInfo;

        public t_bi_product_Model ProductInfo
        {
            get { return m_ProductInfo; }
            set { m_ProductInfo = value;
            this.RaisePropertyChanged("ProductInfo");
            }
        }
        private decimal m_vipcardnum = default(decimal);
        public decimal vipcardnum
        {
            get { return m_vipcardnum; }
            set { m_vipcardnum = value; this.RaisePropertyChanged("vipcardnum"); }

        }
        private int? m_WholeDiscountflag = 0;
        public int? WholeDiscountflag
        {
            get { return m_WholeDiscountflag; }
            set { m_WholeDiscountflag = value; this.RaisePropertyChanged("WholeDiscountflag"); }

        }

        private decimal m_rtnqty = default(Decimal);
        public decimal rtnqty
        {
            get { return m_rtnqty; }
            // Notifies returnableqty too, because that getter subtracts m_rtnqty.
            set { m_rtnqty = value; 
                this.RaisePropertyChanged("rtnqty");
                this.RaisePropertyChanged("returnableqty");
            }
        }
        private decimal m_returnableqty = default(Decimal);
        public decimal returnableqty
        {
       
            // Always computed from qty and rtnqty. m_returnableqty is written by the setter but
            // not read here.
            get {
                if (m_qty <= 0)
                {
                    // A zero or negative quantity has nothing returnable, whatever rtnqty holds.
                    return 0;
                }
                // For example, qty 5 with rtnqty 2 gives 3. The result is not clamped, so rtnqty
                // above qty yields a negative value.
                return m_qty - m_rtnqty; }
            set { m_returnableqty = value;
                RaisePropertyChanged("returnableqty");
            }
        }
        private decimal m_currentrtnqty = default(Decimal);
        public decimal currentrtnqty
        {

            get { return m_currentrtnqty; }
            set { m_currentrtnqty = value;
            this.RaisePropertyChanged("currentrtnqty");
            }
        }

        private int? m_colorsizeflag = 0;
        public int? colorsizeflag
        {
            get { return m_colorsizeflag; }
            set { m_colorsizeflag = value; this.RaisePropertyChanged("colorsizeflag"); }
        }
        public virtual string showcolorsize
        {
            get
            {
                // Either part having text is enough to produce a combined label. For example,
                // colorname "Red" with sizename "" gives "Red/", and null parts concatenate as
                // empty.
                if (!String.IsNullOrWhiteSpace(m_colorname) || !String.IsNullOrWhiteSpace(m_sizename))
                {
                    return m_colorname + "/" + m_sizename;
                }
                else
                {
                    return "";
                }
            }
        }
        private bool m_LMShowColorSize = false;
        public bool LMShowColorSize
        {
            get { return m_LMShowColorSize;}
            set {
                m_LMShowColorSize = value;
                this.RaisePropertyChanged("LMShowColorSize");
            }
        }

        private bool m_LMShowBatch = false;
        public bool LMShowBatch
        {
            get { return m_LMShowBatch; }
            set
            {
                m_LMShowBatch = value;
                this.RaisePropertyChanged("LMShowBatch");
            }
        }
        private DateTime m_updatetime = default(DateTime);
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set { m_updatetime = value; this.RaisePropertyChanged("updatetime"); }
        }

        private string m_typename = "";
        public string typename
        {
            get { return m_typename; }
            set { m_typename = value; this.RaisePropertyChanged("typename"); }
        }
        private decimal m_roundamt = default(Decimal);
        public decimal roundamt
        {
            get { return m_roundamt; }
            set { m_roundamt = value; this.RaisePropertyChanged("roundamt"); }
        }

        private string m_cscode = default(String);
        public string cscode
        {
            get { return m_cscode; }
            set { m_cscode = value; this.RaisePropertyChanged("cscode"); }
        }
        private string m_showbarcolvalue = default(String);
        public string showbarcolvalue
        {
            get { return m_showbarcolvalue; }
            set { m_showbarcolvalue = value; this.RaisePropertyChanged("showbarcolvalue"); }
        }
        

        /// <summary>
        /// Defaults to 1, unlike most int flags here, which start at 0.
        /// </summary>
        private int m_promotionflag = 1;
        public int promotionflag
        {
            get { return m_promotionflag; }
            set { m_promotionflag = value; this.RaisePropertyChanged("promotionflag"); }
        }

        private decimal m_rptsellamt = default(Decimal);
        public decimal rptsellamt
        {
            get { return m_rptsellamt; }
            set { m_rptsellamt = value; this.RaisePropertyChanged("rptsellamt"); }
        }

        private decimal m_rramt_db = default(decimal);
        public decimal rramt_db
        {
            get { return m_rramt_db; }
            set { m_rramt_db = value; this.RaisePropertyChanged("rramt_db"); }
        }
        private string m_imageurl = "";
        public string imageurl
        {
            get { return m_imageurl; }
            set { m_imageurl = value; this.RaisePropertyChanged("imageurl"); }
        }
        private string m_bagtype = "";
        public string bagtype
        {
            get { return m_bagtype; }
            set { m_bagtype = value; this.RaisePropertyChanged("bagtype"); }
        }
        /// <summary>
        /// Rounds the absolute value half away from zero, then puts the sign back. For example,
        /// -2.345 becomes 2.35, then -2.35. Zero takes the positive branch and stays 0.
        /// </summary>
        public decimal Round(decimal value, int decimals)
        {
            int sign = value < 0 ? -1 : 1;
            return Math.Round(Math.Abs(value), decimals, MidpointRounding.AwayFromZero) * sign;
        }
        private string m_isMiniVer = "";
        public string isMiniVer
        {
            get { return m_isMiniVer; }
            set { m_isMiniVer = value; this.RaisePropertyChanged("isMiniVer"); }
        }
        private int? m_labelflag = 0;
        public int? labelflag
        {
            get { return m_labelflag; }
            set { m_labelflag = value; this.RaisePropertyChanged("labelflag"); }
        }
        private int? m_cookflag = 0;
        public int? cookflag
        {
            get { return m_cookflag; }
            set { m_cookflag = value; this.RaisePropertyChanged("cookflag"); }
        }
        private string m_bigtypeid = default(String);
        public string bigtypeid
        {
            get { return m_bigtypeid; }
            set { m_bigtypeid = value; this.RaisePropertyChanged("bigtypeid"); }
        }


        private string m_memodata = "";
        public string memodata
        {
            get { return m_memodata; }
            set { m_memodata = value; this.RaisePropertyChanged("memodata"); }
        }
        private decimal m_memoaddprice = default(decimal);
        public decimal memoaddprice
        {
            get { return m_memoaddprice; }
            set { m_memoaddprice = value; this.RaisePropertyChanged("memoaddprice"); }
        }

        private decimal m_otherqty1 = default(decimal);
        public decimal otherqty1
        {
            get { return m_otherqty1; }
            set { m_otherqty1 = value; this.RaisePropertyChanged("otherqty1"); }
        }
        private decimal m_otherqty2 = default(decimal);
        public decimal otherqty2
        {
            get { return m_otherqty2; }
            set { m_otherqty2 = value; this.RaisePropertyChanged("otherqty2"); }
        }
        private decimal m_usepoints = default(decimal);
        public decimal usepoints
        {
            get { return m_usepoints; }
            set { m_usepoints =value; RaisePropertyChanged("usepoints"); }
        }

        private decimal m_usepointtomoney = default(decimal);
        public decimal usepointtomoney
        {
            get { return m_usepointtomoney; }
            set { m_usepointtomoney =value; RaisePropertyChanged("usepointtomoney"); }
        }

        private decimal m_usepointratio = default(decimal);
        public decimal usepointratio
        {
            get { return m_usepointratio; }
            set { m_usepointratio=value; RaisePropertyChanged("usepointratio"); }
        }

        private bool m_newdetailflag = default(bool);
        public bool newdetailflag
        {
            get { return m_newdetailflag; }
            set { m_newdetailflag=value; RaisePropertyChanged("newdetailflag"); }
        }

        private int m_monitorflag = default(Int32);
        public int monitorflag
        {
            get { return m_monitorflag; }
            set { m_monitorflag=value; RaisePropertyChanged("monitorflag"); }
        }
        private decimal m_productspecprice = default(decimal);
        public decimal productspecprice
        {
            get { return m_productspecprice; }
            // Notifies shopdetailprice because, for itemtype 7 under pricetype 2 or 3, that getter
            // returns this price.
            set { m_productspecprice=value;
            RaisePropertyChanged("productspecprice");
            RaisePropertyChanged("shopdetailprice");
            
            }
        }
        private decimal m_shopdetailprice = default(decimal);
        public decimal shopdetailprice
        {
            get
            {
                // Any pricetype other than 2 or 3, including null, shows the retail price
                // directly.
                if (m_pricetype != 2 && m_pricetype != 3)
                {
                    return m_rrprice;
                }
                if (m_itemtype == 7)
                {
                    // A spec price of zero or below is treated as unset, and the retail price is
                    // used instead.
                    if (m_productspecprice <= 0)
                    {
                        return m_rrprice;
                    }
                    return m_productspecprice;
                }
                // When the retail and sell prices differ by less than 0.1, the sell price is
                // shown. For example, rrprice 10 and sellprice 9.95 gives 9.95, while sellprice
                // 9.5 gives 10.
                if (Math.Abs(m_rrprice - m_sellprice) < 0.1M)
                {
                    return m_sellprice;
                }
                return m_rrprice;
            }
            // The stored field is not used by the getter, so assigning only raises a notification.
            set { m_shopdetailprice = value; RaisePropertyChanged("shopdetailprice"); }
        }
        private decimal m_handrrprice = default(decimal);
        public decimal handrrprice
        {
            get { return m_handrrprice; }
            set { m_handrrprice=value; RaisePropertyChanged("handrrprice"); }
        }

        /// <summary>
        /// Defaults to 100 like discount, so a new line starts without a manual discount value.
        /// </summary>
        private decimal m_handdiscount = 100;
        public decimal handdiscount
        {
            get { return m_handdiscount; }
            set { m_handdiscount = value; RaisePropertyChanged("handdiscount"); }
        }
    }
}
