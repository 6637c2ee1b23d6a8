using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.Server
{
    /// <summary>
    /// Members, coupons, web-shop orders and shop bills against the stand-in. The calls that show
    /// the WPF wait window (issue, top-up, member pay, bill saves) cannot run here, so the rows they
    /// would make are put at the server by the generic table upload.
    /// </summary>
    [Collection("LocalDb")]
    public class HeadOfficeServicesTests : IClassFixture<HeadOffice>
    {
        public HeadOfficeServicesTests()
        {
            LocalShop.Open();
            HeadOffice.SignIn();
        }

        [Fact]
        public void ACouponIsRedeemedOnceAndOnlyFromItsMinimumAmount()
        {
            HeadOffice.AtTheServer("t_favourable_flow", new { spid = 1, fno = "F100", useflag = 0, minamt = 10m, realamt = 5m, validend = "2099-01-01 00:00:00", itemlimit = 1, limitidlist = "p1,p2" }, "fno");
            var coupons = new FavourableBusiness();

            BusunessResult found = coupons.Query("F100");
            Assert.Equal(new[] { "p1", "p2" }, ((t_favourable_flow_Model)found.Data).limitidlist);
            Assert.False(coupons.Verify("F100", 8m, "B1").Success);
            Assert.True(coupons.Verify("F100", 12m, "B1").Success);
            Assert.Equal("优惠券F100已使用", coupons.Verify("F100", 12m, "B2").Message);
        }

        [Fact]
        public void AnUnknownMemberIsReportedAsUnknown()
        {
            BusunessResult result = new MemberBusiness().GetMemberInfo("nobody");

            Assert.False(result.Success);
            Assert.Equal("会员不存在", result.Message);
        }

        [Fact]
        public void ACardReportedLostTakesNoMoneyUntilItIsFound()
        {
            HeadOffice.AtTheServer("t_vip_info", new { spid = 1, vipid = "V200", vipno = "200", vipname = "会员二", cardstatus = 1, nowmoney = 10m }, "vipid");
            var members = new MemberBusiness();
            var member = (MemberInfoModel)members.GetMemberInfo("V200").Data;

            Assert.True(members.MemberLost(member).Success);
            Assert.False(members.VipSmallChange(member, "0.5", "B9").Success);
            Assert.True(members.MemberUnLost(member).Success);
            Assert.True(members.VipSmallChange(member, "0.5", "B9").Success);
            Assert.Equal(10.5m, ((MemberInfoModel)members.GetMemberInfo("V200").Data).nowmoney);
        }

        [Fact]
        public void AWebShopOrderMovesOnOnlyFromTheStatusTheTillSaw()
        {
            HeadOffice.AtTheServer("t_mall_order_master", new { spid = 1, sid = 5, billid = "M300", billno = "M300", orderstatus = 1, createtime = "2026-01-01 10:00:00" }, "billid");
            var mall = new MallOrderBusiness();
            var order = new t_mall_order_master_Model { billid = "M300", billno = "M300", orderstatus = 1 };

            BusunessResult taken = mall.UpdateStatus(order, 2);

            Assert.Equal(2, ((t_mall_order_master_Model)taken.Data).orderstatus);
            Assert.False(mall.UpdateStatus(order, 2).Success);
        }

        [Fact]
        public void AGoodsRequestIsAuditedOnceAndThenListedAsAudited()
        {
            HeadOffice.AtTheServer("t_shop_apply_master", new { spid = 1, sid = 5, billid = "YH400", billno = "YH400", applysid = 5, sendsid = 1, status = 0, createtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, "billid");
            var bills = new ShopBillBusiness();
            Func<t_shop_apply_master_Model> listed = () => ((List<t_shop_apply_master_Model>)bills.GetApplyList(DateTime.Today, DateTime.Today, 0).Data).Single(b => b.billid == "YH400");

            Assert.True(bills.AuditApply((int)listed().id).Success);
            Assert.False(bills.AuditApply((int)listed().id).Success);
            Assert.Equal(1, listed().status);
        }
    }
}
