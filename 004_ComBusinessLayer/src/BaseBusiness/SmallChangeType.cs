namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 抹零类型枚举
    /// </summary>
    public enum SmallChangeType
    {
        /// <summary>
        /// Both values are explicit, so reordering these lines keeps them at 0 and 1.
        /// </summary>
        SmallChangeSave = 0, //抹零存储
        SmallChangePay = 1, //抹零支付
    }
}
