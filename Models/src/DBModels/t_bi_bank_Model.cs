/*
 * Holds one bank row as a change-notifying object. Each property stores into a private m_ field
 * and then calls RaisePropertyChanged with its own name, with no equality check, so every
 * assignment notifies. No field has an initializer beyond the type default, so strings begin null,
 * ints and amt begin at 0, and the two timestamps at DateTime.MinValue. The class is Serializable
 * and validates nothing; bankaccount and bankname are free text.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_bank:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_bank_Model:NotificationObject
    {
        /// <summary>
        /// With no explicit initializers, status on a new instance is 0, not 1 as in the advert
        /// models.
        /// </summary>
        public t_bi_bank_Model()
        { }
        
        private int m_id;
           ///<summary>
        ///id
        ///</summary>
        public int id
        {
            // Writing id raises a notification even when the value is unchanged, because the
            // setter never compares it.
            set{ m_id = value; RaisePropertyChanged("id");}
            get{return m_id;}
        }
        
        private int m_spid;
           ///<summary>
        ///spid
        ///</summary>
        public int spid
        {
            set{ m_spid = value; RaisePropertyChanged("spid");}
            get{return m_spid;}
        }
        
        private int m_sid;
           ///<summary>
        ///sid
        ///</summary>
        public int sid
        {
            set{ m_sid = value; RaisePropertyChanged("sid");}
            get{return m_sid;}
        }
        
        private string m_bankid;
           ///<summary>
        ///bankid
        ///</summary>
        public string bankid
        {
            set{ m_bankid = value; RaisePropertyChanged("bankid");}
            get{return m_bankid;}
        }
        
        private string m_code;
           ///<summary>
        ///code
        ///</summary>
        public string code
        {
            set{ m_code = value; RaisePropertyChanged("code");}
            get{return m_code;}
        }
        
        private string m_name;
           ///<summary>
        ///name
        ///</summary>
        public string name
        {
            set{ m_name = value; RaisePropertyChanged("name");}
            get{return m_name;}
        }
        
        /// <summary>
        /// bankaccount is kept as a string, so leading zeros survive and no numeric check applies.
        /// </summary>
        private string m_bankaccount;
           ///<summary>
        ///bankaccount
        ///</summary>
        public string bankaccount
        {
            set{ m_bankaccount = value; RaisePropertyChanged("bankaccount");}
            get{return m_bankaccount;}
        }
        
        private string m_bankname;
           ///<summary>
        ///bankname
        ///</summary>
        public string bankname
        {
            set{ m_bankname = value; RaisePropertyChanged("bankname");}
            get{return m_bankname;}
        }
        
        /// <summary>
        /// amt is a decimal, so a sum such as 0.1 + 0.2 comes out as exactly 0.3, with no binary
        /// rounding drift.
        /// </summary>
        private decimal m_amt;
           ///<summary>
        ///amt
        ///</summary>
        public decimal amt
        {
            set{ m_amt = value; RaisePropertyChanged("amt");}
            get{return m_amt;}
        }
        
        /// <summary>
        /// banktype is an int, and the class accepts any value for it.
        /// </summary>
        private int m_banktype;
           ///<summary>
        ///banktype
        ///</summary>
        public int banktype
        {
            set{ m_banktype = value; RaisePropertyChanged("banktype");}
            get{return m_banktype;}
        }
        
        private string m_remark;
           ///<summary>
        ///remark
        ///</summary>
        public string remark
        {
            set{ m_remark = value; RaisePropertyChanged("remark");}
            get{return m_remark;}
        }
        
        /// <summary>
        /// isort is an int with no ordering enforced here; nothing prevents equal values on
        /// different rows.
        /// </summary>
        private int m_isort;
           ///<summary>
        ///isort
        ///</summary>
        public int isort
        {
            set{ m_isort = value; RaisePropertyChanged("isort");}
            get{return m_isort;}
        }
        
        private int m_status;
           ///<summary>
        ///status
        ///</summary>
        public int status
        {
            set{ m_status = value; RaisePropertyChanged("status");}
            get{return m_status;}
        }
        
        /// <summary>
        /// createtime and updatetime read as DateTime.MinValue until assigned; they are not stamped
        /// automatically.
        /// </summary>
        private DateTime m_createtime= default(DateTime);
           ///<summary>
        ///createtime
        ///</summary>
        public DateTime createtime
        {
            set{ m_createtime = value; RaisePropertyChanged("createtime");}
            get{return m_createtime;}
        }
        
        private DateTime m_updatetime= default(DateTime);
           ///<summary>
        ///updatetime
        ///</summary>
        public DateTime updatetime
        {
            set{ m_updatetime = value; RaisePropertyChanged("updatetime");}
            get{return m_updatetime;}
        }
        
        /// <summary>
        /// operid and opername start null here, unlike the advert models, where they start empty.
        /// </summary>
        private string m_operid;
           ///<summary>
        ///operid
        ///</summary>
        public string operid
        {
            set{ m_operid = value; RaisePropertyChanged("operid");}
            get{return m_operid;}
        }
        
        private string m_opername;
           ///<summary>
        ///opername
        ///</summary>
        public string opername
        {
            // The literal "opername" must track any rename of this property.
            set{ m_opername = value; RaisePropertyChanged("opername");}
            get{return m_opername;}
        }
    }
}
