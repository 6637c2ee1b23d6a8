using System.Collections.Generic;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Xunit;

namespace Tests.ComBusinessLayer
{
    [Collection("LocalDb")]
    public class ProductLookupTests
    {
        private readonly IProductDBBusiness productBusiness = new ProductDBBusiness();

        public ProductLookupTests()
        {
            LocalShop.Open();
        }

        internal static t_bi_product_Model Product(string productid, string code, string barcode, decimal price, int status = 1)
        {
            return new t_bi_product_Model { id = int.Parse(productid.Substring(1)), productid = productid, spid = 1, code = code, barcode = barcode, name = "商品" + code, unit = "个", sellprice = price, status = status };
        }

        [Fact]
        public void ASyncedProductIsFoundByBarcodeAndByCode()
        {
            new CompareSynBusiness().UpdateProduct(new List<t_bi_product_Model> { Product("p1", "A001", "6901234567892", 9.5m) });

            t_bi_product_Model byBarcode = productBusiness.QueryProductByBarCode("6901234567892");
            List<t_bi_product_Model> byCode = productBusiness.QueryProductByCode("A001");

            Assert.Equal("p1", byBarcode.productid);
            Assert.Equal(9.5m, byBarcode.sellprice);
            Assert.Equal("p1", Assert.Single(byCode).productid);
        }

        [Fact]
        public void AStoppedProductOrOneOfAnotherMerchantIsNotFound()
        {
            var other = Product("p3", "A003", "6900000000003", 1m);
            other.spid = 2;
            new CompareSynBusiness().UpdateProduct(new List<t_bi_product_Model> { Product("p2", "A002", "6900000000002", 1m, status: 0), other });

            Assert.Null(productBusiness.QueryProductByBarCode("6900000000002"));
            Assert.Null(productBusiness.QueryProductByBarCode("6900000000003"));
            Assert.Empty(productBusiness.QueryProductByCode("A003"));
        }

        [Fact]
        public void AProductNameGivesItsPinyinInitialsAsHelpCode()
        {
            Assert.Equal("KLCOLA", CommBusiness.GetChineseSpell("可乐Cola"));
            Assert.Equal("ZWY", CommBusiness.GetChineseSpell("猪尾鱼"));
        }
    }
}
