using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;
using Xunit;

namespace Tests.ComBusinessLayer
{
    /// <summary>
    /// A sale as the cashier screen builds it: a new bill, lines from scanned products, the bill
    /// totals from its lines, a cash payment, then the save at the end of payment.
    /// </summary>
    [Collection("LocalDb")]
    public class SaleBillTests
    {
        private readonly IMasterDBBusiness masterDB = new MasterDBBusiness();
        private readonly IDetailBusiness detailBusiness = new DetailBusiness();
        private readonly IPayBusiness payBusiness = new PayBusiness();
        private readonly IReturnBusiness returnBusiness = new ReturnBusiness();

        public SaleBillTests()
        {
            LocalShop.Open();
            new CompareSynBusiness().UpdateProduct(new List<t_bi_product_Model>
            {
                ProductLookupTests.Product("p1", "A001", "6901234567892", 9.5m),
                ProductLookupTests.Product("p2", "A002", "6901234567893", 3m),
            });
            new CompareSynBusiness().UpdatePayway(new List<t_payway_info_Model>
            {
                new t_payway_info_Model { id = 1, spid = 1, code = "01", payid = "01", name = "现金", rate = 1, status = 1, changeflag = 1, handoverflag = 1 },
            });
        }

        internal t_sale_master_Model Sell(out ObservableCollection<t_sale_detail_Model> lines, out ObservableCollection<t_sale_payway_Model> pays)
        {
            t_sale_master_Model master = masterDB.RefreshMaster();
            lines = new ObservableCollection<t_sale_detail_Model>();
            foreach (var scan in new[] { "6901234567892", "6901234567893" })
            {
                t_sale_detail_Model line = detailBusiness.ProductModelChangeDetail(new ProductDBBusiness().QueryProductByBarCode(scan));
                line.saleid = master.saleid;
                line.qty = scan.EndsWith("2") ? 2 : 3;
                lines.Add(line);
            }
            master = masterDB.RefreshMasterAmount(master, lines.ToList());
            PaywayinfoModel cash = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");
            pays = payBusiness.InsertSalePaywayList(new ObservableCollection<t_sale_payway_Model>(), cash, master.saleid, 2m, 30m);
            master.payment = 30m;
            master.change = 2m;
            Assert.True(payBusiness.SavePayInfo(master, lines, pays));
            return master;
        }

        [Fact]
        public void ASaleBillIsWrittenWithItsLinesPaymentsAndTotals()
        {
            t_sale_master_Model master = Sell(out _, out _);

            t_sale_master_Model saved = masterDB.GetSaleMasterByBillNo(master.billno);
            Assert.Equal(1, saved.status);
            Assert.Equal(28m, saved.amt);
            Assert.StartsWith("S0501" + System.DateTime.Now.ToString("yyMMdd"), master.billno);
            List<t_sale_detail_Model> lines = detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(master.saleid);
            Assert.Equal(new[] { 19m, 9m }, lines.OrderBy(l => l.productid).Select(l => l.rramt));
            t_sale_payway_Model cash = Assert.Single(payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(master.saleid));
            Assert.Equal(30m, cash.payamt);
            Assert.Equal(28m, cash.rramt);
            Assert.Equal(2m, cash.changeamt);
        }

        [Fact]
        public void EachNewBillTakesTheNextNumberOfTheDay()
        {
            string first = masterDB.RefreshMaster().billno;
            string second = masterDB.RefreshMaster().billno;

            Assert.Equal(int.Parse(first.Substring(first.Length - 4)) + 1, int.Parse(second.Substring(second.Length - 4)));
        }

        [Fact]
        public void ReturningPartOfABillWritesANegativeBillAndLeavesTheSaleAsItWas()
        {
            t_sale_master_Model sale = Sell(out ObservableCollection<t_sale_detail_Model> lines, out ObservableCollection<t_sale_payway_Model> pays);
            t_sale_detail_Model returned = lines.Single(l => l.productid == "p2");
            returned.currentrtnqty = 1;
            t_sale_payway_Model refund = payBusiness.InsertSalePaywayList(new ObservableCollection<t_sale_payway_Model>(),
                payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01"), "", 0, 3m).Single();

            t_sale_master_Model returnMaster = returnBusiness.NewPartReturnMaster(sale, 3m);
            returnMaster.saleid = CommBusiness.GetVarcharPrimaryID();
            returnMaster.billno = CommBusiness.GetBillNo();
            BusunessResult result = returnBusiness.SavePartReturnBill(returnMaster, new List<t_sale_detail_Model> { returned }, new List<t_sale_payway_Model> { refund });

            Assert.True(result.Success, result.Message);
            t_sale_master_Model saved = masterDB.GetSaleMasterByBillNo(returnMaster.billno);
            Assert.Equal(-3m, saved.amt);
            Assert.Equal(sale.billno, saved.returnbillno);
            t_sale_detail_Model line = Assert.Single(detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(returnMaster.saleid));
            Assert.Equal(-1m, line.qty);
            Assert.Equal(-3m, line.rramt);
            Assert.Equal(-3m, Assert.Single(payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(returnMaster.saleid)).rramt);
            Assert.Equal(2, detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(sale.saleid).Count);
            Assert.Equal(28m, masterDB.GetSaleMasterByBillNo(sale.billno).amt);
        }

        [Fact]
        public void AWholeBillReturnWhoseWeChatRefundFailsIsNotReportedRefundedByTheCashLineAfterIt()
        {
            new CompareSynBusiness().UpdatePayway(new List<t_payway_info_Model>
            {
                new t_payway_info_Model { id = 3, spid = 1, code = "03", payid = "03", name = "微信", rate = 1, status = 1 },
            });
            CommBusiness.SetPaymentPlat();
            var pays = new ObservableCollection<t_sale_payway_Model>
            {
                new t_sale_payway_Model { payid = "03", payname = "微信", rramt = 10m, wxtrade = "T100", wxclientid = "C100" },
                new t_sale_payway_Model { payid = "01", payname = "现金", rramt = 18m },
            };

            object[] result = returnBusiness.ReturnMoney(pays, "S100");

            Assert.False((bool)result[0]);
            Assert.Equal(Constants.PayFlatError, (string)result[1]);
        }

        [Fact]
        public void AnAutomaticTableNumberComesEvenWhenTheFilterEndsInAComma()
        {
            CommBusiness.systemParam.TableNoStart = "1";
            CommBusiness.systemParam.TableNoEnd = "99";
            CommBusiness.systemParam.TableNoFilterString = "1,";

            Task<int> next = Task.Run(() => MasterDBBusiness.GetMaxTableNo(LocalShop.Store.id, System.DateTime.Now));

            Assert.True(next.Wait(10000), "no table number after 10 s");
            Assert.Equal(2, next.Result);
        }
    }
}
