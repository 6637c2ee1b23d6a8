using System;
using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;
using Xunit;

namespace Tests.ComBusinessLayer
{
    /// <summary>
    /// Offline login works from what the last online login stored: the store row, its users and
    /// the last store id.
    /// </summary>
    [Collection("LocalDb")]
    public class OfflineLoginTests
    {
        private readonly ILoginBusiness loginBusiness = new LoginBusiness();

        public OfflineLoginTests()
        {
            LocalShop.Open();
            CommBusiness.systemParam = null;
            new CompareSynBusiness().UpdateParameter(new List<t_bi_parameter_Model> { new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_STORE_ID, "5", "") });
        }

        [Fact]
        public void OfflineLoginIsRefusedOnceTheStoredValidityDateHasPassed()
        {
            LocalShop.Store.validtime = DateTime.Now.AddDays(-1);
            DBBusiness.StoreBusiness.UpdateSysStore(LocalShop.Store);

            BusunessResult result = loginBusiness.OffLineLoginData("shop1", "001", "pw");

            Assert.False(result.Success);
            Assert.Equal("该商户已过有效期", result.Message);
        }

        [Fact]
        public void AValidStoreLogsInTheUserByCodeOrByMobile()
        {
            BusunessResult byCode = loginBusiness.OffLineLoginData("shop1", "001", "pw");
            BusunessResult byMobile = loginBusiness.OffLineLoginData("shop1", "13800000001", "pw");

            Assert.True(byCode.Success, byCode.Message);
            Assert.Equal(5, ((sys_store_Model)byCode.ArrayData[0]).id);
            Assert.Equal("u1", ((sys_user_Model)byCode.ArrayData[1]).userid);
            Assert.True(byMobile.Success, byMobile.Message);
        }

        [Fact]
        public void AWrongPasswordOrAnUnknownUserIsRefused()
        {
            Assert.Equal("用户密码不正确", loginBusiness.OffLineLoginData("shop1", "001", "PW").Message);
            Assert.False(loginBusiness.OffLineLoginData("shop1", "002", "pw").Success);
        }

        [Fact]
        public void WithoutAStoredStoreThereIsNoOfflineLogin()
        {
            LocalShop.Open();
            CommBusiness.systemParam = null;

            Assert.Equal("本地没有当前门店信息", loginBusiness.OffLineLoginData("shop1", "001", "pw").Message);
        }

        [Fact]
        public void OfflineLoginMovesTheBillCounterPastBillsAlreadyInTheDatabase()
        {
            // bills of today up to number 0200 were imported while the till's counter stood at 150
            LocalShop.Store.code = "S0005";
            DBBusiness.StoreBusiness.UpdateSysStore(LocalShop.Store);
            new CompareSynBusiness().UpdateParameter(new List<t_bi_parameter_Model> { new t_bi_parameter_Model(5, 1, Constants.BillNoCounter, "150", "") });
            DbHelper.ExecuteSql("insert into t_sale_master (spid, sid, saleid, billno, amt, status) values (1, 5, 'I200', 'S000501" + DateTime.Now.ToString("yyMMdd") + "0200', 12, 1)");

            Assert.True(loginBusiness.OffLineLoginData("shop1", "001", "pw").Success);

            Assert.Equal(200, CommBusiness.GetBillNoCounter());
        }
    }
}
