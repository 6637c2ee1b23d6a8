/*
 * Copies lists of model objects into local SQLite tables, one table per typed method, using
 * REPLACE INTO so each incoming row either inserts a new row or overwrites the stored row that
 * clashes with it on the table's primary or unique key. Most typed methods build one
 * named-parameter array per item and hand the shared SQL text and the list of arrays to
 * DbHelper.ExecuteSql in a single call. UpdateProduct, UpdateLabelQueueInfo and
 * UpdateLabelChangeInfo instead take a connection from DbHelper, begin a transaction, run one
 * command per item, and then either commit or roll back and log. UpdateALL rebuilds a whole table
 * from a list through a temporary copy, while UpdateALLNotDelete only merges the list into the
 * live table. The class keeps no fields, so all state it touches lives behind DbHelper and
 * UpdateDataBusiness.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Models.DBModels;
using SeviceLayer.DbService;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Implements ICompareSynBusiness with stateless methods, so one instance can be shared or
    /// several created without any effect on each other. No method returns a value or a row count.
    /// Callers learn of a failure only through an exception that escapes, and the three
    /// transactional methods catch and log their own exceptions instead of rethrowing them.
    /// </summary>
    public class CompareSynBusiness : ICompareSynBusiness
    {


        /// <summary>
        /// Writes type rows into t_bi_type. With SQLite REPLACE, a row that clashes on the table
        /// key is deleted and then inserted again from the item. All fourteen listed columns are
        /// therefore overwritten, not merged, and any column of t_bi_type left out of the list
        /// would fall back to its default on every replaced row.
        /// </summary>
        public void UpdateType(List<t_bi_type_Model> list)
        {

            // An empty list returns before any SQL is built or DbHelper is called. A null list
            // throws NullReferenceException here, because Count is read with no null check.
            if (list.Count <= 0) return;
            // string.Format gets no arguments, so this text passes through unchanged. Any literal
            // brace added to this SQL must be doubled, or Format throws FormatException. Each
            // @name placeholder needs a parameter of the same name in the array built below.
            string upd_sql = string.Format(@"replace into t_bi_type (
 id,typeid, spid, code, name, level, typeid1, typeid2, typeid3, status, createtime, updatetime, operid, opername)
values (
 @id,@typeid,@spid,@code,@name,@level,@typeid1,@typeid2,@typeid3,@status,@createtime,@updatetime,@operid,@opername
) 
");
            // One parameter array is collected per item while the SQL text stays shared, so rows
            // reach DbHelper in the same order as the input list.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            // Every item produces exactly one array. Duplicate keys within the list are not
            // filtered here, so when two items share a key, the one written last by DbHelper is
            // the one that stays.
            foreach (t_bi_type_Model item in list)
            {
                // Parameters bind by name, so their order in this array does not have to follow
                // the column order. Renaming or adding a column still means changing three things
                // together: the column list, the placeholder and this entry.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@name",item.name)
                     ,new SQLiteParameter("@level",item.level)
                     ,new SQLiteParameter("@typeid1",item.typeid1)
                     ,new SQLiteParameter("@typeid2",item.typeid2)
                     ,new SQLiteParameter("@typeid3",item.typeid3)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                };
                upd_prms.Add(upd_prm);
            }
            // A single call passes the shared SQL and all the arrays. Whether they run in one
            // transaction or one by one is decided inside DbHelper.ExecuteSql. No exception is
            // caught here, so one from ExecuteSql reaches the caller.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Writes product rows into t_bi_product with a shorter column list than UpdateProduct: it
        /// leaves out itemstatus, colorgroupid, sizegroupid, baiduimgsign, labelflag and cookflag.
        /// REPLACE deletes the clashing row before it inserts. A product already stored with, say,
        /// labelflag set therefore comes back with labelflag at its column default after this
        /// method runs.
        /// </summary>
        public void UpdateProduct_Old(List<t_bi_product_Model> list)
        {

            // Returns at once on an empty list. A null list throws here, before any parameters are
            // built.
            if (list.Count <= 0) return;
            // The column list, the placeholder list and the parameter array follow the same
            // sequence so they are easier to read side by side. When a product field is added, all
            // three must be kept in step by name.
            string upd_sql = string.Format(@"replace into t_bi_product (
id,productid,spid,code,barcode,name,shortname,helpcode,size,packagenum,packageid,typeid,typename,unit,brandname,itemtype,pricetype,selltype,joinrate,inprice,sellprice,minsellprice,mprice1,mprice2,mprice3,pfprice1,pfprice2,pfprice3
,pstype,psprice,home,stockflag,maxstock,minstock,pointtype,pointbase,point,validday,deducttype,deductvalue,sellflag,changepriceflag,colorsizeflag,dscflag,presentflag,vendorid,vendorname,imageurl,status,createtime,updatetime,operid,opername,pointflag,promotionflag,initstorage,fabric
,lining,component,comment,promotionprice,promotionbegintime,promotionendtime,memoflag,itempromotionflag
)
values (
 @id,@productid,@spid,@code,@barcode,@name,@shortname,@helpcode,@size,@packagenum,@packageid,@typeid,@typename,@unit,@brandname,@itemtype,@pricetype,@selltype,@joinrate,@inprice,@sellprice,@minsellprice,@mprice1,@mprice2,@mprice3,@pfprice1,@pfprice2,@pfprice3
,@pstype,@psprice,@home,@stockflag,@maxstock,@minstock,@pointtype,@pointbase,@point,@validday,@deducttype,@deductvalue,@sellflag,@changepriceflag,@colorsizeflag,@dscflag,@presentflag,@vendorid,@vendorname,@imageurl,@status,@createtime,@updatetime,@operid,@opername,@pointflag,@promotionflag,@initstorage,@fabric
,@lining,@component,@comment,@promotionprice,@promotionbegintime,@promotionendtime,@memoflag,@itempromotionflag
)
");
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_bi_product_Model item in list)
            {
                // Each item fills every listed column. A model property that was never set is
                // still written, as whatever value the model holds, because REPLACE always writes
                // the full row and skips nothing.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {

                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@productid",item.productid)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@barcode",item.barcode)
                     ,new SQLiteParameter("@name",item.name)
                     ,new SQLiteParameter("@shortname",item.shortname)
                     ,new SQLiteParameter("@helpcode",item.helpcode)
                     ,new SQLiteParameter("@size",item.size)
                     ,new SQLiteParameter("@packagenum",item.packagenum)
                     ,new SQLiteParameter("@packageid",item.packageid)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@typename",item.typename)
                     ,new SQLiteParameter("@unit",item.unit)
                     ,new SQLiteParameter("@brandname",item.brandname)
                     ,new SQLiteParameter("@itemtype",item.itemtype)
                     ,new SQLiteParameter("@pricetype",item.pricetype)
                     ,new SQLiteParameter("@selltype",item.selltype)
                     ,new SQLiteParameter("@joinrate",item.joinrate)
                     ,new SQLiteParameter("@inprice",item.inprice)
                     ,new SQLiteParameter("@sellprice",item.sellprice)
                     ,new SQLiteParameter("@minsellprice",item.minsellprice)
                     ,new SQLiteParameter("@mprice1",item.mprice1)
                     ,new SQLiteParameter("@mprice2",item.mprice2)
                     ,new SQLiteParameter("@mprice3",item.mprice3)
                     ,new SQLiteParameter("@pfprice1",item.pfprice1)
                     ,new SQLiteParameter("@pfprice2",item.pfprice2)
                     ,new SQLiteParameter("@pfprice3",item.pfprice3)
                     ,new SQLiteParameter("@pstype",item.pstype)
                     ,new SQLiteParameter("@psprice",item.psprice)
                     ,new SQLiteParameter("@home",item.home)
                     ,new SQLiteParameter("@stockflag",item.stockflag)
                     ,new SQLiteParameter("@maxstock",item.maxstock)
                     ,new SQLiteParameter("@minstock",item.minstock)
                     ,new SQLiteParameter("@pointtype",item.pointtype)
                     ,new SQLiteParameter("@pointbase",item.pointbase)
                     ,new SQLiteParameter("@point",item.point)
                     ,new SQLiteParameter("@validday",item.validday)
                     ,new SQLiteParameter("@deducttype",item.deducttype)
                     ,new SQLiteParameter("@deductvalue",item.deductvalue)
                     ,new SQLiteParameter("@sellflag",item.sellflag)
                     ,new SQLiteParameter("@changepriceflag",item.changepriceflag)
                     ,new SQLiteParameter("@colorsizeflag",item.colorsizeflag)
                     ,new SQLiteParameter("@dscflag",item.dscflag)
                     ,new SQLiteParameter("@presentflag",item.presentflag)
                     ,new SQLiteParameter("@vendorid",item.vendorid)
                     ,new SQLiteParameter("@vendorname",item.vendorname)
                     ,new SQLiteParameter("@imageurl",item.imageurl)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     ,new SQLiteParameter("@pointflag",item.pointflag)
                     ,new SQLiteParameter("@promotionflag",item.promotionflag)
                     ,new SQLiteParameter("@initstorage",item.initstorage)
                     ,new SQLiteParameter("@fabric",item.fabric)
                     ,new SQLiteParameter("@lining",item.lining)
                     ,new SQLiteParameter("@component",item.component)
                     ,new SQLiteParameter("@comment",item.comment)
                     ,new SQLiteParameter("@promotionprice",item.promotionprice)
                     ,new SQLiteParameter("@promotionbegintime",item.promotionbegintime)
                     ,new SQLiteParameter("@promotionendtime",item.promotionendtime)
                     ,new SQLiteParameter("@memoflag",item.memoflag)
                     ,new SQLiteParameter("@itempromotionflag",item.itempromotionflag)

                };
                // Arrays are only collected here. Nothing reaches the database until the single
                // ExecuteSql call after the loop.
                upd_prms.Add(upd_prm);


            }
            // As in UpdateType, the whole batch goes to DbHelper.ExecuteSql in one call with no
            // error handling here, so a failure surfaces to the caller as an exception.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }
        /// <summary>
        /// 更新商品信息
        /// </summary>
        /// <param name="list"></param>
        public void UpdateProduct(List<t_bi_product_Model> list)
        {

            // Unlike UpdateProduct_Old, this method manages its own transaction. An empty list
            // returns at once. Otherwise every item is replaced inside one transaction, which is
            // committed after the last item or rolled back when any exception is thrown. A null
            // list throws here, before any connection is taken.
            if (list.Count <= 0) return;
            // Compared with UpdateProduct_Old, this column list adds itemstatus, colorgroupid,
            // sizegroupid, baiduimgsign, labelflag and cookflag. Each command in the loop below
            // reuses this same SQL text, and every placeholder in it must match a parameter name
            // in the per-item array.
            string upd_sql = string.Format(@"replace into t_bi_product (
id,productid,spid,code,barcode,name,shortname,helpcode,size,packagenum,packageid,typeid,typename,unit,brandname,itemtype,pricetype,selltype,joinrate,inprice,sellprice,minsellprice,mprice1,mprice2,mprice3,pfprice1,pfprice2,pfprice3
,pstype,psprice,home,stockflag,maxstock,minstock,pointtype,pointbase,point,validday,deducttype,deductvalue,sellflag,changepriceflag,colorsizeflag,dscflag,presentflag,vendorid,vendorname,imageurl,status,createtime,updatetime,operid,opername,pointflag,itemstatus,colorgroupid
, sizegroupid,promotionflag,initstorage,fabric
,lining,component,comment,baiduimgsign,promotionprice,promotionbegintime,promotionendtime,memoflag ,labelflag,cookflag,itempromotionflag
)
values (
 @id,@productid,@spid,@code,@barcode,@name,@shortname,@helpcode,@size,@packagenum,@packageid,@typeid,@typename,@unit,@brandname,@itemtype,@pricetype,@selltype,@joinrate,@inprice,@sellprice,@minsellprice,@mprice1,@mprice2,@mprice3,@pfprice1,@pfprice2,@pfprice3
,@pstype,@psprice,@home,@stockflag,@maxstock,@minstock,@pointtype,@pointbase,@point,@validday,@deducttype,@deductvalue,@sellflag,@changepriceflag,@colorsizeflag,@dscflag,@presentflag,@vendorid,@vendorname,@imageurl,@status,@createtime,@updatetime,@operid,@opername,@pointflag,@itemstatus,@colorgroupid,@sizegroupid,@promotionflag,@initstorage,@fabric
,@lining,@component,@comment,@baiduimgsign,@promotionprice,@promotionbegintime,@promotionendtime,@memoflag ,@labelflag,@cookflag,@itempromotionflag
)
");
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();

            // Every command in the loop is created on this same connection. SQLite transactions
            // belong to the connection, so that is what places each REPLACE inside the transaction
            // begun next.
            SQLiteConnection conn = DbHelper.getConnection();
            // BeginTransaction is called before the try block. If it throws, there is no
            // transaction to roll back, and the exception leaves the method without being logged.
            IDbTransaction trans = conn.BeginTransaction();
            try
            {
                // Rows run in list order. If item n throws, the loop stops there, and the rollback
                // in the catch undoes the rows already written for items before n as well. For
                // example, with ten items and a failure on the fourth, none of the ten remain.
                foreach (t_bi_product_Model item in list)
                {
                    // A new array for each item keeps every row's values separate. The parameter
                    // objects are not shared between commands.
                    SQLiteParameter[] upd_prm = new SQLiteParameter[]
                    {

                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@productid",item.productid)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@barcode",item.barcode)
                     ,new SQLiteParameter("@name",item.name)
                     ,new SQLiteParameter("@shortname",item.shortname)
                     ,new SQLiteParameter("@helpcode",item.helpcode)
                     ,new SQLiteParameter("@size",item.size)
                     ,new SQLiteParameter("@packagenum",item.packagenum)
                     ,new SQLiteParameter("@packageid",item.packageid)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@typename",item.typename)
                     ,new SQLiteParameter("@unit",item.unit)
                     ,new SQLiteParameter("@brandname",item.brandname)
                     ,new SQLiteParameter("@itemtype",item.itemtype)
                     ,new SQLiteParameter("@pricetype",item.pricetype)
                     ,new SQLiteParameter("@selltype",item.selltype)
                     ,new SQLiteParameter("@joinrate",item.joinrate)
                     ,new SQLiteParameter("@inprice",item.inprice)
                     ,new SQLiteParameter("@sellprice",item.sellprice)
                     ,new SQLiteParameter("@minsellprice",item.minsellprice)
                     ,new SQLiteParameter("@mprice1",item.mprice1)
                     ,new SQLiteParameter("@mprice2",item.mprice2)
                     ,new SQLiteParameter("@mprice3",item.mprice3)
                     ,new SQLiteParameter("@pfprice1",item.pfprice1)
                     ,new SQLiteParameter("@pfprice2",item.pfprice2)
                     ,new SQLiteParameter("@pfprice3",item.pfprice3)
                     ,new SQLiteParameter("@pstype",item.pstype)
                     ,new SQLiteParameter("@psprice",item.psprice)
                     ,new SQLiteParameter("@home",item.home)
                     ,new SQLiteParameter("@stockflag",item.stockflag)
                     ,new SQLiteParameter("@maxstock",item.maxstock)
                     ,new SQLiteParameter("@minstock",item.minstock)
                     ,new SQLiteParameter("@pointtype",item.pointtype)
                     ,new SQLiteParameter("@pointbase",item.pointbase)
                     ,new SQLiteParameter("@point",item.point)
                     ,new SQLiteParameter("@validday",item.validday)
                     ,new SQLiteParameter("@deducttype",item.deducttype)
                     ,new SQLiteParameter("@deductvalue",item.deductvalue)
                     ,new SQLiteParameter("@sellflag",item.sellflag)
                     ,new SQLiteParameter("@changepriceflag",item.changepriceflag)
                     ,new SQLiteParameter("@colorsizeflag",item.colorsizeflag)
                     ,new SQLiteParameter("@dscflag",item.dscflag)
                     ,new SQLiteParameter("@presentflag",item.presentflag)
                     ,new SQLiteParameter("@vendorid",item.vendorid)
                     ,new SQLiteParameter("@vendorname",item.vendorname)
                     ,new SQLiteParameter("@imageurl",item.imageurl)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     ,new SQLiteParameter("@pointflag",item.pointflag)
                     ,new SQLiteParameter("@itemstatus",item.itemstatus)
                     ,new SQLiteParameter("@colorgroupid",item.colorgroupid)
                     ,new SQLiteParameter("@sizegroupid",item.sizegroupid)
                     ,new SQLiteParameter("@promotionflag",item.promotionflag)
                     ,new SQLiteParameter("@initstorage",item.initstorage)
                     ,new SQLiteParameter("@fabric",item.fabric)
                     ,new SQLiteParameter("@lining",item.lining)
                     ,new SQLiteParameter("@component",item.component)
                     ,new SQLiteParameter("@comment",item.comment)
                     ,new SQLiteParameter("@baiduimgsign",item.baiduimgsign)
                     ,new SQLiteParameter("@promotionprice",item.promotionprice)
                     ,new SQLiteParameter("@promotionbegintime",item.promotionbegintime)
                     ,new SQLiteParameter("@promotionendtime",item.promotionendtime)
                     ,new SQLiteParameter("@memoflag",item.memoflag)
                     ,new SQLiteParameter("@labelflag",item.labelflag)
                     ,new SQLiteParameter("@cookflag",item.cookflag)
                     ,new SQLiteParameter("@itempromotionflag",item.itempromotionflag)


                    };
                 
                    // A new command per row gives each row its own parameter collection. Reusing
                    // one command would require clearing Parameters first, or AddRange would pile
                    // a second set of the same names onto it.
                    SQLiteCommand cmd = new SQLiteCommand(conn);
                 
                    // The same REPLACE text is set on every command. Only the bound values differ
                    // from row to row.
                    cmd.CommandText = upd_sql;
                    // AddRange attaches this row's entire array. Any name missing from it leaves
                    // the matching @placeholder in upd_sql without a value for this row.
                    cmd.Parameters.AddRange(upd_prm);
                    // Runs the REPLACE for this item. A constraint or type error throws and jumps
                    // straight to the catch, skipping Commit and all the items after this one.
                    cmd.ExecuteNonQuery();//执行
                }

                // Reached only after every item has executed without an exception.
                trans.Commit();//将修改写入数据库，不调用此方法修改数据也无效。 其他方法类似

            }
            catch (Exception e)
            {
                trans.Rollback();//回滚事务,恢复数据
                // Concatenating e with a string calls its ToString, so the log receives the
                // exception type, message and stack trace. The method then returns normally, so
                // the caller cannot tell from the call alone that no product was saved.
                Log4NetService.NotesToFile("UpdateProduct 异常:" + e);
                
            }
        }

        /// <summary>
        /// Replaces rows in t_label_queue_info using the same transactional, one-command-per-row
        /// pattern as UpdateProduct. Its columns are the product fields without imageurl, comment,
        /// baiduimgsign, memoflag and cookflag. On top of those it adds sid plus the queue columns
        /// ssendflagid, storename, sendstatus, updaterecinfo and operatetime.
        /// </summary>
        public void UpdateLabelQueueInfo(List<t_label_queue_info_Model> list)
        {

            // Returns at once on an empty list, so no connection is taken and no transaction is
            // started. A null list throws here.
            if (list.Count <= 0) return;
            // The queue-specific columns come last in the column list, last in the values list and
            // last in the parameter array. Keeping them grouped the same way in all three lets
            // each list be checked against the others.
            string upd_sql = string.Format(@"replace into t_label_queue_info (
 id,productid,sid,spid,code,barcode,name,shortname,helpcode,size,packagenum,packageid,typeid,typename,unit,brandname,itemtype,pricetype,selltype,joinrate,inprice,sellprice,minsellprice,mprice1,mprice2,mprice3,pfprice1,pfprice2,pfprice3
,pstype,psprice,home,stockflag,maxstock,minstock,pointtype,pointbase,point,validday,deducttype,deductvalue,sellflag,changepriceflag,colorsizeflag,dscflag,presentflag,vendorid,vendorname,status,createtime,updatetime,operid,opername,pointflag,itemstatus,colorgroupid
, sizegroupid,promotionflag,initstorage,fabric
,lining,component,promotionprice,promotionbegintime,promotionendtime,labelflag,itempromotionflag
,  ssendflagid,storename,sendstatus,updaterecinfo,operatetime
)
values (
 @id,@productid,@sid,@spid,@code,@barcode,@name,@shortname,@helpcode,@size,@packagenum,@packageid,@typeid,@typename,@unit,@brandname,@itemtype,@pricetype,@selltype,@joinrate,@inprice,@sellprice,@minsellprice,@mprice1,@mprice2,@mprice3,@pfprice1,@pfprice2,@pfprice3
,@pstype,@psprice,@home,@stockflag,@maxstock,@minstock,@pointtype,@pointbase,@point,@validday,@deducttype,@deductvalue,@sellflag,@changepriceflag,@colorsizeflag,@dscflag,@presentflag,@vendorid,@vendorname,@status,@createtime,@updatetime,@operid,@opername,@pointflag,@itemstatus,@colorgroupid,@sizegroupid,@promotionflag,@initstorage,@fabric
,@lining,@component,@promotionprice,@promotionbegintime,@promotionendtime,@labelflag,@itempromotionflag
,  @ssendflagid,@storename,@sendstatus,@updaterecinfo,@operatetime
)
");
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();

            // Same setup as UpdateProduct: every command in the loop is created on this
            // connection, so all of them run under the transaction begun on it.
            SQLiteConnection conn = DbHelper.getConnection();
            // Begun outside the try block, so a failure to start the transaction reaches the
            // caller directly instead of going to the log.
            IDbTransaction trans = conn.BeginTransaction();
            try
            {
                // Each queue item becomes one REPLACE. An exception on any item abandons the rest
                // and triggers the rollback, so the queue table ends up with either the whole
                // batch or none of it.
                foreach (t_label_queue_info_Model item in list)
                {
                    // The queue values, ssendflagid through operatetime, are taken straight from
                    // the item. Nothing here fills them in, defaults them or checks them.
                    SQLiteParameter[] upd_prm = new SQLiteParameter[]
                    {

                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@productid",item.productid)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@barcode",item.barcode)
                     ,new SQLiteParameter("@name",item.name)
                     ,new SQLiteParameter("@shortname",item.shortname)
                     ,new SQLiteParameter("@helpcode",item.helpcode)
                     ,new SQLiteParameter("@size",item.size)
                     ,new SQLiteParameter("@packagenum",item.packagenum)
                     ,new SQLiteParameter("@packageid",item.packageid)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@typename",item.typename)
                     ,new SQLiteParameter("@unit",item.unit)
                     ,new SQLiteParameter("@brandname",item.brandname)
                     ,new SQLiteParameter("@itemtype",item.itemtype)
                     ,new SQLiteParameter("@pricetype",item.pricetype)
                     ,new SQLiteParameter("@selltype",item.selltype)
                     ,new SQLiteParameter("@joinrate",item.joinrate)
                     ,new SQLiteParameter("@inprice",item.inprice)
                     ,new SQLiteParameter("@sellprice",item.sellprice)
                     ,new SQLiteParameter("@minsellprice",item.minsellprice)
                     ,new SQLiteParameter("@mprice1",item.mprice1)
                     ,new SQLiteParameter("@mprice2",item.mprice2)
                     ,new SQLiteParameter("@mprice3",item.mprice3)
                     ,new SQLiteParameter("@pfprice1",item.pfprice1)
                     ,new SQLiteParameter("@pfprice2",item.pfprice2)
                     ,new SQLiteParameter("@pfprice3",item.pfprice3)
                     ,new SQLiteParameter("@pstype",item.pstype)
                     ,new SQLiteParameter("@psprice",item.psprice)
                     ,new SQLiteParameter("@home",item.home)
                     ,new SQLiteParameter("@stockflag",item.stockflag)
                     ,new SQLiteParameter("@maxstock",item.maxstock)
                     ,new SQLiteParameter("@minstock",item.minstock)
                     ,new SQLiteParameter("@pointtype",item.pointtype)
                     ,new SQLiteParameter("@pointbase",item.pointbase)
                     ,new SQLiteParameter("@point",item.point)
                     ,new SQLiteParameter("@validday",item.validday)
                     ,new SQLiteParameter("@deducttype",item.deducttype)
                     ,new SQLiteParameter("@deductvalue",item.deductvalue)
                     ,new SQLiteParameter("@sellflag",item.sellflag)
                     ,new SQLiteParameter("@changepriceflag",item.changepriceflag)
                     ,new SQLiteParameter("@colorsizeflag",item.colorsizeflag)
                     ,new SQLiteParameter("@dscflag",item.dscflag)
                     ,new SQLiteParameter("@presentflag",item.presentflag)
                     ,new SQLiteParameter("@vendorid",item.vendorid)
                     ,new SQLiteParameter("@vendorname",item.vendorname)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     ,new SQLiteParameter("@pointflag",item.pointflag)
                     ,new SQLiteParameter("@itemstatus",item.itemstatus)
                     ,new SQLiteParameter("@colorgroupid",item.colorgroupid)
                     ,new SQLiteParameter("@sizegroupid",item.sizegroupid)
                     ,new SQLiteParameter("@promotionflag",item.promotionflag)
                     ,new SQLiteParameter("@initstorage",item.initstorage)
                     ,new SQLiteParameter("@fabric",item.fabric)
                     ,new SQLiteParameter("@lining",item.lining)
                     ,new SQLiteParameter("@component",item.component)
                     ,new SQLiteParameter("@promotionprice",item.promotionprice)
                     ,new SQLiteParameter("@promotionbegintime",item.promotionbegintime)
                     ,new SQLiteParameter("@promotionendtime",item.promotionendtime)
                     ,new SQLiteParameter("@labelflag",item.labelflag)
                     ,new SQLiteParameter("@itempromotionflag",item.itempromotionflag)
                    
                     
                     ,new SQLiteParameter("@ssendflagid",item.ssendflagid)
                     ,new SQLiteParameter("@storename",item.storename)
                     ,new SQLiteParameter("@sendstatus",item.sendstatus)
                     ,new SQLiteParameter("@updaterecinfo",item.updaterecinfo)
                     ,new SQLiteParameter("@operatetime",item.operatetime)

                    };
                    // A fresh command per row, so each command carries only this item's parameters
                    // and no duplicate names build up.
                    SQLiteCommand cmd = new SQLiteCommand(conn);
                    cmd.CommandText = upd_sql;
                    // Binds this item's full array by name against the placeholders in upd_sql.
                    cmd.Parameters.AddRange(upd_prm);
                    // Throws on a failing row, which sends control to the catch before Commit is
                    // reached.
                    cmd.ExecuteNonQuery();//执行
                }
                // Reached only after the loop has finished without an exception.
                trans.Commit();//将修改写入数据库，不调用此方法修改数据也无效。 其他方法类似

            }
            catch (Exception e)
            {
                trans.Rollback();//回滚事务,恢复数据
                // Only e.Message is logged here, not the stack trace that UpdateProduct records.
                // After logging, the method returns normally with the transaction rolled back.
                Log4NetService.NotesToFile("UpdateLabelQueueInfo异常:" + e.Message);
               
            }
        }

        /// <summary>
        /// Stores change records in t_labelchange_info, one row per item holding id, productid,
        /// ssendflagid, itemname, oldvalue and newvalue. It uses the same transactional per-row
        /// pattern as the label queue method, so a batch is either committed as a whole or rolled
        /// back.
        /// </summary>
        public void UpdateLabelChangeInfo(List<t_labelchange_info_Model> list)
        {

            // Returns before any connection or transaction is taken when the list is empty. A null
            // list throws here.
            if (list.Count <= 0) return;
            // Only six columns are written. Any other column of t_labelchange_info takes its
            // default whenever a row is inserted or replaced here.
            string upd_sql = string.Format(@"replace into t_labelchange_info (
 id,productid,ssendflagid,itemname,oldvalue,newvalue
)
values (
@id,@productid,@ssendflagid,@itemname,@oldvalue,@newvalue 
)
");
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();

            // All commands below are created on this connection so they share its transaction.
            SQLiteConnection conn = DbHelper.getConnection();
            // Started outside the try block, so a failure here propagates to the caller unlogged.
            IDbTransaction trans = conn.BeginTransaction();
            try
            {
                // Items are written in list order. Two items with the same key end with the later
                // one stored, because the second REPLACE removes the row the first one wrote.
                foreach (t_labelchange_info_Model item in list)
                {
                    // The six values map one to one onto the six placeholders by name.
                    SQLiteParameter[] upd_prm = new SQLiteParameter[]
                    {

                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@productid",item.productid)
                     ,new SQLiteParameter("@ssendflagid",item.ssendflagid)
                     ,new SQLiteParameter("@itemname",item.itemname)
                     ,new SQLiteParameter("@oldvalue",item.oldvalue)
                     ,new SQLiteParameter("@newvalue",item.newvalue)
                    };
                    // A new command per change record keeps the parameter sets separate.
                    SQLiteCommand cmd = new SQLiteCommand(conn);
                    cmd.CommandText = upd_sql;
                    cmd.Parameters.AddRange(upd_prm);
                    // A failure here skips the remaining records and the commit.
                    cmd.ExecuteNonQuery();//执行
                }
                // Commits all change records of this call together.
                trans.Commit();//将修改写入数据库，不调用此方法修改数据也无效。 其他方法类似

            }
            catch (Exception e)
            {
                trans.Rollback();//回滚事务,恢复数据
                // Logs only the message text, then returns normally. The rollback has already
                // undone every record written in this call.
                Log4NetService.NotesToFile("UpdateLabelChangeInfo异常:" + e.Message);
                
            }
        }

        /// <summary>
        /// Writes parameter rows into t_bi_parameter. Unlike most of the typed methods, no id
        /// column is written. Which rows REPLACE treats as clashing depends only on the key that
        /// t_bi_parameter itself declares.
        /// </summary>
        public void UpdateParameter(List<t_bi_parameter_Model> list)
        {

            // Returns before building SQL when the list is empty. A null list throws here.
            if (list.Count <= 0) return;
            // The type column is not read from the item. It is bound to Constants.SYS_PARAMETER
            // below, so every row written by this method carries that single type value.
            string upd_sql = string.Format(@"replace into t_bi_parameter (
sid,
 spid, code, value, createtime, updatetime, operid, opername,type)
values (
 @sid, @spid,@code,@value,@createtime,@updatetime,@operid,@opername,@type
) 
");
            // One array per item is collected for a single batched DbHelper call, the same pattern
            // as UpdateType.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_bi_parameter_Model item in list)
            {
                // Eight values come from the item and the ninth, @type, is the constant. To store
                // a row under a different type, this array would need a value taken from the item
                // instead.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                     
                      new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@value",item.value)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                      ,new SQLiteParameter("@type",Constants.SYS_PARAMETER)
                     
                };
                upd_prms.Add(upd_prm);
            }
            // The whole batch goes to DbHelper in one call, and no exception is caught here.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces membership-type rows in t_vip_type with one batched DbHelper call, following
        /// the build-then-execute pattern of UpdateType. Every listed column, including the
        /// discount and point settings, is overwritten from the item whenever its key already
        /// exists.
        /// </summary>
        public void UpdateVIPType(List<t_vip_type_Model> list)
        {

            // An empty list means no SQL is built and DbHelper is not called. A null list throws
            // here.
            if (list.Count <= 0) return;
            // The names jsgetpointfalg and potoamtfalg appear in exactly this form in the column
            // list, the placeholders and the model properties, and all three must stay the same
            // for the values to bind. typeid comes last, after opername, in both lists.
            string upd_sql = string.Format(@"replace into t_vip_type (
 id, spid, sid, code, name, prefetype, discount, birthdiscount, birthpointratio, vipdaydiscount, vipdaypointratio, pointflag, pointtype, pointbase, point, cardtype, salemoney, autoupdate, autouptype, beginpoint, endpoint, jsgetpointfalg, jsgetpointratio, salelimittype, salelimitset, potoamtfalg, potoamtusepoint, potoamtgetmoney, status, createtime, updatetime, operid, opername,typeid
) values (
 @id, @spid, @sid, @code, @name, @prefetype, @discount, @birthdiscount, @birthpointratio, @vipdaydiscount, @vipdaypointratio, @pointflag, @pointtype, @pointbase, @point, @cardtype, @salemoney, @autoupdate, @autouptype, @beginpoint, @endpoint, @jsgetpointfalg, @jsgetpointratio, @salelimittype, @salelimitset, @potoamtfalg, @potoamtusepoint, @potoamtgetmoney, @status, @createtime, @updatetime, @operid, @opername,@typeid
) 
");
            // Holds one parameter array per membership type, in input order.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_vip_type_Model item in list)
            {
                // The array follows the column order, with typeid last, and binds by name.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@name",item.name)
                     ,new SQLiteParameter("@prefetype",item.prefetype)
                     ,new SQLiteParameter("@discount",item.discount)
                     ,new SQLiteParameter("@birthdiscount",item.birthdiscount)
                     ,new SQLiteParameter("@birthpointratio",item.birthpointratio)
                     ,new SQLiteParameter("@vipdaydiscount",item.vipdaydiscount)
                     ,new SQLiteParameter("@vipdaypointratio",item.vipdaypointratio)
                     ,new SQLiteParameter("@pointflag",item.pointflag)
                     ,new SQLiteParameter("@pointtype",item.pointtype)
                     ,new SQLiteParameter("@pointbase",item.pointbase)
                     ,new SQLiteParameter("@point",item.point)
                     ,new SQLiteParameter("@cardtype",item.cardtype)
                     ,new SQLiteParameter("@salemoney",item.salemoney)
                     ,new SQLiteParameter("@autoupdate",item.autoupdate)
                     ,new SQLiteParameter("@autouptype",item.autouptype)
                     ,new SQLiteParameter("@beginpoint",item.beginpoint)
                     ,new SQLiteParameter("@endpoint",item.endpoint)
                     ,new SQLiteParameter("@jsgetpointfalg",item.jsgetpointfalg)
                     ,new SQLiteParameter("@jsgetpointratio",item.jsgetpointratio)
                     ,new SQLiteParameter("@salelimittype",item.salelimittype)
                     ,new SQLiteParameter("@salelimitset",item.salelimitset)
                     ,new SQLiteParameter("@potoamtfalg",item.potoamtfalg)
                     ,new SQLiteParameter("@potoamtusepoint",item.potoamtusepoint)
                     ,new SQLiteParameter("@potoamtgetmoney",item.potoamtgetmoney)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     
                };
                upd_prms.Add(upd_prm);
            }
            // A single batched call. An exception from DbHelper reaches the caller unchanged.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Takes t_payway_info_Model items but writes them to the table t_bi_payway, so the model
        /// name and the table name differ. Rows are replaced in one batched DbHelper call.
        /// </summary>
        public void UpdatePayway(List<t_payway_info_Model> list)
        {

            // Returns at once when the list is empty. A null list throws here.
            if (list.Count <= 0) return;
            // The time column is spelled udpatetime in the table, the placeholder and the model
            // property alike. All three must stay identical for the value to bind and land in the
            // right column.
            string upd_sql = string.Format(@"replace into t_bi_payway (
id, spid, code, name, rate, handoverflag, stopflag, status, isort, paytype, createtime, udpatetime, pointflag, opendrawer, operid, opername, payid
) values (
 @id, @spid, @code, @name, @rate, @handoverflag, @stopflag, @status, @isort, @paytype, @createtime, @udpatetime, @pointflag, @opendrawer, @operid, @opername, @payid
) 
");
            // One array per payment way, collected for the single call after the loop.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_payway_info_Model item in list)
            {
                // Binds all seventeen columns by name, including payid after opername.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@name",item.name)
                     ,new SQLiteParameter("@rate",item.rate)
                     ,new SQLiteParameter("@handoverflag",item.handoverflag)
                     ,new SQLiteParameter("@stopflag",item.stopflag)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@isort",item.isort)
                     ,new SQLiteParameter("@paytype",item.paytype)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@udpatetime",item.udpatetime)
                     ,new SQLiteParameter("@pointflag",item.pointflag)
                     ,new SQLiteParameter("@opendrawer",item.opendrawer)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     ,new SQLiteParameter("@payid",item.payid)
                     
                };
                upd_prms.Add(upd_prm);
            }
            // Hands the batch to DbHelper. No error handling happens here.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces rows in t_vip_cardnum_combo with one batched DbHelper call, writing all twelve
        /// listed columns from each item.
        /// </summary>
        public void UpdateCardNumCombo(List<t_vip_cardnum_combo_Model> list)
        {

            // Returns before building SQL on an empty list. A null list throws here.
            if (list.Count <= 0) return;
            // typecode and typename are stored as given alongside typeid. This method does not
            // look them up or check them against t_vip_type.
            string upd_sql = string.Format(@"replace into t_vip_cardnum_combo (
 id,spid,sid,typeid,typecode,typename,salemoney,status,createtime,updatetime,operid,opername
) values (
 @id,@spid,@sid,@typeid,@typecode,@typename,@salemoney,@status,@createtime,@updatetime,@operid,@opername
) 
");
            // One array per item, in input order.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_vip_cardnum_combo_Model item in list)
            {
                // Every placeholder in the values list has a same-named entry here.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@typecode",item.typecode)
                     ,new SQLiteParameter("@typename",item.typename)
                     ,new SQLiteParameter("@salemoney",item.salemoney)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     
                };
                upd_prms.Add(upd_prm);
            }
            // A single batched call. Any exception surfaces to the caller.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces rows in t_vip_cardnum_set with one batched DbHelper call. typeid and productid
        /// are written as given, with no check that matching rows exist elsewhere.
        /// </summary>
        public void UpdateCardNumSet(List<t_vip_cardnum_set_Model> list)
        {

            // An empty list returns at once. A null list throws here.
            if (list.Count <= 0) return;
            // The fourteen columns and placeholders run in the same order. validflag, validday and
            // isort are written exactly as the item holds them.
            string upd_sql = string.Format(@"replace into t_vip_cardnum_set (
 id,spid,sid,typeid,productid,cardnum,validflag,validday,isort,status,createtime,updatetime,operid,opername
) values (
 @id,@spid,@sid,@typeid,@productid,@cardnum,@validflag,@validday,@isort,@status,@createtime,@updatetime,@operid,@opername
) 
");
            // One parameter array per item, all sent together after the loop.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_vip_cardnum_set_Model item in list)
            {
                // Binds by name, so the array order need not match the column order, though it
                // does here.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@productid",item.productid)
                     ,new SQLiteParameter("@cardnum",item.cardnum)
                     ,new SQLiteParameter("@validflag",item.validflag)
                     ,new SQLiteParameter("@validday",item.validday)
                     ,new SQLiteParameter("@isort",item.isort)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     
                };
                upd_prms.Add(upd_prm);
            }
            // One batched call to DbHelper, and no exception is caught here.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces member rows in t_vip_info with one batched DbHelper call. Every listed column,
        /// including password, nowpoint, nowmoney and the other money fields, is overwritten from
        /// the item whenever the key already exists. Any locally stored values for that key are
        /// replaced rather than combined with the incoming ones.
        /// </summary>
        public void UpdateVip(List<t_vip_info_Model> list)
        {

            // An empty list returns before any SQL is built. A null list throws here.
            if (list.Count <= 0) return;
            // The column list contains tab characters between some names, which SQLite treats as
            // plain whitespace. issuesid and the extrainfos1 to extrainfos6 and extrainfodt1 to
            // extrainfodt4 columns follow imageurl at the end of both lists.
            string upd_sql = string.Format(@"replace into t_vip_info (
 id,spid, sid,	typeid,vipno, vipname,	mobile, address, password, birthday,birthdaylan,sex, idcardno, rfcardid, jscardid, wxopenid, validflag, validdate, overflag, overmoney, nowpoint, nowmoney, alladdmoney, allsalemoney, pocketmoney, usedate, refunddate, lastsaledate, cardstatus, memo, status, createid, createtime, updatetime, operid, opername,vipid,imageurl
,issuesid, extrainfos1,	extrainfos2, extrainfos3, extrainfos4, extrainfos5, extrainfos6, extrainfodt1, extrainfodt2,	extrainfodt3, extrainfodt4

) values (
 @id,@spid,@sid,@typeid,@vipno,@vipname,@mobile,@address,@password,@birthday,@birthdaylan,@sex,@idcardno,@rfcardid,@jscardid,@wxopenid,@validflag,@validdate,@overflag,@overmoney,@nowpoint,@nowmoney,@alladdmoney,@allsalemoney,@pocketmoney,@usedate,@refunddate,@lastsaledate,@cardstatus,@memo,@status,@createid,@createtime,@updatetime,@operid,@opername,@vipid,@imageurl
,@issuesid, @extrainfos1,@extrainfos2,@extrainfos3,@extrainfos4,@extrainfos5,@extrainfos6,@extrainfodt1,@extrainfodt2,@extrainfodt3,@extrainfodt4

) 
");
            // One parameter array per member, in the order given.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_vip_info_Model item in list)
            {
                // The extra-info parameters at the end of this array match the trailing columns of
                // the SQL by name.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@vipno",item.vipno)
                     ,new SQLiteParameter("@vipname",item.vipname)
                     ,new SQLiteParameter("@mobile",item.mobile)
                     ,new SQLiteParameter("@address",item.address)
                     ,new SQLiteParameter("@password",item.password)
                     ,new SQLiteParameter("@birthday",item.birthday)
                     ,new SQLiteParameter("@birthdaylan",item.birthdaylan)
                     ,new SQLiteParameter("@sex",item.sex)
                     ,new SQLiteParameter("@idcardno",item.idcardno)
                     ,new SQLiteParameter("@rfcardid",item.rfcardid)
                     ,new SQLiteParameter("@jscardid",item.jscardid)
                     ,new SQLiteParameter("@wxopenid",item.wxopenid)
                     ,new SQLiteParameter("@validflag",item.validflag)
                     ,new SQLiteParameter("@validdate",item.validdate)
                     ,new SQLiteParameter("@overflag",item.overflag)
                     ,new SQLiteParameter("@overmoney",item.overmoney)
                     ,new SQLiteParameter("@nowpoint",item.nowpoint)
                     ,new SQLiteParameter("@nowmoney",item.nowmoney)
                     ,new SQLiteParameter("@alladdmoney",item.alladdmoney)
                     ,new SQLiteParameter("@allsalemoney",item.allsalemoney)
                     ,new SQLiteParameter("@pocketmoney",item.pocketmoney)
                     ,new SQLiteParameter("@usedate",item.usedate)
                     ,new SQLiteParameter("@refunddate",item.refunddate)
                     ,new SQLiteParameter("@lastsaledate",item.lastsaledate)
                     ,new SQLiteParameter("@cardstatus",item.cardstatus)
                     ,new SQLiteParameter("@memo",item.memo)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@createid",item.createid)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     ,new SQLiteParameter("@vipid",item.vipid)
                     ,new SQLiteParameter("@imageurl",item.imageurl)
                     ,new SQLiteParameter("@issuesid",item.issuesid)
                     ,new SQLiteParameter("@extrainfos1",item.extrainfos1)
                     ,new SQLiteParameter("@extrainfos2",item.extrainfos2)
                     ,new SQLiteParameter("@extrainfos3",item.extrainfos3)
                     ,new SQLiteParameter("@extrainfos4",item.extrainfos4)
                     ,new SQLiteParameter("@extrainfos5",item.extrainfos5)
                     ,new SQLiteParameter("@extrainfos6",item.extrainfos6)
                     ,new SQLiteParameter("@extrainfodt1",item.extrainfodt1)
                     ,new SQLiteParameter("@extrainfodt2",item.extrainfodt2)
                     ,new SQLiteParameter("@extrainfodt3",item.extrainfodt3)
                     ,new SQLiteParameter("@extrainfodt4",item.extrainfodt4)
                       
                     
                };
                upd_prms.Add(upd_prm);
            }
            // Sends every member row in one DbHelper call, and no exception is caught here.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces rows in t_mp_pt_master with one batched DbHelper call. This method,
        /// UpdatePTDetail, UpdatePTStore and UpdatePTFree are independent and none calls another.
        /// The caller decides their order, and nothing here checks that related rows exist.
        /// </summary>
        public void UpdatePTMaster(List<t_mp_pt_master_Model> list)
        {

            // Returns at once on an empty list. A null list throws here.
            if (list.Count <= 0) return;
            // The column list spans two lines, with signtime, createtime, updatetime and fulltype
            // on the second. Each of them needs its placeholder at the matching position in the
            // values list, and a parameter below with the same name.
            string upd_sql = string.Format(@"replace into t_mp_pt_master (
id, spid, sid, billid, billno,billname, createid, createname, signid, signname, mdstore, startdate, enddate, starttime, endtime, effectday, billtype, viptypeid, salebound, itemtype, upmoney, decmoney, privilege, typeid, memo, singflag, status
 , signtime, createtime, updatetime, fulltype
) values (
 @id, @spid, @sid, @billid, @billno, @billname,@createid, @createname, @signid, @signname, @mdstore, @startdate, @enddate, @starttime, @endtime, @effectday, @billtype, @viptypeid, @salebound, @itemtype, @upmoney, @decmoney, @privilege, @typeid, @memo, @singflag, @status
 , @signtime, @createtime, @updatetime, @fulltype
) 
");
            // Collects one array per master row for the single batched call.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_mp_pt_master_Model item in list)
            {
                // billid and billno are written as given. This method does not generate or check
                // them.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@billid",item.billid)
                     ,new SQLiteParameter("@billno",item.billno)
                     ,new SQLiteParameter("@billname",item.billname)
                     ,new SQLiteParameter("@createid",item.createid)
                     ,new SQLiteParameter("@createname",item.createname)
                     ,new SQLiteParameter("@signid",item.signid)
                     ,new SQLiteParameter("@signname",item.signname)
                     ,new SQLiteParameter("@mdstore",item.mdstore)
                     ,new SQLiteParameter("@startdate",item.startdate)
                     ,new SQLiteParameter("@enddate",item.enddate)
                     ,new SQLiteParameter("@starttime",item.starttime)
                     ,new SQLiteParameter("@endtime",item.endtime)
                     ,new SQLiteParameter("@effectday",item.effectday)
                     ,new SQLiteParameter("@billtype",item.billtype)
                     ,new SQLiteParameter("@viptypeid",item.viptypeid)
                     ,new SQLiteParameter("@salebound",item.salebound)
                     ,new SQLiteParameter("@itemtype",item.itemtype)
                     ,new SQLiteParameter("@upmoney",item.upmoney)
                     ,new SQLiteParameter("@decmoney",item.decmoney)
                     ,new SQLiteParameter("@privilege",item.privilege)
                     ,new SQLiteParameter("@typeid",item.typeid)
                     ,new SQLiteParameter("@memo",item.memo)
                     ,new SQLiteParameter("@singflag",item.singflag)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@signtime",item.signtime)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@fulltype",item.fulltype)

                };
                upd_prms.Add(upd_prm);
            }
            // A single batched call, so any exception surfaces to the caller.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces rows in t_mp_pt_detail with one batched DbHelper call, writing each item's
        /// eighteen columns as given.
        /// </summary>
        public void UpdatePTDetail(List<t_mp_pt_detail_Model> list)
        {
            // Returns before building SQL on an empty list. A null list throws here.
            if (list.Count <= 0) return;
            // mbillid is written as supplied by the item. No master row is looked up or required
            // here.
            string upd_sql = string.Format(@"replace into t_mp_pt_detail (
id, mbillid, productid, productcode, productname, inprice, sellprice, dcprice, discount, beginnum, addmoney, presentnum, limitnum, presentspid, presentspcode, presentspname, presentspprice, isort
) values (
 @id, @mbillid, @productid, @productcode, @productname, @inprice, @sellprice, @dcprice, @discount, @beginnum, @addmoney, @presentnum, @limitnum, @presentspid, @presentspcode, @presentspname, @presentspprice, @isort
) 
");
            // One array per detail row, in input order.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_mp_pt_detail_Model item in list)
            {
                // Binds every detail column by name, including the present-product fields
                // presentspid through presentspprice.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@mbillid",item.mbillid)
                     ,new SQLiteParameter("@productid",item.productid)
                     ,new SQLiteParameter("@productcode",item.productcode)
                     ,new SQLiteParameter("@productname",item.productname)
                     ,new SQLiteParameter("@inprice",item.inprice)
                     ,new SQLiteParameter("@sellprice",item.sellprice)
                     ,new SQLiteParameter("@dcprice",item.dcprice)
                     ,new SQLiteParameter("@discount",item.discount)
                     ,new SQLiteParameter("@beginnum",item.beginnum)
                     ,new SQLiteParameter("@addmoney",item.addmoney)
                     ,new SQLiteParameter("@presentnum",item.presentnum)
                     ,new SQLiteParameter("@limitnum",item.limitnum)
                     ,new SQLiteParameter("@presentspid",item.presentspid)
                     ,new SQLiteParameter("@presentspcode",item.presentspcode)
                     ,new SQLiteParameter("@presentspname",item.presentspname)
                     ,new SQLiteParameter("@presentspprice",item.presentspprice)
                     ,new SQLiteParameter("@isort",item.isort)
                     

                };
                upd_prms.Add(upd_prm);
            }
            // Hands the batch to DbHelper, and no exception is caught here.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces rows in t_mp_store with one batched DbHelper call. Only five columns are
        /// written, so any other column of that table takes its default on a replaced row.
        /// </summary>
        public void UpdatePTStore(List<t_mp_store_Model> list)
        {

            // An empty list returns at once. A null list throws here.
            if (list.Count <= 0) return;
            // sbillid, setflag and billflag are stored exactly as the item holds them.
            string upd_sql = string.Format(@"replace into t_mp_store (
id, sid, sbillid, setflag, billflag
) values (
@id, @sid, @sbillid, @setflag, @billflag
) 
");
            // One array per store row.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_mp_store_Model item in list)
            {
                // Five parameters, one for each placeholder in the values list.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@sbillid",item.sbillid)
                     ,new SQLiteParameter("@setflag",item.setflag)
                     ,new SQLiteParameter("@billflag",item.billflag)
                     
                };
                upd_prms.Add(upd_prm);
            }
            // A single batched call with no error handling here.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces rows in t_mp_pt_free with one batched DbHelper call, writing all ten listed
        /// columns from each item.
        /// </summary>
        public void UpdatePTFree(List<t_mp_pt_free_Model> list)
        {

            // Returns before building SQL on an empty list. A null list throws here.
            if (list.Count <= 0) return;
            // fbillid is taken as given and not checked against any other table in this method.
            string upd_sql = string.Format(@"replace into t_mp_pt_free (
 id, fbillid, productid, productcode, productname, inprice, sellprice, presentnum, addmoney, isort
) values (
  @id, @fbillid, @productid, @productcode, @productname, @inprice, @sellprice, @presentnum, @addmoney, @isort
) 
");
            // One array per item, collected for the single call after the loop.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (t_mp_pt_free_Model item in list)
            {
                // Binds each column by name, ending with isort.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@fbillid",item.fbillid)
                     ,new SQLiteParameter("@productid",item.productid)
                     ,new SQLiteParameter("@productcode",item.productcode)
                     ,new SQLiteParameter("@productname",item.productname)
                     ,new SQLiteParameter("@inprice",item.inprice)
                     ,new SQLiteParameter("@sellprice",item.sellprice)
                     ,new SQLiteParameter("@presentnum",item.presentnum)
                     ,new SQLiteParameter("@addmoney",item.addmoney)
                     ,new SQLiteParameter("@isort",item.isort)
                };
                upd_prms.Add(upd_prm);
            }
            // Sends the batch to DbHelper, and no exception is caught here.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces user rows in sys_user with one batched DbHelper call. Every listed column,
        /// including pwd, lastlogin and the permission flags, is overwritten from the item whenever
        /// its key already exists.
        /// </summary>
        public void UpdateUser(List<sys_user_Model> list)
        {

            // An empty list returns at once. A null list throws here.
            if (list.Count <= 0) return;
            // saleflag and newinpriceflag come last in both the column list and the values list.
            // The parameter array below follows the same order.
            string upd_sql = string.Format(@"replace into sys_user (
id, sid, spid, userid, code, name, mobile, pwd, stopflag, dsc, inpriceflag, rechargeflag, cashflag, cashprvi, rfid, lastlogin, createtime, status, updatetime, operid, opername,saleflag,newinpriceflag
) values (
 @id, @sid, @spid, @userid, @code, @name, @mobile, @pwd, @stopflag, @dsc, @inpriceflag, @rechargeflag, @cashflag, @cashprvi, @rfid, @lastlogin, @createtime, @status, @updatetime, @operid, @opername,@saleflag,@newinpriceflag
) 
");
            // One parameter array per user, in input order.
            List<SQLiteParameter[]> upd_prms = new List<SQLiteParameter[]>();
            foreach (sys_user_Model item in list)
            {
                // pwd is bound exactly as the item holds it, with no change applied here.
                SQLiteParameter[] upd_prm = new SQLiteParameter[]
                {
                     
                      new SQLiteParameter("@id",item.id)
                     ,new SQLiteParameter("@sid",item.sid)
                     ,new SQLiteParameter("@spid",item.spid)
                     ,new SQLiteParameter("@userid",item.userid)
                     ,new SQLiteParameter("@code",item.code)
                     ,new SQLiteParameter("@name",item.name)
                     ,new SQLiteParameter("@mobile",item.mobile)
                     ,new SQLiteParameter("@pwd",item.pwd)
                     ,new SQLiteParameter("@stopflag",item.stopflag)
                     ,new SQLiteParameter("@dsc",item.dsc)
                     ,new SQLiteParameter("@inpriceflag",item.inpriceflag)
                     ,new SQLiteParameter("@rechargeflag",item.rechargeflag)
                     ,new SQLiteParameter("@cashflag",item.cashflag)
                     ,new SQLiteParameter("@cashprvi",item.cashprvi)
                     ,new SQLiteParameter("@rfid",item.rfid)
                     ,new SQLiteParameter("@lastlogin",item.lastlogin)
                     ,new SQLiteParameter("@createtime",item.createtime)
                     ,new SQLiteParameter("@status",item.status)
                     ,new SQLiteParameter("@updatetime",item.updatetime)
                     ,new SQLiteParameter("@operid",item.operid)
                     ,new SQLiteParameter("@opername",item.opername)
                     ,new SQLiteParameter("@saleflag",item.saleflag)
                     ,new SQLiteParameter("@newinpriceflag",item.newinpriceflag)

                     
                };
                upd_prms.Add(upd_prm);
            }
            // A single batched call. Any exception from DbHelper reaches the caller.
            DbHelper.ExecuteSql(upd_sql, upd_prms);
        }

        /// <summary>
        /// Replaces the entire contents of table with updateList, so rows missing from the list are
        /// gone afterwards. table is placed straight into the SQL text, so it must be a plain table
        /// name. The scratch table is always named table plus _tmp, so a real table with that name
        /// would be dropped.
        /// </summary>
        public void UpdateALL<T>(string table,List<T> updateList)
        {
            //创建临时表
            string tableTmp = table + "_tmp";
            // A leftover scratch table is removed first, so the CREATE below does not fail because
            // the table already exists.
            if (DbHelper.TableExist(tableTmp))
            {
                // Drops the scratch table from an earlier run, together with any rows it still
                // held.
                DbHelper.ExecuteSql(string.Format("DROP TABLE {0} ", tableTmp));
            }
            // CREATE TABLE ... AS SELECT with WHERE 1=2 copies the column names and their order
            // but no rows. SQLite does not carry primary keys, constraints or indexes into a table
            // made this way, so rows written to it are not merged by key as they would be in the
            // original table.
            DbHelper.ExecuteSql(string.Format("CREATE TABLE {0} AS SELECT * FROM {1} WHERE 1=2", tableTmp, table));


            // Fills the scratch table from updateList, and then four steps follow in this order:
            // delete every row of the original table, copy the scratch rows back with INSERT ...
            // SELECT *, and drop the scratch table. SELECT * relies on the scratch table having
            // the same column order, which the CREATE above guarantees. Each step is a separate
            // ExecuteSql call, so reordering them would copy or lose the wrong data. If nothing is
            // written to the scratch table, the original ends up empty.
            DBBusiness.UpdateDataBusiness.ReplaceData(tableTmp, "" , updateList);

            //清空原表
            DbHelper.ExecuteSql(string.Format("DELETE FROM {0} ", table));

            //将临时表的数据拷贝到原表
            DbHelper.ExecuteSql(string.Format("INSERT INTO {0} SELECT * FROM {1} ", table, tableTmp));

            //删除临时表
            DbHelper.ExecuteSql(string.Format("DROP TABLE {0} ", tableTmp));

        }

        /// <summary>
        /// 同步不删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="table"></param>
        /// <param name="updateList"></param>
        public void UpdateALLNotDelete<T>(string table, List<T> updateList)
        {

            // Merges updateList into the live table through UpdateDataBusiness.ReplaceData, with
            // no scratch table and no delete. Existing rows that are not in the list stay as they
            // are, and rows whose key matches an item are replaced.
            DBBusiness.UpdateDataBusiness.ReplaceData(table, "", updateList);
        }
    }
}
