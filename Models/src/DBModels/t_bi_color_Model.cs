/*
 * Holds one color row as a change-notifying object. Unlike the bank and brand models, its id is a
 * long, and it stores code and colorcode as separate strings. Every setter writes its m_ field and
 * then calls RaisePropertyChanged with the property's name; no field has an initializer, so
 * strings start null, numbers at 0 and dates at DateTime.MinValue.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_color:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_color_Model:NotificationObject
    {
        public t_bi_color_Model()
        { }
        
        /// <summary>
        /// id is a long, so it can hold values above int.MaxValue (2,147,483,647); assigning it to
        /// an int requires an explicit cast.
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
        
        /// <summary>
        /// code and colorcode are separate fields; setting one never changes the other.
        /// </summary>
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
        /// colorcode is free text with no format check; the class does not parse or normalize it.
        /// </summary>
        private string m_colorcode;
           ///<summary>
        ///colorcode
        ///</summary>
        public string colorcode
        {
            set{ m_colorcode = value; RaisePropertyChanged("colorcode");}
            get{return m_colorcode;}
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
        
        /// <summary>
        /// Both timestamps start at DateTime.MinValue and are not stamped automatically.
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
            // The string "opername" must match the property name for notifications to refer to it.
            set{ m_opername = value; RaisePropertyChanged("opername");}
            get{return m_opername;}
        }
    }
}
