using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 促销基类
    /// Reads the promotion bills that PromotionService.LoadPromotion left in CommBusiness and the
    /// clock of the moment the object is built. A subclass sets Member, DetailList and PromBillType,
    /// then calls LoadProm.
    /// </summary>
    public abstract class PromSuper
    {
        public List<t_sale_detail_Model> DetailList;
        public MemberInfoModel Member;
        //促销类型 1-特价 2-折扣 3-按数量特价 4-第N件特价 5-买X送X 6-满额赠品 7-满额减金额
        public int PromBillType;
        //满足条件的促销
        public List<PromotionInfo> OKPromotionList = new List<PromotionInfo>();

        protected List<t_mp_pt_master_Model> PromMaster;
        protected List<t_mp_pt_detail_Model> PromDetail;
        protected List<t_mp_pt_free_Model> PromFree;
        protected List<t_bi_type_Model> TypeList;

        protected DateTime CurrentPromDate;
        protected TimeSpan CurrentPromTime;
        //星期 1-7, 星期日为7
        protected string CurrentWeek;

        protected bool HasMember { get { return Member != null; } }
        protected string PromVipTypeID { get { return Member == null ? null : Member.typeid; } }
        protected SystemParam systemParam { get { return CommBusiness.systemParam; } }

        /// <summary>
        /// 加载促销单据
        /// </summary>
        protected void LoadProm()
        {
            PromMaster = CommBusiness.promMaster;
            PromDetail = CommBusiness.promDetail ?? new List<t_mp_pt_detail_Model>();
            PromFree = CommBusiness.promFree ?? new List<t_mp_pt_free_Model>();
            TypeList = CommBusiness.productTypes ?? new List<t_bi_type_Model>();
            DateTime now = DateTime.Now;
            CurrentPromDate = now.Date;
            CurrentPromTime = now.TimeOfDay;
            int week = (int)now.DayOfWeek;
            CurrentWeek = (week == 0 ? 7 : week).ToString();
        }

        protected bool HasProm()
        {
            return PromMaster != null && PromMaster.Count > 0;
        }

        /// <summary>
        /// 商品分类编码, "" when the category is unknown
        /// </summary>
        protected string GetTypeCode(string typeid)
        {
            var type = TypeList.FirstOrDefault(c => c.typeid == typeid);
            return type == null || type.code == null ? "" : type.code;
        }

        /// <summary>
        /// Masters of PromBillType in force now for this customer: date range, daily time window,
        /// weekday and sale bound, read as in PromSpecPrice and PromX2X.
        /// </summary>
        protected IEnumerable<t_mp_pt_master_Model> GetActiveMasters()
        {
            return PromMaster.Where(pmaster =>
                CurrentPromDate >= pmaster.startdate && CurrentPromDate <= pmaster.enddate
                && CurrentPromTime >= pmaster.newstarttime && CurrentPromTime <= pmaster.newendtime
                && pmaster.effectday.Contains(CurrentWeek)
                && pmaster.billtype == PromBillType
                && (pmaster.salebound == 1 || pmaster.salebound == 0 && (pmaster.viptypeid == PromVipTypeID || pmaster.viptypeid == "0" && HasMember)));
        }

        /// <summary>
        /// Whether a line falls under a promotion detail row by the master's itemtype: 0 product id,
        /// 1 category code prefix, 2 brand held in productname, 3 every product. Category, brand and
        /// store-wide rules skip products without promotionflag 1 and those in t_mp_pt_item.
        /// </summary>
        protected bool IsPromProduct(t_mp_pt_master_Model master, t_mp_pt_detail_Model pdetail, t_sale_detail_Model detail)
        {
            if (master.itemtype == 0) return pdetail.productid == detail.productid;
            if (detail.ProductInfo != null && detail.ProductInfo.promotionflag != 1) return false;
            if (CommBusiness.promInvalidItem != null && CommBusiness.promInvalidItem.Any(c => c.productid == detail.productid)) return false;
            switch (master.itemtype)
            {
                case 1:
                    return GetTypeCode(detail.typeid).StartsWith(pdetail.productcode);
                case 2:
                    return pdetail.productname == detail.brand;
                case 3:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Non-gift lines of the sale that a full-amount master covers.
        /// </summary>
        protected List<t_sale_detail_Model> GetPromLines(t_mp_pt_master_Model master)
        {
            var details = PromDetail.Where(c => c.mbillid == master.billid).ToList();
            return DetailList.Where(d => d.presentflag == 0
                && (master.itemtype == 3 ? IsPromProduct(master, null, d) : details.Any(p => IsPromProduct(master, p, d)))).ToList();
        }

        /// <summary>
        /// 促销单据复制成促销信息, every readable and writable property of the master is copied.
        /// </summary>
        protected PromotionInfo AutoCopy(t_mp_pt_master_Model master)
        {
            PromotionInfo info = new PromotionInfo();
            foreach (var p in typeof(t_mp_pt_master_Model).GetProperties())
            {
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(info, p.GetValue(master, null), null);
                }
            }
            //满额类型 1-每满重复
            info.repeatpresent = master.fulltype;
            return info;
        }

        /// <summary>
        /// 查找满足条件的促销, 结果在OKPromotionList
        /// </summary>
        public void GetPromotion()
        {
            OKPromotionList.Clear();
            if (!HasProm() || DetailList == null) return;
            GetPromByProduct();
        }

        public virtual void GetPromByProduct()
        {
        }

        /// <summary>
        /// 赠品明细
        /// </summary>
        public virtual object GetResult()
        {
            return null;
        }

        /// <summary>
        /// 满额优惠金额
        /// </summary>
        public virtual object GetResult(decimal amount)
        {
            return 0m;
        }

        /// <summary>
        /// 单行价格
        /// </summary>
        public virtual object[] GetResult(t_sale_detail_Model detail, int checkOnlyBillType = 0, bool recalulate = false, ObservableCollection<t_sale_detail_Model> ReDetailList = null)
        {
            return new object[] { 0, detail.rrprice };
        }
    }
}
