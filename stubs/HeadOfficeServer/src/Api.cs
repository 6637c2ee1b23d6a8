// Stand-in for the head-office server's API: session and system calls, versions, the generic
// table sync and the SQL query of /sale/query.do. Every call is scoped by the envelope's spid/sid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public partial class Api
    {
        private readonly Store db;

        public Api(Store db) { this.db = db; }

        public static string Ok(object data = null, object other = null) { return Reply("0", "操作成功", data, other).ToString(Formatting.None); }

        public static string Fail(string msg) { return Reply("-1", msg, null, null).ToString(Formatting.None); }

        private static JObject Reply(string code, string msg, object data, object other)
        {
            return new JObject { ["retcode"] = code, ["retmsg"] = msg, ["data"] = data == null ? null : JToken.FromObject(data), ["otherdata"] = other == null ? null : JToken.FromObject(other) };
        }

        /// <summary>
        /// Answers one call. A call carrying queryresultid keeps its successful reply for
        /// /queryresult.do, and the same id sent again gets that reply without doing the work twice.
        /// </summary>
        public string Answer(string path, Request r)
        {
            if (path == "/queryresult.do")
                return (string)db.Scalar("select reply from queryresult where id=@p0", r["id"]) ?? Fail("没有该请求的处理结果");
            string qid = r["queryresultid"];
            string kept = qid == "" ? null : (string)db.Scalar("select reply from queryresult where id=@p0", qid);
            if (kept != null) return kept;
            string reply;
            try
            {
                using (var tx = db.Begin()) { reply = Route(path, r); tx.Commit(); }
            }
            catch (Exception e)
            {
                db.Forget();
                return Fail(e is Refusal ? e.Message : "服务器处理异常:" + e.Message);
            }
            if (qid != "" && (string)JObject.Parse(reply)["retcode"] == "0")
                db.Exec("insert or replace into queryresult (id, reply) values (@p0, @p1)", qid, reply);
            return reply;
        }

        private string Route(string path, Request r)
        {
            switch (path)
            {
                case "/sys/login.do": return Fail("登录被拒绝：本服务器是总部服务器的替身，不发放商户授权和有效期，请连接正式总部服务器登录");
                case "/sys/heartbeat": var beat = Reply("0", "ok", null, null); beat["requesttime"] = Store.Now; return beat.ToString(Formatting.None);
                case "/sys/queryaccount.do": return Found(db.Rows("sys_store", "account=@p0 or code=@p0", r["cond"]), "未查到该商户账号");
                case "/sys/finishup.do":
                    if (db.Rows("sys_machine", "id=@p0", r["machid"]).Count == 0) return Fail("终端不存在");
                    db.Save("sys_machine", new JObject { ["id"] = r["machid"], ["finishuptime"] = Store.Now }, "id");
                    return Ok();
                case "/sys/log": db.Save("sys_log", Scoped(r, new JObject { ["operid"] = r["operid"], ["machserial"] = r["machserial"], ["mmenuname"] = r["mmenuname"], ["operate"] = r["operate"], ["createtime"] = Store.Now })); return Ok();
                case "/sys/cleardelflag.do": Machine(r, new JObject { ["notify"] = "" }); return Ok();
                case "/sys/loginout.do": Machine(r, new JObject { ["onlineflag"] = 0, ["logouttime"] = Store.Now }); return Ok();
                case "/param/setparam.do": db.Save("t_bi_parameter", Scoped(r, new JObject { ["code"] = r["code"], ["value"] = r["value"], ["memo"] = r["memo"] }), "spid", "sid", "code"); return Ok();
                case "/customized/getVer": return Ok(db.Rows("t_bi_specVer", "spid=@p0 and procode=@p1", r.Spid, r["procode"]).Select(v => (int)v["status"]).FirstOrDefault());
                case "/queryOem": return Found(db.Rows("t_oem", "id=@p0", r["oemid"]), "没有该OEM信息", true);
                case "/sys/copySysParams.do": return BackUp(r);
                case "/sys/restoreSysParams.do": return Restore(r);
                case "/sys/sysParamList.do": return Ok(db.Rows("sys_param_bak", "spid=@p0 and sid=@p1 order by id", r.Spid, r.Sid).Select(b => new JObject { ["id"] = b["id"], ["name"] = b["name"] }));
                case "/version/getversion.do": return Ok(db.Rows("sys_version", "appid=@p0 and clienttype=@p1 and ifnull(isdebug,'0')=@p2 order by vcode", r["appid"], r["clienttype"], r["isdebug"]));
                case "/version/getAllVer.do":
                    var all = db.Rows("sys_version", "appid=@p0 and clienttype=@p1 order by vcode desc", r["appid"], r["clienttype"]);
                    return Ok(all.Where(v => (long)v["vcode"] > r.Int("vcode")), all);
                case "/version/getLatestVer.do":
                    return Ok(db.Rows("sys_version", "appid=@p0 and clienttype=@p1 and isdebug in ('0','2') order by vcode desc", r["appid"], r["clienttype"]).GroupBy(v => (string)v["isdebug"]).Select(g => g.First()));
                case "/version/updateAccountVer.do": db.Save("sys_account_ver", new JObject { ["account"] = r["account"], ["appid"] = r["appid"], ["clienttype"] = r["clienttype"], ["vcode"] = r.Int("vcode") }, "account", "appid", "clienttype"); return Ok();
                case "/update/tabledown.do": return TableDown(r);
                case "/update/tableupdate.do":
                    if (!Store.IsName(r["tablename"])) return Fail("表名不正确");
                    return Ok(UpdateRows(r["tablename"], (JArray)r.Json("data") ?? new JArray(), r["delwhere"], r["userkey"], r));
                case "/update/tablesupdate.do":
                    var result = new JObject();
                    foreach (JObject t in (JArray)r.Json("data") ?? new JArray())
                        if (Store.IsName((string)t["tablename"])) result[(string)t["tablename"]] = UpdateRows((string)t["tablename"], (JArray)t["data"] ?? new JArray(), "", "", r);
                    return Ok(result);
                case "/sale/query.do": return SqlQuery(r);
                default: return Sales(path, r) ?? Members(path, r) ?? Bills(path, r) ?? Shop(path, r) ?? Fail("总部服务器替身没有该接口:" + path);
            }
        }

        private static string Found(List<JObject> rows, string none, bool first = false)
        {
            return rows.Count == 0 ? Fail(none) : first ? Ok(rows[0]) : Ok(rows);
        }

        private static JObject Scoped(Request r, JObject row)
        {
            row["spid"] = r.Spid;
            row["sid"] = r.Sid;
            return row;
        }

        private void Machine(Request r, JObject change)
        {
            change["machserial"] = r["machserial"];
            db.Save("sys_machine", Scoped(r, change), "spid", "sid", "machserial");
        }

        private string BackUp(Request r)
        {
            bool old = r.Int("hisbakid") > 0 && db.Rows("sys_param_bak", "id=@p0 and spid=@p1 and sid=@p2", r["hisbakid"], r.Spid, r.Sid).Count > 0;
            var row = Scoped(r, new JObject { ["name"] = r["bakname"], ["data"] = r["data"], ["createtime"] = Store.Now });
            if (old) row["id"] = r.Int("hisbakid");
            long id = old ? db.Save("sys_param_bak", row, "id") : db.Save("sys_param_bak", row);
            return Ok(new JObject { ["id"] = id, ["name"] = r["bakname"] });
        }

        /// <summary>type is a mask over the six backup groups; a "1" brings that group back.</summary>
        private string Restore(Request r)
        {
            var bak = db.Rows("sys_param_bak", "id=@p0 and spid=@p1 and sid=@p2", r["bakid"], r.Spid, r.Sid).FirstOrDefault();
            if (bak == null) return Fail("备份记录不存在");
            var saved = JObject.Parse((string)bak["data"]);
            string[] groups = { "print", "elc", "cashbox", "screen", "funshortcutkey", "payshortcutkey" };
            string mask = r["type"];
            return Ok(new JObject(groups.Where((g, i) => i < mask.Length && mask[i] == '1' && saved[g] != null).Select(g => new JProperty(g, saved[g]))));
        }

        /// <summary>
        /// Rows of a table for the chain (spid) and, where rows belong to a store, for this store;
        /// changed after updatetime when given; a page at a time.
        /// </summary>
        private string TableDown(Request r)
        {
            string table = r["tablename"];
            if (!Store.IsName(table)) return Fail("表名不正确");
            int size = r.Int("pagesize") > 0 ? r.Int("pagesize") : 5000, page = Math.Max(r.Int("page"), 1);
            DateTime since;
            string where = (db.Cols(table).Contains("spid") ? "spid=@p0" : "1=1")
                + (db.Cols(table).Contains("sid") ? " and ifnull(sid,0) in (0,@p4)" : "")
                + (DateTime.TryParse(r["updatetime"], out since) ? " and updatetime>@p1" : "");
            return Ok(db.Rows(table, where + " order by id limit @p2 offset @p3", r.Spid, since.ToString("yyyy-MM-dd HH:mm:ss"), size, (page - 1) * size, r.Sid));
        }

        /// <summary>Key of the rows each uploading table sends, when the caller gives no userkey.</summary>
        private static readonly Dictionary<string, string> Keys = new Dictionary<string, string>
        {
            { "t_bi_product", "productid" }, { "t_bi_type", "typeid" }, { "t_sale_jkd", "flowid" }, { "t_sale_jkd_detail", "flowid,paywayid,itype" },
            { "t_sale_monitor_master", "monitorid" }, { "t_sale_monitor_detail", "monitorid,id" }, { "t_halfdraw_flow", "machno,createtime" },
        };

        /// <summary>
        /// Upserts rows (appupdateflag 2 deletes) after deleting the rows of delwhere; answers one
        /// {retcode "1", id, oldid} per row, in the order sent.
        /// </summary>
        private JArray UpdateRows(string table, JArray rows, string delwhere, string userkey, Request r)
        {
            string key;
            var keys = (userkey != "" ? userkey : Keys.TryGetValue(table, out key) ? key : "id").Split(',').Select(k => k.Trim()).ToList();
            if (delwhere != "")
                db.Delete(table, (db.Cols(table).Contains("spid") ? "spid=@p0 and " : "") + "(" + delwhere + ")", r.Spid);
            var results = new JArray();
            foreach (JObject row in rows)
            {
                var result = new JObject { ["retcode"] = "1", ["retmsg"] = "ok", ["oldid"] = (string)row["id"] };
                var rowKeys = (row["spid"] != null ? new[] { "spid" } : new string[0]).Concat(keys).ToArray();
                try
                {
                    int flag = (int?)row["appupdateflag"] ?? 0;
                    if (row["appupdateflag"] != null) row["appupdateflag"] = 0;
                    if (flag == 2)
                    {
                        db.Delete(table, string.Join(" and ", rowKeys.Select((k, i) => "\"" + k + "\" is @p" + i)), rowKeys.Select(k => (object)(string)row[k]).ToArray());
                        result["id"] = row["id"];
                    }
                    else
                        result["id"] = db.Save(table, row, rowKeys);
                }
                catch (Exception e)
                {
                    result["retcode"] = "-1";
                    result["retmsg"] = e.Message;
                }
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Runs the read-only SQL the programs write for the head office's SQL Server on the
        /// stand-in's SQLite tables, after turning its SQL Server phrases into SQLite ones.
        /// </summary>
        private string SqlQuery(Request r)
        {
            var q = (JObject)r.Json("data");
            string sql = (string)q?["sql"] ?? "";
            if (!Regex.IsMatch(sql, @"^\s*select\b", RegexOptions.IgnoreCase)) return Fail("只允许查询语句");
            sql = Regex.Replace(sql, @"with\s*\(\s*nolock\s*\)", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
            var top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success) sql = "select " + sql.Substring(top.Length) + " limit " + top.Groups[1].Value;
            int page = (int?)q["page"] ?? 0, size = (int?)q["pagesize"] ?? 0;
            if (size > 0) sql = "select * from (" + sql + ") limit @p0 offset @p1";
            while (true)
                try
                {
                    return Ok(db.Query(sql, size > 0 ? new object[] { size, Math.Max(page - 1, 0) * size } : new object[0]));
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    // a field no uploaded row has carried yet: add it empty to the table of its alias
                    // (with none, the first table named) and ask again
                    var m = Regex.Match(e.Message, @"no such column: (?:(\w+)\.)?(\w+)");
                    string table = !m.Success ? null : Regex.Matches(sql, @"(?:\bfrom|\bjoin|,)\s*(\w+)(?:\s+(?:as\s+)?(\w+))?", RegexOptions.IgnoreCase).Cast<Match>()
                        .Where(t => db.Has(t.Groups[1].Value) && (m.Groups[1].Value == "" || m.Groups[1].Value == t.Groups[1].Value || m.Groups[1].Value == t.Groups[2].Value))
                        .Select(t => t.Groups[1].Value).FirstOrDefault();
                    if (table == null || !db.AddColumn(table, m.Groups[2].Value)) return Fail("查询失败:" + e.Message);
                }
        }
    }
}
