namespace SeviceLayer.InterfaceService.DelphiDllRec
{
    /// <summary>
    /// 标签打印数据(写入 key=value 数据文件交给打印动态库)
    /// </summary>
    public class TPrnLabelInfo
    {
        public string barcode, name, sellprice, size, unitname, brandname, home, vendorname, vendorcode, typename;
        public string mprice1, mprice2, mprice3, colorname, sizename, cscode, cscodeother, validday, code, comment;
        public string component, fabric, lining, pricetype, prnnums, productamt, productdate, productid, productvaliddate, productweight;
        public string promotionbegintime, promotionendtime, promotionprice, shijinprice, specprice, vendorid, weightspec;
    }
}
