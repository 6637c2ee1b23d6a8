using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Linq;
using Models.DBModels;
using SeviceLayer.DbService;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 交接班(本地表t_sale_jkd,明细t_sale_jkd_detail),upflag=0的记录由ClientSynBusiness.UploadHandOver上传
    /// </summary>
    public static class HandOverBusiness
    {
        //当班营业员(开始当班时选定)
        private static sys_user_Model DutySalesUser = null;

        private static object ShiftParam(t_sale_jkd_Model info)
        {
            return new { info.sid, info.spid, info.operid, from = info.logintime.ToString("yyyy-MM-dd HH:mm:ss"), to = info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") };
        }

        /// <summary>
        /// 当前收银员的交班单: 班次从t_sale_login的登录时间到现在,汇总其间的销售、退货和中途提款
        /// </summary>
        public static t_sale_jkd_Model InitJKD()
        {
            sys_user_Model user = CommBusiness.systemParam.SysUserModel;
            t_sale_jkd_Model info = new t_sale_jkd_Model();
            info.sid = CommBusiness.GetSID();
            info.spid = CommBusiness.GetSPID();
            info.operid = user.userid;
            info.opercode = user.code;
            info.opername = user.name;
            info.machno = CommBusiness.GetMachNo();
            info.flowid = CommBusiness.GetVarcharPrimaryID();
            t_sale_login_Model login = DbHelper.ExecuteList<t_sale_login_Model>("select * from t_sale_login where sid = @sid and spid = @spid and operid = @operid",
                new { info.sid, info.spid, info.operid }).FirstOrDefault();
            info.logintime = login == null ? DateTime.Today : login.logintime;
            info.dutyamt = login == null ? 0 : login.dutyamt;
            info.logouttime = CommBusiness.GetDateTimeNow();
            info.flowno = info.machno + info.logouttime.ToString("yyyyMMddHHmmss");
            List<t_sale_master_Model> sales = DBBusiness.MasterDBBusiness.GetJKDSaleData(info);
            info.salecnt = sales.Count(c => c.amt >= 0);
            info.returncnt = sales.Count(c => c.amt < 0);
            info.returnamt = sales.Where(c => c.amt < 0).Sum(c => c.amt);
            info.saleamt = sales.Sum(c => c.amt);
            info.discountamt = sales.Sum(c => c.discountamt);
            info.halfdraw = Convert.ToDecimal(DbHelper.ExecuteScalar("select ifnull(sum(amt),0) from t_halfdraw_flow where sid = @sid and spid = @spid and cashid = @operid and createtime >= @from and createtime <= @to",
                ShiftParam(info)));
            return info;
        }

        /// <summary>
        /// 交班单按付款方式的明细(list被清空后重填); 计入交班(handoverflag=1)的付款方式为应交金额,应交合计扣除中途提款
        /// </summary>
        public static void SetJKDData(t_sale_jkd_Model info, ObservableCollection<t_sale_jkd_detail_Model> list)
        {
            list.Clear();
            foreach (t_sale_jkd_detail_Model item in GetJKDFlowSummaryData(info))
            {
                list.Add(item);
            }
            info.payableamt = list.Sum(c => c.payableamt) - info.halfdraw;
        }

        /// <summary>
        /// 班次内销售按付款方式汇总
        /// </summary>
        public static List<t_sale_jkd_detail_Model> GetJKDFlowSummaryData(t_sale_jkd_Model info)
        {
            string sql = @"select b.payid as paywayid, b.payname as payway, sum(b.rramt) as saleamt, ifnull(max(c.handoverflag),0) as handoverflag
from t_sale_master a join t_sale_payway b on a.saleid = b.saleid left join t_bi_payway c on c.payid = b.payid and c.spid = a.spid
where a.status = 1 and a.sid = @sid and a.spid = @spid and a.cashid = @operid and a.billdate >= @from and a.billdate <= @to
group by b.payid, b.payname order by b.payid";
            List<t_sale_jkd_detail_Model> list = DbHelper.ExecuteList<t_sale_jkd_detail_Model>(sql, ShiftParam(info));
            foreach (t_sale_jkd_detail_Model item in list)
            {
                item.sid = info.sid;
                item.spid = info.spid;
                item.flowid = info.flowid;
                item.flowno = info.flowno;
                item.itype = 1;
                item.itypedesc = "销售";
                item.payableamt = item.handoverflag == 1 ? item.saleamt : 0;
            }
            return list;
        }

        /// <summary>
        /// 班次内每张销售单的单号和金额
        /// </summary>
        public static List<string> GetJKDSaleAmtData(t_sale_jkd_Model info)
        {
            int width = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            return DBBusiness.MasterDBBusiness.GetJKDSaleData(info).OrderBy(c => c.billdate)
                .Select(c => Line(c.billno, c.amt.ToString("#0.00"), width)).ToList();
        }

        private static string Line(string label, string value, int width)
        {
            return StringExtensions.SubStringByCharRight(label ?? "", width - 12, " ") + StringExtensions.SubStringByCharLeft(value ?? "", 12, " ") + "\r\n";
        }

        /// <summary>
        /// 交班小票的行(每行以\r\n结束): 抬头、班次、销售统计、付款方式、应交/实交,再按需加货组、次卡、单笔销售和商品汇总
        /// </summary>
        public static List<string> GetPrintInfo(t_sale_jkd_Model info, List<t_sale_jkd_detail_Model> flowList, List<t_sale_detail_Model> typeList,
            List<t_vip_cardnum_detail_Model> cardNumList, List<string> saleAmtList, bool salesSummary)
        {
            int width = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            string rule = StringExtensions.SubStringByCharRight("", width, "-") + "\r\n";
            List<string> lines = new List<string>();
            lines.Add(StringExtensions.SubStringByCharCenter(CommBusiness.systemParam.StoreInfo.name, width, " ", 1) + "\r\n");
            lines.Add(StringExtensions.SubStringByCharCenter("交班单", width, " ", 1) + "\r\n");
            lines.Add("收银员：" + info.opercode + " " + info.opername + "\r\n");
            lines.Add("机号：" + info.machno + "\r\n");
            lines.Add("上班时间：" + info.logintime.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n");
            lines.Add("交班时间：" + info.logouttime.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n");
            lines.Add(rule);
            lines.Add(Line("销售笔数", info.salecnt.ToString(), width));
            lines.Add(Line("退货笔数", info.returncnt.ToString(), width));
            lines.Add(Line("退货金额", info.returnamt.ToString("#0.00"), width));
            lines.Add(Line("优惠金额", info.discountamt.ToString("#0.00"), width));
            lines.Add(Line("销售金额", info.saleamt.ToString("#0.00"), width));
            lines.Add(Line("备用金", info.dutyamt.ToString("#0.00"), width));
            lines.Add(Line("中途提款", info.halfdraw.ToString("#0.00"), width));
            lines.Add(rule);
            foreach (t_sale_jkd_detail_Model item in flowList ?? new List<t_sale_jkd_detail_Model>())
            {
                lines.Add(Line(item.payway, item.saleamt.ToString("#0.00"), width));
            }
            lines.Add(rule);
            lines.Add(Line("应交金额", (info.payableamt ?? 0).ToString("#0.00"), width));
            if (CommBusiness.systemParam.TurnWorkMoney == "1")
            {
                lines.Add(Line("实交金额", info.payamt.ToString("#0.00"), width));
            }
            if (typeList != null && typeList.Count > 0)
            {
                lines.Add(rule);
                typeList.ForEach(c => lines.Add(Line(c.typename + " x" + c.qty.ToString("#0.###"), c.saleductamt.ToString("#0.00"), width)));
            }
            if (cardNumList != null && cardNumList.Count > 0)
            {
                lines.Add(rule);
                cardNumList.ForEach(c => lines.Add(Line(c.productname, c.decnum.ToString("#0.###"), width)));
            }
            if (saleAmtList != null && saleAmtList.Count > 0)
            {
                lines.Add(rule);
                lines.AddRange(saleAmtList);
            }
            if (salesSummary)
            {
                lines.Add(rule);
                DBBusiness.DetailBusiness.GetJKDPrintProductData(info).ForEach(c => lines.Add(Line(c.productname + " x" + c.qty.ToString("#0.###"), c.rramt.ToString("#0.00"), width)));
            }
            lines.Add(rule);
            lines.Add("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n");
            return lines;
        }

        /// <summary>
        /// 交班时录入实交金额界面上显示的摘要
        /// </summary>
        public static string GetHandOver2ShowInfo(t_sale_jkd_Model info)
        {
            int width = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            return Line("销售金额", info.saleamt.ToString("#0.00"), width) + Line("中途提款", info.halfdraw.ToString("#0.00"), width)
                + Line("应交金额", (info.payableamt ?? 0).ToString("#0.00"), width);
        }

        /// <summary>
        /// 库存查询结果的打印行: 品名规格、库存,末行为合计
        /// </summary>
        public static List<string> GetQueryStockPrintInfo(List<queryStockCheckInfo> list, queryStockCheckSummaryInfo summary)
        {
            int width = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            string rule = StringExtensions.SubStringByCharRight("", width, "-") + "\r\n";
            List<string> lines = new List<string>();
            lines.Add(StringExtensions.SubStringByCharCenter("库存查询", width, " ", 1) + "\r\n");
            lines.Add(rule);
            list.ForEach(c => lines.Add(Line(c.namesize ?? c.name, c.dckc.ToString("#0.000"), width)));
            lines.Add(rule);
            lines.Add(Line("合计", list.Sum(c => c.dckc).ToString("#0.000"), width));
            lines.Add("打印时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n");
            return lines;
        }

        /// <summary>
        /// 保存交班单及明细(待上传),并结束该收银员的班次(删除t_sale_login记录,下次登录重新开始)
        /// </summary>
        public static BusunessResult SaveJKDInfo(t_sale_jkd_Model info, ObservableCollection<t_sale_jkd_detail_Model> list)
        {
            try
            {
                using (SQLiteTransaction trans = DbHelper.getConnection().BeginTransaction())
                {
                    DbHelper.ExecuteSql(@"insert into t_sale_jkd (sid, spid, flowid, flowno, operid, opercode, opername, logintime, logouttime, machno, salecnt, returncnt, returnamt,
halfdraw, saleamt, payableamt, payamt, payamttext, createtime, upflag, remark, dutyamt, presentqty, presentamt, discountamt) values (@sid, @spid, @flowid, @flowno, @operid,
@opercode, @opername, @logintime, @logouttime, @machno, @salecnt, @returncnt, @returnamt, @halfdraw, @saleamt, @payableamt, @payamt, @payamttext, @createtime, 0, @remark,
@dutyamt, @presentqty, @presentamt, @discountamt)",
                        new SQLiteParameter("@sid", info.sid), new SQLiteParameter("@spid", info.spid), new SQLiteParameter("@flowid", info.flowid),
                        new SQLiteParameter("@flowno", info.flowno), new SQLiteParameter("@operid", info.operid), new SQLiteParameter("@opercode", info.opercode),
                        new SQLiteParameter("@opername", info.opername), new SQLiteParameter("@logintime", info.logintime), new SQLiteParameter("@logouttime", info.logouttime),
                        new SQLiteParameter("@machno", info.machno), new SQLiteParameter("@salecnt", info.salecnt), new SQLiteParameter("@returncnt", info.returncnt),
                        new SQLiteParameter("@returnamt", info.returnamt), new SQLiteParameter("@halfdraw", info.halfdraw), new SQLiteParameter("@saleamt", info.saleamt),
                        new SQLiteParameter("@payableamt", info.payableamt), new SQLiteParameter("@payamt", info.payamt), new SQLiteParameter("@payamttext", info.payamttext),
                        new SQLiteParameter("@createtime", info.createtime), new SQLiteParameter("@remark", info.remark), new SQLiteParameter("@dutyamt", info.dutyamt),
                        new SQLiteParameter("@presentqty", info.presentqty), new SQLiteParameter("@presentamt", info.presentamt), new SQLiteParameter("@discountamt", info.discountamt));
                    List<SQLiteParameter[]> rows = list.Select(c => new SQLiteParameter[] {
                        new SQLiteParameter("@sid", info.sid), new SQLiteParameter("@spid", info.spid), new SQLiteParameter("@flowid", info.flowid),
                        new SQLiteParameter("@flowno", info.flowno), new SQLiteParameter("@paywayid", c.paywayid), new SQLiteParameter("@payway", c.payway),
                        new SQLiteParameter("@saleamt", c.saleamt), new SQLiteParameter("@payableamt", c.payableamt), new SQLiteParameter("@payamt", c.payamt),
                        new SQLiteParameter("@itype", c.itype), new SQLiteParameter("@remark", c.remark), new SQLiteParameter("@handoverflag", c.handoverflag),
                        new SQLiteParameter("@itypedesc", c.itypedesc), new SQLiteParameter("@giveamt", c.giveamt) }).ToList();
                    if (rows.Count > 0)
                    {
                        DbHelper.ExecuteSql(@"insert into t_sale_jkd_detail (sid, spid, flowid, flowno, paywayid, payway, saleamt, payableamt, payamt, itype, remark, handoverflag, itypedesc, giveamt)
values (@sid, @spid, @flowid, @flowno, @paywayid, @payway, @saleamt, @payableamt, @payamt, @itype, @remark, @handoverflag, @itypedesc, @giveamt)", rows);
                    }
                    DbHelper.ExecuteSql("delete from t_sale_login where sid = @sid and spid = @spid and operid = @operid",
                        new SQLiteParameter("@sid", info.sid), new SQLiteParameter("@spid", info.spid), new SQLiteParameter("@operid", info.operid));
                    trans.Commit();
                }
                DutySalesUser = null;
                return new BusunessResult(true, "");
            }
            catch (Exception ex)
            {
                SeviceLayer.Log4NetService.NotesToFile("SaveJKDInfo异常:" + ex.Message);
                return new BusunessResult(false, "交班保存失败");
            }
        }

        /// <summary>
        /// 收银员的交班历史(新的在前)
        /// </summary>
        public static List<t_sale_jkd_Model> QueryJKDListByUser(string operid)
        {
            return DbHelper.ExecuteList<t_sale_jkd_Model>("select * from t_sale_jkd where sid = @sid and operid = @operid order by createtime desc", new { sid = CommBusiness.GetSID(), operid });
        }

        public static List<t_sale_jkd_detail_Model> QueryJKDDetailList(string flowid)
        {
            return DbHelper.ExecuteList<t_sale_jkd_detail_Model>("select * from t_sale_jkd_detail where flowid = @flowid order by id", new { flowid });
        }

        /// <summary>
        /// 开始当班时选定的营业员
        /// </summary>
        public static void SetDutyUserInfo(sys_user_Model user)
        {
            DutySalesUser = user;
        }

        /// <summary>
        /// 当班营业员: 本次选定的,否则为当班记录(t_sale_login.salesid)中的营业员
        /// </summary>
        public static sys_user_Model GetDutySalesUser()
        {
            if (DutySalesUser == null)
            {
                string salesid = Convert.ToString(DbHelper.ExecuteScalar("select salesid from t_sale_login where sid = @sid and operid = @operid",
                    new { sid = CommBusiness.GetSID(), operid = CommBusiness.GetLoginUserId() }));
                DutySalesUser = string.IsNullOrWhiteSpace(salesid) ? null : DBBusiness.UserBusiness.GetSysUserModelByID(salesid);
            }
            return DutySalesUser;
        }
        /// <summary>
        /// 未上传的交班记录
        /// </summary>
        public static List<T> GetUploadHandOver<T>()
        {
            return DbHelper.ExecuteList<T>("select * from t_sale_jkd where ifnull(upflag,0) = 0");
        }

        /// <summary>
        /// 交班记录的明细,flowids为('a','b')形式的列表
        /// </summary>
        public static List<T> GetUploadHandOverFlow<T>(string flowids)
        {
            return DbHelper.ExecuteList<T>("select * from t_sale_jkd_detail where flowid in (select value from json_each(@ids))", new { ids = CommBusiness.QuotedListToJson(flowids) });
        }

        /// <summary>
        /// 标记已上传,ids为服务器回传的本地id列表
        /// </summary>
        public static bool UpdateHandOverUpflag(string ids)
        {
            return DbHelper.ExecuteSql("update t_sale_jkd set upflag = 1 where id in (select value from json_each(@ids))", new SQLiteParameter("@ids", CommBusiness.QuotedListToJson(ids)));
        }
    }
}
