/*
 * Carries the outcome of a staff permission check: whether the permission is held, whether the
 * entered staff number matched a user, and the attached user record.
 */
namespace Models.DBModels
{
    public class PermissionResult
    {
        /// <summary>
        /// 当前员工是否有权限
        /// </summary>
        public bool permission { get; set; }

        private bool m_IsuserAuth;
        /// <summary>
        /// 当前输入的员工编号是否存在
        /// </summary>
        public bool IsUserAuth
        {
            get { return m_IsuserAuth; }
            set { m_IsuserAuth = value; }
        }
        private sys_user_Model m_AuthUser;
        /// <summary>
        /// 当前请求权限的员工信息
        /// </summary>
        public sys_user_Model AuthUser
        {
            get { return m_AuthUser; }
            set { m_AuthUser = value; }
        }

    }
}
