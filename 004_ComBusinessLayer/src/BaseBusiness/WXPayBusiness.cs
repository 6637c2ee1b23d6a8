// Stand-in for the WeChat Pay code-pay client: the gateway and its merchant keys can't be had
// here, so every request answers unpaid. Replace with the real client (issue 9).
namespace ComBusinessLayer.BaseBusiness
{
    public static class WXPayBusiness
    {
        public static PaymentResult CodePay(string client_sn, string subject, string amount, string dynamic_id)
        {
            return new PaymentResult { Success = false, Message = "微信支付不可用" };
        }
    }
}
