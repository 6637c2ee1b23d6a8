namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 第三方支付平台类型
    /// </summary>
    public enum EnumPaymentPlatForm
    {
        /// <summary>
        /// 无
        /// </summary>
        Nothing,
        /// <summary>
        /// 收钱吧
        /// </summary>
        ShouQianBa,
        /// <summary>
        /// 乐刷
        /// </summary>
        LeShua,
        /// <summary>
        /// 麦蓝源支付
        /// </summary>
        MLYPay
    }
}
