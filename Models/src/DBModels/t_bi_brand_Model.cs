/*
 * Holds one brand row as a change-notifying object with just an id, a spid, a name, a status, two
 * timestamps and the operator fields. Each setter stores into its m_ field and then calls
 * RaisePropertyChanged with the property's name. Fields carry type defaults only: null strings, 0
 * ints and DateTime.MinValue dates.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_brand:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_brand_Model:NotificationObject
    {
        /// <summary>
        /// Unlike the bank model, this one has no sid or code property.
        /// </summary>
        public t_bi_brand_Model()
        { }
        
        private int m_id;
           ///<summary>
        ///id
        ///</summary>
        public int id
        {
            // The setter stores the value first and notifies second, so anything reading id during
            // the notification sees the new value.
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
        /// status defaults to 0 rather than 1.
        /// </summary>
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
        /// Dates are not stamped on construction; an unset createtime equals DateTime.MinValue.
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
        /// operid and opername start null.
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
            set{ m_opername = value; RaisePropertyChanged("opername");}
            get{return m_opername;}
        }
    }
}
