using System.Collections.Generic;
using Models.DBModels;
using System.Collections.ObjectModel;

namespace ComBusinessLayer.IBaseBusiness {
    /// <summary>
    /// Sale-line operations on t_sale_detail_Model. InsertDetail has three overloads: one line, an
    /// ObservableCollection of lines, and a collection together with its t_sale_master_Model. Most
    /// methods are keyed by the string saleid. Several getters are generic, so the caller picks the
    /// row type T.
    /// </summary>
    public interface IDetailBusiness {
        /// <summary>
        /// 商品转换明细
        /// </summary>
        /// <param name="model">商品对象</param>
        /// <returns></returns>
        t_sale_detail_Model ProductModelChangeDetail(t_bi_product_Model model);
        /// <summary>
        /// 保存明细
        /// </summary>
        /// <param name="model">明细</param>
        /// <returns></returns>
        bool InsertDetail(t_sale_detail_Model model);
        /// <summary>
        /// 计算
        /// </summary>
        /// <param name="detail"></param>
        /// <returns></returns>
        t_sale_detail_Model Calculate(t_sale_detail_Model detail);
        /// <summary>
        /// 删除明细
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        bool delt_sale_detail(t_sale_detail_Model model);
        /// <summary>
        /// Takes a sale id and returns nothing, so there is no count or success flag to check
        /// afterwards.
        /// </summary>
        void deltdetails(string saleid);
        /// <summary>
        /// Returns the lines for one sale id as a List of the caller's T. The same pattern holds
        /// for GetPrnPreViewDetailList and GetDetailListByBillNo.
        /// </summary>
        List<T> GetdetaillistBysaleid<T>(string saleid);       
        /// <summary>
        /// 获取打印预览单明细
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        List<T> GetPrnPreViewDetailList<T>(string saleid);
        /// <summary>
        ///  明细计算
        /// </summary>
        /// <param name="t_sale_detail_Model"></param>
        /// <returns></returns>
        t_sale_detail_Model DetailCalc(t_sale_detail_Model Model);
        /// <summary>
        /// 根据小票号取其明细列表
        /// </summary>
        /// <param name="id">小票号</param>
        /// <returns></returns>
        List<T> GetDetailListByBillNo<T>(string billno);
        /// <summary>
        /// 批量插入销售明细
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        bool InsertDetail(ObservableCollection<t_sale_detail_Model> detailList);
        /// <summary>
        /// 批量替换销售明细
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        bool ReplaceDetail(ObservableCollection<t_sale_detail_Model> detailList);
        /// <summary>
        /// 将销售明细从旧单据转入新登记单
        /// </summary>
        /// <param name="NewSaleid"></param>
        /// <param name="OldSaleid"></param>
        /// <returns></returns>
        bool DetailTurnRegister(string NewSaleid, string OldSaleid);
        /// <summary>
        /// Unlike the list getters above, this one wraps its answer in a BusunessResult, so check
        /// the result before reading its data.
        /// </summary>
        BusunessResult GetServerDetailBySaleID(string saleid);
        /// <summary>
        /// 获取单据明细数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        List<t_sale_detail_Model> GetJKDSaleDetailData(t_sale_jkd_Model info);
        /// <summary>
        /// 创建新的销售明细
        /// </summary>
        /// <param name="orderDetail"></param>
        /// <returns></returns>
        t_sale_detail_Model NewDetail(t_mall_order_detail_Model orderDetail);
        /// <summary>
        /// 获取销售单总的应付
        /// </summary>
        /// <param name="spid"></param>
        /// <param name="sid"></param>
        /// <param name="saleid"></param>
        /// <returns></returns>
        decimal GetSaleDetailTotalRRAmt(int spid, int sid, string saleid);
        /// <summary>
        /// 批量插入销售明细wpf
        /// </summary>
        /// <param name="detailList"></param>
        /// <returns></returns>
        bool InsertDetail(ObservableCollection<t_sale_detail_Model> detailList,t_sale_master_Model master);
        /// <summary>
        /// 包装商品转销售明细
        /// </summary>
        /// <param name="bagproductid">包装商品id</param>
        /// <param name="type">类型转化类型(转销售单,换货单)</param>
        /// <returns></returns>
        t_sale_detail_Model BagToSaleDetail(string bagproductid, string type);
        /// <summary>
        /// 获取单据打印商品明细数据
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        List<t_sale_detail_Model> GetJKDPrintProductData(t_sale_jkd_Model info);
        /// <summary>
        /// 根据单据号和商品ID删除明细
        /// </summary>
        /// <param name="saleid"></param>
        /// <param name="productid"></param>
        void DeleteDetailsByProduct(string saleid, string productid);
        /// <summary>
        /// 批量向监控销售单添加明细
        /// </summary>
        /// <param name="moniMaster"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        bool InsertMonitorDetail(t_sale_monitor_master_Model moniMaster, List<t_sale_detail_Model> detailList);
        /// <summary>
        /// 获取要上传的监控表
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        List<t_sale_monitor_detail_Model> GetUploadMonitorDetail(string idlist);
    }
}
