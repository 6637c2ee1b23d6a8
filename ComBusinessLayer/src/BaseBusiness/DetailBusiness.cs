/*
 * Builds, prices and stores the detail lines of a point-of-sale cart in a local SQLite table, and
 * reads them back for receipts, shift handover summaries and server lookups. Product records
 * become detail lines through ProductModelChangeDetail, which NewDetail and BagToSaleDetail both
 * reuse. DetailCalc and CalcPoint then fill in rounding and member points on those lines, and the
 * insert, replace and delete methods write them out. Every write binds its values as SQLite
 * parameters, while the reads build SQL text and pass most string values through EscapeSql. The
 * three batch inserts each put all their lines in one transaction and roll back the whole batch on
 * any error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using SeviceLayer.DbService;
using System.Data;
using System.Data.SQLite;
using System.Collections.ObjectModel;
using System.Data.Common;
using SeviceLayer;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields of its own, so each method depends only on its arguments and on the static
    /// helpers CommBusiness, DbHelper and the logging service. Store scope (spid, sid) comes from
    /// the session in some methods and from each detail or master object in others.
    /// </summary>
    public class DetailBusiness : IDetailBusiness
    {
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(object value)
        {
            // Doubles every single quote so the value stays inside a quoted SQL literal; for
            // example it's becomes it''s. A null value becomes an empty string through
            // Convert.ToString.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 商品信息----》转换成购物车明细对象
        /// </summary>
        public t_sale_detail_Model ProductModelChangeDetail(t_bi_product_Model model)
        {
            // The detail is created before the try, so a partly filled object is still returned if
            // a mapping step throws; the exception is only logged. A null model fails on the first
            // assignment and yields a detail holding only default values.
            t_sale_detail_Model detail = new t_sale_detail_Model();
            try
            {
                detail.productid = model.productid;
                // The cart line's productcode carries the product's barcode, while productno
                // further down carries the product's code.
                detail.productcode = model.barcode;            //购物车列表明细中条码字段
                detail.productname = model.name;
                detail.typeid = model.typeid;
                detail.unit = model.unit;
                detail.sellprice = model.sellprice;
                // rrprice starts equal to sellprice, so before any discount the charged unit price
                // matches the list price.
                detail.rrprice = model.sellprice;
                detail.createtime = CommBusiness.GetDateTimeNow();
                // Each conversion yields a single unit; callers change qty afterwards.
                detail.qty = 1;
                detail.pricetype = model.pricetype == 0 ? 1 : model.pricetype;  //值为0的时候默认为1（批发价）
                detail.itemtype = model.itemtype;
                detail.productno = model.code;
                // Both name and typename receive the product's typename.
                detail.name = model.typename;
                detail.typename = model.typename;
                detail.brand = model.brandname;
                detail.supid = model.vendorid;
                detail.supname = model.vendorname;
                detail.spec = model.size;
                detail.colorsizeflag = model.colorsizeflag;
                // A missing promotionflag becomes 1, while an explicit 0 is kept as 0.
                detail.promotionflag = !model.promotionflag.HasValue ? 1 : model.promotionflag.Value;
                // spid and sid come from the current session through CommBusiness, not from the
                // product record.
                detail.spid = CommBusiness.GetSPID();
                detail.sid = CommBusiness.GetSID();
                detail.imageurl = model.imageurl;
                detail.specid = model.specid;
                // Colour and size are copied only when the colour-size setting returns "1" and the
                // code for that dimension is non-blank. The two checks are independent, so a line
                // can get a colour without a size or the reverse; otherwise those four fields keep
                // their defaults.
                if (CommBusiness.GetColorSizeFlag() == "1")
                {
                    if (!string.IsNullOrWhiteSpace(model.colorcode))
                    {
                        detail.colorid = model.colorcode;
                        detail.colorname = model.colorname;
                    }
                    if (!string.IsNullOrWhiteSpace(model.sizecode))
                    {
                        detail.sizeid = model.sizecode;
                        detail.sizename = model.sizename;
                    }
                }

                detail.ProductInfo = new t_bi_product_Model();
                // ProductInfo holds the result of model.DeepClone() rather than the caller's
                // model. CalcPoint reads this ProductInfo when pricing points and queries the
                // database only when it is null.
                detail.ProductInfo = model.DeepClone();
                detail.isMiniVer = CommBusiness.IsMiniVerion;
                detail.cookflag = model.cookflag;
                detail.labelflag = model.labelflag;

                detail.SystemStyle = CommBusiness.GetSystemStyle();
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("转换成购物车明细对象异常：" + ex.Message);
            }
            return detail;
        }

        /// <summary>
        /// 计算明细的行尾折让与应收成交金额
        /// </summary>
        /// <param name="Model">明细对象</param>
        /// <returns>返回计算结果</returns>
        public t_sale_detail_Model DetailCalc(t_sale_detail_Model Model)
        {
            // Only the AmountHandleType "1" mode changes the line. In every other mode the same
            // detail comes back untouched.
            if (CommBusiness.systemParam.AmountHandleType == "1") //数值处理（四舍五入处理）
            {
                // Line total is qty times the charged unit price, rounded to 4 places; for
                // example, qty 3 at rrprice 3.3333 gives 9.9999.
                decimal rramt = Math.Round(Model.qty * Model.rrprice, 4); //实际成交金额
                // AmountHandle returns the amount to strip off the total. If it returned 0.0099
                // for 9.9999, rramt becomes 9.99 and roundamt 0.0099.
                decimal roundamt = AmountHandleBusiness.AmountHandle(rramt); //进行四舍五入处理
                // When the adjustment is zero, neither rramt nor roundamt is written, so the
                // values already on the line stay as they were.
                if (roundamt != 0)
                {
                    decimal v_rramt = rramt - roundamt;
                    Model.rramt = v_rramt;     //成交金额
                    Model.roundamt = roundamt;   //格式化处理金额
                }
            }
            return Model;
        }

        /// <summary>
        /// 插入明细到数据库
        /// </summary>
        /// <param name="model">明细</param>
        public bool InsertDetail(t_sale_detail_Model model)
        {
            // The column list, the values list and the parameter array must stay aligned name for
            // name. Adding a column means changing all three here and in the other insert and
            // update statements of this class.
            string sql = @"insert into t_sale_detail ( spid,sid,saleid,productid,productcode,productname,typeid,unit,spec,colorid,colorname,sizeid,sizename,qty,costprice,sellprice,discount,rrprice,rramt,batchno,birthdate,vialddate,presentflag,presentid,presentname,salesid,salesname,saleductamt,operid,opername,addpoint,specid,specpriceflag,bxxpxxflag,productfalg,saleno,createtime,productno,name,brand,supid,supname,itemtype,typename,roundamt,promotionflag,updatetime,memodata,memoaddprice,pricetype,monitorflag) values ( @spid,@sid,@saleid,@productid,@productcode,@productname,@typeid,@unit,@spec,@colorid,@colorname,@sizeid,@sizename,@qty,@costprice,@sellprice,@discount,@rrprice,@rramt,@batchno,@birthdate,@vialddate,@presentflag,@presentid,@presentname,@salesid,@salesname,@saleductamt,@operid,@opername,@addpoint,@specid,@specpriceflag,@bxxpxxflag,@productfalg,@saleno,@createtime,@productno,@name,@brand,@supid,@supname,@itemtype,@typename,@roundamt,@promotionflag,@updatetime,@memodata,@memoaddprice,@pricetype,@monitorflag);select last_insert_rowid() from t_sale_detail;";
            // updatetime is stamped with the local clock at write time, while createtime keeps the
            // value already on the model.
            SQLiteParameter[] pars = {
									   
										 new SQLiteParameter("@spid", model.spid),
										 new SQLiteParameter("@sid", model.sid),
										 new SQLiteParameter("@saleid", model.saleid),
										 new SQLiteParameter("@productid", model.productid),
										 new SQLiteParameter("@productcode", model.productcode),
										 new SQLiteParameter("@productname", model.productname),
										 new SQLiteParameter("@typeid", model.typeid),
										 new SQLiteParameter("@unit", model.unit),
										 new SQLiteParameter("@spec", model.spec),
										 new SQLiteParameter("@colorid", model.colorid),
										 new SQLiteParameter("@colorname", model.colorname),
										 new SQLiteParameter("@sizeid", model.sizeid),
										 new SQLiteParameter("@sizename", model.sizename),
										 new SQLiteParameter("@qty", model.qty),
										 new SQLiteParameter("@costprice", model.costprice),
										 new SQLiteParameter("@sellprice", model.sellprice),
										 new SQLiteParameter("@discount", model.discount),
										 new SQLiteParameter("@rrprice", model.rrprice),
										 new SQLiteParameter("@rramt", model.rramt),
										 new SQLiteParameter("@batchno", model.batchno),
										 new SQLiteParameter("@birthdate", model.birthdate),
										 new SQLiteParameter("@vialddate", model.vialddate),
										 new SQLiteParameter("@presentflag", model.presentflag),
										 new SQLiteParameter("@presentid", model.presentid),
										 new SQLiteParameter("@presentname", model.presentname),
										 new SQLiteParameter("@salesid", model.salesid),
										 new SQLiteParameter("@salesname", model.salesname),
										 new SQLiteParameter("@saleductamt", model.saleductamt),
										 new SQLiteParameter("@operid", model.operid),
										 new SQLiteParameter("@opername", model.opername),
										 new SQLiteParameter("@addpoint", model.addpoint),
										 new SQLiteParameter("@specid", model.specid),
										 new SQLiteParameter("@specpriceflag", model.specpriceflag),
										 new SQLiteParameter("@bxxpxxflag", model.bxxpxxflag),
										 new SQLiteParameter("@productfalg", model.productfalg),
										 new SQLiteParameter("@saleno", model.saleno),
										 new SQLiteParameter("@createtime", model.createtime),
										 new SQLiteParameter("@productno", model.productno),
										 new SQLiteParameter("@name", model.name),
										 new SQLiteParameter("@brand", model.brand),
										 new SQLiteParameter("@supid", model.supid),
										 new SQLiteParameter("@supname", model.supname),
										 new SQLiteParameter("@itemtype", model.itemtype),
										 new SQLiteParameter("@typename", model.typename),
										 new SQLiteParameter("@roundamt", model.roundamt),
										 new SQLiteParameter("@promotionflag", model.promotionflag),
                                         new SQLiteParameter("@updatetime", DateTime.Now),
                                         new SQLiteParameter("@memodata", model.memodata),
                                         new SQLiteParameter("@memoaddprice",model.memoaddprice),
                                         new SQLiteParameter("@pricetype",model.pricetype),
                                         new SQLiteParameter("@monitorflag",model.monitorflag)
                
										};
            // Returns whatever ExecuteSql reports; the row id selected at the end of the statement
            // is not passed back to the caller.
            return DbHelper.ExecuteSql(sql, pars);
        }

        /// <summary>
        /// 商品计算
        /// </summary>
        /// <param name="detail">明细</param>
        /// <returns>返回明细</returns>
        public t_sale_detail_Model Calculate(t_sale_detail_Model detail)
        {
            return detail;
        }

        /// <summary>
        /// 删除交易明细
        /// </summary>
        /// <param name="model">明细</param>
        public bool delt_sale_detail(t_sale_detail_Model model)
        {
            // Removes one cart line, found by saleid plus saleno within the session's spid and
            // sid. The model's own spid and sid are ignored.
            string sql = @"delete from t_sale_detail where spid=@spid and sid = @sid and saleid =@saleid and saleno=@saleno";
            SQLiteParameter[] pars = {
                                         new SQLiteParameter("@spid", CommBusiness.GetSPID()),
                                         new SQLiteParameter("@sid", CommBusiness.GetSID()),
                                         new SQLiteParameter("@saleid", model.saleid),
                                         new SQLiteParameter("@saleno", model.saleno)
                                     };
            return DbHelper.ExecuteSql(sql, pars);
        }

        /// <summary>
        /// 删除交易明细
        /// </summary>
        /// <param name="saleid">单据ID</param>
        public void deltdetails(string saleid)
        {
            // Removes every line of the sale within the session scope. The result from ExecuteSql
            // is discarded, so the caller cannot tell whether anything was deleted.
            string sql = @"delete from t_sale_detail where spid=@spid and sid = @sid and saleid =@saleid";
            SQLiteParameter[] pars = {
                                         new SQLiteParameter("@spid", CommBusiness.GetSPID()),
                                         new SQLiteParameter("@sid", CommBusiness.GetSID()),
                                         new SQLiteParameter("@saleid", saleid)
                                     };
            DbHelper.ExecuteSql(sql, pars);
        }

        /// <summary>
        /// 购物车明细转挂单
        /// </summary>
        public bool DetailTurnRegister(string NewSaleid, string OldSaleid)
        {
            // Re-keys all lines of OldSaleid to NewSaleid, moving a cart's lines onto a held
            // order. There is no spid or sid filter, so the saleid is matched in any scope. When
            // no row matches, nothing changes.
            string sql = "update t_sale_detail set saleid=@newsaleid where saleid=@oldsaleid";
            SQLiteParameter[] pars = {
                                         new SQLiteParameter("@newsaleid", NewSaleid),
                                         new SQLiteParameter("@oldsaleid", OldSaleid)
                                     };
            return DbHelper.ExecuteSql(sql, pars);
        }

        /// <summary>
        /// 更新交易明细
        /// </summary>
        /// <param name="detailList">明细</param>
        public bool ReplaceDetail(ObservableCollection<t_sale_detail_Model> detailList)
        {
            // Each row is found by saleid, productid, saleno, sid and spid, so these five values
            // act as keys rather than fields that can change. productid is in the SET list but
            // always receives the value it was matched on. A detail with no matching row updates
            // nothing.
            string sql = @"update t_sale_detail set productid=@productid,productcode=@productcode,productname=@productname,typeid=@typeid,unit=@unit,spec=@spec,colorid=@colorid,colorname=@colorname,sizeid=@sizeid,sizename=@sizename,qty=@qty,costprice=@costprice,sellprice=@sellprice,discount=@discount,rrprice=@rrprice,rramt=@rramt,batchno=@batchno,birthdate=@birthdate,vialddate=@vialddate,presentflag=@presentflag,presentid=@presentid,presentname=@presentname,salesid=@salesid,salesname=@salesname,saleductamt=@saleductamt,operid=@operid,opername=@opername,addpoint=@addpoint,specid=@specid,specpriceflag=@specpriceflag,bxxpxxflag=@bxxpxxflag,productfalg=@productfalg,saleno=@saleno,createtime=@createtime,productno=@productno,name=@name,brand=@brand,supid=@supid,supname=@supname,itemtype=@itemtype,typename=@typename,roundamt=@roundamt, promotionflag=@promotionflag, updatetime=@updatetime, memodata=@memodata,memoaddprice=@memoaddprice,pricetype=@pricetype,monitorflag=@monitorflag where saleid=@saleid and productid=@productid and saleno=@saleno and sid=@sid and spid=@spid";
            // Builds one parameter array per detail; the list overload of ExecuteSql runs the same
            // statement text once for each array.
            List<SQLiteParameter[]> sqlparams = new List<SQLiteParameter[]>();
            foreach (var model in detailList)
            {
                SQLiteParameter[] pars = {
									   
										 new SQLiteParameter("@spid", model.spid),
										 new SQLiteParameter("@sid", model.sid),
										 new SQLiteParameter("@saleid", model.saleid),
										 new SQLiteParameter("@productid", model.productid),
										 new SQLiteParameter("@productcode", model.productcode),
										 new SQLiteParameter("@productname", model.productname),
										 new SQLiteParameter("@typeid", model.typeid),
										 new SQLiteParameter("@unit", model.unit),
										 new SQLiteParameter("@spec", model.spec),
										 new SQLiteParameter("@colorid", model.colorid),
										 new SQLiteParameter("@colorname", model.colorname),
										 new SQLiteParameter("@sizeid", model.sizeid),
										 new SQLiteParameter("@sizename", model.sizename),
										 new SQLiteParameter("@qty", model.qty),
										 new SQLiteParameter("@costprice", model.costprice),
										 new SQLiteParameter("@sellprice", model.sellprice),
										 new SQLiteParameter("@discount", model.discount),
										 new SQLiteParameter("@rrprice", model.rrprice),
										 new SQLiteParameter("@rramt", model.rramt),
										 new SQLiteParameter("@batchno", model.batchno),
										 new SQLiteParameter("@birthdate", model.birthdate),
										 new SQLiteParameter("@vialddate", model.vialddate),
										 new SQLiteParameter("@presentflag", model.presentflag),
										 new SQLiteParameter("@presentid", model.presentid),
										 new SQLiteParameter("@presentname", model.presentname),
										 new SQLiteParameter("@salesid", model.salesid),
										 new SQLiteParameter("@salesname", model.salesname),
										 new SQLiteParameter("@saleductamt", model.saleductamt),
										 new SQLiteParameter("@operid", model.operid),
										 new SQLiteParameter("@opername", model.opername),
										 new SQLiteParameter("@addpoint", model.addpoint),
										 new SQLiteParameter("@specid", model.specid),
										 new SQLiteParameter("@specpriceflag", model.specpriceflag),
										 new SQLiteParameter("@bxxpxxflag", model.bxxpxxflag),
										 new SQLiteParameter("@productfalg", model.productfalg),
										 new SQLiteParameter("@saleno", model.saleno),
										 new SQLiteParameter("@createtime", model.createtime),
										 new SQLiteParameter("@productno", model.productno),
										 new SQLiteParameter("@name", model.name),
										 new SQLiteParameter("@brand", model.brand),
										 new SQLiteParameter("@supid", model.supid),
										 new SQLiteParameter("@supname", model.supname),
										 new SQLiteParameter("@itemtype", model.itemtype),
										 new SQLiteParameter("@typename", model.typename),
										 new SQLiteParameter("@roundamt", model.roundamt),
										 new SQLiteParameter("@promotionflag", model.promotionflag),
                                         new SQLiteParameter("@updatetime", DateTime.Now),
                                         new SQLiteParameter("@memodata", model.memodata),
                                         new SQLiteParameter("@memoaddprice",model.memoaddprice),
                                         new SQLiteParameter("@pricetype",model.pricetype),
                                         new SQLiteParameter("@monitorflag",model.monitorflag)
										};
                sqlparams.Add(pars);
            }
            return DbHelper.ExecuteSql(sql, sqlparams);
        }

        /// <summary>
        /// 插入交易明细
        /// </summary>
        /// <param name="detailList">明细</param>
        public bool InsertDetail(ObservableCollection<t_sale_detail_Model> detailList)
        {
            // An empty list returns false, whereas InsertMonitorDetail treats an empty list as
            // success.
            if (detailList.Count <= 0)
                return false;
            bool ret = false;
            string sql = @"insert into t_sale_detail ( spid,sid,saleid,productid,productcode,productname,typeid,unit,spec,colorid,colorname,sizeid,sizename,qty,costprice,sellprice,discount,rrprice,rramt,batchno,birthdate,vialddate,presentflag,presentid,presentname,salesid,salesname,saleductamt,operid,opername,addpoint,specid,specpriceflag,bxxpxxflag,productfalg,saleno,createtime,productno,name,brand,supid,supname,itemtype,typename,roundamt,promotionflag,updatetime,memodata,memoaddprice,pricetype,monitorflag) values ( @spid,@sid,@saleid,@productid,@productcode,@productname,@typeid,@unit,@spec,@colorid,@colorname,@sizeid,@sizename,@qty,@costprice,@sellprice,@discount,@rrprice,@rramt,@batchno,@birthdate,@vialddate,@presentflag,@presentid,@presentname,@salesid,@salesname,@saleductamt,@operid,@opername,@addpoint,@specid,@specpriceflag,@bxxpxxflag,@productfalg,@saleno,@createtime,@productno,@name,@brand,@supid,@supname,@itemtype,@typename,@roundamt,@promotionflag,@updatetime,@memodata,@memoaddprice,@pricetype,@monitorflag);";
            SQLiteConnection conn = DbHelper.getConnection();
            // All inserts share one transaction on the helper's connection, so a failure on any
            // line undoes every earlier line of the batch.
            IDbTransaction transaction = conn.BeginTransaction();
            try
            {
                foreach (var model in detailList)
                {
                    SQLiteParameter[] pars = {
									   
										 new SQLiteParameter("@spid", model.spid),
										 new SQLiteParameter("@sid", model.sid),
										 new SQLiteParameter("@saleid", model.saleid),
										 new SQLiteParameter("@productid", model.productid),
										 new SQLiteParameter("@productcode", model.productcode),
										 new SQLiteParameter("@productname", model.productname),
										 new SQLiteParameter("@typeid", model.typeid),
										 new SQLiteParameter("@unit", model.unit),
										 new SQLiteParameter("@spec", model.spec),
										 new SQLiteParameter("@colorid", model.colorid),
										 new SQLiteParameter("@colorname", model.colorname),
										 new SQLiteParameter("@sizeid", model.sizeid),
										 new SQLiteParameter("@sizename", model.sizename),
										 new SQLiteParameter("@qty", model.qty),
										 new SQLiteParameter("@costprice", model.costprice),
										 new SQLiteParameter("@sellprice", model.sellprice),
										 new SQLiteParameter("@discount", model.discount),
										 new SQLiteParameter("@rrprice", model.rrprice),
										 new SQLiteParameter("@rramt", model.rramt),
										 new SQLiteParameter("@batchno", model.batchno),
										 new SQLiteParameter("@birthdate", model.birthdate),
										 new SQLiteParameter("@vialddate", model.vialddate),
										 new SQLiteParameter("@presentflag", model.presentflag),
										 new SQLiteParameter("@presentid", model.presentid),
										 new SQLiteParameter("@presentname", model.presentname),
										 new SQLiteParameter("@salesid", model.salesid),
										 new SQLiteParameter("@salesname", model.salesname),
										 new SQLiteParameter("@saleductamt", model.saleductamt),
										 new SQLiteParameter("@operid", model.operid),
										 new SQLiteParameter("@opername", model.opername),
										 new SQLiteParameter("@addpoint", model.addpoint),
										 new SQLiteParameter("@specid", model.specid),
										 new SQLiteParameter("@specpriceflag", model.specpriceflag),
										 new SQLiteParameter("@bxxpxxflag", model.bxxpxxflag),
										 new SQLiteParameter("@productfalg", model.productfalg),
										 new SQLiteParameter("@saleno", model.saleno),
										 new SQLiteParameter("@createtime", model.createtime),
										 new SQLiteParameter("@productno", model.productno),
										 new SQLiteParameter("@name", model.name),
										 new SQLiteParameter("@brand", model.brand),
										 new SQLiteParameter("@supid", model.supid),
										 new SQLiteParameter("@supname", model.supname),
										 new SQLiteParameter("@itemtype", model.itemtype),
										 new SQLiteParameter("@typename", model.typename),
										 new SQLiteParameter("@roundamt", model.roundamt),
										 new SQLiteParameter("@promotionflag", model.promotionflag),
                                         new SQLiteParameter("@updatetime", DateTime.Now),
                                         new SQLiteParameter("@memodata", model.memodata),
                                         new SQLiteParameter("@memoaddprice",model.memoaddprice),
                                         new SQLiteParameter("@pricetype",model.pricetype),
                                         new SQLiteParameter("@monitorflag",model.monitorflag)
                
										};
                    // A new command per line starts with an empty parameter collection, so each
                    // line binds only its own values.
                    SQLiteCommand commond = new SQLiteCommand(conn);
                    commond.CommandText = sql;
                    commond.Parameters.AddRange(pars);
                    commond.ExecuteScalar();
                }
                transaction.Commit();
                ret = true;
            }
            catch (Exception ex)
            {
                // After the rollback the method returns false and logs the full exception text,
                // including the stack trace.
                transaction.Rollback();
                ret = false;
                SeviceLayer.Log4NetService.NotesToFile("InsertDetail 组 异常:" + ex.ToString());
            }
            return ret;
        }

        public List<T> GetdetaillistBysaleid<T>(string saleid)
        {
            // spid and sid are session values placed into the text without quotes; only saleid is
            // quoted and escaped.
            string sql = "select * from t_sale_detail where spid = " + CommBusiness.GetSPID() + " and sid = " + CommBusiness.GetSID() + " and saleid = '" + EscapeSql(saleid) + "'";
            return DbHelper.ExecuteList<T>(sql);
        }

        /// <summary>
        /// 根据单据ID获取单据明细
        /// 打印预览查询专用，重新组装数据
        /// </summary>
        public List<T> GetPrnPreViewDetailList<T>(string saleid)
        {
            // Reads the print-preview source filtered only by saleid. Unlike the plain detail
            // query, it adds no spid or sid condition.
            string sql = "select * from t_sale_detail_PrnPreView where saleid = '" + EscapeSql(saleid) + "'";
            return DbHelper.ExecuteList<T>(sql);
        }


        /// <summary>
        /// 根据单据号获取单据明细
        /// </summary>
        public List<T> GetDetailListByBillNo<T>(string billno)
        {
            // Joins the master on saleid to find lines by the master's billno; lines of every
            // master sharing that billno are returned.
            string sql = string.Format("select a.* from t_sale_detail a, t_sale_master b where a.saleid = b.saleid and b.billno = '{0}'", EscapeSql(billno));
            return DbHelper.ExecuteList<T>(sql);
        }

        /// <summary>
        /// 计算积分
        /// </summary>
        public void CalcPoint(t_sale_master_Model master, ref ObservableCollection<t_sale_detail_Model> detailList, List<t_sale_payway_Model> salePaywayList)
        {
            //只处理已经支付完成的单据
            if (master.status != 1)
                return;
            //没有填写会员
            if (string.IsNullOrWhiteSpace(master.vipid))
                return;
            //默认比例为1
            decimal pointRate = 1;
            //计算积分比例 = 实际积分抵付金额/成交总额
            if (salePaywayList.Count > 0 && master.amt != 0)
            {
                // Only payments flagged pointflag 1 count. Their rramt total divided by master.amt
                // gives the share of the bill that earns points; for example, amt 200 with 150
                // paid through flagged payments gives a rate of 0.75.
                decimal pointAmt = salePaywayList.Where(c => c.pointflag == 1).Sum(c => c.rramt);
                if (pointAmt != 0)
                {
                    // If the payment list is empty or master.amt is 0, this block is skipped and
                    // the rate stays at 1.
                    pointRate = pointAmt / master.amt;
                    //参与积分支付比例过高的记录到日志
                    if (pointRate > 1)
                    {
                        // A rate above 1 is logged but not capped, so it scales points up on every
                        // line.
                        Log4NetService.NotesToFile(master.billno + "参与币种积分比例较大:" + pointRate.ToString());
                    }
                }
                else
                {
                    // Payments exist but none is flagged, so the rate is 0 and the loop below sets
                    // addpoint to 0 on every line.
                    pointRate = 0;
                }
            }

            MemberBusiness memberBusiness = new MemberBusiness();
            ProductDBBusiness productbusiness = new ProductDBBusiness();

            // A missing member or member type ends the method here, and every line keeps the
            // addpoint it already had.
            MemberInfoModel memberInfo = memberBusiness.QueryVIP<MemberInfoModel>(master.vipid);
            if (memberInfo == null || memberInfo.id == 0)
                return;
            t_vip_type_Model memberTypeInfo = memberBusiness.QueryMemberType<t_vip_type_Model>(memberInfo.typeid);
            if (memberTypeInfo == null || memberTypeInfo.id == 0)
                return;
            t_bi_product_Model productInfo;
            // detailList is passed by ref, but only its items are changed; the collection itself
            // is never replaced.
            foreach (t_sale_detail_Model detail in detailList)
            {
                // A zero rate clears the line before any product lookup or rule check.
                if (pointRate == 0)
                {
                    detail.addpoint = 0;
                    continue;
                }
                // Uses the product copy stored on the line and goes to the database only when that
                // copy is null.
                productInfo = detail.ProductInfo;
                if (productInfo == null)
                    productInfo = productbusiness.QueryProduct(detail.productid);

                //专柜特价商品不积分
                if (detail.specpriceflag > 0 && detail.specpriceflag != 7 && CommBusiness.systemParam.SpecialProPoint != "1")
                {
                    // Lines with a special-price flag other than 7 earn nothing unless
                    // SpecialProPoint is "1". Flag 7 is handled by the next rule instead.
                    detail.addpoint = 0;
                    continue;
                }
                //手工折扣商品不积分
                if (detail.specpriceflag == 7 && CommBusiness.systemParam.ManualDiscountNotPoint == "1")
                {
                    // Flag 7 lines earn nothing only when ManualDiscountNotPoint is "1"; otherwise
                    // they fall through to the normal calculation.
                    detail.addpoint = 0;
                    continue;
                }
                decimal point = 0;
                try
                {
                    // The member rules give base points from the line's rramt and qty. These are
                    // scaled by the rate and rounded to 2 places; for example, 10 base points at
                    // rate 0.75 become 7.50.
                    point = memberBusiness.GetMemberPoint(memberInfo, memberTypeInfo, productInfo, detail.rramt, detail.qty);
                    point = Math.Round(point * pointRate, 2);
                }
                catch (Exception ex)
                {
                    // If GetMemberPoint throws, point stays 0, the line gets 0 and the loop moves
                    // on to the next line.
                    Log4NetService.NotesToFile("单据:[" + master.billno + "] 商品[" + detail.productname + "]积分计算异常:" + ex.Message);
                }
                detail.addpoint = point;

            }
            // Logged once the loop ends, even if some lines hit the exception above.
            Log4NetService.NotesToFile("单据:[" + master.billno + "] 积分计算完成");
        }

        #region 交接单汇总
        /// <summary>
        /// 获取交接单汇总单的货组数据
        /// </summary>
        public List<t_sale_detail_Model> GetJKDPrintTypeData(t_sale_jkd_Model info)
        {
            // Returns one row per product type for completed sales (status 1) by this cashier
            // between logintime and logouttime. saleductamt holds the summed rramt and rptsellamt
            // the summed qty times sellprice. For example, lines of one type with qty 2 at 5
            // (rramt 9) and qty 1 at 5 (rramt 5) give qty 3, saleductamt 14 and rptsellamt 15.
            string sql = "select b.typename as typename, cast(sum(b.qty) as double) as qty, cast(sum(b.rramt) as double) as saleductamt, cast(sum(b.qty * b.sellprice) as double) as rptsellamt "
                       + "from t_sale_master a, t_sale_detail b "
                       + "where a.spid = " + info.spid.ToString() + " and a.sid = " + info.sid.ToString()
                       + "       and b.spid = " + info.spid.ToString() + " and b.sid = " + info.sid.ToString()
                       + "       and a.saleid = b.saleid and a.status = 1 "
                       + "       and a.billdate >= '" + info.logintime.ToString("yyyy-MM-dd HH:mm:ss") + "'" //这里使用系统登录时间，部分门店交班不是每天都交，会有影响（只查询班次开始时间之后的)
                       + "       and a.billdate <= '" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "' "
                       + "       and a.cashid = '" + EscapeSql(info.operid) + "' ";  //收银员
            // Grouping by typename alone merges lines whose type names match even if their typeid
            // differs.
            sql += " group by b.typename ";
            sql += " order by b.typename ";
            return DbHelper.ExecuteList<t_sale_detail_Model>(sql);
        }
        /// <summary>
        /// 服务器查询销售明细
        /// </summary>
        public BusunessResult GetServerDetailBySaleID(string saleid)
        {
            // success reflects only the server's status flag. A blank response returns success
            // false with an empty message.
            bool success = false;
            string retMsg = "";
            List<t_sale_detail_Model> listkv = new List<t_sale_detail_Model>();
            // rramt is selected a second time under the name rramt_db, so each returned row
            // carries both columns.
            string sql = string.Format(@"select *, rramt as rramt_db from t_sale_detail where spid = {0} and sid = {1} and saleid = '{2}'", CommBusiness.GetSPID(), CommBusiness.GetSID(), EscapeSql(saleid));
            try
            {
                // The SQL text is sent through ClientSynBusiness.Query instead of being run on the
                // local database, and the reply is parsed as JSON.
                string respone = ClientSynBusiness.Query(sql, 0, 0);
                if (!string.IsNullOrWhiteSpace(respone))
                {
                    JObject json = (JObject)JsonConvert.DeserializeObject(respone, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(json))
                    {
                        success = true;
                        // A missing or blank data element leaves the list empty while success
                        // stays true.
                        if (json["data"] != null && !string.IsNullOrWhiteSpace(json["data"].ToString()))
                        {
                            listkv = JsonConvert.DeserializeObject<List<t_sale_detail_Model>>(json["data"].ToString());
                        }
                    }
                    else
                    {
                        // On a server-reported failure the message comes from the retmsg element.
                        retMsg = json["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // If reading data throws after the success check, success has already been set to
                // true, so the caller gets true together with this message and an empty list.
                retMsg = ex.Message;
            }
            return new BusunessResult(success, retMsg, listkv);
        }

        /// <summary>
        /// 获取交接单汇总单的交易明细数据
        /// </summary>
        public List<t_sale_detail_Model> GetJKDSaleDetailData(t_sale_jkd_Model info)
        {
            // Uses the same shift, cashier and status filters as the summary queries but returns
            // the raw detail rows.
            string sql = "select b.* "
                       + "from t_sale_master a, t_sale_detail b "
                       + "where a.spid = " + info.spid.ToString() + " and a.sid = " + info.sid.ToString()
                       + "       and b.spid = " + info.spid.ToString() + " and b.sid = " + info.sid.ToString()
                       + "       and a.saleid = b.saleid and a.status = 1 "
                       + "       and a.billdate >= '" + info.logintime.ToString("yyyy-MM-dd HH:mm:ss") + "'" //这里使用系统登录时间，部分门店交班不是每天都交，会有影响（只查询班次开始时间之后的)
                       + "       and a.billdate <= '" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "' "
                       + "       and a.cashid = '" + EscapeSql(info.operid) + "' ";  //收银员
            return DbHelper.ExecuteList<t_sale_detail_Model>(sql);
        }
        #endregion

        #region 微商相关
        /// <summary>
        /// 通过微商的订单返回交易明细
        /// </summary>
        public t_sale_detail_Model NewDetail(t_mall_order_detail_Model orderDetail)
        {
            // Starts from an empty detail. When the order line has a productid, the detail is
            // filled from the catalogue product; if the lookup returns null, the catch in
            // ProductModelChangeDetail leaves an almost empty detail.
            t_sale_detail_Model detail = new t_sale_detail_Model();
            //商品
            if (!string.IsNullOrWhiteSpace(orderDetail.productid))
            {
                t_bi_product_Model productInfo = DBBusiness.ProductBusiness.QueryProduct(orderDetail.productid);
                detail = this.ProductModelChangeDetail(productInfo);
            }
            //其他项目，如“配送费”
            detail.productid = orderDetail.productid;
            // These assignments run for every order line, so the order's name, quantity and prices
            // replace the catalogue values. Lines without a productid, such as a delivery fee,
            // carry only these values. rramt is taken as given and is not recomputed by
            // DetailCalc.
            detail.productname = orderDetail.productname;
            detail.qty = orderDetail.qty;
            detail.sellprice = orderDetail.sellprice;
            detail.rrprice = orderDetail.price;
            detail.rramt = orderDetail.amt;
            // specid receives the order's mallproductname, not a specification id from the
            // catalogue.
            detail.specid = orderDetail.mallproductname;
            detail.sizeid = orderDetail.sizeid;
            detail.sizename = orderDetail.sizename;
            detail.colorid = orderDetail.colorid;
            detail.colorname = orderDetail.colorname;
            return detail;
        }
        #endregion

        /// <summary>
        /// 查询sale下所有明细行成交金额
        /// </summary>
        public decimal GetSaleDetailTotalRRAmt(int spid, int sid, string saleid)
        {
            decimal totalAmt = 0;
            // Sums rramt over the sale's lines in the given scope. When there are no lines, the
            // sum is SQL NULL and the method returns 0.
            string sql = string.Format(@"select sum(rramt) from t_sale_detail where spid = {0} and sid = {1} and saleid = '{2}'", spid, sid, EscapeSql(saleid));
            object obj = DbHelper.ExecuteScalar(sql);
            // A NULL sum arrives as DBNull, whose text is empty, so this check keeps
            // Convert.ToDecimal from failing.
            if (obj != null && !string.IsNullOrWhiteSpace(obj.ToString()))
            {
                totalAmt = Convert.ToDecimal(obj);
            }
            return totalAmt;
        }

        /// <summary>
        /// 插入交易明细
        /// </summary>
        /// <param name="detailList">明细</param>
        /// <param name="master">主单</param>
        public bool InsertDetail(ObservableCollection<t_sale_detail_Model> detailList, t_sale_master_Model master)
        {
            // Replaces the sale's stored lines. All rows for the master's spid, sid and saleid are
            // deleted, then every detail is inserted, in one transaction. The delete uses the
            // master's keys while each insert uses the detail's own keys, so a detail with a
            // different saleid is added without replacing anything. An empty list deletes the rows
            // and returns true.
            bool ret = false;
            string deletesql = "delete from t_sale_detail where spid = @spid and sid = @sid and saleid = @saleid";
            string sql = @"insert into t_sale_detail ( spid,sid,saleid,productid,productcode,productname,typeid,unit,spec,colorid,colorname,sizeid,sizename,qty,costprice,sellprice,discount,rrprice,rramt,batchno,birthdate,vialddate,presentflag,presentid,presentname,salesid,salesname,saleductamt,operid,opername,addpoint,specid,specpriceflag,bxxpxxflag,productfalg,saleno,createtime,productno,name,brand,supid,supname,itemtype,typename,roundamt,promotionflag,updatetime,memodata,memoaddprice,pricetype,monitorflag) values ( @spid,@sid,@saleid,@productid,@productcode,@productname,@typeid,@unit,@spec,@colorid,@colorname,@sizeid,@sizename,@qty,@costprice,@sellprice,@discount,@rrprice,@rramt,@batchno,@birthdate,@vialddate,@presentflag,@presentid,@presentname,@salesid,@salesname,@saleductamt,@operid,@opername,@addpoint,@specid,@specpriceflag,@bxxpxxflag,@productfalg,@saleno,@createtime,@productno,@name,@brand,@supid,@supname,@itemtype,@typename,@roundamt,@promotionflag,@updatetime,@memodata,@memoaddprice,@pricetype,@monitorflag);";
            try
            {
                // Errors from getting the connection, creating the command or starting the
                // transaction reach the outer catch and return false.
                SQLiteConnection conn = DbHelper.getConnection();
                using (SQLiteCommand command = new SQLiteCommand(conn))
                {
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Attaching the transaction to the command puts both the delete and
                            // the inserts inside it.
                            command.Transaction = transaction;
                            command.CommandText = deletesql;
                            command.Parameters.AddRange(new SQLiteParameter[] {
                                         new SQLiteParameter("@spid", master.spid),
                                         new SQLiteParameter("@sid", master.sid),
                                         new SQLiteParameter("@saleid", master.saleid)
                                     });
                            command.ExecuteNonQuery();
                            // Clearing the delete's three parameters before the insert loop binds
                            // the insert values.
                            command.Parameters.Clear();
                            command.CommandText = sql;
                            foreach (var model in detailList)
                            {
                                SQLiteParameter[] pars = {
									   
										 new SQLiteParameter("@spid", model.spid),
										 new SQLiteParameter("@sid", model.sid),
										 new SQLiteParameter("@saleid", model.saleid),
										 new SQLiteParameter("@productid", model.productid),
										 new SQLiteParameter("@productcode", model.productcode),
										 new SQLiteParameter("@productname", model.productname),
										 new SQLiteParameter("@typeid", model.typeid),
										 new SQLiteParameter("@unit", model.unit),
										 new SQLiteParameter("@spec", model.spec),
										 new SQLiteParameter("@colorid", model.colorid),
										 new SQLiteParameter("@colorname", model.colorname),
										 new SQLiteParameter("@sizeid", model.sizeid),
										 new SQLiteParameter("@sizename", model.sizename),
										 new SQLiteParameter("@qty", model.qty),
										 new SQLiteParameter("@costprice", model.costprice),
										 new SQLiteParameter("@sellprice", model.sellprice),
										 new SQLiteParameter("@discount", model.discount),
										 new SQLiteParameter("@rrprice", model.rrprice),
										 new SQLiteParameter("@rramt", model.rramt),
										 new SQLiteParameter("@batchno", model.batchno),
										 new SQLiteParameter("@birthdate", model.birthdate),
										 new SQLiteParameter("@vialddate", model.vialddate),
										 new SQLiteParameter("@presentflag", model.presentflag),
										 new SQLiteParameter("@presentid", model.presentid),
										 new SQLiteParameter("@presentname", model.presentname),
										 new SQLiteParameter("@salesid", model.salesid),
										 new SQLiteParameter("@salesname", model.salesname),
										 new SQLiteParameter("@saleductamt", model.saleductamt),
										 new SQLiteParameter("@operid", model.operid),
										 new SQLiteParameter("@opername", model.opername),
										 new SQLiteParameter("@addpoint", model.addpoint),
										 new SQLiteParameter("@specid", model.specid),
										 new SQLiteParameter("@specpriceflag", model.specpriceflag),
										 new SQLiteParameter("@bxxpxxflag", model.bxxpxxflag),
										 new SQLiteParameter("@productfalg", model.productfalg),
										 new SQLiteParameter("@saleno", model.saleno),
										 new SQLiteParameter("@createtime", model.createtime),
										 new SQLiteParameter("@productno", model.productno),
										 new SQLiteParameter("@name", model.name),
										 new SQLiteParameter("@brand", model.brand),
										 new SQLiteParameter("@supid", model.supid),
										 new SQLiteParameter("@supname", model.supname),
										 new SQLiteParameter("@itemtype", model.itemtype),
										 new SQLiteParameter("@typename", model.typename),
										 new SQLiteParameter("@roundamt", model.roundamt),
										 new SQLiteParameter("@promotionflag", model.promotionflag),
                                         new SQLiteParameter("@updatetime", DateTime.Now),
                                         new SQLiteParameter("@memodata", model.memodata),
                                         new SQLiteParameter("@memoaddprice",model.memoaddprice),
                                         new SQLiteParameter("@pricetype",model.pricetype),
                                         new SQLiteParameter("@monitorflag",model.monitorflag)
                
										};

                                command.Parameters.AddRange(pars);
                                command.ExecuteNonQuery();
                            }
                            // The commit happens only after the delete and every insert succeed;
                            // only then is the result true.
                            transaction.Commit();
                            Log4NetService.NotesToFile(master.billno + "预保存明细 已提交");
                            ret = true;
                        }
                        catch (Exception ex)
                        {
                            // The rollback also undoes the delete, so a failed save leaves the
                            // previously stored lines in place.
                            transaction.Rollback();
                            ret = false;
                            SeviceLayer.Log4NetService.NotesToFile("InsertDetail 按saleid先删除再delete 异常:" + ex.ToString());
                        }
                    }
                }
                // This line is logged whether the inner block committed or rolled back; ret is
                // what tells the outcome.
                Log4NetService.NotesToFile(master.billno + "保存明细 成功");
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("InsertDetail异常:" + ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// 将搭配套餐背包数据转换为明细对象
        /// </summary>
        /// <param name="bagproductid">套餐编号</param>
        /// <param name="type">套餐类型</param>
        public t_sale_detail_Model BagToSaleDetail(string bagproductid, string type)
        {
            // Returns null for a blank id or an unknown product, so callers must check before
            // adding the line.
            if (string.IsNullOrWhiteSpace(bagproductid))
            {
                return null;
            }
            t_bi_product_Model productInfo = DBBusiness.ProductBusiness.QueryProduct(bagproductid);
            if (productInfo == null)
                return null;
            // bagtype is set after the conversion, so the line is a normal product detail marked
            // with the combo type passed in.
            t_sale_detail_Model Result = ProductModelChangeDetail(productInfo);
            //标记为搭配套餐
            Result.bagtype = type;
            return Result;
        }

        #region 交接单汇总
        /// <summary>
        /// 获取交接单汇总单的商品数据
        /// </summary>
        public List<t_sale_detail_Model> GetJKDPrintProductData(t_sale_jkd_Model info)
        {
            // Returns one row per product for the shift's completed sales by this cashier. qty,
            // rramt and sellamt are sums, while rrprice is the highest charged unit price seen.
            // Grouping by both productid and productname puts a product sold under two names into
            // two rows.
            string sql = "select b.productid, b.productname, cast(sum(b.qty) as double) as qty, cast(max(b.rrprice) as double) as rrprice, cast(sum(b.rramt) as double) as rramt, cast(sum(b.qty * b.sellprice) as double) as sellamt "
                       + "from t_sale_master a, t_sale_detail b "
                       + "where a.spid = " + info.spid.ToString() + " and a.sid = " + info.sid.ToString()
                       + "       and b.spid = " + info.spid.ToString() + " and b.sid = " + info.sid.ToString()
                       + "       and a.saleid = b.saleid and a.status = 1 "
                       + "       and a.billdate >= '" + info.logintime.ToString("yyyy-MM-dd HH:mm:ss") + "'" //这里使用系统登录时间，部分门店交班不是每天都交，会有影响（只查询班次开始时间之后的)
                       + "       and a.billdate <= '" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "' "
                       + "       and a.cashid = '" + EscapeSql(info.operid) + "' ";  //收银员
            sql += " group by b.productid, b.productname ";
            sql += " order by b.productid, b.productname ";
            return DbHelper.ExecuteList<t_sale_detail_Model>(sql);
        }

        #endregion

        /// <summary>
        /// 删除一个单据中某商品的明细
        /// </summary>
        public void DeleteDetailsByProduct(string saleid, string productid)
        {
            // Removes every line of that product in the sale, whatever its saleno, colour or size.
            // The delete result is discarded.
            string sql = @"delete from t_sale_detail where spid = @spid and sid = @sid and saleid =@saleid and productid =@productid";
            SQLiteParameter[] pars = {
                                         new SQLiteParameter("@spid", CommBusiness.GetSPID()),
                                         new SQLiteParameter("@sid", CommBusiness.GetSID()),
                                         new SQLiteParameter("@saleid", saleid),
                                         new SQLiteParameter("@productid", productid)
                                     };
            DbHelper.ExecuteSql(sql, pars);
        }

        #region 监控明细
        /// <summary>
        /// Copies a subset of each detail's fields into monitor rows keyed by the monitor master's
        /// spid, sid, monitorid and saleid, then inserts them all in one transaction. An empty list
        /// returns true without touching the database; a failed batch is rolled back and returns
        /// false.
        /// </summary>
        public bool InsertMonitorDetail(t_sale_monitor_master_Model moniMaster, List<t_sale_detail_Model> detailList)
        {
            bool ret = false;
            if (detailList.Count <= 0)
                return true;
            List<t_sale_monitor_detail_Model> monitorDetails = new List<t_sale_monitor_detail_Model>();
            // This mapping loop runs outside the try, so an exception here, such as from a null
            // entry, reaches the caller instead of being logged.
            foreach (t_sale_detail_Model disDetial in detailList)
			{
                t_sale_monitor_detail_Model detail = new t_sale_monitor_detail_Model();
                detail.spid = moniMaster.spid;
                detail.sid = moniMaster.sid;
                detail.monitorid = moniMaster.monitorid;
                detail.saleid = moniMaster.saleid;
                detail.productid = disDetial.productid;
                detail.productcode = disDetial.productcode;
                detail.productname = disDetial.productname;
                detail.qty = disDetial.qty;
                detail.sellprice = disDetial.sellprice;
                detail.rrprice = disDetial.rrprice;
                detail.rramt = disDetial.rramt;
                detail.discount = disDetial.discount;
                monitorDetails.Add(detail);
			 }
            try
            {
                SQLiteConnection conn = SeviceLayer.DbService.DbHelper.getConnection();
                string sql = @"insert into  t_sale_monitor_detail (spid,sid,monitorid,saleid ,productid,productcode,productname,qty,sellprice,rrprice,rramt,discount) values (@spid,@sid,@monitorid,@saleid ,@productid,@productcode,@productname,@qty,@sellprice,@rrprice,@rramt,@discount)";

                using (SQLiteCommand command = new SQLiteCommand(conn))
                {
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        try
                        {
                            // Both the command and its inserts belong to this transaction, so all
                            // monitor rows are committed together or not at all.
                            command.Transaction = transaction;
                            command.CommandText = sql;
                            foreach (t_sale_monitor_detail_Model model in monitorDetails)
                            {
                                SQLiteParameter[] pars = {
									   
										 new SQLiteParameter("@spid", model.spid),
										 new SQLiteParameter("@sid", model.sid),
										 new SQLiteParameter("@monitorid", model.monitorid),
                                         new SQLiteParameter("@saleid", model.saleid),
                                         new SQLiteParameter("@productid", model.productid),
										 new SQLiteParameter("@productcode", model.productcode),
										 new SQLiteParameter("@productname", model.productname),
										 new SQLiteParameter("@qty", model.qty),
										 new SQLiteParameter("@sellprice", model.sellprice),
										 new SQLiteParameter("@rrprice", model.rrprice),
										 new SQLiteParameter("@rramt", model.rramt),
                                         new SQLiteParameter("@discount", model.discount)
                                        
										};
                                command.Parameters.AddRange(pars);
                                command.ExecuteNonQuery();
                            }
                            // ret becomes true only after every monitor row is inserted and
                            // committed.
                            transaction.Commit();
                            Log4NetService.NotesToFile(moniMaster.billno + "监控明细 已提交保存");
                            ret = true;
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            Log4NetService.NotesToFile("InsertMonitorDetail 异常:" + ex.ToString());
                        }
                    }
                }
                // This line is logged whether the batch committed or rolled back; the return value
                // carries the outcome.
                Log4NetService.NotesToFile(moniMaster.billno + "监控明细 保存成功");
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("InsertMonitorDetail异常:" + ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// idlist is placed verbatim inside the IN list, so the caller must pass an already
        /// formatted SQL list such as 1,2,3 that matches monitorid's column type.
        /// </summary>
        public List<t_sale_monitor_detail_Model> GetUploadMonitorDetail(string idlist)
        {
            List<t_sale_monitor_detail_Model> list = new List<t_sale_monitor_detail_Model>();
            // Rows are limited to the session's spid and sid in addition to the listed monitor
            // ids.
            string sql = String.Format(@" select * from t_sale_monitor_detail where spid = {0} and sid = {1} and monitorid in ({2})",CommBusiness.GetSPID() ,CommBusiness.GetSID(),idlist);
            list = DbHelper.ExecuteList<t_sale_monitor_detail_Model>(sql);
            return list;
        }
        #endregion
    }
}
