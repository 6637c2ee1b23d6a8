// Stand-in for the head-office server's coupons (t_favourable_flow) and web-shop orders
// (t_mall_order_master, t_mall_order_detail; order status 1 new, 2 to collect, 3 to deliver,
// 4 on its way, 5 done, 6 cancel asked, 7 cancelled).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public partial class Api
    {
        private static readonly int[] OpenOrders = { 1, 2, 3, 4, 6 };

        private string Shop(string path, Request r)
        {
            switch (path)
            {
                case "/favourable/query.do":
                    var coupon = db.Rows("t_favourable_flow", "spid=@p0 and fno=@p1", r.Spid, r["fno"]).FirstOrDefault();
                    if (coupon == null) return Fail("优惠券不存在");
                    return Ok(Limits(coupon), ((int?)coupon["itemlimit"] ?? 0) == 1 ? coupon["limitidlist"] : new JArray());
                case "/favourable/queryCouponsByMemberInfo.do":
                    return Ok(db.Rows("t_favourable_flow", "spid=@p0 and memberid=@p1 and ifnull(useflag,0)=0 order by id", r.Spid, r["vipid"]).Select(Limits));
                case "/favourable/verify.do":
                    foreach (JObject use in (JArray)r.Json("data") ?? new JArray())
                    {
                        var c = db.Rows("t_favourable_flow", "spid=@p0 and fno=@p1", r.Spid, (string)use["fno"]).FirstOrDefault();
                        string refused = c == null ? "优惠券" + use["fno"] + "不存在" : ((int?)c["useflag"] ?? 0) != 0 ? "优惠券" + use["fno"] + "已使用"
                            : string.CompareOrdinal((string)c["validend"] ?? "9999", Store.Now) < 0 ? "优惠券" + use["fno"] + "已过期"
                            : ((double?)use["amt"] ?? 0) < ((double?)c["minamt"] ?? 0) ? "未达到优惠券" + use["fno"] + "的使用金额" : null;
                        if (refused != null) throw new Refusal(refused);
                        c["useflag"] = 1;
                        c["usetime"] = Store.Now;
                        c["usesid"] = r.Sid;
                        c["billno"] = use["billno"];
                        db.Save("t_favourable_flow", c, "id");
                    }
                    return Ok();
                case "/mall/queryUnFinishOrder.do":
                    return Ok(new JObject { ["list"] = new JArray(Orders(r, "orderstatus in (" + string.Join(",", OpenOrders) + ") order by id")) });
                case "/mall/queryFinishOrder.do":
                    var done = Orders(r, "orderstatus not in (" + string.Join(",", OpenOrders) + ") and createtime>=@p2 and createtime<=@p3 and (@p4='' or billno=@p4 or vipno=@p4 or consigneemobile=@p4) order by id desc",
                        r["startdate"], r["enddate"].Length == 10 ? r["enddate"] + " 23:59:59" : r["enddate"] == "" ? "9999" : r["enddate"], r["code"]);
                    int size = r.Int("pagesize") > 0 ? r.Int("pagesize") : 20;
                    return Ok(new JObject { ["count"] = done.Count, ["list"] = new JArray(done.Skip((Math.Max(r.Int("page"), 1) - 1) * size).Take(size)) });
                case "/mall/getOrderInfo.do": return WithOrder(r, o => Ok(o));
                case "/mall/updateIsPrint.do": return WithOrder(r, o => { SaveOrder(Set(o, "isprint", 1)); return Ok(); });
                case "/mall/updateStatus.do":
                    return WithOrder(r, o =>
                    {
                        if (((int?)o["orderstatus"] ?? 0).ToString() != r["orderstatus"]) return Fail("订单状态已变化，请刷新后再试");
                        o["orderstatus"] = r.Int("status");
                        if (r.Int("status") == 3) { o["expressid"] = r["expressid"]; o["expressno"] = r["expressno"]; }
                        if (r.Int("status") == 4) o["sendtime"] = Store.Now;
                        if (r.Int("status") == 5) o["oktime"] = Store.Now;
                        SaveOrder(o);
                        return WithOrder(r, saved => Ok(saved));
                    });
                case "/mall/getExpressInfos.do": return Ok(db.Rows("t_express", "ifnull(status,1)>0 order by id").Select(e => new JObject { ["code"] = e["code"], ["name"] = e["name"] }));
                case "/mall/getMallParam.do":
                    var open = db.Rows("t_bi_parameter", "spid=@p0 and sid=@p1 and code='WXMALL_STATUS'", r.Spid, r.Sid).Select(p => (string)p["value"]).FirstOrDefault() ?? "1";
                    return Ok(new JObject { ["WXMALL_STATUS"] = open }.ToString(Newtonsoft.Json.Formatting.None));
                case "/mall/updateMallStatus.do":
                    db.Save("t_bi_parameter", Scoped(r, new JObject { ["code"] = "WXMALL_STATUS", ["value"] = r["status"] }), "spid", "sid", "code");
                    return Ok();
            }
            return null;
        }

        /// <summary>A coupon's product limit is kept as "id,id" and read by the programs as a list.</summary>
        private static JObject Limits(JObject coupon)
        {
            coupon["limitidlist"] = new JArray(((string)coupon["limitidlist"] ?? "").Split(',').Where(id => id != ""));
            return coupon;
        }

        private System.Collections.Generic.List<JObject> Orders(Request r, string where, params object[] more)
        {
            var orders = db.Rows("t_mall_order_master", "spid=@p0 and sid=@p1 and " + where, new object[] { r.Spid, r.Sid }.Concat(more).ToArray());
            foreach (var o in orders) o["detailList"] = new JArray(db.Rows("t_mall_order_detail", "spid=@p0 and billid=@p1", r.Spid, o["billid"]));
            return orders;
        }

        private string WithOrder(Request r, Func<JObject, string> work)
        {
            var o = Orders(r, "billid=@p2", r["billid"]).FirstOrDefault();
            return o == null ? Fail("订单不存在") : work(o);
        }

        private void SaveOrder(JObject o)
        {
            o.Remove("detailList");
            db.Save("t_mall_order_master", o, "id");
        }
    }

    /// <summary>A refusal found part-way through a call: the call's writes are rolled back and the reason answered.</summary>
    public class Refusal : Exception
    {
        public Refusal(string message) : base(message) { }
    }
}
