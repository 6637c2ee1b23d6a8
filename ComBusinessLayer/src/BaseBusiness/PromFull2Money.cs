using System;
using System.Collections.Generic;
using System.Linq;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 满金额减金额
    /// </summary>
    public class PromFull2Money : PromSuper
    {
        public PromotionInfo Promotion;

        public PromFull2Money(MemberInfoModel member, List<t_sale_detail_Model> list)
        {
            PromBillType = 7;
            Member = member;
            DetailList = list;
            LoadProm();
        }

        /// <summary>
        /// Used only to work out the money off through GetResult(amount).
        /// </summary>
        public PromFull2Money(PromotionInfo info)
        {
            Promotion = info;
        }

        /// <summary>
        /// A bill qualifies when the rramt of the lines it covers reaches upmoney. CalcAmount holds
        /// that sum and Full2MoneyDetailList those lines.
        /// </summary>
        public override void GetPromByProduct()
        {
            foreach (var master in GetActiveMasters())
            {
                var lines = GetPromLines(master);
                decimal amount = lines.Sum(c => c.rramt);
                if (lines.Count > 0 && master.upmoney > 0 && amount >= master.upmoney)
                {
                    var tempProm = AutoCopy(master);
                    tempProm.CalcAmount = amount;
                    tempProm.Full2MoneyDetailList = lines;
                    OKPromotionList.Add(tempProm);
                }
            }
        }

        /// <summary>
        /// 优惠金额: decmoney once the amount reaches upmoney, or once per full upmoney when
        /// repeatpresent is 1 (250 over 100 minus 20 gives 40). 0 below upmoney.
        /// </summary>
        public override object GetResult(decimal amount)
        {
            if (Promotion == null || Promotion.upmoney <= 0 || amount < Promotion.upmoney)
            {
                return 0m;
            }
            if (Promotion.repeatpresent == 1)
            {
                return Math.Floor(amount / Promotion.upmoney) * Promotion.decmoney;
            }
            return Promotion.decmoney;
        }
    }
}
