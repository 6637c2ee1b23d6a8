using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Xunit;

namespace Tests.ComBusinessLayer
{
    [Collection("LocalDb")]
    public class ParamBusinessTests
    {
        public ParamBusinessTests()
        {
            LocalShop.Open();
        }

        [Fact]
        public void SavedParametersAreReadBackIntoTheSystemSettings()
        {
            var pb = new ParamBusiness();
            pb.UpdateSpecParameter(new List<t_bi_parameter_Model>
            {
                new t_bi_parameter_Model(5, 1, "BillnoRule", "2", ""),
                new t_bi_parameter_Model(5, 1, "MemberFace", "1", ""),
            }, Constants.SYS_PARAMETER);

            SystemParam param = pb.InitParameter(LocalShop.Store, LocalShop.User);

            Assert.Equal("2", param.BillnoRule);
            // The store's miniverflag 0 makes it the mini version, which keeps member face off.
            Assert.Equal(0, param.MemberFace);
            Assert.Equal("2", pb.GetParameter(5, "BillnoRule").value);
        }

        [Fact]
        public void AValueThatDoesNotFitItsSettingIsSkippedAndTheOthersStillLoad()
        {
            var pb = new ParamBusiness();
            pb.UpdateSpecParameter(new List<t_bi_parameter_Model>
            {
                new t_bi_parameter_Model(5, 1, "MemberFace", "x", ""),
                new t_bi_parameter_Model(5, 1, "BillnoRule", "2", ""),
            }, Constants.SYS_PARAMETER);

            SystemParam param = pb.InitParameter(LocalShop.Store, LocalShop.User);

            Assert.Equal(0, param.MemberFace);
            Assert.Equal("2", param.BillnoRule);
        }

        [Fact]
        public void ParametersOfAnotherStoreAreNotLoaded()
        {
            var pb = new ParamBusiness();
            pb.UpdateSpecParameter(new List<t_bi_parameter_Model> { new t_bi_parameter_Model(6, 1, "BillnoRule", "2", "") }, Constants.SYS_PARAMETER);

            SystemParam param = pb.InitParameter(LocalShop.Store, LocalShop.User);

            Assert.NotEqual("2", param.BillnoRule);
        }

        [Fact]
        public void TogglingTheSideBarLeavesTheFuzzyQuerySettingOfTheSameListModeAlone()
        {
            // ZMmainVeiwModel.NGBarcommand and the fuzzy-query toggle save under the list mode "0"
            DBBusiness.RefreshNGBarParameter(68, "0");
            DBBusiness.RefreshFuzzyQueryParameter(true, "0");

            DBBusiness.RefreshNGBarParameter(0, "0");

            Assert.Equal("True", DBBusiness.GetParameter(5, "FuzzyQueryParame", "0").value);
            Assert.Equal(-1, DBBusiness.GetNGBarParameter("0"));
        }
    }
}
