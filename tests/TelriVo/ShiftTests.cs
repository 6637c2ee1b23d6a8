using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.TelriVo
{
    /// <summary>
    /// The shift as the cashier screens run it: the duty screen starts it with a float and a sales
    /// clerk (ZMmainVeiwModel after Duty), the hand-over screen prints the shift's sales by product
    /// type (HandOverViewModel.GetJKDPrintInfo).
    /// </summary>
    [Collection("LocalDb")]
    public class ShiftTests
    {
        private readonly SaleBillTests shop = new SaleBillTests();

        public ShiftTests()
        {
            new LoginBusiness().CheckAfterHandOverFirstLoginTime(LocalShop.Store, LocalShop.User);
        }

        [Fact]
        public void AShiftStartedWithAFloatAndAClerkCarriesThemIntoTheHandOver()
        {
            new CompareSynBusiness().UpdateUser(new List<sys_user_Model> { new sys_user_Model { id = 2, sid = 5, spid = 1, userid = "u2", code = "002", name = "导购二", saleflag = 1 } });

            new LoginBusiness().UpdateDutyAmount(200m, "u2");
            HandOverBusiness.SetDutyUserInfo(null);

            Assert.Equal(200m, HandOverBusiness.InitJKD().dutyamt);
            Assert.Equal("002", HandOverBusiness.GetDutySalesUser().code);
            HandOverBusiness.SetDutyUserInfo(null);
        }

        [Fact]
        public void TheHandOverSlipTotalsTheShiftsSalesByProductType()
        {
            DbHelper.ExecuteSql("update t_bi_product set typename = case productid when 'p1' then '甲类' else '乙类' end");
            shop.Sell(out _, out _);
            DbHelper.ExecuteSql("update t_sale_master set billdate = (select logintime from t_sale_login)");

            List<t_sale_detail_Model> types = DBBusiness.DetailBusiness.GetJKDPrintTypeData(HandOverBusiness.InitJKD());

            Assert.Equal(new[] { "乙类", "甲类" }.OrderBy(t => t), types.Select(t => t.typename).OrderBy(t => t));
            Assert.Equal(19m, types.Single(t => t.typename == "甲类").saleductamt);
            Assert.Equal(3m, types.Single(t => t.typename == "乙类").qty);
        }
    }
}
