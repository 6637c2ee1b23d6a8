/*
 * Holds one store-level product row as a change-notifying object. It carries a store id (sid)
 * alongside spid and productid and repeats the product model's price, discount, flag and
 * stock-limit fields. Each setter stores its backing field and then calls the inherited
 * RaisePropertyChanged with the matching property name. Unlike t_bi_product_Model, every numeric
 * field here is a non-nullable value type with no initializer. A new instance therefore holds 0 in
 * each number, null in each string, and DateTime.MinValue in both timestamps. No property is
 * derived from another and no setter announces a second name.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_bi_product_store
    /// </summary>
    [System.Serializable]
    public class t_bi_product_store_Model : NotificationObject
    {

        #region 自增ID

        /// <summary>
        /// No initializer, so an instance that has not been filled reports id 0.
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

        #region 门店编码

        /// <summary>
        /// A non-nullable int. There is no null state, and 0 is what an unassigned row reports.
        /// </summary>
        private int m_sid;
        /// <summary>
        /// 门店编码
        /// </summary>
        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                this.RaisePropertyChanged("sid");
            }
        }
        #endregion

        #region 供应商ID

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

        #region 商品编码

        /// <summary>
        /// No initializer, so this string starts as null here, whereas the product model starts its
        /// productid as an empty string. Callers comparing the two must allow for that.
        /// </summary>
        private string m_productid;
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

        #region 销售方式

        /// <summary>
        /// Starts at 0, while the product model starts selltype at 1, so a row built without
        /// copying values differs from a new product.
        /// </summary>
        private int m_selltype;
        /// <summary>
        /// 销售方式
        /// </summary>
        public int selltype
        {
            get { return m_selltype; }
            set
            {
                m_selltype = value;
                this.RaisePropertyChanged("selltype");
            }
        }
        #endregion

        #region 毛利率(整数百分比)

        /// <summary>
        /// Non-nullable here but decimal? in the product model. Copying a product's joinrate into
        /// this field needs an explicit conversion or a null fallback, since decimal? does not
        /// convert implicitly to decimal.
        /// </summary>
        private decimal m_joinrate;
        /// <summary>
        /// 毛利率(整数百分比)
        /// </summary>
        public decimal joinrate
        {
            get { return m_joinrate; }
            set
            {
                m_joinrate = value;
                this.RaisePropertyChanged("joinrate");
            }
        }
        #endregion

        #region 抵扣方式

        private int m_deducttype;
        /// <summary>
        /// 抵扣方式
        /// </summary>
        public int deducttype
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

        /// <summary>
        /// deducttype and deductvalue are stored independently; neither setter reads the other.
        /// </summary>
        private decimal m_deductvalue;
        /// <summary>
        /// 抵扣值
        /// </summary>
        public decimal deductvalue
        {
            get { return m_deductvalue; }
            set
            {
                m_deductvalue = value;
                this.RaisePropertyChanged("deductvalue");
            }
        }
        #endregion

        #region 进货价

        /// <summary>
        /// Raises only its own name. This class has no grossrate, so no margin notification follows
        /// a cost change.
        /// </summary>
        private decimal m_inprice;
        /// <summary>
        /// 进货价
        /// </summary>
        public decimal inprice
        {
            get { return m_inprice; }
            set
            {
                m_inprice = value;
                this.RaisePropertyChanged("inprice");
            }
        }
        #endregion

        #region 零售价(销售价)

        /// <summary>
        /// Like inprice, it raises just its own name.
        /// </summary>
        private decimal m_sellprice;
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
            }
        }
        #endregion

        #region 最小零售价

        /// <summary>
        /// Starts at 0. No ordering against sellprice is enforced.
        /// </summary>
        private decimal m_minsellprice;
        /// <summary>
        /// 最小零售价
        /// </summary>
        public decimal minsellprice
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
        /// mprice1 to mprice3 and pfprice1 to pfprice3 are non-nullable and start at 0, so null
        /// prices from the product model must be mapped to a number before assignment.
        /// </summary>
        private decimal m_mprice1;
        /// <summary>
        /// 会员价1
        /// </summary>
        public decimal mprice1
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

        private decimal m_mprice2;
        /// <summary>
        /// 会员价2
        /// </summary>
        public decimal mprice2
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

        private decimal m_mprice3;
        /// <summary>
        /// 会员价3
        /// </summary>
        public decimal mprice3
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

        private decimal m_pfprice1;
        /// <summary>
        /// 批发价1
        /// </summary>
        public decimal pfprice1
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

        private decimal m_pfprice2;
        /// <summary>
        /// 批发价2
        /// </summary>
        public decimal pfprice2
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

        private decimal m_pfprice3;
        /// <summary>
        /// 批发价3
        /// </summary>
        public decimal pfprice3
        {
            get { return m_pfprice3; }
            set
            {
                m_pfprice3 = value;
                this.RaisePropertyChanged("pfprice3");
            }
        }
        #endregion

        #region 配送价

        /// <summary>
        /// A non-nullable decimal. This class has no pstype, so the amount-or-ratio reading is not
        /// stored alongside it.
        /// </summary>
        private decimal m_psprice;
        /// <summary>
        /// 配送价
        /// </summary>
        public decimal psprice
        {
            get { return m_psprice; }
            set
            {
                m_psprice = value;
                this.RaisePropertyChanged("psprice");
            }
        }
        #endregion

        #region 销售状态

        /// <summary>
        /// Starts at 0, while the product model starts sellflag at 1.
        /// </summary>
        private int m_sellflag;
        /// <summary>
        /// 销售状态
        /// </summary>
        public int sellflag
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

        private int m_changepriceflag;
        /// <summary>
        /// 改价标志
        /// </summary>
        public int changepriceflag
        {
            get { return m_changepriceflag; }
            set
            {
                m_changepriceflag = value;
                this.RaisePropertyChanged("changepriceflag");
            }
        }
        #endregion

        #region 折扣标志

        /// <summary>
        /// Like the other flags here, a plain int with no check on its range.
        /// </summary>
        private int m_dscflag;
        /// <summary>
        /// 折扣标志
        /// </summary>
        public int dscflag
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

        private int m_presentflag;
        /// <summary>
        /// 赠送标志
        /// </summary>
        public int presentflag
        {
            get { return m_presentflag; }
            set
            {
                m_presentflag = value;
                this.RaisePropertyChanged("presentflag");
            }
        }
        #endregion

        #region 控制库存标志

        /// <summary>
        /// Starts at 0, while the product model starts stockflag at 1.
        /// </summary>
        private int m_stockflag;
        /// <summary>
        /// 控制库存标志
        /// </summary>
        public int stockflag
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
        /// maxstock and minstock both start at 0, and nothing checks that maxstock is at least
        /// minstock.
        /// </summary>
        private decimal m_maxstock;
        /// <summary>
        /// 最大库存
        /// </summary>
        public decimal maxstock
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

        private decimal m_minstock;
        /// <summary>
        /// 最小库存
        /// </summary>
        public decimal minstock
        {
            get { return m_minstock; }
            set
            {
                m_minstock = value;
                this.RaisePropertyChanged("minstock");
            }
        }
        #endregion

        #region 状态

        /// <summary>
        /// Starts at 0, while the product model starts status at 1.
        /// </summary>
        private int m_status;
        /// <summary>
        /// 状态
        /// </summary>
        public int status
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
        /// A non-nullable DateTime starting at DateTime.MinValue. That value is the only way to
        /// tell that no time has been assigned.
        /// </summary>
        private DateTime m_createtime = default(DateTime);
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime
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
        /// Same starting value as createtime. Nothing updates it automatically.
        /// </summary>
        private DateTime m_updatetime = default(DateTime);
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime updatetime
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

        /// <summary>
        /// operid and opername have no initializer and start as null.
        /// </summary>
        private string m_operid;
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

        private string m_opername;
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

    }
}
