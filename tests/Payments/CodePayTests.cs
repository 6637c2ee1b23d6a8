using System;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Tests.ComBusinessLayer;
using Tests.Server;
using Xunit;

namespace Tests.Payments
{
    [Collection("LocalDb")]
    public class CodePayTests : IClassFixture<HeadOffice>
    {
        private const string WeChatCode = "134567890123456789";
        private readonly PaymentBusiness payment = new PaymentBusiness();
        private readonly string bill = "P" + DateTime.Now.ToString("HHmmssfff");
        private readonly HeadOffice standIn;

        public CodePayTests(HeadOffice standIn)
        {
            this.standIn = standIn;
            LocalShop.Open();
        }

        private static void Param(int sid, string code, string value)
        {
            DBBusiness.ParamBusiness.UpdateParameter(new t_bi_parameter_Model(sid, 1, code, value, ""));
        }

        [Fact]
        public void AShouQianBaCodePaymentStaysUnpaidUntilPaidAndIsThenRefunded()
        {
            Constants.ShouQianBa_URI = standIn.Url;
            Param(0, Constants.WOSAI_TERMINAL_SN, "T100");
            Param(0, Constants.WOSAI_TERMINAL_KEY, "K100");
            CommBusiness.SetPaymentPlat();
            Assert.Equal(EnumPaymentPlatForm.ShouQianBa, payment.GetEnumPaymentPlatForm());

            PaymentResult asked = payment.Pay(bill, "1250", WeChatCode, "", payment.ConvertPayWay("03"));
            Assert.False(asked.Success);
            Assert.Equal("CREATED", payment.Query(null, asked.ClientSNCheck).OrderStatus);

            standIn.SetPaid(bill);
            PaymentResult paid = payment.Query(null, asked.ClientSNCheck);
            Assert.True(paid.Success);
            Assert.Equal("PAID", paid.OrderStatus);

            Assert.True(payment.Refund(paid.OrderNo, paid.ClientSN, "1250", "03").Success);
            Assert.Equal("REFUNDED", payment.Query(paid.OrderNo, null).OrderStatus);
        }

        [Fact]
        public void ALeShuaCodePaymentStaysUnpaidUntilPaidAndIsThenRefunded()
        {
            Param(5, Constants.LePosPayURL2, standIn.Url + "/cgi-bin/lepos_pay_gateway.cgi");
            LocalShop.Store.terminalsn = "M200";
            LocalShop.Store.terminalkey = "K200";
            CommBusiness.SetPaymentPlat();
            LeshuaBusiness.InitServeType();
            Assert.Equal(EnumPaymentPlatForm.LeShua, payment.GetEnumPaymentPlatForm());

            PaymentResult asked = payment.Pay(bill, "1250", WeChatCode, "", payment.ConvertPayWay("03"));
            Assert.True(asked.Success);
            Assert.Equal((int)EnumLeShuaQStatus.Paying, asked.LeShuaOrderStatus);

            standIn.SetPaid(bill);
            PaymentResult paid = payment.Query(null, asked.PaymentNo);
            Assert.Equal((int)EnumLeShuaQStatus.PayOK, paid.LeShuaOrderStatus);

            PaymentResult refund = payment.Refund(paid.OrderNo, paid.ClientSN, "1250", "03");
            Assert.True(refund.Success);
            Assert.Equal((int)EnumLeShuaQStatus.RefundOK, payment.RefundQuery(refund.PaymentNo, refund.OrderNo).LeShuaOrderStatus);
        }

        [Fact]
        public void WithoutTerminalOrGatewayNoPlatformIsSet()
        {
            CommBusiness.SetPaymentPlat();
            Assert.Equal(EnumPaymentPlatForm.Nothing, payment.GetEnumPaymentPlatForm());
            Assert.Equal(Constants.PayFlatError, payment.Pay(bill, "1250", WeChatCode, "", "03").Message);
        }

        [Fact]
        public void AWeChatDirectCodePaymentIsAnsweredUnpaid()
        {
            Constants.WXPay_URI = standIn.Url;
            PaymentResult asked = payment.WXDerectPay(bill, "1250", WeChatCode, "");
            Assert.False(asked.Success);
            Assert.Equal("USERPAYING", asked.ErrorCode);
        }
    }
}
