using System.Collections.Generic;
using System.Collections.ObjectModel;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;
using Tests.Server;
using Xunit;

namespace Tests.ComBusinessLayer
{
    /// <summary>
    /// A cashier's shift: logged in, one cash sale (28.00 on 30.00 with 2.00 change), 10.00 taken
    /// out half-way, then the hand-over.
    /// </summary>
    [Collection("LocalDb")]
    public class HandOverTests : IClassFixture<HeadOffice>
    {
        private readonly SaleBillTests shop = new SaleBillTests();

        public HandOverTests()
        {
            new LoginBusiness().CheckAfterHandOverFirstLoginTime(LocalShop.Store, LocalShop.User);
            shop.Sell(out _, out _);
            DBBusiness.TurnWorkBusiness.InsertGetMoneyRec(new t_halfdraw_flow_Model { sid = 5, spid = 1, cashid = "u1", amt = 10m });
            // Both are stamped to the second the shift began (stored times keep fractions of a
            // second, the shift end does not).
            DbHelper.ExecuteSql("update t_sale_master set billdate = (select logintime from t_sale_login); update t_halfdraw_flow set createtime = (select logintime from t_sale_login)");
        }

        [Fact]
        public void AHandOverTotalsTheShiftAndEndsIt()
        {
            t_sale_jkd_Model shift = HandOverBusiness.InitJKD();
            var lines = new ObservableCollection<t_sale_jkd_detail_Model>();
            HandOverBusiness.SetJKDData(shift, lines);

            Assert.Equal(1, shift.salecnt);
            Assert.Equal(28m, shift.saleamt);
            Assert.Equal(10m, shift.halfdraw);
            Assert.Equal(28m, Assert.Single(lines).payableamt);
            Assert.Equal(18m, shift.payableamt);
            Assert.Contains(HandOverBusiness.GetPrintInfo(shift, new List<t_sale_jkd_detail_Model>(lines), null, null, null, false),
                l => l.StartsWith("应交金额") && l.TrimEnd().EndsWith(" 18.00"));

            shift.createtime = CommBusiness.GetDateTimeNow();
            Assert.True(HandOverBusiness.SaveJKDInfo(shift, lines).Success);

            Assert.Equal(shift.flowid, Assert.Single(HandOverBusiness.GetUploadHandOver<t_sale_jkd_Model>()).flowid);
            Assert.Single(HandOverBusiness.QueryJKDDetailList(shift.flowid));
            Assert.Equal(0, DbHelper.execSqlInt("select count(*) from t_sale_login"));
        }

        [Fact]
        public void AHandOverTheServerAcceptedIsMarkedSent()
        {
            t_sale_jkd_Model shift = HandOverBusiness.InitJKD();
            var lines = new ObservableCollection<t_sale_jkd_detail_Model>();
            HandOverBusiness.SetJKDData(shift, lines);
            HandOverBusiness.SaveJKDInfo(shift, lines);
            HeadOffice.SignIn();

            ClientSynBusiness.UploadHandOver();

            Assert.Empty(HandOverBusiness.GetUploadHandOver<t_sale_jkd_Model>());
        }

        [Fact]
        public void APaymentWayNotHandedOverIsShownButNotOwed()
        {
            DbHelper.ExecuteSql("update t_bi_payway set handoverflag = 0");
            var lines = new ObservableCollection<t_sale_jkd_detail_Model>();
            t_sale_jkd_Model shift = HandOverBusiness.InitJKD();

            HandOverBusiness.SetJKDData(shift, lines);

            Assert.Equal(28m, Assert.Single(lines).saleamt);
            Assert.Equal(0m, lines[0].payableamt);
            Assert.Equal(-10m, shift.payableamt);
        }
    }
}
