/*
 * Holds one memo data row as a change-notifying object and adds an IsSelected flag next to the
 * data fields. Every setter writes its m_ field and then calls RaisePropertyChanged with the
 * property's name. IsSelected is the only virtual member, and price is a decimal. No field has an
 * initializer, so strings start null, numbers at 0 and dates at DateTime.MinValue.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_memodata:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_memodata_Model:NotificationObject
    {
        public t_bi_memodata_Model()
        { }
        /// <summary>
        /// IsSelected uses PascalCase, unlike the lowercase data properties, and its literal
        /// "IsSelected" must match that casing.
        /// </summary>
        private bool m_IsSelected;

        /// <summary>
        /// Because it is virtual, a subclass may override it; an override that bypasses the base
        /// setter also bypasses the notification.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_IsSelected; }
            set { m_IsSelected = value;RaisePropertyChanged("IsSelected"); }
        }
        
        /// <summary>
        /// id is a long, as in the color models.
        /// </summary>
        private long m_id;
           ///<summary>
        ///id
        ///</summary>
        public long id
        {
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
        /// price is a decimal, so 19.99 is stored exactly and 0.1 + 0.2 equals 0.3.
        /// </summary>
        private decimal m_price;
           ///<summary>
        ///price
        ///</summary>
        public decimal price
        {
            set{ m_price = value; RaisePropertyChanged("price");}
            get{return m_price;}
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
        /// Dates start at DateTime.MinValue until assigned.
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
            set{ m_opername = value; RaisePropertyChanged("opername");}
            get{return m_opername;}
        }
    }
}
