namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// 刷脸支付结果
    /// </summary>
    public class FSResult
    {
        public bool IsSUCCESS { get; set; }
        public string orderno { get; set; }
        public string ErrorMsg { get; set; }
    }
}
