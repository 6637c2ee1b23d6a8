/*
 * Holds the weight, amount, spec code and spec price of one weighed item; each property calls
 * RaisePropertyChanged with its own name on every set.
 */
using System;
namespace Models.DBModels
{
    /// <summary>
    /// 称重小票或标签打印实体

    /// </summary>
    [Serializable]
    public class Weight_Label_Model : NotificationObject
    {
        #region 属性
        /// <summary>
        /// No initializer, so weight and amount both read 0 until set.
        /// </summary>
        private decimal m_productweight;
        /// <summary>
        /// 商品重量
        /// </summary>
        public decimal productweight
        {
            get { return m_productweight; }
            set
            {
                m_productweight = value;
                RaisePropertyChanged("productweight");
            }
        }
        private decimal m_productamt;
        /// <summary>
        /// 商品金额
        /// </summary>
        public decimal productamt
        {
            get { return m_productamt; }
            set
            {
                m_productamt = value;
                RaisePropertyChanged("productamt");
            }
        }

        /// <summary>
        /// The spec code is text, so the summary's codes arrive as "1" and "2"; the empty-string
        /// default matches neither.
        /// </summary>
        private string m_weightspec = "";
        /// <summary>
        /// 规格1:按重量称重2:分段重量称重
        /// </summary>
        public string weightspec
        {
            get { return m_weightspec; }
            set
            {
                m_weightspec = value;
                RaisePropertyChanged("weightspec");
            }
        }
        private decimal m_specprice = 0;
        /// <summary>
        /// 规格价格
        /// </summary>
        public decimal specprice
        {
            get { return m_specprice; }
            set
            {
                m_specprice = value;
                RaisePropertyChanged("specprice");
            }
        }
        #endregion
    }
}
