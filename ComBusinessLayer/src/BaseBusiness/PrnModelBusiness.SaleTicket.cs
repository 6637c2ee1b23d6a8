/*
 * Builds a sales receipt as a list of PrnTicketInfo records, each holding one printed string plus
 * its font, bold and height settings. MakeTickInfo fills the configured head, middle and end print
 * items from the sale master, detail lines, payments and member data. It then lays the items out
 * in three passes that share one set of column buffers and counters, which are reset between
 * passes. Fixed lines for test mode, refunds, delivery, reprint and paper feed are inserted around
 * the passes. Any exception ends the build and returns the lines made so far.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using Newtonsoft.Json;
using SeviceLayer;
using System;
using System.Collections.Generic;



using System.Linq;







namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// 制作小票
        /// </summary>
        /// <param name="PrnHeadList">头部项目打印列表</param>
        /// <param name="PrnMiddList">中间项目打印列表</param>
        /// <param name="PrnEndList">尾部项目打印列表</param>
        /// <param name="TmpSaleMaster">交易主数据</param>
        /// <param name="TmpDetailList">交易明细列表</param>
        /// <param name="TmpPayList">交易付款列表</param>
        /// <param name="VipMasterInfo">会员主数据</param>
        /// <param name="VipInfoList">多会员数据</param>
        /// <param name="PrnSendParam">打印参数</param>
        /// <param name="iCurrRecNo">当前小票序号</param>
        /// <returns></returns>
        public static List<PrnTicketInfo> MakeTickInfo(List<PrnItemSet> PrnHeadList, List<PrnItemSet> PrnMiddList, List<PrnItemSet> PrnEndList
            , t_sale_master_Model TmpSaleMaster, List<t_sale_detail_Model> TmpDetailList, List<t_sale_payway_Model> TmpPayList, t_vip_info_Model VipMasterInfo, List<PrnVipInfo> VipInfoList, PrnSendModel PrnSendParam, int iCurrRecNo)
        {
            // All printer settings come from CommBusiness.sysPrnParam. Its string fields
            // (PrnWordWidth, FeedingHeadLines, FeedingEndLines) go through int.Parse further down,
            // so a non-numeric setting throws and the outer catch returns the partial list.
            var PrintSysParamInfo = new PrinterParam();
            PrintSysParamInfo = CommBusiness.sysPrnParam;
            // The result, in print order. It is returned both on success and from the outer catch,
            // so callers may receive a list cut short at the failing step.
            List<PrnTicketInfo> TmpPrnTicketInfoList = new List<PrnTicketInfo>();
            try
            {
                //根据系统参数生成打印状态信息
                int iTdStartNumV, iTdValueOverWidthV;//打印对列起止位置与行宽大小
                // iTdStartNumV counts the items gathered into the current output row, including
                // the one being processed. It starts at 1, is set to 0 when a row is flushed, and
                // the increment at the end of each item returns it to 1. iTdValueOverWidthV is
                // only passed by ref to PrnItemWordCutAndLine.
                iTdStartNumV = 1; iTdValueOverWidthV = 1;
                int intDetailQty, intVipCardQty;//票据明细数量，储卡数量
                intDetailQty = 1; intVipCardQty = 1;
                string strItemValue;
                strItemValue = "";
                // bRetailIN marks whether the current item has something to print. It is read only
                // by the skip rule that drops an empty item standing alone at the start of a row.
                bool bRetailIN;
                bRetailIN = false;
                //多列数据临时存储对列
                List<string> TmpRows = new List<string>();
                //每个项目打印内容集合总列
                List<List<string>> TmpRowsAll = new List<List<string>>();
                //最终拼接打印内容列
                List<string> TmpRowTickPrint = new List<string>();
                //每个项目注释占位大小对列
                List<int> TmpRowTickPrintWide = new List<int>();
                //每个项目注释正常注释数据
                List<int> TmpRowTickPrintWide1 = new List<int>();
                // iMaxRowsCount is the height, in lines, of the tallest column in the row being
                // flushed. iAppendRowsCount is a column's height minus that maximum, so a negative
                // value is how many filler lines that column is missing.
                int iMaxRowsCount, iAppendRowsCount;
                iMaxRowsCount = 1; iAppendRowsCount = 1;
                // sTickPrintLine collects one physical line by joining, left to right, the same
                // row index from every column.
                string sTickPrintLine = "";
                string strItemValue1 = "";
                // strFillStr stays empty throughout; filler cells are built from it at each
                // column's width.
                string strFillStr = "";
                // The buffers start empty, but they are cleared again before each pass, because
                // every pass depends on TmpRowsAll and TmpRowTickPrintWide holding only the
                // columns of the current row.
                TmpRows.Clear();
                TmpRowsAll.Clear();
                TmpRowTickPrint.Clear();
                TmpRowTickPrintWide.Clear();
                TmpRowTickPrintWide1.Clear();


                #region 制作测试模式单据头部
                //制作测试模式单据头部
                if (CommBusiness.GlobalTestGetMoney)
                {
                    // In test-money mode, the first line of the ticket is a centred practice-mode
                    // title sized to PrnWordWidth, placed even before the head feed lines.
                    PrnTicketInfo pTickInfo = new PrnTicketInfo();
                    pTickInfo.sPrnLineStr = StringExtensions.SubStringByCharCenter("练习模式小票", int.Parse(PrintSysParamInfo.PrnWordWidth), " ", 1);
                    TmpPrnTicketInfoList.Add(pTickInfo);
                }
                #endregion

                #region 制作打印头部空行

                // Each feed line is a single "." with default formatting. A FeedingHeadLines value
                // of 0 or less adds none.
                if (int.Parse(PrintSysParamInfo.FeedingHeadLines) > 0)
                {
                    for (int i = 0; i < int.Parse(PrintSysParamInfo.FeedingHeadLines); i++)
                    {
                        PrnTicketInfo pTickInfo = new PrnTicketInfo();
                        pTickInfo.sPrnLineStr = ".";
                        TmpPrnTicketInfoList.Add(pTickInfo);
                    }
                }

                #endregion

                #region 首部打印信息输出
                //首部打印信息输出
                foreach (var cHeadItem in PrnHeadList.OrderBy(c => c.iPrnSortNo))
                {
                    // The head item objects belong to the caller's list and are written to
                    // directly (iOverWidth, sItemValue), so they keep the values from this ticket
                    // after the call. iOverWidth is overwritten with 1 before the item is wrapped.
                    cHeadItem.iOverWidth = 2;
                    strItemValue = "";
                    bRetailIN = false;
                    // Only these four item names get a value from the sale. Every other head item,
                    // such as the store name, prints whatever sItemValue it already carries from
                    // its configuration.
                    switch (cHeadItem.sItemName)
                    {
                        case "单号":
                            cHeadItem.sItemValue = TmpSaleMaster.billno;
                            break;
                        case "商城订单流水号":
                            cHeadItem.sItemValue = TmpSaleMaster.InputCode;
                            break;
                        case "收银员":
                            // The cashier prints cashcode when present. Otherwise the code is
                            // looked up from cashid in the master database, and if both are blank
                            // the item is emptied.
                            if (!string.IsNullOrWhiteSpace(TmpSaleMaster.cashcode))
                            {
                                cHeadItem.sItemValue = TmpSaleMaster.cashcode;
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(TmpSaleMaster.cashid))
                                {
                                    cHeadItem.sItemValue = DBBusiness.MasterDBBusiness.GetUserCodeByID(TmpSaleMaster.cashid);
                                }
                                else
                                {
                                    cHeadItem.sItemValue = "";
                                }
                            }
                            break;
                        case "机号":
                            cHeadItem.sItemValue = TmpSaleMaster.machno;
                            break;
                    }

                    // An item with iItemValueType 1 is treated as a number and reformatted by
                    // NumsFormatStr to iItemDigits decimal places, before the emptiness check and
                    // before any label is added.
                    if (cHeadItem.iItemValueType == 1)
                    {
                        cHeadItem.sItemValue = NumsFormatStr((int)cHeadItem.iItemDigits, cHeadItem.sItemValue);
                    }

                    // A whitespace-only value is normalised to "" so that the label form below
                    // yields "label:" rather than stray spaces.
                    if (string.IsNullOrWhiteSpace(cHeadItem.sItemValue))
                    {
                        bRetailIN = false;//打印内容为空配置不打印
                        cHeadItem.sItemValue = "";
                    }
                    else
                    {
                        bRetailIN = true;//打印内容非空配置打印
                    }

                    // With iItemNamePrnYN 0 only the value prints. Otherwise sUserDefStr is joined
                    // to it with a colon; for example, label "收银员" and value "001" give "收银员:001".
                    if ((int)cHeadItem.iItemNamePrnYN == 0)
                    {
                        strItemValue = cHeadItem.sItemValue;
                    }
                    else
                    {
                        strItemValue = cHeadItem.sUserDefStr + ":" + cHeadItem.sItemValue;
                    }


                    //跳过工作列逻辑处理
                    if (iTdStartNumV == 1 && bRetailIN == false)//当前首位为空数据非显示项目
                    {
                        // An empty item is dropped only when it would open a row, is itself marked
                        // for auto wrap (so it would close that row alone), no line has yet been
                        // stored in TmpRowTickPrint during this pass, no columns are pending, and
                        // the previous split produced fewer pieces than the head list has items.
                        // An empty item that does not meet every condition still occupies its
                        // column as blank space.
                        if ((int)cHeadItem.iAutoWordrap == 1 && TmpRowTickPrint.Count == 0 && TmpRowsAll.Count == 0 && TmpRows.Count < PrnHeadList.Count)//如果非首位，且打印信息为空
                        {
                            continue;
                        }
                    }
                    cHeadItem.iOverWidth = 1;

                    //生成折行数据---开始
                    PrnItemWordCutAndLine(strItemValue, (int)cHeadItem.iItemWidth, (int)cHeadItem.iOverWidth, ref strItemValue1, ref iTdValueOverWidthV);
                    // The value is cut to the item's iItemWidth and split into rows that are
                    // aligned by iPrnAlign. The resulting rows become one column of the pending
                    // row, and the column width is recorded at the same index, so that filler
                    // cells can be sized later.
                    TmpRows = SplitStrByLen(strItemValue1, (int)cHeadItem.iItemWidth, (int)cHeadItem.iPrnAlign);
                    TmpRowsAll.Add(TmpRows);
                    TmpRowTickPrintWide.Add((int)cHeadItem.iItemWidth);

                    //生成折行数据---结束


                    if ((int)cHeadItem.iAutoWordrap == 1)//需要自动折行
                    {
                        // When an item has iAutoWordrap 1, it closes the row, and all iTdStartNumV
                        // pending columns are flushed together. For example, if the name column
                        // splits into 2 rows and the quantity and amount columns into 1 each,
                        // iMaxRowsCount becomes 2.
                        iMaxRowsCount = 1;
                        for (int i = 0; i < iTdStartNumV; i++)
                        {
                            if (TmpRowsAll[i].Count >= iMaxRowsCount)
                            {
                                iMaxRowsCount = TmpRowsAll[i].Count;
                            }
                        }

                        for (int i = 0; i < iTdStartNumV; i++)
                        {
                            // Shorter columns are topped up with blank cells of their own width.
                            // In the example above, quantity and amount each gain one filler, so
                            // every column has 2 rows and the indexing by row below stays in
                            // range.
                            iAppendRowsCount = TmpRowsAll[i].Count - iMaxRowsCount;
                            if (iAppendRowsCount < 0)
                            {
                                for (int j = 0; j < -iAppendRowsCount; j++)
                                {
                                    TmpRowsAll[i].Add(StringExtensions.SubStringByCharRight(strFillStr, TmpRowTickPrintWide[i], " "));//右对齐
                                }
                            }
                        }

                        // Each physical line joins row i of every column in order. The example
                        // gives "name part 1 + qty + amount" and then "name part 2 + blank +
                        // blank".
                        for (int i = 0; i < iMaxRowsCount; i++)
                        {
                            sTickPrintLine = "";
                            for (int j = 0; j < iTdStartNumV; j++)
                            {
                                sTickPrintLine += TmpRowsAll[j][i];
                            }
                            TmpRowTickPrint.Add(sTickPrintLine);//加入存储
                            PrnTicketInfo pTicketInfo = new PrnTicketInfo();
                            pTicketInfo.sPrnLineStr = sTickPrintLine;
                            pTicketInfo.iUnderLine = 0;
                            // Font, bold and height come from the item that closed the row, so
                            // earlier items in the same row print with its formatting.
                            pTicketInfo.iPrnFontNo = (int)cHeadItem.iPrnFontNo;
                            pTicketInfo.iSolid = (int)cHeadItem.iSolid;
                            pTicketInfo.iHeigtTimes = (int)cHeadItem.iHeigtTimes;
                            TmpPrnTicketInfoList.Add(pTicketInfo);

                            #region 赋值头部补充信息
                            // This check is inside the per-line loop and only fires when "店名" is
                            // the item that closes its row. If that row spans two lines, the
                            // supplementary lines follow each of them.
                            if (cHeadItem.sItemName == "店名")
                            {
                                // For a bill with billflag 1, a centred refund notice padded with
                                // "*" and the original bill number (returnbillno) are printed
                                // right after the store name.
                                if (TmpSaleMaster.billflag == 1)
                                {
                                    PrnTicketInfo pTickInfo = new PrnTicketInfo();
                                    pTickInfo.sPrnLineStr = StringExtensions.SubStringByCharCenter("此单为退货单", int.Parse(PrintSysParamInfo.PrnWordWidth), "*", 1);
                                    pTickInfo.iUnderLine = 0;
                                    pTickInfo.iPrnFontNo = 8;
                                    pTickInfo.iSolid = 0;
                                    pTickInfo.iHeigtTimes = 0;
                                    TmpPrnTicketInfoList.Add(pTickInfo);

                                    PrnTicketInfo pTickInfo1 = new PrnTicketInfo();
                                    pTickInfo1.sPrnLineStr = "原单号：" + TmpSaleMaster.returnbillno;
                                    pTickInfo1.iUnderLine = 0;
                                    pTickInfo1.iPrnFontNo = 8;
                                    pTickInfo1.iSolid = 0;
                                    pTickInfo1.iHeigtTimes = 0;
                                    TmpPrnTicketInfoList.Add(pTickInfo1);
                                }

                                //台号显示

                                if (CommBusiness.systemParam.MakeTableNoMode != "无")
                                {
                                    // The table number line is added whenever the table number
                                    // mode is anything other than "无", even if tableno is empty.
                                    PrnTicketInfo pTickInfo = new PrnTicketInfo();
                                    pTickInfo.sPrnLineStr = "台号：" + TmpSaleMaster.tableno;
                                    pTickInfo.iUnderLine = 0;
                                    pTickInfo.iPrnFontNo = 12;
                                    pTickInfo.iSolid = 1;
                                    pTickInfo.iHeigtTimes = 0;
                                    TmpPrnTicketInfoList.Add(pTickInfo);
                                }
                            }
                            #endregion
                        }


                        // Closing the row resets the column buffers. The count is set to 0 rather
                        // than 1 because the shared increment below runs for every item.
                        iTdStartNumV = 0;//注释为0真实堆行列
                        TmpRowTickPrintWide.Clear();
                        TmpRowTickPrintWide1.Clear();
                        TmpRowsAll.Clear();

                    }
                    // An item without auto wrap only adds its column here and waits. If the last
                    // head item does not close its row, its columns are dropped by the reset that
                    // follows, and they never print.
                    iTdStartNumV++;
                }
                #endregion

                #region 变量复位
                //变量复位  释放对象
                TmpRowsAll.Clear();
                // The head pass's buffers and counters are reset here so that columns left over
                // from the head cannot leak into the first detail row.
                TmpRowTickPrint.Clear();
                TmpRowTickPrintWide.Clear();
                TmpRowTickPrintWide1.Clear();
                iTdStartNumV = 1; iTdValueOverWidthV = 1;
                iMaxRowsCount = 1; iAppendRowsCount = 1;
                #endregion

                #region 商品明细数据

                // The detail pass runs the middle item list once per sale detail line, in list
                // order, and reuses the same PrnItemSet objects for every line.
                intDetailQty = TmpDetailList.Count;
                string strTmpProductName = "";

                //商超优惠汇总
                decimal decPresentAmt = 0;
                // decPresentAmt and decSUMpresentAmt collect the actual amount (rramt) and the
                // selling amount (sellamt) of the gift lines hidden below. The "优惠" end item reads
                // them later.
                decimal decSUMpresentAmt = 0;
                for (int i = 0; i < intDetailQty; i++)
                {
                    //少打印数据
                    try
                    {
                        // When syprint is "1", gift lines (presentflag "1") whose typename equals
                        // the configured sytypename are summed and left off the ticket. Any
                        // exception during this test is swallowed, and the line then prints
                        // normally.
                        if (CommBusiness.systemParam.syprint == "1" && TmpDetailList[i].typename == CommBusiness.systemParam.sytypename)
                        {
                            if (TmpDetailList[i].presentflag.ToString() == "1")
                            {
                                decPresentAmt += TmpDetailList[i].rramt;
                                decSUMpresentAmt += TmpDetailList[i].sellamt;
                                continue;
                            }
                        }
                    }
                    catch
                    {

                    }

                    // Each detail line starts a fresh row with one pending column, so a row never
                    // spans two products.
                    intVipCardQty = 1;
                    iTdStartNumV = 1;
                    // iMidItemNo counts every middle item visited for this detail line, including
                    // skipped ones. It equals PrnMiddList.Count only while the last configured
                    // item is being processed, which is how the per-product supplementary lines
                    // are tied to the product's final row.
                    int iMidItemNo = 0;
                    foreach (var cMidItem in PrnMiddList.OrderBy(c => c.iPrnSortNo))
                    {
                        iMidItemNo++;
                        // With PrnByUserRep set, values follow the user's report layout: the
                        // item's own width settings and digits are kept, and "规格" can be printed.
                        // Otherwise the fixed layout branch below also changes wrap, alignment and
                        // digits.
                        if (PrnSendParam.PrnByUserRep)
                        {
                            switch (cMidItem.sItemName)
                            {
                                case "序号":
                                    cMidItem.sItemValue = (i + 1).ToString();
                                    break;
                                case "条码":
                                    // The barcode column prefers showbarcolvalue and falls back to
                                    // productcode when it is blank.
                                    if (string.IsNullOrWhiteSpace(TmpDetailList[i].showbarcolvalue))
                                    {
                                        cMidItem.sItemValue = TmpDetailList[i].productcode.ToString();
                                    }
                                    else
                                    {
                                        cMidItem.sItemValue = TmpDetailList[i].showbarcolvalue.ToString();
                                    }
                                    break;
                                case "品名":
                                    strTmpProductName = "";
                                    // When PMMProductSpecFlag is "1", the name is prefixed with
                                    // tags in a fixed order: gift, discount (discount other than
                                    // 100), special price, promotion. A discounted gift shows
                                    // "[赠][折]" before the name.
                                    if (PrintSysParamInfo.PMMProductSpecFlag == "1")
                                    {
                                        if (TmpDetailList[i].presentflag.ToString() == "1")
                                        {
                                            strTmpProductName = strTmpProductName + "[赠]";
                                        }
                                        if (TmpDetailList[i].discount != 100)
                                        {
                                            strTmpProductName = strTmpProductName + "[折]";
                                        }
                                        if (TmpDetailList[i].specpriceflag.ToString() == "1")
                                        {
                                            strTmpProductName = strTmpProductName + "[特]";
                                        }
                                        if (TmpDetailList[i].bxxpxxflag.ToString() == "1")
                                        {
                                            strTmpProductName = strTmpProductName + "[促]";
                                        }
                                        cMidItem.sItemValue = strTmpProductName + TmpDetailList[i].productname;
                                    }
                                    else
                                    {
                                        cMidItem.sItemValue =  TmpDetailList[i].productname;
                                    }
                                    break;
                                case "单价":
                                    // Prices and amounts are rounded to 2 decimals with Math.Round
                                    // (banker's rounding by default for decimal) before
                                    // NumsFormatStr formats them further.
                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].shopdetailprice, 2).ToString();
                                    break;
                                case "数量":
                                    // The format "####0.00#" keeps at least two and at most three
                                    // decimals, so 2 becomes "2.00" and 1.2345 becomes "1.235".
                                    cMidItem.sItemValue = TmpDetailList[i].qty.ToString("####0.00#");
                                    break;
                                case "金额":
                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].rramt, 2).ToString();
                                    break;
                                case "单位":
                                    if (TmpDetailList[i].unit != null)
                                    {
                                        cMidItem.sItemValue = TmpDetailList[i].unit;
                                    }
                                    else
                                    {
                                        cMidItem.sItemValue = "";
                                    }
                                    break;
                                case "规格":
                                    if (TmpDetailList[i].ProductSpecInfo != null)
                                    {
                                        cMidItem.sItemValue = TmpDetailList[i].ProductSpecInfo;
                                    }
                                    else
                                    {
                                        cMidItem.sItemValue = "";
                                    }
                                    break;
                                case "原价":
                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].sellprice, 2).ToString();
                                    break;
                                case "折扣":
                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].discount, 2).ToString();
                                    break;
                            }
                        }
                        else
                        {
                            //打印项目值
                            if (PrintSysParamInfo.PrnWordWrap == "1")
                            {
                                // In the fixed layout, PrnWordWrap "1" sets iOverWidth to 2 and
                                // anything else sets 1. The value is passed to
                                // PrnItemWordCutAndLine for this item.
                                cMidItem.iOverWidth = 2;
                            }
                            else
                            {
                                cMidItem.iOverWidth = 1;
                            }
                            // Items not named in this switch keep whichever sItemValue they
                            // already hold, possibly the value left by the previous detail line.
                            switch (cMidItem.sItemName)
                            {

                                case "序号":
                                    cMidItem.sItemValue = (i + 1).ToString();
                                    break;
                                case "品名":
                                    strTmpProductName = "";
                                    if (PrintSysParamInfo.PMMProductSpecFlag == "1")
                                    {
                                        if (TmpDetailList[i].presentflag.ToString() == "1")
                                        {
                                            strTmpProductName = strTmpProductName + "[赠]";
                                        }
                                        if (TmpDetailList[i].discount != 100)
                                        {
                                            strTmpProductName = strTmpProductName + "[折]";
                                        }
                                        if (TmpDetailList[i].specpriceflag.ToString() == "1")
                                        {
                                            strTmpProductName = strTmpProductName + "[特]";
                                        }
                                        if (TmpDetailList[i].bxxpxxflag.ToString() == "1")
                                        {
                                            strTmpProductName = strTmpProductName + "[促]";
                                        }
                                        // For price types 2, 4 and 6, the name is followed by "/"
                                        // and the unit, or by "/KG" when no unit is set. This
                                        // branch uses showProductName, not productname.
                                        if (TmpDetailList[i].pricetype == 2 || TmpDetailList[i].pricetype == 4 || TmpDetailList[i].pricetype == 6)
                                        {
                                            if (string.IsNullOrWhiteSpace(TmpDetailList[i].unit))
                                            {
                                                cMidItem.sItemValue = strTmpProductName + TmpDetailList[i].showProductName + "/KG";
                                            }
                                            else
                                            {
                                                cMidItem.sItemValue = strTmpProductName + TmpDetailList[i].showProductName + "/" + TmpDetailList[i].unit;
                                            }
                                        }
                                        else
                                        {
                                            cMidItem.sItemValue = strTmpProductName + TmpDetailList[i].showProductName;
                                        }
                                    }
                                    else
                                    {
                                        if (TmpDetailList[i].pricetype == 2 || TmpDetailList[i].pricetype == 4 || TmpDetailList[i].pricetype == 6)
                                        {
                                            if (string.IsNullOrWhiteSpace(TmpDetailList[i].unit))
                                            {
                                                cMidItem.sItemValue = strTmpProductName + TmpDetailList[i].showProductName + "/KG";
                                            }
                                            else
                                            {
                                                cMidItem.sItemValue = strTmpProductName + TmpDetailList[i].showProductName + "/" + TmpDetailList[i].unit;
                                            }
                                        }
                                        else
                                        {
                                            cMidItem.sItemValue = strTmpProductName + TmpDetailList[i].showProductName;
                                        }
                                    }
                                    // When PMETotalYh is "1" and the discount, truncated to an
                                    // int, is not 100, the discount is appended; a discount of 80
                                    // turns "Name/KG" into "Name/KG(80折)".
                                    if (PrintSysParamInfo.PMETotalYh == "1" && Convert.ToInt32(TmpDetailList[i].discount) != 100)
                                    {
                                        cMidItem.sItemValue = cMidItem.sItemValue + "(" + Convert.ToInt32(TmpDetailList[i].discount) + "折)"; ;
                                    }

                                    break;
                                case "数量":
                                    cMidItem.sItemValue = TmpDetailList[i].qty.ToString("####0.00#");
                                    break;
                                case "单价":
                                    //价格截取
                                    if (PrintSysParamInfo.ElecPrnActSalePrice == "1")
                                    {
                                        //计重定额
                                        if (TmpDetailList[i].pricetype == 2 || TmpDetailList[i].pricetype == 3 || TmpDetailList[i].pricetype == 4)
                                        {
                                            // With ElecPrnActSalePrice "1", price types 2, 3 and 4
                                            // print the actual price rrprice. Other types choose
                                            // between a spec price, the actual price and the list
                                            // price below.
                                            cMidItem.sItemValue = Math.Round(TmpDetailList[i].rrprice, 2).ToString();
                                        }
                                        else
                                        {
                                            bool blDiscountIN = false;
                                            bool blBxxpxxIN = false;
                                            bool blSpecpriceflagIN = false;
                                            if (TmpDetailList[i].discount != 100)
                                            {
                                                blDiscountIN = true;
                                            }
                                            if (TmpDetailList[i].bxxpxxflag.ToString() == "1")
                                            {
                                                blBxxpxxIN = true;
                                            }
                                            if (TmpDetailList[i].specpriceflag.ToString() == "1")
                                            {
                                                blSpecpriceflagIN = true;
                                            }
                                            // A package-size item (itemtype 7) that has a positive
                                            // productspecprice prints that price ahead of every
                                            // other rule.
                                            if (TmpDetailList[i].productspecprice > 0 && TmpDetailList[i].itemtype == 7)//规格价格制作
                                            {
                                                cMidItem.sItemValue = Math.Round(TmpDetailList[i].productspecprice, 2).ToString();
                                            }
                                            else if (TmpDetailList[i].pricetype == 2 || TmpDetailList[i].pricetype == 3 || TmpDetailList[i].pricetype == 4 || TmpDetailList[i].pricetype == 6)
                                            {
                                                cMidItem.sItemValue = Math.Round(TmpDetailList[i].rrprice, 2).ToString();
                                            }
                                            else
                                            {
                                                // The list price sellprice prints only when it
                                                // differs from rrprice by more than 0.0001 and the
                                                // line has no discount, promotion or special-price
                                                // flag. For example, sellprice 10 and rrprice 8 with
                                                // discount 100 and no flags print 10; the same line
                                                // with discount 80 prints 8.
                                                if (Math.Abs(TmpDetailList[i].sellprice - TmpDetailList[i].rrprice) > 0.0001m && (!blDiscountIN) && (!blBxxpxxIN) && (!blSpecpriceflagIN))
                                                {
                                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].sellprice, 2).ToString();//无打折
                                                }
                                                else
                                                {
                                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].rrprice, 2).ToString();//打折
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without ElecPrnActSalePrice, the unit price is always
                                        // the actual price rrprice.
                                        cMidItem.sItemValue = Math.Round(TmpDetailList[i].rrprice, 2).ToString();
                                    }
                                    break;
                                case "原价":
                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].sellprice, 2).ToString();
                                    break;
                                case "金额"://金额截取
                                    cMidItem.sItemValue = Math.Round(TmpDetailList[i].rramt, 2).ToString();
                                    break;
                                case "条码":
                                    if (string.IsNullOrWhiteSpace(TmpDetailList[i].showbarcolvalue))
                                    {
                                        cMidItem.sItemValue = TmpDetailList[i].productcode.ToString();
                                    }
                                    else
                                    {
                                        cMidItem.sItemValue = TmpDetailList[i].showbarcolvalue.ToString();
                                    }
                                    break;
                            }
                        }

                        //数值类型数据格式处理
                        if (cMidItem.iItemValueType == 1)
                        {
                            // Numeric post-processing runs inside its own try, so one badly
                            // formatted value blanks only this cell and not the whole ticket.
                            try
                            {
                                if (PrnSendParam.PrnByUserRep)
                                {
                                    // The report layout formats with the item's configured
                                    // iItemDigits and leaves alignment as configured.
                                    string decimalstr0 = NumsFormatStr((int)cMidItem.iItemDigits, cMidItem.sItemValue);
                                    cMidItem.sItemValue = decimalstr0;
                                }
                                else
                                {
                                    // The fixed layout forces 2 digits and iPrnAlign 1 on the
                                    // shared item object. These overrides therefore persist for
                                    // later detail lines and later calls.
                                    cMidItem.iItemDigits = 2;
                                    string decimalstr = NumsFormatStr((int)cMidItem.iItemDigits, cMidItem.sItemValue);
                                    cMidItem.iPrnAlign = 1;

                                    if (cMidItem.sItemName == "数量")
                                    {
                                        // For price types 2, 4 and 6, the quantity keeps its
                                        // "####0.00#" text (up to three decimals). Every other
                                        // type is reformatted to 2 decimals.
                                        if (TmpDetailList[i].pricetype == 2 || TmpDetailList[i].pricetype == 4 || TmpDetailList[i].pricetype == 6)
                                        {
                                            decimalstr = cMidItem.sItemValue;
                                        }
                                        else
                                        {
                                            if (!PrnSendParam.PrnByUserRep)
                                            {
                                                cMidItem.iItemDigits = 2;
                                                decimalstr = NumsFormatStr((int)cMidItem.iItemDigits, cMidItem.sItemValue);
                                            }
                                        }

                                        // The part from the decimal point onward is parsed to
                                        // decide whether a fraction is shown. "3.00" parses to 0
                                        // and prints as "3", while "1.25" stays. If the text has
                                        // no point, Substring(-1) throws and the catch prints a
                                        // blank.
                                        float floatTmpStr = 0.0f;
                                        floatTmpStr = float.Parse(decimalstr.Substring(decimalstr.IndexOf(".")));
                                        if (floatTmpStr > 0.001f)
                                        {
                                            cMidItem.sItemValue = decimalstr;
                                        }
                                        else
                                        {
                                            cMidItem.sItemValue = int.Parse(decimalstr.Substring(0, decimalstr.IndexOf("."))).ToString();
                                        }
                                    }
                                    else if (cMidItem.sItemName == "单价")
                                    {
                                        // For price types 2, 4 and 6, or when NoPrnNumPrice is
                                        // "1", the unit price cell is replaced by two spaces. This
                                        // counts as empty in the check below.
                                        if (TmpDetailList[i].pricetype == 2 || TmpDetailList[i].pricetype == 4 || TmpDetailList[i].pricetype == 6 || PrintSysParamInfo.NoPrnNumPrice == "1")
                                        {
                                            decimalstr = "  ";
                                        }
                                        cMidItem.sItemValue = decimalstr;
                                    }
                                    else
                                    {
                                        cMidItem.sItemValue = decimalstr;
                                    }
                                }
                            }
                            catch
                            {
                                // A value that cannot be parsed during numeric formatting becomes
                                // a single space, which the emptiness check below turns into "".
                                cMidItem.sItemValue = " ";
                            }
                        }

                        // As in the head pass, blanks become "" so that an optional label still
                        // prints as "label:".
                        if (string.IsNullOrWhiteSpace(cMidItem.sItemValue))
                        {
                            bRetailIN = false;//打印内容为空配置不打印
                            cMidItem.sItemValue = "";
                        }
                        else
                        {
                            bRetailIN = true;//打印内容非空配置打印
                        }

                        //动态项目处理
                        if ((int)cMidItem.iItemNamePrnYN == 0)
                        {
                            strItemValue = cMidItem.sItemValue;
                        }
                        else
                        {
                            strItemValue = cMidItem.sUserDefStr + ":" + cMidItem.sItemValue;
                        }

                        //跳过工作列逻辑处理
                        if (iTdStartNumV == 1 && bRetailIN == false)//当前首位为空数据非显示项目
                        {
                            // This is the same skip rule as in the head pass, counted against the
                            // middle list. Because TmpRowTickPrint is only cleared between passes,
                            // it can only drop an item before the first detail line has been
                            // stored.
                            if ((int)cMidItem.iAutoWordrap == 1 && TmpRowTickPrint.Count == 0 && TmpRowsAll.Count == 0 && TmpRows.Count < PrnMiddList.Count)//如果非首位，且打印信息为空
                            {
                                continue;
                            }
                        }


                        //生成折行数据---开始
                        //折行方向 iWordrapWay
                        //折行设置 iAutoWordrap
                        //对齐方式 iPrnAlign
                        PrnItemWordCutAndLine(strItemValue, (int)cMidItem.iItemWidth, (int)cMidItem.iOverWidth, ref strItemValue1, ref iTdValueOverWidthV);
                        // Middle items are wrapped by PrnItemWordCutAndLine and then split to
                        // width. Every middle item goes through this width-based split, unlike the
                        // payment items in the end pass.
                        TmpRows = SplitStrByLen(strItemValue1, (int)cMidItem.iItemWidth, (int)cMidItem.iPrnAlign);
                        TmpRowsAll.Add(TmpRows);
                        TmpRowTickPrintWide.Add((int)cMidItem.iItemWidth);

                        if ((int)cMidItem.iAutoWordrap == 1)//需要自动折行
                        {
                            // Closing a middle row works like the head pass: measure the tallest
                            // column, pad the rest with blank cells of their own width, then join
                            // the columns line by line.
                            iMaxRowsCount = 1;
                            for (int k = 0; k < iTdStartNumV; k++)
                            {
                                if (TmpRowsAll[k].Count >= iMaxRowsCount)
                                {
                                    iMaxRowsCount = TmpRowsAll[k].Count;
                                }
                            }

                            for (int k = 0; k < iTdStartNumV; k++)
                            {
                                iAppendRowsCount = TmpRowsAll[k].Count - iMaxRowsCount;
                                if (iAppendRowsCount < 0)
                                {
                                    for (int j = 0; j < -iAppendRowsCount; j++)
                                    {
                                        TmpRowsAll[k].Add(StringExtensions.SubStringByCharRight(strFillStr, TmpRowTickPrintWide[k], " "));//右对齐
                                    }
                                }
                            }

                            // Every physical line of the product row is stored and emitted with
                            // the closing item's font settings.
                            for (int k = 0; k < iMaxRowsCount; k++)
                            {
                                sTickPrintLine = "";
                                for (int j = 0; j < iTdStartNumV; j++)
                                {
                                    sTickPrintLine += TmpRowsAll[j][k];
                                }
                                TmpRowTickPrint.Add(sTickPrintLine);//加入存储
                                PrnTicketInfo pTicketInfo = new PrnTicketInfo();
                                pTicketInfo.sPrnLineStr = sTickPrintLine;
                                pTicketInfo.iUnderLine = 0;
                                pTicketInfo.iPrnFontNo = (int)cMidItem.iPrnFontNo;
                                pTicketInfo.iSolid = (int)cMidItem.iSolid;
                                pTicketInfo.iHeigtTimes = (int)cMidItem.iHeigtTimes;
                                TmpPrnTicketInfoList.Add(pTicketInfo);
                            }

                            #region 赋值商品补充信息
                            // This runs only when the last middle item closes a row, so the
                            // package components are listed once per detail line. Each component
                            // row is 24 + 6 = 30 characters whatever the paper width. If
                            // ProductInfo throws here, the outer catch ends the whole ticket.
                            if(TmpDetailList[i].itemtype ==8 && CommBusiness.systemParam.PackagedGoodsFlag == "1" && iMidItemNo == PrnMiddList.Count)
                            {
                                List<ProductSizeModel> ProductSize = new List<ProductSizeModel>();
                                ProductSize = TmpproductBusiness.GetProductSizelistByProductid(TmpDetailList[i].ProductInfo.productid);
                                foreach(var item in ProductSize)
                                {
                                    PrnTicketInfo Package = new PrnTicketInfo();
                                    Package.iUnderLine = 0;
                                    Package.iPrnFontNo = (int)cMidItem.iPrnFontNo;
                                    Package.iSolid = (int)cMidItem.iSolid;
                                    Package.iHeigtTimes = (int)cMidItem.iHeigtTimes;
                                    Package.sPrnLineStr = StringExtensions.SubStringByCharRight("  "+item.name, 24, " ") + StringExtensions.SubStringByCharLeft(item.packagenum.ToString(), 6, " ");
                                    TmpPrnTicketInfoList.Add(Package);
                                }
                            }

                            // When the colour/size feature is on and the row is the product's
                            // last, a colour/size line follows if either field is set. The first
                            // two fields are 13 and 10 characters wide; with PrnProductDisCount
                            // "1" a right-aligned discount rate fills the remaining PrnWordWidth -
                            // 23 characters.
                            if (CommBusiness.GetColorSizeFlag() == "1" && iMidItemNo == PrnMiddList.Count)
                            {
                                if (!string.IsNullOrWhiteSpace(TmpDetailList[i].colorname) || !string.IsNullOrWhiteSpace(TmpDetailList[i].sizename))
                                {
                                    //解决网页模式打印配置问题
                                    PrnTicketInfo pTicketInfo1 = new PrnTicketInfo();
                                    if (PrintSysParamInfo.PrnProductDisCount == "1")
                                    {
                                        if (Math.Abs(TmpDetailList[i].sellprice) >= 0.001m)
                                        {
                                            // The discount rate is rrprice * 100 / sellprice,
                                            // rounded to one decimal place. For example, rrprice 8
                                            // and sellprice 10 give 80.0. The guard above avoids
                                            // dividing by a zero list price, and a fixed "100.0"
                                            // prints instead.
                                            pTicketInfo1.sPrnLineStr = StringExtensions.SubStringByCharRight("颜色:" + TmpDetailList[i].colorname, 13, " ") + StringExtensions.SubStringByCharRight("  尺码:" + TmpDetailList[i].sizename, 10, " ") + StringExtensions.SubStringByCharLeft(" 折率:" + Math.Round(TmpDetailList[i].rrprice * 100 / TmpDetailList[i].sellprice, 1), int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 23, " ");
                                        }
                                        else
                                        {
                                            pTicketInfo1.sPrnLineStr = StringExtensions.SubStringByCharRight("颜色:" + TmpDetailList[i].colorname, 13, " ") + StringExtensions.SubStringByCharRight("  尺码:" + TmpDetailList[i].sizename, 10, " ") + StringExtensions.SubStringByCharLeft(" 折率:100.0", int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 23, " ");
                                        }
                                    }
                                    else
                                    {
                                        // Without the discount rate, the size field is widened to
                                        // 16 characters and nothing follows it.
                                        pTicketInfo1.sPrnLineStr = StringExtensions.SubStringByCharRight("颜色:" + TmpDetailList[i].colorname, 13, " ") + StringExtensions.SubStringByCharRight("  尺码:" + TmpDetailList[i].sizename, 16, " ");
                                    }

                                    pTicketInfo1.iUnderLine = 0;
                                    pTicketInfo1.iPrnFontNo = (int)cMidItem.iPrnFontNo;
                                    pTicketInfo1.iSolid = (int)cMidItem.iSolid;
                                    pTicketInfo1.iHeigtTimes = (int)cMidItem.iHeigtTimes;
                                    TmpPrnTicketInfoList.Add(pTicketInfo1);
                                }
                            }

                            // The flavour line is added once per detail line, after its last row.
                            if(!string.IsNullOrWhiteSpace(TmpDetailList[i].memodata) && CommBusiness.sysPrnParam.ElecPrnMemo=="1" && iMidItemNo == PrnMiddList.Count)
                            {
                                //解决网页模式打印配置问题
                                PrnTicketInfo pTicketInfo1 = new PrnTicketInfo();
                                // The flavour line takes memodata as it is, without wrapping, and
                                // uses fixed formatting (font 16, height 1) regardless of the item
                                // settings.
                                sTickPrintLine = "口味：" + TmpDetailList[i].memodata;
                                pTicketInfo1.sPrnLineStr = sTickPrintLine;
                                pTicketInfo1.iUnderLine = 0;
                                pTicketInfo1.iPrnFontNo = 16;
                                pTicketInfo1.iSolid = 0;
                                pTicketInfo1.iHeigtTimes = 1;
                                TmpPrnTicketInfoList.Add(pTicketInfo1);
                            }
                            #endregion


                            // intVipCardQty is incremented once per closed middle row and reset
                            // for each detail line.
                            intVipCardQty++;
                            // The row reset happens only inside the auto-wrap branch. If the last
                            // middle item does not close its row, that product's trailing columns
                            // are dropped when the next detail line resets the count.
                            iTdStartNumV = 0;//注释为0真实堆行列
                            TmpRowTickPrintWide.Clear();
                            TmpRowTickPrintWide1.Clear();
                            TmpRowsAll.Clear();

                        }
                        iTdStartNumV++;
                    }
                }


                //变量复位  释放对象
                TmpRowsAll.Clear();
                // The detail pass's buffers and counters are reset so the end pass starts with no
                // pending columns.
                TmpRowTickPrint.Clear();
                TmpRowTickPrintWide.Clear();
                TmpRowTickPrintWide1.Clear();
                iTdStartNumV = 1; iTdValueOverWidthV = 1;
                iMaxRowsCount = 1; iAppendRowsCount = 1;

                #endregion

                #region 打印信息制作

                TmpRows.Clear();
                TmpRowsAll.Clear();
                TmpRowTickPrint.Clear();
                TmpRowTickPrintWide.Clear();
                TmpRowTickPrintWide1.Clear();
                iMaxRowsCount = 1; iAppendRowsCount = 1;

                iTdStartNumV = 1; iTdValueOverWidthV = 1;
                sTickPrintLine = "";
                foreach (var cEndItem in PrnEndList.OrderBy(c => c.iPrnSortNo))
                {

                    // Each end item starts as not printable. Only the value checks below can mark
                    // it printable.
                    strItemValue = "";
                    bRetailIN = false;

                    // iOverWidth is 2 for every end item, and it is set to 2 again just before
                    // wrapping.
                    cEndItem.iOverWidth = 2;

                    #region 根据解析内容，制作打印项目值
                    // As in the other passes, end items with names not listed here print their
                    // existing sItemValue unchanged.
                    switch (cEndItem.sItemName)
                    {
                        //小票打印配置项
                        case "营业员":
                            // The salesperson comes from the first detail line only. With
                            // NoPrnTradeAssistant "1" just the code prints; otherwise it is
                            // "name(code)". A blank salercode is resolved from salesid through the
                            // master database.
                            if (TmpDetailList != null && TmpDetailList.Count > 0)
                            {
                                if (string.IsNullOrWhiteSpace(TmpDetailList[0].salercode))
                                {
                                    if (string.IsNullOrWhiteSpace(TmpDetailList[0].salesid))
                                    {
                                        cEndItem.sItemValue = "";
                                    }
                                    else
                                    {
                                        if (PrintSysParamInfo.NoPrnTradeAssistant == "1")
                                        {
                                            cEndItem.sItemValue = DBBusiness.MasterDBBusiness.GetUserCodeByID(TmpDetailList[0].salesid);
                                        }
                                        else
                                        {
                                            cEndItem.sItemValue = TmpDetailList[0].salesname + "(" + DBBusiness.MasterDBBusiness.GetUserCodeByID(TmpDetailList[0].salesid) + ")";
                                        }
                                    }
                                }
                                else
                                {
                                    if (PrintSysParamInfo.NoPrnTradeAssistant == "1")
                                    {
                                        cEndItem.sItemValue = TmpDetailList[0].salercode;
                                    }
                                    else
                                    {
                                        cEndItem.sItemValue = TmpDetailList[0].salesname + "(" + TmpDetailList[0].salercode + ")";
                                    }
                                }
                            }
                            else
                            {
                                cEndItem.sItemValue = "";
                            }
                            break;
                        case "应收金额":
                            // With AmountHandleType "1" the receivable is amt. Otherwise it is amt
                            // minus roundamt; for example, amt 100.05 with roundamt 0.05 prints
                            // 100.00.
                            if (CommBusiness.systemParam.AmountHandleType == "1")
                            {
                                cEndItem.sItemValue = TmpSaleMaster.amt.ToString();
                            }
                            else
                            {
                                cEndItem.sItemValue = (TmpSaleMaster.amt - TmpSaleMaster.roundamt).ToString();
                            }
                            break;
                        case "会员卡号":
                            cEndItem.sItemValue = VipMasterInfo != null ? VipMasterInfo.vipno : "";
                            break;
                        case "会员姓名":
                            cEndItem.sItemValue = VipMasterInfo != null ? VipMasterInfo.vipname : "";
                            break;
                        case "会员电话":
                            cEndItem.sItemValue = VipMasterInfo != null ? VipMasterInfo.mobile : "";
                            break;
                        case "会员地址":
                            cEndItem.sItemValue = VipMasterInfo != null ? VipMasterInfo.address : "";
                            break;
                        case "储卡余额":
                            //储卡余额
                            if (VipInfoList != null && VipInfoList.Count > 0)
                            {
                                // With several member cards, the balance comes from the card whose
                                // number matches the main member's vipno. It is blanked when both
                                // that member's alladdmoney and that card's balance are at or
                                // below zero. Without a match it prints nothing.
                                if (VipMasterInfo != null && VipInfoList.FindAll(c => c.VipCardNo == VipMasterInfo.vipno).Count > 0)
                                {
                                    if (VipMasterInfo.alladdmoney <= 0 && VipInfoList.Find(c => c.VipCardNo == VipMasterInfo.vipno).VipCardYe <= 0)
                                    {
                                        cEndItem.sItemValue = "";
                                    }
                                    else
                                    {
                                        cEndItem.sItemValue = VipInfoList.Find(c => c.VipCardNo == VipMasterInfo.vipno).VipCardYe.ToString();
                                    }
                                }
                                else
                                {
                                    cEndItem.sItemValue = "";
                                }

                                Log4NetService.NotesToFile("多会员信息打印");
                            }
                            else
                            {
                                cEndItem.sItemValue = "";
                                // With no card list, the main member's nowmoney prints unless both
                                // alladdmoney and nowmoney are at or below zero.
                                if (VipMasterInfo != null)
                                {
                                    if (VipMasterInfo.alladdmoney <= 0 && VipMasterInfo.nowmoney <= 0)
                                    {
                                        cEndItem.sItemValue = "";
                                    }
                                    else
                                    {
                                        cEndItem.sItemValue = VipMasterInfo != null ? VipMasterInfo.nowmoney.ToString() : "";
                                    }
                                }

                                Log4NetService.NotesToFile("单会员信息打印");
                            }
                            break;
                        case "本次积分":
                            if (CommBusiness.systemParam.IntegralPoint == "1")
                            {
                                // The points earned are the sum of addpoint over all detail lines.
                                // When IntegralPoint is "1" the sum is floored, and nothing prints
                                // without a member.
                                cEndItem.sItemValue = (VipMasterInfo != null) ? Math.Floor(TmpDetailList.Sum(c => c.addpoint)).ToString() : "";
                            }
                            else
                            {
                                cEndItem.sItemValue = (VipMasterInfo != null) ? TmpDetailList.Sum(c => c.addpoint).ToString() : "";
                            }
                            break;
                        case "累计积分":
                            // On a reprint, nowpoint is printed as stored. A first print instead
                            // computes nowpoint plus the points earned, minus the points spent
                            // through payid "12" rows. For example, 500 + 12.5 - 100 gives 412.5,
                            // which is floored to 412 when IntegralPoint is "1".
                            if (PrnSendParam.TicketRePrint == true)
                            {
                                if (CommBusiness.systemParam.IntegralPoint == "1")
                                {
                                    cEndItem.sItemValue = (VipMasterInfo != null) ? Math.Floor(VipMasterInfo.nowpoint).ToString() : "";
                                }
                                else
                                {
                                    cEndItem.sItemValue = (VipMasterInfo != null) ? VipMasterInfo.nowpoint.ToString() : "";
                                }
                            }
                            else
                            {
                                decimal decTmpVoucher = 0;
                                if (TmpPayList != null)
                                {
                                    foreach (t_sale_payway_Model t_Payway in TmpPayList)
                                    {
                                        if (t_Payway.payid == "12" && !string.IsNullOrWhiteSpace(t_Payway.voucher))
                                        {
                                            decimal decTmpStr = 0;
                                            // A voucher that does not parse counts as 0 points
                                            // spent and does not stop the total.
                                            decimal.TryParse(t_Payway.voucher.Trim(), out decTmpStr);
                                            decTmpVoucher += decTmpStr;
                                        }
                                    }
                                }

                                if (CommBusiness.systemParam.IntegralPoint == "1")
                                {
                                    cEndItem.sItemValue = VipMasterInfo != null ? Math.Floor(VipMasterInfo.nowpoint + TmpDetailList.Sum(c => c.addpoint) - decTmpVoucher).ToString() : "";
                                }
                                else
                                {
                                    cEndItem.sItemValue = VipMasterInfo != null ? (VipMasterInfo.nowpoint + TmpDetailList.Sum(c => c.addpoint) - decTmpVoucher).ToString() : "";
                                }
                            }
                            break;
                        case "会员累计消费金额":
                            cEndItem.sItemValue = (VipMasterInfo != null) ? VipMasterInfo.allsalemoney.ToString() : "";
                            break;
                        case "会员零钱":
                            cEndItem.sItemValue = "";
                            if (VipMasterInfo != null)
                            {
                                //判断零钱是否足够
                                t_sale_payway_Model TmpVipLQPay = null;
                                if (TmpPayList != null)
                                {
                                    // Pocket money prefers the first payment row with payid "08"
                                    // or "09" that belongs to the main member and has a positive
                                    // vippocketmoney. Failing that, it uses the member's
                                    // pocketmoney if positive.
                                    TmpVipLQPay = TmpPayList.Where(c => (c.payid == "08" || c.payid == "09") && c.vipid == VipMasterInfo.vipid).FirstOrDefault();
                                }
                                if (TmpVipLQPay != null && TmpVipLQPay.vippocketmoney > 0)
                                {
                                    cEndItem.sItemValue = TmpVipLQPay.vippocketmoney.ToString();
                                    Log4NetService.NotesToFile("打印 付款表会员零钱");
                                }
                                else if (VipMasterInfo.pocketmoney > 0)
                                {
                                    cEndItem.sItemValue = VipMasterInfo != null ? VipMasterInfo.pocketmoney.ToString() : "";
                                    Log4NetService.NotesToFile("打印 主表会员零钱");
                                }
                            }
                            break;
                        case "付款方式":
                            // Each payment entry is put in front of the text built so far and ends
                            // with ";". The payment list therefore prints in reverse order, and
                            // the end pass splits the text back into lines on ";".
                            if (TmpPayList != null && TmpPayList.Count > 0)
                            {
                                string strPayStr = "";

                                foreach (t_sale_payway_Model Model in TmpPayList)
                                {
                                    if (Model.payname.Contains("一卡通"))
                                    {
                                        if (Model.subsidyamt > 0)
                                        {
                                            // For a stored-value card payment with a subsidy, two
                                            // parts are added: the subsidy, and the deduction
                                            // (payamt minus subsidyamt). After the prepending, the
                                            // deduction is shown first.
                                            strPayStr = "一卡通补贴: " + Model.subsidyamt.ToString("0.00") + ";" + strPayStr;
                                            strPayStr = "一卡通扣款: " + (Model.payamt - Model.subsidyamt).ToString("0.00") + ";" + strPayStr;
                                        }
                                        else
                                        {
                                            strPayStr = "一卡通扣款: : " + Model.payamt.ToString("0.00") + ";" + strPayStr;
                                        }
                                    }
                                    //积分付款显示消耗积分
                                    else if (Model.payid == "12")
                                    {
                                        // A points payment (payid "12") also shows the points
                                        // consumed, taken from the voucher text.
                                        strPayStr = Model.payname + ": " + Model.payamt.ToString("0.00") + "  消耗积分: " + Model.voucher + ";" + strPayStr;
                                    }
                                    else
                                    {
                                        strPayStr = Model.payname + ": " + Model.payamt.ToString("0.00") + ";" + strPayStr;
                                    }


                                    // Change is added after the payment it belongs to, so after
                                    // reversal it appears on the line above that payment. With A
                                    // paying 50.00 with 5.00 change and then B paying 30.00, the
                                    // result is "B: 30.00;找零: 5.00;A: 50.00;".
                                    if (Model.changeamt > 0)
                                    {
                                        strPayStr = "找零: " + Model.changeamt.ToString("0.00") + ";" + strPayStr;
                                    }

                                    // The last payment with a non-empty wxtrade sets BillWxTrade
                                    // on the caller's sale master. "支付单号" reads that field, so it
                                    // only shows this value if "付款方式" comes earlier in iPrnSortNo
                                    // order.
                                    if (!string.IsNullOrWhiteSpace(Model.wxtrade))
                                    {
                                        if (TmpSaleMaster != null)
                                        {
                                            TmpSaleMaster.BillWxTrade = Model.wxtrade;
                                        }
                                    }
                                }
                                cEndItem.sItemValue = strPayStr;
                            }
                            else
                            {
                                cEndItem.sItemValue = "";
                            }
                            break;
                        //会员储卡付款明细
                        case "会员付款明细":
                            // One entry is added per card whose number is longer than two
                            // characters, also in reverse order. Paper wider than 32 keeps spend
                            // and balance on one line; narrower paper adds ";" before the balance,
                            // so it splits onto its own line.
                            if (VipInfoList != null && VipInfoList.Count > 0)
                            {
                                string strPayStr = "";
                                foreach (PrnVipInfo Model in VipInfoList)
                                {
                                    if (Model.VipCardNo.Length > 2)
                                    {
                                        if (int.Parse(PrintSysParamInfo.PrnWordWidth) > 32)
                                        {
                                            strPayStr = "储卡：" + Model.VipCardNo + "  消费: " + Model.VipSaleMoney.ToString("0.00") + "  余额: " + Model.VipCardYe.ToString("0.00") + ";" + strPayStr;
                                        }
                                        else
                                        {
                                            strPayStr = "储卡：" + Model.VipCardNo + "  消费: " + Model.VipSaleMoney.ToString("0.00") + ";余额: " + Model.VipCardYe.ToString("0.00") + ";" + strPayStr;
                                        }
                                    }
                                }
                                cEndItem.sItemValue = strPayStr;
                            }
                            else
                            {
                                cEndItem.sItemValue = "";
                            }
                            break;
                        case "总数量":
                            // Total quantity sums qty over every detail line, including gift lines
                            // hidden from the detail pass.
                            cEndItem.sItemValue = TmpDetailList.Sum(c => c.qty).ToString();
                            break;
                        case "总件数":
                            // Each price type 1 line counts its quantity rounded up, and every
                            // other line counts as one piece. Quantities 2 and 1.5 plus two other
                            // lines give 2 + 2 + 2 = 6. When GetCloudVersion() returns 2, the item
                            // keeps its previous value.
                            if (CommBusiness.GetCloudVersion() != 2)
                            {
                                cEndItem.sItemValue = (Convert.ToInt32(TmpDetailList.Where(c => c.pricetype == 1).Sum(a => Math.Ceiling(a.qty))) + TmpDetailList.Count(a => a.pricetype != 1)).ToString();
                            }
                            break;
                        case "总金额":
                            cEndItem.sItemValue = TmpDetailList.Sum(c => c.rramt).ToString();
                            break;
                        case "原价":
                            // The original total is retailamt. When discountamt is non-zero,
                            // iPrnCurrentItem becomes 1, and the layout step below only handles
                            // items with iPrnCurrentItem 0.
                            cEndItem.sItemValue = TmpSaleMaster.retailamt.ToString();

                            if (TmpSaleMaster.discountamt == 0)
                            {
                                cEndItem.iPrnCurrentItem = 0;//0代表中间项目打印
                            }
                            else
                            {
                                cEndItem.iPrnCurrentItem = 1;//1代表上方项目打印
                            }

                            break;
                        case "优惠":

                            // A discount prints only when discountamt is positive. With syprint
                            // "1", the master is deep-cloned and the clone's retailamt and amt are
                            // lowered by the hidden gift totals, leaving the caller's master
                            // unchanged; the clone's discountamt is then printed.
                            if (TmpSaleMaster.discountamt > 0)
                            {
                                if (CommBusiness.systemParam.syprint == "1")
                                {
                                    t_sale_master_Model TmpSaleMaster2 = TmpSaleMaster.DeepClone();
                                    TmpSaleMaster2.retailamt = TmpSaleMaster2.retailamt - decSUMpresentAmt;
                                    TmpSaleMaster2.amt = TmpSaleMaster2.amt - decPresentAmt;
                                    cEndItem.sItemValue = TmpSaleMaster2.discountamt.ToString();
                                }
                                else
                                {
                                    cEndItem.sItemValue = TmpSaleMaster.discountamt.ToString();
                                }

                            }

                            // As with "原价", a non-zero discountamt sets iPrnCurrentItem to 1, so
                            // the layout step below does not handle this item. When discountamt is
                            // 0, the item keeps its previous sItemValue.
                            if (TmpSaleMaster.discountamt == 0)
                            {
                                cEndItem.iPrnCurrentItem = 0;//0代表中间项目打印
                            }
                            else
                            {
                                cEndItem.iPrnCurrentItem = 1;//1代表上方项目打印
                            }

                            break;
                        case "支付单号":
                            cEndItem.sItemValue = TmpSaleMaster.BillWxTrade;
                            break;
                        case "时间":
                            // The time shown is updatetime, or createtime when updatetime was
                            // never set (DateTime.MinValue), using 24-hour "yyyy-MM-dd HH:mm:ss".
                            if (TmpSaleMaster.updatetime == DateTime.MinValue)
                            {
                                cEndItem.sItemValue = TmpSaleMaster.createtime.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            else
                            {
                                cEndItem.sItemValue = TmpSaleMaster.updatetime.ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            break;
                        case "备注":
                            cEndItem.sItemValue = TmpSaleMaster.memo;
                            break;
                    }
                    #endregion

                    // Only non-empty numeric values are reformatted, so blank numeric items never
                    // pass through NumsFormatStr.
                    if (cEndItem.iItemValueType == 1 && string.IsNullOrWhiteSpace(cEndItem.sItemValue) == false)
                    {
                        cEndItem.sItemValue = NumsFormatStr((int)cEndItem.iItemDigits, cEndItem.sItemValue);
                        bRetailIN = true;//打印内容非空配置打印
                    }

                    if (string.IsNullOrWhiteSpace(cEndItem.sItemValue))
                    {
                        bRetailIN = false;//打印内容为空配置不打印
                        cEndItem.sItemValue = "";
                    }
                    else
                    {
                        // A numeric value that parses to zero is marked as not printable, except
                        // "储卡余额". It can then be dropped only by the row-start skip rule.
                        // Non-numeric text is always printable.
                        if (cEndItem.iItemValueType == 1)
                        {
                            decimal decIsZero = 0;
                            bool bolIsZero = decimal.TryParse(cEndItem.sItemValue, out decIsZero);
                            if (bolIsZero && decIsZero == 0 && cEndItem.sItemName != "储卡余额")
                            {
                                bRetailIN = false;//打印内容为空配置不打印
                            }
                        }
                        else
                        {
                            bRetailIN = true;//打印内容非空配置打印
                        }
                    }

                    // As in the other passes, iItemNamePrnYN decides whether the user-defined
                    // label and a colon are placed before the value.
                    if ((int)cEndItem.iItemNamePrnYN == 0)
                    {
                        strItemValue = cEndItem.sItemValue;
                    }
                    else
                    {
                        strItemValue = cEndItem.sUserDefStr + ":" + cEndItem.sItemValue;
                    }

                    // Only items with iPrnCurrentItem 0 take part in layout. Any other value drops
                    // the item from this pass while the loop continues with the next item.
                    if (cEndItem.iPrnCurrentItem == 0)
                    {
                        //跳过工作列逻辑处理
                        if (iTdStartNumV == 1 && bRetailIN == false)//当前首位为空数据非显示项目
                        {
                            // This is the row-start skip rule shared with the head and middle
                            // passes. While no end line has been stored yet, it drops an empty or
                            // zero item that would form a row by itself.
                            if ((int)cEndItem.iAutoWordrap == 1 && TmpRowTickPrint.Count == 0 && TmpRowsAll.Count == 0 && TmpRows.Count < PrnMiddList.Count)//如果非首位，且打印信息为空
                            {
                                continue;
                            }
                        }
                        cEndItem.iOverWidth = 2;
                        //生成折行数据---开始
                        if (cEndItem.sItemName == "付款方式" || cEndItem.sItemName == "会员付款明细")
                        {
                            // The payment texts are split at every ";" instead of by width, so
                            // each payment, change amount or card entry gets its own row in this
                            // column.
                            TmpRows = SplitStrBySpecItem(strItemValue, ";");
                        }
                        else
                        {
                            // Every other end item is cut and wrapped to its own iItemWidth and
                            // aligned by iPrnAlign, like the head and middle items.
                            PrnItemWordCutAndLine(strItemValue, (int)cEndItem.iItemWidth, (int)cEndItem.iOverWidth, ref strItemValue1, ref iTdValueOverWidthV);
                            TmpRows = SplitStrByLen(strItemValue1, (int)cEndItem.iItemWidth, (int)cEndItem.iPrnAlign);
                        }

                        TmpRowsAll.Add(TmpRows);
                        TmpRowTickPrintWide.Add((int)cEndItem.iItemWidth);



                        if ((int)cEndItem.iAutoWordrap == 1)//需要自动折行
                        {
                            // Flushing an end row follows the same rule as before: pad every
                            // pending column to the tallest one, join the columns line by line,
                            // and use the closing item's formatting.
                            iMaxRowsCount = 1;
                            for (int i = 0; i < iTdStartNumV; i++)
                            {
                                if (TmpRowsAll[i].Count >= iMaxRowsCount)
                                {
                                    iMaxRowsCount = TmpRowsAll[i].Count;
                                }
                            }

                            for (int i = 0; i < iTdStartNumV; i++)
                            {
                                iAppendRowsCount = TmpRowsAll[i].Count - iMaxRowsCount;
                                if (iAppendRowsCount < 0)
                                {
                                    for (int j = 0; j < -iAppendRowsCount; j++)
                                    {
                                        TmpRowsAll[i].Add(StringExtensions.SubStringByCharRight(strFillStr, TmpRowTickPrintWide[i], " "));//右对齐
                                    }
                                }
                            }

                            for (int i = 0; i < iMaxRowsCount; i++)
                            {
                                sTickPrintLine = "";
                                for (int j = 0; j < iTdStartNumV; j++)
                                {
                                    sTickPrintLine += TmpRowsAll[j][i];
                                }
                                TmpRowTickPrint.Add(sTickPrintLine);//加入存储
                                PrnTicketInfo pTicketInfo = new PrnTicketInfo();
                                pTicketInfo.sPrnLineStr = sTickPrintLine;
                                pTicketInfo.iUnderLine = 0;
                                pTicketInfo.iPrnFontNo = (int)cEndItem.iPrnFontNo;
                                pTicketInfo.iSolid = (int)cEndItem.iSolid;
                                pTicketInfo.iHeigtTimes = (int)cEndItem.iHeigtTimes;
                                TmpPrnTicketInfoList.Add(pTicketInfo);
                            }


                            // The end pass leaves iTdStartNumV at 1 after a flush. Columns still
                            // pending after the last end item are never emitted.
                            iTdStartNumV = 0;//注释为0真实堆行列
                            TmpRowTickPrintWide.Clear();
                            TmpRowTickPrintWide1.Clear();
                            TmpRowsAll.Clear();

                        }
                        iTdStartNumV++;
                    }


                }
                #endregion

                // Delivery lines have their own try, so a failure here is logged and the reprint,
                // pre-print and feed lines still follow.
                try
                {
                    //配送信息
                    if (TmpSaleMaster.saletype == 2)
                    {
                        // A delivery order (saletype 2) gets a heading and a fee line in fixed
                        // formatting, followed by the address text.
                        PrnTicketInfo pTicketInfo = new PrnTicketInfo();
                        pTicketInfo.sPrnLineStr = "配送信息";
                        pTicketInfo.iUnderLine = 0;
                        pTicketInfo.iPrnFontNo = 10;
                        pTicketInfo.iSolid = 1;
                        pTicketInfo.iHeigtTimes = 2;
                        TmpPrnTicketInfoList.Add(pTicketInfo);

                        PrnTicketInfo pTicketInfo1 = new PrnTicketInfo();
                        pTicketInfo1.sPrnLineStr = "配送费：" + TmpSaleMaster.deliveryfee.ToString();
                        pTicketInfo1.iUnderLine = 0;
                        pTicketInfo1.iPrnFontNo = 9;
                        pTicketInfo1.iSolid = 1;
                        pTicketInfo1.iHeigtTimes = 2;
                        TmpPrnTicketInfoList.Add(pTicketInfo1);

                        List<string> strTestStr = new List<string>();
                        strTestStr.Clear();
                        string strTest = TmpSaleMaster.deliveryinfo;
                        if (!string.IsNullOrWhiteSpace(strTest))
                        {
                            // Delivery text is wrapped 10 characters narrower than the paper, and
                            // blank pieces are dropped. On 32-character paper, each delivery line
                            // holds at most 22 characters.
                            strTestStr = SplitStrByLen(strTest, int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 10, 0);
                            foreach (string str1 in strTestStr)
                            {
                                if (!string.IsNullOrWhiteSpace(str1))
                                {
                                    PrnTicketInfo pTicketInfo3 = new PrnTicketInfo();
                                    pTicketInfo3.sPrnLineStr = str1;
                                    pTicketInfo3.iUnderLine = 0;
                                    pTicketInfo3.iPrnFontNo = 9;
                                    pTicketInfo3.iSolid = 1;
                                    pTicketInfo3.iHeigtTimes = 2;
                                    TmpPrnTicketInfoList.Add(pTicketInfo3);
                                }
                            }
                        }

                        if(!string.IsNullOrWhiteSpace(TmpSaleMaster.mallExpressInfo))
                        {
                            strTestStr.Clear();
                            // Mall express text is first split on newlines, and each line is then
                            // wrapped to the same reduced width, so the original line breaks are
                            // kept.
                            string[] strTest1 = TmpSaleMaster.mallExpressInfo.Split('\n');
                            foreach(string str in strTest1)
                            {
                                strTestStr = SplitStrByLen(str, int.Parse(CommBusiness.sysPrnParam.PrnWordWidth) - 10, 0);
                                foreach(string str1 in strTestStr)
                                {
                                    if (!string.IsNullOrWhiteSpace(str1))
                                    {
                                        PrnTicketInfo pTicketInfo3 = new PrnTicketInfo();
                                        pTicketInfo3.sPrnLineStr = str1;
                                        pTicketInfo3.iUnderLine = 0;
                                        pTicketInfo3.iPrnFontNo = 9;
                                        pTicketInfo3.iSolid = 1;
                                        pTicketInfo3.iHeigtTimes = 2;
                                        TmpPrnTicketInfoList.Add(pTicketInfo3);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception err)
                {
                    // The error text is logged and the ticket carries on without the remaining
                    // delivery lines.
                    Log4NetService.NotesToFile("生成PrnTicketList异常:" + err.Message);
                }


                #region 单据尾部信息
                int iWW, iWW1, iWWs, iWWs1;

                iWW = 0;
                iWW1 = 0;
                iWWs = 0;
                iWWs1 = 0;

                //退货单控制
                iWW1 = int.Parse(PrintSysParamInfo.PrnWordWidth);
                // The dash fill around a 12-wide notice is split with integer division, so any odd
                // remainder goes to the right. On 32-character paper the left and right fills are
                // both 10; on 33-character paper they are 10 and 11.
                iWW = iWW1 - 12;
                iWW = iWW / 2;
                iWWs1 = int.Parse(PrintSysParamInfo.PrnWordWidth);
                // The time line uses the same split around a 29-wide field. On 32-character paper
                // the left fill is 1 and the right fill is 2.
                iWWs = iWWs1 - 29;
                iWWs = iWWs / 2;

                //重打标记
                if (PrnSendParam.TicketRePrint == true)
                {
                    PrnTicketInfo pTickInfo = new PrnTicketInfo();
                    // A reprint adds a centred reprint notice and the current time. This is the
                    // time of building the ticket, not the time of the sale.
                    pTickInfo.sPrnLineStr = StringExtensions.SubStringByCharRight(string.Empty, iWW, "-") + "此单为重打单" + StringExtensions.SubStringByCharRight(string.Empty, iWW1 - 12 - iWW, "-");
                    pTickInfo.iUnderLine = 0;
                    pTickInfo.iPrnFontNo = 8;
                    pTickInfo.iSolid = 0;
                    pTickInfo.iHeigtTimes = 0;
                    TmpPrnTicketInfoList.Add(pTickInfo);
                    PrnTicketInfo pTickInfo1 = new PrnTicketInfo();
                    pTickInfo1.sPrnLineStr = StringExtensions.SubStringByCharRight(string.Empty, iWWs, "-") + "重打时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + StringExtensions.SubStringByCharRight(string.Empty, iWWs1 - 29 - iWWs, "-");
                    pTickInfo1.iUnderLine = 0;
                    pTickInfo1.iPrnFontNo = 8;
                    pTickInfo1.iSolid = 0;
                    pTickInfo1.iHeigtTimes = 0;
                    TmpPrnTicketInfoList.Add(pTickInfo1);
                }

                // A pre-print (TicketPrePrint) adds the matching pre-print notice and time. If
                // both flags are set, both pairs print, reprint first.
                if (PrnSendParam.TicketPrePrint == true)
                {
                    PrnTicketInfo pTickInfo = new PrnTicketInfo();
                    pTickInfo.sPrnLineStr = StringExtensions.SubStringByCharRight(string.Empty, iWW, "-") + "此单为预打单" + StringExtensions.SubStringByCharRight(string.Empty, iWW1 - 12 - iWW, "-");
                    pTickInfo.iUnderLine = 0;
                    pTickInfo.iPrnFontNo = 8;
                    pTickInfo.iSolid = 0;
                    pTickInfo.iHeigtTimes = 0;
                    TmpPrnTicketInfoList.Add(pTickInfo);
                    PrnTicketInfo pTickInfo1 = new PrnTicketInfo();
                    pTickInfo1.sPrnLineStr = StringExtensions.SubStringByCharRight(string.Empty, iWWs, "-") + "预打时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + StringExtensions.SubStringByCharRight(string.Empty, iWWs1 - 29 - iWWs, "-");
                    pTickInfo1.iUnderLine = 0;
                    pTickInfo1.iPrnFontNo = 8;
                    pTickInfo1.iSolid = 0;
                    pTickInfo1.iHeigtTimes = 0;
                    TmpPrnTicketInfoList.Add(pTickInfo1);
                }

                // Tail feed lines are left out only when the port type is "驱动打印" and PrnDrvByUSB
                // is "0". Every other combination adds FeedingEndLines "." lines.
                if (PrintSysParamInfo.PrnPortType != "驱动打印" || PrintSysParamInfo.PrnDrvByUSB != "0")
                {
                    if (int.Parse(PrintSysParamInfo.FeedingEndLines) > 0)
                    {
                        for (int i = 0; i < int.Parse(PrintSysParamInfo.FeedingEndLines); i++)
                        {
                            PrnTicketInfo pTickInfo = new PrnTicketInfo();
                            pTickInfo.sPrnLineStr = ".";
                            TmpPrnTicketInfoList.Add(pTickInfo);
                        }
                    }
                }

                #endregion
                // The finished list runs in this order: test header, head feed, head rows, detail
                // rows, end rows, delivery, reprint and pre-print notices, tail feed.
                return TmpPrnTicketInfoList;
            }
            catch (Exception err)
            {
                // Any failure outside the delivery block is logged with its message and ends the
                // build. Lines already added are returned, so the caller receives a shortened
                // ticket rather than an exception.
                Log4NetService.NotesToFile("生成PrnTicketList异常:" + err.Message);
                return TmpPrnTicketInfoList;
            }
        }
    }
}
