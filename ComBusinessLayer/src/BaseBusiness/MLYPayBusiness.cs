/*
 * Sends barcode payments, status queries and refunds to the MLYPay HTTP endpoints under
 * Constants.MLYPay_URI. Each call reads the terminal serial and key through cached getters, writes
 * a JSON body, logs it with the key masked and posts it with HttpUtils.httpPost. The reply is then
 * mapped into a PaymentResult. Pay and Query read result_code and biz_response.data, while Refund
 * reads code and msg. Pay returns the suffixed client_sn in ClientSNCheck, which a caller can
 * later pass to Query to look up the same order.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using SeviceLayer.InterfaceService;
using SeviceLayer;
using SeviceLayer.DbService;
using Models.DBModels;
using Newtonsoft.Json.Linq;

namespace ComBusinessLayer.BaseBusiness
{
   public class MLYPayBusiness
    {
        /// <summary>
        /// Cached across calls and shared by all three operations; filled lazily from the store
        /// settings.
        /// </summary>
        private static string TerminalSN;
        private static string TerminalKey;

        /// <summary>
        /// Reads the store setting only while the cache is null or whitespace, so an unset terminal
        /// is looked up again on every call rather than cached as empty.
        /// </summary>
        public static string GetTerminalSN()
        {
            if (string.IsNullOrWhiteSpace(TerminalSN))
            {
                TerminalSN = CommBusiness.systemParam.StoreInfo.terminalsn;
            }
            return TerminalSN;
        }

        /// <summary>
        /// Caches the same way as GetTerminalSN, so a key set after startup is picked up on the
        /// next call.
        /// </summary>
        public static string GetTerminalKey()
        {
            if (string.IsNullOrWhiteSpace(TerminalKey))
            {
                TerminalKey =CommBusiness.systemParam.StoreInfo.terminalkey;
            }

            return TerminalKey;
        }

        /// <summary>
        /// Replaces every occurrence of the key with six asterisks so request logs do not carry it;
        /// if the text or the key is null or empty, the text is returned unchanged.
        /// </summary>
        private static string HideKey(string text, string key)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(key))
            {
                return text;
            }
            return text.Replace(key, "******");
        }


        #region 支付
        /// <summary>
        /// total_amount must be an integer string, because Convert.ToInt32 runs outside the try
        /// block and a bad value throws to the caller. On an empty reply, Success stays false and
        /// Message stays empty.
        /// </summary>
        public static PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, ObservableCollection<t_sale_detail_Model> detailList)
        {
            string terminal_sn = GetTerminalSN();
            string terminal_key = GetTerminalKey();
            string loginname = CommBusiness.GetLoginUserCode();

            PaymentResult laktPM = new PaymentResult();
            laktPM.Success = false;
            laktPM.Message = "";

            // Stops before any HTTP call when the terminal is not set up, returning Success false
            // with a message to activate the interface.
            if (string.IsNullOrWhiteSpace(terminal_sn) || string.IsNullOrWhiteSpace(terminal_key))
            {
                laktPM.Message = "终端号或终端密钥无效,请在后台激活支付接口！";
                return laktPM;
            }

            // Stays an empty string when detailList is null or empty. Otherwise it holds the
            // serialized item array, which is sent as a string value inside the outer JSON.
            string goods_detail = "";
           
            List<Dictionary<object, object>> goodsList = new List<Dictionary<object, object>>();
            if (detailList != null && detailList.Count() > 0)
            {
                Dictionary<object, object> d;
                foreach (var p in detailList)
                {
                    d = new Dictionary<object, object>();
                    d.Add("barcode", p.productcode.Trim());
                    d.Add("name", p.productname.Trim());
                    d.Add("qty", p.qty);
                    // The price goes to cents by rounding to two decimals, multiplying by 100 and
                    // truncating to int, so an rrprice of 12.30 becomes 1230.
                    d.Add("price", (int)(Math.Round(p.rrprice, 2) * 100));
                    goodsList.Add(d);
                }
                goods_detail = JsonConvert.SerializeObject(goodsList);
            }

            // Adds the local time of day, so "A100" at 14:05:09 becomes "A100_140509". Repeating
            // the same order in a later second gives a new client_sn.
            client_sn = client_sn + "_" + DateTime.Now.TimeOfDay.ToString("hhmmss");

            Dictionary<object, object> temp = new Dictionary<object, object>();

            temp.Add("terminal_sn", terminal_sn);
            temp.Add("terminal_key", terminal_key);
            temp.Add("client_sn", client_sn);
            // The amount is sent as a JSON number, whereas Refund sends it as a quoted string.
            temp.Add("total_amount", Convert.ToInt32(total_amount));
            temp.Add("dynamic_id", dynamic_id);
            temp.Add("operator", loginname);
            temp.Add("goods_detail", goods_detail);

            string URI = Constants.MLYPay_URI + "/cpay/pay";
            string json = JsonConvert.SerializeObject(temp);
            string sign = EncryptionUtils.Md5(json);

            try
            {
                Log4NetService.NotesToFile("调用MLYPayBusiness.Pay【URI=" + URI + " " + HideKey(json, terminal_key) + "】");
                var re = HttpUtils.httpPost(URI, json, "", "");

                Log4NetService.NotesToFile("调用MLYPayBusiness.Pay返回：" + re);
                if (!string.IsNullOrWhiteSpace(re))
                {
                    JObject js = (JObject)JsonConvert.DeserializeObject(re);
                    laktPM.ResultCode = js["result_code"].ToString();
                    // The comparison is an exact string match, so any code other than "200" goes
                    // to the error branch and its error_message becomes Message.
                    if ("200".Equals(laktPM.ResultCode))
                    {
                        // biz_response and its data are each turned back into text and parsed
                        // again to reach trade_no and sn.
                        string biz_response = js["biz_response"].ToString();
                        JObject js_biz_response = (JObject)JsonConvert.DeserializeObject(biz_response);
                        laktPM.Success = true;
                        string data = js_biz_response["data"].ToString();
                        JObject res_data = (JObject)JsonConvert.DeserializeObject(data);
                        laktPM.Message = Constants.PaySuccessfully;
                        laktPM.PaymentNo = res_data["trade_no"].ToString(); //支付流水号
                        laktPM.OrderNo = res_data["sn"].ToString();
                        // ClientSN is filled only on success, but ClientSNCheck below is set on
                        // every path that reaches the end.
                        laktPM.ClientSN = client_sn;
                    }
                    else
                    {
                        laktPM.ErrorCode = js["result_code"].ToString();
                        laktPM.Message = js["error_message"].ToString();
                    }
                }
            }
            catch (WebException lakex)
            {
                // Network failures are flagged apart from other exceptions, so callers can tell an
                // unreachable endpoint from a bad reply.
                laktPM.IsWebException = true;
                laktPM.Message = lakex.Message;
                Log4NetService.NotesToFile("LeshuaBusiness.PayBarcode WebException " + lakex.ToString());
            }
            catch (Exception ex)
            {
                laktPM.IsException = true;
                laktPM.Message = ex.Message;
                Log4NetService.NotesToFile("MLYPayBusiness.Pay " + ex.ToString());
            }

            // Set even when the call failed or threw, so a caller can still run Query with this
            // exact suffixed value.
            laktPM.ClientSNCheck = client_sn;
            return laktPM;
        }

        #endregion

        #region 订单查询
        /// <summary>
        /// Looks up by sn when it is given and by client_sn only otherwise. Unlike Pay, it does not
        /// check the terminal settings before posting.
        /// </summary>
        public static PaymentResult Query(string sn, string client_sn)
        {
            string terminal_sn = GetTerminalSN();
            string terminal_key = GetTerminalKey();
            CommBusiness.GetLoginUserCode();

            // The body is built by string concatenation, so the values go in exactly as passed,
            // with no JSON escaping.
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("\"terminal_sn\":\"" + terminal_sn + "\"");
            sb.Append(",\"terminal_key\":\"" + terminal_key + "\"");
            if (!string.IsNullOrWhiteSpace(sn))
            {
                sb.Append(",\"sn\":\"" + sn + "\"");
            }
            else
            {
                sb.Append(",\"client_sn\":\"" + client_sn + "\"");
            }
          
            sb.Append("}");
            string json = sb.ToString();
            string sign = EncryptionUtils.Md5(json + terminal_key);

            PaymentResult laktPM = new PaymentResult();
            laktPM.Success = false;
            laktPM.Message = "";

            
            string URI = Constants.MLYPay_URI + "/cpay/query";
            try
            {
                Log4NetService.NotesToFile("调用MLYPayBusiness.Query【URI=" + URI + " " + HideKey(json, terminal_key) + "】");
                var re = HttpUtils.httpPost(URI, json, "", "");

                Log4NetService.NotesToFile("调用MLYPayBusiness.Query返回：" + re);
                if (!string.IsNullOrWhiteSpace(re))
                {
                    JObject js = (JObject)JsonConvert.DeserializeObject(re);
                    laktPM.ResultCode = js["result_code"].ToString();
                    // Reads the reply the same way as Pay and fills ClientSN from the parameter,
                    // which may be null when the lookup was by sn.
                    if ("200".Equals(laktPM.ResultCode))
                    {
                        string biz_response = js["biz_response"].ToString();
                        JObject js_biz_response = (JObject)JsonConvert.DeserializeObject(biz_response);
                        laktPM.Success = true;
                        string data = js_biz_response["data"].ToString();
                        JObject res_data = (JObject)JsonConvert.DeserializeObject(data);
                        laktPM.Message = "查询成功";
                        laktPM.PaymentNo = res_data["trade_no"].ToString(); //支付流水号
                        laktPM.OrderNo = res_data["sn"].ToString();
                        laktPM.ClientSN = client_sn;
                    }
                    else
                    {
                        laktPM.ErrorCode = js["result_code"].ToString();
                        laktPM.Message = js["error_message"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                laktPM.IsException = true;
                laktPM.Message = ex.Message;
                Log4NetService.NotesToFile("MLYPayBusiness.Query " + ex.ToString());
            }

            return laktPM;
        }
        #endregion

        #region 退款
        /// <summary>
        /// Sends sn as out_trade_no, with total_amount and payway as quoted strings.
        /// </summary>
        public static PaymentResult Refund(string sn, string total_amount, int payway)
        {
            string terminal_sn = GetTerminalSN();
            string terminal_key = GetTerminalKey();
            CommBusiness.GetLoginUserCode();

            PaymentResult res = new PaymentResult();
            res.Success = false;
            res.Message = "";

            if (string.IsNullOrWhiteSpace(terminal_sn) || string.IsNullOrWhiteSpace(terminal_key))
            {
                res.Message = "终端号或终端密钥无效,请在后台激活支付接口！";
                return res;
            }


            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append("\"terminal_sn\":\"" + terminal_sn + "\"");
            sb.Append(",\"terminal_key\":\"" + terminal_key + "\"");
            sb.Append(",\"out_trade_no\":\"" + sn + "\"");
            sb.Append(",\"total_amount\":\"" + total_amount + "\"");
            sb.Append(",\"payway\":\"" + payway + "\"");
            sb.Append("}");

            string json = sb.ToString();
            string sign = EncryptionUtils.Md5(json + terminal_key);

            string URI = Constants.MLYPay_URI + "/cpay/refund";
            try
            {
                Log4NetService.NotesToFile("调用MLYPayBusiness.Refund【URI=" + URI + " " + HideKey(json, terminal_key) + "】");
                var re = HttpUtils.httpPost(URI, json, "", "");
                Log4NetService.NotesToFile("调用MLYPayBusiness.Refund返回：" + re);
                if (!string.IsNullOrWhiteSpace(re))
                {
                    JObject js = (JObject)JsonConvert.DeserializeObject(re);
                    // The refund reply is read from code and msg, not from the result_code and
                    // error_message fields used by Pay and Query.
                    res.ResultCode = js["code"].ToString();
                    if ("200".Equals(res.ResultCode))
                    {
                        res.Success = true;
                        // Success only sets a fixed message; no trade numbers are read from the
                        // refund reply.
                        res.Message = "退款成功";
                    }
                    else
                    {
                        res.ErrorCode = js["code"].ToString();
                        res.Message = js["msg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                res.IsException = true;
                res.Message = ex.Message;
                Log4NetService.NotesToFile("MLYPayBusiness.Refund " + ex.ToString());
            }

            return res;
        }
        #endregion
    }
}
