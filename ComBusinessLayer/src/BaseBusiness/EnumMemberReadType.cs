/*
 * Names the two member card read kinds, General (0) and OneCard (1); every other member is an
 * alias of one, so a switch cannot case both.
 */
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 会员读卡类型
    /// 新云会员，与一卡通会员
    /// </summary>
    public enum EnumMemberReadType
    {
        /// <summary>
        /// 新云会员
        /// </summary>
        General,
        /// <summary>
        /// 一卡通会员
        /// </summary>
        OneCard,
        // 各界面对这两类会员的其他叫法
        VIP = General,
        ENUM_VIP = General,
        Pay = General,
        MemberCardNo = General,
        OnlyFindMember = General,
        OnlyForMemberRead = General,
        Related = General,
        微信扫码 = General,
        未读卡 = General,
        /// <summary>
        /// Only these last two aliases equal OneCard, value 1; the aliases above all equal General.
        /// </summary>
        OneCardVIP = OneCard,
        一卡通 = OneCard
    }
}
