/*
 * Runs a QR-code payment dialog for WeChat Pay or Alipay, picked by the title text. The
 * constructor works out the amount due, maps the title to a pay code, asks paymentBusiness to
 * precreate an order and shows its QR code. A 6-second DispatcherTimer then queries that order
 * until it is paid or fails. The precreate response in result, plus PayCode and amt, are shared
 * between the first request and every poll. GetPayCode must run before GetPayImg, because PayCode
 * is sent with the order.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace TelriVo.ViewModels
{
    public class EWMOnlinePayVeiwModel : BaseViewModel
    {
        BitmapImage m_qrcode = new BitmapImage();
        private string m_TopText;
        private decimal m_amt;
        /// <summary>
        /// Set when a nonzero apDueinamt is passed: the order then uses BillNo instead of
        /// Master.billno, and Master stays a fresh default model.
        /// </summary>
        private bool OtherPayModel;

        public string BillNo = "";

        public string TopText
        {
            get { return m_TopText; }
            set
            {
                m_TopText = value;
                RaisePropertyChanged("TopText");
            }
        }
        public BitmapImage qrcode
        {
            get { return m_qrcode; }
            set
            {
                m_qrcode = value;
                RaisePropertyChanged("qrcode");
            }
        }

        public decimal amt
        {
            get { return m_amt; }
            set
            {
                m_amt = value;
                RaisePropertyChanged("amt");
            }
        }

        public DelegateCommand CloseCommand { get; set; }

        public t_sale_master_Model Master = new t_sale_master_Model();
        public ObservableCollection<t_sale_detail_Model> DetailList = new ObservableCollection<t_sale_detail_Model>();
        public ObservableCollection<t_sale_payway_Model> salePaywaylist = new ObservableCollection<t_sale_payway_Model>();

        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// Filled once by the precreate call; every poll tick reuses its OrderNo and PaymentNo, and
        /// on success its OrderNo and ClientSN are written to the payway record.
        /// </summary>
        PaymentResult result = new PaymentResult();
        /// <summary>
        /// Stays empty unless TopText matches one of the two titles in GetPayCode, and the empty
        /// value is then sent to PrecreateByCode.
        /// </summary>
        private string PayCode = string.Empty;

        public EWMOnlinePayVeiwModel(t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> SalePaywaylist, string topText, Action closeAction, Action OkcloseAction,Action ActionGetPayImg, decimal apDueinamt = 0, string billno = "")
        {
            CloseCommand = new DelegateCommand(Closecommand);
            // A zero apDueinamt means sale mode: the amount is derived from the sale master with
            // GetDueinamt instead of being supplied.
            if (apDueinamt == 0)
            {
                Master = master;
                DetailList = detailList;
                amt = payBusiness.GetDueinamt(Master,Constants.PAY_ALIPAY);
            }
            else
            {
                amt = apDueinamt;
                BillNo = billno;
                OtherPayModel = true;
            }
            // The amount goes to displayBusiness as DisplayInfoType.Amount, in both modes.
            displayBusiness.DisplayHandle(amt.ToString(), DisplayInfoType.Amount);

            if (SalePaywaylist != null)
            {
                salePaywaylist = SalePaywaylist;
            }

            TopText = topText;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            _ActionGetPayImg = ActionGetPayImg;

            GetPayCode();

            GetPayImg();
        }

        /// <summary>
        /// Only the exact titles "微信支付" (WeChat Pay) and "支付宝支付" (Alipay) set a code; any other
        /// title leaves the previous value.
        /// </summary>
        public void GetPayCode()
        {
            switch (TopText)
            {
                case "微信支付":
                    PayCode = "03";
                    break;
                case "支付宝支付":
                    PayCode = "04";
                    break;
            }

        }

        /// <summary>
        /// 关闭当前页面
        /// </summary>
        /// <param name="obj"></param>
        void Closecommand(object obj)
        {
            // The timer is stopped first so no further query tick fires once the dialog has
            // closed.
            dispatcherTimer.Stop();
            this.BaseClose();
        }

        private void GetPayImg()
        {
            if (OtherPayModel)
            {
                // The amount is sent in hundredths as a string: 12.34 gives "1234", and
                // Convert.ToInt32 rounds a midpoint to even, so 12.345 gives "1234".
                result = paymentBusiness.PrecreateByCode(this.BillNo, Convert.ToInt32(amt * 100).ToString(), "", PayCode);
            }
            else
            {
                result = paymentBusiness.PrecreateByCode(Master.billno, Convert.ToInt32(amt * 100).ToString(), "", PayCode);
            }

            // Polling starts only after a successful precreate; on failure the message is shown
            // and the dialog closes without a timer.
            if (result.Success)
            {

               payBusiness.CreateQRCode(result.QrCode);

                this.BaseGetPayImg();

                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 6);
                dispatcherTimer.Start();
            }
            else
            {
                CMessageBox.Show(result.Message, 0);
                this.BaseClose();
            }
        }
        /// <summary>
        /// Each tick queries the order and branches on the configured payment platform; any other
        /// platform does nothing, and polling continues until the dialog is closed.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            var queryResult = paymentBusiness.Query(result.OrderNo, result.PaymentNo);

            if (paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.WeiZhiFu)
            {
                // Any successful query whose status is not "CREATED" counts as paid; an
                // unsuccessful query, or a status still "CREATED", leaves the timer running for
                // the next tick.
                if (queryResult.Success && (!queryResult.OrderStatus.Equals("CREATED")))
                {
                    PaywayinfoModel payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);

                    payway.payamt = amt;
                    // Adds the paid amount to the sale master's running payment before the payway
                    // row is recorded.
                    Master.payment += this.amt;
                    payway.wxtrade = result.OrderNo;
                    payway.wxclientid = result.ClientSN;
                    // InsertSalePaywayList returns the list, which replaces the field.
                    salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, payway, Master.saleid, 0);

                    dispatcherTimer.Stop();
                    PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.SUCC);

                    this.BaseOkClose();
                }
            }
            else if (paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.Leshua)
            {
                if (result.Success)
                {
                    // Status 0 takes no action, so the timer polls again in 6 seconds.
                    if (queryResult.LeShuaOrderStatus == 0)
                    {
                    }
                    else if (queryResult.LeShuaOrderStatus == 8)
                    {
                        PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.FAIL);
                        // Uses the sale's bill number when there is one, otherwise BillNo from
                        // other-pay mode, so the log line names the right bill.
                        string billno = (Master != null && !string.IsNullOrWhiteSpace(Master.billno)) ? (Master.billno) : BillNo;
                        Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, billno + "支付失败：" + result.Message);
                        dispatcherTimer.Stop();
                        CMessageBox.Show(Constants.PayFail, TopText);
                        this.BaseClose();
                    }
                    else if (queryResult.LeShuaOrderStatus == 2)
                    {
                        PaywayinfoModel payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>(PayCode);

                        payway.payamt = amt;
                        Master.payment += this.amt;
                        payway.wxtrade = result.OrderNo;
                        payway.wxclientid = result.ClientSN;
                        salePaywaylist = payBusiness.InsertSalePaywayList(salePaywaylist, payway, Master.saleid, 0);

                        dispatcherTimer.Stop();
                        PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.SUCC);

                        this.BaseOkClose();
                    }
                    else
                    {
                        PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.FAIL);
                        string billno = (Master != null && !string.IsNullOrWhiteSpace(Master.billno)) ? (Master.billno) : BillNo;
                        Program.zmmainVeiwModel.AddSysLog(Constants.SysLogTypeOnlinePay, billno + "支付失败：" + result.Message);
                        dispatcherTimer.Stop();
                        CMessageBox.Show(Constants.PayFail, TopText);
                        this.BaseClose();
                    }
                }
            }
        }
    }
}
