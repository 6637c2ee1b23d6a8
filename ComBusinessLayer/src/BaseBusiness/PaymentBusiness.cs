/*
 * Sends face-to-face payment requests (barcode pay, QR order creation, query, refund, refund
 * query, cancel) to a payment platform helper chosen by the static CommBusiness.PaymentPlat, and
 * returns one shared PaymentResult shape whatever the platform. CheckPayWay sorts a scanned code
 * into "03" or "04" by its first two digits. ConvertPayWay turns that value into the platform's
 * own code, and Precreate does this before forwarding. A platform with no matching case, or an
 * operation a platform lacks, gets a failed PaymentResult with a message rather than an exception.
 * PlayVoice plays a status sound from the Sound folder on a background thread, subject to the
 * AliPayPlayVoice setting.
 */
using ComBusinessLayer.IBaseBusiness;
using Newtonsoft.Json.Linq;
using System;
using Models.DBModels;

namespace ComBusinessLayer.BaseBusiness
{
    /// <summary>
    /// 刷新卡号接口返回
    /// </summary>
    public class PaymentResult
    {
        /// <summary>
        /// 1、银联扫码“刷卡成功”；0、“刷卡失败”
        /// </summary>
        public bool Success;
        public string PaymentNo;
        public string OrderNo;
        public string Message;
        public string Status;
        public string OrderStatus;

        /// <summary>
        /// 乐刷支付方式，1：主扫，2：被扫，3，刷卡，4：无感支付
        /// </summary>
        public int LeShuaOrderStatus;
        /// <summary>
        /// 扫码，返回二维码,被动扫描，不返回
        /// </summary>
        public string QrCode;

        /// <summary>
        /// 支付方式：04 ：支付宝  03 ：微信
        /// </summary>
        public string PayWay;

        public string ClientSN;
        /// <summary>
        /// 整个请求交易状态，0：成功，1：失败
        /// </summary>
        public string ResultCode;
        /// <summary>
        /// 错误码，如：BQ10000020
        /// </summary>
        public string ErrorCode;

        /// <summary>
        ///退款 回传发起退款 返回的金额
        /// </summary>
        public string Amount;

        //退款时传入原交易的退款订单号
        public string RefundOrderNo;

        /// <summary>
        /// 是否是异常请求
        /// </summary>
        public bool IsException;
        /// <summary>
        /// 是否是网络异常
        /// </summary>
        public bool IsWebException;

        /// <summary>
        /// Starts as an empty string, while the other string fields start as null until a platform
        /// helper fills them.
        /// </summary>
        public string ClientSNCheck = "";
    }

    /// <summary>
    /// Holds no fields of its own, and each routing method reads CommBusiness.PaymentPlat at call
    /// time, so changing that setting redirects later calls at once.
    /// </summary>
    public class PaymentBusiness : IPaymentBusiness
    {
        #region  ICheckCard 成员
        /// <summary>
        /// 1、银联扫码
        /// 通过支付条码  判断支付类型，返回 付款方式：04 ：支付宝  03 ：微信
        /// </summary>
        /// <param name="PayNum"></param>
        /// <returns></returns>
        public string CheckPayWay(string PayNum)
        {
            string PayWay = "";
            // A code shorter than two characters skips the switch and returns "". A null PayNum
            // throws NullReferenceException when Length is read.
            if (PayNum.Length >= 2)
            {
                string Chker = PayNum.Substring(0, 2);
                // Only the first two characters decide the result. For example, "134…" gives
                // prefix "13" and "03", "28…" gives "04", and "51…" matches no case and stays "".
                switch (Chker)
                {
                    //银联
                    case "10":
                    case "11":
                    case "12":
                    case "13":
                    case "14":
                    case "15":
                    case "62":
                        PayWay = "03";
                        break;
                    // 支付宝
                    case "18":
                    case "25":
                    case "26":
                    case "27":
                    case "28":
                    case "29":
                    case "30":

                        PayWay = "04";
                        break;
                }
            }
            // An empty result means the prefix was not recognised. ConvertPayWay then also yields
            // "" on LeShua and ShouQianBa, because neither branch matches it.
            return PayWay;
        }

        /// <summary>
        /// 获取支付平台
        /// </summary>
        /// <returns></returns>
        public EnumPaymentPlatForm GetEnumPaymentPlatForm()
        {
            // Returns the current static setting, the same value the switch statements below
            // branch on.
            return CommBusiness.PaymentPlat;
        }

        /// <summary>
        /// 转换支付码
        /// </summary>
        /// <param name="payway"></param>
        /// <returns></returns>
        public string ConvertPayWay(string payway)
        {
            string WXPST = "";
            // For example, on LeShua "04" becomes "ZFBZF" and "03" becomes "WXZF". On ShouQianBa
            // "04" becomes "1" and "03" becomes "3". Any other input on these two platforms gives
            // "".
            switch (CommBusiness.PaymentPlat)
            {
                //乐刷
                case EnumPaymentPlatForm.LeShua:
                    if (payway == "04")
                    {
                        WXPST = "ZFBZF";
                    }
                    else if (payway == "03")
                    {
                        WXPST = "WXZF";
                    }
                    break;
                //双乾吧
                case EnumPaymentPlatForm.ShouQianBa:
                    if (payway == "04")
                    {
                        WXPST = "1";
                    }
                    else if (payway == "03")
                    {
                        WXPST = "3";
                    }
                    break;
                default:
                    // Platforms without their own mapping, MLYPay included, get the input back
                    // unchanged.
                    WXPST = payway;
                    break;
            }
            return WXPST;
        }
        #endregion

        /// <summary>
        /// 911 微信直接通过标准版接口支付
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="dynamic_id"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        public PaymentResult WXDerectPay(string client_sn, string total_amount, string dynamic_id, string subject)
        {
            // This path does not depend on PaymentPlat. It logs, then calls WXPayBusiness.CodePay
            // with an empty second argument, and subject is not forwarded.
            SeviceLayer.Log4NetService.NotesToFile("开始通过刷脸付款码 微信付款");
            return WXPayBusiness.CodePay(client_sn, "", total_amount, dynamic_id);
        }

        /// <summary>
        /// 云闪付-性能板-被扫
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="dynamic_id"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        public PaymentResult VHKPay(int CheckType, string client_sn, string total_amount, string dynamic_id, string subject, string payway)
        {
            // CheckType, subject and payway are not used. The device number comes from
            // systemParam.CloudPayDevNo, and the last two arguments are fixed.
            return CloudQuickPayBusiness.SYLARIOCloudPay(CommBusiness.systemParam.CloudPayDevNo, client_sn, total_amount, dynamic_id, "", 1);
        }

        /// <summary>
        /// 当面付Q：云闪付查询
        /// </summary>
        /// <param name="CheckType"></param>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public PaymentResult VHKQuery(int CheckType, string sn, string client_sn)
        {
            // CheckType and sn are not used; the query is keyed on client_sn together with the
            // configured device number.
            return CloudQuickPayBusiness.SYLARIOCloudPayQuery(CommBusiness.systemParam.CloudPayDevNo, client_sn);
        }


        /// <summary>
        /// 当面付撤销：云闪付撤销
        /// </summary>
        /// <param name="CheckType"></param>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public PaymentResult VHKCancel(int CheckType, string sn, string client_sn)
        {
            // Unlike pay and query, cancel passes sn and client_sn and no device number.
            return CloudQuickPayBusiness.SYLARIOCloudPayCancel(sn, client_sn);
        }

        /// <summary>
        /// 当面付B：聚合全平台支付
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="dynamic_id"></param>
        /// <param name="subject"></param>
        /// <returns></returns>
        public PaymentResult Pay(string client_sn, string total_amount, string dynamic_id, string subject, string payway, System.Collections.ObjectModel.ObservableCollection<t_sale_detail_Model> detailList = null)
        {
            // payway reaches the helpers unconverted here, unlike in Precreate. MLYPay gets
            // detailList, which defaults to null, and does not receive payway or subject.
            switch (CommBusiness.PaymentPlat)
            {
                //乐刷
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.PayBarcode(client_sn, total_amount, dynamic_id, payway);
                //双乾吧-通联
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Pay(client_sn, total_amount, dynamic_id, subject, payway);
                case EnumPaymentPlatForm.MLYPay:
                    return MLYPayBusiness.Pay(client_sn, total_amount, dynamic_id, detailList);
                //默认
                default:
                    return new PaymentResult() { Success = false, Message = Constants.PayFlatError };
            }
        }


        /// <summary>
        /// 当面付Q：当面付查询
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public PaymentResult Query(string sn, string client_sn)
        {
            switch (CommBusiness.PaymentPlat)
            {
                //乐刷
                case EnumPaymentPlatForm.LeShua:
                    // LeShua looks the payment up by client_sn alone, while the other platforms
                    // also receive sn.
                    return LeshuaBusiness.PayQuery(client_sn);
                //双乾吧
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Query(sn, client_sn);
                //慕联云
                case EnumPaymentPlatForm.MLYPay:
                    return MLYPayBusiness.Query(sn, client_sn);
                //默认
                default:
                    return new PaymentResult() { Success = false, Message = Constants.PayFlatError };
            }
        }


        /// <summary>
        /// 当面付F：当面付扫码下单
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="subject"></param>
        /// <param name="payway"></param>
        /// <returns></returns>
        public PaymentResult Precreate(string client_sn, string total_amount, string subject, string payway)
        {
            //根据缩2`位 转换支付码==》平台码
            payway = ConvertPayWay(payway);
            // By this point payway already holds the platform code from ConvertPayWay, so "04"
            // reaches LeShua as "ZFBZF" and ShouQianBa as "1".
            switch (CommBusiness.PaymentPlat)
            {
                //乐刷
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.PayQrcode(client_sn, total_amount, payway);
                //双乾吧
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Precreate(client_sn, total_amount, subject, payway);
                case EnumPaymentPlatForm.MLYPay:
                    // MLYPay has no QR order creation here, so the caller gets a failure with a
                    // fixed message.
                    return new PaymentResult() { Success = false, Message = "平台未开放此接口" };
                //默认
                default:
                    return new PaymentResult() { Success = false, Message = Constants.PayFlatError };
            }
        }

        /// <summary>
        /// 当面付F：当面付扫码下单 根据微信或者支付宝二维码
        /// </summary>
        /// <param name="client_sn"></param>
        /// <param name="total_amount"></param>
        /// <param name="subject"></param>
        /// <param name="PayCode"></param>
        /// <returns></returns>
        public PaymentResult PrecreateByCode(string client_sn, string total_amount, string subject, string PayCode)
        {
            //按二维码支付
            return Precreate(client_sn, total_amount, subject, PayCode);
        }

        /// <summary>
        /// 3、退款
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <param name="refund_amount"></param>
        /// <returns></returns>
        public PaymentResult Refund(string sn, string client_sn, string refund_amount, string paycode)
        {
            // LeShua receives (client_sn, sn), in the reverse order of the parameters, and
            // refund_amount is not passed to it.
            switch (CommBusiness.PaymentPlat)
            {
                //乐刷
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.Refund(client_sn, sn);
                //双乾吧
                case EnumPaymentPlatForm.ShouQianBa:
                    // The ShouQianBa refund number is built from the local time to the second, so
                    // a refund made at 14:05:09 ends in "140509". The variable name says amount,
                    // but it holds this number.
                    string newrefund_amount = DateTime.Now.ToString("yyyyMMddHHmmss");
                    return ShowQianBaBusiness.Refund(sn, newrefund_amount, refund_amount);
                case EnumPaymentPlatForm.MLYPay:
                    // Only "03" maps to 3. Every other paycode, "04" and "" included, maps to 1.
                    int paytype = paycode == "03" ? 3 : 1;
                    return MLYPayBusiness.Refund(sn, refund_amount, paytype);
                //默认
                default:
                    return new PaymentResult() { Success = false, Message = Constants.PayFlatError };
            }
        }

        /// <summary>
        /// 无接口：通联平台无接口，默认先通过订单查询，查询是否有退款订单结果
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public PaymentResult RefundQuery(string sn, string client_sn)
        {
            // Only LeShua has a refund query, keyed on (client_sn, sn). The other platforms return
            // a failure.
            switch (CommBusiness.PaymentPlat)
            {
                //乐刷
                case EnumPaymentPlatForm.LeShua:
                    return LeshuaBusiness.RefundQuery(client_sn, sn);
                case EnumPaymentPlatForm.ShouQianBa:
                    return new PaymentResult() { Success = false, Message = "平台未开放此接口" };
                case EnumPaymentPlatForm.MLYPay:
                    return new PaymentResult() { Success = false, Message = "平台未开放此接口" };
                //默认
                default:
                    return new PaymentResult() { Success = false, Message = Constants.PayFlatError };
            }
        }

        /// <summary>
        /// 当面付：支付取消
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="client_sn"></param>
        /// <returns></returns>
        public PaymentResult Cancel(string sn, string client_sn)
        {
            switch (CommBusiness.PaymentPlat)
            {
                //乐刷
                case EnumPaymentPlatForm.LeShua:
                    // LeShua cancels by closing the order with client_sn only.
                    return LeshuaBusiness.CloseOrder(client_sn);
                case EnumPaymentPlatForm.ShouQianBa:
                    return ShowQianBaBusiness.Cancel(sn, client_sn);
                case EnumPaymentPlatForm.MLYPay:
                    // MLYPay reports a failed cancel with an empty message, so callers showing
                    // Message display nothing.
                    return new PaymentResult() { Success = false, Message = "" };
                //默认
                default:
                    return new PaymentResult() { Success = false, Message = Constants.PayFlatError };
            }
        }

    }


    /// <summary>
    /// Static helper with no state; each call builds its own path and player.
    /// </summary>
    public static class PlayVoice
    {
        /// <summary>
        /// Several names share a value: 支付成功, SUCC and Success all equal 2 and take the PayOK
        /// branch below, and FAIL equals 8.
        /// </summary>
        public enum WeiZhiFuBillStatus : int
        {
            //可以`刷卡了
            PayOK = 2,
            // "请出示付款二维码"
            PayFail = 8,
            //"退款成功"
            RefundOK = 11,
            // "退款失败"
            RefundFail = 12,
            //您有新订单
            NewOrder = 13,
            /// <summary>
            /// These aliases add no new values, so a switch over the five base names covers every
            /// member.
            /// </summary>
            支付成功 = PayOK,
            SUCC = PayOK,
            Success = PayOK,
            支付失败 = PayFail,
            FAIL = PayFail,
            PCReturnBillOk = RefundOK,
            PCReturnBillFail = RefundFail

        }

        /// <summary>
        /// 播放指定wav文件
        /// </summary>
        /// <param name="PlayWavFlag"></param>
        /// <returns></returns>
        public static void PlayWavFile(WeiZhiFuBillStatus PlayWavFlag)
        {
            //根据设置变量，播放声音
            if (CommBusiness.systemParam.AliPayPlayVoice != "1")
            {
                // When the setting is anything other than "1", including null or "", the four pay
                // and refund sounds return without playing. NewOrder falls through to default and
                // still plays.
                switch (PlayWavFlag)
                {
                    //可以`刷卡了
                    case WeiZhiFuBillStatus.PayOK:
                    // "请出示付款二维码"
                    case WeiZhiFuBillStatus.PayFail:
                    //退款成功
                    case WeiZhiFuBillStatus.RefundOK:
                    // "退款失败"
                    case WeiZhiFuBillStatus.RefundFail:
                        return;
                    default:
                        break;
                }

            }

            // The catch covers building the path and starting the thread. The playback itself runs
            // later on the new thread, outside this try.
            try
            {
                string FileName = "";
                // A value outside the five cases leaves FileName empty. The path then names the
                // Sound folder itself, File.Exists returns false for a directory, and nothing
                // plays.
                switch (PlayWavFlag)
                {
                    //可以`刷卡了 结算成功
                    case WeiZhiFuBillStatus.PayOK:
                        FileName = "pay_success.wav";
                        break;
                    // "请出示付款二维码 结算失败"
                    case WeiZhiFuBillStatus.PayFail:
                        FileName = "pay_faild.wav";
                        break;
                    //"退款成功"
                    case WeiZhiFuBillStatus.RefundOK:
                        FileName = "refund_success.wav";
                        break;
                    // "退款失败"
                    case WeiZhiFuBillStatus.RefundFail:
                        FileName = "refund_faild.wav";
                        break;
                    //您有新订单
                    case WeiZhiFuBillStatus.NewOrder:
                        FileName = "neworder.wav";
                        break;

                }

                string PlayVoiceName = "";

                // The path is relative to the application base directory and uses a Windows
                // backslash, for example BaseDirectory + "Sound\\pay_success.wav".
                PlayVoiceName = AppDomain.CurrentDomain.BaseDirectory + "Sound\\" + FileName;


                //播放

                if (System.IO.File.Exists(PlayVoiceName))
                {
                    System.Threading.Thread myThread = null;
                    // The player is created and started inside the thread, so the calling thread
                    // only starts the thread and returns at once.
                    System.Threading.ThreadStart myThreadDelegate = () =>
                    {
                        System.Media.SoundPlayer player = new System.Media.SoundPlayer(PlayVoiceName);
                        player.Play();
                    };

                    myThread = new System.Threading.Thread(myThreadDelegate);
                    // As a background thread it does not keep the process alive if the application
                    // exits during playback.
                    myThread.IsBackground = true;
                    myThread.Start();
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The caller gets no signal, since the
                // method returns void.
                SeviceLayer.Log4NetService.NotesToFile("PlayWavFile异常：" + ex.Message);
            }
        }




    }


}
