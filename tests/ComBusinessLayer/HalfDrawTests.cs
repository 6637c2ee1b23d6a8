using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Xunit;

namespace Tests.ComBusinessLayer
{
    [Collection("LocalDb")]
    public class HalfDrawTests
    {
        public HalfDrawTests()
        {
            LocalShop.Open();
        }

        [Fact]
        public void AHalfDrawWaitsForUploadUntilTheServerAcceptsIt()
        {
            ITurnWorkBusiness turnWork = DBBusiness.TurnWorkBusiness;
            turnWork.InsertGetMoneyRec(new t_halfdraw_flow_Model { sid = 5, spid = 1, machno = "01", operid = "u1", amt = 100m, cashid = "u1" });
            turnWork.InsertGetMoneyRec(new t_halfdraw_flow_Model { sid = 5, spid = 1, machno = "01", operid = "u1", amt = 50m, cashid = "u1" });

            List<t_halfdraw_flow_Model> waiting = turnWork.GetUploadHalfDraw<t_halfdraw_flow_Model>();
            Assert.Equal(new[] { 100m, 50m }, waiting.ConvertAll(h => h.amt));

            turnWork.UpdateHalfDrawUpflag("'" + waiting[0].id + "'");

            Assert.Equal(50m, Assert.Single(turnWork.GetUploadHalfDraw<t_halfdraw_flow_Model>()).amt);
        }
    }
}
