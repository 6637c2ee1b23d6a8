namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// Marks WxFacePayBusiness; its members are all static, so callers reach them through the class.
    /// </summary>
    public interface IWxFacePayBusiness
    {
    }
}
