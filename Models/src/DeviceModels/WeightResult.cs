/*
 * Groups what one weighing produces for a sale: the product record sent to the scale, the
 * WeightData that comes back, and the sale-detail record. All three references start as null, so
 * callers must assign or check each one before using it. Each setter replaces the whole reference
 * and raises a notification under the property's literal name.
 */
using Models.DBModels;
using System;

namespace Models.DeviceModels
{
    /// <summary>
    /// 保存读取条码结构体
    /// </summary>
    [Serializable]
    public class WeightResult : NotificationObject
    {
        /// <summary>
        /// 称重商品参数
        /// </summary>
        private t_bi_product_Model m_SendElecPara;
        public t_bi_product_Model SendElecPara
        {
            get { return m_SendElecPara; }
            set { m_SendElecPara = value;RaisePropertyChanged("SendElecPara"); }
        }
        private WeightData m_WeightRet;

        /// <summary>
        /// 称重返回参数
        /// </summary>
        public WeightData WeightRet
        {
            get { return m_WeightRet; }
            set { m_WeightRet = value; RaisePropertyChanged("WeightRet"); }
        }
        private t_sale_detail_Model m_DetailMode;
        /// <summary>
        /// 销售明细数据
        /// </summary>
        public t_sale_detail_Model DetailMode
        {
            get { return m_DetailMode; }
            set { m_DetailMode = value; RaisePropertyChanged("DetailMode"); }
        }
    }
}
