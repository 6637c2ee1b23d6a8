/*
 * Keeps shared settings and state in static fields and offers helpers around them. The helpers
 * read store parameters through DBBusiness, generate IDs and bill numbers, identify the device,
 * and run small OS tasks. Most parameter getters call GetSID, which takes the store id from
 * systemParam once it is loaded and otherwise falls back to the last login's stored value. Some
 * methods read the SID field directly, so they see whatever GetSID last wrote. Bill and label
 * numbers come from counters saved in the parameter table through ParamBusiness, and each counter
 * restarts once after its day-change flag is set. The device ID is an MD5 of hardware IDs kept in
 * the current user's registry, and several values are cached in fields after the first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Models.DBModels;
using Models.DeviceModels;
using System.Windows;
using System.Security.Cryptography;
using System.Data;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using Models.PrintModels;
using ElecGetWeight.IBaseGetWeight;
using ElecGetWeight.BaseGetWeight;
using Models;
using SeviceLayer.DbService;
using ComBusinessLayer.BaseBusiness;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ComBusinessLayer.IBaseBusiness;
using System.Security.Policy;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace ComBusinessLayer.BaseBusiness
{
    public static class CommBusiness
    {
        /// <summary>
        /// Store id last worked out by GetSID. GetMachNo, GetBillNoCounter,
        /// GetLabelSerialNoCounter, GetOptimizeHWUniqueIDValue and both counter saves read this
        /// field directly, so they use 0 until GetSID has run or the field is set some other way.
        /// </summary>
        public static int SID = 0;

        /// <summary>
        /// Parent store id last worked out by GetSPID. GetBillNo and GetLabelBillNo save their
        /// counters under it as it stands.
        /// </summary>
        public static int SPID = 0;

        /// <summary>
        /// Cached machine number for GetMachNo. Once GetMachNo has run it is never null; at worst
        /// it is "".
        /// </summary>
        public static string MachNo = null;

        public static string MachStopFlag = null;

        public static string MachVipMoney = null;

        public static string MachVipCharge = null;

        /// <summary>
        /// Null until GetHWUniqueID has run once; after that the method returns it without touching
        /// the registry. Setting it back to null makes the next call go through the registry again.
        /// </summary>
        public static string HWUniqueID = null;

        /// <summary>
        /// Cached MD5 of the joined hardware IDs, filled by GetHWUniqueIDOrg on first use.
        /// </summary>
        public static string HWUniqueIDOrg = null;

        /// <summary>
        /// Filled by GetIPAddress on first use, so a later address change is not seen in this
        /// process.
        /// </summary>
        public static string HWIPAddress = null;

        public static decimal CommAccuWeight = new decimal(0);

        public static double GlobaldpiX;

        public static double GlobaldpiY;

        public static string ColorSizeFlag = null;

        public static string BatchFlag = null;

        //有效期开关
        public static string ClearAllTime = null;

        /// <summary>
        /// Overwritten by GetOpenDutyFunc each time that method reads the parameter.
        /// </summary>
        public static string OpenDutyFunc = null;

        /// <summary>
        /// Held only in memory: SetInputDutyAmountFlag writes it, GetInputDutyAmountFlag reads it,
        /// and nothing here saves it.
        /// </summary>
        public static int InputDutyAmountFlag = 0;

        //电子秤及标签打印串口测试
        public static bool bStartTest = false;

        public static string MachGetMallOrder = null;

        /// 人脸识别会员
        public static string MemberFace = null;

        //APP标签打印flag
        public static string MachGetAndroidLabel = null;

        /// <summary>
        /// WPF本地化开关机打印开关量
        /// </summary>
        public static string MachGetBalPrint = null;

        /// <summary>
        /// 是否第一次登录
        /// </summary>
        public static bool bFirstLoginIn = false;

        /// <summary>
        /// Last number accepted by GetBillNo, or "" after GetBillNo gives up. GetCurrentBillNo
        /// returns it unless the bill rule is "2".
        /// </summary>
        public static string CurrentBillNo = null;

        /// <summary>
        /// Nothing here sets it to true. GetBillNo reads it and clears it, which restarts the bill
        /// counter once.
        /// </summary>
        public static bool bHasAcrossDay = false;

        /// <summary>
        /// Plays the same role for GetLabelBillNo and the label counter.
        /// </summary>
        public static bool bLabelHasAcrossDay = false;

        /// <summary>
        /// Returns the store id and also writes it to SID, which other methods read without calling
        /// this.
        /// </summary>
        public static int GetSID()
        {
            // Before a store is loaded, the last login's stored value is used. A value that is not
            // numeric makes Convert.ToInt32 throw.
            if (systemParam == null || systemParam.StoreInfo == null)
            {
                string sTmpLastLoginStoreId = GetLastLoginAccountID();
                if (!string.IsNullOrWhiteSpace(sTmpLastLoginStoreId))
                {
                    SID = Convert.ToInt32(sTmpLastLoginStoreId);
                }
                else
                {
                    SID = 0;
                }
            }
            else
            {
                SID = systemParam.StoreInfo.id;
            }
            return SID;
        }

        /// <summary>
        /// Mirrors GetSID. It uses StoreInfo.spid once loaded and otherwise the last login's stored
        /// value, or 0 when that is blank; a non-numeric stored value makes Convert.ToInt32 throw.
        /// </summary>
        public static int GetSPID()
        {
            if (systemParam == null || systemParam.StoreInfo == null)
            {
                string sTmpLastLoginSPID = GetLastLoginSPID();
                if (!string.IsNullOrWhiteSpace(sTmpLastLoginSPID))
                {
                    SPID = Convert.ToInt32(sTmpLastLoginSPID);
                }
                else
                {
                    SPID = 0;
                }
            }
            else
            {
                SPID = systemParam.StoreInfo.spid;
            }
            return SPID;
        }

        /// <summary>
        /// Two calls in the same second share everything except the last 5 characters, so telling
        /// them apart depends on GetRandomString.
        /// </summary>
        public static string GetVarcharPrimaryID()
        {
            // The ID is the machine number, then yyMMddHHmmss, then 5 random characters. When the
            // machine number is empty, the ID starts with the timestamp.
            return GetMachNo() + System.DateTime.Now.ToString("yyMMddHHmmss") + GetRandomString(5);
        }
        /// <summary>
        /// Uses the same layout with the prefix in front. Prefix "P" and machine number "01" give
        /// "P01", then 12 timestamp digits, then 5 random characters. A null prefix adds nothing,
        /// because string concatenation treats null as empty.
        /// </summary>
        public static string GetVarcharPrimaryID(string prefix)
        {
            return prefix + GetMachNo() + System.DateTime.Now.ToString("yyMMddHHmmss") + GetRandomString(5);
        }
        public static String GetFormatString(string Input)
        {
            string strRes = "";
            string frontThree = "";
            string remainString = "";
            if (string.IsNullOrWhiteSpace(Input))
            {
                return "";
            }
            // Inputs longer than 4 characters keep everything except the last 4, which become "*":
            // "13812345678" gives "1381234****". Inputs of 2 to 4 characters keep only the first
            // one: "abcd" gives "a***".
            if (Input.Length > 4)
            {
                frontThree = Input.Substring(0, Input.Length - 4);
                remainString = new string('*', 4);
            }
            else
            {
                frontThree = Input.Substring(0, 1);
                remainString = new string('*', Input.Length - 1);
            }
            // A one-character input ignores both parts built above and becomes a single "*", so
            // "a" gives "*".
            if (Input.Length == 1)
                strRes = "*";
            else
            {
                strRes = frontThree + remainString;
            }

            return strRes;
        }

        /// <summary>
        /// Builds the result one character at a time from the character table. A length of 0 or
        /// less skips the loop and returns null, not "".
        /// </summary>
        public static string GetRandomString(int length)
        {
            byte[] buffer = new byte[4];
            System.Security.Cryptography.RNGCryptoServiceProvider Gen = new RNGCryptoServiceProvider();
            Gen.GetBytes(buffer);
            uint randomResult = BitConverter.ToUInt32(buffer, 0);
            // The seed comes from 4 cryptographic random bytes, so calls made within the same
            // clock tick do not repeat the same sequence.
            Random random = new Random((int)randomResult);
            string base_str = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string result = null;
            for (int i = 0; i < length; i++)
            {
                result += base_str.Substring(random.Next(0, base_str.Length - 1), 1);
            }
            return result;
        }

        /// <summary>
        /// Every digit comes from random.Next(10), so all of 0 to 9 can appear. Seeding from a new
        /// GUID's hash keeps calls made in the same tick apart. A length of 0 returns "".
        /// </summary>
        public static string GetRandomMathString(int length)
        {
            string base_str = "0123456789";
            StringBuilder builder = new StringBuilder();
            Random random = new Random(Guid.NewGuid().GetHashCode());
            int baseNumLength = base_str.Length;
            for (int i = 0; i < length; i++)
            {
                builder.Append(base_str.Substring(random.Next(baseNumLength), 1));
            }
            return builder.ToString();
        }

        public static string GetMachNo()
        {
            // A non-empty machine number is cached. An empty one is looked up again on every call,
            // using SID as it currently is, not GetSID().
            if (MachNo == null || string.IsNullOrWhiteSpace(MachNo))
            {
                t_bi_parameter_Model mModel = DBBusiness.GetParameter(SID, Constants.MACH_NO);
                if (mModel != null)
                {
                    MachNo = mModel.value;
                }
            }
            MachNo = string.IsNullOrWhiteSpace(MachNo) ? "" : MachNo;
            return MachNo;
        }

        public static DateTime GetDateTimeNow()
        {
            // Going through a string drops the fractions of a second. The result has
            // DateTimeKind.Unspecified.
            return System.DateTime.Parse(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// 获取下一个单据编码(规则：门店编号+机器编号+yyyymmdd+xxxx)
        /// </summary>
        /// <returns></returns>
        public static string GetBillNo()
        {
            // Needs systemParam and its StoreInfo to be loaded; reading BillnoRule or
            // StoreInfo.code through a null reference throws.
            if (systemParam.BillnoRule == "2")
            {
                return GetBillNoRule2();
            }
            int iBillNoCounter = GetBillNoCounter();
            // When bHasAcrossDay is set, the counter restarts and the first number issued ends in
            // 0001. The flag is cleared here, so only one call resets the counter.
            if (bHasAcrossDay)
            {
                bHasAcrossDay = false;
                iBillNoCounter = 0;
            }
            // Each pass moves the counter forward, so a clash is skipped rather than retried. With
            // a stored 5 and the number ending "0006" already in use, the loop tries 0006, accepts
            // 0007 and saves 7.
            int checkDuplicateCnt = 0;
            string sBillNo = "";
            do
            {
                iBillNoCounter++;
                checkDuplicateCnt++;
                // The bill number is the store code, then the machine number, then yyMMdd, then
                // the counter padded to 4 digits. For example, counter 7 gives "0007". Past 9999
                // the counter is not cut, so the number gains a digit.
                sBillNo = systemParam.StoreInfo.code + GetMachNo() + System.DateTime.Now.ToString("yyMMdd") + iBillNoCounter.ToString().PadLeft(4, '0');
            }
            while (DBBusiness.MasterDBBusiness.CheckDuplicateBillNo(sBillNo) && checkDuplicateCnt <= 10);          //不得已的处理方法，能够正常使用无重复单据编号时，就不必号比较重复单号

            // When it gives up, CurrentBillNo is cleared and the stored counter is left as it was.
            // The next call starts again from the same saved value.
            if (checkDuplicateCnt > 10)
            {
                CurrentBillNo = "";
                Log4NetService.NotesToFile("GetBillNo单号产生重复次数超10次，返回空单号");
                return "";
            }

            // The counter is saved only after a number is accepted, so the stored value is always
            // the last counter issued.
            t_bi_parameter_Model mModel = new t_bi_parameter_Model(SID, SPID, Constants.BillNoCounter, iBillNoCounter.ToString(), Constants.SYS_PARAMETER);
            ParamBusiness pBusiness = new ParamBusiness();
            pBusiness.UpdateParameter(mModel);

            CurrentBillNo = sBillNo;
            return sBillNo;
        }
        public static string GetLabelBillNo()
        {
            // The counter is read with the SID field, and the new value is saved under SID and
            // SPID as they stand.
            int iLabelSerialNoCounter = GetLabelSerialNoCounter();
            // Label numbers reset the same way but are never checked for duplicates. They are
            // padded to 6 digits: a stored 41 gives "000042".
            if (bLabelHasAcrossDay)
            {
                bLabelHasAcrossDay = false;
                iLabelSerialNoCounter = 0;
            }
            int checkDuplicateCnt = 0;
            string sLabelBillNo = "";

            // The label number has no store, machine or date part, so after each day-change reset
            // the same numbers start again from 000001.
            iLabelSerialNoCounter++;
            checkDuplicateCnt++;
            sLabelBillNo = iLabelSerialNoCounter.ToString().PadLeft(6, '0');

            // The counter is written at once, so every call uses up a number whether or not the
            // caller keeps it.
            t_bi_parameter_Model mModel = new t_bi_parameter_Model(SID, SPID, Constants.LabelSerialNoCounter, iLabelSerialNoCounter.ToString(), Constants.SYS_PARAMETER);
            ParamBusiness pBusiness = new ParamBusiness();
            pBusiness.UpdateParameter(mModel);
            return sLabelBillNo;
        }

        public static string GetCurrentBillNo()
        {
            // Under rule 2 every call builds a new number instead of returning the last one, so
            // two calls can give different results.
            if (systemParam.BillnoRule == "2")
            {
                return GetBillNoRule2();
            }
            return CurrentBillNo;
        }

        /// <summary>
        /// 规则2，根据datetime.now 加随机一位数字，检查是否单号存在，不存在此单号且此单号小于10次，跳出循环。返回此单号
        /// </summary>
        /// <returns></returns>
        public static string GetBillNoRule2()
        {
            int checkDuplicateCnt = 0;
            string sBillNo = "";
            do
            {
                checkDuplicateCnt++;
                // Rule 2 uses the store code, machine number, yyMMddHHmmss and one random digit.
                // Nothing is saved, and within one second only ten different numbers are possible,
                // which is why each one is checked against existing bills.
                sBillNo = systemParam.StoreInfo.code + GetMachNo() + System.DateTime.Now.ToString("yyMMddHHmmss") + GetRandomMathString(1);
            }
            while (DBBusiness.MasterDBBusiness.CheckDuplicateBillNo(sBillNo) && checkDuplicateCnt <= 10);          //不得已的处理方法，能够正常使用无重复单据编号时，就不必号比较重复单号
            // Gives up the same way as GetBillNo, but leaves CurrentBillNo unchanged.
            if (checkDuplicateCnt > 10)
            {
                Log4NetService.NotesToFile("GetBillNoRule2单号产生重复次数超10次，返回空单号");
                return "";
            }
            return sBillNo;
        }

        /// <summary>
        /// 获取下一个单据编码计数
        /// </summary>
        /// <returns></returns>
        public static int GetBillNoCounter()
        {
            // Reads with the SID field as it stands. A missing or blank parameter counts as 0, so
            // the first bill number ends in 0001.
            int iRet = 0;
            t_bi_parameter_Model mModel = DBBusiness.GetParameter(SID, Constants.BillNoCounter, Constants.SYS_PARAMETER);
            if (mModel != null && !string.IsNullOrWhiteSpace(mModel.value))
            {
                // A stored value that is not an integer makes int.Parse throw.
                iRet = int.Parse(mModel.value);
            }
            return iRet;
        }

        /// <summary>
        /// Works like GetBillNoCounter for the label counter; a stored value that is not an integer
        /// makes int.Parse throw.
        /// </summary>
        public static int GetLabelSerialNoCounter()
        {
            int iRet = 0;
            t_bi_parameter_Model mModel = DBBusiness.GetParameter(SID, Constants.LabelSerialNoCounter, Constants.SYS_PARAMETER);
            if (mModel != null && !string.IsNullOrWhiteSpace(mModel.value))
            {
                iRet = int.Parse(mModel.value);
            }
            return iRet;
        }

        /// <summary>
        /// Null means not read yet. GetOptimizeHWUniqueIDValue fills it once per process, and only
        /// the value "1" turns off the CPU ID comparison in GetHWUniqueID.
        /// </summary>
        public static string OptimizeHWUniqueID = null;

        //0-获取设备ID将做特殊处理    1-不作特殊处理 
        public static string GetOptimizeHWUniqueIDValue()
        {
            if (OptimizeHWUniqueID == null)
            {
                // Reads with whatever SID holds at the time of the first call, and that answer is
                // kept for the rest of the process.
                t_bi_parameter_Model mModel = DBBusiness.GetParameter(SID, Constants.OptimizeHWUniqueID);
                if (mModel != null)
                {
                    OptimizeHWUniqueID = mModel.value;
                }
            }
            // After this line the value is never null, so even an empty result is cached and the
            // parameter is not read again.
            OptimizeHWUniqueID = string.IsNullOrWhiteSpace(OptimizeHWUniqueID) ? "" : OptimizeHWUniqueID;
            return OptimizeHWUniqueID;
        }

        /// <summary>
        /// 获取设备唯一ID，优先从注册表读取，CPUID变化时重新生成
        /// </summary>
        /// <returns></returns>
        public static string GetHWUniqueID()
        {
            // This is worked out once per process and kept in the current user's registry. The ID
            // is rebuilt when it is missing, or when the stored CPU ID no longer matches, unless
            // OptimizeHWUniqueID is "1".
            if (HWUniqueID == null)
            {
                string sUniqueID = "";
                string sRegPath = "SOFTWARE\\Solbetec\\Telrivo\\Params";
                string sUniqueKey = "HWUniqueID";
                string sCpuKey = "CPUID";
                string sRegCpuID = "";
                bool bRebuildID = false;
                bool bSaveCpuID = false;
                RegistryHelper regHelper = new RegistryHelper();
                try
                {
                    if (regHelper.IsRegeditKeyExist(Registry.CurrentUser, sRegPath, sUniqueKey))
                    {
                        sUniqueID = regHelper.GetRegistryData(Registry.CurrentUser, sRegPath, sUniqueKey);
                    }
                }
                catch (Exception ex)
                {
                    Log4NetService.NotesToFile("GetHWUniqueID 获取HWUniqueID异常:" + ex.ToString());
                }
                // A blank stored ID, or a registry read that threw and left sUniqueID as "", leads
                // to a rebuild.
                if (string.IsNullOrWhiteSpace(sUniqueID))
                {
                    bRebuildID = true;
                }
                else if (GetOptimizeHWUniqueIDValue() != "1")
                {
                    if (regHelper.IsRegeditKeyExist(Registry.CurrentUser, sRegPath, sCpuKey))
                    {
                        sRegCpuID = regHelper.GetRegistryData(Registry.CurrentUser, sRegPath, sCpuKey);
                    }
                    // If a stored ID exists but no CPU ID was saved, the existing ID is kept and
                    // only the CPU ID is recorded.
                    if (string.IsNullOrWhiteSpace(sRegCpuID))
                    {
                        bSaveCpuID = true;
                    }
                    else if (!sRegCpuID.Equals(HWUtil.GetCpuID()))
                    {
                        bRebuildID = true;
                        Log4NetService.NotesToFile("GetHWUniqueID 注册表取出的CPUID 与 软件获取CPUID不同，将重新获取设备ID");
                    }
                }
                // The rebuilt ID comes from the hardware, so the same machine gets the same ID
                // back. A failed registry write is logged, and the ID is still used for this
                // process.
                if (bRebuildID)
                {
                    sUniqueID = GetHWUniqueIDOrg();
                    try
                    {
                        regHelper.SetRegistryData(Registry.CurrentUser, sRegPath, sUniqueKey, sUniqueID);
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("GetHWUniqueID 更改HWUniqueID异常:" + ex.ToString());
                    }
                }
                // On a rebuild the CPU ID is written after the ID, so on the next start both match
                // and no rebuild happens.
                if (bRebuildID || bSaveCpuID)
                {
                    try
                    {
                        regHelper.SetRegistryData(Registry.CurrentUser, sRegPath, sCpuKey, HWUtil.GetCpuID());
                    }
                    catch (Exception ex)
                    {
                        Log4NetService.NotesToFile("GetHWUniqueID 更改CPUID异常:" + ex.ToString());
                    }
                }
                // The result is cached whatever path was taken, so later registry or hardware
                // changes are not seen until the process restarts.
                HWUniqueID = sUniqueID;
            }
            return HWUniqueID;
        }

        /// <summary>
        /// 由CPUID、硬盘ID、MAC地址生成设备ID
        /// </summary>
        /// <returns></returns>
        public static string GetHWUniqueIDOrg()
        {
            // This is the MD5 of the CPU ID, disk ID and MAC address joined together. A change to
            // any one of them gives a different ID.
            if (HWUniqueIDOrg == null)
            {
                string sHardwareInfo = string.Empty;
                // The three IDs are joined with no separator before hashing, and the hardware is
                // queried only on the first call.
                sHardwareInfo = HWUtil.GetCpuID() + HWUtil.GetDiskID() + HWUtil.GetMacAddress();
                sHardwareInfo = EncryptionUtils.Md5(sHardwareInfo);
                HWUniqueIDOrg = sHardwareInfo;
            }
            return HWUniqueIDOrg;
        }

        /// <summary>
        /// 获取本机IP地址
        /// </summary>
        /// <returns></returns>
        public static string GetIPAddress()
        {
            // Only null triggers a lookup, so an empty first result is kept and returned from then
            // on.
            if (HWIPAddress == null)
            {
                string sIPAddress = string.Empty;
                sIPAddress = HWUtil.GetIPAddress();
                HWIPAddress = sIPAddress;
            }
            return HWIPAddress;
        }

        //上传促销单据的最小日期
        public static DateTime MinSqlDateTime = new DateTime(1900, 1, 1, 0, 0, 0);

        //取系统全局变量
        public static SystemParam systemParam = null;

        public static PrinterParam sysPrnParam = null;

        public static ElecPrnParam sysElecPrnParam = null;

        /// <summary>
        /// StartAutoElc and DllStartAutoElc pass this to ElecGetWeightUnit as it stands at the time
        /// of the call.
        /// </summary>
        public static ElectronicParam sysElecParam = null;

        /// <summary>
        /// VDMUtilClear and VDMUtilSendInfo check this to decide whether an overlay device is set
        /// up; null means none.
        /// </summary>
        public static CashBoxParam sysCashBoxScreenParam = null;

        public static string sCurrDefaultPrinter = "";

        //促销类业务单据
        public static List<t_mp_pt_master_Model> promMaster = null;

        public static List<t_mp_pt_detail_Model> promDetail = null;

        public static List<t_mp_pt_free_Model> promFree = null;

        public static List<t_mp_pt_item_Model> promInvalidItem = null;

        public static List<t_bi_type_Model> productTypes = null; //商品大类

        public static string IsMiniVerion = "0";

        //云平台版本名称(登录时服务器返回)
        public static string CloudVersionName = "";

        public static int AdvertSetupPlayTime = 0;

        public static List<string> DeleteAdverImg = new List<string>();

        public static bool GlobalHanShuoLabelExeFlag = false;

        public static bool GlobalTestGetMoney = false;

        public static bool InPriceColShow = true;

        public static bool IsTestVersion = false;

        public static bool ServerWeightPrnSet = false;

        public static bool UploadMallOrder = false;

        //MQ清理数据标志,1为待清理
        public static int RabbitDelALLDataFlag = 0;

        public static int RabbitDelDataFlag = 0;

        public static int RabbitDelSaleDataFlag = 0;

        public static int RabbitDelVIPDataFlag = 0;

        public static string stoken = "";

        /// <summary>
        /// Stays Nothing until SetPaymentPlat runs, and that method overwrites it on every call.
        /// </summary>
        public static EnumPaymentPlatForm PaymentPlat = EnumPaymentPlatForm.Nothing;

        /// <summary>
        /// Created once, when the class is first used, and shared by every caller.
        /// </summary>
        public static MallOrderBusiness mallOrderBusuness = new MallOrderBusiness();

        /// <summary>
        /// Replaced as a whole by SetRegistByInfo.
        /// </summary>
        public static JObject RegistByInfo = null;

        //安卓标签模板(文件名及完整路径)
        public static string sAndroidDeSignRepName = "";

        public static string sAndroidDeSignPath = "";

        public static List<t_supplier_info_Model> CommSupperList = new List<t_supplier_info_Model>();

        //称重: 当前重量、稳定重量、是否取到重量
        public static decimal GlobalCurrWeight = 0;

        public static decimal GlobalCurrStableWeight = 0;

        public static bool GlobalWeightSuccess = false;

        public static bool GlobalAutoStartWeightFlag = false;

        public static bool GlobalFirstAutoStartWeightFlag = false;

        //电子价签/标签打印
        public static bool bCurrShowElecPrn = false;

        public static string sElecLabelRepName = "";

        public static string sElecLabelRepPath = "";

        public static string sElecLabelPrnName = "";

        public static string sAndroidLabelPrnName = "";

        public static List<t_bi_product_Model> NewElecDownProcutLit = new List<t_bi_product_Model>();

        public static string sPosAccount = "";

        public static string sPosPsw = "";

        public static string IsDishMemoVersion = "0";

        public static string SelfVipNotInputNo = "";

        public static string SelfOperCode = "";

        public static string LastLoginAccount = "";

        public static string LastLoginShort = "";

        public static string MachGetMallOrderAuto = null;

        public static bool bLoadingTypeFlag = false;

        public static int iAdverDownNums = 0;

        //需结束的支付插件进程名
        public static List<string> payPlugins = new List<string>();

        public static List<string> payPlugin_taskkills = new List<string>();

        public enum MallOrderStatus
        {
            NewOrder = 1
        }

        /// <summary>
        /// 参数表中的值,没有时为空串
        /// </summary>
        internal static string GetParamValue(int sid, string code)
        {
            // Turns both a missing row and a null value into "", so getters built on it never
            // return null. A value that is only whitespace is returned unchanged.
            t_bi_parameter_Model mModel = DBBusiness.GetParameter(sid, code);
            return mModel == null || mModel.value == null ? "" : mModel.value;
        }

        /// <summary>
        /// The last-login values are kept under store id 0, so they can be read before any store is
        /// loaded; GetSID and GetSPID depend on this.
        /// </summary>
        public static string GetLastLoginAccount()
        {
            return GetParamValue(0, Constants.LAST_LOGIN_ACCOUNT);
        }

        public static string GetLastLoginAccountID()
        {
            return GetParamValue(0, Constants.LAST_LOGIN_STORE_ID);
        }

        public static string GetLastLoginSPID()
        {
            return GetParamValue(0, Constants.LAST_LOGIN_PARENT_STORE_ID);
        }

        public static string GetLastLoginShort()
        {
            return GetParamValue(0, Constants.LAST_LOGIN_SHORT);
        }

        public static string GetLastLoginUserId()
        {
            return GetParamValue(0, Constants.LAST_LOGIN_USERID);
        }

        public static string GetLastLoginUserPwd()
        {
            return GetParamValue(0, Constants.LAST_LOGIN_USERPWD);
        }

        public static string GetLastMiniVerFlag()
        {
            return GetParamValue(0, Constants.LAST_MINIVERFLAG);
        }

        public static string GetLastLoginInputCode()
        {
            return GetParamValue(0, Constants.LAST_LOGIN_INPUTCODE);
        }

        /// <summary>
        /// Writes under store 0 and parent 0, which is where GetLastLoginInputCode reads from.
        /// </summary>
        public static void SetLastLoginInputCode(string code)
        {
            new ParamBusiness().UpdateParameter(new t_bi_parameter_Model(0, 0, Constants.LAST_LOGIN_INPUTCODE, code, Constants.SYS_PARAMETER));
        }

        public static string GetLastRequestTime()
        {
            return GetParamValue(0, Constants.LAST_REQUEST_TIME);
        }

        /// <summary>
        /// Only an exactly empty value falls back to "1"; whitespace is returned as it is.
        /// </summary>
        public static string GetSystemStyle()
        {
            string style = GetParamValue(0, Constants.SYSTEM_STYLE);
            return style == "" ? "1" : style;
        }

        /// <summary>
        /// Caches only a non-blank value, so while the parameter is blank every call queries the
        /// database again. GetBatchFlag works the same way.
        /// </summary>
        public static string GetColorSizeFlag()
        {
            if (string.IsNullOrWhiteSpace(ColorSizeFlag))
            {
                ColorSizeFlag = GetParamValue(GetSID(), Constants.ColorSizeFlag);
            }
            return ColorSizeFlag;
        }

        public static string GetBatchFlag()
        {
            if (string.IsNullOrWhiteSpace(BatchFlag))
            {
                BatchFlag = GetParamValue(GetSID(), Constants.BatchFlag);
            }
            return BatchFlag;
        }

        public static string GetClearAllTime(int sid)
        {
            return GetParamValue(sid, Constants.ClearAllTime);
        }

        /// <summary>
        /// Unlike the cached flags, this reads the parameter on every call and overwrites its
        /// field. The later getters that also assign a field follow the same pattern.
        /// </summary>
        public static string GetOpenDutyFunc(int sid)
        {
            OpenDutyFunc = GetParamValue(sid, Constants.OpenDutyFunc);
            return OpenDutyFunc;
        }

        public static void SetInputDutyAmountFlag(int flag)
        {
            InputDutyAmountFlag = flag;
        }

        public static string GetMachStopFlag()
        {
            MachStopFlag = GetParamValue(GetSID(), Constants.MACH_STOP_FLAG);
            return MachStopFlag;
        }

        public static string GetPrnDishFlag()
        {
            return GetParamValue(GetSID(), Constants.PrnDishFlag);
        }

        public static string GetPrintSourceQrcode()
        {
            return GetParamValue(GetSID(), Constants.PrintSourceQrcode);
        }

        public static string GetMemoFlag()
        {
            return GetParamValue(GetSID(), Constants.MemoFlag);
        }

        public static string GetICDishFlag()
        {
            return GetParamValue(GetSID(), Constants.ICDishFlag);
        }

        public static string GetMachVipMoney()
        {
            MachVipMoney = GetParamValue(GetSID(), Constants.MACH_VIP_Money);
            return MachVipMoney;
        }

        public static string GetMachVipCharge()
        {
            MachVipCharge = GetParamValue(GetSID(), Constants.MACH_VIP_Charge);
            return MachVipCharge;
        }

        public static string GetMachGetMallOrderFlag()
        {
            MachGetMallOrder = GetParamValue(GetSID(), Constants.MACH_GET_MALL_ORDER);
            return MachGetMallOrder;
        }

        public static string GetAndroidAppLabelPrn()
        {
            MachGetAndroidLabel = GetParamValue(GetSID(), Constants.MACH_GET_ANDROID_LABEL);
            return MachGetAndroidLabel;
        }

        public static string GetMachBalPrint(int sid)
        {
            MachGetBalPrint = GetParamValue(sid, Constants.MACH_GET_BALPRINT);
            return MachGetBalPrint;
        }

        public static string GetMemberFaceFlag()
        {
            MemberFace = GetParamValue(GetSID(), Constants.MemberFace);
            return MemberFace;
        }

        public static string GetLastAutoStartWeightFlag(int sid)
        {
            return GetParamValue(sid, Constants.LAST_AUTOSTARTWEIGHTFLAG);
        }

        /// <summary>
        /// Uses the literal code "BalPrintUserPsw" rather than a constant, so a save under any
        /// other code will not be found here.
        /// </summary>
        public static string GetBalPrintUserPsw(int sid)
        {
            return GetParamValue(sid, "BalPrintUserPsw");
        }

        /// <summary>
        /// 登录后自动启动称重
        /// </summary>
        public static string GetAutoLoginElecPrnExeFlag(int sid)
        {
            return GetParamValue(sid, "AutoLoginElecPrnExe");
        }

        /// <summary>
        /// 门店可否新增会员：统一使用总部会员(vipflag 为 1)时为 0
        /// </summary>
        public static int GetVipAddFlag()
        {
            // Needs systemParam.StoreInfo to be loaded. Any vipflag other than 1 returns 1.
            return systemParam.StoreInfo.vipflag == 1 ? 0 : 1;
        }

        /// <summary>
        /// 打开称重端口开始读重(串口)
        /// </summary>
        public static void StartAutoElc()
        {
            // Builds a new ElecGetWeightUnit on each call; no instance is kept here.
            new ElecGetWeightUnit(sysElecParam).InitElecDev();
        }

        /// <summary>
        /// 打开称重端口开始读重(DLL)
        /// </summary>
        public static void DllStartAutoElc()
        {
            new ElecGetWeightUnit(sysElecParam).DllInitElecDev();
        }

        /// <summary>
        /// 清空视频叠加器上的文字(未设置叠加器时不做)
        /// </summary>
        public static void VDMUtilClear()
        {
            // Skips the call when sysCashBoxScreenParam is null or the device type is "none" in
            // any letter case. VDMUtilSendInfo uses the same test.
            if (sysCashBoxScreenParam != null && sysCashBoxScreenParam.VDMDevType.ToLower() != "none")
            {
                VDMUtil.WFOSD_clearOsd();
            }
        }

        /// <summary>
        /// 往视频叠加器上叠加一行文字(未设置叠加器时不做)
        /// </summary>
        public static void VDMUtilSendInfo(string title, string info)
        {
            if (sysCashBoxScreenParam != null && sysCashBoxScreenParam.VDMDevType.ToLower() != "none")
            {
                VDMUtil.WFOSD_addOsdString(title, info);
            }
        }

        public static string GetPayPluginSetup()
        {
            return GetParamValue(GetSID(), Constants.PayPlugIn_Setup);
        }

        public static string GetSelfOperCode()
        {
            return GetParamValue(GetSID(), Constants.SelfOperCode);
        }

        public static string GetSelfDelProductAuthorFlag()
        {
            return GetParamValue(GetSID(), Constants.SelfDelProductAuthor);
        }

        public static string GetSelfProductAutoModel()
        {
            return GetParamValue(GetSID(), Constants.SelfProductAutoModel);
        }

        //自助机打印设置(PrinterSetViewModel按门店保存)
        public static string GetOutPackComPort()
        {
            return GetParamValue(GetSID(), "OutPackComPort");
        }

        public static string GetPrinterName()
        {
            return GetParamValue(GetSID(), "PrnName");
        }

        public static string GetPaperWidth()
        {
            return GetParamValue(GetSID(), "PrnWordWidth");
        }

        public static string GetPrnByUSB()
        {
            return GetParamValue(GetSID(), "PrnDrvByUSB");
        }

        public static int GetInputDutyAmountFlag()
        {
            return InputDutyAmountFlag;
        }

        public static DateTime GetSqlMinDatetime()
        {
            return MinSqlDateTime;
        }

        /// <summary>
        /// Process names are matched without the ".exe" extension. An exception from Kill is not
        /// caught here, so it stops the loop for the remaining processes and names.
        /// </summary>
        public static void KillExe(List<string> names)
        {
            foreach (string name in names)
            {
                foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName(name))
                {
                    process.Kill();
                }
            }
        }

        public static void ExcuteDosCommand(string command)
        {
            // Runs the command through cmd.exe /c with no window and blocks until cmd exits. Its
            // output is not captured and its exit code is not checked.
            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("cmd.exe", "/c " + command);
            info.CreateNoWindow = true;
            info.UseShellExecute = false;
            System.Diagnostics.Process.Start(info).WaitForExit();
        }

        /// <summary>
        /// Returns the enum member's name, or the number as text for a value that has no named
        /// member.
        /// </summary>
        public static string ReturnPermissionName(EnumPermission permission)
        {
            return permission.ToString();
        }

        public static byte[] Bitmap2Bytes(System.Drawing.Bitmap bitmap)
        {
            // Always writes JPEG whatever the source format, so the bytes are lossy.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 汉字的拼音首字母(GB2312一级汉字按区位段取首字母),其他字符原样保留,如"可乐"为"KL"
        /// </summary>
        public static string GetChineseSpell(string text)
        {
            // Entry i starts the code range that maps to the letter 'A' + i, and the range ends
            // where the next entry begins.
            int[] areacode = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481, 55290 };
            StringBuilder spell = new StringBuilder();
            foreach (char c in text ?? "")
            {
                // A null text gives "". A character that encodes to fewer than two bytes is kept
                // upper-cased; this covers ASCII and characters GB2312 cannot represent, which
                // become a single replacement byte.
                byte[] bytes = Encoding.GetEncoding("GB2312").GetBytes(c.ToString());
                if (bytes.Length < 2)
                {
                    spell.Append(char.ToUpper(c));
                    continue;
                }
                // Taking the first byte as the high part and the second as the low part gives one
                // number that can be compared with the table.
                int code = bytes[0] * 256 + bytes[1];
                // The search runs from the second-to-last entry downward and takes the first range
                // that holds the code. An entry equal to the next one is skipped, so its letter
                // never appears. A two-byte character that falls in no range adds nothing and is
                // dropped.
                for (int i = areacode.Length - 2; i >= 0; i--)
                {
                    if (code >= areacode[i] && areacode[i] != areacode[i + 1] && code < areacode[i + 1])
                    {
                        spell.Append((char)('A' + i));
                        break;
                    }
                }
            }
            return spell.ToString();
        }

        private const string AutoRunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// 开机自动启动本程序;没有写注册表的权限时返回-2
        /// </summary>
        public static int AutoInitStartExe()
        {
            try
            {
                // The Run value is named after the executable's file name without extension and
                // holds its full path; writing it again overwrites the old value.
                new RegistryHelper().SetRegistryData(Registry.LocalMachine, AutoRunKey, System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath), System.Windows.Forms.Application.ExecutablePath);
                return 1;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("AutoInitStartExe异常:" + ex.Message);
                return -2;
            }
        }

        public static int CancelAutoInitStartExe()
        {
            try
            {
                // CreateSubKey opens the key, or creates it if it is absent. DeleteValue with
                // false does not throw when the value is missing, so cancelling twice still
                // returns 1.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AutoRunKey))
                {
                    key.DeleteValue(System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath), false);
                }
                return 1;
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("CancelAutoInitStartExe异常:" + ex.Message);
                return -2;
            }
        }

        public static string GetMallOrderAutoFlag()
        {
            return GetParamValue(GetSID(), Constants.MallOrderAutoGetFlag);
        }

        /// <summary>
        /// 支付平台: 有收钱吧终端号为收钱吧, 有乐刷网关(lepospayurl1~3)为乐刷, 门店有终端号为民联云支付, 否则无
        /// </summary>
        public static void SetPaymentPlat()
        {
            // The checks run in order and the first match wins. The terminal number is read under
            // store 0, and the three gateway URLs are read under the current store and joined, so
            // any one non-blank URL is enough. The last check needs systemParam.StoreInfo to be
            // loaded.
            if (GetParamValue(0, Constants.WOSAI_TERMINAL_SN) != "")
                PaymentPlat = EnumPaymentPlatForm.ShouQianBa;
            else if ((GetParamValue(GetSID(), Constants.LePosPayURL1) + GetParamValue(GetSID(), Constants.LePosPayURL2) + GetParamValue(GetSID(), Constants.LePosPayURL3)).Trim() != "")
                PaymentPlat = EnumPaymentPlatForm.LeShua;
            else if (!string.IsNullOrWhiteSpace(systemParam.StoreInfo.terminalsn))
                PaymentPlat = EnumPaymentPlatForm.MLYPay;
            else
                PaymentPlat = EnumPaymentPlatForm.Nothing;
        }

        /// <summary>
        /// 云平台版本: 版本名称中的版本类别在列表中的位置(2服装,4母婴),没有时为0
        /// </summary>
        public static int GetCloudVersion()
        {
            // Reads the name once and keeps it in CloudVersionName; a blank stored name is read
            // again on the next call.
            if (string.IsNullOrWhiteSpace(CloudVersionName))
            {
                CloudVersionName = GetParamValue(0, Constants.CloudVersionName);
            }
            string[] versions = { "专卖", "超市", "服装", "餐饮", "母婴", "烘焙", "奶茶" };
            // The loop runs from the last entry down to index 1, so a name that contains several
            // categories returns the highest index. Index 0 is not tested, and a name that matches
            // none of the others gives 0.
            for (int i = versions.Length - 1; i > 0; i--)
            {
                if (CloudVersionName.Contains(versions[i]))
                {
                    return i;
                }
            }
            return 0;
        }

        public static string GetLoginUserId()
        {
            // Returns "" when no system parameters or no user are loaded, so it can be called
            // before login. GetLoginUserCode does the same.
            return systemParam == null || systemParam.SysUserModel == null ? "" : systemParam.SysUserModel.userid;
        }

        public static string GetLoginUserCode()
        {
            return systemParam == null || systemParam.SysUserModel == null ? "" : systemParam.SysUserModel.code;
        }

        public static string GetMachineName()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// 挂单单号: 门店编号+机器编号+yyMMddHHmmss,不占用销售单计数
        /// </summary>
        public static string GetSuspendBillNo()
        {
            // No counter or duplicate check is used, so two calls in the same second give the same
            // number. It also needs systemParam.StoreInfo to be loaded.
            return systemParam.StoreInfo.code + GetMachNo() + DateTime.Now.ToString("yyMMddHHmmss");
        }

        /// <summary>
        /// 10位时间戳(秒)
        /// </summary>
        public static string GetTenTimestamp()
        {
            // Both timestamps count from the Unix epoch in UTC, so the local time zone does not
            // change them.
            return DateTimeOffset.Now.ToUnixTimeSeconds().ToString();
        }

        /// <summary>
        /// 13位时间戳(毫秒)
        /// </summary>
        public static string GetTimeStamp()
        {
            return DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
        }

        /// <summary>
        /// 本机网络是否连通
        /// </summary>
        public static bool LocalConnectionStatus()
        {
            // Reports only whether a network interface is up; it does not test whether a server
            // can be reached.
            return NetworkInterface.GetIsNetworkAvailable();
        }

        /// <summary>
        /// ('a','b')形式的列表转成JSON数组,供SQL中json_each(@ids)使用
        /// </summary>
        internal static string QuotedListToJson(string list)
        {
            // Each comma-separated part has single quotes trimmed from both ends, so "'a','b'"
            // becomes ["a","b"]. A null list makes Split throw.
            return JsonConvert.SerializeObject(list.Split(',').Select(s => s.Trim('\'')));
        }

        public static void SetRegistByInfo(JObject info)
        {
            // Replaces the stored object; passing null clears it.
            RegistByInfo = info;
        }

    }
}
