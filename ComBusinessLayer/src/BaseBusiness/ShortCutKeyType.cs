namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 快捷键类型
    /// </summary>
    public enum ShortCutKeyType
    {
        /// <summary>
        /// 收银主界面
        /// </summary>
        System,
        /// <summary>
        /// 收银付款界面
        /// </summary>
        Pay,
        ShortCutKeyTpye0 = System,
        POS = System,
        Function = System,
        ShortCutKeyTpye1 = Pay,
        PAYKeyBoard = Pay
    }
}
