/*
 * Drives a scan-to-pay dialog that charges either a sale bill or an arrears balance through the
 * configured online payment platform, then records the result. A constructor fills in the amount
 * and bill number and derives PayCode from the title. When a scanned code is passed in, the
 * constructor starts Pay at once. Pay sends the charge in one of three ways: directly, through a
 * LoadingWait background worker for 收钱吧, or through the 华润通 route; for 华润通 and 乐刷 it then polls
 * order status in worker loops until the order is paid, failed or timed out. A success adds
 * entries to salePaywaylist, may replace Master and closes through BaseOkClose; an unclear outcome
 * leaves QueryBillNo set so Querycommand and the close-time query in Closecommand can check the
 * trade again, count attempts, and finally offer to save the bill as paid.
 */
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Microsoft.Win32.SafeHandles;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BaseBusiness = ComBusinessLayer.BaseBusiness;
namespace TelriVo.ViewModels
{
    /// <summary>
    /// State is shared across the commands. Pay sets QueryBillNo and QueryLeshuaSN, and the query
    /// and close commands read them. The counters queryBySelfTimes and queryPayExitTimes decide
    /// when those commands switch to forced saving or to cancelling, so a change to one command
    /// must keep what the others expect of these fields.
    /// </summary>
    public class OnlinePayViewModels : BaseViewModel
    {

        #region /* ================实体================= */

        /// <summary>
        /// 订单实体
        /// </summary>
        public t_sale_master_Model Master = new t_sale_master_Model();

        /// <summary>
        /// 明细
        /// </summary>
        public ObservableCollection<t_sale_detail_Model> DetailList =
            new ObservableCollection<t_sale_detail_Model>();

        /// <summary>
        /// 收款明细
        /// </summary>
        public ObservableCollection<t_sale_payway_Model> salePaywaylist =
            new ObservableCollection<t_sale_payway_Model>();
        #endregion

        #region /* =============构造函数================ */

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="master">单据头</param>
        /// <param name="detailList">单据明细集合</param>
        /// <param name="topText">支付类型（威富通：微信/支付宝）</param>
        /// <param name="closeAction">关闭窗口操作</param>
        /// <param name="Paycode">扫码条码</param>
        /// <param name="apDueinamt">累计支付</param>
        /// <param name="billno">欠款单号</param>
        public OnlinePayViewModels(t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> detailList,
            ObservableCollection<t_sale_payway_Model> SalePaywaylist, string topText,
            Action closeAction, Action OkcloseAction, Action FocuseAction, string Paycode = null, decimal apDueinamt = 0,
            string billno = "")
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            QueryCommand = new DelegateCommand(Querycommand);
            // ApDueinamt sets the mode for the whole dialog: 0 means paying the bill in master,
            // any other value means collecting that arrears amount against billno. Pay,
            // LoadingPay_BWAsyn_DoWork and the success handling all branch on it again.
            ApDueinamt = apDueinamt;
            if (ApDueinamt == 0)
            {
                Master = master;
                DetailList = detailList;
                BillNo = Master.billno;
                // The shown amount comes from payBusiness.GetDueinamt with the Alipay constant,
                // formatted with two decimals; for example 12.5 is shown as "12.50".
                this.jeTagTextBoxText = payBusiness.GetDueinamt(Master, BaseBusiness.Constants.PAY_ALIPAY).ToString("#0.00");
            }
            else
            {
                // In arrears mode master and detailList are ignored, and the caller's billno is
                // what the logs and the arrears payment calls use.
                BillNo = billno;
                jeTagTextBoxText = ApDueinamt.ToString("#0.00");
            }
            // A null collection keeps the empty list created with the field.
            if (SalePaywaylist != null)
            {
                salePaywaylist = SalePaywaylist;

            }
            TopText = topText;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            _FocuseAction = FocuseAction;
            fkmTextBoxFocus();
            // PayCode is first taken from the title; a scanned Paycode below can overwrite it.
            GetPayCode();
            if (Paycode != null)
            {
                fkmTagTextBoxText = Paycode;
                // CheckPayWay classifies the scanned code. "03" and "04" set PayCode; any other
                // result shows the code error warning and keeps the PayCode taken from the title.
                string code = paymentBusiness.CheckPayWay(Paycode);
                switch (code)
                {
                    case "03":
                        PayCode = "03";
                        break;
                    case "04":
                        PayCode = "04";
                        break;
                    default:
                        CMessageBox.Show(BaseBusiness.Constants.AliPayCodeErrorWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        break;
                }
                // Pay runs for any non-blank classification, not only "03" or "04". A null or
                // blank result stops here after the warning, leaving the dialog open for manual
                // entry.
                if (!string.IsNullOrWhiteSpace(code))
                {
                    Pay();
                }
            }

        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="sTmpAuthCode">支付码</param>
        /// <param name="master">单据头</param>
        /// <param name="detailList">单据明细集合</param>
        /// <param name="topText">支付类型（威富通：微信/支付宝）</param>
        /// <param name="closeAction">关闭窗口操作</param>
        /// <param name="Paycode">扫码条码</param>
        /// <param name="apDueinamt">累计支付</param>
        /// <param name="billno">欠款单号</param>
        public OnlinePayViewModels(string sTmpAuthCode, t_sale_master_Model master,
            ObservableCollection<t_sale_detail_Model> detailList,
            ObservableCollection<t_sale_payway_Model> SalePaywaylist, string topText,
            Action closeAction, Action OkcloseAction, Action FocuseAction, string Paycode = null,
            decimal apDueinamt = 0, string billno = "")
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            QueryCommand = new DelegateCommand(Querycommand);
            // This constructor fills the code box with sTmpAuthCode first; a non-null Paycode
            // later replaces it.
            fkmTagTextBoxText = sTmpAuthCode;
            ApDueinamt = apDueinamt;
            if (ApDueinamt == 0)
            {
                Master = master;
                DetailList = detailList;
                BillNo = Master.billno;
                // Unlike the other constructor, the amount is read straight from Master.Dueinamt
                // rather than recomputed through payBusiness.GetDueinamt.
                this.jeTagTextBoxText = Master.Dueinamt.ToString("#0.00");
            }
            else
            {
                BillNo = billno;
                jeTagTextBoxText = ApDueinamt.ToString("#0.00");
            }
            if (SalePaywaylist != null)
            {
                salePaywaylist = SalePaywaylist;

            }
            TopText = topText;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            _FocuseAction = FocuseAction;
            fkmTextBoxFocus();
            GetPayCode();
            // The ternary logs a null or empty Paycode as it is and writes any other value as
            // asterisks, so the scanned code itself never reaches the log.
            Log4NetService.NotesToFile("Paycode的值为：" + (string.IsNullOrEmpty(Paycode) ? Paycode : "******"));
            if (Paycode != null)
            {
                fkmTagTextBoxText = Paycode;
                string code = paymentBusiness.CheckPayWay(Paycode);
                Log4NetService.NotesToFile("code的值为：" + code);
                switch (code)
                {
                    case "03":
                        PayCode = "03";
                        break;
                    case "04":
                        PayCode = "04";
                        break;
                    default:
                        CMessageBox.Show(BaseBusiness.Constants.AliPayCodeErrorWarning, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                        break;
                }
                // Same rule as the other constructor: any non-blank classification starts Pay,
                // even after the warning.
                if (!string.IsNullOrWhiteSpace(code))
                {
                    Log4NetService.NotesToFile("完成自动支付！");
                    Pay();
                }
            }

        }
        #endregion

        #region /*================属性==================*/
        /// <summary>
        /// 打印订单的参数字符串
        /// </summary>
        public string BillNo = "";
        /// <summary>
        /// Client serial taken from the last PaymentResult.ClientSNCheck. A blank value means no
        /// trade has been created yet, which Closecommand and Querycommand take as nothing to query
        /// or cancel.
        /// </summary>
        private string QueryBillNo = "";//用于查询交易

        /// <summary>
        /// Platform order number from the last Pay result; Closecommand passes it together with
        /// QueryBillNo to paymentBusiness.Cancel.
        /// </summary>
        private string QueryLeshuaSN = "";
        /// <summary>
        /// Set by the query commands from result.OrderNo whenever a 华润通/乐刷 status is nonzero.
        /// </summary>
        public string third_order_id = ""; //用于查询交易

        //手动查询次数
        private int queryBySelfTimes;

        //退出时查询次数
        private int queryPayExitTimes;
        /// <summary>
        /// 标题
        /// </summary>
        private string m_TopText;
        /// <summary>
        /// The title also selects behavior: GetPayCode maps it to PayCode, and the value 云闪付 lets
        /// Pay try the 华润通 route.
        /// </summary>
        public string TopText
        {
            get { return m_TopText; }
            set
            {
                m_TopText = value;
                RaisePropertyChanged("TopText");
            }
        }

        private string m_jeTagTextBoxText;
        /// <summary>
        /// The amount as text, formatted with two decimals by the constructors; no code here parses
        /// it back.
        /// </summary>
        public string jeTagTextBoxText
        {
            get { return m_jeTagTextBoxText; }
            set
            {
                m_jeTagTextBoxText = value;
                RaisePropertyChanged("jeTagTextBoxText");
            }
        }

        private string m_fkmTagTextBoxText;
        /// <summary>
        /// The payment code box. Scanning or a constructor fills it, Pay and
        /// LoadingPay_BWAsyn_DoWork send it to the platform, and Pay clears it after a failed
        /// request.
        /// </summary>
        public string fkmTagTextBoxText
        {
            get { return m_fkmTagTextBoxText; }
            set
            {
                m_fkmTagTextBoxText = value;
                RaisePropertyChanged("fkmTagTextBoxText");
            }
        }
        private Visibility m_IsVisibility;

        /// <summary>
        /// Pay collapses this while a 华润通 or 乐刷 polling dialog runs and sets it back to Visible
        /// afterwards, whether or not the payment was confirmed.
        /// </summary>
        public Visibility IsVisibility
        {
            get { return m_IsVisibility; }
            set
            {
                m_IsVisibility = value;
                RaisePropertyChanged("IsVisibility");
            }
        }

        /// <summary>
        /// Starts collapsed. Pay shows it after any request that reports success and after a web
        /// exception, the two cases in which Pay fills QueryBillNo.
        /// </summary>
        private Visibility m_QueryButtonVisibility = Visibility.Collapsed;

        public Visibility QueryButtonVisibility
        {
            get { return m_QueryButtonVisibility; }
            set
            {
                m_QueryButtonVisibility = value;
                RaisePropertyChanged("QueryButtonVisibility");
            }
        }
        private decimal m_ApDueinamt;
        /// <summary>
        /// 欠款收款
        /// </summary>
        public decimal ApDueinamt
        {
            get { return m_ApDueinamt; }
            set
            {
                m_ApDueinamt = value;
                RaisePropertyChanged("ApDueinamt");
            }
        }

        /// <summary>
        /// Pay sets this to false once a request reports success; this class never sets it back to
        /// true.
        /// </summary>
        private bool m_OKButtonEnabled = true;

        /// <summary>
        /// 确定按钮是否可用
        /// </summary>
        public bool OKButtonEnabled
        {
            get { return m_OKButtonEnabled; }
            set
            {
                m_OKButtonEnabled = value;
                RaisePropertyChanged("OKButtonEnabled");
            }
        }

        /// <summary>
        /// 是否警告提示，支付异常情况下为false，需要客户进行二次查询
        /// </summary>
        private bool bTipInfo = true;
        #endregion
        #region /*===========Commands=============*/
        /// <summary>
        /// 关闭窗口
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 确定窗口
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 查询窗口
        /// </summary>
        public DelegateCommand QueryCommand { get; set; }
        #endregion

        //收钱吧支付返回结果
        private object[] ShouQianBaResults = new object[0];

        //确定按钮状态，如果需要查询交易，禁止打开会员查找
        private bool OKcommandCanpay = true;

        //支付方式
        private string PayCode = string.Empty;

        #region 扫码支付

        #region /*************扫码支付*********/

        /// <summary>
        /// 根据标题获取支付方式
        /// </summary>
        public void GetPayCode()
        {
            // Titles other than the three listed leave PayCode unchanged, initially string.Empty.
            // Both 微信支付 and 云闪付 map to "03".
            switch (TopText)
            {
                case "微信支付":
                case "云闪付":
                    PayCode = "03";
                    break;
                case "支付宝支付":
                    PayCode = "04";
                    break;
            }
        }

        //回车
        public void fkmTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter pays directly and clears OKcommandCanpay, so the next OKcommand call skips Pay
            // once and then resets the flag.
            if (e.Key == Key.Return)
            {
                OKcommandCanpay = false;
                Pay();
            }
        }

        //支付
        public void Pay()
        {
            // A blank code stops before any network call, so no trade is made and QueryBillNo
            // stays as it was.
            if (string.IsNullOrWhiteSpace(fkmTagTextBoxText))
            {
                CMessageBox.Show(Constants.AliPayCodeInputFirst, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            // Exactly one of the routes below assigns result. The code after them reads element 0
            // as the PaymentResult and, on success, element 1 as the payment entries and element 2
            // as the updated master.
            object[] result = new object[0];
            bool isVHKPay = false;
            #region 华润通
            // The 华润通 route is taken only when the title is 云闪付 and the SPID or login account
            // check passes. Otherwise 云闪付 falls through to the platform routes below with PayCode
            // "03".
            if (TopText == "云闪付")
            {
                //测试华润通是否正常运行
                if (CommBusiness.GetSPID() == 59 || CommBusiness.GetSPID() == 3048 || CommBusiness.GetLastLoginAccount() == "00000218")
                {
                    isVHKPay = true;
                    //单据支付
                    if (ApDueinamt == 0)
                    {
                        // The bill is passed as Master.DeepClone(). The dialog's own Master
                        // changes only when result[2] is assigned after a confirmed success.
                        result = payBusiness.VHKOnlinePay(1, PayCode, fkmTagTextBoxText, Master.DeepClone(), 0);
                    }
                    //欠款收款
                    else
                    {
                        result = payBusiness.VHKOnlinePay(1, PayCode, fkmTagTextBoxText, null, ApDueinamt, BillNo);
                    }
                }
            }
            #endregion
            #region 收钱吧、乐刷
            if (!isVHKPay && paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.收钱吧)
            {
                // Reset first so that an earlier attempt's result cannot be reused if this run
                // stores none.
                ShouQianBaResults = new object[0];
                LoadingWait loadWait = new LoadingWait(BaseBusiness.Constants.AliPayingWarning, false, true, 30);
                // OnlinePay runs on the LoadingWait worker in LoadingPay_BWAsyn_DoWork, which
                // writes ShouQianBaResults; this thread reads that field only after ShowDialog
                // returns.
                loadWait.BWAsyn.DoWork += LoadingPay_BWAsyn_DoWork;
                loadWait.RunBWAsyn();
                bool? dialogResult = loadWait.ShowDialog();
                // Only a dialog result of true takes the worker's result; any other outcome is
                // treated as the cashier cancelling the wait.
                if (dialogResult == true && dialogResult != null)
                {
                    result = ShouQianBaResults;
                }
                else
                {
                    string strMessage = "您已手动取消支付等待，请通知用户终止支付";
                    Log4NetService.NotesToFile("取消收钱吧支付等待，" + strMessage);
                    // The made-up failure has IsWebException set. The failure branch below
                    // therefore shows the query button and keeps a fresh client serial in
                    // QueryBillNo, so a later query can still find a trade that completes after
                    // the wait was abandoned.
                    result = new object[]
                       {
                                new PaymentResult
                                {
                                    Success = false, //支付是否成功
                                    Message= strMessage,
                                    IsWebException = true,
                                    ClientSNCheck=BaseBusiness.ShowQianBaBusiness.GetClientSNNew()  //记录客户端流水，作为支付查询依据；以防支付请求超时没有返回支付流水，这里做临时属性，手动查询支付交易的依据
                                }
                       };
                }
            }
            else if (!isVHKPay)
            {
                //单据支付
                if (ApDueinamt == 0)
                {
                    result = payBusiness.OnlinePay(PayCode, fkmTagTextBoxText, Master.DeepClone(), 0, "", DetailList);
                }
                //欠款收款
                else
                {
                    result = payBusiness.OnlinePay(PayCode, fkmTagTextBoxText, null, ApDueinamt, BillNo);
                }
            }
            #endregion

            // From here on the handling depends only on payResult, the array and the configured
            // platform, not on which route sent the request.
            PaymentResult payResult = (PaymentResult)result[0];
            if (payResult.Success)
            {
                OKButtonEnabled = false;
                // Keeping the client serial and the order number here lets Querycommand and
                // Closecommand check or cancel this trade later.
                QueryBillNo = ((PaymentResult)result[0]).ClientSNCheck;
                QueryLeshuaSN = payResult.OrderNo;
                #region 收钱吧、威富通
                // This branch is chosen by the configured platform alone, not by the route used.
                // For 收钱吧 and 威富通 a successful request counts as final: the entries are recorded
                // and the dialog closes without polling.
                if (paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.收钱吧 || paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.威富通)
                {
                    ObservableCollection<t_sale_payway_Model> coll = (ObservableCollection<t_sale_payway_Model>)result[1];
                    foreach (t_sale_payway_Model vGoodsdept in coll)
                    {
                        salePaywaylist.Add(vGoodsdept);
                    }
                    if (ApDueinamt == 0)
                    {
                        // result[2] replaces Master only for bill payments; in arrears mode
                        // element 2 is not read.
                        Master = (t_sale_master_Model)result[2];
                    }

                    //付款成功提示音
                    PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付成功);

                    CMessageBox.ShowOK(BaseBusiness.Constants.PaySuccessfully, TopText);
                    BaseOkClose();
                }
                #endregion
                #region 华润通、乐刷
                else
                {
                    // isVHKQueried keeps the 乐刷 block below from running after the 华润通 block has
                    // already handled the result.
                    bool isVHKQueried = false;
                    #region 华润通公众号
                    if (TopText == "云闪付")
                    {
                        //测试华润通是否正常运行
                        if (CommBusiness.GetSPID() == 59 || CommBusiness.GetSPID() == 3048 || CommBusiness.GetLastLoginAccount() == "00000218")
                        {
                            IsVisibility = Visibility.Collapsed;
                            bool QueryResult = false;
                            // Status 1 from the payment call counts as already paid. Any other
                            // value starts VHKCloudPay_BWAsyn_DoWork, which polls using
                            // payResult.PaymentNo.
                            if (payResult.LeShuaOrderStatus == 1)
                            {
                                QueryResult = true;
                            }
                            else
                            {
                                LoadingWait loadWait = new LoadingWait(Constants.AliPayingWarning, false, true, 0);
                                loadWait.BWAsyn.DoWork += VHKCloudPay_BWAsyn_DoWork;
                                loadWait.RunBWAsyn(payResult.PaymentNo);
                                bool? dialogResult = loadWait.ShowDialog();
                                if (dialogResult == true && dialogResult != null)
                                {
                                    QueryResult = true;
                                }
                            }

                            // If polling did not confirm the payment, nothing is recorded and the
                            // dialog stays open, with QueryBillNo set for a later query.
                            if (QueryResult)
                            {
                                ObservableCollection<t_sale_payway_Model> coll = (ObservableCollection<t_sale_payway_Model>)result[1];
                                foreach (t_sale_payway_Model vGoodsdept in coll)
                                {
                                    salePaywaylist.Add(vGoodsdept);
                                }
                                if (ApDueinamt == 0)
                                {
                                    Master = (t_sale_master_Model)result[2];
                                }

                                //付款成功提示音
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付成功);

                                CMessageBox.ShowOK(BaseBusiness.Constants.PaySuccessfully, TopText);
                                BaseOkClose();
                            }
                            IsVisibility = Visibility.Visible;
                            isVHKQueried = true;
                        }
                    }
                    #endregion

                    #region 乐刷
                    if (!isVHKQueried && paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.乐刷)
                    {
                        IsVisibility = Visibility.Collapsed;
                        bool QueryResult = false;
                        // Status 2 is the same paid state that the query commands check. Any other
                        // value starts Lusha_BWAsyn_DoWork, which polls up to 60 times.
                        if (payResult.LeShuaOrderStatus == 2)
                        {
                            QueryResult = true;
                        }
                        //轮循交易
                        else
                        {
                            LoadingWait loadWait = new LoadingWait(BaseBusiness.Constants.AliPayingWarning, false, true, 60);
                            loadWait.BWAsyn.DoWork += Lusha_BWAsyn_DoWork;
                            loadWait.RunBWAsyn(payResult.PaymentNo);
                            bool? dialogResult = loadWait.ShowDialog();
                            if (dialogResult == true && dialogResult != null)
                            {
                                QueryResult = true;
                            }
                        }
                        if (QueryResult)
                        {
                            // The try covers only recording and notifying. BaseOkClose runs after
                            // it either way, and an exception here is only logged together with
                            // QueryBillNo.
                            try
                            {
                                ObservableCollection<t_sale_payway_Model> coll = (ObservableCollection<t_sale_payway_Model>)result[1];
                                foreach (t_sale_payway_Model vGoodsdept in coll)
                                {
                                    salePaywaylist.Add(vGoodsdept);
                                }
                                if (ApDueinamt == 0)
                                {
                                    Master = (t_sale_master_Model)result[2];
                                }

                                //付款成功提示音
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付成功);

                                CMessageBox.ShowOK(BaseBusiness.Constants.PaySuccessfully, TopText);
                                Log4NetService.NotesToFile(QueryBillNo + " 支付成功");

                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile(QueryBillNo + " 支付成功，返回支付记录时异常：" + ex.ToString());
                            }
                            BaseOkClose();
                        }
                        IsVisibility = Visibility.Visible;

                    }
                    #endregion
                }
                #endregion
                // Reached for every request that reports success, including when polling did not
                // confirm the payment and the dialog stays open.
                QueryButtonVisibility = Visibility.Visible;
            }
            else
            { 
                //付款失败提示音
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付失败);

                #region 如果支付异常，需要进行二次查询支付状态，防止支付过程中因为网络连接导致间断，而使客户支付成功，but收银界面提示支付失败
                // Only this case stores the serial for later queries. A plain failure leaves
                // QueryBillNo as it was, so Querycommand may still report that no order exists.
                if (payResult.IsWebException)
                {
                    QueryButtonVisibility = Visibility.Visible;
                    QueryBillNo = payResult.ClientSNCheck;//将ClientSN用于下一步查询交易
                    QueryLeshuaSN = payResult.OrderNo;
                    CMessageBox.Show("支付异常\r\n请使用[支付查询]手动查询交易");
                    Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 支付失败：支付异常，请使用[支付查询]手动查询交易");
                }
                else
                {
                    CMessageBox.Show(payResult.Message);
                    Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 支付失败：" + payResult.Message);
                }
                #endregion

                // Clearing the code forces a fresh scan before the next attempt, since Pay refuses
                // a blank code.
                fkmTagTextBoxText = "";
                fkmTextBoxFocus();
            }
        }

        private void OKcommand(object obj)
        {
            // A false flag means fkmTextBoxKeyDown has just called Pay. This call skips once, then
            // the flag is reset so later OK presses pay normally.
            if (OKcommandCanpay)
            {
                Pay();
            }
            OKcommandCanpay = true;
        }

        private void Closecommand(object obj)
        {
            string DialogMessage = "您已退出当前支付，请及时通知客户终止支付操作！";
            // Clearing bTipInfo first makes ExitPayQuerycommand return without querying if
            // QueryBillNo is blank.
            bTipInfo = false;
            #region 退出支付时还未生成有效的支付关联订单号，说明交易已经取消
            // With no serial there is no trade, so the window closes at once; the warning appears
            // only if a code had been entered.
            if (string.IsNullOrWhiteSpace(QueryBillNo))
            {
                if (!string.IsNullOrWhiteSpace(fkmTagTextBoxText))
                {
                    CMessageBox.Show(DialogMessage);
                }
                BaseClose();
            }
            #endregion
            else
            {
                #region 关闭支付窗口退出之前，强制查询多次
                // The first close with a trade runs ExitPayQuerycommand, which raises
                // queryPayExitTimes when it finishes a query. A second close then cancels and
                // exits. For example: the first close shows 支付中 and the count becomes 1; the
                // second close calls Cancel and closes the window.
                if (queryPayExitTimes >= 1)
                {
                    #region 强制退出之前，先执行取消交易，若顾客已经支付过，则状态会提示已经付款
                    if (!string.IsNullOrWhiteSpace(QueryBillNo))
                    {
                        // Cancel receives both the platform order number and the client serial
                        // that Pay captured on success or in the web-exception branch.
                        paymentBusiness.Cancel(QueryLeshuaSN,QueryBillNo);//取消交易
                        Log4NetService.NotesToFile(QueryBillNo + "取消支付");
                        Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 已取消在线支付");
                    }
                    #endregion

                    Log4NetService.NotesToFile(DialogMessage);

                    CMessageBox.Show(DialogMessage);
                    BaseClose();
                }
                else
                {
                    ExitPayQuerycommand();
                }
                #endregion
            }
        }

        /// <summary>
        /// Focus handling is left entirely to BaseFocus in BaseViewModel.
        /// </summary>
        private void fkmTextBoxFocus()
        {
            BaseFocus();
        }
        #endregion
        #endregion

        #region 云闪付线上支付BGAsyn
        /// <summary>
        /// 乐刷线上支付查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Lusha_BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the LoadingWait worker thread, with the PaymentNo passed to RunBWAsyn
            // arriving as e.Argument. Each pass checks for cancellation, queries, and sleeps one
            // second unless a final state was reached, so a run that never settles takes 60 sleeps
            // plus query time.
            BackgroundWorker bk = sender as BackgroundWorker;
            int i = 1;//查询次数
            int queryTimes = 60;
            for (i = 1; i <= queryTimes; i++)
            {
                if (bk.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                PaymentResult result = paymentBusiness.Query(null, e.Argument.ToString());
                // A failed query or status 0 counts as still pending and is retried; only status 8
                // or 2 ends the loop early.
                if (result.Success && result.LeShuaOrderStatus != 0)
                {
                    //支付失败
                    if (result.LeShuaOrderStatus == 8)
                    {
                        // e.Cancel marks the run as cancelled and leaves e.Result unset, after the
                        // failure sound, log entry and message.
                        e.Cancel = true;
                        PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付失败);
                        Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 支付失败：" + result.Message);
                        CMessageBox.Show(result.Message);
                        break;
                    }
                    //支付成功
                    if (result.LeShuaOrderStatus == 2)
                    {
                        // Setting e.Result is the only way this loop reports a payment.
                        e.Result = result;
                        break;
                    }
                }
                Thread.Sleep(1000);
            }
            // i passes 60 only when the loop runs out without a break. For example, success on
            // pass 5 leaves i at 5, so no timeout message appears.
            if (i > queryTimes)
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付失败);
                Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 支付失败：支付三分钟，系统自动结束等待\r\n请使用[支付查询]手动查询交易");
                CMessageBox.Show("支付三分钟，系统自动结束等待\r\n请使用[支付查询]手动查询交易", WarningType: 2);
                e.Cancel = true;
            }
        }

        private void VHKCloudPay_BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bk = sender as BackgroundWorker;
            int i = 1;//查询次数
            int queryTimes = 60;
            for (i = 1; i <= queryTimes; i++)
            {
                if (bk.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                // Only status 1 stops this loop early; every other result, whatever its Success
                // value, is retried after one second.
                PaymentResult result = paymentBusiness.VHKQuery(1, null, e.Argument.ToString());
                if (result.LeShuaOrderStatus == 1)
                {
                    e.Result = result;
                    break;
                }
                Thread.Sleep(1000);
            }
            if (i > queryTimes)
            {
                // On timeout the trade is cancelled through VHKCancel before the failure notice,
                // which asks the cashier to pay again rather than to query.
                paymentBusiness.VHKCancel(1, null, e.Argument.ToString());
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付失败);
                Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 支付失败：支付时长超过一分钟，系统自动结束支付，请重新支付");
                CMessageBox.Show("支付时长超过一分钟，系统自动结束支付，请重新支付", WarningType: 2);
                e.Cancel = true;
            }


        }
        #endregion
        #region 收钱吧线上支付

        private void ExitPayQuerycommand()
        {
            // Returns without querying or counting when there is no serial and Closecommand has
            // cleared bTipInfo.
            if (string.IsNullOrWhiteSpace(QueryBillNo) && bTipInfo == false)
            {
                return;
            }
            string strFailReason = "";
            Log4NetService.NotesToFile("本地订单号[" + QueryBillNo + "]取消支付后，进入手动支付查询...");
            Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 取消支付，系统自动查询当前订单交易");

            #region 最后查询次数
            // Asks whether to force-save. Cancel leaves without querying or counting. Yes records
            // one payment entry for the full Master.Dueinamt without asking the platform, then
            // closes. No, or Yes when no payway is found for PayCode, goes on to the normal query.
            if (queryPayExitTimes >= 3)
            {
                CMessageBoxResult result1 = CMessageBox.Show("您已执行多次手动支付查询\r\n是否强制保存单据？", CMessageBoxButton.YesNoCancel);
                if (result1 == CMessageBoxResult.Cancel)
                {
                    return;
                }
                else if (result1 == CMessageBoxResult.Yes)
                {
                    Log4NetService.NotesToFile("[" + QueryBillNo + "]进入强制保存单据...");
                    PaywayinfoModel paywayInfoModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);
                    if (paywayInfoModel != null)
                    {
                        // payamt and Master.payment both use Master.Dueinamt, so the entry covers
                        // the whole amount due; for example 88.00 due adds 88.00 to payment.
                        paywayInfoModel.payamt = Master.Dueinamt;
                        salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, paywayInfoModel, Master.saleid, 0);
                        Master.payment += Master.Dueinamt;
                        BaseOkClose();
                        return;
                    }
                }

            }
            #endregion

            // Query receives only the client serial; the platform order number is not passed.
            PaymentResult result = paymentBusiness.Query(null, QueryBillNo);
            if (result.Success)
            {
                #region 收钱吧、威富通
                if (paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.收钱吧
                    || paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.威富通)
                {
                    // For 收钱吧 and 威富通 only the "PAID" status records a payment. Any other status
                    // is passed over without a message here, yet still counts as one close-time
                    // query.
                    if (result.OrderStatus == "PAID")
                    {
                        PaywayinfoModel paywayInfoModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);
                        if (paywayInfoModel != null)
                        {
                            paywayInfoModel.payamt = Master.Dueinamt;
                            // The order number and client serial from the query are stored on the
                            // entry; the forced-save path does not set them.
                            paywayInfoModel.wxtrade = result.OrderNo;
                            paywayInfoModel.wxclientid = result.ClientSN;
                            salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, paywayInfoModel, Master.saleid, 0);
                            Master.payment += Master.Dueinamt;

                            //付款成功提示音
                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付成功);
                            CMessageBox.ShowOK(BaseBusiness.Constants.PaySuccessfully, TopText);
                            BaseOkClose();
                        }
                    }
                }
                #endregion
                #region 华润通、乐刷
                else
                {
                    // Status 0 means still in progress, 8 failed and 2 paid; any other nonzero
                    // value only updates third_order_id.
                    if (result.LeShuaOrderStatus != 0)
                    {
                        third_order_id = result.OrderNo;
                        if (result.LeShuaOrderStatus == 8)  //支付失败
                        {
                            //付款失败提示音
                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付失败);
                            Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 支付失败：" + result.Message);
                            strFailReason = result.Message;
                            CMessageBox.Show(result.Message);
                            Log4NetService.NotesToFile(strFailReason);
                        }
                        else if (result.LeShuaOrderStatus == 2)   //支付成功
                        {
                            PaywayinfoModel paywayInfoModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);
                            if (paywayInfoModel != null)
                            {
                                paywayInfoModel.payamt = Master.Dueinamt;
                                paywayInfoModel.wxtrade = result.OrderNo;
                                paywayInfoModel.wxclientid = result.ClientSN;
                                salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, paywayInfoModel, Master.saleid, 0);
                                Master.payment += Master.Dueinamt;

                                //付款成功提示音
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付成功);
                                CMessageBox.ShowOK(BaseBusiness.Constants.PaySuccessfully, TopText);
                                BaseOkClose();
                            }
                        }
                    }
                    else
                    {
                        strFailReason = "支付中，请稍后再查询......";
                        CMessageBox.Show(strFailReason);
                        Log4NetService.NotesToFile(strFailReason);
                    }
                }
                #endregion
            }
            else
            {
                strFailReason = result.Message;
                CMessageBox.Show(strFailReason);
                Log4NetService.NotesToFile(strFailReason);
            }


            // Only runs that reach this point are counted; the early returns above leave the
            // counter unchanged.
            queryPayExitTimes++;
        }

        /// <summary>
        /// Manual counterpart of ExitPayQuerycommand, bound to QueryCommand. It uses its own
        /// counter, queryBySelfTimes, and also shows a message for 收钱吧/威富通 states other than PAID.
        /// </summary>
        private void Querycommand(object obj)
        {
            #region 本地订单号为空，则无交易可查询
            if (string.IsNullOrWhiteSpace(QueryBillNo))
            {
                CMessageBox.Show("本地订单号[" + QueryBillNo + "]为空,还未生成支付订单");
                return;
            }
            #endregion
            string strFailReason = "";
            Log4NetService.NotesToFile("本地订单号[" + QueryBillNo + "]进入手动支付查询...");
            // The log numbers queries from 1: the first click logs 第 1 次 while the counter is
            // still 0.
            Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 第 " + (queryBySelfTimes + 1) + " 次手动查询");
            #region 最后查询次数
            // After three counted queries, the fourth click offers the forced save. Clicks 1 to 3
            // run with counts 0, 1 and 2 and raise it to 3. The counter never goes back down, so
            // every later click prompts again.
            if (queryBySelfTimes >= 3)
            {
                CMessageBoxResult result1 = CMessageBox.Show("您已执行多次手动支付查询\r\n是否强制保存单据？\r\n请务必先查看用户手机支付结果！", CMessageBoxButton.YesNoCancel);
                if (result1 == CMessageBoxResult.Cancel)
                {
                    return;
                }
                else if (result1 == CMessageBoxResult.Yes)
                {
                    Log4NetService.NotesToFile("[" + QueryBillNo + "]进入强制保存单据...");
                    Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 手动查询满3次后，收银员选择进入强制保存单据");
                    PaywayinfoModel paywayInfoModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);
                    if (paywayInfoModel != null)
                    {
                        paywayInfoModel.payamt = Master.Dueinamt;
                        salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, paywayInfoModel, Master.saleid, 0);
                        Master.payment += Master.Dueinamt;
                        BaseOkClose();
                        return;
                    }
                }

            }
            #endregion

            PaymentResult result = paymentBusiness.Query(null, QueryBillNo);
            if (result.Success)
            {
                #region 收钱吧、威富通
                if (paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.收钱吧
                    || paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.威富通)
                {
                    if (result.OrderStatus == "PAID")
                    {
                        PaywayinfoModel paywayInfoModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);
                        if (paywayInfoModel != null)
                        {
                            paywayInfoModel.payamt = Master.Dueinamt;
                            paywayInfoModel.wxtrade = result.OrderNo;
                            paywayInfoModel.wxclientid = result.ClientSN;
                            salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, paywayInfoModel, Master.saleid, 0);
                            Master.payment += Master.Dueinamt;

                            //付款成功提示音
                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付成功);
                            CMessageBox.ShowOK(BaseBusiness.Constants.PaySuccessfully, TopText);
                            BaseOkClose();
                        }
                    }
                    else
                    {
                        // A state other than PAID shows the platform message, or a default 支付中
                        // text when that message is blank.
                        strFailReason = result.Message;
                        if (string.IsNullOrWhiteSpace(strFailReason))
                        {
                            strFailReason = "支付中，请稍后再查询......";
                        }
                        CMessageBox.Show(strFailReason);
                    }
                }
                #endregion
                #region 华润通、乐刷
                else
                {
                    if (result.LeShuaOrderStatus != 0)
                    {
                        third_order_id = result.OrderNo;
                        if (result.LeShuaOrderStatus == 8)  //支付失败
                        {
                            //付款失败提示音
                            PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付失败);
                            Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, "单号：" + BillNo + " 手动查询，支付失败：" + result.Message);
                            strFailReason = result.Message;
                            CMessageBox.Show(result.Message);
                            Log4NetService.NotesToFile(strFailReason);
                        }
                        else if (result.LeShuaOrderStatus == 2)   //支付成功
                        {
                            PaywayinfoModel paywayInfoModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);
                            if (paywayInfoModel != null)
                            {
                                paywayInfoModel.payamt = Master.Dueinamt;
                                paywayInfoModel.wxtrade = result.OrderNo;
                                paywayInfoModel.wxclientid = result.ClientSN;
                                salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, paywayInfoModel, Master.saleid, 0);
                                Master.payment += Master.Dueinamt;

                                //付款成功提示音
                                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.支付成功);
                                CMessageBox.ShowOK(BaseBusiness.Constants.PaySuccessfully, TopText);
                                BaseOkClose();
                            }
                        }
                    }
                    else
                    {
                        strFailReason = "支付中，请稍后再查询......";
                        CMessageBox.Show(strFailReason);
                        Log4NetService.NotesToFile(strFailReason);
                    }
                }
                #endregion
            }
            else
            {
                strFailReason = result.Message;
                CMessageBox.Show(strFailReason);
                Log4NetService.NotesToFile(strFailReason);
            }

            // Counted after every query that reaches this point, whether the result was paid,
            // failed or pending.
            queryBySelfTimes++;
        }

        /// <summary>
        /// Runs on the LoadingWait worker thread and only stores the OnlinePay result in
        /// ShouQianBaResults; Pay reads that field after ShowDialog returns.
        /// </summary>
        private void LoadingPay_BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            //单据支付
            if (ApDueinamt == 0)
            {
                // Same arguments as the direct OnlinePay calls in Pay. The 收钱吧 route differs only
                // in running on the worker thread behind the wait dialog.
                ShouQianBaResults = payBusiness.OnlinePay(PayCode, fkmTagTextBoxText, Master.DeepClone(), 0, "", DetailList);
            }
            //欠款收款
            else
            {
                ShouQianBaResults = payBusiness.OnlinePay(PayCode, fkmTagTextBoxText, null, ApDueinamt, BillNo);
            }
        }
        #endregion 
    }
}
