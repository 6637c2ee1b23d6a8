namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// The numbers are explicit and leave gaps (0, 2, 8, 10 to 12), so a value in a gap matches no
    /// member.
    /// </summary>
    public enum EnumLeShuaQStatus
    {
        /// <summary>
        /// 支付中
        /// </summary>
        Paying = 0,
        /// <summary>
        /// 支付成功
        /// </summary>
        PayOK = 2,
        /// <summary>
        /// 支付失败
        /// </summary>
        PayFail = 8,
        /// <summary>
        /// 退款中
        /// </summary>
        Refunding = 10,
        /// <summary>
        /// 退款成功
        /// </summary>
        RefundOK =11,
        /// <summary>
        /// 退款失败
        /// </summary>
        RefundFail = 12,
    }
}
