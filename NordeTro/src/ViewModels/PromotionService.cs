/*
 * Loads the active promotions from the local database into static lists and uses them to price
 * sale lines. LoadPromotion has to run first. It fills the lists and copies the same references
 * into CommBusiness. GetPrice compares three candidates for one line and writes the lowest price
 * into it: the product record's promotion price, a special-price bill and a discount bill. For
 * store-wide bills it also writes into other lines. GetPresent evaluates threshold promotions over
 * a cloned line list and returns that clone with extra lines added or reductions spread across
 * lines. SynPromotionData refreshes the five source tables through UpdateDataBusiness.
 */
using Models.Commands;
using NordeTro.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Models.DBModels;
namespace NordeTro.ViewModels
{
    public static class PromotionService
    {
        /// <summary>
        /// Promotion bills that matched the last LoadPromotion query. The field is null while a
        /// reload is running its query.
        /// </summary>
        public static List<t_mp_pt_master_Model> promMaster;
        /// <summary>
        /// Detail rows whose mbillid is one of the loaded bills and whose stopflag is not 0.
        /// </summary>
        public static List<t_mp_pt_detail_Model> promDetail;
        /// <summary>
        /// Rows whose fbillid is one of the loaded bills.
        /// </summary>
        public static List<t_mp_pt_free_Model> promFree;
        public static List<t_mp_pt_item_Model> promInvalidItem;   //剔除商品列表
        /// <summary>
        /// The whole t_bi_type table, loaded by LoadPromotion.
        /// </summary>
        public static List<t_bi_type_Model> productTypes;
        //加载满额促销
        public static void LoadPromotion()
        {
            promMaster = null;
            // Selects bills with status 1 and singflag 1 for this spid whose startdate is on or
            // before today. Each bill must link through t_mp_store to this sid with setflag 1 and
            // billflag 'CX'. Only the start date is compared here.
            string strSql = string.Format(@"select * From t_mp_pt_master a, t_mp_store b where a.billid = b.sbillid and a.status = 1 and a.singflag = 1 and a.spid={0} and datetime('{1}') >= a.startdate and b.sid = {2} and b.setflag = 1 and b.billflag = 'CX' ",
                ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.spid, DateTime.Now.ToString("yyyy-MM-dd"), ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.sid);
            promMaster = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_master_Model>(strSql);

            string strBillID = "";
            foreach (var t in promMaster)
            {
                // Builds a quoted, comma-separated list for the IN clauses below, doubling any
                // single quote inside a bill id. For example, ids A1 and B'2 become 'A1','B''2'.
                strBillID = strBillID + "'" + Convert.ToString(t.billid).Replace("'", "''") + "',";
            }
            if (strBillID.Length > 0)
            {
                strBillID = strBillID.TrimEnd(',');
            }

            promDetail = null;
            // Depends on strBillID, so the master query must run before this one.
            strSql = string.Format(@"select * From t_mp_pt_detail Where mbillid in ({0}) and stopflag != 0  ", strBillID);
            promDetail = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_detail_Model>(strSql);


            promFree = null;
            strSql = string.Format(@"select * From t_mp_pt_free where fbillid in ({0})", strBillID);
            promFree = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_free_Model>(strSql);

            promInvalidItem = null;
            // This query does not depend on the loaded bills; it filters only by status and the
            // spid from GetSPID.
            strSql= string.Format(@"select * From t_mp_pt_item where status = 1 and spid = {0}",ComBusinessLayer.BaseBusiness.CommBusiness.GetSPID());
            promInvalidItem = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_item_Model>(strSql);

            productTypes = ProductBusiness.GetData<t_bi_type_Model>("t_bi_type");

            // Hands the same list objects to CommBusiness, so code reading them there sees this
            // load.
            CommBusiness.promMaster = promMaster;
            CommBusiness.promDetail = promDetail;
            CommBusiness.promFree = promFree;
            CommBusiness.promInvalidItem = promInvalidItem;
            CommBusiness.productTypes = productTypes;
        }

        /// <summary>
        /// Changes detail in place and returns the same detailList it was given. Each candidate
        /// price must be lower than the best found so far, which is held in rrpricebefore. The
        /// final switch then writes only the winning source.
        /// </summary>
        public static ObservableCollection<t_sale_detail_Model> GetPrice(ref t_sale_detail_Model detail, MemberInfoModel member, ObservableCollection<t_sale_detail_Model> detailList, bool recalculate, PosMainViewModel.PanelAddDetailHandler panelAddDetail)
        {
            decimal rrpricebefore = detail.rrprice; //原价
            decimal dcPrice = detail.rrprice; //促销后价格
            decimal dcDiscount = detail.discount; //折扣
            int type = 0;
            int promPriceSpecBillType = 0;
            // Holds the product record's promotion price at first; later it is reused for the
            // discount returned by PromDiscount.
            decimal dcDiscount2 = 100; //折扣
            int saleModel = 0;
            string promProductCode = "";
            //先取得商品档案促销价
            if (detail.ProductInfo != null && detail.ProductInfo.promotionflag == 1 &&
               detail.ProductInfo.promotionprice != null && detail.ProductInfo.promotionprice > 0 &&
               detail.ProductInfo.promotionbegintime != null && detail.ProductInfo.promotionendtime != null)
            {
                dcDiscount2 = detail.ProductInfo.promotionprice.Value;
                // When MemberDisByDiscount is "1" and a member is present, the line's discount is
                // applied on top. For example, promotion price 8 with discount 90 gives 7.2.
                if (CommBusiness.systemParam.MemberDisByDiscount == "1" && member != null && dcDiscount > 0 && dcDiscount < 100)
                {
                    dcDiscount2 = Math.Round(dcDiscount2 * dcDiscount / 100, 3);
                }
                if (dcDiscount2 < rrpricebefore)
                {
                    if (DateTime.Now >= detail.ProductInfo.promotionbegintime && DateTime.Now <= detail.ProductInfo.promotionendtime)
                    {
                        // With itempromotionflag 1, pricing ends here: the line takes the record
                        // price and no bill is checked. Otherwise (type 6) the record price only
                        // becomes the bar that the bills must beat.
                        if (detail.ProductInfo.itempromotionflag == 1)
                        {
                            var rdetail = detail;
                            rdetail.discount = dcDiscount;
                            rdetail.rrprice = dcDiscount2;
                            rdetail.specpriceflag = (int)Constants.PriceAdjustType.Itempromtype;
                            rdetail.monitorflag = 0;
                            Log4NetService.NotesToFile("商品" + rdetail.productname + "已取到商品档案里的促销价");
                            return detailList;
                        }
                        else
                        {
                            type = 6;
                           
                            rrpricebefore = dcDiscount2;
                        }
                    }
                }
            }
            // ToList copies the collection but not the line objects, so changes made through
            // newDetaillist reach the same lines held in detailList.
            List<t_sale_detail_Model> newDetaillist = detailList.ToList();
            PromSuper specPrice = new PromSpecPrice(member,newDetaillist);
            // Results are read by position: 0 bill type, 1 price, 2 discount, 3 sale model, 4
            // product code (which may be null).
            object[] objs = specPrice.GetResult( detail,0, recalculate,detailList);
            promPriceSpecBillType = (int)objs[0];
            dcPrice = (decimal)objs[1];

            // A zero bill type or a zero price means no special price was found.
            if (promPriceSpecBillType != 0 && dcPrice != 0 && dcPrice < rrpricebefore)
            {
                type = 1;
                rrpricebefore = dcPrice;
                dcDiscount = (decimal)objs[2];
                saleModel = (int)objs[3];
                promProductCode = objs[4] == null ? "" : objs[4].ToString();
            }


            PromSuper promDiscount = new PromDiscount(member, newDetaillist);
            // Index 0 is a discount and index 1 the price it gives.
            object[] objs2 = promDiscount.GetResult(detail);
            dcDiscount2 = (decimal)objs2[0];
            dcPrice = (decimal)objs2[1];
            // The discount bill wins only if its discount is non-zero and differs from the current
            // one, and its price beats the best so far. In that case it overrides a special price
            // chosen above.
            if (dcDiscount2 != dcDiscount && dcDiscount2 != 0 && dcPrice < rrpricebefore)
            {
                type = 2;
                rrpricebefore = dcPrice;
                dcDiscount = dcDiscount2;
            }


            // Type 0 means no candidate won, and the line is left as it is.
            switch (type)
            {
                case 1://特价
                    if (rrpricebefore <= detail.rrprice)
                    {
                        detail.specpriceflag = promPriceSpecBillType;
                        detail.rrprice = rrpricebefore;
                        detail.discount = dcDiscount;
                        detail.monitorflag = 0;
                        //适应全场的
                        if (promPriceSpecBillType == (int)Constants.PriceAdjustType.Promtype)
                        {
                            // Collects the lines that share a store-wide price; which lines are
                            // chosen depends on saleModel.
                            List<t_sale_detail_Model> addlist = new List<t_sale_detail_Model>();
                            switch (saleModel)
                            {
                                case 0://全场按商品
                                    
                                    var updateProductID = detail.productid;
                                    // Only lines with specpriceflag 0 or 3 are taken, so lines
                                    // priced by other rules are left alone.
                                    addlist = detailList.ToList().FindAll(c => c.productid == updateProductID && (c.specpriceflag == 0 || c.specpriceflag == 3));
                                    break;
                                case 1: //按大类
                                    List<t_bi_type_Model> typeList = ProductBusiness.GetData<t_bi_type_Model>("t_bi_type");
                                    // Pairs every line with every type and keeps those whose type
                                    // code starts with promProductCode. For example, "01" matches
                                    // the codes "01" and "0102".
                                    var typelst = from d in newDetaillist
                                                  from t in typeList
                                                  select new { d, t };
                                    var upper = from a in typelst
                                                where a.d.typeid == a.t.typeid && a.t.code.StartsWith(promProductCode) && (a.d.specpriceflag == 0 || a.d.specpriceflag == 3)
                                                select a.d;
                                    addlist.AddRange(upper.ToList());
                                    break;
                                case 2: //按品牌
                                    var updateBrand = detail.brand;
                                    addlist = detailList.ToList().FindAll(c => c.brand == updateBrand && (c.specpriceflag == 0 || c.specpriceflag == 3));
                                    break;
                                case 3: //全场
                                    // Takes every line, with no filter on specpriceflag.
                                    addlist = detailList.ToList();
                                    break;
                            }
                            // saleModel 0 copies the fixed price. The other models rescale each
                            // line's sellprice by the discount, e.g. sellprice 20 with discount 80
                            // gives 16.000. Either way the new price is applied only if it is
                            // below that line's current rrprice.
                            if (saleModel == 0)
                            {
                                foreach (var sDetail in addlist)
                                {
                                    if (rrpricebefore < sDetail.rrprice)
                                    {
                                        sDetail.specpriceflag = promPriceSpecBillType;
                                        sDetail.rrprice = rrpricebefore;
                                        sDetail.discount = dcDiscount;
                                        sDetail.monitorflag = 0;
                                    }
                                }
                            }
                            else
                            {
                               
                                foreach (var sDetail in addlist)
                                {
                                    decimal dcNewPrice = Math.Round(sDetail.sellprice * dcDiscount / 100, 3);
                                    if (dcNewPrice < sDetail.rrprice)
                                    {
                                        sDetail.specpriceflag = promPriceSpecBillType;
                                        sDetail.rrprice = dcNewPrice;
                                        sDetail.discount = dcDiscount;
                                        sDetail.monitorflag = 0;
                                    }
                                }
                            }
                        }
                    }
                    break;
                case 2://会员折扣
                    if (rrpricebefore <= detail.rrprice)
                    {
                        detail.discount = dcDiscount;
                        detail.rrprice = rrpricebefore;
                        detail.specpriceflag = (int)Constants.PriceAdjustType.Discounttype;
                        detail.monitorflag = 0;
                    }
                    break;
                case 6://全场
                    if (rrpricebefore <= detail.rrprice)
                    {
                        detail.discount = dcDiscount;
                        detail.rrprice = rrpricebefore;
                        detail.specpriceflag = (int)Constants.PriceAdjustType.Itempromtype;
                        detail.monitorflag = 0;
                    }
                    break;
            }

            // Each line flagged newdetailflag is passed once to panelAddDetail, and its flag is
            // cleared so a later call does not report it again.
            foreach (var sdetailitem in detailList)
            {
                if (sdetailitem.newdetailflag)
                {
                    sdetailitem.newdetailflag = false;
                    panelAddDetail(sdetailitem);
                }
            }


            return detailList;
        }


        public static ObservableCollection<t_sale_detail_Model> GetPresent(MemberInfoModel member, ObservableCollection<t_sale_detail_Model> detailList)
        {
            List<PromotionInfo> promlist = new List<PromotionInfo>();
            // Every change below is made on detailClone, and the returned collection is built from
            // it, so callers must use the return value.
            var detailClone = detailList.ToList().DeepClone();
            PromSuper prom = new PromFull2Money(member, detailClone);
            prom.GetPromotion();
            if (prom.OKPromotionList!=null && prom.OKPromotionList.Count > 0)
            {
                promlist.AddRange(prom.OKPromotionList);
            }
            
            if (promlist.Count <= 0)
            {
                // When no promotion qualifies, the original detailList itself is returned.
                return detailList;
            }
            //Select 选项
            PromFull2Money SelectPromFull2Money = null;
            // Because the start is 0, a promotion needs a positive amount to be picked; on a tie
            // the earlier promotion stays.
            decimal selectMoney = 0;
            foreach (PromotionInfo promotion in promlist)
            {
                var promFull2Money = new PromFull2Money(promotion);
                decimal Money = (decimal)promFull2Money.GetResult(promotion.CalcAmount);
                if (Money > selectMoney)
                {
                    selectMoney = Money;
                    SelectPromFull2Money = promFull2Money;
                }
            }

            if (SelectPromFull2Money != null)
            {
                SelectPromFull2Money.Promotion.IsSelected = true;
            }


            List<t_sale_detail_Model> list = new List<t_sale_detail_Model>();
            // Includes every promotion flagged IsSelected, not only the one just picked above.
            var lst = promlist.FindAll(c => c.IsSelected);

            foreach (var prome in lst)
            {
                switch (prome.billtype)
                {
                    case 5://买满几件几折
                        PromX2X x2x = new PromX2X(prome);
                        // Lines returned here are added to the sale below.
                        var promDetailListNew = (List<t_sale_detail_Model>)x2x.GetResult();
                        if (promDetailListNew != null && promDetailListNew.Count() > 0)
                        {
                            list.AddRange(promDetailListNew);
                        }
                        break;
                    case 6:
                        PromFull2Product full2Product = new PromFull2Product(prome);
                        List<t_sale_detail_Model> fulls = (List<t_sale_detail_Model>)full2Product.GetResult();
                        if (fulls != null && fulls.Count > 0)
                        {
                            list.AddRange(fulls);
                        }
                        break;
                    case 7://满金额减金额
                        var m = new PromFull2Money(prome);
                        // Spreads the reduction over the promotion's lines in proportion to
                        // sellamt. For example, rramt total 100 with reduction 10 gives p 90; with
                        // a sellamt total of 120 the ratio is 0.75. A line with sellamt 40 then
                        // gets 30.
                        decimal m1 = (decimal)m.GetResult(prome.CalcAmount);
                        if (m1 > 0)
                        {
                            decimal ss = prome.Full2MoneyDetailList.Sum(c => c.rramt);
                            decimal p = ss - m1;
                            decimal s = prome.Full2MoneyDetailList.Sum(c => c.sellamt);
                            decimal s1 = Math.Round(p / s, 6);
                            decimal totalm = 0;
                            if (prome.Full2MoneyDetailList.Count > 0)
                            {
                                for (var i = 0; i < prome.Full2MoneyDetailList.Count(); i++)
                                {
                                    var sdetail = detailClone.FirstOrDefault(c => c.saleno == prome.Full2MoneyDetailList[i].saleno);
                                    if (sdetail != null)
                                    {
                                        decimal m2 = Math.Round(sdetail.sellamt * s1, 2);
                                        // The last line takes p minus what is already assigned, so
                                        // rounding does not change the total. In the example, 90 -
                                        // 30 = 60.
                                        if (i == prome.Full2MoneyDetailList.Count() - 1)
                                        {
                                            m2 = p - totalm;
                                        }
                                        sdetail.bxxpxxflag = 3;
                                        // The new unit price is the line's share divided by qty,
                                        // rounded to 6 places.
                                        sdetail.rrprice = Math.Round(m2 / sdetail.qty, 6);
                                        totalm = totalm + m2;
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            if (list.Count > 0)
            {
                // New lines are numbered after the highest saleno. Their saleid, sid and spid are
                // copied from the first original line.
                var n = detailClone.Max(c => c.saleno);
                foreach (var sdetail in list)
                {
                    n++;
                    sdetail.saleid = detailList[0].saleid;
                    sdetail.saleno = n;
                    sdetail.sid = detailList[0].sid;
                    sdetail.spid = detailList[0].spid;
                    detailClone.Add(sdetail);
                }
            }
            return BaseHelper.ToObservableCollection(detailClone);
        }

        public static void SynPromotionData()
        {
            // Refreshes five tables; only the last call passes true.
            IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();
            updateDataBusiness.UpdateData<t_mp_pt_master_Model>("t_mp_pt_master", false);
            updateDataBusiness.UpdateData<t_mp_pt_detail_Model>("t_mp_pt_detail", false);
            updateDataBusiness.UpdateData<t_mp_store_Model>("t_mp_store", false);
            updateDataBusiness.UpdateData<t_mp_pt_free_Model>("t_mp_pt_free", false);
            updateDataBusiness.UpdateData<t_mp_pt_item_Model>("t_mp_pt_item", true);
        }
    }
}
