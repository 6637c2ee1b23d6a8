using System;
using System.Collections.Generic;
using Models.DBModels;

namespace ComBusinessLayer.IBaseBusiness {
    /// <summary>
    /// Member operations. Most return a BusunessResult, which should be checked before its data is
    /// used. Amounts and points are decimal, and many calls take a billno that links the member
    /// change to a bill.
    /// </summary>
    public interface IMemberBusiness {
        /// <summary>
        /// 加载会员列表
        /// </summary>
        /// <param name="code">查询条件</param>
        /// <param name="accurately">是否精确查询</param>
        /// <param name="localExists">是否本地存在</param>
        /// <returns></returns>
        BusunessResult GetMemberList(string code,string pageno,string pagesize, bool accurately, bool localExists);
        /// <summary>
        /// 返会员共享机制SQL 构造
        /// </summary>
        /// <returns></returns>
        string GetShareVIPSql(string prefix="");
        /// <summary>
        /// 加载会员类型列表
        /// </summary>
        /// <returns></returns>
        List<T> QueryVIPTypeList<T>();
        /// <summary>
        /// vipid is required, while zero is optional and defaults to 0.
        /// </summary>
        BusunessResult GetMemberInfo(string vipid, int zero = 0);
        /// <summary>
        /// 会员办卡
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        BusunessResult MemberAdd(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, decimal payamt, decimal amt, string billno,string jscardid);
        /// <summary>
        /// 加载性别
        /// </summary>
        /// <returns></returns>
        List<ComboxItemModel> GetMemberSex();

        /// <summary>
        /// payamt, giveamt, remark and billno are required. point defaults to 0 and scopeid to an
        /// empty string. MemberBatchAddMoney and OneCardMemberAddMoney end with the same parameter
        /// tail and defaults.
        /// </summary>
        BusunessResult MemberAddMoney(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, decimal payamt, decimal giveamt, string remark, string billno, decimal point=0,string scopeid="");
        /// <summary>
        /// 积分调增
        /// </summary>
        /// <param name="model"></param>
        /// <param name="point"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        BusunessResult MemberPoint(MemberInfoModel model, decimal point, string remark);
        /// <summary>
        /// The current pwd travels with newpwd, so every change request carries the old password.
        /// </summary>
        BusunessResult MemberChangePwd(MemberInfoModel model, string pwd, string newpwd);       
        /// <summary>
        /// Takes only the payway and payamt, with no user or billno, unlike the recharge calls.
        /// </summary>
        BusunessResult MemberRefund(MemberInfoModel model, t_payway_info_Model payway, decimal payamt);
        /// <summary>
        /// Takes the new vipno and an rfcardid for the reissued card.
        /// </summary>
        BusunessResult MemberReissue(MemberInfoModel model, string newvipno, string rfcardid);

        /// <summary>
        /// MemberLost and MemberUnLost are the matching pair. MemberInvalid takes the member model
        /// alone.
        /// </summary>
        BusunessResult MemberLost(MemberInfoModel model);
        BusunessResult MemberInvalid(MemberInfoModel model);
        BusunessResult MemberUnLost(MemberInfoModel model);
        /// <summary>
        /// QueryPoint2Amt asks by member typeid and points. Point2Amt then takes the points and the
        /// amount together, along with a remark.
        /// </summary>
        BusunessResult QueryPoint2Amt(string typeid, decimal point);
        BusunessResult Point2Amt(MemberInfoModel model, decimal point, decimal amt, string remark);
        BusunessResult QueryAdd(string typeid,decimal amt);
        /// <summary>
        /// 加载会员卡族组合列表
        /// </summary>
        /// <returns></returns>
        List<T> QueryVIPCardNumComboList<T>();
        /// <summary>
        /// 加载会员卡族列表
        /// </summary>
        /// <returns></returns>
        List<T> QueryVIPCardNumSetList<T>(string typeid);
        /// <summary>
        /// list holds the t_vip_cardnum_set_Model rows being bought under typeid, and payamt and
        /// amt are passed separately.
        /// </summary>
        BusunessResult MemberAddNum(MemberInfoModel model, t_payway_info_Model payway,sys_user_Model user, string typeid, decimal payamt, decimal amt, string billno, List<t_vip_cardnum_set_Model> list, string remark);
        /// <summary>
        /// Has the same parameter list as MemberRefundCardNum. returnData holds one string
        /// dictionary per returned item.
        /// </summary>
        BusunessResult MemberRefundNum(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, List<Dictionary<string, string>> returnData, decimal payamt, string billno);
        /// <summary>
        /// 获取会员应付价
        /// </summary>
        /// <param name="member"></param>
        /// <param name="product"></param>
        /// <param name="detail"></param>
        /// <returns></returns>
        object[] GetMemberPrice(MemberInfoModel member, t_bi_product_Model product, t_sale_detail_Model detail);
        /// <summary>
        /// 会员支付
        /// </summary>
        /// <param name="model"></param>
        /// <param name="payway"></param>
        /// <param name="payamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusunessResult MemberPay(string vipid, string vipno, string payid,string payname,decimal payamt,decimal nowamt, string billno, int seq = 1);
        /// <summary>
        /// 产生会员单据号
        /// </summary>
        /// <returns></returns>
        string GetMemberBillNo();
        /// <summary>
        /// 修改会员资料
        /// </summary>
        /// <param name="vipid"></param>
        /// <returns></returns>
        BusunessResult MemberEdit(MemberInfoModel model);
        /// <summary>
        /// 通过ID取VIP类型
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        T QueryVipType<T>(string typeid);
        /// <summary>
        /// 会员卡赠送
        /// </summary>
        /// <param name="model"></param>
        /// <param name="payway"></param>
        /// <param name="payamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusunessResult MemberPayNum(MemberInfoModel model, List<Dictionary<string, string>> payList, string billno,string remark);
        /// <summary>
        /// 通过编码查询会员资料
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        T QueryVIP<T>(string vipid);
        /// <summary>
        /// 查积分余额产生信息
        /// </summary>
        /// <param name="vipid">会员ID</param>
        /// <returns></returns>
        BusunessResult GetMemberLeaveItemList(string vipid);
        /// <summary>
        /// Writes a t_vip_info_Model and returns nothing, unlike MemberEdit, which takes a
        /// MemberInfoModel and returns a BusunessResult.
        /// </summary>
        void UpdateVipInfo(t_vip_info_Model model);
        /// <summary>
        /// 查询积分商品列表
        /// </summary>
        /// <returns></returns>
        BusunessResult GetMemberGiftList();
        /// <summary>
        /// 会员积分增加操作
        /// </summary>
        /// <param name="model">会员对象</param>
        /// <param name="list">积分商品列表</param>
        /// <param name="remark">备注</param>
        /// <returns></returns>
        BusunessResult MemberLeaveAdd(MemberInfoModel model, List<Dictionary<string, string>> list, string billno);
        /// <summary>
        /// 会员积分扣减操作
        /// </summary>
        /// <param name="model">会员对象</param>
        /// <param name="list">积分商品列表</param>
        /// <param name="remark">备注</param>
        /// <returns></returns>
        BusunessResult MemberLeaveDec(MemberInfoModel model, List<Dictionary<string, string>> list);


        /// <summary>
        /// 积分换物
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        BusunessResult MemberPoint2Product(MemberInfoModel model, List<t_vip_gift_set_Model> list);
        /// <summary>
        /// type is a plain int code. giveamt defaults to 0, so a call without it records zero for
        /// that amount.
        /// </summary>
        void InsertVipMoney(MemberInfoModel member, t_payway_info_Model payway, int type, decimal rramt, decimal giveamt = 0);
        /// <summary>
        /// 会员卡族退款
        /// </summary>
        /// <param name="model"></param>
        /// <param name="payway"></param>
        /// <param name="user"></param>
        /// <param name="returnData"></param>
        /// <param name="payamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusunessResult MemberRefundCardNum(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, List<Dictionary<string, string>> returnData, decimal payamt, string billno);
        /// <summary>
        /// 通过VIP产询对应会员
        /// </summary>
        /// <param name="vipno"></param>
        /// <returns></returns>
        T QueryVIPByVIPNo<T>(string vipno);
        /// <summary>
        /// 会员买单
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="vipno"></param>
        /// <param name="payid"></param>
        /// <param name="payname"></param>
        /// <param name="payamt"></param>
        /// <param name="oldamt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusunessResult MemberOverMoney(string vipid,string vipno, string payid, string payname, decimal payamt, decimal oldamt, string billno);
        /// <summary>
        /// 会员小额支付
        /// </summary>
        /// <param name="Member"></param>
        /// <param name="amt"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusunessResult VipSmallChange(MemberInfoModel Member, string amt, string billno);
        /// <summary>
        /// 更新会员图像URL
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="url"></param>
        void UpdateMemberImageURL(string vipid, string url);
        /// <summary>
        /// 修改会员图片
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="vipno"></param>
        /// <param name="imageurl"></param>
        /// <returns></returns>
        BusunessResult UpdateImageURl(string vipid, string vipno, string imageurl);
        /// <summary>
        /// 查询会员状态
        /// </summary>
        /// <returns></returns>
        List<ComboxItemModel> GetMemberValidType();
        /// <summary>
        /// 获取会员消费限额1、个人每月限额 2、会员组合月限额 3、个人月限额
        /// </summary>
        /// <param name="member"></param>
        /// <param name="billAmt"></param>
        /// <returns></returns>
        decimal GetVIPSaleLimitAmount(MemberInfoModel member,decimal billAmt);
        /// <summary>
        /// 检查会员当前日期是否月生日，是否可发短信
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        int CheckReChageSendFunc(MemberInfoModel member);
        /// <summary>
        /// 公共查询会员信息
        /// code 已手机号为主
        /// newMember 新会员
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        BusunessResult PubMemberExists(string code,bool newMember=false);
        /// <summary>
        /// 查询会员出消情况（数量与金额）
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="transsid">交易处理号</param>
        /// <returns></returns>
        BusunessResult QueryVipCardTrans(MemberInfoModel member,DateTime starttime, DateTime endtime, string inputcode,int transsid=0);
        /// <summary>
        /// 查询会员出消汇总情况
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="transsid">交易处理号</param>
        /// <returns></returns>
        BusunessResult QueryVipCardTransSummary(MemberInfoModel member, DateTime starttime, DateTime endtime, string inputcode,int transsid=0);
        /// <summary>
        /// 按类型、编码查询会员
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        List<T> QueryVIPByCode<T>(string typeid,string code);
        /// <summary>
        /// 会员批量充值
        /// </summary>
        /// <param name="vipList"></param>
        /// <param name="payway"></param>
        /// <param name="user"></param>
        /// <param name="payamt"></param>
        /// <param name="giveamt"></param>
        /// <param name="remark"></param>
        /// <param name="billno"></param>
        /// <param name="type"></param>
        /// <param name="point"></param>
        /// <param name="scopeid"></param>
        /// <returns></returns>
        BusunessResult MemberBatchAddMoney(List<MemberInfoModel> vipList, t_payway_info_Model payway, sys_user_Model user, decimal payamt, decimal giveamt, string remark, string billno, int type, decimal point = 0, string scopeid = "");
        /// <summary>
        /// This non-generic overload returns one MemberInfoModel. The generic
        /// QueryVIPByCode&lt;T&gt; also takes a typeid and returns a list.
        /// </summary>
        MemberInfoModel QueryVIPByCode(string code);
        /// <summary>
        /// Returns a list, so callers must handle zero or several matches for one code.
        /// </summary>
        List<T> QueryVIPByCodeAccurately<T>(string code);
        /// <summary>
        /// 获取交款单数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        List<t_vip_cardnum_detail_Model> GetJKDCardNumData(t_sale_jkd_Model info);
        BusunessResult GetMemberRefundAmount(MemberInfoModel model);
        List<MemberInfoModel> QueryMemberByBirth(DateTime starttime, DateTime endtime, string code);
        /// <summary>
        /// Takes only a code, while verifyPoint2product takes the member and the chosen gift list.
        /// </summary>
        BusunessResult queryPoint2product(string code);
        /// <summary>
        /// 会员积分换购兑换检查
        /// </summary>
        /// <param name="model"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        BusunessResult verifyPoint2product(MemberInfoModel model, List<t_vip_gift_set_Model> list);
        /// <summary>
        /// 查询是否有重复会员信息
        /// </summary>
        /// <param name="typeid"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        List<T> CheckDupMemberByMobile<T>( string mobile);
        /// <summary>
        /// 一卡通会员支付
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="vipno"></param>
        /// <param name="payid"></param>
        /// <param name="payname"></param>
        /// <param name="payamt"></param>
        /// <param name="oldamt"></param>
        /// <param name="billno"></param>
        /// <param name="seq"></param>
        /// <returns></returns>
        BusunessResult OneCardMemberPay(string vipid, string vipno, string payid, string payname, decimal payamt, decimal oldamt, string billno, decimal givemoney, decimal qty, int seq = 1);
        /// <summary>
        /// Takes only a search code, without the paging and flags that GetMemberList takes.
        /// </summary>
        BusunessResult GetOneCardMemberList(string code);
        /// <summary>
        /// Mirrors MemberAddMoney's parameter list and defaults for the one-card member.
        /// </summary>
        BusunessResult OneCardMemberAddMoney(MemberInfoModel model, t_payway_info_Model payway, sys_user_Model user, decimal payamt, decimal giveamt, string remark, string billno, decimal point = 0, string scopeid = "");

        /// <summary>
        /// Returns combo items for a selection list, like GetMemberSex and GetMemberValidType.
        /// </summary>
        List<ComboxItemModel> GetMemberBirtyType();
        /// <summary>
        /// 办卡烟草检查
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        BusunessResult MemberAddCheck(MemberInfoModel model);
        /// <summary>
        /// 会员卡族延期
        /// </summary>
        /// <param name="model"></param>
        /// <param name="delayList"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        BusunessResult MemberCardNumDelay(MemberInfoModel model, List<Dictionary<string, string>> delayList, string remark);
        /// <summary>
        /// 获取会员订单可积分金额
        /// </summary>
        /// <param name="member"></param>
        /// <param name="memberType"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        BusunessResult GetMemberPointAmt(MemberInfoModel member, t_vip_type_Model memberType, List<t_sale_detail_Model> detailList);
        /// <summary>
        /// 会员订单金额可抵用积分
        /// </summary>
        /// <param name="member"></param>
        /// <param name="memberType"></param>
        /// <param name="money"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        BusunessResult GetUsePointByMoney(MemberInfoModel member, decimal money, List<t_sale_detail_Model> detailList);
        /// <summary>
        /// 会员减积分
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        BusunessResult MemberReducePoint(string vipid, string point, string billno);
        /// <summary>
        /// 会员逢年月自动升降级
        /// </summary>
        /// <param name="vipid"></param>
        /// <param name="typeid"></param>
        /// <param name="payamt"></param>
        /// <returns></returns>
        BusunessResult MemberAutoDowngrade(string vipid, string typeid, decimal payamt);
        /// <summary>
        /// 查询附加信息表
        /// </summary>
        /// <returns></returns>
        List<t_vip_info_more_set_Model> QueryVipMoreSet();
    }
}
