/*
 * Holds the header of a sales bill and its lines as a bindable object whose setters store a field
 * and then raise a change notification with the property's name. Lines live in DetailList, a List
 * of t_pf_sell_detail_Model that is null until assigned. status and statusdesc are linked: setting
 * status also raises statusdesc, whose getter turns the status into display text. billtype,
 * retstatus and paystatus are plain ints whose meanings appear only in their comments and are not
 * checked.
 */
using System;
using System.Collections.Generic;
namespace Models.DBModels
{
    /// <summary>
    /// t_pf_sell_master:销售单据主表
    /// </summary>
    [System.Serializable]
    public class t_pf_sell_master_Model : NotificationObject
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
        private int m_billtype;
        /// <summary>
        /// createtime starts as DateTime.MinValue, while signtime and paydate are nullable and
        /// start as null.
        /// </summary>
        private DateTime m_createtime = new DateTime();
        private string m_createid;
        private string m_createname;
        private string m_signid;
        private string m_signname;
        private DateTime? m_signtime = new DateTime?();
        /// <summary>
        /// status starts at 0, which statusdesc shows as 未审核 (not audited).
        /// </summary>
        private int m_status;
        private string m_statusdesc;
        private int m_retstatus;
        /// <summary>
        /// retstatus and paystatus default to 0, the not-returned and not-paid states in their
        /// comments.
        /// </summary>
        private int m_paystatus;
        private string m_saleid;
        private string m_salename;
        /// <summary>
        /// refbillid and refbillno are kept as two separate strings; setting one does not update
        /// the other.
        /// </summary>
        private string m_refbillid;
        private string m_refbillno;
        private DateTime? m_paydate = new DateTime?();
        /// <summary>
        /// billamt is stored as given; nothing here sums the lines' amt into it.
        /// </summary>
        private decimal m_billamt;
        private string m_remark;
        /// <summary>
        /// printnum is a plain counter; callers increment it, and each increment raises printnum.
        /// </summary>
        private int m_printnum;
        private string m_senderid;
        private string m_sendername;
        /// <summary>
        /// m_DetailList has no initializer, so DetailList is null on a new bill and must be
        /// assigned before lines are added; List comes from System.Collections.Generic.
        /// </summary>
        private List<t_pf_sell_detail_Model> m_DetailList;

    public long id
    {
        set{ m_id=value; RaisePropertyChanged("id"); }
        get{return m_id;}
    }
    public int spid
    {
        set{ m_spid=value; RaisePropertyChanged("spid"); }
        get{return m_spid;}
    }
    /// <summary>
    /// 门店ID
    /// </summary>
    public int sid
    {
        set{ m_sid=value; RaisePropertyChanged("sid"); }
        get{return m_sid;}
    }
    /// <summary>
    /// 分店ID
    /// </summary>
    public int bsid
    {
        set{ m_bsid=value; RaisePropertyChanged("bsid"); }
        get{return m_bsid;}
    }

    /// <summary>
    /// 订单单据号
    /// </summary>
    public string billid
    {
        set{ m_billid=value; RaisePropertyChanged("billid"); }
        get{return m_billid;}
    }
    public string billno
    {
        // billid and billno are separate strings; nothing here keeps them in step.
        set { m_billno = value; RaisePropertyChanged("billno"); }
        get{return m_billno;}
    }
    /// <summary>
    /// 客户id
    /// </summary>
    public string custid
    {
        set { m_custid = value; RaisePropertyChanged("custid"); }
        get{return m_custid;}
    }
    public string custname
    {
        set { m_custname = value; RaisePropertyChanged("custname"); }
        get{return m_custname;}
    }
    public string custtel
    {
        set { m_custtel = value; RaisePropertyChanged("custtel"); }
        get{return m_custtel;}
    }
    public string custlinkman
    {
        set { m_custlinkman = value; RaisePropertyChanged("custlinkman"); }
        get{return m_custlinkman;}
    }
    public string custadr
    {
        set { m_custadr = value; RaisePropertyChanged("custadr"); }
        get{return m_custadr;}
    }
    /// <summary>
    /// 21零售单 22批发单 1采购入库单 2采购退货单 3 生产入库单 4生产退库单
    /// </summary>
    public int billtype
    {
        set { m_billtype = value; RaisePropertyChanged("billtype"); }
        get{return m_billtype;}
    }
    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTime createtime
    {
        set { m_createtime = value; RaisePropertyChanged("createtime"); }
        get{return m_createtime;}
    }
    /// <summary>
    /// 制单人Id
    /// </summary>
    public string createid
    {
        set { m_createid = value; RaisePropertyChanged("createid"); }
        get{return m_createid;}
    }
    /// <summary>
    /// 制单人
    /// </summary>
    public string createname
    {
        set { m_createname = value; RaisePropertyChanged("createname"); }
        get{return m_createname;}
    }
    /// <summary>
    /// 审核人id
    /// </summary>
    public string signid
    {
        set { m_signid = value; RaisePropertyChanged("signid"); }
        get{return m_signid;}
    }
    /// <summary>
    /// 审核人
    /// </summary>
    public string signname
    {
        set { m_signname = value; RaisePropertyChanged("signname"); }
        get{return m_signname;}
    }
    /// <summary>
    /// 审核时间
    /// </summary>
    public DateTime? signtime
    {
        // signtime here is nullable, unlike the non-nullable signtime on t_pf_order_master_Model,
        // so code shared between the two bills must handle null.
        set { m_signtime = value; RaisePropertyChanged("signtime"); }
        get{return m_signtime;}
    }
    /// <summary>
    /// 0未审核 1审核
    /// </summary>
    public int status {
        // Raising statusdesc as well lets views bound to the description refresh, since its text
        // is computed from m_status; for example, setting status to 1 raises both and the
        // description reads 已审核 (audited).
        set { m_status = value; RaisePropertyChanged("status"); RaisePropertyChanged("statusdesc"); }
        get { return m_status; }
    }
    /// <summary>
    /// 0未审核 1审核
    /// </summary>
    public string statusdesc {
        set { m_statusdesc = value; RaisePropertyChanged("statusdesc"); }
        // Only 1 maps to audited; 0 and any other value, such as 2 or -1, read as not audited.
        get { switch (m_status)
            {
                case 1:return "已审核";
                default: return "未审核";
            }
        }
    }
    /// <summary>
    /// 是否退货（0非退货 1已退货）
    /// </summary>
    public int retstatus
    {
        set { m_retstatus = value; RaisePropertyChanged("retstatus"); }
        get{return m_retstatus;}
    }
    /// <summary>
    /// 是否收款（0未收款 1已收款）
    /// </summary>
    public int paystatus
    {
        set { m_paystatus = value; RaisePropertyChanged("paystatus"); }
        get{return m_paystatus;}
    }
    /// <summary>
    /// 经手人ID
    /// </summary>
    public string saleid
    {
        set { m_saleid = value; RaisePropertyChanged("saleid"); }
        get{return m_saleid;}
    }
    /// <summary>
    /// 经手人
    /// </summary>
    public string salename
    {
        set { m_salename = value; RaisePropertyChanged("salename"); }
        get{return m_salename;}
    }
    public string refbillid
    {
        set { m_refbillid = value; RaisePropertyChanged("refbillid"); }
        get{return m_refbillid;}
    }
    public string refbillno
    {
        set { m_refbillno = value; RaisePropertyChanged("refbillno"); }
        get{return m_refbillno;}
    }
    /// <summary>
    /// 收费时间
    /// </summary>
    public DateTime? paydate
    {
        // paydate can be set to null, which also raises paydate.
        set { m_paydate = value; RaisePropertyChanged("paydate"); }
        get{return m_paydate;}
    }
    /// <summary>
    /// 单据金额
    /// </summary>
    public decimal billamt
    {
        set { m_billamt = value; RaisePropertyChanged("billamt"); }
        get{return m_billamt;}
    }
    /// <summary>
    /// 备注
    /// </summary>
    public string remark
    {
        set { m_remark = value; RaisePropertyChanged("remark"); }
        get{return m_remark;}
    }
    /// <summary>
    /// 打印次数
    /// </summary>
    public int printnum
    {
        set { m_printnum = value; RaisePropertyChanged("printnum"); }
        get{return m_printnum;}
    }
    /// <summary>
    /// 配送人ID
    /// </summary>
    public string senderid
    {
        set { m_senderid = value; RaisePropertyChanged("senderid"); }
        get{return m_senderid;}
    }
    /// <summary>
    /// 配送人
    /// </summary>
    public string sendername
    {
        set { m_sendername = value; RaisePropertyChanged("sendername"); }
        get{return m_sendername;}
    }
    /// <summary>
    /// 单据明细
    /// </summary>
    public List<t_pf_sell_detail_Model> DetailList
    {
        // Replacing the list raises DetailList; adding or removing items does not, because List<T>
        // raises no change events.
        set { m_DetailList = value; RaisePropertyChanged("DetailList"); }
        get { return m_DetailList; }
    }
    #endregion Model

}
}
