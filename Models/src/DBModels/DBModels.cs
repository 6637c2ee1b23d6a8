/*
 * Serializable data models for stock change bills, stocktake pre-check bills and their lines,
 * per-store product stock, label change and label send records, label print entries and print
 * plans, plus a pairing of a label entry with a product. Each property keeps its value in a
 * private backing field, and its setter calls RaisePropertyChanged from NotificationObject with
 * the property's own name. Some display properties (statusdesc, billtypedesc, qtyTitle,
 * statusinfo) are worked out from numeric fields on every read. The setters of those numeric
 * fields also raise the derived names, so listeners re-read the text. Master models hold their
 * lines in a DetailList that stays null until a caller assigns one. The types share no state, and
 * no call order is needed beyond setting a value before reading what is derived from it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Models.DBModels
{
    /// <summary>
    /// Header of a stock change bill. Besides plain stored fields it exposes three computed
    /// strings: statusdesc, billtypedesc and qtyTitle. They depend on status, billtype and outtype,
    /// so those three setters raise the derived names too. It owns the bill's lines through
    /// DetailList.
    /// </summary>
    [Serializable]
    public class t_kc_modify_master_Model : NotificationObject
    {
        /// <summary>
        /// id is a 64-bit key, while spid, sid and bsid are plain ints stored as given. No setter
        /// in this class validates its input, so zero, negative or duplicate values are accepted
        /// without complaint.
        /// </summary>
        private long m_id;              //id
        private int m_spid;
        private int m_sid;
        private int m_bsid;
        private string m_billid;        //单据号
        private string m_billno;        //单据编号
        private string m_createid;      //制单人ID
        private string m_createname;    //制单人名称
        /// <summary>
        /// new DateTime() equals DateTime.MinValue, so a bill whose creation time was never set
        /// holds that value rather than null. A reader can only tell "unset" from "stored" by
        /// comparing with DateTime.MinValue.
        /// </summary>
        private DateTime m_createtime = new DateTime();  //制单时间
        private string m_signid;        //审核人ID
        private string m_signname;      //审核人名称
        /// <summary>
        /// Also starts at DateTime.MinValue. Nothing in this class links it to status, so a bill
        /// with status 1 still reports MinValue here if the caller never assigns signtime.
        /// </summary>
        private DateTime m_signtime = new DateTime();   //审核时间
        /// <summary>
        /// Holds the raw status code that statusdesc reads on every access. m_statusdesc below is
        /// written by the statusdesc setter, but the getter never reads it.
        /// </summary>
        private int m_status;           //状态，0未审核，1已审核
        private string m_statusdesc;
        /// <summary>
        /// The codes listed here are turned into text in two places, billtypedesc and qtyTitle. A
        /// new code has to be added to both switches, or it falls to their default branches.
        /// </summary>
        private int m_billtype;         //变更类型，1报损，2领用，3库变，4其他
        /// <summary>
        /// Only read by qtyTitle, and only when billtype is 4. For every other bill type its value
        /// has no visible effect inside this class.
        /// </summary>
        private int m_outtype;      //出入状态 1出 2入
        /// <summary>
        /// Both start as "" and are written only by their setters. The matching getters compute
        /// their text from m_billtype and m_outtype instead, so these stored values are never
        /// returned.
        /// </summary>
        private string m_billtypedesc = "";
        private string m_qtyTitle="";
        /// <summary>
        /// Handler, receiver and recipient fields are independent strings. No property here ties
        /// recipientid or recipientname to billtype 2, so they can be filled on any bill type.
        /// </summary>
        private string m_handlerid;         //经手人ID
        private string m_handlername;       //经手人名称
        private string m_receiver;          //收货人
        private string m_remark;            //备注

        /// <summary>
        /// Both start null because they have no initialiser, unlike m_billtypedesc and m_qtyTitle.
        /// </summary>
        private string m_recipientid;        //领用人ID
        private string m_recipientname;      //领用人名称        


        /// <summary>
        /// id
        /// </summary>              
        public long id
        {
            get { return m_id; }
            set
            {
                // The setter assigns and then notifies without comparing old and new values. Every
                // property in these models follows this pattern, so assigning the same value twice
                // raises two notifications.
                m_id = value;
                // The property name is passed as a string literal, which the compiler does not
                // check. Renaming a property without editing this text leaves the notification
                // carrying the old name.
                RaisePropertyChanged("id");
            }
        }

        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }

        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }

        public int bsid
        {
            get { return m_bsid; }
            set
            {
                m_bsid = value;
                RaisePropertyChanged("bsid");
            }
        }

        /// <summary>
        /// 单据号
        /// </summary>        
        public string billid
        {
            get { return m_billid; }
            set
            {
                m_billid = value;
                RaisePropertyChanged("billid");
            }
        }

        /// <summary>
        /// 单据编号
        /// </summary>        
        public string billno
        {
            get { return m_billno; }
            set
            {
                m_billno = value;
                RaisePropertyChanged("billno");
            }
        }

        /// <summary>
        /// 制单人ID
        /// </summary>        
        public string createid
        {
            get { return m_createid; }
            set
            {
                m_createid = value;
                RaisePropertyChanged("createid");
            }
        }

        /// <summary>
        /// 制单人名称
        /// </summary>        
        public string createname
        {
            get { return m_createname; }
            set
            {
                m_createname = value;
                RaisePropertyChanged("createname");
            }
        }

        /// <summary>
        /// 制单时间
        /// </summary>        
        public DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }

        /// <summary>
        /// 审核人ID
        /// </summary>        
        public string signid
        {
            get { return m_signid; }
            set
            {
                m_signid = value;
                RaisePropertyChanged("signid");
            }
        }

        /// <summary>
        /// 审核人名称
        /// </summary>       
        public string signname
        {
            get { return m_signname; }
            set
            {
                m_signname = value;
                RaisePropertyChanged("signname");
            }
        }

        /// <summary>
        /// 审核时间
        /// </summary>        
        public DateTime signtime
        {
            get { return m_signtime; }
            set
            {
                m_signtime = value;
                RaisePropertyChanged("signtime");
            }
        }

        /// <summary>
        /// 状态，0未审核，1已审核
        /// </summary>        
        public int status
        {
            get { return m_status; }
            set
            {
                // Assigning status also makes the computed statusdesc text change.
                m_status = value;
                RaisePropertyChanged("status");
                // statusdesc has no field update of its own to announce, so this second call is
                // the only signal that its text moved. Without it, listeners would keep the
                // previous description after an audit.
                RaisePropertyChanged("statusdesc");
            }
        }
        /// <summary>
        /// Computed from status on each read. The setter exists, but what it stores is not
        /// returned.
        /// </summary>
        public string statusdesc
        {
            get
            {
                // Reads the status property, which returns m_status. For example, status 1 gives
                // 已审核, while 0, 2 or -1 all give 未审核, because any value other than 1 falls to the
                // else branch.
                if (status == 1)
                {
                    return "已审核";
                }
                else
                {
                    return "未审核";
                }
            }
            set
            {
                // The value lands in m_statusdesc and a notification is raised, yet the next read
                // still returns the status-based text. To change what is shown, assign status
                // instead.
                m_statusdesc = value;
                RaisePropertyChanged("statusdesc");
            }
        }

        /// <summary>
        /// 变更类型，1报损，2领用，3库变，4其他
        /// </summary>        
        public int billtype
        {
            get { return m_billtype; }
            set
            {
                // billtypedesc and qtyTitle both switch on m_billtype, so both derived names are
                // raised here as well as billtype itself.
                m_billtype = value;
                RaisePropertyChanged("billtype");
                // Raised so any listener re-reads the label text after the code changes, for
                // example from 1 to 2, where billtypedesc moves from 报损 to 领用.
                RaisePropertyChanged("billtypedesc");
                RaisePropertyChanged("qtyTitle");
            }
        }

        /// <summary>
        /// Display text for billtype, computed on each read from m_billtype.
        /// </summary>
        public string billtypedesc
        {
            get
            {
                // Codes 1 to 4 map to fixed labels. For example, billtype 3 returns 库存调整 and
                // billtype 4 returns 其它出入库.
                switch (m_billtype)
                {
                    case 1:
                        return "报损";
                    case 2:
                        return "领用";
                    case 3:
                        return "库存调整";
                    case 4:
                        return "其它出入库";
                    // Covers 0, which is the value of a freshly constructed bill, and any code
                    // outside 1 to 4. Such bills show 未知.
                    default:
                        return "未知";
                }
            }
            set
            {
                // Writes m_billtypedesc, which the getter above ignores. The notification fires,
                // but the text returned is unchanged unless billtype also changes.
                m_billtypedesc = value;
                RaisePropertyChanged("billtypedesc");
            }
        }

        /// <summary>
        /// 报损表示，其他出入库时区分出入库
        /// </summary>
        public int outtype
        {
            get { return m_outtype; }
            set
            {
                // outtype feeds only the case-4 branch of qtyTitle, so that is the single derived
                // name raised here. billtypedesc does not read outtype.
                m_outtype = value;
                RaisePropertyChanged("outtype");
                // Without this, a type-4 bill switching between out and in would keep showing the
                // old column heading.
                RaisePropertyChanged("qtyTitle");
            }
        }

        /// <summary>
        /// 数据对应的列名
        /// </summary>
        public string qtyTitle
        {
            get
            {
                // Picks the quantity heading from billtype first. Only code 4 looks at m_outtype:
                // billtype 4 with outtype 1 gives 出库, billtype 4 with outtype 2 gives 入库, and
                // billtype 2 gives 领用数量 whatever outtype holds.
                switch (m_billtype)
                {
                    case 1:
                        return "报损数量";
                    case 2:
                        return "领用数量";
                    case 3:
                        return "变更数量";
                    case 4:
                        // Any outtype other than 1 reaches the else branch, so an unset outtype of
                        // 0 on a type-4 bill reads as 入库.
                        if(m_outtype == 1)
                            return "出库";
                        else
                            return "入库";
                    // Reached for billtype 0 on a new instance and for any code not listed above.
                    default:
                        return "数量";
                }
            }
            set
            {
                // As with the other computed properties, the stored value is not what the getter
                // returns.
                m_qtyTitle = value;
                RaisePropertyChanged("qtyTitle");
            }
        }

        

        /// <summary>
        /// 经手人ID
        /// </summary>        
        public string handlerid
        {
            get { return m_handlerid; }
            set
            {
                m_handlerid = value;
                RaisePropertyChanged("handlerid");
            }
        }

        /// <summary>
        /// 经手人名称
        /// </summary>        
        public string handlername
        {
            get { return m_handlername; }
            set
            {
                m_handlername = value;
                RaisePropertyChanged("handlername");
            }
        }

        /// <summary>
        /// 收货人
        /// </summary>        
        public string receiver
        {
            get { return m_receiver; }
            set
            {
                m_receiver = value;
                RaisePropertyChanged("receiver");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>        
        public string remark
        {
            get { return m_remark; }
            set
            {
                m_remark = value;
                RaisePropertyChanged("remark");
            }
        }

        /// <summary>
        /// 领用人ID
        /// </summary>        
        public string recipientid
        {
            get { return m_recipientid; }
            set
            {
                m_recipientid = value;
                RaisePropertyChanged("recipientid");
            }
        }

        /// <summary>
        /// 领用人名称
        /// </summary>        
        public string recipientname
        {
            get { return m_recipientname; }
            set
            {
                m_recipientname = value;
                RaisePropertyChanged("recipientname");
            }
        }
        #region 从表
        /// <summary>
        /// Lines of this bill. It has no initialiser, so it is null until a caller assigns a list,
        /// and readers must handle null before iterating.
        /// </summary>
        private List<t_kc_modify_detail_Model> m_DetailList;


        public List<t_kc_modify_detail_Model> DetailList
        {
            get { return m_DetailList; }
            set
            {
                // Only replacing the whole list raises DetailList. Adding or removing items on the
                // existing List<T> sends no notification, because List<T> does not report its
                // changes and this setter is not called.
                m_DetailList = value;
                RaisePropertyChanged("DetailList");
            }
        }
        #endregion

    }

    /// <summary>
    /// One line of a stocktake pre-check bill. It holds the recorded stock, the pre-computed stock
    /// and the counted quantity, along with prices, batch data, colour, size and packaging values
    /// for one product.
    /// </summary>
    [Serializable]
    public class t_kc_precheck_detail_Model : NotificationObject
    {
        private long m_id;              //明细ID
        private int m_spid;
        private int m_sid;
        private string m_mbillid;       //对应t_kc_precheck_master主键值
        private string m_productid;     //货品编号
        /// <summary>
        /// stockqty, precheckqty and qty are independent decimals. No property in this class
        /// computes a difference between them or keeps them in step.
        /// </summary>
        private decimal m_stockqty;     //当前库存数
        private decimal m_precheckqty;  //预计算库存数
        private decimal m_qty;          //盘点数
        private decimal m_costprice;    //成本价
        private decimal m_saleprice;    //销售价
        private int m_isort;            //排序号
        private string m_batchno;       //批次号
        /// <summary>
        /// Nullable, so a line without batch dates keeps null here. This differs from the master
        /// models, whose non-nullable times default to DateTime.MinValue.
        /// </summary>
        private DateTime? m_birthdate;    //生产日期
        private DateTime? m_validdate;    //有效期至
        /// <summary>
        /// Defaults to "00" rather than null, as does m_sizeid below. A line created without colour
        /// or size still carries a non-null code until a caller assigns null.
        /// </summary>
        private string m_colorid = "00";      //颜色编号
        private string m_colorname;     //颜色名称
        private string m_sizeid="00";        //尺码编号
        private string m_sizename;      //尺码名称
        private string m_remark;        //备注
        /// <summary>
        /// Both are nullable but start at 1, so a new line reports itemtype 1 and packagenum 1. A
        /// reader can still meet null after a caller assigns it.
        /// </summary>
        private int? m_itemtype = 1;
        private decimal? m_packagenum = 1;
        /// <summary>
        /// No initialiser, so packageid is null on a new line even though packagenum starts at 1.
        /// </summary>
        private string m_packageid;

        /// <summary>
        /// These product attributes are copies held on the line itself. Nothing here looks them up
        /// from productid or refreshes them when productid changes.
        /// </summary>
        private string m_productcode;   //货品编码
        private string m_productname;   //货品名称
        private string m_productunit;   //货品单位
        private string m_productsize;   //货品规格
        private string m_producttypeid; //货品类型
        /// <summary>
        /// Selection state for the line, exposed through the virtual IsSelected property.
        /// </summary>
        private bool m_IsSelected;      //选中


        /// <summary>
        /// 明细ID
        /// </summary>              
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }

        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }

        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }

        /// <summary>
        /// 对应t_kc_precheck_master主键值
        /// </summary>        
        public string mbillid
        {
            get { return m_mbillid; }
            set
            {
                m_mbillid = value;
                RaisePropertyChanged("mbillid");
            }
        }

        /// <summary>
        /// 货品编号
        /// </summary>        
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
            }
        }

        /// <summary>
        /// 当前库存数
        /// </summary>        
        public decimal stockqty
        {
            get { return m_stockqty; }
            set
            {
                m_stockqty = value;
                RaisePropertyChanged("stockqty");
            }
        }

        /// <summary>
        /// 预计算库存数
        /// </summary>        
        public decimal precheckqty
        {
            get { return m_precheckqty; }
            set
            {
                m_precheckqty = value;
                RaisePropertyChanged("precheckqty");
            }
        }

        /// <summary>
        /// 盘点数
        /// </summary>        
        public decimal qty
        {
            get { return m_qty; }
            set
            {
                m_qty = value;
                RaisePropertyChanged("qty");
            }
        }

        /// <summary>
        /// 成本价
        /// </summary>        
        public decimal costprice
        {
            get { return m_costprice; }
            set
            {
                m_costprice = value;
                RaisePropertyChanged("costprice");
            }
        }

        /// <summary>
        /// 销售价
        /// </summary>        
        public decimal saleprice
        {
            get { return m_saleprice; }
            set
            {
                m_saleprice = value;
                RaisePropertyChanged("saleprice");
            }
        }

        /// <summary>
        /// 排序号
        /// </summary>        
        public int isort
        {
            get { return m_isort; }
            set
            {
                m_isort = value;
                RaisePropertyChanged("isort");
            }
        }

        /// <summary>
        /// 批次号
        /// </summary>        
        public string batchno
        {
            get { return m_batchno; }
            set
            {
                m_batchno = value;
                RaisePropertyChanged("batchno");
            }
        }

        /// <summary>
        /// 生产日期
        /// </summary>        
        public DateTime? birthdate
        {
            get { return m_birthdate; }
            set
            {
                m_birthdate = value;
                RaisePropertyChanged("birthdate");
            }
        }

        /// <summary>
        /// 有效期至
        /// </summary>        
        public DateTime? validdate
        {
            get { return m_validdate; }
            set
            {
                m_validdate = value;
                RaisePropertyChanged("validdate");
            }
        }

        /// <summary>
        /// 颜色编号
        /// </summary>        
        public string colorid
        {
            get { return m_colorid; }
            set
            {
                m_colorid = value;
                RaisePropertyChanged("colorid");
            }
        }

        /// <summary>
        /// 颜色名称
        /// </summary>        
        public string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                RaisePropertyChanged("colorname");
            }
        }

        /// <summary>
        /// 尺码编号
        /// </summary>        
        public string sizeid
        {
            get { return m_sizeid; }
            set
            {
                m_sizeid = value;
                RaisePropertyChanged("sizeid");
            }
        }

        /// <summary>
        /// 尺码名称
        /// </summary>        
        public string sizename
        {
            get { return m_sizename; }
            set
            {
                m_sizename = value;
                RaisePropertyChanged("sizename");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>        
        public string remark
        {
            get { return m_remark; }
            set
            {
                m_remark = value;
                RaisePropertyChanged("remark");
            }
        }

        /// <summary>
        /// 货品编码
        /// </summary>        
        public string productcode
        {
            get { return m_productcode; }
            set
            {
                m_productcode = value;
                RaisePropertyChanged("productcode");
            }
        }

        /// <summary>
        /// 货品名称
        /// </summary>        
        public string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }

        /// <summary>
        /// 货品单位
        /// </summary>        
        public string productunit
        {
            get { return m_productunit; }
            set
            {
                m_productunit = value;
                RaisePropertyChanged("productunit");
            }
        }

        /// <summary>
        /// 货品规格
        /// </summary>        
        public string productsize
        {
            get { return m_productsize; }
            set
            {
                m_productsize = value;
                RaisePropertyChanged("productsize");
            }
        }

        /// <summary>
        /// 货品类型
        /// </summary>        
        public string producttypeid
        {
            get { return m_producttypeid; }
            set
            {
                m_producttypeid = value;
                RaisePropertyChanged("producttypeid");
            }
        }

        /// <summary>
        /// Virtual, so a derived class can override it. The base version raises IsSelected on every
        /// assignment like the other properties.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }


        /// <summary>
        /// 货品类型
        /// </summary>        
        public int? itemtype
        {
            get { return m_itemtype; }
            set
            {
                m_itemtype = value;
                RaisePropertyChanged("itemtype");
            }
        }

        /// <summary>
        /// 系数
        /// </summary>        
        public decimal? packagenum
        {
            get { return m_packagenum; }
            set
            {
                m_packagenum = value;
                RaisePropertyChanged("packagenum");
            }
        }

        /// <summary>
        /// 主单位
        /// </summary>        
        public string packageid
        {
            get { return m_packageid; }
            set
            {
                m_packageid = value;
                RaisePropertyChanged("packageid");
            }
        }
    }

    /// <summary>
    /// Header of a stocktake pre-check bill. It records creator, auditor, plan and the filter
    /// values typeid, brand and rackno, and it holds its lines in DetailList.
    /// </summary>
    [Serializable]
    public class t_kc_precheck_master_Model : NotificationObject
    {
        private long m_id;                  //单据ID
        private int m_spid;
        private int m_sid;
        /// <summary>
        /// Unlike t_kc_precheck_detail_Model, this header has a bsid. The line type links back to
        /// the header only through its string mbillid.
        /// </summary>
        private int m_bsid;
        private string m_billid;            //单据编号
        private string m_billno;
        private string m_createid;          //制单人ID
        private string m_createname;        //制单人名称
        /// <summary>
        /// Starts at DateTime.MinValue, as does m_signtime below. An unset time is
        /// indistinguishable from a stored one except by comparing with that value.
        /// </summary>
        private DateTime m_createtime = new DateTime(); //制单时间
        private string m_signid;            //审核人ID
        private string m_signname;          //审核人名称
        /// <summary>
        /// Nothing links this to status, so an audited bill can still report MinValue if the time
        /// is not assigned.
        /// </summary>
        private DateTime m_signtime = new DateTime();       //审核时间
        private int m_status;               //状态，0未审核，1已审核
        private string m_statusdesc;
        private string m_planid;            //盘点计划ID
        private string m_planname;          //盘点计划名称
        /// <summary>
        /// A plain code with no derived text in this class, unlike the stock change bill. The
        /// billtype setter here raises only billtype.
        /// </summary>
        private int m_billtype;
        private string m_typeid;                //货品类型
        private string m_brand;             //品牌
        private string m_rackno;            //货架编号
        private string m_remark;            //备注
        #region 从表
        /// <summary>
        /// Null until assigned, since there is no initialiser.
        /// </summary>
        private List<t_kc_precheck_detail_Model> m_DetailList;

        #endregion
        /// <summary>
        /// 单据ID
        /// </summary>              
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }

        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }

        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }

        public int bsid
        {
            get { return m_bsid; }
            set
            {
                m_bsid = value;
                RaisePropertyChanged("bsid");
            }
        }

        /// <summary>
        /// 单据编号
        /// </summary>        
        public string billid
        {
            get { return m_billid; }
            set
            {
                m_billid = value;
                RaisePropertyChanged("billid");
            }
        }

        /// <summary>
        /// 单据编号
        /// </summary>        
        public string billno
        {
            get { return m_billno; }
            set
            {
                m_billno = value;
                RaisePropertyChanged("billno");
            }
        }

        /// <summary>
        /// 制单人ID
        /// </summary>        
        public string createid
        {
            get { return m_createid; }
            set
            {
                m_createid = value;
                RaisePropertyChanged("createid");
            }
        }

        /// <summary>
        /// 制单人名称
        /// </summary>        
        public string createname
        {
            get { return m_createname; }
            set
            {
                m_createname = value;
                RaisePropertyChanged("createname");
            }
        }

        /// <summary>
        /// 制单时间
        /// </summary>        
        public DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }

        /// <summary>
        /// 审核人ID
        /// </summary>        
        public string signid
        {
            get { return m_signid; }
            set
            {
                m_signid = value;
                RaisePropertyChanged("signid");
            }
        }

        /// <summary>
        /// 审核人名称
        /// </summary>       
        public string signname
        {
            get { return m_signname; }
            set
            {
                m_signname = value;
                RaisePropertyChanged("signname");
            }
        }

        /// <summary>
        /// 审核时间
        /// </summary>        
        public DateTime signtime
        {
            get { return m_signtime; }
            set
            {
                m_signtime = value;
                RaisePropertyChanged("signtime");
            }
        }

        /// <summary>
        /// 状态，0未审核，1已审核
        /// </summary>        
        public int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                RaisePropertyChanged("status");
                RaisePropertyChanged("statusdesc");
            }
        }
        /// <summary>
        /// Same rule as the stock change bill: status 1 gives 已审核, and any other value, including
        /// the default 0, gives 未审核.
        /// </summary>
        public string statusdesc
        {
            get
            {
                if (status == 1)
                {
                    return "已审核";
                }
                else
                {
                    return "未审核";
                }
            }
            set
            {
                // Stored and announced, but the getter above recomputes from status, so this value
                // is not returned.
                m_statusdesc = value;
                RaisePropertyChanged("statusdesc");
            }
        }

        /// <summary>
        /// 盘点计划ID
        /// </summary>        
        public string planid
        {
            get { return m_planid; }
            set
            {
                m_planid = value;
                RaisePropertyChanged("planid");
            }
        }

        /// <summary>
        /// 盘点计划名称
        /// </summary>        
        public string planname
        {
            get { return m_planname; }
            set
            {
                m_planname = value;
                RaisePropertyChanged("planname");
            }
        }

        /// <summary>
        /// No description property is derived from this code here, so nothing else needs to be
        /// raised when it changes.
        /// </summary>
        public int billtype
        {
            get { return m_billtype; }
            set
            {
                m_billtype = value;
                RaisePropertyChanged("billtype");
            }
        }

        /// <summary>
        /// 货品类型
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
        /// 品牌
        /// </summary>        
        public string brand
        {
            get { return m_brand; }
            set
            {
                m_brand = value;
                RaisePropertyChanged("brand");
            }
        }

        /// <summary>
        /// 货架编号
        /// </summary>        
        public string rackno
        {
            get { return m_rackno; }
            set
            {
                m_rackno = value;
                RaisePropertyChanged("rackno");
            }
        }

        /// <summary>
        /// 备注
        /// </summary>        
        public string remark
        {
            get { return m_remark; }
            set
            {
                m_remark = value;
                RaisePropertyChanged("remark");
            }
        }

        /// <summary>
        /// 明细
        /// </summary>        
        public List<t_kc_precheck_detail_Model> DetailList
        {
            get { return m_DetailList; }
            set { 
                // Raised only when the list reference is replaced. Item changes inside the list do
                // not reach listeners through this property.
                m_DetailList = value; RaisePropertyChanged("DetailList"); 
            }
        }

    }

    /// <summary>
    /// Stock record for one product, colour and size, holding quantity, cost price, last inbound
    /// quantity and date, and an update time.
    /// </summary>
    [Serializable]
    public class t_kc_product_storage_Model : NotificationObject
    {
        private long m_id;              //ID
        /// <summary>
        /// Here sid comes before spid, the reverse of the bill models. Both are plain ints set
        /// independently.
        /// </summary>
        private int m_sid;              //商家ID
        private int m_spid;             //商场ID
        private string m_storename;     //门店编号
        private string m_productid;     //产品编号
        private decimal m_qty;          //库存数量
        private decimal m_costprice;    //成本价
        /// <summary>
        /// lastinqty and lastindate are separate fields. Setting qty does not update them, and they
        /// do not update qty.
        /// </summary>
        private decimal m_lastinqty;    //最近一次入库数量
        private DateTime m_lastindate = new DateTime(); //最近一次入库时间
        /// <summary>
        /// No default here, so colorid and sizeid start null. This contrasts with
        /// t_kc_precheck_detail_Model, where they default to "00".
        /// </summary>
        private string m_colorid;       //颜色编号
        private string m_color;         //颜色名称
        private string m_sizeid;        //尺码编号
        private string m_size;          //尺码名称
        /// <summary>
        /// Starts at DateTime.MinValue and is not touched by any other setter. Changing qty leaves
        /// updatetime as it was.
        /// </summary>
        private DateTime m_updatetime = new DateTime(); //更新时间


        /// <summary>
        /// ID
        /// </summary>              
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }

        /// <summary>
        /// 商家ID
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

        /// <summary>
        /// 商场ID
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

        /// <summary>
        /// 门店编号
        /// </summary>        
        public string storename
        {
            get { return m_storename; }
            set
            {
                m_storename = value;
                RaisePropertyChanged("storename");
            }
        }

        /// <summary>
        /// 产品编号
        /// </summary>        
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
            }
        }

        /// <summary>
        /// 库存数量
        /// </summary>        
        public decimal qty
        {
            get { return m_qty; }
            set
            {
                m_qty = value;
                RaisePropertyChanged("qty");
            }
        }

        /// <summary>
        /// 成本价
        /// </summary>        
        public decimal costprice
        {
            get { return m_costprice; }
            set
            {
                m_costprice = value;
                RaisePropertyChanged("costprice");
            }
        }

        /// <summary>
        /// 最近一次入库数量
        /// </summary>        
        public decimal lastinqty
        {
            get { return m_lastinqty; }
            set
            {
                m_lastinqty = value;
                RaisePropertyChanged("lastinqty");
            }
        }

        /// <summary>
        /// 最近一次入库时间
        /// </summary>        
        public DateTime lastindate
        {
            get { return m_lastindate; }
            set
            {
                m_lastindate = value;
                RaisePropertyChanged("lastindate");
            }
        }

        /// <summary>
        /// 颜色编号
        /// </summary>        
        public string colorid
        {
            get { return m_colorid; }
            set
            {
                m_colorid = value;
                RaisePropertyChanged("colorid");
            }
        }

        /// <summary>
        /// 颜色名称
        /// </summary>        
        public string color
        {
            get { return m_color; }
            set
            {
                m_color = value;
                RaisePropertyChanged("color");
            }
        }

        /// <summary>
        /// 尺码编号
        /// </summary>        
        public string sizeid
        {
            get { return m_sizeid; }
            set
            {
                m_sizeid = value;
                RaisePropertyChanged("sizeid");
            }
        }

        /// <summary>
        /// 尺码名称
        /// </summary>        
        public string size
        {
            get { return m_size; }
            set
            {
                m_size = value;
                RaisePropertyChanged("size");
            }
        }

        /// <summary>
        /// 更新时间
        /// </summary>        
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }
    }

    /// <summary>
    /// One changed item in a label change record, giving the item name with its old and new values.
    /// It is linked by ssendflagid. Every string starts as "", so a new instance never returns null
    /// until a caller assigns one.
    /// </summary>
    [Serializable]
    public class t_labelchange_info_Model : NotificationObject
    {
        private long m_id;              //主键id
        private string m_productid = "";          //产品ID
        private string m_ssendflagid = "";        //改价指令ID
        private string m_itemname = "";           //更改项目名称
        private string m_oldvalue = "";           //原来的值
        /// <summary>
        /// Old and new values are both held as text whatever the item's real type is. Any numeric
        /// comparison needs parsing first.
        /// </summary>
        private string m_newvalue = "";           //新值 

        /// <summary>
        /// 主键id
        /// </summary>              
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }

        /// <summary>
        /// 产品ID
        /// </summary>        
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
            }
        }

        /// <summary>
        /// 改价指令ID
        /// </summary>        
        public string ssendflagid
        {
            get { return m_ssendflagid; }
            set
            {
                m_ssendflagid = value;
                RaisePropertyChanged("ssendflagid");
            }
        }

        /// <summary>
        /// 更改项目名称
        /// </summary>        
        public string itemname
        {
            get { return m_itemname; }
            set
            {
                m_itemname = value;
                RaisePropertyChanged("itemname");
            }
        }

        /// <summary>
        /// 原来的值
        /// </summary>        
        public string oldvalue
        {
            get { return m_oldvalue; }
            set
            {
                m_oldvalue = value;
                RaisePropertyChanged("oldvalue");
            }
        }

        /// <summary>
        /// 新值
        /// </summary>        
        public string newvalue
        {
            get { return m_newvalue; }
            set
            {
                m_newvalue = value;
                RaisePropertyChanged("newvalue");
            }
        }
    }

    /// <summary>
    /// One label send record for a product in a store. statusinfo turns the numeric feedback status
    /// into display text on each read.
    /// </summary>
    [Serializable]
    public class t_labelsend_info_Model : NotificationObject
    {
        private long m_id;      //记录ID
        private int m_sid;      //商家ID
        private int m_spid;     //商场ID
        private string m_storename = "";  //门店编号
        private string m_productid = "";  //产品ID
        private string m_productname = "";    //产品名称
        private string m_productbarcode = ""; //产品条码
        private string m_productcode = "";    //产品编码
        private string m_helpcode = "";   //助记符
        /// <summary>
        /// Written only by the statusinfo setter. The getter ignores it and works from m_status.
        /// </summary>
        private string m_statusinfo = "";         //电子标签提交状态
        private string m_updaterecinfo = "";      //更新值
        /// <summary>
        /// Defaults to 0, which statusinfo maps to 提交成功. A freshly created record therefore reads
        /// as a successful submission before any feedback is stored.
        /// </summary>
        private int m_status;       //电子标签反馈状态
        private DateTime m_createtime = new DateTime();     //时间


        /// <summary>
        /// 记录ID
        /// </summary>              
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("id");
            }
        }

        /// <summary>
        /// 商家ID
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

        /// <summary>
        /// 商场ID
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

        /// <summary>
        /// 门店编号
        /// </summary>        
        public string storename
        {
            get { return m_storename; }
            set
            {
                m_storename = value;
                RaisePropertyChanged("storename");
            }
        }

        /// <summary>
        /// 产品ID
        /// </summary>        
        public string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
            }
        }

        /// <summary>
        /// 产品名称
        /// </summary>        
        public string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }

        /// <summary>
        /// 产品条码
        /// </summary>        
        public string productbarcode
        {
            get { return m_productbarcode; }
            set
            {
                m_productbarcode = value;
                RaisePropertyChanged("productbarcode");
            }
        }

        /// <summary>
        /// 产品编码
        /// </summary>        
        public string productcode
        {
            get { return m_productcode; }
            set
            {
                m_productcode = value;
                RaisePropertyChanged("productcode");
            }
        }

        /// <summary>
        /// 助记符
        /// </summary>        
        public string helpcode
        {
            get { return m_helpcode; }
            set
            {
                m_helpcode = value;
                RaisePropertyChanged("helpcode");
            }
        }

        /// <summary>
        /// 电子标签提交状态
        /// </summary> 
        public string statusinfo
        {
            get 
            {
                // 0 gives 提交成功. The -1 case and the default branch return the same text, so -1, 2
                // or any other value all give 提交失败.
                switch (m_status)
                {
                    case 0:
                        return "提交成功";
                    // Listed separately from default, but the result is identical. Removing this
                    // case would not change any output.
                    case -1:
                        return "提交失败";
                    default:
                        return "提交失败";
                }
            }
            set
            {
                // Stores into m_statusinfo and notifies, but reads still follow status. To change
                // the shown text, set status.
                m_statusinfo = value;
                RaisePropertyChanged("statusinfo");
            }
        }

        /// <summary>
        /// 更新值
        /// </summary>        
        public string updaterecinfo
        {
            get { return m_updaterecinfo; }
            set
            {
                m_updaterecinfo = value;
                RaisePropertyChanged("updaterecinfo");
            }
        }

        /// <summary>
        /// 电子标签反馈状态
        /// </summary>        
        public int status
        {
            get { return m_status; }
            set
            {
                // Because statusinfo is computed from m_status, both names are raised here.
                // Without the second call, listeners would keep stale submit text.
                m_status = value;
                RaisePropertyChanged("status");
                // Second notification for the derived text. For example, moving status from 0 to
                // -1 changes statusinfo from 提交成功 to 提交失败.
                RaisePropertyChanged("statusinfo");
            }
        }

        /// <summary>
        /// 时间
        /// </summary>        
        public DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }
    }

    /// <summary>
    /// One label print entry for a product, colour and size, with a print quantity, a print flag,
    /// creator and source bill. Most properties are virtual so a derived class can override them.
    /// id, spid, sid, createtime and updatetime are not virtual.
    /// </summary>
    [Serializable]
    public class t_label_print_flow_Model : NotificationObject
    {
        /// <summary>
        /// An int key, whereas the other models here use long ids.
        /// </summary>
        private int m_id;
        private int m_spid;
        private int m_sid;
        private bool m_IsSelected;              //选中标志

        private string m_productid = "";          //产品ID
        private string m_productcode = "";        //产品编码
        private string m_productname = "";        //产品名称
        private string m_colorid = "";            //颜色编号
        private string m_colorname = "";          //颜色名称
        /// <summary>
        /// Starts as "00" while m_colorid starts as "". A new entry therefore has an empty colour
        /// code but a non-empty size code.
        /// </summary>
        private string m_sizeid = "00";            //尺码编号
        private string m_sizename = "";           //尺码名称
        /// <summary>
        /// Starts at 1, so a new entry asks for one label unless the quantity is changed. It is a
        /// decimal, so fractional values are not rejected here.
        /// </summary>
        private decimal m_qty = 1;                  //标签打印数量
        /// <summary>
        /// A decimal starting at 0. No property in this class maps its values to text or checks its
        /// range.
        /// </summary>
        private decimal m_printflag;                //打印标记
        private DateTime m_createtime = new DateTime();     //创建时间
        private DateTime m_updatetime = new DateTime();     //更新时间
        private string m_createid = "";           //创建人ID
        private string m_createname = "";         //创建人名称
        private string m_billid = "";             //来源单据


        /// <summary>
        /// Not virtual, unlike the product fields below, so a derived class cannot override it.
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

        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                RaisePropertyChanged("spid");
            }
        }

        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                RaisePropertyChanged("sid");
            }
        }

        /// <summary>
        /// 选中标志，绑定到选择项
        /// </summary>
        public virtual bool IsSelected
        {
            // Virtual, so a derived class can replace the getter and setter. The base setter
            // always raises IsSelected, even when the value is unchanged.
            get { return m_IsSelected; }
            set { m_IsSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// 产品ID
        /// </summary>        
        public virtual string productid
        {
            get { return m_productid; }
            set
            {
                m_productid = value;
                RaisePropertyChanged("productid");
            }
        }

        /// <summary>
        /// 产品编码
        /// </summary>        
        public virtual string productcode
        {
            get { return m_productcode; }
            set
            {
                m_productcode = value;
                RaisePropertyChanged("productcode");
            }
        }

        /// <summary>
        /// 产品名称
        /// </summary>        
        public virtual string productname
        {
            get { return m_productname; }
            set
            {
                m_productname = value;
                RaisePropertyChanged("productname");
            }
        }

        /// <summary>
        /// 颜色编号
        /// </summary>        
        public virtual string colorid
        {
            get { return m_colorid; }
            set
            {
                m_colorid = value;
                RaisePropertyChanged("colorid");
            }
        }

        /// <summary>
        /// 颜色名称
        /// </summary>        
        public virtual string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                RaisePropertyChanged("colorname");
            }
        }

        /// <summary>
        /// 尺码编号
        /// </summary>        
        public virtual string sizeid
        {
            get { return m_sizeid; }
            set
            {
                m_sizeid = value;
                RaisePropertyChanged("sizeid");
            }
        }

        /// <summary>
        /// 尺码名称
        /// </summary>        
        public virtual string sizename
        {
            get { return m_sizename; }
            set
            {
                m_sizename = value;
                RaisePropertyChanged("sizename");
            }
        }

        /// <summary>
        /// 打印标记
        /// </summary>        
        public virtual decimal printflag
        {
            get { return m_printflag; }
            set
            {
                m_printflag = value;
                RaisePropertyChanged("printflag");
            }
        }
        /// <summary>
        /// 标签打印数量
        /// </summary>        
        public virtual decimal qty
        {
            get { return m_qty; }
            set
            {
                m_qty = value;
                RaisePropertyChanged("qty");
            }
        }
        /// <summary>
        /// 创建时间
        /// </summary>        
        public DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                RaisePropertyChanged("createtime");
            }
        }

        /// <summary>
        /// 更新时间
        /// </summary>        
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                RaisePropertyChanged("updatetime");
            }
        }

        /// <summary>
        /// 创建人ID
        /// </summary>        
        public virtual string createid
        {
            get { return m_createid; }
            set
            {
                m_createid = value;
                RaisePropertyChanged("createid");
            }
        }

        /// <summary>
        /// 创建人名称
        /// </summary>        
        public virtual string createname
        {
            get { return m_createname; }
            set
            {
                m_createname = value;
                RaisePropertyChanged("createname");
            }
        }

        /// <summary>
        /// 来源单据
        /// </summary>        
        public virtual string billid
        {
            get { return m_billid; }
            set
            {
                m_billid = value;
                RaisePropertyChanged("billid");
            }
        }



    }

    /// <summary>
    /// A named label print plan with its code and content text, plus an integer appupdateflag. All
    /// strings start as "" and the flag starts at 0.
    /// </summary>
    [Serializable]
    public class t_label_print_plan_Model : NotificationObject
    {
        /// <summary>
        /// Empty-string defaults mean a new plan never reports null for code, name or content until
        /// a caller assigns null.
        /// </summary>
        private string m_code = "";            //打印方案代码字符串
        private string m_name = "";            //名称
        private string m_content = "";         //内容文字
        /// <summary>
        /// An int with no mapping in this class. Only appupdateflag is virtual among this model's
        /// properties.
        /// </summary>
        private int m_appupdateflag = 0;    //app更新

        /// <summary>
        /// 打印方案代码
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

        /// <summary>
        /// 名称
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
        /// 自定义内容
        /// </summary>        
        public string content
        {
            get { return m_content; }
            set
            {
                m_content = value;
                RaisePropertyChanged("content");
            }
        }

        /// <summary>
        /// app刷新标志
        /// </summary>        
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set
            {
                m_appupdateflag = value;
                RaisePropertyChanged("appupdateflag");
            }
        }

    }

    /// <summary>
    /// Pairs one label print entry with one t_bi_product_Model instance. Both references are null
    /// until assigned, and this class does not check that they refer to the same product.
    /// </summary>
    [Serializable]
    public class t_label_Product_Model : NotificationObject
    {
        /// <summary>
        /// Held by reference. Property changes inside these objects raise notifications on those
        /// objects, not LabelData or ProductData here.
        /// </summary>
        private t_label_print_flow_Model m_LabelData;
        private t_bi_product_Model m_ProductData;

        /// <summary>
        /// 标签数据
        /// </summary>        
        public t_label_print_flow_Model LabelData
        {
            get { return m_LabelData; }
            // Raised only when the reference itself is replaced, for example when a different
            // label entry is paired with this row.
            set { m_LabelData = value; RaisePropertyChanged("LabelData"); }
        }

        /// <summary>
        /// 产品数据
        /// </summary>        
        public t_bi_product_Model ProductData
        {
            get { return m_ProductData; }
            // Same rule as LabelData: only replacing the reference notifies through this class.
            set { m_ProductData = value; RaisePropertyChanged("ProductData"); }
        }
        
    }
}
