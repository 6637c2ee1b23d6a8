using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 折扣促销
    /// </summary>
    public class PromDiscount : PromSuper
    {
        public PromDiscount(MemberInfoModel member, List<t_sale_detail_Model> list)
        {
            PromBillType = 2;
            Member = member;
            DetailList = list;
            LoadProm();
        }

        /// <summary>
        /// Returns {discount, price}. A discount of 0 means no discount bill covers the line and
        /// the price is then the line's rrprice. Several bills: the lowest discount wins, then
        /// single product before category, brand and store-wide, then the most recently updated.
        /// </summary>
        public override object[] GetResult(t_sale_detail_Model detail, int checkOnlyBillType = 0, bool recalulate = false, ObservableCollection<t_sale_detail_Model> ReDetailList = null)
        {
            decimal discount = 0;
            decimal price = detail.rrprice;
            if (!HasProm()) return new object[] { discount, price };

            var listprom = from pmaster in GetActiveMasters()
                           join pdetail in PromDetail on pmaster.billid equals pdetail.mbillid
                           where pdetail.discount > 0 && pdetail.discount < 100 && IsPromProduct(pmaster, pdetail, detail)
                           orderby pdetail.discount, pmaster.itemtype, pmaster.updatetime descending
                           select pdetail.discount;
            if (!listprom.Any()) return new object[] { discount, price };

            discount = listprom.First();
            //会员单品是否按折扣设置: the member discount stacks, 90 and 80 give 72
            if (systemParam.MemberDisByDiscount == "1" && HasMember && detail.discount > 0 && detail.discount < 100)
            {
                discount = detail.discount * discount / 100;
            }
            price = Math.Round(detail.sellprice * discount / 100, 3);
            return new object[] { discount, price };
        }
    }
}
