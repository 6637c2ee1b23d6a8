/*
 * Calls a face-payment trade service over HTTP to start a payment, cancel it, and query trades by
 * phone number, bill number or both. Each call signs its request the same way. A short random
 * nonce, the current Unix time in seconds and the fixed key are joined as
 * nonce_str=…&timestamp=…&key=…, hashed with MD5 to uppercase hex, and passed to HttpUtils
 * together with the timestamp and nonce. The JSON body or query value is sent separately and is
 * not part of the signed string. Every call only logs the raw response, and the PaymentResult it
 * returns always has Success false and an empty Message.
 */
using ComBusinessLayer.IBaseBusiness;
using Models;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ComBusinessLayer.BaseBusiness
{
    public class WxFacePayBusiness : IWxFacePayBusiness
    {
        public static string GetURL()
        {
            return WxFacePayURI;
        }

        /// <summary>
        /// This key enters only the hashed string; it is never sent as its own field.
        /// </summary>
        public static string GetKey()
        {
            return "YOUR_FACEPAY_KEY";
        }

        public static string GetRandomString(int length)
        {
            byte[] buffer = new byte[4];
            RNGCryptoServiceProvider serviceProvider = new RNGCryptoServiceProvider();
            serviceProvider.GetBytes(buffer);
            // The Random is seeded from four cryptographic bytes, so each call starts a different
            // sequence.
            Random random = new Random(BitConverter.ToInt32(buffer, 0));
            string str = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string s = null;
            for (int i = 0; i < length; i++)
            {
                // Next's upper bound is exclusive, so indices run from 0 to str.Length - 2. A
                // length of 0 returns null because s starts as null.
                s = s + str.Substring(random.Next(0, str.Length - 1), 1);
            }
            return s;
        }

        private static string GetSourceParm(Dictionary<string, string> dic)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in dic)
            {
                // Pairs appear in the dictionary's enumeration order. The trailing & is trimmed,
                // so a=1&b=2& becomes a=1&b=2.
                sb.Append(item.Key + "=" + item.Value + "&");
            }
            return sb.ToString().TrimEnd('&');
        }

        /// <summary>
        /// Read once, when the class is first used: the WxFacePayURI app setting, or the built-in
        /// default when that key is absent.
        /// </summary>
        public static string WxFacePayURI = System.Configuration.ConfigurationManager.AppSettings["WxFacePayURI"] ?? "http://facepay.example:9000/trade";

        public static String MD5Encrypt(String str)
        {
            String result = "";
            MD5 md5 = new MD5CryptoServiceProvider();
            // Bytes come from Encoding.Default, so the hash of non-ASCII text depends on that
            // encoding.
            byte[] byteINfo = System.Text.Encoding.Default.GetBytes(str);
            byte[] byteEncrypt = md5.ComputeHash(byteINfo);
            md5.Clear();
            for (int i = 0; i < byteEncrypt.Length; i++)
            {
                // X2 gives two uppercase hex digits per byte, so the 16-byte hash becomes a
                // 32-character string.
                result += byteEncrypt[i].ToString("X2");
            }
            return result;
        }

        public static PaymentResult StartFacePay(string billno, string amount, string telephone)
        {
            PaymentResult Result = new PaymentResult();
            Result.Success = false;
            Result.Message = "";

            string key = GetKey();
            string resultReq = "";
            string url = GetURL();
            string postData = "";
            string nonceStr = GetRandomString(5);
            // Seconds since the Unix epoch in UTC, with Convert.ToInt64 rounding TotalSeconds to
            // the nearest whole second. The same value is signed and sent, so the two always
            // match.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long timestamp = Convert.ToInt64(ts.TotalSeconds);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("nonce_str", nonceStr);
            dic.Add("timestamp", timestamp.ToString());
            dic.Add("key", key);

            // The signature covers only the nonce, timestamp and key, e.g.
            // nonce_str=ab3k9&timestamp=…&key=….
            string s = GetSourceParm(dic);
            string signStr = MD5Encrypt(s);

            JObject qryObj = new JObject();
            qryObj["out_trade_no"] = billno;
            // Amount and telephone go into the body as given, as strings, along with an empty
            // notify_url.
            qryObj["money"] = amount;
            qryObj["telephone"] = telephone;
            qryObj["notify_url"] = "";
            postData = qryObj.ToString();

            resultReq = HttpUtils.httpPostWXFacePay(url, postData, "application/json", timestamp.ToString(), nonceStr, signStr);
            Log4NetService.NotesToFile("发起支付返回结果：\r\n" + resultReq);

            // The response is only logged; Result is not filled from it.
            return Result;
        }

        public static PaymentResult CancelFacePay(string billno)
        {
            PaymentResult Result = new PaymentResult();
            Result.Success = false;
            Result.Message = "";

            string key = GetKey();
            string resultReq = "";
            // Cancel posts to the base URL plus /cancel, with only the bill number in the body.
            string url = GetURL() + "/cancel";
            string postData = "";
            string nonceStr = GetRandomString(5);
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long timestamp = Convert.ToInt64(ts.TotalSeconds);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("nonce_str", nonceStr);
            dic.Add("timestamp", timestamp.ToString());
            dic.Add("key", key);

            string s = GetSourceParm(dic);
            string signStr = MD5Encrypt(s);

            JObject qryObj = new JObject();
            qryObj["out_trade_no"] = billno;
            postData = qryObj.ToString();

            resultReq = HttpUtils.httpPostWXFacePay(url, postData, "application/json", timestamp.ToString(), nonceStr, signStr);
            Log4NetService.NotesToFile("取消支付返回结果：\r\n" + resultReq);

            return Result;
        }

        public static PaymentResult QryByMobile(string mobileno)
        {
            PaymentResult Result = new PaymentResult();
            Result.Success = false;
            Result.Message = "";

            string key = GetKey();
            string resultReq = "";
            string url = GetURL() + "/telephone/";
            string postData = "";
            string nonceStr = GetRandomString(5);
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long timestamp = Convert.ToInt64(ts.TotalSeconds);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("nonce_str", nonceStr);
            dic.Add("timestamp", timestamp.ToString());
            dic.Add("key", key);

            string s = GetSourceParm(dic);
            string signStr = MD5Encrypt(s);

            JObject qryObj = new JObject();
            qryObj["out_trade_no"] = mobileno;
            postData = qryObj.ToString();

            // A GET to the /telephone/ path, passing the mobile number as the value to look up.
            resultReq = HttpUtils.httpGetWXFacePay(url, mobileno, timestamp.ToString(), nonceStr, signStr);
            Log4NetService.NotesToFile("按手机号码查询返回结果：\r\n" + resultReq);

            return Result;
        }

        public static PaymentResult QryByBillNo(string billno)
        {
            PaymentResult Result = new PaymentResult();
            Result.Success = false;
            Result.Message = "";

            string key = GetKey();
            string resultReq = "";
            string url = GetURL() + "/out_trade_no/";
            string postData = "";
            string nonceStr = GetRandomString(5);
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long timestamp = Convert.ToInt64(ts.TotalSeconds);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("nonce_str", nonceStr);
            dic.Add("timestamp", timestamp.ToString());
            dic.Add("key", key);

            string s = GetSourceParm(dic);
            string signStr = MD5Encrypt(s);

            JObject qryObj = new JObject();
            qryObj["out_trade_no"] = billno;
            postData = qryObj.ToString();

            // Same as the phone query, but on the /out_trade_no/ path with the bill number.
            resultReq = HttpUtils.httpGetWXFacePay(url, billno, timestamp.ToString(), nonceStr, signStr);
            Log4NetService.NotesToFile("按交易单号查询返回结果：\r\n" + resultReq);

            return Result;
        }

        public static PaymentResult QryTrade(string mobileno, string billno)
        {
            PaymentResult Result = new PaymentResult();
            Result.Success = false;
            Result.Message = "";

            string key = GetKey();
            string resultReq = "";
            // The phone number goes into the query string, asking for the first page of up to 10
            // trades, and the bill number is passed to the GET call.
            string url = GetURL() + "?pageIndex=1&pageSize=10&telephone=" + mobileno + "&out_trade_no=";
            string postData = "";
            string nonceStr = GetRandomString(5);
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long timestamp = Convert.ToInt64(ts.TotalSeconds);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("nonce_str", nonceStr);
            dic.Add("timestamp", timestamp.ToString());
            dic.Add("key", key);

            string s = GetSourceParm(dic);
            string signStr = MD5Encrypt(s);

            JObject qryObj = new JObject();
            qryObj["out_trade_no"] = billno;
            postData = qryObj.ToString();

            resultReq = HttpUtils.httpGetWXFacePay(url, billno, timestamp.ToString(), nonceStr, signStr);
            Log4NetService.NotesToFile("查询交易返回结果：\r\n" + resultReq);

            return Result;
        }
    }
}
