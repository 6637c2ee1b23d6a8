/*
 * Sends scan-code payment, status query and reversal requests to a remote payment gateway over
 * HTTP and turns each answer into a PaymentResult. Each public method builds a small JSON body,
 * AES-encrypts it with Encrypt and signs the ciphertext with Sign. It then posts an envelope
 * holding a device id plus the Base64 content and signature. A reply must carry code 0, pass
 * VerifySign and then go through Decrypt; the status field of the decrypted JSON decides the
 * outcome. The pay method keeps its generated trade id in the static sCloudPayBillNo, which is
 * shared by every caller of the class.
 */
using ComBusinessLayer.IBaseBusiness;
using Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;




namespace ComBusinessLayer.BaseBusiness
{
    public class CloudQuickPayBusiness : ICloudQuickPayBusiness
    {
        /// <summary>
        /// The base address comes from the CloudQuickPayURI app setting, or the built-in host when
        /// that key is absent; each method appends its endpoint path to it.
        /// </summary>
        public  static string CloudQuickPayURI = System.Configuration.ConfigurationManager.AppSettings["CloudQuickPayURI"] ?? "https://api.plutuspay.com";//云闪付URI
        public static string WeiChat = "WXZF";
        public static string Alipay = "ZFBZF";
        private static string TerminalSN = null;
        private static string TerminalKey = null;
        /// <summary>
        /// Holds the trade id built by the latest SYLARIOCloudPay call. Being static, it is shared
        /// across all callers and threads.
        /// </summary>
        private static string sCloudPayBillNo = "";
        /// <summary>
        /// Copies the entries into a new dictionary, ordered by ascending key using the default
        /// string comparer.
        /// </summary>
        private static Dictionary<string, string> SortDic(Dictionary<string, string> dic)
        {
            return dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, o => o.Value);
        }

        /// <summary>
        /// Serializes the JSON with Json.NET's default indented formatting, UTF-8 encodes it and
        /// AES-encrypts it with the key, IV, cipher mode and padding from CloudPayConfig. On any
        /// exception it logs the message and returns null instead of throwing.
        /// </summary>
        private static byte[] Encrypt(JObject obj)
        {
            try
            {
                string objstr = obj.ToString();
                byte[] data = Encoding.UTF8.GetBytes(objstr);
                return CloudSecurity.AesEncrypt(data, CloudPayConfig.SecretKey,
                    CloudPayConfig.IV, CloudPayConfig.Cipher, CloudPayConfig.Padding);
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("加密异常：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The inverse of Encrypt, using the same settings, but it lets exceptions propagate to the
        /// caller.
        /// </summary>
        private static byte[] Decrypt(byte[] data)
        {

            return CloudSecurity.AesDecrypt(data, CloudPayConfig.SecretKey,
                    CloudPayConfig.IV, CloudPayConfig.Cipher, CloudPayConfig.Padding);
        }

        /// <summary>
        /// The RSA signature covers the encrypted bytes, not the plain JSON, and uses the local
        /// private key with SHA-256.
        /// </summary>
        private static byte[] Sign(byte[] data)
        {
            return CloudSecurity.RSA.SignData(data, CloudPayConfig.PrivateKey, "SHA256");
        }

        /// <summary>
        /// Checks the gateway's signature over the received ciphertext against the gateway public
        /// key. Every caller runs this before decrypting, so the shown code never decrypts a body
        /// that failed verification.
        /// </summary>
        private static bool VerifySign(byte[] data, byte[] signature)
        {
            return CloudSecurity.RSA.VerifySign(data, signature,
                    CloudPayConfig.PlutuspayPublicKey, "SHA256");
        }
        /// <summary>
        /// Charges the customer code passed as sScanPayCode, which is sent as authCode, with the
        /// amount passed through as a string. Success is true for both status 1 and status 0
        /// (unknown), so callers must check Message or run a query to tell them apart. Status 2, or
        /// any failure before a reply arrives, gives Success false.
        /// </summary>
        public static PaymentResult SYLARIOCloudPay(string sTeminalNo, string sbillno, string mtotal, string sScanPayCode, string sPayMemo, int payTypeID)
        {
            PaymentResult pay = new PaymentResult();
            pay.Success = false;
            pay.Message = "";
            string sReturn = null;
            try

            {
                // The payTypeID argument is replaced with 1026 before use, so the caller's value
                // is never sent.
                payTypeID = 1026;
                // The trade id is the bill number, the letter A, then the time of day as hours,
                // minutes and seconds. For example, bill "B100" at 14:05:09 gives "B100A140509".
                // Two calls for the same bill within one second produce the same id.
                sCloudPayBillNo = sbillno + 'A' + DateTime.Now.TimeOfDay.ToString("hhmmss");
                JObject jObject = new JObject();

                jObject.Add("sn", sTeminalNo);
                jObject.Add("outTradeId", sCloudPayBillNo);
                jObject.Add("tradeAmount", mtotal);
                jObject.Add("authCode", sScanPayCode);
                jObject.Add("payTypeId", payTypeID);
                jObject.Add("remark", sPayMemo);

                JObject obj = jObject;
                byte[] dataEncryptStr = Encrypt(obj);//AES加密
                byte[] signature = Sign(dataEncryptStr);
                // The same JObject is emptied and reused as the outer envelope. By this point the
                // plain fields survive only in the encrypted copy.
                obj.RemoveAll();//重置参数
                obj.Add("devId", "YOUR_DEV_ID");
                obj.Add("content", Convert.ToBase64String(dataEncryptStr));
                obj.Add("signature", Convert.ToBase64String(signature));
                sReturn = HttpUtils.HttpPostRaw(CloudQuickPayURI + "/open/v2/pay", obj.ToString());
                if (sReturn == null)
                {
                    pay.Success = false;
                    pay.Message = "网络错误!";
                    return pay;
                }
                obj = JObject.Parse(sReturn);
                // A nonzero outer code means the gateway rejected the request. Its msg is passed
                // back and no verification or decryption is attempted.
                if (obj.Value<int>("code") != 0)
                {
                    pay.Success = false;
                    pay.Message = obj.Value<string>("msg");
                    return pay;
                }
                else
                {
                    string content = obj.Value<string>("content");

                    dataEncryptStr = Convert.FromBase64String(content);
                    string cloudResultSign = obj.Value<string>("signature");
                    signature = Convert.FromBase64String(cloudResultSign);

                    bool b = VerifySign(dataEncryptStr, signature);
                    if (!b)
                    {
                        pay.Success = false;
                        pay.Message = "验签失败";
                        return pay;
                    }

                    dataEncryptStr = Decrypt(dataEncryptStr);//AES解密
                    content = Encoding.UTF8.GetString(dataEncryptStr);
                    int status = 0;
                    obj = JObject.Parse(content);
                    status = obj.Value<int>("status");//0未知 1成功 2失败

                    // Any status value other than 0, 1 or 2 leaves Success false and Message
                    // empty, while PaymentNo is still set below.
                    switch (status)
                    {
                        case 0:
                            pay.Success = true;
                            pay.Message = "交易状态未知";
                            break;
                        case 1:
                            pay.Success = true;
                            pay.Message = "支付成功";
                            // PaymentNo set here is overwritten with the generated trade id once
                            // the method falls through to its end.
                            pay.OrderNo = sbillno;
                            pay.PaymentNo = sbillno;
                            break;
                        case 2:
                            pay.Success = false;
                            pay.Message = "支付失败";
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
               // An exception thrown before any reply arrives leaves Success false, with the
               // exception text as the message.
               Log4NetService.NotesToFile("云闪付出现异常：" + ex.Message);
               // 已有应答时扣款可能已成功, 按状态未知处理, 由调用方查询
               if (sReturn != null)
               {
                   pay.Success = true;
                   pay.Message = "交易状态未知";
               }
               else
                   pay.Message = ex.Message;
            }
            // Reached after the switch and after the catch, but not after the early returns. On
            // those paths PaymentNo holds the generated trade id that a later query or reversal
            // can use.
            pay.PaymentNo = sCloudPayBillNo;
            return pay;
        }

        /// <summary>
        ///查询云闪付支付订单交易结果
        /// </summary>
        /// <param name="sTeminalNo">终端号</param>
        /// <param name="sbillno">客户订单号</param>
        /// <returns></returns>
        public static PaymentResult SYLARIOCloudPayQuery(string sTeminalNo, string sbillno)
        {
            // This method has no try/catch, so errors from JSON parsing, Base64 decoding or
            // decryption propagate to the caller.
            PaymentResult pay = new PaymentResult();
            pay.Success = false;
            pay.Message = "";
            JObject obj = new JObject();
            obj.RemoveAll();//重置参数
            obj.Add("sn", sTeminalNo);
            obj.Add("outTradeId", sbillno);
            byte[] dataEncryptStr = Encrypt(obj);//AES加密
            byte[] signature = Sign(dataEncryptStr);
            obj.RemoveAll();//重置参数
            obj.Add("devId", "YOUR_DEV_ID");
            obj.Add("content", Convert.ToBase64String(dataEncryptStr));
            obj.Add("signature", Convert.ToBase64String(signature));
            string sReturn = HttpUtils.HttpPostRaw(CloudQuickPayURI + "/open/v2/query", obj.ToString());
            if (sReturn == null)
            {
                pay.Success = false;
                pay.Message = "网络错误!";
                return pay;
            }
            obj = JObject.Parse(sReturn);
            if (obj.Value<int>("code") != 0)
            {
                pay.Success = false;
                pay.Message = obj.Value<string>("msg");
                return pay;
            }
            string content = obj.Value<string>("content");

            dataEncryptStr = Convert.FromBase64String(content);
            string cloudResultSign = obj.Value<string>("signature");
            signature = Convert.FromBase64String(cloudResultSign);

            bool b = VerifySign(dataEncryptStr, signature);
            if (!b)
            {
                pay.Success = false;
                pay.Message = "验签失败";
                return pay;
            }

            dataEncryptStr = Decrypt(dataEncryptStr);//AES解密
            content = Encoding.UTF8.GetString(dataEncryptStr);
            int status = 0;
            obj = JObject.Parse(content);
            status = obj.Value<int>("status");//0未知 1成功 2失败

            // Any status other than 1, including 0 (unknown), is reported as failure with
            // LeShuaOrderStatus 0. A pending payment therefore looks the same as a failed one
            // here.
            if (status == 1)
            {
                pay.Success = true;
                pay.LeShuaOrderStatus = 1;
                pay.Message = "支付成功";
            }
            else
            {
                pay.Success = false;
                pay.LeShuaOrderStatus = 0;
                pay.Message = "支付失败";
            }
            return pay;

        }

        /// <summary>
        /// 云闪付订单撤销
        /// </summary>
        /// <param name="sTeminalNo"></param>
        /// <param name="sbillno"></param>
        /// <returns></returns>
        public static PaymentResult SYLARIOCloudPayCancel(string sTeminalNo, string sbillno)
        {
            // Posts the same kind of envelope to the reverse endpoint. Like the query, it has no
            // exception handling of its own.
            PaymentResult pay = new PaymentResult();
            pay.Success = false;
            pay.Message = "";
            // The sTeminalNo argument is replaced by a fixed value, so the caller's terminal
            // number is never sent.
            sTeminalNo = "YOUR_TERMINAL_SN";
            JObject obj = new JObject();
            obj.RemoveAll();//重置参数
            obj.Add("sn", sTeminalNo);
            obj.Add("outTradeId", sbillno);
            byte[] dataEncryptStr = Encrypt(obj);//AES加密
            byte[] signature = Sign(dataEncryptStr);
            obj.RemoveAll();//重置参数
            obj.Add("devId", "YOUR_DEV_ID");
            obj.Add("content", Convert.ToBase64String(dataEncryptStr));
            obj.Add("signature", Convert.ToBase64String(signature));
            string sReturn = HttpUtils.HttpPostRaw(CloudQuickPayURI + "/open/v2/reverse", obj.ToString());
            if (sReturn == null)
            {
                pay.Success = false;
                pay.Message = "网络错误!";
                return pay;
            }
            obj = JObject.Parse(sReturn);
            if (obj.Value<int>("code") != 0)
            {
                pay.Success = false;
                pay.Message = obj.Value<string>("msg");
                return pay;
            }
            string content = obj.Value<string>("content");

            dataEncryptStr = Convert.FromBase64String(content);
            string cloudResultSign = obj.Value<string>("signature");
            signature = Convert.FromBase64String(cloudResultSign);

            bool b = VerifySign(dataEncryptStr, signature);
            if (!b)
            {
                pay.Success = false;
                pay.Message = "验签失败";
                return pay;
            }

            dataEncryptStr = Decrypt(dataEncryptStr);//AES解密
            content = Encoding.UTF8.GetString(dataEncryptStr);
            int status = 0;
            obj = JObject.Parse(content);
            status = obj.Value<int>("status");//0未知 1成功 2失败

            // Status 1 means the reversal succeeded. It is reported with the same message text as
            // a successful payment, and any other status is reported as failure.
            if (status == 1)
            {
                pay.Success = true;
                pay.Message = "支付成功";
            }
            else
            {
                pay.Success = false;
                pay.Message = "支付失败";
            }
            return pay;

        }
    }
}
