namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// Stand-in for the WeChat face-pay device SDK, which cannot be had: the device never
    /// initialises and every payment comes back unpaid.
    /// </summary>
    public static class FaceSwipService
    {
        public static bool InitFaceSwip()
        {
            return false;
        }

        public static FSResult FaceSwipPay(bool checkFace, string spAppId, string spMchId, string appId, string mchId, string key,
            string storeId, string storeName, string deviceId, string outTradeNo, string totalFee)
        {
            return new FSResult { IsSUCCESS = false, orderno = "", ErrorMsg = "刷脸支付设备不可用" };
        }
    }
}
