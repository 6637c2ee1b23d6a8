using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using SeviceLayer.DbService;

namespace SeviceLayer
{
    /// <summary>
    /// 本地库结构: 按随程序发布的 telrivo.sql 建表、补列并写入示例数据
    /// </summary>
    public static class DBSyntaxService
    {
        private static string ReadScript()
        {
            using (Stream stream = typeof(DBSyntaxService).Assembly.GetManifestResourceStream("SeviceLayer.telrivo.sql"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 本地库缺少的表和列: 缺表时返回建表语句, 缺列时返回 alter table 语句
        /// </summary>
        private static List<string> MissingSyntax(string script)
        {
            List<string> list = new List<string>();
            using (SQLiteConnection memory = new SQLiteConnection("Data Source=:memory:"))
            {
                memory.Open();
                new SQLiteCommand(script, memory).ExecuteNonQuery();
                DataTable tables = new DataTable();
                new SQLiteDataAdapter("select name, sql from sqlite_master where type='table'", memory).Fill(tables);
                foreach (DataRow table in tables.Rows)
                {
                    string name = table["name"].ToString();
                    if (!DbHelper.TableExist(name))
                    {
                        list.Add(table["sql"].ToString());
                        continue;
                    }
                    DataTable have = DbHelper.ExecuteDataTable("pragma table_info(\"" + name + "\")");
                    DataTable want = new DataTable();
                    new SQLiteDataAdapter("pragma table_info(\"" + name + "\")", memory).Fill(want);
                    foreach (DataRow column in want.Rows)
                        if (have.Select("name = '" + column["name"] + "'").Length == 0)
                            list.Add("alter table \"" + name + "\" add column \"" + column["name"] + "\" " + column["type"]);
                }
            }
            return list;
        }

        /// <summary>
        /// 本地库是否需要更新语法
        /// </summary>
        public static bool CheckSyntaxUpdate()
        {
            return MissingSyntax(ReadScript()).Count > 0;
        }

        /// <summary>
        /// 更新本地库语法: 建缺少的表, 补缺少的列, 写入示例数据
        /// </summary>
        public static void CheckSyntax()
        {
            string script = ReadScript();
            List<string> missing = MissingSyntax(script);
            missing.Add(script);
            using (SQLiteTransaction trans = DbHelper.getConnection().BeginTransaction())
            {
                DbHelper.ExecuteSql(string.Join(";\n", missing));
                trans.Commit();
            }
            Log4NetService.NotesToFile("本地库语法已更新" + (missing.Count - 1) + "项");
        }
    }
}
