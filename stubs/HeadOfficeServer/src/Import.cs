// Stand-in for the head-office server's Excel import (/data/upfile, polled by /data/queryupfile):
// the product sheet (商品档案) becomes products of the chain; the result of each upload is kept
// under the file address the upload answered with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using NPOI.SS.UserModel;

namespace HeadOfficeServer
{
    public partial class Api
    {
        /// <summary>Header of the product sheet → product field.</summary>
        private static readonly Dictionary<string, string> ProductHeaders = new Dictionary<string, string>
        {
            { "商品条码", "barcode" }, { "品名", "name" }, { "单位", "unit" }, { "规格", "size" }, { "品牌", "brandname" }, { "自编码", "code" },
            { "所属分类", "typename" }, { "货商", "vendorname" }, { "零售价", "sellprice" }, { "进价", "inprice" }, { "会员价", "mprice1" }, { "配送价", "psprice" },
        };

        private static readonly string[] Prices = { "sellprice", "inprice", "mprice1", "psprice" };

        private string Upload(Request r)
        {
            string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Path.GetFileNameWithoutExtension(r.FileName) + ".xls";
            var errors = new List<string>();
            int done = 0;
            string msg;
            try
            {
                var sheet = WorkbookFactory.Create(new MemoryStream(r.File)).GetSheetAt(0);
                msg = sheet.SheetName == "商品档案" ? null : "替身服务器只导入商品档案，" + sheet.SheetName + "未导入";
                var head = sheet.GetRow(0);
                for (int i = 1; msg == null && i <= sheet.LastRowNum; i++)
                {
                    var row = sheet.GetRow(i);
                    if (row == null) continue;
                    var p = new JObject { ["spid"] = r.Spid, ["status"] = 1, ["sellflag"] = 1, ["operid"] = r["userid"], ["createtime"] = Store.Now };
                    for (int c = 0; c < head.LastCellNum; c++)
                    {
                        string field, text = row.GetCell(c)?.ToString().Trim() ?? "";
                        if (head.GetCell(c) != null && ProductHeaders.TryGetValue(head.GetCell(c).ToString().Trim(), out field) && text != "")
                            p[field] = Prices.Contains(field) ? (JToken)double.Parse(text) : text;
                    }
                    if ((string)p["barcode"] == null || (string)p["name"] == null) { errors.Add("第" + i + "行：商品条码和品名不能为空"); continue; }
                    if (db.Rows("t_bi_product", "spid=@p0 and barcode=@p1 and status>0", r.Spid, (string)p["barcode"]).Count > 0) { errors.Add("第" + i + "行：条码" + p["barcode"] + "重复"); continue; }
                    p["productid"] = DateTime.Now.ToString("yyMMddHHmmss") + (i % 100000).ToString("D5") + r["spid"].PadLeft(3, '0');
                    var type = db.Rows("t_bi_type", "spid=@p0 and name=@p1", r.Spid, (string)p["typename"] ?? "").FirstOrDefault();
                    if (type != null) p["typeid"] = type["typeid"];
                    db.Save("t_bi_product", p, "spid", "productid");
                    done++;
                }
                msg = msg ?? "导入完成：成功" + done + "条，失败" + errors.Count + "条";
            }
            catch (Exception e)
            {
                msg = "导入失败:" + e.Message;
            }
            db.Save("t_import_job", new JObject { ["spid"] = r.Spid, ["sid"] = r.Sid, ["file"] = name, ["importflag"] = r["importflag"], ["errorlist"] = string.Join("\n", errors), ["retmsg"] = msg });
            return Ok("/file/" + name);
        }

        /// <summary>The result of an upload; until there is one the client keeps asking.</summary>
        private string UploadResult(Request r)
        {
            var job = db.Rows("t_import_job", "spid=@p0 and file=@p1", r.Spid, Path.GetFileName(r["data"])).FirstOrDefault();
            if (job == null) return Fail("没有要查询的状态");
            var answer = JObject.Parse(Ok(new JObject { ["importflag"] = job["importflag"], ["errorlist"] = job["errorlist"] }));
            answer["retmsg"] = job["retmsg"];
            return answer.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
