/*
 * Finds the "buy X get X" promotions that apply to the current sale and turns a chosen promotion's
 * selected gifts into sale lines. The first constructor sets bill type 5, calls LoadProm and keeps
 * a DeepClone copy of the sale lines so that GetPromByProduct can match promotion masters and
 * details against them. Each match is copied into OKPromotionList. The second constructor only
 * stores one PromotionInfo, which GetResult needs; after the first constructor Promotion stays
 * null and GetResult returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 买X送X
    /// </summary>
    public class PromX2X : PromSuper
    {
        private PromotionInfo Promotion;

        public PromX2X(MemberInfoModel member, List<t_sale_detail_Model> dlist)
        {
            PromBillType = 5;
            Member = member;
            LoadProm();
            DetailList = ObjectCopierExtensions.DeepClone<List<t_sale_detail_Model>>(dlist);
        }

        public PromX2X(PromotionInfo info)
        {
            Promotion = info;
        }

        // 买X送X
        public override void GetPromByProduct()
        {
            // The && operators bind tighter than ||, so salebound 1 applies to everyone, while
            // salebound 0 needs the member's VIP type or a viptypeid of "0" with a member present.
            var fixMasters = PromMaster.Where(pmaster =>
                CurrentPromDate >= pmaster.startdate && CurrentPromDate <= pmaster.enddate
                && CurrentPromTime >= pmaster.newstarttime && CurrentPromTime <= pmaster.newendtime
                   && pmaster.effectday.Contains(CurrentWeek) //修改星期
                   && pmaster.billtype == PromBillType
                   && (pmaster.salebound == 1 || pmaster.salebound == 0 && (pmaster.viptypeid == PromVipTypeID || pmaster.viptypeid == "0" && HasMember))
                   && pmaster.itemtype == 0);
            foreach (var master in fixMasters)
            {
                // Non-gift lines (presentflag 0) are summed per product before being compared, so
                // lines of product P with qty 2 and 1 give qty 3 and meet a beginnum of 3.
                var myPlist = from p in PromDetail
                              from d in (from t in DetailList where t.presentflag == 0 group t by t.productid into td select new { td.Key, productid = td.Max(c => c.productid), qty = td.Sum(c => c.qty) })
                              where p.productid == d.productid && d.qty >= p.beginnum && p.mbillid == master.billid //进一步判断条件
                              select new { p.presentspid, p.presentspcode, p.presentspname, p.presentnum, p.addmoney, d.qty, p.beginnum };
                if (myPlist.Count() > 0)
                {
                    var tempProm = AutoCopy(master);
                    tempProm.FreeList = new List<t_mp_pt_free_Model>();
                    tempProm.Full2MoneyDetailList = new List<t_sale_detail_Model>();
                    foreach (var tpi in myPlist)
                    {
                        tempProm.FreeList.Add(new t_mp_pt_free_Model()
                        {
                            productid = tpi.presentspid,
                            productcode = tpi.presentspcode,
                            productname = tpi.presentspname,
                            presentnum = tpi.presentnum,
                            CalcQty = tpi.qty,
                            beginnum = tpi.beginnum,
                            addmoney = tpi.addmoney,
                        });
                        // Sale lines that already hold the gift product are kept with the
                        // promotion in Full2MoneyDetailList.
                        if (DetailList.Where(c => c.productid == tpi.presentspid).Count() > 0)
                        {
                            tempProm.Full2MoneyDetailList.AddRange(DetailList.Where(c => c.productid == tpi.presentspid).ToList());
                        }
                    }

                    // Each master with at least one qualifying detail row adds one entry, so
                    // several promotions can be offered at once.
                    OKPromotionList.Add(tempProm);
                }
            }
        }

        /// <summary>
        /// 返回买X送X的赠品明细
        /// </summary>
        /// <returns></returns>
        public override object GetResult()
        {
            if (Promotion == null)
            {
                return null;
            }
            List<t_sale_detail_Model> result = new List<t_sale_detail_Model>();
            if ((Promotion.FreeList != null) && (Promotion.FreeList.Count > 0))
            {
                DetailBusiness detailBll = new DetailBusiness();
                foreach (var free in Promotion.FreeList)
                {
                    // Only gifts marked IsSelected become sale lines.
                    if (free.IsSelected)
                    {
                        var product = DBBusiness.ProductBusiness.QueryProduct(free.productid);
                        if (product != null)
                        {

                            var addDetail = detailBll.ProductModelChangeDetail(product);
                            addDetail.presentflag = 1;

                            if (Promotion.repeatpresent == 1)
                            {
                                // Repeating gifts scale with the bought quantity: CalcQty 7,
                                // beginnum 3 and presentnum 1 give Floor(7/3) × 1 = 2.
                                addDetail.qty = Math.Floor(free.CalcQty / free.beginnum) * free.presentnum;
                            }
                            else
                            {
                                addDetail.qty = free.presentnum;
                            }

                            // A nonzero addmoney becomes the gift's price; otherwise the gift is
                            // priced at zero.
                            if (free.addmoney != 0)
                            {
                                addDetail.rrprice = free.addmoney; //t_mp_pt_free_Model.addmoney //赠品加价
                            }
                            else
                            {
                                addDetail.rrprice = new decimal(0);
                            }
                            addDetail.bxxpxxflag = 1; //促销标志买x送x
                            result.Add(addDetail);

                        }
                    }
                }
            }
            return result;
        }
    }
}
