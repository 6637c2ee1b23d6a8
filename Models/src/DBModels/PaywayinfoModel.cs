/*
 * Extends the stored payment-method record with per-checkout state for a payment screen. That
 * state covers selection and style, the amount paid and change given, WeChat trade and refund
 * numbers, voucher and member lookup results, subsidy amounts, and a button command. Each data
 * setter stores its value and then calls RaisePropertyChanged with the property's own name, so
 * bound views refresh. The two-argument constructor builds the command from the supplied action,
 * then copies part of another instance through Voluation. The payment, change, WeChat, voucher,
 * member and subsidy values are not copied and start at their defaults.
 */
using System;
using Models.Commands;

namespace Models.DBModels
{
    public class PaywayinfoModel : t_payway_info_Model
    {
        private bool m_IsSelected;

        /// <summary>
        /// 是否选中
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            // Notification is raised on every assignment, even when the new value equals the old
            // one.
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }
        /// <summary>
        /// Starts as the string "1" rather than null, so a reader sees that value before any
        /// assignment; Voluation overwrites it with the source's style.
        /// </summary>
        private string m_SystemStyle = "1";
        /// <summary>
        /// 样式风格
        /// </summary>
        public string SystemStyle
        {
            get { return m_SystemStyle; }
            set { m_SystemStyle = value; RaisePropertyChanged("SystemStyle"); }
        }
        /// <summary>
        /// Decimal, so amounts keep exact cents; it defaults to 0 and is not carried over by
        /// Voluation, nor is rramt below.
        /// </summary>
        private decimal m_payamt;
        /// <summary>
        /// 本次支付金额
        /// </summary>
        public decimal payamt
        {
            get { return m_payamt; }
            set { m_payamt = value; RaisePropertyChanged("payamt"); }
        }
        private decimal m_rramt;
        /// <summary>
        /// 本次找零金额
        /// </summary>
        public decimal rramt
        {
            get { return m_rramt; }
            set { m_rramt = value; RaisePropertyChanged("rramt"); }
        }

        /// <summary>
        /// The WeChat trade number, refund number and client id start null, not empty, so callers
        /// must null-check them before string operations.
        /// </summary>
        private string m_wxtrade;

        /// <summary>
        /// 微信交易单号
        /// </summary>
        public string wxtrade
        {
            get { return m_wxtrade; }

            set { m_wxtrade = value; RaisePropertyChanged("wxtrade"); }
        }

        private string m_wxrefund;

        /// <summary>
        /// 微信交易退单号
        /// </summary>
        public string wxrefund
        {
            get { return m_wxrefund; }

            set { m_wxrefund = value; RaisePropertyChanged("wxrefund"); }
        }

        private string m_wxclientid;

        /// <summary>
        /// 微信用于标记请求的客户端，一般将机台号作为ClientId
        /// </summary>
        public string wxclientid
        {
            get { return m_wxclientid; }

            set { m_wxclientid = value; RaisePropertyChanged("wxclientid"); }
        }

        private string m_voucher;

        /// <summary>
        /// 卡券号、第三方服务卡号
        /// </summary>
        public string voucher
        {
            get { return m_voucher; }

            set { m_voucher = value; RaisePropertyChanged("voucher"); }
        }

        private decimal m_faceamt;

        /// <summary>
        /// 面值金额或消费次数
        /// </summary>
        public decimal faceamt
        {
            get { return m_faceamt; }

            set { m_faceamt = value; RaisePropertyChanged("faceamt"); }
        }

        /// <summary>
        /// The member fields below start null, and Voluation does not copy them, so an instance
        /// built from another one carries no member data.
        /// </summary>
        private string m_vipid;

        /// <summary>
        /// 会员编码（VIP卡，优惠券查询后返回值）
        /// </summary>
        public string vipid
        {
            get { return m_vipid; }

            set { m_vipid = value; RaisePropertyChanged("vipid"); }
        }


        private string m_vipno;

        /// <summary>
        /// 会员卡号（VIP卡，优惠券查询后返回值，）
        /// </summary>
        public string vipno
        {
            get { return m_vipno; }

            set { m_vipno = value; RaisePropertyChanged("vipno"); }
        }

        private string m_vipname;

        /// <summary>
        /// 会员姓名（VIP卡，优惠券查询后返回值，）
        /// </summary>
        public string vipname
        {
            get { return m_vipname; }

            set { m_vipname = value; RaisePropertyChanged("vipname"); }
        }

        /// <summary>
        /// Unlike the other checkout fields, this one is copied by Voluation, so a copy keeps the
        /// refund appearance of its source.
        /// </summary>
        private string m_ReturnBtColor;
        /// <summary>
        /// 退款时，已退支付方式背景为灰色，label文字加删除线，已退XXX
        /// </summary>
        public string ReturnBtColor
        {
            get { return m_ReturnBtColor; }
            set { m_ReturnBtColor = value; RaisePropertyChanged("ReturnBtColor"); }
        }
        private decimal m_vipnowmoney;

        /// <summary>
        /// 会员可用金额（VIP卡，优惠券查询后返回值）
        /// </summary>
        public decimal vipnowmoney
        {
            get { return m_vipnowmoney; }

            set { m_vipnowmoney = value; RaisePropertyChanged("vipnowmoney"); }
        }

        private string m_viptypeid;

        /// <summary>
        /// 会员类别编号（VIP卡货优惠券查询后返回值）
        /// </summary>
        public string viptypeid
        {
            get { return m_viptypeid; }

            set { m_viptypeid = value; RaisePropertyChanged("viptypeid"); }
        }


        /// <summary>
        /// Starts as an empty string, while ShortCutpaykeyboardName starts null.
        /// </summary>
        private string m_shortcutkey = "";
        /// <summary>
        /// 零售快捷支付关联主单位营业员 的当前排序
        /// </summary>
        public string shortcutkey
        {
            get { return m_shortcutkey; }
            set { m_shortcutkey = value; RaisePropertyChanged("shortcutkey"); }
        }
        private string m_ShortCutpaykeyboardName;
        /// <summary>
        /// Set only through the constructors or the PaybtClickCommand setter; the parameterless
        /// constructor leaves it null.
        /// </summary>
        private DelegateCommand _paybtClickCommand;

        /// <summary>
        /// 零售收银键盘 名称
        /// </summary>
        public string ShortCutpaykeyboardName
        {
            get { return m_ShortCutpaykeyboardName; }
            set { m_ShortCutpaykeyboardName = value; RaisePropertyChanged("ShortCutpaykeyboardName"); }
        }

        public DelegateCommand PaybtClickCommand
        {
            get { return _paybtClickCommand; }
            // Assigning a new command raises no change notification, unlike the other properties,
            // so a view already bound to PaybtClickCommand keeps reading the old one.
            set { _paybtClickCommand = value; }
        }

        /// <summary>
        /// 补助金额
        /// </summary>
        private decimal m_subsidyamt;

        /// <summary>
        /// 补助金额
        /// </summary>
        public decimal subsidyamt
        {
            get { return m_subsidyamt; }

            set { m_subsidyamt = value; RaisePropertyChanged("subsidyamt"); }
        }

        /// <summary>
        /// 补助数量
        /// </summary>
        private decimal m_subsidyqty;

        /// <summary>
        /// 补助数量
        /// </summary>
        public decimal subsidyqty
        {
            get { return m_subsidyqty; }

            set { m_subsidyqty = value; RaisePropertyChanged("subsidyqty"); }
        }

        /// <summary>
        /// 补贴会员 已经优惠完 不付金额
        /// </summary>
        private decimal m_favcardnotpay;

        /// <summary>
        /// 补贴会员 已经优惠完 不付金额
        /// </summary>
        public decimal favcardnotpay
        {
            get { return m_favcardnotpay; }

            set { m_favcardnotpay = value; RaisePropertyChanged("favcardnotpay"); }
        }

        /// <summary>
        /// 补贴会员 还需要付的金额
        /// </summary>
        private decimal m_favpayamt;

        /// <summary>
        /// 补贴会员 还需要付的金额
        /// </summary>
        public decimal favpayamt
        {
            get { return m_favpayamt; }

            set { m_favpayamt = value; RaisePropertyChanged("favpayamt"); }
        }

        /// <summary>
        /// Kept separate from vipnowmoney; nothing in this class links the two, and Voluation does
        /// not copy it.
        /// </summary>
        private decimal m_vippocketmoney;



        public decimal vippocketmoney
        {
            get { return m_vippocketmoney; }

            set { m_vippocketmoney = value; RaisePropertyChanged("vippocketmoney"); }
        }

        /// <summary>
        /// Leaves PaybtClickCommand null until the setter is used.
        /// </summary>
        public PaywayinfoModel() { }

        public PaywayinfoModel(Action<object> _ExecuteAction)
        {
            // Wraps the supplied action in a new DelegateCommand; every other field keeps its
            // default.
            PaybtClickCommand = new DelegateCommand(_ExecuteAction);
        }
        public PaywayinfoModel(Action<object> _ExecuteAction,PaywayinfoModel model)
        {
            // The command is built first and is never taken from the source model, so two
            // instances copied from the same model each run the action passed here.
            PaybtClickCommand = new DelegateCommand(_ExecuteAction);
            Voluation(model);
        }

        /// <summary>
        /// Copies IsSelected, SystemStyle, ReturnBtColor and most base payment-method fields from
        /// model through their setters, so each assignment raises its own notification. operid,
        /// opername, bankid and opencashflag are not among them. A null model copies nothing and
        /// leaves every default in place.
        /// </summary>
        private void Voluation(PaywayinfoModel model)
        {
            if (model != null)
            {
                IsSelected = model.IsSelected;
                SystemStyle = model.SystemStyle;
                id = model.id;
                spid = model.spid;
                code = model.code;
                name = model.name;
                // Copies opendrawer directly instead of opencashflag, whose setter would also
                // overwrite opendrawer; the source's opencashflag itself is not carried over.
                opendrawer = model.opendrawer;
                rate = model.rate;
                handoverflag = model.handoverflag;
                stopflag = model.stopflag;
                status = model.status;
                isort = model.isort;
                paytype = model.paytype;
                createtime = model.createtime;
                udpatetime = model.udpatetime;
                pointflag = model.pointflag;
                ReturnBtColor = model.ReturnBtColor;
                payid = model.payid;
                vipaddflag = model.vipaddflag;
                changeflag = model.changeflag;
            }
        }
    }
}
