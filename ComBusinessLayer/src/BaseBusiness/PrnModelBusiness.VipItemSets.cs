/*
 * Builds the print-item settings for membership-operation receipts: one PrnItemSet per printed
 * element, in the order the items are added. GetVipParamItemSetList switches first on the area
 * number and then on the operation type, 1 to 13. Area 1 gets the store name, a title, member and
 * operation fields, and for some types a list header. Area 2 gets column definitions with empty
 * values. Area 3 gets one separator row. The method reads the static CommBusiness.systemParam and
 * OEMService.TicketTitle, and it can rewrite the passed member object's name, number and mobile
 * before anything is read from it.
 */
using ComBusinessLayer; 
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DBModels;
using Models.PrintModels; 
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ComBusinessLayer.BaseBusiness
{
    public partial class PrnModelBusiness : IPrnModelBusiness
    {
        #region 会员充值打印
        /// <summary>
        /// Returns the PrnItemSet rows for one area (iTmpAreaSort) of one operation
        /// (VipOperInfo.VipOperType). The result comes in three forms. It is null when either info
        /// object is null, or when a type has nothing in areas 2 or 3. It is an empty list when the
        /// area or type matches no case. Otherwise it is a filled list. PrnReceipt is not
        /// null-checked, so it must be present and carry a parsable PrnWordWidth. Area 1's list
        /// header and area 2's column widths are both derived from the same iPrnWord, so they line
        /// up only when both areas come from the same printer settings and operation type.
        /// </summary>
        private static List<PrnItemSet> GetVipParamItemSetList(PrinterParam PrnReceipt,
            PrnVipOperInfo VipOperInfo, MemberInfoModel VipMasterInfo, int iTmpAreaSort)
        {
            // Both info objects are needed before anything else runs. Area 1 reads VipMasterInfo,
            // and every branch reads VipOperInfo.VipOperType. Returning null here means callers
            // get null, not an empty list, for missing input. So any caller that iterates the
            // result has to test for null first.
            if (VipOperInfo == null || VipMasterInfo == null)
            {
                return null;
            }
            // When the system parameter VipPrivateProtect is the string "1", the member's name,
            // number and mobile are passed through CommBusiness.GetFormatString before any row
            // reads them. Any other value, including null, leaves them as they are. The check runs
            // on every call, whatever the area. Areas 2 and 3 print none of these three fields,
            // but the check still runs for them.
            if (CommBusiness.systemParam.VipPrivateProtect == "1")
            {
                // These assignments write back into the MemberInfoModel the caller passed in, not
                // into a copy. The caller sees the formatted values after the call returns. A
                // second call on the same object formats the already-formatted values again.
                VipMasterInfo.vipname = CommBusiness.GetFormatString(VipMasterInfo.vipname);
                VipMasterInfo.vipno = CommBusiness.GetFormatString(VipMasterInfo.vipno);
                VipMasterInfo.mobile = CommBusiness.GetFormatString(VipMasterInfo.mobile);
            }
            // Starts as an empty list, so any area or type combination that no case handles
            // returns an empty list. Only the explicit null assignments in areas 2 and 3, and the
            // guard at the top, produce null.
            List<PrnItemSet> tmpPrnParm = new List<PrnItemSet>();
            int iPrnWord = 32;
            // The usable print width in characters comes from the printer's PrnWordWidth string.
            // int.Parse throws if that string is null, empty or not an integer, and nothing here
            // catches it. Every width below is derived from this value. For example, at 32,
            // separators and list headers get width 32 and the first list column gets 32 - 17 =
            // 15.
            iPrnWord = int.Parse(PrnReceipt.PrnWordWidth);
            // The operation type picks which receipt layout is built in each area. Types outside 1
            // to 13 hit every default branch and return an empty list.
            int iOperType = VipOperInfo.VipOperType;
            // The single variable is reused for every row, but each row gets a fresh new
            // PrnItemSet() before its properties are set. The list holds references. Skipping the
            // new and only reassigning properties would leave every list entry pointing at one
            // object, holding the last row's values.
            PrnItemSet PrnTitles = null;
            // The area number splits a receipt into sections. Area 1 rows set iAreaSort = 1, area
            // 2 rows set 2, and the area 3 separator sets 3. The caller chooses the section by
            // this argument.
            switch (iTmpAreaSort)
            {
                // Area 1 builds labelled rows. Each row's sItemName is its caption with the
                // operation type appended, for example "店名" + "7" gives "店名7" for type 7. Within
                // area 1, no type uses sort number 4.
                case 1:
                    {
                        // Each operation type has its own block. The blocks share the store-name,
                        // title and separator rows and then differ in which member and operation
                        // fields they print.
                        switch (iOperType)
                        {
                            // Type 1 has a title reading 储值卡充值凭证. It prints card number, holder,
                            // the added and given money, the stored balance, payment type, date,
                            // operator, a closing separator and a memo row. Type 1 has no list
                            // header and returns null for areas 2 and 3.
                            case 1:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                // A 0 here marks rows whose sUserDefStr caption is empty: the
                                // store name, titles, separators and list headers. Labelled field
                                // rows set 1 and put their caption in sUserDefStr.
                                PrnTitles.iItemNamePrnYN = 0;
                                // The operation type is appended to the row name even though the
                                // row content does not depend on it. So the same caption becomes a
                                // distinct name per type, such as "店名1" and "店名2".
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // The store-name row's value comes from the static
                                // OEMService.TicketTitle, not from the member or operation
                                // objects. Every type's store-name row reads the same static
                                // value.
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                // Store-name and title rows use font number 12. Every other row in
                                // this method uses 9.
                                PrnTitles.iPrnFontNo = 12;
                                // Only type 1's store-name row sets iHeigtTimes to 2. The
                                // store-name rows of every other type leave it at the PrnItemSet
                                // default.
                                PrnTitles.iHeigtTimes = 2;
                                // Labelled and title rows take their width from GetItemLen, given
                                // the paper width and the row's font number. Separator and
                                // list-header rows instead use iPrnWord directly. iPrnFontNo was
                                // assigned just above, so the ?? 12 fallback never takes effect on
                                // these lines.
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                // Every row in this method sets iOverWidth to 2, in all areas and
                                // types.
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                // Store-name and title rows set iPrnAlign to 2. Labelled field
                                // rows and separators in area 1 leave it unset.
                                PrnTitles.iPrnAlign = 2;
                                tmpPrnParm.Add(PrnTitles);


                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // The title is a fixed literal per operation type. It is the only
                                // place in a block that names the kind of receipt, so a new
                                // operation type needs its own title literal here.
                                PrnTitles.sItemValue = "储值卡充值凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分割线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // The separator's value is built by
                                // StringExtensions.SubStringByCharRight from an empty string, the
                                // paper width and "-". Its content therefore scales with iPrnWord,
                                // and the row width is set to the same iPrnWord below.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                // Separators take the full paper width rather than a GetItemLen
                                // result, so they keep the same width as the list headers.
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                // Field rows set iItemNamePrnYN to 1 and carry their printed
                                // caption in sUserDefStr, here "卡 号". From type 3 on, the
                                // card-number caption is "会员卡号" instead.
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "卡 号";
                                // vipno is read after the privacy step at the top of the method.
                                // With VipPrivateProtect set to "1", this row gets the
                                // GetFormatString result, not the stored number.
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、持卡人
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "持卡人" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "持卡人";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //7、充值金额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "充值金额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "充值金额";
                                // The added amount is converted with the default ToString of its
                                // type. The number format is whatever that conversion gives for
                                // the current culture, with no explicit decimal pattern.
                                PrnTitles.sItemValue = VipOperInfo.VipOperAddMoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、赠送金额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "赠送金额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "赠送金额";
                                // Type 1 prints the given amount beside the added amount. Both
                                // come from the operation record, while the balance below comes
                                // from the member record.
                                PrnTitles.sItemValue = VipOperInfo.VipOperSendMoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //9、储值余额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 9;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "储值余额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "储值余额";
                                // The balance is read from the member record (nowmoney), not
                                // computed from the added and given amounts. The receipt shows
                                // whatever the caller's VipMasterInfo holds at call time.
                                PrnTitles.sItemValue = VipMasterInfo.nowmoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //10、付款方式
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 10;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "付款方式" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "付款方式";
                                // The payment type is a string copied as is. A null VipOperPayType
                                // leaves sItemValue null.
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayType;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //11、日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作日期";
                                // The time string is assigned directly, without ToString. A null
                                // time passes through as null here, unlike types 10 to 13, which
                                // call VipOperTime.ToString().
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                // The operator name comes from the operation record, not the
                                // member record. Every type's operator row reads the same
                                // property.
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                // This closing separator takes sort number 13 and shares the name
                                // "分割线一1" with the opening separator. The two rows differ only by
                                // sort number.
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分割线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //14、备注
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 14;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "备注" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "备注";
                                // The memo is the last row in type 1 and is printed below the
                                // closing separator. No other type prints VipAddMemo.
                                PrnTitles.sItemValue = VipOperInfo.VipAddMemo;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                // Leaving the inner switch jumps to the outer area-1 break. The
                                // list is returned as filled.
                                break;
                            // Type 2 has a title reading 会员冲减积分凭证. Money rows are replaced by the
                            // points taken off (VipOperDecFen) and the member's current points. It
                            // has no payment-type row and no list header, and it returns null for
                            // areas 2 and 3.
                            case 2:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                PrnTitles.iPrnAlign = 2;
                                tmpPrnParm.Add(PrnTitles);


                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Only the title literal and the field rows below distinguish type
                                // 2 from type 1. The store-name and separator rows are set up the
                                // same way.
                                PrnTitles.sItemValue = "会员冲减积分凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分割线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "卡 号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、持卡人
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "持卡人" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "持卡人";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //7、冲减积分
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "冲减积分" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "冲减积分";
                                // The points removed come from VipOperDecFen on the operation
                                // record. Type 7 reuses the same property for its points-used row.
                                PrnTitles.sItemValue = VipOperInfo.VipOperDecFen.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、当前积分
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "当前积分" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "当前积分";
                                // Current points are read from the member record (nowpoint), not
                                // computed from the points removed. Types 12 and 13 print the same
                                // property under the caption 剩余积分.
                                PrnTitles.sItemValue = VipMasterInfo.nowpoint.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //8、操作日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                // In type 2 the date row takes sort number 9 and the operator 10,
                                // so the closing separator gets 11.
                                PrnTitles.iPrnSortNo = 9;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作日期";
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //10、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 10;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //11、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分割线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                // Type 2 ends with this separator in area 1, because areas 2 and 3
                                // return null for it.
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 3 has a title reading 会员次卡发行凭证. It adds a phone row, the issue
                            // time, payment type and paid amount. It ends area 1 with a list
                            // header whose columns line up with the three column definitions that
                            // area 2 returns for types 3 and 4.
                            case 3:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = "会员次卡发行凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分割线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                // From type 3 on, the card-number caption is "会员卡号" and the name
                                // caption is "会员姓名". Type 7 still uses "持 卡 人" for the name.
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、联系电话
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "联系电话" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "联系电话";
                                // mobile goes through a null-conditional ToString, so a null
                                // mobile passes through as null, like vipno and vipname. The same
                                // call appears on the phone row of types 4, 5, 6, 8 and 9.
                                PrnTitles.sItemValue = VipMasterInfo.mobile?.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、发卡时间
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "发卡时间" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "发卡时间";
                                // In type 3 the 发卡时间 row takes the operation time. Types 4, 6 and
                                // 9 print the member's usedate under the caption 发行日期 instead.
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //10、付款方式
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                // Payment type takes sort 9 and the paid amount sort 10, so the
                                // money follows the payment method in sort order as well as in
                                // list order.
                                PrnTitles.iPrnSortNo = 9;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "付款方式" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "付款方式";
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayType;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //9、支付金额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 10;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "收款金额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "收款金额";
                                // The paid amount comes from VipOperPayMoney. Types 3 to 6 print
                                // it under 收款金额, while type 1 shows the added and given amounts
                                // instead.
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayMoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                // The list header is the last area-1 row for type 3. It is set to
                                // sort 12, right after the operator row at 11, with no separator
                                // between them.
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // The header text is three padded captions whose widths add up to
                                // the paper width: iPrnWord - 17, then 8, then 9. At iPrnWord 32
                                // that is 15 + 8 + 9 = 32, and at 48 it is 31 + 8 + 9 = 48. Area 2
                                // for types 3 and 4 uses the same three widths, so each caption
                                // sits above its column. The first width has room only when
                                // iPrnWord is above 17.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("项目名称", iPrnWord - 17, " ")
                                    + StringExtensions.SubStringByCharLeft("消费次数", 8, " ")
                                    + StringExtensions.SubStringByCharLeft("剩余次数", 9, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 4 has a title reading 会员次卡退卡凭证. It uses the same row set and
                            // list header as type 3 and shares its area-2 columns, but it dates
                            // the receipt from the member's usedate rather than the operation
                            // time.
                            case 4:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Only this title literal and the date source separate type 4 from
                                // type 3. Both types also fall into the same area-2 and area-3
                                // cases.
                                PrnTitles.sItemValue = "会员次卡退卡凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分割线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、联系电话
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "联系电话" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "联系电话";
                                PrnTitles.sItemValue = VipMasterInfo.mobile?.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、发卡时间
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "发行日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "发行日期";
                                // usedate is converted with its own ToString. The printed date
                                // format depends on that type's default conversion, not on the
                                // VipOperTime string that type 3 prints.
                                PrnTitles.sItemValue = VipMasterInfo.usedate.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //10、付款方式
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 9;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "付款方式" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "付款方式";
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayType;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //9、支付金额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 10;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "收款金额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "收款金额";
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayMoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //13、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Same three-part header as type 3: iPrnWord - 17, 8 and 9
                                // characters. It matches the widths area 2 returns for type 4.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("项目名称", iPrnWord - 17, " ")
                                    + StringExtensions.SubStringByCharLeft("消费次数", 8, " ")
                                    + StringExtensions.SubStringByCharLeft("剩余次数", 9, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 5 has a title reading 会员发行凭证. It carries the same fields as
                            // type 3 but ends area 1 with a separator instead of a list header,
                            // and it returns null for areas 2 and 3.
                            case 5:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = "会员发行凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                // From type 5 on, separator row names use "分隔线一" plus the type,
                                // while types 1 to 4 use "分割线一". Name-based lookups for separators
                                // must use the spelling of the type in question.
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、联系电话
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "联系电话" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "联系电话";
                                PrnTitles.sItemValue = VipMasterInfo.mobile?.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、发卡时间
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "发行日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "发行日期";
                                PrnTitles.sItemValue = VipMasterInfo.usedate.ToString();
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //10、付款方式
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 9;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "付款方式" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "付款方式";
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayType;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //9、支付金额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 10;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "收款金额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "收款金额";
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayMoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                // This separator closes type 5's receipt in area 1. Area 3 returns
                                // null for type 5, so no second separator follows it.
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 6 has a title reading 会员退卡凭证. Its fields match type 5, except
                            // that the date row prints the member's usedate. Like type 5, it
                            // closes with a separator and returns null for areas 2 and 3.
                            case 6:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Only this title and the date row differ from type 5. Sort
                                // numbers run the same, 1 to 3 and then 5 to 12.
                                PrnTitles.sItemValue = "会员退卡凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、联系电话
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "联系电话" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "联系电话";
                                PrnTitles.sItemValue = VipMasterInfo.mobile?.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、发卡时间
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "发行日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "发行日期";
                                // usedate is read from the member record through its own ToString,
                                // so the printed date follows that type's default format.
                                PrnTitles.sItemValue = VipMasterInfo.usedate.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //10、付款方式
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 9;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "付款方式" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "付款方式";
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayType;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //9、支付金额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 10;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "收款金额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "收款金额";
                                PrnTitles.sItemValue = VipOperInfo.VipOperPayMoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 7 has a title reading 会员积分兑换储值凭证. It prints the points used,
                            // the stored value they were exchanged for and the resulting balance.
                            // It ends with a separator at sort 13 and returns null for areas 2 and
                            // 3.
                            case 7:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = "会员积分兑换储值凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、持卡人
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "持卡人" + iOperType.ToString();
                                // The holder caption here is spaced as "持 卡 人", unlike the "持卡人"
                                // caption of type 1.
                                PrnTitles.sUserDefStr = "持 卡 人";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //7、积分
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = " 使用积分" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "使用积分";
                                // The points spent reuse VipOperDecFen, the same property type 2
                                // prints as points removed.
                                PrnTitles.sItemValue = VipOperInfo.VipOperDecFen.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、兑换储值
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "兑换储值" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "兑换储值";
                                // The exchanged stored value comes from VipOperChangeYe. No other
                                // type prints this property.
                                PrnTitles.sItemValue = VipOperInfo.VipOperChangeYe.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //9、储值余额
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 9;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "储值余额" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "储值余额";
                                // As in type 1, the balance is the member's nowmoney at call time.
                                // It is not derived from the exchanged value above.
                                PrnTitles.sItemValue = VipMasterInfo.nowmoney.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //10、操作日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 10;
                                PrnTitles.iItemNamePrnYN = 1;
                                // The operation time is captioned 充值日期 in this type, though it is
                                // the same VipOperTime that other types print as 操作日期 or 消费时间.
                                PrnTitles.sItemName = "充值日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "充值日期";
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //11、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 8 has a title reading 会员次卡消费凭证. It adds the member class and
                            // consumption time. It ends area 1 with a separator and a list header
                            // whose widths match area 2's first three columns for type 8.
                            case 8:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Type 8 shares its three-column header widths with types 3, 4 and
                                // 9. Only the middle caption changes, to 本次消费.
                                PrnTitles.sItemValue = "会员次卡消费凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员分类
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员分类" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员分类";
                                // typename is printed only in type 8. It is not passed through the
                                // privacy formatting at the top of the method.
                                PrnTitles.sItemValue = VipMasterInfo.typename;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、联系电话
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "联系电话" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "联系电话";
                                PrnTitles.sItemValue = VipMasterInfo.mobile?.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //10、操作日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                // Consumption time is the operation time string, assigned without
                                // ToString, so null passes through as null.
                                PrnTitles.sItemName = "消费时间" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "消费时间";
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                // Types 8 to 13 place a separator at sort 12 between the operator
                                // and the list header. Types 3 and 4 put the header directly after
                                // the operator.
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //14、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Three padded captions of iPrnWord - 17, 8 and 9 characters. At
                                // width 32 that gives 15 + 8 + 9. Area 2 for type 8 defines
                                // columns with these same three widths, followed by a full-width
                                // validity row.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("项目名称", iPrnWord - 17, " ")
                                    + StringExtensions.SubStringByCharLeft("本次消费", 8, " ")
                                    + StringExtensions.SubStringByCharLeft("剩余次数", 9, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 9 has a title reading 会员次卡退货凭证. It mirrors type 8, minus the
                            // member class and consumption time and plus the member's usedate. Its
                            // header and area-2 columns differ from type 8 only in the middle
                            // caption, 本次退货.
                            case 9:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Apart from this title, type 9's rows follow type 8's order with
                                // sort numbers 1 to 3, 5 to 8 and 11 to 13.
                                PrnTitles.sItemValue = "会员次卡退货凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、联系电话
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "联系电话" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "联系电话";
                                PrnTitles.sItemValue = VipMasterInfo.mobile?.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、发卡时间
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "发行日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "发行日期";
                                // The issue date here is the member's usedate. The operation time
                                // is not printed for type 9.
                                PrnTitles.sItemValue = VipMasterInfo.usedate.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //14、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // The widths are iPrnWord - 17, 8 and 9 again. The middle caption
                                // 本次退货 matches the second column area 2 defines for type 9.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("项目名称", iPrnWord - 17, " ")
                                    + StringExtensions.SubStringByCharLeft("本次退货", 8, " ")
                                    + StringExtensions.SubStringByCharLeft("剩余次数", 9, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 10 has a title reading 会员存货凭证. It prints only card, name, date
                            // and operator before the list header. The header caption "品名/条码" sits
                            // above area 2's barcode, deposited-quantity and remaining-quantity
                            // columns.
                            case 10:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // The title differs from type 11, but the rows in area 1 follow
                                // the same layout and sort numbers.
                                PrnTitles.sItemValue = "会员存货凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、操作日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作日期";
                                // From type 10 on, the date row calls ToString on VipOperTime. A
                                // null time raises a NullReferenceException here instead of
                                // passing through as null, as it does in types 1 to 9.
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //14、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // The header widths are iPrnWord - 17, 8 and 9. In area 2, type 10
                                // first defines a full-width 品名 row, then barcode, deposited
                                // quantity and remaining quantity at those same three widths. At
                                // 32 the second line is 15 + 8 + 9.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("品名/条码", iPrnWord - 17, " ")
                                    + StringExtensions.SubStringByCharLeft("本次存货", 8, " ")
                                    + StringExtensions.SubStringByCharLeft("剩余数量", 9, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 11 has a title reading 会员取货凭证. It mirrors type 10, with the
                            // middle caption 本次取货, and shares its area-2 column shape and its
                            // area-3 separator.
                            case 11:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Only this title and the header's middle caption differ from type
                                // 10.
                                PrnTitles.sItemValue = "会员取货凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、操作日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作日期";
                                // VipOperTime.ToString() is called directly, so the operation time
                                // must be non-null for type 11.
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //14、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Same three widths as type 10. The middle caption 本次取货 matches
                                // area 2's third column name for type 11.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("品名/条码", iPrnWord - 17, " ")
                                    + StringExtensions.SubStringByCharLeft("本次取货", 8, " ")
                                    + StringExtensions.SubStringByCharLeft("剩余数量", 9, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                break;
                            // Type 12 has a title reading 会员积分兑换商品凭证. It prints the remaining
                            // points and ends with a two-caption header. Area 2 for type 12 splits
                            // the left header column into name and barcode columns.
                            case 12:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Types 12 and 13 are the only ones whose list header has two
                                // parts rather than three.
                                PrnTitles.sItemValue = "会员积分兑换商品凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、积分
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "剩余积分" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "剩余积分";
                                // Remaining points are the member's nowpoint at call time,
                                // captioned 剩余积分.
                                PrnTitles.sItemValue = VipMasterInfo.nowpoint.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、操作日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作日期";
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);


                                //12、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //14、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Two captions of iPrnWord - 8 and 8 characters. At 32 that is 24
                                // + 8. Area 2 uses iPrnWord - 21 plus 13 for name and barcode, and
                                // 11 + 13 = 24 fills the first header caption, so 消耗积分 sits over
                                // the 8-wide third column.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("兑换商品", iPrnWord - 8, " ")
                                    + StringExtensions.SubStringByCharLeft("消耗积分", 8, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 13 has a title reading 会员线上兑换取货凭证. It matches type 12's rows
                            // and two-part header, with the captions 取货商品 and 取货数量. No case in
                            // area 3 handles it, so area 3 returns an empty list for it.
                            case 13:
                                //1、店名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "店名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = OEMService.TicketTitle;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //2、抬头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "抬头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Apart from this title and the header captions, type 13's area-1
                                // rows match type 12's, sort numbers included.
                                PrnTitles.sItemValue = "会员线上兑换取货凭证";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 12;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //3、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //5、卡号
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 5;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "卡号" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员卡号";
                                PrnTitles.sItemValue = VipMasterInfo.vipno;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //6、会员姓名
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 6;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "会员姓名" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "会员姓名";
                                PrnTitles.sItemValue = VipMasterInfo.vipname;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、积分
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 7;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "剩余积分" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "剩余积分";
                                // Like type 12, this prints the member's nowpoint, not a points
                                // change from the operation record.
                                PrnTitles.sItemValue = VipMasterInfo.nowpoint.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                //8、操作日期
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 8;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作日期" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作日期";
                                // VipOperTime.ToString() again requires a non-null operation time.
                                PrnTitles.sItemValue = VipOperInfo.VipOperTime.ToString();
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //11、操作员
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 11;
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "操作员" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "操作员";
                                PrnTitles.sItemValue = VipOperInfo.VipOperUser;
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = GetItemLen(iPrnWord, PrnTitles.iPrnFontNo ?? 12, false);
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //12、分割线
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iPrnSortNo = 12;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                //13、列表头
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.iPrnSortNo = 13;
                                PrnTitles.sItemName = "列表头" + iOperType.ToString();
                                PrnTitles.sUserDefStr = "";
                                // Widths are iPrnWord - 8 and 8, as in type 12. Area 2 for type 13
                                // defines name (iPrnWord - 21), barcode (13) and quantity (8), and
                                // the first two fill the first caption.
                                PrnTitles.sItemValue = StringExtensions.SubStringByCharRight("取货商品", iPrnWord - 8, " ")
                                    + StringExtensions.SubStringByCharLeft("取货数量", 8, " ");
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Operation types outside 1 to 13 add nothing in area 1, so the empty
                            // list created at the top is returned.
                            default:
                                break;
                        }

                        break;
                    }
                // Area 2 returns column definitions, not printed values. Every row here has an
                // empty sItemValue and a caption-free name without the type suffix. They describe
                // the width, alignment and wrapping of each detail column.
                case 2:
                    {
                        switch (iOperType)
                        {
                            // Types 1 and 2 have no detail list. Setting the list to null makes
                            // the method return null for area 2, not an empty list.
                            case 1:
                            case 2:
                                tmpPrnParm = null;
                                break;
                            // Types 3 and 4 share three columns whose widths, iPrnWord - 17, 8 and
                            // 9, match the list header built for them in area 1.
                            case 3:
                            case 4:
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "项目名称";
                                PrnTitles.sUserDefStr = "项目名称";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                // The first column takes what is left after the 8- and 9-wide
                                // count columns, so the three widths always add up to iPrnWord. At
                                // 32 it is 15.
                                PrnTitles.iItemWidth = iPrnWord - 17;
                                PrnTitles.iOverWidth = 2;
                                // In each detail row, the earlier columns set iAutoWordrap to 0
                                // and only the last column sets it to 1.
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "消费次数";
                                PrnTitles.sUserDefStr = "消费次数";
                                PrnTitles.sItemValue = "";
                                // Count columns set iItemValueType to 1 and iPrnAlign to 1. The
                                // name column leaves the value type at 0 and does not set
                                // alignment.
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 8;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                PrnTitles.iPrnAlign = 1;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "剩余次数";
                                PrnTitles.sUserDefStr = "剩余次数";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                // The last column is 9 wide, one more than the middle 8, matching
                                // the 9-wide caption in the area-1 header.
                                PrnTitles.iItemWidth = 9;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                PrnTitles.iPrnAlign = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Types 5, 6 and 7 print no detail list, so area 2 returns null for
                            // them, as for types 1 and 2.
                            case 5:
                            case 6:
                            case 7:
                                tmpPrnParm = null;
                                break;
                            // Type 8 repeats the three columns of types 3 and 4 with the middle
                            // one named 本次消费. It then adds a fourth, full-width labelled validity
                            // row.
                            case 8:
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "项目名称";
                                PrnTitles.sUserDefStr = "项目名称";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord - 17;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "本次消费";
                                PrnTitles.sUserDefStr = "本次消费";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 8;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "剩余次数";
                                PrnTitles.sUserDefStr = "剩余次数";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 9;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 4;
                                // Unlike the other detail columns, this validity row sets
                                // iItemNamePrnYN to 1. It sits alone at width iPrnWord after the
                                // 15 + 8 + 9 style row above it.
                                PrnTitles.iItemNamePrnYN = 1;
                                PrnTitles.sItemName = "有效期";
                                PrnTitles.sUserDefStr = "有效期";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 9 uses the same three widths as type 8, with the middle column
                            // named 本次退货 and no validity row.
                            case 9:
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "项目名称";
                                PrnTitles.sUserDefStr = "项目名称";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord - 17;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "本次退货";
                                PrnTitles.sUserDefStr = "本次退货";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 8;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "剩余次数";
                                PrnTitles.sUserDefStr = "剩余次数";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 9;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 10 defines a full-width product-name row followed by three
                            // columns of iPrnWord - 17, 8 and 9. These are the widths of the
                            // "品名/条码" list header.
                            case 10:
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "品名";
                                PrnTitles.sUserDefStr = "品名";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                // The product name spans the whole width and sets wrapping to 1,
                                // like the last column of a row. The barcode column that follows
                                // starts the three-column part.
                                PrnTitles.iAutoWordrap = 1;
                                PrnTitles.iOverWidth = 2;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "条码";
                                PrnTitles.sUserDefStr = "条码";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                // The barcode column has the same width as the first header
                                // caption, iPrnWord - 17, so it sits under "品名/条码".
                                PrnTitles.iItemWidth = iPrnWord - 17;
                                PrnTitles.iAutoWordrap = 0;
                                PrnTitles.iOverWidth = 2;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "本次存货";
                                PrnTitles.sUserDefStr = "本次存货";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                // The deposited and remaining quantities reuse the 8 and 9 widths
                                // of the header's second and third captions.
                                PrnTitles.iItemWidth = 8;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 4;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "剩余数量";
                                PrnTitles.sUserDefStr = "剩余数量";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 9;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 11 copies type 10's four column definitions and renames the
                            // deposited quantity to 本次取货.
                            case 11:
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "品名";
                                PrnTitles.sUserDefStr = "品名";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "条码";
                                PrnTitles.sUserDefStr = "条码";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord - 17;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "本次取货";
                                PrnTitles.sUserDefStr = "本次取货";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 8;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 4;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "剩余数量";
                                PrnTitles.sUserDefStr = "剩余数量";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 9;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 12 splits the width into name iPrnWord - 21, barcode 13 and
                            // points 8. At 32 that is 11 + 13 + 8 = 32. The name column only has
                            // room when iPrnWord is above 21.
                            case 12:
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "品名";
                                PrnTitles.sUserDefStr = "品名";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord - 21;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "条码";
                                PrnTitles.sUserDefStr = "条码";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                // The barcode width is fixed at 13 whatever the paper width. Only
                                // the name column shrinks or grows with iPrnWord.
                                PrnTitles.iItemWidth = 13;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "消耗积分";
                                PrnTitles.sUserDefStr = "消耗积分";
                                PrnTitles.sItemValue = "";
                                // The points column is the row's last column, so it carries value
                                // type 1, alignment 1 and wrapping 1.
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 8;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Type 13 uses the same widths as type 12: iPrnWord - 21, 13 and 8.
                            case 13:
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 1;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "品名";
                                PrnTitles.sUserDefStr = "品名";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = iPrnWord - 21;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);

                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 2;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "条码";
                                PrnTitles.sUserDefStr = "条码";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 0;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 13;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iAutoWordrap = 0;
                                tmpPrnParm.Add(PrnTitles);
                                // The quantity column is 8 wide, to match the 8-wide 取货数量 caption
                                // of type 13's area-1 header.
                                PrnTitles = new PrnItemSet();
                                PrnTitles.iAreaSort = 2;
                                PrnTitles.iPrnSortNo = 3;
                                PrnTitles.iItemNamePrnYN = 0;
                                PrnTitles.sItemName = "兑换数量";
                                PrnTitles.sUserDefStr = "兑换数量";
                                PrnTitles.sItemValue = "";
                                PrnTitles.iItemValueType = 1;
                                PrnTitles.iPrnFontNo = 9;
                                PrnTitles.iItemWidth = 8;
                                PrnTitles.iOverWidth = 2;
                                PrnTitles.iPrnAlign = 1;
                                PrnTitles.iAutoWordrap = 1;
                                tmpPrnParm.Add(PrnTitles);
                                break;
                            // Types outside 1 to 13 add no columns, so area 2 returns the empty
                            // list for them.
                            default:
                                break;
                        }
                        break;
                    }
                // Area 3 holds at most one row: a closing separator for the types that end with a
                // detail list.
                case 3:
                    switch (iOperType)
                    {
                        // Types 1 and 2 end their receipt in area 1, so area 3 returns null for
                        // them.
                        case 1:
                        case 2:
                            tmpPrnParm = null;
                            break;
                        // The types that print a list header in area 1 share one closing separator
                        // here. Type 13 also prints a list header but is not in this group.
                        case 3:
                        case 4:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                            //分割线
                            PrnTitles = new PrnItemSet();
                            // This separator sets iAreaSort to 3 and sort number 1, and its name
                            // uses the "分隔线一" spelling for every type, including 3 and 4.
                            PrnTitles.iAreaSort = 3;
                            PrnTitles.iPrnSortNo = 1;
                            PrnTitles.iItemNamePrnYN = 0;
                            PrnTitles.sItemName = "分隔线一" + iOperType.ToString();
                            PrnTitles.sUserDefStr = "";
                            PrnTitles.sItemValue = StringExtensions.SubStringByCharRight(string.Empty, iPrnWord, "-");
                            PrnTitles.iItemValueType = 0;
                            PrnTitles.iPrnFontNo = 9;
                            PrnTitles.iItemWidth = iPrnWord;
                            PrnTitles.iOverWidth = 2;
                            PrnTitles.iAutoWordrap = 1;
                            tmpPrnParm.Add(PrnTitles);
                            break;
                        // Types 5 and 6 already close area 1 with their own separator, so area 3
                        // returns null.
                        case 5:
                        case 6:
                            tmpPrnParm = null;
                            break;
                        // Type 7 also closes area 1 with a separator, so area 3 returns null here
                        // as well.
                        case 7:
                            tmpPrnParm = null;
                            break;
                        // Type 13 and any type outside 1 to 13 reach this branch, so area 3
                        // returns an empty list rather than null for them.
                        default:
                            break;
                    }
                    break;
                // Area numbers other than 1, 2 and 3 build nothing and return the empty list.
                default:
                    break;
            }
            // The list order is the order rows were added. Each row also carries iAreaSort and
            // iPrnSortNo, so callers can order them by those fields instead.
            return tmpPrnParm;
        }
        #endregion
    }
}
