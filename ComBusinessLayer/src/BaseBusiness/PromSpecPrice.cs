/*
 * Prices one sale line against the special-price promotions in force now, and for limited or
 * grouped offers it reshapes the bill's lines to match. The constructor stores the member and the
 * bill's detail list, then calls LoadProm. GetResult joins promotion masters with their details
 * and filters them by date, time, weekday, customer scope and item match. It ranks the surviving
 * rows and keeps the first one. That row's bill type picks one of three paths: a plain or limited
 * special price, quantity tiers, or grouped points-deduction pricing. The private helpers total
 * quantities over DetailList by product, category code or brand, split by specpriceflag, and those
 * totals drive the limits, tiers and grouping checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using System.Collections.ObjectModel;
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 特价促销
    /// </summary>
    public class PromSpecPrice : PromSuper
    {
        /// <summary>
        /// Member and DetailList are assigned before LoadProm is called. The quantity helpers below
        /// all read DetailList, so the list passed here is the one whose quantities count toward
        /// limits, tiers and groups.
        /// </summary>
        public PromSpecPrice(MemberInfoModel member,List<t_sale_detail_Model> list)
        {
            this.Member = member;
            this.DetailList = list;
            this.LoadProm();
        }

        /// <summary>
        /// The early exits return {resultFlag, price}; otherwise the result is {resultFlag, price,
        /// discount, item type, promotion product code}, so callers must check the length before
        /// reading past index 1. A resultFlag of 0 means the line's own price applies. A
        /// checkOnlyBillType above zero limits pricing to that one bill type. The detail and
        /// ReDetailList can be changed in place: limited offers shorten detail.qty and append an
        /// overflow line, and the recalculation path rewrites prices and flags on ReDetailList
        /// lines.
        /// </summary>
        public override object[] GetResult(t_sale_detail_Model detail,int checkOnlyBillType=0, bool recalulate = false,ObservableCollection<t_sale_detail_Model> ReDetailList= null)
        {
            //recalulate 是否重新计算(指同一模块 先去其他模块>前台最低价的明细 如果设置特价不是最低价 则 设置最低价)
            //resultFlag  0-不计算 1-特价 2-限量特价 3-按数量特价 5-积分抵扣特价
            int resultFlag = 0;
            // actPrice and disPrice start as the line's current price and discount, so any branch
            // that applies no promotion returns them unchanged.
            decimal actPrice = detail.rrprice;//实际价格
            decimal disPrice = detail.discount;
            // With no promotions loaded, the price is returned untouched in a two-element array.
            if (!HasProm()) return new object[] { resultFlag, actPrice };
            
            // typecode is the category code looked up from the line's typeid. Category rows match
            // when it starts with the row's productcode, so a row coded 01 also covers a line
            // whose code is 0102.
            string typecode = GetTypeCode(detail.typeid);//商品分类编码            
            // A row is kept only if it is active now: the date falls within startdate..enddate
            // inclusive, the time within newstarttime..newendtime, today's weekday is in
            // effectday, and the bill type is 1, 3 or 4. salebound 1 passes with no member test;
            // salebound 0 needs the member type to equal PromVipTypeID, or a viptypeid of "0" with
            // any member present. The item test is the same productid for itemtype 0, a code
            // prefix for 1, productname equal to the line's brand for 2, and every line for 3.
            var query = from pmaster in PromMaster
                        join pdetail in PromDetail
                        on pmaster.billid equals pdetail.mbillid
                        where CurrentPromDate >= pmaster.startdate && CurrentPromDate <= pmaster.enddate
                        && CurrentPromTime >= pmaster.newstarttime && CurrentPromTime <= pmaster.newendtime && pmaster.effectday.Contains(CurrentWeek)
                        &&(pmaster.billtype == 1 || pmaster.billtype == 3 || pmaster.billtype == 4)
                        && (pmaster.salebound == 1 || (pmaster.salebound == 0 && (pmaster.viptypeid == PromVipTypeID || (pmaster.viptypeid == "0" && HasMember))))
                        && (pmaster.itemtype == 0 && pdetail.productid == detail.productid || pmaster.itemtype == 1 && typecode.StartsWith(pdetail.productcode) || pmaster.itemtype == 2 && pdetail.productname == detail.brand || pmaster.itemtype == 3)
                        select new { pmaster.billtype, pmaster.salebound, pmaster.itemtype, pmaster.updatetime,pmaster.createtime, pdetail.dcprice, pdetail.beginnum, pdetail.limitnum, pdetail.discount, pdetail.productcode, pdetail.productname, pdetail.productid };

            // Rows are ranked by lowest discount first, then lower itemtype, then lower salebound,
            // then newest updatetime. Because the loop below keeps only the first row, a 70
            // discount beats an 80 one, and on equal discounts a single-product row beats a
            // category row. listprom stays a deferred query and is enumerated again by the tier
            // lookups further down.
            var listprom = from c in query
                           orderby c.discount, c.itemtype, c.salebound, c.updatetime descending
                           select c;

            // These variables hold the winning row. Their defaults (type 0, price 0, discount 100)
            // are what the switch sees when no row matched, and bill type 0 falls to the default
            // case, so nothing is priced.
            int pbilltype = 0;//促销类型 
            int pitemtype = 0;//具体产品类型 0-单品 1-类别 2-品牌(商户) 3-全部
            decimal pprice = 0;//特价
            decimal pbeginNum = 0;//活动数量起
            decimal plimitNum = 0;//活动数量止
            decimal pdiscount = 100;//折扣
            // Tier lookups accept only a tier whose discount, or price as a percentage, is below
            // this value. Starting at 100 means a tier must give some reduction.
            decimal limitDiscount = 100;//限制的最低值
            string promProductCode = "";//当为类别(typeid.length=3) typecode为品牌编码
            string promProductName = "";//当为类别(typeid.length=3) 商品名称为品牌名称
            // Copies the first ranked row and stops. Later rows are ignored here; only the
            // bill-type 3 tier queries look at the rest of listprom.
            foreach (var item in listprom)
            {
                pitemtype = item.itemtype;
                pbilltype = item.billtype;
                pprice = item.dcprice;
                pbeginNum = item.beginnum;
                plimitNum = item.limitnum;
                pdiscount = item.discount;
                promProductCode = item.productcode;
                promProductName = item.productname;
                break; //取最后设置...最终已一个为准
            }

            // Category, brand and all-items rows skip products whose promotionflag is not 1;
            // single-product rows apply regardless of that flag. When nothing matched, pitemtype
            // is still 0, so this check passes.
            if (pitemtype!=0 && detail.ProductInfo.promotionflag != 1)
            {
                return new object[] {resultFlag  , actPrice };
            }

            // When the caller wants one bill type only and the winning row is of another type, no
            // price is applied, even if a lower-ranked row of the wanted type exists.
            if (checkOnlyBillType > 0 && pbilltype != checkOnlyBillType)
            {
                return new object[] { resultFlag, actPrice };
            }

            //会员单品是否按折扣设置 大于0取整数
            if(systemParam.MemberDisByDiscount=="1" && HasMember && disPrice>0 && disPrice<100)
            {
                // With the member-discount setting on, a member present and a line discount
                // strictly between 0 and 100, the member discount is stacked onto the promotion. A
                // special price of 8 with discount 90 becomes 7.2, and a promotion discount of 80
                // becomes 72.
                pprice = Math.Round(pprice * disPrice /100,3);
                pdiscount = disPrice * pdiscount / 100;
            }     
            // actprice1 is the percentage price used by category, brand and all-items offers:
            // sellprice 10 at a pdiscount of 72 gives 7.2, rounded to three decimals. It is
            // derived from sellprice, while the comparisons below are made against rrprice.
            decimal actprice1 =  Math.Round(detail.sellprice * pdiscount / 100, 3);                
           
            // Bill type 1 yields result flag 1 or 2, bill type 3 yields 3, and bill type 4 yields
            // 5 or reworks lines during recalculation. Any other value leaves the line unpriced.
            switch (pbilltype)
            {
                case 1:
                    // Only item types 0 to 2 are handled for bill type 1, so an all-items row of
                    // this type leaves the line unpriced.
                    switch (pitemtype)
                    {
                        case 0:
                            
                            // A single-product special price applies only when it is below the
                            // line's current rrprice, so the promotion never raises the price.
                            if (pprice < actPrice)
                            {
                                // A positive limitnum caps how many units may sell at the special
                                // price. Zero means no cap, and the line gets flag 1.
                                if (plimitNum > 0)
                                {
                                    // salednum counts only this product's lines already flagged 2
                                    // in DetailList, so units sold at the normal price do not use
                                    // up the limit.
                                    decimal salednum = GetLimitSaledNum(detail.productid);
                                    if(salednum+ detail.qty > plimitNum)
                                    {
                                        // Once the cap is already used up, break leaves the inner
                                        // switch before actPrice is set, so the line keeps its own
                                        // price with result 0.
                                        if (salednum >= plimitNum)
                                        {
                                            break;
                                        }
                                        // The line is split so that exactly the remaining
                                        // allowance stays at the special price. With a limit of 5,
                                        // 3 already sold and qty 4, addnum is 2: this line keeps 2
                                        // units and a clone carrying the other 2 goes into
                                        // ReDetailList.
                                        decimal addnum = salednum + detail.qty - plimitNum;
                                        detail.qty = detail.qty - addnum;
                                        // maxindex ends up as the number of lines in ReDetailList,
                                        // so the clone's index is one past that count.
                                        // ReDetailList is dereferenced here, so it has to be
                                        // supplied whenever a limit can be exceeded.
                                        int newqty = 0,maxindex=0;
                                        if (ReDetailList.Count > 0)
                                        {
                                            maxindex = ReDetailList.Max(c => c.saleno);
                                            maxindex = ReDetailList.Count();
                                        }
                                        newqty = newqty + 1;
                                        maxindex = maxindex + 1;
                                        //特价范围外
                                        t_sale_detail_Model newdetail = detail.DeepClone();
                                        // The clone is taken after qty was reduced and is then
                                        // given the overflow quantity. newdetailflag marks it as a
                                        // line created here, and it keeps the rrprice copied from
                                        // the detail rather than the special price.
                                        newdetail.qty = addnum;
                                        newdetail.saleno = newqty;                                        
                                        newdetail.index = maxindex;
                                        newdetail.newdetailflag = true;
                                        // The shortened line is run through
                                        // DetailBusiness.DetailCalc, and detail now refers to what
                                        // that returns. The clone is added only after that step.
                                        IDetailBusiness dstBusiness = new DetailBusiness();
                                        detail = dstBusiness.DetailCalc(detail);
                                        ReDetailList.Add(newdetail);
                                    }
                                    // Flag 2 is returned whenever a limit exists and is not
                                    // already used up, whether or not the line had to be split.
                                    resultFlag = 2;
                                }
                                else {
                                    resultFlag = 1;                                    
                                }                               
                                // The returned price is the special price itself; the discount is
                                // left as it was.
                                actPrice = pprice;
                            }
                            break;
                        case 1:
                            // Category offers price by percentage: actprice1 must be below
                            // rrprice. The limit counts flag-2 lines whose type code starts with
                            // the promotion's code, so it is shared by every product in the
                            // category.
                            if (actprice1 < actPrice)
                            {
                                if (plimitNum > 0)
                                {
                                    decimal salednum = GetLimitSaledNumByType(promProductCode);
                                    if (salednum + detail.qty > plimitNum)
                                    {
                                        if (salednum >= plimitNum)
                                        {
                                            break;
                                        }
                                        // This is the same overflow split as for single products:
                                        // this line keeps the allowance and the clone takes addnum
                                        // units.
                                        decimal addnum = salednum + detail.qty - plimitNum;
                                        detail.qty = detail.qty - addnum;
                                        int newqty = 0, maxindex = 0;
                                        if (ReDetailList.Count > 0)
                                        {
                                            maxindex = ReDetailList.Max(c => c.saleno);
                                            maxindex = ReDetailList.Count();
                                        }
                                        newqty = newqty + 1;
                                        maxindex = maxindex + 1;
                                        //特价范围外
                                        t_sale_detail_Model newdetail = detail.DeepClone();
                                        newdetail.qty = addnum;
                                        newdetail.saleno = newqty;
                                        newdetail.index = maxindex;
                                        newdetail.newdetailflag = true;
                                        IDetailBusiness dstBusiness = new DetailBusiness();
                                        detail = dstBusiness.DetailCalc(detail);
                                        ReDetailList.Add(newdetail);
                                    }
                                    resultFlag = 2;
                                }
                                else {
                                    resultFlag = 1;
                                }                                
                                actPrice = actprice1;
                                // Percentage offers also return the promotion discount, so the
                                // caller gets both the new price and the discount that produced
                                // it.
                                disPrice = pdiscount;
                                
                            }
                            break;
                        case 2:
                            // Brand offers work like category offers, but the limit counts flag-2
                            // lines whose brand equals the promotion row's productname.
                            if (actprice1 < actPrice)
                            {
                                if (plimitNum > 0)
                                {
                                    decimal salednum = GetLimitSaledNumByBrand(promProductName);
                                    if (salednum + detail.qty > plimitNum)
                                    {
                                        if (salednum >= plimitNum)
                                        {
                                            break;
                                        }
                                        // This splits off the overflow beyond the brand-wide
                                        // limit; the clone holds addnum units and this line keeps
                                        // the rest.
                                        decimal addnum = salednum + detail.qty - plimitNum;
                                        detail.qty = detail.qty - addnum;                                        
                                        int newqty = 0, maxindex = 0;
                                        if (ReDetailList.Count > 0)
                                        {
                                            maxindex = ReDetailList.Max(c => c.saleno);
                                            maxindex = ReDetailList.Count();
                                        }
                                        newqty = newqty + 1;
                                        maxindex = maxindex + 1;
                                        //特价范围外
                                        t_sale_detail_Model newdetail = detail.DeepClone();
                                        newdetail.qty = addnum;
                                        newdetail.saleno = newqty;
                                        newdetail.index = maxindex;
                                        newdetail.newdetailflag = true;
                                        IDetailBusiness dstBusiness = new DetailBusiness();
                                        detail = dstBusiness.DetailCalc(detail);
                                        ReDetailList.Add(newdetail);
                                    }
                                    resultFlag = 2;
                                }
                                else {
                                    resultFlag = 1;
                                }                                
                                actPrice = actprice1;
                                disPrice = pdiscount;
                            }
                            break;
                    }
                    break;
                case 3:
                    // Each quantity-tier branch adds up the qualifying quantity and picks the tier
                    // with the largest beginnum not above it. The tier applies only if it gives a
                    // reduction, and unlike bill type 1 the result is not compared with rrprice.
                    switch (pitemtype)
                    {
                        case 0://单品
                            // Counts this product's lines flagged 0 or 3, plus this line's qty
                            // when DetailList does not contain it, so a line being added counts
                            // toward its own tier.
                            decimal saledQty = GetSpec3SaledNum(detail.productid) + (DetailList.Contains(detail) ? 0 : detail.qty); ;
                            // Searches all ranked rows, not only the winning one, for tiers of
                            // this product, with the highest qualifying beginnum first. With tiers
                            // at 1 and 3 units and 4 counted, the 3-unit tier is taken.
                            var query3 = from c in listprom
                                         where c.productid == detail.productid && c.beginnum <= saledQty
                                         orderby c.beginnum descending
                                         select c;

                            if (query3 != null)
                            {
                                // Only the first tier is tried; if it is rejected, no smaller tier
                                // is considered. A tier priced at or above sellprice gives 100 or
                                // more and is rejected, leaving result 0.
                                foreach (var c in query3)
                                {
                                    // This is the tier's special price as a whole percent of sellprice. 8
                                    // over 10 gives 0.80, then 80. The tier applies only when this
                                    // is below limitDiscount, which starts at 100.
                                    decimal lastdisPrice = Math.Round(c.dcprice / detail.sellprice, 2) * 100;
                                    if (lastdisPrice >= limitDiscount) break;
                                    // The tier's dcprice becomes the line price, and the discount
                                    // is returned unchanged.
                                    actPrice = c.dcprice;
                                    resultFlag = 3;
                                    limitDiscount = lastdisPrice;                                    
                                    break;
                                }
                            }
                            break;
                        case 1://类别
                            // Category quantity counts flag-0 and flag-3 lines whose type code
                            // starts with the promotion's code, plus this line when it is new.
                            decimal typeSaledQty = GetSpec3SaledNumByType(promProductCode) + (DetailList.Contains(detail) ? 0 : detail.qty); ;
                            // Tier rows match when the line's typeid starts with their
                            // productcode. The first one with a discount below 100 wins.
                            var query4 = from c in listprom
                                         where detail.typeid.StartsWith(c.productcode) && c.beginnum <= typeSaledQty
                                         orderby c.beginnum descending
                                         select c;
                            if (query4 != null)
                            {
                                bool flag1 = false;
                                foreach (var c in query4)
                                {
                                    if (c.discount >= limitDiscount) break;
                                    flag1 = true;
                                    limitDiscount = c.discount;
                                    pdiscount = c.discount;
                                    break;

                                }
                                if (flag1)
                                {
                                    // When the member setting applies, the tier discount is
                                    // stacked on the member discount: 90 and 80 give 72, so
                                    // sellprice 10 becomes 7.2. Otherwise the tier discount
                                    // replaces the line's discount, giving 8.
                                    if (systemParam.MemberDisByDiscount == "1" && HasMember && disPrice > 0 && disPrice < 100)
                                    {
                                        disPrice = disPrice * pdiscount / 100;
                                    }
                                    else
                                    {
                                        disPrice = pdiscount;
                                    }
                                    actPrice = Math.Round(detail.sellprice * disPrice / 100, 3);
                                    resultFlag = 3;
                                }
                            }
                            break;
                        case 2://品牌
                            // Brand quantity counts flag-0 and flag-3 lines of the promotion's
                            // brand, plus this line if it is new. Tier rows match when their
                            // productname equals the line's brand.
                            decimal brandSaledQty = GetSpec3SaledNumByBrand(promProductName) + (DetailList.Contains(detail) ? 0 : detail.qty); ;
                            var query5 = from c in listprom
                                         where c.productname == detail.brand && c.beginnum <= brandSaledQty
                                         orderby c.beginnum descending
                                         select c;
                            if (query5 != null)
                            {
                                bool flag1 = false;
                                foreach (var c in query5)
                                {
                                    if (c.discount >= limitDiscount) break;
                                    flag1 = true;
                                    limitDiscount = c.discount;
                                    pdiscount = c.discount;
                                    break;
                                }
                                if (flag1)
                                {
                                    // This follows the same stacking rule as category tiers, and
                                    // the price is then taken from sellprice.
                                    if (systemParam.MemberDisByDiscount == "1" && HasMember && disPrice > 0 && disPrice < 100)
                                    {
                                        disPrice = disPrice * pdiscount / 100;
                                    }
                                    else
                                    {
                                        disPrice = pdiscount;
                                    }
                                    actPrice = Math.Round(detail.sellprice * disPrice / 100, 3);
                                    resultFlag = 3;
                                }
                            }
                            break;
                        case 3://所有                            
                            // The threshold is compared with the sum of the qualifying lines'
                            // quantities, plus this line's qty when it is not yet in the list.
                            decimal allSaledQty = DetailList.Where(c => (c.specpriceflag == 0 || c.specpriceflag == 3)).Sum(c => c.qty) + (DetailList.Contains(detail) ? 0 : detail.qty);
                            // beginnum must be positive here, so an all-items row with no
                            // threshold never forms a tier.
                            var query6 = from c in listprom
                                         where c.beginnum > 0 && c.beginnum <= allSaledQty
                                         orderby c.beginnum descending
                                         select c;
                            if (query6 != null)
                            {
                                bool flag1 = false;
                                foreach (var c in query6)
                                {
                                    if (c.discount >= limitDiscount) break;
                                    flag1 = true;
                                    limitDiscount = c.discount;
                                    pdiscount = c.discount;
                                    break;
                                }
                                if (flag1)
                                {
                                    if (systemParam.MemberDisByDiscount == "1" && HasMember && disPrice > 0 && disPrice < 100)
                                    {
                                        disPrice = disPrice * pdiscount / 100;
                                    }
                                    else
                                    {
                                        disPrice = pdiscount;
                                    }
                                    // The price is the percentage of sellprice rounded to three
                                    // decimals, as for category and brand tiers.
                                    actPrice = Math.Round(detail.sellprice * disPrice / 100, 3);
                                    resultFlag = 3;
                                }
                            }
                            break;
                    }
                    break;
                case 4:
                    
                    // Bill type 4 has two modes. With recalulate false, each line is priced on its
                    // own when IsParity finds the running quantity a whole multiple of beginnum.
                    // With recalulate true, ReDetailList must be supplied and is reworked: one
                    // unit per full group of beginnum moves onto the special price with flag 5,
                    // and resultFlag stays 0.
                    switch (pitemtype)
                    {
                        case 0://单品
                            if(recalulate == true)
                            {
                                if ((pprice < actPrice) && pbeginNum > 0)
                                {
                                    // Only the first unflagged line of this product in
                                    // ReDetailList, matched by ==, does the rework, so it runs
                                    // once per product rather than once per line.
                                    if (detail == ReDetailList.FirstOrDefault(c => c.productid == detail.productid && c.specpriceflag == 0))
                                    {
                                        decimal saledQty = GetSpec5SaledNum(detail.productid);
                                        // parnum is the number of full groups: with beginnum 3 and
                                        // 7 units counted, the cast truncates 7/3 to 2, so 2 units
                                        // get the special price.
                                        int  parnum = (int)(saledQty / pbeginNum);                                        
                                        // New split lines take salenos after the current highest
                                        // (0 when the list is empty), so each clone gets a
                                        // distinct saleno.
                                        int maxsaleno = ReDetailList.Count() > 0 ? ReDetailList.Max(c => c.saleno):0;
                                        while(parnum>0)
                                        {
                                            // Units are taken from the end of the list backward,
                                            // from lines that are still unflagged and have a
                                            // positive qty. Once every such line is converted, the
                                            // loop stops even if groups remain.
                                            var lastdetail = ReDetailList.Where(c => c.productid == detail.productid && c.qty > 0 && c.specpriceflag == 0).LastOrDefault();
                                            if (lastdetail == null) break;//可能均为积分抵扣
                                            // A line no larger than the remaining count is
                                            // converted whole. With lines A (qty 4) and B (qty 3)
                                            // and parnum 2, B is larger, so a clone of 2 units at
                                            // the special price is added and B keeps 1.
                                            if (lastdetail.qty<=parnum)
                                            {                                                
                                                lastdetail.rrprice = pprice;
                                                lastdetail.specpriceflag = 5;//积分抵扣改成特价
                                                parnum = (int)(parnum - lastdetail.qty);
                                            }
                                            else
                                            {
                                                maxsaleno++;
                                                
                                                t_sale_detail_Model newdetail = lastdetail.DeepClone();
                                                newdetail.qty = parnum;
                                                newdetail.rrprice = pprice;
                                                newdetail.specpriceflag = 5;//积分抵扣改成特价
                                                newdetail.saleno = maxsaleno;
                                                newdetail.newdetailflag = true;
                                                ReDetailList.Add(newdetail);
                                                lastdetail.qty = lastdetail.qty - parnum;                                                
                                                parnum = 0;
                                            }
                                        }
                                        // The rework has already set prices on the lines, so no
                                        // flag is returned for this detail.
                                        resultFlag = 0;
                                    }
                                    
                                }
                            }
                            else if (IsParity(pbeginNum, detail.productid, detail.qty, pitemtype) && pprice < actPrice)
                            {
                                // Without recalculation, the special price applies when IsParity
                                // holds and the price is lower. A beginNum of zero or less always
                                // passes IsParity.
                                actPrice = pprice;
                                resultFlag = 5;
                            }
                            break;
                        case 1:
                            if (recalulate == true)
                            {
                                if ((actprice1 < actPrice) && pbeginNum > 0 )
                                {
                                    // The first unflagged line whose typeid starts with the
                                    // promotion code triggers the rework for the whole category.
                                    if (detail == ReDetailList.FirstOrDefault(c => c.typeid.StartsWith(promProductCode) && c.specpriceflag == 0))
                                    {
                                        decimal saledQty = GetSpec5SaledNumByType(promProductCode);
                                        int parnum = (int)(saledQty / pbeginNum);
                                        int maxsaleno = ReDetailList.Count() > 0 ? ReDetailList.Max(c => c.saleno) : 0;
                                        while (parnum>0)
                                        {
                                            var lastdetail = ReDetailList.Where(c => c.typeid.StartsWith(promProductCode) && c.qty > 0 && c.specpriceflag == 0).LastOrDefault();
                                            if (lastdetail == null) break;//可能均为积分抵扣
                                            if (lastdetail.qty <= parnum)
                                            {
                                                // Category, brand and all-items conversions set both
                                                // a percentage price of the line's own sellprice and
                                                // its discount, whereas the single-product case uses
                                                // one fixed price.
                                                lastdetail.rrprice = Math.Round(lastdetail.sellprice * pdiscount / 100, 3);
                                                lastdetail.discount = pdiscount;
                                                lastdetail.specpriceflag = 5;//积分抵扣改成特价
                                                parnum = (int)(parnum - lastdetail.qty);
                                            }
                                            else
                                            {
                                                maxsaleno++;

                                                t_sale_detail_Model newdetail = lastdetail.DeepClone();
                                                newdetail.qty = parnum;
                                                newdetail.rrprice = Math.Round(newdetail.sellprice * pdiscount / 100, 3);
                                                newdetail.discount = pdiscount;
                                                newdetail.specpriceflag = 5;//积分抵扣改成特价
                                                newdetail.saleno = maxsaleno;
                                                newdetail.newdetailflag = true;
                                                ReDetailList.Add(newdetail);
                                                lastdetail.qty = lastdetail.qty - parnum;
                                                parnum = 0;
                                            }
                                        }
                                        resultFlag = 0;
                                    }
                                    
                                }
                            }
                            else if (IsParity(pbeginNum, promProductCode, detail.qty, pitemtype) && actprice1 < actPrice)
                            {
                                actPrice = actprice1;
                                disPrice = pdiscount;
                                resultFlag = 5;
                            }
                            break;
                        case 2:
                            if (recalulate == true)
                            {
                                if ((actprice1 < actPrice) && pbeginNum > 0 )
                                {
                                    // For brand offers, the first unflagged line of that brand
                                    // triggers the rework.
                                    if (detail == ReDetailList.FirstOrDefault(c => c.brand == promProductName && c.specpriceflag == 0))
                                    {
                                        decimal saledQty = GetSpec5SaledNumByBrand(promProductName);
                                        int parnum = (int)(saledQty / pbeginNum);
                                        int maxsaleno = ReDetailList.Count() > 0 ? ReDetailList.Max(c => c.saleno) : 0;
                                        while (parnum>0)
                                        {
                                            var lastdetail = ReDetailList.Where(c => c.brand == promProductName && c.qty > 0 && c.specpriceflag == 0).LastOrDefault();
                                            if (lastdetail == null) break;//可能均为积分抵扣
                                            if (lastdetail.qty <= parnum)
                                            {
                                                lastdetail.rrprice = Math.Round(lastdetail.sellprice * pdiscount / 100, 3);
                                                lastdetail.discount = pdiscount;
                                                lastdetail.specpriceflag = 5;//积分抵扣改成特价
                                                parnum = (int)(parnum - lastdetail.qty);
                                            }
                                            else
                                            {
                                                maxsaleno++;

                                                t_sale_detail_Model newdetail = lastdetail.DeepClone();
                                                newdetail.qty = parnum;
                                                newdetail.rrprice = Math.Round(newdetail.sellprice * pdiscount / 100, 3);
                                                newdetail.discount = pdiscount;
                                                newdetail.specpriceflag = 5;//积分抵扣改成特价
                                                newdetail.saleno = maxsaleno;
                                                newdetail.newdetailflag = true;
                                                ReDetailList.Add(newdetail);
                                                lastdetail.qty = lastdetail.qty - parnum;
                                                parnum = 0;
                                            }
                                        }
                                        resultFlag = 0;
                                    }
                                }
                            }
                            else if (IsParity(pbeginNum, promProductName, detail.qty, pitemtype) && actprice1 < actPrice)
                            {
                                actPrice = actprice1;
                                disPrice = pdiscount;
                                resultFlag = 5;
                            }
                            break;
                        case 3:
                            if (recalulate == true)
                            {
                                if ((actprice1 < actPrice) && pbeginNum > 0)
                                {
                                    // For all-items offers, the first unflagged line of the bill
                                    // triggers the rework, and units are converted from the last
                                    // unflagged lines whatever their product.
                                    if (detail == ReDetailList.FirstOrDefault(c => c.specpriceflag == 0))
                                    {
                                        decimal saledQty = GetSpec5SaledNumByALL();
                                        int parnum = (int)(saledQty / pbeginNum);
                                        int maxsaleno = ReDetailList.Count() > 0 ? ReDetailList.Max(c => c.saleno) : 0;
                                        while (parnum>0)
                                        {
                                            var lastdetail = ReDetailList.Where(c => c.qty > 0 && c.specpriceflag == 0).LastOrDefault();
                                            if (lastdetail == null) break;//可能均为积分抵扣
                                            if (lastdetail.qty <= parnum)
                                            {
                                                lastdetail.rrprice = Math.Round(lastdetail.sellprice * pdiscount / 100, 3);
                                                lastdetail.discount = pdiscount;
                                                lastdetail.specpriceflag = 5;//积分抵扣改成特价
                                                parnum = (int)(parnum - lastdetail.qty);
                                            }
                                            else
                                            {
                                                maxsaleno++;

                                                t_sale_detail_Model newdetail = lastdetail.DeepClone();
                                                newdetail.qty = parnum;
                                                newdetail.rrprice = Math.Round(newdetail.sellprice * pdiscount / 100, 3);
                                                newdetail.discount = pdiscount;
                                                newdetail.specpriceflag = 5;//积分抵扣改成特价
                                                newdetail.saleno = maxsaleno;
                                                newdetail.newdetailflag = true;
                                                ReDetailList.Add(newdetail);
                                                lastdetail.qty = lastdetail.qty - parnum;
                                                parnum = 0;
                                            }
                                        }
                                        resultFlag = 0;
                                    }                                  
                                }
                            }
                            else if (IsParity(pbeginNum, "", detail.qty, pitemtype) && actprice1 < actPrice)
                            {
                                // The all-items parity check passes an empty key, which IsParity
                                // does not read for item type 3.
                                actPrice = actprice1;
                                disPrice = pdiscount;
                                resultFlag = 5;
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
               
            // This is the five-element result: flag, price, discount, winning item type and the
            // winning row's productcode. Price and discount are the input values when no branch
            // applied.
            return new object[] { resultFlag, actPrice, disPrice ,pitemtype,promProductCode};
        }



        /// <summary>
        /// Sums qty over this product's lines flagged 0 or 3, and a null or empty DetailList gives
        /// 0. It feeds the single-product tier lookup.
        /// </summary>
        private decimal GetSpec3SaledNum(string productid)
        {
            //单品特价 已经销售的件数 全部已销量 + 可能退货的虚拟数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        where detail.productid == productid && (detail.specpriceflag==0 || detail.specpriceflag == 3)
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// Cross-joins DetailList with TypeList, so a line counts when its typeid names a type
        /// whose code starts with typecode. A line is counted once for each matching TypeList
        /// entry.
        /// </summary>
        private decimal GetSpec3SaledNumByType(string typecode)
        {
            //对应类别编码 已销售件数 可能也要加退货的虚拟数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        from type in TypeList
                        where detail.typeid == type.typeid && type.code.StartsWith(typecode) && (detail.specpriceflag == 0 || detail.specpriceflag == 3)
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// The brand total over flag-0 and flag-3 lines is matched on exact brand text.
        /// </summary>
        private decimal GetSpec3SaledNumByBrand(string brandname)
        {
            //同一条单中同一品牌的共同销售数量           
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        where detail.brand == brandname && (detail.specpriceflag == 0 || detail.specpriceflag == 3)
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// The flag-5 family counts lines flagged 0 or 5, that is, unflagged lines plus those
        /// GetResult has already converted. The group count therefore covers the whole quantity,
        /// not just what is left.
        /// </summary>
        private decimal GetSpec5SaledNum(string productid)
        {
            //单品积分抵扣已经销售的件数 全部已销量 + 可能退货的虚拟数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList                        
                        where detail.productid == productid && (detail.specpriceflag == 0 || detail.specpriceflag == 5)
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// This is the category version of the flag-0 and flag-5 total, joined through TypeList by
        /// code prefix.
        /// </summary>
        private decimal GetSpec5SaledNumByType(string typecode)
        {
            //对应类别编码 已销售件数 可能也要加退货的虚拟数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        from type in TypeList
                        where detail.typeid == type.typeid && type.code.StartsWith(typecode) && (detail.specpriceflag == 0 || detail.specpriceflag == 5)
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// This is the brand version of the flag-0 and flag-5 total, matched on exact brand text.
        /// </summary>
        private decimal GetSpec5SaledNumByBrand(string brandname)
        {
            //同一条单中同一品牌的共同销售数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        where detail.brand == brandname && (detail.specpriceflag == 0 || detail.specpriceflag == 5)
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// Totals every flag-0 or flag-5 line on the bill, whatever its product; all-items offers
        /// use it.
        /// </summary>
        private decimal GetSpec5SaledNumByALL()
        {
            //同一条单中所有商品的共同销售数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        where (detail.specpriceflag == 0 || detail.specpriceflag == 5)
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// The limit helpers count only lines already flagged 2, which are the units sold under the
        /// cap so far.
        /// </summary>
        private decimal GetLimitSaledNum(string productid)
        {
            //销量限制价 单品已经销售的件数 全部已销量 + 可能退货的虚拟数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        where detail.productid == productid && detail.specpriceflag == 2
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// Category cap usage counts flag-2 lines whose type code starts with typecode, joined
        /// through TypeList.
        /// </summary>
        private decimal GetLimitSaledNumByType(string typecode)
        {
            //同类商品限销售件数 已销售件数 可能也要加退货的虚拟数量
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        from type in TypeList
                        where detail.typeid == type.typeid && type.code.StartsWith(typecode) && detail.specpriceflag == 2
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// Brand cap usage counts flag-2 lines whose brand equals brandname.
        /// </summary>
        private decimal GetLimitSaledNumByBrand(string brandname)
        {
            //同一条单中同一品牌的共同已销售件数
            if (DetailList == null || DetailList.Count <= 0)
            {
                return 0;
            }
            var query = from detail in DetailList
                        where detail.brand == brandname && detail.specpriceflag == 2
                        select new { detail.qty };
            return query.Sum(c => c.qty);
        }

        /// <summary>
        /// Returns true when beginNum is zero or negative, or when the counted quantity plus newQty
        /// is an exact multiple of beginNum. With beginNum 3, 2 counted and a new qty of 1, 3 % 3
        /// is 0, so the price applies; a new qty of 2 fails. The productid argument is read as a
        /// product id, category code or brand name according to itemtype, and any other itemtype
        /// leaves the count at 0.
        /// </summary>
        private bool IsParity(decimal beginNum,string productid,decimal newQty,int itemtype)
        {
            if (beginNum <= 0) return true;
            decimal salednum = 0;
            switch (itemtype)
            {
                case 0:
                    salednum = GetSpec5SaledNum(productid);
                    break;
                case 1:
                    salednum = GetSpec5SaledNumByType(productid);
                    break;
                case 2:
                    salednum = GetSpec5SaledNumByBrand(productid);
                    break;
                case 3:
                    salednum = GetSpec5SaledNumByALL();
                    break;
            }
            if ((salednum + newQty) % beginNum == 0) return true;
            return false;
        }
    }
}
