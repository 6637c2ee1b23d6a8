/*
 * Holds one entry of a size-group configuration as a change-notifying object. It pairs a groupid
 * with a sizecode under a spid and adds status, timestamps, operator fields, a name and an isNew
 * flag. Each setter stores its field and then calls the inherited RaisePropertyChanged with the
 * property name.
 */
using System;

namespace Models.DBModels
{
    /// <summary>
    /// t_bi_size_group_config
    /// </summary>
    [System.Serializable]
    public class t_bi_size_group_config_Model : NotificationObject
    {

        #region 自增id

        /// <summary>
        /// A long here, while the two product models use int for id.
        /// </summary>
        private long m_id;
        /// <summary>
        /// 自增id
        /// </summary>
        public long id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                this.RaisePropertyChanged("id");
            }
        }
        #endregion

        #region 供应商id

        private int m_spid;
        /// <summary>
        /// 供应商id
        /// </summary>
        public int spid
        {
            get { return m_spid; }
            set
            {
                m_spid = value;
                this.RaisePropertyChanged("spid");
            }
        }
        #endregion

        #region 尺码组id

        /// <summary>
        /// groupid and sizecode are plain strings that start as null. Nothing here checks that they
        /// refer to existing rows.
        /// </summary>
        private string m_groupid;
        /// <summary>
        /// 尺码组id
        /// </summary>
        public string groupid
        {
            get { return m_groupid; }
            set
            {
                m_groupid = value;
                this.RaisePropertyChanged("groupid");
            }
        }
        #endregion

        #region 尺码code

        private string m_sizecode;
        /// <summary>
        /// 尺码code
        /// </summary>
        public string sizecode
        {
            get { return m_sizecode; }
            set
            {
                m_sizecode = value;
                this.RaisePropertyChanged("sizecode");
            }
        }
        #endregion

        #region 0为正常状态1为删除状态2为停用状态

        /// <summary>
        /// No initializer, so a new entry starts at 0, the first code in its description. Integers
        /// outside the listed codes are stored without a check.
        /// </summary>
        private int m_status;
        /// <summary>
        /// 0为正常状态1为删除状态2为停用状态
        /// </summary>
        public int status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                this.RaisePropertyChanged("status");
            }
        }
        #endregion

        #region 创建时间

        /// <summary>
        /// A non-nullable DateTime starting at DateTime.MinValue, which is the only way to tell
        /// that no time has been assigned.
        /// </summary>
        private DateTime m_createtime = default(DateTime);
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime createtime
        {
            get { return m_createtime; }
            set
            {
                m_createtime = value;
                this.RaisePropertyChanged("createtime");
            }
        }
        #endregion

        #region 最后修改时间

        private DateTime m_updatetime = default(DateTime);
        /// <summary>
        /// 最后修改时间
        /// </summary>
        public DateTime updatetime
        {
            get { return m_updatetime; }
            set
            {
                m_updatetime = value;
                this.RaisePropertyChanged("updatetime");
            }
        }
        #endregion

        #region 操作员ID

        private string m_operid;
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string operid
        {
            get { return m_operid; }
            set
            {
                m_operid = value;
                this.RaisePropertyChanged("operid");
            }
        }
        #endregion

        #region 操作员名称

        private string m_opername;
        /// <summary>
        /// 操作员名称
        /// </summary>
        public string opername
        {
            get { return m_opername; }
            set
            {
                m_opername = value;
                this.RaisePropertyChanged("opername");
            }
        }
        #endregion

        #region 名称

        private string m_name;
        /// <summary>
        /// 名称
        /// </summary>
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                this.RaisePropertyChanged("name");
            }
        }
        #endregion

        #region 是否新增记录

        /// <summary>
        /// Starts false, and nothing in this class sets it. Callers must mark new entries
        /// themselves before any code relies on it.
        /// </summary>
        private bool m_isNew;
        /// <summary>
        /// 是否新增记录
        /// </summary>
        public bool isNew
        {
            get { return m_isNew; }
            set
            {
                m_isNew = value;
                this.RaisePropertyChanged("isNew");
            }
        }
        #endregion

    }
}
