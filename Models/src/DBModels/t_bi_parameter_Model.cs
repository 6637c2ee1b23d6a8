/*
 * Holds one system parameter as a code and value pair scoped by sid and spid, with type and
 * baktype strings beside it. The class inherits from NotificationObject, but unlike the other
 * models here its setters only store into the backing field, so no change notification is raised
 * on assignment.
 */
using System;
using System.Windows;

namespace Models.DBModels
{
    /// <summary>
    /// 系统参数模型
    /// </summary>
    [Serializable]
    public class t_bi_parameter_Model : NotificationObject
    {
        private int _sid;
        public int sid
        {
            set { _sid = value; }
            get { return _sid; }
        }
        private int _spid;
        public int spid
        {
            set { _spid = value; }
            get { return _spid; }
        }
        /// <summary>
        /// All string fields start as empty strings rather than null, so a new instance can be read
        /// without null checks.
        /// </summary>
        private string _code = "";
        public string code
        {
            set { _code = value; }
            get { return _code; }
        }
        private string _value = "";
        public string value
        {
            set { _value = value; }
            get { return _value; }
        }
        /// <summary>
        /// Both timestamps take DateTime.Now when the instance is constructed, whichever
        /// constructor is used.
        /// </summary>
        private DateTime _createtime = DateTime.Now;
        public DateTime createtime
        {
            set { _createtime = value; }
            get { return _createtime; }
        }
        private DateTime _updatetime = DateTime.Now;
        public DateTime updatetime
        {
            set { _updatetime = value; }
            get { return _updatetime; }
        }
        private string _operid = "";
        public string operid
        {
            set { _operid = value; }
            get { return _operid; }
        }
        private string _opername = "";
        public string opername
        {
            set { _opername = value; }
            get { return _opername; }
        }
        private string _type = "";
        public string type
        {
            set { _type = value; }
            get { return _type; }
        }
        private string _baktype = "";
        public string baktype
        {
            set { _baktype = value; }
            get { return _baktype; }
        }
        public t_bi_parameter_Model()
        {
        }
        /// <summary>
        /// Sets only the five given fields; createtime and updatetime keep their construction time,
        /// and operid, opername and baktype stay empty.
        /// </summary>
        public t_bi_parameter_Model(int sid, int spid, string code, string value, string type)
        {
            _sid = sid;
            _spid = spid;
            _code = code;
            _value = value;
            _type = type;
        }
    }
}
