using System.Collections.Generic;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 交接班(本地表t_sale_jkd,明细t_sale_jkd_detail),upflag=0的记录由ClientSynBusiness.UploadHandOver上传
    /// </summary>
    public static class HandOverBusiness
    {
        /// <summary>
        /// 未上传的交班记录
        /// </summary>
        public static List<T> GetUploadHandOver<T>()
        {
            return DbHelper.ExecuteList<T>("select * from t_sale_jkd where ifnull(upflag,0) = 0");
        }

        /// <summary>
        /// 交班记录的明细,flowids为('a','b')形式的列表
        /// </summary>
        public static List<T> GetUploadHandOverFlow<T>(string flowids)
        {
            return DbHelper.ExecuteList<T>("select * from t_sale_jkd_detail where flowid in (" + flowids + ")");
        }

        /// <summary>
        /// 标记已上传,ids为服务器回传的本地id列表
        /// </summary>
        public static bool UpdateHandOverUpflag(string ids)
        {
            return DbHelper.ExecuteSql("update t_sale_jkd set upflag = 1 where id in (" + ids + ")");
        }
    }
}
