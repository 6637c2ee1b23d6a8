/*
 * Represents one row of a member card transaction grid: member keys and names, an operation type
 * code, bill number, amounts added, given and deducted, the resulting balance, time, operator,
 * memo and payment method. Each property stores its value and raises a change notification with
 * its own name. None is computed from another, so endmoney is not derived from the three movement
 * amounts. String fields start as null rather than empty, decimals at 0, and createtime at
 * DateTime.MinValue.
 */
using System;

namespace Models.ReportCTModels
{
    [Serializable]
    public class CTdtGridModel : NotificationObject

    {
        /// <summary>
        /// 会员编码
        /// </summary>
        private string m_vipno;
        /// <summary>
        /// vipno and vipid are separate strings, and setting one leaves the other unchanged.
        /// </summary>
        public string vipno
        {
            get { return m_vipno; }
            set
            {
                m_vipno = value;
                this.RaisePropertyChanged("vipno");
            }
        }

        /// <summary>
        /// 会员主键
        /// </summary>
        private string m_vipid;
        public string vipid
        {
            get { return m_vipid; }
            set
            {
                m_vipid = value;
                this.RaisePropertyChanged("vipid");
            }
        }

        /// <summary>
        ///传送中的次SID
        /// </summary>
        private int m_sid;
        /// <summary>
        /// An int that defaults to 0, so an unset sid cannot be told apart from 0.
        /// </summary>
        public int sid
        {
            get { return m_sid; }
            set
            {
                m_sid = value;
                this.RaisePropertyChanged("sid");
            }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        private string m_vipname;
        public string vipname
        {
            get { return m_vipname; }
            set
            {
                m_vipname = value;
                this.RaisePropertyChanged("vipname");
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
        /// 操作类型:1.卡卡金充值(正) 2.次卡充值(正) 3.发卡收款(正) 
        ///          4.积分充值(正) 5.窜码(0) 6.退储值卡(负) 7.退次卡(负)
        ///          8.转储值卡(负) 9.退积分卡(负)
        /// </summary>
        private int m_opertype;
        /// <summary>
        /// The sign noted for each code is not applied here: amounts are stored as given whatever
        /// opertype holds, and codes outside 1 to 9 are accepted.
        /// </summary>
        public int opertype
        {
            get { return m_opertype; }
            set
            {
                m_opertype = value;
                this.RaisePropertyChanged("opertype");
            }
        }
      
        /// <summary>
        /// 单据号
        /// </summary>
        private string m_billno;
        public string billno
        {
            get { return m_billno; }
            set
            {
                m_billno = value;
                this.RaisePropertyChanged("billno");
            }
        }

        /// <summary>
        /// 当次增加的
        /// </summary>
        private decimal m_addmoney;
        /// <summary>
        /// Decimal keeps currency values exact; addmoney, givemoney and decmoney default to 0 and
        /// are not checked for sign.
        /// </summary>
        public decimal addmoney
        {
            get { return m_addmoney; }
            set
            {
                m_addmoney = value;
                this.RaisePropertyChanged("addmoney");
            }
        }

        /// <summary>
        /// 当次赠送的
        /// </summary>
        private decimal m_givemoney;
        public decimal givemoney
        {
            get { return m_givemoney; }
            set
            {
                m_givemoney = value;
                this.RaisePropertyChanged("givemoney");
            }
        }

        /// <summary>
        /// 当次减少的
        /// </summary>
        private decimal m_decmoney;
        public decimal decmoney
        {
            get { return m_decmoney; }
            set
            {
                m_decmoney = value;
                this.RaisePropertyChanged("decmoney");
            }
        }

        /// <summary>
        /// 当前金额
        /// </summary>
        private decimal m_endmoney;
        /// <summary>
        /// Stored exactly as set. With addmoney 100 and givemoney 20, nothing here raises endmoney
        /// by 120.
        /// </summary>
        public decimal endmoney
        {
            get { return m_endmoney; }
            set
            {
                m_endmoney = value;
                this.RaisePropertyChanged("endmoney");
            }
        }
       
        /// <summary>
        /// 操作时间
        /// </summary>
        private DateTime m_createtime = new DateTime();
        /// <summary>
        /// An unset createtime equals DateTime.MinValue, so a caller must assign the real time
        /// before display.
        /// </summary>
        public DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                this.RaisePropertyChanged("createtime");
            }
        }

        /// <summary>
        /// 操作员
        /// </summary>
        private string m_opername;
        public string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                this.RaisePropertyChanged("opername");
            }
        }
      
        /// <summary>
        /// 备注
        /// </summary>
        private string m_memo;
        public string memo
        {
            get { return m_memo; }
            set
            {
                m_memo = value;
                this.RaisePropertyChanged("memo");
            }
        }
       
        /// <summary>
        /// 支付ID
        /// </summary>
        private string m_payid;
        /// <summary>
        /// payid and payname are independent, and nothing keeps the name in step with the id.
        /// </summary>
        public string payid
        {
            get { return m_payid; }
            set
            {
                m_payid = value;
                this.RaisePropertyChanged("payid");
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
    }
}
