using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Models.DBModels;
using SeviceLayer.DbService;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 门店信息(本地表sys_store)
    /// </summary>
    public class StoreBusiness : IStoreBusiness
    {
        /// <summary>
        /// 门店列表
        /// </summary>
        public List<T> QueryStoreList<T>()
        {
            return DbHelper.ExecuteList<T>("select * from sys_store order by id");
        }

        /// <summary>
        /// 按门店ID取门店信息,没有时返回null
        /// </summary>
        public sys_store_Model QueryStoreInfoByID(string id)
        {
            return DbHelper.ExecuteList<sys_store_Model>("select * from sys_store where id = @id", new { id }).FirstOrDefault();
        }

        /// <summary>
        /// 保存登录时服务器返回的门店信息
        /// </summary>
        public bool UpdateSysStore(sys_store_Model store)
        {
            string sql = @"replace into sys_store (id, spid, code, name, account, batchflag, batchqty, clearalltime, colorsizeflag, custflag, distprice, distpricerate,
miniverflag, starvalue, supflag, terminalkey, terminalsn, validtime, vipflag, stopflag, status) values (@id, @spid, @code, @name, @account, @batchflag, @batchqty,
@clearalltime, @colorsizeflag, @custflag, @distprice, @distpricerate, @miniverflag, @starvalue, @supflag, @terminalkey, @terminalsn, @validtime, @vipflag, @stopflag, @status)";
            return DbHelper.ExecuteSql(sql,
                new SQLiteParameter("@id", store.id), new SQLiteParameter("@spid", store.spid), new SQLiteParameter("@code", store.code),
                new SQLiteParameter("@name", store.name), new SQLiteParameter("@account", store.account), new SQLiteParameter("@batchflag", store.batchflag),
                new SQLiteParameter("@batchqty", store.batchqty), new SQLiteParameter("@clearalltime", store.clearalltime),
                new SQLiteParameter("@colorsizeflag", store.colorsizeflag), new SQLiteParameter("@custflag", store.custflag),
                new SQLiteParameter("@distprice", store.distprice), new SQLiteParameter("@distpricerate", store.distpricerate),
                new SQLiteParameter("@miniverflag", store.miniverflag), new SQLiteParameter("@starvalue", store.starvalue),
                new SQLiteParameter("@supflag", store.supflag), new SQLiteParameter("@terminalkey", store.terminalkey),
                new SQLiteParameter("@terminalsn", store.terminalsn), new SQLiteParameter("@validtime", store.validtime),
                new SQLiteParameter("@vipflag", store.vipflag), new SQLiteParameter("@stopflag", store.stopflag), new SQLiteParameter("@status", store.status));
        }
    }
}
