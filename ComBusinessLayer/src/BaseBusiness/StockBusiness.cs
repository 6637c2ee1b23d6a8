/*
 * Fetches stock figures for a point-of-sale client and decides whether a sale may go ahead when
 * stock is short. Most methods post a parameter dictionary to a server endpoint through
 * ClientSynBusiness.ZMHttpRequest, read the JSON envelope with ClientSynBusiness.isSuccess, and
 * wrap a success flag, a message and the deserialized payload in a BusunessResult.
 * QueryALLStockList instead builds SQL text and runs it through ClientSynBusiness.Query.
 * CheckProductStock sums sale lines, asks QueryBatchStockListBySale for stock, and returns an
 * object array of shortage messages and NegativeStockModel rows. CanSaleProduct expects exactly
 * that array and applies the OverStockPerSale setting, so the two are called in that order.
 */
using Models.DBModels;
using Models.ReportCTModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// Holds no fields. Store id, company id, cloud version and stock settings are read through
    /// CommBusiness on each call, and the server address comes from Constants.
    /// </summary>
    public class StockBusiness : IBaseBusiness.IStockBusiness
    {
        /// <summary>
        /// 查询产品批次库存
        /// </summary>
        /// <param name="productid"></param>
        /// <param name="batchno"></param>
        /// <returns></returns>
        public BusunessResult QueryProductBatchStockList(string productid, string batchno = null)
        {
            // success stays false unless the server reports success, so a blank response gives
            // success false, an empty error and an empty list.
            bool success = false;
            string error = "";
            List<t_kc_batch_total_Model> retList = new List<t_kc_batch_total_Model>();
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("productid", productid);
                // batchno defaults to null but is still added, so the batchno key is always
                // present in the request.
                param.Add("batchno", batchno);

                string url = Constants.SERVER_URL + "/saleproduct/getBatchList.do";
                string responseJson = ClientSynBusiness.ZMHttpRequest(url, param);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(responseJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(dataObj))
                    {
                        success = true;
                        // A successful reply with missing or blank data keeps success true and
                        // returns the empty list.
                        if (dataObj["data"] != null && !string.IsNullOrWhiteSpace(dataObj["data"].ToString()))
                        {
                            retList = JsonConvert.DeserializeObject<List<t_kc_batch_total_Model>>(dataObj["data"].ToString());
                        }
                    }
                    else
                    {
                        // When the server reports failure, its retmsg text becomes the error
                        // returned to the caller.
                        error = dataObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Network, parsing and casting exceptions are turned into the error message
                // instead of propagating.
                error = ex.Message;
            }

            return new BusunessResult(success, error, retList);
        }

        /// <summary>
        /// Takes the result of CheckProductStock and decides whether the sale may proceed. Data
        /// becomes the NegativeStockModel list for display. With OverStockPerSale "3", any shortage
        /// blocks the sale: for two short items, error is "line1\r\nline2\r\n" and success is
        /// false. With "2", the same text is returned but success is true, so it only warns. Any
        /// other value allows the sale silently.
        /// </summary>
        public BusunessResult CanSaleProduct(BusunessResult RetStock)
        {
            bool success = false;
            string error = "";
            List<NegativeStockModel> outlList = new List<NegativeStockModel>();
            // When the system is not online, no stock rule applies; the sale is allowed and Data
            // is null rather than an empty list.
            if (!CommBusiness.systemParam.IsOnline)
            {
                success = true;
                error = "";
                outlList = null;
                return new BusunessResult(success, error, outlList);
            }
            List<string> errorStrList = new List<string>();
            if (RetStock.Success)
            {
                // These casts rely on the two-element object array built by CheckProductStock:
                // messages first, shortage rows second.
                errorStrList = (List<string>)RetStock.ArrayData[0];
                outlList = (List<NegativeStockModel>)RetStock.ArrayData[1];
                //只要有不够库存就弹出提示,不让选反审核清空销售记录,不保存数据
                if (errorStrList.Count > 0)
                {
                    if (CommBusiness.systemParam.OverStockPerSale == "3")
                    {
                        // Blocking mode: success is false and every shortage message is joined,
                        // each followed by CRLF.
                        success = false;
                        foreach (string item in errorStrList)
                        {
                            error = error + item.ToString() + "\r\n";
                        }
                    }
                    else if (CommBusiness.systemParam.OverStockPerSale == "2")
                    {
                        // Warning mode: the messages are returned just as in mode "3", but success
                        // stays true.
                        success = true;
                        foreach (string item in errorStrList)
                        {
                            error = error + item.ToString() + "\r\n";
                        }
                    }
                    else
                    {
                        // Any other setting value ignores shortages, although the shortage rows
                        // are still returned as Data.
                        success = true;
                        error = "";
                    }
                }
                else
                {
                    // No item is short, so the sale is allowed with an empty message.
                    success = true;
                    error = "";
                }
            }
            else
            {
                // A failed stock check does not block the sale; its message is passed on. When
                // CheckProductStock's lookup failed, that message is empty.
                success = true;
                error = RetStock.Message;
            }
            return new BusunessResult(success, error, outlList);
        }

        /// <summary>
        /// 获取当前门店指定商品的库存量
        /// </summary>
        /// <param name="detailListOrg"></param>
        /// <param name="sid"></param>
        /// <returns></returns>
        public BusunessResult CheckProductStock(List<t_sale_detail_Model> detailListOrg, int sid = 0)
        {
            // Compares the quantities in the given sale lines with stock in the current store.
            // Data is always object[] { shortage messages, NegativeStockModel list }. success is
            // true only when the stock lookup succeeds or when no line needs checking.
            object[] returnObject = null;
            bool success = false;
            string error = "";
            string proids = "";
            List<string> errorStrList = new List<string>();
            List<NegativeStockModel> outlList = new List<NegativeStockModel>();
            //商品库存查询列表
            List<QueryStockProductInfo> stockProdList = new List<QueryStockProductInfo>();

            //销售列表
            List<t_sale_detail_Model> DetailSumList = new List<t_sale_detail_Model>();
            t_sale_detail_Model DetailItem = new t_sale_detail_Model();
            //商品资料
            t_bi_product_Model checkProduct = new t_bi_product_Model();

            //套装明细
            List<t_sale_detail_Model> SuitDetailSumList = new List<t_sale_detail_Model>();

            //库存表
            List<t_kc_batch_total_Model> StockList = new List<t_kc_batch_total_Model>();

            //销售数量容器
            decimal saleNums = 0;
            //库存数量容器
            decimal stockNums = 0;

            // Works on a deep copy, so multiplying package quantities and merging lines below
            // never changes the caller's sale lines.
            List<t_sale_detail_Model> detailList = ObjectCopierExtensions.DeepClone(detailListOrg);

            foreach (t_sale_detail_Model item in detailList)
            {

                // Lines with itemtype 4 or 5, and lines whose stockflag is not 1, take no part in
                // the check.
                if (item.ProductInfo.itemtype != 4 && item.ProductInfo.itemtype != 5)
                {
                    if (item.ProductInfo.stockflag == 1)
                    {
                        QueryStockProductInfo p = new QueryStockProductInfo();
                        // An itemtype 6 line is checked against the product named by packageid.
                        // Its qty is converted to base units: 2 packages with packagenum 6 become
                        // qty 12.
                        if (item.ProductInfo.itemtype == 6)
                        {
                            checkProduct = DBBusiness.ProductBusiness.QueryProduct(item.ProductInfo.packageid);
                            if (item.ProductInfo.packagenum.HasValue) item.qty = item.qty * item.ProductInfo.packagenum.Value;
                        }
                        // checkProduct keeps its value across iterations, so the package product
                        // is used only when the current line is itemtype 6. If QueryProduct
                        // returns null, the line's own productid is used instead.
                        if (checkProduct != null && item.ProductInfo.itemtype == 6)
                        {
                            // proids is only tested for being empty below; the stock request
                            // itself is built from stockProdList.
                            proids += "'" + checkProduct.productid + "',";
                        }
                        else
                        {
                            proids += "'" + item.productid + "',";
                        }

                        if (checkProduct != null && item.ProductInfo.itemtype == 6)
                        {
                            p.productid = checkProduct.productid;
                        }
                        else
                        {
                            p.productid = item.productid;
                        }
                        p.colorid = item.colorid;
                        p.sizeid = item.sizeid;
                        p.cscode = item.cscode;
                        p.batchno = item.batchno;

                        // One query entry is added per line, so repeated products produce repeated
                        // entries.
                        stockProdList.Add(p);

                        // Lines with the same productid, colorid and sizeid are merged by adding
                        // qty into a cloned first occurrence. For itemtype 6 the key is the line's
                        // own productid, not packageid.
                        if (DetailSumList.FindAll(c => c.productid == item.productid && c.colorid == item.colorid && c.sizeid == item.sizeid).Count > 0)
                        {
                            DetailSumList.FindAll(c => c.productid == item.productid && c.colorid == item.colorid && c.sizeid == item.sizeid).FirstOrDefault().qty += item.qty;
                        }
                        else
                        {
                            DetailSumList.Add(ObjectCopierExtensions.DeepClone(item));
                        }


                        //如果是套装,商品的数量统计跟通用货号的数量统计区分开来
                        if (SuitDetailSumList.FindAll(c => c.productid == item.productid && c.colorid == item.colorid && c.sizeid == item.sizeid).Count > 0)
                        {
                            // Uses the same merge as DetailSumList. This list drives the
                            // comparison loop below, while DetailSumList supplies the sale totals.
                            SuitDetailSumList.FindAll(c => c.productid == item.productid && c.colorid == item.colorid && c.sizeid == item.sizeid).FirstOrDefault().qty += item.qty;
                        }
                        else
                        {
                            // The clone keeps later qty additions out of both detailList and
                            // DetailSumList.
                            SuitDetailSumList.Add(ObjectCopierExtensions.DeepClone(item));
                        }
                    }
                }
            }

                StockList = new List<t_kc_batch_total_Model>();

                if (proids.Length > 0)
                {
                    // Removes the trailing comma left by the loop.
                    proids = proids.Substring(0, proids.Length - 1);
                }
                else
                {
                    // With nothing to check, the method returns success and two empty lists
                    // without contacting the server.
                    success = true;
                    returnObject = new object[] { errorStrList, outlList };
                    return new BusunessResult(success, error, returnObject);
                }
                // Passing an empty sid makes the lookup use the current store.
                BusunessResult RetStock = QueryBatchStockListBySale(stockProdList, "");

                // If the lookup fails, success stays false and StockList stays empty. The
                // comparison below still runs with stock 0, and CanSaleProduct then treats the
                // failed result as allowed.
                if (RetStock.Success)
                {
                    success = true;
                    StockList = (List<t_kc_batch_total_Model>)RetStock.Data;
                }
            foreach (t_sale_detail_Model DetailItem2 in SuitDetailSumList)
            {
                // Both totals are reset for each merged item, because each branch assigns them
                // from fresh sums.
                saleNums = 0;
                stockNums = 0;
                // Package items are compared in packages. For example, 12 units sold with
                // packagenum 6 gives saleNums 2, and stock of 10 on the packageid gives about
                // 1.67. The item is reported short.
                if (DetailItem2.ProductInfo.itemtype == 6)
                {
                    // With no packagenum, totals are compared without dividing, which also avoids
                    // dividing by zero.
                    if (DetailItem2.ProductInfo.packagenum == null || DetailItem2.ProductInfo.packagenum == 0)
                    {
                        saleNums = DetailSumList.FindAll(c => c.productid == DetailItem2.productid).Sum(c => c.qty);
                        stockNums = StockList.FindAll(c => c.productid == DetailItem2.ProductInfo.packageid).Sum(c => c.qty);
                    }
                    else
                    {
                        saleNums = DetailSumList.FindAll(c => c.productid == DetailItem2.productid).Sum(c => c.qty) / DetailItem2.ProductInfo.packagenum.Value;
                        stockNums = StockList.FindAll(c => c.productid == DetailItem2.ProductInfo.packageid).Sum(c => c.qty) / DetailItem2.ProductInfo.packagenum.Value;
                    }
                }
                else if(CommBusiness.GetColorSizeFlag()=="1" && DetailItem2.ProductInfo.colorsizeflag!=0)
                {
                    // When the global color/size switch is "1" and the product uses color/size,
                    // sale and stock are compared per color and size combination.
                    saleNums = DetailSumList.FindAll(c => c.productid == DetailItem2.productid && c.colorid == DetailItem2.colorid && c.sizeid == DetailItem2.sizeid).Sum(c => c.qty);
                    stockNums = StockList.FindAll(c => c.productid == DetailItem2.productid && c.colorid == DetailItem2.colorid && c.sizeid == DetailItem2.sizeid).Sum(c => c.qty);
                }
                else
                {
                    // Otherwise, quantities are totalled over all colors and sizes of the product.
                    saleNums = DetailSumList.FindAll(c => c.productid == DetailItem2.productid).Sum(c => c.qty);
                    stockNums = StockList.FindAll(c => c.productid == DetailItem2.productid).Sum(c => c.qty);
                }

                // Only a strict excess is a shortage; selling exactly the remaining stock passes.
                if (saleNums > stockNums)
                {
                    // The message holds the product name and the stock left; the matching row also
                    // carries color and size names for display.
                    errorStrList.Add("品名:" + DetailItem2.productname + "  库存仅剩:" + stockNums.ToString());
                    NegativeStockModel stockModel = new NegativeStockModel();
                    stockModel.ProductName = DetailItem2.productname;
                    stockModel.SaleNums = saleNums;
                    stockModel.StoreNums = stockNums;
                    stockModel.colorname = DetailItem2.colorname;
                    stockModel.sizename = DetailItem2.sizename;
                    outlList.Add(stockModel);
                }
            }

            // Both lists are returned even when the stock lookup failed.
            returnObject = new object[] { errorStrList, outlList };

            return new BusunessResult(success, error, returnObject);
        }

        /// <summary>
        /// Asks the server for the stock of one product across stores and returns a sys_store_Model
        /// list. Only productid is sent; sid is not placed in the request.
        /// </summary>
        public BusunessResult QueryStockList(string productid, int sid = 0)
        {
            bool success = false;
            string error = "";
            List<sys_store_Model> retList = new List<sys_store_Model>();
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("productid", productid);
                string url = Constants.SERVER_URL + "/saleproduct/getAllStoreStorage.do";
                string responseJson = ClientSynBusiness.ZMHttpRequest(url, param);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(responseJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(dataObj))
                    {
                        success = true;
                        if (dataObj["data"] != null && !string.IsNullOrWhiteSpace(dataObj["data"].ToString()))
                        {
                            retList = JsonConvert.DeserializeObject<List<sys_store_Model>>(dataObj["data"].ToString());
                        }
                    }
                    else
                    {
                        error = dataObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return new BusunessResult(success, error, retList);
        }


        /// <summary>
        /// 查询盘点主单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="page"></param>
        /// <param name="type"></param>
        /// <param name="zerostock"></param>
        /// <returns></returns>
        public BusunessResult QueryStockCheck(DateTime startTime, DateTime endTime, int page, int type, int zerostock)
        {
            // Fetches stock-check rows for a time range and page, with a fixed page size of 5000.
            // Data is always a summary object whose detailList holds the rows.
            bool success = false;
            string error = "";
            queryStockCheckSummaryInfo sumInfo = null;
            List<queryStockCheckInfo> retList = new List<queryStockCheckInfo>();
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                // Both times are sent in 24-hour year-month-day form with seconds.
                param.Add("starttime", startTime.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("endtime", endTime.ToString("yyyy-MM-dd HH:mm:ss"));
                param.Add("page", page.ToString());
                param.Add("limit", "5000");
                param.Add("type", type.ToString());
                param.Add("zerostock", zerostock.ToString());
                string url = Constants.SERVER_URL + "/sale/newquerystockcheck.do";
                string responseJson = ClientSynBusiness.ZMHttpRequest(url, param);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(responseJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(dataObj))
                    {
                        success = true;
                        if (dataObj["data"] != null && !string.IsNullOrWhiteSpace(dataObj["data"].ToString()))
                        {
                            retList = JsonConvert.DeserializeObject<List<queryStockCheckInfo>>(dataObj["data"].ToString());
                        }
                        // otherdata, when present, fills the summary totals; otherwise an empty
                        // summary is created below.
                        if (dataObj["otherdata"] != null && !string.IsNullOrWhiteSpace(dataObj["otherdata"].ToString()))
                        {
                            sumInfo = JsonConvert.DeserializeObject<queryStockCheckSummaryInfo>(dataObj["otherdata"].ToString());
                        }
                    }
                    else
                    {
                        error = dataObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            // Ensures Data is never null, even after a failure or an exception, so callers can
            // always read detailList.
            if (sumInfo == null)
            {
                sumInfo = new queryStockCheckSummaryInfo();
            }
            sumInfo.detailList = retList;
            return new BusunessResult(success, error, sumInfo);
        }

        /// <summary>
        /// 查询指定或全部商品的本地库存量
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public BusunessResult QueryALLStockList(string productid)
        {
            // Reads stock from the database through ClientSynBusiness.Query rather than a server
            // endpoint. It returns one row per active product and color/size of the current
            // company, with quantities from the current store.
            bool success = false;
            string error = "";
            List<t_kc_batch_total_Model> lst_TotalModel = new List<t_kc_batch_total_Model>();

            string in_productid = "";
            // A blank productid means no filter, so every active product is returned.
            if (!string.IsNullOrWhiteSpace(productid))
            {
                List<string> quotedIds = new List<string>();
                foreach (string id in productid.Split(','))
                {
                    // Each comma-separated id is trimmed, stripped of surrounding quotes, and has
                    // inner quotes doubled. For example, "A1, 'B2'" becomes 'A1','B2', so an id
                    // cannot end the SQL literal early.
                    quotedIds.Add("'" + id.Trim().Trim('\'').Replace("'", "''") + "'");
                }
                in_productid = " and a.productid  in (" + string.Join(",", quotedIds) + ") ";
            }

            // Product rows are left-joined to stock, so products without stock rows still appear
            // with qty 0. Missing color and size become '00', and cscode falls back to the product
            // barcode. WITH (NOLOCK) reads the stock tables without taking shared locks.
            string sql = string.Format(@"SELECT a.productid, isnull(c.colorcode,'00') as colorid, isnull(c.sizecode,'00') as sizeid, isnull(c.cscode,a.barcode) as cscode,SUM (isnull(isnull(b.qty, 0) /1, 0)) qty  
                FROM t_bi_product a LEFT JOIN t_kc_batch_total b with(nolock) ON a.spid = b.spid and a.productid=b.productid AND b.sid = {0}  
                left join t_bi_product_colorsize_list c with(nolock) on a.spid = c.spid  AND a.productid = c.productid  AND b.colorid = c.colorcode  AND b.sizeid = c.sizecode
                        WHERE a.spid = {1}  AND a.status = 1 " + in_productid + "  GROUP BY a.productid,c.colorcode,c.sizecode,c.cscode,a.barcode order by productid", CommBusiness.GetSID(), CommBusiness.GetSPID());
            try
            {
                string responseJson = ClientSynBusiness.Query(sql, 0, 0);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(responseJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(dataObj))
                    {
                        success = true;
                        if (dataObj["data"] != null && !string.IsNullOrWhiteSpace(dataObj["data"].ToString()))
                        {
                            lst_TotalModel = JsonConvert.DeserializeObject<List<t_kc_batch_total_Model>>(dataObj["data"].ToString());
                        }
                    }
                    else
                    {
                        error = dataObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return new BusunessResult(success, error, lst_TotalModel);
        }

        /// <summary>
        /// 查询指定或全部商品的本地库存量
        /// </summary>
        /// <param name="arrProdInfo"></param>
        /// <param name="sid"></param>
        /// <returns></returns>
        public BusunessResult QueryBatchStockListBySale(List<QueryStockProductInfo> arrProdInfo, string sid = "")
        {
            // Posts the requested product, color, size and batch combinations as JSON and returns
            // stock rows for the given store. CheckProductStock uses it for its comparison.
            bool success = false;
            string error = "";
            List<t_kc_batch_total_Model> lst_TotalModel = new List<t_kc_batch_total_Model>();
            
            // An empty or blank sid falls back to the current store id.
            if (string.IsNullOrWhiteSpace(sid))
            {
                sid = CommBusiness.GetSID().ToString();
            }
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                string prolist = JsonConvert.SerializeObject(arrProdInfo);
                param.Add("prolist", prolist);
                param.Add("querysid", sid);
                // Cloud versions 2 and 4 request version "2"; versions 0, 1, 3 and any other value
                // request version "1".
                switch (CommBusiness.GetCloudVersion())
                {
                    case 0:
                        param.Add("version", "1");
                        break;
                    case 1:
                        param.Add("version", "1");
                        break;
                    case 2:
                        param.Add("version", "2");
                        break;
                    case 3:
                        param.Add("version", "1");
                        break;
                    case 4:
                        param.Add("version", "2");
                        break;
                    default:
                        param.Add("version", "1");
                        break;
                }
                
                string url = Constants.SERVER_URL + "/saleproduct/proLoseStorage";
                // Unlike the calls without a third argument, this request and QueryBatchStockList
                // pass 8 to ZMHttpRequest.
                string responseJson = ClientSynBusiness.ZMHttpRequest(url, param, 8);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(responseJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(dataObj))
                    {
                        success = true;
                        if (dataObj["data"] != null && !string.IsNullOrWhiteSpace(dataObj["data"].ToString()))
                        {
                            lst_TotalModel = JsonConvert.DeserializeObject<List<t_kc_batch_total_Model>>(dataObj["data"].ToString());
                        }
                    }
                    else
                    {
                        error = dataObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return new BusunessResult(success, error, lst_TotalModel);
        }

        /// <summary>
        /// 查询指定或全部商品的本地库存量
        /// </summary>
        /// <param name="productid"></param>
        /// <param name="sid"></param>
        /// <returns></returns>
        public BusunessResult QueryBatchStockList(string productid, string sid = "")
        {
            // Sends productid unchanged as proids for the given store, defaulting to the current
            // one. It returns stock rows in the same model as QueryBatchStockListBySale.
            bool success = false;
            string error = "";
            List<t_kc_batch_total_Model> lst_TotalModel = new List<t_kc_batch_total_Model>();
            
            if (string.IsNullOrWhiteSpace(sid))
            {
                sid = CommBusiness.GetSID().ToString();
            }
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();

                param.Add("proids", productid);
                param.Add("querysid", sid);
                
                string url = Constants.SERVER_URL + "/saleproduct/getProStorage.do";
                string responseJson = ClientSynBusiness.ZMHttpRequest(url, param, 8);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(responseJson, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(dataObj))
                    {
                        success = true;
                        if (dataObj["data"] != null && !string.IsNullOrWhiteSpace(dataObj["data"].ToString()))
                        {
                            lst_TotalModel = JsonConvert.DeserializeObject<List<t_kc_batch_total_Model>>(dataObj["data"].ToString());
                        }
                    }
                    else
                    {
                        error = dataObj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            return new BusunessResult(success, error, lst_TotalModel);
        }


        /// <summary>
        /// 获取服务端库存
        /// </summary>
        /// <param name="productid"></param>
        /// <returns></returns>
        public BusunessResult GetServerItemStock(string productid)
        {
            // Reads one product's stock from the server as a single decimal, defaulting to 0.
            bool success = false;
            string error = "";
            decimal retValue = 0;
            try
            {
                Dictionary<string, string> param = new Dictionary<string, string>();
                param.Add("productid", productid);
                string url = Constants.SERVER_URL + "/data/itemstock.do";
                string responseJson = ClientSynBusiness.ZMHttpRequest(url, param);
                if (!string.IsNullOrWhiteSpace(responseJson))
                {
                    JObject dataObj = (JObject)JsonConvert.DeserializeObject(responseJson, ClientSynBusiness.JsonSeriSetting);
                    // Unlike the other queries, a reply reporting failure leaves the error empty,
                    // returning success false, an empty message and 0.
                    if (ClientSynBusiness.isSuccess(dataObj))
                    {
                        success = true;
                        if (dataObj["data"] != null && !string.IsNullOrWhiteSpace(dataObj["data"].ToString()))
                        {
                            // Data that is not a number makes Convert.ToDecimal throw; the catch
                            // below turns that into the error message.
                            retValue = Convert.ToDecimal(dataObj["data"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            return new BusunessResult(success, error, retValue);
        }
    }
}
