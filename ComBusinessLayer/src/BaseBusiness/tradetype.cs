namespace ComBusinessLayer.BaseBusiness {
    /// <summary>
    /// 交易类型
    /// </summary>
    public enum tradetype {
        /// <summary>
        /// 销售单
        /// </summary>
        Initial,
        /// <summary>
        /// Initial takes the implicit value 0, the same as sale, so the two names stand for one
        /// stored number.
        /// </summary>
        sale=0,
        /// <summary>
        /// 退货单
        /// </summary>
        retreat =1,
        /// <summary>
        /// 换货单
        /// </summary>
        changeproduct=2,
        /// <summary>
        /// 入库单
        /// </summary>
        stockin = 3,
        /// <summary>
        /// 库存修改单
        /// </summary>
        kcmodify = 4,
        /// <summary>
        /// 批发出库单
        /// </summary>
        pfsell = 5,
        /// <summary>
        /// 调出单
        /// </summary>
        shopapply = 6,
        // 收银界面的交易模式名
        Sale = sale,
        Normal = sale,
        零售单 = sale,
        消费 = sale,
        退货 = retreat,
        Return = retreat,
        returntype = retreat,
        ReturnGoods = retreat,
        Refund = retreat,
        退出 = retreat,
        退单 = retreat,
        换货 = changeproduct,
        SaleExchange = changeproduct,
        FastStockIn = stockin,
        调价入库 = stockin,
        FastKCModify = kcmodify,
        门店报损 = kcmodify,
        PFSell = pfsell,
        批发单 = pfsell,
        ShopAllot = shopapply,
        门店要货 = shopapply,
        TakeBill = 7,
        saleforquantity = 8,
        礼品交易 = 9,
    }
}
