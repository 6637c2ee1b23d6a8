using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer.DbService;
using Xunit;
using ZXing;

namespace Tests.Printing
{
    /// <summary>
    /// A finished bill is stored in a new local database; receipts and kitchen tickets are laid out from it.
    /// </summary>
    [Collection("LocalDb")]
    public class PrnModelBusinessTests
    {
        private readonly t_sale_master_Model master;
        private readonly List<t_sale_detail_Model> details;
        private readonly List<t_sale_payway_Model> payways;

        public PrnModelBusinessTests()
        {
            DbHelper.DbPath = Path.Combine(Path.GetTempPath(), "print-" + Guid.NewGuid().ToString("N"), "telrivo.db");
            CommBusiness.systemParam = new SystemParam { sid = 1, spid = 1, MakeTableNoMode = "手工" };
            CommBusiness.systemParam.StoreInfo.id = 1;
            CommBusiness.systemParam.StoreInfo.spid = 1;
            CommBusiness.sysPrnParam = new PrinterParam();
            CommBusiness.CloudVersionName = "餐饮";
            DbHelper.ExecuteSql("insert into t_sale_master (spid, sid, saleid, billno, cashid, cashname, machno, tableno, retailamt, amt, payment, change, saletype, status) "
                + "values (1, 1, 'S1', 'B0001', '5', '张三', '02', '8', 47, 47, 50, 3, 1, 1)");
            DbHelper.ExecuteSql("insert into t_sale_detail (spid, sid, saleid, productid, productcode, productname, qty, sellprice, rrprice, rramt, pricetype, saleno) values "
                + "(1, 1, 'S1', 'P1', '6901', '珍珠奶茶(大杯)', 2, 12.5, 12.5, 25, 1, 1), (1, 1, 'S1', 'P2', '6902', 'Cola 可乐', 1, 22, 22, 22, 1, 2)");
            DbHelper.ExecuteSql("insert into t_sale_payway (spid, sid, saleid, payid, payname, payamt) values (1, 1, 'S1', '01', '现金', 30), (1, 1, 'S1', '02', '微信', 20)");

            // The bill as the bill query loads it for a reprint.
            master = DBBusiness.MasterDBBusiness.GetSaleMasterByBillNo("B0001");
            details = new DetailBusiness().GetdetaillistBysaleid<t_sale_detail_Model>("S1");
            payways = new PayBusiness().GetsalePaywaylistBysaleid<t_sale_payway_Model>("S1");
        }

        private static string Spaces(int n)
        {
            return new string(' ', n);
        }

        [Fact]
        public void SaleReceiptIsLaidOutFromStoredBill()
        {
            PrinterParam prn = new PrinterParam
            {
                PMHMachineNo = "1", PMHCashierNo = "1", PMHBillNo = "1",
                PMMProductName = "1", ProductNameLine = "1", ProductNameSortNo = "1",
                PMMProductNums = "1", ProductNumsWidth = "10", ProductNumsSortNo = "2",
                PMMProductPrice = "1", ProductPriceWidth = "10", ProductPriceSortNo = "3",
                PMMProductAmount = "1", ProductAmountWidth = "12", ProductAmountSortNo = "4", ProductAmountLine = "1",
                PMETotalAmount = "1", PMEPayTypeInfo = "1"
            };

            List<string> lines = PrnModelBusiness.PrnPreviewTickInfo(master, details, payways, null, null, prn, new PrnSendModel())
                .Select(t => t.sPrnLineStr).ToList();

            // Full-width characters take two columns: the name row is 29 wide (32 less the serial column).
            Assert.Equal(new List<string>
            {
                "机号:02" + Spaces(9) + Spaces(5) + "收银员:1002",
                "单号:B0001" + Spaces(22),
                "珍珠奶茶(大杯)" + Spaces(15),
                "         2     12.50       25.00",
                "Cola 可乐" + Spaces(20),
                "         1     22.00       22.00",
                "    总金额:47.00",
                "微信: 20.00",
                "现金: 30.00",
                Spaces(28), Spaces(28), Spaces(28)
            }, lines);
        }

        [Fact]
        public void PackageComponentsAndFlavourArePrintedOnceAfterTheLinesLastRow()
        {
            DbHelper.ExecuteSql("insert into t_bi_product (id, spid, status, productid, name, itemtype) values (1, 1, 1, 'P1', '珍珠奶茶(大杯)', 8), (2, 1, 1, 'C1', '珍珠', 1), (3, 1, 1, 'C2', '奶茶', 1)");
            DbHelper.ExecuteSql("insert into t_bi_product_size (id, spid, status, productid, packageid, packagenum) values (1, 1, 1, 'P1', 'C1', 1), (2, 1, 1, 'P1', 'C2', 2)");
            CommBusiness.systemParam.PackagedGoodsFlag = "1";
            // as a reloaded bill's lines get their product
            details[0].ProductInfo = new ProductDBBusiness().QueryProduct("P1");
            details[0].itemtype = details[0].ProductInfo.itemtype;
            details[0].memodata = "少糖";
            CommBusiness.sysPrnParam.ElecPrnMemo = "1";
            PrinterParam prn = new PrinterParam
            {
                PMMProductName = "1", ProductNameLine = "1", ProductNameSortNo = "1",
                PMMProductNums = "1", ProductNumsWidth = "10", ProductNumsSortNo = "2",
                PMMProductAmount = "1", ProductAmountWidth = "12", ProductAmountSortNo = "3", ProductAmountLine = "1"
            };

            List<string> lines = PrnModelBusiness.PrnPreviewTickInfo(master, details, payways, null, null, prn, new PrnSendModel())
                .Select(t => t.sPrnLineStr).ToList();

            Assert.Equal(new List<string> { "珍珠奶茶(大杯)" + Spaces(15), "         2       25.00", "  珍珠" + Spaces(18) + "     1", "  奶茶" + Spaces(18) + "     2", "口味：少糖", "Cola 可乐" + Spaces(20) },
                lines.Take(6));
        }

        [Fact]
        public void KitchenTicketGoesToTheNetworkPrinterOfTheKitchen()
        {
            DbHelper.ExecuteSql("insert into t_bi_parameter (sid, code, value) values (1, 'PrnDishFlag', '1')");
            DbHelper.ExecuteSql("insert into t_bi_print_info (ID, SID, Name, IP, Status, StopFlag, PrintType, PrintWay, PrinterPortType) values (1, 1, '厨房', '127.0.0.1', 1, 0, 1, 0, 0)");
            details[0].cookflag = 1;
            List<byte[]> jobs = new List<byte[]>();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 9100);
            listener.Start();
            Thread printer = new Thread(() =>
            {
                // The ticket, then the beep on a second connection.
                try
                {
                    for (int i = 0; i < 2; i++)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            client.GetStream().CopyTo(ms);
                            lock (jobs) jobs.Add(ms.ToArray());
                        }
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true };
            printer.Start();
            PrinterParam receipt = new PrinterParam { PrnPortType = "端口打印", PrnPort = "NONE" };

            PrnModelBusiness.PrnTickInfoThread(master, details, payways, null, receipt, new PrnSendModel());
            printer.Join(5000);
            listener.Stop();

            Assert.Equal(2, jobs.Count);
            string ticket = Encoding.Default.GetString(jobs[0]);
            Assert.Contains("桌台号：8\n", ticket);
            Assert.Contains("单号：B0001\n", ticket);
            Assert.Contains("收银员：张三\n", ticket);
            Assert.Contains("珍珠奶茶(大杯)    " + "   2\n", ticket);
            Assert.DoesNotContain("可乐", ticket);
        }

        [Fact]
        public void ReceiptSourceQrCodeDecodesToTheSaleAddress()
        {
            string url = Constants.PrintSourceURI + master.sid + "_" + master.saleid;

            using (Bitmap qr = new ImgBusiness().CreateQRCode(url))
            {
                Assert.Equal(url, new BarcodeReader().Decode(qr).Text);
            }
        }
    }
}
