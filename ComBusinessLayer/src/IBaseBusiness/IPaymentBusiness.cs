using Newtonsoft.Json.Linq;
using System;
using Models.DBModels;
using ComBusinessLayer.BaseBusiness;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of PaymentBusiness.
    /// </summary>
    public interface IPaymentBusiness
    {
        string CheckPayWay(string PayNum);
        EnumPaymentPlatForm GetEnumPaymentPlatForm();
        string ConvertPayWay(string payway);
        PaymentResult WXDerectPay(string client_sn, string total_amount, string dynamic_id, string subject);
        PaymentResult VHKPay(int CheckType, string client_sn, string total_amount, string dynamic_id, string subject, string payway);
        PaymentResult VHKQuery(int CheckType, string sn, string client_sn);
        PaymentResult VHKCancel(int CheckType, string sn, string client_sn);
        PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, string subject, string payway, System.Collections.ObjectModel.ObservableCollection<t_sale_detail_Model> detailList = null);
        PaymentResult Query(string sn, string client_sn);
        PaymentResult PrecreateByCode(string client_sn, string total_amount, string subject, string PayCode);
        PaymentResult RefundQuery(string sn, string client_sn);
        PaymentResult Cancel(string sn, string client_sn);
    }
}
