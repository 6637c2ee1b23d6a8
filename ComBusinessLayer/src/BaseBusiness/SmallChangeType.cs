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
        SaveSmallChange = 0, //抹零存储
        PaySmallChange = 1, //抹零支付
        存入 = SaveSmallChange,
        支付 = PaySmallChange,
    }
}
