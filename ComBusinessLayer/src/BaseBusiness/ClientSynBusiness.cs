/*
 * Wraps the client's HTTP traffic with the back-end server. Most calls build a string dictionary
 * of form fields and hand it to ZMHttpRequest, which adds shared identity fields, signs them with
 * HMAC-MD5 over a key-sorted concatenation, checks connectivity, posts through HttpUtils and
 * returns the raw JSON text. Download helpers go through TableDown and read the
 * retcode/retmsg/data/otherdata envelope with isSuccess, turning the data array into model lists;
 * upload helpers send local rows through TableUpdate or MultiTableUpdate and flag the rows the
 * server accepted. Shared state lives in CommBusiness, Constants and the static JsonSeriSetting,
 * which the first ZMHttpRequest call installs as Json.NET's process-wide default. Most public
 * methods log their own exceptions and return an empty string, an empty list or a failed
 * BusunessResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Threading;
using SeviceLayer.InterfaceService;
using System.Net;
using Models.DBModels;
using Models.SetModels;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using Newtonsoft.Json.Linq;
using System.Xml;
using SeviceLayer;
using ComBusinessLayer.IBaseBusiness;
using System.Security.Cryptography;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 客户端数据同步交互页
    /// </summary>
    public static class ClientSynBusiness
    {
        /// <summary>
        /// 加密秘钥
        /// </summary>
        /// <returns></returns>
        private static string GetKey()
        {
            // The returned text is the HMAC key that GetSecuritySign uses on every ZMHttpRequest
            // call, so changing it changes every sign value this class produces.
            return "SIGN_KEY_PLACEHOLDER";
        }
        /// <summary>
        /// 从串中获取原串
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static string GetSourceParm(Dictionary<string, string> dic)
        {
            //按首字母排序
            var temDic = from objDic in dic
                         orderby objDic.Key
                         select objDic;
            // Sorting by key makes the source text independent of the order in which callers added
            // entries; the orderby uses the default string comparer on the keys.
            StringBuilder source = new StringBuilder();
            foreach (var item in temDic)
            {
                // Pairs are joined as key=value with no separator between pairs, so {b:2, a:1}
                // becomes a=1b=2, and a null value appends nothing after the equals sign.
                source.Append(item.Key + "=" + item.Value);
            }
            return source.ToString();
        }
        /// <summary>
        ///  调用HmacMd5算法加密 
        /// </summary>
        /// <param name="key"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private static string GetSecuritySign(string key, string source)
        {
            // Both the key and the source are turned into UTF-8 bytes, so non-ASCII parameter
            // values are signed as their multi-byte encodings.
            HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(key));
            byte[] hashValue = hmac.ComputeHash(Encoding.UTF8.GetBytes(source));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashValue.Length; i++)
            {
                // Each of the 16 digest bytes becomes two uppercase hex digits, giving a
                // 32-character sign; MD5Encrypt further down writes lowercase digits instead.
                sb.Append(hashValue[i].ToString("X2"));
            }
            // Clear releases the key material held by the HMAC object once the digest has been
            // read.
            hmac.Clear();
            return sb.ToString();
        }


        /// <summary>
        /// Posts mobile and password to the product export endpoint without any of the signing,
        /// shared fields or connectivity checks that ZMHttpRequest applies; the host is chosen by
        /// CommBusiness.IsTestVersion.
        /// </summary>
        public static string YunPosHttpRequest(string sAccount, string sPassword)
        {
            string url = "";
            if (CommBusiness.IsTestVersion)
            {
                url = "http://test.zalratra.net/pos/productInfo/getListToExport.do?";
            }
            else
            {
                url = "http://zm.zalratra.net/pos/productInfo/getListToExport.do?";
            }

            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("mobile", sAccount);
            postData.Add("password", sPassword);

            // Keys and Values of the same unmodified Dictionary enumerate in matching order, so
            // index i of both arrays forms one form field for HttpUtils.request.
            string[] Keys = postData.Keys.ToArray();
            string[] Values = postData.Values.ToArray();

            var temp = "";
            try
            {
                // The timeout of 100 goes straight to HttpUtils; any exception is swallowed and
                // the empty string is returned, so a failure looks the same as an empty reply.
                temp = HttpUtils.request(url, Keys, Values, 100);
            }
            catch (Exception e)
            {

            }

            return temp;
        }


        /// <summary>
        /// ZM后台服务器请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicParam"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static string ZMHttpRequest(string url, Dictionary<string, string> dicParam, int timeout = 0)
        {
            // Precondition: dicParam must not already hold sid, spid, operid, machserial,
            // clientName, token, client or sign, because Dictionary.Add throws on a duplicate key.
            // The caller's dictionary is changed in place, so passing the same dictionary into a
            // second call fails the same way.
            string key = GetKey();
            //新增一些参数
            dicParam.Add("sid", CommBusiness.GetSID().ToString());
            dicParam.Add("spid", CommBusiness.GetSPID().ToString());
            dicParam.Add("operid", CommBusiness.GetLoginUserId());
            dicParam.Add("machserial", CommBusiness.GetHWUniqueID());
            dicParam.Add("clientName", CommBusiness.GetMachineName());
            dicParam.Add("token", CommBusiness.stoken);
            // The client field is ESL when the global label-exe flag is set and PC otherwise; it
            // is added before signing, so it is covered by the sign.
            if (CommBusiness.GlobalHanShuoLabelExeFlag)
            {
                dicParam.Add("client", "ESL");
                Log4NetService.NotesToFile("提交的标识为：ESL");
            }
            else
            {
                dicParam.Add("client", "PC");
            }
            // The sign covers every field present at this point, the shared ones included, but not
            // sign itself, which is added only after the digest is taken.
            string sourceData = GetSourceParm(dicParam);
            //得到sign签名
            string sign = GetSecuritySign(key, sourceData);
            dicParam.Add("sign", sign);

            // The arrays are taken after sign was added, so the posted form carries the sign
            // alongside the fields it was computed from.
            string[] Keys = dicParam.Keys.ToArray();
            string[] Values = dicParam.Values.ToArray();

            bool IsNotesToFile = false;//心跳产生的日志不需要记录大量发送和返回的数据

            // Heartbeat, table download and update, sale query, order query and sale flow URLs
            // skip request and response logging; these are substring tests, so any URL containing
            // one of those fragments is treated the same way.
            if (!url.Contains("/heartbeat") && !url.Contains("tabledown") && !url.Contains("/sale/query.do") && !url.Contains("/queryUnFinishOrder") && !url.Contains("/queryFinishOrder") && !url.Contains("/tablesupdate") && !url.Contains("/sale/saleflow.do"))
            {
                IsNotesToFile = true;
                // Logging works on a copy, so masking pwd, password and token as *** never alters
                // the values actually posted.
                Dictionary<string, string> logParam = new Dictionary<string, string>(dicParam);
                foreach (string secretKey in new string[] { "pwd", "password", "token" })
                {
                    if (logParam.ContainsKey(secretKey))
                    {
                        logParam[secretKey] = "***";
                    }
                }
                Log4NetService.NotesToFile("请求" + url + "   ==>  " + JsonConvert.SerializeObject(logParam));
            }

            // Installs the null-ignoring default settings for all later serialization; on the very
            // first call the request log line above has already been serialized before this runs.
            JsonConverSetting();

            //1、本机联网判断
            if (CommBusiness.systemParam != null && !CommBusiness.systemParam.IsOnline && !url.Contains("/heartbeat") && !url.Contains("tabledown"))
            {
                return JsonConvert.SerializeObject(new Dictionary<string, string> { { "retcode", "-1" }, { "retmsg", Constants.OfflineExecutionWaning } });
            }

            //2、门店跟服务器联网判断
            if (!CommBusiness.LocalConnectionStatus())
            {
                return JsonConvert.SerializeObject(new Dictionary<string, string> { { "retcode", "-1" }, { "retmsg", Constants.OfflineExecutionWaning } });
            }

            //3、rabbit服务器是否在线
            if (!url.Contains("/heartbeat") && !url.Contains("sys/login"))//心跳和登录 排除
            {
                IUpdateDataBusiness UpdateDataBus = new UpdateDataBusiness();
                if (UpdateDataBus.GetRabbitServerStatusFlag() == "0")
                {
                    return JsonConvert.SerializeObject(new Dictionary<string, string> { { "retcode", "-1" }, { "retmsg", Constants.ServerStausWarning } });
                }
            }

            // Timeout rule: a configured Constants.HttpTimeOut other than 10 overrides any
            // argument; when it is 10 the caller's value is used and 0 becomes 10. With
            // HttpTimeOut 30 a caller's 100 becomes 30; with HttpTimeOut 10 a caller's 0 becomes
            // 10 and 60 stays 60.
            if (Constants.HttpTimeOut != 10)
            {
                timeout = Constants.HttpTimeOut;
            }
            else
            {
                timeout = timeout == 0 ? 10 : timeout;
            }
            var temp = "";

            try
            {
                // The reply text is returned unparsed; callers decide success from its retcode
                // field.
                temp = HttpUtils.request(url, Keys, Values, timeout);
            }
            catch (WebException e)
            {
                //20190319添加查询结果接口，分析是否超时异常是否从查询结果有返回值
                string queryresultid = "";
                // Recovery after a WebException: when the caller supplied queryresultid and this
                // is not itself the query-result URL, the result is polled through QuerySynResult
                // instead of failing at once; the URL test stops QuerySynResult's own request from
                // starting another poll.
                if (!url.Contains("/queryresult.do") && dicParam.TryGetValue("queryresultid", out queryresultid))
                {
                    string re = "";
                    dicParam.TryGetValue("queryresulttims", out re);
                    // queryresulttims sets the number of polls, 1 when missing or blank; a
                    // non-numeric value makes int.Parse throw a FormatException out of this catch
                    // block, and 0 or a negative count skips the loop and rethrows.
                    int times = string.IsNullOrWhiteSpace(re) ? 1 : int.Parse(re);
                    BusunessResult br = null;
                    // With queryresulttims 3 and no result, polls run at i=1, 2 and 3 with a
                    // 3-second sleep between them, 6 seconds of sleeping in all; there is no sleep
                    // after the last poll.
                    for (int i = 1; i <= times; i++)
                    {
                        Log4NetService.NotesToFile("接口" + url + " 超时异常queryresultid=" + queryresultid + "，准备第" + i.ToString() + "次调用通用查询接口....");
                        // QuerySynResult catches its own errors and always returns a result, so br
                        // is set after the first pass even when that poll fails.
                        br = QuerySynResult(queryresultid);
                        if (br.Success)
                        {
                            break;
                        }
                        if (i < times)
                        {
                            Thread.Sleep(3000);//3秒调用一次
                        }
                    }
                    if (br != null && br.Success)
                    {
                        // On success the method returns QuerySynResult's Message, which is the raw
                        // reply of the query-result endpoint rather than a reply from the original
                        // URL.
                        temp = br.Message;
                        Log4NetService.NotesToFile("接口" + url + " 超时异常queryresultid=" + queryresultid + "，查询到结果：" + temp);
                    }
                    else
                    {
                        Log4NetService.NotesToFile("接口" + url + " 超时异常queryresultid=" + queryresultid + "，未查询到结果");
                        Log4NetService.NotesToFile("返回" + url + "   ==>  " + temp);
                        // When polling finds nothing, the original WebException is rethrown after
                        // the attempt is logged.
                        throw e;
                    }
                }
                else
                {
                    throw e;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            // The reply is logged only for URLs that passed the logging filter above.
            if (IsNotesToFile)
            {
                Log4NetService.NotesToFile("返回" + url + "   ==>  " + temp);
            }
            return temp;
        }
        /// <summary>
        /// ZMHttpRequestLoading
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicParam"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static string ZMHttpRequestLoading(string url, Dictionary<string, string> dicParam, string loadingtext = "", int timeout = 0)
        {
            // ret is written by the background work and read by this thread's wait loop; null
            // means no reply yet.
            string ret = null;
            if (string.IsNullOrWhiteSpace(loadingtext))
            {
                loadingtext = "操作中，请耐心等待......";
            }
            BusLoadingWait BusLoading = new BusLoadingWait(loadingtext);
            // The work calls ZMHttpRequest with dicParam, which that call changes by adding the
            // shared fields and sign.
            BusLoading.BWAsyn.DoWork += delegate (object s, DoWorkEventArgs e)
              {
                  ret = ZMHttpRequest(url, dicParam, 0);
              };
            BusLoading.RunBWAsyn();
            // Spins without sleeping until ret is set or TimeOutService(1) reports a timeout, so a
            // fast reply returns without any dialog appearing.
            TimeOutService outTime = new TimeOutService(1);
            while (!outTime.isTimeOut())
            {
                if (ret != null)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }
            // Only a slow reply shows the modal loading dialog; a dialog result of false returns
            // the empty string, and any other result returns ret as it stands at that moment.
            if (ret == null)
            {
                bool? istrue = BusLoading.ShowDialog();
                if (istrue == false)
                {
                    return "";
                }
            }
            return ret;
        }
        /// <summary>
        /// 判断是否成功调用
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool isSuccess(JObject obj)
        {
            // Success means a retcode token whose text is exactly 0, so both the string "0" and
            // the number 0 pass, while a missing retcode, the -1 replies from ZMHttpRequest's
            // gates, or 1 all fail; a null obj throws NullReferenceException.
            JToken retcode = obj["retcode"];
            if (retcode != null && "0".Equals(retcode.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shared serializer settings, null until the first ZMHttpRequest call runs
        /// JsonConverSetting; the download helpers pass it to DeserializeObject.
        /// </summary>
        public static JsonSerializerSettings JsonSeriSetting;

        /// <summary>
        /// 设置全局忽略空属性
        /// </summary>
        private static void JsonConverSetting()
        {
            // The null check makes the install happen once per process.
            // JsonConvert.DefaultSettings then applies to every JsonConvert call that does not
            // pass its own settings, so null properties are left out of all later serialized
            // payloads.
            if (JsonSeriSetting == null)
            {
                JsonSeriSetting = new Newtonsoft.Json.JsonSerializerSettings();
                // The lambda runs each time Json.NET asks for defaults: it re-applies
                // NullValueHandling.Ignore and returns the same shared instance, so other changes
                // made to JsonSeriSetting carry into later calls.
                JsonConvert.DefaultSettings = () =>
                {
                    JsonSeriSetting.NullValueHandling = NullValueHandling.Ignore;
                    return JsonSeriSetting;
                };
            }
        }



        /// <summary>
        /// TableDown
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="incrementUpdate"></param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static string TableDown(string tablename, bool incrementUpdate, int page = 1)
        {
            // Returns the raw reply, or the empty string when ZMHttpRequest throws; the offline
            // and server-status gates instead return their retcode -1 JSON, which callers see as a
            // non-empty failure.
            string ret = "";
            try
            {
                String lastRequestTime = "";
                // An incremental request sends the last request time so only changed rows come
                // back; otherwise updatetime is left empty.
                if (incrementUpdate)
                {
                    lastRequestTime = CommBusiness.GetLastRequestTime();
                }

                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("tablename", tablename);//表名
                // Each page holds up to 5000 rows, and page selects which slice, starting at 1.
                postData.Add("pagesize", "5000");
                postData.Add("page", page.ToString());
                postData.Add("updatetime", lastRequestTime);//传入时间表示变化中都数据查询,不传表示查询全部数据

                string surl = Constants.SERVER_URL + "/update/tabledown.do";

                Log4NetService.NotesToFile("请求" + surl + ", tablename=" + tablename);
                // Constants.UpdateDataTimeOut is requested, but ZMHttpRequest's timeout rule can
                // replace it with the configured HttpTimeOut.
                ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);
                Log4NetService.NotesToFile("返回" + surl + ", tablename=" + tablename);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile(tablename + "请求接口TableDown异常:" + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Takes the update time directly instead of reading it from CommBusiness and always asks
        /// for page 1, so only the first 5000-row slice is requested.
        /// </summary>
        public static string TableDown(string tablename, string updatetime)
        {
            string ret = "";
            try
            {

                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("tablename", tablename);//表名
                postData.Add("pagesize", "5000");
                postData.Add("page", "1");
                postData.Add("updatetime", updatetime);//传入时间表示变化中都数据查询,不传表示查询全部数据

                string surl = Constants.SERVER_URL + "/update/tabledown.do";

                ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);

            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile(tablename + "请求接口TableDown异常:" + e.Message);
            }
            return ret;
        }
        /// <summary>
        /// 检查类别
        /// </summary>
        /// <param name="increment"></param>
        /// <returns></returns>
        public static List<t_bi_type_Model> CheckType(bool increment)
        {
            // Starts as an empty list, so failed requests, failure retcodes, blank data and
            // exceptions all return an empty list rather than null.
            List<t_bi_type_Model> resultList = new List<t_bi_type_Model>();
            try
            {
                string ret = TableDown("t_bi_type", increment);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    // The reply must be a JSON object; an array or malformed JSON makes the cast
                    // or parse throw, which the catch below logs.
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        // A missing data field reads as empty text and leaves the list empty.
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_type_Model>>(dataret).ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckType异常:" + e.ToString());
            }

            return resultList;
        }

        /// <summary>
        /// 下载广告签单配置
        /// </summary>
        public static List<t_bi_advert_material_Model> DownAdvertSignTable(bool increment)
        {
            // Downloads the advert material table; besides returning the rows it updates the play
            // time held by CommBusiness.
            List<t_bi_advert_material_Model> resultList = new List<t_bi_advert_material_Model>();
            try
            {
                string ret = TableDown("t_bi_advert_material", increment);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_advert_material_Model>>(dataret).ToList();
                            // Only the first row's playtime is used: it is multiplied by 1000,
                            // cached in CommBusiness and saved as the advertplaytime parameter, so
                            // playtime 5 stores 5000.
                            if (resultList != null && resultList.Count > 0)
                            {
                                CommBusiness.AdvertSetupPlayTime = (resultList[0].playtime) * 1000;
                                DBBusiness.ParamBusiness.UpdateParameter(new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), "advertplaytime", CommBusiness.AdvertSetupPlayTime.ToString(), "SysParam"));
                                Log4NetService.NotesToFile("获取到每个素材明细的执行时长为：" + CommBusiness.AdvertSetupPlayTime.ToString() + " 秒");
                            }
                            else
                            {
                                // An empty data array falls back to 3000; a failed request or
                                // blank data leaves AdvertSetupPlayTime unchanged.
                                CommBusiness.AdvertSetupPlayTime = 3000;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口DownAdvertSignTable异常:" + e.ToString());
            }
            return resultList;
        }

        /// <summary>
        /// Reads the t_bi_product table but maps each row onto t_label_queue_info_Model, matching
        /// properties by name.
        /// </summary>
        public static List<t_label_queue_info_Model> CheckLabelInfo(bool increment, int page)
        {
            List<t_label_queue_info_Model> resultList = new List<t_label_queue_info_Model>();
            try
            {
                string ret = TableDown("t_bi_product", increment, page);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_label_queue_info_Model>>(dataret).ToList();
                        }
                    }
                }
                else
                {
                    // A blank reply returns null, while a parsed failure or empty data returns an
                    // empty list, so callers can tell no reply from an empty page.
                    return null;
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckLabelInfo异常:" + e.ToString());
            }
            return resultList;
        }


        /// <summary>
        /// 检查商品
        /// </summary>
        /// <returns></returns>
        public static List<t_bi_product_Model> CheckProduct(bool increment, int page)
        {
            // Paged product download; the same null-versus-empty rule as CheckLabelInfo applies.
            List<t_bi_product_Model> resultList = new List<t_bi_product_Model>();
            try
            {
                string ret = TableDown("t_bi_product", increment, page);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_product_Model>>(dataret).ToList();
                        }
                    }
                }
                else
                {
                    // Null here means TableDown returned nothing, including when it swallowed an
                    // exception.
                    return null;
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckProduct异常:" + e.ToString());
            }
            return resultList;
        }
        /// <summary>
        /// Unlike the paged overload, a blank reply gives an empty list, never null, and only the
        /// first page is requested.
        /// </summary>
        public static List<t_bi_product_Model> CheckProduct(string updatetime)
        {
            List<t_bi_product_Model> resultList = new List<t_bi_product_Model>();
            try
            {
                string ret = TableDown("t_bi_product", updatetime);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_product_Model>>(dataret).ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckProduct异常:" + e.ToString());
            }
            return resultList;
        }

        /// <summary>
        /// 检查商品规格
        /// </summary>
        /// <returns></returns>
        public static List<t_bi_product_size_Model> CheckProductSize(string updatetime)
        {
            // Downloads product sizes changed since updatetime, or every size when it is empty.
            List<t_bi_product_size_Model> resultList = new List<t_bi_product_size_Model>();
            try
            {
                string ret = TableDown("t_bi_product_size", updatetime);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_product_size_Model>>(dataret).ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckProductSize异常:" + e.ToString());
            }
            return resultList;
        }


        /// <summary>
        /// 检查商品条码规格
        /// </summary>
        /// <returns></returns>
        public static List<t_bi_product_barcode_Model> CheckProductbarcode(string updatetime)
        {
            // Downloads product barcodes changed since updatetime, or every barcode when it is
            // empty.
            List<t_bi_product_barcode_Model> resultList = new List<t_bi_product_barcode_Model>();
            try
            {
                string ret = TableDown("t_bi_product_barcode", updatetime);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_product_barcode_Model>>(dataret).ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckProductbarcode异常:" + e.ToString());
            }
            return resultList;
        }

        /// <summary>
        /// 下载表
        /// </summary>
        /// <returns></returns>
        public static List<T> CheckTableDown<T>(bool increment, string tablename, int page = 1)
        {
            // Generic form of the paged download: T must be a type Json.NET can fill from the rows
            // of tablename; a blank reply returns null and an exception an empty list.
            List<T> resultList = new List<T>();
            try
            {
                string ret = TableDown(tablename, increment, page);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<T>>(dataret).ToList();
                        }
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckTableDown异常:" + e.ToString());
            }
            return resultList;
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        public static string LoginSystem(string account, string user, string pwd)
        {
            try
            {
                // The form always includes an empty clientname alongside either mobile or code.
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("clientname", "");
                // A user of exactly 11 characters, such as 12345678901, is sent as mobile,
                // anything else such as 0012 as code; a null user throws here and the method
                // returns the empty string.
                if (user.Length == 11)
                {
                    postData.Add("mobile", user);//登录手机号
                }
                else
                {
                    postData.Add("code", user);//登录工号
                }
                postData.Add("pwd", pwd);
                postData.Add("account", account);
                string surl = Constants.SERVER_URL + "/sys/login.do";
                // Passes 10 as the timeout; sys/login is exempt from the rabbit check in
                // ZMHttpRequest but not from the offline and connection checks.
                return ZMHttpRequest(surl, postData, 10);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口LoginSystem异常:" + e.ToString());
            }
            // Reached only after an exception, so the empty string marks a failed call.
            return "";
        }



        /// <summary>
        /// 更新服务器端参数
        /// </summary>
        /// <param name="list"></param>
        public static void UpdateServerParam(List<t_bi_parameter_Model> list)
        {
            try
            {
                // Sends one setparam request per parameter with an empty memo and ignores each
                // reply; the first exception ends the loop, so later parameters are not sent.
                foreach (var item in list)
                {
                    Dictionary<string, string> postData = new Dictionary<string, string>();
                    postData.Add("code", item.code);
                    postData.Add("value", item.value);
                    postData.Add("memo", "");

                    string surl = Constants.SERVER_URL + "/param/setparam.do";
                    ZMHttpRequest(surl, postData);
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口setparam异常:" + e.Message);
            }
        }

        /// <summary>
        /// 通用表数据update
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="data"></param>
        /// <param name="delwhere"></param>
        /// <param name="userkey"></param>
        /// <returns></returns>
        public static string TableUpdate(string tablename, string data, string delwhere, string userkey)
        {
            // delwhere and userkey are forwarded unchanged; UploadProductInfo, SynProductType and
            // UploadHotSaleProducts call this with both empty.
            string ret = "";
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("tablename", tablename);//表名
                postData.Add("data", data);//更新数据
                postData.Add("delwhere", delwhere);//删除条件
                postData.Add("userkey", userkey);//唯一值

                string surl = Constants.SERVER_URL + "/update/tableupdate.do";
                ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);

            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile(tablename + "请求接口TableUpdate异常:" + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// 多表数据update
        /// </summary>
        /// <param name="data"></param>
        /// <param name="hand"></param>
        /// <returns></returns>
        public static string MultiTableUpdate(string data, string hand)
        {
            string ret = "";
            try
            {
                // data is a JSON array of {tablename, data} objects, the shape built by
                // UpLoadHalfDraw, UploadHandOver and UploadMonitor; the tablesupdate URL is exempt
                // from ZMHttpRequest's payload logging.
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("data", data);//更新数据
                postData.Add("hand", hand);//固定传空字符
                string surl = Constants.SERVER_URL + "/update/tablesupdate.do";
                ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);

            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口MultiTableUpdate异常:" + e.Message);
            }
            return ret;
        }


        /// <summary>
        /// 从服务器下载数据完成后，执行的转换业务
        /// </summary>
        /// <param name="sAccount"></param>
        /// <returns></returns>
        public static string TranPosData(string sAccount, string sPsw)
        {
            string ret = "";
            try
            {
                // The password goes under the key pwd, which ZMHttpRequest masks in its request
                // log.
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("login", sAccount);
                postData.Add("pwd", sPsw);
                string surl = Constants.SERVER_URL + "/data/postransfer.do";
                ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口TranPosData异常:" + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// /上传单据
        /// </summary>
        /// <param name="auto"></param>
        /// <returns></returns>
        public static void UpLoadSaleInfo(bool auto = true)
        {
            MasterDBBusiness busi = new MasterDBBusiness();

            // auto is passed to GetUpLoadSaleInfo to select the bills; a null or empty result
            // returns before any request is made.
            List<UploadSaleBillModel> saleInfoList = busi.GetUpLoadSaleInfo(auto);
            if (saleInfoList == null || saleInfoList.Count <= 0)
            {
                return;
            }
            string successFlows = "";
            string failFlows = "";
            try
            {

                string saleInfoJson = JsonConvert.SerializeObject(saleInfoList);

                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("data", saleInfoJson);//数据
                string surl = Constants.SERVER_URL + "/sale/saleflow.do";
                // Batches of more than 10 bills are not logged at all, since the saleflow URL is
                // also excluded from ZMHttpRequest's own logging; 10 or fewer log both the payload
                // and the reply here.
                bool isLogger = saleInfoList.Count > 10 ? false : true; //判断是否记录日志
                if (isLogger)
                {
                    Log4NetService.NotesToFile("上传单据开始:" + saleInfoJson);
                }
                string ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);
                if (isLogger)
                {
                    Log4NetService.NotesToFile("单据返回:" + ret);
                }
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        //{"retcode":"0","retmsg":"处理成功","data":[{"retcode":"1","retmsg":"ok","data":"201808131000002"}],"otherdata":null}
                        var arry = (JArray)obj["data"];
                        if (arry != null)
                        {
                            // Each array item reports one bill: isSuccess on the item requires an
                            // item retcode of 0, and the item's data holds the flow id that goes
                            // into the success or the failure list.
                            foreach (JToken item in arry)
                            {
                                JObject objItem = (JObject)item;
                                if (isSuccess(objItem))
                                {
                                    // Lists are comma-separated without quotes, so flows A then B
                                    // give A,B.
                                    successFlows += (successFlows.Length == 0 ? "" : ",") + objItem["data"].ToString();
                                }
                                else
                                {
                                    failFlows += (failFlows.Length == 0 ? "" : ",") + objItem["data"].ToString();
                                }
                            }
                        }
                        // Accepted flows go to UpdateSaleMasterUpFlag and rejected ones to
                        // UpdateSaleMasterUpLoadNums, so each reported bill reaches exactly one of
                        // the two.
                        if (successFlows.Length > 0)
                        {
                            busi.UpdateSaleMasterUpFlag(successFlows);
                        }
                        if (failFlows.Length > 0)
                        {
                            busi.UpdateSaleMasterUpLoadNums(failFlows);
                        }
                    }
                    else
                    {
                        // A top-level failure is only logged, and no local bill is touched.
                        Log4NetService.NotesToFile("上传单据异常 " + ret);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("上传单据异常 " + e.Message);
            }
        }


        /// <summary>
        /// 查询服务器数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="page"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public static string Query(string sql, int page, int pagesize)
        {
            var querydata = new Dictionary<string, string>();
            querydata.Add("sql", sql);
            // page and pagesize are sent only when non-zero, and the whole set is wrapped as JSON
            // under one data field: Query("select 1", 2, 0) sends data={"sql":"select
            // 1","page":"2"}.
            if (page != 0)
            {
                querydata.Add("page", page.ToString());
            }
            if (pagesize != 0)
            {
                querydata.Add("pagesize", pagesize.ToString());
            }
            var dataDic = new Dictionary<string, string>();
            dataDic.Add("data", Newtonsoft.Json.JsonConvert.SerializeObject(querydata));
            string surl = Constants.SERVER_URL + "/sale/query.do";
            Log4NetService.NotesToFile("请求查询服务器Query接口 " + sql);
            string ret = "";
            try
            {
                // The sale/query.do URL is excluded from ZMHttpRequest's payload logging, so only
                // the SQL line above and a short marker are logged; errors return the empty
                // string.
                ret = ZMHttpRequest(surl, dataDic, 0);
                Log4NetService.NotesToFile("返回查询服务器Query接口");
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求查询服务器数据接口Query异常:" + e.Message);
            }
            return ret;
        }


        /// <summary>
        /// 检查是否有重复账号
        /// </summary>
        /// <param name="cond"></param>
        /// <returns></returns>
        public static BusunessResult AccountQuery(string cond)
        {
            // success becomes true only when the reply succeeds and its data holds at least one
            // store; the first store becomes the result data.
            bool success = false;
            string msg = "";
            sys_store_Model store = null;
            try
            {
                Dictionary<string, string> dataDic = new Dictionary<string, string>();
                dataDic.Add("cond", cond);

                string surl = Constants.SERVER_URL + "/sys/queryaccount.do";
                string ret = ZMHttpRequest(surl, dataDic, 0);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(ret);

                    if (isSuccess(obj))
                    {

                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            List<sys_store_Model> list = JsonConvert.DeserializeObject<List<sys_store_Model>>(obj["data"].ToString());
                            if (list.Count > 0)
                            {
                                success = true;
                                store = list[0];
                            }
                        }
                    }
                    else
                    {
                        // A failure reply without retmsg throws here; the catch logs it and msg
                        // stays empty.
                        msg = obj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口AccountQuery异常:" + e.Message);
            }
            return new BusunessResult(success, msg, store);
        }


        /// <summary>
        /// 业务表请求后台返回BusunessResult
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public static BusunessResult BRZMHttpRequest(string url, Dictionary<string, string> dicParam)
        {
            // Success follows the retcode alone, so a successful reply with no data still reports
            // success with null data.
            bool success = false;
            string msg = "";
            dynamic data = null;

            try
            {
                string temp = ZMHttpRequest(url, dicParam, 0);
                if (!string.IsNullOrWhiteSpace(temp))
                {
                    var obj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(temp);
                    if (isSuccess(obj))
                    {
                        success = true;
                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            // The data text is parsed again without a target type, so objects and
                            // arrays come back as Json.NET tokens behind the dynamic result.
                            var objget = Newtonsoft.Json.JsonConvert.DeserializeObject(obj["data"].ToString());
                            if (objget != null)
                            {
                                data = objget;
                            }
                        }
                    }
                    else
                    {
                        msg = obj["retmsg"].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // The exception message is handed back in the result as well as logged.
                msg = e.Message;
                Log4NetService.NotesToFile("请求接口BRZMHttpRequest异常:" + e.ToString());
            }
            return new BusunessResult(success, msg, data);
        }

        /// <summary>
        /// 上传商品信息
        /// </summary>
        public static void UploadProductInfo()
        {
            // Only products returned by QueryLocalAddProduct are sent; an empty list returns
            // without a request.
            List<t_bi_product_Model> modelList = DBBusiness.ProductBusiness.QueryLocalAddProduct();
            if (modelList.Count <= 0)
            {
                return;
            }
            try
            {
                string tablename = "t_bi_product";

                string jsonData = JsonConvert.SerializeObject(modelList);

                string ret = TableUpdate(tablename, jsonData, "", "");
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    // Here the outcome is judged by the presence of data, not by isSuccess; a
                    // reply without data logs its retmsg.
                    if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                    {
                        //[{"retcode":"1","retmsg":"ok","id":177,"oldid":"33"}]
                        JArray arry = (JArray)obj["data"];
                        // Reply items are matched to modelList by position, so item i must
                        // describe product i; a reply longer than the list overruns it and the
                        // ArgumentOutOfRangeException is logged below.
                        int i = 0;
                        foreach (JToken item in arry)
                        {
                            JObject o = (JObject)item;
                            //更新成功的在这里打上标记
                            if (o["retcode"] != null && o["retcode"].ToString() == "1")
                            {
                                var productid = modelList[i].productid;
                                // A missing or blank server id is stored as 0; with the sample
                                // reply, the product at position 0 is flagged with server id 177.
                                var id = o["id"] == null || (o["id"] != null && string.IsNullOrWhiteSpace(o["id"].ToString())) ? "0" : o["id"].ToString();
                                DBBusiness.ProductBusiness.UpdateProductUpFlag(productid, id);
                            }
                            // i advances for failed items too, keeping positions aligned with
                            // modelList.
                            i++;
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("UploadProductInfo异常:" + obj["retmsg"]);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UploadProductInfo异常:" + e.Message);
            }
        }

        /// <summary>
        /// 商品类别
        /// </summary>
        /// <param name="AddModels"></param>
        /// <returns></returns>
        public static BusunessResult SynProductType(ProductTypeModels AddModels)
        {
            bool success = false;
            string msg = "";
            dynamic data = null;
            var ret = "";
            string jsonData = "";
            string tablename = "t_bi_type";
            // The single type is wrapped in a one-element list because tableupdate takes a JSON
            // array.
            t_bi_type_Model type_model = AddModels;
            List<t_bi_type_Model> modelList = new List<t_bi_type_Model>();
            modelList.Add(type_model);
            jsonData = JsonConvert.SerializeObject(modelList);

            try
            {
                ret = TableUpdate(tablename, jsonData, "", "");
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        success = true;
                        if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                        {
                            JArray arry = (JArray)obj["data"];
                            foreach (JToken item in arry)
                            {
                                JObject o = (JObject)item;
                                // Takes the first reply item carrying an id; the result data is
                                // that JToken, not a converted number.
                                if (o["id"] != null)
                                {
                                    data = o["id"];
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        msg = obj["retmsg"].ToString();
                    }
                }
                else
                {
                    // An empty reply becomes a user-facing message, distinct from the retmsg of a
                    // failure reply.
                    msg = "服务器返回为空,请稍后再试";
                    Log4NetService.NotesToFile("SynchProductInfo异常:接口返回为空");
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("SynchProductInfo异常:" + e.Message);
                // Exceptions give a fixed user-facing message while the real one goes to the log.
                msg = "后台请求异常,请联系技术";
            }

            return new BusunessResult(success, msg, data);
        }


        /// <summary>
        /// 同步删除商品
        /// </summary>
        /// <param name="ProductList"></param>
        /// <returns></returns>
        public static BusunessResult SynchDelProductInfo(List<t_bi_product_Model> ProductList)
        {
            bool success = false;
            string msg = "";
            string data = string.Empty;
            // Product ids are joined with commas; an empty list sends an empty productids field.
            foreach (var item in ProductList)
            {
                if (string.IsNullOrWhiteSpace(data))
                {
                    data = item.productid;
                }
                else
                {
                    data = data + "," + item.productid;
                }
            }

            Dictionary<string, string> postData = new Dictionary<string, string>();
            string durl = Constants.SERVER_URL + "/data/delproduct";
            postData.Add("productids", data);
            try
            {
                // The delproduct URL has no .do suffix, and like the others it still passes
                // through the offline and server-status checks.
                string ret = ZMHttpRequest(durl, postData, 0);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        success = true;
                    }
                    else
                    {
                        msg = obj["retmsg"].ToString();
                    }
                }
                else
                {
                    msg = "服务器返回为空,请稍后再试";
                    Log4NetService.NotesToFile("SynchDelProductInfo异常:接口返回为空");
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("SynchDelProductInfo异常:" + e.Message);
                msg = e.Message;
            }
            return new BusunessResult(success, msg, null);
        }

        /// <summary>
        /// 电称同步商品信息
        /// </summary>
        /// <param name="ProductInfo"></param>
        /// <returns></returns>
        public static BusunessResult SynchElecProductInfo(t_bi_product_Model ProductInfo)
        {
            bool success = false;
            string msg = "";
            dynamic data = null;
            var ret = "";
            //由实体类T_ProductInfo转换成Json
            string ProdectInfoData = JsonConvert.SerializeObject(ProductInfo);

            // The whole product goes as one JSON document in the data field.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            string durl = Constants.SERVER_URL + "/data/addproduct.do";
            postData.Add("data", ProdectInfoData);

            try
            {
                ret = ZMHttpRequest(durl, postData, Constants.UpdateDataTimeOut);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        success = true;
                        // The new id comes from otherdata, not data, and is parsed without a
                        // target type.
                        if (obj["otherdata"] != null && !string.IsNullOrWhiteSpace(obj["otherdata"].ToString()))
                        {
                            object id = JsonConvert.DeserializeObject(obj["otherdata"].ToString());
                            if (id != null)
                            {
                                data = id;
                            }
                        }
                    }
                    else
                    {
                        msg = obj["retmsg"].ToString();
                    }
                }
                else
                {
                    msg = "服务器返回为空,请稍后再试";
                    Log4NetService.NotesToFile("SynchProductInfo异常:接口返回为空");
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("SynchProductInfo异常:" + e.Message);
                msg = e.Message;
            }
            return new BusunessResult(success, msg, data);
        }


        /// <summary>
        /// 同步商品信息
        /// </summary>
        /// <param name="ProductInfo"></param>
        /// <returns></returns>
        public static BusunessResult SynchProductInfo(t_bi_product_Model ProductInfo, ObservableCollection<ProductSizeModel> ProductSizeList = null, ObservableCollection<t_bi_product_barcode_Model> ProdcutBarCodeList = null, ObservableCollection<ProductColorSizeModel> ProductColorSizeList = null)
        {
            #region 初始化数据
            // ProductInfo is changed in place: codes, colorsizelist, colorlist, sizelist, sizedata
            // and packpage are appended to, so passing the same object twice sends the entries
            // twice, and each collection must be non-null when its matching argument is given.
            bool success = false;
            string msg = "";
            dynamic data = null;
            #endregion
            if (ProdcutBarCodeList != null)
            {
                foreach (var item in ProdcutBarCodeList)
                {
                    // A barcode with id 0 is sent with only its code, so no id field appears for
                    // it; a non-zero id is sent alongside the code.
                    if (item.id == 0)
                    {
                        var barcodeNoID = new { code = item.code };
                        ProductInfo.codes.Add(barcodeNoID);
                    }
                    else
                    {
                        var barcodeWithID = new { id = item.id, code = item.code };
                        ProductInfo.codes.Add(barcodeWithID);
                    }

                }
            }
            if (ProductColorSizeList != null)
            {
                foreach (var item in ProductColorSizeList)
                {
                    // Every colour-size row is sent as it is, and its colour and size codes are
                    // also gathered into colorlist and sizelist.
                    ProductInfo.colorsizelist.Add(item);

                    if (!string.IsNullOrWhiteSpace(item.colorcode))
                    {
                        var type = new { spid = ProductInfo.spid, productid = ProductInfo.productid, code = item.colorcode, status = 1 };
                        // Anonymous types compare by the values of all their properties, so
                        // Contains skips a colour already added with the same spid, productid,
                        // code and status; two rows with colorcode R yield one colour entry.
                        if (ProductInfo.colorlist.Contains(type) == false)
                        {
                            ProductInfo.colorlist.Add(type);
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(item.sizecode))
                    {
                        var type = new { spid = ProductInfo.spid, productid = ProductInfo.productid, code = item.sizecode, status = 1 };
                        if (ProductInfo.sizelist.Contains(type) == false)
                        {
                            ProductInfo.sizelist.Add(type);
                        }
                    }
                }
            }
            // itemtype selects how ProductSizeList is sent: 1 sends none of it, 7 sends each row
            // as sizedata, 6 and 8 as full packages, and any other type as packages with
            // packagerate.
            if (ProductInfo.itemtype != 1)
            {
                if (ProductInfo.itemtype == 7)
                {
                    if (ProductSizeList != null)
                    {
                        foreach (var item in ProductSizeList)
                        {
                            // For itemtype 7 each size row's productid is sent as packageid.
                            var sizedetail = new { sizename = item.sizename, sellprice = item.sellprice, mprice1 = item.mprice1, mprice2 = item.mprice2, mprice3 = item.mprice3, barcode = item.barcode, sizecode = item.sizecode, packageid = item.productid };
                            ProductInfo.sizedata.Add(sizedetail);
                        }
                    }
                }
                else if (ProductInfo.itemtype == 6 || ProductInfo.itemtype == 8)
                {

                    if (ProductSizeList != null)
                    {
                        foreach (var item in ProductSizeList)
                        {
                            var packages = new { barcode = item.barcode, unit = item.unit, sizename = item.sizename, packagenum = item.packagenum, packageflag = item.packageflag, packageid = item.packageid, sellprice = item.sellprice, mprice1 = item.mprice1 };
                            ProductInfo.packpage.Add(packages);
                            // packagenum and packageid are overwritten for each row, so the
                            // product ends up with the last row's values.
                            ProductInfo.packagenum = item.packagenum;
                            ProductInfo.packageid = item.packageid;
                        }
                    }

                }
                else
                {
                    if (ProductSizeList != null)
                    {
                        foreach (var item in ProductSizeList)
                        {
                            var packages = new { packageid = item.packageid, barcode = item.barcode, sizename = item.sizename, packagenum = item.packagenum, packagerate = item.packagerate };
                            ProductInfo.packpage.Add(packages);
                        }
                    }
                }

            }
            //由实体类T_ProductInfo转换成Json
            string ProdectInfoData = JsonConvert.SerializeObject(ProductInfo);

            Dictionary<string, string> postData = new Dictionary<string, string>();
            string surl = Constants.SERVER_URL + "/data/addproduct.do";
            postData.Add("data", ProdectInfoData);
            var ret = "";
            try
            {
                // Sent to addproduct.do, the same endpoint as SynchElecProductInfo, but with the
                // nested lists filled in above.
                ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);

                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        success = true;
                        // As in SynchElecProductInfo, the new product id is read from otherdata.
                        if (obj["otherdata"] != null && !string.IsNullOrWhiteSpace(obj["otherdata"].ToString()))
                        {
                            object id = JsonConvert.DeserializeObject(obj["otherdata"].ToString());
                            if (id != null)
                            {
                                data = id;
                            }
                        }

                    }
                    else
                    {
                        msg = obj["retmsg"].ToString();
                    }
                }
                else
                {
                    msg = "服务器返回为空,请稍后再试";
                    Log4NetService.NotesToFile("SynchProductInfo异常:接口返回为空");
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("SynchProductInfo异常:" + e.Message);
                msg = e.Message;
            }
            return new BusunessResult(success, msg, data);
        }



        /// <summary>
        /// 上传中途提款
        /// </summary>
        public static void UpLoadHalfDraw()
        {

            // Rows to upload come from TurnWorkBusiness; an empty list returns without a request.
            List<t_halfdraw_flow_Model> modelList = DBBusiness.TurnWorkBusiness.GetUploadHalfDraw<t_halfdraw_flow_Model>();
            if (modelList.Count <= 0)
            {
                return;
            }
            try
            {
                string tablename = "t_halfdraw_flow";


                // The payload is a one-element array of {tablename, data}, the shape
                // MultiTableUpdate expects.
                var para = new Dictionary<string, object>() { { "tablename", tablename }, { "data", modelList } };

                List<Dictionary<string, object>> paras = new List<Dictionary<string, object>>();
                paras.Add(para);

                string jsonData = JsonConvert.SerializeObject(paras);
                Log4NetService.NotesToFile("准备上传中途提款数据：" + jsonData);

                string ret = MultiTableUpdate(jsonData, "");
                if (!string.IsNullOrWhiteSpace(ret))
                {

                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        JObject objData = null;
                        if (obj["data"] != null)
                        {
                            // A successful reply carries data as an object keyed by table name,
                            // each entry a result array; a data value that is not an object makes
                            // the cast throw into the catch.
                            objData = (JObject)obj["data"];
                        }
                        if (objData != null)
                        {
                            string id = "";
                            // A missing table key gives a null array, and the foreach then throws,
                            // which the catch logs.
                            JArray arry = (JArray)objData[tablename];
                            foreach (JToken item in arry)
                            {
                                JObject o = (JObject)item;
                                if (o["retcode"] != null && "1" == o["retcode"].ToString())
                                {
                                    // Accepted rows (retcode 1) add their oldid in quotes, so
                                    // oldids 5 and 7 become '5','7' once the trailing comma is
                                    // cut; that list goes to UpdateHalfDrawUpflag.
                                    id += "'" + o["oldid"].ToString() + "',";//回参产品ID
                                }
                            }
                            if (id.Length > 0)
                            {
                                DBBusiness.TurnWorkBusiness.UpdateHalfDrawUpflag(id.Substring(0, id.Length - 1));
                            }
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("上传中途提款异常 " + ret);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("上传中途提款异常 " + e.Message);
            }
        }


        /// <summary>
        /// 上传交班
        /// </summary>
        public static void UploadHandOver()
        {
            // Hand-over masters to upload; an empty list returns before the detail query or any
            // request.
            List<t_sale_jkd_Model> modelList = HandOverBusiness.GetUploadHandOver<t_sale_jkd_Model>();
            if (modelList.Count <= 0)
            {
                return;
            }

            // Flow ids are quoted and comma-joined, so F1 and F2 give 'F1','F2', to fetch the
            // detail rows of exactly these hand-overs.
            string ids = "";
            foreach (var item in modelList)
            {
                ids += "'" + item.flowid + "',";
            }
            if (ids.Length > 0)
            {
                ids = ids.Substring(0, ids.Length - 1);
            }

            List<t_sale_jkd_detail_Model> modelList2 = HandOverBusiness.GetUploadHandOverFlow<t_sale_jkd_detail_Model>(ids);
            try
            {
                string tablename = "t_sale_jkd", tablename2 = "t_sale_jkd_detail";

                // Master and detail rows go in one request as two {tablename, data} entries,
                // masters first.
                List<Dictionary<string, object>> paras = new List<Dictionary<string, object>>() { new Dictionary<string, object>() { { "tablename", tablename }, { "data", modelList } } , new Dictionary<string, object>() { { "tablename", tablename2 }, { "data", modelList2 } } };
                string jsonData = JsonConvert.SerializeObject(paras);
                Log4NetService.NotesToFile("准备上传交班数据");

                string ret = MultiTableUpdate(jsonData, "");
                if (!string.IsNullOrWhiteSpace(ret))
                {

                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        JObject objData = null;
                        if (obj["data"] != null)
                        {
                            objData = (JObject)obj["data"];
                        }
                        if (objData != null)
                        {
                            //t_sale_jkd
                            string id = "";
                            // Only the t_sale_jkd results are read, so only master rows are
                            // flagged as uploaded.
                            JArray arry = (JArray)objData[tablename];
                            foreach (JToken item in arry)
                            {
                                JObject o = (JObject)item;
                                if (o["retcode"] != null && "1" == o["retcode"].ToString())
                                {
                                    id += "'" + o["oldid"].ToString() + "',";//回参产品ID
                                }
                            }
                            if (id.Length > 0)
                            {
                                HandOverBusiness.UpdateHandOverUpflag(id.Substring(0, id.Length - 1));
                            }
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("上传交班异常 " + ret);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("上传交班异常 " + e.Message);
            }
        }


        /// <summary>
        /// 更新检查
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static versioninfo CheckVersion(string version, string appid = "10000")
        {
            versioninfo info = null;
            try
            {
                // isdebug is 1 for test builds and 0 otherwise, chosen by
                // CommBusiness.IsTestVersion.
                string isdebug = CommBusiness.IsTestVersion ? "1" : "0";
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("appid", appid);
                postData.Add("clienttype", "1");
                postData.Add("vcode", version);
                postData.Add("isdebug", isdebug);

                string surl = Constants.SERVER_URL + "/version/getversion.do";
                string testVersion = ZMHttpRequest(surl, postData, 0);
                if (!string.IsNullOrWhiteSpace(testVersion))
                {
                    var obj = (JObject)JsonConvert.DeserializeObject(testVersion);
                    if (isSuccess(obj))
                    {
                        var otherdata = obj["otherdata"];
                        if (obj["data"] != null)
                        {
                            var arry = (JArray)obj["data"];
                            var stemp = ((JArray)obj["data"]).ToString();
                            // Every item whose vcode exceeds version replaces info, so the last
                            // such item in the reply wins; the method returns null when no item is
                            // newer.
                            foreach (JToken item in arry)
                            {
                                var objItem = (JObject)item;

                                var vcode = objItem["vcode"];
                                // Both vcode and version go through Convert.ToInt32; a non-numeric
                                // value throws, and the empty catch below returns whatever info
                                // holds at that moment.
                                if (vcode != null && Convert.ToInt32(vcode) > Convert.ToInt32(version))
                                {

                                    info = new versioninfo();
                                    info.vcode = Convert.ToInt32(vcode);
                                    // cname and updateaddress are read without null checks; a
                                    // missing one throws and ends the scan the same way.
                                    info.vname = objItem["cname"].ToString();
                                    info.updateaddress = objItem["updateaddress"].ToString();
                                    if (objItem["forceupdate"] != null && !string.IsNullOrWhiteSpace(objItem["forceupdate"].ToString()))
                                    {
                                        info.forceupdate = Convert.ToInt32(objItem["forceupdate"].ToString());
                                    }
                                    if (objItem["memo"] != null)
                                    {
                                        info.remark = objItem["memo"].ToString();
                                    }
                                    if (objItem["updateinfo"] != null)
                                    {
                                        info.updateinfo = objItem["updateinfo"].ToString();
                                    }

                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return info;
        }
        /// <summary>
        /// 更新服务信息
        /// </summary>
        /// <returns></returns>
        public static void UpdateServerUpLoadFlag(string id)
        {
            // Reports the given machine id to finishup.do; the reply is ignored and errors are
            // logged.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("machid", id);
            string surl = Constants.SERVER_URL + "/sys/finishup.do";
            try
            {
                ZMHttpRequest(surl, postData, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdateServerUpLoadFlag异常： " + e.Message);
            }
        }

        public static BusunessResult GetCloudProduct(string barcode)
        {
            bool success = false;
            string msg = "";
            object data = null;
            // Only the systemParam offline flag is checked; this call bypasses ZMHttpRequest, so
            // there is no sign, no shared fields and no connection or server-status check.
            if (CommBusiness.systemParam != null && !CommBusiness.systemParam.IsOnline)
            {
                msg = "网络中断无法获取云数据库商品数据";
                return new BusunessResult(success, msg, data);
            }
            Dictionary<string, string> dataDic = new Dictionary<string, string>();
            dataDic.Add("sdogid", CommBusiness.GetSPID().ToString());
            dataDic.Add("regnum", "1");
            dataDic.Add("barcode", barcode);
            // sparm1 is the lowercase MD5 hex of SPID, sparm2 the MD5 of the barcode followed by
            // the GetTenTimestamp value, and sparm3 that value itself.
            dataDic.Add("sparm1", MD5Encrypt(CommBusiness.GetSPID().ToString()));
            dataDic.Add("sparm2", MD5Encrypt(barcode + CommBusiness.GetTenTimestamp()));
            dataDic.Add("sparm3", CommBusiness.GetTenTimestamp());
            dataDic.Add("sparm4", "");
            dataDic.Add("barcodetype", "yzm");
            string surl = Constants.GoodsInfoURI;

            // Errors from httpGet, XML parsing or JSON parsing are not caught here and reach the
            // caller.
            string result = HttpUtils.httpGet(surl, dataDic);
            if (!string.IsNullOrWhiteSpace(result))
            {

                // The reply is XML whose root text is the JSON document, so ReadXmlJson unwraps it
                // before parsing.
                var obj = (JObject)JsonConvert.DeserializeObject(ReadXmlJson(result));
                // This service marks success with retcode 1, unlike the 0 that isSuccess expects.
                if (obj["retcode"] != null && "1".Equals(obj["retcode"].ToString()))
                {
                    success = true;
                    // Missing fields become empty strings, so the six keys are always present in a
                    // successful result.
                    data = new Dictionary<string, string>()
                    {
                        { "name",obj["item_name"]==null?"":obj["item_name"].ToString()},
                        { "unit",obj["unit_no"]==null?"":obj["unit_no"].ToString()},
                        { "size",obj["item_size"]==null?"":obj["item_size"].ToString()},
                        { "home",obj["item_area"]==null?"":obj["item_area"].ToString()},
                        { "inprice",obj["inprice"]==null?"":obj["inprice"].ToString()},
                        { "sellprice",obj["sellprice"]==null?"":obj["sellprice"].ToString()}
                    };
                }
                else
                {
                    msg = obj["retmsg"] == null ? "" : obj["retmsg"].ToString();
                    Log4NetService.NotesToFile("ClientSynBusiness.GetCloudProduct失败:" + msg);
                }
            }
            else
            {
                Log4NetService.NotesToFile("ClientSynBusiness.GetCloudProduct返回为空");
            }
            return new BusunessResult(success, msg, data);
        }


        /// <summary>
        /// MD5 加密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string MD5Encrypt(string input)
        {
            // Null or empty input returns null rather than a hash; otherwise the UTF-8 bytes are
            // hashed and written as 32 lowercase hex digits.
            if (string.IsNullOrEmpty(input))
            {
                return null;
            }
            //创建MD5对象
            MD5CryptoServiceProvider md5Hash = new MD5CryptoServiceProvider();
            //将输入字符串转换成字节数组
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            //创建一个Stringbuild对象
            StringBuilder strBuilder = new StringBuilder();
            //遍历字节数组
            for (int i = 0; i < data.Length; i++)
            {
                //将遍历的元素转换成十六进制字符串；   
                strBuilder.Append(data[i].ToString("x2"));
            }
            //返回加密结果
            return strBuilder.ToString();
        }

        public static string ReadXmlJson(string postStr)
        {
            // Setting XmlResolver to null keeps LoadXml from fetching external DTDs or entities
            // named in the text.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(postStr);
            XmlElement root = xmldoc.DocumentElement;
            // InnerText joins all text under the root, so <r>{"a":1}</r> yields {"a":1}; text that
            // is not well-formed XML throws XmlException.
            return root.InnerText;
        }
        /// <summary>
        /// 同步写入操作日志
        /// </summary>
        /// <param name="menuname"></param>
        /// <param name="operate"></param>
        public static void SynSysLog(string menuname, string operate)
        {
            try
            {
                if (CommBusiness.systemParam != null && !CommBusiness.systemParam.IsOnline)
                {
                    return;//关闭的就返回了，不需要打印日志了，免得日志文件太大
                }
                else
                {
                    Dictionary<string, string> dataDic = new Dictionary<string, string>();
                    // The field name mmenuname is sent as it stands.
                    dataDic.Add("mmenuname", menuname);
                    dataDic.Add("operate", operate);


                    string surl = Constants.SERVER_URL + "/sys/log";
                    string ret = ZMHttpRequest(surl, dataDic, 0);
                    if (!string.IsNullOrWhiteSpace(ret))
                    {
                        var obj = (JObject)JsonConvert.DeserializeObject(ret);
                        // A failure reply logs its retmsg; one without retmsg throws and lands in
                        // the catch.
                        if (!isSuccess(obj))
                        {
                            Log4NetService.NotesToFile("SynSysLog失败:" + obj["retmsg"].ToString());
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("SynSysLog异常:接口返回为空");
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("SynSysLog异常:" + e.Message);
            }
        }

        /// <summary>
        /// 同步OEM信息
        /// </summary>
        public static void CheckOEM()
        {
            // Runs only when OEMService.OEMID is positive; otherwise nothing is requested.
            if (OEMService.OEMID > 0)
            {
                try
                {
                    Dictionary<string, string> postData = new Dictionary<string, string>();
                    postData.Add("oemid", OEMService.OEMID.ToString());

                    string surl = Constants.SERVER_URL;
                    // The URL is the part of SERVER_URL before /YzmSvr plus /queryOem, so
                    // A/YzmSvr/B becomes A/queryOem; when /YzmSvr is absent or at index 0 the
                    // request goes to SERVER_URL unchanged.
                    int ind = surl.IndexOf("/YzmSvr");
                    if (ind > 0)
                    {
                        surl = surl.Substring(0, ind) + "/queryOem";
                    }

                    string ret = ZMHttpRequest(surl, postData, 0);
                    if (!string.IsNullOrWhiteSpace(ret))
                    {
                        var obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                        if (isSuccess(obj))
                        {
                            string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                            if (!string.IsNullOrWhiteSpace(dataret))
                            {
                                // data is a single object here, not a list, and is handed to
                                // OEMService.UpdateOEM.
                                t_oem_Model m = JsonConvert.DeserializeObject<t_oem_Model>(dataret);
                                OEMService.UpdateOEM(m);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("请求接口CheckOEM异常:" + e.ToString());
                }
            }
        }


        /// <summary>
        /// 检查商品颜色尺寸
        /// </summary>
        /// <returns></returns>
        public static List<ProductColorSizeModel> CheckProductColorSize(string updatetime)
        {
            // Downloads colour-size rows changed since updatetime; its catch logs under the
            // CheckProductbarcode label.
            List<ProductColorSizeModel> resultList = new List<ProductColorSizeModel>();
            try
            {
                string ret = TableDown("t_bi_product_colorsize_list", updatetime);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<ProductColorSizeModel>>(dataret).ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckProductbarcode异常:" + e.ToString());
            }
            return resultList;
        }

        /// <summary>
        /// 重置服务器客户端删除标识
        /// </summary>
        public static void ResetServerMachNofity()
        {
            string surl = Constants.SERVER_URL + "/sys/cleardelflag.do";
            try
            {
                // An empty dictionary still carries the shared fields and sign that ZMHttpRequest
                // adds.
                ZMHttpRequest(surl, new Dictionary<string, string> { }, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("ResetServerMachNofity异常： " + e.Message);
            }
        }

        /// <summary>
        /// 生成商品条码
        /// </summary>
        public static string GenProdcutBarCode(string typeid, string plu)
        {
            string barcode = "";
            try
            {
                // Returns the server's data text as the barcode, or the empty string on a failure
                // reply, an empty reply or any exception.
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("typeid", typeid);
                postData.Add("plu", plu);

                string surl = Constants.SERVER_URL + "/data/barCodeGeneration.do";
                string ret = ZMHttpRequest(surl, postData, 0);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        barcode = obj["data"].ToString();
                    }
                }
            }
            catch
            {
            }
            return barcode;
        }

        /// <summary>
        /// 同步电子秤热销商品
        /// </summary>
        public static void UploadHotSaleProducts()
        {
            // Only hot-sale rows returned by QueryLocalAddHotSaleProduct are sent; an empty list
            // returns without a request.
            List<t_bi_product_hotsale_Model> modelList = DBBusiness.ProductBusiness.QueryLocalAddHotSaleProduct();
            if (modelList.Count <= 0)
            {
                return;
            }            

            try
            {
                string tablename = "t_bi_product_hotsale";

                string jsonData = JsonConvert.SerializeObject(modelList);

                string ret = TableUpdate(tablename, jsonData, "", "");
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                    {
                        //[{"retcode":"1","retmsg":"ok","id":177,"oldid":"7777770"},{"retcode":"1","retmsg":"ok","id":178,"oldid":"7777771"}]
                        JArray arry = (JArray)obj["data"];
                        // Reply items are matched to modelList by position, as in
                        // UploadProductInfo; i advances for failed items too.
                        int i = 0;
                        string delIds = "";
                        foreach (JToken item in arry)
                        {
                            JObject o = (JObject)item;
                            //更新成功的在这里打上标记
                            if (o["retcode"] != null && o["retcode"].ToString() == "1")
                            {
                                // Rows with appupdateflag 2 are gathered for local deletion once
                                // the server accepts them; other rows are re-flagged with a server
                                // id.
                                if (modelList[i].appupdateflag != 2)
                                {
                                    var id = modelList[i].id.ToString();
                                    // A missing or blank server id becomes 0 before the flag-3
                                    // override below.
                                    var serverId = o["id"] == null || (o["id"] != null && string.IsNullOrWhiteSpace(o["id"].ToString())) ? "0" : o["id"].ToString();
                                    if (modelList[i].appupdateflag == 3)//如果是先新增后删除的,发到服务器后serverId 就是0
                                    {
                                        serverId = id;
                                    }
                                    DBBusiness.ProductBusiness.UpdateHotSaleProductUpFlag(serverId, id);
                                }
                                else
                                {
                                    // Ids to delete are comma-joined without quotes, and the
                                    // trailing comma is trimmed before DeleteHotSaleProducts.
                                    delIds = delIds + modelList[i].id.ToString() + ",";
                                }

                            }

                            i++;
                        }
                        if (delIds.Length > 0)
                        {
                            delIds = delIds.TrimEnd(',');
                            DBBusiness.ProductBusiness.DeleteHotSaleProducts(delIds);
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("UploadHotSaleProducts异常:" + obj["retmsg"]);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UploadHotSaleProducts异常:" + e.Message);
            }
        }

        /// <summary>
        /// 更新注册相关信息
        /// </summary>
        public static void UpdateRegistByInfo()
        {
            // The URL comes from the RegistByInfoURI app setting and falls back to the built-in
            // address when that key is absent.
            string purl = System.Configuration.ConfigurationManager.AppSettings["RegistByInfoURI"] ?? "http://yun.zalratra.net/byreg/yunregist/byinfo.do";
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                // An empty dictionary still carries the shared fields and sign added by
                // ZMHttpRequest.
                string ret = ZMHttpRequest(purl, postData, 0);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (obj != null)
                    {
                        // The whole parsed reply is handed over without an isSuccess check, so
                        // failure replies reach SetRegistByInfo too.
                        CommBusiness.SetRegistByInfo(obj);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdateRegistByInfo异常： " + e.ToString());
            }
        }

        /// <summary>
        /// 发送退出信息
        /// </summary>
        public static void UpdateOutFlag()
        {
            try
            {
                // Sends only the shared fields; the reply is ignored and errors are logged.
                Dictionary<string, string> postData = new Dictionary<string, string>();

                string surl = Constants.SERVER_URL + "/sys/loginout.do";
                ZMHttpRequest(surl, postData, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdateOutFlag异常： " + e.ToString());
            }
        }

        /// <summary>
        /// 检查单位
        /// </summary>
        /// <returns></returns>
        public static List<t_bi_unit_Model> CheckUnit(string updatetime)
        {
            // Downloads units changed since updatetime; its catch logs under the CheckProduct
            // label.
            List<t_bi_unit_Model> resultList = new List<t_bi_unit_Model>();
            try
            {
                string ret = TableDown("t_bi_unit", updatetime);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_unit_Model>>(dataret).ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckProduct异常:" + e.ToString());
            }
            return resultList;
        }

        /// <summary>
        /// 检查品牌
        /// </summary>
        /// <returns></returns>
        public static List<t_bi_brand_Model> CheckBrand(string updatetime)
        {
            // Downloads brands changed since updatetime, or every brand when it is empty.
            List<t_bi_brand_Model> resultList = new List<t_bi_brand_Model>();
            try
            {
                string ret = TableDown("t_bi_brand", updatetime);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(obj))
                    {
                        string dataret = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(dataret))
                        {
                            resultList = JsonConvert.DeserializeObject<List<t_bi_brand_Model>>(dataret).ToList();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口CheckBrand异常:" + e.ToString());
            }
            return resultList;
        }

        /// <summary>
        /// 获取备注打印标识
        /// </summary>
        /// <returns></returns>
        public static string GetServerMemoFlag()
        {
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                // A fixed procode is sent; the raw reply is returned, or the empty string after an
                // exception.
                postData.Add("procode", "kwzf20200110");
                string surl = Constants.SERVER_URL + "/customized/getVer";
                return ZMHttpRequest(surl, postData, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("请求接口GetServerMemoFlag异常:" + e.ToString());
            }
            return "";
        }
        public static BusunessResult getAllVersion(string version, string appid = "10000")
        {
            // data fills OEMList and otherdata fills AllList; success reflects retcode only, msg
            // is always empty, and an exception is swallowed, leaving whichever lists were already
            // filled.
            bool success = false;
            string msg = "";
            List<sys_version_Model> AllList = new List<sys_version_Model>();//全民版本
            List<sys_version_Model> OEMList = new List<sys_version_Model>();//这是OEM版本
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("appid", appid);
                postData.Add("clienttype", "1");
                postData.Add("vcode", version);
                string surl = Constants.SERVER_URL + "/version/getAllVer.do";
                string ret = ZMHttpRequest(surl, postData, 0);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        success = true;
                        string data = obj["data"] == null ? "" : obj["data"].ToString();
                        if (!string.IsNullOrWhiteSpace(data))
                        {
                            OEMList = JsonConvert.DeserializeObject<List<sys_version_Model>>(data).ToList();
                        }
                        string otherdata = obj["otherdata"] == null ? "" : obj["otherdata"].ToString();
                        if (!string.IsNullOrWhiteSpace(otherdata))
                        {
                            AllList = JsonConvert.DeserializeObject<List<sys_version_Model>>(otherdata).ToList();
                        }
                    }
                }
            }
            catch
            {
            }
            // The result carries OEMList first and AllList second.
            return new BusunessResult(success, msg, OEMList, AllList);
        }

        /// <summary>
        /// 获取服务器端最新版
        /// </summary>
        /// <returns></returns>
        public static BusunessResult getLastestVersion(string appid = "10000")
        {
            bool success = false;
            string msg = "";
            sys_version_Model LastVerModel = null;//正式版本最新版
            sys_version_Model TestVerModel = null;//测试版本最新版
            try
            {
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("appid", appid);
                postData.Add("clienttype", "1");
                string surl = Constants.SERVER_URL + "/version/getLatestVer.do";
                string ret = ZMHttpRequest(surl, postData, 0);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    var obj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(ret);
                    // success is set once data is present, even if no item turns out to match 0 or
                    // 2 below.
                    if (isSuccess(obj) && obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                    {
                        success = true;
                        var arry = (JArray)obj["data"];
                        foreach (JToken item in arry)
                        {
                            var objItem = (JObject)item;
                            var isDebug = objItem["isdebug"] != null && !string.IsNullOrWhiteSpace(objItem["isdebug"].ToString()) ? objItem["isdebug"].ToString() : "";
                            // isdebug 0 marks the release build and 2 the test build; other values
                            // are ignored, and a later item with the same value replaces an
                            // earlier one.
                            if (isDebug == "0")//正式版本
                            {
                                LastVerModel = JsonConvert.DeserializeObject<sys_version_Model>(objItem.ToString());
                            }
                            else if (isDebug == "2")//测试版
                            {
                                TestVerModel = JsonConvert.DeserializeObject<sys_version_Model>(objItem.ToString());
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return new BusunessResult(success, msg, LastVerModel, TestVerModel);
        }

        /// <summary>
        /// 更新收银员的版本
        /// </summary>
        /// <param name="vcode"></param>
        public static void UpdateAccountVer(int vcode, string appid = "10000")
        {
            // The account is the last login account from CommBusiness, so the server records the
            // version against that cashier.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("account", CommBusiness.GetLastLoginAccount());
            postData.Add("vcode", vcode.ToString());
            postData.Add("appid", appid);
            postData.Add("clienttype", "1");
            string surl = Constants.SERVER_URL + "/version/updateAccountVer.do";
            try
            {
                ZMHttpRequest(surl, postData, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdateAccountVer异常： " + e.Message);
            }
        }

        /// <summary>
        /// 更新打印标识
        /// </summary>
        /// <returns></returns>
        public static void UpdateLabelPrnFlag(string sProductID)
        {
            // Sends the product id to the print-flag endpoint; the reply is ignored and errors are
            // logged.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("id", sProductID);
            string surl = Constants.SERVER_URL + "/data/setLablePrintByPrintflag.do";
            try
            {
                ZMHttpRequest(surl, postData, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdateLabelPrnFlag异常： " + e.Message);
            }
        }

        /// <summary>
        /// 更新打印标识
        /// </summary>
        /// <returns></returns>
        public static void UpdateLabelPrnFlagBillID(string sBillID)
        {
            // Same as UpdateLabelPrnFlag but keyed by bill id and posted to a different endpoint.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("billid", sBillID);
            string surl = Constants.SERVER_URL + "/data/setLabelPrint.do";
            try
            {
                ZMHttpRequest(surl, postData, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UpdateLabelPrnFlagBillID异常： " + e.Message);
            }
        }

        /// <summary>
        /// 根据商品ID查询服务器端商品
        /// </summary>
        public static string GetServerProductInfo(string sProductID)
        {
            // Returns the raw reply, or the empty string after an exception.
            string ret = "";
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("productid", sProductID);
            string surl = Constants.SERVER_URL + "/data/getProductInfo.do";
            try
            {
                ret = ZMHttpRequest(surl, postData, 0);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("GetServerProductInfo异常： " + e.Message);
            }
            return ret;
        }

        /// <summary>
        /// 获取单据号
        /// </summary>
        /// <returns></returns>
        public static string GetSynQueryResultID()
        {
            // Concatenates SPID, SID, machine number, a timestamp and 5 random characters with no
            // separators; ZMHttpRequest polls QuerySynResult with whatever queryresultid the
            // caller supplied.
            return CommBusiness.GetSPID().ToString() + CommBusiness.GetSID().ToString() + CommBusiness.GetMachNo() + CommBusiness.GetTimeStamp() + CommBusiness.GetRandomString(5);
        }

        /// <summary>
        /// 本方法查询接口返回的查询结果
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static BusunessResult QuerySynResult(string id)
        {
            // Message carries the raw reply text and data the parsed object; success needs retcode
            // 0, and any error, WebException included, is swallowed and reported as success false.
            bool success = false;
            JObject otherData = null;
            string ret = "";
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("id", id);
            // Going through ZMHttpRequest adds the shared fields and sign, and the queryresult.do
            // URL keeps a timeout here from starting another poll.
            string surl = Constants.SERVER_URL + "/queryresult.do";
            try
            {
                ret = ZMHttpRequest(surl, postData, 0);
                if (!string.IsNullOrWhiteSpace(ret))
                {
                    otherData = (JObject)JsonConvert.DeserializeObject(ret, JsonSeriSetting);
                    if (isSuccess(otherData))
                    {
                        success = true;
                    }
                }
            }
            catch
            {
            }
            return new BusunessResult(success, ret, otherData);
        }

        /// <summary>
        /// 上传标签打印计划
        /// </summary>
        public static void UploadLabelRep(List<t_label_print_plan_Model> RepList)
        {
            try
            {
                // Builds the tableupdate request itself instead of calling TableUpdate, sending
                // delwhere 1=1 and an empty userkey; the reply is not inspected.
                string tablename = "t_label_print_plan";

                string jsonData = "";

                try
                {
                    // Serialization and the request share the inner try, so a failure in either is
                    // logged with the table name.
                    jsonData = JsonConvert.SerializeObject(RepList);

                    Dictionary<string, string> postData = new Dictionary<string, string>();
                    postData.Add("tablename", tablename);//表名
                    postData.Add("data", jsonData);//更新数据             
                    postData.Add("delwhere", "1=1");//删除条件
                    postData.Add("userkey", "");//唯一值

                    string surl = Constants.SERVER_URL + "/update/tableupdate.do";

                    string ret = ZMHttpRequest(surl, postData, Constants.UpdateDataTimeOut);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile(tablename + "请求接口TableUpdate异常:" + e.Message);
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("UploadLabelRep异常:" + e.Message);
            }
        }

        /// <summary>
        /// 上传过程监控数据
        /// </summary>
        public static void UploadMonitor()
        {
            //监控单
            MasterDBBusiness MasterDBBus = new MasterDBBusiness();
            // Monitor masters to upload; an empty list returns before the detail query or any
            // request.
            List<t_sale_monitor_master_Model> MasterModelList = MasterDBBus.GetUploadMonitor();
            if (MasterModelList.Count <= 0)
            {
                return;
            }

            // Monitor ids are quoted and comma-joined, so M1 and M2 give 'M1','M2', to fetch the
            // detail rows of these masters.
            string ids = "";
            foreach (var item in MasterModelList)
            {
                ids += "'" + item.monitorid + "',";
            }
            if (ids.Length > 0)
            {
                ids = ids.Substring(0, ids.Length - 1);
            }

            //监控明细
            DetailBusiness detailbus = new DetailBusiness();
            List<t_sale_monitor_detail_Model> ModelDetailList = detailbus.GetUploadMonitorDetail(ids);


            try
            {
                string tablename = "t_sale_monitor_master", tablename2 = "t_sale_monitor_detail";

                // Master and detail rows go in one request as two {tablename, data} entries,
                // masters first.
                List<Dictionary<string, object>> paras = new List<Dictionary<string, object>>() { new Dictionary<string, object>() { { "tablename", tablename }, { "data", MasterModelList } } , new Dictionary<string, object>() { { "tablename", tablename2 }, { "data", ModelDetailList } } };
                string jsonData = JsonConvert.SerializeObject(paras);
                Log4NetService.NotesToFile("准备上传监控单据");

                string ret = MultiTableUpdate(jsonData, "");
                if (!string.IsNullOrWhiteSpace(ret))
                {

                    JObject obj = (JObject)JsonConvert.DeserializeObject(ret);
                    if (isSuccess(obj))
                    {
                        JObject objData = null;
                        if (obj["data"] != null)
                        {
                            objData = (JObject)obj["data"];
                        }
                        if (objData != null)
                        {
                            //t_sale_monitor_master
                            string id = "";
                            // Only the master table's results are read, so detail rows are not
                            // flagged here.
                            JArray arry = (JArray)objData[tablename];
                            foreach (JToken item in arry)
                            {
                                JObject o = (JObject)item;
                                if (o["retcode"] != null && "1" == o["retcode"].ToString())
                                {
                                    // Unlike the hand-over and half-draw uploads, accepted oldids
                                    // here are joined without quotes, so 11 and 12 give 11,12.
                                    id += o["oldid"].ToString() + ",";//回参产品ID
                                }
                            }
                            if (id.Length > 0)
                            {
                                MasterDBBus.UpdateMonitorUpflag(id.Substring(0, id.Length - 1));
                            }
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("上传监控单据异常 " + ret);
                    }
                }
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("上传监控单据异常 " + e.Message);
            }
        }

        /// <summary>
        /// 发送标签url
        /// </summary>
        /// <param name="surl"></param>
        /// <param name="SendLabelInfo"></param>
        /// <returns></returns>
        public static string SendLabelHttpRequest(string surl, HanShuoLabelInfo SendLabelInfo)
        {
            // Posts to Constants.HanShowLabelURI as raw JSON through HttpUtils.HanShuoHttpPostRaw,
            // outside ZMHttpRequest's signing and checks; errors are logged and return the empty
            // string.
            surl = Constants.HanShowLabelURI;
            string jsonString = "";
            string ret = "";
            jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(SendLabelInfo);
            try
            {
                ret = HttpUtils.HanShuoHttpPostRaw(surl, jsonString);
            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("发送标签异常：" + e.Message);
            }
            return ret;
        }
    }
}
