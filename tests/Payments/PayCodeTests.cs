using ComBusinessLayer.BaseBusiness;
using Models.DeviceModels;
using Xunit;

namespace Tests.Payments
{
    public class PayCodeTests
    {
        [Theory]
        [InlineData("134567890123456789", EnumBarcode.PayCode, "03")]   // 微信
        [InlineData("286543210987654321", EnumBarcode.PayCode, "04")]   // 支付宝
        [InlineData("6212345678901234567", EnumBarcode.PayCode, "03")]  // 银联
        [InlineData("6901234567892", EnumBarcode.ProductCode, "")]      // 商品条码
        public void APayCodeIsToldFromAProductCodeAndByPlatform(string code, EnumBarcode type, string payway)
        {
            CommBusiness.sysElecParam = new ElectronicParam();
            Assert.Equal(type, new BarCodeBusiness().GetCodeType(code));
            Assert.Equal(payway, new PaymentBusiness().CheckPayWay(code));
        }
    }
}
