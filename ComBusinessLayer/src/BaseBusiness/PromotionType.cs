namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 促销明细价格类型(specpriceflag), lines whose quantity may not change
    /// </summary>
    public enum PromotionType
    {
        PromLimitPrice = 2, //限量特价
        PromNPrice = 5      //第N件特价
    }
}
