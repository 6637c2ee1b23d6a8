/*
 * Drives a dialog that refunds counts from a member's count cards. InitMember fills CardNumList
 * from a deep copy of the member, and the add and decrease commands keep each row's refundnum
 * within 0..surplus. OKCommand runs RefundCardNum, which validates the selection and the amount,
 * asks for confirmation, and settles money through FinalyPay for some payway codes. It then calls
 * memberBusiness.MemberRefundCardNum with the bill number fetched at construction, optionally
 * prints a ticket and saves the print flag. A result of -1 keeps the dialog open, and 1 closes it
 * through BaseOkClose.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelriVo.ViewModels
{
    public class MemberCardNumRefundViewModel : BaseViewModel
    {
        //会员信息
        private MemberInfoModel m_Member = new MemberInfoModel();
        //付款方式
        private PaywayinfoModel m_Payway;
        // 导购员
        private sys_user_Model m_SalesMan = new sys_user_Model();
        /// <summary>
        /// Raw text of the refund amount. RefundCardNum parses it with decimal.TryParse, so blank
        /// or unparsable text becomes 0 and leads to the zero-amount confirmation.
        /// </summary>
        private string m_PayAmtText;
        /// <summary>
        /// Bound visibility of the payway picker, flipped by choosePayWayCommand and cleared after
        /// a pick.
        /// </summary>
        private bool m_ShowPayway;
        /// <summary>
        /// Bound visibility of the numeric keyboard, flipped by chooseNumKeyboardCommand and
        /// cleared by btCloseCommand.
        /// </summary>
        private bool m_ShowNumKeyboard;
        private string m_Remark;
        //次卡列表
        private System.Collections.ObjectModel.ObservableCollection<t_vip_cardnum_total_Model> m_CardNumList = new System.Collections.ObjectModel.ObservableCollection<t_vip_cardnum_total_Model>();
        //导购员列表
        private System.Collections.ObjectModel.ObservableCollection<object> m_SalesManList = new System.Collections.ObjectModel.ObservableCollection<object>();
        /// <summary>
        /// The constructor overwrites this default with the stored parameter value.
        /// </summary>
        private bool m_PrintFlag= true;
        /// <summary>
        /// The row that NumAddCommand and NumDecCommand change; a null value makes both commands do
        /// nothing.
        /// </summary>
        private t_vip_cardnum_total_Model m_SelectedItem;

        //原始导购员列表
        private List<sys_user_Model> orgSalesManList = new List<sys_user_Model>();

        //会员消费单号
        public String BillNo;


        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
            }
        }

        public PaywayinfoModel Payway
        {
            get { return m_Payway; }
            set
            {
                m_Payway = value;
                RaisePropertyChanged("Payway");
            }
        }

        

        public sys_user_Model SalesMan
        {
            get { return m_SalesMan; }
            set
            {
                m_SalesMan = value;
                RaisePropertyChanged("SalesMan");
            }
        }

        public String PayAmtText
        {
            get { return m_PayAmtText; }
            set
            {
                m_PayAmtText = value;
                RaisePropertyChanged("PayAmtText");
            }
        }

        public bool ShowPayway
        {
            get { return m_ShowPayway; }
            set
            {
                m_ShowPayway = value;
                RaisePropertyChanged("ShowPayway");
            }
        }

        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                RaisePropertyChanged("Remark");
            }
        }

        //会员卡次卡列表
        public System.Collections.ObjectModel.ObservableCollection<t_vip_cardnum_total_Model> CardNumList
        {
            get { return m_CardNumList; }
            set
            {
                m_CardNumList = value;
                RaisePropertyChanged("CardNumList");
            }
        }

        // 会员导购员列表
        public System.Collections.ObjectModel.ObservableCollection<object> SalesManList
        {
            get { return m_SalesManList; }
            set
            {
                m_SalesManList = value;
                RaisePropertyChanged("SalesManList");
            }
        }

        public bool PrintFlag
        {
            get { return m_PrintFlag; }
            set
            {
                m_PrintFlag = value;
                RaisePropertyChanged("PrintFlag");
            }
        }

        public t_vip_cardnum_total_Model SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand SelectionChangedCommand { get; set; }
        public DelegateCommand ChoosePayWayCommand { get; set; }
        public DelegateCommand PayWayClickCommand { get; set; }
        public DelegateCommand SelectionChangedComand { get; set; }
        public DelegateCommand NumDecCommand { get; set; }
        public DelegateCommand NumAddCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        //参数设定
        private t_bi_parameter_Model PrintFlagParam;

        /// <summary>
        /// closeAction and OkcloseAction are stored for BaseClose and BaseOkClose. The constructor
        /// preselects a payway, loads salesmen and a bill number, and reads the print flag.
        /// </summary>
        public MemberCardNumRefundViewModel(Action closeAction, Action OkcloseAction )
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(oKCommand);
            this.ChoosePayWayCommand = new DelegateCommand(choosePayWayCommand);
            this.PayWayClickCommand = new DelegateCommand(payWayClickCommand);
            this.NumDecCommand = new DelegateCommand(numDecCommand);
            this.NumAddCommand = new DelegateCommand(numAddCommand);
            this.ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            this.BtCloseCommand = new DelegateCommand(btCloseCommand);

            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;

            this.Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");
            //导购员
            orgSalesManList = sysUserBusiness.GetSalesManList(true).ToList();
            SalesManList = orgSalesManList.ToObservableCollection<object>();
            BillNo = memberBusiness.GetMemberBillNo();

            // The default "0" is used when the parameter is absent, and only the exact value "1"
            // turns printing on.
            PrintFlagParam = ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.GetParameter(
               ComBusinessLayer.BaseBusiness.CommBusiness.GetSID(), Constants.MemberCardRefundPrintFlag, "0");
            PrintFlag = PrintFlagParam.value == "1" ? true : false;
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// Every failing or cancelled path in RefundCardNum returns -1, so the dialog closes only
        /// after the refund has been recorded.
        /// </summary>
        private void oKCommand(object obj)
        {
            if (RefundCardNum() < 0)
            {
                return;
            }
            BaseOkClose();
        }

        private void choosePayWayCommand(object obj)
        {
            ShowPayway = !ShowPayway;
        }

        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        private void btCloseCommand(object obj)
        {
            ShowNumKeyboard = false;
        }

        /// <summary>
        /// obj is cast to SelectPaywayControl. The picker is hidden in every case, and a null
        /// selection keeps the previous Payway.
        /// </summary>
        private void payWayClickCommand(object obj)
        {
            PaywayinfoModel selPayWay = null;
            CommControls.SelectPaywayControl c = (CommControls.SelectPaywayControl)obj;
            if (c != null)
            {
                selPayWay = c.GetSelectPayWay();
            }
            ShowPayway = false;
            if (selPayWay == null)
            {
                return;
            }
            Payway = selPayWay;
        }

        private int RefundCardNum()
        {
            // Only rows that are ticked and have a positive refundnum count, so a ticked row left
            // at 0 is ignored.
            var selectItems = CardNumList.ToList().FindAll(c => c.IsSelected && c.refundnum>0);
            if (selectItems == null || selectItems.Count <= 0)
            {
                CMessageBox.Show(Constants.MemberCardNumTotalSelectFirst);
                return -1;
            }
            
            // 检验次卡退卡数量不能大于剩余数量
            t_vip_cardnum_total_Model model = selectItems.FirstOrDefault(c => c.refundnum > c.surplus);
            if (model != null)
            {
                CMessageBox.Show("商品名称[" + model.name  + "]的退卡数量[" + model.refundnum + "]应小于剩余数量[" + model.surplus + "]");
                return -1;
            }
            decimal cashAmt = 0;
            if (!string.IsNullOrWhiteSpace(PayAmtText))
            {
                decimal.TryParse(PayAmtText, out cashAmt);
            }

            // A zero amount, including unparsable text, still allows a count-only refund once the
            // user confirms it.
            if (cashAmt == 0)
            {
                if (CMessageBox.Show("退款金额为0， 是否继续？", "退次卡", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }
            if (cashAmt > 0)
            {
                if (Payway == null)
                {
                    CMessageBox.Show(Constants.SelectPaywayFirst);
                    return -1;
                }

                // 应退金额不能大于此次卡明细积分的总和
                decimal totalCardNumAmt = Math.Round(
                    selectItems.ToList().FindAll(c => c.IsSelected && c.refundnum > 0).Sum(c => c.refundnum * c.sellprice), 2);
                if (cashAmt > totalCardNumAmt && totalCardNumAmt>0)
                {
                    CMessageBox.Show("退款金额[" + cashAmt.ToString("#0.00") + "]应小于\r\n最大可退金额["
                        + totalCardNumAmt.ToString("#0.00") + "]");
                    return -1;
                }

            }

            //是否确定退次卡?
            if (CMessageBox.Show("是否确定退次卡？", "退次卡", CMessageBoxButton.YesNO) !=
               CMessageBoxResult.Yes)
            {
                return -1;
            }

            // Money is settled before the business call, so a failed payment aborts before
            // MemberRefundCardNum runs.
            if (cashAmt > 0 && FinalyPay(cashAmt) < 0)
            {
                return -1;
            }

            //商品品种
            List<Dictionary<string, string>> items = new List<Dictionary<string, string>>();
            foreach (var item in selectItems)
            {
                Dictionary<string, string> dct_goods = new Dictionary<string, string>();
                dct_goods.Add("productid", item.productid);
                dct_goods.Add("qty", item.refundnum.ToString());
                items.Add(dct_goods);
            }
            //导购员  SalesMan
            if (!string.IsNullOrWhiteSpace(SalesMan.userid))
            {
                var cashier = orgSalesManList.FirstOrDefault(c => c.userid == SalesMan.userid);
                if (cashier != null)
                {
                    SalesMan = cashier.DeepClone();
                }
            }
            var vipPayResult = memberBusiness.MemberRefundCardNum(Member, Payway, SalesMan, items, cashAmt,BillNo);
            if (!vipPayResult.Success)
            {
                CMessageBox.Show(vipPayResult.Message);
                return -1;
            }
            // On success, Data carries the updated member, which replaces Member before printing.
            Member = (MemberInfoModel)vipPayResult.Data;


            if (PrintFlag)
            {
                // 打印会员充值卡退消费小票
                bool CarnumIsClear = false;
                // If the refund emptied the member's card list, the selected rows are added back
                // with addnum and decnum set to 0 so the ticket can list them. They are cleared
                // after printing. These rows are the same objects shown in CardNumList, so the
                // zeroing also affects the displayed rows.
                if (Member.CardNumList.Count() <= 0)
                {
                    CarnumIsClear = true;
                    Member.CardNumList.AddRange(selectItems);
                    foreach (var nRefundCard in Member.CardNumList)
                    {
                        nRefundCard.addnum = 0;
                        nRefundCard.decnum = 0;
                    }

                }
                Models.DBModels.PrnVipOperInfo nCarInfo = new PrnVipOperInfo
                {
                    VipOperPayType = Payway.name,
                    VipOperPayMoney = cashAmt,
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 4,
                    VipOperUser = Program.systemParam.SysUserModel.name,
                };
                Models.PrintModels.PrnSendModel sendInfo = new Models.PrintModels.PrnSendModel
                {
                    JudgeOpenBoxCmd = Payway.opendrawer,
                };
                PrnModelBusiness.PrnVipTickInfo(nCarInfo, Member, sendInfo);
                if (CarnumIsClear)
                {
                    Member.CardNumList.Clear();
                }
            }
            // Runs whether or not a ticket was printed.
            PrnModelBusiness.OpenDrawerCmdByPayway(Payway);
            // The print flag is saved only after a successful refund, so a cancelled or failed
            // attempt leaves the stored setting unchanged.
            PrintFlagParam.value = PrintFlag ? "1" : "0";
            ComBusinessLayer.BaseBusiness.DBBusiness.ParamBusiness.UpdateParameter(PrintFlagParam);

            CMessageBox.ShowOK(Constants.OperSuccessfully);
            return 1;
        }

        /// <summary>
        /// A null model is ignored. Member is a deep copy, so editing IsSelected or refundnum
        /// leaves the caller's model untouched. Rows are appended and CardNumList is not cleared
        /// first.
        /// </summary>
        public void InitMember(MemberInfoModel model)
        {
            if (model == null)
            {
                return;
            }

            Member = model.DeepClone();
            foreach (var item in Member.CardNumList)
            {
                CardNumList.Add(item);
            }
        }

        /// <summary>
        /// Stops at 0, so the count never goes negative.
        /// </summary>
        private void numDecCommand(object obj)
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            if (this.SelectedItem.refundnum > 0)
            {
                this.SelectedItem.refundnum--;
            }
        }

        /// <summary>
        /// Stops at surplus. For example, with surplus 3 and refundnum 3, pressing add changes
        /// nothing.
        /// </summary>
        private void numAddCommand(object obj)
        {
            if (this.SelectedItem == null)
            {
                return;
            }
            if (this.SelectedItem.refundnum < this.SelectedItem.surplus)
            {
                this.SelectedItem.refundnum++;
            }
        }

        /// <summary>
        /// The amount is negated before it goes to the payment helper, so a 20.00 refund is sent as
        /// -20.00 with BillNo. Codes not listed make no external call and return 1.
        /// </summary>
        private int FinalyPay(decimal amt)
        {
            switch (Payway.code)
            {
                // 微信支付
                case "03":
                case "04":
                    {
                        if (!CommViewModel.CommWechatPay(Payway, -amt, BillNo))
                        {
                            return -1;
                        }
                        break;
                    }
                // 会员储值支付
                case "02":
                    {
                        if (!CommViewModel.CommMemberPay(Payway, -amt, BillNo))
                        {
                            return -1;
                        }
                        break;
                    }
            }

            return 1;
        }
    }
}
