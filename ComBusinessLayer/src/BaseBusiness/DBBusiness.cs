/*
 * Gives the rest of the program one static entry point to a local SQLite store: it holds shared
 * business-object instances and runs parameter, print-setup, data-clearing and bank queries
 * through SeviceLayer.DbService.DbHelper. Most settings are rows of t_bi_parameter keyed by code,
 * type and sid; the string and integer getters read one value with ExecuteScalar and turn a
 * missing or blank result into a fallback. Each matching Refresh or Update method first counts the
 * rows, then either inserts a new row with bound parameters or rewrites the value in place. Store
 * and chain ids come from CommBusiness.systemParam or CommBusiness.GetSID/GetSPID, so those must
 * be set before any of these calls. Print-setup methods catch exceptions, log them through
 * Log4NetService and return empty or partial results instead of throwing.
 */
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using ComBusinessLayer.IBaseBusiness;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Static holder with no per-instance state. The business objects below are created once, when
    /// the type is first touched, and every caller shares the same instances. The parameter methods
    /// share one pattern: a count query decides between an insert with bound SQLite parameters and
    /// an update whose text is built from escaped strings.
    /// </summary>
    public static class DBBusiness
    {
        //商品数据接口
        public static ProductDBBusiness ProductBusiness = new ProductDBBusiness();
        //用户数据接口
        public static SysUserBusiness UserBusiness = new SysUserBusiness();
        //更新数据接口
        public static MasterDBBusiness MasterDBBusiness = new MasterDBBusiness();
        /// <summary>
        /// Shared instance created at type initialisation; callers reach it through this field
        /// rather than constructing their own.
        /// </summary>
        public static DetailBusiness DetailBusiness = new DetailBusiness();
        /// <summary>
        /// Shared stock business object, created once when DBBusiness is first used.
        /// </summary>
        public static StockBusiness StockBusiness = new StockBusiness();
        /// <summary>
        /// Shared parameter business object, created once when DBBusiness is first used.
        /// </summary>
        public static ParamBusiness ParamBusiness = new ParamBusiness();
        /// <summary>
        /// Typed as the interface, so callers see only IUpdateDataBusiness members even though the
        /// concrete UpdateDataBusiness is created here.
        /// </summary>
        public static IUpdateDataBusiness UpdateDataBusiness = new UpdateDataBusiness();
        /// <summary>
        /// Exposed through IStoreBusiness, so callers see only that interface's members.
        /// </summary>
        public static IStoreBusiness StoreBusiness = new StoreBusiness();
        /// <summary>
        /// 交接班数据接口
        /// </summary>
        public static ITurnWorkBusiness TurnWorkBusiness = new TurnWorkBusiness();
        /// <summary>
        /// Lower-case field name kept as is; callers reference it as DBBusiness.memberBusiness, so
        /// renaming it breaks every call site.
        /// </summary>
        public static IMemberBusiness memberBusiness = new MemberBusiness();

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal without
            // ending it early. For example, O'Neil becomes O''Neil. A null input is passed back as
            // null, and string concatenation then renders it as an empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取参数表中的相应参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static t_bi_parameter_Model GetParameter(int sid, string code)
        {
            // sid is an int and needs no quoting. code is escaped and wrapped in quotes, so the
            // lookup matches the exact code text for that store.
            string strSql = $"select * From t_bi_parameter where sid={sid} and code='{EscapeSqlText(code)}'";
            // ExecuteObject maps the query result onto a t_bi_parameter_Model. select * keeps
            // every column of the row available to the caller.
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_parameter_Model>(strSql);
        }
        /// <summary>
        /// 获取参数表中的相应参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="code"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static t_bi_parameter_Model GetParameter(int sid, string code, string type)
        {
            // Same lookup as the two-argument overload, narrowed further by type. code and type
            // are both escaped before being placed in quotes.
            string strSql = string.Format("select * From t_bi_parameter where sid={0} and code='{1}' and type = '{2}'", sid, EscapeSqlText(code), EscapeSqlText(type));
            // Returns whatever ExecuteObject produces for the narrowed query. Callers handle the
            // case where no row matches code, type and sid.
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_parameter_Model>(strSql);
        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="NGBar"></param>
        /// <param name="Paramtype"></param>
        public static void RefreshNGBarParameter(int NGBar, string Paramtype)
        {
            // The count filters on sid, code and type, but not spid. It only decides between the
            // insert and update branches below.
            string sql = "select count(*) from t_bi_parameter where sid= " + CommBusiness.systemParam.sid
                + " and code='NGBarParame' and type='" + EscapeSqlText(Paramtype)
                + "'";
            // ExecuteScalar returns the single count value as an object, so it is checked for null
            // and blank text before being converted.
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A null, blank or zero count takes the insert branch. For example, a count of 0
            // inserts a new NGBarParame row, while a count of 1 or more updates the existing
            // value.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                // The insert binds every value as a SQLite parameter, so Paramtype is passed raw
                // here and is not escaped. NGBar is stored as its decimal text, for example 12
                // becomes "12".
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","NGBarParame"),
                    new SQLiteParameter("@value",NGBar.ToString()),
                    new SQLiteParameter("@type",Paramtype)};
                // Creates the row with both sid and spid taken from CommBusiness.systemParam. The
                // update branch later matches on both of these columns.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // The update matches on code, type, sid and spid. Paramtype is escaped because it
                // is concatenated straight into the SQL text.
                string strSql = @"update t_bi_parameter set value='" + NGBar.ToString()
                                + "' where code='NGBarParame' and type='" + EscapeSqlText(Paramtype)
                                + "' and sid=" + CommBusiness.systemParam.sid
                                + " and spid=" + CommBusiness.systemParam.spid;
                // Runs the update without parameters. The whole statement is already plain text at
                // this point.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 更新参数表IsFuzzyQuery
        /// </summary>
        /// <param name="FuzzyQuery"></param>
        /// <param name="Paramtype"></param>
        public static void RefreshFuzzyQueryParameter(bool FuzzyQuery, string Paramtype)
        {
            // Counts FuzzyQueryParame rows for this store and type, to choose between inserting a
            // new row and updating the existing one.
            string sql = "select count(*) from t_bi_parameter where sid= " + CommBusiness.systemParam.sid
                + " and code='FuzzyQueryParame' and type='" + EscapeSqlText(Paramtype)
                + "'";
            // The count comes back as an object and is validated the same way as in
            // RefreshNGBarParameter.
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A null, blank or zero count leads to an insert; any positive count leads to an
            // update.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                // bool.ToString() gives "True" or "False", so the stored value is that text, not 1
                // or 0.
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","FuzzyQueryParame"),
                    new SQLiteParameter("@value",FuzzyQuery.ToString()),
                    new SQLiteParameter("@type",Paramtype)};
                // Inserts the new FuzzyQueryParame row with the current sid and spid.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Writes "True" or "False" into the existing row, matched by code, escaped type,
                // sid and spid.
                string strSql = @"update t_bi_parameter set value='" + FuzzyQuery.ToString()
                                + "' where code='FuzzyQueryParame' and type='" + EscapeSqlText(Paramtype)
                                + "' and sid=" + CommBusiness.systemParam.sid
                                + " and spid=" + CommBusiness.systemParam.spid;
                // Executes the concatenated update statement.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="Paramtype"></param>
        /// <returns></returns>
        public static bool GetFuzzyQueryParameter(string Paramtype)
        {
            // Does not query t_bi_parameter. The result comes only from the in-memory
            // CommBusiness.systemParam.FuzzyQueryParaNew, which must equal the text "1" exactly.
            if (CommBusiness.systemParam.FuzzyQueryParaNew == "1")
            {
                // Only the exact text "1" turns fuzzy query on.
                return true;
            }
            else
            {
                // Any other value, including "True", "0", an empty string or null, turns it off.
                return false;
            }


        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="Paramtype"></param>
        /// <returns></returns>
        public static int GetNGBarParameter(string Paramtype)
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='NGBarParame' and type='" + EscapeSqlText(Paramtype)
                               + "' and sid=" + CommBusiness.systemParam.sid
                               + " and spid=" + CommBusiness.systemParam.spid;
            // Reads the stored NGBarParame text for this type, sid and spid as a single scalar.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A missing row (null) or a blank value both mean "not configured".
            if (obj == null || (obj != null && string.IsNullOrWhiteSpace(obj.ToString())))
            {
                // -1 is the sentinel for "no usable NGBar setting".
                return -1;
            }
            //判断是否是整数
            int iResult = 0;
            // TryParse leaves iResult at 0 when the text is not an integer. For example, "abc" and
            // "3.5" both end up as 0.
            Int32.TryParse(obj.ToString(), out iResult);
            // Zero covers both a parse failure and a stored "0", so the two cases cannot be told
            // apart.
            if (iResult == 0)
            {
                // Unparsable text and an explicit 0 both come back as -1.
                return -1;
            }
            else
            {
                // Any other integer is returned as parsed. For example, "12" gives 12 and "-5"
                // gives -5.
                return iResult;
            }

        }


        #region 前台相关参数
        /// <summary>
        /// 读取全局变量里面，关于会员卡支付是否需要密码参数
        /// </summary>
        /// <returns></returns>
        public static string GetmemoryParameter()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='PayPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads the PayPrintflag value stored under type MemoryParam for the current sid only;
            // spid is not part of the filter.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // The value is returned unchanged, without trimming, as long as it holds at least one
            // non-whitespace character.
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                // For example, a stored value of "1" is returned as "1".
                return obj.ToString();
            }
            // An empty string stands for both a missing row and a blank value.
            return "";

        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="PayPrintflag"></param>
        public static void RefreshNGBarParameter(string PayPrintflag)
        {
            // This overload shares its name with the NGBar updater but writes
            // PayPrintflag/MemoryParam. The count filters on sid only.
            string sql = "select count(*) from t_bi_parameter where code='PayPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            // Count result used only to choose between the insert and update branches.
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A null, blank or zero count inserts; otherwise the existing row is updated.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                // Bound parameters carry PayPrintflag unchanged. type is fixed to MemoryParam so
                // GetmemoryParameter can find the row.
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","PayPrintflag"),
                    new SQLiteParameter("@value",PayPrintflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the new PayPrintflag row with the current sid and spid.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // The update matches on code, type and sid, not spid. Every
                // PayPrintflag/MemoryParam row of this store gets the escaped value.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(PayPrintflag)
                                + "' where code='PayPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;
                                
                // Executes the concatenated update statement.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }



        /// <summary>
        /// 读取全局变量里面，关于
        ///     BShopApplyPrintflag	店订货单打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillShopApplyParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BShopApplyPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads the BShopApplyPrintflag value for the current sid. It follows the same
            // blank-to-empty rule as GetmemoryParameter.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // Whitespace-only or missing values fall through to the empty-string return.
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string means no print name has been saved for this bill type.
            return "";

        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillShopApplyParam(string Printflag)
        {
            // Counts BShopApplyPrintflag rows for this sid, to choose between insert and update.
            string sql = "select count(*) from t_bi_parameter where code='BShopApplyPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A zero, null or blank count inserts a new row; any other count updates the existing
            // one.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                // The insert stores Printflag through bound parameters, so it is not escaped here.
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BShopApplyPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Creates the row that GetBillShopApplyParam later reads.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // The update escapes Printflag because it is spliced into quoted SQL. It matches
                // on code, type and sid.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BShopApplyPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                // Executes the concatenated update statement.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }


        /// <summary>
        /// 读取全局变量里面，关于
        ///     BShopAllotPrintflag	店配货打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillShopAllotParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BShopAllotPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads BShopAllotPrintflag for the current sid. The value comes back as-is unless it
            // is missing or blank.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string when there is no row or the value is blank.
            return "";


        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillShopAllotParam(string Printflag)
        {
            // Count query deciding whether RefreshBillShopAllotParam inserts or updates.
            string sql = "select count(*) from t_bi_parameter where code='BShopAllotPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A null, blank or zero count inserts; otherwise the existing row is updated.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BShopAllotPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the BShopAllotPrintflag row with the current sid and spid.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Rewrites the value of every BShopAllotPrintflag/MemoryParam row for this sid.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BShopAllotPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 读取全局变量里面，关于
        ///     BKCPreCheckPrintflag	库存预盘打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillKCPreCheckParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BKCPreCheckPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads BKCPreCheckPrintflag for the current sid.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string when there is no row or the value is blank.
            return "";


        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillKCPreCheckParam(string Printflag)
        {
            // Count query for BKCPreCheckPrintflag, scoped by sid only.
            string sql = "select count(*) from t_bi_parameter where code='BKCPreCheckPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // Chooses insert when no row exists, and update otherwise.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BKCPreCheckPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the BKCPreCheckPrintflag row with sid, spid and type MemoryParam.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // The update matches on code, type and sid; Printflag is escaped before it is
                // embedded.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BKCPreCheckPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 读取全局变量里面，关于
        ///     BKCModifyPrintflag	库存调价打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillKCModifyParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BKCModifyPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads BKCModifyPrintflag for the current sid.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string when there is no row or the value is blank.
            return "";

        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillKCModifyParam(string Printflag)
        {
            // Count query for BKCModifyPrintflag, scoped by sid only.
            string sql = "select count(*) from t_bi_parameter where code='BKCModifyPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // Insert when the count is null, blank or zero; update otherwise.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BKCModifyPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the BKCModifyPrintflag row.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Updates the BKCModifyPrintflag value for this sid with escaped text.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BKCModifyPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 读取全局变量里面，关于
        ///     BStockInPrintflag	入库单打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillStockInParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BStockInPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads BStockInPrintflag for the current sid.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string when there is no row or the value is blank.
            return "";

        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillStockInParam(string Printflag)
        {
            // Count query for BStockInPrintflag, scoped by sid only.
            string sql = "select count(*) from t_bi_parameter where code='BStockInPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // Insert when no row exists; update otherwise.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BStockInPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the BStockInPrintflag row.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Updates the BStockInPrintflag value for this sid with escaped text.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BStockInPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 读取全局变量里面，关于
        ///     BKCAdjustPrintflag	库存调价打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillKCAdjustParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BKCAdjustPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads BKCAdjustPrintflag for the current sid. This code is separate from
            // BKCModifyPrintflag, so the two values are stored independently.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string when there is no row or the value is blank.
            return "";

        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillKCAdjustParam(string Printflag)
        {
            // Count query for BKCAdjustPrintflag, scoped by sid only.
            string sql = "select count(*) from t_bi_parameter where code='BKCAdjustPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // Insert when no row exists; update otherwise.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BKCAdjustPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the BKCAdjustPrintflag row.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Updates the BKCAdjustPrintflag value for this sid with escaped text.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BKCAdjustPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 读取全局变量里面，关于
        ///     BMPPrintflag	打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillMPParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BMPPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads BMPPrintflag for the current sid.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string when there is no row or the value is blank.
            return "";

        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillMPParam(string Printflag)
        {
            // Count query for BMPPrintflag, scoped by sid only.
            string sql = "select count(*) from t_bi_parameter where code='BMPPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // Insert when no row exists; update otherwise.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BMPPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the BMPPrintflag row.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Updates the BMPPrintflag value for this sid with escaped text.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BMPPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 读取全局变量里面，关于
        ///     BPFSellPrintflag	批发开单打印名称
        /// </summary>
        /// <returns></returns>
        public static string GetBillPFSellParam()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='BPFSellPrintflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // Reads BPFSellPrintflag for the current sid.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string when there is no row or the value is blank.
            return "";

        }
        /// <summary>
        /// 更新参数表
        /// </summary>
        /// <param name="Printflag"></param>
        public static void RefreshBillPFSellParam(string Printflag)
        {
            // Count query for BPFSellPrintflag, scoped by sid only.
            string sql = "select count(*) from t_bi_parameter where code='BPFSellPrintflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // Insert when no row exists; update otherwise.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","BPFSellPrintflag"),
                    new SQLiteParameter("@value",Printflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the BPFSellPrintflag row.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Updates the BPFSellPrintflag value for this sid with escaped text.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(Printflag)
                                + "' where code='BPFSellPrintflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// Reads the ERAtypeidflag value stored under MemoryParam for the current sid. Returns it
        /// unchanged, or an empty string when the row is missing or blank;
        /// RefreshERAtypeidParameter writes the same row.
        /// </summary>
        public static string GetmemoryERAtypeidParameter()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='ERAtypeidflag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            return "";

        }
        /// <summary>
        /// Saves ERAtypeidflag with the same count, then insert or update, pattern as the
        /// print-name setters. Call it before GetmemoryERAtypeidParameter if a fresh value is
        /// needed.
        /// </summary>
        public static void RefreshERAtypeidParameter(string ERAtypeidflag)
        {
            string sql = "select count(*) from t_bi_parameter where code='ERAtypeidflag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A null, blank or zero count inserts a new row; otherwise the existing row is
            // updated.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","ERAtypeidflag"),
                    new SQLiteParameter("@value",ERAtypeidflag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the ERAtypeidflag row with the current sid and spid.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Updates the ERAtypeidflag value for this sid, escaping the text first.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(ERAtypeidflag)
                                + "' where code='ERAtypeidflag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 清除营业数据
        /// </summary>
        public static void DeleteSalesData(bool delAll = false)
        {

            // Fetches this store's stored clear-all cutoff time as text. It is used only when
            // delAll is true and the text is not blank.
            string saleDateTime = CommBusiness.GetClearAllTime(CommBusiness.GetSID());
            // Unless the caller asks for delAll and a cutoff exists, the cutoff becomes the
            // current moment.
            if (string.IsNullOrWhiteSpace(saleDateTime) || !delAll)
            {
                // This format is compared as text against createtime, so the comparison orders
                // correctly only when stored times use the same zero-padded yyyy-MM-dd HH:mm:ss
                // layout. For example, "2023-05-01 08:00:00" sorts before "2023-05-01 10:00:00".
                saleDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // Placeholders: {0} is the sid, {1} is the flag code and {2} is the cutoff. Detail
            // rows go before t_sale_jkd because the subquery needs the parent rows to still exist.
            // BillNoCounter is reset for this sid, while the flag code row is reset across every
            // sid.
            string strSql = string.Format("delete from t_halfdraw_flow where sid={0} and createtime <= '{2}'; " +
                                           "delete from t_sale_master where sid={0} and createtime <= '{2}'; " +
                                           "delete from t_sale_jkd_detail where sid={0} and flowid in (select flowid from t_sale_jkd where sid={0} and createtime <= '{2}'); " +
                                           "delete from t_sale_jkd where sid={0} and createtime <= '{2}'; " +
                                           "update t_bi_parameter set value = '0' where sid={0} and code = 'BillNoCounter'; " +
                                           "update t_bi_parameter set value = '0' where code = '{1}'; ", CommBusiness.GetSID(), Constants.RabbitDelSaleDataFlag, saleDateTime);
            // Sends all statements as one batch string. Whether they run as one transaction
            // depends on ExecuteSql.
            SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            // Logs the cutoff that was applied, so the log shows which rows were removed.
            SeviceLayer.Log4NetService.NotesToFile("前台清除营业数据" + saleDateTime.ToString());
        }
        /// <summary>
        /// 清除会员业务数据
        /// </summary>
        public static void DeleteVipData(bool delAll = false)
        {

            // Same cutoff rule as DeleteSalesData: the stored clear-all time is used only when
            // delAll is true.
            string saleDateTime = CommBusiness.GetClearAllTime(CommBusiness.GetSID());
            if (string.IsNullOrWhiteSpace(saleDateTime) || !delAll)
            {
                // Falls back to the current time, so rows created up to now are removed.
                saleDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
            // Clears both member detail tables for this sid up to the cutoff, then resets the
            // member-data flag parameter, which is not restricted by sid.
            string strSql = string.Format("delete from t_vip_money_detail_pc where sid={0} and createtime <= '{2}'; " +
                                           "delete from t_vip_cardnum_detail where sid={0} and createtime <= '{2}'; " +
                                           "update t_bi_parameter set value = '0' where code = '{1}'; ", CommBusiness.GetSID(), Constants.RabbitDelVIPDataFlag, saleDateTime);
            // Runs the semicolon-separated batch in a single ExecuteSql call.
            SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            // Records the applied cutoff in the log.
            SeviceLayer.Log4NetService.NotesToFile("前台清除会员业务数据" + saleDateTime.ToString());
        }
        /// <summary>
        /// 获取打印格式表中，报表的名称列表
        /// </summary>
        /// <param name="iRepType"></param>
        /// <param name="SID"></param>
        /// <returns></returns>
        public static List<ComboxItemModel> GetPrinRepNameList(int iRepType, int SID)
        {
            // The list is built before the query so a placeholder entry exists even if the query
            // fails.
            List<ComboxItemModel> ret = new List<ComboxItemModel>();
            // The default-format entry is always first. An empty or failed query therefore yields
            // a list of exactly one item.
            ret.Add(new ComboxItemModel("默认格式"));
            try
            {
                //查询
                string sql = "Select distinct(sRepName) from t_print_item_set where iRepType = " + iRepType
                        + " and sStoreid = " + SID;

                // ExecuteList maps each distinct name row onto PrnItemSet; only sRepName is read
                // afterwards.
                List<PrnItemSet> PrnItemSetList = SeviceLayer.DbService.DbHelper.ExecuteList<PrnItemSet>(sql);
                foreach (PrnItemSet item in PrnItemSetList)
                {
                    // Names are appended in the order ExecuteList returns them, after the default
                    // entry.
                    ret.Add(new ComboxItemModel(item.sRepName));
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the caller receives the list
                // collected so far.
                SeviceLayer.Log4NetService.NotesToFile("获取厨打单打印格式名称异常:" + ex.Message);
            }
            // Contains the default entry plus whatever names were read before any failure.
            return ret;
        }
        /// <summary>
        /// 获取标签打印配置
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static ObservableCollection<t_bi_print_info_Model> GetLabelPrintInfoList(long sid)
        {
            // Starts empty, so a failed query returns an empty collection rather than null.
            ObservableCollection<t_bi_print_info_Model> ret = new ObservableCollection<t_bi_print_info_Model>();

            // Selects PrintType 2 rows, the label-print setups, with no sid condition in the
            // query.
            string sql = "select * from t_bi_print_info where PrintType = 2 ";
            try
            {
                // Converts the List from ExecuteList into an ObservableCollection suitable for
                // data binding.
                ret = BaseSevice.ToObservableCollection(SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_print_info_Model>(sql));
            }
            catch (Exception ex)
            {
                // A failure leaves ret as the empty collection created above.
                SeviceLayer.Log4NetService.NotesToFile("GetPrintInfoList异常:" + ex.Message);
            }

            return ret;
        }
        /// <summary>
        /// Returns label-print setups (PrintType 2) for the given sid, with a NONE entry placed
        /// first so a selector can offer "no printer".
        /// </summary>
        public static ObservableCollection<t_bi_print_info_Model> GetLabelPrintInfoListAddNONE(long sid)
        {
            ObservableCollection<t_bi_print_info_Model> ret = new ObservableCollection<t_bi_print_info_Model>();

            // Unlike GetLabelPrintInfoList, this query also filters by sid.
            string sql = string.Format("select * from t_bi_print_info where PrintType = 2 and sid = {0}", sid);
            try
            {
                ret = BaseSevice.ToObservableCollection(SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_print_info_Model>(sql));
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("GetPrintInfoList异常:" + ex.Message);
            }
            // Placeholder entry with ID 0 and the name NONE. It is added even when the query
            // failed.
            t_bi_print_info_Model tm = new t_bi_print_info_Model();
            tm.Name = "NONE";
            tm.ID = 0;
            tm.sPrinterName = "NONE";
            // Inserted at index 0, so the placeholder is the first choice ahead of the rows read
            // from the table.
            ret.Insert(0, tm);
            // Holds at least one element, the NONE entry. For example, two stored label printers
            // give three items.
            return ret;
        }
        /// <summary>
        /// 获取打印配置
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static ObservableCollection<t_bi_print_info_Model> GetPrintInfoList(long sid)
        {
            // Empty collection returned when the query throws.
            ObservableCollection<t_bi_print_info_Model> ret = new ObservableCollection<t_bi_print_info_Model>();

            // Only receipt setups (PrintType 1) with status greater than 0; stopflag is not
            // checked here.
            string sql = "select * from t_bi_print_info where status > 0 and PrintType = 1 ";
            try
            {
                // Wraps the query result in an ObservableCollection.
                ret = BaseSevice.ToObservableCollection(SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_print_info_Model>(sql));
            }
            catch (Exception ex)
            {
                // The exception is logged; the caller gets the empty collection.
                SeviceLayer.Log4NetService.NotesToFile("GetPrintInfoList异常:" + ex.Message);
            }

            return ret;
        }
        /// <summary>
        /// Like GetPrintInfoList, but also drops any setup whose stopflag is non-zero. This
        /// collection is for printers that are both active and not stopped.
        /// </summary>
        public static ObservableCollection<t_bi_print_info_Model> GetValidPrintInfoList(long sid)
        {
            ObservableCollection<t_bi_print_info_Model> ret = new ObservableCollection<t_bi_print_info_Model>();

            // ifnull treats a missing stopflag as 0, so rows with NULL stopflag still count as
            // valid.
            string sql = "select * from t_bi_print_info where (status > 0) and (ifnull(stopflag,0) = 0) and (PrintType = 1) ";
            try
            {
                // Wraps the filtered rows in an ObservableCollection.
                ret = BaseSevice.ToObservableCollection(SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_print_info_Model>(sql));
            }
            catch (Exception ex)
            {
                // The exception is logged; the caller gets the empty collection.
                SeviceLayer.Log4NetService.NotesToFile("GetPrintInfoList异常:" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// 获取全部的厨打单或配送单，有NONE的格式
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static ObservableCollection<t_bi_print_info_Model> GetPrintInfoListAddNONE(long sid)
        {
            // Empty collection kept if the query fails, before the NONE entry is added.
            ObservableCollection<t_bi_print_info_Model> ret = new ObservableCollection<t_bi_print_info_Model>();

            // Filters on printway 1, status greater than 0, PrintType 1 and the given sid
            // together.
            string sql = string.Format("select * from t_bi_print_info where printway = 1 and status > 0 and PrintType = 1 and sid = {0}", sid);
            try
            {
                // Wraps the filtered rows in an ObservableCollection.
                ret = BaseSevice.ToObservableCollection(SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_print_info_Model>(sql));
            }
            catch (Exception ex)
            {
                // The exception is logged, and the method continues so the NONE entry is still
                // added.
                SeviceLayer.Log4NetService.NotesToFile("GetPrintInfoList异常:" + ex.Message);
            }
            // Placeholder with ID 0 and name NONE, matching the one built in
            // GetLabelPrintInfoListAddNONE.
            t_bi_print_info_Model tm = new t_bi_print_info_Model();
            tm.Name = "NONE";
            tm.ID = 0;
            tm.sPrinterName = "NONE";
            // The placeholder goes to the front, so index 0 is always NONE in the returned
            // collection.
            ret.Insert(0, tm);
            return ret;
        }

        /// <summary>
        /// 打印机打印产地配置
        /// </summary>
        public static void DelPrintTypeInfo(long sid)
        {
            // Failures are logged and not rethrown, so the caller is not told when the delete
            // fails.
            try
            {
                string strSql = "delete from  t_bi_print_product where sid != @sid ";
                SQLiteParameter[] parameters = {
                        new SQLiteParameter("@sid",-1)};
                // Binds @sid as a SQLite parameter before running the delete.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, parameters);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("DelPrintTypeInfo异常:" + ex.Message);
            }

        }
        /// <summary>
        /// 根据产地名称查找产地ID
        /// </summary>
        /// <param name="sProductType"></param>
        public static string GetTypeIDByName(string sProductType)
        {
            // The type name is escaped and quoted; the match is exact text equality on name.
            string sql = string.Format(" Select *  from t_bi_Type where name = '{0}'", EscapeSqlText(sProductType));
            // An empty string is returned when there is no match or the query fails.
            string sRet = "";
            List<t_bi_type_Model> ret = new List<t_bi_type_Model>();
            try
            {
                // Any exception leaves ret as the empty list created above.
                ret = SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_type_Model>(sql);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("GetTypeIDByName异常:" + ex.Message);
            }
            // Only the first matching row is used when several types share the same name.
            if (ret.Count > 0)
            {
                // For example, two rows named alike give the typeid of whichever row ExecuteList
                // returns first.
                sRet = ret[0].typeid;
            }

            // The typeid text, or an empty string.
            return sRet;
        }
        /// <summary>
        /// 打印机打印产地配置
        /// </summary>
        public static void InsertPrintTypeInfo(t_bi_print_product_Model model)
        {
            // Insert failures are logged and swallowed; the caller gets no error back.
            try
            {
                // Every value is bound as a parameter, so ProductName and the other fields are
                // stored without escaping.
                string strSql = @"insert into t_bi_print_product (sid,ProductName,printerid,itype,productid,ProductTypeID) 
                                        values (@SID,@ProductName,@PrinterID,@IType,@ProductID,@ProductTypeID)";
                SQLiteParameter[] parameters = {
                        new SQLiteParameter("@SID",model.SID),
                        new SQLiteParameter("@ProductName",model.ProductName),
                        new SQLiteParameter("@PrinterID",model.PrinterID),
                        new SQLiteParameter("@IType", model.IType),
                        new SQLiteParameter("@ProductID",model.ProductID),
                        new SQLiteParameter("@ProductTypeID",model.ProductTypeID)};
                // Adds one printer-to-type mapping row. Calling it twice with the same model adds
                // two rows unless the table enforces uniqueness.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, parameters);
            }
            catch (Exception ex)
            {
                // Logged with the method name so failed inserts can be traced.
                SeviceLayer.Log4NetService.NotesToFile("InsertPrintTypeInfo异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 打印机打印配置
        /// </summary>
        public static void InsertPrintInfo(t_bi_print_info_Model model)
        {
            // The caught exception is logged and not rethrown.
            try
            {
                // Column list and value list line up one to one. Adding a column means adding it
                // here, in the values list and in the parameter array below.
                string strSql = @"insert into t_bi_print_info (sid,name,printtitle,ip,port,cut,freecount,pagetype,printtype,printway,printertype,stopflag,updateid,status,pagecharnum,beeptimes,beeptimelen,chkstatus,statuscmd,printtimes,sPrnRepName,PrinterPortType,sPrinterName) 
                                        values (@SID,@Name,@PrintTitle,@IP,@Port,@Cut,@FreeCount,@PageType,@PrintType,@PrintWay,@PrinterType,@StopFlag,@UpdateID,@Status,@PageCharNum,@BeepTimes,@BeepTimeLen,@ChkStatus,@StatusCmd,@PrintTimes,@sPrnRepName,@PrinterPortType,@sPrinterName)";
                SQLiteParameter[] parameters = {
                        new SQLiteParameter("@SID",model.SID),
                        new SQLiteParameter("@Name",model.Name),
                        new SQLiteParameter("@PrintTitle",model.PrintTitle),
                        new SQLiteParameter("@IP", model.IP),
                        new SQLiteParameter("@Port",model.Port),
                        new SQLiteParameter("@Cut",model.Cut),
                        new SQLiteParameter("@FreeCount",model.FreeCount),
                        new SQLiteParameter("@PageType",model.PageType),
                        new SQLiteParameter("@PrintType",model.PrintType),
                        new SQLiteParameter("@PrintWay",model.PrintWay),
                        new SQLiteParameter("@PrinterType",model.PrinterType),
                        new SQLiteParameter("@StopFlag",model.StopFlag),
                        new SQLiteParameter("@UpdateID",model.UpdateID),
                        new SQLiteParameter("@Status",model.Status),
                        new SQLiteParameter("@PageCharNum", model.PageCharNum),
                        new SQLiteParameter("@BeepTimes",model.BeepTimes),
                        new SQLiteParameter("@BeepTimeLen",model.BeepTimeLen),
                        new SQLiteParameter("@ChkStatus",model.ChkStatus),
                        new SQLiteParameter("@StatusCmd",model.StatusCmd),
                        new SQLiteParameter("@PrintTimes",model.PrintTimes),
                        new SQLiteParameter("@sPrnRepName",model.sPrnRepName),
                        new SQLiteParameter("@PrinterPortType",model.PrinterPortType),
                        new SQLiteParameter("@sPrinterName",model.sPrinterName)};
                // Inserts without an id, so the row's key is not taken from model.ID.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, parameters);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("InsertPrintInfo异常:" + ex.Message);
            }
        }
        /// <summary>
        /// 打印机打印配置
        /// </summary>
        public static void EditPrintInfo(t_bi_print_info_Model model)
        {
            try
            {
                // SQLite's REPLACE deletes any row that conflicts on a unique key, such as id, and
                // then inserts this one. Columns not listed fall back to their defaults, and an id
                // with no existing row creates a new row.
                string strSql = @"replace into t_bi_print_info (id,sid,name,printtitle,ip,port,cut,freecount,pagetype,printtype,printway,printertype,stopflag,updateid,status,pagecharnum,beeptimes,beeptimelen,chkstatus,statuscmd,printtimes,sPrnRepName,PrinterPortType,sPrinterName) 
                                        values (@id,@SID,@Name,@PrintTitle,@IP,@Port,@Cut,@FreeCount,@PageType,@PrintType,@PrintWay,@PrinterType,@StopFlag,@UpdateID,@Status,@PageCharNum,@BeepTimes,@BeepTimeLen,@ChkStatus,@StatusCmd,@PrintTimes,@sPrnRepName,@PrinterPortType,@sPrinterName)";
                SQLiteParameter[] parameters = {
                        new SQLiteParameter("@id",model.ID),
                        new SQLiteParameter("@SID",model.SID),
                        new SQLiteParameter("@Name",model.Name),
                        new SQLiteParameter("@PrintTitle",model.PrintTitle),
                        new SQLiteParameter("@IP", model.IP),
                        new SQLiteParameter("@Port",model.Port),
                        new SQLiteParameter("@Cut",model.Cut),
                        new SQLiteParameter("@FreeCount",model.FreeCount),
                        new SQLiteParameter("@PageType",model.PageType),
                        new SQLiteParameter("@PrintType",model.PrintType),
                        new SQLiteParameter("@PrintWay",model.PrintWay),
                        new SQLiteParameter("@PrinterType",model.PrinterType),
                        new SQLiteParameter("@StopFlag",model.StopFlag),
                        new SQLiteParameter("@UpdateID",model.UpdateID),
                        new SQLiteParameter("@Status",model.Status),
                        new SQLiteParameter("@PageCharNum", model.PageCharNum),
                        new SQLiteParameter("@BeepTimes",model.BeepTimes),
                        new SQLiteParameter("@BeepTimeLen",model.BeepTimeLen),
                        new SQLiteParameter("@ChkStatus",model.ChkStatus),
                        new SQLiteParameter("@StatusCmd",model.StatusCmd),
                        new SQLiteParameter("@PrintTimes",model.PrintTimes),
                        new SQLiteParameter("@sPrnRepName",model.sPrnRepName),
                        new SQLiteParameter("@PrinterPortType",model.PrinterPortType),
                        new SQLiteParameter("@sPrinterName",model.sPrinterName)};
                // Writes the full printer setup in one statement; failures are logged under the
                // InsertPrintInfo label.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, parameters);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("InsertPrintInfo异常:" + ex.Message);
            }
        }
        /// <summary>
        /// 打印机打印配置
        /// </summary>
        public static void DelPrintInfo(t_bi_print_info_Model model)
        {
            try
            {
                // Deletes by id only, so model.ID is the one field of the model that matters here.
                string strSql = "delete from  t_bi_print_info where id = @id ";
                SQLiteParameter[] parameters = {
                        new SQLiteParameter("@id",model.ID)};
                // Runs the delete. An id that matches no row changes nothing.
                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, parameters);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("InsertPrintInfo异常:" + ex.Message);
            }
        }
        /// <summary>
        /// 获取一级分类及其打印配置
        /// </summary>
        /// <param name="sid"></param>
        /// <returns></returns>
        public static ObservableCollection<t_bi_print_product_Model> GetPrintProductList(long sid)
        {
            // Empty collection returned if the query throws, in which case the numbering loop does
            // nothing.
            ObservableCollection<t_bi_print_product_Model> ret = new ObservableCollection<t_bi_print_product_Model>();

            // The left join lists every active level-1 type whose spid equals the sid argument,
            // even when it has no print mapping. In that case the t_bi_print_product columns come
            // back null and ProductName holds the type name.
            string sql =
                string.Format(" Select a.name as ProductName,b.* from t_bi_type a left join " +
                                " t_bi_print_product b on a.typeid = b.ProductTypeID where a.level = 1 " +
                                " and a.status > 0 and a.spid = {0} ", sid);
            try
            {
                // Maps each joined row onto t_bi_print_product_Model and wraps the result for
                // binding.
                ret = BaseSevice.ToObservableCollection(SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_print_product_Model>(sql));
            }
            catch (Exception ex)
            {
                // The exception is logged and the empty collection flows on to the numbering loop.
                SeviceLayer.Log4NetService.NotesToFile("GetPrintProductList异常:" + ex.Message);
            }
            // SortNo is rewritten every time the list is loaded, so it reflects only the order of
            // this result.
            for (int i = 0; i < ret.Count; i++)
            {
                // 1-based position. For example, three rows get SortNo 1, 2 and 3.
                ret[i].SortNo = i + 1;
            }
            return ret;
        }

        /// <summary>
        /// Lists active top-level types (level 1, status greater than 0) whose spid equals the sid
        /// argument. It returns an empty collection when the query fails.
        /// </summary>
        public static ObservableCollection<t_bi_type_Model> GetProductTypeList(long sid)
        {
            ObservableCollection<t_bi_type_Model> ret = new ObservableCollection<t_bi_type_Model>();

            // The sid argument is compared against spid, not against a sid column.
            string strSql =
                string.Format("select * from t_bi_type where spid = {0} and status > 0 and level = 1 ", sid);
            try
            {
                // Wraps the query result in an ObservableCollection.
                ret = BaseSevice.ToObservableCollection(SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_type_Model>(strSql));
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("GetProductTypeList异常:" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// 在登录时，读取数据库中的各种打印模式
        /// </summary>
        public static void UpdateAllUserRep()
        {
            // Calls four PrnModelBusiness methods one after another. Nothing is returned here, and
            // any exception from them reaches the caller.
            PrnModelBusiness.GetCDDRepName();
            PrnModelBusiness.GetKTDRepName();
            PrnModelBusiness.GetJZDRepName();
            PrnModelBusiness.GetBQDRepName();
        }

        /// <summary>
        /// Reads LabelAutoStartFlag under MemoryParam for the current sid. Returns the stored text,
        /// or an empty string when the row is missing or blank.
        /// </summary>
        public static string GetLabelAutoStartFlag()
        {
            //获取数据
            string sql = "select value from t_bi_parameter where code='LabelAutoStartFlag' and type='MemoryParam'" + " and sid=" + CommBusiness.systemParam.sid;
            // The scalar comes back as an object and is converted to text only when it is
            // non-blank.
            object obj = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                return obj.ToString();
            }
            // An empty string means the flag has not been saved.
            return "";
        }

        /// <summary>
        /// Saves LabelAutoStartFlag with the count, then insert or update, pattern used by the
        /// other MemoryParam setters.
        /// </summary>
        public static void UpdateLabelAutoStartFlag(string sLabelAutoStartFlag)
        {
            // Counts LabelAutoStartFlag rows for this sid to choose the branch below.
            string sql = "select count(*) from t_bi_parameter where code='LabelAutoStartFlag' and type='MemoryParam'and sid= " + CommBusiness.systemParam.sid;
            object a = SeviceLayer.DbService.DbHelper.ExecuteScalar(sql);
            // A null, blank or zero count inserts; otherwise the existing row is updated.
            if (a == null || (a != null && string.IsNullOrWhiteSpace(a.ToString()) || (a != null && Convert.ToInt32(a) == 0)))
            {
                //新增数据
                string insertSql = @"insert into t_bi_parameter (sid,spid,code,value,type)
                                values(@sid,@spid,@code,@value,@type)";
                SQLiteParameter[] parameters = {
                    new SQLiteParameter("@sid",CommBusiness.systemParam.sid),
                    new SQLiteParameter("@spid",CommBusiness.systemParam.spid),
                    new SQLiteParameter("@code","LabelAutoStartFlag"),
                    new SQLiteParameter("@value",sLabelAutoStartFlag),
                    new SQLiteParameter("@type","MemoryParam")};
                // Inserts the flag row with the current sid and spid through bound parameters.
                SeviceLayer.DbService.DbHelper.ExecuteSql(insertSql, parameters);
            }
            else
            {
                // Updates the flag value for this sid, escaping the text because it is
                // concatenated.
                string strSql = @"update t_bi_parameter set value='" + EscapeSqlText(sLabelAutoStartFlag)
                                + "' where code='LabelAutoStartFlag'and type='MemoryParam' and sid=" + CommBusiness.systemParam.sid;

                SeviceLayer.DbService.DbHelper.ExecuteSql(strSql);
            }
        }

        /// <summary>
        /// 获取银行列表
        /// </summary>
        /// <returns></returns>
        public static List<t_bi_bank_Model> GetBankList()
        {
            // Filters on both the current spid and sid from CommBusiness and keeps only rows with
            // status greater than 0.
            string strSql = string.Format("select * from t_bi_bank where spid = {0} and sid = {1} and status > 0", CommBusiness.GetSPID(), CommBusiness.GetSID());
            // There is no try/catch here, so a database error propagates to the caller instead of
            // producing an empty list.
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_bank_Model>(strSql);


        }
        #endregion
    }
}
