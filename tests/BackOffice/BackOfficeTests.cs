using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using SeviceLayer.DbService;
using SeviceLayer.InterfaceService;
using Tests.ComBusinessLayer;
using Tests.Server;
using Xunit;

namespace Tests.BackOffice
{
    /// <summary>
    /// The back-office window's jobs (bill lists, audits, transfer receipt, price change, Excel
    /// import, reports) through the calls its pages make, against the head-office stand-in and the
    /// local database. Bill saves show the WPF wait window, so the bills they would make are put at
    /// the server by the generic table upload.
    /// </summary>
    [Collection("LocalDb")]
    public class BackOfficeTests : IClassFixture<HeadOffice>
    {
        private readonly ShopBillBusiness bills = new ShopBillBusiness();

        public BackOfficeTests()
        {
            LocalShop.Open();
            HeadOffice.SignIn();
        }

        private static string Now
        {
            get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        private static decimal Stock(string productid)
        {
            return ((List<t_kc_batch_total_Model>)new StockBusiness().QueryProductBatchStockList(productid).Data).Sum(s => s.qty);
        }

        /// <summary>
        /// A sheet of a template's columns, uploaded as the import page does (cells by header);
        /// answers the result the page polls for.
        /// </summary>
        private static JToken Import(string template, string sheetName, params Dictionary<string, string>[] rows)
        {
            var header = new HSSFWorkbook(File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportModel", template))).GetSheetAt(0).GetRow(0);
            var sheet = new DataTable(sheetName);
            for (int i = 0; i < header.LastCellNum; i++)
            {
                sheet.Columns.Add(header.GetCell(i).StringCellValue);
            }
            foreach (var cells in rows)
            {
                DataRow row = sheet.NewRow();
                foreach (var cell in cells)
                {
                    row[cell.Key] = cell.Value;
                }
                sheet.Rows.Add(row);
            }
            var data = new DataSet();
            data.Tables.Add(sheet);
            string file = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid().ToString("N") + ".xls");
            ExcelRender.RenderToExcelFile(data, file, 0);

            var uploaded = JObject.Parse(ExcelService.UploadExcelFile(Constants.SERVER_URL + "/data/upfile", file, "5", "1", "u1", "T500"));
            return JObject.Parse(ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/data/queryupfile", new Dictionary<string, string> { { "data", (string)uploaded["data"] } }))["data"];
        }

        [Fact]
        public void AStockInIsListedWithItsLinesAndAuditedOnceIntoStock()
        {
            HeadOffice.AtTheServer("t_cg_stockin_master", new { spid = 1, sid = 5, billid = "RK100", billno = "RK100", supid = "S1", status = 0, createtime = Now }, "billid");
            HeadOffice.AtTheServer("t_cg_stockin_detail", new { spid = 1, sid = 5, mbillid = "RK100", productid = "P100", qty = 5m, presentqty = 1m, price = 2m, amt = 10m }, "mbillid");

            var listed = ((List<t_cg_stockin_master_Model>)bills.GetStockInList(DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), "0", -1).Data).Single(b => b.billid == "RK100");

            Assert.Equal(5m, listed.DetailList.Single().qty);
            Assert.True(bills.AuditStockIn("RK100").Success);
            Assert.False(bills.AuditStockIn("RK100").Success);
            Assert.Equal(6m, Stock("P100"));
        }

        [Fact]
        public void AStockInSavedWithItsAuditMovesStockAtOnce()
        {
            var master = new t_cg_stockin_master_Model { spid = 1, sid = 5, bsid = 5, supid = "S1", status = 1, signid = "u1", signname = "收银一", createtime = DateTime.Now };
            var lines = new List<t_cg_stockin_detail_Model> { new t_cg_stockin_detail_Model { productid = "P110", qty = 3m, presentqty = 1m, price = 2m, amt = 6m } };

            // SaveStockIn's request, sent without its WPF wait window
            string saved = ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/purchase/stockin/add.do", new Dictionary<string, string>
            {
                { "master", JsonConvert.SerializeObject(master) }, { "detail", JsonConvert.SerializeObject(lines) }, { "queryresultid", ClientSynBusiness.GetSynQueryResultID() }, { "queryresulttims", "10" },
            });

            Assert.Equal(1, (int)JObject.Parse(saved)["data"]["status"]);
            Assert.Equal(4m, Stock("P110"));
        }

        [Fact]
        public void ATransferIsReceivedOnlyAfterItsAuditAndOnlyOnce()
        {
            var master = new t_shop_allot_master_Model { spid = 1, sid = 1, billid = "DB200", billno = "DB200", outsid = 1, insid = 5, status = 0 };
            var lines = new List<t_shop_allot_detail_Model> { new t_shop_allot_detail_Model { spid = 1, sid = 1, mbillid = "DB200", productid = "P200", qty = 4m, inqty = 4m, price = 1m, amt = 4m } };
            HeadOffice.AtTheServer("t_shop_allot_master", new { master.spid, master.sid, master.billid, master.billno, master.outsid, master.insid, master.status, createtime = Now }, "billid");
            HeadOffice.AtTheServer("t_shop_allot_detail", new { spid = 1, sid = 1, mbillid = "DB200", productid = "P200", qty = 4m, price = 1m, amt = 4m }, "mbillid");

            Assert.Equal("调拨单还没有审核", bills.ReceiveAllot(master, lines).Message);
            Assert.True(bills.AuditShopAllot("DB200").Success);
            Assert.True(bills.ReceiveAllot(master, lines).Success);
            Assert.False(bills.ReceiveAllot(master, lines).Success);
            Assert.Equal(4m, Stock("P200"));
        }

        [Fact]
        public void ATransferLineIsPricedAtTheStoresDistributionRate()
        {
            LocalShop.Store.distprice = 2;
            LocalShop.Store.distpricerate = 80m;

            Assert.Equal(8m, bills.GetAllotPrice(ProductLookupTests.Product("p1", "A001", "6901234567892", 10m)));
        }

        [Fact]
        public void AnAuditedPriceChangeSetsTheProductsNewPrices()
        {
            HeadOffice.AtTheServer("t_bi_product", new { spid = 1, productid = "P300", barcode = "6900300", name = "调价品", sellprice = 5m, mprice1 = 4.5m, status = 1 }, "productid");
            HeadOffice.AtTheServer("t_mp_master", new { spid = 1, sid = 5, billid = "TJ300", billno = "TJ300", status = 0, createtime = Now }, "billid");
            HeadOffice.AtTheServer("t_mp_detail", new { spid = 1, sid = 5, mbillid = "TJ300", productid = "P300", sellprice = 5m, newsellprice = 6m, vipprice1 = 4.5m, newvipprice1 = 5.5m }, "mbillid");

            Assert.True(bills.AuditMP("TJ300").Success);

            JToken product = JObject.Parse(ClientSynBusiness.GetServerProductInfo("P300"))["data"];
            product = product is JArray ? product[0] : product;
            Assert.Equal(6m, (decimal)product["sellprice"]);
            Assert.Equal(5.5m, (decimal)product["mprice1"]);
        }

        [Fact]
        public void AWholesaleSaleTakesGoodsAndGiftsOutOfStockAndAReturnBringsThemBack()
        {
            HeadOffice.AtTheServer("t_pf_sell_master", new { spid = 1, sid = 5, billid = "PF400", billno = "PF400", custid = "C1", billtype = 1, status = 0, createtime = Now }, "billid");
            HeadOffice.AtTheServer("t_pf_sell_master", new { spid = 1, sid = 5, billid = "PF401", billno = "PF401", custid = "C1", billtype = 2, status = 0, createtime = Now }, "billid");
            HeadOffice.AtTheServer("t_pf_sell_detail", new { spid = 1, sid = 5, mbillid = "PF400", productid = "P400", qty = 3m, presentqty = 1m, price = 2m, amt = 6m }, "mbillid");
            HeadOffice.AtTheServer("t_pf_sell_detail", new { spid = 1, sid = 5, mbillid = "PF401", productid = "P400", qty = 2m, price = 2m, amt = 4m }, "mbillid");

            Assert.True(bills.AuditPFSell("PF400").Success);
            Assert.Equal(-4m, Stock("P400"));
            Assert.True(bills.AuditPFSellReturn("PF401").Success);
            Assert.Equal(-2m, Stock("P400"));
        }

        [Fact]
        public void AnAuditedStockTakeOrLossLeavesTheStockTheBillSays()
        {
            HeadOffice.AtTheServer("t_kc_batch_total", new { spid = 1, sid = 5, productid = "P600", qty = 10m }, "productid");
            HeadOffice.AtTheServer("t_kc_adjust_master", new { spid = 1, sid = 5, billid = "BG600", billno = "BG600", billtype = 3, outtype = 1, status = 0, createtime = Now }, "billid");
            HeadOffice.AtTheServer("t_kc_adjust_detail", new { spid = 1, sid = 5, mbillid = "BG600", productid = "P600", stockqty = 10m, modifyqty = 7m, qty = -3m, outflag = -1 }, "mbillid");
            HeadOffice.AtTheServer("t_kc_modify_master", new { spid = 1, sid = 5, billid = "TZ600", billno = "TZ600", billtype = 1, status = 0, createtime = Now }, "billid");
            HeadOffice.AtTheServer("t_kc_modify_detail", new { spid = 1, sid = 5, mbillid = "TZ600", productid = "P600", stockqty = 7m, modifyqty = 5m, qty = 2m, outflag = 1 }, "mbillid");

            Assert.True(bills.AuditKCAdjust("BG600").Success);
            Assert.Equal(7m, Stock("P600"));
            Assert.True(bills.AuditKCModify("TZ600").Success);
            Assert.Equal(5m, Stock("P600"));
        }

        [Fact]
        public void TheProductTemplateImportsItsRowsAsProductsOfTheChain()
        {
            JToken answer = Import("商品档案导入模板.xls", "商品档案", new Dictionary<string, string> { { "商品条码", "6900500" }, { "品名", "导入品" }, { "单位", "个" }, { "零售价", "3.5" } });

            Assert.Equal("T500", (string)answer["importflag"]);
            var found = (List<t_bi_product_Model>)new ProductDBBusiness().GetStockProductList("6900500", 1, 10).ArrayData[1];
            Assert.Equal(3.5m, found.Single().sellprice);
        }

        [Fact]
        public void TheCategoryAndMemberTemplatesImportTheirRowsAndAFailedRowIsReportedByItsLine()
        {
            HeadOffice.AtTheServer("t_vip_type", new { spid = 1, typeid = "VT9", code = "09", name = "金卡", status = 1 }, "typeid");

            JToken types = Import("商品分类导入模板.xls", "商品分类档案", new Dictionary<string, string> { { "大类名称", "零食" }, { "二级类名称", "膨化" }, { "三级类名称", "薯片" } },
                new Dictionary<string, string> { { "大类名称", "零食" }, { "二级类名称", "饼干" } });
            JToken members = Import("会员档案导入模板.xls", "会员档案", new Dictionary<string, string> { { "会员卡号", "M901" }, { "会员名称", "张三" }, { "会员类别", "金卡" }, { "会员余额", "50" } },
                new Dictionary<string, string> { { "会员卡号", "M901" }, { "会员名称", "李四" }, { "会员类别", "金卡" } });

            Assert.Equal("", (string)types["errorlist"]);
            DBBusiness.UpdateDataBusiness.UpdateData<t_bi_type_Model>("t_bi_type", false);
            var tree = new ProductDBBusiness().QueryProductTypeAll().Where(t => new[] { "零食", "膨化", "薯片", "饼干" }.Contains(t.name)).OrderBy(t => t.typeid)
                .Select(t => t.typeid + ":" + t.level + ":" + t.typeid1 + "/" + t.typeid2 + "/" + t.typeid3 + ":" + t.name);
            Assert.Equal(new[] { "01:1:01//:零食", "0101:2:01/0101/:膨化", "010101:3:01/0101/010101:薯片", "0102:2:01/0102/:饼干" }, tree);
            Assert.Equal("第3行：会员卡号M901重复", (string)members["errorlist"]);
            CommBusiness.sysCashBoxScreenParam = new global::Models.PrintModels.CashBoxParam();
            var member = ((List<MemberInfoModel>)new MemberBusiness().GetMemberList("M901", "1", "10", false, false).Data).Single();
            Assert.Equal("张三", member.vipname);
            Assert.Equal("VT9", member.typeid);
            Assert.Equal(50m, member.nowmoney);
        }

        [Fact]
        public void TheSalesSummaryAddsUpEachProductsLines()
        {
            HeadOffice.AtTheServer("t_bi_type", new { spid = 1, typeid = "T1", name = "饮料", status = 1 }, "typeid");
            HeadOffice.AtTheServer("t_sale_master", new { spid = 1, sid = 5, saleid = "X600", billno = "X600", billdate = Now, status = 1 }, "saleid");
            HeadOffice.AtTheServer("t_sale_detail", new { spid = 1, sid = 5, saleid = "X600", productid = "P600", productcode = "600", productname = "汽水", spec = "", unit = "瓶", typeid = "T1", qty = 2m, sellprice = 3m, rrprice = 3m, rramt = 6m }, "saleid");
            HeadOffice.AtTheServer("t_sale_detail", new { spid = 1, sid = 5, saleid = "X600", productid = "P600", productcode = "600", productname = "汽水", spec = "", unit = "瓶", typeid = "T1", qty = 1m, sellprice = 3m, rrprice = 2m, rramt = 2m }, "id");

            string answer = new ReportCTBusiness().GetRPSalesQueryDT(DateTime.Today, DateTime.Today.AddDays(1), "", "", "-1", "-1", -1, 0, "-1", "", "", "");

            JToken line = JObject.Parse(answer)["data"].Single();
            Assert.Equal(3m, (decimal)line["qty"]);
            Assert.Equal(8m, (decimal)line["rramt"]);
            Assert.Equal(1m, (decimal)line["discountamt"]);
        }

        [Fact]
        public void TheCardReportListsARechargeMadeThroughTheMemberEndpoint()
        {
            HeadOffice.AtTheServer("sys_user", new { spid = 1, userid = "u1", name = "收银一" }, "userid");
            HeadOffice.AtTheServer("t_vip_type", new { spid = 1, typeid = "VT8", name = "银卡", status = 1 }, "typeid");
            HeadOffice.AtTheServer("t_vip_info", new { spid = 1, sid = 5, vipid = "V800", vipno = "800", vipname = "会员八", typeid = "VT8", cardstatus = 1, nowmoney = 10m }, "vipid");

            // MemberAddMoney's request, sent without its WPF wait window
            ClientSynBusiness.ZMHttpRequest(Constants.SERVER_URL + "/vip/add.do", new Dictionary<string, string>
            {
                { "vipid", "V800" }, { "vipno", "800" }, { "payid", "01" }, { "payname", "现金" }, { "payamt", "100" }, { "giveamt", "20" }, { "memo", "" }, { "oldamt", "10" }, { "saleid", "u1" },
                { "salename", "收银一" }, { "billno", "C800" }, { "point", "0" }, { "addtype", "1" }, { "scopeid", "" }, { "queryresultid", ClientSynBusiness.GetSynQueryResultID() }, { "queryresulttims", "5" },
            });
            string answer = new ReportCTBusiness().GetCardTradedetailjson(DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 1, "", 5);

            JToken row = JObject.Parse(answer)["data"].Single();
            Assert.Equal("会员八", (string)row["vipname"]);
            Assert.Equal("收银一", (string)row["opername"]);
            Assert.Equal(100m, (decimal)row["addmoney"]);
            Assert.Equal(20m, (decimal)row["givemoney"]);
            Assert.Equal(130m, (decimal)row["endmoney"]);
        }

        [Fact]
        public void PayStatisticsSumsEachCashiersTakingsByPayWay()
        {
            string day = DateTime.Today.ToString("yyyy-MM-dd") + " 10:00:00";
            DbHelper.ExecuteSql("insert into t_sale_master(saleid, sid, spid, billdate, status, cashid) values ('S700', 5, 1, '" + day + "', 1, 'u1')");
            DbHelper.ExecuteSql("insert into t_sale_payway(saleid, payid, payname, rramt) values ('S700', '01', '现金', 10), ('S700', '01', '现金', 5), ('S700', '02', '微信', 7)");

            DataTable table = new ReportCTBusiness().GetPayStatisticsDT(DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), "-1", "-1");

            var cash = table.Rows.Cast<DataRow>().Single(r => (string)r["payname"] == "现金");
            Assert.Equal("收银一", cash["name"]);
            Assert.Equal(15d, Convert.ToDouble(cash["rramt"]));
            Assert.Equal(2, table.Rows.Count);
        }
    }
}
