/*
 * Converts one receipt template (a PrinterParam) into the list of item layouts for a single
 * receipt area: header (1), detail columns (2), or totals and footer (3). GetParamItemSetList
 * scans the template's public properties by reflection and keeps those whose names contain the
 * area's marker. It counts a property as switched on when its string form is "1" or is longer than
 * one character, then maps each known name to a PrnItemSet holding label, value, width, font,
 * wrap, inverse, alignment and sort number. Widths are parsed from the template's numeric strings,
 * some texts fall back to the shared CommBusiness.systemParam and sysPrnParam settings, and the
 * send parameters decide whether a mall-order serial item and forced member-info items are added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ComBusinessLayer.IBaseBusiness;
using Models.PrintModels;


namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        /// <summary>
        /// Builds the item list for one area per call, so a caller wanting a whole receipt calls it
        /// once for each of 1, 2 and 3. Any other iTmpAreaSort matches no branch and returns an
        /// empty list. bPreviewFlag is used only when GetItemLen computes font-scaled widths.
        /// PrnSendParam is read in area 1 when a PMHStoreName property is reached, and in area 3
        /// for every PME property that is switched off. It must be non-null for those areas, or a
        /// NullReferenceException is thrown.
        /// </summary>
        private static List<PrnItemSet> GetParamItemSetList(PrinterParam PrnReceipt, int iTmpAreaSort, bool bPreviewFlag, PrnSendModel PrnSendParam)
        {
            var list = new List<PrnItemSet>();
            // A null template gives an empty list for every area instead of an exception, so the
            // caller simply has nothing to print.
            if (PrnReceipt == null)
            {
                return list;
            }
            // GetType returns the runtime type, so properties declared on a class derived from
            // PrinterParam are scanned too. GetProperties with no binding flags returns every
            // public property, static or instance, in no guaranteed order. The list built here
            // follows that order, so the fixed or configured iPrnSortNo on each item is what
            // carries the intended print sequence.
            Type type = (PrnReceipt).GetType();
            //遍历属性
            PropertyInfo[] properties = type.GetProperties();
            // Header area. The three area branches cannot both run in one call, because each tests
            // a different exact value of iTmpAreaSort.
            if (iTmpAreaSort == 1)
            {
                foreach (PropertyInfo property in properties)
                {
                    // The test is Contains, not StartsWith, yet nameEn always drops the first
                    // three characters. For every name the switch recognises, the marker is the
                    // prefix, so nameEn is the remainder: PMHBillNo gives BillNo, and that is
                    // stored in sMemo.
                    if (property.Name.Contains("PMH"))
                    {
                        var ainfo = new PrnItemSet();
                        // ainfo2 is created for every PMH property but is filled, and possibly
                        // added, only when the property is the store name.
                        var ainfo2 = new PrnItemSet();
                        // GetValue with a null index argument reads an ordinary non-indexed
                        // property. The value is used only through its string form, so flags and
                        // texts are told apart purely by that string.
                        Object value = property.GetValue(PrnReceipt, null);
                        var name = property.Name;
                        var nameEn = name.Substring(3);
                        // On-test: "1" passes, and so does any string of two or more characters
                        // such as "Welcome" or "10". "0", an empty string, and null
                        // (Convert.ToString of a null object gives an empty string) fail. The
                        // title, the three head notes and the store name skip this test by name,
                        // so their fallbacks from system settings still apply when the template
                        // leaves them blank. Those items are therefore always produced.
                        if (Convert.ToString(value) == "1"
                            || Convert.ToString(value).Length > 1
                            || name.Contains("PMHTicketTitle")
                            || name.Contains("PMHTicketHeadNote")
                            || name.Contains("PMHStoreName"))
                        {
                            // Each case fills the label, memo, value and layout for one known
                            // property. A PMH property that no case names leaves ainfo as it was
                            // created, and the length check after the switch decides whether it is
                            // added.
                            switch (name)
                            {
                                case "PMHTicketTitle":
                                    // Ticket title. It is centred, uses its own font and inverse
                                    // settings, and is always printed first in the header with
                                    // sort number 1.
                                    ainfo.sItemName = "抬头";
                                    ainfo.sMemo = nameEn;
                                    //小票抬头
                                    if (string.IsNullOrWhiteSpace(PrnReceipt.PMHTicketTitle))
                                    {
                                        // Whitespace-only counts as blank, so a title made only of
                                        // spaces is replaced by the system invoice title. If that
                                        // is blank too, the item still exists with that blank
                                        // value.
                                        ainfo.sItemValue = CommBusiness.systemParam.invoice;
                                    }
                                    else
                                    {
                                        ainfo.sItemValue = PrnReceipt.PMHTicketTitle;
                                    }
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    // int.Parse throws on a null or non-numeric string, so
                                    // TicketTitleFontNo, PrnWordWidth and HeadTitleSolid must each
                                    // hold a whole number. The same holds for every template
                                    // setting parsed with int.Parse below. The width is not the
                                    // raw line width but what GetItemLen returns for that width,
                                    // this font number and the preview flag.
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.TicketTitleFontNo);
                                    //项目值显示长度
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.HeadTitleSolid); //1反显 0正显        \
                                    // iOverWidth is assigned only to the title, the store name,
                                    // the three head notes and the three ticket end notes, always
                                    // with the value 2. Every other item keeps the value
                                    // PrnItemSet starts with.
                                    ainfo.iOverWidth = 2;
                                    // Header sort numbers are fixed in code: title 1, store name
                                    // 2, head notes 3 to 5, machine 6, cashier 7, bill 8, table
                                    // header 10, separator 11. The mall-order serial item also
                                    // takes 2, and no header case uses 9.
                                    ainfo.iPrnSortNo = 1;
                                    ainfo.iPrnAlign = 2;//对齐方式 0左对齐 1右对齐 2 居中
                                    break;
                                case "PMHStoreName":
                                    // Store name. It is centred with its own font and inverse
                                    // settings, and it is the only header item that can bring a
                                    // second item, the mall-order serial, into the list.
                                    ainfo.sItemName = "店名";
                                    ainfo.sMemo = nameEn;
                                    // The value comes from the shared CommBusiness.sysPrnParam,
                                    // not from PrnReceipt, so the template's own PMHStoreName text
                                    // is never read here. It falls back to systemParam.storename
                                    // and then to systemParam.StoreInfo.name, each used only when
                                    // the level before is null, empty or whitespace. The last
                                    // level is taken without any check.
                                    if (!string.IsNullOrWhiteSpace(CommBusiness.sysPrnParam.PMHStoreName))
                                    {
                                        ainfo.sItemValue = CommBusiness.sysPrnParam.PMHStoreName;
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrWhiteSpace(CommBusiness.systemParam.storename))
                                        {
                                            ainfo.sItemValue = CommBusiness.systemParam.storename;
                                        }
                                        else
                                        {
                                            ainfo.sItemValue = CommBusiness.systemParam.StoreInfo.name;
                                        }

                                    }
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    // StoreNameFontNo and StoreNameSolid are read again for the
                                    // mall-order serial item below, so both header lines share the
                                    // store name's font and inverse setting.
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.StoreNameFontNo);
                                    //项目值显示长度
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.StoreNameSolid); //1反显 0正显        \
                                    ainfo.iOverWidth = 2;
                                    ainfo.iPrnSortNo = 2;
                                    ainfo.iPrnAlign = 2;//对齐方式 0左对齐 1右对齐 2 居中

                                    break;
                                case "PMHTicketHeadNote1":
                                    // Head note 1, the first of three lines that work the same
                                    // way: the template text, or a system invoice memo when that
                                    // text is blank, printed with its own font and inverse
                                    // setting.
                                    ainfo.sItemName = "票头1";
                                    ainfo.sMemo = nameEn;

                                    // The value here is the template's own text, because any text
                                    // of two or more characters also counts as switched on. A
                                    // single "1" would make the value "1" itself, and a blank
                                    // value falls through to the system memo.
                                    ainfo.sItemValue = PrnReceipt.PMHTicketHeadNote1;
                                    if (string.IsNullOrWhiteSpace(ainfo.sItemValue))
                                    {
                                        ainfo.sItemValue = CommBusiness.systemParam.invoicememo1;
                                    }
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.TicketHeadNote1FontNo);
                                    //项目值显示长度
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    // No alignment is set for the head notes, unlike the centred
                                    // title and store name, so they keep the alignment PrnItemSet
                                    // starts with.
                                    ainfo.iSolid = int.Parse(PrnReceipt.HeadLine1Solid); //1反显 0正显        \
                                    ainfo.iOverWidth = 2;
                                    ainfo.iPrnSortNo = 3;
                                    break;
                                case "PMHTicketHeadNote2":
                                    // Head note 2. It differs from note 1 only in its text, its
                                    // fallback invoicememo2, its font and inverse settings, and
                                    // sort number 4.
                                    ainfo.sItemName = "票头2";
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = PrnReceipt.PMHTicketHeadNote2;
                                    if (string.IsNullOrWhiteSpace(ainfo.sItemValue))
                                    {
                                        ainfo.sItemValue = CommBusiness.systemParam.invoicememo2;
                                    }
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.TicketHeadNote2FontNo);
                                    //项目值显示长度
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.HeadLine2Solid); //1反显 0正显
                                    ainfo.iOverWidth = 2;
                                    ainfo.iPrnSortNo = 4;
                                    break;
                                case "PMHTicketHeadNote3":
                                    // Head note 3. It falls back to invoicememo3, uses its own
                                    // font and HeadLine3Solid, and takes sort number 5, the last
                                    // of the note lines.
                                    ainfo.sItemName = "票头3";
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = PrnReceipt.PMHTicketHeadNote3;
                                    if (string.IsNullOrWhiteSpace(ainfo.sItemValue))
                                    {
                                        ainfo.sItemValue = CommBusiness.systemParam.invoicememo3;
                                    }
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.TicketHeadNote3FontNo);
                                    //项目值显示长度
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.HeadLine3Solid); //1反显 0正显
                                    ainfo.iOverWidth = 2;
                                    ainfo.iPrnSortNo = 5;
                                    break;
                                case "PMHMachineNo":
                                    // Machine number label. The label is printed (iItemNamePrnYN
                                    // 1) and also copied into sUserDefStr, while the value is left
                                    // empty here. The PrnHeadEndSolid flag decides both inverse
                                    // printing and how much of the line the item takes.
                                    ainfo.sItemName = "机号";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    //收银机号
                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iPrnSortNo = 6;
                                    // A PrnHeadEndSolid of exactly "1" gives an inverse item that
                                    // spans the whole line and wraps. Any other value gives a
                                    // plain item that spans half the line and truncates. Integer
                                    // division rounds down: a 32-character line gives 16, a
                                    // 33-character line also gives 16, and Convert.ToInt32 of an
                                    // int leaves it unchanged.
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                        ainfo.iAutoWordrap = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                        ainfo.iItemWidth = Convert.ToInt32(int.Parse(PrnReceipt.PrnWordWidth) / 2);
                                        ainfo.iAutoWordrap = 0;
                                    }
                                    break;
                                case "PMHCashierNo":
                                    // Cashier label. It uses the same inverse and full-or-half
                                    // width rule as the machine number, but it also sets alignment
                                    // and keeps wrapping in both layouts.
                                    ainfo.sItemName = "收银员";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;


                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iPrnSortNo = 7;
                                    // In the inverse layout the cashier is full width and
                                    // left-aligned. In the plain layout it is half width,
                                    // right-aligned and still wraps, whereas the machine number in
                                    // that layout truncates and sets no alignment.
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                        ainfo.iAutoWordrap = 1;
                                        ainfo.iPrnAlign = 0;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                        ainfo.iItemWidth = Convert.ToInt32(int.Parse(PrnReceipt.PrnWordWidth) / 2);
                                        ainfo.iAutoWordrap = 1;
                                        ainfo.iPrnAlign = 1;
                                    }
                                    break;
                                case "PMHBillNo":
                                    // Bill number label. It is always full width, left-aligned and
                                    // wrapping, whatever PrnHeadEndSolid says, and only its
                                    // inverse setting follows that flag.
                                    ainfo.sItemName = "单号";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;


                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;
                                    ainfo.iPrnAlign = 0;
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iPrnSortNo = 8;
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    // The same inverse rule as the other label items: only the
                                    // exact string "1" turns inverse on, and "0", "true", an empty
                                    // string or null all give plain printing.
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMHTabHeadTitle":
                                    // Table header line. Its name is not in the always-included
                                    // set, so it appears only when its text is "1" or two or more
                                    // characters long. The value is that text as it stands, with
                                    // no system fallback.
                                    ainfo.sItemName = "列表头";
                                    ainfo.sMemo = nameEn;

                                    //表头
                                    ainfo.sItemValue = PrnReceipt.PMHTabHeadTitle;
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 1;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    // Font 8 and the full line width are fixed here rather than
                                    // read from the template or passed through GetItemLen, so
                                    // preview mode does not change this width.
                                    ainfo.iPrnFontNo = 8;
                                    ainfo.iPrnSortNo = 10;
                                    //项目值显示长度
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    break;
                                case "PMHHeadLine":
                                    //表头线以下为品名到合计
                                    //分隔线
                                    ainfo.sItemName = "列表头分隔线";
                                    ainfo.sMemo = nameEn;
                                    // The separator text is built by
                                    // StringExtensions.SubStringByCharRight from an empty string,
                                    // the line width minus two, and "-" as the character argument.
                                    // A 32-character line passes 30, while the item's own width
                                    // stays at the full 32.
                                    ainfo.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(PrnReceipt.PrnWordWidth) - 2, "-");

                                    ainfo.iAreaSort = 1;
                                    ainfo.iItemValueType = 0;
                                    ainfo.iItemNamePrnYN = 0;
                                    ainfo.iPrnFontNo = 8;
                                    ainfo.iPrnSortNo = 11;
                                    //项目值显示长度
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    break;
                            }
                            // Every case sets a label of at least two characters, so any property
                            // a case handles is added here. The store name is added before its
                            // mall-order companion, so the store name comes first in list order
                            // even though both carry sort number 2.
                            if (ainfo.sItemName.Length > 1)
                            {
                                list.Add(ainfo);
                            }
                            //商城订单添加流水号作参数
                            if (name == "PMHStoreName" && ainfo.sItemName.Length > 1)
                            {
                                // Mall-order serial item. It is filled whenever the store name is
                                // processed, with the fixed value "1" and the store name's font,
                                // width rule, inverse setting and centring, but it is added only
                                // when the send parameters ask for it.
                                ainfo2.sItemName = "商城订单流水号";
                                ainfo2.sMemo = nameEn;
                                ainfo2.sItemValue = "1";
                                //操做区域代码1头尾 2列表 3合计
                                ainfo2.iAreaSort = 1;

                                ainfo2.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                ainfo2.iItemNamePrnYN = 0; //列表名称打印否
                                ainfo2.iPrnFontNo = int.Parse(PrnReceipt.StoreNameFontNo);
                                //项目值显示长度
                                ainfo2.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo2.iPrnFontNo), bPreviewFlag);
                                ainfo2.iAutoWordrap = 1; //1自动换行 0自动截断
                                ainfo2.iSolid = int.Parse(PrnReceipt.StoreNameSolid); //1反显 0正显        \
                                // It shares sort number 2 with the store name, so only list order
                                // separates the two. Anything that orders items by iPrnSortNo
                                // alone sees them as equal.
                                ainfo2.iPrnSortNo = 2;
                                ainfo2.iPrnAlign = 2;
                                // PrnSendParam is dereferenced here with no null check. Because
                                // the store name always passes the on-test, area 1 needs a
                                // non-null PrnSendParam whenever the template has a PMHStoreName
                                // property.
                                if (PrnSendParam.PrnMallOrderFlag)
                                {
                                    list.Add(ainfo2);
                                }

                            }

                        }
                    }
                }
            }
            //处理明细区域项目
            if (iTmpAreaSort == 2)
            {
                // Detail area. Each PMM property that passes the on-test becomes one column of the
                // item lines. Unlike the header and totals, most column widths and sort numbers
                // here come from the template rather than from fixed numbers in code.
                foreach (PropertyInfo property in properties)
                {
                    if (property.Name.Contains("PMM"))
                    {
                        var ainfo = new PrnItemSet();
                        Object value = property.GetValue(PrnReceipt, null);
                        var name = property.Name;
                        var nameEn = name.Substring(3);
                        // No detail name skips the on-test, so a column is present only when its
                        // property is exactly "1" or holds a string of two or more characters. A
                        // "0" or blank property drops that column entirely.
                        if (Convert.ToString(value) == "1" || Convert.ToString(value).Length > 1)
                        {
                            switch (name)
                            {
                                case "PMMXuHao":
                                    // Sequence-number column. It has a fixed width of 3 and takes
                                    // its sort position from XuHaoSortNo. No alignment, wrap or
                                    // inverse is set, so those keep PrnItemSet's initial values.
                                    ainfo.sItemName = "序号";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 2;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iItemWidth = 3;
                                    // Detail sort numbers are parsed from the template, so the
                                    // column order is configurable. Two columns given the same
                                    // number are not separated here; they keep property-scan order
                                    // in the list.
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.XuHaoSortNo);
                                    break;
                                case "PMMProductName":
                                    // Product-name column, left-aligned, with an inverse setting
                                    // from NameSolid. Its width depends on whether the name is set
                                    // to take a line of its own.
                                    ainfo.sItemName = "品名";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 2;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnAlign = 0;
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.ProductNameSortNo);
                                    // With ProductNameLine exactly "1", the name takes the whole
                                    // line minus 3 and wraps, so a 32-character line gives 29. Any
                                    // other value uses ProductNameWidth, and iAutoWordrap is not
                                    // assigned, so it keeps PrnItemSet's initial value.
                                    if (PrnReceipt.ProductNameLine == "1")
                                    {
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth) - 3;
                                        ainfo.iAutoWordrap = 1;
                                    }
                                    else
                                    {
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.ProductNameWidth);
                                    }
                                    ainfo.iSolid = int.Parse(PrnReceipt.NameSolid); //1反显 0正显
                                    break;
                                case "PMMProductNums":
                                    // Quantity column. It is right-aligned and marked with value
                                    // type 1, the same code used for the price and amount columns,
                                    // so it is formatted like an amount. Its width, sort position,
                                    // wrap and inverse all come from the template.
                                    ainfo.sItemName = "数量";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 2;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnAlign = 1;
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.ProductNumsWidth);
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.ProductNumsSortNo);
                                    // The wrap flag is parsed straight from ProductNumsLine, so
                                    // any whole number stored there reaches iAutoWordrap
                                    // unchanged. Only 1 and 0 have the meanings noted beside it.
                                    ainfo.iAutoWordrap = int.Parse(PrnReceipt.ProductNumsLine); //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.NumsSolid); //1反显 0正显
                                    break;
                                case "PMMProductUnit":
                                    // Unit column. It has a fixed width of 2, a configurable sort
                                    // position and a wrap flag from ProductUnitLine. Like the
                                    // sequence column, it has no inverse or alignment setting.
                                    ainfo.sItemName = "单位";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";

                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 2;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iItemWidth = 2;
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.ProductUnitSortNo);
                                    ainfo.iAutoWordrap = int.Parse(PrnReceipt.ProductUnitLine); //1自动换行 0自动截断
                                    break;
                                case "PMMProductPrice":
                                    // Unit-price column: amount-typed, right-aligned, with width,
                                    // sort position, wrap flag and inverse setting (PriceSolid)
                                    // all parsed from the template.
                                    ainfo.sItemName = "单价";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 2;

                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iPrnAlign = 1;
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.ProductPriceWidth);
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.ProductPriceSortNo);
                                    ainfo.iAutoWordrap = int.Parse(PrnReceipt.ProductPriceLine); //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.PriceSolid); //1反显 0正显
                                    break;
                                case "PMMProductAmount":
                                    // Line-amount column. It follows the price column's pattern,
                                    // but its inverse setting comes from TotalSolid rather than a
                                    // setting of its own.
                                    ainfo.sItemName = "金额";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 2;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnAlign = 1;
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.ProductAmountWidth);
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.ProductAmountSortNo);
                                    ainfo.iAutoWordrap = int.Parse(PrnReceipt.ProductAmountLine); //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.TotalSolid); //1反显 0正显
                                    break;
                                case "PMMProductOrgPrice":
                                    // Original-price column. It is the only detail column that
                                    // copies its label into sUserDefStr, though the label itself
                                    // is not printed (iItemNamePrnYN 0). Its inverse setting comes
                                    // from ProductOrgPriceSolid.
                                    ainfo.sItemName = "原价";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 2;

                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnAlign = 1;
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.ProductOrgPriceWidth);
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.ProductOrgPriceSortNo);
                                    ainfo.iAutoWordrap = int.Parse(PrnReceipt.ProductOrgPriceLine); //1自动换行 0自动截断
                                    ainfo.iSolid = int.Parse(PrnReceipt.ProductOrgPriceSolid); //1反显 0正显
                                    break;
                                case "PMMProductBarCode":
                                    // Barcode column. It uses the same width rule as the product
                                    // name, driven by ProductBarCodeLine, with the same minus-3
                                    // example and the same untouched wrap flag in the fixed-width
                                    // case.
                                    ainfo.sItemName = "条码";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 2;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    if (PrnReceipt.ProductBarCodeLine == "1")
                                    {
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth) - 3;
                                        ainfo.iAutoWordrap = 1;
                                    }
                                    else
                                    {
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.ProductBarCodeWidth);
                                    }
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.ProductBarCodeSortNo);
                                    ainfo.iSolid = int.Parse(PrnReceipt.BarCodeSolid); //1反显 0正显
                                    break;
                                case "PMMAddAlignItem":
                                    // Alignment-item column. It uses the same
                                    // full-line-or-fixed-width rule driven by AddAlignItemLine and
                                    // AddAlignItemWidth, but no inverse or alignment is set.
                                    ainfo.sItemName = "对齐项目";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 2;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    if (PrnReceipt.AddAlignItemLine == "1")
                                    {
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth) - 3;
                                        ainfo.iAutoWordrap = 1;
                                    }
                                    else
                                    {
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.AddAlignItemWidth);
                                    }
                                    ainfo.iPrnSortNo = int.Parse(PrnReceipt.AddAlignItemSortNo);
                                    break;
                            }
                            // Each detail case sets a label of at least two characters, so every
                            // column that reaches a case is added. A PMM property outside the
                            // cases still goes through this check with the ainfo it was created
                            // with.
                            if (ainfo.sItemName.Length > 1)
                            {
                                list.Add(ainfo);
                            }
                        }
                    }
                }
            }
            //处理交款合计区域
            if (iTmpAreaSort == 3)
            { 
                // Totals and footer area. PME properties become the separator, the staff and
                // member lines, the totals, payment and time lines, and the three end notes. Their
                // sort numbers run from 1 to 27 and are fixed in code.
                foreach (PropertyInfo property in properties)
                {
                    if (property.Name.Contains("PME"))
                    {
                        var ainfo = new PrnItemSet();
                        Object value = property.GetValue(PrnReceipt, null);

                        var name = property.Name;
                        var nameEn = name.Substring(3);
                        // Only the three ticket end notes skip the on-test, so their system
                        // fallbacks can still fill them. Every other PME item needs "1" or a
                        // string of two or more characters, except member fields, which the else
                        // branch below can force in.
                        if (Convert.ToString(value) == "1" || Convert.ToString(value).Length > 1 || name.Contains("PMETicketEndNote"))
                        {
                            switch (name)
                            {
                                case "PMEEndLine":
                                    // Separator at the top of the totals area, with sort number 1.
                                    // It is built in the same way as the header separator (line
                                    // width minus two with "-"), but no font is set here.
                                    ainfo.sItemName = "表尾区分隔线";
                                    ainfo.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, int.Parse(PrnReceipt.PrnWordWidth) - 2, "-");
                                    ainfo.sMemo = nameEn;
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0;
                                    ainfo.iItemNamePrnYN = 0;
                                    ainfo.iAutoWordrap = 1;
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 1;
                                    break;
                                case "PMETradeAssistant":
                                    //销售人员,营业员
                                    ainfo.sItemName = "营业员";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 2;
                                    // As in the header, PrnHeadEndSolid decides inverse printing
                                    // for these label items, and only the exact string "1" turns
                                    // it on. One template flag therefore switches the header
                                    // labels and almost every totals item together.
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipCardNo":
                                    //会员卡号
                                    ainfo.sItemName = "会员卡号";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 3;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipName":
                                    //会员姓名
                                    ainfo.sItemName = "会员姓名";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 4;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipTel":
                                    //会员联系电话
                                    ainfo.sItemName = "会员电话";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 5;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipAddress":
                                    //会员地址
                                    ainfo.sItemName = "会员地址";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 6;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipCardYe":
                                    //会员余额
                                    ainfo.sItemName = "储卡余额";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 7;

                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }

                                    break;
                                case "PMEVipBCJiFen":
                                    //会员本次积分
                                    ainfo.sItemName = "本次积分";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 8;

                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipLJJiFen":
                                    //会员累计积分
                                    ainfo.sItemName = "累计积分";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;

                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 9;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipSaleTotal":
                                    //会员累计消费金额
                                    ainfo.sItemName = "会员累计消费金额";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 10;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipChange":
                                    //会员零钱
                                    ainfo.sItemName = "会员零钱";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 11;

                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipItemTimes":
                                    //会员付款明细
                                    ainfo.sItemName = "会员付款明细";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 12;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMETotalPackageNums":
                                    //总件数
                                    ainfo.sItemName = "总件数";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 13;
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMETotalNums":
                                    //总数量
                                    ainfo.sItemName = "总数量";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iPrnSortNo = 14;
                                    // Total quantity: inverse, full width and wrapping when
                                    // PrnHeadEndSolid is "1", otherwise plain, half width (16 on a
                                    // 32-character line) and truncated, like the machine number in
                                    // the header.
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                        ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                        ainfo.iItemWidth = Convert.ToInt32(int.Parse(PrnReceipt.PrnWordWidth) / 2);
                                        ainfo.iAutoWordrap = 0;
                                    }

                                    break;

                                case "PMETotalAmount":
                                    //合计
                                    ainfo.sItemName = "总金额";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    // Total amount: inverse, full width and left-aligned with the
                                    // flag on, otherwise half width, right-aligned and wrapping.
                                    // The sort number 15 is set after the branch, so both layouts
                                    // share it.
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                        ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                        ainfo.iPrnAlign = 0;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                        ainfo.iItemWidth = Convert.ToInt32(int.Parse(PrnReceipt.PrnWordWidth) / 2);
                                        ainfo.iAutoWordrap = 1;
                                        ainfo.iPrnAlign = 1;
                                    }
                                    ainfo.iPrnSortNo = 15;
                                    break;
                                case "PMEProductOrgAmount":
                                    //原价
                                    ainfo.sItemName = "原价";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    // Original total. With the flag on it is a full-width inverse
                                    // line. Otherwise it is a fixed 12 characters wide, and it
                                    // truncates instead of wrapping when the discount item is also
                                    // switched on, because the discount takes the remaining width
                                    // of the same line.
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                        ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                        ainfo.iItemWidth = 12;
                                        // Only the exact string "1" in PMETotalYh counts here. A
                                        // discount property switched on by longer text still makes
                                        // the discount item appear, but the original total then
                                        // keeps wrapping.
                                        if (PrnReceipt.PMETotalYh == "1")
                                        {
                                            ainfo.iAutoWordrap = 0;//带了优惠项目就不自动换行
                                        }
                                        else
                                        {
                                            ainfo.iAutoWordrap = 1;
                                        }
                                    }
                                    ainfo.iPrnSortNo = 16;
                                    break;

                                case "PMETotalYh":
                                    //优惠
                                    ainfo.sItemName = "优惠";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                        ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                        ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                        ainfo.iPrnAlign = 0;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                        // When PMEProductOrgAmount is exactly "1", the discount
                                        // gets the line width minus the original total's fixed 12.
                                        // On a 32-character line that is 12 plus 20, exactly one
                                        // line together. Otherwise the discount takes the full
                                        // line.
                                        if (PrnReceipt.PMEProductOrgAmount == "1")
                                        {
                                            ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth) - 12; //会员价优惠金额等付款信息还打印
                                        }
                                        else
                                        {
                                            ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth); //会员价优惠金额等付款信息还打印
                                        }
                                        ainfo.iAutoWordrap = 1;
                                        ainfo.iPrnAlign = 1;
                                    }
                                    ainfo.iPrnSortNo = 17;
                                    break;
                                case "PMEPayTypeInfo":
                                    //付款方式
                                    ainfo.sItemName = "付款方式";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 19;

                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipPayInfo":
                                    //会员付款信息
                                    ainfo.sItemName = "会员付款信息";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 20;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEMustPay":
                                    //应收金额
                                    ainfo.sItemName = "应收金额";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 18;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMERetPay":
                                    //找零
                                    ainfo.sItemName = "找零";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth) - 20;
                                    ainfo.iPrnAlign = 1;
                                    ainfo.iPrnSortNo = 21;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEWxTrade":
                                    //外部交易单号
                                    ainfo.sItemName = "支付单号";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnAlign = 0;
                                    ainfo.iPrnSortNo = 22;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMESettleTime":
                                    //日期
                                    ainfo.sItemName = "时间";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 23;
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEBillMemo":
                                    //备注
                                    ainfo.sItemName = "备注";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 24;
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMETicketEndNote1":
                                    // Ticket end note 1, the first of three footer lines. Each is
                                    // the template text, or a system ticket memo when that text is
                                    // blank, with its own font, a GetItemLen width and its own
                                    // inverse setting.
                                    ainfo.sItemName = "票尾1";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = PrnReceipt.PMETicketEndNote1;
                                    if (string.IsNullOrWhiteSpace(ainfo.sItemValue))
                                    {
                                        // Whitespace-only template text also counts as blank, so
                                        // it is replaced by systemParam.ticketmemo1. That memo is
                                        // used as it is, even when it is blank itself.
                                        ainfo.sItemValue = CommBusiness.systemParam.ticketmemo1;
                                    }

                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.TicketEndNote1FontNo);
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iOverWidth = 2;
                                    ainfo.iPrnSortNo = 25;
                                    ainfo.iSolid = int.Parse(PrnReceipt.EndLine1Solid); //1反显 0正显        \
                                    break;
                                case "PMETicketEndNote2":
                                    // End note 2. It mirrors note 1 with ticketmemo2 as its
                                    // fallback, its own font and inverse settings, and sort number
                                    // 26.
                                    ainfo.sItemName = "票尾2";
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = PrnReceipt.PMETicketEndNote2;
                                    if (string.IsNullOrWhiteSpace(ainfo.sItemValue))
                                    {
                                        ainfo.sItemValue = CommBusiness.systemParam.ticketmemo2;
                                    }

                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 3;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.TicketEndNote2FontNo);
                                    //项目值显示长度
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iOverWidth = 2;
                                    ainfo.iPrnSortNo = 26;
                                    ainfo.iSolid = int.Parse(PrnReceipt.EndLine2Solid); //1反显 0正显      
                                    break;
                                case "PMETicketEndNote3":
                                    // End note 3, the last item of the receipt at sort number 27,
                                    // with ticketmemo3 as its fallback.
                                    ainfo.sItemName = "票尾3";
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = PrnReceipt.PMETicketEndNote3;
                                    if (string.IsNullOrWhiteSpace(ainfo.sItemValue))
                                    {
                                        ainfo.sItemValue = CommBusiness.systemParam.ticketmemo3;
                                    }
                                    //操做区域代码1头尾 2列表 3合计
                                    ainfo.iAreaSort = 3;

                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iPrnFontNo = int.Parse(PrnReceipt.TicketEndNote3FontNo);
                                    //项目值显示长度
                                    ainfo.iItemWidth = GetItemLen(int.Parse(PrnReceipt.PrnWordWidth), Convert.ToInt32(ainfo.iPrnFontNo), bPreviewFlag);
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iOverWidth = 2;
                                    ainfo.iPrnSortNo = 27;
                                    ainfo.iSolid = int.Parse(PrnReceipt.EndLine3Solid); //1反显 0正显     
                                    break;
                            }
                            // As in the other areas, only items a case has labelled are added.
                            // Every totals case sets a label of two or more characters, so every
                            // recognised and switched-on PME property becomes exactly one item.
                            if (ainfo.sItemName.Length > 1)
                            {
                                list.Add(ainfo);
                            }
                        }
                        else if (PrnSendParam.TicketPrnVipInfo && name.Contains("Vip") && name.Contains("PME"))
                        {
                            // Reached for every PME property that is switched off.
                            // PrnSendParam.TicketPrnVipInfo is evaluated first, so a null
                            // PrnSendParam throws here on the first off property of any name. When
                            // member info is requested, off properties whose names contain Vip are
                            // added anyway, with the same layout as in the first switch.
                            switch (name)
                            {
                                // Member payment information gets sort number 19 in this branch,
                                // the number the payment-method line uses, while the first switch
                                // gives it 20. Its print position therefore depends on which
                                // branch produced it.
                                case "PMEVipPayInfo":
                                    //会员付款信息
                                    ainfo.sItemName = "会员付款信息";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 19;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipCardNo":
                                    //会员卡号
                                    ainfo.sItemName = "会员卡号";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;
                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 3;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipName":
                                    //会员姓名
                                    ainfo.sItemName = "会员姓名";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 4;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipTel":
                                    //会员联系电话
                                    ainfo.sItemName = "会员电话";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 5;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipAddress":
                                    //会员地址
                                    ainfo.sItemName = "会员地址";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 6;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipCardYe":
                                    //会员余额
                                    ainfo.sItemName = "储卡余额";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 7;

                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }

                                    break;
                                case "PMEVipBCJiFen":
                                    //会员本次积分
                                    ainfo.sItemName = "本次积分";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 8;

                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipLJJiFen":
                                    //会员累计积分
                                    ainfo.sItemName = "累计积分";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;

                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 9;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipSaleTotal":
                                    //会员累计消费金额
                                    ainfo.sItemName = "会员累计消费金额";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 10;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipChange":
                                    //会员零钱
                                    ainfo.sItemName = "会员零钱";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 1; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 1; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 11;

                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                                case "PMEVipItemTimes":
                                    //会员付款明细
                                    ainfo.sItemName = "会员付款明细";
                                    ainfo.sUserDefStr = ainfo.sItemName;
                                    ainfo.sMemo = nameEn;

                                    ainfo.sItemValue = "";
                                    ainfo.iAreaSort = 3;
                                    ainfo.iItemValueType = 0; //字段类型 1金额 0文字 2数字
                                    ainfo.iItemNamePrnYN = 0; //列表名称打印否
                                    ainfo.iAutoWordrap = 1; //1自动换行 0自动截断
                                    ainfo.iItemWidth = int.Parse(PrnReceipt.PrnWordWidth);
                                    ainfo.iPrnSortNo = 12;
                                    if (PrnReceipt.PrnHeadEndSolid == "1")
                                    {
                                        ainfo.iSolid = 1;
                                    }
                                    else
                                    {
                                        ainfo.iSolid = 0;
                                    }
                                    break;
                            }
                            // The same add check as the main branch. The else branch's cases cover
                            // every PME member name handled above, so each forced member property
                            // becomes one item.
                            if (ainfo.sItemName.Length > 1)
                            {
                                list.Add(ainfo);
                            }
                        }
                    }
                }
            }

            // The list is returned unsorted, in property-scan order, with at most one item per
            // property, plus the mall-order serial item in area 1.
            return list;
        }
    } 
}
