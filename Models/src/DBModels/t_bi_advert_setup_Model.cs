/*
 * Holds one advert setup row as a change-notifying object, with the same default scheme as the
 * advert material model: empty strings, adverttype and status at 1, playtime at 15, and timestamps
 * set from DateTime.Now when the object is built. Each setter stores the value and then calls
 * RaisePropertyChanged with the property's name. id, spid and sid are plain properties; everything
 * from advertid on is virtual and can be overridden.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// t_bi_advert_setup:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class t_bi_advert_setup_Model:NotificationObject
    {
        /// <summary>
        /// Initializers set the defaults directly on the fields, so constructing an instance raises
        /// no change notifications.
        /// </summary>
        public t_bi_advert_setup_Model()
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
        /// advertid, advertcode and advertname are never null on a new instance, but the setters
        /// accept null.
        /// </summary>
        private string m_advertid="";
           ///<summary>
        ///advertid
        ///</summary>
        public virtual string advertid
        {
            set{ m_advertid = value; RaisePropertyChanged("advertid");}
            get{return m_advertid;}
        }
        
        private string m_advertcode="";
           ///<summary>
        ///advertcode
        ///</summary>
        public virtual string advertcode
        {
            set{ m_advertcode = value; RaisePropertyChanged("advertcode");}
            get{return m_advertcode;}
        }
        
        private string m_advertname="";
           ///<summary>
        ///advertname
        ///</summary>
        public virtual string advertname
        {
            set{ m_advertname = value; RaisePropertyChanged("advertname");}
            get{return m_advertname;}
        }
        
        /// <summary>
        /// adverttype defaults to 1, not 0, so an instance that nobody configures still carries
        /// type 1.
        /// </summary>
        private int m_adverttype=1;
           ///<summary>
        ///adverttype
        ///</summary>
        public virtual int adverttype
        {
            set{ m_adverttype = value; RaisePropertyChanged("adverttype");}
            get{return m_adverttype;}
        }
        
        /// <summary>
        /// playtime starts at 15; the setter imposes no minimum or maximum.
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
        /// createtime and updatetime each call DateTime.Now on their own, in local time, so a new
        /// instance can show two values a few ticks apart.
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
        
        /// <summary>
        /// operid and opername start as empty strings, whereas the bank, brand and color models
        /// leave the same fields null.
        /// </summary>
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
    }
}
