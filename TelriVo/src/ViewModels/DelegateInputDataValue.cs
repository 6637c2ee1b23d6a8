namespace TelriVo.ViewModels
{
    /// <summary>
    /// 输入值校验：返回小于 0 时输入无效
    /// </summary>
    public delegate int DelegateInputDataValueCheck(string data);

    /// <summary>
    /// 输入值查询：返回大于 0 时查询成功
    /// </summary>
    public delegate int DelegateInputDataValuQuery(string data);
}
