namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// Marks PrnModelBusiness; its members are all static, so callers reach them through the class.
    /// </summary>
    public interface IPrnModelBusiness
    {
    }
}
