using System.Collections.Generic;
using System.Data.SQLite;
using Models.DBModels;
using SeviceLayer.DbService;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 中途提款(本地表t_halfdraw_flow),upflag=0的记录由ClientSynBusiness.UpLoadHalfDraw上传
    /// </summary>
    public class TurnWorkBusiness : ITurnWorkBusiness
    {
        /// <summary>
        /// 保存一条中途提款记录
        /// </summary>
        public bool InsertGetMoneyRec(t_halfdraw_flow_Model model)
        {
            string sql = @"insert into t_halfdraw_flow (spid, sid, machno, operid, opername, createtime, amt, cashid, cashname, memo, upflag)
values (@spid, @sid, @machno, @operid, @opername, @createtime, @amt, @cashid, @cashname, @memo, 0)";
            return DbHelper.ExecuteSql(sql,
                new SQLiteParameter("@spid", model.spid), new SQLiteParameter("@sid", model.sid), new SQLiteParameter("@machno", model.machno),
                new SQLiteParameter("@operid", model.operid), new SQLiteParameter("@opername", model.opername),
                new SQLiteParameter("@createtime", model.createtime), new SQLiteParameter("@amt", model.amt), new SQLiteParameter("@cashid", model.cashid),
                new SQLiteParameter("@cashname", model.cashname), new SQLiteParameter("@memo", model.memo));
        }

        /// <summary>
        /// 未上传的中途提款
        /// </summary>
        public List<T> GetUploadHalfDraw<T>()
        {
            return DbHelper.ExecuteList<T>("select * from t_halfdraw_flow where ifnull(upflag,0) = 0");
        }

        /// <summary>
        /// 标记已上传,ids为服务器回传的本地id列表('1','2')
        /// </summary>
        public bool UpdateHalfDrawUpflag(string ids)
        {
            return DbHelper.ExecuteSql("update t_halfdraw_flow set upflag = 1 where id in (select value from json_each(@ids))", new SQLiteParameter("@ids", CommBusiness.QuotedListToJson(ids)));
        }
    }
}
