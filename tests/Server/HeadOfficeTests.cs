using System.Collections.Generic;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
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
        public void ASaleBillUploadsIsMarkedUploadedAndTheServersStockShowsIt()
        {
            new CompareSynBusiness().UpdateProduct(new List<t_bi_product_Model> { ProductLookupTests.Product("p1", "A001", "6901234567892", 9.5m) });
            new CompareSynBusiness().UpdatePayway(new List<t_payway_info_Model> { new t_payway_info_Model { id = 1, spid = 1, code = "01", payid = "01", name = "现金", rate = 1, status = 1, changeflag = 1 } });
            IMasterDBBusiness masterDB = new MasterDBBusiness();
            IPayBusiness payBusiness = new PayBusiness();
            t_sale_master_Model master = masterDB.RefreshMaster();
            t_sale_detail_Model line = new DetailBusiness().ProductModelChangeDetail(new ProductDBBusiness().QueryProductByBarCode("6901234567892"));
            line.saleid = master.saleid;
            line.qty = 2;
            var lines = new ObservableCollection<t_sale_detail_Model> { line };
            master = masterDB.RefreshMasterAmount(master, new List<t_sale_detail_Model>(lines));
            var pays = payBusiness.InsertSalePaywayList(new ObservableCollection<t_sale_payway_Model>(), payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01"), master.saleid, 1m, 20m);
            master.payment = 20m;
            master.change = 1m;
            Assert.True(payBusiness.SavePayInfo(master, lines, pays));

            ClientSynBusiness.UpLoadSaleInfo(false);

            Assert.Equal(1, masterDB.GetSaleMasterByBillNo(master.billno).upflag);
            BusunessResult stock = new StockBusiness().GetServerItemStock("p1");
            Assert.True(stock.Success, stock.Message);
            Assert.Equal(-2m, (decimal)stock.Data);
        }
    }
}
