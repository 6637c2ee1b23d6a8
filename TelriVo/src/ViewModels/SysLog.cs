namespace TelriVo.ViewModels
{
    /// <summary>
    /// 类描述：系统日志实体对象
    /// </summary>
    public class SysLog
    {
        /// <summary>
        /// 操作菜单名
        /// </summary>
        public string menuname { get; set; }

        /// <summary>
        /// 操作类型
        /// </summary>
        public string operate { get; set; }
    }
}
