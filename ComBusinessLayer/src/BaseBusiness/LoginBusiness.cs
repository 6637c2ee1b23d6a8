/*
 * Turns a server login response, or locally stored data when offline, into a logged-in store and
 * user, and records who is on duty. OnLineLoginData reads the response JSON, sets static flags on
 * CommBusiness and gathers every setting into one parameter list. The list is written only after
 * CheckDutyUser accepts the user. OffLineLoginData rebuilds the same store and user from the local
 * database and realigns the bill-number counter. CheckAfterHandOverFirstLoginTime and
 * UpdateDutyAmount keep the t_sale_login row for the current operator, and that row is what
 * CheckDutyUser reads to block a second cashier while a shift is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;

using static ComBusinessLayer.BaseBusiness.DBBusiness;
using SeviceLayer;
using ElecGetWeight;


using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer.DbService;


using System.Windows.Threading;

using Newtonsoft.Json.Converters;
using System.Collections.Concurrent;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 登录业务类
    /// </summary>
    public class LoginBusiness : IBaseBusiness.ILoginBusiness
    {

        /// <summary>
        /// Needs obj to carry integer "sid" and "spid", because the casts throw otherwise;
        /// "requesttime" and "data" are optional. Returns a BusunessResult that holds the store and
        /// user models, with Success false when another cashier is on duty.
        /// </summary>
        public BusunessResult OnLineLoginData(JObject obj)
        {
            sys_store_Model storeModel = null;
            sys_user_Model userModel = null;
            List<t_bi_parameter_Model> ServerParameter = null;
            List<t_bi_specVer_Model> verList = null;
            sys_store_Model pStoreModel = null;
            bool resetMachNotify = false;

            // Every setting found in the response is collected here and written in a single
            // UpdateParameter call near the end, so nothing is stored if the duty check rejects
            // the login.
            List<t_bi_parameter_Model> ParameterList = new List<t_bi_parameter_Model>();


            int sid = (int)obj["sid"];
            // Login identity parameters are stored with sid and spid set to 0, while machine and
            // version-list settings carry the real sid and spid, and parent-store switches use sid
            // for both.
            ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_STORE_ID, sid.ToString(), ""));
            int spid = (int)obj["spid"];
            ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_PARENT_STORE_ID, spid.ToString(), ""));//Constants.LAST_LOGIN_PARENT_STORE_ID
            //上次更新时间
            var requestTime = obj["requesttime"];
            if (requestTime != null)
            {
                CommBusiness.GetLastRequestTime();
                ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_REQUEST_TIME, requestTime.ToString(), ""));//Constants.LAST_REQUEST_TIME
                // The server time string is parsed, re-formatted as yyyyMMddHHmmss and applied to
                // the local clock, so local timestamps follow the server.
                DateTime dt = Convert.ToDateTime(requestTime);
                SetLocalTimeBusiness.SetLocalTimeByStr(dt.ToString("yyyyMMddHHmmss"));//服务器的时间写到本地时间
            }
            var data = (JObject)obj["data"];
            if (data != null)
            {
                var storejson = data["store"];
                storeModel = JsonConvert.DeserializeObject<sys_store_Model>(storejson.ToString());
                if (storeModel != null)//商户基础数据
                {
                    DBBusiness.StoreBusiness.UpdateSysStore(storeModel);
                    ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_ACCOUNT, storeModel.account, ""));//Constants.LAST_LOGIN_ACCOUNT
                    ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_MINIVERFLAG, storeModel.miniverflag.ToString(), ""));
                }

                var userjson = data["user"];
                userModel = JsonConvert.DeserializeObject<sys_user_Model>(userjson.ToString());
                if (userModel != null)//操作员登录业务
                {
                    // Remembers the mobile number when one is present, otherwise the job code, so
                    // the next login form can be prefilled with whichever the user has.
                    ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_SHORT, string.IsNullOrWhiteSpace(userModel.mobile) ? userModel.code : userModel.mobile, ""));//Constants.LAST_LOGIN_SHORT
                    ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_USERID, userModel.userid, ""));//Constants.LAST_LOGIN_USERID
                    ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_USERPWD, userModel.pwd, ""));//Constants.LAST_LOGIN_USERPWD
                }

                // Machine data is parsed inside its own try block, so a malformed "mach" entry, or
                // a failure while handling its notify message, is only logged and the rest of the
                // login continues.
                try
                {
                    var devicejson = data["mach"];
                    var mach = JsonConvert.DeserializeObject<sys_machine_Model>(devicejson.ToString());
                    if (mach != null)
                    {
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MACH_NO, mach.code, ""));//Constants.MACH_NO
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MACH_STOP_FLAG, mach.stopflag.ToString(), "0"));//Constants.MACH_STOP_FLAG
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MACH_VIP_Money, mach.vipmoney.ToString(), "0"));//Constants.MACH_VIP_Money
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MACH_VIP_Charge, mach.vipcharge.ToString(), "0"));//Constants.MACH_VIP_Charge
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MACH_GET_MALL_ORDER, mach.getmallorder.ToString(), "0"));//Constants.MACH_GET_MALL_ORDER
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MACH_GET_ANDROID_LABEL, mach.getlabelprint.ToString(), "0"));//Constants.MACH_GET_ANDROID_LABEL

                        //回单打印设置
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MACH_GET_BALPRINT, mach.balprint.ToString(), "0"));//Constants.MACH_GET_BALPRINT
                        // balprint 0 turns the weight receipt print setting off, and any other
                        // value turns it on.
                        if (mach.balprint == 0)
                        {
                            CommBusiness.ServerWeightPrnSet = false;
                        }
                        else//称重打印
                        {
                            CommBusiness.ServerWeightPrnSet = true;
                        }

                        // A non-empty notify string is parsed for local-data deletion flags, and
                        // resetMachNotify tells the background thread started below to reset the
                        // server-side notification.
                        if (!string.IsNullOrWhiteSpace(mach.notify))
                        {
                            LoginDeleteData(mach.notify);
                            resetMachNotify = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("返回登录设备信息异常：" + ex.Message);
                }

                var pstorejson = data["pstore"];
                pStoreModel = JsonConvert.DeserializeObject<sys_store_Model>(pstorejson.ToString());
                if (pStoreModel != null)
                {
                    //颜色尺码开关
                    int cfFlag = pStoreModel.colorsizeflag;
                    // Colour/size and batch switches are cached in CommBusiness as strings and
                    // also stored as parameters, so offline logins can read them later.
                    CommBusiness.ColorSizeFlag = cfFlag.ToString();
                    ParameterList.Add(new t_bi_parameter_Model(sid, sid, Constants.ColorSizeFlag, pStoreModel.colorsizeflag.ToString(), ""));//Constants.ColorSizeFlag
                    //批次开关
                    int bFlag = pStoreModel.batchflag;
                    CommBusiness.BatchFlag = bFlag.ToString();
                    ParameterList.Add(new t_bi_parameter_Model(sid, sid, Constants.BatchFlag, pStoreModel.batchflag.ToString(), ""));//Constants.BatchFlag

                    //清除数据开关
                    var flagTime = pStoreModel.clearalltime;
                    // Only a clear time other than DateTime.MinValue is considered. It is compared
                    // as text with the locally stored time, so each new server time raises the
                    // clear-all flag once: local "2000-01-01 08:00:00" against server "2000-01-02
                    // 08:00:00" sets the flag and stores the new time, and the next login with the
                    // same time does nothing.
                    if (flagTime != null && flagTime != DateTime.MinValue)
                    {
                        string localTime = CommBusiness.GetClearAllTime(sid);
                        string isClearTime = flagTime.ToString("yyyy-MM-dd HH:mm:ss");
                        if (localTime != isClearTime)
                        {
                            CommBusiness.RabbitDelALLDataFlag = 1;

                            CommBusiness.ClearAllTime = isClearTime;
                            ParameterList.Add(new t_bi_parameter_Model(sid, sid, Constants.ClearAllTime, isClearTime, ""));//Constants.ClearAllTime
                        }
                    }
                }

                // Server parameters are appended after the locally built ones, and the
                // OpenDutyFunc value is cached immediately so CheckDutyUser below sees it.
                if (data["param"] != null && !string.IsNullOrWhiteSpace(data["param"].ToString()))
                {
                    ServerParameter = JsonConvert.DeserializeObject<List<t_bi_parameter_Model>>(data["param"].ToString());
                    var str = data["param"].ToString();
                    if (ServerParameter != null)
                    {
                        ParameterList.AddRange(ServerParameter);
                    }
                    var closeFunc = ServerParameter.FirstOrDefault(c => c.code == Constants.OpenDutyFunc);
                    if (closeFunc != null)
                    {
                        CommBusiness.OpenDutyFunc = closeFunc.value;
                    }
                }

                if (data["verlist"] != null && !string.IsNullOrWhiteSpace(data["verlist"].ToString()))
                {
                    verList = JsonConvert.DeserializeObject<List<t_bi_specVer_Model>>(data["verlist"].ToString());
                    if (verList != null)
                    {
                        // Each version entry whose procode matches one of these literals becomes
                        // one flag parameter holding that entry's status; entries with other
                        // procodes are ignored.
                        foreach (t_bi_specVer_Model item in verList)
                        {
                            if (item.procode == "kwzf20200110")
                            {
                                ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.MemoFlag, item.status.ToString(), ""));//Constants.MemoFlag
                            }
                            if (item.procode == "cookprint20200114")//归并打印厨房专版
                            {
                                ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.PrnDishFlag, item.status.ToString(), ""));//Constants.PrnDishFlag
                            }
                            if (item.procode == "jazlykt20200110")
                            {
                                ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.YktFlag, item.status.ToString(), ""));//Constants.YktFlag
                            }
                            if (item.procode == "smartplate20200310")//读卡器点菜专版
                            {
                                ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.ICDishFlag, item.status.ToString(), ""));//Constants.ICDishFlag
                            }
                            if (item.procode == "sygl20200824")
                            {
                                ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.PrintSourceQrcode, item.status.ToString(), ""));//Constants.PrintSourceQrcode
                            }
                        }
                    }
                    // Repeats the OpenDutyFunc lookup with a null guard, taking the value from the
                    // server parameter list parsed above.
                    var closeFunc = ServerParameter == null ? null : ServerParameter.FirstOrDefault(c => c.code == Constants.OpenDutyFunc);
                    if (closeFunc != null)
                    {
                        CommBusiness.OpenDutyFunc = closeFunc.value;
                    }
                }
                //usebillno
                if (data["usebillno"] != null && !string.IsNullOrWhiteSpace(data["usebillno"].ToString()))
                {
                    // The bill counter never moves backwards past what the local master table
                    // already holds. With a server value of 120 and a local maximum of 135, 135 is
                    // stored. With a local maximum of 0, the server's 120 is kept.
                    int serVerBillNo = Convert.ToInt32(data["usebillno"].ToString());
                    int locBillNo = DBBusiness.MasterDBBusiness.GetMaxMasterBillNoCounter(sid);
                    if (locBillNo > 0 && locBillNo > serVerBillNo)
                    {
                        serVerBillNo = locBillNo;
                    }
                    ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.BillNoCounter, serVerBillNo.ToString(), "0"));
                    // When no local bills exist (maximum 0 or less), the label serial counter is
                    // written with that same local value.
                    if (locBillNo <= 0)
                    {
                        ParameterList.Add(new t_bi_parameter_Model(sid, spid, Constants.LabelSerialNoCounter, locBillNo.ToString(), "0"));
                    }
                }
                if (data["version"] != null && !string.IsNullOrWhiteSpace(data["version"].ToString()))
                {
                    var versionName = data["version"].ToString();
                    CommBusiness.CloudVersionName = versionName;
                    ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.CloudVersionName, versionName, "专卖版"));
                }
                if (data["rabbitmq"] != null && !string.IsNullOrWhiteSpace(data["rabbitmq"].ToString()))
                {
                    ParameterList.Add(new t_bi_parameter_Model(0, 0, Constants.RabbitMQServerIP, data["rabbitmq"].ToString(), ""));
                }
            }

            // Runs after all CommBusiness static fields above have been set, so those fields stay
            // changed even when this check rejects the login.
            var checkResult = CheckDutyUser(storeModel.id, userModel.userid);
            if (!checkResult.Success)
            {
                return new BusunessResult(false, checkResult.Message, storeModel, userModel);
            }

            CompareSynBusiness compSyn = new CompareSynBusiness();
            compSyn.UpdateParameter(ParameterList);

            // The server notification reset runs on a background STA thread, so the login returns
            // without waiting for it.
            Thread thread2 = new Thread(new ThreadStart(() =>
            {
                //【20191218】设备有变更，删除了远程设备，登录后重新再绑定本地设备，终止接收删除远程设备的消息
                if (resetMachNotify)
                {
                    ClientSynBusiness.ResetServerMachNofity();
                }

            }));
            thread2.SetApartmentState(ApartmentState.STA);
            thread2.IsBackground = true;
            thread2.Start();

            return new BusunessResult(true, "", storeModel, userModel);
        }

        /// <summary>
        /// 离线登录数据
        /// </summary>
        /// <param name="account"></param>
        /// <param name="code"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public BusunessResult OffLineLoginData(string account, string code, string pwd)
        {
            BusunessResult bResult = new BusunessResult();
            sys_user_Model userModel = null;
            sys_store_Model storeModel = null;
            if (string.IsNullOrWhiteSpace(account))
            {
                bResult.Success = false;
                bResult.Message = "商户号不能为空";
                return bResult;
            }

            // The store comes from the last successful online login, not from the typed account;
            // account is only checked for being non-empty and is shown in the error text.
            string accountid = CommBusiness.GetLastLoginAccountID();
            if (string.IsNullOrWhiteSpace(accountid))
            {
                bResult.Success = false;
                bResult.Message = "本地没有当前门店信息";
                return bResult;
            }

            storeModel = DBBusiness.StoreBusiness.QueryStoreInfoByID(accountid);
            if (storeModel == null)
            {
                bResult.Success = false;
                bResult.Message = "商户[ " + account + " ]无效" + "\r\n请重新登录";
                return bResult;
            }

            var validtime = storeModel.validtime;
            // DateTime.MinValue stands for a missing validity date; any date earlier than now
            // means the store has expired.
            if (validtime == DateTime.MinValue)
            {
                bResult.Success = false;
                bResult.Message = "该商户有效期为空";
                return bResult;
            }

            if (DateTime.Now > storeModel.validtime)
            {
                bResult.Success = false;
                bResult.Message = "该商户已过有效期";
                return bResult;
            }

            int sid = storeModel.id;
            int spid = storeModel.spid;

            // SID and SPID are set globally before the user is checked, so they stay set even when
            // the user or password check fails.
            CommBusiness.SID = sid;
            CommBusiness.SPID = spid;

            // A code of exactly 11 characters is looked up as a mobile number, and any other
            // length as a job code: "13800000000" goes to the mobile lookup, "0012" to the code
            // lookup.
            if (code.Length == 11)//电话
            {
                userModel = UserBusiness.GetSysCashUserByMobile(code, storeModel.id);
            }
            else //工号
            {
                userModel = UserBusiness.GetSysCashUserByCode(code, storeModel.id);
            }
            if (userModel == null)
            {
                bResult.Success = false;
                bResult.Message = "用户[ " + code + " ]在本地无效";
                return bResult;
            }

            // Compared as plain, case-sensitive strings against the password stored locally for
            // that user.
            if (userModel.pwd != pwd)
            {
                bResult.Success = false;
                bResult.Message = "用户密码不正确";
                return bResult;
            }
            var checkResult = CheckDutyUser(userModel.sid, userModel.userid);
            if (!checkResult.Success)
            {
                return checkResult;
            }

            List<t_bi_parameter_Model> paramList = new List<t_bi_parameter_Model>();
            // 【20220316】检查单据号在数据库中的最大值，避免批量导入单据后，占用单据号
            int nOld = CommBusiness.GetBillNoCounter();
            int nNew = DBBusiness.MasterDBBusiness.GetMaxMasterBillNoCounter(sid);
            if (nNew != nOld)
            {
                nOld = nNew;
                paramList.Add(new t_bi_parameter_Model(sid, spid, Constants.BillNoCounter, nOld.ToString(), "0"));
            }
            if (nNew <= 0)
            {
                paramList.Add(new t_bi_parameter_Model(sid, spid, Constants.LabelSerialNoCounter, nNew.ToString(), "0"));
            }
            // Parameters are written only when something changed, so a login that changes nothing
            // writes nothing.
            if (paramList.Count > 0)
            {
                CompareSynBusiness compSyn = new CompareSynBusiness();
                compSyn.UpdateParameter(paramList);
            }
            //颜色尺码开关
            var bFlag = CommBusiness.GetBatchFlag();
            var cfFlag = CommBusiness.GetColorSizeFlag();

            bResult.Success = true;
            bResult.ArrayData = new object[] { storeModel, userModel };
            return bResult;
        }


        /// <summary>
        /// 登录成功后，记录操作员登录时间
        /// </summary>
        /// <param name="loginStore"></param>
        /// <param name="loginUser"></param>
        /// <returns></returns>
        public int CheckAfterHandOverFirstLoginTime(sys_store_Model loginStore, sys_user_Model loginUser)
        {
            string strChk = string.Format("select count(1) from t_sale_login where sid = {0} and spid = {1} and operid='{2}' ",
                loginStore.id.ToString(),
                loginStore.spid.ToString(),
                EscapeSql(loginUser.userid));
            int nCount = Convert.ToInt32(DbHelper.ExecuteScalar(strChk));
            if (nCount <= 0)
            {
                string strIns = string.Format("insert into t_sale_login(sid,spid,operid,opername,logintime,opercode) values({0},{1},'{2}','{3}',datetime('now','localtime'),'{4}')",
                    loginStore.id,
                    loginStore.spid,
                    EscapeSql(loginUser.userid),
                    EscapeSql(loginUser.name),
                    EscapeSql(loginUser.code));
                bool bInsert = DbHelper.ExecuteSql(strIns);
                if (!bInsert)
                {
                    return -1;
                }
            }
            // With the duty function on, the row is marked as on duty only when it is not marked
            // yet. Only that first marking raises the input-duty-amount flag, so the amount prompt
            // is requested once per shift row.
            if (CommBusiness.GetOpenDutyFunc(loginStore.id) == "1")
            {
                strChk = string.Format("select count(1) from t_sale_login where sid = {0} and spid = {1} and operid='{2}' and dutyflag == 1",
                   loginStore.id.ToString(),
                   loginStore.spid.ToString(),
                   EscapeSql(loginUser.userid));
                nCount = Convert.ToInt32(DbHelper.ExecuteScalar(strChk));
                if (nCount <= 0)
                {
                    string strUpd = string.Format("update t_sale_login set dutyflag = 1, opercode='{3}' where sid = {0} and spid = {1} and operid='{2}'",
                    loginStore.id.ToString(),
                    loginStore.spid.ToString(),
                    EscapeSql(loginUser.userid),
                    EscapeSql(loginUser.code));
                    bool bUpdate = DbHelper.ExecuteSql(strUpd);
                    if (!bUpdate)
                    {
                        return -1;
                    }
                    CommBusiness.SetInputDutyAmountFlag(1);
                }
            }

            return 1;
        }

        /// <summary>
        /// Checks in order: store present, user present, terminal not paused. It returns the first
        /// failure, or success with an empty message.
        /// </summary>
        public BusunessResult CheckloggedIn(sys_store_Model loginStore, sys_user_Model loginUser)
        {
            if (loginStore == null)
            {
                return new BusunessResult(false, "当前登录门店信息为空，不能登录");
            }
            if (loginUser == null)
            {
                return new BusunessResult(false, "当前登录人信息为空，不能登录");
            }

            if (CommBusiness.GetMachStopFlag() == "1")              //暂停
            {
                return new BusunessResult(false, "当前终端已暂停收银");
            }
            return new BusunessResult(true, "");
        }
        /// <summary>
        /// 删除本地数据
        /// </summary>
        /// <param name="notify"></param>
        private void LoginDeleteData(string notify)
        {
            Log4NetService.NotesToFile("进入LoginDeleteData==>" + notify);
            //【20190930】收到服务器通知消息，判断需要删除本地哪些数据
            JObject obj = (JObject)JsonConvert.DeserializeObject(notify);
            string retmsg = "";
            if (obj["retmsg"] != null && !string.IsNullOrWhiteSpace(obj["retmsg"].ToString()))
            {
                retmsg = obj["retmsg"].ToString();
            }

            if (retmsg == "1")//清除所有
            {
                CommBusiness.RabbitDelALLDataFlag = 1;
                Log4NetService.NotesToFile("解析到【全部清除】标识");
            }
            else if (retmsg == "2")//清除单个
            {
                if (obj["data"] != null && !string.IsNullOrWhiteSpace(obj["data"].ToString()))
                {
                    JObject obj_data = (JObject)obj["data"];
                    // The "group" value is itself a JSON-encoded string, so it is parsed a second
                    // time to reach the group keys.
                    JObject obj_Group = (JObject)JsonConvert.DeserializeObject(obj_data["group"].ToString());

                    if (obj_Group["101"].ToString() == "1")//101 零售单收银
                    {
                        CommBusiness.RabbitDelSaleDataFlag = 1;
                        Log4NetService.NotesToFile("解析到【清除零售】标识");
                    }
                    if (obj_Group["105"].ToString() == "1")//105 会员业务
                    {
                        CommBusiness.RabbitDelVIPDataFlag = 1;
                        Log4NetService.NotesToFile("解析到【清除会员业务】标识");
                    }
                    // Either of the two archive groups raises the same base-data deletion flag.
                    if (obj_Group["202"].ToString() == "1"
                        || obj_Group["204"].ToString() == "1")//202 商品档案  204 会员档案
                    {
                        CommBusiness.RabbitDelDataFlag = 1;
                        Log4NetService.NotesToFile("解析到【清除基础数据】标识");
                    }

                }

            }

        }

        /// <summary>
        /// 获取当班的用户
        /// </summary>
        /// <returns></returns>
        private List<t_sale_login_Model> GetDutyUser()
        {
            string sql = "select * from t_sale_login where dutyflag = 1 ";
            return DbHelper.ExecuteList<t_sale_login_Model>(sql);
        }
        /// <summary>
        /// 检查当班的用户
        /// </summary>
        /// <returns></returns>
        public BusunessResult CheckDutyUser(int sid, string userid)
        {
            if (CommBusiness.GetOpenDutyFunc(sid) == "1")
            {
                var dutyList = GetDutyUser();
                if (dutyList != null && dutyList.Count() > 0)
                {
                    if (dutyList[0].operid != userid)
                    {
                        return new BusunessResult(false, dutyList[0].opercode + "收银员正在当班中" + "\r\n您不能登录");
                    }
                }


            }
            return new BusunessResult(true, "");
        }
        /// <summary>
        /// 更新当前班次的信息
        /// </summary>
        public void UpdateDutyAmount(decimal dutyamt, string salesid)
        {
            string sql = string.Format("update t_sale_login set dutyamt = {3}, salesid = '{4}' where sid = {0} and spid = {1} and operid='{2}'",
                       CommBusiness.systemParam.StoreInfo.id.ToString(),
                       CommBusiness.systemParam.StoreInfo.spid.ToString(),
                       EscapeSql(CommBusiness.systemParam.SysUserModel.userid),
                       dutyamt,
                       EscapeSql(salesid));
            DbHelper.ExecuteSql(sql);
        }

        /// <summary>
        /// Doubles each single quote so a value placed inside '...' in the SQL above stays one
        /// literal: a'b becomes a''b. Null is returned as null, which string.Format renders as an
        /// empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
