namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Values come from declaration order, so Modify is 0 and Adjust is 1; reordering changes both.
    /// </summary>
    public enum EnumKCBillType
    {
        /// <summary>
        /// 库存修改
        /// </summary>
        Modify,
        /// <summary>
        /// 库存调整
        /// </summary>
        Adjust,
        /// <summary>
        /// 报损单(= Modify)
        /// </summary>
        引退单 = Modify,
        库存调整 = Adjust
    }
}
