/*
 * Stores, queries and updates sale master rows in the local SQLite table t_sale_master, and
 * fetches or deletes sale data on the server through ClientSynBusiness. Every local query is
 * scoped by the shop values from CommBusiness (GetSPID/GetSID or systemParam.sid), so that shared
 * state must be loaded before any method runs. A working bill is created with status 0 by
 * RefreshMaster, and CheckMaster trims such rows down to one. RegisterMaster stores a copy with
 * status 2, and RegisterGD/RegisterQD later move a row to -1 or 0. For upload, GetUpLoadSaleInfo
 * joins each pending master with its detail and payway rows, and UpdateSaleMasterUpFlag /
 * UpdateSaleMasterUpLoadNums record the outcome in the columns that query filters on. Text pasted
 * into SQL passes through SqlText, and comma-separated id lists pass through IdList.
 */
using Models;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Stateless class: each method builds its own SQL and reads the shop scope from CommBusiness
    /// at call time, so instances can be created freely.
    /// </summary>
    public class MasterDBBusiness : IBaseBusiness.IMasterDBBusiness
    {
        /// <summary>
        /// Returns the constant false whatever the database holds.
        /// </summary>
        public bool IsUnsettledMaster()
        {
            return false;
        }

        /// <summary>
        /// Creates a fresh working bill, writes it, and returns the row as read back from the
        /// table, so the result carries the id that SQLite assigned. A blank or whitespace billno
        /// makes CommBusiness.GetBillNo supply the number; any other value is used as given, which
        /// is how NewMaster passes the current number.
        /// </summary>
        public Models.DBModels.t_sale_master_Model RefreshMaster(string billno = "")
        {
            // Only the fields set below get values; vipid, tableno, memo, updatetime and the other
            // unset fields are written with the model's defaults.
            Models.DBModels.t_sale_master_Model tsmmodel = new Models.DBModels.t_sale_master_Model();
            tsmmodel.spid = CommBusiness.GetSPID();
            tsmmodel.sid = CommBusiness.GetSID();
            tsmmodel.saleid = CommBusiness.GetVarcharPrimaryID();
            tsmmodel.billdate = CommBusiness.GetDateTimeNow();
            // IsNullOrWhiteSpace means "", "  " and null all count as no bill number.
            if (string.IsNullOrWhiteSpace(billno))
            {
                tsmmodel.billno = CommBusiness.GetBillNo();
            }
            else
            {
                tsmmodel.billno = billno;
            }
            tsmmodel.createtime = CommBusiness.GetDateTimeNow();
            // Status 0 is the value CheckMaster and DeleteEmptyMaster look for, so this row falls
            // under their clean-up until its status changes.
            tsmmodel.status = 0;
            tsmmodel.upflag = 0;
            tsmmodel.makedataflag = 0;
            tsmmodel.saletype = 1;
            tsmmodel.change = 0;
            tsmmodel.payment = 0;
            tsmmodel.amt = 0;
            tsmmodel.discountamt = 0;
            tsmmodel.retailamt = 0;
            tsmmodel.roundamt = 0;
            tsmmodel.billflag = 0;
            // A null userid is stored as an empty string, but name and code are copied as they
            // are; this needs SysUserModel to be non-null.
            tsmmodel.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
            tsmmodel.cashname = CommBusiness.systemParam.SysUserModel.name;
            tsmmodel.cashcode = CommBusiness.systemParam.SysUserModel.code;
            tsmmodel.machno = CommBusiness.GetMachNo();
            string SaveSql = "insert into  t_sale_master (spid,sid ,saleid ,billno ,billdate ,cashid ,cashname,vipid,vipno,vipname,machno,tableno,personnum,billflow,retailamt,discountamt,amt,payment,change,mallbill,saletype,memo,makedataflag,upflag,status,createtime,updatetime,roundamt,roundamtbydetail,billflag) values (@spid,@sid ,@saleid ,@billno ,@billdate ,@cashid ,@cashname,@vipid,@vipno,@vipname,@machno,@tableno,@personnum,@billflow,@retailamt,@discountamt,@amt,@payment,@change,@mallbill,@saletype,@memo,@makedataflag,@upflag,@status,@createtime,@updatetime,@roundamt,@roundamtbydetail,@billflag)";
            System.Data.SQLite.SQLiteParameter[] parameters = {
					new System.Data.SQLite.SQLiteParameter("@spid", tsmmodel.spid),
					new System.Data.SQLite.SQLiteParameter("@sid", tsmmodel.sid),
					new System.Data.SQLite.SQLiteParameter("@saleid", tsmmodel.saleid),
					new System.Data.SQLite.SQLiteParameter("@billno", tsmmodel.billno),
					new System.Data.SQLite.SQLiteParameter("@billdate", tsmmodel.billdate),
					new System.Data.SQLite.SQLiteParameter("@cashid", tsmmodel.cashid),
					new System.Data.SQLite.SQLiteParameter("@cashname", tsmmodel.cashname),
					new System.Data.SQLite.SQLiteParameter("@vipid",tsmmodel.vipid),
					new System.Data.SQLite.SQLiteParameter("@vipno", tsmmodel.vipno),
					new System.Data.SQLite.SQLiteParameter("@vipname", tsmmodel.vipname),
					new System.Data.SQLite.SQLiteParameter("@machno", tsmmodel.machno),
					new System.Data.SQLite.SQLiteParameter("@tableno", tsmmodel.tableno),
					new System.Data.SQLite.SQLiteParameter("@personnum", tsmmodel.personnum),
					new System.Data.SQLite.SQLiteParameter("@billflow", tsmmodel.billflow),
					new System.Data.SQLite.SQLiteParameter("@retailamt", tsmmodel.retailamt),
					new System.Data.SQLite.SQLiteParameter("@discountamt", tsmmodel.discountamt),
					new System.Data.SQLite.SQLiteParameter("@amt", tsmmodel.amt),
					new System.Data.SQLite.SQLiteParameter("@payment", tsmmodel.payment),
					new System.Data.SQLite.SQLiteParameter("@change", tsmmodel.change),
					new System.Data.SQLite.SQLiteParameter("@mallbill", tsmmodel.mallbill),
					new System.Data.SQLite.SQLiteParameter("@saletype", tsmmodel.saletype),
					new System.Data.SQLite.SQLiteParameter("@memo", tsmmodel.memo),
					new System.Data.SQLite.SQLiteParameter("@makedataflag", tsmmodel.makedataflag),
					new System.Data.SQLite.SQLiteParameter("@upflag", tsmmodel.upflag),
					new System.Data.SQLite.SQLiteParameter("@status", tsmmodel.status),
					new System.Data.SQLite.SQLiteParameter("@createtime", tsmmodel.createtime),
					new System.Data.SQLite.SQLiteParameter("@updatetime", tsmmodel.updatetime),
                    new System.Data.SQLite.SQLiteParameter("@roundamt", tsmmodel.roundamt),
                    new System.Data.SQLite.SQLiteParameter("@roundamtbydetail", tsmmodel.roundamtbydetail),
                    new System.Data.SQLite.SQLiteParameter("@billflag", tsmmodel.billflag)
					};
            // The insert's return value is not checked; if it fails, the select below finds no row
            // and the method returns whatever ExecuteObject gives for an empty result.
            DbHelper.ExecuteSql(SaveSql, parameters);

            // saleid comes from GetVarcharPrimaryID, so this lookup is expected to match only the
            // row inserted just above.
            string loginSql = "select * from t_sale_master where saleid='" + tsmmodel.saleid + "'";
            Models.DBModels.t_sale_master_Model tsmmodel1 = new Models.DBModels.t_sale_master_Model();
            tsmmodel1 = DbHelper.ExecuteObject<Models.DBModels.t_sale_master_Model>(loginSql);
            return tsmmodel1;
        }

        /// <summary>
        /// Saves the given bill as a new row with status 2 and a number from GetSuspendBillNo,
        /// overwriting the caller's spid, sid, saleid, dates and flags on the same instance. It
        /// returns that instance when the insert reports success. It returns null when the insert
        /// returns false or throws; the exception message is logged.
        /// </summary>
        public Models.DBModels.t_sale_master_Model RegisterMaster(Models.DBModels.t_sale_master_Model model)
        {
            try
            {

                model.spid = CommBusiness.GetSPID();
                model.sid = CommBusiness.GetSID();
                // A new saleid means the stored copy does not share detail or payway rows keyed by
                // the caller's old saleid.
                model.saleid = CommBusiness.GetVarcharPrimaryID();
                model.billdate = CommBusiness.GetDateTimeNow();
                model.billno = CommBusiness.GetSuspendBillNo();
                model.createtime = CommBusiness.GetDateTimeNow();
                model.updatetime = CommBusiness.GetDateTimeNow();
                model.status = 2;
                model.upflag = 0;
                model.makedataflag = 0;

                // Unlike InsertMaster, this column list has no billflag or returnbillno, so those
                // columns take the table's defaults.
                string SaveSql = "insert into  t_sale_master (spid,sid ,saleid ,billno ,billdate ,cashid ,cashname,vipid,vipno,vipname,machno,tableno,personnum,billflow,retailamt,discountamt,amt,payment,change,mallbill,saletype,memo,makedataflag,upflag,status,createtime,updatetime,roundamt,roundamtbydetail) values (@spid,@sid ,@saleid ,@billno ,@billdate ,@cashid ,@cashname,@vipid,@vipno,@vipname,@machno,@tableno,@personnum,@billflow,@retailamt,@discountamt,@amt,@payment,@change,@mallbill,@saletype,@memo,@makedataflag,@upflag,@status,@createtime,@updatetime,@roundamt,@roundamtbydetail)";
                System.Data.SQLite.SQLiteParameter[] parameters = {
					new System.Data.SQLite.SQLiteParameter("@spid", model.spid),
					new System.Data.SQLite.SQLiteParameter("@sid", model.sid),
					new System.Data.SQLite.SQLiteParameter("@saleid", model.saleid),
					new System.Data.SQLite.SQLiteParameter("@billno", model.billno),
					new System.Data.SQLite.SQLiteParameter("@billdate", model.billdate),
					new System.Data.SQLite.SQLiteParameter("@cashid", model.cashid),
					new System.Data.SQLite.SQLiteParameter("@cashname", model.cashname),
					new System.Data.SQLite.SQLiteParameter("@vipid", model.vipid),
					new System.Data.SQLite.SQLiteParameter("@vipno", model.vipno),
					new System.Data.SQLite.SQLiteParameter("@vipname", model.vipname),
					new System.Data.SQLite.SQLiteParameter("@machno", model.machno),
					new System.Data.SQLite.SQLiteParameter("@tableno", model.tableno),
					new System.Data.SQLite.SQLiteParameter("@personnum", model.personnum),
					new System.Data.SQLite.SQLiteParameter("@billflow", model.billflow),
					new System.Data.SQLite.SQLiteParameter("@retailamt", model.retailamt),
					new System.Data.SQLite.SQLiteParameter("@discountamt", model.discountamt),
					new System.Data.SQLite.SQLiteParameter("@amt", model.amt),
					new System.Data.SQLite.SQLiteParameter("@payment", model.payment),
					new System.Data.SQLite.SQLiteParameter("@change", model.change),
					new System.Data.SQLite.SQLiteParameter("@mallbill", model.mallbill),
					new System.Data.SQLite.SQLiteParameter("@saletype", model.saletype),
					new System.Data.SQLite.SQLiteParameter("@memo", model.memo),
					new System.Data.SQLite.SQLiteParameter("@makedataflag", model.makedataflag),
					new System.Data.SQLite.SQLiteParameter("@upflag", model.upflag),
					new System.Data.SQLite.SQLiteParameter("@status", model.status),
					new System.Data.SQLite.SQLiteParameter("@createtime", model.createtime),
					new System.Data.SQLite.SQLiteParameter("@updatetime", model.updatetime),
                    new System.Data.SQLite.SQLiteParameter("@roundamt", model.roundamt),
                    new System.Data.SQLite.SQLiteParameter("@roundamtbydetail", model.roundamtbydetail)
					};
                if (DbHelper.ExecuteSql(SaveSql, parameters))
                {
                    return model;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("MasterDBBusiness.RegisterMaster接口异常:\r\n" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Deletes by the integer row id. CheckMaster uses this to drop surplus working bills.
        /// </summary>
        public bool delMaster(int id)
        {
            string Sql = "delete from t_sale_master where id = " + id;
            return DbHelper.ExecuteSql(Sql);
        }

        /// <summary>
        /// Uses SQLite REPLACE with the id column included. A row with the same id (or another
        /// unique-key clash) is deleted and the model is inserted in full. Every listed column
        /// therefore takes the model's value, so the caller must pass a fully loaded model, not a
        /// partial one.
        /// </summary>
        public bool RepalceMaster(Models.DBModels.t_sale_master_Model model)
        {
            string UpdateSql = "replace into t_sale_master (id,spid,sid,saleid,billno,billdate,cashid,cashname,vipid,vipno,vipname,machno,tableno,personnum,billflow,retailamt,discountamt,amt,payment,change,mallbill,saletype,memo,makedataflag,upflag,status,createtime,updatetime,roundamt,billflag,returnbillno,roundamtbydetail) values (@id,@spid,@sid,@saleid,@billno,@billdate,@cashid,@cashname,@vipid,@vipno,@vipname,@machno,@tableno,@personnum,@billflow,@retailamt,@discountamt,@amt,@payment,@change,@mallbill,@saletype,@memo,@makedataflag,@upflag,@status,@createtime,@updatetime,@roundamt,@billflag,@returnbillno,@roundamtbydetail)";
            System.Data.SQLite.SQLiteParameter[] parameters = {
				new System.Data.SQLite.SQLiteParameter("@id", model.id),
				new System.Data.SQLite.SQLiteParameter("@spid", model.spid),
				new System.Data.SQLite.SQLiteParameter("@sid", model.sid),
				new System.Data.SQLite.SQLiteParameter("@saleid", model.saleid),
				new System.Data.SQLite.SQLiteParameter("@billno", model.billno),
				new System.Data.SQLite.SQLiteParameter("@billdate", model.billdate),
				new System.Data.SQLite.SQLiteParameter("@cashid", model.cashid),
				new System.Data.SQLite.SQLiteParameter("@cashname", model.cashname),
				new System.Data.SQLite.SQLiteParameter("@vipid", model.vipid),
				new System.Data.SQLite.SQLiteParameter("@vipno", model.vipno),
				new System.Data.SQLite.SQLiteParameter("@vipname", model.vipname),
				new System.Data.SQLite.SQLiteParameter("@machno", model.machno),
				new System.Data.SQLite.SQLiteParameter("@tableno", model.tableno),
				new System.Data.SQLite.SQLiteParameter("@personnum", model.personnum),
				new System.Data.SQLite.SQLiteParameter("@billflow", model.billflow),
				new System.Data.SQLite.SQLiteParameter("@retailamt", model.retailamt),
				new System.Data.SQLite.SQLiteParameter("@discountamt", model.discountamt),
				new System.Data.SQLite.SQLiteParameter("@amt", model.amt),
				new System.Data.SQLite.SQLiteParameter("@payment", model.payment),
				new System.Data.SQLite.SQLiteParameter("@change", model.change),
				new System.Data.SQLite.SQLiteParameter("@mallbill", model.mallbill),
				new System.Data.SQLite.SQLiteParameter("@saletype", model.saletype),
				new System.Data.SQLite.SQLiteParameter("@memo", model.memo),
				new System.Data.SQLite.SQLiteParameter("@makedataflag", model.makedataflag),
				new System.Data.SQLite.SQLiteParameter("@upflag", model.upflag),
				new System.Data.SQLite.SQLiteParameter("@status", model.status),
				new System.Data.SQLite.SQLiteParameter("@createtime", model.createtime),
				new System.Data.SQLite.SQLiteParameter("@updatetime", model.updatetime),
                new System.Data.SQLite.SQLiteParameter("@roundamt", model.roundamt),
                new System.Data.SQLite.SQLiteParameter("@billflag", model.billflag),
                new System.Data.SQLite.SQLiteParameter("@returnbillno", model.returnbillno),
                new System.Data.SQLite.SQLiteParameter("@roundamtbydetail", model.roundamtbydetail)
			};
            return DbHelper.ExecuteSql(UpdateSql, parameters);
        }

        /// <summary>
        /// Sets a row to status -1 and stamps updatetime with local time. GetMaxMasterBillNoCounter
        /// skips status -1 rows, so their numbers no longer count toward the day's counter.
        /// </summary>
        public bool RegisterGD(int masterid)
        {
            string UpdateSql = "update t_sale_master set status=-1,updatetime=datetime(CURRENT_TIMESTAMP,'localtime') where id=" + masterid + "";
            return DbHelper.ExecuteSql(UpdateSql);
        }

        /// <summary>
        /// Moves a row back to status 0, the working-bill status that CheckMaster picks up and that
        /// DeleteEmptyMaster may clear.
        /// </summary>
        public bool RegisterQD(int masterid)
        {
            string UpdateSql = "update t_sale_master set status=0,updatetime=datetime(CURRENT_TIMESTAMP,'localtime') where id=" + masterid + "";
            return DbHelper.ExecuteSql(UpdateSql);
        }
        /// <summary>
        /// Local counterpart of GetServerCanReturnBill. The cutoff here is exactly one month before
        /// the current local time, not midnight, and rows come newest bill date first.
        /// </summary>
        public DataTable GetCanRetBillDT()
        {
            // billdate >= datetime(\'now\',\'localtime\',\'-1 month\') 限制1个月
            //查询本门店状态为正常的
            //未退货的
            string sql = "select * from t_sale_master where status = 1 and billflag = 0 and billdate >= datetime('now','localtime','-1 month') and sid =" + CommBusiness.systemParam.sid + " order by billdate DESC";
            return DbHelper.ExecuteDataTable(sql);
        }

        /// <summary>
        /// Builds a history query for completed (status 1) bills of the current shop. Both time
        /// bounds are inclusive and formatted as yyyy-MM-dd HH:mm:ss inside datetime(). Each
        /// optional filter is appended only when its argument is not blank.
        /// </summary>
        public DataTable GetMasterDTByCondition(DateTime starttime, DateTime endtime, string cashid, string bill, string vipno, string saleid)
        {
            string sql = "select * from t_sale_master where status = 1 and spid = " + CommBusiness.GetSPID() + " and sid = " + CommBusiness.systemParam.sid;
            sql += " and billdate>= datetime('" + starttime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            sql += " and billdate<= datetime('" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            // A cashid of "-1" (after trimming) is treated like blank and adds no cashier filter.
            if (!string.IsNullOrWhiteSpace(cashid) && cashid.Trim() != "-1")
            {
                sql += " and cashid ='" + SqlText(cashid) + "'";
            }
            if (!string.IsNullOrWhiteSpace(bill))
            {
                // Bill number and member number match as substrings, so "12" matches any bill
                // containing 12 anywhere.
                sql += " and billno like '%" + SqlText(bill.ToString()) + "%'";
            }
            if (!string.IsNullOrWhiteSpace(vipno))
            {
                sql += " and vipno like '%" + SqlText(vipno) + "%'";
            }
            // The saleid argument is compared with the detail table's salesid column, not with the
            // master's saleid. A master is kept when at least one of its detail rows has that
            // value; "-1" disables the filter.
            if (!string.IsNullOrWhiteSpace(saleid) && saleid != "-1")
            {
                sql += " and exists(select 1 from t_sale_detail t where t.spid = " + CommBusiness.GetSPID() + " and t.sid = " + CommBusiness.systemParam.sid + " and t.saleid = t_sale_master.saleid and t.salesid = '" + SqlText(saleid) + "')";
            }
            sql += " order by billdate desc";
            return DbHelper.ExecuteDataTable(sql);
        }

        /// <summary>
        /// Sets billflag to 1 unconditionally. UpdateBillflagByMasterID covers the other flag
        /// values.
        /// </summary>
        public bool UpdateBillflagByid(int id)
        {
            string sql = "update t_sale_master set billflag= 1 where id = " + id;
            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// billflag == 0 未退货
        /// billflag == 1 全部退货
        /// billflag == 2 部分退货
        /// </summary>
        /// <param name="id"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public bool UpdateBillflagByMasterID(int id, int flag)
        {
            // Both values are ints, so formatting them into the SQL text cannot break the
            // statement.
            string sql = string.Format("update t_sale_master set billflag= {0} where id = {1}", flag, id);
            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// Inserts the model exactly as given, keeping the caller's saleid, billno, status and
        /// flags. The id column is omitted so SQLite assigns it. The result is ExecuteSql's success
        /// flag, not the new row.
        /// </summary>
        public bool InsertMaster(Models.DBModels.t_sale_master_Model model)
        {
            string SaveSql = "insert into  t_sale_master (spid,sid ,saleid ,billno ,billdate ,cashid ,cashname,vipid,vipno,vipname,machno,tableno,personnum,billflow,retailamt,discountamt,amt,payment,change,mallbill,saletype,memo,makedataflag,upflag,status,createtime,updatetime,billflag,returnbillno,roundamt,roundamtbydetail) values (@spid,@sid ,@saleid ,@billno ,@billdate ,@cashid ,@cashname,@vipid,@vipno,@vipname,@machno,@tableno,@personnum,@billflow,@retailamt,@discountamt,@amt,@payment,@change,@mallbill,@saletype,@memo,@makedataflag,@upflag,@status,@createtime,@updatetime,@billflag,@returnbillno,@roundamt,@roundamtbydetail)";
            System.Data.SQLite.SQLiteParameter[] parameters = {
					new System.Data.SQLite.SQLiteParameter("@spid", model.spid),
					new System.Data.SQLite.SQLiteParameter("@sid", model.sid),
					new System.Data.SQLite.SQLiteParameter("@saleid", model.saleid),
					new System.Data.SQLite.SQLiteParameter("@billno", model.billno),
					new System.Data.SQLite.SQLiteParameter("@billdate", model.billdate),
					new System.Data.SQLite.SQLiteParameter("@cashid", model.cashid),
					new System.Data.SQLite.SQLiteParameter("@cashname", model.cashname),
					new System.Data.SQLite.SQLiteParameter("@vipid", model.vipid),
					new System.Data.SQLite.SQLiteParameter("@vipno", model.vipno),
					new System.Data.SQLite.SQLiteParameter("@vipname", model.vipname),
					new System.Data.SQLite.SQLiteParameter("@machno", model.machno),
					new System.Data.SQLite.SQLiteParameter("@tableno", model.tableno),
					new System.Data.SQLite.SQLiteParameter("@personnum", model.personnum),
					new System.Data.SQLite.SQLiteParameter("@billflow", model.billflow),
					new System.Data.SQLite.SQLiteParameter("@retailamt", model.retailamt),
					new System.Data.SQLite.SQLiteParameter("@discountamt", model.discountamt),
					new System.Data.SQLite.SQLiteParameter("@amt", model.amt),
					new System.Data.SQLite.SQLiteParameter("@payment", model.payment),
					new System.Data.SQLite.SQLiteParameter("@change", model.change),
					new System.Data.SQLite.SQLiteParameter("@mallbill", model.mallbill),
					new System.Data.SQLite.SQLiteParameter("@saletype", model.saletype),
					new System.Data.SQLite.SQLiteParameter("@memo", model.memo),
					new System.Data.SQLite.SQLiteParameter("@makedataflag", model.makedataflag),
					new System.Data.SQLite.SQLiteParameter("@upflag", model.upflag),
					new System.Data.SQLite.SQLiteParameter("@status", model.status),
					new System.Data.SQLite.SQLiteParameter("@createtime", model.createtime),
					new System.Data.SQLite.SQLiteParameter("@updatetime", model.updatetime),
                    new System.Data.SQLite.SQLiteParameter("@billflag", model.billflag),
                    new System.Data.SQLite.SQLiteParameter("@returnbillno", model.returnbillno),
                    new System.Data.SQLite.SQLiteParameter("@roundamt", model.roundamt),
                    new System.Data.SQLite.SQLiteParameter("@roundamtbydetail", model.roundamtbydetail)
					};
            return DbHelper.ExecuteSql(SaveSql, parameters);
        }

        /// <summary>
        /// Counts status-2 rows for the current shop across all cashiers; GetLoginUserGDCount
        /// narrows this to the logged-in user. A null scalar gives 0.
        /// </summary>
        public int GetGDCount()
        {
            string sql = "select Count(*) from t_sale_master where status=2 and sid=" + CommBusiness.systemParam.sid + "";
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                return Convert.ToInt32(scalar);
            }
            return 0;
        }

        /// <summary>
        /// Returns one more than the largest id for this shop, or 1 when the scalar is null. For
        /// example, a max id of 41 gives 42.
        /// </summary>
        public int GetMaxSaleMasterID()
        {
            string sql = "select max(id) from t_sale_master where sid=" + CommBusiness.systemParam.sid + "";
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                return Convert.ToInt32(scalar) + 1;
            }
            return 1;
        }

        /// <summary>
        /// Looks up sys_user.code for a user id and returns an empty string when no value comes
        /// back.
        /// </summary>
        public string GetUserCodeByID(string tmpuserid)
        {
            string sql = string.Format("select code from sys_user where userid = '{0}' ", SqlText(tmpuserid));
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                return Convert.ToString(scalar);
            }
            return string.Empty;
        }

        /// <summary>
        /// Same next-id rule as GetMaxSaleMasterID, applied to t_sale_detail.
        /// </summary>
        public int GetMaxSaleDetailID()
        {
            string sql = "select max(id) from t_sale_detail where sid=" + CommBusiness.systemParam.sid + "";
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                return Convert.ToInt32(scalar) + 1;
            }
            return 1;
        }

        /// <summary>
        /// Same next-id rule, applied to t_sale_payway.
        /// </summary>
        public int GetMaxSalePayWayID()
        {
            string sql = "select max(id) from t_sale_payway where sid=" + CommBusiness.systemParam.sid + "";
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                return Convert.ToInt32(scalar) + 1;
            }
            return 1;
        }

        /// <summary>
        /// Lists all rows of the current shop with the given status, in no set order.
        /// </summary>
        public List<t_sale_master_Model> GetMasterlistByStatus(int Status)
        {
            string sql = "select * from t_sale_master where status =" + Status.ToString() + " and sid=" + CommBusiness.systemParam.sid;
            return DbHelper.ExecuteList<t_sale_master_Model>(sql);
        }

        /// <summary>
        /// Keeps at most one working bill (status 0) for the shop and returns it, or null if there
        /// is none. The order is needed: stale rows go first, then duplicates are pruned, and the
        /// newest survives.
        /// </summary>
        public t_sale_master_Model CheckMaster()
        {
            // SQLite's date('now') is the UTC date, and any earlier billdate is deleted; this runs
            // on every call, even when the select below then finds nothing.
            string clearsql = "delete from t_sale_master where status=0 and billdate<date('now') and sid=" + CommBusiness.systemParam.sid;
            DbHelper.ExecuteSql(clearsql);

            string sql = "select * from t_sale_master where status =0 and sid=" + CommBusiness.systemParam.sid + " order by billdate desc";
            var query = DbHelper.ExecuteList<t_sale_master_Model>(sql);

            // Because of the first test, a null query never reaches the Count checks.
            if (query == null || (query != null && query.Count == 0))
            {
                return null;
            }
            else if (query.Count == 1)
            {
                return query.FirstOrDefault();
            }
            else
            {
                // Rows are ordered by billdate descending, so skipping the first item keeps the
                // newest. For example, with three status-0 rows the newest is returned and the
                // other two are deleted by id.
                bool first = true;
                foreach (var item in query)
                {
                    if (first)
                        first = false;
                    else
                        delMaster(item.id);
                }
                return query.FirstOrDefault();
            }
        }

        /// <summary>
        /// Collects up to 100 completed, not-yet-uploaded bills (oldest createtime first), each
        /// bundled with its detail and payway rows in an UploadSaleBillModel. Returns null when no
        /// master qualifies, and an empty list when every master is skipped below.
        /// </summary>
        public List<UploadSaleBillModel> GetUpLoadSaleInfo(bool auto)
        {
            string sql = "select * from t_sale_master where status = 1 and upflag = 0 and sid = " + CommBusiness.GetSID();
            // When auto is true, bills already tried more than 5 times (by UpLoadNums, with null
            // read as 0) are left out. A manual call passes false to include them.
            if (auto)
            {
                sql = sql + " and ifnull(UpLoadNums,0) <= 5 ";
            }
            sql = sql + " order by createtime limit 100 ";

            List<t_sale_master_Model> masterlist = DbHelper.ExecuteList<t_sale_master_Model>(sql);

            if (masterlist == null || masterlist.Count <= 0)
            {
                return null;
            }
            List<UploadSaleBillModel> uploadsalebilllist = new List<UploadSaleBillModel>();

            // Detail and payway rows are loaded by saleid through DetailBusiness and PayBusiness,
            // one query pair per master.
            DetailBusiness detailBll = new DetailBusiness();
            PayBusiness paywayBll = new PayBusiness();

            foreach (t_sale_master_Model master in masterlist)
            {
                // A master with no detail rows, or no payway rows, is skipped here but keeps
                // upflag 0, so later calls select it again.
                List<t_sale_detail_Model> detaillist = detailBll.GetdetaillistBysaleid<t_sale_detail_Model>(master.saleid);
                if (detaillist == null || detaillist.Count == 0)
                { continue; }
                List<t_sale_payway_Model> paywaylist = paywayBll.GetsalePaywaylistBysaleid<t_sale_payway_Model>(master.saleid);
                if (paywaylist == null || paywaylist.Count == 0)
                { continue; }

                UploadSaleBillModel uploadsalebillanlysis = new UploadSaleBillModel(master, detaillist, paywaylist);
                uploadsalebilllist.Add(uploadsalebillanlysis);
            }
            return uploadsalebilllist;
        }
        /// <summary>
        /// 修改 t_sale_master表upflag 字段数据
        /// 改为服务器已接受 1
        /// </summary>
        /// <param name="list">以逗号分隔的id</param>
        /// <returns></returns>
        public bool UpdateSaleMasterUpFlag(string list)
        {
            // IdList keeps only the numeric entries, so the IN list holds nothing but integers.
            string sql = string.Format("update t_sale_master set upflag = 1 where id in ({0} )", IdList(list));
            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 修改 t_sale_master表UpLoadNums 字段数据
        /// num+1
        /// </summary>
        /// <param name="list">以逗号分隔的id</param>
        /// <returns></returns>
        public bool UpdateSaleMasterUpLoadNums(string list)
        {
            // UpLoadNums is the counter GetUpLoadSaleInfo compares with 5 in auto mode. A NULL
            // UpLoadNums stays NULL after NULL + 1, so such rows keep passing the ifnull filter.
            string sql = string.Format("update t_sale_master set UpLoadNums = UpLoadNums + 1 where id in ({0} )", IdList(list));
            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// Substring match on billno among completed bills of the shop, newest createtime first. A
        /// default DateTime (DateTime.MinValue) means no lower time bound; otherwise createtime
        /// must be at or after it.
        /// </summary>
        public List<t_sale_master_Model> GetMasterListByBillNo(string billno, DateTime createtime)
        {
            string sql = string.Format("select * from t_sale_master where status = 1 and billno like '%{0}%' and sid = {1}", SqlText(billno), CommBusiness.systemParam.sid);
            if (createtime != default(DateTime))
            {
                sql = sql + " and createtime >= '" + createtime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            }
            sql = sql + " order by createtime desc ";
            return DbHelper.ExecuteList<t_sale_master_Model>(sql);
        }

        /// <summary>
        /// Returns a deep copy of master with retailamt set to the sum of the details' sellamt and
        /// amt set to the sum of their rramt; the passed master is not changed. For example, lines
        /// with sellamt 10 and 5 and rramt 9 and 5 give retailamt 15 and amt 14. An empty list
        /// gives 0 for both, and every other field keeps the master's value.
        /// </summary>
        public t_sale_master_Model RefreshMasterAmount(t_sale_master_Model master, List<t_sale_detail_Model> list)
        {
            decimal retailamt = 0;
            decimal iqty = 0;
            decimal amt = 0;
            t_sale_master_Model MasterModel = ObjectCopierExtensions.DeepClone<t_sale_master_Model>(master);
            foreach (t_sale_detail_Model info in list)
            {
                iqty = iqty + info.qty;
                retailamt = retailamt + info.sellamt;
                amt = amt + info.rramt;
            }
            MasterModel.retailamt = retailamt;
            MasterModel.amt = amt;
            return MasterModel;
        }

        //处理卡券 和优惠金额
        public void RefreshHandleAmount(t_sale_master_Model Master, ObservableCollection<t_sale_payway_Model> SalePaywaylist)
        {
            // A null master or an amt of exactly 0 skips PayBusiness.MasterCalc entirely.
            if (Master != null && Master.amt != 0)
            {
                PayBusiness payBll = new PayBusiness();
                Models.DBModels.BusunessResult calcResult = payBll.MasterCalc(Master, SalePaywaylist);
                if (calcResult.Success)
                {
                    // The casts require ArrayData[0] to be the master model and ArrayData[1] the
                    // payway collection; any other shape throws InvalidCastException.
                    Master = (t_sale_master_Model)calcResult.ArrayData[0];
                    SalePaywaylist = (ObservableCollection<t_sale_payway_Model>)calcResult.ArrayData[1];
                }
            }
        }

        /// <summary>
        /// 获取指定交款单相关销售单据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public List<t_sale_master_Model> GetJKDSaleData(t_sale_jkd_Model info)
        {
            // Selects completed bills of the settlement's shop where the cashier id equals operid
            // as text and billdate lies within logintime..logouttime, both ends inclusive and
            // compared as yyyy-MM-dd HH:mm:ss text.
            string sql = "select * from t_sale_master  where status = 1 and sid = " + info.sid + " and cashid = '" + SqlText(Convert.ToString(info.operid)) + "' " +
                         "       and billdate >= '" + info.logintime.ToString("yyyy-MM-dd HH:mm:ss") + "'" +
                         "  and billdate <= '" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
            return DbHelper.ExecuteList<t_sale_master_Model>(sql);
        }

        /// <summary>
        /// 获取当日最大销售流水值
        /// </summary>
        /// <returns></returns>
        public int GetMaxMasterBillNoCounter(int sid)
        {
            int maxcounter = 0;
            // SQLite substr is 1-based: characters 8-13 of billno must equal today's yyMMdd, and
            // everything from character 14 on, multiplied by 1, is read as the counter. For
            // example, a bill whose characters 8-13 match today and whose tail is 0042 counts as
            // 42. Rows with status -1 or 2 are ignored, and the top counter comes first.
            string sql = string.Format("select substr(billno,14)*1 From t_sale_master where sid = {0} and substr(billno,8,6) = '{1}' and status!=-1 and status!=2 order by substr(billno,14)*1 desc limit 1 ", sid, DateTime.Now.ToString("yyMMdd"));
            object scalar = DbHelper.ExecuteScalar(sql);
            // A null scalar (no matching bill today) leaves the counter at 0.
            if (scalar != null)
            {
                maxcounter = Convert.ToInt32(scalar);
            }
            return maxcounter;
        }
        /// <summary>
        /// 获取最新一条销售记录
        /// </summary>
        /// <returns></returns>
        public t_sale_master_Model GetLastedSaleBill()
        {
            // Newest completed bill by billdate; GetLastedSaleMaster orders by createtime and also
            // skips fully returned bills.
            string sql = "select * from t_sale_master  where status = 1 and sid = " + CommBusiness.GetSID() + " order by billdate desc limit 1";
            return DbHelper.ExecuteObject<t_sale_master_Model>(sql);
        }
        /// <summary>
        /// 删除空的销售主表
        /// !exists(select 1 from t_sale_detail where t_sale_detail.saleid = t_sale_master.saleid)
        /// !exists(select 1 from t_sale_payway where t_sale_payway.saleid = t_sale_master.saleid)
        /// </summary>
        public void DeleteEmptyMaster()
        {
            // Deletes only working bills (status 0) that have neither detail nor payway rows; a
            // bill with either kind of child row is kept. This applies across all shops, since
            // there is no sid filter.
            string sql = "DELETE FROM t_sale_master where status = 0  and not exists(select 1 from t_sale_detail where t_sale_master.saleid = t_sale_detail.saleid)  and not exists(select 1 from t_sale_payway where t_sale_master.saleid = t_sale_payway.saleid)";
            DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 检查销售单是否存在
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public bool CheckDuplicateBillNo(string billno)
        {
            // Counts matches in any status, so suspended or status -1 bills with the same number
            // also count as duplicates.
            string sql = string.Format("select count(1) From t_sale_master where spid = {0} and sid = {1} and billno = '{2}' "
                                     , CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(billno));
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                Int16 count = Convert.ToInt16(scalar);
                if (count > 0)
                { return true; }
            }
            return false;
        }

        /// <summary>
        /// Counts the same status and upflag set that GetUpLoadSaleInfo reads, without its 100-row
        /// limit or its UpLoadNums filter.
        /// </summary>
        public int GetNeedUpLoadCount()
        {
            int res = 0;
            string sql = "select count(1) from t_sale_master where status = 1 and upflag = 0 and sid = " + CommBusiness.GetSID();
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                res = Convert.ToInt16(scalar);
            }
            return res;
        }
        /// <summary>
        /// 查询可退货订单
        /// </summary>
        /// <returns></returns>
        public Models.DBModels.BusunessResult GetServerCanReturnBill()
        {
            Boolean downsuccess = false;
            String message = "";
            List<Models.DBModels.t_sale_master_Model> list = new List<Models.DBModels.t_sale_master_Model>();
            // The SQL is sent to the server through ClientSynBusiness.Query and uses SQL Server
            // syntax (with(nolock), top), unlike the local SQLite queries. The cutoff is midnight
            // of the same day one month earlier by the local clock.
            string sql = string.Format("select * from t_sale_master with(nolock) where  spid = {0} and sid ={1} and billdate >= '{2}' and status = 1 and billflag = 0  order by billdate DESC", CommBusiness.systemParam.spid, CommBusiness.systemParam.sid, DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd 00:00:00"));
            try
            {
                // The call, the JSON parse and the lookup of retmsg all sit inside the try, so a
                // failure in any of them ends with its message in the result and a success flag of
                // false.
                String result = ClientSynBusiness.Query(sql, 0, 0);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(robj))
                    {
                        downsuccess = true;
                        // A successful reply with a missing or blank data node still counts as
                        // success and returns the empty list created above.
                        if (robj["data"] != null && !string.IsNullOrWhiteSpace(robj["data"].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<List<Models.DBModels.t_sale_master_Model>>(robj["data"].ToString());
                        }
                    }
                    else
                    {
                        message = robj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return new Models.DBModels.BusunessResult(downsuccess, message, list);
        }

        /// <summary>
        /// With no billno, asks the server for the single newest returnable bill; otherwise for up
        /// to 100 bills whose number starts with billno. In both cases saletype 2 is excluded,
        /// which is the type NewMaster gives to bills made from online orders. The reply is handled
        /// the same way as in GetServerCanReturnBill.
        /// </summary>
        public Models.DBModels.BusunessResult GetServerSaleMasterForRefund(string billno = "")
        {
            Boolean downsuccess = false;
            String message = "";
            String sql = "";
            List<Models.DBModels.t_sale_master_Model> list = new List<Models.DBModels.t_sale_master_Model>();
            if (String.IsNullOrWhiteSpace(billno))
            {
                //默认查询最近1笔
                sql = string.Format("select top 1 * from t_sale_master with(nolock) where  spid = {0} and sid ={1} and status = 1 and billflag = 0 and saletype <> 2  order by billdate DESC", CommBusiness.systemParam.spid, CommBusiness.systemParam.sid);
            }
            else
            {
                sql = string.Format("select top 100 * from t_sale_master with(nolock) where  spid = {0} and sid ={1} and status = 1 and billflag = 0 and billno like '{2}%' and saletype <> 2  order by billdate DESC", CommBusiness.systemParam.spid, CommBusiness.systemParam.sid, SqlText(billno));
            }
            try
            {
                String result = ClientSynBusiness.Query(sql, 0, 0);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(robj))
                    {
                        downsuccess = true;
                        if (robj["data"] != null && !string.IsNullOrWhiteSpace(robj["data"].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<List<Models.DBModels.t_sale_master_Model>>(robj["data"].ToString());
                        }
                    }
                    else
                    {
                        message = robj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return new Models.DBModels.BusunessResult(downsuccess, message, list);
        }
        /// <summary>
        /// 创建新主单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        public Models.DBModels.t_sale_master_Model NewMaster(Models.DBModels.t_mall_order_master_Model orderMaster)
        {
            // RefreshMaster inserts the row with the number from GetCurrentBillNo before GetBillNo
            // is called, and GetBillNo's return value is discarded. The fields set below change
            // only the returned object, not the row already written.
            Models.DBModels.t_sale_master_Model master = RefreshMaster(CommBusiness.GetCurrentBillNo());
            CommBusiness.GetBillNo();
            master.saletype = 2;
            // Both amounts include the delivery fee, and payment equals amt. For example, goodsamt
            // 50 and deliveryfee 5 give retailamt, amt and payment of 55.
            master.retailamt = orderMaster.goodsamt + orderMaster.deliveryfee;
            master.amt = orderMaster.goodsamt + orderMaster.deliveryfee;
            master.payment = master.amt;
            master.memo = orderMaster.remark;
            master.mallbill = orderMaster.billno;
            master.vipid = orderMaster.vipid;
            master.vipno = orderMaster.vipno;
            master.vipname = orderMaster.vipname;
            return master;
        }

        /// <summary>
        /// Exact bill-number match among completed bills of the current shop only.
        /// </summary>
        public Models.DBModels.t_sale_master_Model GetSaleMasterByBillNo(string billno)
        {
            string sql = string.Format("select * From t_sale_master where sid = {0} and billno = '{1}' and status = 1 ", CommBusiness.GetSID(), SqlText(billno));
            return DbHelper.ExecuteObject<Models.DBModels.t_sale_master_Model>(sql);
        }

        /// <summary>
        /// 适用于正常用餐模式
        /// 获取桌号
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="today"></param>
        /// <returns></returns>
        public static int GetMaxTableNo(Int64 sid, DateTime today)
        {
            int maxTableno = 0;

            try
            {
                // Rows from other dates, other sale types, or with a tableno that is not a
                // positive number are left out; rows come newest createtime first, and execSqlInt
                // turns the result into one int.
                string sql = "select ifnull(tableno*1,0) from t_sale_master where saletype = 1 and sid = " + sid + " and date(createtime) = '" + today.ToString("yyyy-MM-dd") + "' and ifnull(tableno*1,0) > 0  order by createtime desc";
                maxTableno = SeviceLayer.DbService.DbHelper.execSqlInt(sql);
            }
            catch (Exception ex)
            {
                // On a query failure the error is logged and the base stays 0, so the candidate
                // starts from 1.
                SeviceLayer.Log4NetService.NotesToFile("GetMaxTableNo异常:" + ex.Message);
            }

            int maxTableno_new_1 = maxTableno + 1;

            if (!string.IsNullOrWhiteSpace(CommBusiness.systemParam.TableNoFilterString.Trim()))
            {
                string[] filterString = CommBusiness.systemParam.TableNoFilterString.Trim().Split(',');
                foreach (string str in filterString)
                {
                    string strNew = str.Trim();

                    // While the candidate's digits contain a filter token, the candidate goes up
                    // by one; tokens are checked once each, in list order. The length check skips
                    // empty tokens (from ",," or a trailing comma), because IndexOf("") is always
                    // 0 and would loop forever.
                    while (strNew.Length > 0 && maxTableno_new_1.ToString().IndexOf(strNew) >= 0)
                    {
                        maxTableno_new_1++;
                    }
                }
            }

            // These parses sit outside the try, so a non-numeric TableNoStart or TableNoEnd throws
            // to the caller.
            int minTableno = int.Parse(CommBusiness.systemParam.TableNoStart);
            int maxTableno_Setting = int.Parse(CommBusiness.systemParam.TableNoEnd);

            // Going past the end wraps to the start. For example, with range 1..99 a candidate of
            // 100 returns 1, and a candidate below the start is raised to the start.
            if (maxTableno_new_1 > maxTableno_Setting)
            { return int.Parse(CommBusiness.systemParam.TableNoStart); }
            else if (maxTableno_new_1 < minTableno)
            {
                return (minTableno);
            }
            else
            {
                return (maxTableno_new_1);
            }
        }

        /// <summary>
        /// Same status-2 count as GetGDCount, limited to bills whose cashid equals the logged-in
        /// user's id.
        /// </summary>
        public int GetLoginUserGDCount()
        {
            string sql = string.Format("select Count(*) from t_sale_master where sid={0} and cashid = '{1}' and status=2 "
                                        , CommBusiness.systemParam.sid, CommBusiness.GetLoginUserId());
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                return Convert.ToInt32(scalar);
            }
            return 0;
        }
        /// <summary>
        /// 从后台获取退货单信息
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public Models.DBModels.BusunessResult GetRefundMasterFromServer(String billno = "")
        {
            Boolean downsuccess = false;
            String message = "";
            List<Models.DBModels.t_sale_master_Model> list = new List<Models.DBModels.t_sale_master_Model>();

            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("billno", billno);
                String url = Constants.SERVER_URL + "/sale/saleReturnPro.do";
                String result = ClientSynBusiness.ZMHttpRequest(url, keyValues, 0);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(robj))
                    {
                        downsuccess = true;
                        if (robj["data"] != null && !string.IsNullOrWhiteSpace(robj["data"].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<List<Models.DBModels.t_sale_master_Model>>(robj["data"].ToString());
                        }
                    }
                    else
                    {
                        message = robj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return new Models.DBModels.BusunessResult(downsuccess, message, list);
        }

        public Models.DBModels.t_sale_master_Model GetLastedSaleMaster()
        {
            // billflag != 1 keeps bills that are not returned and partly returned ones, and drops
            // fully returned bills.
            string sql = string.Format("select * From t_sale_master where spid = {0} and sid = {1} and status = 1 and billflag != 1 order by createtime desc limit 1 ", CommBusiness.GetSPID(), CommBusiness.GetSID());
            return SeviceLayer.DbService.DbHelper.ExecuteObject<Models.DBModels.t_sale_master_Model>(sql);
        }

        /// <summary>
        /// 通过商品删除销售单信息
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="productid"></param>
        /// <returns></returns>
        public int GetDeleteSaleByProductCount(DateTime starttime, DateTime endtime, string productid)
        {
            string sql = string.Format("select count(1) From t_sale_master master where master.spid = {0} and master.sid = {1} and  master.status > 0  and master.billdate>= '{2}' and master.billdate<= '{3}'  " +
                                        " and exists(select 1 from t_sale_detail detail where master.spid = detail.spid and master.sid = detail.sid and master.saleid = detail.saleid and detail.productid = '{4}')"
                                     , CommBusiness.GetSPID(), CommBusiness.GetSID(), starttime.ToString("yyyy-MM-dd 00:00:00"), endtime.ToString("yyyy-MM-dd 23:59:59"), SqlText(productid));
            object scalar = DbHelper.ExecuteScalar(sql);
            if (scalar != null)
            {
                return Convert.ToInt32(scalar);
            }
            return 0;
        }
        public System.Data.DataTable GetDeleteSaleByProductData(DateTime starttime, DateTime endtime, string productid)
        {
            // Same selection as GetDeleteSaleByProductCount. deailcount is the bill's total number
            // of detail lines, and the column named roundamt is the sum of rramt over that
            // product's lines, not the master's roundamt column.
            string sql = string.Format("select saleid, retailamt, amt,  " +
                                        " ifnull((select count(1) from t_sale_detail t where master.spid = t.spid and master.sid = t.sid and master.saleid = t.saleid),0) as deailcount,  " +
                                        " ifnull((select sum(rramt) from t_sale_detail t where master.spid = t.spid and master.sid = t.sid and master.saleid = t.saleid and t.productid = '{4}'),0) as roundamt " +
                                        " From t_sale_master master where master.spid = {0} and master.sid = {1} and  master.status > 0  and master.billdate>= '{2}' and master.billdate<= '{3}'  " +
                                        " and exists(select 1 from t_sale_detail detail where master.spid = detail.spid and master.sid = detail.sid and master.saleid = detail.saleid and detail.productid = '{4}')"
                                     , CommBusiness.GetSPID(), CommBusiness.GetSID(), starttime.ToString("yyyy-MM-dd 00:00:00"), endtime.ToString("yyyy-MM-dd 23:59:59"), SqlText(productid));
            return DbHelper.ExecuteDataTable(sql);
        }

        public bool DeleteSale(string saleid)
        {
            // Three statements in one string remove the master, detail and payway rows that share
            // this saleid within the current shop.
            string sql =string.Format("delete from t_sale_master where spid = {0} and sid = {1} and saleid = '{2}'; delete from t_sale_detail where spid = {0} and sid = {1} and saleid = '{2}'; delete from t_sale_payway where spid = {0} and sid = {1} and saleid = '{2}'; "
                                            ,CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(saleid));
            return DbHelper.ExecuteSql(sql);
        }

        public bool UpdateMasterByDeleteSaleByProduct(string saleid, decimal rramt)
        {
            // Subtracts the same amount from retailamt, amt and payment. For example, amt 30 with
            // rramt 8 becomes 22. Detail and payway rows are not changed here.
            string sql = string.Format("update t_sale_master set retailamt = retailamt - {3},amt = amt - {3},payment = payment - {3}  where spid = {0} and sid = {1} and saleid = '{2}'; "
                                            , CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlText(saleid), rramt);
            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// Asks the server to delete sale lines for a product over whole days (from 00:00:00 to
        /// 23:59:59) and returns only a success flag and message, with no data list.
        /// </summary>
        public Models.DBModels.BusunessResult DeleteServerSaleByProductData(DateTime starttime, DateTime endtime, string productid)
        {
            Boolean downsuccess = false;
            String message = "";
            try
            {
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                keyValues.Add("dts", starttime.ToString("yyyy-MM-dd 00:00:00"));
                keyValues.Add("dte", endtime.ToString("yyyy-MM-dd 23:59:59"));
                keyValues.Add("productid", productid);
                String url = Constants.SERVER_URL + "/saleproduct/delSalePro.do";
                String result = ClientSynBusiness.ZMHttpRequest(url, keyValues, 0);
                if (!String.IsNullOrWhiteSpace(result))
                {
                    JObject robj = (JObject)JsonConvert.DeserializeObject(result, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(robj))
                    {
                        downsuccess = true;
                    }
                    else
                    {
                        message = robj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return new Models.DBModels.BusunessResult(downsuccess, message);
        }

        //插入交易监控数据
        public Models.DBModels.t_sale_monitor_master_Model InsertMonitorMaster(Models.DBModels.t_sale_master_Model master, EnumMonitroType monitorType)
        {
            // Builds and stores a t_sale_monitor_master row from the bill's identity and amount,
            // tagged with the monitor type as an int. The cashier fields come from the logged-in
            // user, not from master.cashid. The model is returned even when ExecuteSql reports
            // failure; null is returned only when an exception is thrown, which is logged.
            try
            {
                Models.DBModels.t_sale_monitor_master_Model monitorModel = new Models.DBModels.t_sale_monitor_master_Model();
                monitorModel.spid = master.spid;
                monitorModel.sid = master.sid;
                monitorModel.monitorid = CommBusiness.GetVarcharPrimaryID();
                monitorModel.saleid = master.saleid;
                monitorModel.billno = master.billno;
                monitorModel.billdate = master.billdate;
                monitorModel.cashid = CommBusiness.systemParam.SysUserModel.userid == null ? "" : CommBusiness.systemParam.SysUserModel.userid.ToString();
                monitorModel.cashname = CommBusiness.systemParam.SysUserModel.name;
                monitorModel.opertype = (int)monitorType;
                monitorModel.amt = master.amt;
                monitorModel.upflag = 0;

                monitorModel.createtime = CommBusiness.GetDateTimeNow();
                monitorModel.updatetime = CommBusiness.GetDateTimeNow();
                monitorModel.machno = CommBusiness.GetMachNo();

                string SaveSql = "insert into  t_sale_monitor_master (spid,sid,monitorid,saleid ,billno ,billdate ,cashid ,cashname,opertype,amt,upflag,createtime,updatetime,machno) values (@spid,@sid,@monitorid,@saleid ,@billno ,@billdate ,@cashid ,@cashname,@opertype,@amt,@upflag,@createtime,@updatetime,@machno)";
                System.Data.SQLite.SQLiteParameter[] parameters = {
					new System.Data.SQLite.SQLiteParameter("@spid", monitorModel.spid),
					new System.Data.SQLite.SQLiteParameter("@sid", monitorModel.sid),
					new System.Data.SQLite.SQLiteParameter("@monitorid", monitorModel.monitorid),
					new System.Data.SQLite.SQLiteParameter("@saleid", monitorModel.saleid),
					new System.Data.SQLite.SQLiteParameter("@billno", monitorModel.billno),
					new System.Data.SQLite.SQLiteParameter("@billdate", monitorModel.billdate),
					new System.Data.SQLite.SQLiteParameter("@cashid", monitorModel.cashid),
					new System.Data.SQLite.SQLiteParameter("@cashname", monitorModel.cashname),
					new System.Data.SQLite.SQLiteParameter("@opertype", monitorModel.opertype),
					new System.Data.SQLite.SQLiteParameter("@amt", monitorModel.amt),
					new System.Data.SQLite.SQLiteParameter("@upflag", monitorModel.upflag),
					new System.Data.SQLite.SQLiteParameter("@createtime", monitorModel.createtime),
					new System.Data.SQLite.SQLiteParameter("@updatetime", monitorModel.updatetime),
                    new System.Data.SQLite.SQLiteParameter("@machno", monitorModel.machno)
					};
                DbHelper.ExecuteSql(SaveSql, parameters);
                return monitorModel;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertMonitorMaster异常" + ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Returns up to 100 monitor rows of the current shop with upflag 0; UpdateMonitorUpflag
        /// sets them to 1 by id afterwards.
        /// </summary>
        public List<Models.DBModels.t_sale_monitor_master_Model> GetUploadMonitor()
        {
            List<Models.DBModels.t_sale_monitor_master_Model> list = new List<Models.DBModels.t_sale_monitor_master_Model>();
            string sql = string.Format("select * from t_sale_monitor_master where spid = {0} and sid = {1} and upflag = 0 limit 100 ", CommBusiness.GetSPID(), CommBusiness.GetSID());
            list = SeviceLayer.DbService.DbHelper.ExecuteList<Models.DBModels.t_sale_monitor_master_Model>(sql);

            return list;
        }

        public void UpdateMonitorUpflag(string list)
        {
            // Restricted to the current shop as well as to the ids, so ids from another spid/sid
            // are not changed.
            string sql = string.Format("update t_sale_monitor_master set upflag = 1 where spid = {0} and sid = {1} and id in ({2}) "
                                    , CommBusiness.GetSPID(), CommBusiness.GetSID(), IdList(list));
            DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, for
            // example a'b becomes a''b. Null stays null, which string concatenation and
            // string.Format then render as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 将以逗号分隔的id整理为数字列表
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private static string IdList(string list)
        {
            // Splits on commas, trims each piece and keeps only those that parse as long. For
            // example, "3, x,7," becomes "3,7", and null or a string with no numbers gives an
            // empty string.
            List<string> ids = new List<string>();
            if (list != null)
            {
                foreach (string item in list.Split(','))
                {
                    long id;
                    if (long.TryParse(item.Trim(), out id))
                    {
                        ids.Add(id.ToString());
                    }
                }
            }
            return string.Join(",", ids.ToArray());
        }
    }
}
