namespace ComBusinessLayer.BaseBusiness {
    /// <summary>
    /// 电子秤条码映射类型
    /// </summary>
    public enum WeightBarCodeType {
        /// <summary>
        /// 按重量,只映射商品编码，小于12，最后6为重量
        /// </summary>
        WeightCode=0,
        /// <summary>
        /// 按金额，只映射商品编码，小于12，最后6为金额
        /// </summary>
        MoneyCode=1,
        /// <summary>
        /// 条码包含商品编码与重量或金额
        /// </summary>
        WeightAndMoney=2,
    }
}
