using System;
using System.Collections.Generic;
using Models.DBModels;
using System.Collections.ObjectModel;
using System.Data;
using ComBusinessLayer.BaseBusiness;
namespace ComBusinessLayer.IBaseBusiness {
    /// <summary>
    /// Sale bill headers. Ids come in two forms: an int master id (delMaster, RegisterGD,
    /// RegisterQD) and a string saleid or billno, so pass the form each method asks for.
    /// RefreshMaster, GetServerSaleMasterForRefund and GetRefundMasterFromServer default billno, so
    /// they can be called with no argument.
    /// </summary>
    public interface IMasterDBBusiness {
        /// <summary>
        /// 根据ID刷新销售单信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        t_sale_master_Model RefreshMaster(string billno="");
        /// <summary>
        /// Deletes by the int master id, not by the string saleid that DeleteSale takes.
        /// </summary>
        bool delMaster(int id);
        /// <summary>
        /// 作废单中不含已退货商品
        /// </summary>
        /// <returns></returns>
        DataTable GetCanRetBillDT();
        /// <summary>
        /// save master
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool InsertMaster(t_sale_master_Model model);
        /// <summary>
        /// 获取开单数量
        /// </summary>
        /// <returns></returns>
        int GetGDCount();
        /// <summary>
        /// Takes a user id string and returns that user's code as a string.
        /// </summary>
        string GetUserCodeByID(string tmpuserid);

        /// <summary>
        /// 修改销售单为开单状态
        /// </summary>
        /// <param name="masterid"></param>
        /// <returns></returns>
        bool RegisterGD(int masterid);

        /// <summary>
        /// 修改销售单为提交状态
        /// </summary>
        /// <param name="masterid"></param>
        /// <returns></returns>
        bool RegisterQD(int masterid);
        /// <summary>
        /// 根据单据状态获取表头列表
        /// </summary>
        /// <returns></returns>
        List<t_sale_master_Model> GetMasterlistByStatus(int Status);
        /// <summary>
        /// 根据小票号取主表列表
        /// </summary>
        /// <param name="id">小票号</param>
        /// <returns></returns>
        List<t_sale_master_Model> GetMasterListByBillNo(string billno,DateTime createtime);
        /// <summary>
        /// 根据条件获取表头列表
        /// </summary>
        /// <returns></returns>
        DataTable GetMasterDTByCondition(DateTime starttime, DateTime endtime, string cashid, string bill, string vipno, string saleid);
        /// <summary>
        /// 获取未提交的单据
        /// </summary>
        /// <returns></returns>
        t_sale_master_Model CheckMaster();
        /// <summary>
        /// 刷新销售主表数量和处理应收
        /// </summary>
        /// <param name="master"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        t_sale_master_Model RefreshMasterAmount(t_sale_master_Model master, List<t_sale_detail_Model> list);
        /// <summary>
        /// 刷新单据的整单优惠
        /// </summary>
        /// <param name="Master"></param>
        /// <param name="SalePaywaylist"></param>
        void RefreshHandleAmount(t_sale_master_Model Master, ObservableCollection<t_sale_payway_Model> SalePaywaylist);
        /// <summary>
        /// 获取最新的销售单（未提交或已挂起)
        /// </summary>
        /// <returns></returns>
        t_sale_master_Model GetLastedSaleBill();
        /// <summary>
        /// 登记补货信息
        /// </summary>
        /// <returns></returns>
        t_sale_master_Model RegisterMaster(t_sale_master_Model model);
        /// <summary>
        /// 需上传的单据
        /// </summary>
        /// <returns></returns>
        int GetNeedUpLoadCount();
        /// <summary>
        /// 服务器上的退货单号
        /// </summary>
        /// <returns></returns>
        BusunessResult GetServerCanReturnBill();
        /// <summary>
        /// 退货的原单内容
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusunessResult GetServerSaleMasterForRefund(string billno = "");
        /// <summary>
        /// 创建新的销售单
        /// </summary>
        /// <param name="orderDetail"></param>
        /// <returns></returns>
        t_sale_master_Model NewMaster(t_mall_order_master_Model orderMaster);
        /// <summary>
        /// 检查单据是否重复
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        bool CheckDuplicateBillNo(string billno);
        /// <summary>
        /// 检查单据是否重复
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        t_sale_master_Model GetSaleMasterByBillNo(string billno);
        /// <summary>
        /// 当前操作员修改过的单据数(目的单据被门店端修改了12)
        /// </summary>
        /// <returns></returns>
        int GetLoginUserGDCount();
        /// <summary>
        /// 远程端取得退货的原单内容
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        BusunessResult GetRefundMasterFromServer(string billno = "");
        /// <summary>
        /// 获取最新的销售单（未提交或已挂起)
        /// </summary>
        /// <returns></returns>
        t_sale_master_Model GetLastedSaleMaster();
        /// <summary>
        /// 获取本地的作废单据数量
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="productid"></param>
        /// <returns></returns>
        int GetDeleteSaleByProductCount(DateTime starttime, DateTime endtime, string productid);
        /// <summary>
        /// 本地的作废单据
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="productid"></param>
        /// <returns></returns>
        DataTable GetDeleteSaleByProductData(DateTime starttime, DateTime endtime, string productid);
        /// <summary>
        /// 删除本地销售单
        /// </summary>
        /// <param name="saleid"></param>
        /// <returns></returns>
        bool DeleteSale(string saleid);
        /// <summary>
        /// Takes a sale id and a decimal rramt. Its name ties it to the DeleteSaleByProduct queries
        /// around it, which work on one productid over a time range.
        /// </summary>
        bool UpdateMasterByDeleteSaleByProduct(string saleid,decimal rramt);
        /// <summary>
        /// 获取服务器上的作废单据
        /// </summary>
        /// <param name="starttime"></param>
        /// <param name="endtime"></param>
        /// <param name="productid"></param>
        /// <returns></returns>
        BusunessResult DeleteServerSaleByProductData(DateTime starttime, DateTime endtime, string productid);
        
        /// <summary>
        /// 监管销售单插入（线上插入）
        /// </summary>
        /// <param name="master"></param>
        /// <param name="monitorType"></param>
        /// <returns></returns>
        t_sale_monitor_master_Model InsertMonitorMaster(t_sale_master_Model master, EnumMonitroType monitorType);
    }
}
