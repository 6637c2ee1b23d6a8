using System;
using Models.DBModels;
namespace Models.DeviceModels
{
    /// <summary>
    /// 本次下载明细中的一个门店商品
    /// </summary>
    [Serializable]
    public class ProdBranchInfo : NotificationObject
    {
        public ProdBranchInfo(t_bi_product_Model product)
        {
            item_no = product.code;
        }
        public string item_no { get; set; }
        public int rowno { get; set; }
        public int Id { get; set; }
    }
}
