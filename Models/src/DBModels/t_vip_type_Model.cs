/*
 * Holds one member type row: discounts, point earning rules, an upgrade range, discount limits,
 * point-to-balance and point-as-cash settings, stored-value fields and bookkeeping columns. Each
 * property setter stores the value and raises PropertyChanged with its own name. No property reads
 * another, and nothing validates ranges or enforces the rules the summaries describe. Most numeric
 * fields start at 0, but pointtype, pointbase and salelimitmult start at 1 and point at 1m.
 */
using System;
namespace Models.DBModels
{
    /// <summary>
    /// 会员类型表

    /// </summary>
    [Serializable]
    public class t_vip_type_Model : NotificationObject
    {
        /// <summary>
        /// A public field, not a property, holding the text "name", which is the name of the name
        /// property. Being a field, it raises no change notification, so a later reassignment is
        /// not announced to any binding.
        /// </summary>
        public string ComboxShowTypeName = "name";

        #region 属性
        /// <summary>
        /// Raises PropertyChanged, so a bound selection marker updates when code toggles the flag
        /// rather than only when the user does.
        /// </summary>
        private bool m_IsSelected;
        /// <summary>
        /// 用于combobox选择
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
        /// <summary>
        /// id is an int, while typeid further down is a string, so the row carries two separate
        /// keys.
        /// </summary>
        private int m_id;
        /// <summary>
        /// id
        /// </summary>
        public int id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }
        private int m_spid;
        /// <summary>
        /// 商户id
        /// </summary>
        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }
        private int m_sid;
        /// <summary>
        /// 门店id
        /// </summary>
        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }
        private string m_code;
        /// <summary>
        /// 类型编号
        /// </summary>
        public string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                RaisePropertyChanged("code");
            }
        }
        private string m_name;
        /// <summary>
        /// 类型名称

        /// </summary>
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }
        /// <summary>
        /// Defaults to 0, the first code in its summary.
        /// </summary>
        private int m_prefetype;
        /// <summary>
        /// 0不优惠 1优惠
        /// </summary>
        public int prefetype
        {
            get { return m_prefetype; }
            set
            {
                m_prefetype = value;
                RaisePropertyChanged("prefetype");
            }
        }
        /// <summary>
        /// discount, birthdiscount and vipdaydiscount are ints, so whatever scale they use holds no
        /// fractions; this class does not fix their unit.
        /// </summary>
        private int m_discount;
        /// <summary>
        /// 折扣
        /// </summary>
        public int discount
        {
            get { return m_discount; }
            set
            {
                m_discount = value;
                RaisePropertyChanged("discount");
            }
        }
        private int m_birthdiscount;
        /// <summary>
        /// 生日折扣

        /// </summary>
        public int birthdiscount
        {
            get { return m_birthdiscount; }
            set
            {
                m_birthdiscount = value;
                RaisePropertyChanged("birthdiscount");
            }
        }
        /// <summary>
        /// The point ratios are decimals alongside integer discounts, so a ratio such as 1.5 is
        /// held exactly while discounts are whole numbers.
        /// </summary>
        private decimal m_birthpointratio;
        /// <summary>
        /// 生日赠送积分比例
        /// </summary>
        public decimal birthpointratio
        {
            get { return m_birthpointratio; }
            set
            {
                m_birthpointratio = value;
                RaisePropertyChanged("birthpointratio");
            }
        }
        private int m_vipdaydiscount;
        /// <summary>
        /// 会员日折扣
        /// </summary>
        public int vipdaydiscount
        {
            get { return m_vipdaydiscount; }
            set
            {
                m_vipdaydiscount = value;
                RaisePropertyChanged("vipdaydiscount");
            }
        }
        private decimal m_vipdaypointratio;
        /// <summary>
        /// 会员日赠送积分比例

        /// </summary>
        public decimal vipdaypointratio
        {
            get { return m_vipdaypointratio; }
            set
            {
                m_vipdaypointratio = value;
                RaisePropertyChanged("vipdaypointratio");
            }
        }
        /// <summary>
        /// Starts at 0, which is the code its summary gives for awarding no points.
        /// </summary>
        private int m_pointflag = 0;
        /// <summary>
        /// 0不赠送积分 1按单笔 2按商品 3按小类 4按大类
        /// </summary>
        public int pointflag
        {
            get { return m_pointflag; }
            set
            {
                m_pointflag = value;
                RaisePropertyChanged("pointflag");
            }
        }
        /// <summary>
        /// Starts at 1, the first code in its summary; pointbase and point also start at 1, so a
        /// new instance carries a 1/1/1 setting rather than zeros.
        /// </summary>
        private int m_pointtype = 1;
        /// <summary>
        /// 积分类型1消费累积积分2消费累积赠钱3消费金额按比例赠送4每X送Y
        /// </summary>
        public int pointtype
        {
            get { return m_pointtype; }
            set
            {
                m_pointtype = value;
                RaisePropertyChanged("pointtype");
            }
        }
        private int m_pointbase = 1;
        /// <summary>
        /// 积分基准为1积分2金额

        /// </summary>
        public int pointbase
        {
            get { return m_pointbase; }
            set
            {
                m_pointbase = value;
                RaisePropertyChanged("pointbase");
            }
        }
        /// <summary>
        /// The m suffix makes the literal a decimal, matching the property type.
        /// </summary>
        private decimal m_point = 1m;
        /// <summary>
        /// 积分
        /// </summary>
        public decimal point
        {
            get { return m_point; }
            set
            {
                m_point = value;
                RaisePropertyChanged("point");
            }
        }
        /// <summary>
        /// Defaults to 0, which is neither card code listed in the summary.
        /// </summary>
        private int m_cardtype;
        /// <summary>
        /// 卡类别1积分卡2储值卡
        /// </summary>
        public int cardtype
        {
            get { return m_cardtype; }
            set
            {
                m_cardtype = value;
                RaisePropertyChanged("cardtype");
            }
        }
        /// <summary>
        /// A sale threshold that starts at 0; this class never compares it with any sale amount.
        /// </summary>
        private decimal m_salemoney;
        /// <summary>
        /// 单笔销售金额达到多少才赠送积分
        /// </summary>
        public decimal salemoney
        {
            get { return m_salemoney; }
            set
            {
                m_salemoney = value;
                RaisePropertyChanged("salemoney");
            }
        }
        private int m_autoupdate;
        /// <summary>
        /// 0不自动升级1自动升级
        /// </summary>
        public int autoupdate
        {
            get { return m_autoupdate; }
            set
            {
                m_autoupdate = value;
                RaisePropertyChanged("autoupdate");
            }
        }
        private int m_autouptype;
        /// <summary>
        /// 升级方式1积分升级2金额升级
        /// </summary>
        public int autouptype
        {
            get { return m_autouptype; }
            set
            {
                m_autouptype = value;
                RaisePropertyChanged("autouptype");
            }
        }
        /// <summary>
        /// beginpoint and endpoint bound the upgrade range. Both start at 0, and nothing here keeps
        /// beginpoint at or below endpoint.
        /// </summary>
        private decimal m_beginpoint;
        /// <summary>
        /// 下限
        /// </summary>
        public decimal beginpoint
        {
            get { return m_beginpoint; }
            set
            {
                m_beginpoint = value;
                RaisePropertyChanged("beginpoint");
            }
        }
        private decimal m_endpoint;
        /// <summary>
        /// 上限
        /// </summary>
        public decimal endpoint
        {
            get { return m_endpoint; }

            set
            {
                m_endpoint = value;
                RaisePropertyChanged("endpoint");
            }
        }
        /// <summary>
        /// Defaults to 0, the regular-mode code in its summary; per the summaries, jsgetpointratio
        /// belongs to code 1.
        /// </summary>
        private int m_jsgetpointfalg;
        /// <summary>
        /// 0按常规方式积分1按结算方式积分
        /// </summary>
        public int jsgetpointfalg
        {
            get { return m_jsgetpointfalg; }
            set
            {
                m_jsgetpointfalg = value;
                RaisePropertyChanged("jsgetpointfalg");
            }
        }
        private decimal m_jsgetpointratio;
        /// <summary>
        /// 按结算方式赠送的积分比例
        /// </summary>
        public decimal jsgetpointratio
        {
            get { return m_jsgetpointratio; }
            set
            {
                m_jsgetpointratio = value;
                RaisePropertyChanged("jsgetpointratio");
            }
        }
        /// <summary>
        /// salelimittype, salelimitset, salelimitamt and salelimitmult together describe one
        /// discount limit. All start at 0 except salelimitmult, and this class checks no
        /// combination of them.
        /// </summary>
        private int m_salelimittype;
        /// <summary>
        /// 折扣销售时是否有限制, 0不限制 1金额限制+按比例2不超过销售百分比+金额限制
        /// </summary>
        public int salelimittype
        {
            get { return m_salelimittype; }
            set
            {
                m_salelimittype = value;
                RaisePropertyChanged("salelimittype");
            }
        }
        private decimal m_salelimitset;
        /// <summary>
        /// 销售折扣限制值2不超过销售百分比
        /// </summary>
        public decimal salelimitset
        {
            get { return m_salelimitset; }
            set
            {
                m_salelimitset = value;
                RaisePropertyChanged("salelimitset");
            }
        }
        /// <summary>
        /// This flag governs trading potoamtusepoint points for potoamtgetmoney money; all three
        /// start at 0. Any per-point rate is left to the caller: for example, 100 points for 5
        /// gives 0.05 per point, while a potoamtusepoint of 0 leaves no rate to compute.
        /// </summary>
        private int m_potoamtfalg;
        /// <summary>
        /// 1是积分换余额功能使用0为不使用
        /// </summary>
        public int potoamtfalg
        {
            get { return m_potoamtfalg; }
            set
            {
                m_potoamtfalg = value;
                RaisePropertyChanged("potoamtfalg");
            }
        }
        private decimal m_potoamtusepoint;
        /// <summary>
        /// 使用积分换余额的积分
        /// </summary>
        public decimal potoamtusepoint
        {
            get { return m_potoamtusepoint; }
            set
            {
                m_potoamtusepoint = value;
                RaisePropertyChanged("potoamtusepoint");
            }
        }
        private decimal m_potoamtgetmoney;
        /// <summary>
        /// 使用积分换的余额
        /// </summary>
        public decimal potoamtgetmoney
        {
            get { return m_potoamtgetmoney; }
            set
            {

                m_potoamtgetmoney = value;
                RaisePropertyChanged("potoamtgetmoney");
            }
        }
        /// <summary>
        /// Defaults to 0, so a new instance reads as not enabled under its summary's codes.
        /// </summary>
        private int m_status = 0;
        /// <summary>
        /// 0未启用1启用
        /// </summary>
        public int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
            }
        }
        /// <summary>
        /// Nullable, unlike the times on the other row models, so an unset time here is null rather
        /// than DateTime.MinValue.
        /// </summary>
        private DateTime? m_createtime = null;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }
        private DateTime? m_updatetime = null;
        /// <summary>

        /// 更新时间
        /// </summary>
        public DateTime? updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }
        private string m_operid;
        /// <summary>
        /// 操作员id
        /// </summary>
        public string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                RaisePropertyChanged("operid");
            }
        }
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
                RaisePropertyChanged("opername");
            }
        }
        private string m_typeid;
        /// <summary>
        /// 在线会员中类型的登记

        /// </summary>
        public string typeid
        {
            get { return m_typeid; }
            set
            {
                m_typeid = value;
                RaisePropertyChanged("typeid");
            }
        }
        /// <summary>
        /// An int flag rather than a bool; nowmoney is stored beside it, but nothing here ties the
        /// balance to the flag.
        /// </summary>
        private int m_isvipmoney;
        /// <summary>
        /// 是否使用储值卡
        /// </summary>
        public int isvipmoney
        {
            get { return m_isvipmoney; }
            set
            {
                m_isvipmoney = value;
                RaisePropertyChanged("isvipmoney");
            }
        }
        private decimal m_nowmoney;
        /// <summary>
        /// 当前储值余额

        /// </summary>
        public decimal nowmoney
        {
            get { return m_nowmoney; }
            set
            {
                m_nowmoney = value;
                RaisePropertyChanged("nowmoney");
            }
        }
        private decimal m_salelimitamt;
        /// <summary>
        /// 折扣限制值计算方式为1按商品个数/订单货值时为金额限制值2按不超过折扣百分比时为最高可折扣金额
        /// </summary>
        public decimal salelimitamt
        {
            get { return m_salelimitamt; }
            set
            {
                m_salelimitamt = value;
                RaisePropertyChanged("salelimitamt");
            }
        }
        /// <summary>
        /// Whole days, starting at 0; its summary says only a value above 0 limits point validity.
        /// </summary>
        private int m_validdays;
        /// <summary>
        /// 自新会员登记开始计算此值大于0时积分在此时段内有效超过则积分不可使用
        /// </summary>
        public int validdays
        {
            get { return m_validdays; }
            set
            {
                m_validdays = value;
                RaisePropertyChanged("validdays");
            }
        }
        /// <summary>
        /// The summaries place usepointmin, usepoints and usepointtomoney under this flag. All four
        /// start at 0 and are only stored here.
        /// </summary>
        private int m_usepointflag;
        /// <summary>
        /// 1积分抵现功能使用 0积分抵现功能不使用
        /// </summary>
        public int usepointflag
        {
            get { return m_usepointflag; }
            set
            {
                m_usepointflag = value;
                RaisePropertyChanged("usepointflag");
            }
        }
        private decimal m_usepointmin;
        /// <summary>
        /// 使用积分的下限值积分大于此值才可以使用
        /// </summary>
        public decimal usepointmin
        {
            get { return m_usepointmin; }
            set
            {
                m_usepointmin = value;
                RaisePropertyChanged("usepointmin");
            }
        }
        private decimal m_usepoints;
        /// <summary>
        /// 使用积分进行抵现的积分使用积分不能超过此值
        /// </summary>
        public decimal usepoints
        {
            get { return m_usepoints; }
            set
            {
                m_usepoints = value;
                RaisePropertyChanged("usepoints");
            }
        }
        private decimal m_usepointtomoney;
        /// <summary>
        /// 积分抵现积分转化的现金为多少元
        /// </summary>
        public decimal usepointtomoney
        {
            get { return m_usepointtomoney; }
            set
            {
                m_usepointtomoney = value;
                RaisePropertyChanged("usepointtomoney");
            }
        }

        /// <summary>
        /// Defaults to 1, while the other limit fields start at 0.
        /// </summary>
        private int m_salelimitmult = 1;
        /// <summary>
        /// 折扣限制值计算方式1按商品个数2按不超过折扣百分3时为金额

        /// </summary>
        public int salelimitmult
        {
            get { return m_salelimitmult; }
            set
            {
                m_salelimitmult = value;
                RaisePropertyChanged("salelimitmult");
            }
        }
        #endregion
    }
}
