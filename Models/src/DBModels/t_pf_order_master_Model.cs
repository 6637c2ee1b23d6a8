/*
 * Holds the header of an order bill together with its detail lines, as a bindable object whose
 * setters store a field and then raise a change notification with the property's name. Detail
 * lines live in DetailList, a List of t_pf_order_detail_Model that is null until a caller assigns
 * one. Two properties are linked: setting dhflag also raises dhflagdesc, whose getter turns the
 * current dhflag into display text. Audit, stop and payment data are plain stored fields with no
 * checks between them.
 */
using System;
using System.Collections.Generic;
namespace Models.DBModels
{
    /// <summary>
    /// t_pf_order_master:进货单据主表
    /// </summary>
    [System.Serializable]
    public class t_pf_order_master_Model : NotificationObject
    {
        #region Model   
        
        private long m_id;
        private int m_spid;
        private int m_sid;
        private int m_bsid;
        private string m_billid;
        private string m_billno;
        private string m_custid;
        private string m_custname;
        private string m_custtel;
        private string m_custlinkman;
        private string m_custadr;
        /// <summary>
        /// createtime, signtime and stoptime are non-nullable and start as DateTime.MinValue, so a
        /// bill that was never audited or stopped still has a value there; deliverytime alone
        /// starts as null.
        /// </summary>
        private DateTime m_createtime = new DateTime();
        private string m_createid;
        private string m_createname;
        private string m_signid;
        private string m_signname;
        private DateTime m_signtime = new DateTime();
        /// <summary>
        /// status starts at 0, the unaudited state in its property comment.
        /// </summary>
        private int m_status;
        private string m_saleid;
        private string m_salename;
        private DateTime? m_deliverytime = new DateTime?();
        /// <summary>
        /// dhflag starts at 0, which dhflagdesc reports as 非正常 (abnormal) until a value from 1 to 4
        /// is set.
        /// </summary>
        private int m_dhflag;
        private string m_dhflagdesc;
        private DateTime m_stoptime = new DateTime();
        private string m_stoperid;
        private string m_stopername;
        /// <summary>
        /// billamt and payamt are separate stored amounts; nothing here sums the detail lines' amt
        /// into billamt or compares payamt with it.
        /// </summary>
        private decimal m_billamt;
        private string m_remark;
        private decimal m_payamt;
        private string m_payid;

        /// <summary>
        /// The three wx fields are plain strings with no initializer and start as null.
        /// </summary>
        private string m_wxtrade;
        private string m_wxrefund;
        private string m_wxclientid;
        /// <summary>
        /// 可在单据上设置是否享受会员主扫优惠
        /// 0：不控制
        /// 1：单据享受会员主扫优惠
        /// 2：单据不享受会员主扫优惠
        /// </summary>
        private int m_ordertype;
        /// <summary>
        /// m_DetailList has no initializer, so DetailList is null on a new bill and code that adds
        /// lines must assign a list first; the List type comes from System.Collections.Generic.
        /// </summary>
        private List<t_pf_order_detail_Model> m_DetailList;



    public long id
    {
        set { m_id = value; RaisePropertyChanged("id"); }
        get { return m_id; }
    }
    public int spid
    {
        set { m_spid = value; RaisePropertyChanged("spid"); }
        get { return m_spid; }
    }
    /// <summary>
    /// 门店ID
    /// </summary>
    public int sid
    {
        set { m_sid = value; RaisePropertyChanged("sid"); }
        get { return m_sid; }
    }
    /// <summary>
    /// 分店ID
    /// </summary>
    public int bsid
    {
        set { m_bsid = value; RaisePropertyChanged("bsid"); }
        get { return m_bsid; }
    }

    /// <summary>
    /// 订单单据号
    /// </summary>
    public string billid
    {
        set { m_billid = value; RaisePropertyChanged("billid"); }
        get { return m_billid; }
    }
    public string billno
    {
        set { m_billno = value; RaisePropertyChanged("billno"); }
        get { return m_billno; }
    }
    /// <summary>
    /// 客户id
    /// </summary>
    public string custid
    {
        set { m_custid = value; RaisePropertyChanged("custid"); }
        get { return m_custid; }
    }
    public string custname
    {
        set { m_custname = value; RaisePropertyChanged("custname"); }
        get { return m_custname; }
    }
    public string custtel
    {
        set { m_custtel = value; RaisePropertyChanged("custtel"); }
        get { return m_custtel; }
    }
    public string custlinkman
    {
        set { m_custlinkman = value; RaisePropertyChanged("custlinkman"); }
        get { return m_custlinkman; }
    }
    public string custadr
    {
        set { m_custadr = value; RaisePropertyChanged("custadr"); }
        get { return m_custadr; }
    }
    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTime createtime
    {
        set { m_createtime = value; RaisePropertyChanged("createtime"); }
        get { return m_createtime; }
    }
    /// <summary>
    /// 制单人Id
    /// </summary>
    public string createid
    {
        set { m_createid = value; RaisePropertyChanged("createid"); }
        get { return m_createid; }
    }
    /// <summary>
    /// 制单人
    /// </summary>
    public string createname
    {
        set { m_createname = value; RaisePropertyChanged("createname"); }
        get { return m_createname; }
    }
    /// <summary>
    /// 审核人id
    /// </summary>
    public string signid
    {
        set { m_signid = value; RaisePropertyChanged("signid"); }
        get { return m_signid; }
    }
    /// <summary>
    /// 审核人
    /// </summary>
    public string signname
    {
        set { m_signname = value; RaisePropertyChanged("signname"); }
        get { return m_signname; }
    }
    /// <summary>
    /// 审核时间
    /// </summary>
    public DateTime signtime
    {
        set { m_signtime = value; RaisePropertyChanged("signtime"); }
        get { return m_signtime; }
    }
    /// <summary>
    /// 0未审核 1审核
    /// </summary>
    public int status
    {
        set { m_status = value; RaisePropertyChanged("status"); }
        get { return m_status; }
    }
    /// <summary>
    /// 经手人ID
    /// </summary>
    public string saleid
    {
        set { m_saleid = value; RaisePropertyChanged("saleid"); }
        get { return m_saleid; }
    }
    /// <summary>
    /// 经手人
    /// </summary>
    public string salename
    {
        set { m_salename = value; RaisePropertyChanged("salename"); }
        get { return m_salename; }
    }
    /// <summary>
    /// 交货时间
    /// </summary>
    public DateTime? deliverytime
    {
        // deliverytime can be set back to null to clear it, and the notification is raised for
        // that too.
        set { m_deliverytime = value; RaisePropertyChanged("deliverytime"); }
        get { return m_deliverytime; }
    }
    /// <summary>
    /// 调货状态
    /// </summary>
    public int dhflag
    {
        // Raising dhflagdesc here is what refreshes views bound to the description, since that
        // text is computed from m_dhflag; for example, setting dhflag to 3 raises both names and a
        // bound label then reads 已完成 (finished).
        set { m_dhflag = value; RaisePropertyChanged("dhflag"); RaisePropertyChanged("dhflagdesc"); }
        get { return m_dhflag; }
    }
    /// <summary>
    /// 调货状态
    /// </summary>
    public string dhflagdesc
    {
        set { m_dhflagdesc = value; RaisePropertyChanged("dhflagdesc"); }
        get
        {
            // Text is derived from m_dhflag on every read: 1 not finished, 2 partly finished, 3
            // finished, 4 stopped, and any other value, including the default 0, abnormal.
            switch (m_dhflag)
            {
                case 1:
                    return "未完成";
                case 2:
                    return "部分完成";
                case 3:
                    return "已完成";
                case 4:
                    return "已终止";
                default:
                    return "非正常";
            }
        }
    }




    /// <summary>
    /// 终止时间
    /// </summary>
    public DateTime stoptime
    {
        set { m_stoptime = value; RaisePropertyChanged("stoptime"); }
        get { return m_stoptime; }
    }
    /// <summary>
    /// 终止人ID
    /// </summary>
    public string stoperid
    {
        set { m_stoperid = value; RaisePropertyChanged("stoperid"); }
        get { return m_stoperid; }
    }
    /// <summary>
    /// 终止人
    /// </summary>
    public string stopername
    {
        set { m_stopername = value; RaisePropertyChanged("stopername"); }
        get { return m_stopername; }
    }
    /// <summary>
    /// 单据金额
    /// </summary>
    public decimal billamt
    {
        set { m_billamt = value; RaisePropertyChanged("billamt"); }
        get { return m_billamt; }
    }
    /// <summary>
    /// 备注
    /// </summary>
    public string remark
    {
        set { m_remark = value; RaisePropertyChanged("remark"); }
        get { return m_remark; }
    }
    /// <summary>
    /// 付款金额
    /// </summary>
    public decimal payamt
    {
        set { m_payamt = value; RaisePropertyChanged("payamt"); }
        get { return m_payamt; }
    }
    /// <summary>
    /// 结算方式
    /// </summary>
    public string payid
    {
        set { m_payid = value; RaisePropertyChanged("payid"); }
        get { return m_payid; }
    }
    /// <summary>
    /// 收款订单号
    /// </summary>
    public string wxtrade
    {
        set { m_wxtrade = value; RaisePropertyChanged("wxtrade"); }
        get { return m_wxtrade; }
    }
    /// <summary>
    /// 退款单号
    /// </summary>
    public string wxrefund
    {
        set { m_wxrefund = value; RaisePropertyChanged("wxrefund"); }
        get { return m_wxrefund; }
    }
    /// <summary>
    /// 微信客户端id
    /// </summary>
    public string wxclientid
    {
        set { m_wxclientid = value; RaisePropertyChanged("wxclientid"); }
        get { return m_wxclientid; }
    }

    /// <summary>
    /// 可在单据上设置是否享受会员主扫优惠
    /// 0：不控制
    /// 1：单据享受会员主扫优惠
    /// 2：单据不享受会员主扫优惠
    /// </summary>
    public int ordertype
    {
        // ordertype is not checked against the values 0, 1 and 2 listed in its comment; any int is
        // stored.
        set { m_ordertype = value; RaisePropertyChanged("ordertype"); }
        get { return m_ordertype; }
    }

    /// <summary>
    /// 单据明细
    /// </summary>
    public List<t_pf_order_detail_Model> DetailList
    {
        // Replacing the list raises DetailList, but adding or removing items raises nothing,
        // because List<T> has no change notification; views that must follow item changes need the
        // property reassigned.
        set { m_DetailList = value; RaisePropertyChanged("DetailList"); }
        get { return m_DetailList; }
    }

    #endregion Model

}
}
