/*
 * Holds one product as a change-notifying data object. Every property keeps a private backing
 * field, and its setter stores the new value and then calls the inherited RaisePropertyChanged
 * with the property name as a string literal. Most properties are plain storage whose field
 * initializer sets the starting value, so a new instance starts with empty strings, zero prices
 * and preset flags rather than nulls. Two values are derived rather than stored: pricetypedesc
 * maps pricetype to a label, and grossrate computes a margin from sellprice and inprice. The
 * setters of those inputs also raise the derived name so listeners re-read it. Several list
 * properties start empty and carry related colour, size, barcode and packaging rows alongside the
 * product.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// Marked [Serializable]. Field-based serializers work on the m_ backing fields, so renaming a
    /// field changes the serialized shape even when the property name stays the same.
    /// </summary>
    [System.Serializable]
    public class t_bi_product_Model : NotificationObject
    {
        #region 选择对象
        /// <summary>
        /// No initializer, so a new instance starts unselected. The property is virtual, like
        /// ImportErrInfo, appupdateflag and three of the lists below, so a subclass may override
        /// the accessor. An override that does not call the base setter loses the notification.
        /// </summary>
        private bool m_IsSelected;
        /// <summary>
        /// 选择对象
        /// </summary>
        public virtual bool IsSelected
        {
            // Plain read of the field, with no lazy loading or computation.
            get { return m_IsSelected; }
            set
            {
                // The field is written before the notification, so a handler that reads IsSelected
                // during the event already sees the new value. Every setter in this class keeps
                // that order. None of them compares old and new values first, so assigning the
                // same value still raises a notification.
                m_IsSelected = value;
                // The name is passed as a string literal, not nameof. Renaming the property
                // without editing this string would leave listeners waiting on the old name; the
                // same holds for every setter here.
                this.RaisePropertyChanged("IsSelected");
            }
        }
        #endregion
        #region Excel中导入失败提示
        /// <summary>
        /// Starts as an empty string rather than null, so callers can concatenate or test Length
        /// without a null check until someone assigns null.
        /// </summary>
        private string m_ImportErrInfo = "";
        /// <summary>
        /// Excel中导入失败提示
        /// </summary>
        public virtual string ImportErrInfo
        {
            get { return m_ImportErrInfo; }
            set
            {
                m_ImportErrInfo = value;
                this.RaisePropertyChanged("ImportErrInfo");
            }
        }
        #endregion
        #region 商品吊牌标签打印-宽度
        /// <summary>
        /// Starting value used until a caller assigns another. There is no range check, so zero or
        /// negative widths are stored as given.
        /// </summary>
        private int m_ProductTpWidth = 132;
        /// <summary>
        /// 商品吊牌标签打印-宽度
        /// </summary>
        public int ProductTpWidth
        {
            get { return m_ProductTpWidth; }
            set
            {
                m_ProductTpWidth = value;
                this.RaisePropertyChanged("ProductTpWidth");
            }
        }
        #endregion
        #region 商品吊牌标签打印-高度
        /// <summary>
        /// Starting value, stored unchecked like the width above.
        /// </summary>
        private int m_ProductTpHeight = 111;
        /// <summary>
        /// 商品吊牌标签打印-高度
        /// </summary>
        public int ProductTpHeight
        {
            get { return m_ProductTpHeight; }
            set
            {
                m_ProductTpHeight = value;
                this.RaisePropertyChanged("ProductTpHeight");
            }
        }
        #endregion
        #region 商品吊牌标签打印-字体大小
        /// <summary>
        /// Starts at 12. Any int, including zero or negative, is accepted without a check.
        /// </summary>
        private int m_iProductFontSize = 12;
        /// <summary>
        /// 商品吊牌标签打印-字体大小
        /// </summary>
        public int iProductFontSize
        {
            get { return m_iProductFontSize; }
            set
            {
                m_iProductFontSize = value;
                this.RaisePropertyChanged("iProductFontSize");
            }
        }
        #endregion
        #region 自增ID

        /// <summary>
        /// No initializer, so an instance that has not been filled from stored data reports id 0.
        /// </summary>
        private int m_id;
        /// <summary>
        /// 自增ID
        /// </summary>
        public int id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                this.RaisePropertyChanged("id");
            }
        }
        #endregion

        #region 商品编码

        /// <summary>
        /// This and the other string fields that follow start as empty strings, not null. Code that
        /// tests for a missing value must check for the empty string.
        /// </summary>
        private string m_productid = "";
        /// <summary>
        /// 商品编码
        /// </summary>
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                this.RaisePropertyChanged("productid");
            }
        }
        #endregion

        #region 供应商ID

        /// <summary>
        /// A non-nullable int, so it can never be null; an unassigned instance reports 0.
        /// </summary>
        private int m_spid;
        /// <summary>
        /// 供应商ID
        /// </summary>
        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                this.RaisePropertyChanged("spid");
            }
        }
        #endregion

        #region 商品代码

        /// <summary>
        /// Empty by default. Nothing here checks that the value is unique or non-empty.
        /// </summary>
        private string m_code = "";
        /// <summary>
        /// 商品代码
        /// </summary>
        public string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                this.RaisePropertyChanged("code");
            }
        }
        #endregion

        #region 条码

        /// <summary>
        /// Stored as entered, with no format or check-digit validation in this class.
        /// </summary>
        private string m_barcode = "";
        /// <summary>
        /// 条码
        /// </summary>
        public string barcode
        {
            get { return m_barcode; }
            set
            {
                m_barcode = value;
                this.RaisePropertyChanged("barcode");
            }
        }
        #endregion

        #region 商品名称

        private string m_name = "";
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                this.RaisePropertyChanged("name");
            }
        }
        #endregion

        #region 简短名称

        private string m_shortname = "";
        /// <summary>
        /// 简短名称
        /// </summary>
        public string shortname
        {
            get { return m_shortname; }
            set
            {
                m_shortname = value;
                this.RaisePropertyChanged("shortname");
            }
        }
        #endregion

        #region 助记符

        /// <summary>
        /// Stored independently of name. Nothing recomputes it when name changes.
        /// </summary>
        private string m_helpcode = "";
        /// <summary>
        /// 助记符
        /// </summary>
        public string helpcode
        {
            get { return m_helpcode; }
            set
            {
                m_helpcode = value;
                this.RaisePropertyChanged("helpcode");
            }
        }
        #endregion

        #region 规格

        private string m_size = "";
        /// <summary>
        /// 规格
        /// </summary>
        public string size
        {
            get { return m_size; }
            set
            {
                m_size = value;
                this.RaisePropertyChanged("size");
            }
        }
        #endregion

        #region 包装数量

        /// <summary>
        /// Starts at 1, not 0. Being decimal?, it can still be set to null, and nothing here
        /// rejects zero or negative values.
        /// </summary>
        private decimal? m_packagenum = 1;
        /// <summary>
        /// 包装数量
        /// </summary>
        public decimal? packagenum
        {
            get { return m_packagenum; }
            set
            {
                m_packagenum = value;
                this.RaisePropertyChanged("packagenum");
            }
        }
        #endregion

        #region 包装单位

        private string m_packageid = "";
        /// <summary>
        /// 包装单位
        /// </summary>
        public string packageid
        {
            get { return m_packageid; }
            set
            {
                m_packageid = value;
                this.RaisePropertyChanged("packageid");
            }
        }
        #endregion

        #region 分类

        /// <summary>
        /// Kept separately from typename below. Setting one does not update the other, so callers
        /// must assign both to keep them consistent.
        /// </summary>
        private string m_typeid = "";
        /// <summary>
        /// 分类
        /// </summary>
        public string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                this.RaisePropertyChanged("typeid");
            }
        }
        #endregion

        #region 分类名称

        private string m_typename = "";
        /// <summary>
        /// 分类名称
        /// </summary>
        public string typename
        {
            get { return m_typename; }
            set
            {
                m_typename = value;
                this.RaisePropertyChanged("typename");
            }
        }
        #endregion
        #region 单位

        private string m_unit = "";
        /// <summary>
        /// 单位
        /// </summary>
        public string unit
        {
            get { return m_unit; }
            set
            {
                m_unit = value;
                this.RaisePropertyChanged("unit");
            }
        }
        #endregion

        #region 品牌

        private string m_brandname = "";
        /// <summary>
        /// 品牌
        /// </summary>
        public string brandname
        {
            get { return m_brandname; }
            set
            {
                m_brandname = value;
                this.RaisePropertyChanged("brandname");
            }
        }
        #endregion

        #region 商品类型

        /// <summary>
        /// Starts at 1 and is nullable. Null is accepted and stored like any other value.
        /// </summary>
        private int? m_itemtype = 1;
        /// <summary>
        /// 商品类型
        /// </summary>
        public int? itemtype
        {
            get { return m_itemtype; }
            set
            {
                m_itemtype = value;
                this.RaisePropertyChanged("itemtype");
            }
        }
        #endregion

        #region 定价方式

        /// <summary>
        /// Starts at 1. That value matches no case in pricetypedesc, so a new product shows the
        /// default label.
        /// </summary>
        private int? m_pricetype = 1;
        /// <summary>
        /// 定价方式
        /// </summary>
        public int? pricetype
        {
            get { return m_pricetype; }
            set
            {
                m_pricetype = value;
                this.RaisePropertyChanged("pricetype");
                // pricetypedesc is computed from m_pricetype, so its notification is raised here
                // as well. Without this line, listeners would keep showing the old label after
                // pricetype changes.
                this.RaisePropertyChanged("pricetypedesc");
            }
        }
        #endregion

        #region 定价方式desc
        /// <summary>
        /// Written only by the pricetypedesc setter. The getter below builds its text from
        /// m_pricetype and does not read this field.
        /// </summary>
        private string m_pricetypedesc = "";
        /// <summary>
        /// 定价方式desc
        /// </summary>
        public string pricetypedesc
        {
            get
            {
                // Switching on an int?: a null pricetype matches no case and falls to default, as
                // do 1 and any code outside 2 to 7. For example, pricetype 3 returns the second
                // label, and pricetype 1 or null returns the default label.
                switch (m_pricetype)
                {
                    case 2: return "计重";      //计重商品
                    case 3: return "计份";      //计份商品
                    case 4: return "不定量";  //不定量
                    case 5: return "不定价";   //不定价
                    case 6: return "不定量+不定价";   //不定价不定量商品
                    case 7: return "不定金额(油品)";   //不定金额(油品)
                    default: return "普通商品";   //普通商品
                }
            }
            // Assigning stores into m_pricetypedesc and raises the notification, but the next get
            // still returns the label derived from pricetype.
            set
            {
                m_pricetypedesc = value;
                this.RaisePropertyChanged("pricetypedesc");
            }
        }
        #endregion

        #region 销售方式

        private int? m_selltype = 1;
        /// <summary>
        /// 销售方式
        /// </summary>
        public int? selltype
        {
            get { return m_selltype; }
            set
            {
                m_selltype = value;
                this.RaisePropertyChanged("selltype");
            }
        }
        #endregion

        #region 商品状态

        /// <summary>
        /// Starts at 0, unlike selltype and most other flags here, which start at 1.
        /// </summary>
        private int? m_itemstatus = 0;
        /// <summary>
        /// 商品状态
        /// </summary>
        public int? itemstatus
        {
            get { return m_itemstatus; }
            set
            {
                m_itemstatus = value;
                this.RaisePropertyChanged("itemstatus");
            }
        }
        #endregion

        #region 毛利率(整数百分比)

        /// <summary>
        /// The only price-like field that starts as null rather than 0. Readers must handle the
        /// null case. grossrate below does not use this field.
        /// </summary>
        private decimal? m_joinrate = null;
        /// <summary>
        /// 毛利率(整数百分比)
        /// </summary>
        public decimal? joinrate
        {
            get { return m_joinrate; }
            set
            {
                m_joinrate = value;
                this.RaisePropertyChanged("joinrate");
            }
        }
        #endregion

        #region 进货价

        /// <summary>
        /// inprice is nullable while sellprice is not. grossrate treats a null inprice and a zero
        /// inprice the same way.
        /// </summary>
        private decimal? m_inprice = 0.0m;
        /// <summary>
        /// 进货价
        /// </summary>
        public decimal? inprice
        {
            get { return m_inprice; }
            set
            {
                m_inprice = value;
                this.RaisePropertyChanged("inprice");
                // grossrate is derived from inprice, so its notification follows. Without it,
                // listeners would show a stale margin after a cost change.
                this.RaisePropertyChanged("grossrate");
            }
        }
        #endregion

        #region 零售价(销售价)

        /// <summary>
        /// Non-nullable, so grossrate can divide by it after checking only for zero.
        /// </summary>
        private decimal m_sellprice = 0.0m;
        /// <summary>
        /// 零售价(销售价)
        /// </summary>
        public decimal sellprice
        {
            get { return m_sellprice; }
            set
            {
                m_sellprice = value;
                this.RaisePropertyChanged("sellprice");
                // The same reasoning as in inprice: a price change alters the computed margin, so
                // grossrate is announced too.
                this.RaisePropertyChanged("grossrate");
            }
        }
        #endregion

        #region 最小零售价

        /// <summary>
        /// Starts at 0. Nothing here compares it with sellprice or enforces any order between the
        /// two.
        /// </summary>
        private decimal? m_minsellprice = 0.0m;
        /// <summary>
        /// 最小零售价
        /// </summary>
        public decimal? minsellprice
        {
            get { return m_minsellprice; }
            set
            {
                m_minsellprice = value;
                this.RaisePropertyChanged("minsellprice");
            }
        }
        #endregion
        #region 会员价1

        /// <summary>
        /// mprice1 to mprice3 and pfprice1 to pfprice3 are independent nullable decimals that start
        /// at 0. No rule ties them to sellprice or to each other.
        /// </summary>
        private decimal? m_mprice1 = 0.0m;
        /// <summary>
        /// 会员价1
        /// </summary>
        public decimal? mprice1
        {
            get { return m_mprice1; }
            set
            {
                m_mprice1 = value;
                this.RaisePropertyChanged("mprice1");
            }
        }
        #endregion

        #region 会员价2

        private decimal? m_mprice2 = 0.0m;
        /// <summary>
        /// 会员价2
        /// </summary>
        public decimal? mprice2
        {
            get { return m_mprice2; }
            set
            {
                m_mprice2 = value;
                this.RaisePropertyChanged("mprice2");
            }
        }
        #endregion

        #region 会员价3

        private decimal? m_mprice3 = 0.0m;
        /// <summary>
        /// 会员价3
        /// </summary>
        public decimal? mprice3
        {
            get { return m_mprice3; }
            set
            {
                m_mprice3 = value;
                this.RaisePropertyChanged("mprice3");
            }
        }
        #endregion

        #region 批发价1

        private decimal? m_pfprice1 = 0.0m;
        /// <summary>
        /// 批发价1
        /// </summary>
        public decimal? pfprice1
        {
            get { return m_pfprice1; }
            set
            {
                m_pfprice1 = value;
                this.RaisePropertyChanged("pfprice1");
            }
        }
        #endregion

        #region 批发价2

        private decimal? m_pfprice2 = 0.0m;
        /// <summary>
        /// 批发价2
        /// </summary>
        public decimal? pfprice2
        {
            get { return m_pfprice2; }
            set
            {
                m_pfprice2 = value;
                this.RaisePropertyChanged("pfprice2");
            }
        }
        #endregion

        #region 批发价3

        private decimal? m_pfprice3 = 0.0m;
        /// <summary>
        /// 批发价3
        /// </summary>
        public decimal? pfprice3
        {
            get { return m_pfprice3; }
            set
            {
                m_pfprice3 = value;
                this.RaisePropertyChanged("pfprice3");
            }
        }
        #endregion
        #region 配送价类型（1金额2比例）

        /// <summary>
        /// Starts at 1. psprice below is stored as entered whichever type is selected; nothing in
        /// this class converts between the two readings.
        /// </summary>
        private int? m_pstype = 1;
        /// <summary>
        /// 配送价类型（1金额2比例）
        /// </summary>
        public int? pstype
        {
            get { return m_pstype; }
            set
            {
                m_pstype = value;
                this.RaisePropertyChanged("pstype");
            }
        }
        #endregion
        #region 配送价

        /// <summary>
        /// Plain storage. Its meaning depends on pstype, but no code here applies pstype to it.
        /// </summary>
        private decimal? m_psprice = 0.0m;
        /// <summary>
        /// 配送价
        /// </summary>
        public decimal? psprice
        {
            get { return m_psprice; }
            set
            {
                m_psprice = value;
                this.RaisePropertyChanged("psprice");
            }
        }
        #endregion
        #region 产地

        private string m_home = "";
        /// <summary>
        /// 产地
        /// </summary>
        public string home
        {
            get { return m_home; }
            set
            {
                m_home = value;
                this.RaisePropertyChanged("home");
            }
        }
        #endregion

        #region 控制库存标志
        /// <summary>
        /// Starts at 1, so a new product has this flag set unless a caller clears it.
        /// </summary>
        private int? m_stockflag = 1;

        /// <summary>
        /// 控制库存标志
        /// </summary>
        public int? stockflag
        {
            get { return m_stockflag; }
            set
            {
                m_stockflag = value;
                this.RaisePropertyChanged("stockflag");
            }
        }
        #endregion

        #region 最大库存

        /// <summary>
        /// maxstock and minstock both start at 0. Nothing checks that maxstock is at least
        /// minstock.
        /// </summary>
        private decimal? m_maxstock = 0.0m;
        /// <summary>
        /// 最大库存
        /// </summary>
        public decimal? maxstock
        {
            get { return m_maxstock; }
            set
            {
                m_maxstock = value;
                this.RaisePropertyChanged("maxstock");
            }
        }
        #endregion

        #region 最小库存

        private decimal? m_minstock = 0.0m;
        /// <summary>
        /// 最小库存
        /// </summary>
        public decimal? minstock
        {
            get { return m_minstock; }
            set
            {
                m_minstock = value;
                this.RaisePropertyChanged("minstock");
            }
        }
        #endregion

        #region 积分标志

        /// <summary>
        /// A non-nullable int starting at 1, while pointtype and pointbase next to it are int?
        /// starting at 0. Code copying between them must handle that difference.
        /// </summary>
        private int m_pointflag = 1;
        /// <summary>
        /// 积分标志
        /// </summary>
        public int pointflag
        {
            get { return m_pointflag; }
            set
            {
                m_pointflag = value;
                this.RaisePropertyChanged("pointflag");
            }
        }
        #endregion

        #region 积分类型

        private int? m_pointtype = 0;
        /// <summary>
        /// 积分类型
        /// </summary>
        public int? pointtype
        {
            get { return m_pointtype; }
            set
            {
                m_pointtype = value;
                this.RaisePropertyChanged("pointtype");
            }
        }
        #endregion

        #region 赠送积分基数

        /// <summary>
        /// Nullable, with no check against zero. Any division by this value happens outside this
        /// class.
        /// </summary>
        private int? m_pointbase = 0;
        /// <summary>
        /// 赠送积分基数
        /// </summary>
        public int? pointbase
        {
            get { return m_pointbase; }
            set
            {
                m_pointbase = value;
                this.RaisePropertyChanged("pointbase");
            }
        }
        #endregion

        #region 赠送积分值

        /// <summary>
        /// Starts at 0 and may be set to null.
        /// </summary>
        private decimal? m_point = 0.0m;
        /// <summary>
        /// 赠送积分值
        /// </summary>
        public decimal? point
        {
            get { return m_point; }
            set
            {
                m_point = value;
                this.RaisePropertyChanged("point");
            }
        }
        #endregion

        #region 商品有效期

        /// <summary>
        /// Starts at 0. Nothing here derives an expiry date from it.
        /// </summary>
        private int? m_validday = 0;
        /// <summary>
        /// 商品有效期
        /// </summary>
        public int? validday
        {
            get { return m_validday; }
            set
            {
                m_validday = value;
                this.RaisePropertyChanged("validday");
            }
        }
        #endregion

        #region 抵扣方式

        /// <summary>
        /// deducttype and deductvalue are stored separately. Neither setter reads or adjusts the
        /// other.
        /// </summary>
        private int? m_deducttype = 0;
        /// <summary>
        /// 抵扣方式
        /// </summary>
        public int? deducttype
        {
            get { return m_deducttype; }
            set
            {
                m_deducttype = value;
                this.RaisePropertyChanged("deducttype");
            }
        }
        #endregion

        #region 抵扣值

        private decimal? m_deductvalue = 0.0m;
        /// <summary>
        /// 抵扣值
        /// </summary>
        public decimal? deductvalue
        {
            get { return m_deductvalue; }
            set
            {
                m_deductvalue = value;
                this.RaisePropertyChanged("deductvalue");
            }
        }
        #endregion

        #region 销售状态

        /// <summary>
        /// Starts at 1, while changepriceflag, colorsizeflag, dscflag and presentflag below start
        /// at 0.
        /// </summary>
        private int? m_sellflag = 1;
        /// <summary>
        /// 销售状态
        /// </summary>
        public int? sellflag
        {
            get { return m_sellflag; }
            set
            {
                m_sellflag = value;
                this.RaisePropertyChanged("sellflag");
            }
        }
        #endregion

        #region 改价标志

        private int? m_changepriceflag = 0;
        /// <summary>
        /// 改价标志
        /// </summary>
        public int? changepriceflag
        {
            get { return m_changepriceflag; }
            set
            {
                m_changepriceflag = value;
                this.RaisePropertyChanged("changepriceflag");
            }
        }
        #endregion

        #region 多规格标志

        /// <summary>
        /// Stored on its own. It does not clear or fill the colour and size lists below when
        /// changed.
        /// </summary>
        private int? m_colorsizeflag = 0;
        /// <summary>
        /// 多规格标志
        /// </summary>
        public int? colorsizeflag
        {
            get { return m_colorsizeflag; }
            set
            {
                m_colorsizeflag = value;
                this.RaisePropertyChanged("colorsizeflag");
            }
        }
        #endregion

        #region 折扣标志

        private int? m_dscflag = 0;
        /// <summary>
        /// 折扣标志
        /// </summary>
        public int? dscflag
        {
            get { return m_dscflag; }
            set
            {
                m_dscflag = value;
                this.RaisePropertyChanged("dscflag");
            }
        }
        #endregion

        #region 赠送标志

        private int? m_presentflag = 0;
        /// <summary>
        /// 赠送标志
        /// </summary>
        public int? presentflag
        {
            get { return m_presentflag; }
            set
            {
                m_presentflag = value;
                this.RaisePropertyChanged("presentflag");
            }
        }
        #endregion

        #region 供应商编码

        /// <summary>
        /// Starts as the string "0", not empty, and vendorname starts with a fixed label. A new
        /// product therefore carries a non-empty vendor pair from construction.
        /// </summary>
        private string m_vendorid = "0";
        /// <summary>
        /// 供应商编码
        /// </summary>
        public string vendorid
        {
            get { return m_vendorid; }
            set
            {
                m_vendorid = value;
                this.RaisePropertyChanged("vendorid");
            }
        }
        #endregion

        #region 供应商名称

        /// <summary>
        /// A literal starting value. It is not looked up from vendorid.
        /// </summary>
        private string m_vendorname = "店内自采";
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string vendorname
        {
            get { return m_vendorname; }
            set
            {
                m_vendorname = value;
                this.RaisePropertyChanged("vendorname");
            }
        }
        #endregion

        #region 商品图片URL

        private string m_imageurl = "";
        /// <summary>
        /// 商品图片URL
        /// </summary>
        public string imageurl
        {
            get { return m_imageurl; }
            set
            {
                m_imageurl = value;
                this.RaisePropertyChanged("imageurl");
            }
        }
        #endregion

        #region 状态

        /// <summary>
        /// Starts at 1 and may be set to null.
        /// </summary>
        private int? m_status = 1;
        /// <summary>
        /// 状态
        /// </summary>
        public int? status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                this.RaisePropertyChanged("status");
            }
        }
        #endregion

        #region 创建时间

        /// <summary>
        /// default(DateTime) is DateTime.MinValue, so createtime starts with HasValue true rather
        /// than null. A check for a time that has not been set must compare against
        /// DateTime.MinValue, not null.
        /// </summary>
        private DateTime? m_createtime = default(DateTime);
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                this.RaisePropertyChanged("createtime");
            }
        }
        #endregion

        #region 最后修改时间

        /// <summary>
        /// Starts at DateTime.MinValue for the same reason as createtime. Nothing here sets it
        /// automatically when other properties change.
        /// </summary>
        private DateTime? m_updatetime = default(DateTime);
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime? updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                this.RaisePropertyChanged("updatetime");
            }
        }
        #endregion

        #region 操作员ID

        private string m_operid = "";
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                this.RaisePropertyChanged("operid");
            }
        }
        #endregion

        #region 操作员名称

        private string m_opername = "";
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                this.RaisePropertyChanged("opername");
            }
        }
        #endregion

        #region 广告标记
        /// <summary>
        /// No initializer, so it starts at 0. It is virtual like IsSelected.
        /// </summary>
        private int m_appupdateflag;
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set
            {
                m_appupdateflag = value;
                this.RaisePropertyChanged("appupdateflag");
            }
        }
        #endregion

        #region 尺寸
        /// <summary>
        /// Starts as an empty List&lt;object&gt;. Adding or removing items changes the list in
        /// place and raises nothing, because only the setter calls RaisePropertyChanged. Assign a
        /// new list to notify listeners.
        /// </summary>
        private System.Collections.Generic.List<object> m_sizedata = new System.Collections.Generic.List<object>();
        public virtual System.Collections.Generic.List<object> sizedata
        {
            get { return m_sizedata; }
            set
            {
                // Stores the reference the caller passes, so both sides share the same list
                // afterwards; assigning null makes the getter return null.
                m_sizedata = value;
                this.RaisePropertyChanged("sizedata");
            }
        }
        #endregion
        #region 包装规格
        /// <summary>
        /// Same pattern as sizedata: starts empty, in-place edits are silent, and only replacing
        /// the list notifies.
        /// </summary>
        private System.Collections.Generic.List<object> m_packpage = new System.Collections.Generic.List<object>();
        public virtual System.Collections.Generic.List<object> packpage
        {
            get { return m_packpage; }
            set
            {
                m_packpage = value;
                this.RaisePropertyChanged("packpage");
            }
        }
        #endregion
        /// <summary>
        /// Untyped and empty at start. Item types are decided by whoever fills it, so readers must
        /// cast.
        /// </summary>
        private System.Collections.Generic.List<object> m_codes = new System.Collections.Generic.List<object>();

        public virtual System.Collections.Generic.List<object> codes
        {
            get { return m_codes; }
            set
            {
                m_codes = value;
                this.RaisePropertyChanged("codes");
            }
        }

        /// <summary>
        /// t_bi_color    颜色
        /// </summary>

        #region  颜色code
        private string m_colorcode = "";

        /// <summary>
        /// 颜色code
        /// </summary>
        public string colorcode
        {
            // Stored separately from colorname. Setting the code does not raise showcolorsize;
            // only the name setters do.
            get { return m_colorcode; }
            set
            {
                m_colorcode = value;
                this.RaisePropertyChanged("colorcode");
            }
        }
        #endregion

        #region 颜色名称
        private string m_colorname = "";

        /// <summary>
        /// 颜色名称
        /// </summary>
        public string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                this.RaisePropertyChanged("colorname");
                // Also announces showcolorsize, so anything listening for that name re-reads it
                // when the colour name changes.
                this.RaisePropertyChanged("showcolorsize");
            }
        }
        #endregion

        /// <summary>
        /// t_bi_size 尺码表
        /// </summary>


        #region  尺码code
        private string m_sizecode = "";

        /// <summary>
        /// 尺码code
        /// </summary>
        public string sizecode
        {
            // Like colorcode, changing the code alone raises only its own name.
            get { return m_sizecode; }
            set
            {
                m_sizecode = value;
                this.RaisePropertyChanged("sizecode");
            }
        }
        #endregion

        #region 尺码名称
        private string m_sizename = "";

        /// <summary>
        /// 尺码名称
        /// </summary>
        public string sizename
        {
            get { return m_sizename; }
            set
            {
                m_sizename = value;
                this.RaisePropertyChanged("sizename");
                // Mirrors colorname: a size-name change also announces showcolorsize.
                this.RaisePropertyChanged("showcolorsize");
            }
        }
        #endregion

        /// <summary>
        /// t_bi_color_group
        /// </summary>
        #region  商品色号组ID
        private string m_colorgroupid = "";

        /// <summary>
        /// 商品色号组ID
        /// </summary>
        public string colorgroupid
        {
            // colorgroupid and sizegroupid are plain strings. Nothing here loads colorlist or
            // sizelist from them.
            get { return m_colorgroupid; }
            set
            {
                m_colorgroupid = value;
                this.RaisePropertyChanged("colorgroupid");
            }
        }
        #endregion

        #region  商品尺码组ID
        private string m_sizegroupid = "";

        /// <summary>
        /// 商品尺码组ID
        /// </summary>
        public string sizegroupid
        {
            get { return m_sizegroupid; }
            set
            {
                m_sizegroupid = value;
                this.RaisePropertyChanged("sizegroupid");
            }
        }
        #endregion

        /// <summary>
        /// colorsizelist, colorlist and sizelist are non-virtual, unlike sizedata and packpage.
        /// They start empty and notify only when replaced.
        /// </summary>
        private System.Collections.Generic.List<object> m_colorsizelist = new System.Collections.Generic.List<object>();

        public System.Collections.Generic.List<object> colorsizelist
        {
            get { return m_colorsizelist; }
            set
            {
                m_colorsizelist = value;
                this.RaisePropertyChanged("colorsizelist");
            }
        }

        private System.Collections.Generic.List<object> m_colorlist = new System.Collections.Generic.List<object>();

        public System.Collections.Generic.List<object> colorlist
        {
            get { return m_colorlist; }
            set
            {
                m_colorlist = value;
                this.RaisePropertyChanged("colorlist");
            }
        }

        private System.Collections.Generic.List<object> m_sizelist = new System.Collections.Generic.List<object>();

        public System.Collections.Generic.List<object> sizelist
        {
            get { return m_sizelist; }
            set
            {
                m_sizelist = value;
                this.RaisePropertyChanged("sizelist");
            }
        }
        /// <summary>
        /// Typed as ProductColorSizeModel rather than object. It starts empty and stays non-null
        /// unless a caller assigns null.
        /// </summary>
        private System.Collections.Generic.List<ProductColorSizeModel> m_recolorsizelist = new System.Collections.Generic.List<ProductColorSizeModel>();

        /// <summary>
        /// T_bi_product_colorsize(商品颜色尺码组合表)数据保存
        /// </summary>
        public System.Collections.Generic.List<ProductColorSizeModel> recolorsizelist
        {
            get { return m_recolorsizelist; }
            set
            {
                // Replacing the list is the only change that notifies; adding rows to the current
                // list raises nothing.
                m_recolorsizelist = value;
                this.RaisePropertyChanged("recolorsizelist");
            }
        }

        /// <summary>
        /// Typed barcode rows, kept apart from the single barcode string above. Nothing here keeps
        /// the two in step.
        /// </summary>
        private System.Collections.Generic.List<t_bi_product_barcode_Model> m_rebarcodelist = new System.Collections.Generic.List<t_bi_product_barcode_Model>();

        /// <summary>
        /// t_bi_product_barcode(产品附属条码表)数据保存
        /// </summary>
        public System.Collections.Generic.List<t_bi_product_barcode_Model> rebarcodelist
        {
            get { return m_rebarcodelist; }
            set
            {
                m_rebarcodelist = value;
                this.RaisePropertyChanged("rebarcodelist");
            }
        }

        /// <summary>
        /// Typed size rows, separate from the untyped sizedata and sizelist lists.
        /// </summary>
        private System.Collections.Generic.List<t_bi_product_size_Model> m_resizelist = new System.Collections.Generic.List<t_bi_product_size_Model>();

        /// <summary>
        /// t_bi_product_size(产品尺码表)数据保存
        /// </summary>
        public System.Collections.Generic.List<t_bi_product_size_Model> resizelist
        {
            get { return m_resizelist; }
            set
            {
                m_resizelist = value;
                this.RaisePropertyChanged("resizelist");
            }
        }

        #region 条码SKU码
        /// <summary>
        /// Has no access modifier, so the field is private by default like the others.
        /// </summary>
        string m_cscode = "";
        /// <summary>
        /// 条码SKU码
        /// </summary>
        public string cscode
        {
            get { return m_cscode; }
            // Written on one line but keeps the same order as every other setter: store, then
            // notify.
            set
            { m_cscode = value; this.RaisePropertyChanged("cscode"); }
        }
        #endregion


        #region 促销标志
        /// <summary>
        /// Starts at 1. It is a different field from itempromotionflag further down, which starts
        /// at 0.
        /// </summary>
        private int? m_promotionflag = 1;
        /// <summary>
        /// 促销标志
        /// </summary>
        public int? promotionflag
        {
            get { return m_promotionflag; }
            set
            {
                m_promotionflag = value;
                this.RaisePropertyChanged("promotionflag");
            }
        }
        #endregion

        #region 期初库存
        /// <summary>
        /// A non-nullable decimal starting at 0. Nothing links it to stock below.
        /// </summary>
        private decimal m_initstorage = 0.0m;
        /// <summary>
        /// 期初库存
        /// </summary>
        public decimal initstorage
        {
            get { return m_initstorage; }
            set
            {
                m_initstorage = value;
                this.RaisePropertyChanged("initstorage");
            }
        }
        #endregion

        #region 面料
        private string m_fabric = "";
        /// <summary>
        /// 面料
        /// </summary>
        public string fabric
        {
            get { return m_fabric; }
            set
            {
                m_fabric = value;
                this.RaisePropertyChanged("fabric");
            }
        }
        #endregion

        #region 里料
        private string m_lining = "";
        /// <summary>
        /// 里料
        /// </summary>
        public string lining
        {
            get { return m_lining; }
            set
            {
                m_lining = value;
                this.RaisePropertyChanged("lining");
            }
        }
        #endregion

        #region 成份
        private string m_component = "";
        /// <summary>
        /// 成份
        /// </summary>
        public string component
        {
            get { return m_component; }
            set
            {
                m_component = value;
                this.RaisePropertyChanged("component");
            }
        }
        #endregion

        #region 备注
        private string m_comment = "";
        /// <summary>
        /// 备注
        /// </summary>
        public string comment
        {
            get { return m_comment; }
            set
            {
                m_comment = value;
                this.RaisePropertyChanged("comment");
            }
        }
        #endregion

        #region 规格ID
        private string m_specid = "";
        /// <summary>
        /// 规格ID
        /// </summary>
        public string specid
        {
            get { return m_specid; }
            set
            {
                m_specid = value;
                this.RaisePropertyChanged("specid");
            }
        }
        #endregion

        #region 库存，只代表当前本地库存
        /// <summary>
        /// Plain storage. Nothing in this class adds to or subtracts from it.
        /// </summary>
        private decimal m_stock = 0.0m;
        /// <summary>
        /// 库存，只代表当前本地库存
        /// </summary>
        public decimal stock
        {
            get { return m_stock; }
            set
            {
                m_stock = value;
                this.RaisePropertyChanged("stock");
            }
        }
        #endregion

        #region 百度图片签名

        private string m_baiduimgsign = "";
        /// <summary>
        /// 百度图片签名
        /// </summary>
        public string baiduimgsign
        {
            get { return m_baiduimgsign; }
            // One-line setter with the same store-then-notify order.
            set { m_baiduimgsign = value; this.RaisePropertyChanged("baiduimgsign"); }
        }
        #endregion

        #region 毛利率，自动计算
        /// <summary>
        /// Written only by the setter. The getter recomputes the margin from prices on every read,
        /// so the stored value never reaches readers of grossrate.
        /// </summary>
        private decimal m_grossrate;
        /// <summary>
        /// 储存毛利率，自动计算
        /// </summary>
        public decimal grossrate
        {
            get
            {
                //算毛利率 = （(定价 - 成本）/定价) * 100
                if (m_sellprice == 0 || m_inprice == null || m_inprice == 0)
                {
                    // Reached when sellprice is 0, because the division below would throw
                    // DivideByZeroException for decimal. Also reached when inprice is null or 0,
                    // so a product with unknown or zero cost shows a margin of 0 rather than 100.
                    return 0;
                }

                // For example, sellprice 10 and inprice 8 give (10 - 8) / 10 * 100 = 20.00.
                // Sellprice 3 and inprice 2 give 33.333..., rounded to 33.33. Math.Round with two
                // places uses banker's rounding, so an exact midpoint such as 12.345 becomes
                // 12.34. A cost above the price gives a negative result: sellprice 8 and inprice
                // 10 give -25.00. Convert.ToDecimal unwraps the nullable inprice, which is
                // non-null once the guard above has passed.
                return Math.Round((m_sellprice - Convert.ToDecimal(m_inprice)) / m_sellprice * 100, 2);
            }
            set
            {
                // Stores into m_grossrate and notifies, but the next get still recomputes from
                // sellprice and inprice.
                m_grossrate = value;
                this.RaisePropertyChanged("grossrate");
            }
        }
        #endregion

        #region 促销价
        /// <summary>
        /// Starts at 0. Nothing here compares it with sellprice or checks the promotion window.
        /// </summary>
        private decimal? m_promotionprice = 0.0m;
        /// <summary>
        /// 促销价
        /// </summary>
        public decimal? promotionprice
        {
            get { return m_promotionprice; }
            set
            {
                m_promotionprice = value;
                this.RaisePropertyChanged("promotionprice");
            }
        }
        #endregion

        #region 促销价开始时间
        /// <summary>
        /// Starts at DateTime.MinValue, not null, like createtime.
        /// </summary>
        private DateTime? m_promotionbegintime = default(DateTime);
        /// <summary>
        /// 促销价开始时间
        /// </summary>
        public DateTime? promotionbegintime
        {
            get { return m_promotionbegintime; }
            set
            {
                m_promotionbegintime = value;
                this.RaisePropertyChanged("promotionbegintime");
            }
        }
        #endregion

        #region 促销价结束时间
        /// <summary>
        /// Same starting value as promotionbegintime. Nothing checks that the end time comes after
        /// the begin time.
        /// </summary>
        private DateTime? m_promotionendtime = default(DateTime);
        /// <summary>
        /// 促销价结束时间
        /// </summary>
        public DateTime? promotionendtime
        {
            get { return m_promotionendtime; }
            set
            {
                m_promotionendtime = value;
                this.RaisePropertyChanged("promotionendtime");
            }
        }
        #endregion

        #region 标签标志
        /// <summary>
        /// labelflag and cookflag below are nullable and start at 0.
        /// </summary>
        private int? m_labelflag = 0;
        /// <summary>
        /// 标签标志
        /// </summary>
        public int? labelflag
        {
            get { return m_labelflag; }
            set
            {
                m_labelflag = value;
                this.RaisePropertyChanged("labelflag");
            }
        }
        #endregion

        #region 加工标志
        private int? m_cookflag = 0;
        /// <summary>
        /// 加工标志
        /// </summary>
        public int? cookflag
        {
            get { return m_cookflag; }
            set
            {
                m_cookflag = value;
                this.RaisePropertyChanged("cookflag");
            }
        }
        #endregion

        #region 是否备注 0不备注商品 1备注商品
        /// <summary>
        /// No initializer, so it starts at 0. Values other than 0 and 1 are not rejected.
        /// </summary>
        private int m_memoflag;
        /// <summary>
        /// 是否备注 0不备注商品 1备注商品
        /// </summary>
        public int memoflag
        {
            get { return m_memoflag; }
            set
            {
                m_memoflag = value;
                this.RaisePropertyChanged("memoflag");
            }
        }
        #endregion

        #region 商品标签字体加粗标识
        /// <summary>
        /// A string rather than a bool, starting as "0". Readers must compare the text; any other
        /// string is stored as given.
        /// </summary>
        private string m_productFontBlod = "0";

        /// <summary>
        /// 商品标签字体加粗标识
        /// </summary>
        public string productFontBlod
        {
            get { return m_productFontBlod; }
            set
            {
                m_productFontBlod = value;
                this.RaisePropertyChanged("productFontBlod");
            }
        }
        #endregion
        #region 是否参与促销统计(0统计 1不统计)
        /// <summary>
        /// No initializer, so it starts at 0, the first of the two codes in its description. It is
        /// separate from promotionflag.
        /// </summary>
        private int m_itempromotionflag;
        /// <summary>
        /// 是否参与促销统计(0统计 1不统计)
        /// </summary>
        public int itempromotionflag
        {
            get { return m_itempromotionflag; }
            set
            {
                m_itempromotionflag = value;
                this.RaisePropertyChanged("itempromotionflag");
            }
        }
        #endregion

        #region 称皮重量
        /// <summary>
        /// A non-nullable decimal starting at 0, with no check against negative values.
        /// </summary>
        private decimal m_decoption1 = 0;
        /// <summary>
        /// 称皮重量
        /// </summary>
        public decimal decoption1
        {
            get { return m_decoption1; }
            set
            {
                m_decoption1 = value;
                this.RaisePropertyChanged("decoption1");
            }
        }
        #endregion

    }
}
