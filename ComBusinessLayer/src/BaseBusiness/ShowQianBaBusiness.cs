using System;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.InterfaceService;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 收钱吧: JSON POST 到 Constants.ShouQianBa_URI/upay/v2/..., 头 Authorization 为 "终端号 MD5(请求体+终端密钥)"。
    /// 终端号、密钥为参数 WOSAITerminalSN、WOSAITerminalKey
    /// </summary>
    public static class ShowQianBaBusiness
    {
        /// <summary>
        /// 客户端流水号: 机器编号+时间
        /// </summary>
        public static string GetClientSNNew()
        {
            return CommBusiness.GetMachNo() + DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// 调用接口; 通讯成功(result_code 200)且业务结果为 okCode 时 Success
        /// </summary>
        private static PaymentResult Call(string path, JObject body, string okCode)
        {
            PaymentResult res = new PaymentResult();
            string terminal_sn = CommBusiness.GetParamValue(0, Constants.WOSAI_TERMINAL_SN);
            string terminal_key = CommBusiness.GetParamValue(0, Constants.WOSAI_TERMINAL_KEY);
            if (string.IsNullOrWhiteSpace(terminal_sn) || string.IsNullOrWhiteSpace(terminal_key))
            {
                res.Message = "终端号或终端密钥无效,请在后台激活支付接口！";
                return res;
            }
            body["terminal_sn"] = terminal_sn;
            string json = body.ToString(Formatting.None);
            string URI = Constants.ShouQianBa_URI + path;
            try
            {
                Log4NetService.NotesToFile("调用收钱吧【URI=" + URI + " " + json + "】");
                string re = HttpUtils.httpPost(URI, json, "application/json", "Authorization", terminal_sn + " " + EncryptionUtils.Md5(json + terminal_key));
                Log4NetService.NotesToFile("调用收钱吧返回：" + re);
                JObject js = JObject.Parse(re);
                res.ResultCode = (string)js["result_code"];
                JObject biz = js["biz_response"] as JObject;
                if (res.ResultCode != "200" || biz == null)
                {
                    res.ErrorCode = (string)js["error_code"];
                    res.Message = (string)js["error_message"];
                    return res;
                }
                JObject d = biz["data"] as JObject ?? new JObject();
                res.Success = okCode.Equals((string)biz["result_code"]);
                res.ErrorCode = (string)biz["error_code"];
                res.Message = res.Success ? Constants.PaySuccessfully : ((string)biz["error_message"] ?? (string)biz["result_code"]);
                res.OrderNo = (string)d["sn"];
                res.PaymentNo = (string)d["trade_no"];
                res.ClientSN = (string)d["client_sn"];
                res.Status = (string)d["status"];
                res.OrderStatus = (string)d["order_status"];
                res.QrCode = (string)d["qr_code"];
                res.Amount = (string)d["refund_amount"];
            }
            catch (WebException ex)
            {
                res.IsWebException = true;
                res.Message = ex.Message;
                Log4NetService.NotesToFile("ShowQianBaBusiness" + path + " WebException " + ex.ToString());
            }
            catch (Exception ex)
            {
                res.IsException = true;
                res.Message = ex.Message;
                Log4NetService.NotesToFile("ShowQianBaBusiness" + path + " " + ex.ToString());
            }
            return res;
        }

        /// <summary>
        /// 付款码支付; 用户未完成付款时不成功, 之后按 ClientSNCheck 查询
        /// </summary>
        public static PaymentResult Pay(string client_sn, string amount, string dynamic_id, string subject, string payway)
        {
            PaymentResult res = Call("/upay/v2/pay", new JObject { ["client_sn"] = client_sn, ["total_amount"] = amount, ["dynamic_id"] = dynamic_id, ["subject"] = subject, ["payway"] = payway, ["operator"] = CommBusiness.GetLoginUserCode() }, "PAY_SUCCESS");
            res.ClientSNCheck = client_sn;
            return res;
        }

        /// <summary>
        /// 查询订单, sn 优先, 没有时按 client_sn; 订单状态见 OrderStatus(CREATED/PAID/REFUNDED/CANCELED...)
        /// </summary>
        public static PaymentResult Query(string sn, string client_sn)
        {
            JObject body = string.IsNullOrWhiteSpace(sn) ? new JObject { ["client_sn"] = client_sn } : new JObject { ["sn"] = sn };
            return Call("/upay/v2/query", body, "SUCCESS");
        }

        /// <summary>
        /// 预下单, 返回二维码(QrCode)
        /// </summary>
        public static PaymentResult Precreate(string client_sn, string amount, string subject, string payway)
        {
            PaymentResult res = Call("/upay/v2/precreate", new JObject { ["client_sn"] = client_sn, ["total_amount"] = amount, ["subject"] = subject, ["payway"] = payway, ["operator"] = CommBusiness.GetLoginUserCode() }, "PRECREATE_SUCCESS");
            res.ClientSNCheck = client_sn;
            return res;
        }

        public static PaymentResult Refund(string sn, string refund_request_no, string refund_amount)
        {
            PaymentResult res = Call("/upay/v2/refund", new JObject { ["sn"] = sn, ["refund_request_no"] = refund_request_no, ["refund_amount"] = refund_amount, ["operator"] = CommBusiness.GetLoginUserCode() }, "REFUND_SUCCESS");
            res.RefundOrderNo = refund_request_no;
            return res;
        }

        public static PaymentResult Cancel(string sn, string client_sn)
        {
            JObject body = string.IsNullOrWhiteSpace(sn) ? new JObject { ["client_sn"] = client_sn } : new JObject { ["sn"] = sn };
            return Call("/upay/v2/cancel", body, "CANCEL_SUCCESS");
        }
    }
}
