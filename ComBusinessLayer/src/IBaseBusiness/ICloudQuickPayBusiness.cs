namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// Marks CloudQuickPayBusiness; its members are all static, so callers reach them through the class.
    /// </summary>
    public interface ICloudQuickPayBusiness
    {
    }
}
