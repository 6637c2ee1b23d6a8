/*
 * Represents one row of a payment summary grid: code, name, type code, payment name and receivable
 * amount. All are strings that start empty, and each setter raises a change notification with its
 * property name.
 */
using System;

namespace Models.ReportCTModels
{
    [Serializable]
    public class GetMoneyGridModel : NotificationObject
    {
        /// <summary>
        /// 收款代码
        /// </summary>
        private string m_code = "";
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
        /// 收款名称
        /// </summary>
        private string m_name = "";
        /// <summary>
        /// name and payname are separate fields, and setting one does not touch the other.
        /// </summary>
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
        /// 收款类型
        /// ZP=支票
        /// GZ=轧账
        /// XJ=现金
        /// ZK=折扣
        /// RZ=销售金额 
        /// JF=积分
        /// </summary>
        private string m_showtypename = "";
        /// <summary>
        /// The type is free text; the codes listed above are not checked, so an unknown code is
        /// stored as given.
        /// </summary>
        public string showtypename
        {
            get { return m_showtypename; }
            set
            {
                m_showtypename = value;
                this.RaisePropertyChanged("showtypename");
            }
        }

        /// <summary>
        /// 收款名称
        /// </summary>
        private string m_payname = "";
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
        private string m_rramt = "";
        /// <summary>
        /// The amount is a string here, unlike the decimal rramt in PSdtGridModel, so totals over
        /// it need parsing first.
        /// </summary>
        public string rramt
        {
            get { return m_rramt; }
            set
            {
                m_rramt = value;
                this.RaisePropertyChanged("rramt");
            }
        }
    }
}
