/*
 * Builds the print lines for a receipt printer from configured layout items and business data: a
 * sale-ticket preview, membership operation tickets, and sales summary reports. The layout items
 * come in three ordered sections (head, middle, end). MakeVipTickInfo groups consecutive items
 * into one row until an item with iAutoWordrap 1 closes it, then pads and joins the row's columns
 * into output lines. PrnVipTickInfo loads the three sections for a member operation, builds the
 * lines through MakeVipTickInfo and hands them to AllPrnContent together with the system printer
 * parameters. PrnSaleSumRep turns ready-made text lines into ticket lines and sends them the same
 * way.
 */
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness:ComBusinessLayer.IBaseBusiness.IPrnModelBusiness
    {
        #region 构造小票预览的主方法
        /// <summary>
        /// Builds a sale-ticket preview and returns the lines without printing them. The head and
        /// end items always come from the printer parameters (sections 1 and 3). The middle items
        /// come either from the user report named in PrnSendParam or from parameter section 2. Both
        /// PrnMaster and the items of PrnDetailList are changed in place before MakeTickInfo turns
        /// everything into lines, so the caller sees those changes afterwards.
        /// </summary>
        public static List<PrnTicketInfo> PrnPreviewTickInfo(t_sale_master_Model PrnMaster,
            List<t_sale_detail_Model> PrnDetailList,
            List<t_sale_payway_Model> PrnPayList, t_vip_info_Model VipMasterInfo,
            List<PrnVipInfo> VipInfoList, PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            List<PrnTicketInfo> PrnPreviewTickList = new List<PrnTicketInfo>();
            List<PrnItemSet> PrnHeadList = new List<PrnItemSet>();
            List<PrnItemSet> PrnMiddList = new List<PrnItemSet>();
            List<PrnItemSet> PrnEndList = new List<PrnItemSet>();
            PrnHeadList = GetParamItemSetList(PrnReceipt, 1, true, PrnSendParam);
            // With PrnByUserRep set, the middle section's layout is read from the named report
            // instead of the printer parameter section, so the two sources are never mixed.
            if (PrnSendParam.PrnByUserRep)
            {
                //使用报表打印
                PrnMiddList = GetRepDBAreaItemSetList(PrnSendParam.PrnByUserRepName, 3, 2);//使用报表打印
            }
            else
            {
                //使用参数设置的打印信息
                PrnMiddList = GetParamItemSetList(PrnReceipt, 2, true, PrnSendParam);
            }
            PrnEndList = GetParamItemSetList(PrnReceipt, 3, true, PrnSendParam);
            // When the colour/size switch returns "1", every detail row gets fixed sample colour
            // and size values so the preview shows those columns filled.
            if (CommBusiness.GetColorSizeFlag() == "1")
            {
                int i = 0;
                foreach (t_sale_detail_Model sSitem in PrnDetailList)
                {
                    // The values cycle by row index: index 0 gets "蓝色"/"M", 1 gets "红色"/"L", 2
                    // gets "黄色"/"XL", and index 3 starts again with "蓝色"/"M".
                    if (i % 3 == 1)
                    {
                        sSitem.colorname = "红色";
                        sSitem.sizename = "L";
                    }
                    else if (i % 3 == 2)
                    {
                        sSitem.colorname = "黄色";
                        sSitem.sizename = "XL";
                    }
                    else
                    {
                        sSitem.colorname = "蓝色";
                        sSitem.sizename = "M";
                    }
                    i++;
                }
            }
            // A fixed cash code is written onto the caller's master record before the lines are
            // built, so it replaces whatever code the record carried.
            PrnMaster.cashcode = "1002";
            // All seven data inputs go to MakeTickInfo unchanged apart from the edits above; the
            // final argument is passed as 0.
            PrnPreviewTickList = MakeTickInfo(PrnHeadList, PrnMiddList, PrnEndList,
                            PrnMaster, PrnDetailList, PrnPayList, VipMasterInfo,
                            VipInfoList, PrnSendParam,0);
            return PrnPreviewTickList;
        }
        #endregion 构造小票预览的主方法

        #region 将需打印的信息转化成小票打印机的Model
        /// <summary>
        ///  将需打印的信息转化成小票打印机的Model
        /// </summary>
        /// <returns></returns>
        private static List<Models.DBModels.PrnVipInfo> GetPrintVipInfo(List<t_sale_payway_Model> PrnPayList)
        {
            List<Models.DBModels.PrnVipInfo> printVipInfos = new List<Models.DBModels.PrnVipInfo>();
            Models.DBModels.PrnVipInfo printVipinfo;
            // A null pay list gives an empty result rather than an exception. Only pay lines with
            // a non-blank vipno produce an entry, so a sale with no member payment also returns an
            // empty list.
            if (PrnPayList != null)
            {
                try
                {
                    foreach (t_sale_payway_Model item in PrnPayList)
                    {
                        if (!string.IsNullOrWhiteSpace(item.vipno))
                        {
                            printVipinfo = new Models.DBModels.PrnVipInfo();
                            printVipinfo.VipCardNo = item.vipno;
                            printVipinfo.VipSaleMoney = item.payamt;
                            // For the "会员挂账" pay type the printed balance is the stored balance
                            // minus this payment; for example, vipnowmoney 100 and payamt 30 give
                            // VipCardYe 70. Every other pay type prints vipnowmoney unchanged.
                            if (item.payname == "会员挂账")
                            {
                                printVipinfo.VipCardYe = item.vipnowmoney - item.payamt;
                            }
                            else
                            {
                                printVipinfo.VipCardYe = item.vipnowmoney;
                            }
                            // The prior balance is always the stored vipnowmoney, whatever the pay
                            // type, so for a "会员挂账" line the two balances differ by exactly
                            // payamt.
                            printVipinfo.PriorVipCardYe = item.vipnowmoney;
                            printVipInfos.Add(printVipinfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception is logged and the entries built before it are still returned,
                    // so the result can hold fewer entries than there are member pay lines.
                    Log4NetService.NotesToFile("转化打印会员信息出错：" + ex.Message);
                }
            }

            return printVipInfos;
        }

        /// <summary>
        /// Turns the head, middle and end layout items of a member operation into ticket lines.
        /// Each section runs the same row-building pass: an item's value is formatted and cut into
        /// a column of lines, columns gather until an item with iAutoWordrap 1 closes the row, and
        /// the closed row is emitted line by line. The middle section is repeated once per entry of
        /// the member's CardNumList and once per entry of GetLeaveItemList, with the item values
        /// refilled from that entry each time. PrnItemSet objects are changed in place (values,
        /// alignment), so the caller's lists carry the printed values afterwards.
        /// </summary>
        private static List<PrnTicketInfo> MakeVipTickInfo(List<PrnItemSet> PrnHeadList, List<PrnItemSet> PrnMiddList, List<PrnItemSet> PrnEndList,
            PrnVipOperInfo VipOperInfo, MemberInfoModel VipMasterInfo,PrnSendModel PrnSendParam)
        {
            // The operation type decides which sections are printed: types 1, 2, 5, 6 and 7, and
            // any type below 8 other than 3 and 4, return right after the head section.
            int IOperType = VipOperInfo.VipOperType;
            List<PrnTicketInfo> VipTickInfoList = new List<PrnTicketInfo>();
            int iitemcount = 1;
            int icount = 1;
            string sitemvalue = "";
            string sprnstr = "";
            // bPrnMidList is never set to true in this method, so the skip rule for empty items
            // depends only on icount, the value and iAutoWordrap.
            bool bPrnMidList = false;
            List<string> sOneWordList = new List<string>();
            List<List<string>> AllWordList = new List<List<string>>();
            List<string> sPrnList = new List<string>();
            List<int> iItemWidthList = new List<int>();
            List<int> iRepWordCountList = new List<int>();
            int iRowCount = 1;
            int iPrnNumber = 1;
            int iRemainLen = 1;
            int iValueFlag = 0;
            string sPrnStr = "";
            string sSpaceStr = "";
            try
            {
                #region 字符串初始化
                iitemcount = 1;
                icount = 1;
                sitemvalue = "";
                sprnstr = "";
                bPrnMidList = false;
                sOneWordList.Clear();
                AllWordList.Clear();
                sPrnList.Clear();
                iItemWidthList.Clear();
                iRepWordCountList.Clear();
                iRowCount = 1;//最大回车次数
                iPrnNumber = 1;//当前处理次数
                iRemainLen = 1;
                sPrnStr = "";
                sSpaceStr = "";
                iValueFlag = 0;
                #endregion
                #region 头数据处理
                // Items are processed in iPrnSortNo order. icount counts the columns gathered for
                // the current row, starting at 1 for the first column.
                foreach (PrnItemSet item in PrnHeadList.OrderBy(c => c.iPrnSortNo))//按照序号排序
                {
                    sitemvalue = "";
                    // Numeric items (iItemValueType 1) are reformatted with their iItemDigits
                    // before the empty check, so the check sees the formatted text.
                    if (item.iItemValueType == 1 && item.iItemValueType != null)
                    {
                        item.sItemValue = NumsFormatStr(item.iItemDigits.Value, item.sItemValue);
                    }
                    // Blank values become "" so that the label concatenation below never works on
                    // null. iValueFlag records whether the item has anything to show.
                    if (string.IsNullOrWhiteSpace(item.sItemValue))
                    {
                        iValueFlag = 0;
                        item.sItemValue = "";
                    }
                    else
                    {
                        iValueFlag = 1;
                    }
                    // With iItemNamePrnYN 0 only the value is printed; otherwise the label goes in
                    // front, e.g. sUserDefStr "Tel" and value "123" give "Tel:123", and an empty
                    // value still prints "Tel:".
                    sitemvalue = item.iItemNamePrnYN == 0 ?
                        item.sItemValue : item.sUserDefStr + ":" + item.sItemValue;
                    // A "标题" item prints its user-defined text when there is one, and falls back
                    // to the value only when sUserDefStr is blank; no label prefix is added.
                    if (item.sItemName == "标题")
                    {
                        sitemvalue = string.IsNullOrWhiteSpace(item.sUserDefStr) ? item.sItemValue : item.sUserDefStr;
                    }
                    // An empty item that would be the only column of its row and also closes that
                    // row is skipped entirely. Because continue jumps past icount++, the next item
                    // still starts a fresh row.
                    if (icount == 1 && iValueFlag == 0)
                    {
                        if (item.iAutoWordrap == 1 && bPrnMidList == false)
                        {
                            continue;
                        }
                    }
                    // sprnstr and iitemcount are filled through ref by the cut step. The list
                    // SplitStrByLen returns is then treated as this column's lines: its Count is
                    // the column height and element k is line k.
                    PrnItemWordCutAndLine(sitemvalue, item.iItemWidth.Value, item.iOverWidth.Value, ref sprnstr, ref iitemcount);
                    sOneWordList = SplitStrByLen(sprnstr, item.iItemWidth.Value, item.iPrnAlign.Value);
                    AllWordList.Add(sOneWordList);
                    iItemWidthList.Add(item.iItemWidth.Value);
                    // An item with iAutoWordrap 1 closes the row. Every column gathered since the
                    // last close, this item's included, is laid out side by side.
                    if (item.iAutoWordrap == 1)
                    {
                        iRowCount = 1;
                        // The row height is the largest line count among its columns; for example,
                        // columns of 2, 1 and 3 lines give iRowCount 3.
                        for (int i = 0; i < icount; i++)
                        {
                            if (AllWordList[i].Count >= iRowCount)
                            {
                                iRowCount = AllWordList[i].Count;
                            }
                        }
                        // Shorter columns are padded with blank lines of their own width, so each
                        // column has exactly iRowCount entries and the indexing below cannot run
                        // past a column's end.
                        for (int j = 0; j < icount; j++)
                        {
                            iRemainLen = AllWordList[j].Count - iRowCount;
                            if (iRemainLen < 0)
                            {
                                for (int n = 0; n < 0 - iRemainLen; n++)
                                {
                                    AllWordList[j].Add(StringExtensions.SubStringByCharRight(sSpaceStr, iItemWidthList[j], " "));
                                }
                            }
                        }
                        // Line k of the output is line k of every column joined left to right.
                        // Font, iSolid and height come from the closing item and apply to the
                        // whole row.
                        for (int m = 0; m < iRowCount; m++)
                        {
                            sPrnStr = "";
                            for (int n = 0; n < icount; n++)
                            {
                                sPrnStr += AllWordList[n][m];
                            }
                            sPrnList.Add(sPrnStr);
                            PrnTicketInfo tempprninfo = new PrnTicketInfo();
                            tempprninfo.sPrnLineStr=sPrnStr;
                            // Only rows closed by a "列表头" item get an underline.
                            tempprninfo.iUnderLine = item.sItemName == "列表头" ? 1 : 0;
                            tempprninfo.iPrnFontNo = item.iPrnFontNo.Value;
                            tempprninfo.iSolid = item.iSolid.Value;
                            tempprninfo.iHeigtTimes = item.iHeigtTimes.Value;
                            VipTickInfoList.Add(tempprninfo);
                        }
                        // icount drops to 0 and the icount++ below brings it back to 1 for the
                        // next row. The per-row lists are cleared so that columns never carry over
                        // into the next row.
                        icount = 0;
                        iItemWidthList.Clear();
                        iRepWordCountList.Clear();
                        AllWordList.Clear();
                    }
                    icount++;
                }
                #endregion
                #region 控制列表、exit 清空list
                // Columns still gathered when a section ends, with no closing item after them, are
                // discarded here and never printed.
                AllWordList.Clear();
                sPrnList.Clear();
                iItemWidthList.Clear();
                iRepWordCountList.Clear();
                icount = 1;
                #endregion
                #region member处理
                // Types 3 and 4, and every type of 8 or more, go on to the middle and end
                // sections. All other types leave through the return inside this block.
                if (IOperType != 3 && IOperType != 4 && IOperType < 8)
                {
                    #region 充值 销卡 积分（充值 绑定 OperType=1,3,4 小于8（挂失 补卡 修改密码 会员设置））
                    // Only type 1 adds anything after the head, and only when the ticket is a
                    // reprint: two dashed banner lines.
                    if (IOperType == 1)
                    {
                        #region 充值类的先打印规则，有的话  然后再会员打印打印规则(充值类的返回一张对象)
                        int recount = 0;
                        int rechongzhi = 0;
                        // Both widths are fixed at 32. rechongzhi = (32 - 12) / 2 = 10 and
                        // resetSpace = (32 - 29) / 2 = 1, using integer division.
                        recount = int.Parse("32");
                        rechongzhi = recount - 12;
                        rechongzhi = rechongzhi / 2;
                        int reStrCount = 0;
                        int resetSpace = 0;
                        reStrCount = int.Parse("32");
                        resetSpace = reStrCount - 29;
                        resetSpace = resetSpace / 2;
                        if (PrnSendParam.TicketRePrint)
                        {
                            PrnTicketInfo _TickInfoList = new PrnTicketInfo();
                            // Left fill is rechongzhi dashes and right fill is 32 - 12 -
                            // rechongzhi. With the values above that gives 10 dashes, the text,
                            // then 10 dashes.
                            _TickInfoList.sPrnLineStr = StringExtensions.SubStringByCharRight(sSpaceStr, rechongzhi, "-") + "此单为重打单" + StringExtensions.SubStringByCharRight(sSpaceStr, recount - 12 - rechongzhi, "-");
                            _TickInfoList.iUnderLine = 0;
                            _TickInfoList.iPrnFontNo = 8;
                            _TickInfoList.iSolid = 0;
                            _TickInfoList.iHeigtTimes = 0;
                            VipTickInfoList.Add(_TickInfoList);
                            _TickInfoList = new PrnTicketInfo();
                            // Same layout with resetSpace: 1 dash on the left and 32 - 29 - 1 = 2
                            // dashes on the right around the text and the current time in
                            // yyyy-MM-dd HH:mm:ss form.
                            _TickInfoList.sPrnLineStr = StringExtensions.SubStringByCharRight(sSpaceStr, resetSpace, "-") + "重打时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + StringExtensions.SubStringByCharRight(sSpaceStr, recount - 29 - resetSpace, "-");
                            _TickInfoList.iUnderLine = 0;
                            _TickInfoList.iPrnFontNo = 8;
                            _TickInfoList.iSolid = 0;
                            _TickInfoList.iHeigtTimes = 0;
                            VipTickInfoList.Add(_TickInfoList);
                        }
                        #endregion
                    }
                    // This return skips the middle and end sections and the end-section items, so
                    // these operation types print only the head lines and any reprint banner.
                    return VipTickInfoList;
                    #endregion
                }
                // Package-count entries are printed only when the member carries a CardNumList and
                // the type is one of 3, 4, 8, 9, 12 or 13. Types 10, 11 and 14 or more skip this
                // block.
                if (VipMasterInfo.CardNumList != null)
                {
                    if (IOperType == 3 || IOperType == 4 || IOperType == 8 ||
                        IOperType == 9 || IOperType == 12 || IOperType == 13)
                    {
                        #region 包次类的处理（绑定开卡包次）
                        iPrnNumber = 1;
                        // The middle section is laid out once for each card entry, so two entries
                        // produce two consecutive blocks of middle rows.
                        iPrnNumber = VipMasterInfo.CardNumList.Count;
                        for (int n = 0; n < iPrnNumber; n++)
                        {
                            // The same PrnItemSet objects are reused for every entry, and each
                            // pass overwrites the values of the matching items.
                            foreach (PrnItemSet item in PrnMiddList.OrderBy(c => c.iPrnSortNo))//按照序号排序
                            {
                                switch (item.sItemName)
                                {
                                    case "项目名称":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].name;
                                        break;
                                    case "消费次数":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].decnum.ToString();
                                        break;
                                    case "剩余次数":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].surplus.ToString();
                                        break;
                                    case "本次消费":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].Opernum.ToString();
                                        break;
                                    case "本次退货":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].Opernum.ToString();
                                        break;
                                    // A missing valid date prints as an empty value, which the
                                    // empty-item rule below may then skip.
                                    case "有效期":
                                        if (VipMasterInfo.CardNumList[n].validdate != null)
                                        {
                                            item.sItemValue = VipMasterInfo.CardNumList[n].validdate.Value.ToString("yyyy-MM-dd");
                                        }
                                        else
                                        {
                                            item.sItemValue = "";
                                        }
                                        break;
                                    case "品名":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].name;
                                        break;
                                    case "条码":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].code;
                                        break;
                                    case "消耗积分":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].decnum.ToString();
                                        break;
                                    case "兑换数量":
                                        item.sItemValue = VipMasterInfo.CardNumList[n].decnum.ToString();
                                        break;
                                    // Items with any other name keep the value they already had,
                                    // so fixed texts repeat in every entry's block.
                                    default:
                                        break;
                                }
                                ///数值格式化
                                if (item.iItemValueType == 1 && item.iItemValueType != null)
                                {
                                    item.sItemValue = NumsFormatStr(item.iItemDigits.Value, item.sItemValue);
                                }
                                if (string.IsNullOrWhiteSpace(item.sItemValue))
                                {
                                    iValueFlag = 0;
                                    item.sItemValue = "";
                                }
                                else
                                {
                                    iValueFlag = 1;
                                }
                                sitemvalue = item.iItemNamePrnYN == 0 ?
                                    item.sItemValue : item.sUserDefStr + ":" + item.sItemValue;
                                if (icount == 1 && iValueFlag == 0)
                                {
                                    if (item.iAutoWordrap == 1 && bPrnMidList == false)
                                    {
                                        continue;
                                    }
                                }
                                // Numeric middle items are always given iPrnAlign 1, overriding
                                // the configured alignment; this runs after formatting and before
                                // the split uses the alignment.
                                if (item.iItemValueType == 1 && item.iItemValueType != null)
                                {
                                    item.iPrnAlign = 1;
                                }
                                PrnItemWordCutAndLine(sitemvalue, item.iItemWidth.Value, item.iOverWidth.Value, ref sprnstr, ref iitemcount);
                                sOneWordList = SplitStrByLen(sprnstr, item.iItemWidth.Value, item.iPrnAlign.Value);
                                AllWordList.Add(sOneWordList);
                                iItemWidthList.Add(item.iItemWidth.Value);
                                if (item.iAutoWordrap == 1)
                                {
                                    iRowCount = 1;
                                    for (int i = 0; i < icount; i++)
                                    {
                                        if (AllWordList[i].Count >= iRowCount)
                                        {
                                            iRowCount = AllWordList[i].Count;
                                        }
                                    }
                                    for (int j = 0; j < icount; j++)
                                    {
                                        iRemainLen = AllWordList[j].Count - iRowCount;
                                        if (iRemainLen < 0)
                                        {
                                            for (int m = 0; m < 0 - iRemainLen; m++)
                                            {
                                                AllWordList[j].Add(StringExtensions.SubStringByCharRight(sSpaceStr, iItemWidthList[j], " "));
                                            }
                                        }
                                    }
                                    for (int k = 0; k < iRowCount; k++)
                                    {
                                        sPrnStr = "";
                                        for (int m = 0; m < icount; m++)
                                        {
                                            sPrnStr += AllWordList[m][k];
                                        }
                                        sPrnList.Add(sPrnStr);
                                        PrnTicketInfo tempprninfo = new PrnTicketInfo();
                                        tempprninfo.sPrnLineStr=sPrnStr;
                                        tempprninfo.iUnderLine = 0;
                                        tempprninfo.iPrnFontNo = item.iPrnFontNo.Value;
                                        tempprninfo.iSolid = item.iSolid.Value;
                                        tempprninfo.iHeigtTimes = item.iHeigtTimes.Value;
                                        VipTickInfoList.Add(tempprninfo);
                                    }
                                    // The row state is reset exactly as in the head section, so
                                    // each card entry starts with no columns left over from the
                                    // previous one.
                                    icount = 0;
                                    iItemWidthList.Clear();
                                    iRepWordCountList.Clear();
                                    AllWordList.Clear();
                                }
                                icount++;
                            }
                        }
                        #endregion

                        #region 清空
                        // Columns left open at the end of the card blocks are dropped so they
                        // cannot merge into the next section.
                        AllWordList.Clear();
                        sPrnList.Clear();
                        iItemWidthList.Clear();
                        iRepWordCountList.Clear();
                        icount = 1;
                        #endregion
                    }
                }
                #region 存取类方法的处理（存取 退货类 因为返回完整的errorinfo）
                // Stored-goods entries are handled independently of CardNumList. When both lists
                // are present, the card blocks come first and the goods blocks follow, each built
                // from the same middle items.
                if (VipOperInfo.GetLeaveItemList!=null)
                {
                    iPrnNumber = 1;
                    // One middle-section block is emitted per stored-goods entry, in list order.
                    iPrnNumber = VipOperInfo.GetLeaveItemList.Count;
                    for (int n = 0; n < iPrnNumber; n++)
                    {
                        foreach (PrnItemSet item in PrnMiddList.OrderBy(c => c.iPrnSortNo))//按照序号排序
                        {
                            switch (item.sItemName)
                            {
                                // Both "本次存货" and "本次取货" read inputnum, and "剩余数量" reads num, so
                                // which label appears depends only on the layout items configured.
                                case "品名":
                                    item.sItemValue = VipOperInfo.GetLeaveItemList[n].name;
                                    break;
                                case "条码":
                                    item.sItemValue = VipOperInfo.GetLeaveItemList[n].code;
                                    break;
                                case "本次存货":
                                    item.sItemValue = VipOperInfo.GetLeaveItemList[n].inputnum.ToString();
                                    break;
                                case "本次取货":
                                    item.sItemValue = VipOperInfo.GetLeaveItemList[n].inputnum.ToString();
                                    break;
                                case "剩余数量":
                                    item.sItemValue = VipOperInfo.GetLeaveItemList[n].num.ToString();
                                    break;

                                default:
                                    break;
                            }
                            // Formatting, the empty check and the skip rule match the card-entry
                            // pass, so a block behaves the same whichever list filled it.
                            if (item.iItemValueType == 1 && item.iItemValueType != null)
                            {
                                item.sItemValue = NumsFormatStr(item.iItemDigits.Value, item.sItemValue);
                            }
                            if (string.IsNullOrWhiteSpace(item.sItemValue))
                            {
                                iValueFlag = 0;
                                item.sItemValue = "";
                            }
                            else
                            {
                                iValueFlag = 1;
                            }
                            sitemvalue = item.iItemNamePrnYN == 0 ?
                                item.sItemValue : item.sUserDefStr + ":" + item.sItemValue;
                            if (icount == 1 && iValueFlag == 0)
                            {
                                if (item.iAutoWordrap == 1 && bPrnMidList == false)
                                {
                                    continue;
                                }
                            }
                            // Numeric values in these blocks are also forced to iPrnAlign 1.
                            if (item.iItemValueType == 1 && item.iItemValueType != null)
                            {
                                item.iPrnAlign = 1;
                            }
                            PrnItemWordCutAndLine(sitemvalue, item.iItemWidth.Value, item.iOverWidth.Value, ref sprnstr, ref iitemcount);
                            sOneWordList = SplitStrByLen(sprnstr, item.iItemWidth.Value, item.iPrnAlign.Value);
                            AllWordList.Add(sOneWordList);
                            iItemWidthList.Add(item.iItemWidth.Value);
                            if (item.iAutoWordrap == 1)
                            {
                                iRowCount = 1;
                                for (int i = 0; i < icount; i++)
                                {
                                    if (AllWordList[i].Count >= iRowCount)
                                    {
                                        iRowCount = AllWordList[i].Count;
                                    }
                                }
                                for (int j = 0; j < icount; j++)
                                {
                                    iRemainLen = AllWordList[j].Count - iRowCount;
                                    if (iRemainLen < 0)
                                    {
                                        for (int m = 0; m < 0 - iRemainLen; m++)
                                        {
                                            AllWordList[j].Add(StringExtensions.SubStringByCharRight(sSpaceStr, iItemWidthList[j], " "));
                                        }
                                    }
                                }
                                for (int k = 0; k < iRowCount; k++)
                                {
                                    sPrnStr = "";
                                    for (int m = 0; m < icount; m++)
                                    {
                                        sPrnStr += AllWordList[m][k];
                                    }
                                    sPrnList.Add(sPrnStr);
                                    PrnTicketInfo tempprninfo = new PrnTicketInfo();
                                    tempprninfo.sPrnLineStr = sPrnStr;
                                    tempprninfo.iUnderLine = 0;
                                    tempprninfo.iPrnFontNo = item.iPrnFontNo.Value;
                                    tempprninfo.iSolid = item.iSolid.Value;
                                    tempprninfo.iHeigtTimes = item.iHeigtTimes.Value;
                                    VipTickInfoList.Add(tempprninfo);
                                }
                                icount = 0;
                                iItemWidthList.Clear();
                                iRepWordCountList.Clear();
                                AllWordList.Clear();
                            }
                            icount++;
                        }
                    }
                    #region 清空
                    // Open columns are discarded and icount is reset to 1 so that the end section
                    // starts a fresh row.
                    AllWordList.Clear();
                    sPrnList.Clear();
                    iItemWidthList.Clear();
                    iRepWordCountList.Clear();
                    icount = 1;
                    #endregion
                    #endregion
                }
                #endregion
                #region 尾数据处理
                // The end section is laid out once and uses its configured alignment unchanged;
                // unlike the head, no row gets an underline.
                foreach (PrnItemSet item in PrnEndList.OrderBy(c => c.iPrnSortNo))//按照序号排序
                {
                    sitemvalue = "";
                    if (item.iItemValueType == 1 && item.iItemValueType != null)
                    {
                        item.sItemValue = NumsFormatStr(item.iItemDigits.Value, item.sItemValue);
                    }
                    if (string.IsNullOrWhiteSpace(item.sItemValue))
                    {
                        iValueFlag = 0;
                        item.sItemValue = "";
                    }
                    else
                    {
                        // In this section a numeric value counts as empty when it parses as zero
                        // or does not parse at all. For example, "0.00" gives iValueFlag 0, "12.5"
                        // gives 1 and "abc" gives 0.
                        if (item.iItemValueType == 1 && item.iItemValueType != null)
                        {
                            decimal fenbi = 0;
                            if (!(decimal.TryParse(item.sItemValue, out fenbi)) || fenbi == 0)
                                iValueFlag = 0;
                            else
                                iValueFlag = 1;
                        }
                        else
                        {
                            iValueFlag = 1;
                        }
                    }
                    sitemvalue = item.iItemNamePrnYN == 0 ?
                        item.sItemValue : item.sUserDefStr + ":" + item.sItemValue;
                    // A zero amount that would be alone on its row is therefore dropped. The text
                    // is kept in sItemValue and still prints when other columns share the row.
                    if (icount == 1 && iValueFlag == 0)
                    {
                        if (item.iAutoWordrap == 1 && bPrnMidList == false)
                        {
                            continue;
                        }
                    }
                    PrnItemWordCutAndLine(sitemvalue, item.iItemWidth.Value, item.iOverWidth.Value, ref sprnstr, ref iitemcount);
                    sOneWordList = SplitStrByLen(sprnstr, item.iItemWidth.Value, item.iPrnAlign.Value);
                    AllWordList.Add(sOneWordList);
                    iItemWidthList.Add(item.iItemWidth.Value);
                    if (item.iAutoWordrap == 1)
                    {
                        iRowCount = 1;
                        for (int i = 0; i < icount; i++)
                        {
                            if (AllWordList[i].Count >= iRowCount)
                            {
                                iRowCount = AllWordList[i].Count;
                            }
                        }
                        for (int j = 0; j < icount; j++)
                        {
                            iRemainLen = AllWordList[j].Count - iRowCount;
                            if (iRemainLen < 0)
                            {
                                for (int n = 0; n < 0 - iRemainLen; n++)
                                {
                                    AllWordList[j].Add(StringExtensions.SubStringByCharRight(sSpaceStr, iItemWidthList[j], " "));
                                }
                            }
                        }
                        for (int m = 0; m < iRowCount; m++)
                        {
                            sPrnStr = "";
                            for (int n = 0; n < icount; n++)
                            {
                                sPrnStr += AllWordList[n][m];
                            }
                            sPrnList.Add(sPrnStr);
                            PrnTicketInfo tempprninfo = new PrnTicketInfo();
                            tempprninfo.sPrnLineStr = sPrnStr;
                            tempprninfo.iUnderLine = 0;
                            tempprninfo.iPrnFontNo = item.iPrnFontNo.Value;
                            tempprninfo.iSolid = item.iSolid.Value;
                            tempprninfo.iHeigtTimes = item.iHeigtTimes.Value;
                            VipTickInfoList.Add(tempprninfo);
                        }
                        icount = 0;
                        iItemWidthList.Clear();
                        iRepWordCountList.Clear();
                        AllWordList.Clear();
                    }
                    icount++;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception is logged and the lines built up to that point are still returned,
                // so a failure can yield a partial ticket rather than an empty one.
                Log4NetService.NotesToFile("生成PrnVipTicketList异常:" + ex.Message);
            }
            return VipTickInfoList;
        }

        /// <summary>
        /// Prints the ticket for one member operation. It returns the status reported by
        /// AllPrnContent, or PrnSetError when any exception is thrown while the lines are built or
        /// sent.
        /// </summary>
        public static EnumPrinterStatus PrnVipTickInfo(PrnVipOperInfo VipOperInfo,
            MemberInfoModel vipInfo, PrnSendModel PrnSendParam)
        {
            try
            {
                PrinterParam printer = new PrinterParam();
                // The caller's PrnSendParam is changed so that exactly one copy is requested,
                // whatever it held before.
                PrnSendParam.PrnTicketNums = 1;
                // The system printer parameters replace the freshly created object, so the printer
                // settings always come from CommBusiness.sysPrnParam.
                printer = CommBusiness.sysPrnParam;
                List<PrnTicketInfo> printerTickets = new List<PrnTicketInfo>();
                List<PrnItemSet> printerItemSetHeadList = new List<PrnItemSet>();
                List<PrnItemSet> printerItemSetMiddleList = new List<PrnItemSet>();
                List<PrnItemSet> printerItemSetEndList = new List<PrnItemSet>();
                // GetVipParamItemSetList and MakeVipTickInfo receive the object returned by
                // DeepClone, not the caller's vipInfo.
                MemberInfoModel membersInfoCopy = vipInfo.DeepClone();
                // The three calls load sections 1, 2 and 3 (head, middle, end) for the same
                // operation and member data.
                printerItemSetHeadList = GetVipParamItemSetList(printer, VipOperInfo, membersInfoCopy, 1);//获取参数集合
                printerItemSetMiddleList = GetVipParamItemSetList(printer, VipOperInfo, membersInfoCopy, 2);//获取参数集合
                printerItemSetEndList = GetVipParamItemSetList(printer, VipOperInfo, membersInfoCopy, 3);//获取参数集合
                printerTickets = MakeVipTickInfo(printerItemSetHeadList, printerItemSetMiddleList,
                    printerItemSetEndList, VipOperInfo, membersInfoCopy,PrnSendParam);
                // The built lines, printer parameters and send settings go to AllPrnContent, and
                // its status is returned unchanged.
                return AllPrnContent(printerTickets, printer, PrnSendParam);
            }
            catch
            {
                return EnumPrinterStatus.PrnSetError;
            }
        }
        #endregion 将需打印的信息转化成小票打印机的Model

        #region 汇总、商品汇总打印 Model
        /// <summary>
        /// Prints prepared summary text lines, one ticket line per string, in list order.
        /// </summary>
        public static EnumPrinterStatus PrnSaleSumRep(List<string> sSaleSumListStr,
            PrinterParam PrnReceipt, PrnSendModel PrnSendParam)
        {
            // An empty list returns Normal without printing anything. A null list throws before
            // the try is reached, so it is not turned into PrnSetError.
            if (sSaleSumListStr.Count > 0)
            {
                try
                {
                    List<PrnTicketInfo> _TickInfoList = new List<PrnTicketInfo>();
                    foreach (string p in sSaleSumListStr)
                    {
                        PrnTicketInfo _TickInfo = new PrnTicketInfo();
                        _TickInfo.sPrnLineStr = p;
                        _TickInfo.iUnderLine = 0;
                        // Any line that contains "销售汇总" gets font 15 with iSolid 1, and every
                        // other line gets font 8 with iSolid 0. No line is underlined or
                        // height-scaled.
                        if (p.Contains("销售汇总"))
                        {
                            _TickInfo.iPrnFontNo = 15;
                            _TickInfo.iSolid = 1;
                        }
                        else
                        {
                            _TickInfo.iPrnFontNo = 8;
                            _TickInfo.iSolid = 0;
                        }
                        _TickInfo.iHeigtTimes = 0;
                        _TickInfoList.Add(_TickInfo);
                    }
                    // Any exception while the lines are built or printed is reported as
                    // PrnSetError instead of being passed on.
                    return AllPrnContent(_TickInfoList, PrnReceipt, PrnSendParam);
                }
                catch
                {
                    return EnumPrinterStatus.PrnSetError;
                }
            }
            else
            {
                return EnumPrinterStatus.Normal;
            }
        }
        #endregion
    }
}
