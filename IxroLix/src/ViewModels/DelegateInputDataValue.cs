namespace IxroLix.ViewModels
{
    /// <summary>
    /// 输入值检查: a negative result keeps the input dialog open
    /// </summary>
    public delegate int DelegateInputDataValueCheck(string data);

    /// <summary>
    /// 输入值查询: a positive result closes the input dialog
    /// </summary>
    public delegate int DelegateInputDataValuQuery(string data);
}
