using System;

// Stand-in for the ShouQianBa (收钱吧) payment gateway client (Constants.ShouQianBa_URI): the
// gateway and its terminal keys can't be had here, so every request answers unpaid. Replace with
// the real client (issue 9).
namespace ComBusinessLayer.BaseBusiness
{
    public static class ShowQianBaBusiness
    {
        private static PaymentResult Unpaid()
        {
            return new PaymentResult { Success = false, Message = "收钱吧支付不可用" };
        }

        /// <summary>
        /// 客户端流水号: 机器编号+时间
        /// </summary>
        public static string GetClientSNNew()
        {
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        public static PaymentResult Pay(string client_sn, string amount, string dynamic_id, string subject, string payway) { return Unpaid(); }

        public static PaymentResult Query(string sn, string client_sn) { return Unpaid(); }

        public static PaymentResult Precreate(string client_sn, string amount, string subject, string payway) { return Unpaid(); }

        public static PaymentResult Refund(string sn, string refund_request_no, string refund_amount) { return Unpaid(); }

        public static PaymentResult Cancel(string sn, string client_sn) { return Unpaid(); }
    }
}
