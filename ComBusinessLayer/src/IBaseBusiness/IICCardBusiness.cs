namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// Returns the card data as a single string, and no argument selects a reader.
    /// </summary>
    public interface IICCardBusiness
    {
        /// <summary>
        /// 读取卡信息
        /// </summary>
        /// <returns></returns>
        string ReadCard();
    }
}
