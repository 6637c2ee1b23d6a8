/*
 * Models one payment-way line tied to a record through flowid and flowno, with sale, payable and
 * paid amounts and an itype code. Each settable property raises a change notification under its
 * own name. Two getters are derived. payableamt depends on handoverflag and saleamt. itypedesc
 * maps itype to a fixed label, and the itype setter announces itypedesc.
 */
using System;

namespace Models.DBModels
{
    [Serializable]
    public class t_sale_jkd_detail_Model : NotificationObject
    {
        public t_sale_jkd_detail_Model()
        {
        }
        
        private int m_id = default(Int32);
        public int id
        {
            get { return m_id; }
            set { m_id = value; this.RaisePropertyChanged("id"); }
        }
        
        private int m_sid = default(Int32);
        public int sid
        {
            get { return m_sid; }
            set { m_sid = value; this.RaisePropertyChanged("sid"); }
        }
        
        private int m_spid = default(Int32);
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; this.RaisePropertyChanged("spid"); }
        }
        
        private string m_flowid = default(String);
        public string flowid
        {
            get { return m_flowid; }
            set { m_flowid = value; this.RaisePropertyChanged("flowid"); }
        }
        
        private string m_flowno = default(String);
        public string flowno
        {
            get { return m_flowno; }
            set { m_flowno = value; this.RaisePropertyChanged("flowno"); }
        }
        
        private string m_paywayid = default(String);
        public string paywayid
        {
            get { return m_paywayid; }
            set { m_paywayid = value; this.RaisePropertyChanged("paywayid"); }
        }
        
        private string m_payway = default(String);
        public string payway
        {
            get { return m_payway; }
            set { m_payway = value; this.RaisePropertyChanged("payway"); }
        }
        
        private decimal m_saleamt = default(Decimal);
        public decimal saleamt
        {
            get { return m_saleamt; }
            set { m_saleamt = value; this.RaisePropertyChanged("saleamt"); }
        }
        

        private decimal m_payableamt = default(decimal);
        public decimal payableamt
        {
            get
            {
                // Only rows with handoverflag 1 count toward the payable amount. For example,
                // saleamt 50 gives 50 when the flag is 1 and 0 otherwise.
                if (handoverflag == 1)
                {
                    return m_saleamt;
                }
                else
                {
                    return 0;
                }
            }
            // m_payableamt is written but never read by the getter, so assigning only raises a
            // notification.
            set { m_payableamt = value; this.RaisePropertyChanged("payableamt"); }
        }
        
        private decimal m_payamt = default(Decimal);
        public decimal payamt
        {
            get { return m_payamt; }
            set { m_payamt = value; this.RaisePropertyChanged("payamt"); }
        }
        
        private int m_itype = default(Int32);
        public int itype
        {
            get { return m_itype; }
            // Notifies itypedesc because its getter switches on m_itype.
            set { m_itype = value; this.RaisePropertyChanged("itype");
            this.RaisePropertyChanged("itypedesc");
            }
        }
        
        private string m_remark = default(String);
        public string remark
        {
            get { return m_remark; }
            set { m_remark = value; this.RaisePropertyChanged("remark"); }
        }
        
        private int m_handoverflag = default(Int32);
        public int handoverflag
        {
            get { return m_handoverflag; }
            set { m_handoverflag = value; this.RaisePropertyChanged("handoverflag"); }
        }
        private int m_appupdateflag = 1;
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set { m_appupdateflag = value;
             RaisePropertyChanged("appupdateflag");
            }
        }
        private string m_itypedesc = default(String);
        public string itypedesc
        {
            // Codes 1 through 6 each map to one fixed label. Any other value, including the
            // default 0, gives an empty string.
            get { switch (m_itype)
            {
                case 1:
                        return "消费";
                case 2:
                        return "会员充值";
                case 3:
                        return "会员发卡";
                case 4:
                        return "会员退卡";
                case 5:
                        return "会员购买次卡";
                case 6:
                        return "一卡通充值";
                default:
                        return "";
                       
            }

            }
            // The stored field is ignored by the getter, so the label always follows itype.
            set { m_itypedesc = value; this.RaisePropertyChanged("itypedesc"); }
        }
        private decimal m_giveamt = default(decimal);
        public decimal giveamt
        {
            get { return m_giveamt; }
            set { m_giveamt=value; RaisePropertyChanged("giveamt"); }
        }
    }
}
