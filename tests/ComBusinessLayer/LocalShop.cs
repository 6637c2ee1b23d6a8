using System;
using System.Collections.Generic;
using System.IO;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;

namespace Tests.ComBusinessLayer
{
    /// <summary>
    /// A new local database (created by DbHelper from the shipped schema) with one store, one
    /// cashier and the till state a login leaves behind.
    /// </summary>
    internal static class LocalShop
    {
        public static sys_store_Model Store;
        public static sys_user_Model User;

        public static void Open()
        {
            DbHelper.DbPath = Path.Combine(Path.GetTempPath(), "biz-" + Guid.NewGuid().ToString("N"), "telrivo.db");
            Store = new sys_store_Model { id = 5, spid = 1, code = "S05", name = "一店", account = "shop1", validtime = DateTime.Now.AddDays(30) };
            User = new sys_user_Model { id = 1, sid = 5, spid = 1, userid = "u1", code = "001", name = "收银一", mobile = "13800000001", pwd = "pw", cashflag = 1 };
            DBBusiness.StoreBusiness.UpdateSysStore(Store);
            new CompareSynBusiness().UpdateUser(new List<sys_user_Model> { User });
            CommBusiness.SID = Store.id;
            CommBusiness.SPID = Store.spid;
            CommBusiness.MachNo = "01";
            CommBusiness.systemParam = new SystemParam { StoreInfo = Store, SysUserModel = User, sid = Store.id, spid = Store.spid };
            CommBusiness.sysPrnParam = new global::Models.PrintModels.PrinterParam { PrnWordWidth = "32" };
        }
    }
}
