/*
 * Builds report queries over sale, payment and member-money tables by concatenating SQL text.
 * String inputs pass through SqlText, and "-1" (or storeid ≤ 0) means "no filter". The two
 * string-returning methods send their SQL through ClientSynBusiness.Query, log any exception and
 * return "" on failure. The DataTable methods run their SQL through DbHelper.ExecuteDataTable. The
 * with(nolock) hints in the first group and the datetime() calls in the second mean that the two
 * groups are written for different SQL dialects, so a clause can't be copied between them
 * unchanged.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Data;
using System.Collections.Concurrent;
using SeviceLayer;
using SeviceLayer.DbService;
using Models.DBModels;
using ComBusinessLayer.IBaseBusiness;
using Models;

namespace ComBusinessLayer.BaseBusiness
{//商品交易统计
    public class ReportCTBusiness : IReportCTBusiness
    {
        /// <summary>
        /// Doubles each single quote so that a value stays inside its quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 商品交易统计---2016年4月26日
        /// </summary>
        /// <param name="starttime">交易开始时间</param>
        /// <param name="endtime">交易结束时间</param>
        /// <param name="billno">流水单号</param>
        /// <param name="vipCondition">会员号或姓名</param>
        /// <param name="cashid">收银员</param>
        /// <param name="salesid">销售员</param>
        /// <param name="presentflag">赠品</param>
        /// <param name="counttype">交易统计类型0交易汇总1交易流水</param>
        /// <param name="typeid">分类</param>
        /// <param name="prodbarcode">商品条码</param>
        /// <param name="prodcode">商品编号</param>
        /// <param name="prodname">商品名称</param>
        /// <returns></returns>
        public string GetRPSalesQueryDT(DateTime starttime, DateTime endtime, string billno, string vipCondition,
            string cashid, string salesid, int presentflag, int counttype, string typeid, string prodbarcode, string prodcode,
            string prodname)
        {
            // Stays empty if building or running the query throws, so callers get "" rather than
            // an exception.
            string responseResult = "";

            try
            {
                string str = "";

                // Line-level query joining master and detail on spid, sid and saleid and limited
                // to the current store. discountamt is the rounded list total minus rramt, e.g.
                // qty 2 × sellprice 9.995 gives 19.99 minus rramt.
                str = "select productid,productcode,productname,billno,spec,unit,billdate,qty,rrprice,rramt,salesname,vipno,vipname,addpoint,colorname,sizename,type.name as typename, (round(b.qty*b.sellprice,2)-b.rramt) as discountamt from t_sale_detail b with(nolock), t_sale_master a with(nolock), t_bi_type type with(nolock) where a.spid = b.spid and a.sid = b.sid and a.saleid=b.saleid " +
                    " and a.spid = " + CommBusiness.systemParam.spid.ToString() + " and a.sid =" + CommBusiness.systemParam.sid.ToString() + " and a.spid = type.spid and b.typeid = type.typeid and type.status > 0 ";
                // counttype 0 replaces the query with one row per productcode. min() supplies
                // values for columns that aren't grouped, and discountamt is summed without
                // per-line rounding.
                if (counttype == 0)
                    str = "select min(productid) as productid,productcode,min(productname) as productname " +
                        " ,min(spec) as spec,min(unit) as unit,sum(qty) as qty,min(rrprice) as rrprice,sum(rramt) as rramt,min(type.name) as typename, sum(b.qty*b.sellprice-b.rramt) as discountamt from t_sale_detail b with(nolock), t_sale_master a with(nolock), t_bi_type type with(nolock) " +
                        " where a.spid=b.spid and a.sid=b.sid and a.saleid=b.saleid " +
                        "       and a.spid = " + CommBusiness.systemParam.spid.ToString() + " and a.sid =" + CommBusiness.systemParam.sid.ToString() + " and a.spid = type.spid and b.typeid = type.typeid and type.status > 0 ";

                // Both bounds are inclusive and are formatted to the second.
                str = str + " and billdate>= '" + starttime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                str = str + " and billdate<='" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "'";

                if (!string.IsNullOrWhiteSpace(billno))
                {
                    str = str + " and billno like '%" + SqlText(billno) + "%'";
                }
                if (!string.IsNullOrWhiteSpace(vipCondition))
                    str = str + " and (vipno like '%" + SqlText(vipCondition) + "%' or vipname like'%" + SqlText(vipCondition) + "%')";
                // "-1" is the "all cashiers" choice; the value is compared after Trim.
                if (!string.IsNullOrWhiteSpace(cashid) && cashid.Trim() != "-1")
                {
                    str = str + " and cashid ='" + SqlText(cashid) + "'";
                }
                if (!string.IsNullOrWhiteSpace(salesid) && salesid.Trim() != "-1")
                {
                    str = str + " and salesid ='" + SqlText(salesid) + "'";
                }
                // presentflag -1 means gifts and non-gifts alike; any other value is compared as
                // quoted text.
                if (presentflag != -1)
                {
                    str = str + " and presentflag ='" + presentflag.ToString() + "'";
                }

                if (!string.IsNullOrWhiteSpace(typeid) && typeid.Trim() != "-1")
                {
                    // The category matches at any of the three type levels.
                    str = str + " and (type.typeid1 = '" + SqlText(typeid) + "' or type.typeid2 = '" + SqlText(typeid) + "' or type.typeid3 = '" + SqlText(typeid) + "') ";
                }
                if (!string.IsNullOrWhiteSpace(prodbarcode))
                {
                    // The barcode argument is compared with productcode and the product code
                    // argument with productno.
                    str = str + " and b.productcode = '" + SqlText(prodbarcode) + "'";
                }
                if (!string.IsNullOrWhiteSpace(prodcode))
                {
                    str = str + " and b.productno = '" + SqlText(prodcode) + "'";
                }
                if (!string.IsNullOrWhiteSpace(prodname))
                {
                    str = str + " and b.productname like '%" + SqlText(prodname) + "%'";
                }
                // Status, grouping and ordering must be appended last, because every optional
                // WHERE condition has to come before group by or order by.
                if (counttype == 0)
                {
                    str = str + " and a.status = 1 group by productcode ";
                }
                else
                {
                    str = str + " and a.status = 1 order by billdate desc";
                }
                responseResult = ClientSynBusiness.Query(str, 0, 0);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求接口GetCardTradedetailjson异常:" + ex.Message);
            }
            return responseResult;
        }
        /// <summary>
        /// 收款日报DT
        /// </summary>
        /// <param name="starttime">交易开始时间</param>
        /// <param name="endtime">交易结束时间</param>
        /// <param name="cashid">收银员</param>
        /// <param name="payid">支付方式</param>
        /// <returns></returns>
        public DataTable GetPayStatisticsDT_bak(DateTime starttime, DateTime endtime, int cashid, string payid)
        {
            // Sums payments per cashier and payment name. The inner select filters payments, and
            // the user join and cashid filter apply outside it.
            string str = "select sys_user.code as code,sys_user.name as name,payname,sum(rramt) as rramt from " +
            "(select payname,rramt,cashid from t_sale_payway,t_sale_master  where t_sale_payway.saleid=t_sale_master.saleid";
            str = str + " and t_sale_master.billdate>= datetime('" + starttime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            str = str + " and t_sale_master.billdate<= datetime('" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            if (!string.IsNullOrWhiteSpace(payid) && payid != "-1")
            {
                str = str + " and t_sale_payway.payid='" + SqlText(payid) + "'";
            }
            // This closes the subquery, so any later condition belongs to the outer query.
            str = str + " and t_sale_master.sid =" + CommBusiness.systemParam.sid + " order by t_sale_master.billdate desc) ";
            str += "left join sys_user on cashid=sys_user.userid ";
            str += " where 1=1 ";
            if (cashid != -1)
            {
                // Filtering on sys_user.userid after the left join drops rows without a matching
                // user whenever a cashier is chosen.
                str = str + " and sys_user.userid=" + cashid;
            }
            str += " group by sys_user.code,sys_user.name,payname ";
            str += " order by sys_user.code,sys_user.name,payname ";
            return DbHelper.ExecuteDataTable(str);
        }

        /// <summary>
        /// 收款日报DT
        /// </summary>
        /// <param name="starttime">交易开始时间</param>
        /// <param name="endtime">交易结束时间</param>
        /// <param name="cashid">收银员</param>
        /// <param name="payid">支付方式</param>
        /// <returns></returns>
        public DataTable GetPayStatisticsDT(DateTime starttime, DateTime endtime, string cashid, string payid)
        {
            // Sale payments from completed bills (status 1) are tagged with type 0; member-money
            // records supply their own itype as type.
            string str1 = "select b.payid as paywayid, b.payname as payway, b.rramt as saleamt, a.cashid as userid, 0 as type from t_sale_master a, t_sale_payway b where a.saleid = b.saleid and a.status = 1 and a.sid = " + CommBusiness.GetSID();
            string str2 = "select a.payid as paywayid, a.payname as payway, a.rramt as saleamt, a.operid as userid, a.itype as type from t_vip_money_detail_pc a  where a.sid = " + CommBusiness.GetSID();
            // Both halves get the same time window, payment filter and cashier filter. Sales use
            // billdate and cashid, while member records use createtime and operid.
            str1 += " and a.billdate>= datetime('" + starttime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            str2 += " and a.createtime>= datetime('" + starttime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            str1 += " and a.billdate<= datetime('" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "')";
            str2 += " and a.createtime<= datetime('" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "')";

            if (!string.IsNullOrWhiteSpace(payid) && payid != "-1")
            {
                str1 += " and b.payid= '" + SqlText(payid) + "'";
                str2 += " and a.payid= '" + SqlText(payid) + "'";
            }
            if (!string.IsNullOrWhiteSpace(cashid) && cashid.Trim() != "-1")
            {
                str1 += " and a.cashid= '" + SqlText(cashid) + "'";
                str2 += " and a.operid= '" + SqlText(cashid) + "'";
            }
            // The union all keeps the columns of both selects in the same order, and totals are
            // cast to double per user, type and payment name. Example: cash sales of 100 and 50
            // plus one cash member record of 200 give one type-0 row of 150 and one row of 200
            // under that record's itype.
            string str = string.Format("select sys_user.code as code,sys_user.name as name,t.type, t.payway as payname, cast(sum(t.saleamt) as double) as rramt from ({0} union all {1}) t left join sys_user on t.userid=sys_user.userid  ", str1, str2);
            str += " group by sys_user.code,sys_user.name,t.type, t.payway";
            str += " order by sys_user.code,sys_user.name,t.type, t.payway";
            return DbHelper.ExecuteDataTable(str);
        }


        /// <summary>
        /// 会员交易详情
        /// </summary>
        /// <param name="starttime">营业开始时间</param>
        /// <param name="endtime">营业结束时间</param>
        /// <param name="opertype">交易类型</param>
        /// <param name="CTvipCondition">会员账号</param>
        /// <returns></returns>
        public string GetCardTradedetailjson(DateTime starttime, DateTime endtime, int opertype, string CTvipCondition, int storeid)
        {
            string responseResult = "";

            try
            {
                // Joins money records to member info and member type on spid within the current
                // spid, and adds the member-sharing condition from GetShareVIPSql for alias b.
                string str = "SELECT a.vipno AS vipno,a.vipname AS vipname,c.name AS name,a.opertype AS opertype,a.billno AS billno,a.addmoney AS addmoney,a.givemoney AS givemoney,a.decmoney AS decmoney,a.endmoney AS endmoney,"
                + "a.createtime AS createtime,a.opername AS opername,a.memo AS memo,a.sid As sid, a.payid as payid, a.payname as payname, a.vipid as vipid "
                + " FROM t_vip_money_detail a with(nolock),t_vip_info b with(nolock),t_vip_type c with(nolock) "
                + "   WHERE a.spid = b.spid and a.vipid=b.vipid      " +
                "      and b.spid = c.spid and b.typeid=c.typeid and a.spid = " + CommBusiness.GetSPID() + " and b.spid = " + CommBusiness.GetSPID() + "       and " + DBBusiness.memberBusiness.GetShareVIPSql("b");

                str = str + " and a.createtime>= '" + starttime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                str = str + " and a.createtime<= '" + endtime.ToString("yyyy-MM-dd HH:mm:ss") + "'";

                if (opertype != -1)
                {
                    str = str + " and a.opertype=" + opertype;
                }
                // A single search value is matched as a substring of member number, name or
                // mobile.
                if (!string.IsNullOrWhiteSpace(CTvipCondition))
                    str = str + " and (a.vipno like '%" + SqlText(CTvipCondition) + "%' or a.vipname like'%" + SqlText(CTvipCondition) + "%' or b.mobile like'%" + SqlText(CTvipCondition) + "%')";
                // A storeid of 0 or below leaves every store in the result.
                if (storeid > 0)
                {
                    str = str + " and a.sid=" + storeid.ToString();
                }

                // Newest records come first.
                str += " ORDER BY a.createtime DESC";


                responseResult = ClientSynBusiness.Query(str, 0, 0);

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("请求接口GetCardTradedetailjson异常:" + ex.Message);
            }
            return responseResult;
        }
    }
}
