/*
 * Holds one row of machine data as a change-notifying object. Each public property wraps a private
 * m_ field, and its setter stores the value and then calls RaisePropertyChanged, inherited from
 * NotificationObject, with the property's own name as a string literal. The class has no
 * constructor of its own, so the compiler-supplied parameterless one leaves ints at 0, strings at
 * null and lasttime at DateTime.MinValue. It is marked Serializable, so the private fields travel
 * with a serialized instance.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// sys_machine:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class sys_machine_Model:NotificationObject
    {
        /// <summary>
        /// Setters here never compare the old and new values, so assigning the same id twice still
        /// raises a notification each time.
        /// </summary>
        private int m_id;
           ///<summary>
        ///id
        ///</summary>
        public int id
        {
            // The literal passed to RaisePropertyChanged must match the property name exactly;
            // renaming the property without changing the string would report a name that does not
            // exist.
            set{ m_id = value; RaisePropertyChanged("id");}
            get{return m_id;}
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
        
        private string m_serialno;
           ///<summary>
        ///serialno
        ///</summary>
        public string serialno
        {
            set{ m_serialno = value; RaisePropertyChanged("serialno");}
            get{return m_serialno;}
        }
        
        private string m_lastip;
           ///<summary>
        ///lastip
        ///</summary>
        public string lastip
        {
            set{ m_lastip = value; RaisePropertyChanged("lastip");}
            get{return m_lastip;}
        }
        
        private string m_lastuser;
           ///<summary>
        ///lastuser
        ///</summary>
        public string lastuser
        {
            set{ m_lastuser = value; RaisePropertyChanged("lastuser");}
            get{return m_lastuser;}
        }
        
        /// <summary>
        /// default(DateTime) is DateTime.MinValue, so an unset lasttime reads as the year 1 rather
        /// than null; a caller checking whether it was ever set must compare against that value.
        /// </summary>
        private DateTime m_lasttime= default(DateTime);
           ///<summary>
        ///lasttime
        ///</summary>
        public DateTime lasttime
        {
            set{ m_lasttime = value; RaisePropertyChanged("lasttime");}
            get{return m_lasttime;}
        }
        
        /// <summary>
        /// stopflag, like the other flag-style members below, is an int rather than a bool, so any
        /// integer can be stored and the class itself imposes no range.
        /// </summary>
        private int m_stopflag;
           ///<summary>
        ///stopflag
        ///</summary>
        public int stopflag
        {
            set{ m_stopflag = value; RaisePropertyChanged("stopflag");}
            get{return m_stopflag;}
        }
        
        /// <summary>
        /// vipmoney and vipcharge are ints, not decimals, so they hold whole numbers only; a
        /// fractional amount cannot be kept here without changing the type.
        /// </summary>
        private int m_vipmoney;
           ///<summary>
        ///vipmoney
        ///</summary>
        public int vipmoney
        {
            set{ m_vipmoney = value; RaisePropertyChanged("vipmoney");}
            get{return m_vipmoney;}
        }
        
        private int m_vipcharge;
           ///<summary>
        ///vipcharge
        ///</summary>
        public int vipcharge
        {
            set{ m_vipcharge = value; RaisePropertyChanged("vipcharge");}
            get{return m_vipcharge;}
        }
        
        private string m_notify;
           ///<summary>
        ///notify
        ///</summary>
        public string notify
        {
            set{ m_notify = value; RaisePropertyChanged("notify");}
            get{return m_notify;}
        }
        
        private int m_getmallorder;
           ///<summary>
        ///getmallorder
        ///</summary>
        public int getmallorder
        {
            set{ m_getmallorder = value; RaisePropertyChanged("getmallorder");}
            get{return m_getmallorder;}
        }
        
        private int m_getlabelprint;
           ///<summary>
        ///getlabelprint
        ///</summary>
        public int getlabelprint
        {
            set{ m_getlabelprint = value; RaisePropertyChanged("getlabelprint");}
            get{return m_getlabelprint;}
        }
        
        private int m_balprint;
           ///<summary>
        ///balprint
        ///</summary>
        public int balprint
        {
            set{ m_balprint = value; RaisePropertyChanged("balprint");}
            get{return m_balprint;}
        }
    }
}
