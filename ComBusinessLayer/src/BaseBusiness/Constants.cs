/*
 * Holds the shared settings and text for the business layer: service base addresses, fixed login
 * values and IDs, payment-type codes, names of stored settings, prompt and warning messages, and
 * the codes for promotion types. Most address fields first read the application's appSettings
 * section and fall back to a built-in string when the key is absent; the rest are fixed at build
 * time. Every member is a public static field or a nested enum, so a reader needs no instance.
 * Config-backed values are read once, when the type is first used, so later edits to the config
 * file are not seen until the process restarts.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// A static class, so all fields are set by one type initializer in the order they appear. If
    /// reading the config section throws during that step, the initializer fails, and every later
    /// access to any member of this class throws TypeInitializationException, not just the address
    /// fields. None of the fields is const or readonly, so any caller can reassign one at run time
    /// and every other reader in the process sees the new value from then on.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// AppSettings returns null when the key is missing, and only then does ?? supply the
        /// built-in address. A key that is present but holds an empty value is not null, so the
        /// empty text is kept as is. An override replaces the whole string, so it must carry the
        /// scheme, host and path that the fallback would have given.
        /// </summary>
        public static string SERVER_URL = System.Configuration.ConfigurationManager.AppSettings["SERVER_URL"] ?? "http://zm.vendor.example/YzmSvr";
        /// <summary>
        /// Not read from config, so this address can change only through a rebuild or a run-time
        /// assignment to the field.
        /// </summary>
        public static string PosZMURI = "http://yun.vendor.example/index";

        /// <summary>
        /// Same pattern as the server address: the config key is checked once, when the type is
        /// initialised, and the fallback applies only when the key is absent, not when its value is
        /// blank.
        /// </summary>
        public static string ShouQianBa_URI = System.Configuration.ConfigurationManager.AppSettings["ShouQianBa_URI"] ?? "https://api.shouqianba.com";
        public static string MLYPay_URI = System.Configuration.ConfigurationManager.AppSettings["MLYPay_URI"] ?? " https://open.ipabc.net:45600";//民联云支付
        /// <summary>
        /// Unlike the fields around it, the fallback here adds no address, so with the key absent
        /// the field holds the same value as a key set to an empty string.
        /// </summary>
        public static string LeShua_URI = System.Configuration.ConfigurationManager.AppSettings["LeShua_URI"] ?? "";//乐刷网关(参数lepospayurl1~3都未设置时)
        public static string WXPay_URI = System.Configuration.ConfigurationManager.AppSettings["WXPay_URI"] ?? "";//微信支付
        /// <summary>
        /// The fallback includes an explicit port and a multi-segment path. A config override
        /// replaces all of it, so it has to give the full base rather than just a host name.
        /// </summary>
        public static string HanShowLabelURI = System.Configuration.ConfigurationManager.AppSettings["HanShowLabelURI"] ?? "https://ps-lumina.hanshow.com:8443/prismart/integration";//电子价签云
        /// <summary>
        /// The fallback ends with a question mark, so text appended to it lands directly in the
        /// query string. An override set in config takes the place of the whole string, trailing
        /// mark included, and should end the same way if callers append to it.
        /// </summary>
        public static string GoodsInfoURI = System.Configuration.ConfigurationManager.AppSettings["GoodsInfoURI"] ?? "http://zc.normetra.cn/byGoodsService/byMessage.asmx/GetGoodsinfo?";//条码查商品
        /// <summary>
        /// Fixed in code rather than read from appSettings, so it cannot be redirected through the
        /// config file like the addresses above it.
        /// </summary>
        public static string ZMLOG_URI = "https://yun.vendor.example/jsp/zmlog.jsp";//获取客户端发送的日志

        /// <summary>
        /// Config-backed base for image downloads; with the key absent, the fallback gives a bare
        /// host with no trailing slash, so any path joined to it must supply its own leading
        /// separator.
        /// </summary>
        public static string DownImgURI = System.Configuration.ConfigurationManager.AppSettings["DownImgURI"] ?? "http://images.vendor.example";

        /// <summary>
        /// Ends with a parameter name and an equals sign, so the sale id is appended straight onto
        /// this text. An id holding characters that are reserved in a query would need escaping
        /// before it is joined.
        /// </summary>
        public static string PrintSourceURI = "http://yun.vendor.example/index?saleid=";

        /// <summary>
        /// Built the same way as the print-source address: the id value goes directly after the
        /// final equals sign.
        /// </summary>
        public static string DeputyEvaluateURI = "https://yun.vendor.example/personal_appraise?sid=";  //企业员工评价

        /// <summary>
        /// The fallback has no scheme and ends with a slash, in the form host, port, then directory
        /// path. A file name can be appended to it without a separator, and an override needs the
        /// same trailing slash to keep that join correct.
        /// </summary>
        public static string UpLoadFtpServerURI = System.Configuration.ConfigurationManager.AppSettings["UpLoadFtpServerURI"] ?? "yundb.vendor.example:15671/YunPosDB/ZM/";
        /// <summary>
        /// The upload login name is set in code and has no config key, so changing it needs a
        /// rebuild or an assignment at run time.
        /// </summary>
        public static string UpLoadUser = "<FTP_USER>";
        /// <summary>
        /// Paired with the upload user above; like it, this value is not looked up in appSettings.
        /// </summary>
        public static string UpLoadPwd = "<FTP_PASSWORD>";
        /// <summary>
        /// A setting name rather than a version number: its text matches the field name, and that
        /// text is what any lookup sees.
        /// </summary>
        public static string DB_VERSION = "DB_VERSION";

        /// <summary>
        /// 人脸识别的AppID
        /// </summary>
        public static string SolbeTecFaceAppID = "<FACE_APP_ID>";

        /// <summary>
        /// 快餐
        /// </summary>
        public static string DeliveryProduct = "00000000000000000000";

        /// <summary>
        /// The product tile sizes are plain ints with no unit given here. This pair and the pair
        /// for self-service both list width before height.
        /// </summary>
        public static int ProdWidth = 138;
        public static int ProdHeight = 128;
        /// <summary>
        /// The self-service size is close to twice the normal one on each side: 264 against 138
        /// wide and 290 against 128 high.
        /// </summary>
        public static int SelfProdWidth = 264;
        public static int SelfProdHeight = 290;

        /// <summary>
        /// Payment codes are two-character strings, not numbers, so comparisons are on text: "01"
        /// matches this entry, while "1" would not.
        /// </summary>
        public static string PAY_CASH = "01";          //现金
        public static string PAY_MEMBERCARD = "02";    //会员卡
        public static string PAY_WECHAT = "03";        //微信
        public static string PAY_ALIPAY = "04";        //支付宝
        /// <summary>
        /// Removing small change is given its own payment code, listed in the same set as the real
        /// tender types.
        /// </summary>
        public static string PAY_REMOVEZERO = "05";    //去零
        public static string PAY_BANKCARD = "06";      //银行卡
        public static string PAY_FAVOURABLE = "07";    //优惠券
        /// <summary>
        /// This code breaks the run of 01 to 07, so code that walks the codes as a numeric range
        /// would miss it; each value has to be named on its own.
        /// </summary>
        public static string PAY_ONECARD = "66";    //一卡通
        /// <summary>
        /// Also outside the 01 to 07 run, and declared after 66 though smaller, so declaration
        /// order says nothing about numeric order.
        /// </summary>
        public static string PAY_POINTTOCASH = "12";//积分抵现

        #region Key
        /// <summary>
        /// The fields in this region hold names, not values. Renaming a field does not change what
        /// any lookup sees, but editing the string text does, and it would stop matching entries
        /// stored under the old text.
        /// </summary>
        public static string SYSTEM_STYLE = "SystemStyle";
        /// <summary>
        /// The last-login entries that follow share the "LastLogin" prefix in their text; the
        /// mini-version and weight-scale entries below use "Last" only.
        /// </summary>
        public static string LAST_LOGIN_SHORT = "LastLoginShort";
        public static string LAST_LOGIN_ACCOUNT = "LastLoginAccount";
        public static string LAST_LOGIN_STORE_ID = "LastLoginStoreId";
        public static string LAST_LOGIN_PARENT_STORE_ID = "LastLoginParentStoreId";
        public static string LAST_LOGIN_INPUTCODE = "LastLoginInputCode";
        public static string LAST_LOGIN_USERID = "LastLoginUserID";
        /// <summary>
        /// Holds only the name of the entry where the last login's password is kept, not the
        /// password itself.
        /// </summary>
        public static string LAST_LOGIN_USERPWD = "LastLoginUserPwd";
        public static string LAST_MINIVERFLAG = "LastMiniVerFlag";//是否特约商户双屏
        public static string LAST_AUTOSTARTWEIGHTFLAG = "LastStartWeightFlag";//自动启动磅秤
        /// <summary>
        /// Another name only; what format the stored time uses is decided where the entry is
        /// written, not here.
        /// </summary>
        public static string LAST_REQUEST_TIME = "LastRequestTime";
        /// <summary>
        /// Terminal serial and terminal key are stored under two separate names, so they are
        /// written and read as two independent entries.
        /// </summary>
        public static string WOSAI_TERMINAL_SN = "WOSAITerminalSN";       //我收钱手刷SN
        public static string WOSAI_TERMINAL_KEY = "WOSAITerminalKey";       //我收钱手刷Key
        /// <summary>
        /// The text here is short and mixed-case; any lookup that compares case-sensitively needs
        /// it exactly as written.
        /// </summary>
        public static string T0_MODE = "T0Mode";       //T0模式

        /// <summary>
        /// Name of the system-parameter group. The four backup-type names below are
        /// lower-camel-case, unlike most of the names in this region.
        /// </summary>
        public static string SYS_PARAMETER = "SysParam";
        /// <summary>
        /// Backup type names for printer, scale, cash box and screen share the "bakType" prefix and
        /// differ only in their last word.
        /// </summary>
        public static string PARA_BAKTYPE_PRINT = "bakTypePrint";
        public static string PARA_BAKTYPE_ELEC = "bakTypeElec";
        public static string PARA_BAKTYPE_CASHBOX = "bakTypeCashBox";
        public static string PARA_BAKTYPE_SCREEN = "bakTypeScreen";
        /// <summary>
        /// Name of the stored counter for bill numbers; the field holds the name, and the counter
        /// itself lives wherever that name is stored.
        /// </summary>
        public static string BillNoCounter = "BillNoCounter";
        /// <summary>
        /// Counter name for label serial numbers, kept apart from the bill-number counter so the
        /// two series run independently.
        /// </summary>
        public static string LabelSerialNoCounter = "LabelSerialNoCounter";
        /// <summary>
        /// Device-level entries from here on use "Mach" in their text, as the field names do,
        /// except where noted.
        /// </summary>
        public static string MACH_NO = "MachNo";  //设备编号
        public static string MACH_STOP_FLAG = "MachStopFlag"; //设备停用
        public static string CloudVersionName = "CloudVersionName"; //云平台版本名称
        public static string MACH_VIP_Money = "MachVipMoney";  //设备启用储值卡消费
        public static string MACH_VIP_Charge = "MachVipCharge";  //设备启用储值卡充值
        public static string MACH_GET_MALL_ORDER = "MachGetMallOrder"; //设备获取商城订单
        public static string OptimizeHWUniqueID = "OptimizeHWUniqueID"; //优化物理硬盘号,做人脸识别用等
        /// <summary>
        /// The field name says android label while the stored text says label print, so searches by
        /// field name and by text give different results.
        /// </summary>
        public static string MACH_GET_ANDROID_LABEL = "MachGetLabelPrint"; //设备获取开启标签打印
        public static string MACH_GET_BALPRINT = "MachGetBalPrint";//设备获取开启小票打印
        /// <summary>
        /// Holds the name under which the local message-queue server address is kept, not an
        /// address.
        /// </summary>
        public static string RabbitMQServerIP = "RabbitMQServerIP"; //本地MQ服务器IP
        public static string OpenDutyFunc = "OpenDutyFunc"; //收银员交班启用交接班
        /// <summary>
        /// Name of the flag limiting checkout to one person; the flag value is stored elsewhere
        /// under this text.
        /// </summary>
        public static string SingleSalesClerk = "SingleSalesClerk"; //只能由一个人收银
        public static string HandOverTypePrintFlag = "HandOverTypePrintFlag"; //交班打印按支付类型统计方式
        public static string HandOverPrintFlag = "HandOverPrintFlag"; //交班打印明细
        /// <summary>
        /// Unlike the flags around it, this entry holds a count of copies, so its stored value is a
        /// number rather than an on/off mark.
        /// </summary>
        public static string HandOverPrintNums = "HandOverPrintNums"; //交班打印联数
        public static string HandOverCardNumPrintFlag = "HandOverCardNumPrintFlag"; //交班打印次卡统计
        public static string HandOverSaleAmtPrintFlag = "HandOverSaleAmtPrintFlag"; //交班打印是否打印公司交款金额
        public static string HandOverSalesSummaryPrintFlag = "HandOverSalesSummaryPrintFlag"; //交班打印销售统计
        public static string MemberRechargePrintFlag = "MemberRechargePrintFlag"; //充值打印小票
        /// <summary>
        /// A count of copies, like the hand-over count above, not an on/off flag.
        /// </summary>
        public static string MemberRechargePrintTimes = "MemberRechargePrintTimes"; //充值打印份数
        public static string MemberIssuePrintFlag = "MemberIssuePrintFlag"; //发卡打印小票
        public static string MemberPointPrintFlag = "MemberPointPrintFlag";//积分打印小票
        /// <summary>
        /// The text spells out "2Money", matching the field name character for character.
        /// </summary>
        public static string MemberPoint2MoneyPrintFlag = "MemberPoint2MoneyPrintFlag";//积分转储卡打印小票
        public static string MemberRefundPrintFlag = "MemberRefundPrintFlag";//退款打印小票
        public static string MemberCardNumAddPrintFlag = "MemberCardNumAddPrintFlag";//购买次卡打印小票
        public static string MemberCardRefundPrintFlag = "MemberCardRefundPrintFlag";//退次卡打印小票
        public static string MemberPointExchgPrintFlag = "MemberPointExchgPrintFlag";//积分兑换打印小票
        public static string MemberLeaveAddPrintFlag = "MemberLeaveAddPrintFlag";//存货打印小票
        public static string MemberLeaveDecPrintFlag = "MemberLeaveDecPrintFlag";//取货打印小票
        /// <summary>
        /// A filter flag rather than a print flag, though it sits among the print entries.
        /// </summary>
        public static string MemberSelectStatusFlag = "MemberSelectStatusFlag";//会员操作仅正常会员
        public static string MallOrderAutoGetFlag = "MallOrderAutoGetFlag";  //商城订单是否自动领取
        /// <summary>
        /// Holds a count of copies for mall orders, not a yes/no switch.
        /// </summary>
        public static string MallOrderPrnNums = "MallOrderPrnNums";//商城订单小票打印联数
        /// <summary>
        /// The bracketed note in the trailing comment belongs to the comment only and is not part
        /// of the stored name.
        /// </summary>
        public static string MemberCardNumPayCloseFlag = "MemberCardNumPayCloseFlag"; //关闭会员次卡使用[必须刷前台会员卡，不能刷会员卡支付]
        public static string SelfOperCode = "SelfOperCode"; //自助设备操作编码
        public static string SelfDelProductAuthor = "SelfDelProductAuthor"; //允许删除商品
        public static string InventoryAllProductFlag = "InventoryAllProductFlag"; //按全部商品清点
        /// <summary>
        /// Per the trailing comment, 0 and 1 are the two stored choices for how products are
        /// recognised.
        /// </summary>
        public static string SelfProductAutoModel = "SelfProductAutoModel"; //自助识别商品方式0模型识别1条码识别
        public static string SelfVipNotInputNo = "SelfVipNotInputNo"; //会员不允许输入卡号

        /// <summary>
        /// The message-queue entries share the "Rabbit" prefix in both field name and text, which
        /// keeps them together when sorted.
        /// </summary>
        public static string RabbitDelDataFlag = "RabbitDelDataFlag"; //MQ基础数据清理
        public static string RabbitDelALLDataFlag = "RabbitDelALLDataFlag";//MQ所有数据清理
        public static string RabbitDelVIPDataFlag = "RabbitDelVIPDataFlag";//MQ会员数据清理
        public static string RabbitDelSaleDataFlag = "RabbitDelSaleDataFlag"; //MQ清理销售和库存
        public static string RabbitPromotionFlag = "RabbitPromotionFlag"; //MQ促销更新通知
        /// <summary>
        /// A status entry rather than a cleanup flag, though it shares the prefix of the cleanup
        /// flags above.
        /// </summary>
        public static string RabbitServerStatusFlag = "RabbitServerStatusFlag";//MQ云服务器状态
        public static string RabbitEvaluateFlag = "RabbitEvaluateFlag"; //MQ企业员工评价
        /// <summary>
        /// The trailing comment gives 0 for off, 1 for on, and 0 as the default.
        /// </summary>
        public static string ColorSizeFlag = "ColorSizeFlag";  //是否启用多颜色多尺码  0关闭 1启用 默认0
        /// <summary>
        /// Same 0 or 1 scheme as the colour-and-size flag above, with 0 as the default.
        /// </summary>
        public static string BatchFlag = "BatchFlag";          //是否启用保质期 0关闭 1启用 默认0
        /// <summary>
        /// Holds the name of the entry that keeps the time of the last full cleanup.
        /// </summary>
        public static string ClearAllTime = "ClearAllTime"; //清理数据时间
        /// <summary>
        /// The text starts lower case, unlike most of the names in this region.
        /// </summary>
        public static string HotSaleSettingProduct = "hotSaleSetting";//快捷设置界面商品

        /// <summary>
        /// These three hold setting names, not addresses. The config-backed gateway address above
        /// is the one the comment there ties to all three being unset.
        /// </summary>
        public static string LePosPayURL1 = "lepospayurl1";//乐刷网关1
        public static string LePosPayURL2 = "lepospayurl2";//乐刷网关2
        /// <summary>
        /// The three gateway names differ only in their last digit, 1 to 3.
        /// </summary>
        public static string LePosPayURL3 = "lepospayurl3";//乐刷网关3

        /// <summary>
        /// The field name and the stored text are identical, so either can be searched for.
        /// </summary>
        public static string BillPFReturnPrintFlag = "BillPFReturnPrintFlag"; //打印批发退货销售单
        #endregion

        /// <summary>
        /// Declared outside the Key region, but like the names there it holds the text of a setting
        /// name.
        /// </summary>
        public static string PayPlugIn_Setup = "payPlugin_setup"; //支付插件

        #region 会员人脸识别Key
        /// <summary>
        /// The one name in the member face region; its text equals the field name.
        /// </summary>
        public static string MemberFace = "MemberFace";
        #endregion
        /// <summary>
        /// From here to the print parameters, names and plain values are mixed together, with no
        /// region to tell them apart.
        /// </summary>
        public static string MemoFlag = "MemoFlag"; //门店启用备忘录 
        public static string PrnDishFlag = "PrnDishFlag"; // 门店启用菜品打印方案
        /// <summary>
        /// The name of the all-in-one card flag; payment code 66 above is a different constant.
        /// </summary>
        public static string YktFlag = "YktFlag";//一卡通
        /// <summary>
        /// The trailing comment gives 1 for enabled and 0 for not enabled.
        /// </summary>
        public static string ICDishFlag = "ICDishFlag";//智能点菜柜联机操作1启用0不启用
        public static string PrintSourceQrcode = "PrintSourceQrcode";
        /// <summary>
        /// The literal is a double cast to decimal; 99999999 is a whole number a double holds
        /// exactly, so the field equals 99,999,999 with no rounding.
        /// </summary>
        public static decimal MaxPriceNumber = (decimal)99999999.00;
        /// <summary>
        /// A bare int with no unit stated; the update timeout below is three times this value, 30
        /// against 10.
        /// </summary>
        public static int HttpTimeOut = 10; //HTTP请求超时时间
        /// <summary>
        /// Meant for ordinary interface calls, which are given a longer limit than the general HTTP
        /// timeout above.
        /// </summary>
        public static int UpdateDataTimeOut = 30;//常规操作接口超时时间
        /// <summary>
        /// The field prefix SYS_ is not part of the text; the stored name is just "PrnParam".
        /// </summary>
        public static string SYS_PRNPARAM = "PrnParam";

        /// <summary>
        /// The text drops the SYS_ prefix and keeps "ElecPrnParam" with its capital letters.
        /// </summary>
        public static string SYS_ElecPRNPARAM = "ElecPrnParam";

        /// <summary>
        /// Unlike the two above, the stored text starts with lower-case "sys", so a case-sensitive
        /// lookup must use it exactly as written.
        /// </summary>
        public static string SYS_sysElecParam = "sysElecParam";

        /// <summary>
        /// Follows the same lower-case "sys" form as the scale parameter above.
        /// </summary>
        public static string SYS_sysCashBoxParam = "sysCashBoxParam";

        #region 商城订单属性配置
        /// <summary>
        /// The first entry in the mall order region; like those after it, it holds a setting name,
        /// not a value.
        /// </summary>
        public static string MallOrderDeliveryType = "MallOrderDeliveryType";
        /// <summary>
        /// Placed in the mall order region, but the name is for product font size.
        /// </summary>
        public static string ShowProductFontSize = "ShowProductFontSize";
        /// <summary>
        /// Also a setting name, though it sits in the mall order region; its text matches the field
        /// name.
        /// </summary>
        public static string DisableWPFTabletSupport = "DisableWPFTabletSupport";
        /// <summary>
        ////快递单打印上一次使用快递公司
        /// </summary>
        public static string MallOrderLastExpressID = "MallOrderLastExpressID";
        #endregion

        #region 消息提示
        /// <summary>
        //有效期刷新
        /// </summary>
        public static string ExportRetentionWarning = "请确认保质期是否正确！";
        /// <summary>
        /// Plain message text begins well before this point; from here to the end of the region,
        /// fields hold text shown to the user rather than setting names.
        /// </summary>
        public static string NeedSetElecInfo = "请先设置电子秤相关信息！";

        /// <summary>
        /// 电子秤条码指令导出名称-----寺冈
        /// </summary>
        public static string DigitalScaleBarCodeExportName_SiGang = "寺冈";

        /// <summary>
        /// 电子秤条码指令导出名称-----石田
        /// </summary>
        public static string DigitalScaleBarCodeExportName_ShiTian = "石田";

        /// <summary>
        /// 电子秤条码指令导出名称-----托利多
        /// </summary>
        public static string DigitalScaleBarCodeExportName_TuoLiDuo = "托利多";

        /// <summary>
        /// 电子秤条码指令导出名称-----大华
        /// </summary>
        public static string DigitalScaleBarCodeExportName_DaHua = "大华";

        /// <summary>
        /// A model-specific name that starts with the brand name above it. An exact comparison
        /// tells the two apart, but a starts-with check on the brand text would match both.
        /// </summary>
        public static string DigitalScaleBarCodeExportName_DaHuaTM15 = "大华TM15";

        /// <summary>
        /// 电子秤条码指令导出名称-----顶尖
        /// </summary>
        public static string DigitalScaleBarCodeExportName_DingJian = "顶尖";

        /// <summary>
        /// Same pattern: this text starts with the plain brand name a few lines up, so only an
        /// exact match keeps the two separate.
        /// </summary>
        public static string DigitalScaleBarCodeExportName_DingJianLS6 = "顶尖LS6";

        /// <summary>
        /// 电子秤条码指令导出名称-----太航
        /// </summary>
        public static string DigitalScaleBarCodeExportName_TaiHang = "太航";

        /// <summary>
        /// 电子秤条码指令导出名称-----迪宝
        /// </summary>
        public static string DigitalScaleBarCodeExportName_DiBao = "迪宝";

        /// <summary>
        /// 电子秤条码指令导出名称-----数衡
        /// </summary>
        public static string DigitalScaleBarCodeExportName_ShuHeng = "数衡";

        /// <summary>
        /// 电子秤条码指令导出名称-----友声
        /// </summary>
        public static string DigitalScaleBarCodeExportName_YouSheng = "友声";

        /// <summary>
        /// 电子秤条码指令导出名称-----容大
        /// </summary>
        public static string DigitalScaleBarCodeExportName_RongDa = "容大";

        /// <summary>
        /// 电子秤条码操作指令类型-----常规金额条
        /// </summary>
        public static string ELECTRONIC_SCALETYPE_CASH = "12";

        /// <summary>
        /// 电子秤条码操作指令类型-----常规重量条
        /// </summary>
        public static string ELECTRONIC_SCALETYPE_WEIGHT = "07";
        /// <summary>
        /// 保存成功
        /// </summary>
        public static string SaveSuccessfully = "保存成功";
        /// <summary>
        /// 无记录！
        /// </summary>
        public static string NoRecordInfo = "无数据记录";
        /// <summary>
        /// 挂失成功
        /// </summary>
        public static string MemberLostSuccessfully = "挂失成功";
        /// <summary>
        /// 操作成功
        /// </summary>
        public static string OperSuccessfully = "操作成功";
        /// <summary>
        /// 上传成功
        /// </summary>
        public static string UpLoadSuccessfully = "上传成功";

        /// <summary>
        /// 下传成功
        /// </summary>
        public static string DownLoadSuccessfully = "下传成功";
        /// <summary>
        /// 操作失败
        /// </summary>
        public static string OperFailInfo = "操作失败";
        /// <summary>
        /// 导入数据失败
        /// </summary>
        public static string ImportDataFailInfo = "导入数据失败";

        /// <summary>
        /// 导出数据提示
        /// </summary>
        public static string ExportDataSuccess = "导出文档已生成";

        /// <summary>
        /// 导出数据提示
        /// </summary>
        public static string ExportDataError = "导出文档异常";

        /// <summary>
        /// 未选择导出路径以及文件名
        /// </summary>
        public static string NoSelectFilePath = "未选择导出路径以及文件名";

        /// <summary>
        /// 购买成功
        /// </summary>
        public static string BuySuccessfully = "购买成功";

        /// <summary>
        /// 支付成功
        /// </summary>
        public static string PaySuccessfully = "支付成功";

        /// <summary>
        /// 退款成功
        /// </summary>
        public static string RefundSuccessfully = "退款成功";

        /// <summary>
        /// 删除成功
        /// </summary>
        public static string DeleteSuccessfully = "删除成功";

        /// <summary>
        /// 保存失败
        /// </summary>
        public static string SaveFail = "保存失败";

        /// <summary>
        /// 支付失败
        /// </summary>
        public static string PayFail = "支付失败";

        /// <summary>
        /// 退款失败
        /// </summary>
        public static string RefundFail = "退款失败";

        /// <summary>
        /// 未对接微支付平台
        /// </summary>
        public static string PayFlatError = "未对接微支付平台";

        /// <summary>
        /// 微信刷脸支付参数未设置
        /// </summary>
        public static string WXFacePayFlatError = "后台还未设置微信刷脸支付参数";
        /// <summary>
        /// 金额不能使用微支付退回
        /// </summary>
        public static string AliPayRefundWarning = "金额不能使用微支付退回！";

        /// <summary>
        /// 请先输入会员信息
        /// </summary>
        public static string MemberSearchFirst = "请先输入会员信息";
        /// <summary>
        /// 请先选择会员
        /// </summary>
        public static string MemberSelectFirst = "请选择会员";


        /// <summary>
        /// 请先输入会员信息
        /// </summary>
        public static string InputMemberCardFrist = "请先输入会员信息";
        /// <summary>
        /// 没有符合的会员，是否新增？
        /// </summary>
        public static string MemberEmptyAddWarning = "没有符合条件的会员\r\n是否新增？";
        /// <summary>
        /// 没有符合的会员
        /// </summary>
        public static string MemberEmptyWarning = "没有符合条件的会员";

        /// <summary>
        /// 会员非正常状态
        /// </summary>
        public static string MemberStatusInvalid = "会员非正常状态，不允许操作";
        /// <summary>
        /// 会员卡号不能为空
        /// </summary>
        public static string MemberCardEmptyWarning = "会员卡号不能为空";
        /// <summary>
        /// 写卡成功
        /// </summary>
        public static string WriteCardSuccess = "写卡成功！";
        /// <summary>
        /// 此卡已被使用
        /// </summary>
        public static string HasWriteCard = "此卡已经写卡,请换一张卡！";
        /// <summary>
        /// 请先输入会员信息
        /// </summary>
        public static string MemberInputFirst = "请先输入会员信息";
        /// <summary>
        /// 请先找出会员
        /// </summary>
        public static string SearchMemberFirst = "请先找出会员";

        /// <summary>
        /// 请选择会员类型
        /// </summary>
        public static string MemberTypeSelectWarning = "请选择会员类型";

        /// <summary>
        /// 会员类型无效
        /// </summary>
        public static string MemberTypeInvalidWarning = "会员类型无效";

        /// <summary>
        /// 会员无效
        /// </summary>
        public static string MemberInvalidWarning = "会员无效";

        /// <summary>
        /// 此会员类型有售卡收费，请进入发卡操作
        /// </summary>
        public static string MemberTypeHasSaleMoneyIssueFirst = "此会员类型有售卡金额，请走发卡流程";

        /// <summary>
        /// 会员未发行，不需要退卡
        /// </summary>
        public static string MembetNotIssueNotRefund = "会员未发行，不需要退卡";

        /// <summary>
        /// 您还未选择会员
        /// </summary>
        public static string MembetNoSelect = "您还未选择会员";

        /// <summary>
        /// 实退金额应小于会员余额
        /// </summary>
        public static string MemberRefundAmtBiggerThanNowMoney = "实退金额应小于会员余额";

        /// <summary>
        /// 此会员有次卡未消费，请先退次卡
        /// </summary>
        public static string MemberCardNumRefundFirst = "会员有次卡未消费，请先退次卡";

        /// <summary>
        /// 充值后会员余额小于0，是否继续？
        /// </summary>
        public static string MemberRechargeLessZeroQuestion = "充值后会员余额小于0，是否继续？";
        /// <summary>
        /// 充值后会员余额小于0
        /// </summary>
        public static string MemberRechargeLessZeroWarning = "充值后会员余额不能小于0";
        /// <summary>
        /// 会员已过期
        /// </summary>
        public static string MemberValidWarning = "会员已过期";
        /// <summary>
        /// 会员余额不足本次支付
        /// </summary>
        public static string MemberNowMoneyNotEnough = "会员余额不足本次支付";
        /// <summary>
        /// 会员已挂失
        /// </summary>
        public static string MemberHasLosted = "会员已挂失";
        /// <summary>
        /// 会员已发行
        /// </summary>
        public static string MemberHasIssued = "会员已发行";

        /// <summary>
        /// 会员已作废
        /// </summary>
        public static string MemberHasVoided = "会员已作废";
        /// <summary>
        /// 会员未发行
        /// </summary>
        public static string MemberHasNotIssued = "会员未发行";
        /// <summary>
        /// 当前会员未购买次卡项目
        /// </summary>
        public static string MemberHasNotCardNum = "当前会员未购买次卡项目！";
        /// <summary>
        /// 会员次卡已无剩余
        /// </summary>
        public static string MemberCardNumNoSurplus = "会员次卡已无剩余项目";
        /// <summary>
        /// 会员购买次卡未选择套餐
        /// </summary>
        public static string MemberCardNumComboSelectFirst = "请选择要购买的套餐";
        /// <summary>
        /// 会员一次只能购买一个套餐
        /// </summary>
        public static string MemberByCardNumComboByOne = "一次只能购买一个套餐";
        /// <summary>
        /// 当前套餐无明细项目不能购买
        /// </summary>
        public static string MemberCardNumComboNoDetailWarning = "当前套餐无明细项目，不能购买";
        /// <summary>
        /// 请选择需要项目及数量
        /// </summary>
        public static string MemberCardNumTotalSelectFirst = "请选择需要项目及数量";
        /// <summary>
        /// 补卡需要先挂失
        /// </summary>
        public static string MemberSuppleNeedLostFirst = "会员非挂失状态，不能补卡或者换卡";


        /// <summary>
        /// 请选择支付方式
        /// </summary>
        public static string SelectPaywayFirst = "请选择支付方式";
        /// <summary>
        /// 请输入新密码
        /// </summary>
        public static string InputNewPassword = "请输入新密码";
        /// <summary>
        /// 请输入确认密码
        /// </summary>
        public static string ConfirmNewPassword = "请输入确认密码";
        /// <summary>
        /// 2次密码不一致，请重新输入
        /// </summary>
        public static string NewPasswordDiffWaring = "2次密码不一致，请重新输入";
        /// <summary>
        /// 旧密码输入有误
        /// </summary>
        public static string OldPasswordError = "原密码输入有误，请重新输入";
        /// <summary>
        /// 新密码与旧密码相同，请重新输入新密码
        /// </summary>
        public static string NewPasswordEqualOldPass = "新密码与旧密码相同，请重新输入新密码";
        /// <summary>
        /// 请确认是否修改密码？
        /// </summary>
        public static string ConfirmChangePassword = "请确认是否修改密码？";
        /// <summary>
        /// 请确认是否初始化密码？
        /// </summary>
        public static string ConfirmInitPassword = "请确认是否初始化密码？";

        /// <summary>
        /// 帐号或者密码未输入
        /// </summary>
        public static string AccountOrPswNotInput = "帐号或者密码未输入！";

        /// <summary>
        /// 请选择需要存货的商品
        /// </summary>
        public static string SelectLeaveAddProductFirst = "请选择需要存货的商品";

        /// <summary>
        /// 请选择取货商品
        /// </summary>
        public static string SelectLeaveDecProductFirst = "请选择需要取货的商品";

        /// <summary>
        /// 商品数量为0
        /// </summary>
        public static string LeaveAddProductZeroWarning = "勾选了数量为0的商品";

        /// <summary>
        /// These three are phrased as questions, fitting a yes-or-no confirmation rather than a
        /// plain notice.
        /// </summary>
        public static string ConfirmLeaveAdd = "请确认是否存货？";
        /// <summary>
        /// Asks about taking goods out, paired with the store-goods question just above.
        /// </summary>
        public static string ConfirmLeaveDec = "请确认是否取货？";
        /// <summary>
        /// Confirms an exchange, the third of these three yes-or-no prompts.
        /// </summary>
        public static string ConfirmSaleChange = "请确认是否换货？";

        /// <summary>
        /// 请选择要兑换的礼品
        /// </summary>
        public static string SelectMemberGiftFirst = "请选择要兑换的礼品";
        /// <summary>
        /// 请确认礼品兑换数量
        /// </summary>
        public static string CheckExchangedNumWarning = "请确认兑换数量是否正确";

        /// <summary>
        /// 请确认是否兑换礼品
        /// </summary>
        public static string ConfirmPointExchange = "请确认是否兑换礼品？";
        /// <summary>
        /// 会员积分不足本次兑换
        /// </summary>
        public static string NowPointLessThanUsePoint = "会员积分不足本次兑换";
        /// <summary>
        /// 请输入积分值
        /// </summary>
        public static string CheckPointInputWarning = "请输入正确的积分值";
        /// <summary>
        /// 积分兑现积分不够
        /// </summary>
        public static string MemberPointConvertZero = "当前积分可转换金额为0元";

        /// <summary>
        /// 请输入新卡
        /// </summary>
        public static string InputNewCardNoFirst = "请输入新卡号";
        /// <summary>
        /// 会员补卡操作
        /// </summary>
        public static string ConfirmMemberSupple = "请确认是否补卡操作？";
        /// <summary>
        /// 请先输入单号
        /// </summary>
        public static string InputBillNoFirst = "请输入单号";
        /// <summary>
        /// 请输入充值
        /// </summary>
        public static string InputAddMoneyFirst = "请输入充值金额";

        /// <summary>
        /// 请选择要销售的商品
        /// </summary>
        public static string SelectSaleProductFirst = "请选择要销售的商品";
        /// <summary>
        /// Shown when a salesperson is chosen before any product has been added.
        /// </summary>
        public static string SelectSaleProduct = "请添加商品后再选择营业员";
        /// <summary>
        /// 赠送商品不允许改价，或者打折
        /// </summary>
        public static string StrbillDiscountmsg = "赠送商品不能再改价或者打折";
        /// <summary>
        /// 商品未启用折扣
        /// </summary>
        public static string ProductDscflagWarning = "商品未启用折扣";
        /// <summary>
        /// 商品未启用赠送
        /// </summary>
        public static string ProductPresentflagWarning = "商品未启用赠送";
        /// <summary>
        /// 商品已停售
        /// </summary>
        public static string ProductStopWarning = "商品已停售";
        /// <summary>
        /// 此分类销售已限制
        /// </summary>
        public static string ProductNotExistShowTypeWarning = "此商品分类已限制销售";
        /// <summary>
        /// 赠送商品改价，打折
        /// </summary>
        public static string PresentProductDiscountWarning = "赠送商品不能再改价或者打折";

        /// <summary>
        /// 无修改价格权限，打折
        /// </summary>
        public static string PresentProductChangepricWarning = "该商品不能再改价或者打折";

        /// <summary>
        /// 促销商品不允许改价格
        /// </summary>
        public static string PromProductCannotChangePrice = "促销商品不允许改价或打折";

        /// <summary>
        /// 促销商品不允许改数
        /// </summary>
        public static string PromProductCannotChangeNums = "促销商品不允许改数量";

        /// <summary>
        /// 限时限量促销商品不允许改数
        /// </summary>
        public static string PromLimitPriceCannotChangeNums = "限量促销不允许改数量";

        /// <summary>
        /// Covers the Nth-item promotion, alongside the limited-quantity message above it.
        /// </summary>
        public static string PromNPriceCannotChangeNums = "第N件促销不允许修改数量";

        /// <summary>
        /// 练习模式不能使用微支付
        /// </summary>
        public static string GlobalTestGetMoneyWechatPayWarning = "练习收银模式下，不能使用微支付结算";

        /// <summary>
        /// 未启用扫码自动支付
        /// </summary>
        public static string NotCanPayCodeInfo = "系统未启用扫码自动支付功能！\r\n请在设置》参数设置》常规设置》启用扫码自动支付功能";

        /// <summary>
        /// Raised when a scanned code cannot be parsed at all, as opposed to the length check on
        /// scale codes further down.
        /// </summary>
        public static string JudgeBarcodeFail = "无法解析此商品条码";
        /// <summary>
        /// 请先选择单据
        /// </summary>
        public static string SelectRefundBillFirst = "请先选择销售单据";

        /// <summary>
        /// 此单已退
        /// </summary>
        public static string RefundBillSelectOther = "此单已退，请选择其它销售单据";

        /// <summary>
        /// 此单已按商品退
        /// </summary>
        public static string PartRefundDoNotBillRefund = "此单已按商品退货\r\n不可再整单退货";
        /// <summary>
        /// 购物车有商品不允许退出
        /// </summary>
        public static string ExitProgramBillWarning = "购物车有商品不允许退出\r\n是否清除商品？";
        /// <summary>
        /// 购物车有商品不允许退货
        /// </summary>
        public static string ProductRefundBillWarning = "购物车有商品不允许退货";
        /// <summary>
        /// 购物车有商品不允许换货
        /// </summary>
        public static string ProductChangeBillWarning = "购物车有商品不允许换货";
        /// <summary>
        /// 购物车有商品不允许结束退货
        /// </summary>
        public static string ProductRefundCancelBillWarning = "购物车有商品不允许取消退货";
        /// <summary>
        /// 此单已退完
        /// </summary>
        public static string BillReturnALLWarning = "此单已退完";
        /// <summary>
        /// 请确认是否关闭系统？
        /// </summary>
        public static string ExitWarning = "请确认是否关闭系统？";
        /// <summary>
        /// 登录异常，请重新登录
        /// </summary>
        public static string LoginExeceptionReLoginWarning = "登录异常，请重新登录";
        /// <summary>
        /// 支付码输入有误，请重新输入
        /// </summary>
        public static string AliPayCodeErrorWarning = "支付码输入有误，请重新输入";
        /// <summary>
        /// 请输入付款码
        /// </summary>
        public static string AliPayCodeInputFirst = "请输入付款码";
        /// <summary>
        /// 正在支付请勿操作...
        /// </summary>
        public static string AliPayingWarning = "正在支付请勿操作...";
        /// <summary>
        /// 支付三分钟，系统自动结束支付，请重新支付
        /// </summary>
        public static string AliPayTimeOutWarning = "支付三分钟，系统自动结束支付，请重新支付";
        /// <summary>
        /// 更新前台库语法中
        /// </summary>
        public static string DatabaseSyntaxWarning = "更新前台库语法中...";
        /// <summary>
        /// 商品条码输入有误，请重新输入
        /// </summary>
        public static string ProductCodeErrorWarning = "商品条码输入有误，请重新输入";
        /// <summary>
        /// 电子秤条码位数不对
        /// </summary>
        public static string ScanBarCodeErrorWarning = "电子秤条码位数不对";
        /// <summary>
        /// 初始化设置失败，请重新登录后再操作
        /// </summary>
        public static string InitSettingErrorReLoginWarning = "初始化设置失败，请重新登录后再操作";
        /// <summary>
        /// 请选择要下传的电子秤
        /// </summary>
        public static string SelectElecFirst = "请选择要下传的电子秤";
        /// <summary>
        /// 请确认是否删除所有的电子秤设备？
        /// </summary>
        public static string DeleteAllElecWarning = "请确认是否删除所有的电子秤设备？";
        /// <summary>
        /// 条码称下传完毕
        /// </summary>
        public static string EleDownFinish = "条码称下传完毕！";
        /// <summary>
        /// 条码称下传错误
        /// </summary>
        public static string EleDownError = "条码称下传错误！";

        /// <summary>
        /// 获取电子秤设备列表出错
        /// </summary>
        public static string GetElecDownListError = "获取下载设备列表出错！";

        /// <summary>
        /// 组合键设置
        /// </summary>
        public static string ComboxKeyWarning = "组合键只能设置 ALT、Shift、Ctrl ";

        /// <summary>
        /// 屏蔽24字母键设置
        /// </summary>
        public static string IsComboxKey = "此为组合键";

        /// <summary>
        /// Ties the use of letter keys to a modifier set up first, matching the modifier limits
        /// given in the combo-key warning above.
        /// </summary>
        public static string AZSetComboxFirst = "使用字母按键请先设置组合键";
        /// <summary>
        /// 屏蔽组合键设置
        /// </summary>
        public static string SystemHotKeyWarning = "此为系统热键，不允许设置";
        /// <summary>
        /// F1帮助快捷键设置屏蔽
        /// </summary>
        public static string F1KeySettingWarning = "F1为帮助快捷键，不允许设置";
        /// <summary>
        /// F10功能快捷键设置屏蔽
        /// </summary>
        public static string F10KeySettingWarning = "F10为键盘模式[更多]功能，不允许设置";
        /// <summary>
        /// 按键已被设置
        /// </summary>
        public static string ShortCutKeyIsSetted = "此快捷键已被设置";
        /// <summary>
        /// 修改订单状态失败
        /// </summary>
        public static string BillStatusUpdateFail = "订单状态更改失败";
        /// <summary>
        /// 请选择批次
        /// </summary>
        public static string SelectBatchNoFirst = "请选择批次";

        /// <summary>
        /// 请选择单据
        /// </summary>
        public static string SelectBillFirst = "请选择单据";

        /// <summary>
        /// 支付宝正在退款
        /// </summary>
        public static string AliRefindingWarning = "正在退款请勿操作...";
        /// <summary>
        /// 支付宝正在退款
        /// </summary>
        public static string AliPayRefundTimeOutWarning = "退款超过三分钟，系统自动结束退款，请重新退款";

        /// <summary>
        /// Covers refunds in general, while the similar warning earlier on talks about an amount.
        /// </summary>
        public static string RefundCannotUseAliPay = "不能使用微支付退回";
        /// <summary>
        /// Names a specific update program file in its text, so renaming that file leaves this
        /// message pointing at the old name.
        /// </summary>
        public static string StartUpdateEXEFail = "启动TelriVo.Update.exe失败";
        /// <summary>
        /// Failure text for starting the label printing program, the counterpart of the update
        /// start failure above.
        /// </summary>
        public static string StartLabelEXEFail = "启动标签打印程序失败";
        /// <summary>
        /// Asks for a price when none was typed; the next message covers a price that was typed but
        /// is too low.
        /// </summary>
        public static string InputPriceFirst = "请输入单价";
        /// <summary>
        /// Refers to the lowest sale price; the check against the purchase price has its own
        /// message further down.
        /// </summary>
        public static string InputPriceErr = "单价不能低于最低售价";
        /// <summary>
        /// Hand-over messages start here. This one covers an amount that is not valid, while a zero
        /// amount gets the question below instead.
        /// </summary>
        public static string PleaseInputOKHandOverAmt = "请输入正确的交班金额";
        /// <summary>
        /// A yes-or-no confirmation before the hand-over starts.
        /// </summary>
        public static string HanvOverWarning = "请确认是否现在交班？";

        /// <summary>
        /// Zero is handled as a question, not a refusal, so a hand-over with no amount can still go
        /// ahead once confirmed.
        /// </summary>
        public static string HandOverAmtZeroWarning = "输入的交班金额为0，是否继续？";

        /// <summary>
        /// A second price floor: this one is the purchase price, separate from the
        /// lowest-sale-price check above.
        /// </summary>
        public static string PorductLessInPriceWarning = "单价不能低于进价";
        /// <summary>
        /// 请选择商品类型节点再新增
        /// </summary>
        public static string SetVMProudctTreeNoselect = "请选择商品类型节点再新增";
        /// <summary>
        /// 请选择商品类型节点再查看
        /// </summary>
        public static string SetVMProudctTreeNoselectLook = "请选择商品类型节点再查看";
        /// <summary>
        /// 请选择父级目录新增
        /// </summary>
        public static string SetVMProudctTreeZJselect = "请选择父级目录新增";
        /// <summary>
        /// 全部商品类别不能修改商品类别
        /// </summary>
        public static string SetVMProudctTreeZAllJselect = "全部商品类别不能修改，请选择其它商品类别修改";
        /// <summary>
        /// 全部商品类别不能查看
        /// </summary>
        public static string SetVMProudctTreeZAllJselectLook = "全部商品类别不能查看，请选择其它商品类别查看";
        /// <summary>
        /// 删除含有子分类目录
        /// </summary>
        public static string SetVMProudctTreeZDel = "该分类下含有子分类不能被删除";
        /// <summary>
        /// 删除含有商品目录
        /// </summary>
        public static string SetVMProudctTreeZDelHaveProduct = "该分类下含有商品不能被删除";
        /// <summary>
        /// 删除成功
        /// </summary>
        public static string SetVMProudctTreeZDelOK = "删除成功";
        /// <summary>
        /// 新增商品类别编码为空
        /// </summary>
        public static string SetVMProudctTreeAddProdcutType = "保存失败,新增商品类别编码为空,请退出重新增加";
        /// <summary>
        /// 新增商品类别名称为空
        /// </summary>
        public static string SetVMProudctTreeAddProdcutTypeNomename = "请填写新增商品类别名称";
        /// <summary>
        /// 导入数据文件异常
        /// </summary>
        public static string ImportDataErrInfo = "您选择的导入文件格式不对，请重新选择导入文件！";
        /// <summary>
        ///  支付找零失败，刷会员卡找零
        /// </summary>
        public static string PaySmallChangefaile = "请刷会员卡";
        /// <summary>
        /// 读卡失败
        /// </summary>
        public static string ReadICCardError = "读卡失败！";
        /// <summary>
        /// Ties charging to an account to the member's debt-consumption switch, the first of the
        /// charge-to-account messages that follow.
        /// </summary>
        public static string MemberOverFlagCloseWarning = "会员未启用[欠款消费]，不允许挂账";

        /// <summary>
        /// 退款模式
        /// </summary>
        public static string RefundModeWarning = "当前为退款模式，不允许此操作";

        /// <summary>
        /// 会员余额不能挂账
        /// </summary>
        public static string MemberHasNowMoneyCannotOver = "会员有余额，请先使用会员卡结算";

        /// <summary>
        /// 挂账金额小于或等于0不能挂账
        /// </summary>
        public static string MemberOverAmtLessZeroWarning = "挂账金额小于或等于0，不允许挂账";

        /// <summary>
        /// 请输入数量
        /// </summary>
        public static string InputNumsWarning = "请输入数量";

        /// <summary>
        /// 请输入正确的数量
        /// </summary>
        public static string NumsMustBeLargeThanZero = "输入的数量必须大于0";

        /// <summary>
        /// 条码不能为空
        /// </summary>
        public static string ProductBarcodeEmptyWarning = "商品条码不能为空";

        /// <summary>
        /// 商品名称不能为空
        /// </summary>
        public static string ProductNameEmptyWarning = "商品名称不能为空";

        /// <summary>
        /// 商品类型不能为空
        /// </summary>
        public static string ProductTypeEmptyWarning = "商品类型不能为空";
        /// <summary>
        /// 商品类型不能为空
        /// </summary>
        public static string ProductTypeEmptyErr = "请选择商品所属分类";

        /// <summary>
        /// 离线状态无法操作商品类型
        /// </summary>
        public static string ProductTypeOutlineWarning = "离线状态无法操作商品类型";
        /// <summary>
        /// 零售价小于进价
        /// </summary>
        public static string SellPriceLowerInPrice = "零售价小于进价，是否允许？";

        /// <summary>
        /// 添加商品零售价为空
        /// </summary>
        public static string AddGoodsMissSellPrice = "请输入零售价！";

        /// <summary>
        /// 添加商品进价为空
        /// </summary>
        public static string AddGoodsMissMinPrice = "请输入进价！";

        /// <summary>
        /// 电子秤商品条码只能设置为5位数字
        /// </summary>
        public static string ProductElecbarcodeError = "电子秤商品条码只能设置为5位数字";

        /// <summary>
        /// 添加商品条码为空
        /// </summary>
        public static string ProductAddbarcodenull = "商品条码不能为空";

        /// <summary>
        /// 添加商品名称为空
        /// </summary>
        public static string ProductAddnamenull = "商品名称不能为空";

        /// <summary>
        /// 添加商品供应商为空
        /// </summary>
        public static string ProductAddunitnull = "供应商不能为空";

        /// <summary>
        /// 添加商品类别名称为空
        /// </summary>
        public static string ProductAddtypenamenull = "所属分类不能为空";

        /// <summary>
        /// Found when a search for a plain product returns nothing during the add-product flow.
        /// </summary>
        public static string ProductAddProductsearchnull = "查无此普通商品";

        /// <summary>
        /// The following four messages each ask for a different set of detail rows before the
        /// product can be saved.
        /// </summary>
        public static string ProductAddProductSizeList24null = "请填写拆分信息";

        /// <summary>
        /// Asks for combination rows before the product is saved.
        /// </summary>
        public static string ProductAddProductSizeList35null = "请填写组合信息";

        /// <summary>
        /// Asks for packaging rows before the product is saved.
        /// </summary>
        public static string ProductAddProductSizeList6null = "请填写包装信息";

        /// <summary>
        /// Both the specification and its code are required here, so leaving either one blank
        /// triggers this message.
        /// </summary>
        public static string ProductAddProductSizeList7null = "请填写商品规格信息，商品规格与规格条码为必填";

        /// <summary>
        /// Covers a save that succeeded but was not refreshed locally, telling the user to exchange
        /// data by hand.
        /// </summary>
        public static string ProductAddRefreshfalse = "商品刷新到本地失败，请手动交换数据";

        /// <summary>
        /// Edit and view each require exactly one selected product; this line covers edit, the next
        /// covers view.
        /// </summary>
        public static string ProductAddSelectNotOne = "请选择一个商品修改";
        /// <summary>
        /// The view counterpart of the edit message just above.
        /// </summary>
        public static string ProductAddSelectNotOneLook = "请选择一个商品查看";

        /// <summary>
        /// Covers the case where no product is selected at all.
        /// </summary>
        public static string ProductAddSelectNot = "请选择商品";

        /// <summary>
        /// Shown when no product type exists yet, so a type must be added before any product.
        /// </summary>
        public static string ProductTypeNuLL = "请先添加商品类型";

        /// <summary>
        /// 离线状态下无法执行此操作
        /// </summary>
        public static string OfflineExecutionWaning = "网络中断，无法执行此操作！";

        /// <summary>
        /// 无单据可重打
        /// </summary>
        public static string NoReprintBillWarning = "当前无单据可重打";

        /// <summary>
        /// 服务器异常
        /// </summary>
        public static string ServerStausWarning = "云服务器异常，请稍后再操作";
        /// <summary>
        /// The wait text ends in an ellipsis, as the install text below does, fitting a status
        /// shown while work runs.
        /// </summary>
        public static string PleaseHoldingTips = "请稍后...";
        /// <summary>
        /// Shown as installation starts, with the same trailing ellipsis as the wait text above.
        /// </summary>
        public static string InstallingTips = "开始安装...";
        /// <summary>
        /// 没有摄像头
        /// </summary>
        public static string VideoDevicesNullWarning = "请接入摄像头";
        /// <summary>
        /// 人脸已注册
        /// </summary>
        public static string FaceIsRegistered = "人脸已登记";
        /// <summary>
        /// 人脸未注册
        /// </summary>
        public static string FaceNotRegister = "人脸未登记";
        /// <summary>
        /// 人脸注册成功
        /// </summary>
        public static string FaceRegisterSuccessfully = "人脸登记成功";
        /// <summary>
        /// 人脸组别ID无效，退出重进
        /// </summary>
        public static string FaceGroupIDEmptyRestart = "人脸组别ID无效，请退出重进";
        /// <summary>
        /// 人脸识别功能开启
        /// </summary>
        public static string FaceFuncOpenWarning = "请在后台配置人脸识别参数";
        /// <summary>
        /// 人脸识别开启反馈
        /// </summary>
        public static string OpenSettingMemberFaceWarning = "请开启本机【会员刷脸】功能";

        /// <summary>
        /// 人脸识别有效期
        /// </summary>
        public static string FaceIsInvalid = "【会员刷脸】试用已到期";

        /// <summary>
        /// 优惠券叠加提示
        /// </summary>
        public static string FavourableDoublePayWarning = "优惠券不能叠加使用\r\n更换优惠券请取消本次结算！";
        /// <summary>
        /// The coupon prompts here cover, in order, a missing number, a number that is not valid,
        /// and a face value that is not valid.
        /// </summary>
        public static string InputFavourableNoFirst = "请输入优惠券号码";
        /// <summary>
        /// Refers to the coupon number, not its face value, which has a message of its own.
        /// </summary>
        public static string InvalidFavourable = "此券号无效";
        /// <summary>
        /// Refers to the face value, as distinct from a bad coupon number.
        /// </summary>
        public static string InvalidFavourableFace = "此券面额无效";
        /// <summary>
        /// 已使用促销满减，优惠券不能使用
        /// </summary>
        public static string Full2XPromNotUserFavour = "单据已使用促销满减\r\n此优惠券不能使用";
        /// <summary>
        /// 优惠券未付金额小于等于0
        /// </summary>
        public static string DueinamtLessZeroCannotFavourable = "未付金额为负数\r\n不能使用";
        /// <summary>
        /// 优惠券断网反馈
        /// </summary>
        public static string OffLineFavourPayWarning = "断网不能核销优惠券";
        /// <summary>
        /// 退货优惠券提示
        /// </summary>
        public static string RetreatFavourPayWarning = "退货不能使用";
        /// <summary>
        /// Asks the user to choose a coupon when none has been picked.
        /// </summary>
        public static string SelectFavourFrist = "请选择优惠券";
        /// <summary>
        /// 优惠券已被使用
        /// </summary>
        public static string UsedFavourWarning = "此优惠券已被使用";
        /// <summary>
        /// 优惠券不能与会员卡混合结算
        /// </summary>
        public static string MemberCardFavourPayWarning = "优惠券不能与会员卡组合支付";
        /// <summary>
        /// 生日不能大于当前日期
        /// </summary>
        public static string MemberBirthBiggerThanToday = "会员生日不能超过当前日期";
        /// <summary>
        /// A general birthday error, separate from the earlier message for a birthday later than
        /// today.
        /// </summary>
        public static string MemberBirthWarning = "会员生日无效";

        /// <summary>
        /// MQ基础数据清理判断
        /// </summary>
        public static string RabbitDeleteBaseDataWarning = "后台系统已清理数据\r\n请交接全部数据";
        /// <summary>
        /// MQ基础所有数据清理判断
        /// </summary>
        public static string RabbitDeleteAllDataWarning = "后台系统已清理相关数据\r\n请退出系统重新登录";

        /// <summary>
        /// Names the device feature for stored-value spending, and the next line names the one for
        /// top-ups; each points to a different switch.
        /// </summary>
        public static string MachVipMoneyCloseWarning = "请启用设备【储卡消费】功能";
        /// <summary>
        /// The top-up counterpart of the spending message above.
        /// </summary>
        public static string MachVipChargeCloseWarning = "请启用设备【储卡充值】功能";
        /// <summary>
        /// 使用储值卡的确认框
        /// </summary>
        public static string SureToPayByMemberCard = "是否立即使用储值卡付款?";

        /// <summary>
        /// 使用储值卡退款的确认框
        /// </summary>
        public static string SureToRefundByMemberCard = "是否立即使用储值卡退款\r\n(退货金额将返回到储值卡)?";

        /// <summary>
        /// 储值卡余额不足时，引导使用储值卡的提示
        /// </summary>
        public static string NotCanPayByMemberCard = "不足本次消费，请确认是否使用储值卡付款?";

        /// <summary>
        /// 储值卡门店独立增加提示
        /// </summary>
        public static string StoreAddVipFlagWarning = "门店统一使用总部会员\r\n不允许独立增加会员\r\n如卡号已存在请尝试先查询再操作";
        /// <summary>
        /// 储值卡门店退货到储卡金额为0
        /// </summary>
        public static string MemberRefundNotAddMoneyWarning = "此会员累计充值金额为0\r\n不能退款到储卡\r\n请使用现金退款";
        /// <summary>
        /// 库存盘点选择盘点点
        /// </summary>
        public static string SelectItemFirst = "请选择明细";

        /// <summary>
        /// 时间设置不对
        /// </summary>
        public static string EndTimeLessThanStartTimeWarning = "结束时间须小于开始时间";
        /// <summary>
        /// 调拨已审核
        /// </summary>
        public static string BillIsSigned = "单据已审核，不能修改";
        /// <summary>
        /// The delete counterpart of the signed-bill message just above, which covers edits.
        /// </summary>
        public static string BillIsSignedNotDelete = "单据已审核，不能删除";
        /// <summary>
        /// 调拨已收货
        /// </summary>
        public static string AllotHasReceive = "单据已收货";
        /// <summary>
        /// 调拨明细数量无效
        /// </summary>
        public static string AllotDetailQtyInvalidWarning = "收货数量须大于0";


        /// <summary>
        /// 退款金额超出警告
        /// </summary>
        public static string PaymentReOverFlowWarning = "退款金额不允许大于应退金额！";

        #region 云账户销售统计
        /// <summary>
        /// 无网状态无法查询后台销售统计
        /// </summary>
        public static string RPsalesQueryWarning = "断网状态无法查询后台销售数据";
        #endregion

        /// <summary>
        /// 无网状态无法查询后台储卡交易明细
        /// </summary>
        public static string CardTradedetailWarning = "断网状态无法查询后台储卡交易明细数据";
        /// <summary>
        /// 不允许使用会员卡支付
        /// </summary>
        public static string UseMemberCardWarning = "不允许使用会员卡支付";

        #region 智能补货
        /// <summary>
        /// 采购周期无效
        /// </summary>
        public static string RepleStockInDaysWarning = "采购周期无效";
        /// <summary>
        /// 销售排名无效
        /// </summary>
        public static string RepleBySaleTopWarning = "销售排名无效";
        /// <summary>
        /// 开始时间格式有误
        /// </summary>
        public static string StartTimeWarning = "开始时间无效";
        /// <summary>
        /// 结束时间格式有误
        /// </summary>
        public static string EndTimeWarning = "结束时间无效";
        /// <summary>
        /// 无需要补货的商品
        /// </summary>
        public static string NoProductNeedReple = "当前没有需要补货的商品";
        #endregion

        /// <summary>
        /// 付款金额有误,多种付款方式中存在付款金额为0的付款方式
        /// </summary>
        public static string SalePaywayZeroCountWarning = "付款异常，请取消后再结算";
        /// <summary>
        /// 会员余额不足
        /// </summary>
        public static string MemberNowMoneyNotEnoughWarning = "会员余额不足";

        /// <summary>
        /// 请输入正确的数值
        /// </summary>
        public static string InputErrorNumWarning = "请输入正确的数值";

        /// <summary>
        /// 商品不存在
        /// </summary>
        public static string InvalidProductWarning = "此商品不存在";

        /// <summary>
        /// 按商品退货时选择微支付警告
        /// </summary>
        public static string RefundModelWechatWarning = "按商品退货或换货退款时\r\n不能使用微信、支付宝";

        /// <summary>
        ///保存结算商品信息有误,请在重新结算
        /// </summary>
        public static string SaveSaleDetailAmountWarning = "购物车商品保存异常\r\n请重新结账或清空购物车重新添加商品";
        /// <summary>
        /// 未绑定账号
        /// </summary>
        public static string SelfBindAccoutWarning = "请绑定账号";
        /// <summary>
        /// 绑定账号无效
        /// </summary>
        public static string SelfBindUserWarning = "绑定的账号有误\r\n请重新绑定商户";
        /// <summary>
        /// 主界面有商品警告
        /// </summary>
        public static string MainHasSaleDetailWarning = "购物车有商品不允许操作";
        /// <summary>
        /// 主界面返回收银警告
        /// </summary>
        public static string MainBackSaleWarning = "是否返回收银？";

        /// <summary>
        /// 主界面-商品入库警告
        /// </summary>
        public static string MainStockInWarning = "当前为入库模式，不允许操作\r\n请【返回收银】再操作";

        /// <summary>
        /// 主界面-库存报损警告
        /// </summary>
        public static string MainKCModifyWarning = "当前为报损模式，不允许操作\r\n请【返回收银】再操作";

        /// <summary>
        /// 主界面-库存调拨
        /// </summary>
        public static string MainAppyAllotWarning = "当前为调拨模式，不允许操作\r\n请【返回收银】再操作";

        /// <summary>
        /// 主界面-批发销售
        /// </summary>
        public static string MainPFSellWarning = "当前为批发销售模式，不允许操作\r\n请【返回收银】再操作";

        /// <summary>
        /// 请选择商品
        /// </summary>
        public static string SelectProductFirst = "请选择商品";

        /// <summary>
        /// 练习模式只能用现金结算
        /// </summary>
        public static string GlobalTestGetMoneyWarning = "练习收银模式下，只能用现金结算！";

        /// <summary>
        /// 练习收银中不允许操作
        /// </summary>
        public static string GlobalTestGetMoneyALLWarning = "练习收银中，不允许操作！";



        /// <summary>
        /// 请确认是否领取礼品
        /// </summary>
        public static string ConfirmRecvPointGift = "请确认是否领取礼品？";

        /// <summary>
        /// 生成业务单据
        /// </summary>
        public static string GenBillOperWarning = "生成业务单据中,不允许操作";

        /// <summary>
        /// Sits among the prompt messages, but the field name marks it as a log type label rather
        /// than a prompt.
        /// </summary>
        public static string SysLogTypeOnlinePay = "在线支付";
        /// <summary>
        /// 选择单据
        /// </summary>
        public static string MemberSelectBill = "请选择单据";
        #endregion

        #region 促销
        /// <summary>
        /// 明细价格类型(specpriceflag)
        /// </summary>
        public enum PriceAdjustType
        {
            /// <summary>
            /// Explicit numbers keep each member tied to the stored price-type codes; casting 5
            /// gives a value with no name here, and Enum.IsDefined returns false for it.
            /// </summary>
            Promtype = 3,       //按数量特价
            /// <summary>
            /// Reordering members does not change any code, since every value is given explicitly.
            /// </summary>
            Discounttype = 4,   //折扣促销
            /// <summary>
            /// The jump from 4 to 6 is deliberate in the sense that 5 has no member, so a switch
            /// over this enum never sees a named 5.
            /// </summary>
            Itempromtype = 6    //商品档案促销价
        }

        /// <summary>
        /// 促销商品范围(itemtype)
        /// </summary>
        public enum TBZRange
        {
            /// <summary>
            /// Zero is the first member, so default(TBZRange) and an uninitialised field of this
            /// type both mean single product.
            /// </summary>
            SingleProduct = 0,
            /// <summary>
            /// The range values run 0 to 3 with no gaps, so a cast from any stored value in that
            /// range always lands on a named member.
            /// </summary>
            Type = 1,
            /// <summary>
            /// Values are explicit, so adding a member between these lines would not shift the
            /// codes of the others.
            /// </summary>
            Brand = 2,
            /// <summary>
            /// Highest value in the range; a stored 4 or above casts to an unnamed enum value
            /// instead of failing.
            /// </summary>
            AllProduct = 3
        }

        /// <summary>
        /// 满额促销类型(billtype)
        /// </summary>
        public enum PromotionType
        {
            /// <summary>
            /// No member has the value 0, so default(PromotionType) is 0, which has no name and
            /// would fall through every named case in a switch.
            /// </summary>
            BMZSJ = 5,  //买X送X
            /// <summary>
            /// The values 5 to 7 run in sequence, so a stored code outside that span has no
            /// matching member.
            /// </summary>
            MSZMZ = 6,  //满额送商品
            /// <summary>
            /// Last of the three explicit codes; like the others, its number must agree with the
            /// stored bill type it stands for.
            /// </summary>
            MSJE = 7    //满额减金额
        }
        #endregion
    }
}
