namespace ComBusinessLayer.BaseBusiness {
    /// <summary>
    /// 监控操作类型
    /// </summary>
    public enum EnumMonitroType {
        /// <summary>
        /// 未知
        /// </summary>
        Default=0,
        /// <summary>
        /// 调价
        /// </summary>
        ProdChangePrice = 1,
        /// <summary>
        /// 删除商品
        /// </summary>
        ProdDelete = 2,
        /// <summary>
        /// 退货
        /// </summary>
        Refund = 3,
        /// <summary>
        /// 整单折扣
        /// </summary>
        BillDiscount = 4,
        /// <summary>
        /// 删除单据
        /// </summary>
        CancleBill = 5,
        /// <summary>
        /// 赠送
        /// </summary>
        ProdPresent = 6,
        /// <summary>
        /// 登记补货单
        /// </summary>
        Register = 7,
        /// <summary>
        /// 删除登记单
        /// </summary>
        作废 = 8,
        删除明细 = ProdDelete,
        清空购物车 = CancleBill,
    }
}
