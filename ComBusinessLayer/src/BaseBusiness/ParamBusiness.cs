/*
 * Reads and writes rows of the local SQLite table t_bi_parameter, where each row is a code and
 * value pair for a store (sid), tagged with spid, a type and a baktype, and turns them into the
 * shared parameter objects held in static fields on CommBusiness. Each Load method selects the
 * rows of one type and copies every non-blank value onto the property whose name equals the row's
 * code, using reflection. Each Init method creates its shared object if it is absent, calls the
 * matching Load method, applies fixed adjustments and returns that same object. InitParameter has
 * to run before InitsysElecParameter, because LoadsysElecParameter reads scale settings from
 * CommBusiness.systemParam. The backup, restore and backup-list methods post form data to
 * endpoints under Constants.SERVER_URL and wrap the outcome in a BusunessResult, and Restore swaps
 * the local rows of one baktype for a new set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ComBusinessLayer.IBaseBusiness;
using SeviceLayer.DbService;
using Models.DBModels;
using Models.DeviceModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Models.PrintModels;
using SeviceLayer;
using System.Data.SQLite;
using System.Reflection;
namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 参数业务层
    /// </summary>
    public class ParamBusiness : IParamBusiness
    {
        /// <summary>
        /// Doubles every single quote so that a value can sit inside a '...' SQL literal, so a'b
        /// becomes a''b. A null value becomes the empty string, so the query matches rows whose
        /// column is empty rather than failing.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// 更新指定参数配置
        /// </summary>
        /// <param name="list">参数配置集合</param>
        /// <param name="ParamType">参数类型</param>
        public void UpdateSpecParameter(List<t_bi_parameter_Model> list, string ParamType)
        {
            // This check runs before the try, so an empty list returns with no database call and a
            // null list throws NullReferenceException to the caller.
            if (list.Count <= 0) { return; }
            try
            {
                // SQLite "replace into" deletes any existing row that conflicts on a unique key
                // and then inserts the new one, so saving a code a second time overwrites it
                // instead of adding a duplicate.
                string sql = "replace into t_bi_parameter ( sid,spid,code,value,createtime,updatetime,operid,opername,type,baktype) values ( @sid,@spid,@code,@value,@createtime,@updatetime,@operid,@opername,@type,@baktype)";
                List<SQLiteParameter[]> pamList = new List<SQLiteParameter[]>();
                SQLiteParameter[] pams = null;
                foreach (t_bi_parameter_Model model in list)
                {
                    //排除门店信息和用户信息
                    if (model.code == "StoreInfo" || model.code == "SysUserModel") { continue; }
                    // Each row gets its own parameter array. The type column takes the ParamType
                    // argument for every row, whatever model.type holds, which is the only
                    // difference from the list overload of UpdateParameter.
                    pams = new SQLiteParameter[]{
                                new SQLiteParameter("@sid",model.sid),
                                new SQLiteParameter("@spid",model.spid),
                                new SQLiteParameter("@code",model.code),
                                new SQLiteParameter("@value",model.value),
                                new SQLiteParameter("@createtime",model.createtime),
                                new SQLiteParameter("@updatetime",model.updatetime),
                                new SQLiteParameter("@operid",model.operid),
                                new SQLiteParameter("@opername",model.opername),
                                new SQLiteParameter("@type",ParamType),
                                new SQLiteParameter("@baktype",model.baktype)
                     };
                    pamList.Add(pams);
                }
                // All collected arrays go to DbHelper in one call. If every model was skipped, the
                // list passed is empty.
                DbHelper.ExecuteSql(sql, pamList);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The method returns void, so the caller cannot tell
                // that nothing was saved.
                Log4NetService.NotesToFile("ParamBusiness.UpdateSpecParameter.异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 批量更新本地参数
        /// </summary>
        /// <param name="list">参数配置集合</param>
        public bool UpdateParameter(List<t_bi_parameter_Model> list)
        {
            // An empty list counts as success, and a null list throws here, outside the try.
            // Restore calls this method and relies on its return value.
            if (list.Count <= 0) { return true; }
            try
            {
                string sql = "replace into t_bi_parameter ( sid,spid,code,value,createtime,updatetime,operid,opername,type,baktype) values ( @sid,@spid,@code,@value,@createtime,@updatetime,@operid,@opername,@type,@baktype)";
                List<SQLiteParameter[]> pamList = new List<SQLiteParameter[]>();
                SQLiteParameter[] pams = null;
                foreach (t_bi_parameter_Model model in list)
                {
                    //排除门店信息和用户信息
                    if (model.code == "StoreInfo" || model.code == "SysUserModel") { continue; }
                    // Unlike UpdateSpecParameter, the stored type is each model's own type value.
                    pams = new SQLiteParameter[]{
                                new SQLiteParameter("@sid",model.sid),
                                new SQLiteParameter("@spid",model.spid),
                                new SQLiteParameter("@code",model.code),
                                new SQLiteParameter("@value",model.value),
                                new SQLiteParameter("@createtime",model.createtime),
                                new SQLiteParameter("@updatetime",model.updatetime),
                                new SQLiteParameter("@operid",model.operid),
                                new SQLiteParameter("@opername",model.opername),
                                new SQLiteParameter("@type",model.type),
                                new SQLiteParameter("@baktype",model.baktype)
                     };
                     pamList.Add(pams);
                }
                DbHelper.ExecuteSql(sql, pamList);
                // The method returns true whenever ExecuteSql returns without throwing, and false
                // only when an exception is caught.
                return true;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ParamBusiness.UpdateParameter.异常:" + ex.Message);
                return false;
            }

           
        }

        /// <summary>
        /// Fills a PrinterParam from the rows of type Constants.SYS_PRNPARAM for one store. A row
        /// whose code names no public property of the object is ignored, and a blank value leaves
        /// the property with whatever it held before.
        /// </summary>
        public void LoadPrnParameter(int sid, PrinterParam Param)
        {
            string strSql = string.Format("Select * from t_bi_parameter where sid = {0} and type = '{1}'", sid, Constants.SYS_PRNPARAM);
            List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
            list = DbHelper.ExecuteList<t_bi_parameter_Model>(strSql);
            // With no rows, Param is left exactly as it was passed in.
            if (list == null || list.Count <= 0) { return ; }
            string temp = "";
            // The try wraps the whole loop, so the first value that fails to convert stops all
            // rows after it from being applied.
            try
            {
                foreach (t_bi_parameter_Model model in list)
                {
                    // temp holds the code before any lookup, so the log line names the row that
                    // failed.
                    temp = model.code;
                    PropertyInfo properyInfo = Param.GetType().GetProperty(model.code);
                    if (properyInfo != null)
                    {
                        #region 通过反射给属性赋值

                        if (model.value != null && !string.IsNullOrWhiteSpace(model.value))
                        {
                            // Convert.ChangeType turns the stored text into the property's type,
                            // and a Nullable<T> property is unwrapped to T first. For example, "3"
                            // for an int? property becomes 3. Text such as "abc" for an int throws
                            // FormatException, which the catch below logs.
                            properyInfo.SetValue(Param, Convert.ChangeType(model.value, Nullable.GetUnderlyingType(properyInfo.PropertyType) ?? properyInfo.PropertyType), null);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ParamBusiness.LoadPrnParameter.异常:" + temp + "；信息：" + ex.Message);
            }
        }
        /// <summary>
        /// 加载电子标签机参数配置
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="Param"></param>
        public void LoadElecPrnParameter(int sid, ElecPrnParam Param)
        {
            // Same steps as LoadPrnParameter, for rows of type Constants.SYS_ElecPRNPARAM written
            // into an ElecPrnParam.
            string strSql = string.Format("Select * from t_bi_parameter where sid = {0} and type = '{1}'", sid, Constants.SYS_ElecPRNPARAM);
            List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
            list = DbHelper.ExecuteList<t_bi_parameter_Model>(strSql);
            if (list == null || list.Count <= 0) { return; }
            string temp = "";
            try
            {
                foreach (t_bi_parameter_Model model in list)
                {
                    temp = model.code;
                    PropertyInfo properyInfo = Param.GetType().GetProperty(model.code);
                    if (properyInfo != null)
                    {
                        #region 通过反射给属性赋值

                        if (model.value != null && !string.IsNullOrWhiteSpace(model.value))
                        {
                            properyInfo.SetValue(Param, Convert.ChangeType(model.value, Nullable.GetUnderlyingType(properyInfo.PropertyType) ?? properyInfo.PropertyType), null);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ParamBusiness.LoadPrnParameter.异常:" + temp + "；信息：" + ex.Message);
            }
        }

        /// <summary>
        /// 加载t_sys_electronic参数
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="Param"></param>
        public void LoadsysElecParameter(int sid, ElectronicParam Param)
        {
            // Loads rows of type Constants.SYS_sysElecParam, then overrides several scale settings
            // with values from CommBusiness.systemParam.
            string strSql = string.Format("Select * from t_bi_parameter where sid = {0} and type = '{1}'", sid, Constants.SYS_sysElecParam);
            List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
            list = DbHelper.ExecuteList<t_bi_parameter_Model>(strSql);
            // Only null stops here. An empty list just runs no loop passes, so the overrides below
            // still run.
            if (list == null) { return; }

            try
            {
                foreach (t_bi_parameter_Model model in list)
                {
                    PropertyInfo properyInfo = Param.GetType().GetProperty(model.code);
                    if (properyInfo != null)
                    {
                        #region 通过反射给属性赋值

                        if (model.value != null && !string.IsNullOrWhiteSpace(model.value))
                        {
                            properyInfo.SetValue(Param, Convert.ChangeType(model.value, Nullable.GetUnderlyingType(properyInfo.PropertyType) ?? properyInfo.PropertyType), null);
                        }

                        #endregion
                    }
                }
            }
            catch(Exception ex)
            {
                Log4NetService.NotesToFile("ParamBusiness.LoadsysElecParameter.异常:" + ex.Message);
            }

            // The overrides run after the try, even when loading failed, and they dereference
            // CommBusiness.systemParam, so that object must exist or this line throws. The mapping
            // gives the number of decimal places minus one: "100.00" has two decimals and gives
            // "1". Any other text leaves the loaded value as it is.
            if (!String.IsNullOrWhiteSpace(CommBusiness.systemParam.DigitalScaleAmountPrecision))
            {
                switch (CommBusiness.systemParam.DigitalScaleAmountPrecision)
                {
                    case "1000.0":
                        Param.DigitalScaleAmountPrecision = "0";
                        break;
                    case "100.00":
                        Param.DigitalScaleAmountPrecision = "1";
                        break;
                    case "10.000":
                        Param.DigitalScaleAmountPrecision = "2";
                        break;
                    case "1.0000":
                        Param.DigitalScaleAmountPrecision = "3";
                        break;
                }
            }
            
            // The weight precision uses the same mapping as the amount precision, for example
            // "10.000" gives "2".
            if (!String.IsNullOrWhiteSpace(CommBusiness.systemParam.DigitalScaleWeightPrecision))
            {
                switch (CommBusiness.systemParam.DigitalScaleWeightPrecision)
                {
                    case "1000.0":
                        Param.DigitalScaleWeightPrecision = "0";
                        break;
                    case "100.00":
                        Param.DigitalScaleWeightPrecision = "1";
                        break;
                    case "10.000":
                        Param.DigitalScaleWeightPrecision = "2";
                        break;
                    case "1.0000":
                        Param.DigitalScaleWeightPrecision = "3";
                        break;
                }
            }
            // These four settings are copied unchanged when they are not blank, replacing any
            // value loaded from this type's rows.
            if (!String.IsNullOrWhiteSpace(CommBusiness.systemParam.DigitalScaleNumsPrecision))
            {
                Param.DigitalScaleNumsPrecision = CommBusiness.systemParam.DigitalScaleNumsPrecision;
            }
            if (!String.IsNullOrWhiteSpace(CommBusiness.systemParam.DigitalScaleBarCodeId))
            {
                Param.DigitalScaleBarCodeId = CommBusiness.systemParam.DigitalScaleBarCodeId;
            }
            if (!String.IsNullOrWhiteSpace(CommBusiness.systemParam.DigitalScaleBarSelType))
            {
                Param.DigitalScaleBarSelType = CommBusiness.systemParam.DigitalScaleBarSelType;
            }
            if(!string.IsNullOrWhiteSpace(CommBusiness.systemParam.DigitalDownPromotePrice))
            {
                Param.DigitalDownPromotePrice = CommBusiness.systemParam.DigitalDownPromotePrice;
            }

        }

        /// <summary>
        /// 加载收银机小屏参数配置
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="Param"></param>
        public void LoadsysCashBoxScreenParameter(int sid, CashBoxParam Param)
        {
            // Same pattern as the other Load methods, for rows of type
            // Constants.SYS_sysCashBoxParam written into a CashBoxParam.
            string strSql = string.Format("Select * from t_bi_parameter where sid = {0} and type = '{1}'", sid, Constants.SYS_sysCashBoxParam);
            List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
            list = DbHelper.ExecuteList<t_bi_parameter_Model>(strSql);
            if (list == null || list.Count <= 0) { return; }
            try
            {
                foreach (t_bi_parameter_Model model in list)
                {
                    #region 通过反射给属性赋值
                    PropertyInfo properyInfo = Param.GetType().GetProperty(model.code);
                    if (properyInfo != null)
                    {
                        if (model.value != null && !string.IsNullOrWhiteSpace(model.value))
                        {
                            properyInfo.SetValue(Param, Convert.ChangeType(model.value, Nullable.GetUnderlyingType(properyInfo.PropertyType) ?? properyInfo.PropertyType), null);
                        }
                    }
                    #endregion

                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ParamBusiness.LoadsysCashBoxScreenParameter.异常:" + ex.Message);
            }
        }

        /// <summary>
        /// Fills SystemParam from rows of type Constants.SYS_PARAMETER and of the literal types '1'
        /// and '11'. If several rows share a code, the last one returned wins, and the query sets
        /// no order.
        /// </summary>
        public void LoadSystemParameter(int sid, SystemParam Param)
        {
            string strSql = string.Format("Select * from t_bi_parameter where sid = {0} and (type = '{1}' or type = '1' or type = '11')", sid, Constants.SYS_PARAMETER);
            try
            {
                List<t_bi_parameter_Model> list = DbHelper.ExecuteList<t_bi_parameter_Model>(strSql);
                // Returning here also skips the MemberFace override and the sid and spid
                // assignment below.
                if (list == null || list.Count <= 0) { return; }

                foreach (t_bi_parameter_Model model in list)
                {
                    // StoreInfo and SysUserModel are set by InitParameter from its arguments, and
                    // IsOnline is never taken from stored rows.
                    if (model.code == "StoreInfo" || model.code == "SysUserModel" || model.code == "IsOnline") { continue ; }
                    #region 通过反射给属性赋值
                    PropertyInfo properyInfo = Param.GetType().GetProperty(model.code);
                    if (properyInfo != null)
                    {
                        // Each conversion has its own try, so one bad value is logged and the
                        // remaining rows are still applied, unlike the other Load methods.
                        try
                        {
                            if (model.value != null && !string.IsNullOrWhiteSpace(model.value))
                            {
                                properyInfo.SetValue(Param, Convert.ChangeType(model.value, Nullable.GetUnderlyingType(properyInfo.PropertyType) ?? properyInfo.PropertyType), null);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log4NetService.NotesToFile("ParamBusiness.LoadSystemParameter.SetValue异常:" + ex.Message);
                        }
                    }
                    #endregion
                }
                if (CommBusiness.IsMiniVerion == "1")
                {
                    // IsMiniVerion "1" comes from a store whose miniverflag is 0 (see
                    // InitParameter), and it forces MemberFace to 0 whatever the rows said.
                    Param.MemberFace = 0;
                }
                // Any rows with codes sid or spid are overwritten here by CommBusiness.GetSID and
                // GetSPID.
                Param.sid = CommBusiness.GetSID();
                Param.spid = CommBusiness.GetSPID();

            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ParamBusiness.LoadSystemParameter.异常:" + ex.Message);
            }
        }


        public SystemParam InitParameter(sys_store_Model store, sys_user_Model user)
        {
            if (CommBusiness.systemParam == null)
            {
                CommBusiness.systemParam = new SystemParam();
            }
            // IsMiniVerion is set from this store first, so the MemberFace check inside
            // LoadSystemParameter sees the flag of this store. Without a store nothing is loaded.
            // systemParam is reused across calls, so properties with no row keep their earlier values.
            if (store != null)
            {
                // miniverflag 0 gives "1", and any other value gives "0".
                CommBusiness.IsMiniVerion = store.miniverflag == 0 ? "1" : "0";
                LoadSystemParameter(store.id, CommBusiness.systemParam);
            }
            // These two are assigned even when null, so a call with no store clears StoreInfo on
            // the shared object.
            CommBusiness.systemParam.StoreInfo = store;
            CommBusiness.systemParam.SysUserModel = user;
            if (store != null)
            {
                CommBusiness.systemParam.sid = store.id;
                CommBusiness.systemParam.spid = store.spid;
                // The results of these two calls are discarded, and sid and spid have just been
                // set from the store.
                CommBusiness.GetSID();
                CommBusiness.GetSPID();

                if (store.miniverflag == 0)
                {
                    CommBusiness.IsMiniVerion = "1";
                }
                else
                {
                    CommBusiness.IsMiniVerion = "0";
                }
            }

            // The shared instance itself is returned, so a change made by the caller is seen by
            // every user of CommBusiness.systemParam.
            return CommBusiness.systemParam;
        }

        /// <summary>
        /// 初始化打印机参数配置
        /// </summary>
        /// <returns></returns>
        public PrinterParam InitPrnParameter()
        {
            // Creates the shared printer object only once. Later calls reload into the same
            // instance, so properties with no row keep their earlier values.
            if (CommBusiness.sysPrnParam == null)
            {
                CommBusiness.sysPrnParam = new PrinterParam();
            }
            LoadPrnParameter(CommBusiness.GetSID(), CommBusiness.sysPrnParam);
            int PaperLen = 32;
            // PrnWordWidth must hold integer text after loading. Null or non-numeric text throws
            // here, and nothing in this method catches it.
            PaperLen = int.Parse(CommBusiness.sysPrnParam.PrnWordWidth);
            // Both branches set identical values. A width comes either from PaperLen or from a
            // fixed number, so PrnWordWidth "48" gives VipNameWidth 48 and BillNoWidth 18 on
            // either side of the threshold.
            if (PaperLen >= 40)
            {
                #region 打印项目宽度明细大于40的情况
                PrnItemDetailSet.TicketTitleSortNo = 1;
                PrnItemDetailSet.TicketTitleLine = 1;

                PrnItemDetailSet.StoreNameSortNo = 2;
                PrnItemDetailSet.StoreNameLine = 1;

                PrnItemDetailSet.TicketHeadNote1SortNo = 3;
                PrnItemDetailSet.TicketHeadNote1Line = 1;

                PrnItemDetailSet.TicketHeadNote2SortNo = 4;
                PrnItemDetailSet.TicketHeadNote2Line = 1;

                PrnItemDetailSet.TicketHeadNote3SortNo = 5;
                PrnItemDetailSet.TicketHeadNote3Line = 1;

                PrnItemDetailSet.BillNoSortNo = 6;
                PrnItemDetailSet.BillNoLine = 0;
                PrnItemDetailSet.BillNoWidth = 18;

                PrnItemDetailSet.CashierNoSortNo = 7;
                PrnItemDetailSet.CashierNoLine = 0;
                PrnItemDetailSet.CashierNoWidth = 16;

                PrnItemDetailSet.MachineNoSortNo = 8;
                PrnItemDetailSet.MachineNoLine = 0;
                PrnItemDetailSet.MachineNoWidth = 8;

                PrnItemDetailSet.EndLineSortNo = 1;
                PrnItemDetailSet.EndLineLine = 1;

                PrnItemDetailSet.TradeAssistantSortNo = 2;
                PrnItemDetailSet.TradeAssistantLine = 0;
                PrnItemDetailSet.TradeAssistantWidth = 16;

                PrnItemDetailSet.VipCardNoSortNo = 3;
                PrnItemDetailSet.VipCardNoLine = 1;
                PrnItemDetailSet.VipCardNoWidth = PaperLen;

                PrnItemDetailSet.VipNameSortNo = 4;
                PrnItemDetailSet.VipNameLine = 1;
                PrnItemDetailSet.VipNameWidth = PaperLen;

                PrnItemDetailSet.VipTelSortNo = 5;
                PrnItemDetailSet.VipTelLine = 1;
                PrnItemDetailSet.VipTelWidth = PaperLen;

                PrnItemDetailSet.VipAddressSortNo = 6;
                PrnItemDetailSet.VipAddressLine = 1;
                PrnItemDetailSet.VipAddressWidth = PaperLen;

                PrnItemDetailSet.VipCardYeSortNo = 7;
                PrnItemDetailSet.VipCardYeLine = 1;
                PrnItemDetailSet.VipCardYeWidth = PaperLen;

                PrnItemDetailSet.VipBCJiFenSortNo = 8;
                PrnItemDetailSet.VipBCJiFenLine = 1;
                PrnItemDetailSet.VipBCJiFenWidth = PaperLen;

                PrnItemDetailSet.VipLJJiFenSortNo = 9;
                PrnItemDetailSet.VipLJJiFenLine = 1;
                PrnItemDetailSet.VipLJJiFenWidth = PaperLen;

                PrnItemDetailSet.VipSaleTotalSortNo = 10;
                PrnItemDetailSet.VipSaleTotalLine = 1;
                PrnItemDetailSet.VipSaleTotalWidth = PaperLen;

                PrnItemDetailSet.VipChangeSortNo = 11;
                PrnItemDetailSet.VipChangeLine = 1;
                PrnItemDetailSet.VipChangeWidth = PaperLen;

                PrnItemDetailSet.VipItemTimesSortNo = 12;
                PrnItemDetailSet.VipItemTimesLine = 1;
                PrnItemDetailSet.VipItemTimesWidth = PaperLen;

                PrnItemDetailSet.TotalNumsSortNo = 13;
                PrnItemDetailSet.TotalNumsLine = 1;
                PrnItemDetailSet.TotalNumsWidth = PaperLen;

                PrnItemDetailSet.TotalPackageNumsSortNo = 14;
                PrnItemDetailSet.TotalPackageNumsLine = 1;
                PrnItemDetailSet.TotalPackageNumsWidth = PaperLen;

                PrnItemDetailSet.TotalAmountSortNo = 15;
                PrnItemDetailSet.TotalAmountLine = 1;
                PrnItemDetailSet.TotalAmountWidth = PaperLen;

                PrnItemDetailSet.ProductOrgAmountSortNo = 16;
                PrnItemDetailSet.ProductOrgAmountLine = 1;
                PrnItemDetailSet.ProductOrgAmountWidth = PaperLen;

                PrnItemDetailSet.TotalYhSortNo = 17;
                PrnItemDetailSet.TotalYhLine = 1;
                PrnItemDetailSet.TotalYhWidth = PaperLen;

                PrnItemDetailSet.PayTypeInfoSortNo = 18;
                PrnItemDetailSet.PayTypeInfoLine = 1;
                PrnItemDetailSet.PayTypeInfoWidth = PaperLen;

                PrnItemDetailSet.VipPayInfoSortNo = 19;
                PrnItemDetailSet.VipPayInfoLine = 1;
                PrnItemDetailSet.VipPayInfoWidth = PaperLen;

                PrnItemDetailSet.RetPaySortNo = 20;
                PrnItemDetailSet.RetPayLine = 1;
                PrnItemDetailSet.RetPayWidth = PaperLen;

                PrnItemDetailSet.SettleTimeSortNo = 21;
                PrnItemDetailSet.SettleTimeLine = 1;
                PrnItemDetailSet.SettleTimeWidth = PaperLen;

                PrnItemDetailSet.TicketEndNote1SortNo = 22;
                PrnItemDetailSet.TicketEndNote1Line = 1;
                PrnItemDetailSet.TicketEndNote1Width = PaperLen;

                PrnItemDetailSet.TicketEndNote2SortNo = 23;
                PrnItemDetailSet.TicketEndNote2Line = 1;
                PrnItemDetailSet.TicketEndNote2Width = PaperLen;

                PrnItemDetailSet.TicketEndNote3SortNo = 24;
                PrnItemDetailSet.TicketEndNote3Line = 1;
                PrnItemDetailSet.TicketEndNote3Width = PaperLen;
                #endregion
            }
            else
            {
                #region 打印项目宽度明细小于40的情况
                // Same assignments as the branch above, item for item.
                PrnItemDetailSet.TicketTitleSortNo = 1;
                PrnItemDetailSet.TicketTitleLine = 1;

                PrnItemDetailSet.StoreNameSortNo = 2;
                PrnItemDetailSet.StoreNameLine = 1;

                PrnItemDetailSet.TicketHeadNote1SortNo = 3;
                PrnItemDetailSet.TicketHeadNote1Line = 1;

                PrnItemDetailSet.TicketHeadNote2SortNo = 4;
                PrnItemDetailSet.TicketHeadNote2Line = 1;

                PrnItemDetailSet.TicketHeadNote3SortNo = 5;
                PrnItemDetailSet.TicketHeadNote3Line = 1;

                PrnItemDetailSet.BillNoSortNo = 6;
                PrnItemDetailSet.BillNoLine = 0;
                PrnItemDetailSet.BillNoWidth = 18;

                PrnItemDetailSet.CashierNoSortNo = 7;
                PrnItemDetailSet.CashierNoLine = 0;
                PrnItemDetailSet.CashierNoWidth = 16;

                PrnItemDetailSet.MachineNoSortNo = 8;
                PrnItemDetailSet.MachineNoLine = 0;
                PrnItemDetailSet.MachineNoWidth = 8;

                // The second group restarts at 1 here as well.
                PrnItemDetailSet.EndLineSortNo = 1;
                PrnItemDetailSet.EndLineLine = 1;

                PrnItemDetailSet.TradeAssistantSortNo = 2;
                PrnItemDetailSet.TradeAssistantLine = 0;
                PrnItemDetailSet.TradeAssistantWidth = 16;

                PrnItemDetailSet.VipCardNoSortNo = 3;
                PrnItemDetailSet.VipCardNoLine = 1;
                PrnItemDetailSet.VipCardNoWidth = PaperLen;

                PrnItemDetailSet.VipNameSortNo = 4;
                PrnItemDetailSet.VipNameLine = 1;
                PrnItemDetailSet.VipNameWidth = PaperLen;

                PrnItemDetailSet.VipTelSortNo = 5;
                PrnItemDetailSet.VipTelLine = 1;
                PrnItemDetailSet.VipTelWidth = PaperLen;

                PrnItemDetailSet.VipAddressSortNo = 6;
                PrnItemDetailSet.VipAddressLine = 1;
                PrnItemDetailSet.VipAddressWidth = PaperLen;

                PrnItemDetailSet.VipCardYeSortNo = 7;
                PrnItemDetailSet.VipCardYeLine = 1;
                PrnItemDetailSet.VipCardYeWidth = PaperLen;

                PrnItemDetailSet.VipBCJiFenSortNo = 8;
                PrnItemDetailSet.VipBCJiFenLine = 1;
                PrnItemDetailSet.VipBCJiFenWidth = PaperLen;

                PrnItemDetailSet.VipLJJiFenSortNo = 9;
                PrnItemDetailSet.VipLJJiFenLine = 1;
                PrnItemDetailSet.VipLJJiFenWidth = PaperLen;

                PrnItemDetailSet.VipSaleTotalSortNo = 10;
                PrnItemDetailSet.VipSaleTotalLine = 1;
                PrnItemDetailSet.VipSaleTotalWidth = PaperLen;

                PrnItemDetailSet.VipChangeSortNo = 11;
                PrnItemDetailSet.VipChangeLine = 1;
                PrnItemDetailSet.VipChangeWidth = PaperLen;

                PrnItemDetailSet.VipItemTimesSortNo = 12;
                PrnItemDetailSet.VipItemTimesLine = 1;
                PrnItemDetailSet.VipItemTimesWidth = PaperLen;

                PrnItemDetailSet.TotalNumsSortNo = 13;
                PrnItemDetailSet.TotalNumsLine = 1;
                PrnItemDetailSet.TotalNumsWidth = PaperLen;

                PrnItemDetailSet.TotalPackageNumsSortNo = 14;
                PrnItemDetailSet.TotalPackageNumsLine = 1;
                PrnItemDetailSet.TotalPackageNumsWidth = PaperLen;

                PrnItemDetailSet.TotalAmountSortNo = 15;
                PrnItemDetailSet.TotalAmountLine = 1;
                PrnItemDetailSet.TotalAmountWidth = PaperLen;

                PrnItemDetailSet.ProductOrgAmountSortNo = 16;
                PrnItemDetailSet.ProductOrgAmountLine = 1;
                PrnItemDetailSet.ProductOrgAmountWidth = PaperLen;

                PrnItemDetailSet.TotalYhSortNo = 17;
                PrnItemDetailSet.TotalYhLine = 1;
                PrnItemDetailSet.TotalYhWidth = PaperLen;

                PrnItemDetailSet.PayTypeInfoSortNo = 18;
                PrnItemDetailSet.PayTypeInfoLine = 1;
                PrnItemDetailSet.PayTypeInfoWidth = PaperLen;

                PrnItemDetailSet.VipPayInfoSortNo = 19;
                PrnItemDetailSet.VipPayInfoLine = 1;
                PrnItemDetailSet.VipPayInfoWidth = PaperLen;

                PrnItemDetailSet.RetPaySortNo = 20;
                PrnItemDetailSet.RetPayLine = 1;
                PrnItemDetailSet.RetPayWidth = PaperLen;

                PrnItemDetailSet.SettleTimeSortNo = 21;
                PrnItemDetailSet.SettleTimeLine = 1;
                PrnItemDetailSet.SettleTimeWidth = PaperLen;

                PrnItemDetailSet.TicketEndNote1SortNo = 22;
                PrnItemDetailSet.TicketEndNote1Line = 1;
                PrnItemDetailSet.TicketEndNote1Width = PaperLen;

                PrnItemDetailSet.TicketEndNote2SortNo = 23;
                PrnItemDetailSet.TicketEndNote2Line = 1;
                PrnItemDetailSet.TicketEndNote2Width = PaperLen;

                PrnItemDetailSet.TicketEndNote3SortNo = 24;
                PrnItemDetailSet.TicketEndNote3Line = 1;
                PrnItemDetailSet.TicketEndNote3Width = PaperLen;
                #endregion

            }
           
            // Returns the shared printer object, and PrnItemDetailSet now holds the layout
            // computed above.
            return CommBusiness.sysPrnParam;
        }
        /// <summary>
        /// 初始化电子标签机参数配置
        /// </summary>
        /// <returns></returns>
        public ElecPrnParam InitElecPrnParameter()
        {
            // Creates the shared object only once, loads the rows for the current store into it
            // and returns it.
            if (CommBusiness.sysElecPrnParam == null)
            {
                CommBusiness.sysElecPrnParam = new ElecPrnParam();
            }
            LoadElecPrnParameter(CommBusiness.GetSID(), CommBusiness.sysElecPrnParam);
            return CommBusiness.sysElecPrnParam;
        }

        /// <summary>
        /// 初始化t_sys_electronic参数
        /// </summary>
        /// <returns></returns>
        public ElectronicParam InitsysElecParameter()
        {
            // LoadsysElecParameter needs CommBusiness.systemParam, so InitParameter must have run
            // first.
            if (CommBusiness.sysElecParam == null)
            {
                CommBusiness.sysElecParam = new ElectronicParam();
            }
            LoadsysElecParameter(CommBusiness.GetSID(), CommBusiness.sysElecParam);
            string name = CommBusiness.sysElecParam.ElecName;
            // ElecName must not be null, or Contains throws. Most names match by substring, so any
            // longer name that contains a listed one also matches, while a few are compared for
            // exact equality.
            if (name.Contains("大华") || name== "顶尖OS2X" || name== "顶尖PBX" || name== "顶尖PBX1" || name.Contains("耐克斯") || name.Contains("麟罗ACS-PC")
               || name.Contains("耀华XK3190") || name.Contains("衡顶PC秤") || name.Contains("安衡") || name.Contains("托利多DIVA") || name.Contains("托利多VIVA")
               || name.Contains("凯士") || name.Contains("迪宝G系列") || name.Contains("友声ACS15A") || name.Contains("建宇XK3190") || name.Contains("湘平ES-H")
               || name.Contains("AMPT安普特")|| name.Contains("太航ACS-L-POS")|| name.Contains("托利多8位DIVA")|| name.Contains("托利多VIVA")
               || name.Contains("建宇TCS-15"))
            {
                // ElecInitDLL "0" marks the listed scale names and "1" marks all others. It is
                // recomputed on every call, so a stored ElecInitDLL value never survives this
                // method.
                CommBusiness.sysElecParam.ElecInitDLL = "0";
            }
            else
            {
                CommBusiness.sysElecParam.ElecInitDLL = "1";
            }
            return CommBusiness.sysElecParam;
        }

        /// <summary>
        /// 初始化收银机小屏参数配置
        /// </summary>
        /// <returns></returns>
        public CashBoxParam InitsysCashBoxScreenParameter()
        {
            if (CommBusiness.sysCashBoxScreenParam == null)
            {
                CommBusiness.sysCashBoxScreenParam = new CashBoxParam();
            }
            // Loads the rows into the shared cash-box object, which is created only once and
            // reused afterwards.
            LoadsysCashBoxScreenParameter(CommBusiness.GetSID(), CommBusiness.sysCashBoxScreenParam);
            #region OEM
            // Only when OEMService.OEMID is positive is a ServicePhone equal to the one literal
            // number below cleared. Any other phone value is kept.
            if (OEMService.OEMID > 0)
            {
                if (CommBusiness.sysCashBoxScreenParam.ServicePhone == "400-000-0000")//保存的还是正常通码时，电话改为空
                {
                    CommBusiness.sysCashBoxScreenParam.ServicePhone = "";
                }
            }
            #endregion
            return CommBusiness.sysCashBoxScreenParam;
        }

        /// <summary>
        /// Builds 1000 models with sid, spid, code and value all equal to the loop counter (code
        /// and value as text) and writes them through UpdateSpecParameter with type "test". They go
        /// into the same t_bi_parameter table as real rows.
        /// </summary>
        public void Test()
        {
            List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();

            for (int i = 1; i <= 1000; i++) {
                t_bi_parameter_Model model = new t_bi_parameter_Model();
                model.sid = i;
                model.spid = i;
                model.code = i.ToString();
                model.value = i.ToString();
                list.Add(model);
            }
            this.UpdateSpecParameter( list, "test");
        }
   
        /// <summary>
        /// Writes one row, with no StoreInfo or SysUserModel filter and no try, so database
        /// exceptions reach the caller. A null model is ignored.
        /// </summary>
        public void UpdateParameter(t_bi_parameter_Model model)
        {
            if (model == null) { return; }
            string sql = "replace into t_bi_parameter ( sid,spid,code,value,createtime,updatetime,operid,opername,type,baktype ) values ( @sid,@spid,@code,@value,@createtime,@updatetime,@operid,@opername,@type,@baktype )";
            SQLiteParameter[] pams = new SQLiteParameter[]{
                                new SQLiteParameter("@sid",model.sid),
                                new SQLiteParameter("@spid",model.spid),
                                new SQLiteParameter("@code",model.code),
                                new SQLiteParameter("@value",model.value),
                                new SQLiteParameter("@createtime",model.createtime),
                                new SQLiteParameter("@updatetime",model.updatetime),
                                new SQLiteParameter("@operid",model.operid),
                                new SQLiteParameter("@opername",model.opername),
                                new SQLiteParameter("@type",model.type),
                                new SQLiteParameter("@baktype",model.baktype)
                     };
            DbHelper.ExecuteSql(sql, pams);
        }

        /// <summary>
        /// Looks up a row by store and code, of any type. When none exists, it returns an unsaved
        /// model built from CommBusiness.GetSID and GetSPID rather than the sid argument, with
        /// defaultvalue and an empty final argument.
        /// </summary>
        public t_bi_parameter_Model GetParameter(int sid, string code, string defaultvalue = "")
        {
            // The code is escaped with SqlEscape before being placed in the quoted literal, and
            // sid is an int, so it is formatted as a number.
            string strSql = string.Format("select * From t_bi_parameter where sid={0} and code='{1}'", sid, SqlEscape(code));
            t_bi_parameter_Model model = DbHelper.ExecuteObject<t_bi_parameter_Model>(strSql);
            if (model == null)
            {
                model = new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, defaultvalue, "");
            }
            return model;
        }

        /// <summary>
        /// Like GetParameter with an added type filter. Both the code and the type are escaped, and
        /// the fallback model is built the same way.
        /// </summary>
        public t_bi_parameter_Model GetParameterWithType(int sid, string code, string stmptype, string defaultvalue = "")
        {
            string strSql = string.Format("select * From t_bi_parameter where sid={0} and code='{1}' and type = '{2}'", sid, SqlEscape(code), SqlEscape(stmptype));
            t_bi_parameter_Model model = DbHelper.ExecuteObject<t_bi_parameter_Model>(strSql);
            if (model == null)
            {
                model = new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), code, defaultvalue, "");
            }
            return model;
        }


        /// <summary>
        /// Returns the rows whose code starts with "WholeDiscount" (or with "ItemDiscount" when
        /// wholeDiscount is false), padded up to three entries with defaults that are not written
        /// to the database.
        /// </summary>
        public List<t_bi_parameter_Model> GetDiscountParameterList(Boolean wholeDiscount = true)
        {
            String code = "";
            int qty = 3;
            if(wholeDiscount)
            {
                code = "WholeDiscount";
                qty = 3;
            }else
            {
                code = "ItemDiscount";
                qty = 3;
            }
            // substr(code,1,n) compared with the prefix is a starts-with test, with n being 13 for
            // "WholeDiscount" and 12 for "ItemDiscount". ORDER BY code sorts as text, so
            // "WholeDiscount10" comes before "WholeDiscount2".
            string strSql = string.Format("Select * from t_bi_parameter where spid = {0} and sid = {1} and '{2}' = substr(code,1,{3}) order by code ", CommBusiness.GetSPID(),CommBusiness.GetSID(),code,code.Length);
            List<t_bi_parameter_Model> list = new List<t_bi_parameter_Model>();
            list = DbHelper.ExecuteList<t_bi_parameter_Model>(strSql);
            if (list == null)
            {
                list = new List<t_bi_parameter_Model>();
            }
            // Padding numbers new codes from the count found, not from the codes present. With one
            // stored row, WholeDiscount2 with value "80" and WholeDiscount3 with value "70" are
            // added, from 90 - (i-1)*10. If the one stored row is WholeDiscount2, a second
            // WholeDiscount2 is added.
            if (list.Count() < qty)
            {
                int baseValue = 90;
                int index = list.Count();
                for (int i = index + 1; i <= qty; i++)
                {
                    string code1 = code + i.ToString();
                    string value = (baseValue - (i - 1) * 10).ToString();
                    list.Add(new t_bi_parameter_Model(CommBusiness.GetSID(), CommBusiness.GetSPID(), code1, value, Constants.SYS_PARAMETER));
                }
            }
            return list;
        }

        public List<t_bi_parameter_Model> GetBackUpParameter ()
        {
            // ifnull turns a NULL baktype into '', so this returns only the current store's rows
            // that have a non-empty baktype.
            string strSql = string.Format("Select * from t_bi_parameter where spid = {0} and sid = {1} and ifnull(baktype,'') <> ''", CommBusiness.GetSPID(), CommBusiness.GetSID());
            
            return DbHelper.ExecuteList<t_bi_parameter_Model>(strSql);
        }

        /// <summary>
        /// Posts the backup name, the earlier backup id and bakdata serialized as one JSON string.
        /// On success, the reply's data is read as a t_vip_type_Model and returned in the result.
        /// </summary>
        public BusunessResult BackUp (string bakName, int hisBakID, Dictionary<string,string> bakdata)
        {
            bool isSuccess = false;
            string retMsg = "";
            // This starts as an empty instance, so the result carries a non-null model even when
            // the call fails.
            t_vip_type_Model vipTypeModel = new t_vip_type_Model();
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("bakname", bakName);
                dict.Add("hisbakid", hisBakID.ToString());
                dict.Add("data", JsonConvert.SerializeObject(bakdata));
                string url = Constants.SERVER_URL + "/sys/copySysParams.do";
                String retData = ClientSynBusiness.ZMHttpRequest(url, dict);
                // An empty reply leaves isSuccess false and retMsg empty, so the caller sees a
                // failure with no message.
                if (!string.IsNullOrWhiteSpace(retData))
                {
                    JObject jBuss = (JObject)JsonConvert.DeserializeObject(retData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jBuss))
                    {
                        isSuccess = true;
                        vipTypeModel = JsonConvert.DeserializeObject<t_vip_type_Model>(jBuss["data"].ToString());
                    }
                    else
                    {
                        retMsg = jBuss["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Network errors, a missing data or retmsg key, and JSON errors all end here as a
                // failed result carrying the exception message.
                retMsg = ex.Message;
            }
            return new BusunessResult(isSuccess, retMsg, vipTypeModel);
        }


        /// <summary>
        /// Asks the server for backup bakupID of the given type. On success, data is read as a
        /// string-to-string dictionary; on any failure the payload is null.
        /// </summary>
        public BusunessResult GetRestoreData (int bakupID, string type)
        {
            bool isSuccess = false;
            string retMsg = "";
            Dictionary<string, string> paramData = null;
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("bakid", bakupID.ToString());
                dict.Add("type", type);
                string url = Constants.SERVER_URL + "/sys/restoreSysParams.do";
                String retData = ClientSynBusiness.ZMHttpRequest(url, dict);
                if (!string.IsNullOrWhiteSpace(retData))
                {
                    JObject jBuss = (JObject)JsonConvert.DeserializeObject(retData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jBuss))
                    {
                        isSuccess = true;
                        paramData = JsonConvert.DeserializeObject<Dictionary<string, string>>(jBuss["data"].ToString());
                    }
                    else
                    {
                        retMsg = jBuss["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                retMsg = ex.Message;
            }
            return new BusunessResult(isSuccess, retMsg, paramData);
        }

        /// <summary>
        /// Replaces the current store's local rows of one baktype with the given list. A null or
        /// empty bakType selects rows whose baktype is NULL or empty.
        /// </summary>
        public BusunessResult Restore(string bakType, List<t_bi_parameter_Model> list)
        {
            bool isSuccess = false;
            string retMsg = "";
            //清空本地数据
            string sql = string.Format("delete from t_bi_parameter where spid = {0} and sid = {1} and ifnull(baktype,'') = '{2}'", CommBusiness.GetSPID(), CommBusiness.GetSID(), SqlEscape(bakType));
            // 删除前先读出这些行, 重新写入失败时放回
            List<t_bi_parameter_Model> old = DbHelper.ExecuteList<t_bi_parameter_Model>("select * from t_bi_parameter where spid = @spid and sid = @sid and ifnull(baktype,'') = @baktype", new { spid = CommBusiness.GetSPID(), sid = CommBusiness.GetSID(), baktype = bakType ?? "" });

            // If the delete fails, nothing is inserted and the existing rows stay as they were.
            bool suc = DbHelper.ExecuteSql(sql);
            if (!suc)
            {
                retMsg = "删除本地类型失败";
                Log4NetService.NotesToFile("还原参数，删除本地参数失败 " + sql);
            }
            else
            {
                
                // This skips StoreInfo and SysUserModel rows. The delete and the reinsert are
                // separate statements, so when the reinsert fails the rows read before the delete
                // are written back and the restore reports failure. An empty list leaves the
                // backup type with no rows, and a null list throws on Count.
                isSuccess = this.UpdateParameter(list);
                if (!isSuccess)
                {
                    retMsg = "还原本地参数失败";
                    // The result of this write-back is not used, and the method reports failure
                    // either way.
                    this.UpdateParameter(old);
                }
                // This log line runs on both success and failure.
                Log4NetService.NotesToFile("还原参数，已更新本地参数 bakType = " + bakType + ", 参数个数：" + list.Count());
            }
            return new BusunessResult(isSuccess, retMsg);
        }

        /// <summary>
        /// Posts an empty form to the backup-list endpoint. On success, data is read as a list of
        /// t_vip_type_Model; on failure the payload is an empty list, not null.
        /// </summary>
        public BusunessResult GetBackUpList ()
        {
            bool isSuccess = false;
            string retMsg = "";
            List<t_vip_type_Model> list = new List<t_vip_type_Model>();
            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                
                string url = Constants.SERVER_URL + "/sys/sysParamList.do";
                String retData = ClientSynBusiness.ZMHttpRequest(url, dict);
                if (!string.IsNullOrWhiteSpace(retData))
                {
                    JObject jBuss = (JObject)JsonConvert.DeserializeObject(retData, ClientSynBusiness.JsonSeriSetting);
                    if (ClientSynBusiness.isSuccess(jBuss))
                    {
                        isSuccess = true;
                        list = JsonConvert.DeserializeObject<List<t_vip_type_Model>>(jBuss["data"].ToString());
                        
                    }
                    else
                    {
                        retMsg = jBuss["retmsg"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                retMsg = ex.Message;
            }
            return new BusunessResult(isSuccess, retMsg, list);
        }
        /// <summary>
        /// Like the single-row UpdateParameter, but baktype is not written. Because "replace into"
        /// deletes a conflicting row before inserting, a replaced row loses its baktype, which
        /// takes the column's default.
        /// </summary>
        public void UpdateParameterByLogin(t_bi_parameter_Model model)
        {
            if (model == null) { return; }
            string sql = "replace into t_bi_parameter ( sid,spid,code,value,createtime,updatetime,operid,opername,type ) values ( @sid,@spid,@code,@value,@createtime,@updatetime,@operid,@opername,@type )";
            SQLiteParameter[] pams = new SQLiteParameter[]{
                                new SQLiteParameter("@sid",model.sid),
                                new SQLiteParameter("@spid",model.spid),
                                new SQLiteParameter("@code",model.code),
                                new SQLiteParameter("@value",model.value),
                                new SQLiteParameter("@createtime",model.createtime),
                                new SQLiteParameter("@updatetime",model.updatetime),
                                new SQLiteParameter("@operid",model.operid),
                                new SQLiteParameter("@opername",model.opername)
                ,new SQLiteParameter("@type",model.type)
                     };
            DbHelper.ExecuteSql(sql, pams);
        }

    }
}
