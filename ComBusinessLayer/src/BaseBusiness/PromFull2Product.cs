using System;
using System.Collections.Generic;
using System.Linq;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 满金额送商品(换购)
    /// </summary>
    public class PromFull2Product : PromSuper
    {
        private PromotionInfo Promotion;

        public PromFull2Product(MemberInfoModel member, List<t_sale_detail_Model> list)
        {
            PromBillType = 6;
            Member = member;
            DetailList = list;
            LoadProm();
        }

        /// <summary>
        /// Used only to build gift lines through GetResult.
        /// </summary>
        public PromFull2Product(PromotionInfo info)
        {
            Promotion = info;
        }

        /// <summary>
        /// A bill qualifies when the rramt of the lines it covers reaches upmoney. Its gifts
        /// (t_mp_pt_free rows of the bill) are copied into FreeList so the cashier's choice stays
        /// with this sale.
        /// </summary>
        public override void GetPromByProduct()
        {
            foreach (var master in GetActiveMasters())
            {
                var lines = GetPromLines(master);
                decimal amount = lines.Sum(c => c.rramt);
                var frees = PromFree.Where(c => c.fbillid == master.billid).ToList();
                if (lines.Count > 0 && frees.Count > 0 && master.upmoney > 0 && amount >= master.upmoney)
                {
                    var tempProm = AutoCopy(master);
                    tempProm.CalcAmount = amount;
                    tempProm.FreeList = frees.Select(f => new t_mp_pt_free_Model()
                    {
                        productid = f.productid,
                        productcode = f.productcode,
                        productname = f.productname,
                        sellprice = f.sellprice,
                        presentnum = f.presentnum,
                        addmoney = f.addmoney,
                        beginnum = f.beginnum,
                        CalcQty = amount,
                    }).ToList();
                    OKPromotionList.Add(tempProm);
                }
            }
        }

        /// <summary>
        /// 返回满额赠品明细: one line per selected gift, presentnum of it, or presentnum per full
        /// upmoney when repeatpresent is 1; priced at addmoney (换购加价), else free.
        /// </summary>
        public override object GetResult()
        {
            if (Promotion == null)
            {
                return null;
            }
            List<t_sale_detail_Model> result = new List<t_sale_detail_Model>();
            if (Promotion.FreeList == null) return result;
            DetailBusiness detailBll = new DetailBusiness();
            foreach (var free in Promotion.FreeList.Where(c => c.IsSelected))
            {
                var product = DBBusiness.ProductBusiness.QueryProduct(free.productid);
                if (product == null) continue;
                var addDetail = detailBll.ProductModelChangeDetail(product);
                addDetail.presentflag = 1;
                addDetail.qty = free.presentnum;
                if (Promotion.repeatpresent == 1 && Promotion.upmoney > 0)
                {
                    addDetail.qty = Math.Floor(free.CalcQty / Promotion.upmoney) * free.presentnum;
                }
                addDetail.rrprice = free.addmoney;
                addDetail.bxxpxxflag = 2; //促销标志满额送商品
                result.Add(addDetail);
            }
            return result;
        }
    }
}
