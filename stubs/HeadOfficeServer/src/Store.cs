// Stand-in for the head-office server's database: one SQLite file holding the tables the programs
// upload and download. Tables and columns are made as rows arrive; every table has a server `id`
// and an `updatetime` the server sets on each write (the base of the incremental table download).
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public class Store
    {
        private static readonly Regex NameRule = new Regex("^[A-Za-z_][A-Za-z0-9_]*$");
        private readonly SQLiteConnection cn;
        private readonly Dictionary<string, HashSet<string>> columns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

        public Store(string file)
        {
            cn = new SQLiteConnection("Data Source=" + file);
            cn.Open();
            Exec("create table if not exists queryresult (id text primary key, reply text)");
        }

        public static string Now { get { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); } }

        public static bool IsName(string name) { return name != null && NameRule.IsMatch(name); }

        public SQLiteTransaction Begin() { return cn.BeginTransaction(); }

        /// <summary>Columns of a table (empty when the table does not exist yet).</summary>
        public HashSet<string> Cols(string table)
        {
            HashSet<string> set;
            if (!columns.TryGetValue(table, out set))
            {
                set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var row in Query("pragma table_info(\"" + table + "\")"))
                    set.Add((string)row["name"]);
                if (set.Count > 0) columns[table] = set;
            }
            return set;
        }

        /// <summary>Drops the remembered columns (after a rolled-back write that may have made some).</summary>
        public void Forget() { columns.Clear(); }

        public bool Has(string table) { return Cols(table).Count > 0; }

        public int Exec(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args)) return cmd.ExecuteNonQuery();
        }

        public object Scalar(string sql, params object[] args)
        {
            using (var cmd = Command(sql, args)) return cmd.ExecuteScalar();
        }

        /// <summary>Rows as JSON objects; NULL columns are left out, as the programs' models hold no nulls.</summary>
        public List<JObject> Query(string sql, params object[] args)
        {
            var list = new List<JObject>();
            using (var cmd = Command(sql, args))
            using (var rd = cmd.ExecuteReader())
                while (rd.Read())
                {
                    var row = new JObject();
                    for (int i = 0; i < rd.FieldCount; i++)
                        if (!rd.IsDBNull(i)) row[rd.GetName(i)] = JToken.FromObject(rd.GetValue(i));
                    list.Add(row);
                }
            return list;
        }

        /// <summary>Rows of a table matching a condition; none when the table was never written.</summary>
        public List<JObject> Rows(string table, string where, params object[] args)
        {
            while (Has(table))
                try
                {
                    return Query("select * from \"" + table + "\" where " + where, args);
                }
                catch (SQLiteException e)
                {
                    // a field no row has carried yet: add it empty and ask again
                    var m = Regex.Match(e.Message, @"no such column: (\w+)");
                    if (!m.Success || !AddColumn(table, m.Groups[1].Value)) throw;
                }
            return new List<JObject>();
        }

        /// <summary>Adds an empty column a table does not have yet; false when it has it.</summary>
        public bool AddColumn(string table, string column)
        {
            if (Cols(table).Contains(column)) return false;
            Exec("alter table \"" + table + "\" add column \"" + column + "\"");
            Cols(table).Add(column);
            return true;
        }

        /// <summary>Deletes the rows of a table matching a condition; none when the table was never written.</summary>
        public int Delete(string table, string where, params object[] args)
        {
            return Has(table) ? Exec("delete from \"" + table + "\" where " + where, args) : 0;
        }

        /// <summary>
        /// Writes the scalar fields of a row: updates the row whose key fields match, else inserts a
        /// new one. Returns the server id of the row.
        /// </summary>
        public long Save(string table, JObject row, params string[] keys)
        {
            var fields = row.Properties().Where(p => p.Value is JValue && IsName(p.Name)
                && (p.Name != "id" || keys.Contains("id")) && !p.Name.Equals("updatetime", StringComparison.OrdinalIgnoreCase))
                .ToDictionary(p => p.Name, p => Plain((JValue)p.Value), StringComparer.OrdinalIgnoreCase);
            fields["updatetime"] = Now;
            Ensure(table, fields);
            object id = null;
            if (keys.Length > 0)
                id = Scalar("select id from \"" + table + "\" where " + string.Join(" and ", keys.Select((k, i) => "\"" + k + "\" is @p" + i)),
                    keys.Select(k => fields.ContainsKey(k) ? fields[k] : null).ToArray());
            var names = fields.Keys.Where(k => k != "id").ToList();
            var values = names.Select(n => fields[n]).ToList();
            if (id != null)
            {
                values.Add(id);
                Exec("update \"" + table + "\" set " + string.Join(",", names.Select((n, i) => "\"" + n + "\"=@p" + i)) + " where id=@p" + names.Count, values.ToArray());
                return Convert.ToInt64(id);
            }
            if (fields.ContainsKey("id") && fields["id"] != null && Convert.ToInt64(fields["id"]) > 0)
            {
                names.Add("id");
                values.Add(fields["id"]);
            }
            Exec("insert into \"" + table + "\" (" + string.Join(",", names.Select(n => "\"" + n + "\"")) + ") values ("
                + string.Join(",", names.Select((n, i) => "@p" + i)) + ")", values.ToArray());
            return cn.LastInsertRowId;
        }

        /// <summary>Saves a row as Save does and answers it as now stored.</summary>
        public JObject Keep(string table, JObject row, params string[] keys)
        {
            return Rows(table, "id=@p0", Save(table, row, keys))[0];
        }

        /// <summary>Makes the table and the missing columns; a column takes its type from the first value written.</summary>
        private void Ensure(string table, Dictionary<string, object> fields)
        {
            if (!Has(table))
            {
                Exec("create table \"" + table + "\" (id integer primary key autoincrement, updatetime text)");
                columns.Remove(table);
            }
            var have = Cols(table);
            foreach (var f in fields.Where(f => f.Value != null && !have.Contains(f.Key)).ToList())
            {
                Exec("alter table \"" + table + "\" add column \"" + f.Key + "\" " + (f.Value is string ? "text" : f.Value is double ? "real" : "integer"));
                have.Add(f.Key);
            }
            foreach (var k in fields.Keys.Where(k => !have.Contains(k)).ToList()) fields.Remove(k);
        }

        private static object Plain(JValue v)
        {
            switch (v.Type)
            {
                case JTokenType.Date: return ((DateTime)v.Value).ToString("yyyy-MM-dd HH:mm:ss");
                case JTokenType.Boolean: return (bool)v.Value ? 1 : 0;
                case JTokenType.Null: case JTokenType.Undefined: return null;
                default: return v.Value;
            }
        }

        private SQLiteCommand Command(string sql, object[] args)
        {
            var cmd = new SQLiteCommand(sql, cn);
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
            return cmd;
        }
    }
}
