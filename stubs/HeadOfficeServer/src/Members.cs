// Stand-in for the head-office server's member cards: members (t_vip_info) with their stored
// value and points (every movement written to t_vip_money_detail), count cards
// (t_vip_cardnum_total), goods kept for members (t_vip_leave_item) and point gifts (t_vip_gift_set).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public partial class Api
    {
        private string Members(string path, Request r)
        {
            switch (path)
            {
                case "/vip/query.do":
                    string cond = r["cond"];
                    var found = db.Rows("t_vip_info", "spid=@p0 and (vipno=@p1 or mobile=@p1 or rfcardid=@p1 or vipname like @p2) order by id limit @p3 offset @p4",
                        r.Spid, cond, "%" + cond + "%", r.Int("pagesize") > 0 ? r.Int("pagesize") : 1000, Math.Max(r.Int("page") - 1, 0) * r.Int("pagesize"));
                    return found.Count == 0 ? Fail("没有符合条件的会员") : Ok(found, Totals(found[0]));
                case "/vip/queryvipid.do": return WithVip(r, Show);
                case "/vip/getvipinfo.do":
                    var hits = db.Rows("t_vip_info", r["searchtype"] == "1" ? "spid=@p0 and vipid=@p1" : "spid=@p0 and (vipno=@p1 or rfcardid=@p1 or mobile=@p1)", r.Spid, r["seachkey"]);
                    return hits.Count == 0 ? Fail("没有符合条件的会员") : Ok(hits, Totals(hits[0]));
                case "/vip/addvipCheck.do": return Duplicate((JObject)r.Json("data"), r) ?? Ok();
                case "/vip/addvip.do": return Issue(r);
                case "/vip/modify.do":
                    var edit = (JObject)r.Json("data");
                    foreach (var field in new[] { "nowmoney", "nowpoint", "alladdmoney", "allsalemoney", "cardstatus", "password" }) edit.Remove(field);
                    r.F["vipid"] = (string)edit["vipid"];
                    return WithVip(r, m => { m.Merge(edit); return Show(Keep(m)); });
                case "/vip/add.do": return WithVip(r, m => Normal(m) ?? Show(Move(r, m, "充值", r.Num("payamt") + r.Num("giveamt"), r.Num("point"))));
                case "/vip/smallchange.do": return WithVip(r, m => Normal(m) ?? Show(Move(r, m, "零钱存入", r.Num("amt"), 0)));
                case "/vip/pay.do":
                    return WithVip(r, m => Normal(m) ?? (((double?)m["nowmoney"] ?? 0) < r.Num("payamt") - 0.001 ? Fail("会员余额不足") : Show(Move(r, m, "消费", -r.Num("payamt"), 0))));
                case "/vip/unpay.do":
                    return WithVip(r, m =>
                    {
                        double paid = -db.Rows("t_vip_money_detail", "spid=@p0 and vipid=@p1 and billno=@p2 and opertype=3", r.Spid, r["vipid"], r["billno"]).Sum(d => (double)d["amt"]);
                        return paid < r.Num("payamt") - 0.001 ? Fail("该单据没有可撤销的会员付款") : Show(Move(r, m, "消费撤销", r.Num("payamt"), 0));
                    });
                case "/vip/refundAmt.do": return WithVip(r, m => Ok(null, (double?)m["nowmoney"] ?? 0));
                case "/vip/refund.do":
                    return WithVip(r, m => Normal(m) ?? Show(Keep(Set(Move(r, m, "退卡", -((double?)m["nowmoney"] ?? 0), 0), "cardstatus", 3))));
                case "/vip/point.do": return WithVip(r, m => ((double?)m["nowpoint"] ?? 0) + r.Num("point") < 0 ? Fail("会员积分不足") : Show(Move(r, m, "积分调整", 0, r.Num("point"))));
                case "/vip/changepwd.do": return WithVip(r, m => ((string)m["password"] ?? "") != r["pwd"] ? Fail("原密码不正确") : Show(Keep(Set(m, "password", r["newpwd"]))));
                case "/vip/lost.do": return WithVip(r, m => (int?)m["cardstatus"] != 1 ? Fail("只有正常的卡可以挂失") : Show(Keep(Set(m, "cardstatus", 2))));
                case "/vip/unlost.do": return WithVip(r, m => (int?)m["cardstatus"] != 2 ? Fail("该卡没有挂失") : Show(Keep(Set(m, "cardstatus", 1))));
                case "/vip/invalid.do": return WithVip(r, m => Show(Keep(Set(m, "cardstatus", 3))));
                case "/vip/reissue.do":
                    return WithVip(r, m => db.Rows("t_vip_info", "spid=@p0 and vipno=@p1", r.Spid, r["newvipno"]).Count > 0 ? Fail("新卡号已存在")
                        : Show(Keep(Set(Set(Set(m, "vipno", r["newvipno"]), "rfcardid", r["rfcardid"]), "cardstatus", 1))));
                case "/vip/updateurl.do": return WithVip(r, m => Show(Keep(Set(m, "imageurl", r["url"]))));
                case "/vip/queryVipRule.do":
                    var rule = db.Rows("t_vip_recharge_scope", "spid=@p0 and typeid=@p1 and ifnull(status,1)>0 and ifnull(amt,0)<=@p2 order by amt desc", r.Spid, r["typeid"], r.Num("amt")).FirstOrDefault();
                    return rule == null ? Fail("没有适用的充值规则") : Ok(new JObject { ["giveamt"] = rule["giveamt"], ["rechargpoint"] = rule["rechargpoint"], ["id"] = rule["id"] });
                case "/vip/updateCardnum.do":
                    return WithVip(r, m => Normal(m) ?? Counts(r, m, (JArray)r.Json("detailList"), (t, l) =>
                    {
                        long n = (long?)l["cardnum"] ?? 0;
                        t["name"] = l["productname"];
                        t["addnum"] = ((long?)t["addnum"] ?? 0) + n;
                        t["surplus"] = (long)t["surplus"] + n;
                        if (((int?)l["validflag"] ?? 0) == 1) t["validdate"] = DateTime.Now.AddDays((int?)l["validday"] ?? 0).ToString("yyyy-MM-dd 23:59:59");
                        return null;
                    }, "计次购买"));
                case "/vip/paynum.do":
                    return WithVip(r, m => Normal(m) ?? Counts(r, m, (JArray)r.Json("data"), (t, l) =>
                    {
                        long n = Times(l);
                        if ((long)t["surplus"] < n) return "计次商品" + (t["name"] ?? l["productid"]) + "剩余次数不足";
                        if (string.CompareOrdinal((string)t["validdate"] ?? "9999", Store.Now) < 0) return "计次商品" + (t["name"] ?? l["productid"]) + "已过期";
                        t["decnum"] = ((double?)t["decnum"] ?? 0) + n;
                        t["surplus"] = (long)t["surplus"] - n;
                        return null;
                    }, null));
                case "/vip/refundnum.do":
                    return WithVip(r, m => Counts(r, m, (JArray)r.Json("data"), (t, l) =>
                    {
                        long n = Times(l);
                        if (((double?)t["decnum"] ?? 0) < n) return "计次商品" + (t["name"] ?? l["productid"]) + "没有这么多已用次数";
                        t["decnum"] = (double)t["decnum"] - n;
                        t["surplus"] = (long)t["surplus"] + n;
                        return null;
                    }, null));
                case "/vip/refundcardnum.do":
                    return WithVip(r, m => Counts(r, m, (JArray)r.Json("data"), (t, l) =>
                    {
                        long n = Times(l);
                        if ((long)t["surplus"] < n) return "计次商品" + (t["name"] ?? l["productid"]) + "剩余次数不足";
                        t["refundnum"] = ((long?)t["refundnum"] ?? 0) + n;
                        t["surplus"] = (long)t["surplus"] - n;
                        return null;
                    }, "计次退款"));
                case "/vip/delaynum.do":
                    return WithVip(r, m => Counts(r, m, (JArray)r.Json("data"), (t, l) =>
                    {
                        DateTime from;
                        if (!DateTime.TryParse((string)t["validdate"], out from)) from = DateTime.Now;
                        t["validdate"] = from.AddDays((int?)l["num"] ?? 0).ToString("yyyy-MM-dd 23:59:59");
                        return null;
                    }, null));
                case "/vip/queryVipDeposit.do": return WithVip(r, m => Ok(Deposits(r)));
                case "/vip/leavesave.do": return WithVip(r, m => Deposit(r, 1));
                case "/vip/leaveget.do": return WithVip(r, m => Deposit(r, -1));
                case "/sale/queryVipPointSet.do": return Ok(db.Rows("t_vip_gift_set", "spid=@p0 and ifnull(status,1)>0 order by id", r.Spid));
                case "/vip/verifyPoint2product.do":
                    r.F["vipid"] = (string)db.Rows("t_vip_info", "spid=@p0 and vipno=@p1", r.Spid, r["vipno"]).FirstOrDefault()?["vipid"];
                    return WithVip(r, m => GiftPoints(r) > ((double?)m["nowpoint"] ?? 0) ? Fail("会员积分不足") : Ok());
                case "/vip/point2product.do": return WithVip(r, m => GiftPoints(r) > ((double?)m["nowpoint"] ?? 0) ? Fail("会员积分不足") : Show(Move(r, m, "积分兑换", 0, -GiftPoints(r))));
                case "/vip/queryPoint2product.do":
                    var who = db.Rows("t_vip_info", "spid=@p0 and (vipno=@p1 or mobile=@p1 or rfcardid=@p1)", r.Spid, r["param"]).FirstOrDefault();
                    return who == null ? Fail("会员不存在") : Ok(new JObject { ["data"] = who, ["orderdata"] = new JArray(db.Rows("t_vip_gift_set", "spid=@p0 and ifnull(status,1)>0 order by id", r.Spid)) });
                case "/vip/querypoint2amt.do": return Ok(PointsWorth(r, r["typeid"], r.Num("point")));
                case "/vip/point2amt.do":
                    return WithVip(r, m => Normal(m) ?? (((double?)m["nowpoint"] ?? 0) < r.Num("point") ? Fail("会员积分不足")
                        : Math.Abs(PointsWorth(r, (string)m["typeid"], r.Num("point")) - r.Num("amt")) > 0.001 ? Fail("积分抵现金额不符") : Show(Move(r, m, "积分抵现", r.Num("amt"), -r.Num("point")))));
                case "/vip/vipReducePoint.do": return WithVip(r, m => Show(Move(r, m, "积分扣回", 0, -r.Num("voucherPoint"))));
                case "/vip/vipAutoDowngrade.do": return WithVip(r, m => Show(Keep(Set(m, "typeid", r["typeid"]))));
                case "/vip/overmoney.do":
                    return WithVip(r, m => Normal(m) ?? (((int?)m["overflag"] ?? 0) != 1 ? Fail("该会员不允许挂账") : Show(Keep(Set(m, "overmoney", ((double?)m["overmoney"] ?? 0) + r.Num("payamt"))))));
                case "/vip/batchadd.do":
                    foreach (JObject one in (JArray)r.Json("data") ?? new JArray())
                    {
                        var m = db.Rows("t_vip_info", "spid=@p0 and vipid=@p1", r.Spid, (string)one["vipid"]).FirstOrDefault();
                        if (m == null || Normal(m) != null) throw new Refusal("会员" + one["vipno"] + (m == null ? "不存在" : "的卡不能充值"));
                        // type 2: each line's own amounts stand as the request's for its member, ledger row included
                        if (r["type"] == "2") { r.F["payamt"] = (string)one["payamt"]; r.F["giveamt"] = (string)one["giveamt"]; }
                        Move(r, m, "充值", r.Num("payamt") + r.Num("giveamt"), r.Num("point"));
                    }
                    return Ok();
                case "/onecard/api/pay.do": case "/onecard/api/unpay.do": case "/onecard/api/queryOneVip.do": case "/onecard/api/add.do":
                    return Fail("总部服务器替身不连接一卡通系统");
            }
            return null;
        }

        private string WithVip(Request r, Func<JObject, string> work)
        {
            var m = db.Rows("t_vip_info", "spid=@p0 and vipid=@p1", r.Spid, r["vipid"]).FirstOrDefault();
            return m == null ? Fail("会员不存在") : work(m);
        }

        private static string Normal(JObject m)
        {
            int status = (int?)m["cardstatus"] ?? 1;
            return status == 1 ? null : Fail("会员卡" + (status == 2 ? "已挂失" : status == 3 ? "已作废" : "状态异常") + "，不能办理");
        }

        private static JObject Set(JObject m, string field, JToken value) { m[field] = value; return m; }

        private JObject Keep(JObject m)
        {
            return db.Keep("t_vip_info", m, "spid", "vipid");
        }

        private string Show(JObject m) { return Ok(m, Totals(m)); }

        private JArray Totals(JObject m) { return new JArray(db.Rows("t_vip_cardnum_total", "spid=@p0 and vipid=@p1", m["spid"], m["vipid"])); }

        /// <summary>
        /// Changes the stored value and points of a member and writes the movement to the ledger,
        /// with what the card report reads: opertype 1 recharge, 2 points, 3 payment (0 other).
        /// </summary>
        private JObject Move(Request r, JObject m, string kind, double amt, double point)
        {
            double before = (double?)m["nowmoney"] ?? 0, give = kind == "充值" ? r.Num("giveamt") : 0;
            m["nowmoney"] = Math.Round(before + amt, 2);
            m["nowpoint"] = ((double?)m["nowpoint"] ?? 0) + point;
            if (kind == "充值") m["alladdmoney"] = ((double?)m["alladdmoney"] ?? 0) + amt;
            if (kind == "消费" || kind == "消费撤销") m["allsalemoney"] = ((double?)m["allsalemoney"] ?? 0) - amt;
            db.Save("t_vip_money_detail", new JObject
            {
                ["spid"] = r.Spid, ["sid"] = r.Sid, ["vipid"] = m["vipid"], ["vipno"] = m["vipno"], ["typeid"] = m["typeid"], ["billno"] = r["billno"],
                ["opertype"] = kind == "充值" ? 1 : kind.StartsWith("积分") ? 2 : kind.StartsWith("消费") ? 3 : 0, ["vipname"] = m["vipname"],
                ["payid"] = r["payid"], ["payname"] = r["payname"], ["payamt"] = r.Num("payamt"), ["amt"] = amt, ["point"] = point, ["beforeamt"] = before, ["afteramt"] = m["nowmoney"],
                ["addmoney"] = amt > 0 ? amt - give : 0, ["givemoney"] = give, ["decmoney"] = amt < 0 ? -amt : 0, ["endmoney"] = m["nowmoney"],
                ["memo"] = r["memo"], ["operid"] = r["operid"], ["opername"] = db.Rows("sys_user", "spid=@p0 and userid=@p1", r.Spid, r["operid"]).Select(u => u["name"]).FirstOrDefault(), ["createtime"] = Store.Now,
            });
            return Keep(m);
        }

        /// <summary>Applies a change to the member's count-card total of each line's product; a refusal undoes the call.</summary>
        private string Counts(Request r, JObject m, JArray lines, Func<JObject, JObject, string> change, string kind)
        {
            foreach (JObject l in lines ?? new JArray())
            {
                var t = db.Rows("t_vip_cardnum_total", "spid=@p0 and vipid=@p1 and productid=@p2", r.Spid, m["vipid"], (string)l["productid"]).FirstOrDefault()
                    ?? new JObject { ["spid"] = r.Spid, ["vipid"] = m["vipid"], ["productid"] = l["productid"], ["surplus"] = 0 };
                string refused = change(t, l);
                if (refused != null) throw new Refusal(refused);
                db.Save("t_vip_cardnum_total", t, "spid", "vipid", "productid");
            }
            return Show(kind == null ? m : Move(r, m, kind, 0, 0));
        }

        /// <summary>Times of a count-card line (whole times, the models count them in int).</summary>
        private static long Times(JObject line) { return (long)Math.Round((double?)line["qty"] ?? 0); }

        private JArray Deposits(Request r) { return new JArray(db.Rows("t_vip_leave_item", "spid=@p0 and vipid=@p1 and num>0 order by id", r.Spid, r["vipid"])); }

        /// <summary>Stores (+1) or hands out (-1) goods kept for the member.</summary>
        private string Deposit(Request r, int way)
        {
            foreach (JObject l in (JArray)r.Json("data") ?? new JArray())
            {
                var kept = db.Rows("t_vip_leave_item", "spid=@p0 and vipid=@p1 and productid=@p2", r.Spid, r["vipid"], (string)l["productid"]).FirstOrDefault()
                    ?? new JObject { ["spid"] = r.Spid, ["vipid"] = r["vipid"], ["productid"] = l["productid"], ["code"] = l["code"], ["name"] = l["productname"], ["num"] = 0 };
                long n = (long)Math.Round((double?)l["qty"] ?? 0), left = (long)kept["num"] + way * n;
                if (left < 0) throw new Refusal("寄存商品" + (kept["name"] ?? l["productid"]) + "数量不足");
                kept["num"] = left;
                db.Save("t_vip_leave_item", kept, "spid", "vipid", "productid");
            }
            return Ok(Deposits(r));
        }

        private double GiftPoints(Request r) { return ((JArray)r.Json("data") ?? new JArray()).Sum(g => ((double?)g["point"] ?? 0) * ((double?)g["qty"] ?? 1)); }

        /// <summary>Cash value of points by the member type's rule: every potoamtusepoint points give potoamtgetmoney.</summary>
        private double PointsWorth(Request r, string typeid, double point)
        {
            var type = db.Rows("t_vip_type", "spid=@p0 and typeid=@p1", r.Spid, typeid).FirstOrDefault();
            double per = type == null ? 0 : (double?)type["potoamtusepoint"] ?? 0;
            return per <= 0 ? 0 : Math.Floor(point / per) * ((double?)type["potoamtgetmoney"] ?? 0);
        }

        private string Duplicate(JObject m, Request r)
        {
            if (db.Rows("t_vip_info", "spid=@p0 and vipno=@p1", r.Spid, (string)m["vipno"] ?? "").Count > 0) return Fail("会员编号" + m["vipno"] + "已存在");
            if (!string.IsNullOrWhiteSpace((string)m["mobile"]) && db.Rows("t_vip_info", "spid=@p0 and mobile=@p1", r.Spid, (string)m["mobile"]).Count > 0) return Fail("手机号码" + m["mobile"] + "已存在");
            return null;
        }

        /// <summary>Issues a card: the member gets an id, a normal card and the card value `amt` as its balance.</summary>
        private string Issue(Request r)
        {
            var m = (JObject)r.Json("data");
            string refused = Duplicate(m, r);
            if (refused != null) return refused;
            foreach (var money in new[] { "nowmoney", "nowpoint", "alladdmoney", "allsalemoney" }) m[money] = 0.0;
            m["spid"] = r.Spid;
            m["sid"] = r.Sid;
            m["issuesid"] = r.Sid;
            m["vipid"] = DateTime.Now.ToString("yyMMddHHmmssfff") + r["spid"].PadLeft(5, '0');
            m["cardstatus"] = 1;
            m["status"] = 1;
            m["createtime"] = Store.Now;
            if (!string.IsNullOrWhiteSpace(r["rfcardid"])) m["rfcardid"] = r["rfcardid"];
            var kept = Keep(m);
            return Show(r.Num("amt") != 0 ? Move(r, kept, "充值", r.Num("amt"), 0) : kept);
        }
    }
}
