/*
 * Holds one record with operator identity, login and logout times, a machine number, sale and
 * return counts and amounts, and payment totals. Each settable property raises a change
 * notification under its own name. The read-only format* properties turn names and amounts into
 * display strings, and the setters of their source fields announce them so bound views refresh.
 */
using System;

namespace Models.DBModels
{
    [Serializable]
    public class t_sale_jkd_Model : NotificationObject
    {
        public t_sale_jkd_Model()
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
        
        private string m_operid = default(String);
        public string operid
        {
            get { return m_operid; }
            set { m_operid = value; this.RaisePropertyChanged("operid"); }
        }

        private string m_opercode = default(String);
        public string opercode
        {
            get { return m_opercode; }
            // Also notifies formatopername, which is built from this code and the operator name.
            set { m_opercode = value; this.RaisePropertyChanged("opercode");
            this.RaisePropertyChanged("formatopername");
            }
        }
        private string m_opername = default(String);
        public string opername
        {
            get { return m_opername; }
            // Notifies formatopername for the same reason as opercode.
            set { m_opername = value; this.RaisePropertyChanged("opername");
            this.RaisePropertyChanged("formatopername");
            }
        }
        public virtual string formatopername
        {
            // Concatenates without null checks, so missing parts appear as empty text. For
            // example, opername "A" with opercode "01" gives "A(01)", and a null code gives "A()".
            get { return m_opername + "(" + m_opercode + ")"; }
        }
        private DateTime m_logintime = default(DateTime);
        public DateTime logintime
        {
            get { return m_logintime; }
            set { m_logintime = value; this.RaisePropertyChanged("logintime"); }
        }
        
        private DateTime m_logouttime = default(DateTime);
        public DateTime logouttime
        {
            get { return m_logouttime; }
            set { m_logouttime = value; this.RaisePropertyChanged("logouttime"); }
        }
        
        private string m_machno = default(String);
        public string machno
        {
            get { return m_machno; }
            set { m_machno = value; this.RaisePropertyChanged("machno"); }
        }
        
        private int m_salecnt = default(Int32);
        public int salecnt
        {
            get { return m_salecnt; }
            set { m_salecnt = value; this.RaisePropertyChanged("salecnt"); }
        }
        
        private int m_returncnt = default(Int32);
        public int returncnt
        {
            get { return m_returncnt; }
            set { m_returncnt = value; this.RaisePropertyChanged("returncnt"); }
        }
        
        private decimal m_returnamt = default(Decimal);
        public decimal returnamt
        {
            get { return m_returnamt; }
            set { m_returnamt = value; this.RaisePropertyChanged("returnamt"); }
        }
        
        private decimal m_halfdraw = default(Decimal);
        public decimal halfdraw
        {
            get { return m_halfdraw; }
            set { m_halfdraw = value; this.RaisePropertyChanged("halfdraw"); }
        }
        
        private decimal m_saleamt = default(Decimal);
        public decimal saleamt
        {
            get { return m_saleamt; }
            set { m_saleamt = value; this.RaisePropertyChanged("saleamt");
            RaisePropertyChanged("formatsaleamt");
            }
        }
        public virtual string formatsaleamt
        {
            // "##0.00" gives at least one integer digit and two decimals, with no group
            // separators. For example, 0 gives "￥0.00" and 1234.5 gives "￥1234.50".
            get { return "￥" + m_saleamt.ToString("##0.00"); }
        }

        /// <summary>
        /// Nullable, so a record can carry no payable amount at all, separate from an amount of
        /// zero.
        /// </summary>
        private decimal? m_payableamt = default(decimal?);
        public decimal? payableamt
        {
            get { return m_payableamt; }
            set { m_payableamt = value; this.RaisePropertyChanged("payableamt");
            RaisePropertyChanged("formatpayableamt");
            }
        }
        public virtual string formatpayableamt
        {
            get
            {
                // A missing amount displays the same as zero.
                if (!m_payableamt.HasValue)
                {
                    return "￥0.00";
                }
                // The cast runs only after HasValue is confirmed, so it does not throw
                // InvalidOperationException.
                return "￥" + ((decimal)m_payableamt).ToString("##0.00");
            }
        }
        private decimal m_payamt = default(Decimal);
        public decimal payamt
        {
            get { return m_payamt; }
            set { m_payamt = value; this.RaisePropertyChanged("payamt"); }
        }

        /// <summary>
        /// Starts empty rather than null, so bound text shows nothing until it is set.
        /// </summary>
        private string m_payamttext = "";
        public string payamttext
        {
            get { return m_payamttext; }
            set { m_payamttext = value; this.RaisePropertyChanged("payamttext"); }
        }
        private DateTime m_createtime = default(DateTime);
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; this.RaisePropertyChanged("createtime"); }
        }
        
        private int m_upflag = default(Int32);
        public int upflag
        {
            get { return m_upflag; }
            set { m_upflag = value; this.RaisePropertyChanged("upflag"); }
        }
        
        private string m_remark = default(String);
        public string remark
        {
            get { return m_remark; }
            set { m_remark = value; this.RaisePropertyChanged("remark"); }
        }
        /// <summary>
        /// Starts at 1 for new records. The property is virtual, so a derived type can change how
        /// it is read or stored.
        /// </summary>
        private int m_appupdateflag = 1;
        public virtual int appupdateflag
        {
            get { return m_appupdateflag; }
            set { m_appupdateflag = value;
             RaisePropertyChanged("appupdateflag");
            }
        }

        private decimal m_dutyamt = default(decimal);
        public decimal dutyamt
        {
            get { return m_dutyamt; }
            set { m_dutyamt=value; RaisePropertyChanged("dutyamt"); }
        }

        private decimal m_presentqty = default(decimal);
        public decimal presentqty
        {
            get { return m_presentqty; }
            set { m_presentqty=value; RaisePropertyChanged("presentqty"); }
        }

        private decimal m_presentamt = default(decimal);
        public decimal presentamt
        {
            get { return m_presentamt; }
            set { m_presentamt=value; RaisePropertyChanged("presentamt"); }
        }


        private decimal m_discountamt = default(decimal);
        public decimal discountamt
        {
            get { return m_discountamt; }
            set { m_discountamt=value; RaisePropertyChanged("discountamt"); }
        }
    }
}
