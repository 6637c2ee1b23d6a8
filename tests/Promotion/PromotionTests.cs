using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using NordeTro.ViewModels;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.Promotion
{
    /// <summary>
    /// Promotion bills are stored as the table sync stores them, loaded by the programs'
    /// PromotionService.LoadPromotion (NordeTro's here), and priced on sale lines built from products.
    /// </summary>
    [Collection("LocalDb")]
    public class PromotionTests
    {
        int nextId = 1;

        public PromotionTests()
        {
            LocalShop.Open();
            AddProduct("P1", 10m, "BrandA");
            AddProduct("P2", 20m, "BrandB");
            AddProduct("G1", 5m, "BrandA");
        }

        internal void AddProduct(string id, decimal price, string brand)
        {
            Store("t_bi_product", new List<t_bi_product_Model> { new t_bi_product_Model { id = nextId++, productid = id, spid = 1, barcode = id, name = id, sellprice = price, typeid = "T1", brandname = brand, status = 1, promotionflag = 1 } });
        }

        /// <summary>
        /// as the table sync writes downloaded rows
        /// </summary>
        internal static void Store<T>(string table, List<T> rows)
        {
            DBBusiness.UpdateDataBusiness.ReplaceData(table, "", rows);
        }

        internal t_mp_pt_master_Model Bill(string billid, int billtype, int itemtype)
        {
            DateTime today = DateTime.Today;
            return new t_mp_pt_master_Model
            {
                id = nextId++, spid = 1, sid = LocalShop.Store.id, billid = billid, billno = billid, billname = billid, status = 1, singflag = 1,
                billtype = billtype, itemtype = itemtype, salebound = 1, viptypeid = "",
                startdate = today.AddDays(-1), enddate = today.AddDays(1),
                starttime = today, endtime = today.AddDays(1).AddSeconds(-1), effectday = "1,2,3,4,5,6,7",
            };
        }

        internal void Save(t_mp_pt_master_Model bill, params t_mp_pt_detail_Model[] details)
        {
            Store("t_mp_pt_master", new List<t_mp_pt_master_Model> { bill });
            Store("t_mp_store", new List<t_mp_store_Model> { new t_mp_store_Model { id = (int)bill.id, sid = LocalShop.Store.id, sbillid = bill.billid, setflag = 1, billflag = "CX" } });
            foreach (var d in details)
            {
                d.id = nextId++;
                d.mbillid = bill.billid;
            }
            Store("t_mp_pt_detail", details.ToList());
        }

        internal static List<t_sale_detail_Model> Sale(params object[] productQty)
        {
            var list = new List<t_sale_detail_Model>();
            for (int i = 0; i < productQty.Length; i += 2)
            {
                var line = DBBusiness.DetailBusiness.ProductModelChangeDetail(DBBusiness.ProductBusiness.QueryProduct((string)productQty[i]));
                line.qty = Convert.ToDecimal(productQty[i + 1]);
                line.saleno = list.Count + 1;
                list.Add(DBBusiness.DetailBusiness.DetailCalc(line));
            }
            return list;
        }

        static object[] Discount(MemberInfoModel member, List<t_sale_detail_Model> sale, int line)
        {
            return new PromDiscount(member, sale).GetResult(sale[line]);
        }

        [Fact]
        public void SpecialPriceCoversItsProductOnly()
        {
            Save(Bill("SP", 1, 0), new t_mp_pt_detail_Model { productid = "P1", dcprice = 8m, discount = 80m });
            PromotionService.LoadPromotion();
            var sale = Sale("P1", 2, "P2", 1);
            PromSuper prom = new PromSpecPrice(null, sale);
            object[] p1 = prom.GetResult(sale[0], 0, false, new ObservableCollection<t_sale_detail_Model>(sale));
            object[] p2 = prom.GetResult(sale[1], 0, false, new ObservableCollection<t_sale_detail_Model>(sale));
            Assert.Equal(1, (int)p1[0]);
            Assert.Equal(8m, (decimal)p1[1]);
            Assert.Equal(0, (int)p2[0]);
            Assert.Equal(20m, (decimal)p2[1]);
        }

        [Fact]
        public void AllProductsQuantityTierCountsTheUnitsOfTheLines()
        {
            Save(Bill("QT", 3, 3), new t_mp_pt_detail_Model { beginnum = 3m, discount = 80m });
            PromotionService.LoadPromotion();
            var sale = Sale("P1", 2, "P2", 3);
            object[] p1 = new PromSpecPrice(null, sale).GetResult(sale[0], 0, false, new ObservableCollection<t_sale_detail_Model>(sale));
            Assert.Equal(3, (int)p1[0]);
            Assert.Equal(8m, (decimal)p1[1]);
        }

        [Fact]
        public void QuantityTierIsJudgedOnItsOwnPrice()
        {
            // P1 sells at 10: one at 10, three or more at 8 each
            Save(Bill("QP", 3, 0), new t_mp_pt_detail_Model { productid = "P1", beginnum = 1m, dcprice = 10m }, new t_mp_pt_detail_Model { productid = "P1", beginnum = 3m, dcprice = 8m });
            PromotionService.LoadPromotion();
            var sale = Sale("P1", 3);
            object[] p1 = new PromSpecPrice(null, sale).GetResult(sale[0], 0, false, new ObservableCollection<t_sale_detail_Model>(sale));
            Assert.Equal(3, (int)p1[0]);
            Assert.Equal(8m, (decimal)p1[1]);
        }

        [Fact]
        public void BuyXGetXGivesTheSelectedGiftOnceTheLinesReachBeginnum()
        {
            Save(Bill("X2X", 5, 0), new t_mp_pt_detail_Model { productid = "P1", beginnum = 2m, presentspid = "G1", presentnum = 1m });
            PromotionService.LoadPromotion();
            var sale = Sale("P1", 1, "P2", 1, "P1", 1);
            PromSuper prom = new PromX2X(null, sale);
            prom.GetPromotion();
            var info = Assert.Single(prom.OKPromotionList);
            Assert.Equal(5, info.billtype);
            var free = Assert.Single(info.FreeList);
            free.IsSelected = true;
            var gift = Assert.Single((List<t_sale_detail_Model>)new PromX2X(info).GetResult());
            Assert.Equal("G1", gift.productid);
            Assert.Equal(1, gift.presentflag);
            Assert.Equal(1m, gift.qty);
            Assert.Equal(0m, gift.rrprice);
        }

        [Fact]
        public void DiscountCoversTheBrandOnly()
        {
            Save(Bill("DC", 2, 2), new t_mp_pt_detail_Model { productname = "BrandA", discount = 80m });
            PromotionService.LoadPromotion();
            var sale = Sale("P1", 1, "P2", 1);
            Assert.Equal(new object[] { 80m, 8m }, Discount(null, sale, 0));
            Assert.Equal(new object[] { 0m, 20m }, Discount(null, sale, 1));
        }

        [Fact]
        public void FullAmountTakesMoneyOffOncePerThresholdWhenRepeated()
        {
            var once = Bill("FM1", 7, 3);
            once.upmoney = 30m;
            once.decmoney = 5m;
            Save(once);
            var repeat = Bill("FM2", 7, 3);
            repeat.upmoney = 15m;
            repeat.decmoney = 5m;
            repeat.fulltype = 1;
            Save(repeat);
            PromotionService.LoadPromotion();
            PromSuper prom = new PromFull2Money(null, Sale("P1", 2, "P2", 1));
            prom.GetPromotion();
            Assert.Equal(2, prom.OKPromotionList.Count);
            Assert.All(prom.OKPromotionList, c => Assert.Equal(40m, c.CalcAmount));
            Assert.All(prom.OKPromotionList, c => Assert.Equal(2, c.Full2MoneyDetailList.Count));
            var money = prom.OKPromotionList.ToDictionary(c => c.billid, c => (decimal)new PromFull2Money(c).GetResult(c.CalcAmount));
            Assert.Equal(5m, money["FM1"]);
            Assert.Equal(10m, money["FM2"]);
            Assert.Equal(0m, (decimal)new PromFull2Money(prom.OKPromotionList[0]).GetResult(29m));
        }

        [Fact]
        public void FullAmountGivesTheSelectedGiftAtItsAddedPrice()
        {
            var bill = Bill("FP", 6, 0);
            bill.upmoney = 35m;
            Save(bill, new t_mp_pt_detail_Model { productid = "P1" }, new t_mp_pt_detail_Model { productid = "P2" });
            Store("t_mp_pt_free", new List<t_mp_pt_free_Model> { new t_mp_pt_free_Model { id = 1, fbillid = "FP", productid = "G1", presentnum = 1m, addmoney = 1m } });
            PromotionService.LoadPromotion();
            var sale = Sale("P1", 1, "P2", 1);
            PromSuper prom = new PromFull2Product(null, sale);
            prom.GetPromotion();
            Assert.Empty(prom.OKPromotionList);

            prom = new PromFull2Product(null, Sale("P1", 2, "P2", 1));
            prom.GetPromotion();
            var info = Assert.Single(prom.OKPromotionList);
            info.FreeList[0].IsSelected = true;
            var gift = Assert.Single((List<t_sale_detail_Model>)new PromFull2Product(info).GetResult());
            Assert.Equal("G1", gift.productid);
            Assert.Equal(1, gift.presentflag);
            Assert.Equal(1m, gift.rrprice);
        }

        [Fact]
        public void BillOutsideItsDatesOrWeekdaysDoesNotApply()
        {
            var ended = Bill("OLD", 2, 3);
            ended.startdate = DateTime.Today.AddDays(-10);
            ended.enddate = DateTime.Today.AddDays(-1);
            Save(ended, new t_mp_pt_detail_Model { discount = 50m });
            int today = (int)DateTime.Today.DayOfWeek;
            var otherDay = Bill("WEEK", 2, 3);
            otherDay.effectday = string.Join(",", Enumerable.Range(1, 7).Where(d => d % 7 != today));
            Save(otherDay, new t_mp_pt_detail_Model { discount = 60m });
            var current = Bill("NOW", 2, 3);
            Save(current, new t_mp_pt_detail_Model { discount = 90m });
            PromotionService.LoadPromotion();
            Assert.Equal(3, CommBusiness.promMaster.Count);
            Assert.Equal(90m, Discount(null, Sale("P1", 1, "P2", 1), 0)[0]);
        }

        [Fact]
        public void MemberOnlyBillNeedsAMemberOfItsType()
        {
            var anyMember = Bill("VIP", 2, 3);
            anyMember.salebound = 0;
            anyMember.viptypeid = "0";
            Save(anyMember, new t_mp_pt_detail_Model { discount = 90m });
            var gold = Bill("GOLD", 2, 3);
            gold.salebound = 0;
            gold.viptypeid = "G";
            Save(gold, new t_mp_pt_detail_Model { discount = 70m });
            PromotionService.LoadPromotion();
            var sale = Sale("P1", 1, "P2", 1);
            Assert.Equal(0m, Discount(null, sale, 0)[0]);
            Assert.Equal(90m, Discount(new MemberInfoModel { typeid = "S" }, sale, 0)[0]);
            Assert.Equal(70m, Discount(new MemberInfoModel { typeid = "G" }, sale, 0)[0]);
        }
    }
}
