/*
 * Keeps a local SQLite store in step with a server. It reads and resets flag values in
 * t_bi_parameter, probes a heartbeat endpoint, pages table data down from the server and writes it
 * with "replace into" statements, and deletes old sales rows. UpdateData drives the download: in
 * incremental mode each page goes straight to ReplaceData, and in full mode every page is
 * collected first and handed to CompareSynBusiness.UpdateALL. The Replace methods share one
 * pattern: read the target table's columns with a query that returns no rows, match the public
 * properties of T to those columns by name, and bind each row's values as SQLite parameters. The
 * flag getters read through DBBusiness.ParamBusiness, and each Reset method writes "0" back under
 * the same code with spid and sid set to 0.
 */
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DBModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 自动更新数据接口
    ///  增量更新表  replace
    ///  全量更新表   replace+delete
    /// </summary>
    public class UpdateDataBusiness : IUpdateDataBusiness
    {
        #region 自动上传下载  及  相关业务
        /// <summary>
        /// 获取MQ更新数据标记
        /// </summary>
        /// <returns></returns>
        public String GetRabbitUpdateFlag()
        {
            // Reads the raw flag value straight from t_bi_parameter rather than through
            // ParamBusiness, so no default is supplied by the query itself.
            string sql = "select value from t_bi_parameter where code = 'RabbitUpdateFlag'";
            object obj = DbHelper.ExecuteScalar(sql);
            // A missing row gives a null scalar and a blank value gives whitespace, and both are
            // reported as "0", so callers can compare the result against "0" without any null
            // checks.
            if (obj == null || (obj != null && string.IsNullOrWhiteSpace(obj.ToString())))
            {
                return "0";
            }
            // Any other stored text is returned as it is, so the set value is whatever the writer
            // of this row stored, not only "1".
            return obj.ToString();
        }

        /// <summary>
        /// 更新商品表数据
        /// </summary>
        public BusunessResult UpdatePrudctData()
        {
            // Success starts false and is only raised when the query returns a table, so a failed
            // query leaves Data unset.
            BusunessResult br = new BusunessResult();
            br.Success = false;
            // The left join brings in the type level and the three type ids for each product.
            // Because b.status > 0 sits in the WHERE clause, a product with no matching type row
            // has a NULL status there and is dropped along with inactive types. The store filter
            // uses the current systemParam.sid, spliced into the text.
            string sql = "select a.*,b.level,b.typeid1,b.typeid2,b.typeid3 from t_bi_product a left join t_bi_type b on a.typeid=b.typeid where a.status>0 and b.status > 0 " +
                " and  a.sid = " + CommBusiness.systemParam.sid;
            DataTable dt = null;
            dt = DbHelper.ExecuteDataTable(sql);
            if (dt != null)
            {
                // An empty DataTable still counts as success; only a null result from
                // ExecuteDataTable leaves Success false.
                br.Success = true;
                br.Data = dt;
            }
            return br;
        }

        /// <summary>
        /// 修改接收MQ更新标记
        /// </summary>
        /// <returns></returns>
        public bool ChangeUpdateFlag()
        {
            // Sets the flag back to '0', the same value GetRabbitUpdateFlag reports when the row
            // is blank, so after this call both the cleared and the never-set states read alike.
            // The bool comes straight from DbHelper.ExecuteSql.
            string sql = "update t_bi_parameter set value = '0' where code = 'RabbitUpdateFlag'";
            return DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// 获取MQ接收的时间（SpreadTask）
        /// </summary>
        /// <returns></returns>
        public string GetRabbitReceiveDate()
        {
            // Same lookup pattern as GetRabbitUpdateFlag, but under the RabbitReceiveDate code.
            string sql = "select value from t_bi_parameter where code= 'RabbitReceiveDate' ";
            object obj = DbHelper.ExecuteScalar(sql);
            // Unlike the update flag, a missing or blank value maps to string.Empty rather than
            // "0", so callers must test for an empty string.
            if (obj == null || (obj != null && string.IsNullOrWhiteSpace(obj.ToString())))
            {
                return string.Empty;
            }
            return obj.ToString();
        }
        /// <summary>
        /// 判断心跳
        /// </summary>
        /// <returns></returns>
        public bool IsHttpOnline()
        {
            // Stays false unless the server answers and the answer passes
            // ClientSynBusiness.isSuccess, so any failure path reports offline.
            bool isHttpOline = false;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "/sys/heartbeat";
                // Sends an empty parameter set to the heartbeat path; an empty or whitespace reply
                // is treated as offline without logging.
                string data = ClientSynBusiness.ZMHttpRequest(url, parameters, 0);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    // The cast to JObject throws InvalidCastException if the reply parses to a
                    // JSON array or scalar; that exception is caught below and the method returns
                    // false.
                    Newtonsoft.Json.Linq.JObject responseObjet = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(data);
                    if (ClientSynBusiness.isSuccess(responseObjet))
                    {
                        //retcode == 0 表示成功
                        isHttpOline = true;
                    }
                    else
                    {
                        // The server message is logged with the URL. If the reply has no retmsg
                        // field, the indexer yields null and the ToString call throws, which the
                        // catch below also absorbs.
                        Log4NetService.NotesToFile(url + "--> " + responseObjet["retmsg"].ToString());
                    }
                }
            }
            catch (Exception ee)
            {
                // Every exception, network or parsing, is logged and swallowed, so this method
                // never throws and its only failure signal is false.
                Log4NetService.NotesToFile("请求心跳接口异常:" + ee.Message);
            }
            return isHttpOline;
        }


        /// <summary>
        /// 直接替换数据库中相关数据
        /// 如果data=="",直接根据listData进行替换
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="tablename"></param>
        public void ReplaceData<T>(string tablename, String data, List<T> listData = null)
        {
            // The condition 1=2 matches no rows, so the query returns only the column schema of
            // the table, which is later used to keep just the properties that have a column of the
            // same name.
            string strSql = string.Format("select * from {0} where 1=2 ", tablename);
            DataTable dtColumData = DbHelper.ExecuteDataTable(strSql);
            // A null table or one with no columns is taken to mean the table is absent; the method
            // logs this and writes nothing.
            if (dtColumData == null || dtColumData.Columns.Count <= 0)
            {
                Log4NetService.NotesToFile("自动更新表数据 " + tablename + "表的列集合无效，可能是不存在此表");
                return;
            }
            // A list that is passed in takes precedence, and the JSON text in data is parsed only
            // when listData is null, which is how UpdateData passes an empty string for data.
            if (listData == null)
            {
                listData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(data);
            }
            // An empty list, or JSON that parses to null, returns without running any SQL.
            if (listData == null || listData.Count <= 0)
            {
                return;
            }
            // Rows are written in batches of 5000. With 12000 rows this gives 12000/5000+1 = 3
            // batches covering rows 0–4999, 5000–9999 and 10000–11999. With exactly 10000 rows it
            // also gives 3, and the last batch is empty, so its column list stays empty and the
            // check before execution skips it.
            int cycleTiems = listData.Count / 5000 + 1;
            // Properties are read once by reflection and reused for every row, since all items
            // share the type T.
            PropertyInfo[] propertyInfo = typeof(T).GetProperties();
            for (int i = 0; i < cycleTiems; i++)
            {
                string Sql = "";
                string columnStr = "";
                string columnVStr = "";
                // Collects one parameter array per row in this batch. All of them are later passed
                // with a single SQL text, so each array must carry the same parameter names.
                List<SQLiteParameter[]> parammList = new List<SQLiteParameter[]>();
                for (int j = i * 5000; j < (i + 1) * 5000; j++)
                {
                    // Ends the inner loop at the end of the list when the last batch is only
                    // partly filled.
                    if (j >= listData.Count)
                    {
                        break;
                    }
                    List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
                    foreach (PropertyInfo p in propertyInfo)
                    {
                        string column = p.Name;
                        // Properties with no same-named column in the table are skipped both in
                        // the column list and in the parameters, so extra model fields do no harm.
                        if (!dtColumData.Columns.Contains(column))
                        {
                            continue;
                        }
                        object value = p.GetValue(listData[j], null);
                        // The column and placeholder lists are built only from the first row of
                        // the batch. This is enough because every row has the same properties and
                        // the same column filter. For columns id and name the lists become
                        // "id,name" and "@id,@name".
                        if (j == i * 5000)
                        {
                            columnStr += (columnStr.Length == 0 ? "" : ",") + column;
                            columnVStr += (columnVStr.Length == 0 ? "@" : ",@") + column;

                        }
                        SQLiteParameter sqlDiscribe = new SQLiteParameter();
                        sqlDiscribe.ParameterName = "@" + column;
                        // A null property value is bound as DBNull, so SQLite stores NULL rather
                        // than failing on a null parameter value.
                        sqlDiscribe.Value = value == null ? DBNull.Value : value;
                        parameterList.Add(sqlDiscribe);
                    }
                    // A row that matched no columns adds no parameter array, so it contributes
                    // nothing to the batch.
                    if (parameterList.Count > 0)
                    {
                        SQLiteParameter[] collection = parameterList.ToArray();
                        parammList.Add(collection);
                    }
                }

                if (!string.IsNullOrWhiteSpace(columnStr))
                {
                    // SQLite's REPLACE deletes any existing row that clashes on a primary key or
                    // unique constraint and then inserts the new one. So server rows overwrite
                    // local rows with the same key, and any column that is not listed takes its
                    // default rather than keeping its old value.
                    Sql = string.Format("\n replace into {0}( {1} ) values( {2} )", tablename, columnStr, columnVStr);
                    DbHelper.ExecuteSql(Sql, parammList);
                }
            }
        }

        /// <summary>
        /// 根据设置是否更新
        /// </summary>
        public void DeleteSaleBySaveTime(bool delteAll = false)
        {
            // The save time is compared below against a difference of julianday values, so it
            // counts days. A negative setting turns pruning off entirely.
            int dateyue = CommBusiness.systemParam.CashFlowSaveTime;
            if (dateyue < 0)
            {
                return;
            }

            List<SQLiteParameter[]> parammList = new List<SQLiteParameter[]>();
            parammList.Add(new SQLiteParameter[]{
                new SQLiteParameter("@sid", CommBusiness.systemParam.sid)
            });

            // Child rows in the payway and detail tables are deleted before the master rows,
            // because their EXISTS subqueries find old sales through t_sale_master. If the masters
            // went first, those children would no longer match and would be left behind.
            if (delteAll)
            {
                //删除支付明细表
                String sqlStrTempPayway = "delete from t_sale_payway where exists(select 1 from t_sale_master t where t.saleid = t_sale_payway.saleid and t.upflag = 1 and t.spid = " + CommBusiness.GetSPID() + " and t.sid = " + CommBusiness.GetSID() + " and julianday(date('now')) - julianday(date(t.billdate)) > " + dateyue + ");";
                DbHelper.ExecuteSql(sqlStrTempPayway, parammList);

                //删除销售明细表
                String sqlStrTempDetail = "delete from t_sale_detail where exists(select 1 from t_sale_master t where t.saleid = t_sale_detail.saleid and t.upflag = 1 and t.spid = " + CommBusiness.GetSPID() + " and t.sid = " + CommBusiness.GetSID() + " and julianday(date('now')) - julianday(date(t.billdate)) > " + dateyue + ");";
                DbHelper.ExecuteSql(sqlStrTempDetail, parammList);
            }

            //删除销售主表
            String sqlStrTempMaster = "delete from t_sale_master where t_sale_master.upflag = 1 and t_sale_master.spid = " + CommBusiness.GetSPID() + " and t_sale_master.sid = " + CommBusiness.GetSID() + " and julianday(date('now')) - julianday(date(t_sale_master.billdate)) > " + dateyue + ";";

            // The master delete runs whenever the save time is not negative, whether or not
            // delteAll asked for the child tables to be cleared too.
            DbHelper.ExecuteSql(sqlStrTempMaster, parammList);
        }

        /// <summary>
        /// 产品删除数据标记
        /// </summary>
        /// <returns></returns>
        public string GetRabbitDelDataUpdateFlag()
        {
            // Reads the flag through ParamBusiness with spid 0 and "0" as the third argument; the
            // value is returned without a null check on the model, so GetParameter must return an
            // object.
            t_bi_parameter_Model pModel = DBBusiness.ParamBusiness.GetParameter(0, Constants.RabbitDelDataFlag, "0");
            return pModel.value;
        }

        /// <summary>
        /// Writes "0" back under RabbitDelDataFlag with spid and sid 0 and the current time, the
        /// same code GetRabbitDelDataUpdateFlag reads, so the next read sees the cleared state.
        /// </summary>
        public void ResetRabbiDelDataUpdateFlag()
        {
            t_bi_parameter_Model pModel = new t_bi_parameter_Model();
            pModel.spid = 0;
            pModel.sid = 0;
            pModel.code = Constants.RabbitDelDataFlag;
            pModel.value = "0";

            pModel.updatetime = CommBusiness.GetDateTimeNow();
            DBBusiness.ParamBusiness.UpdateParameter(pModel);
        }

        /// <summary>
        /// 全部删除更新数据标记
        /// </summary>
        /// <returns></returns>
        public string GetRabbitDelALLDataUpdateFlag()
        {
            // Same lookup as the other flag getters, under RabbitDelALLDataFlag with "0" as the
            // third argument.
            t_bi_parameter_Model pModel = DBBusiness.ParamBusiness.GetParameter(0, Constants.RabbitDelALLDataFlag, "0");
            return pModel.value;
        }

        /// <summary>
        /// Clears RabbitDelALLDataFlag to "0" with spid and sid 0, the counterpart of
        /// GetRabbitDelALLDataUpdateFlag.
        /// </summary>
        public void ResetRabbiDelALLDataUpdateFlag()
        {
            t_bi_parameter_Model pModel = new t_bi_parameter_Model();
            pModel.spid = 0;
            pModel.sid = 0;
            pModel.code = Constants.RabbitDelALLDataFlag;
            pModel.value = "0";

            pModel.updatetime = CommBusiness.GetDateTimeNow();
            DBBusiness.ParamBusiness.UpdateParameter(pModel);
        }

        /// <summary>
        /// 删除销售流水
        /// </summary>
        /// <returns></returns>
        public string GetRabbitDelSaleDataUpdateFlag()
        {
            // Same lookup pattern as the other flag getters, under RabbitDelSaleDataFlag.
            t_bi_parameter_Model pModel = DBBusiness.ParamBusiness.GetParameter(0, Constants.RabbitDelSaleDataFlag, "0");
            return pModel.value;
        }

        /// <summary>
        /// 删除会员信息
        /// </summary>
        /// <returns></returns>
        public string GetRabbitDelVIPDataUpdateFlag()
        {
            // Same lookup pattern as the other flag getters, under RabbitDelVIPDataFlag.
            t_bi_parameter_Model pModel = DBBusiness.ParamBusiness.GetParameter(0, Constants.RabbitDelVIPDataFlag, "0");
            return pModel.value;
        }

        /// <summary>
        /// 阿里云服务器是否运行标记，例如阿里云系统崩溃， 1 正常  0 异常
        /// </summary>
        /// <returns></returns>
        public string GetRabbitServerStatusFlag()
        {
            // Unlike most flags here, this one passes "1" as its third argument.
            t_bi_parameter_Model pModel = DBBusiness.ParamBusiness.GetParameter(0, Constants.RabbitServerStatusFlag, "1");
            return pModel.value;
        }

        /// <summary>
        /// 是否启动评论功能，动态显示评论只有是否启动这个功能 1 是开启   0 是关闭
        /// </summary>
        /// <returns></returns>
        public string GetRabbitEvaluateFlag()
        {
            // This flag passes "5" as its third argument, so callers comparing only against "1" or
            // "0" should allow for that value.
            t_bi_parameter_Model pModel = DBBusiness.ParamBusiness.GetParameter(0, Constants.RabbitEvaluateFlag, "5");
            return pModel.value;
        }

        /// <summary>
        /// 促销活动更新标记
        /// </summary>
        /// <returns></returns>
        public string GetRabbitPromotionFlag()
        {
            t_bi_parameter_Model pModel = DBBusiness.ParamBusiness.GetParameter(0, Constants.RabbitPromotionFlag, "0");
            return pModel.value;
        }

        /// <summary>
        /// Clears RabbitPromotionFlag in the same way the other Reset methods clear their codes:
        /// value "0", spid and sid 0, and the current update time.
        /// </summary>
        public void ResetRabbitPromotionFlag()
        {
            t_bi_parameter_Model pModel = new t_bi_parameter_Model();
            pModel.spid = 0;
            pModel.sid = 0;
            pModel.code = Constants.RabbitPromotionFlag;
            pModel.value = "0";

            pModel.updatetime = CommBusiness.GetDateTimeNow();
            DBBusiness.ParamBusiness.UpdateParameter(pModel);
        }

        /// <summary>
        /// 单独更新某个表若表中数据存在，　故条数过滤篇幅较大
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tablename"></param>
        public void UpdateData<T>(string tablename, bool incrementUpdate = true)
        {
            //当增量更新更新表时，是 replace 插入
            //当全量更新表时，是 replace 插入，获取数据条数过滤， 查询服务器所有的ID集合with tablename，删除客户端不存在的ID数据
            int page = 0;
            // The loop keeps requesting pages while the last page came back full; page numbers
            // start at 1 because page is incremented before the first request.
            bool cycle = true;

            //历史建议请求服务器上限制条数扩展到20000，但是自动更新表字段个数有的比较多，导致客户端获取多条数据的json数据出现内存不够情况
            bool isHaveAll = false;//所有的数据必须合并 只要其中有一次有数据，则全量更新

            // In full mode every page is gathered here so the full-update step sees the whole
            // server set at once, not one page at a time.
            List<T> allDataList = new List<T>();
            do
            {
                page++;
                List<T> checkList = ClientSynBusiness.CheckTableDown<T>(incrementUpdate, tablename, page);
                // A null page ends paging. Because continue in a do-while jumps to the condition,
                // setting cycle to false first makes the loop exit here.
                if (checkList == null)
                {
                    cycle = false;
                    continue;
                }

                // A page of 5000 or more rows means another page may follow. For 12000 rows the
                // pages are 5000, 5000 and 2000, so three requests are made. For exactly 10000
                // rows a third request is needed to learn that nothing is left.
                cycle = checkList.Count >= 5000 ? true : false;
                // In full mode isHaveAll is set for any non-null page, even an empty one, and
                // nothing is written until paging ends. In incremental mode each page is written
                // at once through ReplaceData.
                if (!incrementUpdate)
                {
                    isHaveAll = true;
                    allDataList.AddRange(checkList);
                    continue;
                }

                //增量的方式
                DBBusiness.UpdateDataBusiness.ReplaceData(tablename, "", checkList);

            } while (cycle);

            if (!incrementUpdate)
            {
                // If the very first request returned null, isHaveAll stays false and UpdateALL is
                // not called, so the local table is left as it was.
                if (isHaveAll)
                {
                    // The merged list from every page is handed to CompareSynBusiness.UpdateALL
                    // together with the table name.
                    ICompareSynBusiness comp = new CompareSynBusiness();
                    comp.UpdateALL<T>(tablename, allDataList);
                }
            }
        }

        /// <summary>
        /// 检查心跳
        /// </summary>
        /// <returns></returns>
        public BusunessResult CheckHttpOnline()
        {
            // Works the same way as IsHttpOnline, but also reports the server's requesttime value
            // next to the online flag.
            bool isHttpOline = false;
            string requestTime = "";
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                string url = Constants.SERVER_URL + "/sys/heartbeat";
                string data = ClientSynBusiness.ZMHttpRequest(url, parameters, 0);
                if (!string.IsNullOrWhiteSpace(data))
                {
                    Newtonsoft.Json.Linq.JObject responseObjet = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(data);
                    if (ClientSynBusiness.isSuccess(responseObjet))
                    {
                        //retcode == 0 表示成功
                        isHttpOline = true;
                        // The requesttime field is optional; when it is absent, or the call fails,
                        // the returned time stays an empty string.
                        if (responseObjet["requesttime"] != null)
                        {
                            requestTime = responseObjet["requesttime"].ToString();
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile(url + "--> " + responseObjet["retmsg"].ToString());
                    }
                }
            }
            catch (Exception ee)
            {
                Log4NetService.NotesToFile("请求心跳接口异常:" + ee.Message);
            }
            // Both the online flag and the time string are packed into a BusunessResult, whatever
            // path was taken above.
            return new BusunessResult(isHttpOline, requestTime);
        }

        /// <summary>
        /// 商品数据批量入库
        /// </summary>
        /// <param name="list"></param>
        public void UpdateLabelQueueInfo(List<t_label_queue_info_Model> list)
        {
            // The list must not be null, because Count is read straight away. An empty list
            // returns before a connection or transaction is opened.
            if (list.Count <= 0)
            {
                return;
            }
            // The column names and the @ placeholders are listed in the same order and must stay
            // one to one with the parameter array built for each row below; adding a column means
            // changing all three.
            string strSql = "replace into t_label_queue_info" +
                      " ( id,productid,sid,spid,code,barcode,name,shortname,helpcode,size,packagenum,packageid,typeid,typename,unit,brandname,itemtype,pricetype,selltype,joinrate,inprice,sellprice,minsellprice,mprice1,mprice2,mprice3,pfprice1,pfprice2,pfprice3,pstype,psprice,home,stockflag,maxstock,minstock,pointtype,pointbase,point,validday,deducttype,deductvalue,sellflag,changepriceflag,colorsizeflag,dscflag,presentflag,vendorid,vendorname,status,createtime,updatetime,operid,opername,pointflag,itemstatus,colorgroupid, sizegroupid,promotionflag,initstorage,fabric,lining,component,promotionprice,promotionbegintime,promotionendtime,labelflag,itempromotionflag, " +
                      " ssendflagid,storename,sendstatus,updaterecinfo,operatetime) " +
                      " values" +
                      " ( @id,@productid,@sid,@spid,@code,@barcode,@name,@shortname,@helpcode,@size,@packagenum,@packageid,@typeid,@typename,@unit,@brandname,@itemtype,@pricetype,@selltype,@joinrate,@inprice,@sellprice,@minsellprice,@mprice1,@mprice2,@mprice3,@pfprice1,@pfprice2,@pfprice3,@pstype,@psprice,@home,@stockflag,@maxstock,@minstock,@pointtype,@pointbase,@point,@validday,@deducttype,@deductvalue,@sellflag,@changepriceflag,@colorsizeflag,@dscflag,@presentflag,@vendorid,@vendorname,@status,@createtime,@updatetime,@operid,@opername,@pointflag,@itemstatus,@colorgroupid,@sizegroupid,@promotionflag,@initstorage,@fabric,@lining,@component,@promotionprice,@promotionbegintime,@promotionendtime,@labelflag,@itempromotionflag, " +
                      " @ssendflagid,@storename,@sendstatus,@updaterecinfo,@operatetime)";

            SQLiteConnection objConnection = DbHelper.getConnection();
            // All rows are written inside one transaction on this connection, so the batch is
            // committed together or rolled back together.
            IDbTransaction objTrans = objConnection.BeginTransaction();
            try
            {
                foreach (var v in list)
                {
                    // Parameters are rebuilt for each row from the model's fields.
                    SQLiteParameter[] param = new SQLiteParameter[] { 
                        new SQLiteParameter("@id", v.id),
                        new SQLiteParameter("@productid", v.productid),
                        new SQLiteParameter("@sid", v.sid),
                        new SQLiteParameter("@spid", v.spid),
                        new SQLiteParameter("@code", v.code),
                        new SQLiteParameter("@barcode", v.barcode),
                        new SQLiteParameter("@name", v.name),
                        new SQLiteParameter("@shortname", v.shortname),
                        new SQLiteParameter("@helpcode", v.helpcode),
                        new SQLiteParameter("@size", v.size),
                        new SQLiteParameter("@packagenum", v.packagenum),
                        new SQLiteParameter("@packageid", v.packageid),
                        new SQLiteParameter("@typeid", v.typeid),
                        new SQLiteParameter("@typename", v.typename),
                        new SQLiteParameter("@unit", v.unit),
                        new SQLiteParameter("@brandname", v.brandname),
                        new SQLiteParameter("@itemtype", v.itemtype),
                        new SQLiteParameter("@pricetype", v.pricetype),
                        new SQLiteParameter("@selltype", v.selltype),
                        new SQLiteParameter("@joinrate", v.joinrate),
                        new SQLiteParameter("@inprice", v.inprice),
                        new SQLiteParameter("@sellprice", v.sellprice),                        
                        new SQLiteParameter("@minsellprice", v.minsellprice),
                        new SQLiteParameter("@mprice1", v.mprice1),
                        new SQLiteParameter("@mprice2", v.mprice2),
                        new SQLiteParameter("@mprice3", v.mprice3),
                        new SQLiteParameter("@pfprice1", v.pfprice1),
                        new SQLiteParameter("@pfprice2", v.pfprice2),
                        new SQLiteParameter("@pfprice3", v.pfprice3),                        
                        new SQLiteParameter("@pstype", v.pstype),
                        new SQLiteParameter("@psprice", v.psprice),
                        new SQLiteParameter("@home", v.home),
                        new SQLiteParameter("@stockflag", v.stockflag),
                        new SQLiteParameter("@maxstock", v.maxstock),
                        new SQLiteParameter("@minstock", v.minstock),
                        new SQLiteParameter("@pointtype", v.pointtype),
                        new SQLiteParameter("@pointbase", v.pointbase),
                        new SQLiteParameter("@point", v.point),
                        new SQLiteParameter("@validday", v.validday),                        
                        new SQLiteParameter("@deducttype", v.deducttype),
                        new SQLiteParameter("@deductvalue", v.deductvalue),
                        new SQLiteParameter("@sellflag", v.sellflag),
                        new SQLiteParameter("@changepriceflag", v.changepriceflag),
                        new SQLiteParameter("@colorsizeflag", v.colorsizeflag),
                        new SQLiteParameter("@dscflag", v.dscflag),
                        new SQLiteParameter("@presentflag", v.presentflag),
                        new SQLiteParameter("@vendorid", v.vendorid),
                        new SQLiteParameter("@vendorname", v.vendorname),                        
                        new SQLiteParameter("@status", v.status),
                        new SQLiteParameter("@createtime", v.createtime),
                        new SQLiteParameter("@updatetime", v.updatetime),
                        new SQLiteParameter("@operid", v.operid),
                        new SQLiteParameter("@opername", v.opername),
                        new SQLiteParameter("@pointflag", v.pointflag),
                        new SQLiteParameter("@itemstatus", v.itemstatus),
                        new SQLiteParameter("@colorgroupid", v.colorgroupid),
                        new SQLiteParameter("@sizegroupid", v.sizegroupid),
                        new SQLiteParameter("@promotionflag", v.promotionflag),
                        new SQLiteParameter("@initstorage", v.initstorage),
                        new SQLiteParameter("@fabric", v.fabric),
                        new SQLiteParameter("@lining", v.lining),
                        new SQLiteParameter("@component", v.component),
                        
                        new SQLiteParameter("@promotionprice", v.promotionprice),
                        new SQLiteParameter("@promotionbegintime", v.promotionbegintime),
                        new SQLiteParameter("@promotionendtime", v.promotionendtime),
                        new SQLiteParameter("@labelflag", v.labelflag),
                        new SQLiteParameter("@itempromotionflag", v.itempromotionflag),

                        new SQLiteParameter("@ssendflagid", v.ssendflagid),
                        new SQLiteParameter("@storename", v.storename),
                        new SQLiteParameter("@sendstatus", v.sendstatus),
                        new SQLiteParameter("@updaterecinfo", v.updaterecinfo),
                        new SQLiteParameter("@operatetime", v.operatetime)
                     };
                    // A new command is created for each row on the same connection that holds the
                    // transaction.
                    SQLiteCommand command = new SQLiteCommand(objConnection);
                    command.CommandText = strSql;
                    command.Parameters.AddRange(param);
                    command.ExecuteNonQuery();
                }
                // The commit runs only after every row has been executed without an exception.
                objTrans.Commit(); //提交事务
            }
            catch (Exception ex)
            {
                // Any failure rolls back every row of the batch and is only logged, not rethrown,
                // so the caller cannot tell that nothing was stored.
                objTrans.Rollback(); //回滚事务
                Log4NetService.NotesToFile("UpdateLabelQueueInfo异常:" + ex.Message);
            }
        }

        /// <summary>
        ///  自动化更新表 和 850表
        /// 
        /// 针对 t_bi_reset_auto_updatetime 或者 t_bi_reset_854_updatetime表
        /// 更新时需要判断表数据存在，故条数过滤篇幅较大
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="tablename"></param>
        public void ReplaceLabelDataAuto<T>(string tablename, String data, List<T> listData = null)
        {
            // Reads the column schema the same way as ReplaceData, by running a query that returns
            // no rows against the target table.
            string strSql = string.Format("select * from {0} where 1=2 ", tablename);
            DataTable dtColumData = DbHelper.ExecuteDataTable(strSql);
            if (dtColumData == null || dtColumData.Columns.Count <= 0)
            {
                Log4NetService.NotesToFile("自动更新表数据 " + tablename + "表的列集合无效，可能是不存在此表");
                return;
            }
            if (listData == null)
            {
                listData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(data);
            }
            if (listData == null || listData.Count <= 0)
            {
                return;
            }
            // Uses the same batches of 5000 as ReplaceData, but each row is executed on its own
            // rather than the batch being sent together.
            int cycleTiems = listData.Count / 5000 + 1;
            PropertyInfo[] propertyInfo = typeof(T).GetProperties();

            for (int i = 0; i < cycleTiems; i++)
            {
                string Sql = "";
                string columnStr = "";
                string columnVStr = "";
                for (int j = i * 5000; j < (i + 1) * 5000; j++)
                {
                    if (j >= listData.Count)
                    {
                        break;
                    }
                    List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
                    foreach (PropertyInfo p in propertyInfo)
                    {
                        string column = p.Name;
                        // The id property is handled before the column filter, so the print-flag
                        // call runs even if the table has no id column. Each row starts its own
                        // background thread, which calls ClientSynBusiness.UpdateLabelPrnFlag with
                        // the id as text.
                        if (column == "id")
                        {
                            // The property and the row are copied into locals so the lambda
                            // captures this row. If it read listData[j] itself, it would see
                            // whatever j holds when the thread runs.
                            PropertyInfo idProperty = p;
                            T item = listData[j];
                            Thread thread = new Thread(() =>
                            {
                                try
                                {
                                    object idValue = idProperty.GetValue(item, null);
                                    if (idValue != null)
                                    {
                                        ClientSynBusiness.UpdateLabelPrnFlag(idValue.ToString());
                                    }
                                }
                                catch { }
                            });
                            // The thread runs in a single-threaded apartment and is marked as a
                            // background thread, so it does not keep the process alive. It is
                            // never joined, so the replace does not wait for it, and its errors
                            // are discarded by the empty catch.
                            thread.SetApartmentState(ApartmentState.STA);
                            thread.IsBackground = true;
                            thread.Start();
                        }

                        if (!dtColumData.Columns.Contains(column))
                        {
                            continue;
                        }
                        object value = p.GetValue(listData[j], null);
                        // As in ReplaceData, the column lists are built only from the first row of
                        // each batch, which is enough because every row shares the type T.
                        if (j == i * 5000)
                        {
                            columnStr += (columnStr.Length == 0 ? "" : ",") + column;
                            columnVStr += (columnVStr.Length == 0 ? "@" : ",@") + column;

                        }
                        SQLiteParameter sqlDiscribe = new SQLiteParameter();
                        sqlDiscribe.ParameterName = "@" + column;
                        sqlDiscribe.Value = value == null ? DBNull.Value : value;
                        parameterList.Add(sqlDiscribe);
                    }

                    // Unlike ReplaceData, each row runs its own replace statement at once, using
                    // the overload that takes a single parameter array; the same SQL text is
                    // rebuilt for every row.
                    if (parameterList.Count > 0)
                    {
                        SQLiteParameter[] collection = parameterList.ToArray();
                        Sql = string.Format("replace into {0}( {1} ) values( {2} )", tablename, columnStr, columnVStr);
                        DbHelper.ExecuteSql(Sql, collection);
                    }
                }

            }
        }

        /// <summary>
        ///  2015-01-31
        ///  自动化更新表 和 850表
        ///  针对 t_bi_reset_auto_updatetime 表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="tablename"></param>
        public void ReplaceDataAuto<T>(string tablename, String data, List<T> listData = null)
        {
            // Does the same column matching as ReplaceData, but runs one replace statement per row
            // instead of handing a whole batch to ExecuteSql at once.
            string strSql = string.Format("select * from {0} where 1=2 ", tablename);
            DataTable dtColumData = DbHelper.ExecuteDataTable(strSql);
            if (dtColumData == null || dtColumData.Columns.Count <= 0)
            {
                Log4NetService.NotesToFile("自动更新表数据 " + tablename + "表的列集合无效，可能是不存在此表");
                return;
            }
            if (listData == null)
            {
                listData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(data);
            }
            if (listData == null || listData.Count <= 0)
            {
                return;
            }
            // With 7000 rows this gives 7000/5000+1 = 2 passes, covering rows 0–4999 and
            // 5000–6999.
            int cycleTiems = listData.Count / 5000 + 1;
            PropertyInfo[] propertyInfo = typeof(T).GetProperties();
            for (int i = 0; i < cycleTiems; i++)
            {
                string Sql = "";
                string columnStr = "";
                string columnVStr = "";
                for (int j = i * 5000; j < (i + 1) * 5000; j++)
                {
                    if (j >= listData.Count)
                    {
                        break;
                    }
                    List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
                    foreach (PropertyInfo p in propertyInfo)
                    {
                        string column = p.Name;
                        // Properties with no matching column are left out of both the SQL and the
                        // parameters.
                        if (!dtColumData.Columns.Contains(column))
                        {
                            continue;
                        }
                        object value = p.GetValue(listData[j], null);
                        // Only the first row of a batch adds to the column lists; later rows reuse
                        // them and only supply parameter values.
                        if (j == i * 5000)
                        {
                            columnStr += (columnStr.Length == 0 ? "" : ",") + column;
                            columnVStr += (columnVStr.Length == 0 ? "@" : ",@") + column;

                        }
                        SQLiteParameter sqlDiscribe = new SQLiteParameter();
                        sqlDiscribe.ParameterName = "@" + column;
                        sqlDiscribe.Value = value == null ? DBNull.Value : value;
                        parameterList.Add(sqlDiscribe);
                    }
                    // A row with no matching columns is skipped instead of producing a replace
                    // statement with an empty column list.
                    if (parameterList.Count > 0)
                    {
                        SQLiteParameter[] collection = parameterList.ToArray();
                        Sql = string.Format("replace into {0}( {1} ) values( {2} )", tablename, columnStr, columnVStr);
                        DbHelper.ExecuteSql(Sql, collection);
                    }
                }
            }
        }

        /// <summary>
        ///  2015-02-04
        ///各门店促销活动更新，根据流水productid 进行修改数据
        ///针对t_promotion 表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <param name="tablename"></param>
        public void ReplaceDataAutoDepart<T>(string tablename, String data, List<T> listData = null)
        {
            // No column probe is done here. The method writes an UPDATE keyed on productid, so it
            // only changes rows that already exist locally and never inserts new ones.
            if (listData == null)
            {
                listData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(data);
            }
            PropertyInfo[] propertyInfo = typeof(T).GetProperties();
            if (listData == null || listData.Count <= 0)
            {
                return;
            }
            // Uses the same batching as the other Replace methods, but each row still runs its own
            // update statement.
            int cycleTiems = listData.Count / 5000 + 1;
            // Any exception in any row ends the whole method without logging. Rows updated before
            // the failure stay updated, and the remaining rows are skipped.
            try
            {
                for (int i = 0; i < cycleTiems; i++)
                {
                    string Sql = "";
                    string columnStr = "";
                    string productidSelect = "";
                    for (int j = i * 5000; j < (i + 1) * 5000; j++)
                    {
                        if (j >= listData.Count)
                        {
                            break;
                        }
                        string keyName = "";
                        object value = null;
                        // The SET list is cleared for every row, because unlike the replace
                        // methods it is rebuilt row by row.
                        columnStr = "";
                        List<SQLiteParameter> parameterList = new List<SQLiteParameter>();
                        foreach (PropertyInfo p in propertyInfo)
                        {
                            keyName = p.Name;
                            value = p.GetValue(listData[j], null);
                            // Only the promotion price and the two promotion times become SET
                            // targets; every other property is read but not written.
                            if (keyName == "promotionprice" || keyName == "promotionbegintime" || keyName == "promotionendtime")
                            {
                                if (keyName == "promotionbegintime" || keyName == "promotionendtime")
                                {
                                    columnStr += (columnStr.Length == 0 ? "" : ",") + keyName + "=@" + keyName;
                                    // The value must be a boxed DateTime. A null time throws here
                                    // and, through the catch below, stops all later rows. Times
                                    // are stored as text in the form yyyy-MM-dd HH:mm:ss.
                                    parameterList.Add(new SQLiteParameter("@" + keyName, ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss")));
                                }
                                else
                                {
                                    columnStr += (columnStr.Length == 0 ? "" : ",") + keyName + "=@" + keyName;
                                    // The promotion price is bound as its ToString text, so a null
                                    // price also throws and ends the method.
                                    parameterList.Add(new SQLiteParameter("@" + keyName, value.ToString()));
                                }
                            }
                            // The productid is taken from the same row and becomes the WHERE key;
                            // a null productid throws on ToString.
                            if (keyName == "productid")
                            {
                                productidSelect = value.ToString();
                            }
                        }
                        parameterList.Add(new SQLiteParameter("@productid", productidSelect));
                        // For a model with all three promotion properties this gives "update
                        // t_promotion set
                        // promotionprice=@promotionprice,promotionbegintime=@promotionbegintime,promotionendtime=@promotionendtime
                        // where productid = @productid". The SET order follows the property order,
                        // which does not matter because the parameters are named.
                        Sql = string.Format("update {0} set {1}  where productid = @productid ", tablename, columnStr);
                        DbHelper.ExecuteSql(Sql, parameterList.ToArray());
                    }
                }
            }
            catch
            {
                // Failures return silently, so callers get no sign that some rows were not
                // updated.
                return;
            }
        }

        #endregion
    }
}
