// Stand-in for the head-office server's Excel import (/data/upfile, polled by /data/queryupfile):
// the sheet of each import template (named as the till names it) becomes rows of the tables the
// till reads back, and a row that fails is reported by its line; the result of each upload is kept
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
        /// <summary>
        /// A table a sheet row becomes. Headers: sheet header → field. Keys (with spid) find the row
        /// already there, which refuses the line, or with Shared (a category, a group met on many
        /// lines) is the one used. Required fields must have a value. A new row gets a new id in Ids
        /// (Width 0: as products get theirs; else a code of Width digits after the code of the part
        /// above). Links are taken from the rows of the parts before; Stores get the uploading store.
        /// Finds: field whose text is a name or code → {table, its column, the fields it fills}.
        /// A part after the first is left out of a line that gives none of its headers.
        /// </summary>
        private class Part
        {
            public string Table;
            public Dictionary<string, string> Headers;
            public string[] Keys, Required, Ids = new string[0], Links = new string[0], Stores = new string[0];
            public bool Shared;
            public int Width;
            public JObject Fixed = new JObject();
            public Dictionary<string, string[]> Finds = new Dictionary<string, string[]>();
        }

        private static Dictionary<string, string> Map(params string[] pairs)
        {
            var map = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2) map[pairs[i]] = pairs[i + 1];
            return map;
        }

        /// <summary>Header of the product sheets → product field.</summary>
        private static readonly Dictionary<string, string> ProductHeaders = Map("商品条码", "barcode", "品名", "name", "单位", "unit", "规格", "size", "品牌", "brandname", "自编码", "code",
            "所属分类", "typename", "货商", "vendorname", "零售价", "sellprice", "进价", "inprice", "会员价", "mprice1", "配送价", "psprice", "颜色组", "colorgroupid", "尺码组", "sizegroupid");

        private static readonly string[] Numbers = { "sellprice", "inprice", "mprice1", "psprice", "nowpoint", "nowmoney", "allsalemoney" };

        private static Part Product(bool colours, bool shared)
        {
            return new Part
            {
                Table = "t_bi_product", Headers = ProductHeaders, Keys = new[] { "barcode" }, Required = new[] { "barcode", "name" }, Ids = new[] { "productid" }, Shared = shared,
                Fixed = colours ? new JObject { ["sellflag"] = 1, ["colorsizeflag"] = 1 } : new JObject { ["sellflag"] = 1 },
                Finds = new Dictionary<string, string[]>
                {
                    { "typename", new[] { "t_bi_type", "typeid", "typeid" } },
                    { "colorgroupid", new[] { "t_bi_colorsize_group", "groupid", "colorgroupid" } }, { "sizegroupid", new[] { "t_bi_colorsize_group", "groupid", "sizegroupid" } },
                },
            };
        }

        private static readonly Part ColourSizes = new Part
        {
            Table = "t_bi_product_colorsize_list", Headers = Map("颜色", "colorcode", "尺码", "sizecode"), Keys = new[] { "productid", "colorcode", "sizecode" }, Required = new string[0],
            Links = new[] { "productid" }, Shared = true,
            Finds = new Dictionary<string, string[]> { { "colorcode", new[] { "t_bi_color", "code", "colorcode" } }, { "sizecode", new[] { "t_bi_size", "code", "sizecode" } } },
        };

        /// <summary>Category level 1-3: typeid and code its own code, typeid1..typeid{level} the codes down to it.</summary>
        private static Part Level(int level, string header)
        {
            var above = Enumerable.Range(1, level - 1).Select(n => "typeid" + n).ToArray();
            return new Part
            {
                Table = "t_bi_type", Headers = Map(header, "name"), Keys = new[] { "level", "name" }.Concat(above.Skip(level - 2)).ToArray(), Required = new[] { "name" }.Concat(above).ToArray(),
                Ids = new[] { "typeid", "code", "typeid" + level }, Links = above, Shared = true, Width = 2, Fixed = new JObject { ["level"] = level },
            };
        }

        /// <summary>Colour (type 1) or size (2) group and its members: a line per member.</summary>
        private static Part[] Group(int type, string item, string config, string member)
        {
            return new[]
            {
                new Part
                {
                    Table = "t_bi_colorsize_group", Headers = Map(item + "组编号", "code", item + "组名称", "name"), Keys = new[] { "type", "code" }, Required = new[] { "code", "name" },
                    Ids = new[] { "groupid" }, Shared = true, Fixed = new JObject { ["type"] = type },
                },
                new Part
                {
                    Table = config, Headers = Map(item + "编号", member, item + "名称", "name"), Keys = new[] { "groupid", member }, Required = new[] { member }, Links = new[] { "groupid" }, Shared = true,
                },
            };
        }

        /// <summary>Sheet name of each import template → the tables its rows become.</summary>
        private static readonly Dictionary<string, Part[]> Templates = new Dictionary<string, Part[]>
        {
            { "商品档案", new[] { Product(false, false) } },
            { "商品档案带颜色尺码", new[] { Product(true, false), ColourSizes } },
            { "商品档案颜色尺码多行", new[] { Product(true, true), ColourSizes } },
            { "商品分类档案", new[] { Level(1, "大类名称"), Level(2, "二级类名称"), Level(3, "三级类名称") } },
            {
                "会员档案", new[] { new Part
                {
                    Table = "t_vip_info", Keys = new[] { "vipno" }, Required = new[] { "vipno", "typeid" }, Ids = new[] { "vipid" }, Stores = new[] { "sid", "issuesid" }, Fixed = new JObject { ["cardstatus"] = 1 },
                    Headers = Map("会员卡号", "vipno", "会员名称", "vipname", "会员类别", "typeid", "发卡门店", "issuesid", "会员性别", "sex", "手机号码", "mobile", "会员生日", "birthday",
                        "地址", "address", "备注", "memo", "会员积分", "nowpoint", "会员余额", "nowmoney", "消费金额", "allsalemoney"),
                    Finds = new Dictionary<string, string[]> { { "typeid", new[] { "t_vip_type", "typeid", "typeid" } }, { "issuesid", new[] { "sys_store", "id", "issuesid", "sid" } } },
                } }
            },
            {
                "客户档案", new[] { new Part { Table = "t_customer_info", Headers = Map("客户名称", "name", "联系人", "linkman", "手机号码", "mobile", "地址", "address"),
                    Keys = new[] { "name" }, Required = new[] { "name" }, Ids = new[] { "custid" }, Fixed = new JObject { ["stopflag"] = 0 } } }
            },
            {
                "货商档案", new[] { new Part { Table = "t_supplier_info", Headers = Map("货商编号", "code", "货商名称", "name", "手机号码", "mobile"),
                    Keys = new[] { "name" }, Required = new[] { "name" }, Ids = new[] { "supid" }, Fixed = new JObject { ["stopflag"] = 0 } } }
            },
            { "颜色档案", new[] { new Part { Table = "t_bi_color", Headers = Map("颜色编号", "code", "颜色名称", "name"), Keys = new[] { "code" }, Required = new[] { "code", "name" } } } },
            { "尺码档案", new[] { new Part { Table = "t_bi_size", Headers = Map("尺寸编号", "code", "尺寸名称", "name"), Keys = new[] { "code" }, Required = new[] { "code", "name" } } } },
            { "颜色组档案", Group(1, "颜色", "t_bi_color_group_config", "colorcode") },
            { "尺码组档案", Group(2, "尺码", "t_bi_size_group_config", "sizecode") },
        };

        private string Upload(Request r)
        {
            string name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + Path.GetFileNameWithoutExtension(r.FileName) + ".xls";
            var errors = new List<string>();
            int done = 0;
            string msg;
            try
            {
                var sheet = WorkbookFactory.Create(new MemoryStream(r.File)).GetSheetAt(0);
                Part[] parts;
                msg = Templates.TryGetValue(sheet.SheetName, out parts) ? null : "替身服务器没有" + sheet.SheetName + "的导入模板，未导入";
                var head = sheet.GetRow(0);
                for (int i = 1; msg == null && i <= sheet.LastRowNum; i++)
                {
                    var row = sheet.GetRow(i);
                    if (row == null) continue;
                    var cells = new Dictionary<string, string>();
                    for (int c = 0; c < head.LastCellNum; c++)
                        if (head.GetCell(c) != null) cells[head.GetCell(c).ToString().Trim()] = row.GetCell(c)?.ToString().Trim() ?? "";
                    // the till reads the line back as the sheet's row number, the header being row 1
                    db.Exec("savepoint line");
                    string failed = ImportLine(parts, cells, r, i);
                    if (failed == null) done++;
                    else { db.Exec("rollback to line"); db.Forget(); errors.Add("第" + (i + 1) + "行：" + failed); }
                    db.Exec("release line");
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

        /// <summary>Writes one line of a sheet into its tables; answers why it could not, or null.</summary>
        private string ImportLine(Part[] parts, Dictionary<string, string> cells, Request r, int line)
        {
            var made = new JObject();
            foreach (var part in parts)
            {
                var given = part.Headers.Where(h => cells.ContainsKey(h.Key) && cells[h.Key] != "").ToList();
                if (part != parts[0] && given.Count == 0) continue;
                var row = new JObject { ["spid"] = r.Spid, ["status"] = 1, ["operid"] = r["userid"], ["createtime"] = Store.Now };
                row.Merge(part.Fixed);
                foreach (var f in part.Stores) row[f] = r.Sid;
                foreach (var f in part.Links) row[f] = made[f];
                foreach (var h in given) row[h.Value] = Numbers.Contains(h.Value) ? (JToken)double.Parse(cells[h.Key]) : cells[h.Key];
                foreach (var find in part.Finds.Where(f => given.Any(h => h.Value == f.Key)))
                {
                    var found = db.Rows(find.Value[0], "spid=@p0 and (name=@p1 or code=@p1) and ifnull(status,1)>0", r.Spid, (string)row[find.Key]).FirstOrDefault();
                    if (found == null) return "后台没有" + row[find.Key];
                    foreach (var f in find.Value.Skip(2)) row[f] = found[find.Value[1]];
                }
                Func<string, string> header = f => part.Headers.FirstOrDefault(h => h.Value == f).Key ?? f;
                var missing = part.Required.Where(f => string.IsNullOrEmpty((string)row[f])).ToList();
                if (missing.Count > 0) return string.Join("、", missing.Select(header)) + "不能为空";
                var old = db.Rows(part.Table, "spid=@p0 and ifnull(status,1)>0" + string.Concat(part.Keys.Select((k, n) => " and \"" + k + "\" is @p" + (n + 1))),
                    new object[] { r.Spid }.Concat(part.Keys.Select(k => (row[k] as JValue)?.Value)).ToArray()).FirstOrDefault();
                if (old != null && !part.Shared) return string.Concat(part.Keys.Select(k => header(k) + row[k])) + "重复";
                if (old == null)
                {
                    string id = part.Ids.Length == 0 ? null : NewId(part, row, r, line);
                    foreach (var f in part.Ids) row[f] = id;
                    db.Save(part.Table, row);
                    old = row;
                }
                made.Merge(old);
            }
            return null;
        }

        /// <summary>A new row's id: the product way, or the next code of Width digits after the code of the part above.</summary>
        private string NewId(Part part, JObject row, Request r, int line)
        {
            if (part.Width == 0) return DateTime.Now.ToString("yyMMddHHmmssfff") + (line % 100000).ToString("D5") + r["spid"].PadLeft(3, '0');
            string prefix = part.Links.Length > 0 ? (string)row[part.Links.Last()] : "", id = part.Ids[0];
            object last = db.Cols(part.Table).Contains(id) ? db.Scalar("select max(cast(substr(\"" + id + "\", @p1) as integer)) from \"" + part.Table + "\" where spid=@p0 and \"" + id + "\" like @p2 and length(\"" + id + "\")=@p3",
                r.Spid, prefix.Length + 1, prefix + "%", prefix.Length + part.Width) : null;
            return prefix + ((last is long ? (long)last : 0) + 1).ToString("D" + part.Width);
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
