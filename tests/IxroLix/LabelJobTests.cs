using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Newtonsoft.Json.Linq;
using Tests.ComBusinessLayer;
using Tests.Server;
using Xunit;

namespace Tests.IxroLix
{
    /// <summary>
    /// The label program's job, through the business calls its windows make (the view models hold
    /// WPF types, which Mono cannot load): the data exchange queues the products the head office
    /// changed in t_label_queue_info, the monitor pushes the unsent rows as one batch to the label
    /// cloud every few seconds and stores each row's send status from the cloud's answer.
    /// </summary>
    [Collection("LocalDb")]
    public class LabelJobTests : IClassFixture<HeadOffice>
    {
        private readonly ILabelDBBusiness labelDB = new LabelDBBusiness();
        private readonly ICompareSynBusiness compare = new CompareSynBusiness();
        private readonly string labelCloud;

        public LabelJobTests()
        {
            LocalShop.Open();
            HeadOffice.SignIn();
            CommBusiness.systemParam.ElecLabelType = "HanShuo";
            CommBusiness.systemParam.ElecLabelAccount = "C001";
            CommBusiness.systemParam.ElecLabelStoreCode = "S05";
            labelCloud = Constants.SERVER_URL.Replace("/YzmSvr", "/prismart/integration");
            Constants.HanShowLabelURI = labelCloud;
        }

        /// <summary>LogLoadingViewModel's product step: the changed products come down as queue rows.</summary>
        private void Exchange()
        {
            long id = labelDB.GetMaxLabelQueueID();
            List<t_label_queue_info_Model> rows = ClientSynBusiness.CheckLabelInfo(false, 1);
            foreach (t_label_queue_info_Model row in rows)
            {
                row.id = ++id;
                row.sid = CommBusiness.systemParam.sid;
                row.spid = CommBusiness.systemParam.spid;
                row.operatetime = DateTime.Now;
            }
            compare.UpdateLabelQueueInfo(rows);
        }

        /// <summary>PosMainViewModel's timed send: one batch of the unsent rows, all marked from the one answer.</summary>
        private string Push()
        {
            List<t_label_queue_info_Model> queue = labelDB.QuerySendLabelQueue();
            var batch = new HanShuoLabelInfo { storeCode = CommBusiness.systemParam.ElecLabelStoreCode, customerStoreCode = CommBusiness.systemParam.ElecLabelAccount, batchSize = queue.Count.ToString(), batchNo = DateTime.Now.ToString("yyyyMMddHHmmssfff") };
            foreach (var p in queue)
                batch.items.Add(new HanShuoLabelDetailInfo { sku = p.productid, itemName = p.name, price1 = p.sellprice, ean = p.barcode });
            string reply = ClientSynBusiness.SendLabelHttpRequest("", batch);
            string code = string.IsNullOrWhiteSpace(reply) ? null : (string)JObject.Parse(reply)["resultCode"];
            foreach (var p in queue)
                p.sendstatus = code == "1001" ? 1 : -1;
            compare.UpdateLabelQueueInfo(queue);
            return code;
        }

        private List<t_label_queue_info_Model> Shown(int status, string search = "")
        {
            return labelDB.QueryAllLabelQueue(DateTime.Today, DateTime.Today, status, search);
        }

        [Fact]
        public void ChangedProductsAreQueuedPushedToTheLabelCloudAndMarkedSent()
        {
            ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p7", "A007", "6900000000077", 4m));
            ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p8", "A008", "6900000000088", 5m));

            Exchange();
            Assert.Equal(new[] { "A007", "A008" }, labelDB.QuerySendLabelQueue().Select(r => r.code).OrderBy(c => c));

            Assert.Equal("1001", Push());
            Assert.Empty(labelDB.QuerySendLabelQueue());
            Assert.All(Shown(99), r => Assert.Equal("提交成功", r.sendstatusinfo));
        }

        [Fact]
        public void ASecondExchangeInTheSameFewSecondsKeepsEveryRowTheFirstQueued()
        {
            ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p7", "A007", "6900000000077", 4m));
            ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p8", "A008", "6900000000088", 5m));
            Exchange();

            ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p7", "A007", "6900000000077", 6m));
            Exchange();
            Assert.Equal(new[] { "A007 4", "A007 6", "A008 5", "A008 5" }, labelDB.QuerySendLabelQueue().Select(r => r.code + " " + r.sellprice.ToString("0")).OrderBy(c => c));
        }

        [Fact]
        public void ABatchTheCloudDoesNotTakeStaysQueuedAndGoesAgainInTheNextBatch()
        {
            ClientSynBusiness.SynchProductInfo(ProductLookupTests.Product("p7", "A007", "6900000000077", 4m));
            Exchange();

            Constants.HanShowLabelURI = "http://127.0.0.1:9/prismart/integration";
            Assert.Null(Push());
            Assert.Equal("提交失败", Assert.Single(Shown(-1)).sendstatusinfo);

            Constants.HanShowLabelURI = labelCloud;
            Assert.Equal("1001", Push());
            Assert.Empty(labelDB.QuerySendLabelQueue());
        }

        [Fact]
        public void TheQueueQueryFiltersByDayStatusAndTextAndTheSendTakesTheOldest900First()
        {
            DateTime start = DateTime.Today.AddSeconds(1);
            var rows = Enumerable.Range(1, 902).Select(i => new t_label_queue_info_Model { id = i, sid = 5, spid = 1, productid = "p" + i, code = "A" + i, barcode = "69" + i, name = "商品" + i, sellprice = 1m, operatetime = start.AddSeconds(i) }).ToList();
            rows[0].sendstatus = 1;
            rows[1].sendstatus = -1;
            rows[2].operatetime = DateTime.Today.AddDays(-1);
            compare.UpdateLabelQueueInfo(rows);

            Assert.Equal(901, Shown(99).Count);
            Assert.Equal("A1", Assert.Single(Shown(1)).code);
            Assert.Equal("A2", Assert.Single(Shown(-1)).code);
            Assert.Equal(899, Shown(0).Count);
            Assert.Equal("A777", Assert.Single(Shown(99, "69777")).code);
            Assert.Equal("A900", Assert.Single(Shown(99, "商品900")).code);

            List<t_label_queue_info_Model> batch = labelDB.QuerySendLabelQueue();
            Assert.Equal(900, batch.Count);
            Assert.Equal(new[] { "A3", "A2", "A4" }, batch.Take(3).Select(r => r.code));
            Assert.DoesNotContain(batch, r => r.code == "A1" || r.code == "A902");
        }
    }
}
