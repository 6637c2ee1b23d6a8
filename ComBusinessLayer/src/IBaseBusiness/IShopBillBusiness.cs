using Models.DBModels;
using Models.PrintModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of ShopBillBusiness.
    /// </summary>
    public interface IShopBillBusiness
    {
        BusunessResult GetApplyList(DateTime startDate, DateTime endDate, int sendsid);
        BusunessResult SaveApply(t_shop_apply_master_Model master, List<t_shop_apply_detail_Model> detailList);
        BusunessResult AuditApply(int id);
        BusunessResult GetAllotList(DateTime startDate, DateTime endDate, int sendsid, Boolean receiveFlag = false);
        BusunessResult ReceiveAllot(t_shop_allot_master_Model master, List<t_shop_allot_detail_Model> detailList);
        BusunessResult GenApplyByMaxMinStock(string sid, string typeid, string supid, string datatype);
        BusunessResult GetSaleRepleProduct(string sid, DateTime beginTime, DateTime endTime, string stockInDays, string calcType, int top);
        BusunessResult GetKCPreCheckList(DateTime startDate, DateTime endDate, string createid, int status);
        BusunessResult SaveKCPreCheck(t_kc_precheck_master_Model master, List<t_kc_precheck_detail_Model> detailList);
        BusunessResult AuditKCPreCheck(string billid);
        BusunessResult DeleteKCPreCheck(string billid);
        BusunessResult GetKCModifyList(DateTime startDate, DateTime endDate, string createid, int status);
        BusunessResult SaveKCModify(t_kc_modify_master_Model master, List<t_kc_modify_detail_Model> detailList);
        BusunessResult AuditKCModify(string billid);
        BusunessResult DeleteKCModify(string billid);
        BusunessResult GetKCCheckPlanList();
        BusunessResult DeleteApply(string billid);
        BusunessResult GetKCAdjustList(DateTime startDate, DateTime endDate, string createid, int status);
        BusunessResult SaveKCAdjust(t_kc_modify_master_Model master, List<t_kc_modify_detail_Model> detailList);
        BusunessResult AuditKCAdjust(string billid);
        BusunessResult DeleteKCAdjust(string billid);
        BusunessResult DeleteShopAllot(string billid);
        BusunessResult GetAllotList(string billno, DateTime startDate, DateTime endDate, int insid, int outsid, int status, int signstatus);
        BusunessResult GetAllotDetailByApply(string billno, DateTime startDate, DateTime endDate, int applysid, int status);
        BusunessResult GetMPList(DateTime startDate, DateTime endDate, string createid, int status);
        BusunessResult SaveMP(t_mp_master_Model master, List<t_mp_detail_Model> detailList);
        BusunessResult AuditMP(string billid);
        BusunessResult DeleteMP(string billid);
        BusunessResult GetPFSellList(DateTime startDate, DateTime endDate, string createid, int status, string senderid);
        BusunessResult SavePFSell(t_pf_sell_master_Model master, List<t_pf_sell_detail_Model> detailList);
        BusunessResult AuditPFSell(string billid);
        BusunessResult DeletePFSell(string billid);
        BusunessResult GetPFOrderList(DateTime startDate, DateTime endDate, string custid, string code);
        List<PrnTicketInfo> GetBillShopApplyPrnInfo(t_shop_apply_master_Model info, List<t_shop_apply_detail_Model> list);
        List<PrnTicketInfo> GetBillShopAllotPrnInfo(t_shop_allot_master_Model info, List<t_shop_allot_detail_Model> list);
        List<PrnTicketInfo> GetBillStockInPrnInfo(t_cg_stockin_master_Model info, List<t_cg_stockin_detail_Model> list);
        BusunessResult LabelGetStockInBillList(DateTime startDate, DateTime endDate, string billno);
        BusunessResult GetStockInList(DateTime startDate, DateTime endDate, string createid, int status);
        BusunessResult SaveStockIn(t_cg_stockin_master_Model master, List<t_cg_stockin_detail_Model> detailList);
        BusunessResult AuditStockIn(string billid);
        BusunessResult DeleteStockIn(string billid);
        BusunessResult SaveShopAllot(t_shop_allot_master_Model master, List<t_shop_allot_detail_Model> detailList);
        BusunessResult AuditShopAllot(string billid);
        decimal GetAllotPrice(t_bi_product_Model product);
        List<PrnTicketInfo> GetBillKCPreCheckPrnInfo(t_kc_precheck_master_Model info, List<t_kc_precheck_detail_Model> list);
        List<PrnTicketInfo> GetBillKCModifyPrnInfo(t_kc_modify_master_Model info, List<t_kc_modify_detail_Model> list);
        List<PrnTicketInfo> GetBillMPPrnInfo(t_mp_master_Model info, List<t_mp_detail_Model> list);
        List<PrnTicketInfo> GetBillPFSellPrnInfo(t_pf_sell_master_Model info, List<t_pf_sell_detail_Model> list);
        List<ComboxItemModel> GetKCModifyBillType();
        List<ComboxItemModel> GetKCModifyBillOutType();
        BusunessResult GetApplyPrice(int applysid, List<t_bi_product_Model> prodList);
        List<t_bi_otherdata_Model> GetSenderList();
        BusunessResult FindPFSaleSettlement(string billid);
        BusunessResult SetSettlement(Dictionary<string, string> para);
        BusunessResult GetPFSellReturnList(DateTime startDate, DateTime endDate, string createid, int status, string senderid);
        BusunessResult SavePFSellReturn(t_pf_sell_master_Model master, List<t_pf_sell_detail_Model> detailList);
        BusunessResult AuditPFSellReturn(string billid);
        BusunessResult DeletePFSellReturn(string billid);
        List<PrnTicketInfo> GetBillPFReturnPrnInfo(t_pf_sell_master_Model info, List<t_pf_sell_detail_Model> list);
        BusunessResult GetSelectPFSellList(DateTime startDate, DateTime endDate, string custid, string code);
        BusunessResult FindPFReturnSettlement(string billid);
    }
}
