/*
 * Holds one shop order for data binding. Private fields hold the stored values, and each public
 * property writes its field and raises change notifications by name. The derived texts are
 * computed afresh from the fields on every read. Because no derived value is cached, a bound
 * screen sees a new one only when some setter raises its name, so each setter fans out to every
 * text that reads its field. The status texts combine orderstatus, deliverytype and urgentstatus,
 * and the money texts combine goodsamt, deliveryfee and payableamt. Order lines and payment
 * records travel with the order in two public lists.
 */
using System;
using System.Collections.Generic;

namespace Models.DBModels
{
    /// <summary>
    /// Bindable record for one online shop order. Every setter raises PropertyChanged even when the
    /// value is unchanged. Each setter also raises every derived text that reads its field, so a
    /// new derived property must be added to the setters of all the fields it reads.
    /// </summary>
    [Serializable]
    public class t_mall_order_master_Model : NotificationObject
    {
        /// <summary>
        /// Selection state kept beside the order data; no derived text reads it, and its setter
        /// raises only IsSelected.
        /// </summary>
        private bool m_IsSelected;

        private long m_id;

        private int m_spid;

        private int m_sid;

        private string m_billid;

        private string m_billno;

        private string m_vipid;

        private string m_vipno;

        private string m_vipname;

        private string m_wxoperid;

        private int m_ordertype;

        /// <summary>
        /// Read only by Formatpaytype, where the value 2 overrides whatever paytype holds.
        /// </summary>
        private int m_payoption;

        private int m_paytype;

        /// <summary>
        /// Read by six derived texts. Each treats 1 as pickup, but they split 0 differently:
        /// deliverytypeText shows it as undecided, while the bill, receipt and time labels group it
        /// with delivery.
        /// </summary>
        private int m_deliverytype;

        private decimal m_goodsamt;

        private decimal m_deliveryfee;

        private decimal m_subtracted;

        private decimal m_coupons;

        private decimal m_payableamt;

        private decimal m_paidamt;

        /// <summary>
        /// No derived text reads topayamt, and nothing here keeps it in step with payableamt or
        /// paidamt.
        /// </summary>
        private decimal m_topayamt;

        /// <summary>
        /// Stored as given; unlike orderstatus, no text in this class maps paystatus codes.
        /// </summary>
        private int m_paystatus;

        /// <summary>
        /// Feeds orderstatusText, sendTimeLabel, sendTimeText and urgentStatusText; codes 5 and 7
        /// also decide which stored time sendTimeText returns.
        /// </summary>
        private int m_orderstatus;

        private string m_remark;

        private string m_consigneename;

        private string m_consigneemobile;

        private string m_consigneeaddress;

        /// <summary>
        /// addressNew puts the area before the address, joined by one space.
        /// </summary>
        private string m_consigneearea;

        private string m_message;

        private int m_expressid;

        /// <summary>
        /// Together with m_expressname it decides expressFlag, and a blank value in either makes
        /// the flag 0.
        /// </summary>
        private string m_expressno;        

        private string m_sendoutmessage;

        /// <summary>
        /// Read by takecodeText, which shows it only for pickup, and by flownoFormat, which falls
        /// back to it when flowno is blank.
        /// </summary>
        private string m_takecode;        

        /// <summary>
        /// DateTime.MinValue marks a time not yet set. The same holds for sendtime and oktime
        /// below, and sendTimeText returns either one without checking.
        /// </summary>
        private DateTime m_createtime = DateTime.MinValue;

        private DateTime m_sendtime = DateTime.MinValue;

        private DateTime m_oktime = DateTime.MinValue;

        /// <summary>
        /// An int, not a bool; no text in this class reads it, so any value is kept as is.
        /// </summary>
        private int m_isprint;

        private string m_cancelreason;

        /// <summary>
        /// Kept beside m_goodsamt. DiscountAmt and its formatted twin read m_goodsamt, not this
        /// field.
        /// </summary>
        private decimal m_goodsamtori;

        private decimal m_nowpoint;

        private decimal m_nowmoney;

        private decimal m_allsalemoney;

        /// <summary>
        /// Only the value 1 makes urgentStatusText non-empty, and then only for order statuses 1
        /// and 3.
        /// </summary>
        private int m_urgentstatus;

        private string m_expressname;

        /// <summary>
        /// When it holds non-whitespace text, flownoFormat prefers it over m_takecode.
        /// </summary>
        private string m_flowno;

        /// <summary>
        /// These two lists are public fields, not properties. They stay null until assigned, and
        /// neither replacing them nor adding items notifies bound screens.
        /// </summary>
        public List<t_mall_order_detail_Model> detailList;
        public List<wx_pay_recode_Model> payList;

       


        public virtual bool IsSelected
        {
            get
            {
                return this.m_IsSelected;
            }
            set
            {               
                this.m_IsSelected = value;
                this.RaisePropertyChanged("IsSelected");                
            }
        }

        public long id
        {
            get
            {
                return this.m_id;
            }
            set
            {
                this.m_id = value;
                // Each setter stores the field before raising, so a handler that reads the
                // property during the event already sees the new value. The same order holds in
                // every setter below.
                this.RaisePropertyChanged("id");
            }
        }

        public int spid
        {
            get
            {
                return this.m_spid;
            }
            set
            {
                this.m_spid = value;
                this.RaisePropertyChanged("spid");
            }
        }

        public int sid
        {
            get
            {
                return this.m_sid;
            }
            set
            {
                this.m_sid = value;
                this.RaisePropertyChanged("sid");
            }
        }

        public string billid
        {
            get
            {
                return this.m_billid;
            }
            set
            {
                this.m_billid = value;
                this.RaisePropertyChanged("billid");
            }
        }

        public string billno
        {
            get
            {
                return this.m_billno;
            }
            set
            {
                this.m_billno = value;
                this.RaisePropertyChanged("billno");
            }
        }

        public string vipid
        {
            get
            {
                return this.m_vipid;
            }
            set
            {
                this.m_vipid = value;
                this.RaisePropertyChanged("vipid");
            }
        }

        public string vipno
        {
            get
            {
                return this.m_vipno;
            }
            set
            {
                this.m_vipno = value;
                this.RaisePropertyChanged("vipno");
            }
        }

        public string vipname
        {
            get
            {
                return this.m_vipname;
            }
            set
            {
                this.m_vipname = value;
                this.RaisePropertyChanged("vipname");
            }
        }

        public string wxoperid
        {
            get
            {
                return this.m_wxoperid;
            }
            set
            {
                this.m_wxoperid = value;
                this.RaisePropertyChanged("wxoperid");
            }
        }

        public int ordertype
        {
            get
            {
                return this.m_ordertype;
            }
            set
            {
                this.m_ordertype = value;
                this.RaisePropertyChanged("ordertype");
            }
        }

        public int payoption
        {
            get
            {
                return this.m_payoption;
            }
            set
            {
                // Only payoption is raised here. Example: changing payoption from 1 to 2 leaves a
                // bound Formatpaytype on the old payment text until paytype is assigned again.
                this.m_payoption = value;
                this.RaisePropertyChanged("payoption");
            }
        }

        public int paytype
        {
            get
            {
                return this.m_paytype;
            }
            set
            {
                this.m_paytype = value;
                this.RaisePropertyChanged("paytype");
                // Formatpaytype also reads payoption, and the payoption setter does not raise it.
                // Assign payoption before paytype so the raised text reflects both.
                this.RaisePropertyChanged("Formatpaytype");
            }
        }

        /// <summary>
        /// Example: payoption 1 with paytype 3 gives the paytype 3 text, while payoption 2 with the
        /// same paytype gives the cash-on-delivery text.
        /// </summary>
        public virtual string Formatpaytype
        {
            get
            {
                // Cash on delivery (payoption 2) takes precedence over any paytype value.
                if (m_payoption == 2)
                {
                    return "货到付款";
                }
                switch (m_paytype)
                {
                    case 1:
                        {
                            return "现金支付";
                        }
                    case 2:
                        {
                            return "会员卡支付";
                        }
                    case 3:
                        {
                            return "微信支付";
                        }
                    case 4:
                        {
                            return "支付宝支付";
                        }
                    // Any paytype outside 1 to 4, including the default 0, yields the invalid
                    // payment method text.
                    default:
                        {
                            return "无效支付方式";
                        }
                }
            }
        }

        public int deliverytype
        {
            get
            {
                return this.m_deliverytype;
            }
            set
            {
                this.m_deliverytype = value;
                // Six derived texts read deliverytype, so all of them are raised here.
                // orderstatus also raises sendTimeLabel, because that text reads both fields.
                this.RaisePropertyChanged("deliverytype");
                this.RaisePropertyChanged("deliverytypeText");
                this.RaisePropertyChanged("sendTimeLabel");
                this.RaisePropertyChanged("deliverytypeReceiptLabel");
                this.RaisePropertyChanged("sendTimeReceiptLabel");
                this.RaisePropertyChanged("deliverytypeBillText");
                this.RaisePropertyChanged("takecodeText");
            }
        }

        /// <summary>
        /// Example: 0 gives 未确定, 1 gives 自提, and 2, 3 or -1 all give 配送.
        /// </summary>
        public virtual string deliverytypeText
        {
            get
            {
                // Only 0 (undecided) and 1 (pickup) are distinct here; every other value counts as
                // delivery.
                switch (m_deliverytype)
                {
                    case 0:
                        {
                            return "未确定";
                        }
                    case 1:
                        {
                            return "自提";
                        }
                    default:
                        {
                            return "配送";
                        }
                }
            }
        }

        /// <summary>
        /// Example: for deliverytype 0 the bill title is 配送单, while deliverytypeText for the same
        /// order shows 未确定.
        /// </summary>
        public virtual string deliverytypeBillText
        {
            get
            {
                // Unlike deliverytypeText, 0 goes with delivery here; only 1 gives the pickup bill
                // title.
                switch (m_deliverytype)
                {
                    case 0:
                        {
                            return "配送单";
                        }
                    case 1:
                        {
                            return "自提单";
                        }
                    default:
                        {
                            return "配送单";
                        }
                }
            }
        }

        /// <summary>
        /// As with deliverytypeBillText, undecided and delivery share the delivery wording, and
        /// only 1 switches to pickup.
        /// </summary>
        public virtual string deliverytypeReceiptLabel
        {
            get
            {
                switch (m_deliverytype)
                {
                    case 0:
                        {
                            return "配送信息";
                        }
                    case 1:
                        {
                            return "取货信息";
                        }
                    default:
                        {
                            return "配送信息";
                        }
                }
            }
        }

        /// <summary>
        /// Reads deliverytype only, whereas sendTimeLabel checks orderstatus first. Example:
        /// deliverytype 1 with orderstatus 5 gives 取货时间： here but 完成时间： from sendTimeLabel.
        /// </summary>
        public virtual string sendTimeReceiptLabel
        {
            get
            {
                switch (m_deliverytype)
                {
                    case 0:
                        {
                            return "送达时间：";
                        }
                    case 1:
                        {
                            return "取货时间：";
                        }
                    default:
                        {
                            return "送达时间：";
                        }
                }
            }
        }



        /// <summary>
        /// goodsamt has no formatted text of its own; its setter raises the discount pair because
        /// DiscountAmt adds it.
        /// </summary>
        public decimal goodsamt
        {
            get
            {
                return this.m_goodsamt;
            }
            set
            {
                this.m_goodsamt = value;
                this.RaisePropertyChanged("goodsamt");
                // Names passed to RaisePropertyChanged must match the property names exactly,
                // including the spelling FromatDiscountAmt, or bindings never refresh.
                this.RaisePropertyChanged("DiscountAmt");
                this.RaisePropertyChanged("FromatDiscountAmt");
            }
        }

        public decimal deliveryfee
        {
            get
            {
                return this.m_deliveryfee;
            }
            set
            {
                this.m_deliveryfee = value;
                this.RaisePropertyChanged("deliveryfee");
                this.RaisePropertyChanged("Formatdeliveryfee");
                this.RaisePropertyChanged("DiscountAmt");
                this.RaisePropertyChanged("FromatDiscountAmt");
            }
        }

        /// <summary>
        /// The custom format uses the current culture's decimal separator, so under a culture with
        /// a comma separator the same 5 would show as ￥5,00. The other money texts here behave the
        /// same way.
        /// </summary>
        public virtual string Formatdeliveryfee
        {
            get
            {
                // "#0.00" keeps at least one integer digit and exactly two decimals: 5 shows as
                // ￥5.00, 0.5 as ￥0.50 and -3 as ￥-3.00.
                return "￥" + m_deliveryfee.ToString("#0.00");
            }
        }

        /// <summary>
        /// subtracted is not part of DiscountAmt, so its setter raises only its own two names.
        /// </summary>
        public decimal subtracted
        {
            get
            {
                return this.m_subtracted;
            }
            set
            {
                this.m_subtracted = value;
                this.RaisePropertyChanged("subtracted");
                this.RaisePropertyChanged("Formatsubtracted");
            }
        }

        public virtual string Formatsubtracted
        {
            get
            {
                // The minus sign is fixed text, so a stored 2 shows as -￥2.00 and a negative value
                // would carry two signs.
                return "-￥" + m_subtracted.ToString("#0.00");
            }
        }

        /// <summary>
        /// Like subtracted, coupons stays out of DiscountAmt and refreshes only itself and
        /// Formatcoupons.
        /// </summary>
        public decimal coupons
        {
            get
            {
                return this.m_coupons;
            }
            set
            {
                this.m_coupons = value;
                this.RaisePropertyChanged("coupons");
                this.RaisePropertyChanged("Formatcoupons");
            }
        }

        public virtual string Formatcoupons
        {
            get
            {
                // Uses the same literal minus as Formatsubtracted: coupons of 10 show as -￥10.00.
                return "-￥" + m_coupons.ToString("#0.00");
            }
        }

        /// <summary>
        /// This is the same figure as DiscountAmt, formatted with "#0.00". goodsamt, deliveryfee
        /// and payableamt each raise both properties.
        /// </summary>
        public virtual string FromatDiscountAmt
        {
            get
            {
                // Example: goods 50, fee 0 and payable 50 give ￥0.00; goods 40, fee 5 and payable
                // 50 give ￥-5.00.
                return "￥" + (m_goodsamt + m_deliveryfee - m_payableamt).ToString("#0.00");
            }
        }

        /// <summary>
        /// This is the reduction from goods plus delivery down to the payable amount, for example
        /// goods 100 + fee 8 - payable 95 = 13. subtracted and coupons are not read here. A payable
        /// above the sum gives a negative result.
        /// </summary>
        public virtual decimal DiscountAmt
        {
            get
            {
                return m_goodsamt + m_deliveryfee - m_payableamt;
            }
        }

        /// <summary>
        /// payableamt is subtracted in DiscountAmt, hence the discount pair is raised; paidamt and
        /// topayamt are left as they are.
        /// </summary>
        public decimal payableamt
        {
            get
            {
                return this.m_payableamt;
            }
            set
            {
                this.m_payableamt = value;
                this.RaisePropertyChanged("payableamt");
                this.RaisePropertyChanged("DiscountAmt");
                this.RaisePropertyChanged("FromatDiscountAmt");
            }
        }

        public decimal paidamt
        {
            get
            {
                return this.m_paidamt;
            }
            set
            {
                this.m_paidamt = value;
                this.RaisePropertyChanged("paidamt");
                this.RaisePropertyChanged("Fromatpaidamt");
            }
        }

        /// <summary>
        /// Example: paidamt 12.3 shows as ￥12.30, and 0 shows as ￥0.00.
        /// </summary>
        public virtual string Fromatpaidamt
        {
            get
            {
                return "￥" + m_paidamt.ToString("#0.00");
            }
        }

        public decimal topayamt
        {
            get
            {
                return this.m_topayamt;
            }
            set
            {
                this.m_topayamt = value;
                this.RaisePropertyChanged("topayamt");
            }
        }

        public int paystatus
        {
            get
            {
                return this.m_paystatus;
            }
            set
            {
                this.m_paystatus = value;
                this.RaisePropertyChanged("paystatus");
            }
        }

        public int orderstatus
        {
            get
            {
                return this.m_orderstatus;
            }
            set
            {
                this.m_orderstatus = value;
                this.RaisePropertyChanged("orderstatus");
                // These three texts read orderstatus. urgentStatusText reads it too but is raised
                // only by urgentstatus, so set orderstatus first when both change.
                this.RaisePropertyChanged("sendTimeLabel");
                this.RaisePropertyChanged("sendTimeText");
                this.RaisePropertyChanged("orderstatusText");
            }
        }

        /// <summary>
        /// Example: orderstatus 2 gives the pickup-time label even when deliverytype is 3.
        /// Orderstatus 4 with deliverytype 1 reaches the same label through the default branch.
        /// </summary>
        public virtual string sendTimeLabel
        {
            get
            {
                // Statuses 2, 5 and 7 have fixed labels; every other status falls back to the
                // deliverytype check.
                switch (m_orderstatus)
                {
                    case 2:
                        {
                            return "取货时间：";
                        }
                    case 5:
                        {
                            return "完成时间：";
                        }
                    case 7:
                        {
                            return "取消时间：";
                        }
                    default:
                        {
                            if (m_deliverytype == 1)
                            {
                                return "取货时间：";
                            }
                            else
                            {
                                return "送达时间：";
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Returns a DateTime rather than a string, so formatting is left to the caller. Example:
        /// orderstatus 7 with oktime never set returns DateTime.MinValue even when sendtime is set.
        /// </summary>
        public virtual DateTime sendTimeText
        {
            get
            {
                // Completed (5) and cancelled (7) orders show oktime, and all others show
                // sendtime. Either may still be DateTime.MinValue.
                switch (m_orderstatus)
                {
                    case 5:
                    case 7:
                        {
                            return this.m_oktime;
                        }
                    default:
                        {
                            return this.m_sendtime;
                        }
                }
            }
        }

        /// <summary>
        /// Example: 6 shows 取消待确认 and 7 shows 已取消, but only 7 is treated as cancelled by
        /// sendTimeLabel and sendTimeText.
        /// </summary>
        public virtual string orderstatusText
        {
            get
            {
                // Codes 1 to 10 have their own texts; 0 and any other value show the unknown text.
                switch (m_orderstatus)
                {
                    case 1:
                        {
                            return "新订单";
                        }
                    case 2:
                        {
                            return "待取货";
                        }
                    case 3:
                        {
                            return "待配送";
                        }
                    case 4:
                        {
                            return "配送中";
                        }
                    case 5:
                        {
                            return "已完成";
                        }
                    case 6:
                        {
                            return "取消待确认";
                        }
                    case 7:
                        {
                            return "已取消";
                        }
                    case 8:
                        {
                            return "未接单";
                        }
                    case 9:
                        {
                            return "退款中";
                        }
                    case 10:
                        {
                            return "退款失败";
                        }
                    default:
                        {
                            return "未知";
                        }
                }
            }
        }

        public string remark
        {
            get
            {
                return this.m_remark;
            }
            set
            {
                this.m_remark = value;
                this.RaisePropertyChanged("remark");
            }
        }

        public string consigneename
        {
            get
            {
                return this.m_consigneename;
            }
            set
            {
                this.m_consigneename = value;
                this.RaisePropertyChanged("consigneename");
            }
        }

        public string consigneemobile
        {
            get
            {
                return this.m_consigneemobile;
            }
            set
            {
                this.m_consigneemobile = value;
                this.RaisePropertyChanged("consigneemobile");
            }
        }

        public string consigneeaddress
        {
            get
            {
                return this.m_consigneeaddress;
            }
            set
            {
                this.m_consigneeaddress = value;
                this.RaisePropertyChanged("consigneeaddress");
                this.RaisePropertyChanged("addressNew");
            }
        }

        /// <summary>
        /// Example: area "X" and address "Y" give "X Y"; a null area with address "Y" gives " Y",
        /// keeping the leading space.
        /// </summary>
        public virtual string addressNew
        {
            get
            {
                // This is plain concatenation, so a null part becomes empty. With neither part
                // set, the result is a single space.
                return m_consigneearea + " " + m_consigneeaddress;
            }
        }

        public string consigneearea
        {
            get
            {
                return this.m_consigneearea;
            }
            set
            {
                this.m_consigneearea = value;
                this.RaisePropertyChanged("consigneearea");
                // Both address setters raise addressNew, since it reads both fields.
                this.RaisePropertyChanged("addressNew");
            }
        }

        public string message
        {
            get
            {
                return this.m_message;
            }
            set
            {
                this.m_message = value;
                this.RaisePropertyChanged("message");
            }
        }

        public int expressid
        {
            get
            {
                return this.m_expressid;
            }
            set
            {
                this.m_expressid = value;
                this.RaisePropertyChanged("expressid");
            }
        }

        public string expressno
        {
            get
            {
                return this.m_expressno;
            }
            set
            {
                this.m_expressno = value;
                this.RaisePropertyChanged("expressno");
                // expressFlag reads expressno, so both this setter and the expressname setter
                // raise it.
                this.RaisePropertyChanged("expressFlag");
            }
        }

        public string sendoutmessage
        {
            get
            {
                return this.m_sendoutmessage;
            }
            set
            {
                this.m_sendoutmessage = value;
                this.RaisePropertyChanged("sendoutmessage");
            }
        }

        public string takecode
        {
            get
            {
                return this.m_takecode;
            }
            set
            {
                this.m_takecode = value;
                this.RaisePropertyChanged("takecode");
                // Raises both texts that read takecode, though flownoFormat actually changes only
                // when flowno is blank.
                this.RaisePropertyChanged("takecodeText");
                this.RaisePropertyChanged("flownoFormat");
            }
        }

        public virtual string takecodeText
        {
            get
            {
                // The take code is shown only for pickup (deliverytype 1); other types get an
                // empty string. For pickup the result is null if takecode was never set.
                if (m_deliverytype == 1)
                {
                    return m_takecode;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// No derived text reads createtime, so its setter raises only its own name.
        /// </summary>
        public DateTime createtime
        {
            get
            {
                return this.m_createtime;
            }
            set
            {
                this.m_createtime = value;
                this.RaisePropertyChanged("createtime");
            }
        }
                
        public DateTime sendtime
        {
            get
            {
                return this.m_sendtime;
            }
            set
            {
                this.m_sendtime = value;
                // sendTimeText is raised even for orderstatus 5 or 7, where it reads oktime and so
                // its value does not change.
                this.RaisePropertyChanged("sendtime");
                this.RaisePropertyChanged("sendTimeText");
            }
        }

        public DateTime oktime
        {
            get
            {
                return this.m_oktime;
            }
            set
            {
                this.m_oktime = value;
                // Likewise, oktime affects sendTimeText only for orderstatus 5 and 7, though the
                // name is raised for every status.
                this.RaisePropertyChanged("oktime");
                this.RaisePropertyChanged("sendTimeText");
            }
        }

        public int isprint
        {
            get
            {
                return this.m_isprint;
            }
            set
            {
                this.m_isprint = value;
                this.RaisePropertyChanged("isprint");
            }
        }

        public string cancelreason
        {
            get
            {
                return this.m_cancelreason;
            }
            set
            {
                this.m_cancelreason = value;
                this.RaisePropertyChanged("cancelreason");
            }
        }

        public decimal goodsamtori
        {
            get
            {
                return this.m_goodsamtori;
            }
            set
            {
                this.m_goodsamtori = value;
                this.RaisePropertyChanged("goodsamtori");
            }
        }

        /// <summary>
        /// nowpoint, nowmoney and allsalemoney are plain stored decimals; no text or amount in this
        /// class reads them.
        /// </summary>
        public decimal nowpoint
        {
            get
            {
                return this.m_nowpoint;
            }
            set
            {
                this.m_nowpoint = value;
                this.RaisePropertyChanged("nowpoint");
            }
        }

        public decimal nowmoney
        {
            get
            {
                return this.m_nowmoney;
            }
            set
            {
                this.m_nowmoney = value;
                this.RaisePropertyChanged("nowmoney");
            }
        }

        public decimal allsalemoney
        {
            get
            {
                return this.m_allsalemoney;
            }
            set
            {
                this.m_allsalemoney = value;
                this.RaisePropertyChanged("allsalemoney");
            }
        }

        public int urgentstatus
        {
            get
            {
                return this.m_urgentstatus;
            }
            set
            {
                this.m_urgentstatus = value;
                this.RaisePropertyChanged("urgentstatus");
                this.RaisePropertyChanged("urgentStatusText");
            }
        }

        /// <summary>
        /// Example: urgentstatus 1 with orderstatus 4 gives an empty string, and urgentstatus 2
        /// gives one for any status.
        /// </summary>
        public virtual string urgentStatusText
        {
            get
            {
                // Text appears only when urgentstatus is 1 and the order is new (1) or awaiting
                // delivery (3). In every other case the result is an empty string.
                if (m_urgentstatus == 1)
                {
                    switch (m_orderstatus)
                    {
                        case 1:
                            {
                                return "加急订单";
                            }
                        case 3:
                            {
                                return "加急配送";
                            }
                        default:
                            {
                                return "";
                            }
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        public string expressname
        {
            get
            {
                return this.m_expressname;
            }
            set
            {
                this.m_expressname = value;
                this.RaisePropertyChanged("expressname");
                this.RaisePropertyChanged("expressFlag");
            }
        }

        /// <summary>
        /// Returns an int flag of 1 or 0 rather than a bool. Example: name "X" with number "  "
        /// gives 0.
        /// </summary>
        public virtual int expressFlag
        {
            get
            {
                // Both name and number must contain non-whitespace characters. If either is null,
                // empty or whitespace-only, the flag is 0.
                if (!string.IsNullOrWhiteSpace(m_expressname) && !string.IsNullOrWhiteSpace(m_expressno))
                {
                    return 1;
                }
                return 0;
            }
        }

        
        public string flowno
        {
            get
            {
                return this.m_flowno;
            }
            set
            {
                this.m_flowno = value;
                this.RaisePropertyChanged("flowno");
                this.RaisePropertyChanged("flownoFormat");
            }
        }
                
        /// <summary>
        /// Example: flowno null with takecode "A7" gives "A7", while flowno "5" gives "#5" whatever
        /// takecode holds.
        /// </summary>
        public virtual string flownoFormat
        {
            get
            {
                // The flow number wins when present, so " 12 " becomes "#12". When it is null or
                // blank, takecode is returned as is: no # prefix, regardless of deliverytype, and
                // possibly null. Both the flowno and takecode setters raise this text.
                if (!string.IsNullOrWhiteSpace(m_flowno))
                {
                    return "#" + m_flowno.Trim();
                }
                else
                {
                    return m_takecode;
                }
            }
        }
    }
}
