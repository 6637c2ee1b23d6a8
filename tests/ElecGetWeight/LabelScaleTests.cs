using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using ElecGetWeight.BaseGetWeight;
using Models.DBModels;
using Models.DeviceModels;
using SeviceLayer.DbService;
using Xunit;

namespace Tests.ElecGetWeight
{
    [Collection("LocalDb")]
    public class LabelScaleTests
    {
        [Fact]
        public void LabelScalesAreAddedListedAndDeleted()
        {
            var unit = new ElecGetWeightUnit(new ElectronicParam());
            unit.DeleteElecDev();
            var scale = new ElecDevItem("托利多格式1") { weigher_no = "01", weigher_name = "生鲜1号", ipaddress = "127.0.0.1" };
            Assert.True(unit.InsertElecDev(scale) > 0);
            var listed = Assert.Single(unit.GetElecDevList<ElecDevItem>());
            Assert.Equal("127.0.0.1", listed.ipaddress);
            Assert.Equal(scale.port, listed.port);
            unit.DeleteElecDev();
            Assert.Empty(unit.GetElecDevList<ElecDevItem>());
        }

        [Fact]
        public void PluTextOfTwoFormatsIsExportedFromLocalProducts()
        {
            DbHelper.ExecuteSql("delete from t_bi_product where productid like 'elec-%'");
            DbHelper.ExecuteSql("insert into t_bi_product (productid, code, barcode, name, sellprice, pricetype, validday) values ('elec-1', '1001', '6900000000011', '苹果', 12.5, 2, 0), ('elec-2', '', '1002', '矿泉水', 2, 1, 30)");
            var products = new ObservableCollection<t_bi_product_Model>(DbHelper.ExecuteList<t_bi_product_Model>("select * from t_bi_product where productid like 'elec-%' order by productid"));
            var param = new ElectronicParam { DigitalScaleName = "顶尖格式1", DigitalScaleBarCodeRetention = "7", DigitalScaleBarCodeId = "22" };
            var unit = new ElecGetWeightUnit(param);
            unit.DeleteElecDev();
            Encoding gb2312 = Encoding.GetEncoding("gb2312");

            Assert.True(unit.ElecExportProc(param.DigitalScaleName, products).DownloadSuccess);
            Assert.Equal("1001\t1001\t苹果\t1250\t4\t22\t7\t2\r\n1002\t1002\t矿泉水\t200\t9\t22\t30\t2\r\n",
                File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "output.txt", gb2312));
            Assert.Equal("1\t1001\r\n2\t1002\r\n", File.ReadAllText("HotKey.txt", gb2312));

            param.DigitalScaleName = "托利多格式1";
            Assert.True(unit.ElecExportProc(param.DigitalScaleName, products).DownloadSuccess);
            Assert.Equal("1,1001,苹果,12.50,0,7,22\r\n2,1002,矿泉水,2.00,1,30,22\r\n",
                File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "plu.txt", gb2312));
        }

        [Fact]
        public void DownloadThatThrowsIsReportedAsFailed()
        {
            // the plu file is written, then the vendor TransferEth.dll (absent here) is called
            var param = new ElectronicParam { DigitalScaleName = "托利多格式1", DigitalScaleBarCodeRetention = "7", DigitalScaleBarCodeId = "22" };
            var products = new ObservableCollection<t_bi_product_Model> { new t_bi_product_Model { productid = "elec-1", code = "1001", barcode = "6900000000011", name = "苹果", sellprice = 12.5m, pricetype = 2, validday = 0 } };
            var scales = new ObservableCollection<ElecDevItem> { new ElecDevItem("托利多格式1") { weigher_no = "01", ipaddress = "127.0.0.1", logpath = "plu.txt" } };

            ElecDownloadRet ret = new ElecGetWeightUnit(param).ElecDownLoadProc(param.DigitalScaleName, products, scales);
            Assert.False(ret.DownloadSuccess);
            Assert.Contains("TransferEth", ret.DownloadRetStr);
        }

        [Fact]
        public void DownloadStopsWhenTheExportFails()
        {
            // an empty logpath fails the export; the unsupported-brand default must not overwrite that
            var param = new ElectronicParam { DigitalScaleName = "未知秤" };
            var scales = new ObservableCollection<ElecDevItem> { new ElecDevItem("未知秤") { weigher_no = "01", ipaddress = "127.0.0.1", logpath = "" } };

            ElecDownloadRet ret = new ElecGetWeightUnit(param).ElecDownLoadProc(param.DigitalScaleName, new ObservableCollection<t_bi_product_Model>(), scales);
            Assert.False(ret.DownloadSuccess);
            Assert.Equal("生成条码称导入文档失败！", ret.DownloadRetStr);
        }
    }
}
