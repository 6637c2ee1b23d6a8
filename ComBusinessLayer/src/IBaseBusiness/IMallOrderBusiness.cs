using System;
using System.Collections.Generic;
using Models.DBModels;
using Newtonsoft.Json.Linq;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// Online mall orders. Update, UpdateCancel and ReturnBill take a raw JObject. UpdateStatus
    /// instead takes the order model, an int status and an optional parameter dictionary that
    /// defaults to null. SaveBill's CODPayModel also defaults to null. getLocalBillCount and
    /// getReturnBillCount count by bill number.
    /// </summary>
    public interface IMallOrderBusiness
    {
        /// <summary>
        /// 业务上传完成后更单据状态
        /// </summary>
        /// <param name="obj">封装了单据id及状态等</param>
        void Update(JObject obj);
        /// <summary>
        /// 获取订单
        /// </summary>
        /// <returns></returns>
        List<t_mall_order_master_Model> GetOrderList();
        /// <summary>
        /// Counts the orders in one status, given as the plain int also used by UpdateStatus.
        /// </summary>
        int GetStatusNums(int status);
        /// <summary>
        /// 保存订单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        int SaveBill(t_mall_order_master_Model orderMaster,PaywayinfoModel CODPayModel = null);
        /// <summary>
        /// 同步门店保存订单(server没实现同主门店,所以不可用))
        /// </summary>
        void Syn();
        /// <summary>
        /// 订单修改状态
        /// </summary>
        /// <param name="master"></param>
        /// <param name="status"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        BusunessResult UpdateStatus(t_mall_order_master_Model master, int status, System.Collections.Generic.Dictionary<string,object> param = null);
        /// <summary>
        /// 查询数据是否已同步
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        int getLocalBillCount(string billno);
        /// <summary>
        /// 订单取消
        /// </summary>
        /// <param name="obj"></param>
        void UpdateCancel(JObject obj);
        /// <summary>
        /// 订单完成或关闭
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="currentPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        BusunessResult QueryFinishOrder(DateTime startDate, DateTime endDate, int currentPage, int pageSize, string code);
        /// <summary>
        /// 订单打印
        /// </summary>
        /// <param name="master"></param>
        /// <returns></returns>
        BusunessResult UpdateIsPrint(t_mall_order_master_Model master);
        /// <summary>
        /// //判断退货单是否已经接收
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        int getReturnBillCount(string billno);
        /// <summary>
        /// 保存退货订单
        /// </summary>
        /// <param name="orderMaster"></param>
        /// <returns></returns>
        int SaveReturnBill(t_mall_order_master_Model orderMaster);
        /// <summary>
        /// 商城退单
        /// </summary>
        /// <param name="obj"></param>
        void ReturnBill(JObject obj);
        /// <summary>
        /// 自动打印订单
        /// </summary>
        /// <param name="orderMaster"></param>
        void PrintOrder(t_mall_order_master_Model orderMaster);
        /// <summary>
        /// 获取订单信息
        /// </summary>
        /// <param name="billid"></param>
        /// <returns></returns>
        BusunessResult GetOrderInfo(string billid);
        /// <summary>
        /// 获取物流信息
        /// </summary>
        /// <returns></returns>
        BusunessResult GetExpressInfo();
        /// <summary>
        /// 获取商城状态
        /// </summary>
        /// <returns></returns>
        BusunessResult GetMallStatus();
        /// <summary>
        /// 更新商城状态
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        BusunessResult UpdateMallStatus(int status);
    }
}
