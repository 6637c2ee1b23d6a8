using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.TelriVo
{
    /// <summary>
    /// A cart line repriced on the till: ZMmainVeiwModel.ShopCartDiscount takes the unit price and
    /// rate from the discount screen into the line (SaleDetailLisboxctl.Discountsdetail), and
    /// ZMPay totals the bill from its lines before the payment is saved.
    /// </summary>
    [Collection("LocalDb")]
    public class SaleRepriceTests
    {
        private readonly IMasterDBBusiness masterDB = new MasterDBBusiness();
        private readonly IDetailBusiness detailBusiness = new DetailBusiness();
        private readonly IPayBusiness payBusiness = new PayBusiness();

        [Fact]
        public void ARepricedLineIsBilledAndPaidAtItsNewPrice()
        {
            new SaleBillTests(); // a new shop with its products and cash payment
            t_sale_master_Model master = masterDB.RefreshMaster();
            t_sale_detail_Model line = detailBusiness.ProductModelChangeDetail(new ProductDBBusiness().QueryProductByBarCode("6901234567892"));
            line.saleid = master.saleid;
            line.qty = 2;
            var lines = new ObservableCollection<t_sale_detail_Model> { line };

            // SaleDetailLisboxctl.Discountsdetail with the discount screen's 80% of 9.50
            line.discount = 80;
            line.rrprice = 7.6m;
            detailBusiness.DetailCalc(line);

            // ZMmainVeiwModel.ZMPay, then a cash payment of 20 with 4.80 change
            master = masterDB.RefreshMasterAmount(master, lines.ToList());
            Assert.Equal(15.2m, master.amt);
            var pays = payBusiness.InsertSalePaywayList(new ObservableCollection<t_sale_payway_Model>(), payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01"), master.saleid, 4.8m, 20m);
            master.payment = 20m;
            master.change = 4.8m;
            Assert.True(payBusiness.SavePayInfo(master, lines, pays));

            Assert.Equal(15.2m, masterDB.GetSaleMasterByBillNo(master.billno).amt);
            t_sale_detail_Model saved = Assert.Single(detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(master.saleid));
            Assert.Equal(new[] { 9.5m, 7.6m, 80m, 15.2m }, new[] { saved.sellprice, saved.rrprice, saved.discount, saved.rramt });
            Assert.Equal(15.2m, Assert.Single(payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(master.saleid)).rramt);
        }

        [Fact]
        public void UnderRoundUpToTheYuanALineWithFenButNoJiaoIsRaisedToTheNextYuan()
        {
            new SaleBillTests();
            CommBusiness.systemParam.AmountHandle = "7"; // 进元
            t_sale_detail_Model line = detailBusiness.ProductModelChangeDetail(new ProductDBBusiness().QueryProductByBarCode("6901234567892"));
            line.rrprice = 12.05m;

            detailBusiness.DetailCalc(line);

            Assert.Equal(13m, line.rramt);
            Assert.Equal(-0.95m, line.roundamt);
        }
    }
}
