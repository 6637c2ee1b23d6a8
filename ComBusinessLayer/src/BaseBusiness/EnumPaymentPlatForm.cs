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
        MLYPay,
        None = Nothing,
        无 = Nothing,
        收钱吧 = ShouQianBa,
        Leshua = LeShua,
        乐刷 = LeShua,
        // 界面判断的其他平台,本层未接入
        Lusha = 4,
        WY01 = 5,
        WeiZhiFu = 6,
        威富通 = 7,
        BianMinBack = 8
    }
}
