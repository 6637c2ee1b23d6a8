/*
 * Holds one product record, with unit-level and pack-level codes, names and prices, as bindable
 * properties. Every setter stores its value and then passes the property name to the inherited
 * RaisePropertyChanged, without comparing against the old value. String fields start as an empty
 * string rather than null, so a fresh instance can be read or concatenated without null checks
 * unless a caller later assigns null. Numeric fields start at 0, and no property is computed from
 * another.
 */
using System;
namespace Models.DBModels
{
    /// <summary>
    /// Marked [Serializable], so serializers that honor the attribute write out the private m_
    /// fields; renaming those fields changes the serialized shape.
    /// </summary>
    [Serializable]
    public class t_dr_product_info : NotificationObject
    {
        private int m_id;
        public int id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }

        /// <summary>
        /// A plain stored price; it is not derived from sellprice or from any rate held in this
        /// class.
        /// </summary>
        private decimal m_memberprice;
        public decimal memberprice
        {
            get { return m_memberprice; }
            set { m_memberprice = value; RaisePropertyChanged("memberprice"); }
        }

        private string m_code = "";
        public string code
        {
            get { return m_code; }
            set { m_code = value; RaisePropertyChanged("code"); }
        }

        private string m_name = "";
        public string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }

        private string m_typename = "";
        public string typename
        {
            get { return m_typename; }
            set { m_typename = value; RaisePropertyChanged("typename"); }
        }

        private string m_packname = "";
        public string packname
        {
            get { return m_packname; }
            set { m_packname = value; RaisePropertyChanged("packname"); }
        }

        private string m_packcode = "";
        public string packcode
        {
            get { return m_packcode; }
            set { m_packcode = value; RaisePropertyChanged("packcode"); }
        }

        /// <summary>
        /// The spelling is kept the same in both the property name and the notification string
        /// "pakagenum"; renaming one without the other leaves listeners of this property without a
        /// matching notification.
        /// </summary>
        private decimal m_pakagenum;
        public decimal pakagenum
        {
            get { return m_pakagenum; }
            set { m_pakagenum = value; RaisePropertyChanged("pakagenum"); }
        }

        /// <summary>
        /// The pack prices sit beside the unit prices but are not computed from them. For example,
        /// setting pakagenum to 12 and sellprice to 2 leaves packsellprice unchanged rather than
        /// making it 24.
        /// </summary>
        private decimal m_packinprice;
        public decimal packinprice
        {
            get { return m_packinprice; }
            set { m_packinprice = value; RaisePropertyChanged("packinprice"); }
        }

        private decimal m_packminprice;
        public decimal packminprice
        {
            get { return m_packminprice; }
            set { m_packminprice = value; RaisePropertyChanged("packminprice"); }
        }

        private string m_size = "";
        public string size
        {
            get { return m_size; }
            set { m_size = value; RaisePropertyChanged("size"); }
        }

        private decimal m_minprice;
        public decimal minprice
        {
            get { return m_minprice; }
            set { m_minprice = value; RaisePropertyChanged("minprice"); }
        }

        private decimal m_sellprice;
        public decimal sellprice
        {
            get { return m_sellprice; }
            set { m_sellprice = value; RaisePropertyChanged("sellprice"); }
        }

        private decimal m_packsellprice;
        public decimal packsellprice
        {
            get { return m_packsellprice; }
            set { m_packsellprice = value; RaisePropertyChanged("packsellprice"); }
        }

        private decimal m_packmemberprice;
        public decimal packmemberprice
        {
            get { return m_packmemberprice; }
            set { m_packmemberprice = value; RaisePropertyChanged("packmemberprice"); }
        }

        private decimal m_importprice;
        public decimal importprice
        {
            get { return m_importprice; }
            set { m_importprice = value; RaisePropertyChanged("importprice"); }
        }

        /// <summary>
        /// typeid is an int here and is stored independently of typename; setting one does not look
        /// up, fill in or clear the other.
        /// </summary>
        private int m_typeid;
        public int typeid
        {
            get { return m_typeid; }
            set { m_typeid = value; RaisePropertyChanged("typeid"); }
        }

        /// <summary>
        /// packunit and unitname are separate strings, both "" until set, and neither is copied
        /// into the other.
        /// </summary>
        private string m_packunit = "";
        public string packunit
        {
            get { return m_packunit; }
            set { m_packunit = value; RaisePropertyChanged("packunit"); }
        }

        private string m_unitname = "";
        public string unitname
        {
            get { return m_unitname; }
            set { m_unitname = value; RaisePropertyChanged("unitname"); }
        }

        /// <summary>
        /// 品牌名称
        /// </summary>
        private string m_brandname = "";
        public string brandname
        {
            get { return m_brandname; }
            set { m_brandname = value; RaisePropertyChanged("brandname"); }
        }

        /// <summary>
        /// 供应商名称
        /// </summary>
        private string m_vendername = "";
        /// <summary>
        /// Like brandname, this holds a display name only; no supplier id is kept beside it in this
        /// class.
        /// </summary>
        public string vendername
        {
            get { return m_vendername; }
            set { m_vendername = value; RaisePropertyChanged("vendername"); }
        }

        private string m_helpcode = "";
        public string helpcode
        {
            get { return m_helpcode; }
            set { m_helpcode = value; RaisePropertyChanged("helpcode"); }
        }

        private string m_plucode = "";
        public string plucode
        {
            get { return m_plucode; }
            set { m_plucode = value; RaisePropertyChanged("plucode"); }
        }

        /// <summary>
        /// distribprice and importprice are independent of each other and of the sell prices; all
        /// of them are 0 until assigned.
        /// </summary>
        private decimal m_distribprice;
        public decimal distribprice
        {
            get { return m_distribprice; }
            set { m_distribprice = value; RaisePropertyChanged("distribprice"); }
        }

        /// <summary>
        /// Accepts any int; this class defines no allowed values and no range check, and a new
        /// instance holds 0.
        /// </summary>
        private int m_valuationtype;
        public int valuationtype
        {
            get { return m_valuationtype; }
            set { m_valuationtype = value; RaisePropertyChanged("valuationtype"); }
        }
    }
}
