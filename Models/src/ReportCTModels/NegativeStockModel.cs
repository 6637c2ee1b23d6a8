/*
 * Represents one row of a negative-stock grid: product name, stock and sales quantities, size and
 * colour. Each is a property that stores its value and raises a change notification with its name.
 */
using System;

namespace Models.ReportCTModels
{
    [Serializable]
    public class NegativeStockModel : NotificationObject
    {
        /// <summary>
        /// 商品名称
        /// </summary>
        private string m_ProductName = "";
        public string ProductName
        {
            get { return m_ProductName; }
            set
            {
                m_ProductName = value;
                this.RaisePropertyChanged("ProductName");
            }
        }

        /// <summary>
        /// 库存
        /// </summary>
        private decimal m_StoreNums;
        /// <summary>
        /// Stock and sales are decimals starting at 0. Nothing here requires the stock to be
        /// negative or relates it to the sales figure.
        /// </summary>
        public decimal StoreNums
        {
            get { return m_StoreNums; }
            set
            {
                m_StoreNums = value;
                this.RaisePropertyChanged("StoreNums");
            }
        }

        /// <summary>
        /// 销售
        /// </summary>
        private decimal m_SaleNums;
        public decimal SaleNums
        {
            get { return m_SaleNums; }
            set
            {
                m_SaleNums = value;
                this.RaisePropertyChanged("SaleNums");
            }
        }

        /// <summary>
        /// 尺码
        /// </summary>
        private string m_sizename = "";
        /// <summary>
        /// Size and colour default to empty strings, so a product without variants holds blanks
        /// rather than null.
        /// </summary>
        public string sizename
        {
            get { return m_sizename; }
            set
            {
                m_sizename = value;
                this.RaisePropertyChanged("sizename");
            }
        }

        /// <summary>
        /// 颜色
        /// </summary>
        private string m_colorname = "";
        public string colorname
        {
            get { return m_colorname; }
            set
            {
                m_colorname = value;
                this.RaisePropertyChanged("colorname");
            }
        }
       

    }

}
