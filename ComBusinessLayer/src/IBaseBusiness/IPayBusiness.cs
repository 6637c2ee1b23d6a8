using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of PayBusiness.
    /// </summary>
    public interface IPayBusiness
    {
        ObservableCollection<PaywayinfoModel> GetPaywayinfolist();
        List<T> GetPayWayList<T>();
        T GetPaywayinfolistByCode<T>(string Code);
        T GetPaywayinfolistByPayID<T>(string payid);
        object[] PayCalculation(t_sale_master_Model master, ObservableCollection<PaywayinfoModel> bindpaywaylist, string PayMoneyText, bool IsSmallChange = false);
        object[] RetPayCalculation(t_sale_master_Model master, ObservableCollection<PaywayinfoModel> bindpaywaylist, string PayMoneyText);
        bool SavePayInfo(t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> paywaylist);
        ObservableCollection<t_sale_payway_Model> InsertSalePaywayList(ObservableCollection<t_sale_payway_Model> salePaywaylist, PaywayinfoModel model, string saleid, decimal changeamt, decimal Payamt = 0);
        object[] OnlinePay(string PayWayCode, string PayCode, t_sale_master_Model Master, decimal ApDueinamt = 0, string billno = "", ObservableCollection<t_sale_detail_Model> detailList = null);
        object[] VHKOnlinePay(int CheckType,string PayWayCode, string PayCode, t_sale_master_Model Master, decimal ApDueinamt = 0, string billno = "");
        void CreateQRCode(string QrCode);
        List<T> GetsalePaywaylistBysaleid<T>(string saleid);
        List<T> GetPrnPreviewSalePaywaylist<T>(string saleid);
        BusunessResult MasterCalc(t_sale_master_Model master, ObservableCollection<t_sale_payway_Model> SalePaywaylist);
        void UploadSaleBill(bool auto);
        List<PaywayinfoModel> GetReturnPayWayList();
        ObservableCollection<t_sale_payway_Model> RemoveSalePayway(t_sale_master_Model master, ObservableCollection<t_sale_payway_Model> salePaywaylist, PaywayinfoModel model);
        List<PaywayinfoModel> GetVipAddPayWayList();
        ObservableCollection<t_sale_payway_Model> MallPayToLocalPayList(string saleid, wx_pay_recode_Model orderPay, ObservableCollection<t_sale_payway_Model> salePaywaylist);
        decimal GetDueinamt(t_sale_master_Model Master, string payid);
        bool UpdatePaywayByDeleteSaleByProduct(int id, decimal amt);
        bool DeleteSalePayway(int id);
        void SaveMonitor(EnumMonitroType monitorType, t_sale_master_Model master, t_sale_detail_Model detail);
        void SaveMonitor(EnumMonitroType monitorType, t_sale_master_Model master, List<t_sale_detail_Model> detailList);
    }
}
