/*
 * Reads and writes the local SQLite catalogue of products, product types, sizes, barcodes,
 * colour-size variants, hot-sale lists and images for the current tenant, and passes a few edits
 * on to the server through ClientSynBusiness. Nearly every query is built as a string, narrowed by
 * CommBusiness.systemParam.spid, given the caller's filter fragments as they are, and run through
 * SeviceLayer.DbService.DbHelper, which maps rows to models, lists or DataTables. Local writes
 * bind SQLiteParameter arrays, or, for a bulk product refresh, hand lists to CompareSynBusiness
 * and UpdateDataBusiness. Server calls share one shape: post a dictionary, parse the JSON reply,
 * check isSuccess, then mirror the change locally. Settings read from systemParam, such as
 * ShowProductAllType, decide whether the type-show tables filter what is returned.
 */
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using Models.SetModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields, so each call reads the current tenant, store and display settings from
    /// CommBusiness when it runs; a change to systemParam takes effect on the next call without
    /// creating a new instance.
    /// </summary>
    public class ProductDBBusiness : IProductDBBusiness
    {

        /// <summary>
        /// Counts rows of table FormName. WhereCondition goes between the table name and the tenant
        /// filter, so it has to be a whole "where ..." clause: with "where status&gt;0" the SQL
        /// becomes "select count(*) from t where status&gt;0 and spid = N". Any exception is logged
        /// and 0 is returned, so 0 means either no rows or a failed query.
        /// </summary>
        public double FYGetCount(string FormName, string WhereCondition = null)
        {
            double count = 0;
            string StrSql = "select count(*) from " + FormName + " " + WhereCondition + " and  spid = " + CommBusiness.systemParam.spid + "";
            try
            {
                count = SeviceLayer.DbService.DbHelper.ExecuteObject<double>(StrSql);
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("BaseHttpClient.GetCount接口异常:\r\n" + ex.Message);
            }
            return count;
        }
        /// <summary>
        /// Pages by id rather than by offset. The inner query takes the first Count*CurrentPage ids
        /// of the tenant in id order, their max becomes the lower bound, and the outer query
        /// returns up to Count rows with status&gt;0 above it. For Count 20 and CurrentPage 2 the
        /// inner query takes 40 ids; if the 40th is 57, the next 20 rows with id &gt; 57 come back.
        /// The skipped ids include rows of any status, since the inner query filters by spid only.
        /// </summary>
        public List<T> FYGetBigtypeData<T>(int Count, int CurrentPage, string FormName, string AndCondition = null,string Groupby = null)
        {
            List<T> list = new List<T>();

            // AndCondition follows "status>0" and has to begin with "and"; Groupby lands between
            // "order by id" and the limit.
            String StrSql = "select * from " + FormName + "" +
                            " where id>(select max(id) from (select id from " + FormName + " where  spid = "+ CommBusiness.systemParam.spid + " order by id limit " + (Count * CurrentPage) + ")a) " +
                            "and status>0 " + AndCondition + " order by id " + Groupby + " limit " + Count + ""; 
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;
        }
        /// <summary>
        /// List form of the DataTable GetData below, with the same SQL: rows with status&gt;0, the
        /// caller's AndCondition, the tenant filter, then Groupby last, where it can carry group by
        /// or order by text.
        /// </summary>
        public List<T> GetData<T>(string FormName, string AndCondition = null ,string Groupby = null )
        {
            List<T> list = new List<T>();
            
            String StrSql = "select * from " + FormName + " where status>0 " + AndCondition + " and  spid = "+ CommBusiness.systemParam.spid + " " + Groupby + "";
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;
        }

        /// <summary>
        /// Returns the typeid of every row in t_bi_weighttype_show as strings, with no tenant
        /// filter; a null result or an empty table gives an empty list. SaveAllWeightShowTypeSet
        /// fills this table.
        /// </summary>
        public List<string> GetWeightShowType( )
        {
            List<string> list = new List<string> { };
            DataTable dt = new DataTable();
          
            String StrSql = "select typeid  from t_bi_weighttype_show ";
            dt = SeviceLayer.DbService.DbHelper.ExecuteDataTable(StrSql);
            if (dt != null && dt.Rows.Count>0)
            {
                for (int i = 0; i <= dt.Rows.Count-1; i++)
                {
                    // Field<string> needs the column to hold strings; a DBNull typeid becomes a
                    // null entry in the list.
                    list.Add(dt.Rows[i].Field<string>("typeid"));
                }
            }

            return list;
        }
        /// <summary>
        /// DataTable form of GetData&lt;T&gt;; callers can turn rows into models with
        /// DataRowToModel.
        /// </summary>
        public DataTable GetData(string FormName, string AndCondition = null, string Groupby = null)
        {
            DataTable dt = new DataTable();
            String StrSql = "select * from " + FormName + " where status>0 " + AndCondition + " and  spid = " + CommBusiness.systemParam.spid + " " + Groupby + "";
            dt = SeviceLayer.DbService.DbHelper.ExecuteDataTable(StrSql);
            return dt;
        }
        /// <summary>
        /// Returns sellable products (status&gt;0, sellflag 1, itemstatus not 2 with null read as
        /// 0) together with their type's level and typeid1..3 ancestors. ShowProductAllType picks
        /// the join, ZMMainProductSort picks the order.
        /// </summary>
        public DataTable GetProductData(string AndCondition = null, string Groupby = null)
        {
            DataTable dt = new DataTable();
            String StrSql = "";
            // With "1" a left join keeps products whose type row is missing or inactive, leaving
            // level and typeid1..3 null. Any other value uses an inner join that keeps only
            // products whose top-level type (typeid1) has a t_bi_type_show row with isshow 1, so
            // hidden categories and products without a type drop out.
            if (CommBusiness.systemParam.ShowProductAllType == "1")
            {
                StrSql = "select a.*,b.level,b.typeid1,b.typeid2,b.typeid3 from t_bi_product a left join t_bi_type b on a.typeid=b.typeid and b.status > 0 where a.status>0 and a.sellflag = 1 and ifnull(a.itemstatus,0) !=2 " + AndCondition + " and  a.spid = "+ CommBusiness.systemParam.spid + " " + Groupby + "";
            }
            else
            {
                StrSql = "select a.*,b.level,b.typeid1,b.typeid2,b.typeid3 from t_bi_product a , t_bi_type b  where a.typeid=b.typeid and (b.typeid1 in (Select typeid from t_bi_type_show where ifnull(isshow,0) = 1))  and a.status > 0 and b.status > 0 and a.sellflag = 1 and ifnull(a.itemstatus,0) != 2 " + AndCondition + " and  a.spid = "+CommBusiness.systemParam.spid+" " + Groupby + "";
            }
            // The ORDER BY is added after Groupby, so a Groupby fragment cannot bring its own
            // order by. "2" to "5" sort by barcode, code, helpcode or sellprice; any other value,
            // null included, sorts by id.
            switch (CommBusiness.systemParam.ZMMainProductSort)
            {
                case "2":
                    StrSql += " order by a.barcode ";
                    break;
                case "3":
                    StrSql += " order by a.code ";
                    break;
                case "4":
                    StrSql += " order by a.helpcode ";
                    break;
                case "5":
                    StrSql += " order by a.sellprice ";
                    break;
                default:
                    StrSql += " order by a.id ";
                    break;
            }
            dt = SeviceLayer.DbService.DbHelper.ExecuteDataTable(StrSql);
            return dt;
        }
        /// <summary>
        /// Same columns and filters as the all-types branch of GetProductData, without the ordering
        /// switch. Because b.status &gt; 0 sits in WHERE rather than in the join, a product with no
        /// matching type row has a null b.status and is dropped, so the left join returns the same
        /// rows an inner join would.
        /// </summary>
        public DataTable GetElecProductData(string AndCondition = null, string Groupby = null)
        {
            DataTable dt = new DataTable();
            String StrSql = "";
            StrSql = "select a.*,b.level,b.typeid1,b.typeid2,b.typeid3 from t_bi_product a left join t_bi_type b on a.typeid=b.typeid where a.status>0 and b.status > 0 and a.sellflag = 1 and ifnull(a.itemstatus,0) !=2 " + AndCondition + " and  a.spid = "+ CommBusiness.systemParam.spid + " " + Groupby + "";
            dt = SeviceLayer.DbService.DbHelper.ExecuteDataTable(StrSql);
            return dt;
        }

        /// <summary>
        /// Lists the top-level types (level 1) that are shown. A type with no t_bi_type_show row
        /// counts as shown, since ifnull(b.isshow, 1) turns the missing value into 1; isSelected
        /// reports the same value. AndCondition is appended straight after the spid number, so it
        /// has to start with a space. Types without a show row have a null itypesortno, and SQLite
        /// puts nulls first in ascending order, so they lead the list.
        /// </summary>
        public List<T> GetShowTypeSetData<T>(string AndCondition = null)
        {
            List<T> list = new List<T>();
            String StrSql = " Select a.*,ifnull(b.isshow, 1) as isSelected from t_bi_type a left join t_bi_type_show b "+ 
            " on a.spid = b.spid and a.typeid = b.typeid"+
            " where a.status > 0 and a.level = 1 and ifnull(b.isshow, 1) = 1 and a.spid = "+ CommBusiness.systemParam.spid + AndCondition+" order by b.itypesortno ";
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;

        }

        /// <summary>
        /// The inner join returns only types, at any level, that have a row in t_bi_weighttype_show
        /// for the same spid.
        /// </summary>
        public List<T> GetShowWeightData<T>()
        {
            List<T> list = new List<T>();
            String StrSql = " Select a.* from t_bi_type a"+
            " inner join t_bi_weighttype_show b  on a.spid = b.spid and a.typeid = b.typeid"+
            " where a.status > 0 and a.spid = "+CommBusiness.systemParam.spid+ "";
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;

        }

        /// <summary>
        /// Lists every top-level type with status exactly 1, shown or hidden, for editing: with no
        /// show row, isSelected defaults to 1 and itypesortno to 0. SaveAllShowTypeSet writes these
        /// same two fields back as isshow and itypesortno.
        /// </summary>
        public List<T> GetShowAllTypeSetData<T>(string AndCondition = null)
        {
            List<T> list = new List<T>();
            String StrSql = " Select a.*,ifnull(b.itypesortno,0) as itypesortno, ifnull(b.isshow, 1) as isSelected from t_bi_type a left join t_bi_type_show b " +
            " on a.spid = b.spid and a.typeid = b.typeid" +
            " where a.level = 1 and a.status = 1 and a.spid = "+ CommBusiness.systemParam.spid + AndCondition;
            
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;

        }

        /// <summary>
        /// b.isshow = 1 sits in WHERE, so types without a show row (b.isshow null) are left out:
        /// only types marked shown explicitly come back. GetShowTypeSetData, by contrast, counts a
        /// missing row as shown. No status filter is applied to a.
        /// </summary>
        public List<T> GetMustShowTypeSetData<T>(string AndCondition = null)
        {
            List<T> list = new List<T>();
            String StrSql = " Select a.* from t_bi_type a left join t_bi_type_show b "+
            " on a.spid = b.spid and a.typeid = b.typeid"+
            " where a.level = 1 and b.isshow = 1 and a.spid = "+CommBusiness.systemParam.spid+ AndCondition;
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;

        }
        //Delete Data into t_bi_type_show
        public bool DelAllShowType()
        {
            // No spid filter, so the show settings of every tenant are removed; followed by
            // SaveAllShowTypeSet it rewrites the whole table.
            String StrSql = "delete from  t_bi_type_show ";
            return SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql);
        }  

        /// <summary>
        /// Writes one t_bi_type_show row per type; a null or empty list does nothing. REPLACE
        /// deletes any existing row that clashes on a primary or unique key before inserting, so
        /// saving the same type twice leaves one row. The type's own id, spid and typeid become the
        /// show row's keys, and IsSelected feeds isshow.
        /// </summary>
        public void SaveAllShowTypeSet(List<t_bi_type_Model> list)
        {
            if (list == null) return;
            if (list.Count <= 0) return;

            String StrSql = "replace into t_bi_type_show" +
            " ( id,spid,typeid,isshow,itypesortno )" +
            " values" +
            " ( @id,@spid,@typeid,@isshow,@itypesortno)";

            List<SQLiteParameter[]> lstParam = new List<SQLiteParameter[]>();
            foreach (t_bi_type_Model model in list)
            {
                SQLiteParameter[] para =
                    {
                        new SQLiteParameter("@id", model.id),
                        new SQLiteParameter("@spid",model.spid),
                        new SQLiteParameter("@typeid",model.typeid),
                        new SQLiteParameter("@isshow",model.IsSelected),
                        new SQLiteParameter("@itypesortno",model.itypesortno)
                    };
                lstParam.Add(para);
            }

            // Runs the same statement once per parameter array; the bool result of ExecuteSql is
            // dropped.
            SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql, lstParam);

        }
      
        //Delete Data into t_bi_weighttype_show
       public bool DelAllWeightShowType()
        {
            // Empties t_bi_weighttype_show for all tenants; SaveAllWeightShowTypeSet then adds the
            // chosen types back.
            String StrSql = "delete from  t_bi_weighttype_show ";
            return SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql);
        }

        /// <summary>
        /// Same REPLACE pattern as SaveAllShowTypeSet, but stores level in place of isshow and the
        /// sort number; a row being present is what GetShowWeightData and GetWeightShowType treat
        /// as shown.
        /// </summary>
        public void SaveAllWeightShowTypeSet(List<t_bi_type_Model> list)
        {
            if (list == null) return;
            if (list.Count <= 0) return;

            String StrSql = "replace into t_bi_weighttype_show" +
            " ( id,spid,typeid,level )" +
            " values" +
            " ( @id,@spid,@typeid,@level)";

            List<SQLiteParameter[]> lstParam = new List<SQLiteParameter[]>();
            foreach (t_bi_type_Model model in list)
            {
                SQLiteParameter[] para =
                    {
                        new SQLiteParameter("@id", model.id),
                        new SQLiteParameter("@spid",model.spid),
                        new SQLiteParameter("@typeid",model.typeid),
                        new SQLiteParameter("@level",model.level)
                    };
                lstParam.Add(para);
            }

            SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql, lstParam);

        }
        /// <summary>
        /// Returns the leaf types below level 1. level2Count counts the active level-3 types whose
        /// typeid2 is b's typeid. The outer filter keeps a type when its typeid3 equals its own
        /// typeid, as a level-3 entry does, or when it has no level-3 children. A level-2 type 0301
        /// with child 030101 is therefore replaced by that child, while a childless level-2 type
        /// 0302 is kept.
        /// </summary>
        public List<T> GetShowLevel2TypeData<T>(string AndCondition = null, string Groupby = null)
        {
            List<T> list = new List<T>();
            String StrSql = "";
            if (CommBusiness.systemParam.ShowProductAllType == "1")
            {
                StrSql = " SELECT * FROM ( Select (select count(*) from t_bi_type a where a.typeid2 = b.typeid and a.level = 3 and a.status > 0 and a.spid = "+CommBusiness.systemParam.spid+ ") as level2Count, * From t_bi_type b) t"+
                " WHERE t.status > 0 and t.level > 1 and (t.typeid3 = t.typeid or t.level2Count = 0) " + AndCondition + "";
            }
            else
            {
                // The inner select is first cut to types whose typeid1 has a t_bi_type_show row
                // with isshow 1, the same rule GetProductData applies when not all types are
                // shown.
                StrSql = " SELECT * FROM ( Select (select count(*) from t_bi_type a where a.typeid2 = b.typeid and a.level = 3 and a.status > 0 and a.spid = "+CommBusiness.systemParam.spid+ ") as level2Count, * From t_bi_type b where b.typeid1 in (Select typeid from t_bi_type_show where ifnull(isshow,0) = 1)) t "+
                " WHERE t.status > 0 and t.level > 1 and (t.typeid3 = t.typeid or t.level2Count = 0) " + AndCondition + "";
            }
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;
        }

        /// <summary>
        /// Same leaf-type query as the ShowProductAllType "1" branch above, used whatever the
        /// setting is, so types under hidden top-level types are included.
        /// </summary>
        public List<T> GetDownLevel2TypeData<T>(string AndCondition = null, string Groupby = null)
        {
            List<T> list = new List<T>();
            String StrSql = "";
            StrSql = " SELECT * FROM ( Select (select count(*) from t_bi_type a where a.typeid2 = b.typeid and a.level = 3 and a.status > 0 and a.spid = "+CommBusiness.systemParam.spid+ ") as level2Count, * From t_bi_type b) t" +
                " WHERE t.status > 0 and t.level > 1 and (t.typeid3 = t.typeid or t.level2Count = 0) " + AndCondition + "";
            list = SeviceLayer.DbService.DbHelper.ExecuteList<T>(StrSql);
            return list;
        }

        /// <summary>
        /// Maps one row of a DataTable returned here, such as from GetProductData, into type T
        /// through DbHelper.
        /// </summary>
        public T DataRowToModel<T>(DataRow DataRow)
        {
            return SeviceLayer.DbService.DbHelper.DataRowToModel<T>(DataRow);
        }

        /// <summary>
        /// Looks up one product of the tenant with status exactly 1 by productid; SqlEscape doubles
        /// any single quote before the value goes into the literal.
        /// </summary>
        public t_bi_product_Model QueryProduct(string productid)
        {
            string StrSql = string.Format("select * From t_bi_product where status = 1 and spid ={0} and productid = '{1}'", CommBusiness.systemParam.spid.ToString(), SqlEscape(productid));
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_product_Model>(StrSql);
        }

        /// <summary>
        /// Same lookup pattern as QueryProduct, for a single active type by typeid.
        /// </summary>
        public t_bi_type_Model QueryType(string typeid)
        {
            string StrSql = string.Format("select * From t_bi_type where status = 1 and spid ={0} and typeid = '{1}'", CommBusiness.systemParam.spid.ToString(), SqlEscape(typeid));
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_type_Model>(StrSql);
        }
        /// <summary>
        /// Asks the server to change a product's sell price and returns the raw reply text, or an
        /// empty string when the reply is blank or the request throws (the exception is logged).
        /// The reply is not parsed here, and the local table is only changed by ChangeDBsellprice.
        /// </summary>
        public string Changesellprice(string productid, String price)
        {
            string retstr = "";
            try
            {
                Dictionary<string, string> parmDict = new Dictionary<string, string>();
                parmDict.Add("productid", productid);
                parmDict.Add("price", price);
                String url = Constants.SERVER_URL + "/sale/updateprice";
                string postresult = ClientSynBusiness.ZMHttpRequest(url, parmDict, 0);
                if (!string.IsNullOrWhiteSpace(postresult))
                {
                    retstr = postresult;
                }

            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("请求接口Changesellprice异常:" + ex.Message);
            }
            return retstr;
        }
        /// <summary>
        /// Writes the new sell price into the local product row; price and productid are bound as
        /// parameters, spid is concatenated.
        /// </summary>
        public bool ChangeDBsellprice(string productid, String price)
        {
            string StrSql = "update t_bi_product set sellprice= @price where productid=@productid and spid=" + CommBusiness.systemParam.spid;
            SQLiteParameter[] param = {
                         new SQLiteParameter("@price", price),
                         new SQLiteParameter("@productid", productid)
                    };
            return SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql, param);
        }

        public t_bi_product_Model QueryProductByBarCode(string code)
        {
            string StrSql = string.Format("select * From t_bi_product where status = 1 and spid ={0} and barcode = '{1}'", CommBusiness.systemParam.spid.ToString(), SqlEscape(code));
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_product_Model>(StrSql);
        }

        public List<t_bi_type_Model> QueryProductTypeAll()
        {
            string StrSql = string.Format("select * from t_bi_type where status=1 and spid={0}", CommBusiness.systemParam.spid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_type_Model>(StrSql);
        }

        /// <summary>
        /// Proposes the next code for a new type from the largest existing sibling code. code "-1"
        /// means a new top-level type; otherwise Models.level 1 or 2 is the parent's level, and the
        /// child gets the parent's id plus a two-character suffix. Suffixes run 01 to 99, then turn
        /// into digit plus letter: 99 is followed by 1A, a letter moves to the next letter, and
        /// after M the digit goes up and the letter restarts at A. Any other level returns an empty
        /// string.
        /// </summary>
        public string MakeProductTypeCode(ProductTypeModels Models)
        {
            string tempcode = string.Empty;
            // Letter list whose index + 1 gives the letter after a trailing letter.
            List<string> keybollall = GetKeybollallKey();
            if (Models.code == "-1")
            {
                // The CASE gives two-digit numeric codes 0 and all other codes 1; sorting that
                // descending puts letter codes ahead of numeric ones, so once 1A exists it beats
                // 99 as the latest code. Among letter codes the larger string wins, so 2B comes
                // before 1M.
                string StrSql1 = "select typeid1 from t_bi_type where status=1 and spid=" + CommBusiness.systemParam.spid + " and level=1 order by (case when typeid1 glob '[0-9][0-9]' then 0 else 1 end) desc, typeid1 desc limit 1";
                Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql1);
                string dbCode = oResult != null ? oResult.ToString() : "";
                // A letter-suffixed top code is read as digit plus letter, using only the first
                // character as the digit: 1C gives 1D, and 1M gives 2A.
                if (!string.IsNullOrWhiteSpace(dbCode) && keybollall.Contains(dbCode.Substring(dbCode.Length-1, 1)))
                {
                    if (dbCode.Substring(dbCode.Length - 1, 1) == "M")
                    {
                        
                        tempcode = (Convert.ToInt32(dbCode.Substring(0, 1)) + 1) + "A";
                    }
                    else
                    {
                        tempcode = (Convert.ToInt32(dbCode.Substring(0, 1)) ) + keybollall[keybollall.IndexOf(dbCode.Substring(dbCode.Length - 1, 1))+1];
                    }
                }
                else if (!string.IsNullOrWhiteSpace(dbCode))
                {
                    // Numeric top codes count up with zero padding: 07 gives 08, 99 moves to the
                    // letter scheme as 1A, and with no top-level type yet the result is 01.
                    if (dbCode == "99")
                    {
                        tempcode = "1A";
                    }
                    else
                    {
                        tempcode = (Convert.ToInt32(dbCode) + 1).ToString().PadLeft(2, '0');
                    }
                }
                else
                {
                    tempcode = "01";
                }
            }
            else if (Models.level == 1)
            {

                // length(typeid2) < 5 keeps the search to four-character child codes, two for the
                // parent and two for the suffix; descending string order picks the largest among
                // them.
                string StrSql1 = string.Format("select typeid2 from t_bi_type where status=1 and spid=" + CommBusiness.systemParam.spid + " and level=2 and length(typeid2)<5 and typeid1='{0}' order by typeid2 desc limit 1", SqlEscape(Models.typeid1));
                Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql1);
                string dbCode = oResult != null ? oResult.ToString() : "";
                // Position 2 is the digit right after the two-character parent prefix: with parent
                // 03 and latest child 031B the result is 031C, and with 031M it is 032A.
                if (!string.IsNullOrWhiteSpace(dbCode) && keybollall.Contains(dbCode.Substring(dbCode.Length - 1, 1)))
                {
                    if (dbCode.Substring(dbCode.Length - 1, 1) == "M")
                    {
                        tempcode = Models.typeid1 + (Convert.ToInt32(dbCode.Substring(2, 1)) + 1) + "A";
                    }
                    else
                    {
                        tempcode = Models.typeid1 + (Convert.ToInt32(dbCode.Substring(2, 1))) + keybollall[keybollall.IndexOf(dbCode.Substring(dbCode.Length - 1, 1))+1];
                    }
                }
                else if (!string.IsNullOrWhiteSpace(dbCode))
                {
                    // Otherwise the last two characters are the counter: 0307 gives 0308, 0399
                    // gives 031A, and with no child yet the result is 0301.
                    if (Convert.ToInt32(dbCode.Substring(2, 2)) == 99)
                    {
                        tempcode = Models.typeid1 + "1A";
                    }
                    else
                    {
                        tempcode = Models.typeid1 + (Convert.ToInt32(dbCode.Substring(2, 2)) + 1).ToString().PadLeft(2, '0');
                    }
                }
                else
                {
                    tempcode = Models.typeid1 + "01";
                }
            }
            else if (Models.level == 2)
            {
                // Same scheme one level down: typeid3 codes are at most six characters and the
                // suffix starts at position 4, after the four-character parent. Under 0301, 030102
                // is followed by 030103, 030199 by 03011A, 03011C by 03011D, and an empty result
                // by 030101.
                string StrSql1 = string.Format("select typeid3 from t_bi_type where status=1 and spid=" + CommBusiness.systemParam.spid + " and level=3 and length(typeid3)<7 and typeid2='{0}' order by typeid3 desc limit 1", SqlEscape(Models.typeid2));
                Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql1);
                string dbCode = oResult != null ? oResult.ToString() : "";
                if (!string.IsNullOrWhiteSpace(dbCode) && keybollall.Contains(dbCode.Substring(dbCode.Length - 1, 1)))
                {
                    if (dbCode.Substring(dbCode.Length - 1, 1) == "M")
                    {
                        tempcode = Models.typeid2 + (Convert.ToInt32(dbCode.Substring(4, 1)) + 1) + "A";
                    }
                    else
                    {
                        tempcode = Models.typeid2 + (Convert.ToInt32(dbCode.Substring(4, 1))) + keybollall[keybollall.IndexOf(dbCode.Substring(dbCode.Length - 1, 1))+1];
                    }
                }
                else if (!string.IsNullOrWhiteSpace(dbCode))
                {
                    if (Convert.ToInt32(dbCode.Substring(4, 2)) == 99)
                    {
                        tempcode = Models.typeid2 + "1A";
                    }
                    else
                    {
                        tempcode = Models.typeid2 + (Convert.ToInt32(dbCode.Substring(4, 2)) + 1).ToString().PadLeft(2, '0');
                    }
                }
                else
                {
                    tempcode = Models.typeid2 + "01";
                }
            }

            return tempcode;
        }

        /// <summary>
        /// Builds a new list of the 26 uppercase letters on each call, so a caller that changes it
        /// affects no other caller; the index order is what sets the next letter in
        /// MakeProductTypeCode.
        /// </summary>
        public List<string> GetKeybollallKey()
        {
            List<string> listkeybollall = new List<string> {
            "A","B","C","D","E","F","G","H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z"
            };
            return listkeybollall;
        }

        /// <summary>
        /// Adds a type row with every column bound as a parameter. A plain INSERT that clashes on a
        /// primary or unique key fails in SQLite, whereas ReplaceProductType below overwrites the
        /// existing row.
        /// </summary>
        public bool InsertProductType(ProductTypeModels model)
        {
            string strSql = "Insert into t_bi_type ( id,typeid,spid,code,name,level,typeid1,typeid2,typeid3,status,createtime,updatetime,operid,opername ) values ( @id,@typeid,@spid,@code,@name,@level,@typeid1,@typeid2,@typeid3,@status,@createtime,@updatetime,@operid,@opername )";
            SQLiteParameter[] param = {
                         new SQLiteParameter("@id",  model.id),
                         new SQLiteParameter("@typeid", model.typeid),
                         new SQLiteParameter("@spid",model.spid),
                         new SQLiteParameter("@code", model.code),
                         new SQLiteParameter("@name",model.name),
                         new SQLiteParameter("@level",model.level),
                         new SQLiteParameter("@typeid1", model.typeid1),
                         new SQLiteParameter("@typeid2",model.typeid2),
                         new SQLiteParameter("@typeid3",model.typeid3),
                         new SQLiteParameter("@status",  model.status),
                         new SQLiteParameter("@createtime", model.createtime),
                         new SQLiteParameter("@updatetime", model.updatetime),
                          new SQLiteParameter("@operid", model.operid),
                         new SQLiteParameter("@opername",model.opername)
                    };
            return SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, param);
        }

        /// <summary>
        /// REPLACE deletes any row that clashes on a key and inserts this one, so columns not named
        /// in the list are reset to their defaults on the row that is replaced.
        /// </summary>
        public bool ReplaceProductType(ProductTypeModels model)
        {
            string strSql = "replace into t_bi_type ( id,typeid,spid,code,name,level,typeid1,typeid2,typeid3,status,createtime,updatetime,operid,opername ) values ( @id,@typeid,@spid,@code,@name,@level,@typeid1,@typeid2,@typeid3,@status,@createtime,@updatetime,@operid,@opername )";
            SQLiteParameter[] param = {
                         new SQLiteParameter("@id",  model.id),
                         new SQLiteParameter("@typeid", model.typeid),
                         new SQLiteParameter("@spid",model.spid),
                         new SQLiteParameter("@code", model.code),
                         new SQLiteParameter("@name",model.name),
                         new SQLiteParameter("@level",model.level),
                         new SQLiteParameter("@typeid1", model.typeid1),
                         new SQLiteParameter("@typeid2",model.typeid2),
                         new SQLiteParameter("@typeid3",model.typeid3),
                         new SQLiteParameter("@status",  model.status),
                         new SQLiteParameter("@createtime", model.createtime),
                         new SQLiteParameter("@updatetime", model.updatetime),
                          new SQLiteParameter("@operid", model.operid),
                         new SQLiteParameter("@opername",model.opername)
                    };
            return SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, param);
        }

        /// <summary>
        /// Searches active products of the tenant, optionally inside a type subtree and by a text
        /// fragment. A null Tmodel or code "-1", the root entry also used by MakeProductTypeCode,
        /// means no type filter.
        /// </summary>
        public System.Data.DataTable SearchProduct(ProductTypeModels Tmodel, string LmProductCodeText, string orderbysql = "")
        {
            string strSql = "select * from t_bi_product where status=1 and spid = " + CommBusiness.systemParam.spid ;
            if (Tmodel != null && Tmodel.code != "-1")
            {
                // The subquery collects every type whose typeid1, typeid2 or typeid3 equals the
                // chosen id, so picking a level-1 type also matches products filed under its
                // level-2 and level-3 descendants.
                string strSqlTypeId = string.Format("select typeid From t_bi_type where status = 1 and spid ={0} and (typeid1 = '{1}' or typeid2 = '{1}' or typeid3 = '{1}' )", CommBusiness.systemParam.spid.ToString(), SqlEscape(Tmodel.typeid));
                strSql += " and typeid in ( " + strSqlTypeId + " )";
            }
            if (!string.IsNullOrWhiteSpace(LmProductCodeText))
            {
                string searchText = SqlEscape(LmProductCodeText);
                // Matches the text anywhere in barcode, name or helpcode. SqlEscape only doubles
                // quotes, so a % or _ in the text still works as a LIKE wildcard.
                strSql += " and ( barcode like '%" + searchText + "%' or name like '%" + searchText + "%' or helpcode like '%" + searchText + "%' )";
            }
            // orderbysql is appended as given and so has to include the order by keyword; when it
            // is blank, results are sorted by productid.
            if (string.IsNullOrWhiteSpace(orderbysql))
            {
                strSql += " order by productid ";
            }
            else
            {
                strSql += " " + orderbysql;
            }
            return SeviceLayer.DbService.DbHelper.ExecuteDataTable(strSql);
        }

        /// <summary>
        /// Returns active products of the tenant whose pricetype is 2 or 3, with no ordering.
        /// </summary>
        public System.Data.DataTable SearchALLElecProduct()
        {
            string strSql = "select * from t_bi_product where status=1 and (pricetype = 2 or pricetype = 3) and spid = " + CommBusiness.systemParam.spid;
          
            return SeviceLayer.DbService.DbHelper.ExecuteDataTable(strSql);
        }

        /// <summary>
        /// A null model returns false without touching the database. id is not in the column list,
        /// so the new row takes the table's default id. appupdateflag comes from the model; a value
        /// above 0 makes the row appear in QueryLocalAddProduct.
        /// </summary>
        public bool InsertProduct(t_bi_product_Model model)
        {
            if (model == null) return false;
            string strSql = "insert into t_bi_product" +
            " ( productid,spid,code,barcode,name,shortname,helpcode,size,packagenum,packageid,typeid,typename,unit,brandname,itemtype,pricetype,selltype,joinrate,inprice,sellprice,minsellprice,mprice1,mprice2,mprice3,pfprice1,pfprice2,pfprice3" +
            ",pstype,psprice,home,stockflag,maxstock,minstock,pointtype,pointbase,point,validday,deducttype,deductvalue,sellflag,changepriceflag,colorsizeflag,dscflag,presentflag,vendorid,vendorname,imageurl,status,createtime,updatetime,operid,opername,pointflag,appupdateflag,promotionflag,initstorage )" +
            " values" +
            " (@productid,@spid,@code,@barcode,@name,@shortname,@helpcode,@size,@packagenum,@packageid,@typeid,@typename,@unit,@brandname,@itemtype,@pricetype,@selltype,@joinrate,@inprice,@sellprice,@minsellprice,@mprice1,@mprice2,@mprice3,@pfprice1,@pfprice2,@pfprice3,"+
            "@pstype,@psprice,@home,@stockflag,@maxstock,@minstock,@pointtype,@pointbase,@point,@validday,@deducttype,@deductvalue,@sellflag,@changepriceflag,@colorsizeflag,@dscflag,@presentflag,@vendorid,@vendorname,@imageurl,@status,@createtime,@updatetime,@operid,@opername,@pointflag,@appupdateflag,@promotionflag,@initstorage )";

            SQLiteParameter[] paras =
                    {
                        new SQLiteParameter("@productid",  model.productid),
                        new SQLiteParameter("@spid",  model.spid),
                        new SQLiteParameter("@code",  model.code),
                        new SQLiteParameter("@barcode",  model.barcode),
                        new SQLiteParameter("@name",  model.name),
                        new SQLiteParameter("@shortname",  model.shortname),
                        new SQLiteParameter("@helpcode",  model.helpcode),
                        new SQLiteParameter("@size",  model.size),
                          new SQLiteParameter("@packagenum",  model.packagenum),
                            new SQLiteParameter("@packageid",  model.packageid),
                            new SQLiteParameter("@typeid",  model.typeid),
                            new SQLiteParameter("@typename",  model.typename),
                            new SQLiteParameter("@unit",  model.unit),
                            new SQLiteParameter("@brandname",  model.brandname),
                        new SQLiteParameter("@itemtype",  model.itemtype),
                        new SQLiteParameter("@pricetype",  model.pricetype),
                        new SQLiteParameter("@selltype",  model.selltype),
                        new SQLiteParameter("@joinrate",  model.joinrate),
                        new SQLiteParameter("@inprice",  model.inprice),
                        new SQLiteParameter("@sellprice",  model.sellprice),
                        new SQLiteParameter("@minsellprice",  model.minsellprice),
                        new SQLiteParameter("@mprice1",  model.mprice1),
                        new SQLiteParameter("@mprice2",  model.mprice2),
                          new SQLiteParameter("@mprice3",  model.mprice3),
                            new SQLiteParameter("@pfprice1",  model.pfprice1),
                            new SQLiteParameter("@pfprice2",  model.pfprice2),
                            new SQLiteParameter("@pfprice3",  model.pfprice3),
                            new SQLiteParameter("@pstype",  model.pstype),
                            new SQLiteParameter("@psprice",  model.psprice),
                        new SQLiteParameter("@home",  model.home),
                        new SQLiteParameter("@stockflag",  model.stockflag),
                        new SQLiteParameter("@maxstock",  model.maxstock),
                        new SQLiteParameter("@minstock",  model.minstock),
                        new SQLiteParameter("@pointtype",  model.pointtype),
                        new SQLiteParameter("@pointbase",  model.pointbase),
                        new SQLiteParameter("@point",  model.point),
                          new SQLiteParameter("@validday",  model.validday),
                            new SQLiteParameter("@deducttype",  model.deducttype),
                            new SQLiteParameter("@deductvalue",  model.deductvalue),
                            new SQLiteParameter("@sellflag",  model.sellflag),
                            new SQLiteParameter("@changepriceflag",  model.changepriceflag),
                        new SQLiteParameter("@colorsizeflag",  model.colorsizeflag),
                        new SQLiteParameter("@dscflag",  model.dscflag),
                        new SQLiteParameter("@presentflag",  model.presentflag),
                        new SQLiteParameter("@vendorid",  model.vendorid),
                        new SQLiteParameter("@vendorname",  model.vendorname),
                          new SQLiteParameter("@imageurl",  model.imageurl),
                            new SQLiteParameter("@status",  model.status),
                            new SQLiteParameter("@createtime",  model.createtime),
                            new SQLiteParameter("@updatetime",  model.updatetime),
                            new SQLiteParameter("@operid",  model.operid),
                        new SQLiteParameter("@opername",  model.opername),
                        new SQLiteParameter("@pointflag",  model.pointflag),
                        new SQLiteParameter("@appupdateflag",  model.appupdateflag),
                        new SQLiteParameter("@promotionflag",  model.promotionflag),
                        new SQLiteParameter("@initstorage",  model.initstorage)
                    };

            return SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, paras);
        }

        /// <summary>
        /// Returns the same rows as GetProductUnitlist: active units of the tenant.
        /// </summary>
        public List<t_bi_unit_Model> QueryUnitAll()
        {
            string StrSql = string.Format("select * from t_bi_unit where status=1 and spid={0}", CommBusiness.systemParam.spid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_unit_Model>(StrSql);
        }

        /// <summary>
        /// Products with appupdateflag &gt; 0; UpdateProductUpFlag sets the flag back to 0 one
        /// product at a time, so each handled product drops out of later calls.
        /// </summary>
        public List<t_bi_product_Model> QueryLocalAddProduct()
        {
            string StrSql = string.Format("select * from t_bi_product where status=1 and spid={0} and appupdateflag > 0 ", CommBusiness.systemParam.spid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_Model>(StrSql);
        }

        /// <summary>
        /// Sets appupdateflag to 0 and overwrites the local id with the id passed in, finding the
        /// row by productid and tenant; anything holding the old id no longer matches the row
        /// afterwards.
        /// </summary>
        public bool UpdateProductUpFlag(String productid, String id)
        {
            string StrSql = "update t_bi_product set appupdateflag= 0 " +
                            " ,id=@id" +
                            " where productid=@productid and spid=" + CommBusiness.systemParam.spid;
            SQLiteParameter[] param = {
                         new SQLiteParameter("@id", id),
                         new SQLiteParameter("@productid", productid)
                    };
            return SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql, param);
        }

        /// <summary>
        /// Returns the product's active size rows, limited to ptype 7.
        /// </summary>
        public List<t_bi_product_size_Model> GetProductSizeList(string productid)
        {
            string StrSql = string.Format("select * from t_bi_product_size where status=1 and spid={0} and ptype = 7 and productid = '{1}' ", CommBusiness.systemParam.spid.ToString(), SqlEscape(productid));
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_size_Model>(StrSql);
        }

        /// <summary>
        /// Finds the product behind an extra barcode in t_bi_product_barcode. The stored code is
        /// trimmed before the comparison; the argument is compared as given.
        /// </summary>
        public t_bi_product_Model QueryProductBarCodeByCode(string code)
        {
            string StrSql = string.Format("select a.* From t_bi_product a, t_bi_product_barcode b where a.status = 1 and a.spid ={0} and a.productid=b.productid and trim(b.code) = '{1}'", CommBusiness.systemParam.spid.ToString(), SqlEscape(code));
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_product_Model>(StrSql);
        }

        public List<t_bi_unit_Model> GetProductUnitlist()
        {
            String strsql = " select * from t_bi_unit where status=1 and spid=" + CommBusiness.systemParam.spid + "";
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_unit_Model>(strsql);
        }

        /// <summary>
        /// Main-barcode lookup limited to active products with itemtype 1.
        /// </summary>
        public t_bi_product_Model GetPTProductDTBybarcode(string barcode)
        {
            String strsql = "select * from t_bi_product where status=1 and itemtype= 1 and barcode ='"+ SqlEscape(barcode) + "' and spid =" + CommBusiness.systemParam.spid + "";
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_product_Model>(strsql);
        }    

        /// <summary>
        /// Supplier scope follows the store's supflag. 0 keeps only suppliers whose sid is the
        /// current store; any other value takes suppliers of every store of the tenant that is
        /// active, not stopped and has supflag 1, with ifnull reading a null supflag as 1.
        /// </summary>
        public List<t_supplier_info_Model> GetvendorList()
        {
            String strsql = "select * from t_supplier_info where status=1 and spid=" + CommBusiness.systemParam.spid + "";
            if (CommBusiness.systemParam.StoreInfo.supflag == 0)
            {
                strsql += " and sid = " + CommBusiness.GetSID();
            }
            else
            {
                strsql += " and sid in (SELECT id FROM sys_store where spid = "+CommBusiness.GetSPID()+ " and ifnull(supflag,1) = 1 and stopflag = 0 and status = 1)";
            }

            return SeviceLayer.DbService.DbHelper.ExecuteList<t_supplier_info_Model>(strsql);
        }

        /// <summary>
        /// Active brands of the tenant, unsorted.
        /// </summary>
        public List<t_bi_brand_Model> GetbrandnameList()
        {
            String strsql = "select * from t_bi_brand where status=1 and spid=" + CommBusiness.systemParam.spid + "";
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_brand_Model>(strsql);
        }

        /// <summary>
        /// Writes a product refresh in one SQLite transaction: products, then sizes, barcodes and
        /// colour-size rows, each through REPLACE so rows with the same key are overwritten. Any
        /// exception rolls all four tables back, logs the full exception and returns false;
        /// otherwise it commits and returns true. An empty product list returns false before any
        /// transaction starts, and a null one throws at list.Count.
        /// </summary>
        public bool UpdateProductManage_Old(List<t_bi_product_Model> list,
            List<t_bi_product_size_Model> ProductSlist,
            List<t_bi_product_barcode_Model> ProductBlist,
            List<ProductColorSizeModel> ProductColorSizeList)
        {
            if (list.Count <= 0) return false;
            SQLiteConnection conn = SeviceLayer.DbService.DbHelper.getConnection();
            IDbTransaction transaction = conn.BeginTransaction();
            // This column list carries id, itemstatus, colorgroupid and sizegroupid but not
            // appupdateflag, so because REPLACE builds the row afresh, every product written here
            // gets the column default for appupdateflag.
            string productstrSql = "replace into t_bi_product ( id,productid,spid,code,barcode,name,shortname,helpcode,size,packagenum,packageid,typeid,typename,unit,brandname,itemtype,pricetype,selltype,joinrate,inprice,sellprice,minsellprice,mprice1,mprice2,mprice3,pfprice1,pfprice2,pfprice3,pstype,psprice,home,stockflag,maxstock,minstock,pointtype,pointbase,point,validday,deducttype,deductvalue,sellflag,changepriceflag,colorsizeflag,dscflag,presentflag,vendorid,vendorname,imageurl,status,createtime,updatetime,operid,opername,pointflag,itemstatus,colorgroupid, sizegroupid,promotionflag,initstorage ) "+
            "values ( @id,@productid,@spid,@code,@barcode,@name,@shortname,@helpcode,@size,@packagenum,@packageid,@typeid,@typename,@unit,@brandname,@itemtype,@pricetype,@selltype,@joinrate,@inprice,@sellprice,@minsellprice,@mprice1,@mprice2,@mprice3,@pfprice1,@pfprice2,@pfprice3,"+
             "@pstype,@psprice,@home,@stockflag,@maxstock,@minstock,@pointtype,@pointbase,@point,@validday,@deducttype,@deductvalue,@sellflag,@changepriceflag,@colorsizeflag,@dscflag,@presentflag,@vendorid,@vendorname,@imageurl,@status,@createtime,@updatetime,@operid,@opername,@pointflag,@itemstatus,@colorgroupid,@sizegroupid,@promotionflag,@initstorage )";

            string productsizestrSql = "replace into t_bi_product_size ( id,sid,spid,productid,sizename,sellprice,minsellprice,mprice1,mprice2,mprice3,operid,opername,packageid,packagenum,packagerate,psort,ptype,packageflag,status,sizecode,createtime,updatetime ) values ( @id,@sid,@spid,@productid,@sizename,@sellprice,@minsellprice,@mprice1,@mprice2,@mprice3,@operid,@opername,@packageid,@packagenum,@packagerate,@psort,@ptype,@packageflag,@status,@sizecode,@createtime,@updatetime)";
            string barcodestrSql = "replace into t_bi_product_barcode ( id,sid,spid,code,productid,memo,status,createtime,updatetime,operid,opername ) values ( @id,@sid,@spid,@code,@productid,@memo,@status,@createtime,@updatetime,@operid,@opername )";
            string colorstrSql = "replace into t_bi_product_colorsize_list ( id,spid,productid,colorcode,sizecode,cscode,cscodeother,remark,status,createtime,updatetime,operid,opername ) values ( @id,@spid,@productid,@colorcode,@sizecode,@cscode,@cscodeother,@remark,@status,@createtime,@updatetime,@operid,@opername )";

            try
            {
                foreach (var model in list)
                {
                    SQLiteParameter[] productpara =
                   {
                        new SQLiteParameter("@id", model.id ),
                        new SQLiteParameter("@productid", model.productid ),
                        new SQLiteParameter("@spid", model.spid ),
                        new SQLiteParameter("@code", model.code ),
                        new SQLiteParameter("@barcode", model.barcode ),
                        new SQLiteParameter("@name", model.name ),
                        new SQLiteParameter("@shortname", model.shortname),
                        new SQLiteParameter("@helpcode", model.helpcode),
                        new SQLiteParameter("@size", model.size),
                        new SQLiteParameter("@packagenum", model.packagenum),
                        new SQLiteParameter("@packageid", model.packageid ),
                        new SQLiteParameter("@typeid", model.typeid ),
                        new SQLiteParameter("@typename", model.typename),
                        new SQLiteParameter("@unit", model.unit),
                        new SQLiteParameter("@brandname", model.brandname),
                        new SQLiteParameter("@itemtype", model.itemtype ),
                        new SQLiteParameter("@pricetype", model.pricetype ),
                        new SQLiteParameter("@selltype", model.selltype),
                        new SQLiteParameter("@joinrate", model.joinrate),
                        new SQLiteParameter("@inprice", model.inprice),
                        new SQLiteParameter("@sellprice", model.sellprice ),
                        new SQLiteParameter("@minsellprice", model.minsellprice),
                        new SQLiteParameter("@mprice1", model.mprice1 ),
                        new SQLiteParameter("@mprice2", model.mprice2 ),
                        new SQLiteParameter("@mprice3", model.mprice3 ),
                        new SQLiteParameter("@pfprice1", model.pfprice1),
                        new SQLiteParameter("@pfprice2", model.pfprice2),
                        new SQLiteParameter("@pfprice3", model.pfprice3),
                        new SQLiteParameter("@pstype", model.pstype ),
                        new SQLiteParameter("@psprice", model.psprice ),
                        new SQLiteParameter("@home", model.home ),
                        new SQLiteParameter("@stockflag", model.stockflag ),
                        new SQLiteParameter("@maxstock", model.maxstock ),
                        new SQLiteParameter("@minstock", model.minstock ),
                        new SQLiteParameter("@pointtype", model.pointtype ),
                        new SQLiteParameter("@pointbase", model.pointbase ),
                        new SQLiteParameter("@point", model.point ),
                        new SQLiteParameter("@validday", model.validday ),
                        new SQLiteParameter("@deducttype", model.deducttype ),
                        new SQLiteParameter("@deductvalue", model.deductvalue ),
                        new SQLiteParameter("@sellflag", model.sellflag ),
                        new SQLiteParameter("@changepriceflag", model.changepriceflag ),
                        new SQLiteParameter("@colorsizeflag", model.colorsizeflag),
                        new SQLiteParameter("@dscflag", model.dscflag ),
                        new SQLiteParameter("@presentflag", model.presentflag),
                        new SQLiteParameter("@vendorid", model.vendorid ),
                        new SQLiteParameter("@vendorname", model.vendorname),
                        new SQLiteParameter("@imageurl", model.imageurl),
                        new SQLiteParameter("@status", model.status),
                        new SQLiteParameter("@createtime", model.createtime),
                        new SQLiteParameter("@updatetime", model.updatetime),
                        new SQLiteParameter("@operid", model.operid),
                        new SQLiteParameter("@opername", model.opername),
                        new SQLiteParameter("@pointflag", model.pointflag ),
                        new SQLiteParameter("@itemstatus", model.itemstatus ),
                        new SQLiteParameter("@colorgroupid", model.colorgroupid),
                        new SQLiteParameter("@sizegroupid", model.sizegroupid),
                        new SQLiteParameter("@promotionflag", model.promotionflag ),
                        new SQLiteParameter("@initstorage", model.initstorage )
                    };

                    SQLiteCommand productdbCommand = new SQLiteCommand(conn);
                    productdbCommand.CommandText = productstrSql;
                    productdbCommand.Parameters.AddRange(productpara);
                    productdbCommand.ExecuteNonQuery();
                }

                // The child lists are optional; a null or empty list skips its table, and the
                // products alone are still committed.
                if (ProductSlist != null && ProductSlist.Count() > 0)
                {
                    foreach (t_bi_product_size_Model model in ProductSlist)
                    {
                        SQLiteParameter[] paras =
                       {
                            new SQLiteParameter("@id", model.id),
                            new SQLiteParameter("@sid", model.sid),
                            new SQLiteParameter("@spid", model.spid),
                            new SQLiteParameter("@productid", model.productid),
                            new SQLiteParameter("@sizename", model.sizename),
                            new SQLiteParameter("@sellprice", model.sellprice),
                            new SQLiteParameter("@minsellprice", model.minsellprice),
                            new SQLiteParameter("@mprice1", model.mprice1),
                            new SQLiteParameter("@mprice2", model.mprice2),
                            new SQLiteParameter("@mprice3", model.mprice3),
                            new SQLiteParameter("@operid", model.operid),
                            new SQLiteParameter("@opername", model.opername),
                            new SQLiteParameter("@packageid", model.packageid),
                            new SQLiteParameter("@packagenum", model.packagenum),
                              new SQLiteParameter("@packagerate", model.packagerate),
                            new SQLiteParameter("@psort", model.psort),
                            new SQLiteParameter("@ptype", model.ptype),
                            new SQLiteParameter("@packageflag", model.packageflag),
                            new SQLiteParameter("@status", model.status),
                            new SQLiteParameter("@sizecode", model.sizecode),
                            new SQLiteParameter("@createtime", model.createtime),
                            new SQLiteParameter("@updatetime", model.updatetime)
                        };
                        SQLiteCommand sizedbCommand = new SQLiteCommand(conn);
                        sizedbCommand.CommandText = productsizestrSql;
                        sizedbCommand.Parameters.AddRange(paras);
                        sizedbCommand.ExecuteNonQuery();
                    }
                }
                if (ProductBlist != null && ProductBlist.Count() > 0)
                {
                    foreach (t_bi_product_barcode_Model model in ProductBlist)
                    {
                        SQLiteParameter[] paras =
                       {
                            new SQLiteParameter("@id", model.id),
                            new SQLiteParameter("@sid", model.sid),
                            new SQLiteParameter("@spid", model.spid),
                            new SQLiteParameter("@code", model.code),
                            new SQLiteParameter("@productid", model.productid),
                            new SQLiteParameter("@memo", model.memo),
                            new SQLiteParameter("@status", model.status),
                            new SQLiteParameter("@createtime", model.createtime),
                            new SQLiteParameter("@updatetime", model.updatetime),
                            new SQLiteParameter("@operid", model.operid),
                            new SQLiteParameter("@opername", model.opername)
                        };

                        SQLiteCommand barcodedbCommand = new SQLiteCommand(conn);
                        barcodedbCommand.CommandText = barcodestrSql;
                        barcodedbCommand.Parameters.AddRange(paras);
                        barcodedbCommand.ExecuteNonQuery();
                    }
                }

                if (ProductColorSizeList != null && ProductColorSizeList.Count() > 0)
                {
                    foreach (ProductColorSizeModel model in ProductColorSizeList)
                    {
                        SQLiteParameter[] paras =
                       {
                            new SQLiteParameter("@id", model.id),
                            new SQLiteParameter("@spid", model.spid),
                            new SQLiteParameter("@productid", model.productid),
                            new SQLiteParameter("@colorcode", model.colorcode),
                            new SQLiteParameter("@sizecode", model.sizecode),
                            new SQLiteParameter("@cscode", model.cscode),
                            new SQLiteParameter("@cscodeother", model.cscodeother),
                            new SQLiteParameter("@remark", model.remark),
                            new SQLiteParameter("@status", model.status),
                            new SQLiteParameter("@createtime", model.createtime),
                            new SQLiteParameter("@updatetime", model.updatetime),
                            new SQLiteParameter("@operid", model.operid),
                            new SQLiteParameter("@opername", model.opername)
                        };

                        SQLiteCommand barcodedbCommand = new SQLiteCommand(conn);
                        barcodedbCommand.CommandText = colorstrSql;
                        barcodedbCommand.Parameters.AddRange(paras);
                        barcodedbCommand.ExecuteNonQuery();
                    }
                }


                // Commit runs only after all four loops finish, so a failure on any row leaves
                // none of this call's writes in place.
                transaction.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // Rollback undoes the rows already written by earlier loops in this call.
                transaction.Rollback();
                SeviceLayer.Log4NetService.NotesToFile("UpdateProduct 异常:" + ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Writes a product refresh: products go through CompareSynBusiness.UpdateProduct and the
        /// three child lists through UpdateDataBusiness.ReplaceData, one call per table, so no
        /// single transaction spans them here. Null or empty lists are skipped, and the method
        /// returns true whatever the callees do.
        /// </summary>
        public bool UpdateProductManage(List<t_bi_product_Model> list,
            List<t_bi_product_size_Model> ProductSlist,
            List<t_bi_product_barcode_Model> ProductBlist,
            List<ProductColorSizeModel> ProductColorSizeList)
        {
            ICompareSynBusiness compareServer = new CompareSynBusiness();
            if (list != null && list.Count() > 0)
            {
                compareServer.UpdateProduct(list);
            }
            if (ProductSlist != null && ProductSlist.Count() > 0)
            {
                DBBusiness.UpdateDataBusiness.ReplaceData("t_bi_product_size", "", ProductSlist);
            }
            if (ProductBlist != null && ProductBlist.Count() > 0)
            {
                DBBusiness.UpdateDataBusiness.ReplaceData("t_bi_product_barcode", "", ProductBlist);
            }
            if (ProductColorSizeList != null && ProductColorSizeList.Count() > 0)
            {
                DBBusiness.UpdateDataBusiness.ReplaceData("t_bi_product_colorsize_list", "", ProductColorSizeList);
            }
            return true;

        }

        /// <summary>
        /// Pulls the products, sizes, barcodes and colour-size rows changed since updatetime from
        /// the server through ClientSynBusiness, then stores them with UpdateProductManage. That
        /// call always returns true, so the result is true unless an exception escapes.
        /// </summary>
        public bool RefreshProductManage(string updatetime)
        {
            bool isProcessRetSuccess = false;
            List<t_bi_product_Model> productList = ClientSynBusiness.CheckProduct(updatetime);
            List<t_bi_product_size_Model> productsizeList = ClientSynBusiness.CheckProductSize(updatetime);
            List<t_bi_product_barcode_Model> productbarcodeList = ClientSynBusiness.CheckProductbarcode(updatetime);
            List<ProductColorSizeModel> productColorSizeList = ClientSynBusiness.CheckProductColorSize(updatetime);
            if (UpdateProductManage(productList, productsizeList, productbarcodeList, productColorSizeList))
            {
                isProcessRetSuccess = true;
            }
            return isProcessRetSuccess;
        }
        /// <summary>
        /// Stores one product together with the size, barcode and colour-size lists it carries. A
        /// null product returns false; null child lists are skipped by UpdateProductManage.
        /// </summary>
        public bool RefreshProductManage(t_bi_product_Model productInfo)
        {
            bool isProcessRetSuccess = false;
            if (productInfo == null)
                return isProcessRetSuccess;
            List<t_bi_product_Model> productList = new List<t_bi_product_Model>();
            productList.Add(productInfo);
            List<t_bi_product_size_Model> productsizeList = productInfo.resizelist;
            List<t_bi_product_barcode_Model> productbarcodeList = productInfo.rebarcodelist;
            List<ProductColorSizeModel> productColorSizeList = productInfo.recolorsizelist;
            if (UpdateProductManage(productList, productsizeList, productbarcodeList, productColorSizeList))
            {
                isProcessRetSuccess = true;
            }
            return isProcessRetSuccess;
        }

        /// <summary>
        /// Lists the product's active size rows, each joined on packageid to the product it names,
        /// so every row carries that product's barcode, name and unit; when packageid matches no
        /// product the three are null.
        /// </summary>
        public List<ProductSizeModel> GetProductSizelistByProductid(string productid)
        {
            string sql = "select b.barcode,b.name,b.unit,a.* from t_bi_product_size a left join t_bi_product b on a.packageid=b.productid where a.status =1 and a.productid = '" + SqlEscape(productid) + "' and a.spid=" + CommBusiness.systemParam.spid + "";
            return SeviceLayer.DbService.DbHelper.ExecuteList<ProductSizeModel>(sql);
        }

        /// <summary>
        /// Active extra barcodes of one product within the tenant.
        /// </summary>
        public List<t_bi_product_barcode_Model> GetProductbarcodelistByProductid(string productid)
        {
            string sql = "select * from t_bi_product_barcode where status =1 and productid = '" + SqlEscape(productid) + "' and spid=" + CommBusiness.systemParam.spid + "";
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_barcode_Model>(sql);
        }

        /// <summary>
        /// True when any active product of the tenant has this exact typeid, and also when the
        /// scalar comes back null, so a null result is treated as the type being in use.
        /// </summary>
        public bool IshaveProductByType(string Code)
        {
            string StrSql = "select Count(*) from t_bi_product where status=1 and typeid='" + SqlEscape(Code) + "' and spid=" + CommBusiness.systemParam.spid + "";
            Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql);
            if ((oResult != null && Convert.ToInt32(oResult) > 0) || oResult == null) return true;
            else return false;
        }

        /// <summary>
        /// Returns the leaf types of the tree: every level-3 type, level-2 types without a level-3
        /// child and level-1 types without a level-2 child, sorted by typeid. With 03, 0301, 030101
        /// and 0302 the result is 030101 and 0302.
        /// </summary>
        public List<t_bi_type_Model> QueryProductSubTypeAll()
        {
            string StrSql = string.Format("select * from t_bi_type a where a.status = 1 and a.spid = {0} " +
            " and ( a.level=3 " +
            "         or (a.level=2 and not exists(select 1 from t_bi_type t where t.level=3 and t.typeid2 = a.typeid)) "+
            "        or (a.level=1 and not exists(select 1 from t_bi_type t where t.level=2 and t.typeid1 = a.typeid)) "+
            "       ) " +
             " order by typeid", CommBusiness.systemParam.spid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_type_Model>(StrSql);
        }
        /// <summary>
        /// Grouping by productid, colorcode and sizecode folds duplicate variant rows into one, and
        /// max() picks a single id, name and RGB from the joined colour and size rows. Names come
        /// from t_bi_color and t_bi_size matched by code within the tenant; stockqty is always 0
        /// here.
        /// </summary>
        public List<ProductColorSizeModel> GetProductColorSizeList(string productid)
        {
            string sql = "";
            List<ProductColorSizeModel> list = new List<ProductColorSizeModel>();
            sql = string.Format("select a.productid,max(color.id) as colorid, a.colorcode as colorcode, max(color.name) as colorname, max(color.colorcode) as colorRGB,"
            + "max(size.id) as sizeid, a.sizecode as sizecode, max(size.name) as sizename, 0 as stockqty " +
            " from t_bi_product_colorsize_list a " +
            " left join t_bi_color color on a.colorcode = color.code and color.status = 1 and color.spid = {1}" +
            " left join t_bi_size size on a.sizecode = size.code and size.status = 1 and size.spid = {1}" +
            " where a.spid={1} and a.status=1 and a.productid = '{2}'" +
            " group by a.productid,a.colorcode,a.sizecode" +
            " order by a.productid,a.colorcode,a.sizecode",
                CommBusiness.GetSID(), CommBusiness.GetSPID(), SqlEscape(productid));
            list = SeviceLayer.DbService.DbHelper.ExecuteList<ProductColorSizeModel>(sql);
            return list;
        }

        /// <summary>
        /// Resolves a scanned colour-size code: a variant row matches when either cscode or
        /// cscodeother equals it, and the product comes back with that variant's colour and size
        /// codes and names. The left joins attach to b, the variant table, which the comma join
        /// links to the product.
        /// </summary>
        public t_bi_product_Model QueryProductByColorCode(string code)
        {
            string StrSql = string.Format("select a.*, b.colorcode as colorcode, color.name as colorname, b.sizecode as sizecode, size.name as sizename, b.cscode as cscode "+
            "From t_bi_product a, t_bi_product_colorsize_list b "+
            "left join t_bi_color color on b.colorcode = color.code and color.status = 1 and color.spid = {0} " +
            "left join t_bi_size size on b.sizecode = size.code and size.status = 1 and size.spid = {0} " +
            "where a.status = 1 and a.spid ={0} and a.productid=b.productid and b.status = 1 and (b.cscode = '{1}' or b.cscodeother = '{1}')", CommBusiness.systemParam.spid.ToString(), SqlEscape(code));
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_product_Model>(StrSql);
        }

        /// <summary>
        /// Unlike GetProductColorSizeList, returns every active variant row as stored, without
        /// grouping, with colour and size names joined in.
        /// </summary>
        public List<ProductColorSizeModel> GetLocalProductColorSizeList(string productid)
        {
            string Sql = string.Format("select a.*,color.name as colorname, size.name as sizename from t_bi_product_colorsize_list a " +
            " left join t_bi_color color on a.colorcode = color.code and color.status = 1 and color.spid = {0}" +
            " left join t_bi_size size on a.sizecode = size.code and size.status = 1 and size.spid = {0}"+
            " where a.spid={0} and a.status=1 and a.productid = '{1}' ",
                    CommBusiness.GetSPID(), SqlEscape(productid));
            return SeviceLayer.DbService.DbHelper.ExecuteList<ProductColorSizeModel>(Sql);
        }

        /// <summary>
        /// Colour groups are the type 1 rows of t_bi_colorsize_group; GetSizeGrouplist reads the
        /// type 2 rows.
        /// </summary>
        public List<t_bi_colorsize_group_Model> GetColorGrouplist()
        {
            String strsql = " select * From t_bi_colorsize_group where status = 1 and type = 1 and spid = " + CommBusiness.systemParam.spid + "";
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_colorsize_group_Model>(strsql);
        }
        public List<t_bi_colorsize_group_Model> GetSizeGrouplist()
        {
            String strsql = " select * From t_bi_colorsize_group where status = 1 and type = 2 and spid = " + CommBusiness.systemParam.spid + "";
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_colorsize_group_Model>(strsql);
        }

        /// <summary>
        /// Members of one colour group, named from t_bi_color by code and spid; the colour row's
        /// status is not checked.
        /// </summary>
        public List<t_bi_color_group_config_Model> GetColorGroupConfiglist(string groupid)
        {
            String StrSql = string.Format(" select a.*, b.name as name From t_bi_color_group_config a left join t_bi_color b on a.colorcode = b.code and b.spid={0} where a.status = 1 and a.spid = {0} and a.groupid = '{1}'",
                CommBusiness.GetSPID(), SqlEscape(groupid));

            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_color_group_config_Model>(StrSql);
        }
        /// <summary>
        /// Same shape as GetColorGroupConfiglist for size groups, named from t_bi_size.
        /// </summary>
        public List<t_bi_size_group_config_Model> GetSizeGroupConfiglist(string groupid)
        {
            String StrSql = string.Format(" select a.*, b.name as name From t_bi_size_group_config a left join t_bi_size b on a.sizecode = b.code and b.spid={0} where a.status = 1 and a.spid = {0} and a.groupid = '{1}'",
                CommBusiness.GetSPID(), SqlEscape(groupid));

            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_size_group_config_Model>(StrSql);
        }

        /// <summary>
        /// Prefix match on code: for typeCode 03 the test substr(code, 1, 2) = '03' matches 03,
        /// 0301 and 030101. The length comes from the raw argument, so a null typeCode throws
        /// before any query runs.
        /// </summary>
        public List<t_bi_type_Model> QueryProductSubType(string typeCode)
        {
            string StrSql = string.Format("select * from t_bi_type where status=1 and spid={0} and substr(code,1, {1}) = '{2}'", CommBusiness.systemParam.spid.ToString(), typeCode.Length, SqlEscape(typeCode));
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_type_Model>(StrSql);
        }

        /// <summary>
        /// Candidates are the type itself and its typeid1 and typeid2 ancestors; among the active
        /// ones (status &gt; 0) the deepest level wins. If 030101 is inactive but 0301 is active,
        /// 0301 is returned. A null result, or one with id 0, is returned as null.
        /// </summary>
        public t_bi_type_Model QueryTypesMemberPoint(string typeid)
        {
            string StrSql = string.Format(@"select * From t_bi_type where spid = {1} and (typeid = '{0}' or typeid in (select typeid1 from t_bi_type where typeid = '{0}' " +
                                            "                                                       union select typeid2 from t_bi_type where typeid = '{0}' )) " +
                                            " and status > 0 order by level desc limit 1 ;", SqlEscape(typeid), CommBusiness.SPID);
            
            t_bi_type_Model model = SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_type_Model>(StrSql);
            if (model == null || model.id == 0)
            {
                return null;
            }
            else
            {
                return model;
            }
        }

        /// <summary>
        /// Returns the sellable products on this store's hot-sale list, optionally filtered by text
        /// and by machine.
        /// </summary>
        public DataTable GetHotSaleProductData(string inputCode)
        {
            DataTable dt = new DataTable();
            // The hot-sale table comes in through a comma join after the left join to types; its
            // spid, sid, productid and status conditions in WHERE limit the products to those on
            // this store's list.
            String StrSql = "select a.*,b.level,b.typeid1,b.typeid2,b.typeid3 from t_bi_product a left join t_bi_type b on a.typeid=b.typeid and b.status > 0, t_bi_product_hotsale hotsale " +
                " where a.spid = " + CommBusiness.systemParam.spid + " and a.status>0 and a.sellflag = 1 and ifnull(a.itemstatus,0) !=2 " +
                "       and hotsale.spid = " + CommBusiness.systemParam.spid + " and hotsale.sid = " + CommBusiness.systemParam.sid + " and hotsale.productid = a.productid and hotsale.status > 0 ";
            if (!string.IsNullOrWhiteSpace(inputCode))
            {
                // The search text is matched anywhere in barcode, code, name, shortname or
                // helpcode; the base SQL ends with a space, which keeps it apart from this
                // fragment.
                StrSql += string.Format("and (a.barcode like '%{0}%' or a.code like '%{0}%' or a.name like '%{0}%' or a.shortname like '%{0}%' or a. helpcode like '%{0}%')  ", SqlEscape(inputCode));
            }
            // With per-machine lists switched on, rows whose macno is '0' and rows for this
            // machine's number are both kept.
            if (CommBusiness.systemParam.UseHotSaleProductByMach == "1")
            {
                StrSql += string.Format(" and hotsale.macno in ('0', '{0}')", CommBusiness.GetMachNo());
            }
            // isort sets the order and barcode breaks ties; a null table from DbHelper is replaced
            // by an empty one, so callers get a DataTable in every case.
            StrSql += " order by hotsale.isort , a.barcode  ";
            dt = SeviceLayer.DbService.DbHelper.ExecuteDataTable(StrSql);
            if (dt == null) dt = new DataTable();
            return dt;
        }

        /// <summary>
        /// Hot-sale rows of this store with the product's name and sell price joined in, ordered by
        /// isort, using the same machine filter as GetHotSaleProductData.
        /// </summary>
        public List<t_bi_product_hotsale_Model> GetProductHotSale()
        {
            string StrSql = "select a.*, b.name as name, b.sellprice as sellprice from t_bi_product_hotsale a, t_bi_product b where a.spid=" + CommBusiness.systemParam.spid + " and a.sid = " + CommBusiness.systemParam.sid + " and a.status > 0 and b.spid=" + CommBusiness.systemParam.spid + " and a.productid = b.productid ";
            if (CommBusiness.systemParam.UseHotSaleProductByMach == "1")
            {
                StrSql += string.Format(" and a.macno in ('0', '{0}')", CommBusiness.GetMachNo());
            }

            StrSql += " order by a.isort  ";
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_hotsale_Model>(StrSql);
        }

        public bool InsertProductHotSale(List<t_bi_product_hotsale_Model> list)
        {
            // An empty list counts as success with no work; a null list throws at list.Count. id
            // is not written, so new rows take the table's default id.
            if (list.Count <= 0) return true;
            string strSql = "insert into t_bi_product_hotsale" +
            " ( spid,sid,productid,saleqty,isort,macno,memo,status,createtime,updatetime,operid,opername,appupdateflag )" +
            " values" +
            " ( @spid,@sid,@productid,@saleqty,@isort,@macno,@memo,@status,@createtime,@updatetime,@operid,@opername,@appupdateflag )";

            List<SQLiteParameter[]> lstParam = new List<SQLiteParameter[]>();
            foreach (var item in list)
            {
                SQLiteParameter[] paras =
                    {
                        new SQLiteParameter("@spid", item.spid),
                        new SQLiteParameter("@sid", item.sid),
                        new SQLiteParameter("@productid", item.productid),
                        new SQLiteParameter("@saleqty", item.saleqty),
                        new SQLiteParameter("@isort", item.isort),
                        new SQLiteParameter("@macno", item.macno),
                        new SQLiteParameter("@memo", item.memo),
                        new SQLiteParameter("@status", item.status),
                        new SQLiteParameter("@createtime", item.createtime),
                        new SQLiteParameter("@updatetime", item.updatetime),
                        new SQLiteParameter("@operid", item.operid),
                        new SQLiteParameter("@opername", item.opername),
                        new SQLiteParameter("@appupdateflag", item.appupdateflag),
                         };

                lstParam.Add(paras);
            }
            return SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, lstParam);
        }
        /// <summary>
        /// REPLACE with id included, so each row overwrites the hot-sale row holding the same id;
        /// an empty list returns true.
        /// </summary>
        public bool UpdateProductHotSale(List<t_bi_product_hotsale_Model> list)
        {
            if (list.Count <= 0) return true;
            string strSql = "replace into t_bi_product_hotsale" +
            " ( id,spid,sid,productid,saleqty,isort,macno,memo,status,createtime,updatetime,operid,opername,appupdateflag )" +
            " values" +
            " ( @id,@spid,@sid,@productid,@saleqty,@isort,@macno,@memo,@status,@createtime,@updatetime,@operid,@opername,@appupdateflag )";

            List<SQLiteParameter[]> lstParam = new List<SQLiteParameter[]>();
            foreach (var item in list)
            {
                SQLiteParameter[] paras =
                    {
                        new SQLiteParameter("@id", item.id),
                        new SQLiteParameter("@spid", item.spid),
                        new SQLiteParameter("@sid", item.sid),
                        new SQLiteParameter("@productid", item.productid),
                        new SQLiteParameter("@saleqty", item.saleqty),
                        new SQLiteParameter("@isort", item.isort),
                        new SQLiteParameter("@macno", item.macno),
                        new SQLiteParameter("@memo", item.memo),
                        new SQLiteParameter("@status", item.status),
                        new SQLiteParameter("@createtime", item.createtime),
                        new SQLiteParameter("@updatetime", item.updatetime),
                        new SQLiteParameter("@operid", item.operid),
                        new SQLiteParameter("@opername", item.opername),
                        new SQLiteParameter("@appupdateflag", item.appupdateflag),
                         };

                lstParam.Add(paras);
            }
            return SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, lstParam);
        }

        /// <summary>
        /// Smallest isort among active hot-sale rows of this store, or 0 when the scalar is null;
        /// with GetHotSaleMaxSort a caller can place an item before or after the current list.
        /// </summary>
        public int GetHotSaleMinSort()
        {
            string StrSql = "select min(isort) from t_bi_product_hotsale where spid=" + CommBusiness.systemParam.spid + " and sid = "+ CommBusiness.systemParam.sid +" and status > 0 ";
            
            Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql);
            if (oResult != null)
                return Convert.ToInt32(oResult);
            else
                return 0;
        }

        /// <summary>
        /// Largest isort among active hot-sale rows of this store, or 0 when the scalar is null.
        /// </summary>
        public int GetHotSaleMaxSort()
        {
            string StrSql = "select max(isort) from t_bi_product_hotsale where spid=" + CommBusiness.systemParam.spid + " and sid = "+CommBusiness.systemParam.sid+" and status > 0 ";
            Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql);
            if (oResult != null)
                return Convert.ToInt32(oResult);
            else
                return 0;
        }
        /// <summary>
        /// Fetches this store's best-selling products in a time window from the server's sales
        /// tables and returns them as hot-sale models; a top of 0 becomes 50.
        /// </summary>
        public BusunessResult GetServerTopSalesProduct(string starttime, string endtime, int top)
        {
            bool isProcessRetSuccess = false;
            string retmsg = "";
            if (top == 0) top = 50;

            List<t_bi_product_hotsale_Model> list = new List<t_bi_product_hotsale_Model>();
         
            // This SQL goes to the server through ClientSynBusiness.Query rather than to SQLite,
            // hence top and with(nolock). Columns are aliased to the hot-sale model (productcode
            // as barcode, productname as name), both time bounds are exclusive, and products whose
            // summed qty is not above 0 are dropped. For top 10 the result holds at most the ten
            // largest sums.
            string sql = string.Format("select top {4} b.productid, b.productcode as barcode, b.productname as name,b.unit,b.spec,b.sellprice, sum(b.qty) as saleqty" +
                " from t_sale_master a with(nolock), t_sale_detail b with(nolock) where a.spid = {0} and a.sid = {1} and a.status > 0 " +
                " and b.spid = {0} and b.sid = {1} and a.saleid = b.saleid " +
                " and a.createtime > '{2}' and a.createtime < '{3}' " +
                " group by b.productid, b.productcode , b.productname ,b.unit,b.spec,b.sellprice having sum(b.qty) > 0 "+
                " order by sum(b.qty) desc ", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlEscape(starttime), SqlEscape(endtime),top);
               
            try
            {
                SeviceLayer.Log4NetService.NotesToFile("GetServerTopSalesProduct查找销量商品 开始");
                string postresult = ClientSynBusiness.Query(sql,0,0);
                SeviceLayer.Log4NetService.NotesToFile("GetServerTopSalesProduct查找销量商品 返回");
                // retmsg stays empty on every path; a failure shows only as a false flag, and
                // exceptions are logged.
                if (!string.IsNullOrWhiteSpace(postresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postresult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isProcessRetSuccess = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            list = JsonConvert.DeserializeObject<List<t_bi_product_hotsale_Model>>(jo["data"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("GetServerTopSalesProduct异常:" + ex.Message);
            }
            return new BusunessResult(isProcessRetSuccess, retmsg, list);
        }

        /// <summary>
        /// Hot-sale rows of this store with appupdateflag &gt; 0, cleared one by one through
        /// UpdateHotSaleProductUpFlag.
        /// </summary>
        public List<t_bi_product_hotsale_Model> QueryLocalAddHotSaleProduct()
        {
            string StrSql = string.Format("select * from t_bi_product_hotsale where spid={0} and sid = {1} and appupdateflag > 0 ", CommBusiness.systemParam.spid.ToString(), CommBusiness.GetSID());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_hotsale_Model>(StrSql);
        }
        /// <summary>
        /// Sets appupdateflag to 0 and swaps the local id for newid. The row is found by its old
        /// id, so the caller has to pass the id it read before the swap.
        /// </summary>
        public bool UpdateHotSaleProductUpFlag(String newid, String orgid)
        {
            string StrSql = "update t_bi_product_hotsale set appupdateflag= 0 " +
                            " ,id=@newid" +
                            " where id = @orgid";
            SQLiteParameter[] param = {
                         new SQLiteParameter("@newid", newid),
                         new SQLiteParameter("@orgid", orgid)
                    };
            return SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql, param);
        }
        /// <summary>
        /// list goes straight into IN (...), so it has to be a comma-separated list of ids such as
        /// 3,8,12; rows are removed outright, with no tenant or store filter.
        /// </summary>
        public bool DeleteHotSaleProducts(string list)
        {
            string StrSql = "delete from t_bi_product_hotsale where id in (" + list + ")";
            return SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql);
        }

        /// <summary>
        /// Returns a list because more than one active product can share a code.
        /// </summary>
        public List<t_bi_product_Model> QueryProductByCode(string code)
        {
            string StrSql = string.Format("select * From t_bi_product where status = 1 and spid ={0} and code = '{1}'", CommBusiness.systemParam.spid.ToString(), SqlEscape(code));
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_Model>(StrSql);
        }

        /// <summary>
        /// Rows of t_bi_otherdata_nocode with type 1; QueryLiningList and QueryComponentList read
        /// types 2 and 3 with the same filters.
        /// </summary>
        public List<t_bi_otherdata_nocode_Model> QueryFabricList()
        {
            string StrSql = string.Format("select * from t_bi_otherdata_nocode where spid={0} and type = 1 and status > 0 ", CommBusiness.systemParam.spid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_otherdata_nocode_Model>(StrSql);
        }

        public List<t_bi_otherdata_nocode_Model> QueryLiningList()
        {
            string StrSql = string.Format("select * from t_bi_otherdata_nocode where spid={0} and type = 2 and status > 0 ", CommBusiness.systemParam.spid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_otherdata_nocode_Model>(StrSql);
        }
        public List<t_bi_otherdata_nocode_Model> QueryComponentList()
        {
            string StrSql = string.Format("select * from t_bi_otherdata_nocode where spid={0} and type = 3 and status > 0 ", CommBusiness.systemParam.spid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_otherdata_nocode_Model>(StrSql);
        }
        /// <summary>
        /// Matches the value against either code or barcode, so one argument can find products by
        /// both.
        /// </summary>
        public List<t_bi_product_Model> QueryProductByBarcode2(string code)
        {
            string StrSql = string.Format("select * From t_bi_product where status = 1 and spid ={0} and (code = '{1}' or barcode = '{1}')", CommBusiness.systemParam.spid.ToString(), SqlEscape(code));
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_Model>(StrSql);
        }

        /// <summary>
        /// Same store scope as GetvendorList, applied to suppliers not stopped whose code, name or
        /// mobile contains the text.
        /// </summary>
        public List<t_supplier_info_Model> GetSupplierList(string code)
        {
            string StrSql = string.Format("select * from t_supplier_info where status=1 and spid={0} and stopflag = 0 and (code like '%{1}%' or name like '%{1}%' or mobile like '%{1}%')", CommBusiness.systemParam.spid, SqlEscape(code));
            if (CommBusiness.systemParam.StoreInfo.supflag == 0)
            {
                StrSql += " and sid = " + CommBusiness.GetSID();
            }
            else
            {
                StrSql += " and sid in (SELECT id FROM sys_store where spid = " + CommBusiness.GetSPID() + " and ifnull(supflag,1) = 1 and stopflag = 0 and status = 1)";
            }
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_supplier_info_Model>(StrSql);
        }

        /// <summary>
        /// Builds a product for a scanned size code. minsellprice and mprice1..3 come from the size
        /// row when it is above 0, with null read as 0, and otherwise from the product; sellprice
        /// and rrprice always take the size row's sellprice. For a size with mprice1 0 and a
        /// product with mprice1 12, mprice1 is 12. sizename comes back as specid, and limit 1 keeps
        /// only the first match.
        /// </summary>
        public t_bi_product_Model QueryProductBarCodeBySizeCode(string code)
        {
            string StrSql = string.Format(" select " +
            " (case when ifnull(b.minsellprice,0) > 0 then b.minsellprice else a.minsellprice end) as minsellprice, "+
            "  (case when ifnull(b.mprice1,0) > 0 then b.mprice1 else a.mprice1 end) as mprice1, "+
            "  (case when ifnull(b.mprice2,0) > 0 then b.mprice2 else a.mprice2 end) as mprice2, "+
            "(case when ifnull(b.mprice3,0) > 0 then b.mprice3 else a.mprice3 end) as mprice3, "+
            "b.sellprice as sellprice, b.sellprice as rrprice, a.*, b.sizename as specid " +
            " From t_bi_product a, t_bi_product_size b where a.status = 1 and a.spid ={0} and a.productid=b.productid and b.sizecode = '{1}'  limit 1 ", CommBusiness.systemParam.spid.ToString(), SqlEscape(code));
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_product_Model>(StrSql);
        }

        /// <summary>
        /// Unlike QueryProduct, no status or spid filter is applied, so inactive rows and rows of
        /// any tenant are found too.
        /// </summary>
        public t_bi_product_Model QueryProductByProductID(string productid)
        {
            string StrSql = string.Format("select * From t_bi_product where productid = '{0}'", SqlEscape(productid));
            return SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_product_Model>(StrSql);
        }
        /// <summary>
        /// Server-side product search with paging. currentpage is sent under the name offset
        /// exactly as given, and the reply's data field is parsed again as an object holding count
        /// and data.
        /// </summary>
        public BusunessResult GetStockProductList(string code, int currentpage, int pagesize)
        {
            bool isProcessRetSuccess = false;
            string retmsg = "";
            int totalcount = 0;
            List<t_bi_product_Model> list = new List<t_bi_product_Model>();
            try
            {
                Dictionary<string, string> parmDict = new Dictionary<string, string>();
                parmDict.Add("seachkey", code);
                parmDict.Add("offset", currentpage.ToString());
                parmDict.Add("rows", pagesize.ToString());
                String url = Constants.SERVER_URL + "/pro/getProList.do";
                string postresult = ClientSynBusiness.ZMHttpRequest(url, parmDict, 0);
                if (!string.IsNullOrWhiteSpace(postresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postresult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isProcessRetSuccess = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            // jo["data"].ToString() turns the token back into JSON text, which is
                            // parsed again; a data value that is not an object makes the cast
                            // throw, which lands in the catch and fills retmsg.
                            JObject jodata = (JObject)JsonConvert.DeserializeObject(jo["data"].ToString());
                            if (jodata != null)
                            {
                                if (jodata["count"] != null && !string.IsNullOrWhiteSpace(jodata["count"].ToString()))
                                {
                                    totalcount = Convert.ToInt32(jodata["count"].ToString());
                                }
                                if (jodata["data"] != null && !string.IsNullOrWhiteSpace(jodata["data"].ToString()))
                                {
                                    list = JsonConvert.DeserializeObject<List<t_bi_product_Model>>(jodata["data"].ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                retmsg = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("请求接口GetStockProductList异常:" + ex.ToString());
            }

            return new BusunessResult(isProcessRetSuccess, retmsg, totalcount, list);
        }

        /// <summary>
        /// A blank type1id or "0" means every top-level type. Pages count from 1: page 3 with
        /// pagesize 20 skips 40 rows and returns up to 20, and a pagesize of 0 or less returns all
        /// rows. With no ORDER BY, page contents follow SQLite's scan order.
        /// </summary>
        public List<t_bi_product_Model> GetProductList(string type1id, string inputcode, int page, int pagesize)
        {
            String paraOther = "";
            if (!string.IsNullOrWhiteSpace(type1id) && type1id!="0")
            {
                paraOther += " and typeid1 = '" + SqlEscape(type1id) + "'";
            }
            if (!string.IsNullOrWhiteSpace(inputcode))
            {
                paraOther += string.Format(" and (a.barcode like '%{0}%' or a.name like '%{0}%' or a.code like '%{0}%' or a.helpcode like '%{0}%' or a.shortname like '%{0}%' )", SqlEscape(inputcode));
            }
            string StrSql = "select a.*,b.level,b.typeid1,b.typeid2,b.typeid3 from t_bi_product a left join t_bi_type b on a.typeid=b.typeid where a.status>0 and b.status > 0 and a.sellflag = 1 and ifnull(a.itemstatus,0) !=2 " + paraOther + " and  a.spid = "+CommBusiness.systemParam.spid;
            if (pagesize > 0)
            {
                StrSql += " limit " + pagesize.ToString() + " offset " + ((page - 1) * pagesize).ToString();
            }
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_Model>(StrSql);
        }
        /// <summary>
        /// Registers a product image with the server. On success the returned image record is
        /// stored through UpdateProductImage, and the product's own imageurl and sign are filled
        /// locally where still empty. A refused request returns the server's retmsg; an exception
        /// returns its message and is not logged.
        /// </summary>
        public BusunessResult UpdateSelfImageURLSign(string productid, string imageurl, string congsign)
        {
            bool isProcessRetSuccess = false;
            string retmsg = "";
            try
            {
                Dictionary<string, string> parmDict = new Dictionary<string, string>();
                parmDict.Add("productid", productid);
                parmDict.Add("imageurl", imageurl);
                parmDict.Add("congsign", congsign);
                String url = Constants.SERVER_URL + "/saleproduct/addProductImage.do";
                string postresult = ClientSynBusiness.ZMHttpRequest(url, parmDict, 0);
                if (!string.IsNullOrWhiteSpace(postresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postresult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isProcessRetSuccess = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            t_bi_product_image_Model model = JsonConvert.DeserializeObject<t_bi_product_image_Model>(jo["data"].ToString());
                            UpdateProductImage(model);
                        }
                        UpdateImageURLSign(productid, imageurl, congsign);
                    }
                    else
                    {
                        // A reply without retmsg makes ToString throw on null, which the catch
                        // turns into the exception message.
                        retmsg = jo["retmsg"].ToString(); 
                    }
                }
            }
            catch (Exception ex)
            {
                retmsg = ex.Message;
            }
            return new BusunessResult(isProcessRetSuccess, retmsg);
        }
     
        /// <summary>
        /// Each CASE compares the column with the empty string, so a value already there is kept; a
        /// NULL column does not equal '' and is also left as it is. The row is matched by productid
        /// alone, across tenants.
        /// </summary>
        private void UpdateImageURLSign(string productid, string imageurl, string baiduimgsign)
        {
            string Sql = string.Format("update t_bi_product set imageurl= (case imageurl when '' then '{0}' else imageurl end),baiduimgsign= (case baiduimgsign when  '' then '{1}' else baiduimgsign end) where productid = '{2}'", SqlEscape(imageurl), SqlEscape(baiduimgsign), SqlEscape(productid));
            SeviceLayer.DbService.DbHelper.ExecuteSql(Sql);
        }

        /// <summary>
        /// A null model counts as success with nothing written; otherwise REPLACE overwrites the
        /// image row with the same id.
        /// </summary>
        public bool UpdateProductImage(t_bi_product_image_Model model)
        {
            if (model == null) return true;
            string strSql = "replace into t_bi_product_image (id,spid,sid,productid,imageurl,congsign,status,createtime,updatetime,operid,opername ) " +
                "values (@id, @spid,@sid,@productid,@imageurl,@congsign,@status,@createtime,@updatetime,@operid,@opername )";
            SQLiteParameter[] param = {
                         new SQLiteParameter("@id",  model.id),
                         new SQLiteParameter("@spid", model.spid),
                         new SQLiteParameter("@sid",model.sid),
                         new SQLiteParameter("@productid", model.productid),
                         new SQLiteParameter("@imageurl",model.imageurl),
                         new SQLiteParameter("@congsign",model.congsign),
                         new SQLiteParameter("@status",  model.status),
                         new SQLiteParameter("@createtime", model.createtime),
                         new SQLiteParameter("@updatetime", model.updatetime),
                          new SQLiteParameter("@operid", model.operid),
                         new SQLiteParameter("@opername",model.opername)
                    };
            return SeviceLayer.DbService.DbHelper.ExecuteSql(strSql, param);
        }

        /// <summary>
        /// At most 8 active images of the product for this store; a null list becomes an empty
        /// collection.
        /// </summary>
        public ObservableCollection<t_bi_product_image_Model> GetProductImage(string productid)
        {
            string StrSql = string.Format("select * From t_bi_product_image where spid ={0} and sid = {1} and productid = '{2}' and status = 1 limit 8 ",  CommBusiness.systemParam.spid.ToString(), CommBusiness.GetSID().ToString(), SqlEscape(productid));
            List<t_bi_product_image_Model> list = SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_product_image_Model>(StrSql);

            if (list != null)
            {
                return BaseSevice.ToObservableCollection(list);
            }
            else
            {
                return new ObservableCollection<t_bi_product_image_Model>();
            }
        }

        /// <summary>
        /// Asks the server to delete an image and, only when it reports success, marks the local
        /// copy deleted; a refused request returns the server's retmsg.
        /// </summary>
        public BusunessResult DeleteSelfImageURLSign( string id)
        {
            bool isProcessRetSuccess = false;
            string retmsg = "";
            try
            {
                Dictionary<string, string> parmDict = new Dictionary<string, string>();
                parmDict.Add("id", id);
                String url = Constants.SERVER_URL + "/saleproduct/deleteProductImage.do";
                string postresult = ClientSynBusiness.ZMHttpRequest(url, parmDict, 0);
                if (!string.IsNullOrWhiteSpace(postresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postresult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isProcessRetSuccess = true;
                        DeleteImageURLSign(id);
                    }
                    else
                    {
                        retmsg = jo["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                retmsg = ex.Message;
            }
            return new BusunessResult(isProcessRetSuccess, retmsg);
        }

        /// <summary>
        /// Sets status to 0 instead of deleting the row; GetProductImage reads only status 1, so
        /// the image drops out of it.
        /// </summary>
        private void DeleteImageURLSign(string id)
        {
            string Sql = "update t_bi_product_image set status = 0 where id = @id ";
            SQLiteParameter[] param = {
                         new SQLiteParameter("@id", id)
                    };
            SeviceLayer.DbService.DbHelper.ExecuteSql(Sql, param);
        }

        /// <summary>
        /// Returns the type and every descendant, by matching the id against typeid1, typeid2 and
        /// typeid3, the same test SearchProduct uses.
        /// </summary>
        public List<t_bi_type_Model> QueryTypeAndAllSubType(string typeid)
        {
            string StrSql = string.Format("select * From t_bi_type where status = 1 and spid ={0} and (typeid1 = '{1}' or typeid2 = '{1}' or typeid3 = '{1}' )", CommBusiness.systemParam.spid.ToString(), SqlEscape(typeid));
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_type_Model>(StrSql);
        }

        /// <summary>
        /// Applies each detail's newsellprice and newvipprice1 to the product's sellprice and
        /// mprice1, one UPDATE per row with no enclosing transaction here, so an error partway
        /// leaves the earlier rows changed.
        /// </summary>
        public void UpdatePriceByMP(List<t_mp_detail_Model> list)
        {
            if (list != null && list.Count > 0)
            {
                foreach (t_mp_detail_Model model in list)
                {
                    string Sql = string.Format("update t_bi_product set sellprice= {0}, mprice1= {1} where spid = {2} and productid = '{3}'", model.newsellprice, model.newvipprice1, CommBusiness.GetSPID(), SqlEscape(model.productid));
                    SeviceLayer.DbService.DbHelper.ExecuteSql(Sql);
                }
            }
        }

        /// <summary>
        /// Customer counterpart of GetSupplierList, scoped by the store's custflag instead of
        /// supflag.
        /// </summary>
        public List<t_customer_info_Model> GetCustomerList(string code)
        {
            string StrSql = string.Format("select * from t_customer_info where status=1 and spid={0} and stopflag = 0 and (code like '%{1}%' or name like '%{1}%' or mobile like '%{1}%')", CommBusiness.systemParam.spid, SqlEscape(code));
            if (CommBusiness.systemParam.StoreInfo.custflag == 0)
            {
                StrSql += " and sid = " + CommBusiness.GetSID();
            }
            else
            {
                StrSql += " and sid in (SELECT id FROM sys_store where spid = " + CommBusiness.GetSPID() + " and ifnull(custflag,1) = 1 and stopflag = 0 and status = 1)";
            }
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_customer_info_Model>(StrSql);
        }

        /// <summary>
        /// Memo entries linked to the product for this store, through t_bi_product_memodata's
        /// memocode to the memo's code.
        /// </summary>
        public List<t_bi_memodata_Model> GetProductMemoList(string productid)
        {
            string StrSql = string.Format(" SELECT b.* FROM t_bi_product_memodata a, t_bi_memodata b " +
                                        " WHERE a.spid = {0} and a.sid = {1} and a.status = 1 and b.spid = {0} and b.status = 1 and a.memocode = b.code and a.productid = '{2}' ",
                                        CommBusiness.GetSPID(),CommBusiness.GetSID(),SqlEscape(productid));

            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_memodata_Model>(StrSql);
        }

        /// <summary>
        /// All active memo entries of the tenant, unsorted.
        /// </summary>
        public List<t_bi_memodata_Model> GetMemoList()
        {
            string StrSql = string.Format(" SELECT * FROM t_bi_memodata"+
                                        " WHERE spid = {0} and status = 1 ",
                                        CommBusiness.GetSPID());

            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_memodata_Model>(StrSql);
        }

        /// <summary>
        /// Asks the server for a barcode for a type code, with type fixed at "1". Returns the data
        /// field as text, or an empty string when the reply is blank, unsuccessful, or the request
        /// throws.
        /// </summary>
        public string getTypeOrSuppBarcode(string typecode)
        {
            string retStr = "";
            try
            {
                Dictionary<string, string> parmDict = new Dictionary<string, string>();
                parmDict.Add("value", typecode );
                parmDict.Add( "type", "1" );
                var url = Constants.SERVER_URL + "/data/getTypeOrSuppBarcode.do";
                var postresult = ClientSynBusiness.ZMHttpRequest(url, parmDict,0);
                if (!string.IsNullOrWhiteSpace(postresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postresult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        retStr = jo["data"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("getTypeOrSuppBarcode异常： " + ex.Message);
            }
            return retStr;
        }

        /// <summary>
        /// Unprinted label jobs (localprintflag 0) of this store created since the start of the
        /// previous day, oldest first. SQLite's datetime('now') is UTC, so the cutoff is 00:00 UTC
        /// of the day before the current UTC day.
        /// </summary>
        public List<t_label_print_flow_Model> GetAllLabelNoPrnRec()
        {
            string StrSql = string.Format("select * from t_label_print_flow where localprintflag = 0 and createtime >= datetime('now','start of day','-1 day') and  sid = {0} order by createtime ", CommBusiness.systemParam.sid.ToString());
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_label_print_flow_Model>(StrSql);
        }

        /// <summary>
        /// Sets localprintflag to 1 for one job of this store, so GetAllLabelNoPrnRec no longer
        /// returns it.
        /// </summary>
        public bool UpdateLabelPrnFlag(string sLabelPrnID)
        {
            string StrSql = "update t_label_print_flow set localprintflag = 1 "+
                            " where id = '"+SqlEscape(sLabelPrnID)+"' and sid = " + CommBusiness.systemParam.sid ;
            return SeviceLayer.DbService.DbHelper.ExecuteSql(StrSql);
        }

        /// <summary>
        /// Sends the whole product as JSON for the server to create, showing a waiting message
        /// through ZMHttpRequestLoading. On success the server's productid and id are copied onto
        /// the same object passed in, which the result also carries; fields the reply leaves out or
        /// blank keep their old values.
        /// </summary>
        public BusunessResult FastAddProduct(t_bi_product_Model product)
        {
            bool isProcessRetSuccess = false;
            string retmsg = "";
            try
            {
                String data = Newtonsoft.Json.JsonConvert.SerializeObject(product);
                Dictionary<string, string> parmDict = new Dictionary<string, string>();
                parmDict.Add("data", data);
                parmDict.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                
                var url = Constants.SERVER_URL + "/saleproduct/checkPro.do";
                var postresult = ClientSynBusiness.ZMHttpRequestLoading(url, parmDict, "新增商品中，请耐心等待......",0);
                if (!string.IsNullOrWhiteSpace(postresult))
                {
                    JObject jo = (JObject)JsonConvert.DeserializeObject(postresult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jo))
                    {
                        isProcessRetSuccess = true;
                        if (jo["data"] != null && !string.IsNullOrWhiteSpace(jo["data"].ToString()))
                        {
                            JObject jodata = (JObject)jo["data"];
                            if (jodata["productid"] != null && !string.IsNullOrWhiteSpace(jodata["productid"].ToString()))
                            {
                                product.productid = jodata["productid"].ToString();
                            }
                            if (jodata["id"] != null && !string.IsNullOrWhiteSpace(jodata["id"].ToString()))
                            {
                                // Convert.ToInt32 throws on a non-numeric id; the catch then sets
                                // retmsg while isProcessRetSuccess stays true.
                                product.id = Convert.ToInt32(jodata["id"].ToString());
                            }
                        }
                    }
                    else
                    {
                        retmsg = jo["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                retmsg = ex.Message;
                SeviceLayer.Log4NetService.NotesToFile("FastAddProduct异常： " + ex.ToString());
            }
            return new BusunessResult(isProcessRetSuccess, retmsg, product);
        }

        /// <summary>
        /// Candidates are all types whose trimmed typeid is a prefix of the argument, that is the
        /// type and its ancestors: for 030102 they are 03, 0301 and 030102. usepointflag 0 always
        /// qualifies, 1 qualifies only with usepoints and usepointtomoney both above 0, other
        /// values never do; the deepest qualifying type wins. If 030102 has usepointflag 1 and
        /// usepoints 0, 0301 decides.
        /// </summary>
        public t_bi_type_Model QueryTypesMemberPointAmt(string typeid)
        {

            string StrSql = string.Format(@"select * From t_bi_type where spid = {0} and trim(typeid) = substr('{1}',1,length(trim(typeid))) " + 
                                        " and status > 0 " +
                                        "  and ((usepointflag=1 and usepoints>0 and usepointtomoney>0) or usepointflag=0) "+ 
                                        "  order by level desc limit 1 ;", CommBusiness.SPID, SqlEscape(typeid));

            t_bi_type_Model model = SeviceLayer.DbService.DbHelper.ExecuteObject<t_bi_type_Model>(StrSql);
            if (model == null || model.id == 0)
            {
                return null;
            }
            else
            {
                return model;
            }
        }
        /// <summary>
        /// Active types of the tenant whose code or name contains the text.
        /// </summary>
        public List<t_bi_type_Model> QueryProductTypeByCode(string code)
        {
            string StrSql = string.Format("select * from t_bi_type where status=1 and spid={0} and (code like '%{1}%' or name like '%{1}%') ", CommBusiness.systemParam.spid.ToString(), SqlEscape(code));
            return SeviceLayer.DbService.DbHelper.ExecuteList<t_bi_type_Model>(StrSql);
        }

        /// <summary>
        /// A blank typeid counts as shown. Otherwise true only when the type is active and its
        /// typeid1 has a t_bi_type_show row with isshow 1, the same rule GetProductData uses to
        /// hide categories.
        /// </summary>
        public bool CheckIsShowType(string typeid)
        {
            if (string.IsNullOrWhiteSpace(typeid)) return true;

            String StrSql = String.Format("SELECT count(1) FROM t_bi_type a, t_bi_type_show b where a.spid = {0} and a.typeid = '{1}' and a.status > 0 and b.spid = {0} and a.typeid1 = b.typeid and ifnull(b.isshow,0) = 1", CommBusiness.GetSPID(), SqlEscape(typeid));
            Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql);
            if (oResult != null && Convert.ToInt32(oResult) > 0) return true;
            else return false;
        }

        /// <summary>
        /// True when at least one active size row with ptype 4 names this product in packageid; a
        /// null model gives false.
        /// </summary>
        public bool IsAutoSplitDetailProduct(t_bi_product_Model model)
        {
            if (model != null)
            {
                String StrSql = String.Format("select count(1) from t_bi_product_size where spid= {0} and packageid= '{1}' and ptype=4 and status=1 ", CommBusiness.GetSPID(), SqlEscape(model.productid));
                Object oResult = SeviceLayer.DbService.DbHelper.ExecuteScalar(StrSql);
                if (oResult != null && Convert.ToInt32(oResult) > 0)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal: 5'8 becomes
        /// 5''8. null stays null, which string.Format and string + both render as empty text.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }

}
