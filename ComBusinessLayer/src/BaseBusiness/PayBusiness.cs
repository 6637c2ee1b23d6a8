/*
 * Reads the store's active payment methods from local SQLite tables, adds tendered amounts onto a
 * sale and its selected payment method, and builds and stores the sale's payment rows. The
 * online-pay methods send the amount in cents to paymentBusiness or WxFacePayBusiness. On success
 * they look up the local payway, copy the trade numbers onto it and add one row through
 * InsertSalePaywayList, then return an object array ordered as result, payment list, master.
 * MasterCalc adds, updates or removes the row for payway code "05" from an amount that
 * AmountHandleBusiness derives. SavePayInfo then writes master, details and payments in that order
 * and stops at the first failure. Most queries are scoped by the spid and sid held in
 * CommBusiness.
 */
namespace ComBusinessLayer.BaseBusiness
{
    using Models.DBModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.SQLite;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using Newtonsoft.Json;
    using QRCoder;
    using ComBusinessLayer;
    using ComBusinessLayer.IBaseBusiness;
    using SeviceLayer.DbService;
    using SeviceLayer;

    /// <summary>
    /// Apart from the three helper instances below, the class keeps no state. Every other value
    /// comes from CommBusiness.systemParam or from the arguments, and many methods change the
    /// models they are given in place, so callers see those changes even when they ignore the
    /// return value.
    /// </summary>
    public class PayBusiness : IPayBusiness
    {
        /// <summary>
        /// One instance per PayBusiness. SavePayInfo and SaveMonitor use the master and detail
        /// helpers for their writes, and the online-pay methods use paymentBusiness to check,
        /// convert and charge pay codes.
        /// </summary>
        private MasterDBBusiness masterDBBusiness = new MasterDBBusiness();
        private DetailBusiness detailBusiness = new DetailBusiness();
        private PaymentBusiness paymentBusiness = new PaymentBusiness();

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL literal by doubling each quote, so
        /// a'b becomes a''b. A null value becomes an empty string, so the query still parses and
        /// simply matches an empty value.
        /// </summary>
        private static string SqlText(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        #region 获取支付方式（供模板窗体显示）
        /// <summary>
        /// 获取支付方式（供模板窗体显示）
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<PaywayinfoModel> GetPaywayinfolist()
        {
            ObservableCollection<PaywayinfoModel> wayinfolist = new ObservableCollection<PaywayinfoModel>();
            string sql = string.Empty;
            // Checks whether this sid has any KeyType 1 shortcut rows. The answer decides whether
            // the join below takes this sid's payway sort order or the rows stored under sid 0.
            string sqlT = "select Count(*) from t_shortcutkey where KeyType = 1 and sid=" + CommBusiness.systemParam.sid;
            int iCount = DbHelper.execSqlInt(sqlT);
            // The sid condition is appended to the LEFT JOIN's ON clause rather than to WHERE.
            // Payways with no matching shortcut row therefore still appear, with a null isort.
            sql += @"select a.id, a.spid, a.code, a.name, a.rate, a.handoverflag, a.stopflag, a.status, a.paytype, a.createtime, a.udpatetime, a.pointflag, a.opendrawer, a.operid, a.opername, a.payid, b.paywayisort AS isort, a.vipaddflag, a.changeflag from t_bi_payway a LEFT JOIN t_shortcutkey b ON a.code = b.paywaycode AND b.KeyType = 1 ";
            if (iCount > 0)
            {
                sql += " AND b.sid=" + CommBusiness.systemParam.sid;
            }
            else
            {
                sql += " AND b.sid= 0";
            }
            sql += " where  a.status = 1 AND a.stopflag <> 1  and a.spid = " + CommBusiness.systemParam.spid;
            // Codes '01' to '05' come first in that fixed order. All other codes follow, sorted by
            // shortcut sort and then by the payway's own isort, with a missing value counting as
            // 100. For example, a code with paywayisort 2 sorts ahead of one that has no shortcut
            // row.
            sql += " order by (case a.code when '01' then 1 when '02' then 2 when '03' then 3 when '04' then 4 when '05' then 5 else 99 end), ifnull (b.paywayisort, 100), ifnull (a.isort, 100) ";
            wayinfolist = DbHelper.ExecuteList<PaywayinfoModel>(sql).ToObservableCollection();
            return wayinfolist;
        }

        /// <summary>
        /// Generic variant with no shortcut join. It returns every active, non-stopped payway of
        /// the current spid ordered by isort, mapped onto whatever T the caller supplies.
        /// </summary>
        public List<T> GetPayWayList<T>()
        {
            List<T> wayinfolist = new List<T>();
            string sql = "select * from t_bi_payway where status=1 and stopflag <> 1 and spid = " + CommBusiness.systemParam.spid + " order by isort";
            wayinfolist = DbHelper.ExecuteList<T>(sql);
            return wayinfolist;
        }

        /// <summary>
        /// Returns the single payway with this code in the current spid. MasterCalc and the
        /// online-pay methods use it to get the rate and name that go onto a new payment row.
        /// </summary>
        public T GetPaywayinfolistByCode<T>(string Code)
        {
            string sql = "select * from t_bi_payway where code='" + SqlText(Code) + "' and spid = "+ CommBusiness.systemParam.spid;
            return DbHelper.ExecuteObject<T>(sql);
        }

        /// <summary>
        /// Same lookup keyed by payid instead of code. MallPayToLocalPayList uses it and falls back
        /// to a blank model when nothing matches.
        /// </summary>
        public T GetPaywayinfolistByPayID<T>(string payid)
        {
            string sql = "select * from t_bi_payway where payid='" + SqlText(payid) + "' and spid = " + CommBusiness.systemParam.spid;
            return DbHelper.ExecuteObject<T>(sql);
        }
        #endregion


        #region 支付金额计算
        /// <summary>
        /// 支付金额计算
        /// </summary>
        /// <returns></returns>
        public object[] PayCalculation(t_sale_master_Model master, ObservableCollection<PaywayinfoModel> bindpaywaylist, string PayMoneyText, bool IsSmallChange = false)
        {
            // The returned array holds the same master and list references that were passed in.
            // The amounts are changed on those objects, so the array only repackages them.
            object[] Data = new object[2];
            Data[0] = master;
            Data[1] = bindpaywaylist;
            if (!string.IsNullOrWhiteSpace(PayMoneyText))
            {
                // First() throws InvalidOperationException when no payway is selected, and
                // Convert.ToDecimal throws FormatException on text that is not a number. Callers
                // must therefore ensure one selected row and numeric input.
                PaywayinfoModel model = bindpaywaylist.Where(a => a.IsSelected == true).First();
                // The master's payment is scaled by master.rate, while the payway keeps the raw
                // entered amount in payamt and scales rramt by its own rate. With input "50" and
                // both rates at 1, payment, payamt and rramt each grow by 50.
                master.payment += Convert.ToDecimal(PayMoneyText) * master.rate;
                model.payamt += Convert.ToDecimal(PayMoneyText);
                model.rramt += Convert.ToDecimal(PayMoneyText) * model.rate;
                // Change is set only when payment now exceeds the amount, IsSmallChange is false
                // and the payway allows change (changeflag 1). It equals the entered amount minus
                // ShowDueinamt as read at this point. If ShowDueinamt reads 80 and 100 is entered,
                // change becomes 20.
                if (master.Showpayment > master.Showamt)
                {
                    if (!IsSmallChange && model.changeflag == 1)
                    {
                        master.change = Convert.ToDecimal(PayMoneyText) - master.ShowDueinamt;
                    }
                }
            }
            return Data;
        }

        /// <summary>
        /// 退货支付金额计算
        /// </summary>
        /// <returns></returns>
        public object[] RetPayCalculation(t_sale_master_Model master, ObservableCollection<PaywayinfoModel> bindpaywaylist, string PayMoneyText)
        {
            // Return-sale counterpart of PayCalculation. It adds to payment, payamt and rramt the
            // same way but never computes change.
            object[] Data = new object[2];
            Data[0] = master;
            Data[1] = bindpaywaylist;
            if (!string.IsNullOrWhiteSpace(PayMoneyText))
            {
                PaywayinfoModel model = bindpaywaylist.Where(a => a.IsSelected == true).First();
                master.payment += Convert.ToDecimal(PayMoneyText) * master.rate;
                model.payamt += Convert.ToDecimal(PayMoneyText);
                model.rramt += Convert.ToDecimal(PayMoneyText) * model.rate;
            }
            return Data;
        }
        #endregion

        #region 业务数据插入
        /// <summary>
        /// 业务数据插入
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <param name="paywaylist"></param>
        /// <returns></returns>
        public bool SavePayInfo(t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> paywaylist)
        {
            // When GlobalTestGetMoney is set, nothing is saved. Any detail rows for the saleid and
            // the master row for the id are deleted instead, and the method reports success.
            if(CommBusiness.GlobalTestGetMoney)
            {
                if (master != null)
                {
                    detailBusiness.deltdetails(master.saleid);
                    masterDBBusiness.delMaster(master.id);
                }
                return true;
            }
            // A null master counts as success, so callers get true without any writes.
            if (master == null)
            {
                return true;
            }
            Log4NetService.NotesToFile(master.billno + "保存开始...");
            // Status 1 and the bill and update times are stamped onto the caller's master object
            // before it is written.
            master.status = 1;
            master.billdate = DateTime.Now;
            master.updatetime = DateTime.Now;
            // createtime comes from CommBusiness.GetDateTimeNow, while billdate and updatetime use the
            // local clock.
            master.createtime = CommBusiness.GetDateTimeNow();
            // cashid becomes an empty string when the logged-in user has no userid. Name and code
            // are copied as they are.
            master.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            master.cashname = CommBusiness.systemParam.SysUserModel.name;
            master.cashcode = CommBusiness.systemParam.SysUserModel.code;
            // roundamt is overwritten only when rows with payid "05" exist, and it becomes the sum
            // of their rramt. Otherwise any value already on the master, such as one set by
            // MasterCalc, is kept.
            if (paywaylist.Where(a => a.payid == "05").Count() > 0)
            {
                master.roundamt = paywaylist.Where(a => a.payid == "05").ToList().Sum(c => c.rramt);
            }
            
            // The writes run in the order master, details, payments. Each step returns false at
            // once on failure, and a failure is logged with the bill number.
            if (masterDBBusiness.RepalceMaster(master) == false)
            {
                Log4NetService.NotesToFile(master.billno + "保存主表失败");
                return false;
            }
            if (detailList != null)
            {
                Log4NetService.NotesToFile(master.billno + " 明细共" + detailList.Count() + "条,明细总金额" + detailList.Sum(c => c.rramt));
                // CalcPoint takes the detail list by ref, so InsertDetail writes whatever list
                // CalcPoint leaves in detailList. It also receives the payment rows as a List copy
                // of the collection.
                detailBusiness.CalcPoint(master, ref detailList, paywaylist.ToList());
                if (detailBusiness.InsertDetail(detailList, master) == false)
                {
                    Log4NetService.NotesToFile(master.billno + "保存明细失败");
                    return false;
                }
            }
            Log4NetService.NotesToFile(master.billno + " 付款共" + paywaylist.Count() + "条");

            // ReplacepaywaylistNew first deletes existing payment rows for this saleid. Saving the
            // same sale again therefore replaces its payments instead of adding duplicates.
            if (ReplacepaywaylistNew(paywaylist, master) == false)
            {
                Log4NetService.NotesToFile(master.billno + "保存付款失败");
                return false;
            }
            Log4NetService.NotesToFile(master.billno + "保存结束");
            return true;
        }
        /// <summary>
        /// 支付方式金额合计
        /// </summary>
        /// <param name="salePaywaylist"></param>
        /// <returns></returns>
        private ObservableCollection<t_sale_payway_Model> SumsalePaywaylist(ObservableCollection<t_sale_payway_Model> salePaywaylist)
        {
            // Merges rows that share a payid into the first row with that payid, summing payamt,
            // rramt, changeamt and faceamt. For example, two "01" rows of 30 and 20 become one row
            // with payamt 50. The result holds the original objects, now changed, not copies.
            ObservableCollection<t_sale_payway_Model> nodesamemodelist = new ObservableCollection<t_sale_payway_Model>();
            if (salePaywaylist.Count() > 0)
            {
                // The first model cannot already be in the empty result list, so it is added
                // without the lookup that later rows need. Both branches otherwise sum the same
                // way.
                bool first = true;
                foreach (t_sale_payway_Model model in salePaywaylist)
                {
                    if (first)
                    {
                        // Each Sum runs over the whole source list, including this model's own
                        // value, before the assignment. The value overwritten here is therefore
                        // counted exactly once.
                        model.payamt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.payamt);
                        model.rramt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.rramt);
                        model.changeamt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.changeamt);
                        model.faceamt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.faceamt);
                        nodesamemodelist.Add(model);
                        first = false;
                    }
                    else
                    {
                        if (nodesamemodelist.Where(a => a.payid == model.payid).Count() == 0)
                        {
                            model.payamt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.payamt);
                            model.rramt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.rramt);
                            model.changeamt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.changeamt);
                            model.faceamt = salePaywaylist.Where(a => a.payid == model.payid).Sum(a => a.faceamt);
                            nodesamemodelist.Add(model);
                        }
                    }
                }
            }

            return nodesamemodelist;
        }
        /// <summary>
        /// 付款
        /// </summary>
        /// <param name="paywaylist"></param>
        /// <returns></returns>
        public bool Replacepaywaylist(ObservableCollection<t_sale_payway_Model> paywaylist)
        {
            // Builds one parameter array per row and passes them all with a single insert
            // statement to DbHelper.ExecuteSql. Unlike ReplacepaywaylistNew, it does not delete
            // existing rows first, so it only appends.
            List<SQLiteParameter[]> parmsList = new List<SQLiteParameter[]>();
            string sql = "insert into t_sale_payway ("
                                                    + " id,spid,sid,saleid,payid,payname,payamt,rate,rramt,changeamt,vipid,vipno,vipname,voucher,faceamt"
                                                      + ",wxtrade,wxrefund,wxclientid,vipnowmoney,subsidyamt,vippocketmoney) values ("
                                                    + " @id,@spid,@sid,@saleid,@payid,@payname,@payamt,@rate,@rramt,@changeamt,@vipid,@vipno,@vipname,@voucher,@faceamt"
                                                    + ",@wxtrade,@wxrefund,@wxclientid,@vipnowmoney,@subsidyamt,@vippocketmoney"
                                                    + ")";
            foreach (t_sale_payway_Model payway in paywaylist)
            {
                // The id parameter is sent as null, so the stored id is left to the table
                // definition. A spid or sid of 0 on the row is replaced by the current values from
                // CommBusiness.
                SQLiteParameter[] parms = new SQLiteParameter[]{new SQLiteParameter("@id" ,null)
                   ,new SQLiteParameter("@spid" ,payway.spid==0?CommBusiness.GetSPID():payway.spid)
                   ,new SQLiteParameter("@sid" ,payway.sid==0?CommBusiness.GetSID():payway.sid)
                   ,new SQLiteParameter("@saleid" ,payway.saleid)
                   ,new SQLiteParameter("@payid" ,payway.payid)
                   ,new SQLiteParameter("@payname" ,payway.payname)
                   ,new SQLiteParameter("@payamt" ,payway.payamt)
                   ,new SQLiteParameter("@rate" ,payway.rate)
                   ,new SQLiteParameter("@rramt" ,payway.rramt)
                   ,new SQLiteParameter("@changeamt" ,payway.changeamt)
                   ,new SQLiteParameter("@vipid" ,payway.vipid)
                   ,new SQLiteParameter("@vipno" ,payway.vipno)
                   ,new SQLiteParameter("@vipname" ,payway.vipname)
                    ,new SQLiteParameter("@voucher" ,payway.voucher)
                     ,new SQLiteParameter("@faceamt" , payway.faceamt)
                     ,new SQLiteParameter("@wxtrade" , payway.wxtrade)
                    ,new SQLiteParameter("@wxrefund" , payway.wxrefund)
                    ,new SQLiteParameter("@wxclientid" ,payway.wxclientid)
                        ,new SQLiteParameter("@vipnowmoney" , payway.vipnowmoney),
                        new SQLiteParameter("@subsidyamt", payway.subsidyamt),
                        new SQLiteParameter("@vippocketmoney", payway.vippocketmoney)
                };
                parmsList.Add(parms);
            }
            return DbHelper.ExecuteSql(sql, parmsList);
        }
        /// <summary>
        /// 保存支付方式
        /// </summary>
        /// <param name="salePaywaylist"></param>
        /// <param name="model"></param>
        /// <param name="saleid"></param>
        /// <param name="changeamt"></param>
        /// <param name="Payamt"></param>
        /// <returns></returns>
        public ObservableCollection<t_sale_payway_Model> InsertSalePaywayList(ObservableCollection<t_sale_payway_Model> salePaywaylist, PaywayinfoModel model, string saleid, decimal changeamt, decimal Payamt = 0)
        {
            // Builds a new payment row from a payway model and adds it to the collection that was
            // passed in. The same collection instance is returned, so the caller's collection
            // changes as well.
            t_sale_payway_Model payway = new t_sale_payway_Model();
            payway.saleid = saleid;
            // A null or blank payid on the model is stored as an empty string, so later payid
            // comparisons never meet null.
            payway.payid = string.IsNullOrWhiteSpace(model.payid) ? "" : model.payid.ToString();
            payway.payname = model.name;
            payway.opendrawer = model.opendrawer;
            payway.paycode = model.code;
            // A Payamt of 0 means "use model.payamt". Any nonzero argument takes precedence over
            // the model.
            payway.payamt = Payamt == 0 ? model.payamt : Payamt;
            payway.rate = model.rate;
            // Change is subtracted only when an explicit Payamt is given. With Payamt 100, change
            // 20 and rate 1, payamt is 100 and rramt is 80. With Payamt 0, rramt is model.payamt
            // times rate and change is ignored.
            payway.rramt = (Payamt == 0 ? model.payamt : Payamt - changeamt) * model.rate;
            payway.changeamt = changeamt;
            payway.vipid = model.vipid;
            payway.vipno = model.vipno;
            payway.vipname = model.vipname;
            payway.vipnowmoney = model.vipnowmoney;
            payway.voucher = model.voucher;
            // A zero faceamt on the model falls back to the computed rramt, so face value equals
            // the amount received unless the model sets it.
            payway.faceamt = (model.faceamt == 0 ? payway.rramt : model.faceamt);
            payway.wxtrade = model.wxtrade;
            payway.wxrefund = model.wxrefund;
            payway.wxclientid = model.wxclientid;
            payway.viptypeid = model.viptypeid;
            payway.pointflag = model.pointflag;
            // spid and sid always come from the current session. This differs from the insert
            // methods, which only fall back to the session when the row holds 0.
            payway.spid = CommBusiness.GetSPID();
            payway.sid = CommBusiness.GetSID();
            payway.subsidyqty = model.subsidyqty;
            payway.subsidyamt = model.subsidyamt;
            payway.favcardnotpay = model.favcardnotpay;
            payway.vippocketmoney = model.vippocketmoney;
            salePaywaylist.Add(payway);
            return salePaywaylist;
        }
        #endregion

        #region 微支付
        /// <summary>
        /// 微支付
        /// </summary>
        public object[] WechatFacePay(t_sale_master_Model Master, string billno = "")
        {
            // Face pay always uses payway code "03". PayCode keeps that code for the local lookup
            // below, and PayWayCode is reassigned to the converted form.
            string PayCode = "03";
            string PayWayCode = "03";

            PaymentResult res = new PaymentResult();
            
            ObservableCollection<t_sale_payway_Model> salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            // The array's slots are result, new payment rows and master. On failure, the caller
            // gets the failed result, an empty list and the unchanged master.
            object[] Data = new object[] { res, salePaywaylistNew, Master};

            PayCode = PayWayCode;
            PayWayCode = paymentBusiness.ConvertPayWay(PayWayCode);
           
            salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            decimal PayAmt = 0;
            PayAmt = Master.Dueinamt;
            // The amount is sent in cents as text. A Dueinamt of 12.34 becomes "1234".
            // Convert.ToInt32 rounds fractional cents half to even, so 12.345 becomes "1234".
            res = WxFacePayBusiness.StartFacePay(Master.billno, Convert.ToInt32(PayAmt * 100).ToString(), "");
            Data[0] = res;
            if (res.Success)
            {
                PaywayinfoModel model = GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);
                model.payamt = PayAmt;
                model.wxtrade = res.OrderNo;
                model.wxclientid = res.ClientSN;
                // Change is passed as 0 and Payamt is left at its default, so the row's payamt and
                // rramt come from model.payamt, which was just set to the charged amount.
                salePaywaylistNew = InsertSalePaywayList(salePaywaylistNew, model, Master.saleid, 0);
                // The whole amount due counts as paid, so payment grows by exactly the charged
                // Dueinamt.
                Master.payment += Master.Dueinamt;
                Data[2] = Master;
                Data[1] = salePaywaylistNew;
            }
            else
            {
                // A failed face payment plays the failure sound before the untouched result array
                // is returned.
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                return Data;
            }

            return Data;
        }

        #endregion

        #region 聚合支付 微支付 支付宝 会员支付 银联
        /// <summary>
        /// 聚合支付 微支付 支付宝 会员支付 银联
        /// </summary>
        /// <param name="PayWayCode"></param>
        /// <param name="PayCode"></param>
        /// <param name="Master"></param>
        /// <param name="ApDueinamt">模板模式下，此值不能为0，且默认为当前模板的金额，应付金额需要付一半时，传入的是一半的金额</param>
        /// <param name="billno">模板模式下，为模板对应Master的saleid</param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public object[] OnlinePay(string PayWayCode, string PayCode, t_sale_master_Model Master, decimal ApDueinamt = 0, string billno = "",
            ObservableCollection<t_sale_detail_Model> detailList = null)
        {
            PaymentResult res = new PaymentResult();

            ObservableCollection<t_sale_payway_Model> salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            object[] Data = new object[] { res, salePaywaylistNew, Master };

            // The PayWayCode argument is replaced by the CheckPayWay result for PayCode, so the
            // value the caller passes is not used. The converted form is what goes to the payment
            // gateway.
            string convertedPayWay = paymentBusiness.CheckPayWay(PayCode);
            PayWayCode = convertedPayWay;
            
            convertedPayWay = paymentBusiness.ConvertPayWay(convertedPayWay);

            salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            decimal PayAmt = 0;
            // An ApDueinamt of 0 selects normal mode: the master's bill number is charged the
            // amount from GetDueinamt, and the detail list is passed along. Any other value is
            // template mode: that exact amount is charged under the billno argument, with no
            // details.
            if (ApDueinamt == 0)
            {
                // GetDueinamt is always asked for PAY_ALIPAY, so the rounding add-back applies to
                // every online method whenever the settings allow it. For example, with Dueinamt
                // 9.90 and RemoveZero 0.10, 10.00 is charged as "1000".
                PayAmt = GetDueinamt(Master, Constants.PAY_ALIPAY);
                res = paymentBusiness.Pay(Master.billno, Convert.ToInt32(PayAmt * 100).ToString(), PayCode, "", convertedPayWay, detailList); //退款或消费
            }
            else //平板模式取当前模板的金额
            {
                PayAmt = ApDueinamt;
                res = paymentBusiness.Pay(billno, Convert.ToInt32(ApDueinamt * 100).ToString(), PayCode, "", convertedPayWay, null); //退款或消费
            }
            Data[0] = res;
            if (res.Success)
            {
                PaywayinfoModel model = GetPaywayinfolistByCode<PaywayinfoModel>(PayWayCode);
                model.payamt = PayAmt;
                model.wxtrade = res.OrderNo;
                model.wxclientid = res.ClientSN;
                //模板模式下，暂时使用ApDueinamt，存储会员储值金额扣除的付款信息
                if (ApDueinamt == 0)
                {
                    salePaywaylistNew = InsertSalePaywayList(salePaywaylistNew, model, Master.saleid, 0);
                    Master.payment += PayAmt;
                    Data[2] = Master;
                }
                Data[1] = salePaywaylistNew;
            }
            else
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                return Data;
            }

            return Data;
        }
       
        /// <summary>
        /// 微信小票直连
        /// </summary>
        /// <param name="PayWayCode"></param>
        /// <param name="PayCode"></param>
        /// <param name="Master"></param>
        /// <param name="ApDueinamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public object[] WXDerectOnlinePay(string PayWayCode, string PayCode, t_sale_master_Model Master, decimal ApDueinamt = 0, string billno = "")
        {
            // Follows the same flow as OnlinePay but charges through WXDerectPay, which receives
            // neither the converted pay way nor a detail list. Success handling and the
            // template-mode rule are the same.
            PaymentResult res = new PaymentResult();

            ObservableCollection<t_sale_payway_Model> salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            object[] Data = new object[] { res, salePaywaylistNew, Master };

            string convertedPayWay = paymentBusiness.CheckPayWay(PayCode);
            PayWayCode = convertedPayWay;

            convertedPayWay = paymentBusiness.ConvertPayWay(convertedPayWay);

            salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            decimal PayAmt = 0;
            if (ApDueinamt == 0)
            {
                PayAmt = GetDueinamt(Master, Constants.PAY_ALIPAY);
                res = paymentBusiness.WXDerectPay(Master.billno, Convert.ToInt32(PayAmt * 100).ToString(), PayCode, ""); //退款或消费
            }
            else //平板模式取当前模板的金额
            {
                PayAmt = ApDueinamt;
                res = paymentBusiness.WXDerectPay(billno, Convert.ToInt32(ApDueinamt * 100).ToString(), PayCode, ""); //退款或消费
            }
            Data[0] = res;
            if (res.Success)
            {
                PaywayinfoModel model = GetPaywayinfolistByCode<PaywayinfoModel>(PayWayCode);
                model.payamt = PayAmt;
                model.wxtrade = res.OrderNo;
                model.wxclientid = res.ClientSN;
                //模板模式下，暂时使用ApDueinamt，存储会员储值金额扣除的付款信息
                if (ApDueinamt == 0)
                {
                    salePaywaylistNew = InsertSalePaywayList(salePaywaylistNew, model, Master.saleid, 0);
                    Master.payment += PayAmt;
                    Data[2] = Master;
                }
                Data[1] = salePaywaylistNew;
            }
            else
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                return Data;
            }

            return Data;
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <param name="CheckType"></param>
        /// <param name="PayWayCode"></param>
        /// <param name="PayCode"></param>
        /// <param name="Master"></param>
        /// <param name="ApDueinamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public object[] VHKOnlinePay(int CheckType,string PayWayCode, string PayCode, t_sale_master_Model Master, decimal ApDueinamt = 0, string billno = "")
        {
            // Follows the same flow as OnlinePay, with CheckType passed through to VHKPay and no
            // detail list. The amount, the success handling and the template-mode rule are the
            // same.
            PaymentResult res = new PaymentResult();

            ObservableCollection<t_sale_payway_Model> salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            object[] Data = new object[] { res, salePaywaylistNew, Master };

            string convertedPayWay = paymentBusiness.CheckPayWay(PayCode);
            PayWayCode = convertedPayWay;

            convertedPayWay = paymentBusiness.ConvertPayWay(convertedPayWay);

            salePaywaylistNew = new ObservableCollection<t_sale_payway_Model>();
            decimal PayAmt = 0;
            if (ApDueinamt == 0)
            {
                PayAmt = GetDueinamt(Master, Constants.PAY_ALIPAY);
                res = paymentBusiness.VHKPay(CheckType, Master.billno, Convert.ToInt32(PayAmt * 100).ToString(), PayCode, "", convertedPayWay); //退款或消费
            }
            else //平板模式取当前模板的金额
            {
                PayAmt = ApDueinamt;
                res = paymentBusiness.VHKPay(CheckType, billno, Convert.ToInt32(ApDueinamt * 100).ToString(), PayCode, "", convertedPayWay); //退款或消费
            }
            Data[0] = res;
            if (res.Success)
            {
                PaywayinfoModel model = GetPaywayinfolistByCode<PaywayinfoModel>(PayWayCode);
                model.payamt = PayAmt;
                model.wxtrade = res.OrderNo;
                model.wxclientid = res.ClientSN;
                //模板模式下，暂时使用ApDueinamt，存储会员储值金额扣除的付款信息
                if (ApDueinamt == 0)
                {
                    salePaywaylistNew = InsertSalePaywayList(salePaywaylistNew, model, Master.saleid, 0);
                    Master.payment += PayAmt;
                    Data[2] = Master;
                }
                Data[1] = salePaywaylistNew;
            }
            else
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PayFail);
                return Data;
            }

            return Data;
        }
       
        public void CreateQRCode(string QrCode)
        {
            // The text is encoded at error-correction level M with UTF-8 forced, and drawn at 4
            // pixels per module.
            Bitmap Qrcode = new QRCode(new QRCodeGenerator().CreateQrCode(QrCode, QRCodeGenerator.ECCLevel.M, true)).GetGraphic(4);
            // The image goes to the process's current working directory, so its location depends
            // on how the application was started.
            string path = Directory.GetCurrentDirectory();
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (Directory.Exists(path))
            {
                var fileName = path + "/QRCode.png";
                // Any existing QRCode.png is deleted first, so each call replaces the previous
                // image with the new one.
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                Qrcode.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
        #endregion

        #region 
        public List<T> GetsalePaywaylistBysaleid<T>(string saleid)
        {
            // Reads the local payment rows of one sale, limited to the current spid and sid.
            string sql = "select * from t_sale_payway where spid = " + CommBusiness.GetSPID() + " and sid = " + CommBusiness.GetSID() + " and saleid = '" + SqlText(saleid) + "'";
            return DbHelper.ExecuteList<T>(sql);
        }
        /// <summary>
        /// 获取打印预览付款方式
        ///如果不是合并付款，不处理，如果是合并付款，则按指定的付款方式合并处理，
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        public List<T> GetPrnPreviewSalePaywaylist<T>(string saleid)
        {
            // This query filters only on saleid, with no spid or sid condition. It returns the
            // preview table's rows exactly as they are stored.
            string sql = "select * from t_sale_payway_PrnPreview where saleid = '" + SqlText(saleid) + "'";
            return DbHelper.ExecuteList<T>(sql);
        }
        #endregion

        #region 自动抹零
        public BusunessResult MasterCalc(t_sale_master_Model master, ObservableCollection<t_sale_payway_Model> SalePaywaylist)
        {
            // Success stays false unless AmountHandleType is "0" and a payway with code "05"
            // exists locally. In that case ArrayData stays null and the caller should ignore it.
            BusunessResult br = new BusunessResult();
            br.Success = false;
            if (CommBusiness.systemParam.AmountHandleType == "0")
            {
                object[] CalcResult = new object[] { master, SalePaywaylist };
                PaywayinfoModel model = this.GetPaywayinfolistByCode<PaywayinfoModel>("05");
                // The adjustment amount is derived from the sale amount by AmountHandleBusiness,
                // and 0 means no adjustment applies.
                decimal payamt = AmountHandleBusiness.AmountHandle(master.amt);
                if (model != null)
                {
                    if (payamt != 0)
                    {
                        // Rows are matched on paycode. InsertSalePaywayList stores model.code
                        // there, so rows created earlier by this method are found again.
                        t_sale_payway_Model ebd = SalePaywaylist.FirstOrDefault(c => c.paycode == model.code);
                        if (ebd == null)
                        {
                            SalePaywaylist = this.InsertSalePaywayList(SalePaywaylist, model, master.saleid, 0, payamt);
                        }
                        else
                        {
                            // An existing row gets a new payamt and rramt, but faceamt and
                            // changeamt keep their earlier values.
                            ebd.payamt = payamt;
                            ebd.rramt = payamt * model.rate;
                        }
                    }
                    else
                    {
                        // With no adjustment, any earlier "05" row is removed, so a sale whose
                        // amount changed does not keep a stale line.
                        t_sale_payway_Model pwModel = SalePaywaylist.FirstOrDefault(c => c.paycode == model.code);
                        if (pwModel != null)
                        {
                            SalePaywaylist.Remove(pwModel);
                        }
                    }
                    // RemoveZero and roundamt are both set even when the amount is 0, which clears
                    // values left from an earlier calculation. GetDueinamt later reads RemoveZero.
                    master.RemoveZero = payamt;

                    master.roundamt = payamt;
                    br.Success = true;
                    // The list is the caller's own collection, changed in place, so ArrayData and
                    // the argument refer to the same rows.
                    CalcResult[0] = master;
                    CalcResult[1] = SalePaywaylist;
                    br.ArrayData = CalcResult;
                }
                else
                {
                    Log4NetService.NotesToFile("自动抹零异常，抹零币种在本地找不到");
                }
            }
            return br;
        }
        #endregion

        #region 销售上传
        public void UploadSaleBill(bool auto)
        {
            ClientSynBusiness.UpLoadSaleInfo(auto);
        }
        #endregion

        #region 退款支付方式
        public List<PaywayinfoModel> GetReturnPayWayList()
        {
            List<PaywayinfoModel> wayinfolist = new List<PaywayinfoModel>();
            // Uses the same active filter as the other lists but leaves out the listed codes and
            // payid '12', so those methods cannot be chosen for refunds.
            string sql = "select * from t_bi_payway where status=1 and stopflag <> 1 and spid = " + CommBusiness.systemParam.spid + " and code not in ('03','04','05','07','08','09','10','11','66') and payid not in ('12') order by isort";
            wayinfolist = DbHelper.ExecuteList<PaywayinfoModel>(sql);
            return wayinfolist;
        }
        public BusunessResult GetServerSalePayWayBySaleID(string saleid)
        {
            bool IsSuccess = false;
            string ret = "";
            List<t_sale_payway_Model> listsalepayway = new List<t_sale_payway_Model>();
            string strSql = string.Format("select * from t_sale_payway where  spid = {0} and sid = {1} and saleid = '{2}'"
                , CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(saleid));
            try
            {
                // The SQL text is sent to the server through ClientSynBusiness.Query rather than
                // run locally. The reply is JSON with a success marker, data and retmsg.
                string resQry = ClientSynBusiness.Query(strSql, 0, 0);
                // An empty reply returns IsSuccess false, an empty message and an empty list.
                if (!string.IsNullOrWhiteSpace(resQry))
                {
                    dynamic jd = JsonConvert.DeserializeObject(resQry, ClientSynBusiness.JsonSeriSetting);
                    // IsSuccess is set before data is parsed. If parsing data then throws, the
                    // result reports success with the exception text and an empty list.
                    if (ClientSynBusiness.isSuccess(jd))
                    {
                        IsSuccess = true;
                        if (jd["data"] != null && !string.IsNullOrWhiteSpace(jd["data"].ToString()))
                        {
                            listsalepayway = JsonConvert.DeserializeObject<List<t_sale_payway_Model>>(jd["data"].ToString());
                        }
                    }
                    else
                    {
                        // On a server-side failure, retmsg becomes the message and the list stays
                        // empty.
                        ret = jd["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            { ret = ex.Message; }
            return new BusunessResult(IsSuccess, ret, listsalepayway);
        }

        /// <summary>
        /// 退货时清除对应支付方式
        /// </summary>
        /// <param name="master"></param>
        /// <param name="salePaywaylist"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public ObservableCollection<t_sale_payway_Model> RemoveSalePayway(t_sale_master_Model master, ObservableCollection<t_sale_payway_Model> salePaywaylist, PaywayinfoModel model)
        {
            if (salePaywaylist.Count > 0)
            {
                // The loop runs backwards so that RemoveAt does not shift rows that have not been
                // visited yet. Every row whose paycode matches is removed, not just the first.
                for (int i = salePaywaylist.Count - 1; i >= 0; i--)
                {
                    if (salePaywaylist[i].paycode == model.code)
                    {
                        decimal amt = salePaywaylist[i].payamt;
                        salePaywaylist.RemoveAt(i);
                        // Each removed amount is moved from paid back to due and taken off the
                        // payway model's running total. Removing rows of 30 and 20 lowers payment
                        // by 50 and raises Dueinamt by 50.
                        master.payment -= amt;
                        master.Dueinamt += amt;
                        model.payamt -= amt;
                    }
                }
            }
            return salePaywaylist;
        }
        #endregion


        #region 取可以登记为会员的支付方式
        public List<PaywayinfoModel> GetVipAddPayWayList()
        {
            List<PaywayinfoModel> wayinfolist = new List<PaywayinfoModel>();
            string sql = "select * from t_bi_payway where status=1 and stopflag <> 1 and spid = " + CommBusiness.systemParam.spid + " and vipaddflag = 1 order by isort";
            // Lists the active payways flagged vipaddflag 1, in isort order.
            return DbHelper.ExecuteList<PaywayinfoModel>(sql);
        }
        #endregion


        #region 乐刷交易信息转成本地
        public ObservableCollection<t_sale_payway_Model> MallPayToLocalPayList(string saleid, wx_pay_recode_Model orderPay, ObservableCollection<t_sale_payway_Model> salePaywaylist)
        {
            // The local payway with the order's payid supplies name, rate and flags. When none
            // exists, a blank model is used and filled only from the order.
            PaywayinfoModel model = this.GetPaywayinfolistByPayID<PaywayinfoModel>(orderPay.payid);
            if (model == null)
            {
                model = new PaywayinfoModel();
            }
            model.payid = orderPay.payid;
            // The order's payname replaces the local name only when it is not blank.
            if (!string.IsNullOrWhiteSpace(orderPay.payname))
            {
                model.name = orderPay.payname;
            }
            model.payamt = orderPay.payamt;
            model.wxtrade = orderPay.leshua_order_id;
            model.wxclientid = orderPay.billno;
            model.vipid = orderPay.vipid;
            model.vipname = orderPay.vipname;
            // A zero rate is raised to 1 because InsertSalePaywayList multiplies by it. An order
            // of 25 then yields rramt 25 and faceamt 25 instead of 0.
            if (model.rate == 0)
            {
                model.rate = 1;
            }
            salePaywaylist = InsertSalePaywayList(salePaywaylist, model, saleid, 0);
            return salePaywaylist;
        }
        #endregion

        /// <summary>
        /// 获取应付金额（线上支付不抹零时加回抹零金额）
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="payid"></param>
        /// <returns></returns>
        public decimal GetDueinamt(t_sale_master_Model Master, string payid)
        {
            // The rounding amount is added back only when AmountHandleType is "0",
            // OnlinePayNotRemoveZero is "1", RemoveZero is nonzero and payid is member card,
            // WeChat, Alipay or bank card. Every other case returns Dueinamt unchanged.
            if (CommBusiness.systemParam.AmountHandleType == "0" && CommBusiness.systemParam.OnlinePayNotRemoveZero == "1" && Master.RemoveZero != 0)
            {
                if (payid == Constants.PAY_MEMBERCARD || payid == Constants.PAY_WECHAT || payid == Constants.PAY_ALIPAY || payid == Constants.PAY_BANKCARD)
                {
                    return Master.Dueinamt + Master.RemoveZero;
                }
                return Master.Dueinamt;
            }
            return Master.Dueinamt;
        }

        public bool UpdatePaywayByDeleteSaleByProduct(int id, decimal amt)
        {
            // Takes the same amount off payamt, rramt and faceamt of one payment row, found by id
            // within the current spid and sid. The amount is formatted directly into the SQL text.
            string sql = string.Format("update t_sale_payway set payamt = payamt - {3},rramt = rramt - {3},faceamt = faceamt - {3}  where spid = {0} and sid = {1} and id = {2}; ", CommBusiness.GetSPID(), CommBusiness.GetSID(), id, amt);
            return DbHelper.ExecuteSql(sql);
        }

        public bool DeleteSalePayway(int id)
        {
            // Deletes by id alone, with no spid or sid condition.
            string sql = string.Format("delete from t_sale_payway where id = {0}; ", id);
            return DbHelper.ExecuteSql(sql);
        }

        public void SaveMonitor(EnumMonitroType monitorType, t_sale_master_Model master, t_sale_detail_Model detail)
        {
            // Convenience overload that wraps a single detail in a one-item list for the list
            // overload.
            List<t_sale_detail_Model> details = new List<t_sale_detail_Model>();
            details.Add(detail);
            SaveMonitor(monitorType, master, details);
        }
        /// <summary>
        /// 创建监控保存
        /// </summary>
        /// <param name="monitorType"></param>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        public void SaveMonitor(EnumMonitroType monitorType, t_sale_master_Model master, List<t_sale_detail_Model> detailList)
        {
            // Works on a deep clone so that the amount override below does not change the caller's
            // master.
            t_sale_master_Model dcloneMaster = ObjectCopierExtensions.DeepClone(master);
            if (monitorType == EnumMonitroType.ProdDelete)
            {
                if (detailList != null && detailList.Count() > 0)
                {
                    // For a product deletion, the monitor amount is the sum of the deleted lines,
                    // each rounded to 2 places. For example, 1.333 × 3 gives 4.00 and 2.5 × 1
                    // gives 2.50, for a total of 6.50. Math.Round rounds halves to even, so 0.125
                    // becomes 0.12.
                    dcloneMaster.amt = detailList.Sum(c => Math.Round(c.rrprice * c.qty, 2));
                }
            }
            
            // When the monitor master cannot be stored, the event is logged and no monitor details
            // are written.
            t_sale_monitor_master_Model monitorMaster = masterDBBusiness.InsertMonitorMaster(dcloneMaster, monitorType);
            if (monitorMaster == null)
            {
                Log4NetService.NotesToFile("SaveMonitor 保存master失败");
                return;
            }
            detailBusiness.InsertMonitorDetail(monitorMaster, detailList);
        }

        public bool ReplacepaywaylistNew(ObservableCollection<t_sale_payway_Model> paywaylist, t_sale_master_Model master)
        {
            bool isSuccess = false;
            // The delete targets the master's spid, sid and saleid, and the inserts reuse each
            // row's own spid and sid, with a fallback when they are 0.
            string sql_del = string.Format("delete from t_sale_payway where spid = {0} and sid = {1} and saleid = '{2}'", master.spid, master.sid, SqlText(master.saleid));
            string sql = "insert into t_sale_payway ("
                                                    + " id,spid,sid,saleid,payid,payname,payamt,rate,rramt,changeamt,vipid,vipno,vipname,voucher,faceamt"
                                                      + ",wxtrade,wxrefund,wxclientid,vipnowmoney,subsidyamt,vippocketmoney) values ("
                                                    + " @id,@spid,@sid,@saleid,@payid,@payname,@payamt,@rate,@rramt,@changeamt,@vipid,@vipno,@vipname,@voucher,@faceamt"
                                                    + ",@wxtrade,@wxrefund,@wxclientid,@vipnowmoney,@subsidyamt,@vippocketmoney"
                                                    + ")";
            try
            {
                SQLiteConnection cn = DbHelper.getConnection();
                using (SQLiteCommand cmd = new SQLiteCommand(cn))
                {
                    // The delete and all inserts share one transaction, so either the old rows are
                    // replaced completely or, after a rollback, they remain as they were.
                    using (SQLiteTransaction tran = cn.BeginTransaction())
                    {
                        try
                        {
                            cmd.Transaction = tran;
                            cmd.CommandText = sql_del;//删除
                            cmd.ExecuteNonQuery();

                            // One command object is reused: its text is switched from the delete
                            // to the insert, and it is then executed once per payment row.
                            cmd.CommandText = sql;
                            SQLiteParameter[] parms = null;
                            foreach (t_sale_payway_Model payway in paywaylist)
                            {
                                parms = new SQLiteParameter[]{new SQLiteParameter("@id" ,null)
                                   ,new SQLiteParameter("@spid" ,payway.spid==0?CommBusiness.GetSPID():payway.spid)
                                   ,new SQLiteParameter("@sid" ,payway.sid==0?CommBusiness.GetSID():payway.sid)
                                   ,new SQLiteParameter("@saleid" ,payway.saleid)
                                   ,new SQLiteParameter("@payid" ,payway.payid)
                                   ,new SQLiteParameter("@payname" ,payway.payname)
                                   ,new SQLiteParameter("@payamt" ,payway.payamt)
                                   ,new SQLiteParameter("@rate" ,payway.rate)
                                   ,new SQLiteParameter("@rramt" ,payway.rramt)
                                   ,new SQLiteParameter("@changeamt" ,payway.changeamt)
                                   ,new SQLiteParameter("@vipid" ,payway.vipid)
                                   ,new SQLiteParameter("@vipno" ,payway.vipno)
                                   ,new SQLiteParameter("@vipname" ,payway.vipname)
                                    ,new SQLiteParameter("@voucher" ,payway.voucher)
                                     ,new SQLiteParameter("@faceamt" , payway.faceamt)
                                     ,new SQLiteParameter("@wxtrade" , payway.wxtrade)
                                    ,new SQLiteParameter("@wxrefund" , payway.wxrefund)
                                    ,new SQLiteParameter("@wxclientid" ,payway.wxclientid)
                                        ,new SQLiteParameter("@vipnowmoney" , payway.vipnowmoney)
                                        ,new SQLiteParameter("@subsidyamt", payway.subsidyamt)
                                        ,new SQLiteParameter("@vippocketmoney", payway.vippocketmoney)
                                };
                                cmd.Parameters.AddRange(parms);
                                cmd.ExecuteNonQuery();
                            }
                            // Commit happens only after every row has been inserted. Any exception
                            // before this point rolls back the delete as well and makes the method
                            // return false.
                            tran.Commit();
                            Log4NetService.NotesToFile(master.billno + "预保存付款 已提交");
                            isSuccess = true;
                        }
                        catch (Exception ex)
                        {
                            tran.Rollback();
                            isSuccess = false;
                            Log4NetService.NotesToFile("ReplacepaywaylistNew 按saleid先删除再delete 异常:" + ex.ToString());
                        }
                    }
                }
                // This line is logged whether the transaction committed or rolled back, so only
                // the return value shows the outcome.
                Log4NetService.NotesToFile(master.billno + "保存付款 完成");
            }
            catch (Exception ex)
            {
                // The outer catch covers failures in getting the connection or in creating the
                // command or the transaction, and the method then returns false.
                Log4NetService.NotesToFile("ReplacepaywaylistNew异常:" + ex.ToString());
            }
            return isSuccess;
        }
    }
}
