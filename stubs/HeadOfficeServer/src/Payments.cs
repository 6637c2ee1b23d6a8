// Stand-in for the payment platforms the programs call (each base URL is a setting of theirs, see
// the README): ShouQianBa /upay/v2/{pay,precreate,query,refund,cancel} (JSON), LeShua's gateway
// /cgi-bin/lepos_pay_gateway.cgi (form in, XML out), WeChat code pay /pay/micropay (XML), MLYPay
// /cpay/{pay,query,refund}, Plutuspay /open/v2/... and the face-pay API /trade... . They are
// billing services: every payment stays unpaid; only a test's own call to /standin/setpaid?no=<order>
// marks one paid. Orders live in memory for the life of the process; signatures are not checked.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Formatting = Newtonsoft.Json.Formatting;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public static class Payments
    {
        private class Order { public string Sn, ClientSn, Amount, Status = "CREATED", RefundNo, RefundSn; }

        private static readonly List<Order> orders = new List<Order>();

        /// <summary>The reply and its content type, or null when the path is not a payment platform's.</summary>
        public static Tuple<string, string> Answer(string path, string query, Func<string> body)
        {
            lock (orders)
            {
                if (path == "/standin/setpaid")
                {
                    Order o = Find(Form(query)["no"]);
                    if (o == null) return Json(new JObject { ["ok"] = false });
                    o.Status = "PAID";
                    return Json(new JObject { ["ok"] = true });
                }
                if (path.StartsWith("/upay/v2/")) return Json(ShouQianBa(path.Substring(9), JObject.Parse(body())));
                if (path == "/cgi-bin/lepos_pay_gateway.cgi") return Tuple.Create(LeShua(Form(body())), "text/xml");
                if (path == "/pay/micropay") return Tuple.Create(WeChat(body()), "text/xml");
                if (path.StartsWith("/cpay/")) return Json(Mly(path.Substring(6), JObject.Parse(body())));
                if (path.StartsWith("/open/v2/")) return Json(new JObject { ["code"] = 1, ["msg"] = "交易未支付" });
                if (path.StartsWith("/trade")) return Json(new JObject { ["code"] = "FAIL", ["msg"] = "交易未支付" });
                return null;
            }
        }

        private static Tuple<string, string> Json(JObject o) { return Tuple.Create(o.ToString(Formatting.None), "application/json; charset=utf-8"); }

        private static Dictionary<string, string> Form(string text)
        {
            var f = new Dictionary<string, string>();
            Program.Fields(text, f);
            return f;
        }

        private static Order Find(string no)
        {
            return string.IsNullOrEmpty(no) ? null : orders.LastOrDefault(o => o.Sn == no || o.ClientSn == no || o.RefundNo == no || o.RefundSn == no);
        }

        private static Order Create(string clientSn, string amount)
        {
            var o = new Order { Sn = "SI" + DateTime.Now.ToString("yyyyMMddHHmmss") + (orders.Count + 1).ToString("D4"), ClientSn = clientSn, Amount = amount };
            orders.Add(o);
            return o;
        }

        private static JObject ShouQianBa(string op, JObject r)
        {
            Order o = op == "pay" || op == "precreate" ? Create((string)r["client_sn"], (string)r["total_amount"]) : Find((string)r["sn"] ?? (string)r["client_sn"]);
            string result;
            if (o == null) result = "FAIL";
            else if (op == "pay") result = "PAY_IN_PROGRESS";
            else if (op == "precreate") result = "PRECREATE_SUCCESS";
            else if (op == "query") result = "SUCCESS";
            else if (op == "refund") result = Move(o, "PAID", "REFUNDED") ? "REFUND_SUCCESS" : "REFUND_ERROR";
            else result = Move(o, "CREATED", "CANCELED") ? "CANCEL_SUCCESS" : "CANCEL_ERROR";
            var biz = new JObject { ["result_code"] = result };
            if (o == null || result.EndsWith("_ERROR") || result == "PAY_IN_PROGRESS") biz["error_message"] = o == null ? "订单不存在" : "订单未支付";
            if (o != null)
                biz["data"] = new JObject { ["sn"] = o.Sn, ["client_sn"] = o.ClientSn, ["trade_no"] = o.Sn, ["total_amount"] = o.Amount, ["order_status"] = o.Status, ["qr_code"] = op == "precreate" ? "https://qr.standin/" + o.Sn : null };
            return new JObject { ["result_code"] = "200", ["biz_response"] = biz };
        }

        private static bool Move(Order o, string from, string to)
        {
            if (o.Status != from) return false;
            o.Status = to;
            return true;
        }

        private static string LeShua(Dictionary<string, string> f)
        {
            string service = f.ContainsKey("service") ? f["service"] : "";
            string get(string k) { return f.ContainsKey(k) ? f[k] : null; }
            Order o = service == "upload_authcode" || service == "get_tdcode" ? Create(get("third_order_id"), get("amount"))
                : service == "unified_query_refund" ? Find(get("merchant_refund_id") ?? get("leshua_refund_id")) : Find(get("third_order_id") ?? get("leshua_order_id"));
            var x = new Dictionary<string, string> { ["resp_code"] = "0", ["result_code"] = "0" };
            bool ok = o != null;
            if (ok && service == "unified_refund" && (ok = Move(o, "PAID", "REFUNDED")))
            {
                o.RefundNo = get("merchant_refund_id");
                o.RefundSn = "R" + o.Sn;
            }
            if (ok && service == "close_order") ok = Move(o, "CREATED", "CANCELED");
            if (!ok)
            {
                x["result_code"] = "1";
                x["error_msg"] = o == null ? "订单不存在" : "订单未支付";
            }
            if (o != null)
            {
                x["status"] = new Dictionary<string, string> { ["CREATED"] = "0", ["PAID"] = "2", ["CANCELED"] = "6", ["REFUNDED"] = "11" }[o.Status];
                x["leshua_order_id"] = o.Sn;
                x["third_order_id"] = o.ClientSn;
                x["amount"] = o.Amount;
                x["leshua_refund_id"] = o.RefundSn;
                x["refund_amount"] = o.RefundSn == null ? null : o.Amount;
                if (service == "get_tdcode") x["td_code"] = "https://qr.standin/" + o.Sn;
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><leshua>" + string.Concat(x.Where(kv => kv.Value != null).Select(kv => "<" + kv.Key + ">" + System.Security.SecurityElement.Escape(kv.Value) + "</" + kv.Key + ">")) + "</leshua>";
        }

        private static string WeChat(string body)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(body);
            Create(doc.DocumentElement["out_trade_no"]?.InnerText, doc.DocumentElement["total_fee"]?.InnerText);
            return "<xml><return_code>SUCCESS</return_code><result_code>FAIL</result_code><err_code>USERPAYING</err_code><err_code_des>需要用户输入支付密码</err_code_des></xml>";
        }

        private static JObject Mly(string op, JObject r)
        {
            Order o = op == "pay" ? Create((string)r["client_sn"], (string)r["total_amount"]) : Find((string)r["sn"] ?? (string)r["client_sn"] ?? (string)r["out_trade_no"]);
            bool ok = o != null && (op == "query" ? o.Status == "PAID" : op == "refund" && Move(o, "PAID", "REFUNDED"));
            if (op == "refund") return new JObject { ["code"] = ok ? "200" : "400", ["msg"] = ok ? "退款成功" : "订单未支付" };
            if (!ok) return new JObject { ["result_code"] = "400", ["error_message"] = "订单未支付" };
            var data = new JObject { ["sn"] = o.Sn, ["trade_no"] = o.Sn };
            return new JObject { ["result_code"] = "200", ["biz_response"] = new JObject { ["data"] = data }.ToString(Formatting.None) };
        }
    }
}
