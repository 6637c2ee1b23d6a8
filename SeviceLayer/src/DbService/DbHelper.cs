using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;

namespace SeviceLayer.DbService
{
    /// <summary>
    /// 本地库 Data\telrivo.db 的访问; 一个打开的共享连接
    /// </summary>
    public static class DbHelper
    {
        private static readonly object lockObj = new object();
        private static SQLiteConnection connection;
        private static string dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "telrivo.db");

        /// <summary>
        /// 数据库文件; 改变时关闭旧连接
        /// </summary>
        public static string DbPath
        {
            get { return dbPath; }
            set
            {
                lock (lockObj)
                {
                    if (connection != null) connection.Dispose();
                    connection = null;
                    dbPath = value;
                }
            }
        }

        /// <summary>
        /// 取打开的共享连接(调用方不关闭)
        /// </summary>
        public static SQLiteConnection getConnection()
        {
            lock (lockObj)
            {
                if (connection == null || connection.State != ConnectionState.Open)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
                    bool isNew = !File.Exists(dbPath);
                    connection = new SQLiteConnection("Data Source=" + dbPath + ";Version=3;");
                    connection.Open();
                    // 新建的库按随程序发布的结构建表
                    if (isNew) DBSyntaxService.CheckSyntax();
                }
                return connection;
            }
        }

        private static SQLiteCommand CreateCommand(string sql, object param)
        {
            SQLiteCommand cmd = new SQLiteCommand(sql, getConnection());
            if (param != null)
            {
                foreach (PropertyInfo p in param.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    if (p.GetIndexParameters().Length == 0) cmd.Parameters.AddWithValue("@" + p.Name, p.GetValue(param, null));
                foreach (FieldInfo f in param.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    cmd.Parameters.AddWithValue("@" + f.Name, f.GetValue(param));
            }
            return cmd;
        }

        public static bool ExecuteSql(string sql)
        {
            return ExecuteSql(sql, new SQLiteParameter[0]);
        }

        public static bool ExecuteSql(string sql, params SQLiteParameter[] ps)
        {
            lock (lockObj)
            {
                using (SQLiteCommand cmd = CreateCommand(sql, null))
                {
                    if (ps != null) cmd.Parameters.AddRange(ps);
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
        }

        /// <summary>
        /// 每组参数执行一次, 在一个事务中: 全部成功或全部回滚
        /// </summary>
        public static bool ExecuteSql(string sql, List<SQLiteParameter[]> rows)
        {
            lock (lockObj)
            {
                using (SQLiteTransaction trans = getConnection().BeginTransaction())
                {
                    foreach (SQLiteParameter[] ps in rows)
                    {
                        using (SQLiteCommand cmd = CreateCommand(sql, null))
                        {
                            cmd.Parameters.AddRange(ps);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    trans.Commit();
                    return true;
                }
            }
        }

        public static object ExecuteScalar(string sql, object param = null)
        {
            lock (lockObj)
            {
                using (SQLiteCommand cmd = CreateCommand(sql, param))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }

        public static List<T> ExecuteList<T>(string sql, object param = null)
        {
            lock (lockObj)
            {
                List<T> list = new List<T>();
                using (SQLiteCommand cmd = CreateCommand(sql, param))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                        {
                            // 日期列中不是日期的文本(如空串)按文本取
                            try { values[i] = reader.GetValue(i); }
                            catch (FormatException) { values[i] = reader.GetString(i); }
                        }
                        list.Add(ToModel<T>(i => reader.GetName(i), values));
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// 第一行转为 T, 无行时返回 default(T)
        /// </summary>
        public static T ExecuteObject<T>(string sql)
        {
            List<T> list = ExecuteList<T>(sql);
            return list.Count > 0 ? list[0] : default(T);
        }

        /// <summary>
        /// 查询为 DataTable; 出错(如表不存在)时返回 null
        /// </summary>
        public static DataTable ExecuteDataTable(string sql)
        {
            try
            {
                lock (lockObj)
                {
                    DataTable dt = new DataTable();
                    using (SQLiteCommand cmd = CreateCommand(sql, null))
                    using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
                    {
                        adapter.Fill(dt);
                    }
                    return dt;
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ExecuteDataTable异常:" + sql + " " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 第一行第一列转为 int, 无值时为 0
        /// </summary>
        public static int execSqlInt(string sql)
        {
            object obj = ExecuteScalar(sql);
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 同 execSqlInt, 出错时返回 10000
        /// </summary>
        public static int execSqlIntOne(string sql)
        {
            try
            {
                return execSqlInt(sql);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("execSqlIntOne异常:" + sql + " " + ex.Message);
                return 10000;
            }
        }

        public static bool TableExist(string table)
        {
            return Convert.ToInt32(ExecuteScalar("select count(*) from sqlite_master where type='table' and name=@name", new { name = table })) > 0;
        }

        public static T DataRowToModel<T>(DataRow row)
        {
            return ToModel<T>(i => row.Table.Columns[i].ColumnName, row.ItemArray);
        }

        /// <summary>
        /// 按列名(不分大小写)给 T 的属性/字段赋值并转换类型; 简单类型取第一列
        /// </summary>
        private static T ToModel<T>(Func<int, string> columnName, object[] values)
        {
            Type type = typeof(T);
            if (type == typeof(string) || type.IsValueType)
                return (T)ConvertValue(values[0], type);
            T model = Activator.CreateInstance<T>();
            BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == null || values[i] == DBNull.Value) continue;
                string name = columnName(i);
                PropertyInfo p = type.GetProperty(name, flags);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(model, ConvertValue(values[i], p.PropertyType), null);
                    continue;
                }
                FieldInfo f = type.GetField(name, flags);
                if (f != null) f.SetValue(model, ConvertValue(values[i], f.FieldType));
            }
            return model;
        }

        private static object ConvertValue(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value == DBNull.Value)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : (type == typeof(string) ? "" : null);
            if (target.IsInstanceOfType(value)) return value;
            if (target == typeof(string)) return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss") : value.ToString();
            if (target == typeof(bool) && value is string) return (string)value == "1" || bool.TryParse((string)value, out bool b) && b;
            if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt32(value));
            if (value is string && string.IsNullOrWhiteSpace((string)value)) return Activator.CreateInstance(target);
            return Convert.ChangeType(value, target);
        }
    }
}
