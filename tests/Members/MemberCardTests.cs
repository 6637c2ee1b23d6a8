using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tests.ComBusinessLayer;
using Tests.Server;
using Xunit;

namespace Tests.Members
{
    /// <summary>
    /// The member tab's jobs that reach the head-office stand-in without the WPF wait window:
    /// finding a member, changing the password, replacing the card, the refund amount, the gift a
    /// recharge earns, a count-card delay and a gift pick-up check. The till has no IC card reader
    /// (the screen parameters' default). Jobs the till sends through the wait window (deposits,
    /// the imported batch recharge, issuing a card) send the till's request through the HTTP
    /// helper beneath it.
    /// </summary>
    [Collection("LocalDb")]
    public class MemberCardTests : IClassFixture<HeadOffice>
    {
        private readonly MemberBusiness members = new MemberBusiness();

        public MemberCardTests()
        {
            LocalShop.Open();
            HeadOffice.SignIn();
            CommBusiness.sysCashBoxScreenParam = new global::Models.PrintModels.CashBoxParam();
        }

        private MemberInfoModel AtTheServer(string vipid, string vipno, string mobile, decimal nowmoney)
        {
            var row = new { spid = 1, vipid, vipno, mobile, vipname = "会员" + vipno, cardstatus = 1, nowmoney, password = "111" };
            HeadOffice.AtTheServer("t_vip_info", row, "vipid");
            return (MemberInfoModel)members.GetMemberInfo(vipid).Data;
        }

        [Fact]
        public void TheMemberTabFindsAMemberByPhone()
        {
            AtTheServer("V600", "600", "13900000600", 0m);

            BusunessResult found = members.GetMemberList("13900000600", "1", "50", false, false);

            Assert.True(found.Success, found.Message);
            Assert.Equal("600", ((List<MemberInfoModel>)found.Data)[0].vipno);
        }

        [Fact]
        public void APasswordChangesOnlyWithTheOldPassword()
        {
            MemberInfoModel member = AtTheServer("V610", "610", "13900000610", 0m);

            Assert.Equal("原密码不正确", members.MemberChangePwd(member, "999", "222").Message);
            Assert.True(members.MemberChangePwd(member, "111", "222").Success);
            Assert.True(members.MemberChangePwd(member, "222", "333").Success);
        }

        [Fact]
        public void AReplacedCardMovesTheMemberToTheNewNumberOnce()
        {
            MemberInfoModel member = AtTheServer("V620", "620", "13900000620", 0m);
            MemberInfoModel other = AtTheServer("V621", "621", "13900000621", 0m);

            Assert.True(members.MemberReissue(member, "N620", "").Success);
            Assert.Equal("N620", ((MemberInfoModel)members.GetMemberInfo("V620").Data).vipno);
            Assert.Equal("新卡号已存在", members.MemberReissue(other, "N620", "").Message);
        }

        [Fact]
        public void TheRefundScreenOffersTheWholeBalance()
        {
            MemberInfoModel member = AtTheServer("V630", "630", "13900000630", 42.5m);

            BusunessResult refund = members.GetMemberRefundAmount(member);

            Assert.True(refund.Success, refund.Message);
            Assert.Equal(42.5m, (decimal)refund.Data);
        }

        [Fact]
        public void ARechargeEarnsTheGiftOfTheHighestRuleItReaches()
        {
            var rules = new[]
            {
                new { spid = 1, id = 701, typeid = "T7", amt = 100m, giveamt = 10m, rechargpoint = 5m, status = 1 },
                new { spid = 1, id = 702, typeid = "T7", amt = 200m, giveamt = 30m, rechargpoint = 20m, status = 1 },
            };
            ClientSynBusiness.TableUpdate("t_vip_recharge_scope", JsonConvert.SerializeObject(rules), "", "id");

            BusunessResult gift = members.QueryAdd("T7", 150m);

            Assert.True(gift.Success, gift.Message);
            Assert.Equal(new object[] { 10m, 5m, "701" }, gift.ArrayData);
            Assert.False(members.QueryAdd("T7", 50m).Success);
        }

        [Fact]
        public void ACountCardDelayAddsTheDaysToItsValidDate()
        {
            MemberInfoModel member = AtTheServer("V640", "640", "13900000640", 0m);
            var card = new { spid = 1, vipid = "V640", productid = "P640", name = "洗车", surplus = 5, validdate = "2027-01-31 23:59:59" };
            HeadOffice.AtTheServer("t_vip_cardnum_total", card, "vipid,productid");
            var delay = new Dictionary<string, string> { ["productid"] = "P640", ["productname"] = "洗车", ["num"] = "30", ["validdate"] = "2027-01-31" };

            BusunessResult delayed = members.MemberCardNumDelay(member, new List<Dictionary<string, string>> { delay }, "");

            Assert.True(delayed.Success, delayed.Message);
            Assert.Equal(new System.DateTime(2027, 3, 2, 23, 59, 59), ((MemberInfoModel)delayed.Data).CardNumList[0].validdate);
        }

        [Fact]
        public void AGiftPickUpIsCheckedAgainstThePointsOfTheCardNumber()
        {
            AtTheServer("V650", "650", "13900000650", 0m);
            HeadOffice.AtTheServer("t_vip_info", new { spid = 1, vipid = "V650", nowpoint = 100m }, "vipid");
            MemberInfoModel member = (MemberInfoModel)members.GetMemberInfo("V650").Data;
            var gift = new t_vip_gift_set_Model { point = 60m, qty = 1m };

            Assert.True(members.verifyPoint2product(member, new List<t_vip_gift_set_Model> { gift }).Success);
            gift.qty = 2m;
            Assert.Equal("会员积分不足", members.verifyPoint2product(member, new List<t_vip_gift_set_Model> { gift }).Message);
        }

        private static BusunessResult Post(string path, Dictionary<string, string> request)
        {
            request["queryresultid"] = ClientSynBusiness.GetSynQueryResultID();
            request["queryresulttims"] = "5";
            return ClientSynBusiness.BRZMHttpRequest(Constants.SERVER_URL + path, request);
        }

        private static string Lines(params string[][] lines)
        {
            return JsonConvert.SerializeObject(lines.Select(l => new Dictionary<string, string> { ["productname"] = l[0], ["productid"] = l[1], ["qty"] = l[2] }));
        }

        [Fact]
        public void DepositedGoodsKeepTheirQuantitiesAndATakeBackLowersThem()
        {
            MemberInfoModel member = AtTheServer("V660", "660", "13900000660", 0m);
            string saved = Lines(new[] { "啤酒", "P661", "6" }, new[] { "红酒", "P662", "2" });

            Assert.True(Post("/vip/leavesave.do", new Dictionary<string, string> { ["billno"] = "L660", ["data"] = saved, ["vipid"] = "V660", ["vipno"] = "660" }).Success);
            Assert.True(Post("/vip/leaveget.do", new Dictionary<string, string> { ["data"] = Lines(new[] { "啤酒", "P661", "4" }), ["vipid"] = "V660", ["vipno"] = "660" }).Success);
            var kept = (List<t_vip_leave_item_Model>)members.GetMemberLeaveItemList(member.vipid).Data;
            Assert.Equal(new[] { "啤酒 2", "红酒 2" }, kept.Select(k => k.name + " " + k.num));
        }

        [Fact]
        public void AnImportedBatchRechargeRaisesEachMemberByItsOwnAmounts()
        {
            MemberInfoModel first = AtTheServer("V670", "670", "13900000670", 10m);
            MemberInfoModel second = AtTheServer("V671", "671", "13900000671", 0m);
            HeadOffice.AtTheServer("t_vip_type", new { spid = 1, typeid = "VT67", name = "普通卡", status = 1 }, "typeid");
            HeadOffice.AtTheServer("t_vip_info", new { spid = 1, sid = 5, vipid = "V670", typeid = "VT67" }, "vipid");
            first.payamt = 100m;
            first.giveamt = 20m;
            second.payamt = 50m;
            var request = new Dictionary<string, string> { ["data"] = JsonConvert.SerializeObject(new List<MemberInfoModel> { first, second }), ["payid"] = "01", ["payname"] = "现金", ["payamt"] = "0",
                ["giveamt"] = "0", ["memo"] = "", ["saleid"] = "", ["salename"] = "", ["billno"] = "R670", ["point"] = "0", ["type"] = "2", ["addtype"] = "1", ["scopeid"] = "" };

            Assert.True(Post("/vip/batchadd.do", request).Success);
            Assert.Equal(130m, ((MemberInfoModel)members.GetMemberInfo("V670").Data).nowmoney);
            Assert.Equal(50m, ((MemberInfoModel)members.GetMemberInfo("V671").Data).nowmoney);
            // the card report lists each member's recharge with its own paid and gift amounts
            JToken row = JObject.Parse(new ReportCTBusiness().GetCardTradedetailjson(DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 1, "670", 0))["data"].Single();
            Assert.Equal(new[] { 100m, 20m, 130m }, new[] { (decimal)row["addmoney"], (decimal)row["givemoney"], (decimal)row["endmoney"] });
        }

        [Fact]
        public void AnUnknownCardLeadsToTheAddMemberPrompt()
        {
            Assert.Equal(-2, (int)members.PubMemberExists("990", true).Data);
            Assert.Contains(Constants.MemberEmptyWarning, members.GetMemberList("990", "1", "50", false, false).Message);
        }

        [Fact]
        public void AJustIssuedMemberIsFoundByTheLocalSearch()
        {
            var card = new MemberInfoModel { vipno = "801", vipname = "新会员", typeid = "T8" };
            var request = new Dictionary<string, string> { ["data"] = JsonConvert.SerializeObject(card), ["payid"] = "", ["payname"] = "", ["payamt"] = "0", ["amt"] = "0",
                ["saleid"] = "", ["salename"] = "", ["billno"] = "I801", ["jscardid"] = "" };

            BusunessResult issued = Post("/vip/addvip.do", request);
            members.UpdateVipInfo(JsonConvert.DeserializeObject<MemberInfoModel>(issued.Data.ToString()));

            Assert.Single(members.QueryVIPByCodeAccurately<MemberInfoModel>("801"));
        }
    }
}
