/*
 * Prints everything a finished sale needs, in one synchronous pass on the calling thread. First,
 * each active kitchen printer gets order tickets, when table mode and the dish flag are on or the
 * cloud edition is a bakery or tea build. Next, those two editions print one cup label per merged
 * product row or per unit. Last comes the customer receipt, through the driver, USB, a scale's
 * built-in printer, a serial port or a parallel port. Only the receipt stage decides the returned
 * EnumPrinterStatus. Failures in kitchen or label sends are either ignored or end the method
 * through the outer catch.
 */
using ComBusinessLayer.BaseBusiness;
using ElecGetWeight.BaseGetWeight;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IBaseBusiness.IPrnModelBusiness
    {
        /// <summary>
        /// 实时打印小票，包括厨打
        /// </summary>
        public static EnumPrinterStatus PrnTickInfoThread(Models.DBModels.t_sale_master_Model PrnMaster, List<Models.DBModels.t_sale_detail_Model> PrnDetailList, List<Models.DBModels.t_sale_payway_Model> PrnPayList, Models.DBModels.t_vip_info_Model VipMasterInfo, Models.PrintModels.PrinterParam PrnReceipt, Models.PrintModels.PrnSendModel PrnSendParam)
        {
            // Every path below assigns this exactly once. Kitchen and label sends never touch it,
            // so the caller only learns whether the receipt printed.
            EnumPrinterStatus theReturn;

            try
            {

                // PrnCDDTickInfoList is reused across every kitchen printer and print mode. Each
                // send overwrites it with the result of the latest Make...CDDTickInfo call.
                List<Models.PrintModels.PrnTicketInfo> PrnTicketInfoList = new List<Models.PrintModels.PrnTicketInfo>();
                List<Models.PrintModels.PrnTicketInfo> PrnCDDTickInfoList = new List<Models.PrintModels.PrnTicketInfo>();

                List<Models.PrintModels.PrnItemSet> PrnHeadItems = new List<Models.PrintModels.PrnItemSet>();
                List<Models.PrintModels.PrnItemSet> PrnAreaItems = new List<Models.PrintModels.PrnItemSet>();
                List<Models.PrintModels.PrnItemSet> PrnEndItems = new List<Models.PrintModels.PrnItemSet>();

                // The numeric argument picks the receipt section: 1 gives the head lines here, 2
                // the item area and 3 the end lines further down.
                PrnHeadItems = GetParamItemSetList(PrnReceipt, 1, false, PrnSendParam);

                //判断是否分单打印，如果是分单打印，就根据类型名称重新组装ItemSetList
                if (PrnSendParam.PrnByUserRep)
                {
                    // With per-user report printing on, the item area layout comes from the named
                    // report, not from PrnReceipt. Head and end lines still come from the receipt
                    // parameters.
                    PrnAreaItems = GetRepDBAreaItemSetList(PrnSendParam.PrnByUserRepName, 3, 2);
                }
                else
                {
                    PrnAreaItems = GetParamItemSetList(PrnReceipt, 2, false, PrnSendParam);
                }
                PrnEndItems = GetParamItemSetList(PrnReceipt, 3, false, PrnSendParam);
                //处理会员信息
                List<Models.DBModels.PrnVipInfo> PrnVipInfoList = GetPrintVipInfo(PrnPayList);
                // If the ticket is set to print VIP data, name, number, mobile and card numbers
                // always go through GetFormatString. Otherwise they go through it only when the
                // system privacy flag VipPrivateProtect is "1"; in every other case they print as
                // stored. The fields are overwritten on the caller's objects, so later users of
                // VipMasterInfo see the formatted values.
                if (PrnSendParam.TicketPrnVipInfo)
                {
                    if (VipMasterInfo != null)
                    {
                        VipMasterInfo.vipname = CommBusiness.GetFormatString(VipMasterInfo.vipname);
                        VipMasterInfo.vipno = CommBusiness.GetFormatString(VipMasterInfo.vipno);
                        VipMasterInfo.mobile = CommBusiness.GetFormatString(VipMasterInfo.mobile);
                    }
                    if (PrnVipInfoList != null)
                    {
                        foreach (var item in PrnVipInfoList)
                        {
                            item.VipCardNo = CommBusiness.GetFormatString(item.VipCardNo);
                        }
                    }
                }
                else
                {
                    if (CommBusiness.systemParam.VipPrivateProtect == "1")
                    {
                        if (VipMasterInfo != null)
                        {
                            VipMasterInfo.vipname = CommBusiness.GetFormatString(VipMasterInfo.vipname);
                            VipMasterInfo.vipno = CommBusiness.GetFormatString(VipMasterInfo.vipno);
                            VipMasterInfo.mobile = CommBusiness.GetFormatString(VipMasterInfo.mobile);
                        }
                        if (PrnVipInfoList != null)
                        {
                            foreach (var item in PrnVipInfoList)
                            {
                                item.VipCardNo = CommBusiness.GetFormatString(item.VipCardNo);
                            }
                        }
                    }
                }






                // && binds tighter than ||. Kitchen printing runs when the table-number mode is
                // not "无" and the dish flag is "1", or, whatever those settings are, when the
                // edition name contains either bakery or tea.
                if (CommBusiness.systemParam.MakeTableNoMode != "无" && CommBusiness.GetPrnDishFlag() == "1" || CommBusiness.CloudVersionName.Contains("烘焙") || CommBusiness.CloudVersionName.Contains("奶茶"))
                {
                    SeviceLayer.Log4NetService.NotesToFile("开始启动厨打流程...");
                    ObservableCollection<Models.DBModels.t_bi_print_info_Model> CDDPrintInfoList = new ObservableCollection<Models.DBModels.t_bi_print_info_Model>();
                    Models.PrintModels.PrinterParam PrnCDDParam = null;

                    // Each returned row is one kitchen printer. Every printer is processed in
                    // turn, and all of them see the same PrnDetailList.
                    CDDPrintInfoList = DBBusiness.GetValidPrintInfoList(0);
                    foreach (Models.DBModels.t_bi_print_info_Model prncdditem in CDDPrintInfoList)
                    {
                        // A fresh parameter object is made per printer. Only IP, name and port
                        // type are filled here, so every other field read below keeps whatever
                        // PrinterParam starts with.
                        PrnCDDParam = new Models.PrintModels.PrinterParam();
                        PrnCDDParam.PrnIPAddress = prncdditem.IP;
                        PrnCDDParam.PrnName = prncdditem.sPrinterName;
                        // PrinterPortType 1 means a Windows driver printer. Any other value is
                        // treated as a network port printer addressed by IP.
                        if (prncdditem.PrinterPortType == 1)
                        {
                            PrnCDDParam.PrnPortType = "驱动打印";
                        }
                        else
                        {
                            PrnCDDParam.PrnPortType = "端口打印";
                        }
                        //按整单模式打印
                        if (prncdditem.PrintWay == 0)
                        {
                            // PrintWay 0 sends one separate kitchen ticket for each detail row
                            // with cookflag 1. For example, three cooked rows produce three
                            // tickets, with a 200 ms pause after each.
                            foreach (var item in PrnDetailList.FindAll(c => c.cookflag == 1))
                            {
                                PrnCDDTickInfoList = MakeCDDTickInfo(PrnMaster, item);
                                if (PrnCDDTickInfoList != null && PrnCDDTickInfoList.Count > 0)
                                {
                                    if (PrnCDDParam != null)
                                    {
                                        // The same dispatch is repeated in all three kitchen
                                        // modes. Driver type with PrnDrvByUSB "0" goes through
                                        // PrintByDriver; any other driver setting goes through
                                        // PrintByUSB; port type goes through PrintByNET using the
                                        // IP. Each call's returned status is discarded.
                                        if (PrnCDDParam.PrnPortType == "驱动打印")
                                        {
                                            if (PrnCDDParam.PrnDrvByUSB == "0")
                                            {
                                                Models.PrintModels.PrnSendDrvInfo tempPrnDrvInfo = new Models.PrintModels.PrnSendDrvInfo();
                                                tempPrnDrvInfo.ReceiptLength = PrnCDDParam.PrnWordWidth;
                                                tempPrnDrvInfo.ReceiptType = 1;
                                                // With bill barcodes enabled, the sale's billno
                                                // travels with the job so the driver side can render
                                                // it as a barcode.
                                                if (PrnCDDParam.PrnBillNoBarCode == "1")
                                                {
                                                    tempPrnDrvInfo.bPrnBillNoBarCode = true;
                                                    tempPrnDrvInfo.sPrnBillNo = PrnMaster.billno;
                                                }
                                                else
                                                {
                                                    tempPrnDrvInfo.bPrnBillNoBarCode = false;
                                                }
                                                foreach (Models.PrintModels.PrnTicketInfo itemticket in PrnCDDTickInfoList)
                                                {
                                                    // Each ticket line goes through DeepClone before it
                                                    // is added to the driver job.
                                                    tempPrnDrvInfo.PrnTicketInfoList.Add(itemticket.DeepClone());
                                                }
                                                PrintByDriver(tempPrnDrvInfo, PrnCDDParam);
                                            }
                                            else
                                            {
                                                PrintByUSB(PrnCDDTickInfoList, PrnCDDParam);
                                            }
                                        }
                                        else if (PrnCDDParam.PrnPortType == "端口打印")
                                        {
                                            PrintByNET(PrnCDDTickInfoList, PrnCDDParam);
                                        }
                                    }
                                }
                                // This pause runs after every cooked row, even when
                                // MakeCDDTickInfo produced nothing to send.
                                Thread.Sleep(200);
                            }
                        }
                        else if (prncdditem.PrintWay == 2)
                        {
                            List<Models.DBModels.t_sale_detail_Model> PrnCookPan = new List<Models.DBModels.t_sale_detail_Model>();
                            // PrintWay 2 gathers every cooked row into one combined ticket for the
                            // whole table.
                            PrnCookPan = PrnDetailList.FindAll(c => c.cookflag == 1);
                            // With no cooked rows, nothing is built, sent or slept.
                            if (PrnCookPan.Count() > 0)
                            {
                                PrnCDDTickInfoList = MakeTableCDDTickInfo(PrnMaster, PrnCookPan);
                                if (PrnCDDTickInfoList != null && PrnCDDTickInfoList.Count > 0)
                                {
                                    if (PrnCDDParam != null)
                                    {
                                        if (PrnCDDParam.PrnPortType == "驱动打印")
                                        {
                                            if (PrnCDDParam.PrnDrvByUSB == "0")
                                            {
                                                Models.PrintModels.PrnSendDrvInfo tempPrnDrvInfo = new Models.PrintModels.PrnSendDrvInfo();
                                                tempPrnDrvInfo.ReceiptLength = PrnCDDParam.PrnWordWidth;
                                                tempPrnDrvInfo.ReceiptType = 1;
                                                if (PrnCDDParam.PrnBillNoBarCode == "1")
                                                {
                                                    tempPrnDrvInfo.bPrnBillNoBarCode = true;
                                                    tempPrnDrvInfo.sPrnBillNo = PrnMaster.billno;
                                                }
                                                else
                                                {
                                                    tempPrnDrvInfo.bPrnBillNoBarCode = false;
                                                }
                                                foreach (Models.PrintModels.PrnTicketInfo itemticket in PrnCDDTickInfoList)
                                                {
                                                    tempPrnDrvInfo.PrnTicketInfoList.Add(itemticket.DeepClone());
                                                }
                                                PrintByDriver(tempPrnDrvInfo, PrnCDDParam);
                                            }
                                            else
                                            {
                                                PrintByUSB(PrnCDDTickInfoList, PrnCDDParam);
                                            }
                                        }
                                        else if (PrnCDDParam.PrnPortType == "端口打印")
                                        {
                                            PrintByNET(PrnCDDTickInfoList, PrnCDDParam);
                                        }
                                    }
                                }
                                Thread.Sleep(200);
                            }
                        }
                        else
                        {
                            //厨打分类产品清单
                            Models.DBModels.t_bi_type_Model tempTypeModel = new Models.DBModels.t_bi_type_Model();
                            // Every other PrintWay value routes rows by product category. First,
                            // any row without a big type id inherits typeid1 of its small type.
                            // This writes into the caller's detail rows and is repeated for each
                            // printer in the loop.
                            foreach (Models.DBModels.t_sale_detail_Model item in PrnDetailList)
                            {
                                tempTypeModel = DBBusiness.ProductBusiness.QueryType(item.typeid);
                                //如果大类为空，就取小类的父类
                                if (string.IsNullOrWhiteSpace(item.bigtypeid))
                                {
                                    item.bigtypeid = tempTypeModel.typeid1;
                                }

                            }
                            //厨打打印机的产品类别表
                            List<Models.DBModels.t_bi_print_product_Model> PrnProductLabelList = new List<Models.DBModels.t_bi_print_product_Model>();
                            // This is the mapping of product categories to kitchen printer IDs for
                            // the current store spid. A category prints on this printer only if a
                            // row links the two.
                            PrnProductLabelList = DBBusiness.GetPrintProductList(CommBusiness.systemParam.spid).ToList();
                            //厨打清单分类后的产品类型列表
                            List<string> PrnTypeList = new List<string>();
                            // This gives the distinct big type ids across all detail rows, cooked
                            // or not, in first-seen order. That is why each category is filtered
                            // again for cookflag 1 below.
                            PrnTypeList = PrnDetailList.GroupBy(c => new { c.bigtypeid }).Select(g => g.First().bigtypeid).ToList();

                            //按产品类型进行厨打打印
                            foreach (var detailtype in PrnTypeList)
                            {
                                // Categories not mapped to this printer's ID are skipped entirely,
                                // with no sleep.
                                if (PrnProductLabelList.FindAll(c => c.ProductTypeID == detailtype && c.PrinterID == prncdditem.ID).Count > 0)
                                {
                                    List<Models.DBModels.t_sale_detail_Model> PrnDetailListTemp = new List<Models.DBModels.t_sale_detail_Model>();
                                    // Only cooked rows of the current category go on the ticket.
                                    // For example, if category A has two cooked rows and one
                                    // uncooked row, the ticket lists the two cooked ones.
                                    PrnDetailListTemp = PrnDetailList.FindAll(c => c.cookflag == 1 && c.bigtypeid == detailtype);
                                    if (PrnDetailListTemp.Count > 0)
                                    {
                                        PrnCDDTickInfoList = MakeTypeCDDTickInfo(PrnMaster, PrnDetailListTemp);
                                    }
                                    else
                                    {
                                        // Clearing matters because the list may still hold the
                                        // previous category's or printer's ticket. Without the
                                        // clear, that ticket would be sent again to this printer.
                                        PrnCDDTickInfoList.Clear();
                                    }

                                    if (PrnCDDTickInfoList != null && PrnCDDTickInfoList.Count > 0)
                                    {
                                        if (PrnCDDParam != null)
                                        {
                                            if (PrnCDDParam.PrnPortType == "驱动打印")
                                            {
                                                if (PrnCDDParam.PrnDrvByUSB == "0")
                                                {
                                                    Models.PrintModels.PrnSendDrvInfo tempPrnDrvInfo = new Models.PrintModels.PrnSendDrvInfo();
                                                    tempPrnDrvInfo.ReceiptLength = PrnCDDParam.PrnWordWidth;
                                                    tempPrnDrvInfo.ReceiptType = 1;
                                                    if (PrnCDDParam.PrnBillNoBarCode == "1")
                                                    {
                                                        tempPrnDrvInfo.bPrnBillNoBarCode = true;
                                                        tempPrnDrvInfo.sPrnBillNo = PrnMaster.billno;
                                                    }
                                                    else
                                                    {
                                                        tempPrnDrvInfo.bPrnBillNoBarCode = false;
                                                    }
                                                    foreach (Models.PrintModels.PrnTicketInfo itemticket in PrnCDDTickInfoList)
                                                    {
                                                        tempPrnDrvInfo.PrnTicketInfoList.Add(itemticket.DeepClone());
                                                    }
                                                    PrintByDriver(tempPrnDrvInfo, PrnCDDParam);
                                                }
                                                else
                                                {
                                                    PrintByUSB(PrnCDDTickInfoList, PrnCDDParam);
                                                }
                                            }
                                            else if (PrnCDDParam.PrnPortType == "端口打印")
                                            {
                                                PrintByNET(PrnCDDTickInfoList, PrnCDDParam);
                                            }
                                        }
                                    }
                                    // The pause happens once per mapped category, whether or not a
                                    // ticket was sent.
                                    Thread.Sleep(200);
                                }
                            }
                        }

                    }
                }
                List<Models.PrintModels.PrnTicketInfo> PrnTicketList = new List<Models.PrintModels.PrnTicketInfo>();
                // Label printing runs only for the bakery and tea editions, whatever the table
                // mode settings are.
                if (CommBusiness.CloudVersionName.Contains("烘焙") || CommBusiness.CloudVersionName.Contains("奶茶"))
                {
                    List<Models.DBModels.t_sale_detail_Model> converterDetailWholeSaleList = new List<Models.DBModels.t_sale_detail_Model>();
                    // Rows are merged by product, spec and memo. The first row of each group is
                    // deep-cloned as the label template, so the sale rows used later for the
                    // receipt keep their own quantities.
                    List<Models.DBModels.t_sale_detail_Model> tempdetailListSourece = PrnDetailList.GroupBy(c => new { c.productid, c.specid, c.memodata }).Select(g => g.First()).ToList();


                    foreach (var temp in tempdetailListSourece)
                    {
                        converterDetailWholeSaleList.Add(temp.DeepClone());
                    }
                    //汇总相同产品的数量和金额
                    var WholeQty = PrnDetailList.GroupBy(c => new { c.productid, c.specid, c.memodata })
                 .Select(g => new
                 {
                     g.Key,
                     Qty = g.Sum(t => t.qty),
                     Rramt = g.Sum(t => t.rramt)
                 })
                 .ToList();
                    //将打印清单的批发量替换掉
                    if (WholeQty != null)
                    {
                        foreach (var tempDetail in converterDetailWholeSaleList)
                        {
                            // Each template row takes the totals of its group, matched on the same
                            // three keys used for grouping. After this step, every distinct item
                            // has exactly one row holding its full quantity and amount.
                            var wholeSaleItem = WholeQty.FirstOrDefault(c => c.Key.productid == tempDetail.productid && c.Key.specid == tempDetail.specid && tempDetail.memodata == c.Key.memodata);
                            if (wholeSaleItem != null)
                            {
                                tempDetail.qty = wholeSaleItem.Qty;
                                tempDetail.rramt = wholeSaleItem.Rramt;
                            }
                        }
                    }




                    string billNoto = "";
                    // Labels show only the last four characters of the bill number. For example,
                    // "S123456" gives "3456". A billno shorter than four characters throws here,
                    // and the outer catch then returns PrnSetError without printing the receipt.
                    billNoto = PrnMaster.billno.Substring(PrnMaster.billno.Length - 4, 4);
                    ObservableCollection<Models.DBModels.t_bi_print_info_Model> LabelPrintInfoList = new ObservableCollection<Models.DBModels.t_bi_print_info_Model>();
                    LabelPrintInfoList = DBBusiness.GetLabelPrintInfoList(0);
                    //按指定的标签打印机打印
                    if (CommBusiness.systemParam.PrnLabelSignMode == "0")
                    {
                        //打标签
                        foreach (Models.DBModels.t_bi_print_info_Model prncdditem in LabelPrintInfoList)
                        {
                            if (prncdditem.ID.ToString() == CommBusiness.systemParam.LabelPrinterSignID)
                            {
                                // This numbering runs across all labeled rows for this printer, so
                                // the label sequence does not restart per product.
                                int itemLabelNums = 0;
                                foreach (var item in converterDetailWholeSaleList.FindAll(c => c.labelflag == 1))
                                {
                                    var cookflagitem = new Models.DBModels.t_label_Product_Model();
                                    // A product missing from the database still gets a label,
                                    // using an empty product model.
                                    var itemproduct = DBBusiness.ProductBusiness.QueryProduct(item.productid);
                                    if (itemproduct == null)
                                    {
                                        itemproduct = new Models.DBModels.t_bi_product_Model();
                                    }
                                    cookflagitem.ProductData = itemproduct;

                                    // PrintTimes 2 prints one label per whole unit. (int)
                                    // truncates, so qty 2.5 gives two labels and qty 0.5 gives
                                    // none.
                                    if (prncdditem.PrintTimes == 2)
                                    {
                                        for (int dotNo = 0; dotNo < (int)item.qty; dotNo++)
                                        {
                                            itemLabelNums++;
                                            // Per-unit label example: qty 3 and rramt 30 give
                                            // three labels showing "10.00", numbered 1/N to 3/N. N
                                            // is the truncated sum of qty over all labeled rows.
                                            // The sell price is split for display: 12.5 gives "12"
                                            // and ".50". The "####0.00#" format keeps two to three
                                            // decimals, so 3.1234 shows as "3.123".
                                            var labelItem = new Models.DBModels.Cup_Label_Model
                                            {
                                                labelproductnums = (1).ToString(),
                                                prnlabelbillno = billNoto,
                                                labelproductrrprice = item.rrprice.ToString("####0.00#"),
                                                labelproductrramt = (item.rramt / item.qty).ToString("####0.00#"),
                                                prnorderno = itemLabelNums.ToString() + "/" + ((int)converterDetailWholeSaleList.FindAll(c => c.labelflag == 1).Sum(a => a.qty)).ToString(),
                                                prnlabelmemo = item.memodata,
                                                prnlabeltableno = PrnMaster.tableno,
                                                prnsellpriceint = ((int)item.sellprice).ToString(),
                                                prnsellpricedot = (item.sellprice - ((int)item.sellprice)).ToString(".00#")
                                            };
                                            // The label goes to this printer's name using its
                                            // report template name. The third argument is passed
                                            // as a fixed literal.
                                            DllPrintGlassLabelRep(prncdditem.sPrinterName, prncdditem.sPrnRepName, "备用变量", cookflagitem, labelItem);
                                            Thread.Sleep(50);
                                        }
                                    }
                                    else
                                    {
                                        itemLabelNums++;
                                        // Otherwise each merged row gets a single label with its
                                        // full quantity and amount. The numbering is out of the
                                        // count of labeled rows, not their total quantity. For
                                        // example, rows of qty 2 and 3 are numbered 1/2 and 2/2.
                                        var labelItem = new Models.DBModels.Cup_Label_Model
                                        {
                                            labelproductnums = item.qty.ToString("####0.00#"),
                                            prnlabelbillno = billNoto,
                                            labelproductrrprice = item.rrprice.ToString("####0.00#"),
                                            labelproductrramt = item.rramt.ToString("####0.00#"),
                                            prnorderno = itemLabelNums.ToString() + "/" + (converterDetailWholeSaleList.FindAll(c => c.labelflag == 1).Count()).ToString(),
                                            prnlabelmemo = item.memodata,
                                            prnlabeltableno = PrnMaster.tableno,
                                            prnsellpriceint = ((int)item.sellprice).ToString(),
                                            prnsellpricedot = (item.sellprice - ((int)item.sellprice)).ToString(".00#")
                                        };
                                        DllPrintGlassLabelRep(prncdditem.sPrinterName, prncdditem.sPrnRepName, "备用变量", cookflagitem, labelItem);
                                        Thread.Sleep(50);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the other mode, every label printer gets the rows whose categories
                        // are mapped to it, using the same product-to-printer table as the kitchen
                        // tickets.
                        foreach (Models.DBModels.t_bi_print_info_Model prncdditem in LabelPrintInfoList)
                        {

                            //标签分类产品清单
                            Models.DBModels.t_bi_type_Model tempTypeModel = new Models.DBModels.t_bi_type_Model();
                            // Blank big type ids are filled from the small type's parent on the
                            // merged label rows. This is the same rule as the kitchen category
                            // mode and is repeated for each printer.
                            foreach (Models.DBModels.t_sale_detail_Model item in converterDetailWholeSaleList)
                            {
                                tempTypeModel = DBBusiness.ProductBusiness.QueryType(item.typeid);
                                //如果大类为空，就取小类的父类
                                if (string.IsNullOrWhiteSpace(item.bigtypeid))
                                {
                                    item.bigtypeid = tempTypeModel.typeid1;
                                }

                            }
                            //标签打印机的产品类别表
                            List<Models.DBModels.t_bi_print_product_Model> PrnProductLabelList = new List<Models.DBModels.t_bi_print_product_Model>();
                            PrnProductLabelList = DBBusiness.GetPrintProductList(CommBusiness.systemParam.spid).ToList();
                            //标签清单分类后的产品类型列表
                            List<string> PrnTypeList = new List<string>();
                            // Distinct categories of the merged rows are taken first, and only
                            // then filtered by labelflag. A category with no labeled rows
                            // therefore prints nothing but still gets the 50 ms pause.
                            PrnTypeList = converterDetailWholeSaleList.GroupBy(c => new { c.bigtypeid }).Select(g => g.First().bigtypeid).ToList();

                            //按产品类型进行标签打印
                            foreach (var detailtype in PrnTypeList)
                            {
                                // This is the same printer-ID check used for kitchen routing.
                                // Unmapped categories are skipped with no pause.
                                if (PrnProductLabelList.FindAll(c => c.ProductTypeID == detailtype && c.PrinterID == prncdditem.ID).Count > 0)
                                {
                                    List<Models.DBModels.t_sale_detail_Model> PrnDetailListTemp = new List<Models.DBModels.t_sale_detail_Model>();
                                    PrnDetailListTemp = converterDetailWholeSaleList.FindAll(c => c.labelflag == 1 && c.bigtypeid == detailtype);
                                    // Numbering restarts for each category. The denominator below
                                    // counts only the category's labeled rows (or their truncated
                                    // quantity in per-unit mode), so labels read as positions
                                    // within the category.
                                    int itemLabelNums = 0;
                                    foreach (var item in PrnDetailListTemp)
                                    {
                                        var cookflagitem = new Models.DBModels.t_label_Product_Model();
                                        var itemproduct = DBBusiness.ProductBusiness.QueryProduct(item.productid);
                                        if (itemproduct == null)
                                        {
                                            itemproduct = new Models.DBModels.t_bi_product_Model();
                                        }
                                        cookflagitem.ProductData = itemproduct;

                                        if (prncdditem.PrintTimes == 2)
                                        {
                                            // This is the same truncating per-unit loop as in mode
                                            // "0". For example, qty 3 gives labels 1/T, 2/T and
                                            // 3/T, where T is the truncated sum of qty for this
                                            // category's labeled rows.
                                            for (int dotNo = 0; dotNo < (int)item.qty; dotNo++)
                                            {
                                                itemLabelNums++;
                                                var labelItem = new Models.DBModels.Cup_Label_Model
                                                {
                                                    labelproductnums = (1).ToString(),
                                                    prnlabelbillno = billNoto,
                                                    labelproductrrprice = item.rrprice.ToString("####0.00#"),
                                                    labelproductrramt = (item.rramt / item.qty).ToString("####0.00#"),
                                                    prnorderno = itemLabelNums.ToString() + "/" + ((int)converterDetailWholeSaleList.FindAll(c => c.labelflag == 1 && c.bigtypeid == detailtype).Sum(a => a.qty)).ToString(),
                                                    prnlabelmemo = item.memodata,
                                                    prnlabeltableno = PrnMaster.tableno,
                                                    prnsellpriceint = ((int)item.sellprice).ToString(),
                                                    prnsellpricedot = (item.sellprice - ((int)item.sellprice)).ToString(".00#")
                                                };
                                                DllPrintGlassLabelRep(prncdditem.sPrinterName, prncdditem.sPrnRepName, "备用变量", cookflagitem, labelItem);
                                                Thread.Sleep(50);
                                            }
                                        }
                                        else
                                        {
                                            itemLabelNums++;
                                            var labelItem = new Models.DBModels.Cup_Label_Model
                                            {
                                                labelproductnums = item.qty.ToString("####0.00#"),
                                                prnlabelbillno = billNoto,
                                                labelproductrrprice = item.rrprice.ToString("####0.00#"),
                                                labelproductrramt = item.rramt.ToString("####0.00#"),
                                                prnorderno = itemLabelNums.ToString() + "/" + (converterDetailWholeSaleList.FindAll(c => c.labelflag == 1 && c.bigtypeid == detailtype).Count()).ToString(),
                                                prnlabelmemo = item.memodata,
                                                prnlabeltableno = PrnMaster.tableno,
                                                prnsellpriceint = ((int)item.sellprice).ToString(),
                                                prnsellpricedot = (item.sellprice - ((int)item.sellprice)).ToString(".00#")
                                            };
                                            DllPrintGlassLabelRep(prncdditem.sPrinterName, prncdditem.sPrnRepName, "备用变量", cookflagitem, labelItem);
                                            Thread.Sleep(50);
                                        }
                                    }

                                    // This extra pause separates categories on the same label
                                    // printer, on top of the 50 ms after each label.
                                    Thread.Sleep(50);
                                }
                            }
                        }
                    }

                }

                // The receipt is always built from the original, unmerged detail rows, together
                // with the masked VIP data and the three section layouts loaded at the start.
                PrnTicketInfoList = MakeTickInfo(PrnHeadItems, PrnAreaItems, PrnEndItems, PrnMaster, PrnDetailList, PrnPayList, VipMasterInfo, PrnVipInfoList, PrnSendParam, 0);
                // An empty or null ticket means nothing printable came out of the layout. The
                // result is PrnRepError and no device is contacted.
                if (PrnTicketInfoList != null && PrnTicketInfoList.Count > 0)
                {




                    // A null receipt printer configuration gives PrnError at this point.
                    if (PrnReceipt != null)
                    {
                        if (PrnReceipt.PrnPortType == "驱动打印")
                        {
                            // For driver printers, PrnDrvByUSB "0" selects the full driver job,
                            // which carries logos, paper width, trailing feed lines and the
                            // optional barcode and QR code. Any other value sends raw lines
                            // through PrintByUSB, which receives none of those extras.
                            if (PrnReceipt.PrnDrvByUSB == "0")
                            {
                                Models.PrintModels.PrnSendDrvInfo tempPrnDrvInfo = new Models.PrintModels.PrnSendDrvInfo();
                                tempPrnDrvInfo.HeadLogoUrl = PrnReceipt.HeadLogoUrl;
                                tempPrnDrvInfo.EndLogoUrl = PrnReceipt.EndLogoUrl;
                                tempPrnDrvInfo.ReceiptLength = PrnReceipt.PrnWordWidth;
                                tempPrnDrvInfo.FeedingEndLines = PrnReceipt.FeedingEndLines;
                                tempPrnDrvInfo.ReceiptType = 1;

                                if (PrnReceipt.PrnBillNoBarCode == "1")
                                {
                                    tempPrnDrvInfo.bPrnBillNoBarCode = true;
                                    tempPrnDrvInfo.sPrnBillNo = PrnMaster.billno;
                                }
                                else
                                {
                                    tempPrnDrvInfo.bPrnBillNoBarCode = false;
                                }
                                // The traceability QR code is only generated when the print-source
                                // setting is "1".
                                if (CommBusiness.GetPrintSourceQrcode() == "1")
                                {
                                    // The QR content is the configured base URI followed by sid,
                                    // an underscore and saleid. For example, sid 7 and saleid 42
                                    // give "<base>7_42".
                                    string sourceUrl = $"{Constants.PrintSourceURI}{PrnMaster.sid}_{PrnMaster.saleid}";
                                    string rootPath = Directory.GetCurrentDirectory();
                                    string qrcodePath = rootPath + "\\SourceQrcode";
                                    // The image is saved under the process's current directory in
                                    // SourceQrcode. A millisecond timestamp makes each file name
                                    // different unless two QR images are made within the same
                                    // millisecond.
                                    string qrcodeName = "Qrcode" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png";
                                    ImgBusiness imgBusiness = new ImgBusiness();
                                    tempPrnDrvInfo.SourceQrcodeURI = imgBusiness.SaveImg(imgBusiness.CreateQRCode(sourceUrl), qrcodePath, qrcodeName, true);
                                    tempPrnDrvInfo.SourceQrcodeText = "扫码溯源我先知，食品安全有保障";
                                }
                                foreach (Models.PrintModels.PrnTicketInfo item in PrnTicketInfoList)
                                {
                                    tempPrnDrvInfo.PrnTicketInfoList.Add(item.DeepClone());
                                }

                                // Only in the driver path does the printer status come straight
                                // from the print call. In the USB and port paths it comes from
                                // their own routines.
                                theReturn = PrintByDriver(tempPrnDrvInfo, PrnReceipt);
                            }
                            else
                            {
                                theReturn = PrintByUSB(PrnTicketInfoList, PrnReceipt);
                            }
                        }
                        else if (PrnReceipt.PrnPortType == "电子秤打印")
                        {
                            if (CommBusiness.sysElecParam.ElecName == "中科英泰S系列")
                            {
                                try
                                {
                                    string PrnLineStr = "";
                                    foreach (Models.PrintModels.PrnTicketInfo item in PrnTicketInfoList)
                                    {
                                        PrnLineStr = item.sPrnLineStr;
                                        // Lines with a font number below 10 are sent with text
                                        // size 10, and all others with size 15. For example, font
                                        // 8 gives size 10 and font 12 gives size 15. A line with
                                        // no font number throws, and the inner catch returns
                                        // PrnError.
                                        if (item.iPrnFontNo.Value < 10)
                                        {
                                            ElecGetWeightUnit.SendACSText(PrnLineStr + "\r\n", 10);
                                        }
                                        else
                                        {
                                            ElecGetWeightUnit.SendACSText(PrnLineStr + "\r\n", 15);
                                        }

                                    }

                                    //走纸进纸
                                    ElecGetWeightUnit.PrintACSText(1);
                                    // Normal is reported once every line has been sent and the
                                    // feed command has run without an exception.
                                    theReturn = EnumPrinterStatus.Normal;
                                }
                                catch (Exception ex)
                                {
                                    // The exception message is logged, and the status becomes
                                    // PrnError, not the outer PrnSetError.
                                    Log4NetService.NotesToFile("电子秤打印小票出错：" + ex.Message);
                                    theReturn = EnumPrinterStatus.PrnError;
                                }
                            }
                            else if (CommBusiness.sysElecParam.ElecName == "托利多iSmart-Evo")
                            {
                                try
                                {
                                    string PrnLineStr = "";
                                    foreach (Models.PrintModels.PrnTicketInfo item in PrnTicketInfoList)
                                    {
                                        // This model uses sizes 18 and 25 with the same below-10
                                        // font split as the branch above.
                                        PrnLineStr = item.sPrnLineStr;
                                        if (item.iPrnFontNo.Value < 10)
                                        {
                                            ElecGetWeightUnit.SendISmartEvoText(PrnLineStr + "\r\n", 18);
                                        }
                                        else
                                        {
                                            ElecGetWeightUnit.SendISmartEvoText(PrnLineStr + "\r\n", 25);
                                        }

                                    }

                                    //走纸进纸
                                    ElecGetWeightUnit.PrintISmartEvoText(0);
                                    ElecGetWeightUnit.PrintISmartEvoText(8);
                                    theReturn = EnumPrinterStatus.Normal;
                                }
                                catch (Exception ex)
                                {
                                    Log4NetService.NotesToFile("电子秤打印小票出错：" + ex.Message);
                                    theReturn = EnumPrinterStatus.PrnError;
                                }
                            }
                            else
                            {
                                // Unknown scale models are reported as a print error without
                                // sending anything.
                                theReturn = EnumPrinterStatus.PrnError;
                            }

                        }
                        else if (PrnReceipt.PrnPortType == "端口打印")
                        {
                            // "none" is matched case-insensitively and means no port is
                            // configured, which gives SetInfoError. A null PrnPort throws here,
                            // and the outer catch returns PrnSetError.
                            if ("none".Equals(PrnReceipt.PrnPort.ToLower()))
                            {
                                theReturn = EnumPrinterStatus.SetInfoError;
                            }
                            else if (PrnReceipt.PrnPort.Contains("COM"))
                            {
                                theReturn = PrintByCOM(PrnTicketInfoList, PrnReceipt);
                            }
                            else if (PrnReceipt.PrnPort.Contains("LPT"))
                            {
                                theReturn = PrintByLPT(PrnTicketInfoList, PrnReceipt);
                            }
                            else
                            {
                                theReturn = EnumPrinterStatus.PrnError;
                            }
                        }
                        else
                        {
                            // Any other port type string skips printing and still reports Normal.
                            theReturn = EnumPrinterStatus.Normal;
                        }
                    }
                    else
                    {
                        theReturn = EnumPrinterStatus.PrnError;
                    }

                }
                else
                {
                    theReturn = EnumPrinterStatus.PrnRepError;
                }
            }
            catch
            {
                theReturn = EnumPrinterStatus.PrnSetError;
            }

            return theReturn;
        }
    }

}
