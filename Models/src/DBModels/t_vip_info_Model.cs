/*
 * Defines member records and the one-card subsidy data attached to them. t_vip_info_Model holds a
 * member's columns as notifying properties, with most strings starting empty and dates null. Two
 * of its setters do more than store: nowmoney captures its first value into orgnowmoney, and
 * cardstatus also announces the derived cardstatusWords. MemberInfoModel adds lookup and top-up
 * fields plus an oneCardCCSInfo reference, and computes onecardqty and onecardamt from that
 * reference, so replacing ccsinfo announces both. oneCardCCSInfo is a set of notifying properties
 * for subsidy quantity, used quantity and amounts.
 */
using System;
using System.Collections.Generic;

namespace Models.DBModels
{
	/// <summary>
	/// vip用户信息表模型数据
	/// </summary>
    [Serializable]
    public class t_vip_info_Model : NotificationObject 
    {
        /// <summary>
        /// String fields start as empty strings and the DateTime? fields as null, so an unloaded
        /// member reads blank text and no dates rather than null strings.
        /// </summary>
        private string m_ImportErrInfo = "";
        private int m_id;
        private int m_spid;
        private int m_sid;
        /// <summary>
        /// typeid starts as the string "0", not empty.
        /// </summary>
        private string m_typeid ="0";
        private string m_vipid = "";
        private string m_vipno = "";
        private string m_vipname = "";
        private string m_mobile = "";
        private string m_address = "";
        private string m_password = "";
        /// <summary>
        /// Nullable dates tell "not set" apart from a real date; readers must check HasValue before
        /// using them.
        /// </summary>
        private DateTime? m_birthday = null;
        private DateTime? m_birthdaylan = null;
        private string m_sex = "";
        private string m_idcardno = "";
        private string m_rfcardid = "";
        private string m_jscardid = "";
        private string m_wxopenid = "";
        private int m_validflag;
        private DateTime? m_validdate = null;
        private int m_overflag;
        /// <summary>
        /// Balances and points are decimal, so amounts like 0.1 are held exactly; only nowmoney has
        /// extra behaviour in its setter.
        /// </summary>
        private decimal m_overmoney;
        private decimal m_nowpoint;
        private decimal m_nowmoney;
        /// <summary>
        /// Null means no original balance has been captured yet; the nowmoney setter fills it on
        /// the first assignment.
        /// </summary>
        private decimal? m_orgnowmoney = null;
        private decimal m_alladdmoney;
        private decimal m_allsalemoney;
        private decimal m_pocketmoney;
        private DateTime? m_usedate = null;
        private DateTime? m_refunddate = null;
        private DateTime? m_lastsaledate = null;
        /// <summary>
        /// Defaults to 0, which cardstatusWords reports as 未发卡.
        /// </summary>
        private int m_cardstatus;
        private string m_memo = "";
        private int m_status;
        private string m_createid = "";
        private DateTime? m_createtime = null;
        private DateTime? m_updatetime = null;
        private string m_operid = "";
        private string m_opername = "";
        private string m_imageurl = "";
        /// <summary>
        /// The sale-limit fields are stored independently; no limit check or multiplication happens
        /// in this class.
        /// </summary>
        private int m_salelimittype;
        private decimal m_salelimitset;
        private int m_issuesid;
        private decimal m_salelimitamt;
        private int m_birthdaytype;
        /// <summary>
        /// Starts at 1 instead of 0, so when used as a multiplier it leaves an amount unchanged by
        /// default.
        /// </summary>
        private int m_salelimitmult = 1;
        private string m_extrainfos1 = "";
        private string m_extrainfos2 = "";
        private string m_extrainfos3 = "";
        private string m_extrainfos4 = "";
        private string m_extrainfos5 = "";
        private string m_extrainfos6 = "";
        private DateTime? m_extrainfodt1 = null;
        private DateTime? m_extrainfodt2 = null;
        private DateTime? m_extrainfodt3 = null;
        private DateTime? m_extrainfodt4 = null;

        #region 属性

        /// <summary>
        /// 导入VIP 错误信息
        /// </summary>
        public virtual string ImportErrInfo
        {
            get { return m_ImportErrInfo; }
            // Virtual, unlike most properties here, so a subclass may override it.
            set { m_ImportErrInfo = value; RaisePropertyChanged("ImportErrInfo"); }
        }
		/// <summary>
		/// 自动编号
		/// </summary>
		public int id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }
		/// <summary>
		/// 总店号
		/// </summary>
		public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }
		/// <summary>
		/// 门店号
		/// </summary>
		public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }
		/// <summary>
		/// vip类别号
		/// </summary>
		public string typeid
        {
            get { return m_typeid; }
            set { m_typeid = value; RaisePropertyChanged("typeid"); }
        }
		/// <summary>
		/// vip编码
		/// </summary>
		public string vipid
        {
            get { return m_vipid; }
            set { m_vipid = value; RaisePropertyChanged("vipid"); }
        }
		/// <summary>
		/// vip卡号
		/// </summary>
		public string vipno
        {
            get { return m_vipno; }
            set { m_vipno = value; RaisePropertyChanged("vipno"); }
        }
		/// <summary>
		/// 姓名
		/// </summary>
		public string vipname
        {
            get { return m_vipname; }
            set { m_vipname = value; RaisePropertyChanged("vipname"); }
        }
		/// <summary>
		/// 移动电话
		/// </summary>
		public string mobile
        {
            get { return m_mobile; }
            set { m_mobile = value; RaisePropertyChanged("mobile"); }
        }
		/// <summary>
		/// 联系地址
		/// </summary>
		public string address
        {
            get { return m_address; }
            set { m_address = value; RaisePropertyChanged("address"); }
        }
		/// <summary>
		/// 密码
		/// </summary>
		public string password
        {
            get { return m_password; }
            set { m_password = value; RaisePropertyChanged("password"); }
        }
		/// <summary>
		/// 出生日期
		/// </summary>
		public DateTime? birthday
        {
            get { return m_birthday; }
            set { m_birthday = value; RaisePropertyChanged("birthday"); }
        }
        /// <summary>
        /// 出生日期（阳历）
        /// </summary>
        public DateTime? birthdaylan
        {
            get { return m_birthdaylan; }
            set { m_birthdaylan = value; RaisePropertyChanged("birthdaylan"); }
        }
        /// <summary>
        /// 性别
        /// </summary>
        public string sex
        {
            get { return m_sex; }
            set { m_sex = value; RaisePropertyChanged("sex"); }
        }
		/// <summary>
		/// 身份证号码
		/// </summary>
		public string idcardno
        {
            get { return m_idcardno; }
            set { m_idcardno = value; RaisePropertyChanged("idcardno"); }
        }
		/// <summary>
		/// RFID射频号
		/// </summary>
		public string rfcardid
        {
            get { return m_rfcardid; }
            set { m_rfcardid = value; RaisePropertyChanged("rfcardid"); }
        }
		/// <summary>
		/// 指针芯片卡号
		/// </summary>
		public string jscardid
        {
            get { return m_jscardid; }
            set { m_jscardid = value; RaisePropertyChanged("jscardid"); }
        }
		/// <summary>
		/// 微信OPENID
		/// </summary>
		public string wxopenid
        {
            get { return m_wxopenid; }
            set { m_wxopenid = value; RaisePropertyChanged("wxopenid"); }
        }
		/// <summary>
		/// 开卡金额
		/// </summary>
		public int validflag
        {
            get { return m_validflag; }
            set { m_validflag = value; RaisePropertyChanged("validflag"); }
        }
		/// <summary>
		/// 有效日期
		/// </summary>
		public DateTime? validdate
        {
            get { return m_validdate; }
            set { m_validdate = value; RaisePropertyChanged("validdate"); }
        }
		/// <summary>
		/// 充值金额
		/// </summary>
		public int overflag
        {
            get { return m_overflag; }
            set { m_overflag = value; RaisePropertyChanged("overflag"); }
        }
		/// <summary>
		/// 赠送金额
		/// </summary>
		public decimal overmoney
        {
            get { return m_overmoney; }
            set { m_overmoney = value; RaisePropertyChanged("overmoney"); }
        }
		/// <summary>
		/// 当前积分
		/// </summary>
		public decimal nowpoint
        {
            get { return m_nowpoint; }
            set { m_nowpoint = value; RaisePropertyChanged("nowpoint"); }
        }
		/// <summary>
		/// 当前金额
		/// </summary>
		public decimal nowmoney
        {
            get { return m_nowmoney; }
            set 
            { 
                // Records the first balance: orgnowmoney is filled only while it is null, so later
                // assignments leave it alone. For example, nowmoney = 100 sets both to 100;
                // nowmoney = 80 then leaves orgnowmoney at 100.
                m_nowmoney = value;
                if (m_orgnowmoney == null) { m_orgnowmoney = m_nowmoney; }
                RaisePropertyChanged("nowmoney");
                // orgnowmoney is announced on every nowmoney assignment, even when it did not
                // change, so views of the original and current balance refresh together.
                RaisePropertyChanged("orgnowmoney"); 
            }
        }
        /// <summary>
        /// 原始金额
        /// </summary>
        public decimal? orgnowmoney
        {
            get { return m_orgnowmoney; }
            // Assigning here overrides the captured value. Setting it to null lets the next
            // nowmoney assignment capture again, and setting a value before any nowmoney stops the
            // capture from happening.
            set { m_orgnowmoney = value; RaisePropertyChanged("orgnowmoney"); }
        }
		/// <summary>
		/// 总充值金额
		/// </summary>
		public decimal alladdmoney
        {
            get { return m_alladdmoney; }
            set { m_alladdmoney = value; RaisePropertyChanged("alladdmoney"); }
        }
		/// <summary>
		/// 总消费金额
		/// </summary>
		public decimal allsalemoney
        {
            get { return m_allsalemoney; }
            set { m_allsalemoney = value; RaisePropertyChanged("allsalemoney"); }
        }
		/// <summary>
		/// 口袋钱
		/// </summary>
		public decimal pocketmoney
        {
            get { return m_pocketmoney; }
            set { m_pocketmoney = value; RaisePropertyChanged("pocketmoney"); }
        }
		/// <summary>
		/// 最后消费日期
		/// </summary>
		public DateTime? usedate
        {
            get { return m_usedate; }
            set { m_usedate = value; RaisePropertyChanged("usedate"); }
        }
		/// <summary>
		/// 最后退款日期
		/// </summary>
		public DateTime? refunddate
        {
            get { return m_refunddate; }
            set { m_refunddate = value; RaisePropertyChanged("refunddate"); }
        }
		/// <summary>
		/// 最后季播日期
		/// </summary>
		public DateTime? lastsaledate
        {
            get { return m_lastsaledate; }
            set { m_lastsaledate = value; RaisePropertyChanged("lastsaledate"); }
        }
		/// <summary>
		/// 卡状态(0未发卡 1正常 2挂失 3作废)
		/// </summary>
		public int cardstatus
        {
            get { return m_cardstatus; }
            // Also announces cardstatusWords, which has no setter and is computed from
            // m_cardstatus, so bound labels update when the status changes.
            set { m_cardstatus = value; RaisePropertyChanged("cardstatus");RaisePropertyChanged("cardstatusWords"); }
        }

        /// <summary>
        ///  卡状态显示
        /// </summary>
        public string cardstatusWords
        {
            get
            {
                // Maps 0 to 3 to the four status texts; any other number, such as -1 or 4, falls
                // through to the default text.
                switch (m_cardstatus)
                {
                    case 0:
                        return "未发卡";
                    case 1:
                        return "正常";
                    case 2:
                        return "挂失";
                    case 3:
                        return "作废";
                    default:
                        return "异常";
                }
            }
        }

		/// <summary>
		/// 备注
		/// </summary>
		public string memo
        {
            get { return m_memo; }
            set { m_memo = value; RaisePropertyChanged("memo"); }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }
		/// <summary>
		/// 制单人
		/// </summary>
		public string createid
        {
            get { return m_createid; }
            set { m_createid = value; RaisePropertyChanged("createid"); }
        }
		/// <summary>
		/// 制单时间
		/// </summary>
		public DateTime? createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }
		/// <summary>
		/// 更新时间
		/// </summary>
		public DateTime? updatetime
        {
            get { return m_updatetime; }
            set { m_updatetime = value; RaisePropertyChanged("updatetime"); }
        }
		/// <summary>
		/// 最后操作人
		/// </summary>
		public string operid
        {
            get { return m_operid; }
            set { m_operid = value; RaisePropertyChanged("operid"); }
        }
		/// <summary>
		/// 操作人姓名
		/// </summary>
		public string opername
        {
            get { return m_opername; }
            set { m_opername = value; RaisePropertyChanged("opername"); }
        }
        /// <summary>
        /// 卡图片路径
        /// </summary>
        public string imageurl
        {
            get { return m_imageurl; }
            set { m_imageurl = value; RaisePropertyChanged("imageurl"); }
        }
		/// <summary>
		/// 限额类型
		/// </summary>
		public int salelimittype
        {
            get { return m_salelimittype; }
            set { m_salelimittype = value; RaisePropertyChanged("salelimittype"); }
        }
		/// <summary>
		/// 限额金额
		/// </summary>
		public decimal salelimitset
        {
            get { return m_salelimitset; }
            set { m_salelimitset = value; RaisePropertyChanged("salelimitset"); }
        }
		/// <summary>
		/// 本月消费本数
		/// </summary>
		public int issuesid
        {
            get { return m_issuesid; }
            set { m_issuesid = value; RaisePropertyChanged("issuesid"); }
        }
		/// <summary>
		/// 本月消费金额
		/// </summary>
		public decimal salelimitamt
        {
            get { return m_salelimitamt; }
            set { m_salelimitamt = value; RaisePropertyChanged("salelimitamt"); }
        }
		/// <summary>
		/// 折扣方式(1积分金额   2直接金额  3充赠总额)
		/// </summary>
		public int birthdaytype
        {
            get { return m_birthdaytype; }
            // A plain int; the codes listed in its comment are not checked here.
            set { m_birthdaytype = value; RaisePropertyChanged("birthdaytype"); }
        }
        /// <summary>
        /// 限额会员消费倍数
        /// </summary>
        public int salelimitmult
        {
            get { return m_salelimitmult; }
            set { m_salelimitmult = value; RaisePropertyChanged("salelimitmult"); }
        }
		/// <summary>
		/// 会员扩展信息1
		/// </summary>
		public string extrainfos1
        {
            get { return m_extrainfos1; }
            set { m_extrainfos1 = value; RaisePropertyChanged("extrainfos1"); }
        }
		/// <summary>
		/// 会员扩展信息2
		/// </summary>
		public string extrainfos2
        {
            get { return m_extrainfos2; }
            set { m_extrainfos2 = value; RaisePropertyChanged("extrainfos2"); }
        }
		/// <summary>
		/// 会员扩展信息3
		/// </summary>
		public string extrainfos3
        {
            get { return m_extrainfos3; }
            set { m_extrainfos3 = value; RaisePropertyChanged("extrainfos3"); }
        }
		/// <summary>
		/// 会员扩展信息4
		/// </summary>
		public string extrainfos4
        {
            get { return m_extrainfos4; }
            set { m_extrainfos4 = value; RaisePropertyChanged("extrainfos4"); }
        }
        /// <summary>
        /// 会员扩展信息5
        /// </summary>
        public string extrainfos5
        {
            get { return m_extrainfos5; }
            set { m_extrainfos5 = value; RaisePropertyChanged("extrainfos5"); }
        }
        /// <summary>
        /// 会员扩展信息6
        /// </summary>
        public string extrainfos6
        {
            get { return m_extrainfos6; }
            set { m_extrainfos6 = value; RaisePropertyChanged("extrainfos6"); }
        }
		/// <summary>
		/// 会员扩展日期1
		/// </summary>
		public DateTime? extrainfodt1
        {
            get { return m_extrainfodt1; }
            set { m_extrainfodt1 = value; RaisePropertyChanged("extrainfodt1"); }
        }
		/// <summary>
		/// 会员扩展日期2
		/// </summary>
		public DateTime? extrainfodt2
        {
            get { return m_extrainfodt2; }
            set { m_extrainfodt2 = value; RaisePropertyChanged("extrainfodt2"); }
        }
		/// <summary>
		/// 会员扩展日期3
		/// </summary>
		public DateTime? extrainfodt3
        {
            get { return m_extrainfodt3; }
            set { m_extrainfodt3 = value; RaisePropertyChanged("extrainfodt3"); }
        }
		/// <summary>
		/// 会员扩展日期4
		/// </summary>
		public DateTime? extrainfodt4
        {
            get { return m_extrainfodt4; }
            set { m_extrainfodt4 = value; RaisePropertyChanged("extrainfodt4"); }
        }
        #endregion
    }

    /// <summary>
    /// 会员信息
    /// </summary>
    [Serializable]
    public class MemberInfoModel : t_vip_info_Model
    {
        /// <summary>
        /// typename and message start null, while jscardinfo starts empty.
        /// </summary>
        private string m_typename;
        /// <summary>
        ///  返回消息
        /// </summary>
        private string m_message;
        /// <summary>
        /// 划卡时间
        /// </summary>
        private string m_jscardinfo = "";
        /// <summary>
        /// 类别名称
        /// </summary>
        public string typename
        {
            get { return m_typename; }
            set { m_typename = value; RaisePropertyChanged("typename"); }
        }
        /// <summary>
        /// Starts null. Only assigning a whole new list raises a notification; adding or removing
        /// items in the existing list does not.
        /// </summary>
        private System.Collections.Generic.List<t_vip_cardnum_total_Model> m_CardNumList;

        /// <summary>
        /// 员工卡次列表
        /// </summary>
        public virtual System.Collections.Generic.List<t_vip_cardnum_total_Model> CardNumList
        {
            get { return m_CardNumList; }
            set { m_CardNumList = value; RaisePropertyChanged("CardNumList"); }
        }

        private bool m_IsSelected;

        /// <summary>
        /// 充值记录列表中是否选中
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        /// <summary>
        /// payamt and giveamt are separate from the inherited balance fields; nothing here adds
        /// them into nowmoney.
        /// </summary>
        private decimal m_payamt;
        /// <summary>
        /// 实付金额
        /// </summary>
        public decimal payamt
        {
            get { return m_payamt; }
            set { m_payamt = value; RaisePropertyChanged("payamt"); }
        }
        private decimal m_giveamt;
        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal giveamt
        {
            get { return m_giveamt; }
            set { m_giveamt = value; RaisePropertyChanged("giveamt"); }
        }
        private int m_isvipmoney;
        /// <summary>
        /// 是否充值本金计算
        /// </summary>
        public int isvipmoney
        {
            get { return m_isvipmoney; }
            set { m_isvipmoney = value; RaisePropertyChanged("isvipmoney"); }
        }

        /// <summary>
        /// 划卡时间信息
        /// </summary>
        public string jscardinfo
        {
            get { return m_jscardinfo; }
            set { m_jscardinfo = value; RaisePropertyChanged("jscardinfo"); }
        }

        /// <summary>
        /// 一卡通对账单信息
        /// </summary>
        private oneCardCCSInfo m_ccsinfo;

        /// <summary>
        /// 一卡通对账单信息
        /// </summary>
        public oneCardCCSInfo ccsinfo
        {
            get { return m_ccsinfo; }

            // Replacing ccsinfo also announces onecardqty and onecardamt, because both getters
            // read from it. Changing a property inside the current ccsinfo, such as xfcs, notifies
            // only that object. Views bound to onecardqty therefore refresh only when ccsinfo is
            // reassigned or onecardqty is set.
            set { m_ccsinfo = value; RaisePropertyChanged("ccsinfo"); RaisePropertyChanged("onecardqty"); RaisePropertyChanged("onecardamt"); }
        }

        /// <summary>
        /// 一卡通的 活动优惠 补助售卖数量 = 补助数量 - 退补助数量
        /// </summary>
        private decimal m_onecardqty;
        /// <summary>
        /// 一卡通的 活动优惠 补助售卖数量 = 补助数量 - 退补助数量
        /// </summary>
        public decimal onecardqty
        {
           
            // Computed on each read as ccsinfo.subsidyqty minus ccsinfo.xfcs: 10 − 3 gives 7. The
            // result is not clamped, so 2 − 5 gives −3. With no ccsinfo it returns 0.
            get 
            {
                if (m_ccsinfo != null)
                {
                    return m_ccsinfo.subsidyqty - m_ccsinfo.xfcs;
                }
                else
                {
                    return 0;
                }
            }
            // Assigning raises a notification for onecardqty, which makes views re-read the
            // computed getter above.
            set { m_onecardqty = value; RaisePropertyChanged("onecardqty"); }
        }

        /// <summary>
        /// 一卡通的 活动优惠 补助退款金额
        /// </summary>
        private decimal m_onecardamt;

        /// <summary>
        /// 一卡通的 活动优惠 补助退款金额
        /// </summary>
        public decimal onecardamt
        {
            get 
            {
                if (m_ccsinfo != null)
                {
                    // Passes ccsinfo.subsidyamt through unchanged; it is 0 when there is no
                    // ccsinfo.
                    return m_ccsinfo.subsidyamt;
                }
                else
                {
                    return 0;
                }
            }
            set { m_onecardamt = value; RaisePropertyChanged("onecardamt"); }
        }

        public string message
        {
            get { return m_message; }
            set { m_message = value; RaisePropertyChanged("message"); }
        }
    }

    /// <summary>
    /// 划卡机 ——一卡通  补助 售卖 退款 数据模型
    /// </summary>
    [Serializable]
    public class oneCardCCSInfo : NotificationObject
    {
        /// <summary>
        /// Defaults follow t_vip_info_Model: typeid "0", operator strings empty, dates null and
        /// numbers 0.
        /// </summary>
        private int m_id;
        private int m_spid;
        private int m_sid;
        private string m_typeid = "0";
        private decimal m_subsidyqty;
        /// <summary>
        /// Subtracted from subsidyqty in MemberInfoModel.onecardqty.
        /// </summary>
        private decimal m_xfcs;
        private decimal m_subsidyamt;
        private DateTime? m_createtime = null;
        private DateTime? m_updatetime = null;
        private string m_operid = "";
        private string m_opername = "";
        private int m_status;
        /// <summary>
        /// Not read by MemberInfoModel, whose onecardamt uses subsidyamt instead.
        /// </summary>
        private decimal m_deductionamt;

        #region 属性
        /// <summary>
        /// ID
        /// </summary>
        public int id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }
        /// <summary>
        /// 门店编号 
        /// </summary>
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; RaisePropertyChanged("sid"); }
        }
        /// <summary>
        /// vip类别号
        /// </summary>
        public string typeid
        {
            get { return m_typeid; }
            set { m_typeid = value; RaisePropertyChanged("typeid"); }
        }
        /// <summary>
        /// 补助数量
        /// </summary>
        public decimal subsidyqty
        {
            get { return m_subsidyqty; }
            set { m_subsidyqty = value; RaisePropertyChanged("subsidyqty"); }
        }
        /// <summary>
        /// 实用数量
        /// </summary>
        public decimal xfcs
        {
            get { return m_xfcs; }
            set { m_xfcs = value; RaisePropertyChanged("xfcs"); }
        }
        /// <summary>
        /// 补助金额
        /// </summary>
        public decimal subsidyamt
        {
            get { return m_subsidyamt; }
            set { m_subsidyamt = value; RaisePropertyChanged("subsidyamt"); }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime? createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? updatetime
        {
            get { return m_updatetime; }
            set { m_updatetime = value; RaisePropertyChanged("updatetime"); }
        }
        /// <summary>
        /// 员工编号
        /// </summary>
        public string operid
        {
            get { return m_operid; }
            set { m_operid = value; RaisePropertyChanged("operid"); }
        }
        /// <summary>
        /// 员工姓名
        /// </summary>
        public string opername
        {
            get { return m_opername; }
            set { m_opername = value; RaisePropertyChanged("opername"); }
        }
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }
        /// <summary>
        /// 抵扣补助金额 补助折算额
        /// </summary>
        public decimal deductionamt
        {
            get { return m_deductionamt; }
            set { m_deductionamt = value; RaisePropertyChanged("deductionamt"); }
        }
        #endregion
    }
}
