namespace ComBusinessLayer.BaseBusiness {
    /// <summary>
    /// None is the first member and so is 0, the default of an unset field; it marks a code with no
    /// binding.
    /// </summary>
    public enum EnumBarcode {
        /// <summary>
        /// 未知,条码绑定信息不存在
        /// </summary>
        None,
        /// <summary>
        /// 商品
        /// </summary>
        BarCode,
        /// <summary>
        /// 区段码
        /// </summary>
        ProductCode,
        /// <summary>
        /// 支付类型
        /// </summary>
        PayCode,
        /// <summary>
        /// 微信会员码
        /// </summary>
        WXMemberCode,
        // 各界面的其他叫法: 电子秤条码、付款码、会员码、自编码
        Elesuppermarket = BarCode,
        ElecBarCode = BarCode,
        Digital = BarCode,
        SelectPay = BarCode,
        Payment = PayCode,
        Member = WXMemberCode,
        Code = ProductCode
    }
}
