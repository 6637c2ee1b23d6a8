using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using Models.DBModels;
using SeviceLayer;
using SeviceLayer.InterfaceService;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 乐刷聚合支付: 表单 POST 到网关(service 区分接口), 参数按名排序后加 key 做 MD5 签名, 返回 XML。
    /// 商户号、密钥为门店的 terminalsn、terminalkey; 订单状态 LeShuaOrderStatus 见 EnumLeShuaQStatus
    /// </summary>
    public static class LeshuaBusiness
    {
        private static string ServeURL = Constants.LeShua_URI;

        /// <summary>
        /// 计算乐刷服务地址: 参数 lepospayurl1~3 中第一个已设置的网关, 都未设置时为 Constants.LeShua_URI
        /// </summary>
        public static void InitServeType()
        {
            ServeURL = Constants.LeShua_URI;
            foreach (string code in new string[] { Constants.LePosPayURL1, Constants.LePosPayURL2, Constants.LePosPayURL3 })
            {
                string url = CommBusiness.GetParamValue(CommBusiness.GetSID(), code).Trim();
                if (url != "")
                {
                    ServeURL = url;
                    break;
                }
            }
        }

        private static string Field(XmlElement xml, string name)
        {
            return xml == null || xml[name] == null ? "" : xml[name].InnerText;
        }

        /// <summary>
        /// 调用网关; resp_code、result_code 都为 0 时 Success(请求受理), 支付结果看 LeShuaOrderStatus
        /// </summary>
        private static PaymentResult Call(string service, Dictionary<string, string> fields, out XmlElement xml)
        {
            PaymentResult res = new PaymentResult();
            xml = null;
            sys_store_Model store = CommBusiness.systemParam.StoreInfo;
            fields["service"] = service;
            fields["merchant_id"] = store.terminalsn;
            fields["nonce_str"] = Guid.NewGuid().ToString("N");
            string source = string.Join("&", fields.Where(f => !string.IsNullOrEmpty(f.Value)).OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Key + "=" + f.Value));
            fields["sign"] = EncryptionUtils.Md5(source + "&key=" + store.terminalkey).ToUpper();
            try
            {
                Log4NetService.NotesToFile("调用乐刷" + service + "【URI=" + ServeURL + " " + source + "】");
                string re = HttpUtils.request(ServeURL, fields.Keys.ToArray(), fields.Values.ToArray(), 30);
                Log4NetService.NotesToFile("调用乐刷" + service + "返回：" + re);
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(re);
                xml = doc.DocumentElement;
                res.ResultCode = Field(xml, "result_code");
                res.ErrorCode = Field(xml, "error_code");
                res.Success = Field(xml, "resp_code") == "0" && res.ResultCode == "0";
                res.Message = res.Success ? Constants.PaySuccessfully : (Field(xml, "error_msg") == "" ? Field(xml, "resp_msg") : Field(xml, "error_msg"));
                int status;
                res.LeShuaOrderStatus = int.TryParse(Field(xml, "status"), out status) ? status : 0;
                res.OrderNo = Field(xml, "leshua_order_id");
                res.PaymentNo = Field(xml, "third_order_id");
                res.ClientSN = res.PaymentNo;
                res.Amount = Field(xml, "amount");
                res.QrCode = Field(xml, "td_code");
            }
            catch (WebException ex)
            {
                res.IsWebException = true;
                res.Message = ex.Message;
                Log4NetService.NotesToFile("LeshuaBusiness." + service + " WebException " + ex.ToString());
            }
            catch (Exception ex)
            {
                res.IsException = true;
                res.Message = ex.Message;
                Log4NetService.NotesToFile("LeshuaBusiness." + service + " " + ex.ToString());
            }
            return res;
        }

        private static PaymentResult Call(string service, Dictionary<string, string> fields)
        {
            XmlElement xml;
            return Call(service, fields, out xml);
        }

        /// <summary>
        /// 被扫: 付款码支付, payway 为 WXZF/ZFBZF
        /// </summary>
        public static PaymentResult PayBarcode(string client_sn, string amount, string dynamic_id, string payway)
        {
            PaymentResult res = Call("upload_authcode", new Dictionary<string, string> { { "third_order_id", client_sn }, { "amount", amount }, { "auth_code", dynamic_id }, { "pay_way", payway } });
            res.ClientSNCheck = client_sn;
            return res;
        }

        /// <summary>
        /// 主扫: 下单取二维码(QrCode)
        /// </summary>
        public static PaymentResult PayQrcode(string client_sn, string amount, string payway)
        {
            PaymentResult res = Call("get_tdcode", new Dictionary<string, string> { { "third_order_id", client_sn }, { "amount", amount }, { "pay_way", payway }, { "jspay_flag", "0" } });
            res.ClientSNCheck = client_sn;
            return res;
        }

        public static PaymentResult PayQuery(string client_sn)
        {
            return Call("query_status", new Dictionary<string, string> { { "third_order_id", client_sn } });
        }

        /// <summary>
        /// 全额退款: 先查原交易金额; 返回的 OrderNo 为商户退款单号, PaymentNo 为乐刷退款单号(RefundQuery 用)
        /// </summary>
        public static PaymentResult Refund(string client_sn, string sn)
        {
            PaymentResult order = PayQuery(client_sn);
            if (!order.Success)
            {
                return order;
            }
            string refundNo = client_sn + "R" + DateTime.Now.ToString("HHmmss");
            XmlElement xml;
            PaymentResult res = Call("unified_refund", new Dictionary<string, string> { { "third_order_id", client_sn }, { "leshua_order_id", sn }, { "merchant_refund_id", refundNo }, { "refund_amount", order.Amount } }, out xml);
            res.OrderNo = refundNo;
            res.RefundOrderNo = refundNo;
            res.PaymentNo = Field(xml, "leshua_refund_id");
            res.Amount = Field(xml, "refund_amount");
            return res;
        }

        public static PaymentResult RefundQuery(string client_sn, string sn)
        {
            return Call("unified_query_refund", new Dictionary<string, string> { { "merchant_refund_id", client_sn }, { "leshua_refund_id", sn } });
        }

        public static PaymentResult CloseOrder(string client_sn)
        {
            return Call("close_order", new Dictionary<string, string> { { "third_order_id", client_sn } });
        }
    }
}
