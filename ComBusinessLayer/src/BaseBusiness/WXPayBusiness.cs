using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Xml;
using Models.DBModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 微信付款码支付(服务商模式): XML POST 到 Constants.WXPay_URI/pay/micropay, 参数按名排序后加 key 做 MD5 签名。
    /// 商户参数为门店的刷脸支付设置(wxfacespappid、wxfacespno、wxfaceappid、wxfaceaccount、wxfacespappkey)
    /// </summary>
    public static class WXPayBusiness
    {
        public static PaymentResult CodePay(string client_sn, string subject, string amount, string dynamic_id)
        {
            PaymentResult res = new PaymentResult();
            res.ClientSNCheck = client_sn;
            sys_store_Model store = CommBusiness.systemParam.StoreInfo;
            Dictionary<string, string> fields = new Dictionary<string, string>
            {
                { "appid", store.wxfacespappid }, { "mch_id", store.wxfacespno }, { "sub_appid", store.wxfaceappid }, { "sub_mch_id", store.wxfaceaccount },
                { "nonce_str", Guid.NewGuid().ToString("N") }, { "body", subject }, { "out_trade_no", client_sn }, { "total_fee", amount }, { "auth_code", dynamic_id }
            };
            IEnumerable<KeyValuePair<string, string>> given = fields.Where(f => !string.IsNullOrEmpty(f.Value)).OrderBy(f => f.Key, StringComparer.Ordinal).ToList();
            string sign = EncryptionUtils.Md5(string.Join("&", given.Select(f => f.Key + "=" + f.Value)) + "&key=" + store.wxfacespappkey).ToUpper();
            string xml = "<xml>" + string.Concat(given.Select(f => "<" + f.Key + ">" + SecurityElement.Escape(f.Value) + "</" + f.Key + ">")) + "<sign>" + sign + "</sign></xml>";
            try
            {
                Log4NetService.NotesToFile("调用微信付款码支付 " + client_sn + " " + amount);
                string re = HttpUtils.httpPost(Constants.WXPay_URI + "/pay/micropay", xml, "text/xml", "");
                Log4NetService.NotesToFile("调用微信付款码支付返回：" + re);
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(re);
                Func<string, string> field = name => doc.DocumentElement[name] == null ? "" : doc.DocumentElement[name].InnerText;
                res.ResultCode = field("result_code");
                res.ErrorCode = field("err_code");
                res.Success = field("return_code") == "SUCCESS" && res.ResultCode == "SUCCESS";
                res.Message = res.Success ? Constants.PaySuccessfully : (field("err_code_des") == "" ? field("return_msg") : field("err_code_des"));
                res.OrderNo = field("transaction_id");
                res.PaymentNo = client_sn;
                res.ClientSN = client_sn;
            }
            catch (WebException ex)
            {
                res.IsWebException = true;
                res.Message = ex.Message;
                Log4NetService.NotesToFile("WXPayBusiness.CodePay WebException " + ex.ToString());
            }
            catch (Exception ex)
            {
                res.IsException = true;
                res.Message = ex.Message;
                Log4NetService.NotesToFile("WXPayBusiness.CodePay " + ex.ToString());
            }
            return res;
        }
    }
}
