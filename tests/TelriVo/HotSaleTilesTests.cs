using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Tests.ComBusinessLayer;
using Xunit;

namespace Tests.TelriVo
{
    /// <summary>
    /// The hot-sale tile setting (UCHotSaleSetting): tiles picked from products are saved in their
    /// order and the cashier page lists them; a removed tile is saved with status -1 and drops out.
    /// </summary>
    [Collection("LocalDb")]
    public class HotSaleTilesTests
    {
        private static t_bi_product_hotsale_Model Tile(string productid, int isort)
        {
            // as UCHotSaleSetting.selectProductCommand adds a picked product
            return new t_bi_product_hotsale_Model
            {
                appupdateflag = 1, spid = CommBusiness.systemParam.StoreInfo.spid, sid = CommBusiness.systemParam.StoreInfo.id,
                productid = productid, isort = isort, status = 1, macno = CommBusiness.GetMachNo(),
                createtime = CommBusiness.GetDateTimeNow(), updatetime = CommBusiness.GetDateTimeNow(),
            };
        }

        [Fact]
        public void SavedTilesAreListedInTheirOrderAndARemovedTileDropsOut()
        {
            new SaleBillTests(); // a new shop with its products and cash payment
            var products = new ProductDBBusiness();

            Assert.True(products.InsertProductHotSale(new List<t_bi_product_hotsale_Model> { Tile("p2", 1), Tile("p1", 2) }));
            List<t_bi_product_hotsale_Model> tiles = products.GetProductHotSale();
            Assert.Equal(new[] { "p2", "p1" }, tiles.Select(t => t.productid));
            Assert.Equal(3m, tiles[0].sellprice);

            // UCHotSaleSetting.Save: a removed stored tile goes out as an update with status -1
            t_bi_product_hotsale_Model removed = tiles[0];
            removed.status = -1;
            removed.appupdateflag = 2;
            Assert.True(products.UpdateProductHotSale(new List<t_bi_product_hotsale_Model> { removed }));
            Assert.Equal("p1", Assert.Single(products.GetProductHotSale()).productid);
        }
    }
}
