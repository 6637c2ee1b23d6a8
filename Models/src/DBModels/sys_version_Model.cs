/*
 * Holds one row of version information as a change-notifying object whose setters each store into
 * a private m_ field and then call RaisePropertyChanged with the property's own name. Nothing here
 * checks or links the values: strings such as vcode, downaddress and updateinfo default to null,
 * ints to 0 and updatetime to DateTime.MinValue. The class is Serializable and has only a
 * parameterless constructor, so instances are filled property by property.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// sys_version:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class sys_version_Model:NotificationObject
    {
        public sys_version_Model()
        { }
        
        /// <summary>
        /// Each setter assigns before it notifies, so anything reading id during the
        /// RaisePropertyChanged call already sees the new value.
        /// </summary>
        private int m_id;
           ///<summary>
        ///id
        ///</summary>
        public int id
        {
            set{ m_id = value; RaisePropertyChanged("id");}
            get{return m_id;}
        }
        
        private int m_appid;
           ///<summary>
        ///appid
        ///</summary>
        public int appid
        {
            set{ m_appid = value; RaisePropertyChanged("appid");}
            get{return m_appid;}
        }
        
        private int m_clienttype;
           ///<summary>
        ///clienttype
        ///</summary>
        public int clienttype
        {
            set{ m_clienttype = value; RaisePropertyChanged("clienttype");}
            get{return m_clienttype;}
        }
        
        /// <summary>
        /// vcode is stored as a string with no format check; this class does no parsing or
        /// comparison of it.
        /// </summary>
        private string m_vcode;
           ///<summary>
        ///vcode
        ///</summary>
        public string vcode
        {
            set{ m_vcode = value; RaisePropertyChanged("vcode");}
            get{return m_vcode;}
        }
        
        private string m_cname;
           ///<summary>
        ///cname
        ///</summary>
        public string cname
        {
            set{ m_cname = value; RaisePropertyChanged("cname");}
            get{return m_cname;}
        }
        
        private string m_downaddress;
           ///<summary>
        ///downaddress
        ///</summary>
        public string downaddress
        {
            // The literal in each RaisePropertyChanged call must track the property name; a typo
            // there reports a different or nonexistent property.
            set{ m_downaddress = value; RaisePropertyChanged("downaddress");}
            get{return m_downaddress;}
        }
        
        private string m_updateaddress;
           ///<summary>
        ///updateaddress
        ///</summary>
        public string updateaddress
        {
            set{ m_updateaddress = value; RaisePropertyChanged("updateaddress");}
            get{return m_updateaddress;}
        }
        
        /// <summary>
        /// forceupdate, isdebug and isrelease are ints rather than bools, so values other than 0
        /// and 1 can be stored; the class does not restrict them.
        /// </summary>
        private int m_forceupdate;
           ///<summary>
        ///forceupdate
        ///</summary>
        public int forceupdate
        {
            set{ m_forceupdate = value; RaisePropertyChanged("forceupdate");}
            get{return m_forceupdate;}
        }
        
        /// <summary>
        /// When unset, updatetime reads as DateTime.MinValue, not null.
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
        
        /// <summary>
        /// updateinfo, allupdateinfo and jdupdateinfo are three separate text fields, and the class
        /// enforces no relation between them.
        /// </summary>
        private string m_updateinfo;
           ///<summary>
        ///updateinfo
        ///</summary>
        public string updateinfo
        {
            set{ m_updateinfo = value; RaisePropertyChanged("updateinfo");}
            get{return m_updateinfo;}
        }
        
        private int m_isdebug;
           ///<summary>
        ///isdebug
        ///</summary>
        public int isdebug
        {
            set{ m_isdebug = value; RaisePropertyChanged("isdebug");}
            get{return m_isdebug;}
        }
        
        private string m_memo;
           ///<summary>
        ///memo
        ///</summary>
        public string memo
        {
            set{ m_memo = value; RaisePropertyChanged("memo");}
            get{return m_memo;}
        }
        
        /// <summary>
        /// vurl, like downaddress and updateaddress, is held as plain text with no validation.
        /// </summary>
        private string m_vurl;
           ///<summary>
        ///vurl
        ///</summary>
        public string vurl
        {
            set{ m_vurl = value; RaisePropertyChanged("vurl");}
            get{return m_vurl;}
        }
        
        private int m_isrelease;
           ///<summary>
        ///isrelease
        ///</summary>
        public int isrelease
        {
            set{ m_isrelease = value; RaisePropertyChanged("isrelease");}
            get{return m_isrelease;}
        }
        
        /// <summary>
        /// allupdateinfo is null on a fresh instance, as is every other string here.
        /// </summary>
        private string m_allupdateinfo;
           ///<summary>
        ///allupdateinfo
        ///</summary>
        public string allupdateinfo
        {
            set{ m_allupdateinfo = value; RaisePropertyChanged("allupdateinfo");}
            get{return m_allupdateinfo;}
        }
        
        private string m_jdupdateinfo;
           ///<summary>
        ///jdupdateinfo
        ///</summary>
        public string jdupdateinfo
        {
            set{ m_jdupdateinfo = value; RaisePropertyChanged("jdupdateinfo");}
            get{return m_jdupdateinfo;}
        }
    }
}
