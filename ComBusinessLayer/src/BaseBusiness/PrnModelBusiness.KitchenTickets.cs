/*
 * Builds kitchen tickets as ordered lists of PrnTicketInfo print lines, each holding its text plus
 * underline, font number, solid and height-times settings for whatever code prints it. Three
 * private static builders share one layout: a bold title, table number, bill number, cashier,
 * print time, a separator, one line per dish with an optional taste line, and a closing separator.
 * The first takes a single sale detail and yields a ticket for that one dish, while the other two
 * take a detail list and put every dish on one ticket, with identical bodies. All three read the
 * separator width from the shared CommBusiness.sysPrnParam at call time and return lines without
 * printing them.
 */
using System;
using System.Collections.Generic;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.PrintModels;


namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// 收银厨房打印小票（划菜单）
        /// </summary>
        /// <param name="TmpSaleMaster"></param>
        /// <param name="TmpDetail"></param>
        /// <returns></returns>
        private static List<PrnTicketInfo> MakeCDDTickInfo(t_sale_master_Model TmpSaleMaster, t_sale_detail_Model TmpDetail)
        {
            // prnLineStr is reused as scratch text for every line; strings are immutable, so
            // reassigning it does not alter lines already added to the list.
            string prnLineStr = "";
            //打印机参数
            PrinterParam prnParam = new PrinterParam();
            // Settings come from the shared CommBusiness.sysPrnParam on each call, so a change to
            // it shows up on the next ticket built; only PrnWordWidth is read here.
            prnParam = CommBusiness.sysPrnParam;

            // List order is print order: lines are appended top to bottom and the caller receives
            // them in that sequence.
            List<PrnTicketInfo> TickList = new List<PrnTicketInfo>();

            //商品列表
            PrnTicketInfo TickinfoHead = new PrnTicketInfo();
            // The title is the only line with iSolid set to 1 and uses font number 18, the largest
            // on the ticket; the surrounding spaces are part of the printed text.
            prnLineStr = "    厨打单    ";
            TickinfoHead.sPrnLineStr = prnLineStr;
            TickinfoHead.iUnderLine =  0;
            TickinfoHead.iPrnFontNo =  18;
            TickinfoHead.iSolid = 1;
            TickinfoHead.iHeigtTimes =  1;
            TickList.Add(TickinfoHead);

            PrnTicketInfo TickTable = new PrnTicketInfo();
            // tableno, billno and cashname are appended as they are; a null value concatenates as
            // an empty string, leaving only the label.
            prnLineStr = "桌台号：" + TmpSaleMaster.tableno;
            TickTable.sPrnLineStr = prnLineStr;
            TickTable.iUnderLine = 0;
            TickTable.iPrnFontNo =  16;
            TickTable.iSolid = 0;
            TickTable.iHeigtTimes = 1;
            TickList.Add(TickTable);

            PrnTicketInfo TickTableNo = new PrnTicketInfo();
            prnLineStr = "单号：" + TmpSaleMaster.billno;
            TickTableNo.sPrnLineStr = prnLineStr;
            TickTableNo.iUnderLine = 0;
            TickTableNo.iPrnFontNo =  16;
            TickTableNo.iSolid =  0;
            TickTableNo.iHeigtTimes =  1;
            TickList.Add(TickTableNo);

            PrnTicketInfo TickCash = new PrnTicketInfo();
            prnLineStr = "收银员：" + TmpSaleMaster.cashname;
            TickCash.sPrnLineStr = prnLineStr;
            TickCash.iUnderLine = 0;
            TickCash.iPrnFontNo = 16;
            TickCash.iSolid = 0;
            TickCash.iHeigtTimes = 1;
            TickList.Add(TickCash);

            PrnTicketInfo TickTime = new PrnTicketInfo();
            // The time is DateTime.Now when the ticket is built, not a time stored on the sale;
            // the pattern gives a 24-hour, zero-padded 19-character stamp, the one line in font
            // 12.
            prnLineStr = "收银时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            TickTime.sPrnLineStr = prnLineStr;
            TickTime.iUnderLine =  0;
            TickTime.iPrnFontNo =  12;
            TickTime.iSolid = 0;
            TickTime.iHeigtTimes =  1;
            TickList.Add(TickTime);

            PrnTicketInfo TickLine = new PrnTicketInfo();
            // int.Parse throws FormatException if PrnWordWidth is not a whole number and
            // ArgumentNullException if it is null, so a bad width stops the whole ticket before
            // any line is returned.
            prnLineStr = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(prnParam.PrnWordWidth), "-");
            TickLine.sPrnLineStr = prnLineStr;
            TickLine.iUnderLine =  0;
            TickLine.iPrnFontNo =  10;
            TickLine.iSolid = 0;
            TickLine.iHeigtTimes =  1;
            TickList.Add(TickLine);


            PrnTicketInfo TickInfoAdd = new PrnTicketInfo();
            // The name goes through SubStringByCharRight with 18 and the quantity through
            // SubStringByCharLeft with 4; these widths are fixed and do not follow PrnWordWidth,
            // so changing the width setting moves the separators but not the dish columns.
            prnLineStr = StringExtensions.SubStringByCharRight(TmpDetail.productname, 18, " ") + StringExtensions.SubStringByCharLeft(TmpDetail.qty.ToString(), 4, " ");
            TickInfoAdd.sPrnLineStr = prnLineStr;
            TickInfoAdd.iUnderLine = 0;
            TickInfoAdd.iPrnFontNo = 16;
            TickInfoAdd.iSolid = 0;
            TickInfoAdd.iHeigtTimes = 1;
            TickList.Add(TickInfoAdd);

            // The taste line is added only when memodata has a non-whitespace character: null, ""
            // and "   " skip it, while "no ice" prints as 口味：no ice.
            if (!string.IsNullOrWhiteSpace(TmpDetail.memodata))
            {
                PrnTicketInfo TickInfoMemodata = new PrnTicketInfo();
                prnLineStr = "口味：" + TmpDetail.memodata;
                TickInfoMemodata.sPrnLineStr = prnLineStr;
                TickInfoMemodata.iUnderLine = 0;
                TickInfoMemodata.iPrnFontNo = 16;
                TickInfoMemodata.iSolid = 0;
                TickInfoMemodata.iHeigtTimes = 1;
                TickList.Add(TickInfoMemodata);
            }

            // The closing separator repeats the same width parse, so it matches the opening one.
            PrnTicketInfo TickLine2 = new PrnTicketInfo();
            prnLineStr = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(prnParam.PrnWordWidth), "-");
            TickLine2.sPrnLineStr = prnLineStr;
            TickLine2.iUnderLine =  0;
            TickLine2.iPrnFontNo =  10;
            TickLine2.iSolid = 0;
            TickLine2.iHeigtTimes =  1;
            TickList.Add(TickLine2);

            // For one dish the list holds 8 lines without a taste note and 9 with one.
            return TickList;

        }

        //菜品类型打印
        private static List<PrnTicketInfo> MakeTypeCDDTickInfo(t_sale_master_Model TmpSaleMaster, List<t_sale_detail_Model> TmpDetailList)
        {
            // Same header and footer as MakeCDDTickInfo; only the dish section loops over a list.
            string prnLineStr = "";
            //打印机参数
            PrinterParam prnParam = new PrinterParam();
            // Read per call from the shared settings, as in the single-dish builder.
            prnParam = CommBusiness.sysPrnParam;

            List<PrnTicketInfo> TickList = new List<PrnTicketInfo>();

            //商品列表
            PrnTicketInfo TickinfoHead = new PrnTicketInfo();
            prnLineStr = "    厨打单    ";
            TickinfoHead.sPrnLineStr = prnLineStr;
            TickinfoHead.iUnderLine =  0;
            TickinfoHead.iPrnFontNo =  18;
            TickinfoHead.iSolid = 1;
            TickinfoHead.iHeigtTimes =  1;
            TickList.Add(TickinfoHead);

            PrnTicketInfo TickTable = new PrnTicketInfo();
            prnLineStr = "桌台号：" + TmpSaleMaster.tableno;
            TickTable.sPrnLineStr = prnLineStr;
            TickTable.iUnderLine =  0;
            TickTable.iPrnFontNo =  16;
            TickTable.iSolid = 0;
            TickTable.iHeigtTimes =  1;
            TickList.Add(TickTable);

            PrnTicketInfo TickTableNo = new PrnTicketInfo();
            prnLineStr = "单号：" + TmpSaleMaster.billno;
            TickTableNo.sPrnLineStr = prnLineStr;
            TickTableNo.iUnderLine =  0;
            TickTableNo.iPrnFontNo =  16;
            TickTableNo.iSolid = 0;
            TickTableNo.iHeigtTimes = 1;
            TickList.Add(TickTableNo);

            PrnTicketInfo TickCash = new PrnTicketInfo();
            prnLineStr = "收银员：" + TmpSaleMaster.cashname;
            TickCash.sPrnLineStr = prnLineStr;
            TickCash.iUnderLine = 0;
            TickCash.iPrnFontNo = 16;
            TickCash.iSolid = 0;
            TickCash.iHeigtTimes = 1;
            TickList.Add(TickCash);

            PrnTicketInfo TickTime = new PrnTicketInfo();
            prnLineStr = "收银时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            TickTime.sPrnLineStr = prnLineStr;
            TickTime.iUnderLine = 0;
            TickTime.iPrnFontNo = 12;
            TickTime.iSolid =  0;
            TickTime.iHeigtTimes =  1;
            TickList.Add(TickTime);

            PrnTicketInfo TickLine = new PrnTicketInfo();
            // The width is parsed here and again for the closing separator, so both throw on the
            // same bad setting.
            prnLineStr = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(prnParam.PrnWordWidth), "-");
            TickLine.sPrnLineStr = prnLineStr;
            TickLine.iUnderLine =  0;
            TickLine.iPrnFontNo = 10;
            TickLine.iSolid =  0;
            TickLine.iHeigtTimes =  1;
            TickList.Add(TickLine);
            // Dishes print in list order, each followed directly by its own taste line; n dishes
            // with k taste notes give 7 + n + k lines, so 3 dishes with 1 note give 11. An empty
            // list yields only the header and two adjacent separators, and a null list throws
            // NullReferenceException at the foreach.
            foreach (t_sale_detail_Model m in TmpDetailList)
            {
                PrnTicketInfo TickInfoAdd = new PrnTicketInfo();
                // Uses the same fixed 18 and 4 widths as the single-dish builder, so a column
                // layout change must be repeated in all three methods.
                prnLineStr = StringExtensions.SubStringByCharRight(m.productname, 18, " ") + StringExtensions.SubStringByCharLeft(m.qty.ToString(), 4, " ");
                TickInfoAdd.sPrnLineStr = prnLineStr;
                TickInfoAdd.iUnderLine = 0;
                TickInfoAdd.iPrnFontNo = 16;
                TickInfoAdd.iSolid =  0;
                TickInfoAdd.iHeigtTimes =  1;
                TickList.Add(TickInfoAdd);

                // A detail with blank memodata adds one line; any other adds two.
                if (!string.IsNullOrWhiteSpace(m.memodata))
                {
                    PrnTicketInfo TickInfoMemodata = new PrnTicketInfo();
                    prnLineStr = "口味：" + m.memodata;
                    TickInfoMemodata.sPrnLineStr = prnLineStr;
                    TickInfoMemodata.iUnderLine = 0;
                    TickInfoMemodata.iPrnFontNo = 16;
                    TickInfoMemodata.iSolid = 0;
                    TickInfoMemodata.iHeigtTimes = 1;
                    TickList.Add(TickInfoMemodata);
                }
            }

            PrnTicketInfo TickLine2 = new PrnTicketInfo();
            prnLineStr = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(prnParam.PrnWordWidth), "-");
            TickLine2.sPrnLineStr = prnLineStr;
            TickLine2.iUnderLine =  0;
            TickLine2.iPrnFontNo =  10;
            TickLine2.iSolid =  0;
            TickLine2.iHeigtTimes = 1;
            TickList.Add(TickLine2);

            // Nothing is deduplicated: two details for the same dish print as two separate lines.
            return TickList;

        }

        /// <summary>
        /// 桌台打印划菜单
        /// </summary>
        /// <param name="TmpSaleMaster"></param>
        /// <param name="TmpDetailList"></param>
        /// <returns></returns>
        private static List<PrnTicketInfo> MakeTableCDDTickInfo(t_sale_master_Model TmpSaleMaster, List<t_sale_detail_Model> TmpDetailList)
        {
            // The body matches MakeTypeCDDTickInfo line for line, so the two return the same lines
            // for the same inputs, apart from the time stamp.
            string prnLineStr = "";
            //打印机参数
            PrinterParam prnParam = new PrinterParam();
            // Same shared settings read as the other builders.
            prnParam = CommBusiness.sysPrnParam;

            List<PrnTicketInfo> TickList = new List<PrnTicketInfo>();

            //商品列表
            PrnTicketInfo TickinfoHead = new PrnTicketInfo();
            prnLineStr = "    厨打单    ";
            TickinfoHead.sPrnLineStr = prnLineStr;
            TickinfoHead.iUnderLine = 0;
            TickinfoHead.iPrnFontNo = 18;
            TickinfoHead.iSolid = 1;
            TickinfoHead.iHeigtTimes =  1;
            TickList.Add(TickinfoHead);

            PrnTicketInfo TickTable = new PrnTicketInfo();
            prnLineStr = "桌台号：" + TmpSaleMaster.tableno;
            TickTable.sPrnLineStr = prnLineStr;
            TickTable.iUnderLine = 0;
            TickTable.iPrnFontNo = 16;
            TickTable.iSolid = 0;
            TickTable.iHeigtTimes = 1;
            TickList.Add(TickTable);


            // Bill number and cashier come from the master record, so every dish line on this
            // ticket shares them.
            PrnTicketInfo TickTableNo = new PrnTicketInfo();
            prnLineStr = "单号：" + TmpSaleMaster.billno;
            TickTableNo.sPrnLineStr = prnLineStr;
            TickTableNo.iUnderLine =  0;
            TickTableNo.iPrnFontNo =  16;
            TickTableNo.iSolid = 0;
            TickTableNo.iHeigtTimes = 1;
            TickList.Add(TickTableNo);
            PrnTicketInfo TickCash = new PrnTicketInfo();
            prnLineStr = "收银员：" + TmpSaleMaster.cashname;
            TickCash.sPrnLineStr = prnLineStr;
            TickCash.iUnderLine = 0;
            TickCash.iPrnFontNo = 16;
            TickCash.iSolid = 0;
            TickCash.iHeigtTimes = 1;
            TickList.Add(TickCash);

            PrnTicketInfo TickTime = new PrnTicketInfo();
            // The time is taken when this method runs, so two tickets built for one sale a moment
            // apart can show different seconds.
            prnLineStr = "收银时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            TickTime.sPrnLineStr = prnLineStr;
            TickTime.iUnderLine =  0;
            TickTime.iPrnFontNo =  12;
            TickTime.iSolid =  0;
            TickTime.iHeigtTimes =  1;
            TickList.Add(TickTime);

            PrnTicketInfo TickLine = new PrnTicketInfo();
            // Same width parse and exception behaviour as the other builders.
            prnLineStr = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(prnParam.PrnWordWidth), "-");
            TickLine.sPrnLineStr = prnLineStr;
            TickLine.iUnderLine =  0;
            TickLine.iPrnFontNo =  10;
            TickLine.iSolid = 0;
            TickLine.iHeigtTimes =  1;
            TickList.Add(TickLine);
            // The method does no filtering or grouping; it prints every entry it is given,
            // duplicates included.
            foreach (t_sale_detail_Model m in TmpDetailList)
            {
                PrnTicketInfo TickInfoAdd = new PrnTicketInfo();
                // Quantity uses qty.ToString() with no format string, so its text is whatever that
                // type's default conversion gives.
                prnLineStr = StringExtensions.SubStringByCharRight(m.productname, 18, " ") + StringExtensions.SubStringByCharLeft(m.qty.ToString(), 4, " ");
                TickInfoAdd.sPrnLineStr = prnLineStr;
                TickInfoAdd.iUnderLine = 0;
                TickInfoAdd.iPrnFontNo = 16;
                TickInfoAdd.iSolid = 0;
                TickInfoAdd.iHeigtTimes = 1;
                TickList.Add(TickInfoAdd);

                // Same blank test as elsewhere: whitespace-only taste notes are dropped.
                if (!string.IsNullOrWhiteSpace(m.memodata))
                {
                    PrnTicketInfo TickInfoMemodata = new PrnTicketInfo();
                    prnLineStr = "口味：" + m.memodata;
                    TickInfoMemodata.sPrnLineStr = prnLineStr;
                    TickInfoMemodata.iUnderLine = 0;
                    TickInfoMemodata.iPrnFontNo = 16;
                    TickInfoMemodata.iSolid = 0;
                    TickInfoMemodata.iHeigtTimes = 1;
                    TickList.Add(TickInfoMemodata);
                }
            }

            PrnTicketInfo TickLine2 = new PrnTicketInfo();
            // The closing separator ends the ticket; no total or count line follows the dishes.
            prnLineStr = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(prnParam.PrnWordWidth), "-");
            TickLine2.sPrnLineStr = prnLineStr;
            TickLine2.iUnderLine = 0;
            TickLine2.iPrnFontNo = 10;
            TickLine2.iSolid = 0;
            TickLine2.iHeigtTimes =  1;
            TickList.Add(TickLine2);

            // Returns 7 lines plus one per dish plus one per non-blank taste note.
            return TickList;

        }
    }
}
