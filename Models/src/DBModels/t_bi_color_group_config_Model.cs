/*
 * Holds one color-group configuration row as a change-notifying object, linking a groupid to a
 * colorcode, with the usual status, timestamp and operator fields. Two extra properties sit at the
 * end, name and isNew; they are written getter-first but follow the same
 * store-then-RaisePropertyChanged pattern. All fields use type defaults, so isNew starts false and
 * strings start null.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_color_group_config:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_color_group_config_Model:NotificationObject
    {
        public t_bi_color_group_config_Model()
        { }
        
        /// <summary>
        /// id is a long, as in the color model.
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
        /// groupid and colorcode are plain strings; the class does not check that either refers to
        /// anything.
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
        
        private string m_colorcode;
           ///<summary>
        ///colorcode
        ///</summary>
        public string colorcode
        {
            set{ m_colorcode = value; RaisePropertyChanged("colorcode");}
            get{return m_colorcode;}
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
        /// Both dates start at DateTime.MinValue.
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
        /// <summary>
        /// name is separate from colorcode, so setting one leaves the other untouched.
        /// </summary>
        private string m_name;

        public string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }
        /// <summary>
        /// isNew defaults to false and changes only through its setter, which raises "isNew" on
        /// every assignment.
        /// </summary>
        private bool m_isNew;

        public bool isNew
        {
            get { return m_isNew; }
            // The property is named isNew with a lowercase i, and the literal passed to
            // RaisePropertyChanged must keep that exact casing.
            set { m_isNew = value; RaisePropertyChanged("isNew"); }
        }
    }
}
