/*
 * Loads the current store's active promotions from the local database into static lists shared
 * with CommBusiness, and applies promotions to sale lines in two ways. GetPrice compares up to
 * three candidate prices for one line (the product's own promotion price, a special price and a
 * discount), writes the winner onto the line in place, then shows lines flagged as new on the main
 * and customer screens. GetPresent runs gift and money-off evaluators on a deep copy of the whole
 * sale, lets the user choose in a dialog, and returns a rebuilt collection with adjusted prices
 * and appended gift lines. SynPromotionData refreshes the promotion tables that LoadPromotion
 * reads.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using TelriVo.UI;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Holds no state apart from the static promotion lists; every method is static and works on
    /// the sale lines passed in.
    /// </summary>
    public static class PromotionService
    {
       

        /// <summary>
        /// Active promotion headers for this store as of today, null until LoadPromotion runs; the
        /// same list object is also assigned to CommBusiness.promMaster.
        /// </summary>
        public static List<t_mp_pt_master_Model> promMaster;
        /// <summary>
        /// Detail rows of the loaded headers, limited to rows whose stopflag is not 0.
        /// </summary>
        public static List<t_mp_pt_detail_Model> promDetail;
        /// <summary>
        /// Free rows belonging to the loaded headers.
        /// </summary>
        public static List<t_mp_pt_free_Model> promFree;
        /// <summary>
        /// Rows of t_mp_pt_item with status 1 for the SPID.
        /// </summary>
        public static List<t_mp_pt_item_Model> promInvalidItem;
        /// <summary>
        /// Every row of t_bi_type, loaded without a filter.
        /// </summary>
        public static List<t_bi_type_Model> productTypes;

        /// <summary>
        /// Rebuilds every static list in one pass; the header query must come first because its
        /// bill ids form the IN list for the detail and free queries.
        /// </summary>
        public static void LoadPromotion()
        {
            promMaster = null;
            // Selects headers with status 1 and singflag 1 for the configured spid, started on or
            // before today, and linked to this sid through t_mp_store rows with setflag 1 and
            // billflag CX; no end-date test is made here.
            string strSql = string.Format("select * From t_mp_pt_master a, t_mp_store b where a.billid = b.sbillid and a.status = 1 and a.singflag = 1 and a.spid={0} and datetime('{1}') >= a.startdate and b.sid = {2} and b.setflag = 1 and b.billflag = 'CX' ", CommBusiness.systemParam.spid, DateTime.Now.ToString("yyyy-MM-dd"), CommBusiness.systemParam.sid);
            promMaster = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_master_Model>(strSql);
            // Builds a quoted, comma-separated id list, e.g. bill ids A1 and B2 give 'A1','B2'
            // once the trailing comma is trimmed.
            string promID = "";
            foreach (t_mp_pt_master_Model prom in promMaster)
            {
                promID += "'" + prom.billid + "',";

            }
            // The trim is skipped when no header matched, leaving the list empty.
            if (promID.Length > 0)
            {
                promID = promID.TrimEnd(',');
            }

            promDetail = null;
            strSql = string.Format("select * From t_mp_pt_detail Where mbillid in ({0}) and stopflag != 0  ", promID);
            promDetail = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_detail_Model>(strSql);

            promFree = null;
            strSql = string.Format("select * From t_mp_pt_free where fbillid in ({0})", promID);
            promFree = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_free_Model>(strSql);

            promInvalidItem = null;
            // Unlike the header query, the SPID here comes from CommBusiness.GetSPID() rather than
            // systemParam.spid.
            strSql = string.Format("select * From t_mp_pt_item where status = 1 and spid = {0}", CommBusiness.GetSPID());
            promInvalidItem = SeviceLayer.DbService.DbHelper.ExecuteList<t_mp_pt_item_Model>(strSql);

            productTypes = DBBusiness.ProductBusiness.GetData<t_bi_type_Model>("t_bi_type", null,null);


            // Publishes the same list references to CommBusiness, so code reading either side sees
            // the latest load.
            CommBusiness.promMaster = promMaster;
            CommBusiness.promDetail = promDetail;
            CommBusiness.promFree = promFree;
            CommBusiness.promInvalidItem = promInvalidItem;
            CommBusiness.productTypes = productTypes;

        }

        /// <summary>
        /// 商品促销改价处理
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="detailList"></param>
        /// <param name="recalculate">是否重新计算</param>
        /// <returns></returns>
        public static ObservableCollection<t_sale_detail_Model> GetPrice(ref t_sale_detail_Model detail, MemberInfoModel member, ObservableCollection<t_sale_detail_Model> detailList, bool recalculate)
        {

            //基准价格
            decimal min = detail.rrprice;
            // rrprice holds the best candidate price so far, while min keeps the line's starting
            // price as the ceiling a candidate must stay at or below.
            decimal rrprice = detail.rrprice;
            //基准折扣
            decimal disc = detail.discount;
            // disc tracks the rate that goes with the current best candidate; discount is later
            // reused for the discount evaluator's rate.
            decimal discount = detail.discount;

            // discType records which candidate won: 6 for the product's own promotion price, 1 for
            // a special price, 2 for a discount; 0 leaves the line unchanged.
            int discType = 0;
            string promProductCode = "";


            //首先检查商品自带的促销价是否比优惠券价格低 。
            if (detail.ProductInfo != null && detail.ProductInfo.promotionflag == 1 && detail.ProductInfo.promotionflag != null && detail.ProductInfo.promotionprice != null && detail.ProductInfo.promotionprice > 0 && detail.ProductInfo.promotionbegintime != null && detail.ProductInfo.promotionendtime != null)
            {
                // The promotion price is considered only with promotionflag 1, a positive price
                // and both time bounds set.
                decimal? temPrice = detail.ProductInfo.promotionprice;

                //会员折扣
                if (CommBusiness.systemParam.MemberDisByDiscount == "1")
                {
                    // With member discount by rate enabled, a member and a rate strictly between 0
                    // and 100 scale the promotion price, e.g. 50 at rate 90 gives 45.000.
                    if (member != null && disc > 0 && disc < 100 )
                    {
                        temPrice = Math.Round((decimal)temPrice * disc / 100, 3); ;
                    }
                }

             
                if (temPrice <min )
                {
                    //不能超范围折扣
                    DateTime currDate = DateTime.Now;
                    // The promotion price counts only while the current time lies within the
                    // inclusive begin and end times.
                    if (currDate >= detail.ProductInfo.promotionbegintime && currDate <= detail.ProductInfo.promotionendtime)
                    {
                        //使用商品档案内的促销价 直接赋值给明细
                        if (detail.ProductInfo.itempromotionflag == 1)
                        {
                            // With itempromotionflag 1 the price is written straight to the line
                            // with specpriceflag 6 and the method returns at once, so the special
                            // price and discount checks and the new-line display loop below do not
                            // run.
                            detail.discount = disc;
                            detail.rrprice = (decimal)temPrice;
                            detail.specpriceflag = 6;
                            detail.monitorflag = 0;
                            Log4NetService.NotesToFile("商品" + detail.productname + "已取到商品档案里的促销价");
                            return detailList;
                        }
                        else
                        {
                            // Otherwise it only becomes the current candidate, and later checks
                            // can still beat it.
                            if (temPrice < rrprice)
                            {
                                discType = 6;
                                rrprice = (decimal)temPrice;
                            }

                        }
                        
                    }

                }
            }






            List<t_sale_detail_Model> details = detailList.ToList();

            PromSuper prom2 = new PromSpecPrice(member, details);
            // Result slots used here: [0] status, [1] price, [2] rate, [3] batch scope, [4]
            // product or type code.
            object[] res = prom2.GetResult(detail, 0, recalculate, detailList);
            int status = (int)res[0];
            decimal tempprice = (decimal)res[1];
            // A special price wins only if its status and price are non-zero and the price is
            // strictly below the current candidate, which may already be the promotion price.
            if (status != 0 && tempprice != 0 && tempprice < rrprice)//特价比促销低 特价小
            {
                discType = 1;
                rrprice = (decimal)res[1];
                disc = (decimal)res[2];
                promProductCode = res[4] == null ? "" : res[4].ToString();
            }

            PromSuper prom1 = new PromDiscount(member, details);
            // Result slots: [0] discount rate, [1] resulting price.
            object[] res1 = prom1.GetResult(detail);
            discount = (decimal)res1[0];
            decimal tempdiscount = (decimal)res1[1];
            // The rate is compared with disc, which may already hold the special price's rate, so
            // a discount with that same rate is ignored even when cheaper.
            if (discount != disc && discount != 0 && tempdiscount < rrprice)//折扣不等于 原有 折扣
            {
                discType = 2;
                rrprice = tempdiscount;
                disc = discount;
            }

            // Each branch writes the line only when the winning price does not exceed the starting
            // price, and clears monitorflag.
            switch (discType)
            {
                case 1:
                    if (rrprice <= min)
                    {
                        // The line's specpriceflag takes the special price status itself rather
                        // than a fixed code.
                        detail.specpriceflag = status;
                        detail.rrprice = rrprice;
                        detail.discount = disc;
                        detail.monitorflag = 0;

                        // Status 3 spreads the special price to other lines; only lines with
                        // specpriceflag 0 or 3 qualify, except scope 3, which takes every line.
                        if (status == 3)//临时特价
                        {
                            List<t_sale_detail_Model> BatchDetailList = new List<t_sale_detail_Model>();
                            switch ((int)res[3])
                            {
                                case 0://所选商品
                                    string updateProductID = detail.productid;
                                    BatchDetailList = detailList.ToList().FindAll(c => c.productid == updateProductID && (c.specpriceflag == 0 || c.specpriceflag == 3));
                                    break;
                                case 1://商品类别一样
                                    // Scope 1 pairs each line with the product types and keeps
                                    // lines whose type code starts with the code from res[4];
                                    // types are read afresh here rather than taken from
                                    // productTypes.
                                    List<t_bi_type_Model> typeList = DBBusiness.ProductBusiness.GetData<t_bi_type_Model>("t_bi_type", null, null);
                                    var list = from d in details from t in typeList select new { d, t };
                                    var allList = from a in list where a.d.typeid == a.t.typeid && a.t.code.StartsWith(promProductCode) && (a.d.specpriceflag == 0 || a.d.specpriceflag == 3) select a.d;

                                    BatchDetailList.AddRange(allList.ToList());
                                    break;
                                case 2://品牌一致
                                    string brandname = detail.brand;
                                    BatchDetailList = detailList.ToList().FindAll(c => c.brand == brandname && (c.specpriceflag == 0 || c.specpriceflag == 3));
                                    break;
                                 case 3://全部商品
                                    BatchDetailList = detailList.ToList();
                                    break;
                            }

                            // Scope 0 copies the single price, as those lines share the product
                            // id; other scopes recompute each line from its own sellprice at the
                            // special rate.
                            if ((int)res[3] == 0)
                            {
                                foreach (t_sale_detail_Model d in BatchDetailList)
                                {
                                    if (rrprice < d.rrprice)
                                    {
                                        d.specpriceflag = status;
                                        d.rrprice = rrprice;
                                        d.discount = disc;
                                        d.monitorflag = 0;
                                    }
                                }
                            }
                            else
                            {
                                foreach (t_sale_detail_Model d in BatchDetailList)
                                {
                                    // E.g. sellprice 80 at rate 85 gives 68.000; the line changes
                                    // only if that is below its current rrprice.
                                    decimal tmrrprice = Math.Round(d.sellprice * disc / 100, 3);
                                    if (tmrrprice < d.rrprice)
                                    {
                                        d.specpriceflag = status;
                                        d.rrprice = tmrrprice;
                                        d.discount = disc;
                                        d.monitorflag = 0;
                                    }
                                }
                            }
                        }

                    }
                    break;
                case 2:
                    if (rrprice <= min)
                    {
                        detail.discount = disc;
                        detail.rrprice = rrprice;
                        // A discount win is marked with specpriceflag 4.
                        detail.specpriceflag = 4;
                        detail.monitorflag = 0;
                    }
                    break;
                case 6:
                    if (rrprice <= min)
                    {
                        detail.discount = disc;
                        detail.rrprice = rrprice;
                        detail.specpriceflag = 6;
                        detail.monitorflag = 0;
                    }
                    break;

            }



            // Lines still flagged as new are finished here once: flag cleared, product info
            // loaded, display column chosen and the line shown.
            foreach (t_sale_detail_Model d in detailList)
            {
                if (d.newdetailflag)
                {
                    d.newdetailflag = false;

                    if (d.ProductInfo == null)
                    {
                        // Product info is loaded by product id when missing, and an empty model is
                        // used if none is found, so the display code below can read its fields.
                        d.ProductInfo = DBBusiness.ProductBusiness.QueryProduct(d.productid);
                    }
                    if (d.ProductInfo == null)
                    {
                        d.ProductInfo = new t_bi_product_Model();
                    }

                    //控制界面列表商品行的显示
                    if (CommBusiness.systemParam.ShowBarColContent == "条码")
                    {
                        // The barcode column's value depends on a text setting compared against
                        // three fixed labels; a setting matching none leaves showbarcolvalue as it
                        // was.
                        d.showbarcolvalue = d.productcode;
                    }
                    if (CommBusiness.systemParam.ShowBarColContent == "色码")
                    {
                        d.showbarcolvalue = d.ProductInfo.colorcode;
                    }
                    if (CommBusiness.systemParam.ShowBarColContent == "自编码")
                    {
                        // When the product has no own code, the product code is shown instead.
                        if (string.IsNullOrWhiteSpace(d.ProductInfo.code))
                        {
                            d.showbarcolvalue = d.productcode;
                        }
                        else
                        {
                            d.showbarcolvalue = d.ProductInfo.code;
                        }

                    }


                    // The line is selected in the main view model before being added to the cart
                    // panel.
                    Program.zmmainVeiwModel.SelectCurrentDetail(d);

                    // The panel is updated only when IsListMode is "0"; the customer screen gets
                    // the same line only when it is enabled and exists.
                    if (Program.systemParam.IsListMode == "0")
                    {
                        Program.main.detailLisboxctl.AddSCartSvSPanelChild(d);
                    }
                    if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                    {//如果打开客显也同时添加
                        Program.DepScreen.detailLisboxctl.AddSCartSvSPanelChild(d);
                    }

                }
            }

            // The same collection passed in is returned, its line objects changed in place.
            return detailList;
        }



        /// <summary>
        /// When no promotion qualifies or the dialog is cancelled, the original collection comes
        /// back unchanged.
        /// </summary>
        public static ObservableCollection<t_sale_detail_Model> GetPresent(MemberInfoModel member, ObservableCollection<t_sale_detail_Model> detailList)
        {

            List<PromotionInfo> promInfos = new List<PromotionInfo>();

            // The deep copy keeps the edits below off the caller's lines until it adopts the
            // returned collection.
            List<t_sale_detail_Model> details = ObjectCopierExtensions.DeepClone<List<t_sale_detail_Model>>(detailList.ToList());

            PromSuper prom1 = new PromFull2Money(member, details);
            prom1.GetPromotion();
            if (prom1.OKPromotionList != null && prom1.OKPromotionList.Count > 0)
            {
                promInfos.AddRange(prom1.OKPromotionList);
            }


            PromSuper prom2 = new PromFull2Product(member, details);
            prom2.GetPromotion();
            if (prom2.OKPromotionList != null && prom2.OKPromotionList.Count > 0)
            {
                promInfos.AddRange(prom2.OKPromotionList);
            }

            PromSuper prom3 = new PromX2X(member, details);
            prom3.GetPromotion();
            if (prom3.OKPromotionList != null && prom3.OKPromotionList.Count > 0)
            {
                promInfos.AddRange(prom3.OKPromotionList);
            }

            if (promInfos.Count <= 0)
            {
                return detailList;
            }
            PromotionSelect w = new PromotionSelect(promInfos);
            // Only an explicit false result returns early; otherwise the selected promotions are
            // applied.
            if (w.ShowDialog() == false)
            {
                return detailList;
            }

            // details1 collects gift lines to append after every selected promotion has been
            // applied.
            List<t_sale_detail_Model> details1 = new List<t_sale_detail_Model>();

            // Only promotions ticked in the dialog are applied, in list order.
            List<PromotionInfo> promsel = promInfos.FindAll(c => c.IsSelected);

            foreach (PromotionInfo prom in promsel)
            {
                switch (prom.billtype)//1:'N元N折',2:'N元N件',3:'满M元现金',4:'满M元换购',5:'X件换X件',6:'满M元换N元商品',7:'满M件打N折N元',
                {
                    case 5://'X件换X件',
                        prom3 = new PromX2X(prom);
                        // Type 5 yields gift lines; the lines used to earn them lose any special
                        // price, going back to sellprice with flag 0, matched in the copy by
                        // saleno.
                        List<t_sale_detail_Model> presents = (List<t_sale_detail_Model>)prom3.GetResult();
                        if (presents != null && presents.Count > 0)
                        {
                            details1.AddRange(presents);

                            if (prom.Full2MoneyDetailList != null && prom.Full2MoneyDetailList.Count > 0)
                            {
                                foreach (t_sale_detail_Model detail in prom.Full2MoneyDetailList)
                                {
                                    t_sale_detail_Model tmDetail = details.FirstOrDefault(c => c.saleno == detail.saleno && c.specpriceflag != 0);
                                    if (tmDetail != null)
                                    {
                                        tmDetail.specpriceflag = 0;
                                        tmDetail.rrprice = tmDetail.sellprice;
                                    }
                                }
                            }
                        }
                        break;
                    case 6://"满M元换N元商品"
                        prom2 = new PromFull2Product(prom);
                        List<t_sale_detail_Model> presents1 = (List<t_sale_detail_Model>)prom2.GetResult();
                        if (presents1 != null && presents1.Count > 0)
                        {
                            details1.AddRange(presents1);
                        }
                        break;
                    case 7:
                        prom1 = new PromFull2Money(prom);
                        // The amount off comes from the promotion's CalcAmount, and nothing
                        // changes when it is zero or less.
                        decimal prommoney = (decimal)prom1.GetResult(prom.CalcAmount);
                        if (prommoney > 0)
                        {
                            decimal totalPromRRamt = prom.Full2MoneyDetailList.Sum(c => c.rramt);  //参加促销商品的总价
                            decimal promamt = totalPromRRamt - prommoney;              //总价减去优惠的总额 剩下的钱
                            decimal totalSellamt = prom.Full2MoneyDetailList.Sum(c => c.sellamt);//计算打折的折扣率
                            // The rate is the remaining total over the sell total, e.g. rramt 60
                            // and 40, sellamt 60 and 40, 10 off: promamt 90, zk 0.9.
                            decimal zk = Math.Round(promamt / totalSellamt, 6);

                            //依次给每个存放到明细里面 保证明细的数量一致
                            decimal temmony = 0;
                            if (prom.Full2MoneyDetailList.Count > 0)
                            {
                                for (int i = 0; i < prom.Full2MoneyDetailList.Count; i++)
                                {
                                    t_sale_detail_Model tmDetail = details.FirstOrDefault(c => c.saleno == prom.Full2MoneyDetailList[i].saleno);
                                    if (tmDetail != null)
                                    {
                                        decimal tMoney = Math.Round(tmDetail.sellamt * zk, 2);
                                        // The last listed line takes promamt minus what earlier
                                        // lines got, so rounding loses nothing: in the example the
                                        // first line gets 54.00 and the last 36.
                                        if (i == prom.Full2MoneyDetailList.Count - 1)
                                        {
                                            tMoney = promamt - temmony;
                                        }
                                        tmDetail.bxxpxxflag = 3;
                                        // The unit price is the line's share divided by its
                                        // quantity, rounded to 6 places, and bxxpxxflag 3 marks
                                        // the line.
                                        tmDetail.rrprice = Math.Round(tMoney / tmDetail.qty, 6);
                                        temmony = temmony + tMoney;
                                    }

                                }
                            }
                        }
                        break;
                }

            }

            if (details1.Count > 0)
            {
                // Gift lines get salenos continuing past the highest existing one and take saleid,
                // sid and spid from the first original line.
                int i = details.Max(c => c.saleno);
                foreach (t_sale_detail_Model detail in details1)
                {
                    i++;
                    detail.saleid = detailList[0].saleid;
                    detail.saleno = i;
                    detail.sid = detailList[0].sid;
                    detail.spid = detailList[0].spid;
                    details.Add(detail);
                }
            }

            // A new collection is built from the edited copy, so callers must use the return value
            // to see the changes.
            return BaseHelper.ToObservableCollection(details);

        }

        /// <summary>
        /// 将从服务器端同步过来的促销数据更新到本地
        /// </summary>
        public static void SynPromotionData()
        {
            // Refreshes five promotion tables one after another: headers, details, stores, free
            // items, then item rules, the last call passing true. LoadPromotion reads these
            // tables, so its static lists show synced rows only after it runs again.
            IUpdateDataBusiness dataBusiness = new UpdateDataBusiness();

            dataBusiness.UpdateData<t_mp_pt_master_Model>("t_mp_pt_master");     //促销主表
            dataBusiness.UpdateData<t_mp_pt_detail_Model>("t_mp_pt_detail");     //促销从表
            dataBusiness.UpdateData<t_mp_store_Model>("t_mp_store"); //促销门店
            dataBusiness.UpdateData<t_mp_pt_free_Model>("t_mp_pt_free"); //商品加价购表
            dataBusiness.UpdateData<t_mp_pt_item_Model>("t_mp_pt_item", true); //商品参与促销方式及禁止折让的商品表

        }
    }
}
