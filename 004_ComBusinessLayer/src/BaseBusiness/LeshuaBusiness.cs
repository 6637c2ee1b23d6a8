// Stand-in for the LeShua (乐刷) payment gateway client: the gateway and its merchant keys
// can't be had here, so every request answers unpaid. Replace with the real client (issue 9).
namespace ComBusinessLayer.BaseBusiness
{
    public static class LeshuaBusiness
    {
        private static PaymentResult Unpaid()
        {
            return new PaymentResult { Success = false, Message = "乐刷支付不可用" };
        }

        public static void InitServeType() { }

        public static PaymentResult PayBarcode(string client_sn, string amount, string dynamic_id, string payway) { return Unpaid(); }

        public static PaymentResult PayQrcode(string client_sn, string amount, string payway) { return Unpaid(); }

        public static PaymentResult PayQuery(string client_sn) { return Unpaid(); }

        public static PaymentResult Refund(string client_sn, string sn) { return Unpaid(); }

        public static PaymentResult RefundQuery(string client_sn, string sn) { return Unpaid(); }

        public static PaymentResult CloseOrder(string client_sn) { return Unpaid(); }
    }
}
