/*
 * Loads the current store's active promotions into static lists, shares them with CommBusiness,
 * and prices sale lines against them. GetPrice settles one line: a valid per-item promotion price
 * wins outright; otherwise the cheaper of a PromSpecPrice and a PromDiscount result applies, and a
 * special price may also be pushed onto other lines in its scope. GetPresent works on a DeepClone
 * copy of the lines, marks the full-amount promotion with the largest result, then appends gift
 * lines or spreads a money reduction. SynPromotionData refreshes the tables, but these lists
 * change only when LoadPromotion runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;

namespace IxroLix.ViewModels
{
    public static class PromotionService
    {
        /// <summary>
        /// Null until LoadPromotion first runs; each call replaces them with new lists and hands
        /// the same references to CommBusiness.
        /// </summary>
        public static List<t_mp_pt_master_Model> promMaster;        //促销头表
        public static List<t_mp_pt_detail_Model> promDetail;        //促销明细
        public static List<t_mp_pt_free_Model> promFree;        //促销赠品
        public static List<t_mp_pt_item_Model> promInvalidItem;      //非正常打折商品
        public static List<t_bi_type_Model> productTypes;           //类别

        /// <summary>
        /// Master bills are kept for this spid with status 1 and singflag 1, startdate on or before
        /// today, and a t_mp_store link to this sid with setflag 1 and billflag 'CX'. Detail and
        /// free-gift rows are then read for those bill ids. Only today's date is compared, and no
        /// end date is checked in this query.
        /// </summary>
        public static void LoadPromotion()
        {
            promMaster = null;

            string strSql = string.Format("select * From t_mp_pt_master a, t_mp_store b where a.billid = b.sbillid and a.status = 1 and a.singflag = 1 and a.spid={0} and datetime('{1}') >= a.startdate and b.sid = {2} and b.setflag = 1 and b.billflag = 'CX' ", CommBusiness.systemParam.spid, DateTime.Now.ToString("yyyy-MM-dd"), CommBusiness.systemParam.sid);
            promMaster = DbHelper.ExecuteList<t_mp_pt_master_Model>(strSql);
            string promBillIds = "";
            foreach (t_mp_pt_master_Model model in promMaster)
            {
                // Builds the quoted, comma-separated list for the IN clauses below, doubling any
                // single quote and turning a null id into ''. Ids A1 and B'2 give 'A1','B''2',
                // before the trailing comma is trimmed.
                promBillIds += "'" + (model.billid ?? "").Replace("'", "''") + "',";
            }
            if (promBillIds.Length > 0)
            {
                promBillIds = promBillIds.TrimEnd(new char[] { ',' });
            }

            promDetail = null;
            strSql = string.Format("select * From t_mp_pt_detail Where mbillid in ({0}) and stopflag != 0  ", promBillIds);
            promDetail = DbHelper.ExecuteList<t_mp_pt_detail_Model>(strSql);

            promFree = null;
            strSql = string.Format("select * From t_mp_pt_free where fbillid in ({0})", promBillIds);
            promFree = DbHelper.ExecuteList<t_mp_pt_free_Model>(strSql);

            promInvalidItem = null;
            // Unlike the two queries above, this one is not limited to the loaded bills; it takes
            // every status-1 row for the spid from CommBusiness.GetSPID().
            strSql = string.Format("select * From t_mp_pt_item where status = 1 and spid = {0}", CommBusiness.GetSPID());
            promInvalidItem = DbHelper.ExecuteList<t_mp_pt_item_Model>(strSql);

            productTypes = DBBusiness.ProductBusiness.GetData<t_bi_type_Model>("t_bi_type", null, null);

            // The same list objects are assigned, so CommBusiness and this class see identical
            // data until the next load.
            CommBusiness.promMaster = promMaster;
            CommBusiness.promDetail = promDetail;
            CommBusiness.promFree = promFree;
            CommBusiness.promInvalidItem = promInvalidItem;
            CommBusiness.productTypes = productTypes;
        }

        #region 计算价格
        /// <summary>
        /// 计算当前商品是否满足促销条件
        /// </summary>
        /// <param name="detail">要计算的行</param>
        /// <param name="detailList">验证行以外所有的销售明细</param>
        /// <param name="member">会员信息</param>
        public static ObservableCollection<t_sale_detail_Model> GetPrice(ref t_sale_detail_Model detail, MemberInfoModel member, ObservableCollection<t_sale_detail_Model> detailList, bool recalculate)
        {
            decimal chosenDeal = 0;
            // Start as the line's current values; a deal found below overwrites them, and the
            // discount deal must beat whatever they hold at that point.
            decimal newRrPrice = Convert.ToDecimal(detail.rrprice);
            decimal newDiscount = Convert.ToDecimal(detail.discount);
            decimal specCalcPrice = 0;
            decimal specDiscount = 0;
            int priceflag = 0;
            int specPriceFlag = 0;
            string promProductCode = "";

            #region 价格判定

            //判断单品打折
            if (detail.ProductInfo != null && detail.ProductInfo.promotionflag == 1 && detail.ProductInfo.itempromotionflag == 1 && !(
                detail.ProductInfo.promotionprice == null || detail.ProductInfo.promotionprice <= 0 ||
                //判断活动时间
                detail.ProductInfo.promotionbegintime == null || detail.ProductInfo.promotionendtime == null ||
                //判断促销价格低于商品正常价格
                (detail.ProductInfo.promotionprice >= newRrPrice || DateTime.Now < detail.ProductInfo.promotionbegintime || DateTime.Now > detail.ProductInfo.promotionendtime)))
            {
                // Reached only when both product flags are 1, promotionprice is positive and below
                // the current rrprice, and now lies between the begin and end times. It returns at
                // once, so no other deal is consulted and no other line changes.
                detail.discount = newDiscount;
                detail.rrprice = detail.ProductInfo.promotionprice.Value;
                detail.specpriceflag = (int)Constants.PriceAdjustType.Itempromtype;
                return detailList;
            }
            // ToList copies only references, so the lines in detailCopy are the same objects as in
            // detailList; re-pricing them changes the caller's lines.
            List<t_sale_detail_Model> detailCopy = detailList.ToList();
            PromSuper calcSpecPrcieProm = new PromSpecPrice(member, detailCopy);
            // Read by position: [0] price flag, [1] computed price, [2] discount, [3] the TBZRange
            // scope, [4] a type-code prefix. The casts throw if an entry holds another type.
            object[] specPriceResult = calcSpecPrcieProm.GetResult(detail, 0, recalculate, detailList);
            priceflag = (int)specPriceResult[0];
            specCalcPrice = (decimal)specPriceResult[1];
            // A special price is taken whenever its flag and price are both non-zero, without
            // comparing it to the current rrprice.
            if (priceflag != 0 && specCalcPrice != 0)
            {
                // chosenDeal: 1 means the special-price deal was chosen, 2 the discount deal, and 0
                // neither.
                chosenDeal = 1; //标记特价金额小于当前计算的价格 适合情况同优惠打折优先规则
                newRrPrice = (decimal)specPriceResult[1];
                newDiscount = (decimal)specPriceResult[2];
                specPriceFlag = (int)specPriceResult[3];
                promProductCode = specPriceResult[4] == null ? "" : specPriceResult[4].ToString();
            }
            PromSuper calcDiscountProm = new PromDiscount(member, detailCopy);
            object[] discountResult = calcDiscountProm.GetResult(detail);
            specDiscount = (decimal)discountResult[0];
            // Skipped when the discount is 0 or equals the one already in effect.
            if (specDiscount != newDiscount && specDiscount != 0)
            {
                // A percentage of sellprice: 20 at 85 gives 17.000. Against a special price of 18
                // it is lower, so chosenDeal becomes 2; at 95 it would be 19.000 and the special
                // price would stay.
                specCalcPrice = Math.Round(detail.sellprice * specDiscount / 100, 3);
                if (specCalcPrice < newRrPrice)
                {
                    chosenDeal = 2; //标记打折金额小于当前计算的价格 适合情况同特价优先规则
                    newRrPrice = specCalcPrice;
                    newDiscount = specDiscount;
                }
            }
            // With chosenDeal 0 the line keeps its prices and flag.
            switch ((int)chosenDeal)
            {
                case 1:
                    detail.specpriceflag = priceflag;
                    detail.rrprice = newRrPrice;
                    detail.discount = newDiscount;    
                    // Other lines are re-priced only for Promtype special prices, in the scope
                    // given by specPriceFlag.
                    if (priceflag == (int)Constants.PriceAdjustType.Promtype)
                    {
                        List<t_sale_detail_Model> updateDetails = new List<t_sale_detail_Model>();
                        switch (specPriceFlag)
                        {
                            case (int)Constants.TBZRange.SingleProduct:
                                string updateProductID = detail.productid;
                                // Only lines with specpriceflag 0 or 3 are candidates, so lines
                                // priced by another deal keep it; the AllProduct case takes every
                                // line without this filter.
                                updateDetails = detailList.ToList().FindAll(c => c.productid == updateProductID && (c.specpriceflag == 0 || c.specpriceflag == 3));
                                break;
                            case (int)Constants.TBZRange.Type:
                                List<t_bi_type_Model> typeList = DBBusiness.ProductBusiness.GetData<t_bi_type_Model>("t_bi_type", null, null);
                                var kk = from d in detailCopy
                                         from t in typeList
                                         select new { d, t };
                                // The cross join keeps a line when its own type's code starts with
                                // promProductCode, so prefix 01 matches types 01 and 0102; an
                                // empty prefix matches every line whose typeid is found in
                                // t_bi_type.
                                var jj = kk.Where(c => c.d.typeid == c.t.typeid && c.t.code.StartsWith(promProductCode) && (c.d.specpriceflag == 0 || c.d.specpriceflag == 3)).Select(c => c.d);
                                updateDetails.AddRange(jj.ToList());
                                break;
                            case (int)Constants.TBZRange.Brand:
                                string brandname = detail.brand;
                                updateDetails = detailList.ToList().FindAll(c => c.brand == brandname && (c.specpriceflag == 0 || c.specpriceflag == 3));
                                break;
                            case (int)Constants.TBZRange.AllProduct:
                                updateDetails = detailList.ToList();
                                break;
                        }
                        // With specPriceFlag 0 every candidate gets the same unit price; otherwise
                        // each gets its own sellprice scaled by newDiscount, so 30 at 90 gives
                        // 27.000. A line changes only when the new price is below its rrprice.
                        if (specPriceFlag == 0)
                        {
                            foreach (t_sale_detail_Model item in updateDetails)
                            {
                                if (newRrPrice < item.rrprice)
                                {
                                    item.specpriceflag = priceflag;
                                    item.rrprice = newRrPrice;
                                    item.discount = newDiscount;
                                }
                            }
                        }
                        else
                        {
                            foreach (t_sale_detail_Model item in updateDetails)
                            {
                                decimal tmpPrice = Math.Round( item.sellprice * newDiscount / 100, 3);
                                if (tmpPrice < item.rrprice)
                                {
                                    item.specpriceflag = priceflag;
                                    item.rrprice = tmpPrice;
                                    item.discount = newDiscount;
                                }
                            }
                        }
                    }
                    break;
                case 2:
                    detail.discount = newDiscount;
                    detail.rrprice = newRrPrice;
                    detail.specpriceflag = (int)Constants.PriceAdjustType.Discounttype;
                    break;
            }
            #endregion

            // Returns the collection it was given; changes were made in place on detail, passed by
            // ref, and on the lines of detailList.
            return detailList;
        }
        #endregion

        /// <summary>
        /// 获取赠品方法
        /// </summary>
        /// <param name="member">会员信息</param>
        /// <param name="detailList">销售明细</param>
        /// <returns></returns>
        public static ObservableCollection<t_sale_detail_Model> GetPresent(MemberInfoModel member, ObservableCollection<t_sale_detail_Model> detailList)
        {
            List<PromotionInfo> promList = new List<PromotionInfo>();
            // Every calculation below works on saleKKDetail, and the method returns a new
            // collection built from it rather than detailList.
            List<t_sale_detail_Model> saleKKDetail = detailList.ToList().DeepClone();
            PromSuper prom = new PromFull2Money(member, saleKKDetail);
            prom.GetPromotion();
            if (prom.OKPromotionList != null && prom.OKPromotionList.Count > 0)
            {
                promList.AddRange(prom.OKPromotionList);
            }
            if (promList.Count <= 0)
            {
                // With no qualifying promotion the caller's own collection comes back unchanged.
                return detailList;
            }
            #region 排除了满送的满金额  其他全部加到活动列表中

            PromFull2Money tempProm = null;
            decimal calcAmount = 0;
            // Keeps the candidate with the largest GetResult amount; on a tie the earlier one
            // stays, and an amount of 0 or less is never marked. Amounts 5, 12, 12 mark the first
            // 12.
            foreach (PromotionInfo item in promList)
            {
                PromFull2Money calcProm = new PromFull2Money(item);
                decimal amount = (decimal)calcProm.GetResult(item.CalcAmount);
                if (amount > calcAmount)
                {
                    calcAmount = amount;
                    tempProm = calcProm;
                }
            }
            if (tempProm != null)
            {
                tempProm.Promotion.IsSelected = true;
            }
            #endregion
            List<t_sale_detail_Model> updateCurrentDetailListDetail = new List<t_sale_detail_Model>();
            // Every promotion with IsSelected true is processed, including the one marked above.
            List<PromotionInfo> selectedProms = promList.FindAll(c => c.IsSelected == true);

            foreach (PromotionInfo prom1 in selectedProms)
            {
                switch (prom1.billtype)
                {
                    // Gift lines are only collected here and appended after the loop.
                    case (int)Constants.PromotionType.BMZSJ:
                        PromX2X createPresentOrder = new PromX2X(prom1);
                        List<t_sale_detail_Model> presentOrderItem = (List<t_sale_detail_Model>)createPresentOrder.GetResult();
                        if (presentOrderItem != null && presentOrderItem.Count() > 0)
                        {
                            updateCurrentDetailListDetail.AddRange(presentOrderItem);
                        }
                        break;
                    case (int)Constants.PromotionType.MSZMZ:
                        PromFull2Product createFullOrder = new PromFull2Product(prom1);
                        List<t_sale_detail_Model> fullOrderModelItem = (List<t_sale_detail_Model>)createFullOrder.GetResult();
                        if (fullOrderModelItem != null && fullOrderModelItem.Count > 0)
                        {
                            updateCurrentDetailListDetail.AddRange(fullOrderModelItem);
                        }
                        break;
                    case (int)Constants.PromotionType.MSJE:
                        PromFull2Money createFullMoneyOrder = new PromFull2Money(prom1);
                        decimal fullMoneyAmt = (decimal)createFullMoneyOrder.GetResult(prom1.CalcAmount);
                        if (fullMoneyAmt > 0)
                        {
                            // The reduction is spread in proportion to sellamt. A reduction of 10
                            // over sellamt 30, 30 and 40 gives share 0.1, so 3.00, 3.00 and then
                            // the remainder 4.00 for the last line, which keeps the parts summing
                            // exactly despite rounding.
                            decimal paySum = prom1.Full2MoneyDetailList.Sum(c => c.rramt);

                            decimal promAmt = paySum - fullMoneyAmt;        //实际优惠金额
                            decimal orderAmt = prom1.Full2MoneyDetailList.Sum(c => c.sellamt);  //原价合计
                            // An orderAmt of 0 makes this division throw DivideByZeroException.
                            decimal payaddshare = Math.Round(promAmt / orderAmt, 6);
                            decimal runpayaddshare = 0;
                            if (prom1.Full2MoneyDetailList.Count > 0)
                            {
                                for (int i = 0; i < prom1.Full2MoneyDetailList.Count; i++)
                                {
                                    // Lines are matched by saleno in the cloned list; a line with
                                    // no match is skipped and adds nothing to runpayaddshare.
                                    t_sale_detail_Model saleModel = saleKKDetail.FirstOrDefault(c => c.saleno == prom1.Full2MoneyDetailList[i].saleno);
                                    if (saleModel != null)
                                    {
                                        decimal rrpaypmt = Math.Round(saleModel.sellamt * payaddshare, 2);
                                        if (i == (prom1.Full2MoneyDetailList.Count - 1))
                                        {
                                            rrpaypmt = promAmt - runpayaddshare;
                                        }
                                        saleModel.bxxpxxflag = 3;

                                        // A qty of 0 throws DivideByZeroException here.
                                        saleModel.rrprice = Math.Round(rrpaypmt / saleModel.qty, 6);
                                        runpayaddshare += rrpaypmt;
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            if (updateCurrentDetailListDetail.Count > 0)
            {
                // New lines are numbered after the highest existing saleno and take saleid, sid
                // and spid from detailList[0], so detailList must not be empty here.
                int maxSaleno = saleKKDetail.Max(c => c.saleno);
                foreach (t_sale_detail_Model item in updateCurrentDetailListDetail)
                {
                    maxSaleno++;
                    item.saleid = detailList[0].saleid;
                    item.saleno = maxSaleno;
                    item.sid = detailList[0].sid;
                    item.spid = detailList[0].spid;
                    saleKKDetail.Add(item);
                }
            }

            return BaseHelper.ToObservableCollection(saleKKDetail);
        }

        #region 同步促销、优惠活动

        /// <summary>
        /// 同步促销、优惠活动
        /// </summary>
        public static void SynPromotionData()
        {
            // Pulls the five promotion tables in this order, only the last with true. The
            // in-memory lists are not reloaded; LoadPromotion has to run for the new data to take
            // effect.
            IUpdateDataBusiness BusinessData = new UpdateDataBusiness();
            //更新促销主表
            BusinessData.UpdateData<t_mp_pt_master_Model>("t_mp_pt_master", false);
            //更新促销明细表
            BusinessData.UpdateData<t_mp_pt_detail_Model>("t_mp_pt_detail", false);
            //更新促销策略表
            BusinessData.UpdateData<t_mp_store_Model>("t_mp_store", false);
            //更新促销赠品表
            BusinessData.UpdateData<t_mp_pt_free_Model>("t_mp_pt_free", false);
            //更新促销不参与商品表
            BusinessData.UpdateData<t_mp_pt_item_Model>("t_mp_pt_item", true);
        }
        #endregion
    }
}
