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
        Member,
        /// <summary>
        /// 一卡通会员
        /// </summary>
        OneCardMember
    }
}
