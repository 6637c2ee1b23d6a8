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
            string sql = @"select b.payid as paywayid, b.payname as payway, sum(b.rramt) as saleamt, ifnull(max(c.handoverflag),0) as handoverflag
from t_sale_master a join t_sale_payway b on a.saleid = b.saleid left join t_bi_payway c on c.payid = b.payid and c.spid = a.spid
where a.status = 1 and a.sid = @sid and a.spid = @spid and a.cashid = @operid and a.billdate >= @from and a.billdate <= @to
group by b.payid, b.payname order by b.payid";
            foreach (t_sale_jkd_detail_Model item in DbHelper.ExecuteList<t_sale_jkd_detail_Model>(sql, ShiftParam(info)))
            {
                item.sid = info.sid;
                item.spid = info.spid;
                item.flowid = info.flowid;
                item.flowno = info.flowno;
                item.itype = 1;
                item.itypedesc = "销售";
                item.payableamt = item.handoverflag == 1 ? item.saleamt : 0;
                list.Add(item);
            }
            info.payableamt = list.Sum(c => c.payableamt) - info.halfdraw;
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
            return DbHelper.ExecuteList<T>("select * from t_sale_jkd_detail where flowid in (" + flowids + ")");
        }

        /// <summary>
        /// 标记已上传,ids为服务器回传的本地id列表
        /// </summary>
        public static bool UpdateHandOverUpflag(string ids)
        {
            return DbHelper.ExecuteSql("update t_sale_jkd set upflag = 1 where id in (" + ids + ")");
        }
    }
}
