/*
 * Represents one row of a transaction summary grid: code, name, payment name, receivable amount
 * and a numeric type. showtypename turns the type into a fixed Chinese label. Setters store the
 * value and raise a change notification with the property name.
 */
using System;

namespace Models.ReportCTModels
{
    [Serializable]
    public class PSdtGridModel : NotificationObject
    {
        /// <summary>
        /// 会员编码
        /// </summary>
        private string m_code;
        /// <summary>
        /// code and name have no initializer, so they start as null, while rramt starts at 0.
        /// </summary>
        public string code
        {
            get { return m_code; }
            set
            {
                m_code = value;
                this.RaisePropertyChanged("code");
            }
        }

        /// <summary>
        /// 会员名称
        /// </summary>
        private string m_name;
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                this.RaisePropertyChanged("name");
            }
        }

        /// <summary>
        /// 支付名称
        /// </summary>
        private string m_payname;
        public string payname
        {
            get { return m_payname; }
            set
            {
                m_payname = value;
                this.RaisePropertyChanged("payname");
            }
        }

        /// <summary>
        /// 应收金额
        /// </summary>
        private decimal m_rramt;
        public decimal rramt
        {
            get { return m_rramt; }
            set
            {
                m_rramt = value;
                this.RaisePropertyChanged("rramt");
            }
        }

        /// <summary>
        /// 交易类型
        /// </summary>
        private int m_type;
        /// <summary>
        /// Setting type raises a notification only for type, not for showtypename, so a bound label
        /// refreshes only when it is read again.
        /// </summary>
        public int type
        {
            get { return m_type; }
            set
            {
                m_type = value;
                this.RaisePropertyChanged("type");
            }
        }


        /// <summary>
        /// 判断交易类型
        /// </summary>
        private string m_showtypename = "";
        /// <summary>
        /// The getter maps types 0 to 5 to fixed labels and anything else to an empty string. The
        /// setter writes m_showtypename, which the getter never reads, though it still raises a
        /// notification.
        /// </summary>
        public string showtypename
        {
            get
            {
                switch (m_type)
                {
                    case 0:
                        return "销售";
                    case 1:
                        return "充值";
                     case 2:
                        return "发行";
                     case 3:
                        return "退卡";
                    case 4:
                        return "购买次卡";
                    case 5:
                        return "退次卡";
                    default:
                        return "";
                }
            }
            set
            {
                m_showtypename = value;
                this.RaisePropertyChanged("showtypename");
            }
        }
    }
}
