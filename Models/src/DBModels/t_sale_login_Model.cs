/*
 * Carries one row of the t_sale_login table as a bindable object. Each property reads its private
 * field, and each setter stores the new value and then calls the inherited RaisePropertyChanged
 * with that property's name, so the setter is the only path that notifies. No property is derived
 * from another, so the order in which fields are set does not matter.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// 表t_sale_login的Model类文件
    /// </summary>
    [Serializable]
    public class t_sale_login_Model: NotificationObject
    {
        #region Variables

        private int m_id;
        private int m_sid;
        private int m_spid;
        private string m_operid;
        private string m_opername;
        /// <summary>
        /// Starts at DateTime.MinValue, the same value as default(DateTime), so an unassigned login
        /// time reads as that value.
        /// </summary>
        private DateTime m_logintime = DateTime.MinValue;
        private int m_dutyflag;
        private string m_opercode;
        private decimal m_dutyamt;
        private string m_salesid;

        #endregion
        #region Attributes

        public int id{ get{ return m_id;} set {m_id=value;  RaisePropertyChanged("id");} }
        public int sid{ get{ return m_sid;} set {m_sid=value;  RaisePropertyChanged("sid");} }
        public int spid{ get{ return m_spid;} set {m_spid=value;  RaisePropertyChanged("spid");} }
        public string operid{ get{ return m_operid;} set {m_operid=value;  RaisePropertyChanged("operid");} }
        public string opername{ get{ return m_opername;} set {m_opername=value;  RaisePropertyChanged("opername");} }
        public DateTime logintime{ get{ return m_logintime;} set {m_logintime=value;  RaisePropertyChanged("logintime");} }
        public int dutyflag{ get{ return m_dutyflag;} set {m_dutyflag=value;  RaisePropertyChanged("dutyflag");} }
        public string opercode{ get{ return m_opercode;} set {m_opercode=value;  RaisePropertyChanged("opercode");} }
        public decimal dutyamt{ get{ return m_dutyamt;} set {m_dutyamt=value;  RaisePropertyChanged("dutyamt");} }
        public string salesid{get { return m_salesid; } set { m_salesid = value; RaisePropertyChanged("salesid"); }}

        #endregion
    }
}
