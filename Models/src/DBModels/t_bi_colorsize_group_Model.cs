/*
 * Holds one color/size group row as a change-notifying object: a long id, a spid, a groupid, code
 * and name, an int type, a free-text sremark, a status, two timestamps and the operator fields.
 * Each setter stores into its m_ field and then calls RaisePropertyChanged with the property's
 * name, without comparing against the old value. No initializers are set, so strings start null,
 * numbers at 0 and dates at DateTime.MinValue.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_colorsize_group:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_colorsize_group_Model:NotificationObject
    {
        public t_bi_colorsize_group_Model()
        { }
        
        private long m_id;
           ///<summary>
        ///id
        ///</summary>
        public long id
        {
            // Every assignment to id notifies, even when the value repeats.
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
        
        /// <summary>
        /// groupid is a string while id is a long; the two are independent, and nothing here keeps
        /// them in step.
        /// </summary>
        private string m_groupid;
           ///<summary>
        ///groupid
        ///</summary>
        public string groupid
        {
            set{ m_groupid = value; RaisePropertyChanged("groupid");}
            get{return m_groupid;}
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
        /// type is an int with no range check; a new instance has type 0.
        /// </summary>
        private int m_type;
           ///<summary>
        ///type
        ///</summary>
        public int type
        {
            set{ m_type = value; RaisePropertyChanged("type");}
            get{return m_type;}
        }
        
        /// <summary>
        /// sremark starts null, so calling a method on it before it is assigned throws a
        /// NullReferenceException.
        /// </summary>
        private string m_sremark;
           ///<summary>
        ///sremark
        ///</summary>
        public string sremark
        {
            set{ m_sremark = value; RaisePropertyChanged("sremark");}
            get{return m_sremark;}
        }
        
        /// <summary>
        /// status starts at 0.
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
        
        private DateTime m_createtime= default(DateTime);
           ///<summary>
        ///createtime
        ///</summary>
        public DateTime createtime
        {
            set{ m_createtime = value; RaisePropertyChanged("createtime");}
            get{return m_createtime;}
        }
        
        /// <summary>
        /// updatetime is not refreshed when other properties change; it changes only when assigned.
        /// </summary>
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
            // This literal must keep matching the property name "opername".
            set{ m_opername = value; RaisePropertyChanged("opername");}
            get{return m_opername;}
        }
    }
}
