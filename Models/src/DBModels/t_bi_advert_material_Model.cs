/*
 * Holds one advert material row as a change-notifying object with non-null defaults: all of its
 * strings start empty, materialtype and status start at 1, playtime at 15, and both timestamps at
 * the moment of construction. Every setter stores into its m_ field and then calls
 * RaisePropertyChanged with the property's name. The properties from materialid onward are
 * virtual, so a subclass can override them, while id, spid and sid are not.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_advert_material:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_advert_material_Model:NotificationObject
    {
        /// <summary>
        /// Field initializers run before this empty body, so the defaults are in place on every new
        /// instance without raising any notifications.
        /// </summary>
        public t_bi_advert_material_Model()
        { }
        
        private int m_id;
           ///<summary>
        ///id
        ///</summary>
        public int id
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
        
        private int m_sid;
           ///<summary>
        ///sid
        ///</summary>
        public int sid
        {
            set{ m_sid = value; RaisePropertyChanged("sid");}
            get{return m_sid;}
        }
        
        /// <summary>
        /// Starting at "" instead of null means string operations on a fresh instance do not hit a
        /// null reference; an explicit null can still be assigned through the setter.
        /// </summary>
        private string m_materialid="";
           ///<summary>
        ///materialid
        ///</summary>
        public virtual string materialid
        {
            // An override that does not call this base setter also skips the RaisePropertyChanged
            // call.
            set{ m_materialid = value; RaisePropertyChanged("materialid");}
            get{return m_materialid;}
        }
        
        private string m_materialno="";
           ///<summary>
        ///materialno
        ///</summary>
        public virtual string materialno
        {
            set{ m_materialno = value; RaisePropertyChanged("materialno");}
            get{return m_materialno;}
        }
        
        private string m_materialname="";
           ///<summary>
        ///materialname
        ///</summary>
        public virtual string materialname
        {
            set{ m_materialname = value; RaisePropertyChanged("materialname");}
            get{return m_materialname;}
        }
        
        private string m_materialfile="";
           ///<summary>
        ///materialfile
        ///</summary>
        public virtual string materialfile
        {
            set{ m_materialfile = value; RaisePropertyChanged("materialfile");}
            get{return m_materialfile;}
        }
        
        /// <summary>
        /// materialtype defaults to 1, and any int can be assigned.
        /// </summary>
        private int m_materialtype=1;
           ///<summary>
        ///materialtype
        ///</summary>
        public virtual int materialtype
        {
            set{ m_materialtype = value; RaisePropertyChanged("materialtype");}
            get{return m_materialtype;}
        }
        
        private int m_status=1;
           ///<summary>
        ///status
        ///</summary>
        public virtual int status
        {
            set{ m_status = value; RaisePropertyChanged("status");}
            get{return m_status;}
        }
        
        /// <summary>
        /// DateTime.Now is evaluated separately for createtime and updatetime during construction,
        /// so the two can differ by a few ticks; both use local time rather than UTC.
        /// </summary>
        private DateTime m_createtime=DateTime.Now;
           ///<summary>
        ///createtime
        ///</summary>
        public virtual DateTime createtime
        {
            set{ m_createtime = value; RaisePropertyChanged("createtime");}
            get{return m_createtime;}
        }
        
        private DateTime m_updatetime=DateTime.Now;
           ///<summary>
        ///updatetime
        ///</summary>
        public virtual DateTime updatetime
        {
            set{ m_updatetime = value; RaisePropertyChanged("updatetime");}
            get{return m_updatetime;}
        }
        
        private string m_operid="";
           ///<summary>
        ///operid
        ///</summary>
        public virtual string operid
        {
            set{ m_operid = value; RaisePropertyChanged("operid");}
            get{return m_operid;}
        }
        
        private string m_opername="";
           ///<summary>
        ///opername
        ///</summary>
        public virtual string opername
        {
            set{ m_opername = value; RaisePropertyChanged("opername");}
            get{return m_opername;}
        }
        
        /// <summary>
        /// playtime starts at 15 and is an int with no bounds check, so zero or negative values are
        /// accepted.
        /// </summary>
        private int m_playtime=15;
           ///<summary>
        ///playtime
        ///</summary>
        public virtual int playtime
        {
            set{ m_playtime = value; RaisePropertyChanged("playtime");}
            get{return m_playtime;}
        }
    }
}
