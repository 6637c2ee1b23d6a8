// Stand-in for the electronic-shelf-label cloud the label program (IxroLix) pushes price batches to
// through ClientSynBusiness.SendLabelHttpRequest (its base URL is the HanShowLabelURI setting, e.g.
// http://127.0.0.1:8090/prismart/integration). It takes the JSON batch {storeCode, customerStoreCode,
// batchSize, batchNo, items[]} and answers resultCode 1001 (accepted) when the batch names its store
// and customer and carries items, else 1002; it keeps nothing. No sign: the cloud's calls carry none.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public static class LabelCloud
    {
        public const string Path = "/prismart/integration";

        /// <summary>Answers the call when it is for the label cloud; false leaves it to the head office.</summary>
        public static bool Serve(HttpListenerContext ctx)
        {
            if (!ctx.Request.Url.AbsolutePath.StartsWith(Path, StringComparison.OrdinalIgnoreCase)) return false;
            JObject reply;
            try
            {
                JObject batch;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) batch = JObject.Parse(reader.ReadToEnd());
                var items = batch["items"] as JArray;
                bool ok = !string.IsNullOrWhiteSpace((string)batch["storeCode"]) && !string.IsNullOrWhiteSpace((string)batch["customerStoreCode"]) && items != null && items.Count > 0;
                reply = ok ? new JObject { ["resultCode"] = "1001", ["message"] = "success", ["batchNo"] = batch["batchNo"], ["total"] = items.Count }
                    : new JObject { ["resultCode"] = "1002", ["message"] = "storeCode, customerStoreCode and items are required" };
            }
            catch (Exception e)
            {
                reply = new JObject { ["resultCode"] = "1002", ["message"] = e.Message };
            }
            byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
            return true;
        }
    }
}
