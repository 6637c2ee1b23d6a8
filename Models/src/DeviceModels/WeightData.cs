/*
 * Carries one weighing outcome: the live weight, the stable weight, the product name, the unit
 * price, the total amount and a success flag. The numbers are decimals, unlike the string settings
 * in ElectronicParam. Nothing here computes ProductsTotal from weight and price, so whatever fills
 * the object must keep the three values consistent.
 */
using System;

namespace Models.DeviceModels
{
    [Serializable]
    public class WeightData : NotificationObject
    {
        /// <summary>
        /// The decimal fields start at 0 and WeightSuccess starts at false, so a newly created
        /// instance reads as a failed result with zero weight until it is filled.
        /// </summary>
        private decimal m_ProductsWeight;
        /// <summary>
        /// 重量
        /// </summary>
        public decimal ProductsWeight
        {
            get { return m_ProductsWeight; }
            set { m_ProductsWeight = value; RaisePropertyChanged("ProductsWeight"); }
        }

        /// <summary>
        /// 重量稳定值
        /// </summary>
        private decimal m_ProductsStableWeight;
        public decimal ProductsStableWeight
        {
            get { return m_ProductsStableWeight; }
            set { m_ProductsStableWeight = value; RaisePropertyChanged("ProductsStableWeight"); }
        }


        private string m_ProductsName = "";
        /// <summary>
        /// 名称
        /// </summary>
        public string ProductsName
        {
            get { return m_ProductsName; }
            set { m_ProductsName = value; RaisePropertyChanged("ProductsName"); }
        }
        private decimal m_ProductsPrice;
        /// <summary>
        /// 单价
        /// </summary>
        public decimal ProductsPrice
        {
            get { return m_ProductsPrice; }
            set { m_ProductsPrice = value; RaisePropertyChanged("ProductsPrice"); }
        }
        private decimal m_ProductsTotal;
        /// <summary>
        /// 金额
        /// </summary>
        public decimal ProductsTotal
        {
            get { return m_ProductsTotal; }
            set { m_ProductsTotal = value; RaisePropertyChanged("ProductsTotal"); }
        }
        private bool m_WeightSuccess;
        /// <summary>
        /// 状态(true-成功 false-失败)
        /// </summary>
        public bool WeightSuccess
        {
            get { return m_WeightSuccess; }
            set { m_WeightSuccess = value; RaisePropertyChanged("WeightSuccess"); }
        }
    }
}
