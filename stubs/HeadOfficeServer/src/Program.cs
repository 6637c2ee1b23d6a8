// Stand-in for the head-office server the three programs call through ComBusinessLayer's
// ClientSynBusiness.ZMHttpRequest (Constants.SERVER_URL, e.g. http://127.0.0.1:8090/YzmSvr, plus
// /queryOem at the host root). It listens on a loopback port, takes signed form fields (POST
// url-encoded or multipart, or GET), checks the HMAC-MD5 sign and answers {retcode, retmsg, data,
// otherdata}. It grants no licence: its login always refuses.
// Start: mono HeadOfficeServer.exe [port] [sqlite file]   (defaults from App.config: Port, DbFile)
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public static class Program
    {
        /// <summary>The key ClientSynBusiness.GetKey signs with.</summary>
        private const string SignKey = "SIGN_KEY_PLACEHOLDER";

        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"] ?? "8090";
            string file = args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["DbFile"] ?? "headoffice.db";
            var api = new Api(new Store(file));
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("head-office stand-in listening on http://127.0.0.1:" + port + "/YzmSvr, data in " + file);
            while (true)
            {
                var ctx = listener.GetContext();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Serve(api, ctx));
            }
        }

        private static void Serve(Api api, HttpListenerContext ctx)
        {
            string reply;
            try
            {
                if (Outside.Serve(ctx)) return;
                var req = Read(ctx.Request);
                string path = ctx.Request.Url.AbsolutePath;
                if (path.StartsWith("/YzmSvr", StringComparison.OrdinalIgnoreCase)) path = path.Substring(7);
                lock (api)
                    reply = req.File == null && !SignOk(req.F) ? Api.Fail("签名校验失败") : api.Answer(path, req);
            }
            catch (Exception e)
            {
                reply = Api.Fail("服务器处理异常:" + e.Message);
            }
            Send(ctx, Encoding.UTF8.GetBytes(reply), "application/json; charset=utf-8");
        }

        internal static void Send(HttpListenerContext ctx, byte[] body, string type)
        {
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        /// <summary>Same source and HMAC as ClientSynBusiness.GetSourceParm/GetSecuritySign, over every field but sign.</summary>
        private static bool SignOk(Dictionary<string, string> f)
        {
            string sign;
            if (!f.TryGetValue("sign", out sign)) return false;
            var source = new StringBuilder();
            foreach (var kv in from kv in f where kv.Key != "sign" orderby kv.Key select kv) source.Append(kv.Key + "=" + kv.Value);
            using (var hmac = new HMACMD5(Encoding.UTF8.GetBytes(SignKey)))
                return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(source.ToString())).Select(b => b.ToString("X2"))) == sign;
        }

        private static Request Read(HttpListenerRequest r)
        {
            var req = new Request();
            Fields(r.Url.Query.TrimStart('?'), req.F);
            byte[] body;
            using (var ms = new MemoryStream()) { r.InputStream.CopyTo(ms); body = ms.ToArray(); }
            string type = r.ContentType ?? "";
            if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
                Multipart(body, "--" + type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"'), req);
            else
                Fields(Encoding.UTF8.GetString(body), req.F);
            return req;
        }

        internal static void Fields(string text, Dictionary<string, string> f)
        {
            foreach (var pair in text.Split('&').Where(p => p.Length > 0))
            {
                int eq = pair.IndexOf('=');
                string key = Decode(eq < 0 ? pair : pair.Substring(0, eq)), value = eq < 0 ? "" : Decode(pair.Substring(eq + 1));
                f[key] = value;
            }
        }

        private static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        /// <summary>multipart/form-data: text parts become fields, a part with a filename is the uploaded file.</summary>
        private static void Multipart(byte[] body, string boundary, Request req)
        {
            var latin = Encoding.GetEncoding("ISO-8859-1");
            string all = latin.GetString(body);
            foreach (string part in all.Split(new[] { boundary }, StringSplitOptions.None).Skip(1))
            {
                int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (head < 0) continue;
                string headers = Encoding.UTF8.GetString(latin.GetBytes(part.Substring(0, head)));
                string content = part.Substring(head + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                string name = Between(headers, "name=\""), filename = Between(headers, "filename=\"");
                if (filename != null) { req.File = latin.GetBytes(content); req.FileName = filename; }
                else if (name != null) req.F[name] = Encoding.UTF8.GetString(latin.GetBytes(content));
            }
        }

        private static string Between(string s, string start)
        {
            int i = s.IndexOf(start, StringComparison.Ordinal);
            return i < 0 ? null : s.Substring(i + start.Length, s.IndexOf('"', i + start.Length) - i - start.Length);
        }
    }

    public class Request
    {
        public readonly Dictionary<string, string> F = new Dictionary<string, string>();
        public byte[] File;
        public string FileName;

        public string this[string key] { get { string v; return F.TryGetValue(key, out v) ? v : ""; } }
        public int Int(string key) { int v; return int.TryParse(this[key], out v) ? v : 0; }
        public double Num(string key) { double v; return double.TryParse(this[key], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
        public int Sid { get { return Int("sid"); } }
        public int Spid { get { return Int("spid"); } }
        public JToken Json(string key) { return string.IsNullOrWhiteSpace(this[key]) ? null : JsonConvert.DeserializeObject<JToken>(this[key]); }
    }
}
