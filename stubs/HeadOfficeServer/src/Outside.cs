// Stand-in for the other outside services the programs reach by HTTP, each at a base URL that is a
// setting of theirs (see the README): the payment platforms (Payments.cs); the product-image host
// (DownImgURI, files under ImgDir: point it at the object-store stand-in's bucket folder); update
// packages (files under SoftDir, for a version's updateaddress); the shelf-label cloud
// (/prismart/integration: takes every batch); goods lookup by barcode
// (/byGoodsService/byMessage.asmx/GetGoodsinfo: knows no barcode).
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace HeadOfficeServer
{
    public static class Outside
    {
        public static string ImgDir = ConfigurationManager.AppSettings["ImgDir"] ?? "oss";
        public static string SoftDir = ConfigurationManager.AppSettings["SoftDir"] ?? "soft";

        /// <summary>Answers the call when it is for one of these services; false leaves it to the head-office API.</summary>
        public static bool Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (path.StartsWith("/img/") || path.StartsWith("/soft/"))
            {
                string dir = path.StartsWith("/img/") ? ImgDir : SoftDir;
                string file = Path.GetFullPath(Path.Combine(dir, Uri.UnescapeDataString(path.Substring(path.IndexOf('/', 1) + 1))));
                bool inside = file.StartsWith(Path.GetFullPath(dir) + Path.DirectorySeparatorChar) && File.Exists(file);
                ctx.Response.StatusCode = inside ? 200 : 404;
                Program.Send(ctx, inside ? File.ReadAllBytes(file) : new byte[0], "application/octet-stream");
                return true;
            }
            Tuple<string, string> reply;
            if (path == "/prismart/integration")
                reply = Tuple.Create("{\"resultCode\":\"1001\",\"resultMessage\":\"ok\"}", "application/json");
            else if (path.EndsWith("/byMessage.asmx/GetGoodsinfo"))
                reply = Tuple.Create("<?xml version=\"1.0\" encoding=\"utf-8\"?><string xmlns=\"http://tempuri.org/\">{\"retcode\":\"0\",\"retmsg\":\"未找到该条码的商品\"}</string>", "text/xml");
            else
            {
                reply = Payments.Answer(path, ctx.Request.Url.Query.TrimStart('?'), () => new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd());
                if (reply == null) return false;
            }
            Program.Send(ctx, Encoding.UTF8.GetBytes(reply.Item1), reply.Item2);
            return true;
        }
    }
}
