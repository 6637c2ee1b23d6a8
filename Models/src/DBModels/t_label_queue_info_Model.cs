/*
 * Holds one label-queue record as a flat, serializable set of product, store, price, stock, point,
 * promotion, color/size and send-status values. Each value sits behind a property whose setter
 * writes the backing field and then calls the inherited RaisePropertyChanged with that property's
 * own name. No setter validates, converts or compares with the old value, so assigning the same
 * value again still raises the notification, and null is accepted even where a field starts as an
 * empty string. The one computed member is sendstatusinfo, whose text is rebuilt from sendstatus
 * on every read, so the sendstatus setter also raises sendstatusinfo and both names are reported
 * together.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// The starting values below are field initializers, which run when the object is constructed;
    /// a formatter that restores the private fields through this attribute takes their values from
    /// the stream instead.
    /// </summary>
    [Serializable]
    public class t_label_queue_info_Model : NotificationObject
    {
        private bool m_IsSelected;
        /// <summary>
        /// Virtual, like appupdateflag, so a derived type can replace the accessors; an override
        /// that does not call this setter has to raise the IsSelected notification itself.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                m_IsSelected = value;
                this.RaisePropertyChanged("IsSelected");
            }
        }

        private int m_recno;
        /// <summary>
        /// Plain int with no initializer, so a new record starts at 0; id beside it is a long and
        /// also starts at 0.
        /// </summary>
        public int recno
        {
            get { return m_recno; }
            set
            {
                m_recno = value;
                this.RaisePropertyChanged("recno");
            }
        }

        private long m_id;
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                this.RaisePropertyChanged("id");
            }
        }

        /// <summary>
        /// Text fields in this class start as "" rather than null, so an untouched instance never
        /// reads back null here, but the setter stores null if given one.
        /// </summary>
        private string m_productid = "";
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                this.RaisePropertyChanged("productid");
            }
        }

        /// <summary>
        /// sid and spid are non-nullable ints starting at 0; nothing in this class links them to
        /// each other or to id.
        /// </summary>
        private int m_sid;
        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                this.RaisePropertyChanged("sid");
            }
        }

        private int m_spid;
        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                this.RaisePropertyChanged("spid");

            }
        }

        private string m_storename = "";
        public string storename
        {
            get { return m_storename; }
            set
            {
                m_storename = value;
                this.RaisePropertyChanged("storename");
            }
        }
        private string m_ssendflagid = "";
        public string ssendflagid
        {
            get { return m_ssendflagid; }
            set
            {
                m_ssendflagid = value;
                this.RaisePropertyChanged("ssendflagid");
            }
        }
        private string m_code = "";
        public string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                this.RaisePropertyChanged("code");
            }
        }

        private string m_barcode = "";
        public string barcode
        {
            get { return m_barcode; }
            set
            {
                m_barcode = value;
                this.RaisePropertyChanged("barcode");
            }
        }

        private string m_name = "";
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                this.RaisePropertyChanged("name");
            }
        }

        private string m_shortname = "";
        public string shortname
        {
            get { return m_shortname; }
            set
            {
                m_shortname = value;
                this.RaisePropertyChanged("shortname");
            }
        }

        private string m_helpcode = "";
        public string helpcode
        {
            get { return m_helpcode; }
            set
            {
                m_helpcode = value;
                this.RaisePropertyChanged("helpcode");
            }
        }

        private string m_size = "";
        public string size
        {
            get { return m_size; }
            set
            {
                m_size = value;
                this.RaisePropertyChanged("size");
            }
        }

        /// <summary>
        /// Nullable, but a new record starts with 1 rather than null, so HasValue is true until
        /// something assigns null.
        /// </summary>
        private decimal? m_packagenum = 1;
        public decimal? packagenum
        {
            get { return m_packagenum; }
            set
            {
                m_packagenum = value;
                this.RaisePropertyChanged("packagenum");
            }
        }

        private string m_packageid = "";
        public string packageid
        {
            get { return m_packageid; }
            set
            {
                m_packageid = value;
                this.RaisePropertyChanged("packageid");
            }
        }

        private string m_typeid = "";
        public string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                this.RaisePropertyChanged("typeid");
            }
        }

        private string m_typename = "";
        public string typename
        {
            get { return m_typename; }
            set
            {
                m_typename = value;
                this.RaisePropertyChanged("typename");
            }
        }

        private string m_unit = "";
        public string unit
        {
            get { return m_unit; }
            set
            {
                m_unit = value;
                this.RaisePropertyChanged("unit");
            }
        }

        private string m_brandname = "";
        public string brandname
        {
            get { return m_brandname; }
            set
            {
                m_brandname = value;
                this.RaisePropertyChanged("brandname");
            }
        }

        /// <summary>
        /// itemtype, pricetype and selltype all start at 1 while itemstatus below starts at 0; code
        /// that checks these must not assume an unset record reads as null.
        /// </summary>
        private int? m_itemtype = 1;
        public int? itemtype
        {
            get { return m_itemtype; }
            set
            {
                m_itemtype = value;
                this.RaisePropertyChanged("itemtype");
            }
        }

        private int? m_pricetype = 1;
        public int? pricetype
        {
            get { return m_pricetype; }
            set
            {
                m_pricetype = value;
                this.RaisePropertyChanged("pricetype");
            }
        }

        private int? m_selltype = 1;
        public int? selltype
        {
            get { return m_selltype; }
            set
            {
                m_selltype = value;
                this.RaisePropertyChanged("selltype");
            }
        }

        private int? m_itemstatus = 0;
        public int? itemstatus
        {
            get { return m_itemstatus; }
            set
            {
                m_itemstatus = value;
                this.RaisePropertyChanged("itemstatus");
            }
        }

        /// <summary>
        /// The only numeric field explicitly started at null, so on a new record joinrate.HasValue
        /// is false while the price fields around it start at 0 with HasValue true.
        /// </summary>
        private decimal? m_joinrate = null;
        public decimal? joinrate
        {
            get { return m_joinrate; }
            set
            {
                m_joinrate = value;
                this.RaisePropertyChanged("joinrate");
            }
        }

        private decimal? m_inprice = 0;
        public decimal? inprice
        {
            get { return m_inprice; }
            set
            {
                m_inprice = value;
                this.RaisePropertyChanged("inprice");
            }
        }

        /// <summary>
        /// Unlike every other price here, sellprice is a non-nullable decimal, so it can never
        /// carry null and defaults to 0.
        /// </summary>
        private decimal m_sellprice = 0;
        public decimal sellprice
        {
            get { return m_sellprice; }
            set
            {
                m_sellprice = value;
                this.RaisePropertyChanged("sellprice");
            }
        }

        private decimal? m_minsellprice = 0;
        public decimal? minsellprice
        {
            get { return m_minsellprice; }
            set
            {
                m_minsellprice = value;
                this.RaisePropertyChanged("minsellprice");
            }
        }

        /// <summary>
        /// mprice1 to mprice3 and pfprice1 to pfprice3 follow the same pattern: nullable decimals
        /// starting at 0, each raising only its own name.
        /// </summary>
        private decimal? m_mprice1 = 0;
        public decimal? mprice1
        {
            get { return m_mprice1; }
            set
            {
                m_mprice1 = value;
                this.RaisePropertyChanged("mprice1");
            }
        }

        private decimal? m_mprice2 = 0;
        public decimal? mprice2
        {
            get { return m_mprice2; }
            set
            {
                m_mprice2 = value;
                this.RaisePropertyChanged("mprice2");
            }
        }

        private decimal? m_mprice3 = 0;
        public decimal? mprice3
        {
            get { return m_mprice3; }
            set
            {
                m_mprice3 = value;
                this.RaisePropertyChanged("mprice3");
            }
        }

        private decimal? m_pfprice1 = 0;
        public decimal? pfprice1
        {
            get { return m_pfprice1; }
            set
            {
                m_pfprice1 = value;
                this.RaisePropertyChanged("pfprice1");
            }
        }

        private decimal? m_pfprice2 = 0;
        public decimal? pfprice2
        {
            get { return m_pfprice2; }
            set
            {
                m_pfprice2 = value;
                this.RaisePropertyChanged("pfprice2");
            }
        }

        private decimal? m_pfprice3 = 0;
        public decimal? pfprice3
        {
            get { return m_pfprice3; }
            set
            {
                m_pfprice3 = value;
                this.RaisePropertyChanged("pfprice3");
            }
        }
        
        /// <summary>
        /// Starts at 1, while the psprice value next to it starts at 0.
        /// </summary>
        private int? m_pstype = 1;
        public int? pstype
        {
            get { return m_pstype; }
            set
            {
                m_pstype = value;
                this.RaisePropertyChanged("pstype");
            }
        }

        private decimal? m_psprice = 0;
        public decimal? psprice
        {
            get { return m_psprice; }
            set
            {
                m_psprice = value;
                this.RaisePropertyChanged("psprice");
            }
        }
        
        private string m_home = "";
        public string home
        {
            get { return m_home; }
            set
            {
                m_home = value;
                this.RaisePropertyChanged("home");
            }
        }

        /// <summary>
        /// stockflag starts at 1; maxstock and minstock both start at 0, and no setter checks that
        /// the minimum stays at or below the maximum.
        /// </summary>
        private int? m_stockflag = 1;
        public int? stockflag
        {
            get { return m_stockflag; }
            set
            {
                m_stockflag = value;
                this.RaisePropertyChanged("stockflag");
            }
        }

        private decimal? m_maxstock = 0;
        public decimal? maxstock
        {
            get { return m_maxstock; }
            set
            {
                m_maxstock = value;
                this.RaisePropertyChanged("maxstock");
            }
        }

        private decimal? m_minstock = 0;
        public decimal? minstock
        {
            get { return m_minstock; }
            set
            {
                m_minstock = value;
                this.RaisePropertyChanged("minstock");
            }
        }

        /// <summary>
        /// Non-nullable int starting at 1, unlike the nullable int point fields that follow, which
        /// all start at 0.
        /// </summary>
        private int m_pointflag = 1;
        public int pointflag
        {
            get { return m_pointflag; }
            set
            {
                m_pointflag = value;
                this.RaisePropertyChanged("pointflag");
            }
        }

        private int? m_pointtype = 0;
        public int? pointtype
        {
            get { return m_pointtype; }
            set
            {
                m_pointtype = value;
                this.RaisePropertyChanged("pointtype");
            }
        }

        private int? m_pointbase = 0;
        public int? pointbase
        {
            get { return m_pointbase; }
            set
            {
                m_pointbase = value;
                this.RaisePropertyChanged("pointbase");
            }
        }

        private decimal? m_point = 0;
        public decimal? point
        {
            get { return m_point; }
            set
            {
                m_point = value;
                this.RaisePropertyChanged("point");
            }
        }

        /// <summary>
        /// validday, deducttype and deductvalue all start at 0; validday is a nullable int,
        /// deductvalue a nullable decimal.
        /// </summary>
        private int? m_validday = 0;
        public int? validday
        {
            get { return m_validday; }
            set
            {
                m_validday = value;
                this.RaisePropertyChanged("validday");
            }
        }
        private int? m_deducttype = 0;
        public int? deducttype
        {
            get { return m_deducttype; }
            set
            {
                m_deducttype = value;
                this.RaisePropertyChanged("deducttype");
            }
        }

        private decimal? m_deductvalue = 0;
        public decimal? deductvalue
        {
            get { return m_deductvalue; }
            set
            {
                m_deductvalue = value;
                this.RaisePropertyChanged("deductvalue");
            }
        }

        /// <summary>
        /// sellflag starts at 1 while changepriceflag, colorsizeflag, dscflag and presentflag below
        /// start at 0.
        /// </summary>
        private int? m_sellflag = 1;
        public int? sellflag
        {
            get { return m_sellflag; }
            set
            {
                m_sellflag = value;
                this.RaisePropertyChanged("sellflag");
            }
        }

        private int? m_changepriceflag = 0;
        public int? changepriceflag
        {
            get { return m_changepriceflag; }
            set
            {
                m_changepriceflag = value;
                this.RaisePropertyChanged("changepriceflag");
            }
        }

        private int? m_colorsizeflag = 0;
        public int? colorsizeflag
        {
            get { return m_colorsizeflag; }
            set
            {
                m_colorsizeflag = value;
                this.RaisePropertyChanged("colorsizeflag");
            }
        }

        private int? m_dscflag = 0;
        public int? dscflag
        {
            get { return m_dscflag; }
            set
            {
                m_dscflag = value;
                this.RaisePropertyChanged("dscflag");
            }
        }

        private int? m_presentflag = 0;
        public int? presentflag
        {
            get { return m_presentflag; }
            set
            {
                m_presentflag = value;
                this.RaisePropertyChanged("presentflag");
            }
        }

        /// <summary>
        /// A new record starts with vendor id "0" paired with the vendor name "店内自采" ("in-store
        /// self-purchase") below; setting one of the two does not change the other.
        /// </summary>
        private string m_vendorid = "0";
        public string vendorid
        {
            get { return m_vendorid; }
            set
            {
                m_vendorid = value;
                this.RaisePropertyChanged("vendorid");
            }
        }

        private string m_vendorname = "店内自采";
        public string vendorname
        {
            get { return m_vendorname; }
            set
            {
                m_vendorname = value;
                this.RaisePropertyChanged("vendorname");
            }
        }

        /// <summary>
        /// status starts at 1, so a freshly built record is not null-status.
        /// </summary>
        private int? m_status = 1;
        public int? status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                this.RaisePropertyChanged("status");
            }
        }

        /// <summary>
        /// default(DateTime) puts DateTime.MinValue into the nullable rather than null, so
        /// createtime.HasValue is already true on a new record; code that means "not set" has to
        /// compare with DateTime.MinValue. updatetime, promotionbegintime, promotionendtime and
        /// operatetime start the same way.
        /// </summary>
        private DateTime? m_createtime = default(DateTime);
        public DateTime? createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                this.RaisePropertyChanged("createtime");
            }
        }

        private DateTime? m_updatetime = default(DateTime);
        public DateTime? updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                this.RaisePropertyChanged("updatetime");
            }
        }

        private string m_operid = "";
        public string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                this.RaisePropertyChanged("operid");
            }
        }

        private string m_opername = "";
        public string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                this.RaisePropertyChanged("opername");
            }
        }

        private int m_appupdateflag;
        /// <summary>
        /// Virtual, so a derived type may replace how this flag is stored or announced; it starts
        /// at 0.
        /// </summary>
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set
            {
                m_appupdateflag = value;
                this.RaisePropertyChanged("appupdateflag");
            }
        }

        private string m_colorcode = "";
        public string colorcode
        {
            get { return m_colorcode; }
            set
            {
                m_colorcode = value;
                this.RaisePropertyChanged("colorcode");
            }
        }

        private string m_colorname = "";
        public string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                this.RaisePropertyChanged("colorname");
                // Raises a second notification under the name showcolorsize after the colorname
                // one; sizename does the same, so a change to either part is reported under that
                // shared name.
                this.RaisePropertyChanged("showcolorsize");
            }
        }

        private string m_sizecode = "";
        public string sizecode
        {
            get { return m_sizecode; }
            set
            {
                m_sizecode = value;
                this.RaisePropertyChanged("sizecode");
            }
        }

        private string m_sizename = "";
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

        private string m_colorgroupid = "";
        public string colorgroupid
        {
            get { return m_colorgroupid; }
            set
            {
                m_colorgroupid = value;
                this.RaisePropertyChanged("colorgroupid");
            }
        }

        private string m_sizegroupid = "";
        public string sizegroupid
        {
            get { return m_sizegroupid; }
            set
            {
                m_sizegroupid = value;
                this.RaisePropertyChanged("sizegroupid");
            }
        }

        private string m_cscode = "";
        public string cscode
        {
            get { return m_cscode; }
            set
            {
                m_cscode = value;
                this.RaisePropertyChanged("cscode");
            }
        }

        /// <summary>
        /// promotionflag starts at 1 while labelflag further down starts at 0; itempromotionflag is
        /// a separate non-nullable int starting at 0.
        /// </summary>
        private int? m_promotionflag = 1;
        public int? promotionflag
        {
            get { return m_promotionflag; }
            set
            {
                m_promotionflag = value;
                this.RaisePropertyChanged("promotionflag");
            }
        }

        /// <summary>
        /// Non-nullable decimal starting at 0, as is stock below; neither setter rejects negative
        /// values.
        /// </summary>
        private decimal m_initstorage = 0;
        public decimal initstorage
        {
            get { return m_initstorage; }
            set
            {
                m_initstorage = value;
                this.RaisePropertyChanged("initstorage");
            }
        }

        private string m_fabric = "";
        public string fabric
        {
            get { return m_fabric; }
            set
            {
                m_fabric = value;
                this.RaisePropertyChanged("fabric");
            }
        }

        private string m_lining = "";
        public string lining
        {
            get { return m_lining; }
            set
            {
                m_lining = value;
                this.RaisePropertyChanged("lining");
            }
        }

        private string m_component = "";
        public string component
        {
            get { return m_component; }
            set
            {
                m_component = value;
                this.RaisePropertyChanged("component");
            }
        }

        private string m_specid = "";
        public string specid
        {
            get { return m_specid; }
            set
            {
                m_specid = value;
                this.RaisePropertyChanged("specid");
            }
        }

        /// <summary>
        /// Declared without an access modifier, which in C# makes the field private, the same as
        /// the fields marked private.
        /// </summary>
        decimal m_stock = 0;
        public decimal stock
        {
            get { return m_stock; }
            set
            {
                m_stock = value;
                this.RaisePropertyChanged("stock");
            }
        }

        /// <summary>
        /// promotionprice starts at 0; promotionbegintime and promotionendtime start at
        /// DateTime.MinValue, and no setter checks that the begin time falls before the end time.
        /// </summary>
        private decimal? m_promotionprice = 0;
        public decimal? promotionprice
        {
            get { return m_promotionprice; }
            set
            {
                m_promotionprice = value;
                this.RaisePropertyChanged("promotionprice");
            }
        }

        private DateTime? m_promotionbegintime = default(DateTime);
        public DateTime? promotionbegintime
        {
            get { return m_promotionbegintime; }
            set
            {
                m_promotionbegintime = value;
                this.RaisePropertyChanged("promotionbegintime");
            }
        }

        private DateTime? m_promotionendtime = default(DateTime);
        public DateTime? promotionendtime
        {
            get { return m_promotionendtime; }
            set
            {
                m_promotionendtime = value;
                this.RaisePropertyChanged("promotionendtime");
            }
        }

        private int? m_labelflag=0;
        public int? labelflag
        {
            get { return m_labelflag; }
            set
            {
                m_labelflag = value;
                this.RaisePropertyChanged("labelflag");
            }
        }

        int m_itempromotionflag;
        public int itempromotionflag {
            get { return m_itempromotionflag; }
            set
            {
                m_itempromotionflag = value;
                this.RaisePropertyChanged("itempromotionflag");
            }
        }

        private string m_sendstatusinfo = "";
        public string sendstatusinfo
        {
            // The text is computed from m_sendstatus on every read rather than taken from a stored
            // value, so it always follows sendstatus; to change what is shown, set sendstatus.
            get {
                // Worked values: 0 reads "未提交" (not submitted), 1 reads "提交成功" (submitted
                // successfully), -1 reads "提交失败" (submission failed).
                switch (m_sendstatus)
                {
                    case 0:
                        return "未提交";
                    case 1:
                        return "提交成功";
                    case -1:
                        return "提交失败";
                    // Any status outside 0, 1 and -1, for example 2 or -5, is also shown as a
                    // failed submission.
                    default:
                        return "提交失败";
                }
            }
            set
            {
                m_sendstatusinfo = value;
                this.RaisePropertyChanged("sendstatusinfo");
            }
        }

        private string m_updaterecinfo = "";
        public string updaterecinfo
        {
            get { return m_updaterecinfo; }
            set
            {
                m_updaterecinfo = value;
                this.RaisePropertyChanged("updaterecinfo");
            }
        }

        /// <summary>
        /// Starts at 0, so a new record's sendstatusinfo reads "未提交".
        /// </summary>
        int m_sendstatus = 0;
        public int sendstatus
        {
            get { return m_sendstatus; }
            set
            {
                m_sendstatus = value;
                this.RaisePropertyChanged("sendstatus");
                // sendstatusinfo has no field of its own that changes here, so without this second
                // call anything watching that name would keep showing the text for the old status.
                this.RaisePropertyChanged("sendstatusinfo");
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue rather than null, as the other time fields do.
        /// </summary>
        DateTime? m_operatetime = default(DateTime);
        public DateTime? operatetime
        {
            get { return m_operatetime; }
            set
            {
                m_operatetime = value;
                this.RaisePropertyChanged("operatetime");
            }
        }
    }
}
