/*
 * Holds one mall order detail line: identifiers, local and mall product names, quantity, price,
 * amount and color/size, each property writing its field and then calling RaisePropertyChanged
 * with its name. Five display strings are computed from these fields on each read. The setters of
 * their source fields raise those names as well: qty raises FormatQty, price raises FormatPrice,
 * amt raises FormatAmt, colorname and sizename raise showcolorsize, and productname and
 * mallproductname raise showProductName. amt is stored as given and is not derived from qty and
 * price here.
 */
using System;

namespace Models.DBModels
{
    [Serializable]
    public class t_mall_order_detail_Model:NotificationObject
    {
        long m_id;
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                this.RaisePropertyChanged("id");
            }
        }

        int m_spid;
        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                this.RaisePropertyChanged("spid");
            }
        }

        int m_sid;
        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                this.RaisePropertyChanged("sid");
            }
        }

        /// <summary>
        /// String fields without an initializer, such as this one, start as null, unlike
        /// productcode, colorname and sizename, which start as "".
        /// </summary>
        string m_mbillid;
        public string mbillid
        {
            get { return m_mbillid; }
            set
            {
                m_mbillid = value;
                this.RaisePropertyChanged("mbillid");
            }
        }

        string m_productid;
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                this.RaisePropertyChanged("productid");
            }
        }

        string m_productname;
        public string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                this.RaisePropertyChanged("productname");
                this.RaisePropertyChanged("showProductName");
            }
        }

        string m_productcode="";
        public string productcode
        {
            get { return m_productcode; }
            set
            {
                m_productcode = value;
                this.RaisePropertyChanged("productcode");
            }
        }

        string m_mallproductid;
        public string mallproductid
        {
            get { return m_mallproductid; }
            set
            {
                m_mallproductid = value;
                this.RaisePropertyChanged("mallproductid");
            }
        }

        string m_mallproductname;
        public string mallproductname
        {
            get { return m_mallproductname; }
            set
            {
                m_mallproductname = value;
                this.RaisePropertyChanged("mallproductname");
                this.RaisePropertyChanged("showProductName");
            }
        }

        decimal m_qty;
        public decimal qty
        {
            get { return m_qty; }
            set
            {
                m_qty = value;
                this.RaisePropertyChanged("qty");
                this.RaisePropertyChanged("FormatQty");
            }
        }
        public virtual string FormatQty
        {
            // Prefixes "X" to the quantity's default text, which keeps the decimal's scale: 2.5
            // gives "X2.5" and 3.00 gives "X3.00".
            get { return "X" + m_qty.ToString(); }
        }

        decimal m_price;
        public decimal price
        {
            get { return m_price; }
            set
            {
                m_price = value;
                this.RaisePropertyChanged("price");
                this.RaisePropertyChanged("FormatPrice");
            }
        }
        public virtual string FormatPrice
        {
            // "#0.00" always prints two decimals and at least one integer digit, rounding extra
            // places: 12.5 gives "￥12.50", 0.456 gives "￥0.46".
            get { return "￥" + m_price.ToString("#0.00"); }
        }

        decimal m_amt;
        public decimal amt
        {
            get { return m_amt; }
            set
            {
                m_amt = value;
                this.RaisePropertyChanged("amt");
                this.RaisePropertyChanged("FormatAmt");
            }
        }
        /// <summary>
        /// Same two-decimal yen format as FormatPrice, applied to the stored amount.
        /// </summary>
        public virtual string FormatAmt
        {
            get { return "￥" + m_amt.ToString("#0.00"); }
        }

        decimal m_sellprice;
        public decimal sellprice
        {
            get { return m_sellprice; }
            set
            {
                m_sellprice = value;
                this.RaisePropertyChanged("sellprice");
            }
        }

        int m_freetype;
        public int freetype
        {
            get { return m_freetype; }
            set
            {
                m_freetype = value;
                this.RaisePropertyChanged("freetype");
            }
        }

        string m_colorid;
        public string colorid
        {
            get { return m_colorid; }
            set
            {
                m_colorid = value;
                this.RaisePropertyChanged("colorid");
            }
        }

        string m_colorname = "";
        public string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                this.RaisePropertyChanged("colorname");
                this.RaisePropertyChanged("showcolorsize");
            }
        }

        string m_sizeid;
        public string sizeid
        {
            get { return m_sizeid; }
            set
            {
                m_sizeid = value;
                this.RaisePropertyChanged("sizeid");
            }
        }

        string m_sizename = "";
        public string sizename
        {
            get { return m_sizename; }
            set
            {
                m_sizename = value;
                this.RaisePropertyChanged("sizename");
                this.RaisePropertyChanged("showcolorsize");
            }
        }

        public virtual string showcolorsize
        {
            get { 
                // Needs only one of the two names to be non-blank, and the slash is kept even when
                // one side is empty: color "Red" with empty size gives "Red/", size "L" alone
                // gives "/L"; both blank gives "".
                if(!string.IsNullOrWhiteSpace(m_colorname) || !string.IsNullOrWhiteSpace(m_sizename)){
                    return m_colorname+"/"+m_sizename;
                }
                return "";
            }
        }

        string m_showProductName;
        public string showProductName
        {
            get
            {
                // With either name blank the local product name is returned unchanged, which may
                // itself be null or blank; otherwise only the local name is trimmed, so " Tea "
                // with mall name "Tea Gift" gives "Tea(Tea Gift)".
                if (string.IsNullOrWhiteSpace(m_mallproductname) || string.IsNullOrWhiteSpace(m_productname))
                {
                    return m_productname;
                }
                else
                {
                    return m_productname.Trim() + "(" + m_mallproductname + ")";
                }

            }
            set
            {
                m_showProductName = value;
                this.RaisePropertyChanged("showProductName");
            }
        }
    }
}
