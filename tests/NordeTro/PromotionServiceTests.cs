using System.Collections.ObjectModel;
using Models.DBModels;
using NordeTro.ViewModels;
using Tests.Promotion;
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
        private readonly PromotionTests shop = new PromotionTests();

        private void FullAmountOff(string billid, decimal upmoney, decimal decmoney)
        {
            var bill = shop.Bill(billid, 7, 3);
            bill.upmoney = upmoney;
            bill.decmoney = decmoney;
            shop.Save(bill);
        }

        [Fact]
        public void ScanPricesTheLineAtTheLowestOfSpecialPriceAndDiscount()
        {
            shop.Save(shop.Bill("SP", 1, 0), new t_mp_pt_detail_Model { productid = "P1", dcprice = 8m, discount = 80m });
            shop.Save(shop.Bill("DC", 2, 3), new t_mp_pt_detail_Model { discount = 70m });
            var cart = new ObservableCollection<t_sale_detail_Model>();
            var line = PromotionTests.Sale("P1", 1)[0];
            PromotionService.LoadPromotion();

            PromotionService.GetPrice(ref line, null, cart, false, null);

            Assert.Equal(7m, line.rrprice);
        }

        [Fact]
        public void TemporaryTierPriceGivesItsDiscountToTheOtherLinesItReprices()
        {
            shop.Save(shop.Bill("QT", 3, 3), new t_mp_pt_detail_Model { beginnum = 3m, discount = 80m });
            var cart = new ObservableCollection<t_sale_detail_Model>(PromotionTests.Sale("P2", 1));
            var line = PromotionTests.Sale("P1", 2)[0];
            PromotionService.LoadPromotion();

            PromotionService.GetPrice(ref line, null, cart, false, null);

            Assert.Equal(new[] { 8m, 80m }, new[] { line.rrprice, line.discount });
            Assert.Equal(new[] { 16m, 80m }, new[] { cart[0].rrprice, cart[0].discount });
        }

        [Fact]
        public void PayStepTakesTheLargestFullAmountOfferSpreadOverTheLines()
        {
            FullAmountOff("FM10", 100m, 10m);
            FullAmountOff("FM20", 100m, 20m);
            shop.AddProduct("P60", 60m, "BrandA");
            shop.AddProduct("P50", 50m, "BrandB");
            var cart = new ObservableCollection<t_sale_detail_Model>(PromotionTests.Sale("P60", 1, "P50", 1));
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
