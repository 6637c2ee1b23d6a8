/*
 * Handles returns of earlier sales. ReturnMoney refunds each payment line through a channel chosen
 * by that line's payway code, which GetCodeByPayid reads from t_bi_payway. Returninfo,
 * ProductReturninfo and SavePartReturnBill rewrite or build the master, detail and payway models
 * with the signs a return needs, then persist them through DetailBusiness and PayBusiness. For a
 * partial return, NewPartReturnMaster builds the header and SavePartReturnBill fills in the
 * negated quantities and saves them. The helper objects held in fields are created once per
 * instance and shared by every call on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;
using Newtonsoft.Json;
using SeviceLayer;
using ComBusinessLayer;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Media.Animation;
using Aliyun.OSS;


namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Stateless apart from the four helper fields, so one instance can serve several returns in a
    /// row.
    /// </summary>
    public class ReturnBusiness : IReturnBusiness
    {
        /// <summary>
        /// Used only by ReturnMoney to run channel refunds for payway codes 03 and 04; this is a
        /// different type from the PayBusiness held in payBusiness below.
        /// </summary>
        PaymentBusiness Paybusiness = new PaymentBusiness();
        /// <summary>
        /// Supplies new master and payway ids and flags the original bill as returned.
        /// </summary>
        MasterDBBusiness masterDBBusiness = new MasterDBBusiness();
        /// <summary>
        /// Recalculates points and inserts detail rows for the return bills.
        /// </summary>
        DetailBusiness detailBusiness = new DetailBusiness();
        /// <summary>
        /// Reads payway configuration and saves the master and payway rows of a bill.
        /// </summary>
        PayBusiness payBusiness = new PayBusiness();

        /// <summary>
        /// Refunds each original payment line through its own channel. Returns {success, message,
        /// last wallet PaymentResult, whether a wallet refund was tried, that refund's trade
        /// number}. A failed line keeps the success flag false even if later lines succeed.
        /// </summary>
        public object[] ReturnMoney(ObservableCollection<t_sale_payway_Model> salePaywaylist, string billno)
        {
            // Slots are filled from the locals only after the loop, so an early break still
            // returns this five-element shape.
            object[] resultdata = new object[] { false, string.Empty, new PaymentResult(), false, string.Empty };

            bool result = false;
            string message = string.Empty;
            PaymentResult payresult = new PaymentResult();
            MemberBusiness memberBusiness = new MemberBusiness();
            bool wxflag = false;
            string wxbillno = string.Empty;
            // One-based position of the current payway line; passed to MemberPay so each member
            // deduction on the same bill gets its own index.
            int i = 0;
            // Tracks whether any line failed. It is never reset, so one failed refund keeps the
            // combined result false even if later lines succeed.
            bool failed = false;
            foreach (var salepayway in salePaywaylist)
            {
                i++;

                // A blank code, whether from a blank payid or no matching row, stops the loop.
                // Lines already refunded stay refunded.
                string paycode = GetCodeByPayid(salepayway.payid);
                if (string.IsNullOrWhiteSpace(paycode))
                {
                    result = false;
                    message = "无法识别" + salepayway.payname + "支付方式,请设置 " + salepayway.payname + " 支付方式";
                    break;
                }
                // Set before the zero-amount check, so the caller sees that a channel refund was
                // attempted even when it was rejected for a zero amount.
                if (paycode == "03" || paycode == "04")
                {
                    wxflag = true;

                    if (salepayway.rramt == 0)
                    {
                        result = false;
                        message = salepayway.payname + " 退款金额为零";
                        break;
                    }
                    // Only the last 03/04 line's trade number and PaymentResult survive the loop
                    // if there are several.
                    wxbillno = salepayway.wxtrade;
                    // The amount is sent in hundredths as an integer string: an rramt of 12.34
                    // becomes "1234". Convert.ToInt32 rounds any third decimal place to the
                    // nearest whole unit.
                    payresult = Paybusiness.Refund(salepayway.wxtrade, salepayway.wxclientid, (Convert.ToInt32(salepayway.rramt * 100)).ToString(), paycode);

                    if (payresult.Success)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                        message = payresult.Message;
                        failed = true;
                    }
                }
                else if (paycode == "02")
                {
                    decimal DivoldBalance = 0;
                    MemberInfoModel minfo = null;
                    // Member data is read from DBBusiness first; QueryVIP is the fallback when
                    // that call fails or returns no MemberInfoModel.
                    BusunessResult minfobs = DBBusiness.memberBusiness.GetMemberInfo(salepayway.vipid, 0);
                    if (minfobs.Success)
                    {
                        minfo = minfobs.Data as MemberInfoModel;
                    }
                    if (minfo == null)
                    {
                        minfo = memberBusiness.QueryVIP<MemberInfoModel>(salepayway.vipid);
                    }
                    if (minfo != null)
                    {
                        // When neither lookup finds the member, the old balance stays 0.
                        DivoldBalance = minfo.nowmoney;
                    }
                    // The amount is negated before it is posted. The "R" prefix marks the entry as
                    // belonging to the return of this bill number.
                    BusunessResult paydetailr = memberBusiness.MemberPay(salepayway.vipid, salepayway.vipno, salepayway.payid, salepayway.payname, salepayway.rramt * -1, DivoldBalance, "R" + billno, i);
                    if (!paydetailr.Success)
                    {
                        result = false;
                        failed = true;
                        message = paydetailr.Message;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else if (paycode == "10")
                {
                    decimal DivoldBalance = 0;
                    MemberInfoModel minfo = null;
                    BusunessResult minfobs = DBBusiness.memberBusiness.GetMemberInfo(salepayway.vipid, 0);
                    if (minfobs.Success)
                    {
                        minfo = minfobs.Data as MemberInfoModel;
                    }
                    if (minfo == null)
                    {
                        minfo = memberBusiness.QueryVIP<MemberInfoModel>(salepayway.vipid);
                    }
                    if (minfo != null)
                    {
                        DivoldBalance = minfo.nowmoney;
                    }
                    // For a stored balance of 50 and an rramt of 20, the new balance is 50 + (20 *
                    // -1) = 30. MemberOverMoney receives the final balance, not a delta.
                    decimal newbalance = DivoldBalance + (salepayway.rramt * -1);
                    var paydetailr = memberBusiness.MemberOverMoney(salepayway.vipid, salepayway.vipno, salepayway.payid, salepayway.payname, salepayway.rramt * -1, newbalance, "R" + billno);
                    if (!paydetailr.Success)
                    {
                        result = false;
                        failed = true;
                        message = paydetailr.Message;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else if (salepayway.payid == Constants.PAY_POINTTOCASH)//积抵现无需支付调用
                {
                    MemberInfoModel minfo = null;
                    BusunessResult minfobs = DBBusiness.memberBusiness.GetMemberInfo(salepayway.vipid, 0);
                    if (minfobs.Success)
                    {
                        minfo = minfobs.Data as MemberInfoModel;
                    }
                    if (minfo == null)
                    {
                        minfo = memberBusiness.QueryVIP<MemberInfoModel>(salepayway.vipid);
                    }
                    decimal num = 0;
                    // With an empty voucher no points are posted, and result keeps the value left
                    // by the previous line.
                    if (!string.IsNullOrWhiteSpace(salepayway.voucher))
                    {
                        // The voucher text must parse as a decimal, or Convert.ToDecimal throws. A
                        // voucher of "100" is posted as "-100".
                        num = Convert.ToDecimal(salepayway.voucher) * -1;
                        var r = memberBusiness.MemberReducePoint(salepayway.vipid, num.ToString(), "R" + billno);
                        if (!r.Success)
                        {
                            result = false;
                            failed = true;
                            message = r.Message;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
                else if (salepayway.payid == "08" || salepayway.payid == "09")//券抵现 购卡抵现退
                {
                    Models.DBModels.MemberInfoModel minfo = null;
                    BusunessResult minfor = DBBusiness.memberBusiness.GetMemberInfo(salepayway.vipid, 0);
                    if (minfor.Success)
                    {
                        minfo = minfor.Data as Models.DBModels.MemberInfoModel;
                    }
                    if (minfo == null)
                    {
                        minfo = memberBusiness.QueryVIP<Models.DBModels.MemberInfoModel>(salepayway.vipid);
                    }
                    // If the member cannot be found, nothing is posted and result keeps its
                    // previous value.
                    if (minfo != null)
                    {
                        decimal oldSmallChange = 0;
                        // Only the sign differs between the two ids: an rramt of 15 or -15 becomes
                        // -15 for 08 and 15 for 09.
                        if (salepayway.payid == "08")
                        {
                            oldSmallChange = Math.Abs(salepayway.rramt) * -1;
                        }
                        else
                        {
                            oldSmallChange = Math.Abs(salepayway.rramt);
                        }
                        var r = memberBusiness.VipSmallChange(minfo, oldSmallChange.ToString(), "R" + billno);
                        if (!r.Success)
                        {
                            result = false;
                            failed = true;
                            message = r.Message;
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }
                else
                {
                    // Other payway codes need no external call and are counted as successful.
                    result = true;
                }
            }
            // An empty list, or an unrecognized first line, leaves result false. Message holds
            // only the most recent failure text.
            resultdata[0] = result && !failed;
            resultdata[1] = message;
            resultdata[2] = payresult;
            resultdata[3] = wxflag;
            resultdata[4] = wxbillno;
            return resultdata;
        }

        /// <summary>
        /// Saves a bill that keeps its own amounts and ids and is only marked with billflag 1. The
        /// returned array holds the same model and collection instances, so the caller sees every
        /// change made here.
        /// </summary>
        public object[] ProductReturninfo(t_sale_master_Model currentModel, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> salePaywaylist)
        {
            bool transresult = false;
            string message = string.Empty;
            object[] transcationresult = new object[] { transresult, currentModel, detailList, salePaywaylist, message };

            //退款前修改原单据标识
            if (!masterDBBusiness.UpdateBillflagByid(currentModel.id))
            {
                transresult = false;
                message = "修改主表退款单据标识失败";
                transcationresult[4] = message;
                return transcationresult;
            }

            currentModel.billdate = CommBusiness.GetDateTimeNow();
            currentModel.createtime = CommBusiness.GetDateTimeNow();

            currentModel.billflag = 1;
            foreach (var item in detailList)
            {
                // Each detail row is tied to the master's saleid, so the rows are stored under
                // this bill.
                item.saleid = currentModel.saleid;
                item.createtime = CommBusiness.GetDateTimeNow();
            }
            // A single SavePayInfo call writes the master, details and payways together.
            if (payBusiness.SavePayInfo(currentModel, detailList, salePaywaylist))
            {

                transresult = true;
                transcationresult[0] = transresult;
                transcationresult[4] = message;
            }
            else
            {
                transresult = false;
                transcationresult[0] = transresult;
                message = "保存单据失败";
                transcationresult[4] = message;
            }
            return transcationresult;
        }

        /// <summary>
        /// Turns a loaded sale into its return bill in place and saves it. ZJMMaster supplies an
        /// existing id, saleid and bill number; without it, new ones are generated.
        /// </summary>
        public object[] Returninfo(t_sale_master_Model currentModel, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> salePaywaylist, string wxrefund, t_sale_master_Model ZJMMaster = null, PermissionResult permission = null)
        {
            bool transresult = false;
            string message = string.Empty;
            object[] transcationresult = new object[] { transresult, currentModel, detailList, salePaywaylist, message };

            // Must run before billno is replaced below, so the return keeps a link to the bill it
            // reverses.
            currentModel.returnbillno = currentModel.billno;

            if (ZJMMaster == null)
            {
                currentModel.id = masterDBBusiness.GetMaxSaleMasterID();
                currentModel.saleid = CommBusiness.GetVarcharPrimaryID(); ;
                currentModel.billno = CommBusiness.GetBillNo();
            }
            else
            {
                currentModel.id = ZJMMaster.id;
                currentModel.saleid = ZJMMaster.saleid;
                currentModel.billno = ZJMMaster.billno;
            }

            currentModel.billdate = CommBusiness.GetDateTimeNow();

            // Every money field on the master is negated. A sale amount of 80 becomes -80.
            currentModel.retailamt = currentModel.retailamt * -1;
            currentModel.amt = currentModel.amt * -1;
            currentModel.payment = currentModel.payment * -1;
            currentModel.change = currentModel.change * -1;
            currentModel.RemoveZero = currentModel.RemoveZero * -1;
            currentModel.createtime = CommBusiness.GetDateTimeNow();
            currentModel.cashid = CommBusiness.systemParam.SysUserModel.userid;
            currentModel.cashname = CommBusiness.systemParam.SysUserModel.name;
            currentModel.cashcode = CommBusiness.systemParam.SysUserModel.code;
            currentModel.upflag = 0;
            currentModel.status = 1; //正常状态
            currentModel.machno = CommBusiness.GetMachNo();

            //退货标识
            currentModel.makedataflag = 0;

            foreach (var item in detailList)
            {
                // The detail amount is rebuilt from rramt_db, the stored value, rather than from
                // any edited rramt.
                var oldrramt = item.rramt_db;
                item.saleid = currentModel.saleid;
                item.qty = item.qty * -1;
                item.rramt = oldrramt * -1;
                item.roundamt = item.roundamt * -1;
                item.createtime = CommBusiness.GetDateTimeNow();
                // Gift lines always get 2. For other lines, an original quantity of 3 becomes -3
                // and gets 2, while an original of -1 becomes 1 and gets 0.
                if (item.presentflag != 1)
                {
                    item.presentflag = item.qty < 0 ? 2 : 0;
                }
                else
                {
                    item.presentflag = 2;
                }
                item.monitorflag = 3;//退货单标识

                // When another user authorized the return, that user is recorded as the operator
                // on every detail line.
                if (permission != null && permission.IsUserAuth && permission.AuthUser != null)
                {
                    item.operid = permission.AuthUser.userid;
                    item.opername = permission.AuthUser.name;
                }
            }
            // billflag becomes 1 only when every detail has presentflag 2; an empty detail list
            // also gives 1.
            if (detailList.FirstOrDefault(c => c.presentflag != 2) == null)
            {
                currentModel.billflag = 1;//整单换货
            }
            else
            {
                currentModel.billflag = 0;
            }
            foreach (var item in salePaywaylist)
            {
                // Payway configuration is read per line, so the pointflag comes from the current
                // settings rather than the original sale.
                var payway = payBusiness.GetPaywayinfolistByPayID<PaywayinfoModel>(item.payid);
                item.saleid = currentModel.saleid;
                // Each payway row gets a fresh id, so the original rows are not overwritten when
                // saved.
                item.id = masterDBBusiness.GetMaxSalePayWayID();
                item.saleid = currentModel.saleid;
                item.rramt = item.rramt * -1;
                item.payamt = item.payamt * -1;
                item.changeamt = item.changeamt * -1;
                item.faceamt = item.faceamt * -1;
                if (payway != null)
                {
                    item.pointflag = payway.pointflag;
                }
                string paycode = GetCodeByPayid(item.payid);
                if (!string.IsNullOrWhiteSpace(paycode))
                {
                    // Only lines with codes 03 and 04 carry the refund reference passed in by the
                    // caller.
                    if (paycode == "03" || paycode == "04")
                    {
                        item.wxrefund = wxrefund;
                    }
                }
                // Captures the member's current stored balance on each payway line; the field is
                // left unchanged if the lookup fails.
                var minfo = DBBusiness.memberBusiness.GetMemberInfo(item.vipid, 0);
                if (minfo.Success)
                {
                    var memberinfo = minfo.Data as MemberInfoModel;
                    if (memberinfo != null)
                    {
                        item.vipnowmoney = memberinfo.nowmoney;
                    }
                }
            }

            // Points are calculated after all signs are flipped and before insertion, because
            // CalcPoint may change detailList through ref.
            detailBusiness.CalcPoint(currentModel, ref detailList, salePaywaylist.ToList());

            // Details are inserted on their own first. SavePayInfo then gets null for details so
            // the rows are not written twice.
            if (!detailBusiness.InsertDetail(detailList))
            {
                transresult = false;
                message = "保存退款明细表单据失败";
                transcationresult[4] = message;
                SeviceLayer.Log4NetService.NotesToFile("保存退款明细表单据失败 detailList.count=" + detailList.Count().ToString());
                return transcationresult;
            }
            //退款单插入数据库
            if (payBusiness.SavePayInfo(currentModel, null, salePaywaylist))
            {

                transresult = true;
                transcationresult[0] = transresult;
                transcationresult[4] = message;
            }
            else
            {
                transresult = false;
                transcationresult[0] = transresult;
                message = "保存单据失败";
                transcationresult[4] = message;
            }
            return transcationresult;
        }

        /// <summary>
        /// Returns an empty string for a blank payid. Through Convert.ToString, a missing row or
        /// null scalar also gives an empty string, which ReturnMoney treats as an unknown payway.
        /// Single quotes are doubled, and the lookup is limited to the current spid.
        /// </summary>
        public string GetCodeByPayid(string Payid)
        {
            string code = string.Empty;
            if (!string.IsNullOrWhiteSpace(Payid))
            {
                string s = "select code from t_bi_payway where payid = '" + Payid.Replace("'", "''") + "' and  spid = " + CommBusiness.systemParam.spid;
                code = Convert.ToString(DbHelper.ExecuteScalar(s));
            }
            return code;
        }

        /// <summary>
        /// Builds an unsaved header for a partial return. It copies the store and member from the
        /// old bill and negates the amount: a returnAmt of 25 gives amt and payment of -25. It sets
        /// no id, saleid or billno.
        /// </summary>
        public t_sale_master_Model NewPartReturnMaster(t_sale_master_Model oldMaster, decimal returnAmt)
        {
            t_sale_master_Model master = new t_sale_master_Model();
            master.spid = oldMaster.spid;
            master.sid = oldMaster.sid;
            master.returnbillno = oldMaster.billno;
            master.saletype = 1;
            master.billflag = 1;
            master.amt = returnAmt * -1;
            master.payment = returnAmt * -1;
            master.change = 0;
            master.RemoveZero = 0;
            master.createtime = CommBusiness.GetDateTimeNow();
            master.cashid = CommBusiness.systemParam.SysUserModel.userid;
            master.cashname = CommBusiness.systemParam.SysUserModel.name;
            master.cashcode = CommBusiness.systemParam.SysUserModel.code;
            master.machno = CommBusiness.GetMachNo();
            master.vipid = oldMaster.vipid;
            master.vipno = oldMaster.vipno;
            master.vipname = oldMaster.vipname;
            master.upflag = 0;
            master.status = 1; //正常状态
            return master;
        }

        /// <summary>
        /// Saves a partial return from the quantities chosen in currentrtnqty. The original detail
        /// objects are cloned, not changed, while the payway list is negated in place.
        /// </summary>
        public BusunessResult SavePartReturnBill(t_sale_master_Model returnMaster, List<t_sale_detail_Model> detailList, List<t_sale_payway_Model> salePayList)
        {
            SeviceLayer.Log4NetService.NotesToFile("按商品退货[" + returnMaster.billno + "] 组装数据");
            var returnDetailList = new ObservableCollection<t_sale_detail_Model>();
            foreach (var item in detailList)
            {
                // Cloning keeps the source rows intact, so the caller's view of the original sale
                // stays unchanged.
                var newdetail = item.DeepClone();
                newdetail.saleid = returnMaster.saleid;
                newdetail.qty = item.currentrtnqty * -1;
                // Amounts are recomputed from unit prices and rounded to cents: returning 2 at an
                // rrprice of 4.5 gives an rramt of -9.00.
                newdetail.rramt = Math.Round(item.currentrtnqty * -1 * item.rrprice, 2);
                newdetail.sellamt = Math.Round(item.currentrtnqty * -1 * item.sellprice, 2);
                newdetail.createtime = CommBusiness.GetDateTimeNow();
                newdetail.presentflag = 2;
                newdetail.monitorflag = 3; //退款
                // DetailCalc returns the row that is stored, so its derived fields are
                // recalculated from the new quantity and amounts.
                newdetail = detailBusiness.DetailCalc(newdetail);
                returnDetailList.Add(newdetail);
            }

            // retailamt is the sum of the negated sell amounts. payment is copied from Showamt
            // rather than recomputed here.
            returnMaster.retailamt = returnDetailList.Sum(c => c.sellamt);
            returnMaster.payment = returnMaster.Showamt;

            foreach (var item in salePayList)
            {
                item.saleid = returnMaster.saleid;
                // Lines with code 05 keep their sign, and all other payway amounts are negated.
                if (item.paycode != "05") // 5是找零支付方式
                {
                    //金额全是负的
                    item.rramt = item.rramt * -1;
                    item.payamt = item.payamt * -1;
                }
            }
            detailBusiness.CalcPoint(returnMaster, ref returnDetailList, salePayList);
            // Details are saved before the header and payways; a failure here returns before
            // SavePayInfo is called.
            if (!detailBusiness.InsertDetail(returnDetailList))
            {
                return new BusunessResult(false, "保存退款明细表单据失败");
            }
            if (!payBusiness.SavePayInfo(returnMaster, null, salePayList.ToObservableCollection()))
            {
                return new BusunessResult(false, "保存单据失败");
            }
            // On success, Data holds the saved detail rows and the payway lines so the caller can
            // show or print them.
            return new BusunessResult(true, "成功", new object[] { returnDetailList, salePayList.ToObservableCollection() });
        }
    }
}
