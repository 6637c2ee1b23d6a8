namespace NordeTro.ViewModels
{
    /// <summary>
    /// 输入窗口类型 (InputOperCode): sets its title, hint, masking and the check OK runs
    /// </summary>
    public enum EnumInputType
    {
        OperCode,
        AuthorCode,
        ProductCode,
        RePrintReceipt,
        CheckOperCode,
        ChangeQty,
        SetAuthorCode
    }
}
