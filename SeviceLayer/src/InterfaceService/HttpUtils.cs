using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// HTTP 请求
    /// </summary>
    public static class HttpUtils
    {
        private static string Send(HttpWebRequest request, string body, string contentType)
        {
            if (body != null)
            {
                request.Method = "POST";
                request.ContentType = string.IsNullOrEmpty(contentType) ? "application/json" : contentType;
                byte[] data = Encoding.UTF8.GetBytes(body);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static string Query(IEnumerable<KeyValuePair<string, string>> pairs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> p in pairs)
                sb.Append((sb.Length > 0 ? "&" : "") + Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? ""));
            return sb.ToString();
        }

        /// <summary>
        /// 以表单 POST keys/values, 超时(秒)时抛出 WebException
        /// </summary>
        public static string request(string url, string[] keys, string[] values, int timeoutSec)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < keys.Length; i++)
                pairs.Add(new KeyValuePair<string, string>(keys[i], values[i]));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = timeoutSec * 1000;
            request.ReadWriteTimeout = timeoutSec * 1000;
            return Send(request, Query(pairs), "application/x-www-form-urlencoded");
        }

        /// <summary>
        /// GET url + 参数
        /// </summary>
        public static string httpGet(string url, Dictionary<string, string> param)
        {
            return Send((HttpWebRequest)WebRequest.Create(url + Query(param)), null, null);
        }

        /// <summary>
        /// POST 内容, contentType 为空时为 application/json
        /// </summary>
        public static string httpPost(string url, string data, string contentType, string token)
        {
            return httpPost(url, data, contentType, "token", token);
        }

        /// <summary>
        /// POST 内容, 带一个请求头(值为空时不带)
        /// </summary>
        public static string httpPost(string url, string data, string contentType, string headerName, string headerValue)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (!string.IsNullOrEmpty(headerValue)) request.Headers.Add(headerName, headerValue);
            return Send(request, data, contentType);
        }

        public static string HttpPostRaw(string url, string json)
        {
            return Send((HttpWebRequest)WebRequest.Create(url), json, "application/json");
        }

        public static string HanShuoHttpPostRaw(string url, string json)
        {
            return HttpPostRaw(url, json);
        }

        private static HttpWebRequest FacePayRequest(string url, string timestamp, string nonceStr, string sign)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Headers.Add("timestamp", timestamp);
            request.Headers.Add("nonce_str", nonceStr);
            request.Headers.Add("sign", sign);
            return request;
        }

        public static string httpGetWXFacePay(string url, string param, string timestamp, string nonceStr, string sign)
        {
            return Send(FacePayRequest(url + param, timestamp, nonceStr, sign), null, null);
        }

        public static string httpPostWXFacePay(string url, string data, string contentType, string timestamp, string nonceStr, string sign)
        {
            return Send(FacePayRequest(url, timestamp, nonceStr, sign), data, contentType);
        }

        /// <summary>
        /// GET WebService, 返回 XML 文档
        /// </summary>
        public static XmlDocument QueryGetWebService(string url, IDictionary<string, string> param)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Send((HttpWebRequest)WebRequest.Create(url + Query(param)), null, null));
            return doc;
        }
    }
}
