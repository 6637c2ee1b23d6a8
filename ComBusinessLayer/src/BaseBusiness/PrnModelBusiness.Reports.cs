/*
 * Builds receipt content from report lines, mall orders and sale data, and sends it to the
 * configured printer. The report methods wrap each input string in a PrnTicketInfo that sets font
 * number, bold and underline, then pass the list to AllPrnContent. AllPrnContent chooses the
 * output path from PrinterParam.PrnPortType: Windows driver, USB, a COM or LPT port, or the
 * printer built into an electronic scale. PrnMallOrderInfo maps a mall order into sale master,
 * detail and payment models and prints them on a background STA thread. PrnTickInfo starts one
 * such thread per copy for sale tickets. Results come back as EnumPrinterStatus values rather than
 * as exceptions.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using ElecGetWeight.BaseGetWeight;
using Models;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 打印
    /// </summary>
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        #region //结算单小票
        /// <summary>
        /// Any line that contains "收款统计" anywhere becomes a bold heading in font 15, and every
        /// other line is font 8 and not bold. An empty list returns Normal without printing. The
        /// Count check sits outside the try, so only failures while building or printing are turned
        /// into PrnSetError.
        /// </summary>
        public static EnumPrinterStatus PrnGetMoneyRep(List<string> sGetMoneyListStr, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            if (sGetMoneyListStr.Count > 0)
            {
                try
                {
                    List<PrnTicketInfo> PrnTickInfoList = new List<PrnTicketInfo>();
                    foreach (var PrnCont in sGetMoneyListStr)
                    {
                        PrnTicketInfo SubInfo = new PrnTicketInfo();
                        SubInfo.sPrnLineStr = PrnCont;
                        SubInfo.iUnderLine = 0;
                        if (PrnCont.Contains("收款统计"))
                        {
                            SubInfo.iPrnFontNo = 15;
                            SubInfo.iSolid = 1;
                        }
                        else
                        {
                            SubInfo.iPrnFontNo = 8;
                            SubInfo.iSolid = 0;
                        }
                        // Underline and height multiplier are both 0 for every line, so only font
                        // number and bold differ between lines.
                        SubInfo.iHeigtTimes = 0;
                        PrnTickInfoList.Add(SubInfo);
                    }
                    return AllPrnContent(PrnTickInfoList, PrnReceipt, PrnSendParam);
                }
                catch
                {
                    return EnumPrinterStatus.PrnSetError;
                }
            }
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region // 所有打印信息汇总
        /// <summary>
        /// Statuses are returned in this order of checks: a null or empty list gives PrnRepError,
        /// and a null PrinterParam gives PrnError. An unrecognised PrnPortType gives Normal even
        /// though nothing is printed. Any exception that is not caught by an inner scale branch
        /// becomes PrnSetError.
        /// </summary>
        public static EnumPrinterStatus AllPrnContent(List<PrnTicketInfo> SendPrnInfo, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            try
            {
                if ((SendPrnInfo != null) && (SendPrnInfo.Count > 0))
                {
                    if (PrnReceipt != null)
                    {
                        if (PrnReceipt.PrnPortType == "驱动打印")
                        {
                            // Only the exact string "0" selects the driver path. Any other value,
                            // including null, goes to PrintByUSB.
                            if (PrnReceipt.PrnDrvByUSB == "0")
                            {
                                PrnSendDrvInfo Info = new PrnSendDrvInfo();
                                // The driver path receives DeepClone results of each line inside a
                                // new PrnSendDrvInfo, together with the paper width. The USB and
                                // port paths receive the caller's list itself.
                                Info.ReceiptLength = PrnReceipt.PrnWordWidth;
                                foreach (var item in SendPrnInfo)
                                {
                                    Info.PrnTicketInfoList.Add(item.DeepClone());
                                }
                                return PrintByDriver(Info, PrnReceipt);
                            }
                            else
                            {
                                return PrintByUSB(SendPrnInfo, PrnReceipt);
                            }
                        }
                        else if (PrnReceipt.PrnPortType == "端口打印")
                        {
                            // The "none" test ignores case, so "NONE" also gives SetInfoError. A
                            // null PrnPort throws here and is caught by the outer catch, which
                            // returns PrnSetError.
                            if ("none".Equals(PrnReceipt.PrnPort.ToLower()))
                            {
                                return EnumPrinterStatus.SetInfoError;
                            }
                            // COM is tested before LPT, and both tests are case-sensitive
                            // substring checks. A port named "com1" in lower case matches neither
                            // and returns PrnError.
                            if (PrnReceipt.PrnPort.Contains("COM"))
                            {
                                return PrintByCOM(SendPrnInfo, PrnReceipt);
                            }
                            else if (PrnReceipt.PrnPort.Contains("LPT"))
                            {
                                return PrintByLPT(SendPrnInfo, PrnReceipt);
                            }
                            else
                            {
                                return EnumPrinterStatus.PrnError;
                            }
                        }
                        else if (PrnReceipt.PrnPortType == "电子秤打印")
                        {
                            // The scale model comes from the global CommBusiness.sysElecParam and
                            // not from PrinterParam. So the same PrinterParam can print
                            // differently depending on which scale is configured.
                            if (CommBusiness.sysElecParam.ElecName == "中科英泰S系列")
                            {
                                try
                                {
                                    string info = "";
                                    foreach (var item in SendPrnInfo)
                                    {
                                        info = item.sPrnLineStr;
                                        // Font numbers below 10 are sent at size 10, and all
                                        // others at size 15. For example, the money report's body
                                        // lines (font 8) go out at 10 and its heading (font 15) at
                                        // 15. Handover lines from PrnWorkInTurnMoneyInfo use font
                                        // 10, so they take the larger size. A null iPrnFontNo
                                        // makes .Value throw; the catch below logs it and returns
                                        // PrnError.
                                        if (item.iPrnFontNo.Value < 10)
                                        {
                                            ElecGetWeightUnit.SendACSText(info + "\r\n", 10);
                                        }
                                        else
                                        {
                                            ElecGetWeightUnit.SendACSText(info + "\r\n", 15);
                                        }
                                    }
                                    // PrintACSText is called once, after every line has been sent
                                    // with SendACSText.
                                    ElecGetWeightUnit.PrintACSText(1);
                                    return EnumPrinterStatus.Normal;
                                }
                                catch (Exception ex)
                                {
                                    Log4NetService.NotesToFile("电子秤打印小票出错：" + ex.Message);
                                    return EnumPrinterStatus.PrnError;
                                }
                            }
                            else if (CommBusiness.sysElecParam.ElecName == "托利多iSmart-Evo")
                            {
                                try
                                {
                                    string info = "";
                                    foreach (var item in SendPrnInfo)
                                    {
                                        info = item.sPrnLineStr;
                                        if (item.iPrnFontNo.Value < 10)
                                        {
                                            // This model uses sizes 18 and 25, with the same
                                            // threshold of 10 as the branch above.
                                            ElecGetWeightUnit.SendISmartEvoText(info + "\r\n", 18);
                                        }
                                        else
                                        {
                                            ElecGetWeightUnit.SendISmartEvoText(info + "\r\n", 25);
                                        }
                                    }
                                    // After all text has been sent, PrintISmartEvoText is called
                                    // twice, first with 0 and then with 8.
                                    ElecGetWeightUnit.PrintISmartEvoText(0);
                                    ElecGetWeightUnit.PrintISmartEvoText(8);
                                    return EnumPrinterStatus.Normal;
                                }
                                catch (Exception ex)
                                {
                                    Log4NetService.NotesToFile("电子秤打印小票出错：" + ex.Message);
                                    return EnumPrinterStatus.PrnError;
                                }
                            }
                            else
                            {
                                // Any other scale name returns PrnError without sending anything.
                                return EnumPrinterStatus.PrnError;
                            }
                        }
                        else
                        {
                            // Reached for a port type other than driver, port or scale printing;
                            // the lines are dropped and Normal is returned.
                            return EnumPrinterStatus.Normal;
                        }
                    }
                    return EnumPrinterStatus.PrnError;
                }
                return EnumPrinterStatus.PrnRepError;
            }
            catch
            {
                return EnumPrinterStatus.PrnSetError;
            }
        }
        #endregion

        #region // 交班信息打印
        /// <summary>
        /// 打印交班信息（一般是班次信息）
        /// </summary>
        public static EnumPrinterStatus PrnWorkInTurnMoneyInfo(List<string> sWorkListStr, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            // Every line gets font 10 and is not bold. On the scale path, font 10 does not meet
            // the "< 10" test, so these lines print at the large size.
            if (sWorkListStr.Count > 0)
            {
                try
                {
                    List<PrnTicketInfo> PrnTickInfoList = new List<PrnTicketInfo>();
                    foreach (var PrnCont in sWorkListStr)
                    {
                        PrnTicketInfo SubInfo = new PrnTicketInfo();
                        SubInfo.sPrnLineStr = PrnCont;
                        SubInfo.iUnderLine = 0;
                        SubInfo.iPrnFontNo = 10;
                        SubInfo.iSolid = 0;
                        SubInfo.iHeigtTimes = 0;
                        PrnTickInfoList.Add(SubInfo);
                    }
                    return AllPrnContent(PrnTickInfoList, PrnReceipt, PrnSendParam);
                }
                catch
                {
                    return EnumPrinterStatus.PrnSetError;
                }
            }
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region // 商城订单打印
        /// <summary>
        /// 商城订单打印
        /// </summary>
        public static EnumPrinterStatus PrnMallOrderInfo(t_mall_order_master_Model TmpMallOrder, t_vip_info_Model VipInfo)
        {
            // The number of copies comes from the MallOrderPrnNums parameter and defaults to "1".
            // Convert.ToInt16 throws on a value that is not numeric, and nothing in this method
            // catches that.
            var printParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MallOrderPrnNums, "1");
            var nums = printParam.value;
            PrnSendModel PrnSendParam = new PrnSendModel();
            PrnSendParam.PrnTicketNums = Convert.ToInt16(nums);
            PrnSendParam.TicketRePrint = false;
            PrnSendParam.PrnMallOrderFlag = true;


            t_sale_master_Model TmpSaleMaster = new t_sale_master_Model();
            List<t_sale_detail_Model> PrnDetailList = new List<t_sale_detail_Model>();
            List<t_sale_payway_Model> PrnPayList = new List<t_sale_payway_Model>();

            // Both amt and retailamt take goodsamt, while deliveryfee and discountamt are carried
            // separately. Saletype 2 marks this master as an order rather than a normal sale.
            TmpSaleMaster.billno = TmpMallOrder.billno;
            TmpSaleMaster.amt = TmpMallOrder.goodsamt;
            TmpSaleMaster.deliveryfee = TmpMallOrder.deliveryfee;//配送费
            TmpSaleMaster.createtime = TmpMallOrder.createtime;
            TmpSaleMaster.retailamt = TmpMallOrder.goodsamt;//商品原售价总额
            TmpSaleMaster.discountamt = TmpMallOrder.DiscountAmt;
            TmpSaleMaster.memo = TmpMallOrder.remark;
            TmpSaleMaster.saletype = 2;//订餐类型
            string isOrderType = "";
            // An undetermined delivery type is printed as "配送单". Any other type text X is printed
            // as "X单".
            if (TmpMallOrder.deliverytypeText == "未确定")
            {
                isOrderType = "配送单";
            }
            else
            {
                isOrderType = TmpMallOrder.deliverytypeText + "单";
            }
            // InputCode carries the order-type label and the formatted flow number, separated by
            // two spaces, so that the ticket header shows both.
            TmpSaleMaster.InputCode = isOrderType + "  " + TmpMallOrder.flownoFormat;
            TmpSaleMaster.machno = CommBusiness.GetMachNo();
            // A null user id becomes an empty string, so the cashier id never prints as null.
            TmpSaleMaster.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            TmpSaleMaster.cashname = CommBusiness.systemParam.SysUserModel.name;
            TmpSaleMaster.cashcode = CommBusiness.systemParam.SysUserModel.code;
            string sendTime = "";
            string sendAddress = "";
            string sendName = "";
            string sendTel = "";
            // sendTimeText is not null-checked, unlike the consignee fields below, which keep
            // their empty-string defaults when null.
            sendTime = TmpMallOrder.sendTimeText.ToString();
            // The null test is on consigneeaddress, but the value printed is addressNew.
            if (TmpMallOrder.consigneeaddress != null)
            {
                sendAddress = TmpMallOrder.addressNew;
            }
            if (TmpMallOrder.consigneename != null)
            {
                sendName = TmpMallOrder.consigneename;
            }
            if (TmpMallOrder.consigneemobile != null)
            {
                sendTel = TmpMallOrder.consigneemobile;
            }
            // The address is wrapped to the global paper width minus 10. For example, a
            // PrnWordWidth of "32" gives chunks of at most 22, each ending with \r\n, so the
            // consignee name starts on its own line after the address. The width comes from
            // CommBusiness.sysPrnParam, which is also the PrinterParam used for printing below.
            List<string> splitAddress = SplitStrByLen(sendAddress, int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 10);
            string splitAddressStr = "";
            foreach (var item in splitAddress)
            {
                splitAddressStr += item + "\r\n";
            }
            TmpSaleMaster.deliveryinfo = "送达时间：".SubStringByCharLeft(10, " ") + sendTime + "\r\n"
                + "配送地址：".SubStringByCharLeft(10, " ") + splitAddressStr + sendName.SubStringByCharLeft(10, " ") + sendTel;
            // Courier information is added only when both the courier name and the tracking number
            // are non-blank.
            if (!string.IsNullOrWhiteSpace(TmpMallOrder.expressname) && !string.IsNullOrWhiteSpace(TmpMallOrder.expressno))
            {
                TmpSaleMaster.mallExpressInfo = "快递公司：".SubStringByCharLeft(10, " ") + TmpMallOrder.expressname + "\r\n"
                        + "快递单号：".SubStringByCharLeft(10, " ") + TmpMallOrder.expressno;
            }
            if (TmpMallOrder.detailList != null)
            {
                foreach (var item in TmpMallOrder.detailList)
                {
                    t_sale_detail_Model Subinfo = new t_sale_detail_Model();
                    t_bi_product_Model product = new t_bi_product_Model();
                    t_bi_type_Model type = new t_bi_type_Model();
                    // The local product record supplies the kitchen-print flag (cookflag) and the
                    // big-type id. The name, code, quantity, prices and colour/size values all
                    // come from the order line.
                    product = DBBusiness.ProductBusiness.QueryProduct(item.productid);
                    Subinfo.productname = item.showProductName;
                    Subinfo.productcode = item.productcode;
                    Subinfo.qty = item.qty;
                    if (product != null)
                    {
                        Subinfo.cookflag = product.cookflag;
                        // When the product's type is found, bigtypeid takes the type's typeid1.
                        // Otherwise it falls back to the product's own typeid. Either case is
                        // logged.
                        type = DBBusiness.ProductBusiness.QueryType(product.typeid);
                        if (type != null)
                        {
                            Subinfo.bigtypeid = type.typeid1;
                            Log4NetService.NotesToFile(item.productname+" 大类ID为：" + Subinfo.bigtypeid);
                        }
                        else
                        {
                            Subinfo.bigtypeid = product.typeid;
                            Log4NetService.NotesToFile(item.productname+" 未在本地库中找到对应大类信息");
                        }
                    }
                    else
                    {
                        // When the product is not in the local database, cookflag is 0 and
                        // bigtypeid keeps its default value.
                        Subinfo.cookflag = 0;
                        Log4NetService.NotesToFile(item.productname+" 无法获取本地商品厨打标识");
                    }
                    Subinfo.rrprice = item.price;
                    Subinfo.rramt = item.amt;
                    Subinfo.colorid = item.colorid;
                    Subinfo.colorname = item.colorname;
                    Subinfo.sizeid = item.sizeid;
                    Subinfo.sizename = item.sizename;
                    PrnDetailList.Add(Subinfo);
                }
            }
                // Payoption 2 prints a single cash-on-delivery line for the payable amount and
                // ignores payList. Otherwise each entry of payList is copied, and a null payList
                // leaves the ticket with no payment lines.
                if (TmpMallOrder.payoption == 2)
                {
                    t_sale_payway_Model pay = new t_sale_payway_Model();
                    pay.payamt = TmpMallOrder.payableamt;
                    pay.payname = "货到付款";
                    PrnPayList.Add(pay);
            }
            else
            {
                if (TmpMallOrder.payList != null)
                {
                    foreach (var item in TmpMallOrder.payList)
                    {
                        t_sale_payway_Model pay = new t_sale_payway_Model();
                        pay.payamt = item.payamt;
                        pay.vipname = item.vipname;
                        pay.payname = item.payname;
                        PrnPayList.Add(pay);
                    }
                }

            }
            // Printing runs on a background STA thread, so this method returns Normal before
            // printing finishes, whatever the result. UpdateIsPrint runs only when the thread's
            // print returns Normal, which leaves a failed order unmarked.
            Thread PrnTickInfo = new Thread(() =>
            {
                EnumPrinterStatus EnumPrinterStatus = PrnTickInfoThread(TmpSaleMaster, PrnDetailList, PrnPayList, VipInfo, CommBusiness.sysPrnParam, PrnSendParam);
                if (EnumPrinterStatus == EnumPrinterStatus.Normal)
                {
                    CommBusiness.mallOrderBusuness.UpdateIsPrint(TmpMallOrder);
                }
            });
            PrnTickInfo.SetApartmentState(ApartmentState.STA);
            PrnTickInfo.IsBackground = true;
            PrnTickInfo.Start();
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region// 交接班打印
        /// <summary>
        /// 交接班及收款员汇总打印
        /// </summary>
        public static EnumPrinterStatus PrnHandOverInfo(List<string> sWorkListStr, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            if (sWorkListStr.Count > 0)
            {
                try
                {
                    List<PrnTicketInfo> PrnTickInfoList = new List<PrnTicketInfo>();
                    foreach (var PrnCont in sWorkListStr)
                    {
                        PrnTicketInfo SubInfo = new PrnTicketInfo();
                        // Every \r and \n is removed, not just those at the ends. For example,
                        // "A\r\nB" becomes "AB", so each list entry prints as exactly one line.
                        SubInfo.sPrnLineStr = Regex.Replace(PrnCont, @"[\n\r]", "");
                        SubInfo.iUnderLine = 0;
                        SubInfo.iPrnFontNo = 8;
                        SubInfo.iSolid = 0;
                        SubInfo.iHeigtTimes = 0;
                        PrnTickInfoList.Add(SubInfo);
                    }
                    return AllPrnContent(PrnTickInfoList, PrnReceipt, PrnSendParam);
                }
                catch
                {
                    return EnumPrinterStatus.PrnSetError;
                }
            }
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region//单据打印（包含小票及A4纸）
        /// <summary>
        /// 打印各种单据（如调出单、调入单、采购入库单、断货通知单。。。等等）
        /// </summary>
        public static EnumPrinterStatus PrnBillBusinessInfo(List<PrnTicketInfo> sListPrnItem, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            // Items are passed on exactly as given, with no font or style changes. The empty list
            // created on the next line is replaced by the caller's list at once.
            if (sListPrnItem.Count > 0)
            {
                try
                {
                    List<PrnTicketInfo> PrnTickInfoList = new List<PrnTicketInfo>();
                    PrnTickInfoList = sListPrnItem;
                    return AllPrnContent(PrnTickInfoList, PrnReceipt, PrnSendParam);
                }
                catch
                {
                    return EnumPrinterStatus.PrnSetError;
                }
            }
            return EnumPrinterStatus.Normal;
        }
        #endregion

        #region // 整理好购物数据为小票数据
        /// <summary>
        /// Builds ticket lines only and does not print. Only the end-section items (section 3) are
        /// loaded from the printer settings; the parameter and detail item lists reach MakeTickInfo
        /// empty. VIP lines are derived from the payment list.
        /// </summary>
        public static List<PrnTicketInfo> MakeVDMTickInfo(t_sale_master_Model PrnMaster, List<t_sale_detail_Model> PrnDetailList, List<t_sale_payway_Model> PrnPayList, t_vip_info_Model VipMasterInfo, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            List<PrnTicketInfo> VDM_Tickets = new List<PrnTicketInfo>();
            List<PrnItemSet> PrnParamItemList = new List<PrnItemSet>();
            List<PrnItemSet> PrnDetailItemList = new List<PrnItemSet>();
            List<PrnItemSet> PrnEndItemList = new List<PrnItemSet>();
            PrnEndItemList = GetParamItemSetList(PrnReceipt, 3, false, PrnSendParam);
            //处理VIP小票打印信息
            List<PrnVipInfo> tempVipInfo = GetPrintVipInfo(PrnPayList);
            //遍历小票打印项目信息数值，得到需要打印的小票数值。
            VDM_Tickets = MakeTickInfo(PrnParamItemList, PrnDetailItemList, PrnEndItemList,
                                        PrnMaster, PrnDetailList, PrnPayList, VipMasterInfo,
                                        tempVipInfo, PrnSendParam, 0);
            return VDM_Tickets;
        }

        #endregion

        #region // 打印小票函数
        public static void PrnTickInfo(t_sale_master_Model PrnMaster, List<t_sale_detail_Model> PrnDetailList, List<t_sale_payway_Model> PrnPayList, MemberInfoModel VipMasterInfo, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            // When JustPrintSaleReport is "1", only DllPrintSaleRep runs, on its own thread. No
            // ticket is printed and the copy count is not read.
            if (PrnReceipt.JustPrintSaleReport == "1")
            {
                Thread PrnSaleRep = new Thread(() => DllPrintSaleRep(PrnMaster, VipMasterInfo));
                PrnSaleRep.SetApartmentState(ApartmentState.STA);
                PrnSaleRep.IsBackground = true;
                PrnSaleRep.Start();
                Thread.Sleep(100);
                return;
            }
            // PrnNums is parsed before the reprint check, so a value that is not numeric throws
            // even when only a reprint was requested.
            int PrnNums = int.Parse(PrnReceipt.PrnNums);
            // The custom-template flag is set on the PrnSendParam that every print thread below
            // receives.
            if (PrnReceipt.PrnTabModelName.Contains("自定义"))
            {
                PrnSendParam.PrnByUserRep = true;
                PrnSendParam.PrnByUserRepName = PrnReceipt.PrnTabModelName;
            }
            // A reprint prints exactly once, regardless of PrnNums.
            if (PrnSendParam.TicketRePrint)
            {
                Thread PrnTickInfo = new Thread(() =>
                PrnTickInfoThread(PrnMaster, PrnDetailList, PrnPayList, VipMasterInfo, PrnReceipt, PrnSendParam));
                PrnTickInfo.SetApartmentState(ApartmentState.STA);
                PrnTickInfo.IsBackground = true;
                PrnTickInfo.Start();
                Thread.Sleep(100);
                return;
            }
            // Each copy gets its own background STA thread, and a 100 ms pause follows each start.
            // For example, PrnNums "2" starts two threads, and both use the same master, detail,
            // payment and PrnSendParam objects.
            for (int PrnNumNo = 1; PrnNumNo <= PrnNums; PrnNumNo++)
            {
                Thread PrnTickInfo = new Thread(() =>
                                                PrnTickInfoThread(PrnMaster, PrnDetailList, PrnPayList, VipMasterInfo, PrnReceipt, PrnSendParam));
                PrnTickInfo.SetApartmentState(ApartmentState.STA);
                PrnTickInfo.IsBackground = true;
                PrnTickInfo.Start();
                Thread.Sleep(100);
            }
            return;
        }

        private static void SavePrnDataTable(t_sale_master_Model PrnMaster, List<t_sale_detail_Model> PrnDetailList)
        {
            ObservableCollection<t_bi_print_info_Model> ObsCollect = new ObservableCollection<t_bi_print_info_Model>();
        }
        #endregion
    }
}
