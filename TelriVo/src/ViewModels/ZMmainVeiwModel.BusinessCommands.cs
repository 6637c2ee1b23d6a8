/*
 * Runs the business commands of the point-of-sale screen on the shared main view model. Each
 * handler first checks its preconditions: online status, a permission from
 * CommViewModel.CheckPermission, a selected cart line, or bill mode. It then either opens a modal
 * dialog or edits cart lines. Line edits follow one order: change qty or rrprice on a
 * t_sale_detail_Model, recompute that line with detailBusiness.DetailCalc, then recompute the bill
 * with CalulateMasterTotal. State is shared through Master, detailList and CurrentDetail and
 * through static settings on Program and CommBusiness, while CheckPlugIn loops forever, stopping
 * listed payment plug-in processes every five minutes.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Lierda.WPFHelper;
using log4net;
using Models.DBModels;
using Models.MainModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;


namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        #region 业务处理
        /// <summary>
        /// 真实退会处理操作。(子方法，读取数据库失败无法退会。)
        /// </summary>
        private void memberClearClickCommandFinal()
        {
            // The member is unbound in a fixed order. MemberInfo and the vip id, number and name
            // on Master are emptied first, then CancelMemberSales runs, and the success line is
            // logged unless that call throws.
            MemberInfo = null;
            Master.vipid = "";
            Master.vipno = "";
            Master.vipname = "";
            this.CancelMemberSales();
            SeviceLayer.Log4NetService.NotesToFile("memberClearClickCommand清除会员成功");
        }
        #endregion

        /// <summary>
        /// 选择当前购物车商品的批次
        /// </summary>
        public void selectBatchNoCommand(object obj)
        {
            // Without a selected cart line no dialog opens and the else branch only shows a
            // prompt.
            if (CurrentDetail != null)
            {
                // The "more" popup is closed before the modal batch dialog opens over it.
                NGBarMorePopOpen = false;
                BatchNoSelect batchSelect = new BatchNoSelect(CurrentDetail.productid, null);
                if (batchSelect.ShowDialog() == true)
                {
                    // The chosen batch is read back from the dialog's DataContext only after it
                    // closes with true; cancelling leaves the line unchanged.
                    BatchNoSelectViewModel batchViewModel = (BatchNoSelectViewModel)batchSelect.DataContext;
                    if (batchViewModel.CurrentBatchTotalModel != null)
                    {
                        CurrentDetail.batchno = batchViewModel.CurrentBatchTotalModel.batchno;
                        // Both dates are reset before copying, so a batch without birthdate or
                        // validdate does not keep the previous batch's dates: a batch with only
                        // validdate leaves birthdate at default(DateTime).
                        CurrentDetail.birthdate = default(DateTime);
                        CurrentDetail.vialddate = default(DateTime);
                        if (batchViewModel.CurrentBatchTotalModel.birthdate.HasValue)
                        {
                            CurrentDetail.birthdate = batchViewModel.CurrentBatchTotalModel.birthdate.Value;
                        }
                        if (batchViewModel.CurrentBatchTotalModel.validdate.HasValue)
                        {
                            CurrentDetail.vialddate = batchViewModel.CurrentBatchTotalModel.validdate.Value;
                        }
                    }
                }
            }
            else
            {
                CMessageBox.Show("请先选中购物车商品", 0, "");
            }
        }

        /// <summary>
        /// 会员卡号支付
        /// </summary>
        public void cardNumPayCommand(object obj)
        {
            // The popup is closed even when the offline check below then refuses the command.
            NGBarMorePopOpen = false;
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            MemberCardNumPay cardNumPay = new MemberCardNumPay(false);
            cardNumPay.ShowDialog();
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        public void changePWDCommand(object obj)
        {
            // Same offline guard as the other member commands; password changes are refused while
            // Program.systemParam.IsOnline is false.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            MemberChgPwd chgPwd = new MemberChgPwd(EnumChagPwdType.User);
            chgPwd.ShowDialog();
        }

        /// <summary>
        /// 会员等级提升
        /// </summary>
        public void memberLeaveAdd(object obj)
        {
            // Level changes need the online connection, so they are refused offline with the
            // standard warning.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            TelriVo.UI.MemberLeaveAdd leaveAdd = new TelriVo.UI.MemberLeaveAdd();
            leaveAdd.ShowDialog();
        }

        /// <summary>
        /// 会员等级降低
        /// </summary>
        public void memberLeaveDec(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            TelriVo.UI.MemberLeaveDec leaveDec = new TelriVo.UI.MemberLeaveDec();
            leaveDec.ShowDialog();
        }

        /// <summary>
        /// 手工去皮
        /// </summary>
        public void HandDecTareCommandEvent(object obj)
        {
            // In list mode (IsListMode "1") the command does nothing at all, with no message.
            if (Program.systemParam.IsListMode != "1")
            {
                // The first line with IsSelected set is used, not CurrentDetail.
                t_sale_detail_Model detail = detailList.FirstOrDefault(a => a.IsSelected);
                if (detail == null)
                {
                    CMessageBox.Show("您还未选择要操作的购物车明细记录！", 0, "");
                    return;
                }
                // Taring is allowed for price types 4 and 6, and for type 2 only when
                // ElecGetWeightCom is "1".
                bool canTare = detail.pricetype == 4
                    || detail.pricetype == 6
                    || (Program.sysElecParam.ElecGetWeightCom == "1" && detail.pricetype == 2);
                if (!canTare)
                {
                    // The message names the line's price type through SpecPriceTypeShowInfo, which
                    // needs pricetype to have a value here.
                    CMessageBox.Show(SpecPriceTypeShowInfo(detail.pricetype.Value) + " 不支持手工去皮！", 0, "");
                    return;
                }
                // The entered value comes from the InputDataValue dialog, checked by checkInputNum
                // before it can be accepted.
                InputDataValue inputValue = new InputDataValue(8, new DelegateInputDataValueCheck(checkInputNum), "", null);
                if (inputValue.ShowDialog() == true)
                {
                    decimal tare = ((InputDataValueViewModel)inputValue.DataContext).Nums;
                    // Math.Abs makes the sign of the entry irrelevant: qty 1.250 with a tare of
                    // 0.050 or -0.050 becomes 1.200.
                    detail.qty = detail.qty - Math.Abs(tare);
                    // The line is recomputed first, then the bill totals, so the master reflects
                    // the new quantity.
                    detail = detailBusiness.DetailCalc(detail);
                    CalulateMasterTotal();
                    return;
                }
                // Reached only when the tare dialog was closed without confirming.
                CMessageBox.Show("您未输入有效皮重！", 0, "");
            }
        }

        /// <summary>
        /// 重新获取重量
        /// </summary>
        public void ReWeightCommandEvent(object obj)
        {
            // ElecName "NONE" means no scale type is set, and the else branch says so.
            if (Program.sysElecParam.ElecName != "NONE")
            {
                if (Program.systemParam.IsListMode != "1")
                {
                    // Same selection and price-type rules as manual taring: the first selected
                    // line, types 4 and 6, and type 2 only with ElecGetWeightCom "1".
                    t_sale_detail_Model detail = detailList.FirstOrDefault(a => a.IsSelected);
                    if (detail == null)
                    {
                        CMessageBox.Show("您还未选择要操作的购物车明细记录！", 0, "");
                        return;
                    }
                    bool canWeigh = detail.pricetype == 4
                        || detail.pricetype == 6
                        || (Program.sysElecParam.ElecGetWeightCom == "1" && detail.pricetype == 2);
                    if (!canWeigh)
                    {
                        CMessageBox.Show("当前商品为：" + SpecPriceTypeShowInfo(detail.pricetype.Value) + " 不能重新获取重量！", 0, "");
                        return;
                    }
                    // The global reading is used only when the last read succeeded and is not
                    // zero, and it replaces qty: a reading of 0.75 makes qty 0.75 whatever it was.
                    if (CommBusiness.GlobalWeightSuccess && CommBusiness.GlobalCurrWeight != 0m)
                    {
                        detail.qty = CommBusiness.GlobalCurrWeight;
                        detail = detailBusiness.DetailCalc(detail);
                        CalulateMasterTotal();
                        return;
                    }
                    CMessageBox.Show("未获取到重量，请重新操作！", 0, "");
                }
            }
            else
            {
                CMessageBox.Show("您还未选择通讯称类型！", 0, "");
            }
        }

        /// <summary>
        /// 商品计价类型说明
        /// </summary>
        public string SpecPriceTypeShowInfo(int pricetype)
        {
            string info = "";
            // Values 1 to 7 each map to their own label; any other value, including 0 or a
            // negative one, gets the same label as type 1.
            switch (pricetype)
            {
                case 1:
                    info = "普通商品";
                    break;
                case 2:
                    info = "计重商品";
                    break;
                case 3:
                    info = "计份商品";
                    break;
                case 4:
                    info = "不定量商品";
                    break;
                case 5:
                    info = "不定价商品";
                    break;
                case 6:
                    info = "不定量不定价商品";
                    break;
                case 7:
                    info = "不定金额商品";
                    break;
                default:
                    info = "普通商品";
                    break;
            }
            return info;
        }

        /// <summary>
        /// 称重打印
        /// </summary>
        public void WeightPrintCommandEvent(object obj)
        {
            // CloudVersion 2 and 4 are refused before any permission check.
            if (CloudVersion == 2 || CloudVersion == 4)
            {
                CMessageBox.Show("服装或者母婴版本不能使用称重打印功能！", 0, "");
                return;
            }
            // Without the weight-print permission the command ends silently, since CheckPermission
            // handles any prompt itself.
            PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.WeightPrint, null, true);
            if (!permission.permission)
            {
                return;
            }
            try
            {
                // Label settings come from LabelPrint\LabelSignPrnset.ini under the current
                // directory: PrnSign gives the template file and PrnName the printer, defaulting
                // to PrnModelBusiness.DefaultPrinter().
                DBIniFile iniFile = new DBIniFile(Environment.CurrentDirectory + "\\LabelPrint\\LabelSignPrnset.ini");
                CommBusiness.sElecLabelRepName = iniFile.ReadString("PrnSet", "PrnSign", "标签格式1.xml");
                CommBusiness.sElecLabelPrnName = iniFile.ReadString("PrnSet", "PrnName", PrnModelBusiness.DefaultPrinter());
                // A blank template name in the ini falls back to the default template file.
                if (string.IsNullOrWhiteSpace(CommBusiness.sElecLabelRepName))
                {
                    CommBusiness.sElecLabelRepName = "标签格式1.xml";
                }
                CommBusiness.sElecLabelRepPath = Environment.CurrentDirectory + "\\LabelPrint\\LabelSign\\" + CommBusiness.sElecLabelRepName;
            }
            catch
            {
                // On any failure only the template path is reset; sElecLabelPrnName keeps whatever
                // was assigned before the exception.
                CommBusiness.sElecLabelRepPath = Environment.CurrentDirectory + "\\LabelPrint\\LabelSign\\标签格式1.xml";
            }
            // The scale display is reset before the dialog opens: failure image shown, weight
            // "0.00", price and amount zero.
            WeightFailImg = true;
            WeightSuccessImg = false;
            CurrElecWeight = "0.00";
            CurrElecSellPrice = 0m;
            CurrElecSellAmt = 0m;
            // The flag stays true while the weight-print dialog is open;
            // ElecWeightPrnCloseCommandEvent sets it back to false.
            CommBusiness.bCurrShowElecPrn = true;
            // TmpElecWeightPrn holds the open window so the two handlers below can close it, and
            // it is set to null once ShowDialog returns.
            TmpElecWeightPrn = new ElecWeightPrn();
            TmpElecWeightPrn.ShowDialog();
            TmpElecWeightPrn = null;
        }

        /// <summary>
        /// Valid only while the weight-print dialog is open, because it closes TmpElecWeightPrn
        /// before opening the settings through Setcommand.
        /// </summary>
        private void ParamSetBackCommandEvent(object obj)
        {
            TmpElecWeightPrn.Close();
            Setcommand(null);
        }

        /// <summary>
        /// The flag is cleared before the window closes, and ResetSaleInfo runs after it.
        /// </summary>
        private void ElecWeightPrnCloseCommandEvent(object obj)
        {
            CommBusiness.bCurrShowElecPrn = false;
            TmpElecWeightPrn.Close();
            ResetSaleInfo();
        }

        /// <summary>
        /// 会员积分兑换
        /// </summary>
        public void memberPointToCommand(object obj)
        {
            // Point exchange is an online operation and is refused offline.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            MemberPointExchange pointExchange = new MemberPointExchange();
            pointExchange.ShowDialog();
        }

        /// <summary>
        /// 练习收银
        /// </summary>
        private void practiceSaleCommand(object obj)
        {
            // Practice mode cannot start in bill-generation mode or without the PracticeSale
            // permission.
            if (isGenBillMode())
            {
                return;
            }
            PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.PracticeSale, null, true);
            if (!permission.permission)
            {
                return;
            }
            // Practice mode is only switched on here, through the global flag and its visible
            // indicator.
            CommBusiness.GlobalTestGetMoney = true;
            TestGetMoneyVisible = Visibility.Visible;
            NGBarMorePopOpen = false;
        }

        /// <summary>
        /// 重打上一张小票
        /// </summary>
        private void rePrintCommand(object obj)
        {
            // Reprinting needs the RePrint permission and prints the latest stored bill, not the
            // cart on screen.
            PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.RePrint, null, true);
            if (!permission.permission)
            {
                return;
            }
            // GetLastedSaleBill gives null when no bill exists, and that case shows the warning.
            t_sale_master_Model lastMaster = masterDB.GetLastedSaleBill();
            if (lastMaster == null)
            {
                CMessageBox.Show(Constants.NoReprintBillWarning, 0, "");
                return;
            }
            // Lines and payments are loaded by the bill's saleid so the ticket matches the stored
            // bill.
            List<t_sale_detail_Model> details = detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(lastMaster.saleid);
            List<t_sale_payway_Model> payways = payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(lastMaster.saleid);
            MemberInfoModel member = null;
            // Member lookup happens only when the bill has a vipid. Online, GetMemberInfo is tried
            // first and a failure is logged; if it fails or the till is offline, the local
            // QueryVIP is used instead.
            if (lastMaster.vipid != null)
            {
                if (Program.systemParam.IsOnline)
                {
                    BusunessResult result = memberBusiness.GetMemberInfo(lastMaster.vipid, 0);
                    if (result.Success)
                    {
                        member = (MemberInfoModel)result.Data;
                    }
                    else
                    {
                        SeviceLayer.Log4NetService.NotesToFile("重打小票线上查询会员失败");
                    }
                }
                if (member == null)
                {
                    member = memberBusiness.QueryVIP<MemberInfoModel>(lastMaster.vipid);
                }
            }
            // One copy is printed, marked as a reprint through TicketRePrint.
            PrnSendModel sendModel = new PrnSendModel();
            sendModel.PrnTicketNums = 1;
            sendModel.TicketRePrint = true;
            PrnModelBusiness.PrnTickInfo(lastMaster, details, payways, member, Program.sysPrnParam, sendModel);
        }

        /// <summary>
        /// 预打小票
        /// </summary>
        private void prePrintCommand(object obj)
        {
            // Preprinting needs the PrePrint permission and prints the open bill without payments
            // or member.
            PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.PrePrint, null, true);
            if (!permission.permission)
            {
                return;
            }
            PrnSendModel sendModel = new PrnSendModel();
            sendModel.PrnTicketNums = 1;
            sendModel.TicketPrePrint = true;
            // Needs a Master and at least one cart line; otherwise the message below is shown.
            if (Master != null && detailList.Count > 0)
            {
                PrnModelBusiness.PrnTickInfo(Master, detailList.ToList(), (List<t_sale_payway_Model>)null, (MemberInfoModel)null, Program.sysPrnParam, sendModel);
                return;
            }
            CMessageBox.Show("当前并无单据可以预打！", 0, "");
        }

        /// <summary>
        /// 中途开钱箱
        /// </summary>
        private void OpenDrawerEvent(object obj)
        {
            // The drawer opens only with the OpenCashBox permission.
            PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.OpenCashBox, null, true);
            if (!permission.permission)
            {
                return;
            }
            SysLog log = new SysLog();
            log.menuname = "PC中途开钱箱";
            // When someone authorised the action, the log text begins with their name and the
            // operator part is appended. Otherwise operate starts as null, and adding null to a
            // string gives just the appended text.
            if (permission != null && permission.AuthUser != null)
            {
                log.operate = "授权人: " + permission.AuthUser.name;
            }
            log.operate = log.operate + "开钱箱，操作人: " + Program.systemParam.SysUserModel.name;
            // The system log and VDM log entries are added and SendVDMInfo is called before the
            // drawer is pushed.
            MSysloglist.Add(log);
            MVDMloglist.Add("开钱箱，操作人: " + Program.systemParam.SysUserModel.name);
            SendVDMInfo();
            cashBoxBusiness.PushCashBoxHandle();
        }

        /// <summary>
        /// 中途提款
        /// </summary>
        private void midRefundCommand(object obj)
        {
            // The drawer is pushed before the WorkInTurnMoney dialog opens, so it opens even if
            // that dialog is then cancelled.
            PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.MidRefund, null, true);
            if (!permission.permission)
            {
                return;
            }
            cashBoxBusiness.PushCashBoxHandle();
            WorkInTurnMoney turnMoney = new WorkInTurnMoney();
            turnMoney.ShowDialog();
        }

        /// <summary>
        /// 整单折扣
        /// </summary>
        private void billDiscountCommand(object obj)
        {
            // Refused in bill-generation mode or without the BillDiscount permission.
            if (isGenBillMode())
            {
                return;
            }
            PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.BillDiscount, null, true);
            if (!permission.permission)
            {
                return;
            }
            // Needs a positive bill amount; otherwise the message asks for goods in the cart.
            if (Master.amt > 0m)
            {
                // Only lines whose product has dscflag 1 count: lines with rramt 30 and 20, where
                // only the first is discountable, give 30.
                decimal discountableAmt = 0m;
                foreach (t_sale_detail_Model detail in detailList)
                {
                    if (detail.ProductInfo != null && detail.ProductInfo.dscflag == 1)
                    {
                        discountableAmt += detail.rramt;
                    }
                }
                WholeDiscounts wholeDiscounts = new WholeDiscounts(discountableAmt, detailList.ToList());
                if (wholeDiscounts.ShowDialog() == true)
                {
                    // zl is the chosen rate in percent and is logged before any line changes.
                    WholeDiscountsViewModel discountViewModel = (WholeDiscountsViewModel)wholeDiscounts.DataContext;
                    SysLog log = new SysLog();
                    log.menuname = "PC整单折扣";
                    log.operate = "收银单号:" + Master.billno + " 整单折扣 折扣率:" + discountViewModel.zl + "%";
                    MSysloglist.Add(log);
                    MVDMloglist.Add("收银单号:" + Master.billno + " 整单折扣 折扣率:" + discountViewModel.zl + "%");
                    SendVDMInfo();
                    // On changed lines the minimum-discount authoriser, when present, is recorded
                    // as operator ahead of the permission's authoriser.
                    sys_user_Model minDiscountUser = discountViewModel.minDiscountAuthUser;
                    // The percent becomes a factor: zl 85 gives rate 0.85.
                    decimal rate = Convert.ToDecimal(discountViewModel.zl) / 100m;
                    for (int i = 0; i < detailList.Count; i++)
                    {
                        t_sale_detail_Model detail = detailList[i];
                        // Gift lines (presentflag 1), lines without product data and
                        // non-discountable lines are left out, and DetailCalc is not called for
                        // them.
                        if (detail.presentflag == 1 || detail.ProductInfo == null || detail.ProductInfo.dscflag != 1)
                        {
                            continue;
                        }
                        // A rate other than 1 tries to lower prices; a rate of exactly 1 goes to
                        // the else branch and restores sellprice.
                        if (rate != 1m)
                        {
                            decimal newPrice = detail.sellprice * rate;
                            // In member-discount mode, with a member that has a vipid and a
                            // positive sellprice, the rate is applied to the current rrprice
                            // instead of sellprice.
                            if (detail.sellprice > 0m && CommBusiness.systemParam.MemberDisByDiscount == "1" && MemberInfo != null && !string.IsNullOrWhiteSpace(((t_vip_info_Model)MemberInfo).vipid))
                            {
                                decimal memberPrice = detail.rrprice * rate;
                                decimal userDiscount = (decimal)Program.systemParam.SysUserModel.dsc;
                                // The member result is expressed against sellprice: sellprice 20,
                                // rrprice 18 and rate 0.9 give 16.2, that is 81.
                                decimal memberDiscount = memberPrice / detail.sellprice * 100m;
                                // The line is skipped, and not recalculated, when the user's dsc
                                // is 0 or above that percent, unless the user's code is "1001". A
                                // dsc of 85 against 81 skips it.
                                if (Program.systemParam.SysUserModel.code != "1001" && (memberDiscount < userDiscount || userDiscount == 0m))
                                {
                                    continue;
                                }
                                newPrice = memberPrice;
                            }
                            // Prices are only lowered: a new price at or above rrprice leaves the
                            // line's price alone, though DetailCalc still runs on it.
                            if (newPrice < detail.rrprice)
                            {
                                if (newPrice < detail.ProductInfo.minsellprice
                                    || (Program.systemParam.ProductExceedingInPrice == "1" && newPrice < detail.ProductInfo.inprice))
                                {
                                    // The floor is chosen in two steps. It starts as minsellprice
                                    // when the new price is below it. With the cost-price rule on
                                    // and a non-zero inprice, inprice replaces it when inprice is
                                    // higher or when minsellprice was not breached. So the higher of
                                    // the two breached floors wins.
                                    decimal limitPrice = 0m;
                                    bool belowMinPrice = false;
                                    if (newPrice < detail.ProductInfo.minsellprice)
                                    {
                                        belowMinPrice = true;
                                        limitPrice = detail.ProductInfo.minsellprice ?? 0m;
                                    }
                                    if (Program.systemParam.ProductExceedingInPrice == "1")
                                    {
                                        if (detail.ProductInfo.inprice != 0m)
                                        {
                                            if (detail.ProductInfo.inprice > limitPrice || !belowMinPrice)
                                            {
                                                limitPrice = detail.ProductInfo.inprice ?? 0m;
                                            }
                                        }
                                    }
                                    // The line is changed only when the new price is below the
                                    // chosen floor. With minsellprice 15, inprice 12 and a new
                                    // price of 13, the floor is 15 and the line is priced at 15.
                                    if (newPrice < limitPrice)
                                    {
                                        // The line is priced at the floor and its discount is
                                        // taken against sellprice: a floor of 15 on sellprice 20
                                        // gives 75.
                                        detail.rrprice = limitPrice;
                                        detail.discount = detail.rrprice / detail.sellprice * 100m;
                                        detail.WholeDiscountflag = 1;
                                        detail.specpriceflag = 7;
                                        detail.monitorflag = 4;
                                        detail.handrrprice = detail.rrprice;
                                        detail.handdiscount = detail.discount;
                                        if (minDiscountUser != null)
                                        {
                                            detail.operid = minDiscountUser.userid;
                                            detail.opername = minDiscountUser.name;
                                        }
                                        else if (permission.IsUserAuth && permission.AuthUser != null)
                                        {
                                            detail.operid = permission.AuthUser.userid;
                                            detail.opername = permission.AuthUser.name;
                                        }
                                    }
                                }
                                else
                                {
                                    // The discount is recorded as the rate itself, 90 for 0.9,
                                    // even when the price came from the member path.
                                    detail.rrprice = newPrice;
                                    detail.discount = rate * 100m;
                                    detail.WholeDiscountflag = 1;
                                    detail.specpriceflag = 7;
                                    detail.monitorflag = 4;
                                    detail.handrrprice = detail.rrprice;
                                    detail.handdiscount = detail.discount;
                                    if (minDiscountUser != null)
                                    {
                                        detail.operid = minDiscountUser.userid;
                                        detail.opername = minDiscountUser.name;
                                    }
                                    else if (permission.IsUserAuth && permission.AuthUser != null)
                                    {
                                        detail.operid = permission.AuthUser.userid;
                                        detail.opername = permission.AuthUser.name;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With rate 1 the line returns to sellprice with discount 100 and
                            // monitorflag 0.
                            detail.rrprice = detail.sellprice * rate;
                            detail.discount = rate * 100m;
                            detail.monitorflag = 0;
                            detail.handrrprice = detail.rrprice;
                            detail.handdiscount = detail.discount;
                            if (minDiscountUser != null)
                            {
                                detail.operid = minDiscountUser.userid;
                                detail.opername = minDiscountUser.name;
                            }
                            else if (permission.IsUserAuth && permission.AuthUser != null)
                            {
                                detail.operid = permission.AuthUser.userid;
                                detail.opername = permission.AuthUser.name;
                            }
                            // A special-price flag left from earlier pricing is cleared when the
                            // line goes back to its original price, and the clearing is logged.
                            if (rate == 1m && detail.specpriceflag != 0)
                            {
                                detail.specpriceflag = 0;
                                SeviceLayer.Log4NetService.NotesToFile("整单打折 商品" + detail.productname + " 改回原价，清空specpriceflag特价标识");
                            }
                        }
                        // Every line not skipped by continue is recalculated, whether its price
                        // changed or not.
                        detail = detailBusiness.DetailCalc(detail);
                    }
                    // Bill totals are recomputed once, after every line has been handled.
                    CalulateMasterTotal();
                }
            }
            else
            {
                CMessageBox.Show("请在购物车选择商品", "", CMessageBoxButton.OK, CMessageBoxImage.None);
            }
        }

        /// <summary>
        /// 数据交换
        /// </summary>
        private void dataExchangeCommand(object obj)
        {
            // Data exchange runs only online.
            if (!CommBusiness.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            // The product input box is cleared before the exchange dialog opens.
            Program.zmmainVeiwModel.InputProductCode = "";
            DataExchange dataExchange = new DataExchange();
            dataExchange.ShowDialog();
            // After the dialog closes, promotions are reloaded and the screen refreshed, so the
            // new data takes effect.
            PromotionService.LoadPromotion();
            Refresh();
            if (Program.systemParam != null && Program.systemParam.SysUserModel != null)
            {
                // The logged-in user's name is read again from the database and the old name stays
                // if the user is not found.
                sys_user_Model user = sysUserBusiness.GetSysUserModelByID(Program.systemParam.SysUserModel.userid);
                if (user != null)
                {
                    Program.systemParam.SysUserModel.name = user.name;
                    Operatorname = user.name;
                }
            }
        }

        /// <summary>
        /// 选中第一个功能按钮
        /// </summary>
        public void SelectPOSNGBar()
        {
            // Every selected button is cleared first so only one stays selected.
            foreach (NGBarbtModels bar in NGBarbtList.Where(a => a.IsSelected))
            {
                bar.IsSelected = false;
            }
            // NGBarbtList must hold at least one button or this indexing throws.
            NGBarbtList[0].IsSelected = true;
        }

        #region 收银快捷键
        #region F1
        /// <summary>
        /// 显示F1快捷帮助。
        /// </summary>
        /// <param name="obj">Object.</param>
        public void F1Helpcommand(object obj)
        {
            // Opens the shortcut help as a modal dialog.
            ShowF1Help shelp = new ShowF1Help();
            shelp.ShowDialog();
        }
        #endregion
        #region 向上移动
        /// <summary>
        /// 光标向上，移动收银商品
        /// </summary>
        public void DetailListKeyUp()
        {
            // An empty cart ignores the key.
            if (detailList.Count == 0)
            {
                return;
            }
            // With nothing selected the first line is selected instead of moving.
            if (CurrentDetail == null)
            {
                this.SelectCurrentDetail(detailList[0]);
            }
            else
            {
                int iind = detailList.IndexOf(this.CurrentDetail);
                // At the top line, or when CurrentDetail is no longer in the list (IndexOf gives
                // -1), the selection stays where it is.
                if (iind > 0)
                {
                    iind--;
                    this.SelectCurrentDetail(detailList[iind]);
                }
            }
            // The main list scrolls to the current line using the control for the active layout.
            if (Program.systemParam.IsListMode == "1")
            {
                Program.main.LMlistbox.ScrollIntoView(CurrentDetail);
            }
            else
            {
                Program.main.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
            }
            // The customer screen scrolls too when enabled. If the screen exists but the flag is
            // off, the flag is set to 1 on both settings objects, so scrolling there starts with
            // the next key press.
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
            {
                Program.DepScreen.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
            }
            else
            {
                if (Program.DepScreen != null)
                {
                    Program.systemParam.IsOpenDeputyScreen = 1;
                    CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                }
            }
        }
        #endregion
        #region 向下移动
        /// <summary>
        /// 光标向下，移动收银商品
        /// </summary>
        public void DetailListKeyDown()
        {
            // The down key follows the same rules as the up key.
            if (detailList.Count == 0)
            {
                return;
            }
            if (CurrentDetail == null)
            {
                this.SelectCurrentDetail(detailList[0]);
            }
            else
            {
                int iind = detailList.IndexOf(this.CurrentDetail);
                // At the last line, or when CurrentDetail is not in the list, the selection does
                // not move.
                if (iind >= 0 && iind < detailList.Count - 1)
                {
                    iind++;
                    this.SelectCurrentDetail(detailList[iind]);
                }
            }
            if (Program.systemParam.IsListMode == "1")
            {
                Program.main.LMlistbox.ScrollIntoView(CurrentDetail);
            }
            else
            {
                Program.main.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
            }
            if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
            {
                Program.DepScreen.detailLisboxctl.SLScrollToVerticalOffset(CurrentDetail);
            }
            else
            {
                if (Program.DepScreen != null)
                {
                    Program.systemParam.IsOpenDeputyScreen = 1;

                    CommBusiness.systemParam.IsOpenDeputyScreen = 1;
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 校验支付插件
        /// </summary>
        private void CheckPlugIn()
        {
            // The loop only ends when something throws, and the empty catch then ends the method
            // quietly, so the calling thread is held for as long as it runs.
            try
            {
                while (true)
                {
                    bool falg = false;
                    // If any process named in payPlugins is running, KillExe is called with the
                    // whole list.
                    foreach (string str in CommBusiness.payPlugins)
                    {
                        List<System.Diagnostics.Process> process = System.Diagnostics.Process.GetProcessesByName(str).ToList<System.Diagnostics.Process>();
                        if (process.Count > 0)
                        {
                            falg = true;
                            break;
                        }
                    }
                    if (falg)
                    {
                        CommBusiness.KillExe(CommBusiness.payPlugins);
                    }
                    // All names in payPlugin_taskkills go into one taskkill /f command. Entries
                    // that are null or contain a quote, &, |, <, >, ^, %, CR or LF are left out,
                    // so ["a.exe","b.exe"] gives /im "a.exe" /im "b.exe".
                    if (CommBusiness.payPlugin_taskkills.Count() > 0)
                    {
                        string str2 = "";
                        foreach (string str3 in CommBusiness.payPlugin_taskkills)
                        {
                            if (str3 == null || str3.IndexOfAny(new[] { '"', '&', '|', '<', '>', '^', '%', '\r', '\n' }) >= 0)
                            {
                                continue;
                            }
                            str2 = str2 + " /im \"" + str3 + "\"";
                        }
                        CommBusiness.ExcuteDosCommand("taskkill /f " + str2);
                    }
                    // The first pass runs at once; each later pass follows a 300000 ms,
                    // five-minute pause.
                    Thread.Sleep(300000);
                }
            }
            catch
            {
            }
        }
    }
}
