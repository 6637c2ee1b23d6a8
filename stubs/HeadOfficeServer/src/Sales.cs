// Stand-in for the head-office server's sales upload, product and stock calls: sales are kept per
// bill and take their quantities off the store's stock (t_kc_batch_total), which the stock
// queries read back.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace HeadOfficeServer
{
    public partial class Api
    {
        private string Sales(string path, Request r)
        {
            switch (path)
            {
                case "/sale/saleflow.do": return Ok(new JArray(((JArray)r.Json("data") ?? new JArray()).Select(b => SaveBill((JObject)b))));
                case "/sale/saleReturnPro.do":
                    var bills = db.Rows("t_sale_master", "spid=@p0 and billno=@p1", r.Spid, r["billno"]);
                    foreach (var m in bills)
                    {
                        m["detailList"] = new JArray(db.Rows("t_sale_detail", "spid=@p0 and sid=@p1 and saleid=@p2", m["spid"], m["sid"], m["saleid"]));
                        m["paywayList"] = new JArray(db.Rows("t_sale_payway", "spid=@p0 and sid=@p1 and saleid=@p2", m["spid"], m["sid"], m["saleid"]));
                    }
                    return Found(bills, "没有找到该单据");
                case "/saleproduct/delSalePro.do":
                    return Ok(db.Delete("t_sale_detail", "spid=@p0 and sid=@p1 and productid=@p2 and createtime between @p3 and @p4", r.Spid, r.Sid, r["productid"], r["dts"], r["dte"]));
                case "/data/upfile": return r.File == null ? Fail("没有上传文件") : Upload(r);
                case "/data/queryupfile": return UploadResult(r);
                case "/data/postransfer.do": return Fail("总部服务器替身不办理旧收银系统的数据迁移");
                case "/data/delproduct":
                    foreach (string id in r["productids"].Split(',').Where(p => p != "" && Products(r, p).Count > 0))
                        db.Save("t_bi_product", new JObject { ["spid"] = r.Spid, ["productid"] = id, ["status"] = 0 }, "spid", "productid");
                    return Ok();
                case "/data/addproduct.do": var saved = SaveProduct(r); return Ok(null, saved["id"]);
                case "/saleproduct/checkPro.do": return Ok(SaveProduct(r));
                case "/data/barCodeGeneration.do": return Ok(NextCode("t_bi_product", "barcode", r.Spid, r["typeid"] + r["plu"]));
                case "/data/getTypeOrSuppBarcode.do": return Ok(r["type"] == "1" ? NextCode("t_bi_product", "code", r.Spid, r["value"]) : NextCode("t_supplier_info", "code", r.Spid, r["value"]));
                case "/data/setLablePrintByPrintflag.do": return LabelPrinted(r, "id", r["id"]);
                case "/data/setLabelPrint.do": return LabelPrinted(r, "billid", r["billid"]);
                case "/data/getProductInfo.do": return Found(Products(r, r["productid"]), "商品不存在", true);
                case "/sale/updateprice":
                    if (Products(r, r["productid"]).Count == 0) return Fail("商品不存在");
                    db.Save("t_bi_product", new JObject { ["spid"] = r.Spid, ["productid"] = r["productid"], ["sellprice"] = r.Num("price") }, "spid", "productid");
                    return Ok();
                case "/pro/getProList.do":
                    string find = "spid=@p0 and status>0 and (name like @p1 or barcode like @p1 or code like @p1 or helpcode like @p1)";
                    int rows = r.Int("rows") > 0 ? r.Int("rows") : 20;
                    return Ok(new JObject
                    {
                        ["count"] = db.Rows("t_bi_product", find, r.Spid, "%" + r["seachkey"] + "%").Count,
                        ["data"] = new JArray(db.Rows("t_bi_product", find + " order by id limit @p2 offset @p3", r.Spid, "%" + r["seachkey"] + "%", rows, Math.Max(r.Int("offset") - 1, 0) * rows)),
                    });
                case "/saleproduct/addProductImage.do":
                    if (Products(r, r["productid"]).Count == 0) return Fail("商品不存在");
                    return Ok(db.Keep("t_bi_product_image", Scoped(r, new JObject { ["productid"] = r["productid"], ["imageurl"] = r["imageurl"], ["congsign"] = r["congsign"], ["status"] = 1, ["operid"] = r["operid"], ["createtime"] = Store.Now })));
                case "/saleproduct/deleteProductImage.do":
                    if (db.Rows("t_bi_product_image", "id=@p0 and spid=@p1", r["id"], r.Spid).Count == 0) return Fail("图片不存在");
                    db.Save("t_bi_product_image", new JObject { ["id"] = r.Int("id"), ["status"] = 0 }, "id");
                    return Ok();
                case "/saleproduct/getBatchList.do":
                    return Ok(Stock(r, r.Sid, "productid=@p2 and ifnull(batchno,'') like @p3", r["productid"], r["batchno"] + "%"));
                case "/saleproduct/getAllStoreStorage.do":
                    return Ok(db.Rows("sys_store", "spid=@p0 order by id", r.Spid).Select(s =>
                    {
                        s["batchqty"] = Stock(r, s["id"].ToObject<long>(), "productid=@p2", r["productid"]).Sum(k => (double)k["qty"]);
                        return s;
                    }));
                case "/saleproduct/proLoseStorage":
                    var wanted = ((JArray)r.Json("prolist") ?? new JArray()).Select(p => (string)p["productid"]).ToList();
                    return Ok(Stock(r, Sid(r), "1=1").Where(k => wanted.Contains((string)k["productid"])));
                case "/saleproduct/getProStorage.do":
                    var ids = r["proids"].Split(',').Select(p => p.Trim('\'', ' ')).ToList();
                    return Ok(Stock(r, Sid(r), "1=1").Where(k => ids.Contains((string)k["productid"])));
                case "/data/itemstock.do": return Ok(Stock(r, r.Sid, "productid=@p2", r["productid"]).Sum(k => (double)k["qty"]));
                case "/sale/newquerystockcheck.do": return StockCheck(r);
            }
            return null;
        }

        private List<JObject> Products(Request r, string productid) { return db.Rows("t_bi_product", "spid=@p0 and productid=@p1", r.Spid, productid); }

        private static int Sid(Request r) { return r.Int("querysid") > 0 ? r.Int("querysid") : r.Sid; }

        /// <summary>Stock rows of one store of the chain.</summary>
        private List<JObject> Stock(Request r, object sid, string where, params object[] args)
        {
            return db.Rows("t_kc_batch_total", "spid=@p0 and sid=@p1 and " + where, new object[] { r.Spid, sid }.Concat(args).ToArray());
        }

        /// <summary>
        /// Keeps one uploaded bill (master, detail, payway; sent again, it replaces itself) and
        /// takes a new bill's quantities off the store's stock. Answers {retcode "0", data: bill id}.
        /// </summary>
        private JObject SaveBill(JObject bill)
        {
            var answer = new JObject { ["retcode"] = "0", ["retmsg"] = "ok", ["data"] = bill["id"] };
            try
            {
                var master = (JObject)bill["t_sale_master"][0];
                long spid = (long)master["spid"], sid = (long)master["sid"];
                string saleid = (string)master["saleid"];
                bool known = db.Rows("t_sale_master", "spid=@p0 and sid=@p1 and saleid=@p2", spid, sid, saleid).Count > 0;
                db.Save("t_sale_master", master, "spid", "sid", "saleid");
                foreach (var table in new[] { "t_sale_detail", "t_sale_payway" })
                {
                    db.Delete(table, "spid=@p0 and sid=@p1 and saleid=@p2", spid, sid, saleid);
                    foreach (JObject line in (JArray)bill[table] ?? new JArray()) db.Save(table, line);
                }
                if (!known)
                    foreach (JObject line in (JArray)bill["t_sale_detail"] ?? new JArray())
                        MoveStock(spid, sid, line, -((double?)line["qty"] ?? 0), (double?)line["rramt"] ?? 0);
            }
            catch (Exception e)
            {
                answer["retcode"] = "-1";
                answer["retmsg"] = e.Message;
            }
            return answer;
        }

        /// <summary>Adds delta (taken off when negative) to a product's stock row in a store.</summary>
        private void MoveStock(long spid, long sid, JObject line, double delta, double amt)
        {
            var row = db.Rows("t_kc_batch_total", "spid=@p0 and sid=@p1 and productid=@p2 and ifnull(batchno,'')=@p3 and ifnull(colorid,'')=@p4 and ifnull(sizeid,'')=@p5",
                spid, sid, (string)line["productid"], (string)line["batchno"] ?? "", (string)line["colorid"] ?? "", (string)line["sizeid"] ?? "").FirstOrDefault()
                ?? new JObject { ["spid"] = spid, ["sid"] = sid, ["productid"] = line["productid"], ["batchno"] = line["batchno"] ?? "", ["colorid"] = line["colorid"] ?? "", ["sizeid"] = line["sizeid"] ?? "", ["qty"] = 0.0 };
            string side = delta < 0 ? "out" : "in";
            row["qty"] = ((double?)row["qty"] ?? 0) + delta;
            row[side + "qty"] = ((double?)row[side + "qty"] ?? 0) + Math.Abs(delta);
            row[side + "amt"] = ((double?)row[side + "amt"] ?? 0) + amt;
            db.Save("t_kc_batch_total", row, "id");
        }

        /// <summary>
        /// Creates or updates a product with its barcodes and colour/size lines; a product sent
        /// without productid gets one. Answers {productid, id}.
        /// </summary>
        private JObject SaveProduct(Request r)
        {
            var p = (JObject)r.Json("data");
            if (string.IsNullOrWhiteSpace((string)p["productid"])) p["productid"] = DateTime.Now.ToString("yyMMddHHmmssfff") + r["spid"].PadLeft(5, '0');
            if (p["spid"] == null || (int)p["spid"] == 0) p["spid"] = r.Spid;
            p["appupdateflag"] = 0;
            long id = db.Save("t_bi_product", p, "spid", "productid");
            foreach (JObject code in (JArray)p["codes"] ?? new JArray())
                db.Save("t_bi_product_barcode", new JObject { ["spid"] = p["spid"], ["productid"] = p["productid"], ["code"] = code["code"], ["status"] = 1 }, "spid", "productid", "code");
            foreach (JObject cs in (JArray)p["colorsizelist"] ?? new JArray())
            {
                cs["spid"] = p["spid"];
                cs["productid"] = p["productid"];
                db.Save("t_bi_product_colorsize_list", cs, "spid", "productid", "colorcode", "sizecode");
            }
            return new JObject { ["productid"] = p["productid"], ["id"] = id };
        }

        /// <summary>Next free code: prefix followed by a 5-digit number one past the highest in use.</summary>
        private string NextCode(string table, string column, int spid, string prefix)
        {
            long last = db.Rows(table, "spid=@p0 and \"" + column + "\" like @p1 and length(\"" + column + "\")=@p2", spid, prefix + "%", prefix.Length + 5)
                .Select(c => { long n; return long.TryParse(((string)c[column]).Substring(prefix.Length), out n) ? n : 0; }).DefaultIfEmpty(0).Max();
            return prefix + (last + 1).ToString("D5");
        }

        private string LabelPrinted(Request r, string column, string value)
        {
            if (!db.Cols("t_label_print_flow").Contains(column)) return Fail("标签打印记录不存在");
            return Ok(db.Exec("update t_label_print_flow set printflag=1, updatetime=@p2 where spid=@p0 and \"" + column + "\"=@p1", r.Spid, value, Store.Now));
        }

        /// <summary>
        /// Stock list of the store's products: type 0 all products, 1 only those sold between
        /// starttime and endtime; zerostock 0 leaves out products without stock.
        /// </summary>
        private string StockCheck(Request r)
        {
            var sold = db.Has("t_sale_detail") ? new HashSet<string>(db.Query("select distinct productid from t_sale_detail where spid=@p0 and sid=@p1 and createtime between @p2 and @p3",
                r.Spid, r.Sid, r["starttime"], r["endtime"]).Select(d => (string)d["productid"])) : new HashSet<string>();
            var stock = Stock(r, r.Sid, "1=1").GroupBy(k => (string)k["productid"]).ToDictionary(g => g.Key, g => g.Sum(k => (double)k["qty"]));
            var list = db.Rows("t_bi_product", "spid=@p0 and status>0 order by id", r.Spid)
                .Where(p => r.Int("type") == 0 || sold.Contains((string)p["productid"]))
                .Select(p => { double q; stock.TryGetValue((string)p["productid"], out q); p["dckc"] = q; return p; })
                .Where(p => r.Int("zerostock") == 1 || (double)p["dckc"] != 0).ToList();
            int size = r.Int("limit") > 0 ? r.Int("limit") : 5000, page = Math.Max(r.Int("page"), 1);
            return Ok(list.Skip((page - 1) * size).Take(size), new JObject { ["count"] = list.Count, ["dckc"] = list.Sum(p => (double)p["dckc"]) });
        }
    }
}
