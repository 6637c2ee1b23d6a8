/*
 * Sends the store client's bill operations to a remote server and builds receipt-style print lines
 * for those bills. Most methods follow one pattern. They put string parameters into a dictionary
 * and send them through ClientSynBusiness to Constants.SERVER_URL plus a fixed path. They then
 * cast the reply to a JObject, test it with ClientSynBusiness.isSuccess, and return a
 * BusunessResult holding the success flag, the server's retmsg or a caught exception's message,
 * and any parsed data. Saves and the two settlement calls use ZMHttpRequestLoading and add a
 * queryresultid/queryresulttims pair, while lists, audits and deletes use ZMHttpRequest. The
 * Get...PrnInfo methods turn a master and its detail rows into PrnTicketInfo lines sized by
 * CommBusiness.sysPrnParam.PrnWordWidth, reading shared static settings on CommBusiness that
 * several requests also read.
 */
using Models.DBModels;
using Models.PrintModels;
using Newtonsoft.Json.Linq;
using SeviceLayer.DbService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// The class declares no fields, so no state carries from one call to the next; each method
    /// works only from its arguments, the static settings on CommBusiness and the server's reply.
    /// </summary>
    public class ShopBillBusiness : ComBusinessLayer.IBaseBusiness.IShopBillBusiness
    {
        #region 要货申请单
        /// <summary>
        /// 获取要货申请单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="sendsid"></param>
        /// <returns></returns>
        public BusunessResult GetApplyList(DateTime startDate, DateTime endDate, int sendsid)
        {
            // result starts false and msg empty, so an empty or whitespace reply from the server
            // ends as a failure with a blank message and an empty list, with no exception raised.
            bool result = false;
            string msg = "";
            List<t_shop_apply_master_Model> modelList = new List<t_shop_apply_master_Model>();
            try
            {                
                Dictionary<string, string> para = new Dictionary<string, string>();
                // The start is pinned to 00:00:00 and the end to 23:59:59 of their own days, so
                // any time part in startDate or endDate is dropped and both whole days are
                // covered; a start of 14:30 still queries from midnight of that day.
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                para.Add("sendsid", sendsid.ToString());

                string requestUrl = Constants.SERVER_URL + "/db/getApplyList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    // The reply has to be a JSON object; if it parses to an array or a scalar the
                    // cast throws InvalidCastException, which the catch turns into msg while
                    // result is still false.
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        // A missing data token, a JSON null and an empty string all skip
                        // deserialization and leave the empty list created above, so a successful
                        // call can return zero rows. If deserialization itself throws, result is
                        // already true, and the caller receives success together with the
                        // exception text in msg.
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_shop_apply_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        // On a failure reply retmsg is read as the message; if the key is absent
                        // the indexer yields null, ToString throws, and the catch stores that
                        // exception's message instead.
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception raised inside the try ends here; result keeps whatever value it
                // had reached, so an error after the success check still reports success.
                msg = ex.Message;
            }
            // The third argument carries the rows to the caller; on failure it is the empty list
            // from the top of the method.
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存要货申请
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SaveApply(t_shop_apply_master_Model master, List<t_shop_apply_detail_Model> detailList)
        {
            // Saves the request bill. The master's total is recalculated first, the server's copy
            // of the saved master comes back as the result's data, and the save waits on
            // ZMHttpRequestLoading rather than the plain request.
            bool result = false;
            string msg = "";
            // billamt is recomputed from the detail amounts and written into the caller's own
            // master object before the request, so the caller sees the new total even when the
            // save fails. Two lines of 12.50 and 7.50 give 20.00, and an empty list gives 0. This
            // line is outside the try, so a null detailList throws to the caller instead of
            // becoming msg.
            master.billamt = detailList.Sum(c => c.amt);

            // model starts as an empty master so that the result carries a non-null object when
            // the server sends no data or the call fails.
            t_shop_apply_master_Model model = new t_shop_apply_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                // master and detail travel as JSON text inside string parameters. They are
                // serialized without passing JsonSeriSetting, the setting used when reading
                // replies.
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                para.Add("detail", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                // A query result id is fetched from ClientSynBusiness for each call and sent with
                // queryresulttims "10". Every save in this class and both settlement calls send
                // this same pair.
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");

                string requestUrl = Constants.SERVER_URL + "/db/saveApply.do";
                // Saves use ZMHttpRequestLoading, while the list, audit and delete calls use
                // ZMHttpRequest; a new save added here would normally follow the same split.
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // On success the server's data is read back as a master model, and the
                            // caller receives it in place of the object it sent, including any
                            // fields the server filled in.
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_shop_apply_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        // The failure message comes from the server's retmsg; model stays the
                        // empty master created above.
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            // Unlike the audit and delete calls, the result carries a model object even on
            // failure, so callers must check the flag before trusting its fields.
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 要货申请审核
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public BusunessResult AuditApply(int id)
        {
            // Audit calls return a BusunessResult without data; only the flag and the message are
            // meaningful.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                // The id is sent as its decimal text under the key id. The other audit calls in
                // this class take a string and send it under billid.
                para.Add("id", id.ToString());
                string requestUrl = Constants.SERVER_URL + "/db/auditApply.do";
                // Audits use the plain request without the query result id pair that the saves
                // add.
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        // Success needs only isSuccess on the reply; any data the server returns
                        // is ignored.
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // A thrown exception leaves result false, since the only place result becomes true
                // is after the success check.
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 获取页面元素长度
        /// </summary>
        /// <param name="iPageWidth"></param>
        /// <param name="iFontSizeNo"></param>
        /// <param name="bPreviewFlag"></param>
        /// <returns></returns>
        internal static int GetItemLen(int iPageWidth, int iFontSizeNo, bool bPreviewFlag)
        {
            // The starting value 6 is replaced on every path below, so it never reaches the
            // caller.
            int iItemLen = 6;

            // Preview and driver printing both scale the page width by 8/iFontSizeNo with integer
            // division. A 32-column page at font 12 gives 256/12 = 21, and at font 16 gives 16. A
            // font number of 0 on either path throws DivideByZeroException, because nothing here
            // guards it.
            if (bPreviewFlag)
            {
                iItemLen = iPageWidth * 8 / iFontSizeNo;
            }
            else if (CommBusiness.sysPrnParam.PrnPortType == "驱动打印" && CommBusiness.sysPrnParam.PrnDrvByUSB != "1") //驱动打印
            {
                // This branch is reached when the port type equals the driver-printing value and
                // PrnDrvByUSB is anything but "1". A driver printer flagged with "1" drops to the
                // column-count branch below.
                iItemLen = iPageWidth * 8 / iFontSizeNo;
            }
            else
            {
                // Other printers are counted in character columns. Fonts up to 15 keep the full
                // width, and larger fonts get half of it, so a width of 33 halves to 16 by integer
                // division.
                if (iFontSizeNo <= 15)
                {
                    iItemLen = iPageWidth;
                }
                else
                {
                    // Integer division drops the remainder, so odd widths lose one column when
                    // halved.
                    iItemLen = iPageWidth / 2;
                }
            }
            // The print builders call this with font 12 and preview false, then subtract 2 for
            // their centred titles. With 32 columns that leaves 30 on a column printer and 19
            // under driver printing.
            return iItemLen;
        }
        /// <summary>
        /// This first overload lists transfer masters for sendsid. It takes the same day-bounded
        /// date range as the request list, and receiveFlag chooses the single status value sent.
        /// </summary>
        public BusunessResult GetAllotList(DateTime startDate, DateTime endDate, int sendsid, Boolean receiveFlag = false)
        {
            bool result = false;
            string msg = "";
            List<t_shop_allot_master_Model> modelList = new List<t_shop_allot_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                para.Add("sendsid", sendsid.ToString());
                // receiveFlag true sends status "0" and false sends "1"; there is no value that
                // asks for both, so a caller wanting both states needs two calls.
                para.Add("status", receiveFlag ? "0" : "1");
                string requestUrl = Constants.SERVER_URL + "/db/getAllotList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The rows are read into t_shop_allot_master_Model; the second
                            // GetAllotList overload further down reads the same type from a
                            // different path.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_shop_allot_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 收货
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult ReceiveAllot(t_shop_allot_master_Model master, List<t_shop_allot_detail_Model> detailList)
        {
            // Posts the edited master and details to receive.do. Unlike the saves it uses
            // ZMHttpRequest, sends no query result id pair and discards any data in the reply.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                // Both objects are serialized as they stand; nothing here recomputes totals the
                // way SaveApply recomputes billamt.
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                para.Add("detail", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));
                // The path sits under /db, next to the request-bill endpoints, and not under
                // /chain/allocation, where the transfer saves, audits and deletes go.
                string requestUrl = Constants.SERVER_URL + "/db/receive.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            // Only the flag and the message return to the caller; a caller that needs the received
            // bill's new state must fetch it again through GetAllotList.
            return new BusunessResult(result, msg);

        }
        #endregion

        #region 要货智能申单
        /// <summary>
        /// 按最大最小库存智能申单
        /// </summary>
        /// <returns></returns>
        public BusunessResult GenApplyByMaxMinStock(string sid, string typeid, string supid, string datatype)
        {
            // Asks the server to generate request lines and builds detail rows from the reply
            // field by field, instead of deserializing the reply straight into the model.
            bool result = false;
            string msg = "";
            List<t_shop_apply_detail_Model> modelList = new List<t_shop_apply_detail_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                // spid comes from CommBusiness, not from the arguments. sid, typeid, supid and
                // datatype are passed through unchanged, nulls included.
                para.Add("spid", CommBusiness.GetSPID().ToString());
                para.Add("sid", sid);
                // opertype "1" marks this request on genApply.do; GetSaleRepleProduct posts to the
                // same path with "2" and a different set of keys.
                para.Add("opertype", "1");
                para.Add("typeid", typeid);
                para.Add("supid", supid);
                para.Add("datatype", datatype);

                Dictionary<string, string> para2 = new Dictionary<string, string>();
                // The whole parameter set is serialized into one JSON string and sent under the
                // single key data, so the server receives text such as {"spid":"..","sid":".."}
                // rather than separate form fields.
                para2.Add("data", Newtonsoft.Json.JsonConvert.SerializeObject(para));

                string requestUrl = Constants.SERVER_URL + "/db/genApply.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para2);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The cast requires data to be a JSON array. An object here throws
                            // InvalidCastException after result was set true, so the caller sees
                            // success, the exception text and an empty list.
                            JArray trlist = (JArray)resultJson["data"];
                            foreach (var item in trlist)
                            {
                                // Each row takes sid and spid from CommBusiness rather than the
                                // sid argument, and renames fields: barcode to productcode, name
                                // to productname, sellprice to price and appqty to qty, with size
                                // and unit copied across. Missing or blank values become "" or 0.
                                // Convert.ToDecimal reads with the current culture; a non-numeric
                                // value throws and leaves the rows added so far in modelList,
                                // while result stays true.
                                modelList.Add(new t_shop_apply_detail_Model()
                                {
                                    sid = CommBusiness.GetSID(),
                                    spid = CommBusiness.GetSPID(),                                    
                                    productid = item["productid"] == null ? "" : item["productid"].ToString(),
                                    productcode = item["barcode"] == null ? "" : item["barcode"].ToString(),
                                    productname = item["name"] == null ? "" : item["name"].ToString(),
                                    productsize = item["size"] == null ? "" : item["size"].ToString(),
                                    productunit = item["unit"] == null ? "" : item["unit"].ToString(),
                                    price = item["sellprice"] == null || string.IsNullOrWhiteSpace(item["sellprice"].ToString()) ? 0 : Convert.ToDecimal(item["sellprice"].ToString()),
                                    qty = item["appqty"] == null || string.IsNullOrWhiteSpace(item["appqty"].ToString()) ? 0 : Convert.ToDecimal(item["appqty"].ToString())
                                });
                            }
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception partway through the loop leaves the rows built before it in
                // modelList, so the caller can receive a partial list along with a message.
                msg = ex.Message;
            }
            // The list is returned whether or not the call failed; on a server failure it is
            // empty.
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 智能补货
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="stockInDays"></param>
        /// <param name="calcType"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        public BusunessResult GetSaleRepleProduct(string sid, DateTime beginTime, DateTime endTime, string stockInDays, string calcType, int top)
        {
            // Requests sales-based replenishment rows, then keeps the top rows by sales quantity
            // on the client.
            bool result = false;
            string msg = "";
            List<RepleBySaleModel> modelList = new List<RepleBySaleModel>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("spid", CommBusiness.GetSPID().ToString());
                para.Add("sid", sid);
                // opertype "2" marks this request on genApply.do. The top argument is not sent;
                // the cut is made below.
                para.Add("opertype", "2");
                // dts and dte use the same whole-day bounds as the list calls, under different key
                // names.
                para.Add("dts", beginTime.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("dte", endTime.ToString("yyyy-MM-dd 23:59:59"));
                // stockInDays and calcType are strings passed straight through as cgdays and
                // datatype2; nothing here checks that they are numeric.
                para.Add("cgdays", stockInDays);
                para.Add("datatype2", calcType);
                Dictionary<string, string> para2 = new Dictionary<string, string>();
                para2.Add("data", Newtonsoft.Json.JsonConvert.SerializeObject(para));
                string requestUrl = Constants.SERVER_URL + "/db/genApply.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para2);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // Unlike most list calls in this class, this deserialization passes
                            // JsonSeriSetting, so that setting's converters and null handling
                            // apply to these rows.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<RepleBySaleModel>>(resultJson["data"].ToString(), ClientSynBusiness.JsonSeriSetting);
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // If an exception is caught, modelList may still hold rows from a deserialization
                // that completed, and the top cut below still runs on them.
                msg = ex.Message;
            }

            //客户端算TOP
            List<RepleBySaleModel> modelList2 = new List<RepleBySaleModel>();
            // The returned list is filled only when top is positive and rows arrived. With top 0
            // or negative the caller gets an empty list, even when result is true and the server
            // sent data.
            if (top > 0 && modelList.Count() > 0)
            {
                // Rows are ordered by saleqty, highest first, and cut to top. saleqty 5, 9, 2, 7
                // with top 3 gives 9, 7, 5. OrderByDescending is stable, so tied rows keep the
                // server's order, and a top larger than the row count returns every row.
                modelList2 = modelList.OrderByDescending(c => c.saleqty).Take(top).ToList();
            }
            // modelList itself is never returned; only the ordered, cut copy goes back.
            return new BusunessResult(result, msg, modelList2);
        }
        #endregion

        #region 库存调整预盘
        /// <summary>
        /// 获取库存预盘单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="createid"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public BusunessResult GetKCPreCheckList(DateTime startDate, DateTime endDate, string createid, int status)
        {
            // Lists pre-check masters in the whole-day date range, with optional creator and
            // status filters.
            bool result = false;
            string msg = "";
            List<t_kc_precheck_master_Model> modelList = new List<t_kc_precheck_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                // A createid of "0" is sent as an empty string; any other value, null included, is
                // passed as it stands.
                para.Add("createid", createid == "0" ? "" : createid);
                // A status of -1 puts a null value into the dictionary rather than leaving the key
                // out. Any other number, including other negatives, is sent as its text.
                para.Add("status", status == -1 ? null : status.ToString());
                // The pre-check calls use paths under /Preinventory, with a capital P, unlike the
                // lower-case prefixes of the other groups.
                string requestUrl = Constants.SERVER_URL + "/Preinventory/getPreInventoryList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The rows are read without JsonSeriSetting, so only Json.NET's
                            // defaults apply to them.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_kc_precheck_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存库存预盘
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SaveKCPreCheck(t_kc_precheck_master_Model master, List<t_kc_precheck_detail_Model> detailList)
        {
            // Saves a pre-check bill the same way SaveApply saves a request, except that no total
            // is recomputed before sending.
            bool result = false;
            string msg = "";
            t_kc_precheck_master_Model model = new t_kc_precheck_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                // The master is sent as the caller passed it, so any totals on it must already be
                // filled in by the caller.
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                para.Add("detail", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                // The query result id pair is added as in the other saves.
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                // The pre-check save posts to savePreInventory.do through the loading request.
                string requestUrl = Constants.SERVER_URL + "/Preinventory/savePreInventory.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The saved master from the server replaces the empty one created
                            // above.
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_kc_precheck_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 库存预盘审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditKCPreCheck(string billid)
        {
            // Audits a pre-check bill by id.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                // billid is sent unchanged under billid; an empty or null id is not checked here.
                para.Add("billid", billid);
                // Audit is auditPreInventory.do, paired with delPreInventory.do for deletion
                // below.
                string requestUrl = Constants.SERVER_URL + "/Preinventory/auditPreInventory.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除库存预盘
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeleteKCPreCheck(string billid)
        {
            // Deletion reports only success or the server's retmsg; nothing local is touched.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // The delete path sits under the same /Preinventory prefix as the list, save and
                // audit.
                string requestUrl = Constants.SERVER_URL + "/Preinventory/delPreInventory.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        #endregion

        #region 库存调整
        /// <summary>
        /// 获取库存调整单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="createid"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public BusunessResult GetKCModifyList(DateTime startDate, DateTime endDate, string createid, int status)
        {
            // Lists stock-modify masters with the same filter rules as the pre-check list: "0"
            // creator becomes empty, and status -1 becomes a null value.
            bool result = false;
            string msg = "";
            List<t_kc_modify_master_Model> modelList = new List<t_kc_modify_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                // The createid mapping matches GetKCPreCheckList, so callers use "0" for no
                // creator in both.
                para.Add("createid", createid == "0" ? "" : createid);
                // As in the other lists, -1 yields a null value under status, not an absent key.
                para.Add("status", status == -1 ? null : status.ToString());
                // Posts to /frm/getStockAdjustList.do. GetKCAdjustList reads the same master type
                // from /inventory/adjustment instead.
                string requestUrl = Constants.SERVER_URL + "/frm/getStockAdjustList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_kc_modify_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存库存调整
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SaveKCModify(t_kc_modify_master_Model master, List<t_kc_modify_detail_Model> detailList)
        {
            // Saves a stock-modify bill through the loading request and returns the server's saved
            // master.
            bool result = false;
            string msg = "";
            t_kc_modify_master_Model model = new t_kc_modify_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                para.Add("detail", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                // This save goes to /frm/saveStockAdjust.do, while SaveKCAdjust sends the same
                // model types to /inventory/adjustment/add.do.
                string requestUrl = Constants.SERVER_URL + "/frm/saveStockAdjust.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_kc_modify_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 库存调整审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditKCModify(string billid)
        {
            // Audits a stock-modify bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // The audit path here is signStockAdjust.do, a sign call, under /frm.
                string requestUrl = Constants.SERVER_URL + "/frm/signStockAdjust.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除库存调整
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeleteKCModify(string billid)
        {
            // Deletes a stock-modify bill by id.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Deletion uses /frm/delStockAdjust.do, paired with the save and audit paths
                // above.
                string requestUrl = Constants.SERVER_URL + "/frm/delStockAdjust.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 获取库存盘点计划单
        /// </summary>
        /// <returns></returns>
        public BusunessResult GetKCCheckPlanList()
        {
            // Reads open check plans for the current store. This is the only method in the class
            // that sends SQL text through ClientSynBusiness.Query instead of calling a named
            // endpoint.
            bool result = false;
            string msg = "";
            List<t_kc_check_plan_Model> modelList = new List<t_kc_check_plan_Model>();
            try
            {
                // spid and the current SID are formatted straight into the statement. with(nolock)
                // is a SQL Server table hint that reads without taking shared locks, and status =
                // 0 limits the rows.
                string sql = string.Format("select * From t_kc_check_plan with(nolock) where spid = {0} and bsid = {1} and status = 0 ", CommBusiness.GetSPID(), CommBusiness.GetSID());
                // The two zero arguments are passed to Query as they stand.
                string requestResult = ClientSynBusiness.Query(sql, 0, 0);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The reply is read with the same success and data envelope as the
                            // HTTP calls, so this method only yields rows when Query returns that
                            // same JSON shape.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_kc_check_plan_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            // As with the lists, the rows are empty on failure or when data is blank.
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 删除要货申请单
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeleteApply(string billid)
        {
            // Deletes a request bill by its string id.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // This delete goes through /frm/delApply.do, while the other request-bill calls
                // use paths under /db.
                string requestUrl = Constants.SERVER_URL + "/frm/delApply.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        #endregion

        #region 采购入库
        /// <summary>
        /// 标签打印正式单列表
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public BusunessResult LabelGetStockInBillList(DateTime startDate, DateTime endDate, string billno)
        {
            // Lists stock-in masters for label printing, filtered by bill number within the
            // whole-day date range.
            bool result = false;
            string msg = "";
            List<t_cg_stockin_master_Model> modelList = new List<t_cg_stockin_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                // Only billno is added as a filter. GetStockInList posts to the same findList.do
                // with createid and status instead, so the two calls differ only in the keys they
                // send.
                para.Add("billno", billno);
                // Both stock-in lists share this path and the t_cg_stockin_master_Model rows it
                // returns.
                string requestUrl = Constants.SERVER_URL + "/purchase/stockin/findList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_cg_stockin_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 获取采购入库单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="createid"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public BusunessResult GetStockInList(DateTime startDate, DateTime endDate, string createid, int status)
        {
            // Lists stock-in masters with the usual creator and status filters.
            bool result = false;
            string msg = "";
            List<t_cg_stockin_master_Model> modelList = new List<t_cg_stockin_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                para.Add("createid", createid == "0" ? "" : createid);
                // status -1 sends a null value, and "0" as createid sends an empty string, as in
                // the other lists.
                para.Add("status", status == -1 ? null : status.ToString());
                // The path is the one LabelGetStockInBillList uses, without the billno key.
                string requestUrl = Constants.SERVER_URL + "/purchase/stockin/findList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_cg_stockin_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存采购入库
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SaveStockIn(t_cg_stockin_master_Model master, List<t_cg_stockin_detail_Model> detailList)
        {
            // Saves a stock-in bill through the loading request and returns the server's saved
            // master.
            bool result = false;
            string msg = "";
            t_cg_stockin_master_Model model = new t_cg_stockin_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                para.Add("detail", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                // The save path is /purchase/stockin/add.do.
                string requestUrl = Constants.SERVER_URL + "/purchase/stockin/add.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The returned master replaces the empty one; on failure the caller
                            // gets that empty instance.
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_cg_stockin_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 采购入库审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditStockIn(string billid)
        {
            // Audits a stock-in bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // The audit here posts to adjust.do under /purchase/stockin.
                string requestUrl = Constants.SERVER_URL + "/purchase/stockin/adjust.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除采购入库
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeleteStockIn(string billid)
        {
            // Deletes a stock-in bill by id.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Deletion posts to del.do under the same prefix.
                string requestUrl = Constants.SERVER_URL + "/purchase/stockin/del.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        #endregion

        #region 库存变更
        /// <summary>
        /// 获取库存变更列表
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="createid"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public BusunessResult GetKCAdjustList(DateTime startDate, DateTime endDate, string createid, int status)
        {
            // Lists stock-change masters. It reuses t_kc_modify_master_Model, the type
            // GetKCModifyList returns, but reads from /inventory/adjustment.
            bool result = false;
            string msg = "";
            List<t_kc_modify_master_Model> modelList = new List<t_kc_modify_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                para.Add("createid", createid == "0" ? "" : createid);
                para.Add("status", status == -1 ? null : status.ToString());
                // Same date, creator and status rules as the other lists, posted to getList.do.
                string requestUrl = Constants.SERVER_URL + "/inventory/adjustment/getList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The rows are read into the modify master type, so callers can treat
                            // both lists alike.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_kc_modify_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存库存调整
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SaveKCAdjust(t_kc_modify_master_Model master, List<t_kc_modify_detail_Model> detailList)
        {
            // Shares its model types and parameter keys with SaveKCModify; only the path differs.
            bool result = false;
            string msg = "";
            t_kc_modify_master_Model model = new t_kc_modify_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                para.Add("detail", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                // The stock-change save posts to /inventory/adjustment/add.do.
                string requestUrl = Constants.SERVER_URL + "/inventory/adjustment/add.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_kc_modify_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 库存调整审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditKCAdjust(string billid)
        {
            // Audits a stock-change bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Audit is sign.do under /inventory/adjustment.
                string requestUrl = Constants.SERVER_URL + "/inventory/adjustment/sign.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除库存调整
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeleteKCAdjust(string billid)
        {
            // Deletes a stock-change bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Deletion is del.do under the same prefix.
                string requestUrl = Constants.SERVER_URL + "/inventory/adjustment/del.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        #endregion

        #region 调拨出货单
        /// <summary>
        /// 保存调拨单
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SaveShopAllot(t_shop_allot_master_Model master, List<t_shop_allot_detail_Model> detailList)
        {
            // Saves a transfer bill and returns the server's saved master.
            bool result = false;
            string msg = "";
            t_shop_allot_master_Model model = new t_shop_allot_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                // Transfer details go under the key orders, not detail as in the request,
                // stock-in, pre-check and stock-change saves. SaveMP, SavePFSell and
                // SavePFSellReturn use orders too.
                para.Add("orders", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                // Transfers are saved under /chain/allocation, the prefix shared by the transfer
                // audit, delete and second list below.
                string requestUrl = Constants.SERVER_URL + "/chain/allocation/add.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The saved master from the server becomes the result's data.
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_shop_allot_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 调拨单审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditShopAllot(string billid)
        {
            // Audits a transfer bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Transfer audit posts to toExamine.do, the same endpoint name the PF sell audit
                // uses under /pfSale.
                string requestUrl = Constants.SERVER_URL + "/chain/allocation/toExamine.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除调拨单
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeleteShopAllot(string billid)
        {
            // Deletes a transfer bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Deletion posts to del.do under /chain/allocation.
                string requestUrl = Constants.SERVER_URL + "/chain/allocation/del.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }

        /// <summary>
        /// Picks a transfer price for one product from the store's distprice setting, then scales
        /// it by distpricerate when that rate is in range. A null product returns 0 before any
        /// settings are read.
        /// </summary>
        public decimal GetAllotPrice(t_bi_product_Model product)
        {
            decimal value = 0;
            // value stays 0 whenever the selected price is missing, so the caller cannot tell a
            // missing price from a zero price.
            if (product == null)
            {
                return value;
            }

            // Both settings are read from CommBusiness.systemParam.StoreInfo on each call, so a
            // change there applies to the next price computed.
            int distprice = CommBusiness.systemParam.StoreInfo.distprice;
            decimal distpricerate = CommBusiness.systemParam.StoreInfo.distpricerate;
            // Case 1 and the default both use inprice, cases 5 and 6 both use psprice, case 3 uses
            // mprice1 and case 4 uses pfprice1. A null nullable price becomes 0. A distprice of 7
            // falls to the default, so an inprice of 4.20 gives 4.20 before the rate.
            switch (distprice)
            {
                case 1:
                    value = product.inprice == null ? 0 : product.inprice.Value;
                    break;
                // Case 2 copies sellprice without .Value. If the check does not pass, value keeps
                // its starting 0.
                case 2:
                    if (product.sellprice != null)
                    {
                        value = product.sellprice;
                    }
                    break;
                // mprice1 and pfprice1 are the first of their price families; no other index is
                // read here.
                case 3:
                    value = product.mprice1 == null ? 0 : product.mprice1.Value;
                    break;
                case 4:
                    value = product.pfprice1 == null ? 0 : product.pfprice1.Value;
                    break;
                // Cases 5 and 6 read the same field, so switching a store between them does not
                // change the price.
                case 5:
                    value = product.psprice == null ? 0 : product.psprice.Value;
                    break;
                case 6:
                    value = product.psprice == null ? 0 : product.psprice.Value;
                    break;
                // Any distprice outside 1 to 6, including 0 and negatives, ends here.
                default:
                    //配送默认使用进价
                    value = product.inprice == null ? 0 : product.inprice.Value;
                    break;
            }
            // The rate is applied only when it is strictly between 0 and 100. Zero, negative
            // values, 100 and anything above leave the selected price unchanged. The price is
            // scaled by distpricerate as a percentage, so 10.00 with rate 80 gives 8.00 before
            // rounding.
            if (distpricerate > 0 && distpricerate < 100)
            {
                // Math.Round on a decimal rounds half to even, so 0.125 becomes 0.12 and 1.25 at
                // rate 50 = 0.625 becomes 0.62. Switching to away-from-zero rounding would raise these
                // by one cent.
                value = Math.Round(value * distpricerate / 100, 2);
            }
            // A selected price of 0 stays 0 whatever the rate.
            return value;
        }
        /// <summary>
        /// 获取调拨单,只能收货方的门店调用
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="insid"></param>
        /// <param name="outsid"></param>
        /// <param name="status"></param>
        /// <param name="signstatus"></param>
        /// <returns></returns>
        public BusunessResult GetAllotList(string billno, DateTime startDate, DateTime endDate, int insid, int outsid, int status, int signstatus)
        {
            // This second overload lists transfers by bill number, date range, in and out store, a
            // combined status code and a sign status.
            bool result = false;
            string msg = "";
            List<t_shop_allot_master_Model> modelList = new List<t_shop_allot_master_Model>();
            try
            {
                // With status 0 or below, both instatus and outstatus stay empty strings.
                string instatus = "";
                string outstatus = "";
                if (status > 0)
                {
                    // Statuses 1 to 3 fill only instatus and 4 to 6 only outstatus, mapping 1→"0",
                    // 2→"2", 3→"1" and 4→"0", 5→"2", 6→"1". So 2 and 3 are not in numeric order,
                    // and a value above 6 matches no case and leaves both filters empty.
                    switch (status)
                    {
                        case 1: instatus = "0"; break;
                        case 2: instatus = "2"; break;
                        case 3: instatus = "1"; break;
                        case 4: outstatus = "0"; break;
                        case 5: outstatus = "2"; break;
                        case 6: outstatus = "1"; break;
                    }
                }

                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billno", billno);
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                // A store id of 0 is sent as an empty string for insid here and for outsid below;
                // any other id is sent as its text.
                para.Add("insid", insid == 0 ? "" : insid.ToString());
                para.Add("instatus", instatus);
                para.Add("outsid", outsid == 0 ? "" : outsid.ToString());
                para.Add("outstatus", outstatus);
                // signstatus is sent only when zero or above, so -1 or any other negative goes out
                // as an empty status.
                para.Add("status", signstatus >= 0 ? signstatus.ToString() : "");
                // The reply is read into transfer masters, the same type as the first overload,
                // from findList.do under /chain/allocation.
                string requestUrl = Constants.SERVER_URL + "/chain/allocation/findList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_shop_allot_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 按要货申单转调拨
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="applysid"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public BusunessResult GetAllotDetailByApply(string billno, DateTime startDate, DateTime endDate, int applysid, int status)
        {
            // Although it sits with the transfer calls, it returns request masters read from
            // getOrderBill.do.
            bool result = false;
            string msg = "";
            List<t_shop_apply_master_Model> modelList = new List<t_shop_apply_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                // An applysid of 0 is sent as an empty string.
                para.Add("applysid", applysid == 0 ? "" : applysid.ToString());
                // status is always sent as dhflag, with no -1 case, so -1 goes out as "-1".
                para.Add("dhflag", status.ToString());
                para.Add("billno", billno);
                // The path is under /chain/allocation, though the rows are
                // t_shop_apply_master_Model.
                string requestUrl = Constants.SERVER_URL + "/chain/allocation/getOrderBill.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // Rows arrive as request masters; their details are not part of this
                            // reply.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_shop_apply_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        #endregion

        #region 新调价单
        /// <summary>
        /// 获取调价单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="createid"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public BusunessResult GetMPList(DateTime startDate, DateTime endDate, string createid, int status)
        {
            // Lists price-change masters with the usual date, creator and status filters.
            bool result = false;
            string msg = "";
            List<t_mp_master_Model> modelList = new List<t_mp_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                para.Add("createid", createid == "0" ? "" : createid);
                // The status filter travels under the key singflag, spelled as here; -1 sends a
                // null value as in the other lists.
                para.Add("singflag", status == -1 ? null : status.ToString());
                // The price-change calls use paths under /mp.
                string requestUrl = Constants.SERVER_URL + "/mp/findList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_mp_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存调价单
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SaveMP(t_mp_master_Model master, List<t_mp_detail_Model> detailList)
        {
            // Saves a price-change bill and returns the server's saved master.
            bool result = false;
            string msg = "";
            t_mp_master_Model model = new t_mp_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                // Details go under orders, as in the transfer save.
                para.Add("orders", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                // The save posts to saveMPMasterInfo.do through the loading request.
                string requestUrl = Constants.SERVER_URL + "/mp/saveMPMasterInfo.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_mp_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 调价单审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditMP(string billid)
        {
            // Audits a price-change bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // The audit posts to signMPMasterInfo.do.
                string requestUrl = Constants.SERVER_URL + "/mp/signMPMasterInfo.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除调价单
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeleteMP(string billid)
        {
            // Deletes a price-change bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Deletion posts to delMPMasterInfo.do.
                string requestUrl = Constants.SERVER_URL + "/mp/delMPMasterInfo.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        #endregion

        #region 批发销售
        /// <summary>
        /// Lists PF sell masters. No billtype is sent here, whereas GetPFSellReturnList posts to
        /// the same findList.do with billtype "2".
        /// </summary>
        public BusunessResult GetPFSellList(DateTime startDate, DateTime endDate, string createid, int status, string senderid)
        {
            bool result = false;
            string msg = "";
            List<t_pf_sell_master_Model> modelList = new List<t_pf_sell_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                para.Add("createid", createid == "0" ? "" : createid);
                // status -1 sends a null value, as in the other lists.
                para.Add("status", status == -1 ? null : status.ToString());
                // senderid is passed unchanged, without the "0"-to-empty mapping that createid
                // gets.
                para.Add("senderid", senderid);
                // The PF calls use paths under /pfSale.
                string requestUrl = Constants.SERVER_URL + "/pfSale/findList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_pf_sell_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存批发销售单
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SavePFSell(t_pf_sell_master_Model master, List<t_pf_sell_detail_Model> detailList)
        {
            // Saves a PF sell bill and returns the server's saved master.
            bool result = false;
            string msg = "";
            t_pf_sell_master_Model model = new t_pf_sell_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                // Details go under orders. SavePFSellReturn sends the same keys plus billtype "2".
                para.Add("orders", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));                
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                string requestUrl = Constants.SERVER_URL + "/pfSale/add.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_pf_sell_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 批发销售审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditPFSell(string billid)
        {
            // Audits a PF sell bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // AuditPFSellReturn posts the same key to the same toExamine.do, so the two audit
                // requests are identical.
                string requestUrl = Constants.SERVER_URL + "/pfSale/toExamine.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除批发销售
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeletePFSell(string billid)
        {
            // Deletes a PF sell bill.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // DeletePFSellReturn posts to this same delete.do with the same key.
                string requestUrl = Constants.SERVER_URL + "/pfSale/delete.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 获取批发销售的订单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="custid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public BusunessResult GetPFOrderList(DateTime startDate, DateTime endDate, string custid, string code)
        {
            // Lists PF orders in the whole-day date range, optionally narrowed by customer and a
            // search condition.
            bool result = false;
            string msg = "";
            List<t_pf_order_master_Model> modelList = new List<t_pf_order_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                // A custid of "0" is sent as an empty string.
                para.Add("custid", custid == "0" ? "" : custid);
                // The code argument travels under the key cond.
                para.Add("cond", code);

                // Orders come from findOrderList.do. GetSelectPFSellList sends the same keys to
                // findSellList.do.
                string requestUrl = Constants.SERVER_URL + "/pfSale/findOrderList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_pf_order_master_Model>>(resultJson["data"].ToString());
                        }
                    
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        #endregion

        /// <summary>
        /// 打印要货申请单
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillShopApplyPrnInfo(t_shop_apply_master_Model info, List<t_shop_apply_detail_Model> list)
        {
            // Returns null rather than an empty list when either argument is null or there are no
            // detail rows, so callers must check before printing.
            if (info == null || list == null)
            {
                return null;
            }
            // This check runs only after the null check above, so list.Count is never read on a
            // null list.
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            // The 32 is overwritten at once. int.Parse throws on a null or non-numeric
            // PrnWordWidth, and with no try in this method the exception reaches the caller.
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            // An empty or whitespace PMHTicketTitle falls back to the store name.
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            // Both title lines are centred in GetItemLen(iWordWidth, 12, false) - 2 columns and
            // carry iPrnFontNo 12, iSolid 1 and iHeigtTimes 2.
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            // The second title is the fixed bill name; only these two lines set the font fields,
            // and the rest keep PrnTicketInfo's defaults.
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("要货申请单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            // Header lines join a label to a bill field without padding, so their length follows
            // the field values.
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            bodymodel2.sPrnLineStr = "发货门店：" + info.sendname;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel3 = new PrnTicketInfo();
            // The requesting store is the current store from CommBusiness, while the sending store
            // comes from info.sendname.
            bodymodel3.sPrnLineStr = "要货门店：" + CommBusiness.systemParam.StoreInfo.name;
            PrintList.Add(bodymodel3);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            // createtime is printed through its own ToString(), while the print date at the bottom
            // uses an explicit yyyy-MM-dd HH:mm:ss pattern.
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            // The header widths add up to iWordWidth: (iWordWidth - 22) + 8 + 6 + 8.
            bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharLeft("要货数量", 8, " ")
                + StringExtensions.SubStringByCharCenter("单价", 6, " ", 1) + StringExtensions.SubStringByCharLeft("要货金额", 8, " ");
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            // An empty string filled with "-" to iWordWidth forms the separator rule; the same
            // rule closes the detail block below.
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            // priceflag switches the price and amount columns to sellprice and sellamt. It is set
            // when distprice is 1 and the user's newinpriceflag is not 1, or when distprice is 6
            // and inpriceflag is not 1. Any other distprice keeps price and amt.
            bool priceflag = false;
            if (CommBusiness.systemParam.StoreInfo.distprice == 1 && CommBusiness.systemParam.SysUserModel.newinpriceflag != 1)
            {
                priceflag = true;
            }
            // The two tests can each only set the flag, never clear it, and distprice cannot be
            // both 1 and 6, so at most one of them applies.
            if (CommBusiness.systemParam.StoreInfo.distprice == 6 && CommBusiness.systemParam.SysUserModel.inpriceflag != 1)
            {
                priceflag = true;
            }
            //商品明细信息
            int n = 1;
            // Each detail prints its 1-based number in a 3-column field followed by the product
            // name, then one or two more lines depending on the width.
            foreach (t_shop_apply_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                // The number and name widths, 3 and iWordWidth - 3, add to iWordWidth.
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                // At 40 columns or more the code and figures share one line: 3 + (iWordWidth - 27)
                // + 8 + 8 + 8 = iWordWidth, so at 40 the code field is 13 wide.
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    if (priceflag)
                    {
                        // Quantities and money are formatted with "0.00", so 3 prints as 3.00 and
                        // 2.5 as 2.50.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 27, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ") +
                             StringExtensions.SubStringByCharLeft(detail.sellprice.ToString("0.00"), 8, " ") +
                            StringExtensions.SubStringByCharLeft(detail.sellamt.ToString("0.00"), 8, " ");
                    }
                    else
                    {
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 27, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ") +
                             StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 8, " ") +
                            StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    }
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    // Below 40 columns the code gets its own line and the figures follow: 3 +
                    // (iWordWidth - 17) + 6 + 8 = iWordWidth, so at 32 the quantity field is 15
                    // wide.
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    if (priceflag)
                    {
                        // In the narrow layout the price field is 6 wide, so a price such as
                        // 123.45 fills it completely.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 17, " ") +
                            StringExtensions.SubStringByCharLeft(detail.sellprice.ToString("0.00"), 6, " ") +
                            StringExtensions.SubStringByCharLeft(detail.sellamt.ToString("0.00"), 8, " ");
                    }
                    else
                    {
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 17, " ") +
                            StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                            StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    }
                    PrintList.Add(bodymodel7);
                }
                // n counts printed rows, not detail ids, so it restarts at 1 on each call.
                n++;
            }

            // The closing rule matches the one under the header.
            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            if (priceflag)
            {
                // The totals follow the same priceflag choice as the rows, so the amount summed
                // here matches the column printed above: sellamt when the flag is set, amt
                // otherwise.
                bodymodelsum1.sPrnLineStr = "要货数量：" + list.Sum(a => a.qty).ToString("0.00") + "  要货金额：" + list.Sum(a => a.sellamt).ToString("0.00");
            }
            else
            {
                bodymodelsum1.sPrnLineStr = "要货数量：" + list.Sum(a => a.qty).ToString("0.00") + "  要货金额：" + list.Sum(a => a.amt).ToString("0.00");
            }
            PrintList.Add(bodymodelsum1);
            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            // The print time is the local clock when the lines are built, not a time from the
            // bill.
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            // The list is ordered top to bottom exactly as the lines should print.
            return PrintList;
        }
        /// <summary>
        /// 打印配送验收单
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillShopAllotPrnInfo(t_shop_allot_master_Model info, List<t_shop_allot_detail_Model> list)
        {
            // Uses the same guards and null return as the request print: null arguments or no rows
            // give null.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            // The width comes from the same printer setting, with the same int.Parse behaviour.
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            // The titles are built the same way as in the request print, with this bill's own
            // name.
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("配送验收单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            // The receiving store comes from info.inname, not from the current store settings.
            bodymodel2.sPrnLineStr = "收货门店：" + info.inname;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            // Price and amount columns appear only when the user's newinpriceflag is 1; otherwise
            // the header, rows and totals show quantities alone. This flag is computed locally,
            // unlike the stock-in print, which reads CommBusiness.InPriceColShow.
            bool InPriceColShow = true;
            if (CommBusiness.systemParam.SysUserModel.newinpriceflag != 1)
            {
                InPriceColShow = false;
            }

            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            if (InPriceColShow)
            {
                bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharLeft("收货数量", 8, " ")
                + StringExtensions.SubStringByCharCenter("单价", 6, " ", 1) + StringExtensions.SubStringByCharLeft("收货金额", 8, " ");
            }
            else
            {
                // Without prices the header ends after the quantity column, so it spans iWordWidth
                // - 14 columns.
                bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharLeft("收货数量", 8, " ");
            }
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            foreach (t_shop_allot_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    if (InPriceColShow)
                    {
                        // Wide layout: 3 + (iWordWidth - 25) + 8 + 6 + 8 = iWordWidth. Without
                        // prices the code field keeps the same width, and the line ends after the
                        // quantity.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ") +
                             StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                            StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    }
                    else
                    {
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ");

                    }
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();

                    if (InPriceColShow)
                    {
                        // Narrow layout: 3 + (iWordWidth - 17) + 6 + 8 = iWordWidth, the same
                        // split as the request print.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 17, " ") +
                        StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                        StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    }
                    else
                    {
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 17, " ");
                    }
                    PrintList.Add(bodymodel7);
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            if (InPriceColShow)
            {
                // Totals sum qty and amt over every row, whatever the width.
                bodymodelsum1.sPrnLineStr = "收货数量：" + list.Sum(a => a.qty).ToString("0.00") + "  收货金额：" + list.Sum(a => a.amt).ToString("0.00");
            }
            else
            {
                // Without prices only the quantity total is printed.
                bodymodelsum1.sPrnLineStr = "收货数量：" + list.Sum(a => a.qty).ToString("0.00");
            }
            PrintList.Add(bodymodelsum1);
            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }

        /// <summary>
        /// 打印库存预盘单
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillKCPreCheckPrnInfo(t_kc_precheck_master_Model info, List<t_kc_precheck_detail_Model> list)
        {
            // Same guards as the other prints: null arguments or no rows give null.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("预盘单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            // The counting store is the current store from CommBusiness.
            bodymodel2.sPrnLineStr = "盘点门店：" + CommBusiness.systemParam.StoreInfo.name;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            // The columns print stockqty, precheckqty and qty in that order. All three use
            // SubStringByCharCenter, where most other bills use SubStringByCharLeft for figures.
            bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharCenter("库存数", 8, " ", 1)
                + StringExtensions.SubStringByCharCenter("盘点数", 6, " ", 1) + StringExtensions.SubStringByCharCenter("盈亏数", 8, " ", 1);
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            foreach (t_kc_precheck_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Wide row: 3 + (iWordWidth - 25) + 8 + 6 + 8 = iWordWidth.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharCenter(detail.stockqty.ToString("0.00"), 8, " ", 1) +
                            StringExtensions.SubStringByCharCenter(detail.precheckqty.ToString("0.00"), 6, " ", 1) +
                             StringExtensions.SubStringByCharCenter(detail.qty.ToString("0.00"), 8, " ", 1);
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Narrow row: 3 + (iWordWidth - 17) + 6 + 8 = iWordWidth, with the stock
                    // quantity in the wide field.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.stockqty.ToString("0.00"), iWordWidth - 17, " ") +
                         StringExtensions.SubStringByCharCenter(detail.precheckqty.ToString("0.00"), 6, " ", 1) +
                          StringExtensions.SubStringByCharCenter(detail.qty.ToString("0.00"), 8, " ", 1);
                    PrintList.Add(bodymodel7);
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            // At 40 columns or more all three totals share one line. Below that, the stock total
            // stands alone here and the counted and difference totals follow on a second line.
            if (iWordWidth >= 40)
            {
                bodymodelsum1.sPrnLineStr = "总数量：" + list.Sum(a => a.stockqty).ToString("0.00") + "  盘点数：" + list.Sum(a => a.precheckqty).ToString("0.00") + "  盈亏数：" + list.Sum(a => a.qty).ToString("0.00");
            }
            else
            {
                bodymodelsum1.sPrnLineStr = "总数量：" + list.Sum(a => a.stockqty).ToString("0.00");
            }
            PrintList.Add(bodymodelsum1);

            // This second total line is added only in the narrow layout, matching the branch
            // above.
            if (iWordWidth < 40)
            {
                PrnTicketInfo bodymodelsum12 = new PrnTicketInfo();
                bodymodelsum12.sPrnLineStr = "盘点数：" + list.Sum(a => a.precheckqty).ToString("0.00") + "  盈亏数：" + list.Sum(a => a.qty).ToString("0.00");
                PrintList.Add(bodymodelsum12);
            }

            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }
        /// <summary>
        /// 打印库存调整
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillKCModifyPrnInfo(t_kc_modify_master_Model info, List<t_kc_modify_detail_Model> list)
        {
            // Same guards as the other prints. The bill's billtype and outtype choose every label
            // on this ticket.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            // billtype chooses the title: 1 and any unlisted value use the first label, 2 and 3
            // have their own, and 4 splits on outtype, 1 for outbound and any other value for
            // inbound. The same mapping is repeated for the store line, the header and the totals
            // below, so a new type must be added to all four switches.
            switch (info.billtype)
            {
                case 1:
                    titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("报损单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
                    break;
                case 2:
                    titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("领用单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
                    break;
                case 3:
                    titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("库存调整单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
                    break;
                // outtype is read only when billtype is 4; for other types it has no effect on the
                // print.
                case 4:
                    if (info.outtype == 1)
                    {
                        titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("其它出入库(出库)", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
                    }
                    else
                    {
                        titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("其它出入库(入库)", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
                    }
                    break;
                default:
                    titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("报损单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
                    break;
            }
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            // The store line uses the current store's name with a label matching the title chosen
            // above.
            switch (info.billtype)
            {
                case 1:
                    bodymodel2.sPrnLineStr = "报损门店：" + CommBusiness.systemParam.StoreInfo.name;
                    break;
                case 2:
                    bodymodel2.sPrnLineStr = "领用门店：" + CommBusiness.systemParam.StoreInfo.name;
                    break;
                case 3:
                    bodymodel2.sPrnLineStr = "调整门店：" + CommBusiness.systemParam.StoreInfo.name;
                    break;
                case 4:
                    if (info.outtype == 1)
                    {
                        bodymodel2.sPrnLineStr = "出库门店：" + CommBusiness.systemParam.StoreInfo.name;
                    }
                    else
                    {
                        bodymodel2.sPrnLineStr = "入库门店：" + CommBusiness.systemParam.StoreInfo.name;
                    }
                    break;
                default:
                    bodymodel2.sPrnLineStr = "报损门店：" + CommBusiness.systemParam.StoreInfo.name;
                    break;
            }
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            // The header width split, (iWordWidth - 22) + 8 + 6 + 8, is the same for every type;
            // only the column labels change.
            switch (info.billtype)
            {
                case 1:
                    bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("库存数", 8, " ")
                + StringExtensions.SubStringByCharCenter("报损数", 6, " ", 1) + StringExtensions.SubStringByCharLeft("报损金额", 8, " ");
                    break;
                case 2:
                    bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("库存数", 8, " ")
                + StringExtensions.SubStringByCharCenter("领用数", 6, " ", 1) + StringExtensions.SubStringByCharLeft("领用金额", 8, " ");
                    break;
                case 3:
                    bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("库存数", 8, " ")
                + StringExtensions.SubStringByCharCenter("变更数", 6, " ", 1) + StringExtensions.SubStringByCharLeft("变更金额", 8, " ");
                    break;
                case 4:
                    if (info.outtype == 1)
                    {
                        bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("库存数", 8, " ")
                + StringExtensions.SubStringByCharCenter("出库数", 6, " ", 1) + StringExtensions.SubStringByCharLeft("出库金额", 8, " ");
                    }
                    else
                    {
                        bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("库存数", 8, " ")
                + StringExtensions.SubStringByCharCenter("入库数", 6, " ", 1) + StringExtensions.SubStringByCharLeft("入库金额", 8, " ");
                    }
                    break;
                default:
                    bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("库存数", 8, " ")
                + StringExtensions.SubStringByCharCenter("报损数", 6, " ", 1) + StringExtensions.SubStringByCharLeft("报损金额", 8, " ");
                    break;
            }
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            // The detail rows do not depend on billtype: stockqty, qty and amt print for every
            // type.
            foreach (t_kc_modify_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Wide row: 3 + (iWordWidth - 25) + 8 + 6 + 8 = iWordWidth.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.stockqty.ToString("0.00"), 8, " ") +
                            StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 6, " ") +
                             StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Narrow row: 3 + (iWordWidth - 17) + 6 + 8 = iWordWidth.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.stockqty.ToString("0.00"), iWordWidth - 17, " ") +
                        StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 6, " ") +
                          StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            // The totals sum qty and amt over all rows; only the labels change with billtype and
            // outtype.
            switch (info.billtype)
            {
                case 1:
                    bodymodelsum1.sPrnLineStr = "报损数量：" + list.Sum(a => a.qty).ToString("0.00") + "  报损金额：" + list.Sum(a => a.amt).ToString("0.00");
                    break;
                case 2:
                    bodymodelsum1.sPrnLineStr = "领用数量：" + list.Sum(a => a.qty).ToString("0.00") + "  领用金额：" + list.Sum(a => a.amt).ToString("0.00");
                    break;
                case 3:
                    bodymodelsum1.sPrnLineStr = "调整数量：" + list.Sum(a => a.qty).ToString("0.00") + "  调整金额：" + list.Sum(a => a.amt).ToString("0.00");
                    break;
                case 4:
                    if (info.outtype == 1)
                    {
                        bodymodelsum1.sPrnLineStr = "出库数量：" + list.Sum(a => a.qty).ToString("0.00") + "  出库金额：" + list.Sum(a => a.amt).ToString("0.00");
                    }
                    else
                    {
                        bodymodelsum1.sPrnLineStr = "入库数量：" + list.Sum(a => a.qty).ToString("0.00") + "  入库金额：" + list.Sum(a => a.amt).ToString("0.00");
                    }
                    break;
                default:
                    bodymodelsum1.sPrnLineStr = "报损数量：" + list.Sum(a => a.qty).ToString("0.00") + "  报损金额：" + list.Sum(a => a.amt).ToString("0.00");
                    break;
            }
            PrintList.Add(bodymodelsum1);
            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }
        /// <summary>
        /// 打印采购入库
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillStockInPrnInfo(t_cg_stockin_master_Model info, List<t_cg_stockin_detail_Model> list)
        {
            // Same guards as the other prints: null arguments or no rows give null.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("入库单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            // The receiving store is the current store from CommBusiness.
            bodymodel2.sPrnLineStr = "入库门店：" + CommBusiness.systemParam.StoreInfo.name;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            // CommBusiness.InPriceColShow, a shared static, chooses between cost and retail
            // columns here. The transfer print instead computes its own flag from newinpriceflag.
            if (CommBusiness.InPriceColShow)
            {
                bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("入库数", 8, " ")
                + StringExtensions.SubStringByCharCenter("入库价", 6, " ", 1) + StringExtensions.SubStringByCharLeft("入库额", 8, " ");
            }
            else
            {
                bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("入库数", 8, " ")
                + StringExtensions.SubStringByCharCenter("零售价", 6, " ", 1) + StringExtensions.SubStringByCharLeft("零售额", 8, " ");
            }
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            foreach (t_cg_stockin_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    if (CommBusiness.InPriceColShow)
                    {
                        PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                        // Wide cost row: 3 + (iWordWidth - 25) + 8 + 6 + 8 = iWordWidth, using the
                        // detail's price and amt.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ") +
                                StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                                 StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                        PrintList.Add(bodymodel7);
                    }
                    else
                    {
                        PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                        // Without cost prices the amount is computed here as qty × sellprice
                        // rather than read from amt: qty 3 at 2.50 prints 7.50.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ") +
                                StringExtensions.SubStringByCharLeft(detail.sellprice.ToString("0.00"), 6, " ") +
                                 StringExtensions.SubStringByCharLeft((detail.qty * detail.sellprice).ToString("0.00"), 8, " ");
                        PrintList.Add(bodymodel7);
                    }
                }
                else
                {
                    if (CommBusiness.InPriceColShow)
                    {
                        PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                        bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                        PrintList.Add(bodymodel6);
                        PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                        // The narrow cost row splits 3 + (iWordWidth - 17) + 6 + 8.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 17, " ") +
                               StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                                StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                        PrintList.Add(bodymodel7);
                    }
                    else
                    {
                        PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                        bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                        PrintList.Add(bodymodel6);
                        PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                        // The narrow retail row uses the same client-side product as the wide one,
                        // so both layouts print the same amount.
                        bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 17, " ") +
                               StringExtensions.SubStringByCharLeft(detail.sellprice.ToString("0.00"), 6, " ") +
                                StringExtensions.SubStringByCharLeft((detail.qty * detail.sellprice).ToString("0.00"), 8, " ");
                        PrintList.Add(bodymodel7);
                    }
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            if (CommBusiness.InPriceColShow)
            {
                // The cost total sums amt, the same field the rows print.
                bodymodelsum1.sPrnLineStr = "入库数量：" + list.Sum(a => a.qty).ToString("0.00") + "  入库金额：" + list.Sum(a => a.amt).ToString("0.00");
            }
            else
            {
                // The retail total sums qty × sellprice row by row, matching the figures printed
                // above.
                bodymodelsum1.sPrnLineStr = "入库数量：" + list.Sum(a => a.qty).ToString("0.00") + "  零售金额：" + list.Sum(a => a.qty * a.sellprice).ToString("0.00");
            }
            PrintList.Add(bodymodelsum1);
            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }
        /// <summary>
        /// 打印库存变更
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillKCAdjustPrnInfo(t_kc_modify_master_Model info, List<t_kc_modify_detail_Model> list)
        {
            // Same guards as the other prints; the title is fixed rather than chosen by billtype
            // as in GetBillKCModifyPrnInfo.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("库存调整单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            // The store line always uses the adjusting-store label with the current store's name.
            bodymodel2.sPrnLineStr = "调整门店：" + CommBusiness.systemParam.StoreInfo.name;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);
            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            // The header split is (iWordWidth - 22) + 8 + 6 + 8.
            bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("库存数", 8, " ")
                + StringExtensions.SubStringByCharCenter("变更数", 6, " ", 1) + StringExtensions.SubStringByCharLeft("变更金额", 8, " ");
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            foreach (t_kc_modify_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Amounts here are qty × costprice computed on the client, not the amt field:
                    // qty 4 at costprice 1.25 prints 5.00, and a negative qty gives a negative
                    // amount.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.stockqty.ToString("0.00"), 8, " ") +
                            StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 6, " ") +
                             StringExtensions.SubStringByCharLeft((detail.qty * detail.costprice).ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // The narrow row uses the same product of qty and costprice.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.stockqty.ToString("0.00"), iWordWidth - 17, " ") +
                        StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 6, " ") +
                          StringExtensions.SubStringByCharLeft((detail.qty * detail.costprice).ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            // The total amount sums qty × costprice per row, matching the rows rather than any
            // stored amt.
            bodymodelsum1.sPrnLineStr = "变更数量：" + list.Sum(a => a.qty).ToString("0.00") + "  变更金额：" + list.Sum(a => a.qty * a.costprice).ToString("0.00");
            PrintList.Add(bodymodelsum1);
            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }
        /// <summary>
        /// 打印调价单
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillMPPrnInfo(t_mp_master_Model info, List<t_mp_detail_Model> list)
        {
            // Same guards as the other prints; this ticket has price columns but no totals.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("调价单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            // The store line reuses the label from the request print, followed by the current
            // store's name.
            bodymodel2.sPrnLineStr = "要货门店：" + CommBusiness.systemParam.StoreInfo.name;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            // At 40 columns or more the header splits (iWordWidth - 28) + 14 + 14, and each row
            // shows old and new prices as "old/new". Below 40 only the new prices are shown.
            if (iWordWidth >= 40)
            {
                PrnTicketInfo titlemodel3 = new PrnTicketInfo();
                titlemodel3.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 28, " ") + StringExtensions.SubStringByCharLeft("原/现价", 14, " ") + StringExtensions.SubStringByCharLeft("原/现会员价", 14, " ");
                PrintList.Add(titlemodel3);
            }
            else
            {
                PrnTicketInfo titlemodel4 = new PrnTicketInfo();
                // The narrow header splits (iWordWidth - 16) + 6 + 10.
                titlemodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 16, " ") + StringExtensions.SubStringByCharLeft("现售价", 6, " ") + StringExtensions.SubStringByCharLeft("现会员价", 10, " ");
                PrintList.Add(titlemodel4);
            }
            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            foreach (t_mp_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // This wide row has no 3-column number prefix, so the code starts at the left
                    // edge. A pair such as 12.00/11.50 takes 11 of its 14 columns.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 28, " ") + StringExtensions.SubStringByCharLeft(detail.sellprice.ToString("0.00") + "/" + detail.newsellprice.ToString("0.00"), 14, " ") +
                        StringExtensions.SubStringByCharLeft(detail.vipprice1.ToString("0.00") + "/" + detail.newvipprice1.ToString("0.00"), 14, " ");
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    // In the narrow layout the code line keeps the 3-column prefix used by the
                    // other bills.
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);

                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Narrow price row: (iWordWidth - 10) + 10 = iWordWidth, newsellprice then
                    // newvipprice1, with no prefix.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharLeft(detail.newsellprice.ToString("0.00"), iWordWidth - 10, " ") +
                        StringExtensions.SubStringByCharLeft(detail.newvipprice1.ToString("0.00"), 10, " ");
                    PrintList.Add(bodymodel7);
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            // No quantity or amount totals are printed for this bill; the closing rule is followed
            // only by the print time.
            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }
        /// <summary>
        /// 打印批发销售
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillPFSellPrnInfo(t_pf_sell_master_Model info, List<t_pf_sell_detail_Model> list)
        {
            // Same guards as the other prints; adds customer and sender lines to the header.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("批发销售单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            bodymodel2.sPrnLineStr = "销售门店：" + CommBusiness.systemParam.StoreInfo.name;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel2a = new PrnTicketInfo();
            // custname and sendername are taken from the bill as they stand.
            bodymodel2a.sPrnLineStr = "客户：" + info.custname;
            PrintList.Add(bodymodel2a);
            PrnTicketInfo bodymodel2b = new PrnTicketInfo();
            bodymodel2b.sPrnLineStr = "送货人：" + info.sendername;
            PrintList.Add(bodymodel2b);

            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            // The header split is (iWordWidth - 22) + 8 + 6 + 8.
            bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("销售数", 8, " ")
                    + StringExtensions.SubStringByCharCenter("销售价", 6, " ", 1) + StringExtensions.SubStringByCharLeft("销售额", 8, " ");
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            foreach (t_pf_sell_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Wide row: 3 + (iWordWidth - 25) + 8 + 6 + 8 = iWordWidth.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ") +
                             StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                            StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // The narrow row gives the quantity iWordWidth - 22 columns, so the row spans
                    // 3 + (iWordWidth - 22) + 6 + 8 = iWordWidth - 5, which is 27 at 32.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 22, " ") +
                        StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                            StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            // At 40 columns or more quantity and amount share one total line; below that they take
            // two lines.
            if (iWordWidth >= 40)
            {
                bodymodelsum1.sPrnLineStr = "销售数量：" + list.Sum(a => a.qty).ToString("0.00") + "  销售金额：" + list.Sum(a => a.amt).ToString("0.00");
                PrintList.Add(bodymodelsum1);
            }
            else
            {
                bodymodelsum1.sPrnLineStr = "销售数量：" + list.Sum(a => a.qty).ToString("0.00");
                PrintList.Add(bodymodelsum1);
                PrnTicketInfo bodymodelsum13 = new PrnTicketInfo();
                bodymodelsum13.sPrnLineStr = "销售金额：" + list.Sum(a => a.amt).ToString("0.00");
                PrintList.Add(bodymodelsum13);
            }

            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }

        /// <summary>
        /// 库存调整类型
        /// </summary>
        /// <returns></returns>
        public List<ComboxItemModel> GetKCModifyBillType()
        {
            // Offers billtypes 3, 2 and 4, with their values as strings. Type 1, which the modify
            // print treats as its default, is not among the choices.
            return new List<ComboxItemModel>() { new ComboxItemModel("库存调整", "3"), new ComboxItemModel("领用", "2"), new ComboxItemModel("其它出入库", "4") };
        }
        /// <summary>
        /// 库存调整类型
        /// </summary>
        /// <returns></returns>
        public List<ComboxItemModel> GetKCModifyBillOutType()
        {
            // outtype values are "1" and "2". The modify print treats 1 as outbound and any other
            // value, 2 included, as inbound.
            return new List<ComboxItemModel>() { new ComboxItemModel("出库", "1"), new ComboxItemModel("入库", "2") };
        }
        /// <summary>
        /// 获取要货申请单的⌒
        /// </summary>
        /// <param name="applysid">门店SID</param>
        /// <param name="prodList">商品列表:传来商品的productid</param>
        /// <returns></returns>
        public BusunessResult GetApplyPrice(int applysid, List<t_bi_product_Model> prodList)
        {
            // Asks the server for one price per product for a requesting store and returns detail
            // rows that carry only productid and price.
            bool result = false;
            string msg = "";
            List<t_shop_apply_detail_Model> modelList = new List<t_shop_apply_detail_Model>();
            try
            {
                List<object> productidList = new List<object>();
                // Builds [{"productid":...}] from the products, sending only productid. A null
                // prodList throws inside the try and comes back as msg with an empty list.
                foreach (var item in prodList)
                {
                    productidList.Add(new { productid = item.productid });
                }

                Dictionary<string, string> para = new Dictionary<string, string>();
                // applysid travels under the key applyid.
                para.Add("applyid", applysid.ToString());
                para.Add("productid", Newtonsoft.Json.JsonConvert.SerializeObject(productidList));

                string requestUrl = Constants.SERVER_URL + "/db/getZhPrice.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The cast requires data to be a JSON array; anything else throws
                            // after result was set true.
                            JArray trlist = (JArray)resultJson["data"];
                            foreach (var item in trlist)
                            {
                                // Each returned row gets productid and a price taken from zhprice.
                                // A blank or missing zhprice becomes 0, and all other detail
                                // fields keep their defaults. Convert.ToDecimal reads with the
                                // current culture.
                                modelList.Add(new t_shop_apply_detail_Model()
                                {
                                    productid = item["productid"] == null ? "" : item["productid"].ToString(),
                                    price = item["zhprice"] == null || string.IsNullOrWhiteSpace(item["zhprice"].ToString()) ? 0 : Convert.ToDecimal(item["zhprice"].ToString())
                                });
                            }
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            // The rows are returned in the server's order, which need not match prodList.
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 获取配送中心
        /// </summary>
        /// <returns></returns>
        public List<t_bi_otherdata_Model> GetSenderList()
        {
            // Reads the local database through DbHelper instead of the server. It selects
            // t_bi_otherdata rows with type 1 and status above 0 for the current spid.
            string strSql = string.Format("select * from t_bi_otherdata where spid={0} and type = 1 and status > 0 ", CommBusiness.systemParam.spid);
            // When the store's spid and sid differ, rows are limited to sid 0 or the current sid.
            // When they are equal, no sid filter is added and rows for every sid under the spid
            // come back.
            if (CommBusiness.systemParam.spid != CommBusiness.systemParam.sid)
            {
                strSql += string.Format(" and (sid = 0 or sid = {0})", CommBusiness.systemParam.sid);
            }
            // There is no try here, so a database error reaches the caller instead of becoming a
            // message.
            return DbHelper.ExecuteList<t_bi_otherdata_Model>(strSql);
        }
        /// <summary>
        /// 获取结算数据
        /// </summary>
        /// <param name="billid"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public BusunessResult FindSettlement(string billid, int type)
        {
            // Fetches settlement data for one bill and returns it as a loose dictionary instead of
            // a typed model.
            bool result = false;
            string msg = "";
            Dictionary<object, object> model = new Dictionary<object, object>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // type is sent as billtype. FindPFSaleSettlement passes 1 and
                // FindPFReturnSettlement passes 2, matching the billtype "2" that the return list
                // and return save send.
                para.Add("billtype", type.ToString());
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                string requestUrl = Constants.SERVER_URL + "/pfSale/findSettlement.do";
                // This overload of ZMHttpRequestLoading takes an extra message string;
                // SetSettlement passes a different one.
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para, "获取结算数据中......");
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // Keys arrive as strings. Json.NET places primitive values as boxed
                            // long, double, string or bool and nested objects or arrays as JToken,
                            // so callers convert values themselves.
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject< Dictionary<object, object> >(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            // On failure the result carries the empty dictionary created above, not null.
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 获取批发销售单结算数据
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult FindPFSaleSettlement(string billid)
        {
            // Fixes billtype 1 for PF sell bills.
            return this.FindSettlement(billid, 1);
        }
        /// <summary>
        /// 进行结算
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public BusunessResult SetSettlement(Dictionary<string, string> para)
        {
            bool result = false;
            string msg = "";
            Dictionary<object, object> model = new Dictionary<object, object>();
            try
            {
                // The two keys are added to the caller's dictionary, so the caller's object
                // changes. Passing a dictionary that already holds queryresultid, such as one
                // reused from an earlier call, makes Add throw ArgumentException, which the catch
                // reports in msg. A null para fails the same way.
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                string requestUrl = Constants.SERVER_URL + "/pfSale/setSettlement.do";
                // The settlement request goes through the loading call with its own message
                // string.
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para, "结算中，请稍等......");
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        // Only the success flag is kept; any data in the reply is not read.
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            // model goes back empty on every path.
            return new BusunessResult(result, msg, model);
        }

        #region 批发退货单
        /// <summary>
        /// 获取批发退单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="createid"></param>
        /// <param name="status"></param>
        /// <param name="senderid"></param>
        /// <returns></returns>
        public BusunessResult GetPFSellReturnList(DateTime startDate, DateTime endDate, string createid, int status, string senderid)
        {
            // Lists PF return masters: the same request as GetPFSellList plus billtype "2".
            bool result = false;
            string msg = "";
            List<t_pf_sell_master_Model> modelList = new List<t_pf_sell_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                para.Add("createid", createid == "0" ? "" : createid);
                para.Add("status", status == -1 ? null : status.ToString());
                para.Add("senderid", senderid);
                // billtype "2" is what separates returns from sales on the shared findList.do; the
                // sales list sends no billtype at all.
                para.Add("billtype", "2");
                string requestUrl = Constants.SERVER_URL + "/pfSale/findList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The rows use the same master type as sales.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_pf_sell_master_Model>>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 保存批发退单
        /// </summary>
        /// <param name="master"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public BusunessResult SavePFSellReturn(t_pf_sell_master_Model master, List<t_pf_sell_detail_Model> detailList)
        {
            // Saves a PF return bill with the same keys as SavePFSell.
            bool result = false;
            string msg = "";
            t_pf_sell_master_Model model = new t_pf_sell_master_Model();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("master", Newtonsoft.Json.JsonConvert.SerializeObject(master));
                para.Add("orders", Newtonsoft.Json.JsonConvert.SerializeObject(detailList));
                para.Add("queryresultid", ClientSynBusiness.GetSynQueryResultID());
                para.Add("queryresulttims", "10");
                // billtype "2" is added to the save; it is the only difference from SavePFSell.
                para.Add("billtype", "2");
                string requestUrl = Constants.SERVER_URL + "/pfSale/add.do";
                string requestResult = ClientSynBusiness.ZMHttpRequestLoading(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The saved master returns in the sales master type.
                            model = Newtonsoft.Json.JsonConvert.DeserializeObject<t_pf_sell_master_Model>(resultJson["data"].ToString());
                        }
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, model);
        }
        /// <summary>
        /// 批发退单审核
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult AuditPFSellReturn(string billid)
        {
            // No billtype is sent, so this request is identical to AuditPFSell's.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Same toExamine.do path as the sales audit.
                string requestUrl = Constants.SERVER_URL + "/pfSale/toExamine.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 删除批发退单
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult DeletePFSellReturn(string billid)
        {
            // Deletes a PF return bill; the request matches DeletePFSell's.
            bool result = false;
            string msg = "";
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("billid", billid);
                // Same delete.do path as the sales delete.
                string requestUrl = Constants.SERVER_URL + "/pfSale/delete.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg);
        }
        /// <summary>
        /// 打印批发退单
        /// </summary>
        /// <param name="info"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public List<PrnTicketInfo> GetBillPFReturnPrnInfo(t_pf_sell_master_Model info, List<t_pf_sell_detail_Model> list)
        {
            // Mirrors the PF sell print with return labels; the guards, widths and layouts are the
            // same.
            if (info == null || list == null)
            {
                return null;
            }
            if (list.Count <= 0)
            {
                return null;
            }
            int iWordWidth = 32;
            iWordWidth = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            List<PrnTicketInfo> PrintList = new List<PrnTicketInfo>();
            string strTicketTitle = "";
            strTicketTitle = CommBusiness.sysPrnParam.PMHTicketTitle;
            if (String.IsNullOrWhiteSpace(strTicketTitle))
            {
                strTicketTitle = CommBusiness.systemParam.StoreInfo.name;
            }

            PrnTicketInfo titlemodel = new PrnTicketInfo();
            titlemodel.sPrnLineStr = StringExtensions.SubStringByCharCenter(strTicketTitle, GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel.iPrnFontNo = 12;
            titlemodel.iSolid = 1;
            titlemodel.iHeigtTimes = 2;
            PrintList.Add(titlemodel);

            PrnTicketInfo titlemodel1 = new PrnTicketInfo();
            titlemodel1.sPrnLineStr = StringExtensions.SubStringByCharCenter("批发退货单", GetItemLen(iWordWidth, 12, false) - 2, " ", 1);
            titlemodel1.iPrnFontNo = 12;
            titlemodel1.iSolid = 1;
            titlemodel1.iHeigtTimes = 2;
            PrintList.Add(titlemodel1);

            PrnTicketInfo bodymodel = new PrnTicketInfo();
            bodymodel.sPrnLineStr = "业务单号：" + info.billno;
            PrintList.Add(bodymodel);
            PrnTicketInfo bodymodel2 = new PrnTicketInfo();
            // The returning store is the current store from CommBusiness.
            bodymodel2.sPrnLineStr = "退货门店：" + CommBusiness.systemParam.StoreInfo.name;
            PrintList.Add(bodymodel2);
            PrnTicketInfo bodymodel2a = new PrnTicketInfo();
            bodymodel2a.sPrnLineStr = "客户：" + info.custname;
            PrintList.Add(bodymodel2a);
            PrnTicketInfo bodymodel2b = new PrnTicketInfo();
            bodymodel2b.sPrnLineStr = "送货人：" + info.sendername;
            PrintList.Add(bodymodel2b);
            PrnTicketInfo bodymodel22 = new PrnTicketInfo();
            bodymodel22.sPrnLineStr = "制单日期：" + info.createtime.ToString();
            PrintList.Add(bodymodel22);
            PrnTicketInfo bodymodel23 = new PrnTicketInfo();
            bodymodel23.sPrnLineStr = "制单人：" + info.createname;
            PrintList.Add(bodymodel23);

            PrnTicketInfo bodymodel4 = new PrnTicketInfo();
            // The header split is (iWordWidth - 22) + 8 + 6 + 8.
            bodymodel4.sPrnLineStr = StringExtensions.SubStringByCharRight("品名/条码", iWordWidth - 22, " ") + StringExtensions.SubStringByCharRight("退货数", 8, " ")
                    + StringExtensions.SubStringByCharCenter("退货价", 6, " ", 1) + StringExtensions.SubStringByCharLeft("退货额", 8, " ");
            PrintList.Add(bodymodel4);

            PrnTicketInfo printInfo22 = new PrnTicketInfo();
            printInfo22.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfo22);

            //商品明细信息
            int n = 1;
            foreach (t_pf_sell_detail_Model detail in list)
            {
                PrnTicketInfo bodymodel5 = new PrnTicketInfo();
                bodymodel5.sPrnLineStr = StringExtensions.SubStringByCharRight(n.ToString(), 3, " ") + StringExtensions.SubStringByCharRight(detail.productname, iWordWidth - 3, " ");
                PrintList.Add(bodymodel5);
                if (iWordWidth >= 40)
                {
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // Wide row: 3 + (iWordWidth - 25) + 8 + 6 + 8 = iWordWidth.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 25, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), 8, " ") +
                             StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                            StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                else
                {
                    PrnTicketInfo bodymodel6 = new PrnTicketInfo();
                    bodymodel6.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharRight(detail.productcode, iWordWidth - 3, " ");
                    PrintList.Add(bodymodel6);
                    PrnTicketInfo bodymodel7 = new PrnTicketInfo();
                    // The narrow row uses iWordWidth - 22 for quantity, spanning iWordWidth - 5
                    // columns as in the sales print.
                    bodymodel7.sPrnLineStr = StringExtensions.SubStringByCharRight("", 3, " ") + StringExtensions.SubStringByCharLeft(detail.qty.ToString("0.00"), iWordWidth - 22, " ") +
                        StringExtensions.SubStringByCharLeft(detail.price.ToString("0.00"), 6, " ") +
                            StringExtensions.SubStringByCharLeft(detail.amt.ToString("0.00"), 8, " ");
                    PrintList.Add(bodymodel7);
                }
                n++;
            }

            PrnTicketInfo printInfoPoint2 = new PrnTicketInfo();
            printInfoPoint2.sPrnLineStr = StringExtensions.SubStringByCharRight(String.Empty, iWordWidth, "-");
            PrintList.Add(printInfoPoint2);

            PrnTicketInfo bodymodelsum1 = new PrnTicketInfo();
            // As in the sales print, totals share a line at 40 columns or more and split into two
            // lines below that.
            if (iWordWidth >= 40)
            {
                bodymodelsum1.sPrnLineStr = "退货数量：" + list.Sum(a => a.qty).ToString("0.00") + "  退货金额：" + list.Sum(a => a.amt).ToString("0.00");
                PrintList.Add(bodymodelsum1);
            }
            else
            {
                bodymodelsum1.sPrnLineStr = "退货数量：" + list.Sum(a => a.qty).ToString("0.00");
                PrintList.Add(bodymodelsum1);
                PrnTicketInfo bodymodelsum12 = new PrnTicketInfo();
                bodymodelsum12.sPrnLineStr = "退货金额：" + list.Sum(a => a.amt).ToString("0.00");
                PrintList.Add(bodymodelsum12);
            }

            PrnTicketInfo bodymodelsum2 = new PrnTicketInfo();
            bodymodelsum2.sPrnLineStr = "打印日期：" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            PrintList.Add(bodymodelsum2);

            return PrintList;
        }
        /// <summary>
        /// 批发退货的订单
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="custid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public BusunessResult GetSelectPFSellList(DateTime startDate, DateTime endDate, string custid, string code)
        {
            // Takes the same parameters as GetPFOrderList but posts them to findSellList.do; the
            // reply is still read as t_pf_order_master_Model rows.
            bool result = false;
            string msg = "";
            List<t_pf_order_master_Model> modelList = new List<t_pf_order_master_Model>();
            try
            {
                Dictionary<string, string> para = new Dictionary<string, string>();
                para.Add("start", startDate.ToString("yyyy-MM-dd 00:00:00"));
                para.Add("end", endDate.ToString("yyyy-MM-dd 23:59:59"));
                // A custid of "0" is sent as an empty string, and code goes under cond.
                para.Add("custid", custid == "0" ? "" : custid);
                para.Add("cond", code);

                string requestUrl = Constants.SERVER_URL + "/pfSale/findSellList.do";
                string requestResult = ClientSynBusiness.ZMHttpRequest(requestUrl, para);
                if (!string.IsNullOrWhiteSpace(requestResult))
                {
                    JObject resultJson = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(requestResult, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(resultJson))
                    {
                        result = true;
                        if (resultJson["data"] != null && !string.IsNullOrWhiteSpace(resultJson["data"].ToString()))
                        {
                            // The rows use the order master type even though the path lists sales.
                            modelList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<t_pf_order_master_Model>>(resultJson["data"].ToString());
                        }

                    }
                    else
                    {
                        msg = resultJson["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                msg = ex.Message;
            }
            return new BusunessResult(result, msg, modelList);
        }
        /// <summary>
        /// 获取批发退单结算数据
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        public BusunessResult FindPFReturnSettlement(string billid)
        {
            // Fixes billtype 2 for PF return bills.
            return this.FindSettlement(billid,2);
        }
        #endregion
    }
}
