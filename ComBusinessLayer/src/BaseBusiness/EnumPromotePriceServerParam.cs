/*
 * Enum holding a single server parameter key, for the promotion-price rule.
 */
namespace ComBusinessLayer.BaseBusiness
{
    public enum EnumPromotePriceServerParam
    {
        /// <summary>
        /// 数字化活动价最低低于会员价格
        /// </summary>
        DigitalDownPromotePrice
    }
}
