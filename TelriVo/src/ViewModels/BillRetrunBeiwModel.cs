/*
 * Looks up sale bills by the number typed into the search box and returns goods on them, either
 * for the whole bill or for selected lines. GetMasterData hands RetrievalTx to a background worker
 * that calls masterDB.GetRefundMasterFromServer. Its completed handler fills BindMaster and makes
 * the first bill CurrentModel, and the CurrentModel setter loads that bill's lines and payments
 * into the bound lists. A whole-bill return refunds through returnBusiness.ReturnMoney, polls the
 * refund status on the Lusha platform, and then records the return with Returninfo. A part return
 * prices the selected lines, takes payment ways from a dialog, charges member cards and saves with
 * SavePartReturnBill. Both paths finish in SaveOK, which prints, opens the cash drawer and closes
 * the window with the OK action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.DBModels;
using System.Collections.ObjectModel;
using Models.Commands;
using SeviceLayer;
using ComBusinessLayer.BaseBusiness;
using System.ComponentModel;
using System.Threading;
using TelriVo.CommControls.CMessageBox;
using TelriVo.CommControls;
using TelriVo.UI;
using ComBusinessLayer;
using Models.PrintModels;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class BillRetrunBeiwModel : BaseViewModel
    {
        #region Bind

        /// <summary>
        /// Bills found by the last lookup. GetMasterData clears it, the completed handler adds the
        /// server's bills, and the up and down keys move CurrentModel by its position in this list.
        /// </summary>
        private ObservableCollection<t_sale_master_Model> m_BindMaster = new ObservableCollection<t_sale_master_Model>();
        public ObservableCollection<t_sale_master_Model> BindMaster
        {
            get { return m_BindMaster; }
            set
            {
                m_BindMaster = value;
                RaisePropertyChanged("BindMaster");
            }
        }

        /// <summary>
        /// Lines of the selected bill, taken from DeepClone of its detailList. The setter replaces
        /// the whole collection and raises the change so the grid rebinds. The whole-bill checks
        /// read rtnqty and qty from it, and the part-return checks read IsSelected and
        /// currentrtnqty.
        /// </summary>
        private ObservableCollection<t_sale_detail_Model> m_BinddetailList = new ObservableCollection<t_sale_detail_Model>();
        public ObservableCollection<t_sale_detail_Model> BinddetailList
        {
            get { return m_BinddetailList; }
            set
            {
                m_BinddetailList = value;
                RaisePropertyChanged("BinddetailList");
            }
        }
        /// <summary>
        /// Payment lines of the selected bill. The whole-bill return searches them for the Alipay
        /// or WeChat payid and passes them to ReturnMoney and Returninfo.
        /// </summary>
        public ObservableCollection<t_sale_payway_Model> m_BindsalePaywaylist = new ObservableCollection<t_sale_payway_Model>();
        public ObservableCollection<t_sale_payway_Model> BindsalePaywaylist
        {
            get { return m_BindsalePaywaylist; }
            set
            {
                m_BindsalePaywaylist = value;
                RaisePropertyChanged("BindsalePaywaylist");
            }
        }
        /// <summary>
        /// 小票号
        /// </summary>
        public string m_RetrievalTx = "";
        /// <summary>
        /// Search text handed to the worker as its argument. After a lookup that finds bills, it is
        /// overwritten with the first bill's billno.
        /// </summary>
        public string RetrievalTx
        {
            get { return m_RetrievalTx; }
            set
            {
                m_RetrievalTx = value;
                RaisePropertyChanged("RetrievalTx");
            }
        }
        public string m_ReturnAmt;
        /// <summary>
        /// Bill amount formatted with "#0.00", so an amt of 12.5 shows as "12.50". The whole-bill
        /// confirmation prompt shows this text.
        /// </summary>
        public string ReturnAmt
        {
            get { return m_ReturnAmt; }
            set
            {
                m_ReturnAmt = value;
                RaisePropertyChanged("ReturnAmt");
            }
        }
        public string m_SelectedBillno;
        /// <summary>
        /// Bill number that is passed to ReturnMoney. The CurrentModel setter and the down-key
        /// handler fill it.
        /// </summary>
        public string SelectedBillno
        {
            get { return m_SelectedBillno; }
            set
            {
                m_SelectedBillno = value;
                RaisePropertyChanged("SelectedBillno");
            }
        }
        /// <summary>
        /// 打开数字键盘
        /// </summary>
        private bool _IsOpenPopup;

        /// <summary>
        /// Both ChooseNumKeyboardCommand and BtCloseCommand flip this value, so each of them can
        /// open or close the keypad.
        /// </summary>
        public bool IsOpenPopup
        {
            get { return _IsOpenPopup; }
            set
            {
                _IsOpenPopup = value;
                RaisePropertyChanged("IsOpenPopup");
            }
        }

        /// <summary>
        /// 文本框聚焦
        /// </summary>
        private bool _TextFocus;

        /// <summary>
        /// Focuscommand sets this to false and then to true, so a change is raised even when the
        /// box already had focus.
        /// </summary>
        public bool TextFocus
        {
            get { return _TextFocus; }
            set
            {
                _TextFocus = value;
                RaisePropertyChanged("TextFocus");
            }
        }
        #endregion Bind
        #region Bind
        private t_sale_master_Model m_ZJMMaster = new t_sale_master_Model();

        /// <summary>
        /// Bill handed in by the constructor. It is passed unchanged to returnBusiness.Returninfo
        /// during a whole-bill return.
        /// </summary>
        public t_sale_master_Model ZJMMaster
        {
            get { return m_ZJMMaster; }
            set
            {
                m_ZJMMaster = value;
                RaisePropertyChanged("ZJMMaster");
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// The constructor wires each command to the private handler with the matching name.
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand TextChangedCommand { get; set; }
        public DelegateCommand SelectedCellsChangedCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand KeyUpCommand { get; set; }
        public DelegateCommand KeyDownCommand { get; set; }
        public DelegateCommand FocusCommand { get; set; }
        public DelegateCommand BillReturnCommand { get; set; }
        public DelegateCommand PartReturnCommand { get; set; }
        public DelegateCommand SearchCommand { get; set; }
        #endregion

        #region 属性
        /// <summary>
        /// The setter refreshes the detail and payment lists before it stores the bill, so they
        /// already match when CurrentModel is raised. A null value leaves both lists as they were,
        /// because the refresh ignores null.
        /// </summary>
        public t_sale_master_Model CurrentModel
        {
            get { return m_CurrentModel; }
            set
            {
                RefreshBymasterModelbillno(value);
                m_CurrentModel = value;
                RaisePropertyChanged("CurrentModel");
            }
        }
        #endregion 属性

        #region 变量
        /// <summary>
        /// Holds the server's last result. CurrentModel gets DeepClone of its first entry, while
        /// BindMaster gets the entries themselves.
        /// </summary>
        private List<t_sale_master_Model> masterList = new List<t_sale_master_Model>();
        /// <summary>
        /// 是否可以输入
        /// </summary>
        public bool TextChangedCanuse = true;
        private t_sale_master_Model m_CurrentModel = new t_sale_master_Model();
        /// <summary>
        /// The only lookup worker. If it is still busy, GetMasterData just clears BindMaster and
        /// starts nothing.
        /// </summary>
        private BackgroundWorker getMasterWorker = null;
        /// <summary>
        /// May be null. When IsUserAuth is set and AuthUser is present, a part return writes that
        /// user onto each returned line. A whole-bill return passes it to Returninfo.
        /// </summary>
        private PermissionResult returnPermission = null;

        /// <summary>
        /// Callback run after a lookup that found at least one bill, once CurrentModel and
        /// RetrievalTx are set.
        /// </summary>
        private Action gotoFirstMaster;
        #endregion

        /// <summary>
        /// Wires the commands, stores the close callbacks and prepares the worker. ZJMMaster is set
        /// before the first lookup starts, and that lookup runs with the initial empty RetrievalTx.
        /// </summary>
        public BillRetrunBeiwModel(Action closeAction, Action OkcloseAction, t_sale_master_Model zjmMaster, Action gotoFirstMasterRow, 
            PermissionResult result)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            TextChangedCommand = new DelegateCommand(TextChangedcommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            KeyUpCommand = new DelegateCommand(KeyUpcommand);
            KeyDownCommand = new DelegateCommand(KeyDowncommand);
            FocusCommand = new DelegateCommand(Focuscommand);
            BillReturnCommand = new DelegateCommand(BillReturncommand);
            PartReturnCommand = new DelegateCommand(PartReturncommand);
            SearchCommand = new DelegateCommand(Searchcommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            this.gotoFirstMaster = gotoFirstMasterRow;
            this.returnPermission = result;

            getMasterWorker = new BackgroundWorker();
            getMasterWorker.WorkerSupportsCancellation = true;
            getMasterWorker.DoWork += getMasterWorker_DoWork;
            getMasterWorker.RunWorkerCompleted += getMasterWorker_RunWorkerCompleted;

            this.ZJMMaster = zjmMaster;
            GetMasterData();
        }

        /// <summary>
        /// Reads e.Result only when the run was not cancelled, because reading it after a
        /// cancellation throws. A null result changes nothing.
        /// </summary>
        void getMasterWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BusunessResult _result = null;
            if (!e.Cancelled)
            {
                _result = (BusunessResult)e.Result;
            }
            if (_result == null) return;
            if (!_result.Success)
            {
                // BindMaster was already emptied in GetMasterData, so a failure leaves all three
                // lists empty and shows the message.
                BinddetailList.Clear();
                BindsalePaywaylist.Clear();
                CMessageBox.Show(_result.Message);
                this.TextChangedCanuse = true;
                return;
            }
            masterList = _result.Data as List<t_sale_master_Model>;
            this.ReturnAmt = string.Empty;
            this.SelectedBillno = string.Empty;
            this.BinddetailList.Clear();
            this.BindsalePaywaylist.Clear();
            // Setting null does not clear the lists, because the refresh skips null. That is why
            // the two Clear calls above come first.
            this.CurrentModel = null;
            if (masterList.Count > 0)
            {
                // The first bill becomes current, which loads its lines and payments. Its billno
                // then replaces the search text.
                this.CurrentModel = masterList[0].DeepClone();
                foreach (t_sale_master_Model model in masterList)
                {
                    BindMaster.Add(model);
                }
                this.RetrievalTx = this.CurrentModel.billno;

                this.TextFocus = true;
                this.gotoFirstMaster();
            }
            else
            {
                BinddetailList.Clear();
                BindsalePaywaylist.Clear();
            }
            this.TextChangedCanuse = true;
        }

        /// <summary>
        /// Runs off the UI thread. It checks for cancellation once, then makes a single server call
        /// with the search text, and the completed handler gets the result.
        /// </summary>
        void getMasterWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            BusunessResult _result = masterDB.GetRefundMasterFromServer(e.Argument.ToString());
            e.Result = _result;
        }

        #region 命令

        #region 焦点聚焦

        private void Focuscommand(object obj)
        {
            TextFocus = false;
            TextFocus = true;
        }

        #endregion

        #region 向上

        /// <summary>
        /// Moves to the previous bill, and stops when the current bill is already at index 0.
        /// </summary>
        private void KeyUpcommand(object obj)
        {
            if (BindMaster == null || BindMaster.Count() == 0)
            {
                return;
            }
            if (this.CurrentModel != null)
            {
                if (BindMaster.IndexOf(CurrentModel) == 0)
                {
                    return;
                }
                this.CurrentModel = BindMaster[BindMaster.IndexOf(CurrentModel) - 1];
            }
        }

        #endregion

        #region 向下

        /// <summary>
        /// Moves to the next bill and stops when the current bill's id equals the last bill's id.
        /// With no current bill it selects the first one.
        /// </summary>
        private void KeyDowncommand(object obj)
        {
            if (BindMaster == null || BindMaster.Count() == 0)
            {
                return;
            }
            if (this.CurrentModel != null)
            {
                if (this.CurrentModel.id == BindMaster.LastOrDefault().id)
                {
                    return;
                }
                this.CurrentModel = BindMaster[BindMaster.IndexOf(CurrentModel) + 1];
            }
            else
            {
                this.CurrentModel = BindMaster.FirstOrDefault();
                if (this.CurrentModel != null)
                {
                    this.SelectedBillno = this.CurrentModel.billno;
                }
            }
        }

        #endregion

        #region 打开数字键盘

        private void chooseNumKeyboardCommand(object obj)
        {
            IsOpenPopup = !IsOpenPopup;
        }
        #endregion

        /// <summary>
        /// Handler with the key-event signature, called directly rather than through a command.
        /// Only the Enter key starts a search.
        /// </summary>
        public void TextKeyDownCommand(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                GetMasterData();
            }
        }
        private void Searchcommand(object obj)
        {
            GetMasterData();
        }
       

        private void TextChangedcommand(object obj)
        {
        }

        /// <summary>
        /// 从后台获取小票数据
        /// </summary>
        public void GetMasterData()
        {
            this.BindMaster.Clear();
            this.TextChangedCanuse = false;
            if (!getMasterWorker.IsBusy)
            {
                getMasterWorker.RunWorkerAsync(this.RetrievalTx);
            }
        }

        /// <summary>
        /// 点击一个小票时
        /// </summary>
        public void RefreshBymasterModelbillno(t_sale_master_Model model)
        {
            if (model != null)
            {
                ReturnAmt = model.amt.ToString("#0.00");
                SelectedBillno = model.billno;
                if (model.detailList != null)
                {
                    List<t_sale_detail_Model> copyDetailList = model.detailList.DeepClone();
                    BinddetailList = copyDetailList.ToObservableCollection();
                }
                else
                {
                    BinddetailList.Clear();
                }
                if (model.paywayList != null)
                {
                    List<t_sale_payway_Model> copyPayWayList = model.paywayList.DeepClone();
                    BindsalePaywaylist = copyPayWayList.ToObservableCollection();
                }
                else
                {
                    BindsalePaywaylist.Clear();
                }
            }
        }
        #region 关闭弹窗
        /// <summary>
        /// Logs the cancel and closes with BaseClose rather than the OK close that SaveOK uses.
        /// </summary>
        private void Closecommand(object obj)
        {
            Log4NetService.NotesToFile("取消按单退货功能");
            BaseClose();
        }
        #endregion
        #region 关闭数字键盘
        private void BtClosecommand(object obj)
        {
            IsOpenPopup = !IsOpenPopup;
        }
        #endregion

        /// <summary>
        /// Polls RefundQuery about once a second, up to 180 times, with the PaymentResult passed as
        /// the worker argument. A successful answer whose status is no longer Paying ends the loop:
        /// PayFail cancels with a message, and any other status becomes e.Result. If the status is
        /// still Paying after all 180 queries, i ends at 181 and the timeout warning is shown. A
        /// break at query 5 leaves i at 5, so the timeout check is skipped.
        /// </summary>
        private void Lusha_BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker b = sender as BackgroundWorker;
            //180秒
            int i = 1;
            int timeOut = 180;
            for (i = 1; i <= timeOut; i++)
            {
                if (b.CancellationPending)  //取消退费
                {
                    e.Cancel = true;
                    break;
                }
                ComBusinessLayer.BaseBusiness.PaymentResult payResult1 = (ComBusinessLayer.BaseBusiness.PaymentResult)e.Argument;
                ComBusinessLayer.BaseBusiness.PaymentResult res = paymentBusiness.RefundQuery(payResult1.PaymentNo, payResult1.OrderNo);
                if (res.Success && res.LeShuaOrderStatus != (int)EnumLeShuaQStatus.Paying)
                {
                    if (res.LeShuaOrderStatus == (int)EnumLeShuaQStatus.PayFail)
                    {
                        e.Cancel = true;
                        CMessageBox.Show(Constants.RefundFail + res.Message);
                        break;
                    }
                    else
                    {
                        e.Result = res;
                        break;
                    }
                }
                Thread.Sleep(1000);
            }
            if (i > timeOut)
            {
                CMessageBox.Show(Constants.AliPayRefundTimeOutWarning);
                e.Cancel = true;
            }
        }
        #region 整单退货
        /// <summary>
        /// Whole-bill return. It checks the bill, asks for confirmation, refunds the payments, then
        /// records the return and finishes through SaveOK.
        /// </summary>
        private void BillReturncommand(object obj)
        {
            if (CurrentModel == null)
            {
                CMessageBox.Show(Constants.SelectRefundBillFirst, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            // Return bills, and bills whose returnbillno is already filled, are both refused with
            // the same message.
            if (CurrentModel.billflag == (int)BillType.退货单)
            {
                CMessageBox.Show(Constants.RefundBillSelectOther, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            if (!string.IsNullOrWhiteSpace(CurrentModel.returnbillno))
            {
                CMessageBox.Show(Constants.RefundBillSelectOther, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            // If every line has rtnqty equal to qty, nothing is left to return. Any line with a
            // nonzero rtnqty means part of the bill was returned already. For example, qty 3 and
            // rtnqty 1 passes the first check but is stopped by the second.
            var returnmodel = BinddetailList.FirstOrDefault(c => c.rtnqty != c.qty);
            if (returnmodel == null)
            {
                CMessageBox.Show(Constants.BillReturnALLWarning);
                return;
            }
            if (BinddetailList.Where(c => c.rtnqty != 0).Count() > 0)
            {
                CMessageBox.Show(Constants.PartRefundDoNotBillRefund, "", CMessageBoxButton.OK, CMessageBoxImage.None);
                return;
            }
            //退款金额
            string Bcanshu = ReturnAmt;
            string billNo = CurrentModel.billno;
            // Only a No answer aborts; any other result goes on to the refund.
            if (CMessageBox.Show("退货金额：￥" + Bcanshu + Environment.NewLine + "\r\n请确认是否整单退货？", "", CMessageBoxButton.YesNO, CMessageBoxImage.None) == CMessageBoxResult.No)
            {
                return;
            }
            // On any platform other than BianMinBack, a bill paid by Alipay or WeChat needs an
            // extra warning dialog naming that payment way. A false result aborts the return.
            if (paymentBusiness.GetEnumPaymentPlatForm() != EnumPaymentPlatForm.BianMinBack)
            {
                t_sale_payway_Model payway = BindsalePaywaylist.FirstOrDefault(c => c.payid == Constants.PAY_ALIPAY || c.payid == Constants.PAY_WECHAT);
                if (payway != null)
                {
                    OnlinePayRefundWarning warning = new OnlinePayRefundWarning(payway.payname);
                    if (warning.ShowDialog() == false)
                    {
                        return;
                    }
                }
            }
            //进行退款
            Log4NetService.NotesToFile(billNo + " 整单退货 开始");
            // ReturnMoney answers with an array: [0] is success, [1] is the message, [2] is the
            // PaymentResult, [3] says whether to poll, and [4] is the payment number. A failure
            // stops here, except on the Lusha platform, where control goes on to the polling
            // check.
            object[] result = returnBusiness.ReturnMoney(BindsalePaywaylist, SelectedBillno);
            if (!(bool)result[0])
            {
                if (paymentBusiness.GetEnumPaymentPlatForm() != EnumPaymentPlatForm.Lusha)
                {
                    CMessageBox.Show((string)result[1], "", CMessageBoxButton.OK, CMessageBoxImage.None);
                    return;
                }
            }
            // When [3] is true, the payment number from [4] (or "" if it is null) is put on the
            // PaymentResult, and LoadingWait runs the poll. If the dialog returns false, nothing
            // is recorded.
            if (paymentBusiness.GetEnumPaymentPlatForm() == EnumPaymentPlatForm.Lusha && (bool)result[3])
            {
                ComBusinessLayer.BaseBusiness.PaymentResult payResult = (ComBusinessLayer.BaseBusiness.PaymentResult)result[2];
                payResult.PaymentNo = result[4] == null ? "" : result[4].ToString();
                LoadingWait lw = new LoadingWait(Constants.AliRefindingWarning, false, true);
                lw.BWAsyn.DoWork += Lusha_BWAsyn_DoWork;
                lw.RunBWAsyn(payResult);
                if (lw.ShowDialog() == false)
                {
                    return;
                }
            }
            // Returninfo records the return with the refund order number from [2]. Its result
            // gives success at [0], the new lines at [2], the new payment ways at [3] and the
            // failure message at [4].
            object[] resultinfo = returnBusiness.Returninfo(this.CurrentModel, BinddetailList, BindsalePaywaylist, ((ComBusinessLayer.BaseBusiness.PaymentResult)result[2]).RefundOrderNo, ZJMMaster, returnPermission);
            //退款成功
            if ((bool)resultinfo[0])
            {
                BinddetailList = (ObservableCollection<t_sale_detail_Model>)resultinfo[2];
                BindsalePaywaylist = (ObservableCollection<t_sale_payway_Model>)resultinfo[3];
                //语音提示
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PCReturnBillOk);
                // Log and display failures are caught and ignored, so SaveOK still runs. The
                // totals use Math.Abs, so a qty sum of -3 is logged as 3.
                try
                {
                    SysLog base_SysLogModel = new SysLog();
                    base_SysLogModel.menuname = "PC整单退货";
                    base_SysLogModel.operate = "收银单号：【" + billNo + "】，整单退货数量：【" + Math.Abs(this.BinddetailList.Sum(c => c.qty)).ToString() + "】，整单退货金额：【" + Math.Abs(CurrentModel.amt).ToString() + "】";
                    Program.zmmainVeiwModel.MSysloglist.Add(base_SysLogModel);
                    Program.zmmainVeiwModel.MVDMloglist.Add("收银单号:" + billNo.SubStringByCharRight(20, " ") + " 整单退货");
                    Program.zmmainVeiwModel.MVDMloglist.Add("退货数量:" + Math.Abs(this.BinddetailList.Sum(c => c.qty)).ToString().SubStringByCharRight(10, " ") + " 退货金额:" + Math.Abs(CurrentModel.amt).ToString().SubStringByCharRight(10, " "));
                    Program.zmmainVeiwModel.SendVDMInfo();
                    Log4NetService.NotesToFile(base_SysLogModel.operate);
                }
                catch
                {
                }
                SaveOK(this.CurrentModel, BinddetailList, BindsalePaywaylist);
            }
            else
            {
                PlayVoice.PlayWavFile(PlayVoice.WeiZhiFuBillStatus.PCReturnBillFail);
                CMessageBox.Show((string)resultinfo[4], "", CMessageBoxButton.OK, CMessageBoxImage.None);
            }
        }
        #endregion

        #region 部分退货
        /// <summary>
        /// 部分退货
        /// </summary>
        /// <param name="obj"></param>
        private void PartReturncommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            var returnmodel = BinddetailList.FirstOrDefault(c => c.rtnqty != c.qty);
            if (returnmodel == null)
            {
                CMessageBox.Show(Constants.BillReturnALLWarning);
                return;
            }
            var detailmodel = BinddetailList.FirstOrDefault(c => c.IsSelected == true);
            if (detailmodel == null)
            {
                CMessageBox.Show(Constants.SelectItemFirst);
                return;
            }
            var qtyisNull = BinddetailList.FirstOrDefault(c => c.IsSelected == true && c.currentrtnqty <= 0);
            if (qtyisNull != null)
            {
                CMessageBox.Show("商品[" + qtyisNull.productname + "]\r\n退货数量不正确");
                return;
            }
            var detailmodel2 = BinddetailList.FirstOrDefault(c => c.IsSelected == true && c.currentrtnqty > c.returnableqty);
            if (detailmodel2 != null)
            {
                CMessageBox.Show("商品[" + detailmodel2.productname + "]\r\n退货数量不能超过可货数量");
                return;
            }
            #region 部分退货

            //获取被选中的明细信息
            List<t_sale_detail_Model> detailUpload = BinddetailList.ToList().FindAll(c => c.IsSelected == true);
            //此次消费需退款的总金额
            decimal refundMoney = 0;
            decimal roundMoney, outMoney;
            //计算商品扣除的本次促销后的总金额  
            foreach (t_sale_detail_Model _model in detailUpload)
            {
                // Each line adds currentrtnqty × rrprice rounded to 2 places, for example 2 × 4.99
                // = 9.98. When AmountHandleType is "1", whatever AmountHandle returns for that
                // figure is subtracted first; a return of 0.08 would add 9.90.
                roundMoney = AmountHandleBusiness.Round(_model.currentrtnqty * _model.rrprice, 2);//当前退货数量*原零售价
                if (CommBusiness.systemParam.AmountHandleType == "1")
                {
                    outMoney = AmountHandleBusiness.AmountHandle(roundMoney);
                    roundMoney = roundMoney - outMoney;
                }
                refundMoney += roundMoney;
                if (returnPermission != null && returnPermission.IsUserAuth && returnPermission.AuthUser != null)
                {
                    _model.operid = returnPermission.AuthUser.userid;
                    _model.opername = returnPermission.AuthUser.name;
                }
            }
            // The header is built from the selected bill and the refund total. Its id, saleid and
            // billno are then taken from the main screen's current Master.
            t_sale_master_Model masterUpload = returnBusiness.NewPartReturnMaster(CurrentModel, refundMoney);
            //完善单头信息
            masterUpload.id = Program.zmmainVeiwModel.Master.id;
            masterUpload.saleid = Program.zmmainVeiwModel.Master.saleid;
            masterUpload.billno = Program.zmmainVeiwModel.Master.billno;

            // Starts empty and is handed to RefreshHandleAmount. Any entries it holds afterwards
            // with a nonzero rramt are added to the payment ways picked in the dialog.
            ObservableCollection<t_sale_payway_Model> paywayList = new ObservableCollection<t_sale_payway_Model>();

            //修正金额
            masterDB.RefreshHandleAmount(masterUpload, paywayList);

            // The payment dialog gets the absolute Showamt, so -9.90 is shown as 9.90. Closing it
            // with false stops before any member card is charged.
            BillReturnPayway payway = new BillReturnPayway(Math.Abs(masterUpload.Showamt));
            if (payway.ShowDialog() == false)
            {
                return;
            }
            BillReturnPaywayViewModel vm__ = (BillReturnPaywayViewModel)payway.DataContext;
            List<t_sale_payway_Model> SalePaywaylist = vm__.getSalePayWayList();
            if (paywayList.Count > 0)
            {
                foreach (t_sale_payway_Model b in paywayList)
                {
                    if (b.rramt != 0)
                    {
                        SalePaywaylist.Add(b);
                    }
                }
            }
            // Each member-card payment calls MemberPay with its rramt times -1 and a count i that
            // starts at 1. The first failure shows its message and stops. When several cards are
            // used, the header keeps the last card's member fields.
            int i = 0;
            foreach (t_sale_payway_Model model in SalePaywaylist)
            {
                if (model.paycode == Constants.PAY_MEMBERCARD)
                {
                    i++;
                    BusunessResult recharge_result = memberBusiness.MemberPay(model.vipid, model.vipno, model.payid, model.payname, model.rramt * -1, model.vipnowmoney, masterUpload.billno, i);
                    if (!recharge_result.Success)
                    {
                        CMessageBox.Show(recharge_result.Message);
                        return;
                    }
                    masterUpload.vipid = model.vipid;
                    masterUpload.vipno = model.vipno;
                    masterUpload.vipname = model.vipname;
                }
            }
            // If the save fails, the message is shown and nothing is printed. If ArrayData is
            // present, its [0] lines and [1] payment ways replace the local lists before SaveOK.
            BusunessResult result = returnBusiness.SavePartReturnBill(masterUpload, detailUpload, SalePaywaylist);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }

            ObservableCollection<t_sale_detail_Model> detail = BaseHelper.ToObservableCollection(detailUpload);
            ObservableCollection<t_sale_payway_Model> paylist = BaseHelper.ToObservableCollection(SalePaywaylist);

            object[] data = result.ArrayData;
            if (data != null)
            {
                detail = (ObservableCollection<t_sale_detail_Model>)data[0];
                paylist = (ObservableCollection<t_sale_payway_Model>)data[1];
            }
            SaveOK(masterUpload, detail, paylist);
            #endregion
        }
        #endregion
        #endregion
        /// <summary>
        /// Shared last step of both returns: refresh the main totals, start the upload worker,
        /// print, open the drawer if needed, show success, then close with the OK callback.
        /// </summary>
        private void SaveOK(t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> detailList, ObservableCollection<t_sale_payway_Model> salePayList)
        {
            //刷新全局累销售计
            Program.zmmainVeiwModel.SettlementRefresh(null);
            Program.zmmainVeiwModel.RunUpLoadBWorker();
            Print(master, detailList, salePayList);
            OpenDrawer(salePayList);
            CMessageBox.ShowOK(Constants.RefundSuccessfully);
            BaseOkClose();
        }

        #region 打印
        /// <summary>
        /// 打印小票
        /// </summary>
        public void Print(t_sale_master_Model Master, ObservableCollection<t_sale_detail_Model> DetailList, ObservableCollection<t_sale_payway_Model> salePaywaylist)
        {
            try
            {
                MemberInfoModel meminfo = new MemberInfoModel();
                if (!string.IsNullOrWhiteSpace(Master.vipid))
                {
                    BusunessResult result = DBBusiness.memberBusiness.GetMemberInfo(Master.vipid, 0);
                    if (result.Success)
                    {
                        meminfo = (MemberInfoModel)result.Data;
                    }
                }
                PrnSendModel printSend = new PrnSendModel();
                printSend.PrnTicketNums = 1;
                string IsPahaoTicket = DBBusiness.GetmemoryParameter();
                IsPahaoTicket = string.IsNullOrWhiteSpace(IsPahaoTicket) ? "1" : IsPahaoTicket;
                if (IsPahaoTicket == "1")
                {
                    PrnModelBusiness.PrnTickInfo(Master, DetailList.ToList<t_sale_detail_Model>(), salePaywaylist.ToList<t_sale_payway_Model>(), meminfo, Program.sysPrnParam, printSend);
                }
            }
            catch (Exception ex)
            {
                Log4NetService.NotesToFile("ZMmainVeiwModel.Print接口异常:\r\n" + ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// 退货打开钱箱
        /// </summary>
        private void OpenDrawer(ObservableCollection<t_sale_payway_Model> SalePaywaylist)
        {
            //检测是否需要开钱箱
            bool IsOpenOrNot = false;
            foreach (t_sale_payway_Model SalePayWayModel in SalePaywaylist)
            {
                PaywayinfoModel payinfo = payBusiness.GetPaywayinfolistByPayID<PaywayinfoModel>(SalePayWayModel.payid);
                if (payinfo != null)
                {
                    if (payinfo.opendrawer == 1 || payinfo.opencashflag == 1)
                    {
                        IsOpenOrNot = true;
                        break;
                    }
                }
            }
            if (IsOpenOrNot)
            {
                try
                {
                    PrnModelBusiness.OpenDrawerCmd(Program.sysCashBoxScreenParam.OpenCashierBoxPort, Program.sysPrnParam.PrnName, Program.sysCashBoxScreenParam.OpenCashierBoxCmd);
                }
                catch (Exception e)
                {
                    Log4NetService.NotesToFile("PrnModelBusiness.OpenDrawerCmd " + e.ToString());
                }
            }
        }
    }
}
