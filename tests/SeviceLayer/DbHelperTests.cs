using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using Models.DBModels;
using Models.PrintModels;
using SeviceLayer;
using SeviceLayer.DbService;
using Xunit;

namespace Tests.SeviceLayer
{
    /// <summary>
    /// Every test gets a new database file, which DbHelper creates from the shipped schema.
    /// </summary>
    [Collection("LocalDb")]
    public class DbHelperTests
    {
        public DbHelperTests()
        {
            DbHelper.DbPath = Path.Combine(Path.GetTempPath(), "sl-" + Guid.NewGuid().ToString("N"), "telrivo.db");
        }

        private static SQLiteParameter[] Param(string code, string value)
        {
            return new[] { new SQLiteParameter("@code", code), new SQLiteParameter("@value", value) };
        }

        [Fact]
        public void BatchIsRolledBackWholeWhenOneRowFails()
        {
            string sql = "insert into t_bi_parameter (sid, code, value) values (1, @code, @value)";
            Assert.True(DbHelper.ExecuteSql(sql, new List<SQLiteParameter[]> { Param("A", "1"), Param("B", "2") }));
            // The third row breaks the (sid, code) key, so the new row C must not stay either.
            var batch = new List<SQLiteParameter[]> { Param("C", "3"), Param("A", "4") };
            Assert.ThrowsAny<SQLiteException>(() => DbHelper.ExecuteSql(sql, batch));
            Assert.Equal(2, DbHelper.execSqlInt("select count(*) from t_bi_parameter"));
            Assert.Equal("1", DbHelper.ExecuteScalar("select value from t_bi_parameter where code = 'A'"));
        }

        [Fact]
        public void ParameterObjectsBindByPropertyName()
        {
            var item = new PrnItemSet { sStoreID = "7", sRepName = "小票", sItemName = "单号", iPrnSortNo = 1 };
            DbHelper.ExecuteScalar("insert into t_print_item_set (sStoreID, sRepName, sItemName, iPrnSortNo) values (@sStoreID, @sRepName, @sItemName, @iPrnSortNo)", item);
            object id = DbHelper.ExecuteScalar("insert into t_print_item_set (sStoreID, sRepName, iPrnSortNo) values (@Storeid, @RepName, 2); select last_insert_rowid();",
                new { RepName = "小票", Storeid = "7" });
            Assert.Equal(2L, Convert.ToInt64(id));

            List<PrnItemSet> list = DbHelper.ExecuteList<PrnItemSet>("select * from t_print_item_set where sRepName = @RepName and sStoreid = @Storeid order by iPrnSortNo",
                new { RepName = "小票", Storeid = "7" });
            Assert.Equal(2, list.Count);
            Assert.Equal("单号", list[0].sItemName);
            Assert.Equal(2, list[1].iPrnSortNo);
            Assert.Equal(2L, list[1].iPrintItemSetID);
        }

        [Fact]
        public void RowsMapCaseInsensitivelyWithTypeConversion()
        {
            t_sale_master_Model master = DbHelper.ExecuteObject<t_sale_master_Model>(
                "select SALEID, billdate, amt, personnum, 1 as isSelected from t_sale_master_PrnPreView");
            Assert.Equal("012192416102421ULe00", master.saleid);
            Assert.Equal(new DateTime(2024, 1, 1, 10, 24, 21), master.billdate);
            Assert.Equal(34m, master.amt);
            Assert.Equal(1, master.personnum);
            Assert.True(master.IsSelected);

            Assert.Null(DbHelper.ExecuteObject<t_sale_master_Model>("select * from t_sale_master"));
            DbHelper.ExecuteSql("insert into t_sale_master (saleid, billdate) values ('S1', '')");
            Assert.Equal(default(DateTime), DbHelper.ExecuteObject<t_sale_master_Model>("select * from t_sale_master").billdate);
            Assert.Equal(2d, DbHelper.ExecuteObject<double>("select count(*) from t_sale_detail_PrnPreView"));
            Assert.Equal(new List<string> { "示例商品一", "示例商品二" },
                DbHelper.ExecuteList<string>("select productname from t_sale_detail_PrnPreView order by id"));
            Assert.Equal("", DbHelper.ExecuteScalar("select vipno from t_sale_payway_PrnPreview").ToString());
            Assert.Null(DbHelper.ExecuteDataTable("select * from no_such_table"));
        }

        [Fact]
        public void SyntaxCheckAddsMissingTablesAndColumns()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DbHelper.DbPath));
            using (var old = new SQLiteConnection("Data Source=" + DbHelper.DbPath))
            {
                old.Open();
                new SQLiteCommand("create table t_sale_master (id INTEGER PRIMARY KEY, saleid TEXT); insert into t_sale_master (saleid) values ('S1')", old).ExecuteNonQuery();
            }

            Assert.True(DBSyntaxService.CheckSyntaxUpdate());
            DBSyntaxService.CheckSyntax();

            Assert.False(DBSyntaxService.CheckSyntaxUpdate());
            Assert.Equal(1, DbHelper.execSqlInt("select count(*) from t_sale_master where saleid = 'S1' and UpLoadNums is null"));
            Assert.True(DbHelper.TableExist("t_bi_product"));
            Assert.Equal(1, DbHelper.execSqlInt("select count(*) from t_sale_master_PrnPreView where saleid = '012192416102421ULe00'"));
        }
    }
}
