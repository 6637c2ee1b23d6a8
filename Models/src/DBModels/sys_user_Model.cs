/*
 * Holds one user row as a change-notifying object that also carries a command built from a
 * caller-supplied action. The two-argument constructor first creates that command and then calls
 * Voluation, which copies every data property from another instance through the public setters, so
 * each copied value raises its own change notification. The parameterless constructor builds a
 * plain instance whose command stays null. Several fields start with non-zero defaults (dsc 100,
 * rechargeflag 1, status 1, cashprvi a string of '0' characters), and these survive whenever
 * nothing overwrites them.
 */
using System;


namespace Models.DBModels
{
    /// <summary>
    /// sys_user:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class sys_user_Model:NotificationObject
    {
        /// <summary>
        /// Leaves SalesClerkbtClickCommand null, so code binding to it must not assume it exists on
        /// instances built this way.
        /// </summary>
        public sys_user_Model()
        { }

        /// <summary>
        /// Wraps _ExecuteAction in a Commands.DelegateCommand and then copies model's data; passing
        /// a null model still yields the command, with every data property at its field default.
        /// </summary>
        public sys_user_Model(Action<object> _ExecuteAction, sys_user_Model model)
        {
            this.SalesClerkbtClickCommand = new Commands.DelegateCommand(_ExecuteAction);
            // Voluation runs after the command is assigned, so the command is already in place
            // when the copied properties raise their notifications.
            Voluation(model);
        }

        public Commands.DelegateCommand SalesClerkbtClickCommand { get; set; }

        /// <summary>
        /// 构造函数用来给属性赋值
        /// </summary>
        /// <param name="model"></param>
        private void Voluation(sys_user_Model model)
        {
            // A null model is skipped without throwing, leaving the initializer defaults such as
            // dsc = 100 in place.
            if (model != null)
            {
                this.id = model.id;
                this.sid = model.sid;
                this.spid = model.spid;
                this.userid =model.userid;
                // Strings are copied by reference, but because .NET strings are immutable, later
                // setting a property on one instance never changes the other.
                this.code = model.code;
                this.name = model.name;
                this.mobile =model.mobile;
                this.pwd = model.pwd;
                this.stopflag = model.stopflag;
                this.dsc = model.dsc;
                this.inpriceflag = model.inpriceflag;
                this.rechargeflag = model.rechargeflag;
                this.cashflag = model.cashflag;
                this.cashprvi = model.cashprvi;
                this.rfid = model.rfid;
                // DateTime and decimal are value types, so lastlogin, createtime, updatetime and
                // maxround are copied by value.
                this.lastlogin = model.lastlogin;
                this.createtime = model.createtime;
                this.status = model.status;
                this.updatetime = model.updatetime;
                this.operid = model.operid;
                this.opername = model.opername;
                this.saleflag = model.saleflag;
                this.maxround = model.maxround;
                this.roleid = model.roleid;
                this.adminflag = model.adminflag;
                this.lastip = model.lastip;
                this.logincount = model.logincount;
                this.newinpriceflag = model.newinpriceflag;
                this.checkstockflag = model.checkstockflag;
            }
        }
        
        private int m_id;
           ///<summary>
        ///id
        ///</summary>
        public int id
        {
            // Every setter raises its notification unconditionally, even when the new value equals
            // the old one.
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
        
        private string m_userid;
           ///<summary>
        ///userid
        ///</summary>
        public string userid
        {
            set{ m_userid = value; RaisePropertyChanged("userid");}
            get{return m_userid;}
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
        
        private string m_mobile;
           ///<summary>
        ///mobile
        ///</summary>
        public string mobile
        {
            set{ m_mobile = value; RaisePropertyChanged("mobile");}
            get{return m_mobile;}
        }
        
        private string m_pwd;
           ///<summary>
        ///pwd
        ///</summary>
        public string pwd
        {
            set{ m_pwd = value; RaisePropertyChanged("pwd");}
            get{return m_pwd;}
        }
        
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
        /// dsc starts at 100 rather than 0, so a user created without copied data carries 100 until
        /// something assigns it.
        /// </summary>
        private int m_dsc=100;
           ///<summary>
        ///dsc
        ///</summary>
        public int dsc
        {
            set{ m_dsc = value; RaisePropertyChanged("dsc");}
            get{return m_dsc;}
        }
        
        private int m_inpriceflag;
           ///<summary>
        ///inpriceflag
        ///</summary>
        public int inpriceflag
        {
            set{ m_inpriceflag = value; RaisePropertyChanged("inpriceflag");}
            get{return m_inpriceflag;}
        }
        
        /// <summary>
        /// rechargeflag starts at 1; when the copying constructor gets a null model, this 1
        /// remains.
        /// </summary>
        private int m_rechargeflag=1;
           ///<summary>
        ///rechargeflag
        ///</summary>
        public int rechargeflag
        {
            set{ m_rechargeflag = value; RaisePropertyChanged("rechargeflag");}
            get{return m_rechargeflag;}
        }
        
        private int m_cashflag;
           ///<summary>
        ///cashflag
        ///</summary>
        public int cashflag
        {
            set{ m_cashflag = value; RaisePropertyChanged("cashflag");}
            get{return m_cashflag;}
        }
        
        /// <summary>
        /// cashprvi starts as a fixed string of '0' characters instead of null, so reading
        /// characters from a fresh instance finds a string to index into rather than a null
        /// reference.
        /// </summary>
        private string m_cashprvi= "00000000000000000000000000000000000";
           ///<summary>
        ///cashprvi
        ///</summary>
        public string cashprvi
        {
            set{ m_cashprvi = value; RaisePropertyChanged("cashprvi");}
            get{return m_cashprvi;}
        }
        
        private string m_rfid;
           ///<summary>
        ///rfid
        ///</summary>
        public string rfid
        {
            set{ m_rfid = value; RaisePropertyChanged("rfid");}
            get{return m_rfid;}
        }
        
        /// <summary>
        /// Unset dates default to DateTime.MinValue, not null; lastlogin, createtime and updatetime
        /// all share this.
        /// </summary>
        private DateTime m_lastlogin= default(DateTime);
           ///<summary>
        ///lastlogin
        ///</summary>
        public DateTime lastlogin
        {
            set{ m_lastlogin = value; RaisePropertyChanged("lastlogin");}
            get{return m_lastlogin;}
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
        /// status defaults to 1, unlike stopflag and the other flags, which default to 0.
        /// </summary>
        private int m_status=1;
           ///<summary>
        ///status
        ///</summary>
        public int status
        {
            set{ m_status = value; RaisePropertyChanged("status");}
            get{return m_status;}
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
        
        private int m_saleflag;
           ///<summary>
        ///saleflag
        ///</summary>
        public int saleflag
        {
            set{ m_saleflag = value; RaisePropertyChanged("saleflag");}
            get{return m_saleflag;}
        }
        
        /// <summary>
        /// maxround is the only decimal in the class; it defaults to 0.
        /// </summary>
        private decimal m_maxround;
           ///<summary>
        ///maxround
        ///</summary>
        public decimal maxround
        {
            set{ m_maxround = value; RaisePropertyChanged("maxround");}
            get{return m_maxround;}
        }
        
        private string m_roleid;
           ///<summary>
        ///roleid
        ///</summary>
        public string roleid
        {
            set{ m_roleid = value; RaisePropertyChanged("roleid");}
            get{return m_roleid;}
        }
        
        private int m_adminflag;
           ///<summary>
        ///adminflag
        ///</summary>
        public int adminflag
        {
            set{ m_adminflag = value; RaisePropertyChanged("adminflag");}
            get{return m_adminflag;}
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
        
        private int m_logincount;
           ///<summary>
        ///logincount
        ///</summary>
        public int logincount
        {
            set{ m_logincount = value; RaisePropertyChanged("logincount");}
            get{return m_logincount;}
        }
        
        private int m_newinpriceflag;
           ///<summary>
        ///newinpriceflag
        ///</summary>
        public int newinpriceflag
        {
            set{ m_newinpriceflag = value; RaisePropertyChanged("newinpriceflag");}
            get{return m_newinpriceflag;}
        }
        
        /// <summary>
        /// checkstockflag is the last property copied in Voluation; any new property placed after
        /// it needs a matching line there.
        /// </summary>
        private int m_checkstockflag;
           ///<summary>
        ///checkstockflag
        ///</summary>
        public int checkstockflag
        {
            set{ m_checkstockflag = value; RaisePropertyChanged("checkstockflag");}
            get{return m_checkstockflag;}
        }
    }
}
