// Stand-in for the head-office server's shop bills: goods requests, transfers, pre-counts, stock
// corrections, stock-in, stock changes, price changes and wholesale. Each bill is a master row and
// detail rows (mbillid = billid); a bill is saved with status 0, audited once (status 1, with its
// effect on stock or prices; a bill saved as approved is audited at once) and deleted only while
// unaudited.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public partial class Api
    {
        /// <summary>Bill family → master and detail tables and the prefix of its bill numbers.</summary>
        private static readonly Dictionary<string, string[]> Families = new Dictionary<string, string[]>
        {
            { "apply", new[] { "t_shop_apply_master", "t_shop_apply_detail", "YH" } }, { "allot", new[] { "t_shop_allot_master", "t_shop_allot_detail", "DB" } },
            { "precheck", new[] { "t_kc_precheck_master", "t_kc_precheck_detail", "YP" } }, { "modify", new[] { "t_kc_modify_master", "t_kc_modify_detail", "TZ" } },
            { "adjust", new[] { "t_kc_adjust_master", "t_kc_adjust_detail", "BG" } }, { "stockin", new[] { "t_cg_stockin_master", "t_cg_stockin_detail", "RK" } },
            { "mp", new[] { "t_mp_master", "t_mp_detail", "TJ" } }, { "pfsell", new[] { "t_pf_sell_master", "t_pf_sell_detail", "PF" } },
            { "pforder", new[] { "t_pf_order_master", "t_pf_order_detail", "DD" } },
        };

        private static readonly Dictionary<string, string> BillPaths = new Dictionary<string, string>
        {
            { "/db/getApplyList.do", "apply list" }, { "/db/saveApply.do", "apply save" }, { "/db/auditApply.do", "apply audit" }, { "/frm/delApply.do", "apply delete" },
            { "/Preinventory/getPreInventoryList.do", "precheck list" }, { "/Preinventory/savePreInventory.do", "precheck save" },
            { "/Preinventory/auditPreInventory.do", "precheck audit" }, { "/Preinventory/delPreInventory.do", "precheck delete" },
            { "/frm/getStockAdjustList.do", "modify list" }, { "/frm/saveStockAdjust.do", "modify save" }, { "/frm/signStockAdjust.do", "modify audit" }, { "/frm/delStockAdjust.do", "modify delete" },
            { "/inventory/adjustment/getList.do", "adjust list" }, { "/inventory/adjustment/add.do", "adjust save" }, { "/inventory/adjustment/sign.do", "adjust audit" }, { "/inventory/adjustment/del.do", "adjust delete" },
            { "/purchase/stockin/findList.do", "stockin list" }, { "/purchase/stockin/add.do", "stockin save" }, { "/purchase/stockin/adjust.do", "stockin audit" }, { "/purchase/stockin/del.do", "stockin delete" },
            { "/chain/allocation/findList.do", "allot list" }, { "/db/getAllotList.do", "allot list" }, { "/chain/allocation/add.do", "allot save" },
            { "/chain/allocation/toExamine.do", "allot audit" }, { "/chain/allocation/del.do", "allot delete" }, { "/db/receive.do", "allot receive" },
            { "/mp/findList.do", "mp list" }, { "/mp/saveMPMasterInfo.do", "mp save" }, { "/mp/signMPMasterInfo.do", "mp audit" }, { "/mp/delMPMasterInfo.do", "mp delete" },
            { "/pfSale/findList.do", "pfsell list" }, { "/pfSale/findSellList.do", "pfsell sold" }, { "/pfSale/add.do", "pfsell save" }, { "/pfSale/toExamine.do", "pfsell audit" }, { "/pfSale/delete.do", "pfsell delete" },
            { "/chain/allocation/getOrderBill.do", "apply audited" }, { "/pfSale/findOrderList.do", "pforder list" },
        };

        /// <summary>Request fields a bill list is filtered on, where the bill has that field ("", -1 and a store or person 0 mean any).</summary>
        private static readonly string[] ListFilters = { "createid", "status", "sendsid", "applysid", "billno", "insid", "outsid", "instatus", "outstatus", "senderid", "billtype", "singflag", "custid" };

        private string Bills(string path, Request r)
        {
            string how;
            if (!BillPaths.TryGetValue(path, out how))
                return path == "/pfSale/setSettlement.do" || path == "/pfSale/findSettlement.do" ? Settlement(path, r) : path == "/db/getZhPrice.do" ? TransferPrices(r) : path == "/db/genApply.do" ? Replenish(r) : null;
            string[] f = Families[how.Split(' ')[0]];
            switch (how.Split(' ')[1])
            {
                case "list": return Ok(BillList(f, r, ""));
                case "sold": return Ok(BillList(f, r, "status=1 and ifnull(billtype,1)=1"));
                case "audited": return Ok(BillList(f, r, "status=1"));
                case "save": return SaveShopBill(f, r, how.Split(' ')[0]);
            }
            var bill = db.Rows(f[0], "spid=@p0 and (billid=@p1 or id=@p2)", r.Spid, r["billid"] != "" ? r["billid"] : ((JObject)r.Json("master"))?["billid"]?.ToString() ?? "", r["id"]).FirstOrDefault();
            if (bill == null) return Fail("单据不存在");
            var lines = db.Rows(f[1], "spid=@p0 and mbillid=@p1", r.Spid, bill["billid"]);
            int status = (int?)bill["status"] ?? 0;
            switch (how.Split(' ')[1])
            {
                case "delete":
                    if (status != 0) return Fail("单据已审核，不能删除");
                    db.Delete(f[1], "spid=@p0 and mbillid=@p1", r.Spid, bill["billid"]);
                    db.Delete(f[0], "id=@p0", bill["id"]);
                    return Ok();
                case "receive":
                    if (status != 1) return Fail(status == 0 ? "调拨单还没有审核" : "调拨单已收货");
                    foreach (JObject line in (JArray)r.Json("detail") ?? new JArray(lines))
                        MoveStock(r.Spid, (long)bill["insid"], line, (double?)line["inqty"] ?? (double?)line["qty"] ?? 0, (double?)line["inamt"] ?? (double?)line["amt"] ?? 0);
                    return Ok(db.Keep(f[0], Set(Set(Set(bill, "status", 2), "insignid", r["operid"]), "insigntime", Store.Now), "spid", "billid"));
            }
            if (status != 0) return Fail("单据已审核");
            return Ok(Audit(how.Split(' ')[0], f, bill, lines, r));
        }

        /// <summary>The audit of a bill: each line's effect, the signer, status 1.</summary>
        private JObject Audit(string family, string[] f, JObject bill, List<JObject> lines, Request r)
        {
            foreach (var line in lines) Effect(family, bill, line, r);
            bill[family == "allot" ? "outsigntime" : "signtime"] = Store.Now;
            bill[family == "allot" ? "outsignid" : "signid"] = r["operid"];
            if (family == "mp") bill["singflag"] = 1;
            return db.Keep(f[0], Set(bill, "status", 1), "spid", "billid");
        }

        /// <summary>What auditing a bill does to each of its lines.</summary>
        private void Effect(string family, JObject bill, JObject line, Request r)
        {
            long sid = (long?)bill["sid"] ?? r.Sid;
            double qty = (double?)line["qty"] ?? 0, amt = (double?)line["amt"] ?? 0;
            switch (family)
            {
                case "stockin": MoveStock(r.Spid, sid, line, qty + ((double?)line["presentqty"] ?? 0), amt); break;
                // qty is the change (outflag 1: out), modifyqty the stock it leaves: stock 10 counted as 7 is qty -3.
                case "modify": case "adjust": MoveStock(r.Spid, sid, line, (int?)line["outflag"] == 1 ? -qty : qty, Math.Abs(amt)); break;
                case "allot": MoveStock(r.Spid, (long?)bill["outsid"] ?? sid, line, -qty, amt); break;
                case "pfsell": MoveStock(r.Spid, sid, line, (int?)bill["billtype"] == 2 ? qty : -(qty + ((double?)line["presentqty"] ?? 0)), amt); break;
                case "mp":
                    var product = new JObject { ["spid"] = r.Spid, ["productid"] = line["productid"] };
                    foreach (var price in new[] { "inprice", "sellprice", "minsellprice", "pfprice1", "pfprice2", "pfprice3", "psprice" })
                        if (line["new" + price] != null) product[price] = line["new" + price];
                    for (int i = 1; i <= 3; i++)
                        if (line["newvipprice" + i] != null) product["mprice" + i] = line["newvipprice" + i];
                    if (Products(r, (string)line["productid"]).Count > 0) db.Save("t_bi_product", product, "spid", "productid");
                    break;
            }
        }

        private List<JObject> BillList(string[] f, Request r, string where)
        {
            var args = new List<object> { r.Spid, r["start"], r["end"].Length == 10 ? r["end"] + " 23:59:59" : r["end"] };
            string cond = "spid=@p0" + (r["start"] != "" ? " and createtime>=@p1" : "") + (r["end"] != "" ? " and createtime<=@p2" : "") + (where != "" ? " and " + where : "");
            foreach (var key in ListFilters.Where(k => r[k] != "" && r[k] != "-1" && !(r[k] == "0" && k.EndsWith("id")) && db.Cols(f[0]).Contains(k)))
            {
                cond += " and \"" + key + "\"=@p" + args.Count;
                args.Add(r[key]);
            }
            var bills = db.Rows(f[0], cond + " order by id desc", args.ToArray());
            foreach (var b in bills) b["detailList"] = new JArray(db.Rows(f[1], "spid=@p0 and mbillid=@p1", r.Spid, b["billid"]));
            return bills;
        }

        /// <summary>
        /// Saves a new bill or an unaudited one again: master, then its lines in place of the old
        /// ones; one sent as approved (status 1, a price change singflag 1) is then audited.
        /// </summary>
        private string SaveShopBill(string[] f, Request r, string family)
        {
            var master = (JObject)r.Json("master");
            var lines = (JArray)(r.Json("detail") ?? r.Json("orders")) ?? new JArray();
            if (string.IsNullOrWhiteSpace((string)master["billid"])) master["billid"] = f[2] + DateTime.Now.ToString("yyMMddHHmmssfff") + r["sid"];
            var old = db.Rows(f[0], "spid=@p0 and billid=@p1", r.Spid, (string)master["billid"]).FirstOrDefault();
            if (old != null && ((int?)old["status"] ?? 0) != 0) return Fail("单据已审核，不能修改");
            if (string.IsNullOrWhiteSpace((string)master["billno"])) master["billno"] = master["billid"];
            if (r["billtype"] != "") master["billtype"] = r.Int("billtype");
            master["spid"] = r.Spid;
            if (((int?)master["sid"] ?? 0) == 0) master["sid"] = r.Sid;
            bool approved = (int?)master["status"] == 1 || (int?)master["singflag"] == 1;
            master["status"] = 0;
            master["createtime"] = old?["createtime"] ?? Store.Now;
            master["billamt"] = lines.Sum(l => (double?)l["amt"] ?? 0);
            db.Delete(f[1], "spid=@p0 and mbillid=@p1", r.Spid, (string)master["billid"]);
            foreach (JObject line in lines)
            {
                line["spid"] = r.Spid;
                line["sid"] = master["sid"];
                line["mbillid"] = master["billid"];
                db.Save(f[1], line);
            }
            var saved = db.Keep(f[0], master, "spid", "billid");
            return Ok(approved ? Audit(family, f, saved, db.Rows(f[1], "spid=@p0 and mbillid=@p1", r.Spid, (string)master["billid"]), r) : saved);
        }

        /// <summary>Payments recorded against a wholesale bill, and the bill's settlement state.</summary>
        private string Settlement(string path, Request r)
        {
            var bill = db.Rows("t_pf_sell_master", "spid=@p0 and billid=@p1", r.Spid, r["billid"]).FirstOrDefault();
            if (bill == null) return Fail("单据不存在");
            if (path == "/pfSale/setSettlement.do")
                db.Save("t_pf_settlement", Scoped(r, new JObject
                {
                    ["billid"] = r["billid"], ["payamt"] = r.Num("payamt"), ["freeamt"] = r.Num("freeamt"), ["prepaidamt"] = r.Num("prepaidamt"), ["payway"] = r["payway"],
                    ["handlerid"] = r["handlerid"], ["handlername"] = r["handlername"], ["bankid"] = r["bankid"], ["remark"] = r["remark"], ["createtime"] = Store.Now,
                }));
            var paid = db.Rows("t_pf_settlement", "spid=@p0 and billid=@p1", r.Spid, r["billid"]);
            double billamt = (double?)bill["billamt"] ?? 0, settled = paid.Sum(p => (double)p["payamt"] + (double)p["freeamt"] + (double)p["prepaidamt"]);
            return Ok(new JObject { ["billid"] = bill["billid"], ["billtype"] = bill["billtype"], ["billamt"] = billamt, ["settledamt"] = settled, ["unsettledamt"] = billamt - settled, ["list"] = new JArray(paid) });
        }

        /// <summary>
        /// Suggested goods-request lines for a store: opertype 1, products whose stock is under
        /// their minimum, up to their maximum (or minimum); 2, what sold between dts and dte per
        /// day times cgdays, less the stock.
        /// </summary>
        private string Replenish(Request r)
        {
            var ask = (JObject)r.Json("data");
            long sid = (long?)ask["sid"] ?? r.Sid;
            var stock = Stock(r, sid, "1=1").GroupBy(k => (string)k["productid"]).ToDictionary(g => g.Key, g => g.Sum(k => (double)k["qty"]));
            Func<JObject, double> have = p => { double q; return stock.TryGetValue((string)p["productid"], out q) ? q : 0; };
            var products = db.Rows("t_bi_product", "spid=@p0 and status>0 and (@p1='' or typeid=@p1) and (@p2='' or vendorid=@p2) order by id", r.Spid, (string)ask["typeid"] ?? "", (string)ask["supid"] ?? "");
            if ((string)ask["opertype"] == "1")
                return Ok(products.Where(p => ((double?)p["minstock"] ?? 0) > have(p)).Select(p => new JObject
                {
                    ["productid"] = p["productid"], ["barcode"] = p["barcode"], ["name"] = p["name"], ["size"] = p["size"], ["unit"] = p["unit"], ["sellprice"] = p["sellprice"],
                    ["appqty"] = Math.Max((double?)p["maxstock"] ?? 0, (double?)p["minstock"] ?? 0) - have(p),
                }));
            DateTime from, to;
            DateTime.TryParse((string)ask["dts"], out from);
            if (!DateTime.TryParse((string)ask["dte"], out to)) to = DateTime.Now;
            double days = Math.Max(1, Math.Ceiling((to - from).TotalDays)), cover = (double?)ask["cgdays"] ?? 0;
            var sold = db.Has("t_sale_detail") ? db.Query("select productid, sum(qty) qty from t_sale_detail where spid=@p0 and sid=@p1 and createtime between @p2 and @p3 group by productid",
                r.Spid, sid, from.ToString("yyyy-MM-dd HH:mm:ss"), to.ToString("yyyy-MM-dd HH:mm:ss")).ToDictionary(d => (string)d["productid"], d => (double)d["qty"]) : new Dictionary<string, double>();
            return Ok(products.Where(p => sold.ContainsKey((string)p["productid"])).Select(p => new JObject
            {
                ["productid"] = p["productid"], ["productcode"] = p["barcode"], ["productname"] = p["name"], ["productsize"] = p["size"], ["productunit"] = p["unit"],
                ["price"] = p["inprice"], ["saleqty"] = sold[(string)p["productid"]], ["qty"] = Math.Max(0, Math.Ceiling(sold[(string)p["productid"]] / days * cover - have(p))),
            }));
        }

        /// <summary>Transfer price of each product asked for: its purchase price at the head office.</summary>
        private string TransferPrices(Request r)
        {
            var asked = ((JArray)r.Json("productid") ?? new JArray()).Select(p => (string)p["productid"]);
            return Ok(asked.Select(id => new JObject { ["productid"] = id, ["zhprice"] = Products(r, id).Select(p => p["inprice"]).FirstOrDefault() ?? 0 }));
        }
    }
}
