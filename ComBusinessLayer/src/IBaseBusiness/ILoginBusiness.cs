using Models.DBModels;
using Newtonsoft.Json.Linq;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// OffLineLoginData needs account, code and pwd together. CheckDutyUser takes an int store id
    /// and a user id string, not the store and user models.
    /// </summary>
    public interface ILoginBusiness
    {
        /// <summary>
        /// 在线登入加载数据
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        BusunessResult OnLineLoginData(JObject obj);
        /// <summary>
        /// 脱机登录
        /// </summary>
        /// <param name="account"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        BusunessResult OffLineLoginData(string account, string code, string pwd);
        /// <summary>
        /// 交接班后首次登录判断
        /// </summary>
        /// <param name="loginStore"></param>
        /// <param name="loginUser"></param>
        /// <returns></returns>
        int CheckAfterHandOverFirstLoginTime(sys_store_Model loginStore,sys_user_Model loginUser);
        /// <summary>
        /// Takes the same store and user pair as CheckAfterHandOverFirstLoginTime, but answers with
        /// a BusunessResult instead of an int.
        /// </summary>
        BusunessResult CheckloggedIn(sys_store_Model loginStore, sys_user_Model loginUser);
        /// <summary>
        /// 交易时检查当班人
        /// </summary>
        /// <param name="loginStore"></param>
        /// <param name="loginUser"></param>
        /// <returns></returns>
        BusunessResult CheckDutyUser(int sid, string userid);
        /// <summary>
        /// 更新值班金额
        /// </summary>
        /// <param name="dutyamt"></param>
        /// <param name="salesid"></param>
        void UpdateDutyAmount(decimal dutyamt,string salesid);
    }
}
