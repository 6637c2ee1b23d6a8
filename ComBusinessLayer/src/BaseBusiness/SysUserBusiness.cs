using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using Models.DBModels;
using SeviceLayer.DbService;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 操作员(本地表sys_user,登录门店的用户): 收银员cashflag=1,营业员saleflag=1,停用stopflag=1
    /// </summary>
    public class SysUserBusiness : ISysUserBusiness
    {
        private static List<sys_user_Model> Query(string where, object param = null)
        {
            return DbHelper.ExecuteList<sys_user_Model>("select * from sys_user where sid = @sid " + where + " order by code",
                param ?? new { sid = CommBusiness.SID });
        }

        /// <summary>
        /// 在用的操作员
        /// </summary>
        public List<sys_user_Model> GetUserList()
        {
            return Query("and ifnull(stopflag,0) <> 1");
        }

        /// <summary>
        /// 全部操作员(含停用)
        /// </summary>
        public List<sys_user_Model> GetUserListWithAll()
        {
            return Query("");
        }

        /// <summary>
        /// 收银员
        /// </summary>
        public List<sys_user_Model> GetCashierlistlist()
        {
            return Query("and cashflag = 1");
        }

        /// <summary>
        /// 营业员
        /// </summary>
        public ObservableCollection<sys_user_Model> GetSalesClerklist()
        {
            return new ObservableCollection<sys_user_Model>(Query("and saleflag = 1 and ifnull(stopflag,0) <> 1"));
        }

        /// <summary>
        /// 业务员(在用的操作员),addEmpty时首行为空白项
        /// </summary>
        public List<sys_user_Model> GetSalesManList(bool addEmpty)
        {
            List<sys_user_Model> list = GetUserList();
            if (addEmpty)
            {
                list.Insert(0, new sys_user_Model { userid = "", code = "", name = "" });
            }
            return list;
        }

        /// <summary>
        /// 付款方式(收款统计的筛选项)
        /// </summary>
        public List<t_payway_info_Model> GetPspayidlist()
        {
            return DbHelper.ExecuteList<t_payway_info_Model>("select * from t_bi_payway where spid = @spid order by isort", new { spid = CommBusiness.SPID });
        }

        public sys_user_Model GetSysUserModelByCode(string code)
        {
            return Query("and code = @code", new { sid = CommBusiness.SID, code }).FirstOrDefault();
        }

        public sys_user_Model GetSysUserModelByID(string userid)
        {
            return Query("and userid = @userid", new { sid = CommBusiness.SID, userid }).FirstOrDefault();
        }

        public sys_user_Model GetSysUserModelByRFID(string rfid)
        {
            return Query("and rfid = @rfid", new { sid = CommBusiness.SID, rfid }).FirstOrDefault();
        }

        /// <summary>
        /// 按工号或授权卡号查找
        /// </summary>
        public sys_user_Model GetSysUserModelByCodeRFID(string code)
        {
            return Query("and (code = @code or rfid = @code)", new { sid = CommBusiness.SID, code }).FirstOrDefault();
        }

        /// <summary>
        /// 离线登录: 按手机号查找门店sid的操作员
        /// </summary>
        public sys_user_Model GetSysCashUserByMobile(string mobile, long sid)
        {
            return Query("and mobile = @mobile", new { sid, mobile }).FirstOrDefault();
        }

        /// <summary>
        /// 离线登录: 按工号查找门店sid的操作员
        /// </summary>
        public sys_user_Model GetSysCashUserByCode(string code, long sid)
        {
            return Query("and code = @code", new { sid, code }).FirstOrDefault();
        }

        /// <summary>
        /// 已绑定授权卡的操作员数
        /// </summary>
        public int RFIDUserCount()
        {
            return DbHelper.execSqlInt("select count(*) from sys_user where ifnull(rfid,'') <> ''");
        }

        /// <summary>
        /// 把授权卡号绑定到操作员
        /// </summary>
        public BusunessResult UpdateRFID(string userid, string rfid)
        {
            bool ok = DbHelper.ExecuteSql("update sys_user set rfid = @rfid where userid = @userid",
                new SQLiteParameter("@rfid", rfid), new SQLiteParameter("@userid", userid));
            return new BusunessResult(ok, ok ? "" : "授权码保存失败");
        }

        /// <summary>
        /// 修改当前操作员的密码(原密码由调用方核对)
        /// </summary>
        public BusunessResult ChangePassWord(string orgPassword, string newPassword)
        {
            sys_user_Model user = CommBusiness.systemParam.SysUserModel;
            bool ok = DbHelper.ExecuteSql("update sys_user set pwd = @pwd where userid = @userid",
                new SQLiteParameter("@pwd", newPassword), new SQLiteParameter("@userid", user.userid));
            if (ok)
            {
                user.pwd = newPassword;
            }
            return new BusunessResult(ok, ok ? "" : "密码修改失败");
        }
    }
}
