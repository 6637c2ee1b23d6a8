using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.Server
{
    /// <summary>The till's head-office jobs against the stand-in, from behind the login.</summary>
    [Collection("LocalDb")]
    public class HeadOfficeTests : IClassFixture<HeadOffice>
    {
        public HeadOfficeTests()
        {
            LocalShop.Open();
            HeadOffice.SignIn();
        }

        [Fact]
        public void TheLoginIsRefusedWithTheServersReason()
        {
            JObject reply = JObject.Parse(ClientSynBusiness.LoginSystem("shop1", "001", "pw"));

            Assert.False(ClientSynBusiness.isSuccess(reply));
            Assert.Contains("登录被拒绝", (string)reply["retmsg"]);
        }

        [Fact]
        public void AProductAddedAtTheServerComesDownIntoTheLocalDatabase()
        {
            BusunessResult added = ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p7", "A007", "6900000000077", 4m));
            Assert.True(added.Success, added.Message);

            DBBusiness.UpdateDataBusiness.UpdateData<t_bi_product_Model>("t_bi_product", false);

            t_bi_product_Model local = new ProductDBBusiness().QueryProductByBarCode("6900000000077");
            Assert.Equal("商品A007", local.name);
            Assert.Equal(4m, local.sellprice);
        }

        [Fact]
        public void AnIncrementalDownloadMergesTheChangedRowsWhereAFullOneReplacesTheTable()
        {
            new CompareSynBusiness().UpdateProduct(new List<t_bi_product_Model> { ProductLookupTests.Product("p99", "A099", "6901234567892", 9.5m) });
            ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p7", "A007", "6900000000077", 4m));
            new CompareSynBusiness().UpdateParameter(new List<t_bi_parameter_Model> { new t_bi_parameter_Model(0, 0, Constants.LAST_REQUEST_TIME, System.DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"), "") });
            var products = new ProductDBBusiness();

            DBBusiness.UpdateDataBusiness.UpdateData<t_bi_product_Model>("t_bi_product", true);
            Assert.NotNull(products.QueryProductByBarCode("6900000000077"));
            Assert.NotNull(products.QueryProductByBarCode("6901234567892"));

            DBBusiness.UpdateDataBusiness.UpdateData<t_bi_product_Model>("t_bi_product", false);
            Assert.Null(products.QueryProductByBarCode("6901234567892"));
        }

        [Fact]
        public void ASaleBillUploadsIsMarkedUploadedAndTheServersStockAndSalesReportShowIt()
        {
            var shop = new SaleBillTests();
            HeadOffice.SignIn();
            var typed = new List<t_bi_product_Model> { ProductLookupTests.Product("p1", "A001", "6901234567892", 9.5m), ProductLookupTests.Product("p2", "A002", "6901234567893", 3m) };
            typed.ForEach(p => p.typeid = "T1");
            new CompareSynBusiness().UpdateProduct(typed);
            HeadOffice.AtTheServer("t_bi_type", new { spid = 1, typeid = "T1", name = "日用", status = 1 }, "typeid");
            t_sale_master_Model master = shop.Sell(out _, out _);

            ClientSynBusiness.UpLoadSaleInfo(false);

            Assert.Equal(1, new MasterDBBusiness().GetSaleMasterByBillNo(master.billno).upflag);
            BusunessResult stock = new StockBusiness().GetServerItemStock("p1");
            Assert.True(stock.Success, stock.Message);
            Assert.Equal(-2m, (decimal)stock.Data);
            string report = new ReportCTBusiness().GetRPSalesQueryDT(System.DateTime.Today, System.DateTime.Today.AddDays(1), "", "", "-1", "-1", -1, 1, "-1", "", "", "");
            Assert.Equal(new[] { 2m, 3m }, JObject.Parse(report)["data"].OrderBy(l => (string)l["productid"]).Select(l => (decimal)l["qty"]));
        }
    }
}
