using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.TelriVo
{
    /// <summary>
    /// Hold and recall as the cashier screen does them: ZMmain's hold key parks the cart as a
    /// held bill with its lines, the take-bill screen lists held bills and recalls one.
    /// </summary>
    [Collection("LocalDb")]
    public class HoldRecallTests
    {
        private readonly IMasterDBBusiness masterDB = new MasterDBBusiness();
        private readonly IDetailBusiness detailBusiness = new DetailBusiness();

        [Fact]
        public void AHeldCartIsListedWithItsLinesUntilItIsRecalled()
        {
            new SaleBillTests(); // a new shop with its products and cash payment
            t_sale_master_Model master = masterDB.RefreshMaster();
            t_sale_detail_Model line = detailBusiness.ProductModelChangeDetail(new ProductDBBusiness().QueryProductByBarCode("6901234567892"));
            line.saleid = master.saleid;
            line.qty = 2;
            var lines = new ObservableCollection<t_sale_detail_Model> { line };
            master = masterDB.RefreshMasterAmount(master, lines.ToList());

            // ZMmainVeiwModel.Registercommand
            t_sale_master_Model held = masterDB.RegisterMaster(master.DeepClone());
            Assert.True(detailBusiness.DetailTurnRegister(held.saleid, master.saleid));
            foreach (var item in lines) item.saleid = held.saleid;
            Assert.True(detailBusiness.InsertDetail(lines, held));

            Assert.Equal(1, masterDB.GetGDCount());
            t_sale_master_Model listed = Assert.Single(masterDB.GetMasterlistByStatus(2));
            Assert.Equal(held.billno, listed.billno);
            Assert.Equal(19m, listed.amt);
            Assert.Equal(19m, detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(listed.saleid).Sum(c => c.rramt));

            // TakeBillViewModel.Ok
            Assert.True(masterDB.RegisterQD(listed.id));
            Assert.Empty(masterDB.GetMasterlistByStatus(2));
            Assert.Equal(0, masterDB.GetGDCount());
        }
    }
}
