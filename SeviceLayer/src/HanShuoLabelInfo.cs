using System.Collections.Generic;

namespace SeviceLayer
{
    /// <summary>
    /// 电子价签发送批次
    /// </summary>
    public class HanShuoLabelInfo
    {
        public string storeCode { get; set; }
        public string customerStoreCode { get; set; }
        public string batchSize { get; set; }
        public string batchNo { get; set; }
        public List<HanShuoLabelDetailInfo> items { get; set; } = new List<HanShuoLabelDetailInfo>();
    }

    /// <summary>
    /// 电子价签商品
    /// </summary>
    public class HanShuoLabelDetailInfo
    {
        public string sku { get; set; }
        public string ean { get; set; }
        public string itemName { get; set; }
        public string brand { get; set; }
        public string placeOfOrigin { get; set; }
        public string specification { get; set; }
        public string storageLife { get; set; }
        public string supplierName { get; set; }
        public string supprlierCode { get; set; }
        public string unit { get; set; }
        public decimal price1 { get; set; }
        public decimal price2 { get; set; }
        public decimal price3 { get; set; }
        public long promoDateFrom { get; set; }
        public long promoDateTo { get; set; }
    }
}
