namespace ComBusinessLayer.BaseBusiness {
    /// <summary>
    /// No value is set explicitly, so each member's number is its position counting from 0. For
    /// example, DigitalDownPromotePrice is 28 and OptimizeAddGoodsSpeed is 34. Inserting or
    /// reordering a member shifts every number after it.
    /// </summary>
    public enum EnumServerParam {
        /// <summary>
        /// 应收处理优先模式
        /// </summary>
        AmountHandleType,
        /// <summary>
        /// AmountHandle is 1. It differs from AmountHandleType (0) only by its suffix, so check
        /// which of the two is meant.
        /// </summary>
        AmountHandle,
        /// <summary>
        /// 交接班找零金额
        /// </summary>
        TurnWorkMoney,
        /// <summary>
        /// 零售单满百退货优惠
        /// </summary>
        RetLessHundred,
        /// <summary>
        /// 现金支付活动才允许参加
        /// </summary>
        PayAllMoney,
        /// <summary>
        /// 现金支付情况下允许VIP参加支付
        /// </summary>
        CardPayAllMoney,
        /// <summary>
        /// 使用VIP折扣计算
        /// </summary>
        MemberDisByDiscount,
        /// <summary>
        /// 以积分商品自动统计所需积分
        /// </summary>
        SystemAutoAccumCount,
        /// <summary>
        /// 收银需录入营业员姓名
        /// </summary>
        MustInputSalerName,
        /// <summary>
        /// VIP保密措施
        /// </summary>
        VipPrivateProtect,
        /// <summary>
        /// 禁止最小单位销售
        /// </summary>
        ForbitMinForm,
        /// <summary>
        /// 保存单据后立即归档
        /// </summary>
        EnableRapidArchiving,
        /// <summary>
        /// 交接班重新登录
        /// </summary>
        HandOverReLogin,
        /// <summary>
        /// 启用值班功能
        /// </summary>
        OpenDutyFunc,
        /// <summary>
        /// 当VIP没有填写卡号不允许查询
        /// </summary>
        VipNotInputNo,
        /// <summary>
        /// 启用热销商品模式
        /// </summary>
        UseHotSaleProduct,
        /// <summary>
        /// 数字秤条码取值
        /// </summary>
        DigitalScaleBarSelType,
        /// <summary>
        /// 数字秤条码ID
        /// </summary>
        DigitalScaleBarCodeId,
        /// <summary>
        /// 数字秤金额精度
        /// </summary>
        DigitalScaleAmountPrecision,
        /// <summary>
        /// 数字秤数量精度
        /// </summary>
        DigitalScaleNumsPrecision,
        /// <summary>
        /// 数字秤重量精度
        /// </summary>
        DigitalScaleWeightPrecision,
        /// <summary>
        /// 启用微信会员码自动扣款
        /// </summary>
        WXMemberCodeAutoPay,
        /// <summary>
        /// 拆赠表商品在主销售明细记录
        /// </summary>
        PresentItemInDuct,
        /// <summary>
        /// 启用颜色尺码大屏显示
        /// </summary>
        ColorSizeScreen,
        /// <summary>
        /// 包装商品收银开启验证校验标识
        /// </summary>
        PackagedGoodsFlag,
        /// <summary>
        /// 数量校验交接班
        /// </summary>
        QuantityHandOver,
        /// <summary>
        /// 开启登记补货小票上传备注
        /// </summary>
        RegisterBillRemark,
        /// <summary>
        /// 使用第三方支付原数
        /// </summary>
        OnlinePayNotRemoveZero,

        /// <summary>
        /// 数字化活动价最低低于会员价格
        /// </summary>
        DigitalDownPromotePrice,
        /// <summary>
        /// 积分换购
        /// </summary>
        IntegralPoint,
        /// <summary>
        /// 会员密码
        /// </summary>
        VipPassword,
        /// <summary>
        /// 以旧换新商品对比价格限制
        /// </summary>
        ProductExceedingInPrice,
        /// <summary>
        ///单据号规则 
        /// </summary>
        BillnoRule,
        /// <summary>
        /// 不自动弹出会员付款界面
        /// </summary>
        NotPopUpMemberPay,
        /// <summary>
        /// 开启加快商品录入速度
        /// </summary>
        OptimizeAddGoodsSpeed
    }
}
