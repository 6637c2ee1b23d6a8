/*
 * Holds one record of other base data that has no code, as a bindable object; compared with
 * t_bi_otherdata_Model it lacks both the code and sid properties. Each setter stores the value and
 * then calls the inherited RaisePropertyChanged with the property's own name, with no check for
 * equal values or nulls.
 */
using System;
using System.Windows;

namespace Models.DBModels
{
    /// <summary>
    /// 其他基础数据模型无编码类型
    /// </summary>
    [Serializable]
    public class t_bi_otherdata_nocode_Model : NotificationObject
    {
        private long m_id;
        public long id
        {
            get { return m_id; }
            set { m_id = value; RaisePropertyChanged("id"); }
        }
        private int m_spid;
        public int spid
        {
            get { return m_spid; }
            set { m_spid = value; RaisePropertyChanged("spid"); }
        }
        private int m_type;
        public int type
        {
            get { return m_type; }
            set { m_type = value; RaisePropertyChanged("type"); }
        }
        /// <summary>
        /// With no code property, name is the only descriptive string here, and it starts as null.
        /// </summary>
        private string m_name;
        public string name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("name"); }
        }
        private int m_status;
        public int status
        {
            get { return m_status; }
            set { m_status = value; RaisePropertyChanged("status"); }
        }
        /// <summary>
        /// Both timestamps start at DateTime.MinValue through default(DateTime) until assigned.
        /// </summary>
        private DateTime m_createtime = default(DateTime);
        public DateTime createtime
        {
            get { return m_createtime; }
            set { m_createtime = value; RaisePropertyChanged("createtime"); }
        }
        private DateTime m_updatetime = default(DateTime);
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set { m_updatetime = value; RaisePropertyChanged("updatetime"); }
        }
        /// <summary>
        /// operid and opername are plain strings that start as null.
        /// </summary>
        private string m_operid;
        public string operid
        {
            get { return m_operid; }
            set { m_operid = value; RaisePropertyChanged("operid"); }
        }
        private string m_opername;
        public string opername
        {
            get { return m_opername; }
            set { m_opername = value; RaisePropertyChanged("opername"); }
        }
    }
}
