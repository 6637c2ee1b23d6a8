using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using NordeTro.ViewModels;
using SeviceLayer;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.NordeTro
{
    /// <summary>
    /// The self-service pay step (PosMainViewModel.ZMPay) prices the cart with the program's own
    /// PromotionService: the promotions loaded at login, then GetPresent on the cart lines.
    /// </summary>
    [Collection("LocalDb")]
    public class PromotionServiceTests
    {
        static void Store<T>(string table, List<T> rows)
        {
            DBBusiness.UpdateDataBusiness.ReplaceData(table, "", rows);
        }

        static t_mp_pt_master_Model Bill(int id, string billid, int billtype, int itemtype, params t_mp_pt_detail_Model[] details)
        {
            var bill = new t_mp_pt_master_Model
            {
                id = id, spid = 1, sid = LocalShop.Store.id, billid = billid, billno = billid, billname = billid, status = 1, singflag = 1,
                billtype = billtype, itemtype = itemtype, salebound = 1, viptypeid = "",
                startdate = DateTime.Today.AddDays(-1), enddate = DateTime.Today.AddDays(1),
                starttime = DateTime.Today, endtime = DateTime.Today.AddDays(1).AddSeconds(-1), effectday = "1,2,3,4,5,6,7",
            };
            Store("t_mp_pt_master", new List<t_mp_pt_master_Model> { bill });
            Store("t_mp_store", new List<t_mp_store_Model> { new t_mp_store_Model { id = id, sid = LocalShop.Store.id, sbillid = billid, setflag = 1, billflag = "CX" } });
            Store("t_mp_pt_detail", new List<t_mp_pt_detail_Model>(details));
            return bill;
        }

        static void FullAmountOff(int id, string billid, decimal upmoney, decimal decmoney)
        {
            var bill = Bill(id, billid, 7, 3);
            bill.upmoney = upmoney;
            bill.decmoney = decmoney;
            Store("t_mp_pt_master", new List<t_mp_pt_master_Model> { bill });
        }

        static t_sale_detail_Model Line(int id, string productid, decimal price, int saleno)
        {
            Store("t_bi_product", new List<t_bi_product_Model> { new t_bi_product_Model { id = id, productid = productid, spid = 1, barcode = productid, name = productid, sellprice = price, typeid = "T1", status = 1, promotionflag = 1 } });
            var line = DBBusiness.DetailBusiness.ProductModelChangeDetail(DBBusiness.ProductBusiness.QueryProduct(productid));
            line.qty = 1;
            line.saleno = saleno;
            return DBBusiness.DetailBusiness.DetailCalc(line);
        }

        [Fact]
        public void ScanPricesTheLineAtTheLowestOfSpecialPriceAndDiscount()
        {
            LocalShop.Open();
            DBSyntaxService.CheckSyntax();
            Bill(1, "SP", 1, 0, new t_mp_pt_detail_Model { id = 1, mbillid = "SP", productid = "P1", dcprice = 8m, discount = 80m });
            Bill(2, "DC", 2, 3, new t_mp_pt_detail_Model { id = 2, mbillid = "DC", discount = 70m });
            var cart = new ObservableCollection<t_sale_detail_Model>();
            var line = Line(1, "P1", 10m, 1);
            PromotionService.LoadPromotion();

            PromotionService.GetPrice(ref line, null, cart, false, null);

            Assert.Equal(7m, line.rrprice);
        }

        [Fact]
        public void PayStepTakesTheLargestFullAmountOfferSpreadOverTheLines()
        {
            LocalShop.Open();
            DBSyntaxService.CheckSyntax();
            FullAmountOff(1, "FM10", 100m, 10m);
            FullAmountOff(2, "FM20", 100m, 20m);
            var cart = new ObservableCollection<t_sale_detail_Model> { Line(1, "P1", 60m, 1), Line(2, "P2", 50m, 2) };
            PromotionService.LoadPromotion();

            var paid = PromotionService.GetPresent(null, cart);

            Assert.Equal(2, paid.Count);
            Assert.Equal(49.09m, paid[0].rrprice);
            Assert.Equal(40.91m, paid[1].rrprice);
            Assert.All(paid, c => Assert.Equal(3, c.bxxpxxflag));
            Assert.Equal(60m, cart[0].rrprice);
        }
    }
}
