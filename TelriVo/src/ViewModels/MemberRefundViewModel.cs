/*
 * Runs the card refund dialog for one member. InitMember copies the member and asks the business
 * layer for the suggested refund amount. The constructor loads the VIP type list, the default pay
 * way, a bill number and the saved print flag. Confirming calls Refund, which validates the amount
 * and pays it out through FinalyPay as a negative amount. It then posts MemberRefund, prints,
 * opens the drawer and saves the print flag.
 */
namespace TelriVo.ViewModels
{
    using TelriVo.CommControls;
    using TelriVo.CommControls.CMessageBox;
    using Models.Commands;
    using ComBusinessLayer.BaseBusiness;
    using static ComBusinessLayer.BaseBusiness.DBBusiness;
    using Models;
    using Models.DBModels;
    using Models.PrintModels;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class MemberRefundViewModel : BaseViewModel
    {
        private MemberInfoModel m_Member;
        private decimal m_RefundAmt;
        private PaywayinfoModel m_Payway;
        private bool m_ShowPayway;
        /// <summary>
        /// 操作单号
        /// </summary>
        public string BillNo;
        private t_bi_parameter_Model PrintFlagParam;
        /// <summary>
        /// Starts true, but the two-argument constructor replaces it with the stored
        /// MemberRefundPrintFlag value.
        /// </summary>
        private bool m_PrintFlag = true;
        private ObservableCollection<object> m_VIPTypeList = new ObservableCollection<object>();

        public MemberInfoModel Member
        {
            get
            {
                return m_Member;
            }
            set
            {
                m_Member = value;
                this.RaisePropertyChanged("Member");
            }
        }

        /// <summary>
        /// 实退金额
        /// </summary>
        public decimal RefundAmt
        {
            set
            {
                m_RefundAmt = value;
                this.RaisePropertyChanged("RefundAmt");
            }
            get
            {
                return m_RefundAmt;
            }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public PaywayinfoModel Payway
        {
            get
            {
                return m_Payway;
            }
            set
            {
                m_Payway = value;
                this.RaisePropertyChanged("Payway");
            }
        }

        /// <summary>
        /// 显示支付方式
        /// </summary>
        public bool ShowPayway
        {
            set
            {
                m_ShowPayway = value;
                this.RaisePropertyChanged("ShowPayway");
            }
            get
            {
                return m_ShowPayway;
            }
        }
        public bool PrintFlag
        {
            set
            {
                m_PrintFlag = value;
                this.RaisePropertyChanged("PrintFlag");
            }
            get
            {
                return m_PrintFlag;
            }
        }

        public ObservableCollection<object> VIPTypeList
        {
            get
            {
                return m_VIPTypeList;
            }
            set
            {
                m_VIPTypeList = value;
                this.RaisePropertyChanged("VIPTypeList");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand ChoosePayWayCommand { get; set; }
        public DelegateCommand PayWayClickCommand { get; set; }

        /// <summary>
        /// Sets up only the close commands. The pay-way commands, Payway, BillNo and PrintFlagParam
        /// stay unset with this constructor.
        /// </summary>
        public MemberRefundViewModel(Action closeAction)
        {
            CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            BtCloseCommand = new DelegateCommand(new Action<object>(this.BtClosecommand));
            this._closeAction = closeAction;
        }

        public MemberRefundViewModel(Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            BtCloseCommand = new DelegateCommand(new Action<object>(this.BtClosecommand));
            ChoosePayWayCommand = new DelegateCommand(new Action<object>(this.choosePayWayCommand));
            PayWayClickCommand = new DelegateCommand(new Action<object>(this.payWayClickCommand));

            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;

            this.VIPTypeList = memberBusiness.QueryVIPTypeList<t_vip_type_Model>().ToObservableCollection<object>();

            // Same default rule as recharge: code "01" is kept only if its payid is in the
            // recharge pay-way list, otherwise the first entry is used.
            Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");
            var list = payBusiness.GetVipAddPayWayList();
            if (list != null && list.Count > 0)
            {
                var dto = Payway == null ? null : list.FirstOrDefault(c => c.payid == Payway.payid);
                if (dto == null)
                {
                    Payway = list[0];
                }
            }

            // Fetched once per dialog and passed to FinalyPay as the bill number.
            this.BillNo = memberBusiness.GetMemberBillNo();

            this.PrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberRefundPrintFlag, "0");
            // Printing starts enabled only when the stored value is exactly "1"; a missing
            // parameter defaults to "0".
            this.PrintFlag = this.PrintFlagParam.value == "1";
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            this.BaseClose();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    this.BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    // Unlike recharge, there is no guard flag here, and the dialog closes only
                    // when Refund returns a positive value.
                    if (Refund() > 0)
                    {
                        this.BaseOkClose();
                    }
                }
            }
        }

        private void choosePayWayCommand(object obj)
        {
            ShowPayway = !ShowPayway;
        }

        private void payWayClickCommand(object obj)
        {
            PaywayinfoModel model = null;
            // Direct cast: the parameter must be a SelectPaywayControl or null, or this throws.
            SelectPaywayControl kntrol = (SelectPaywayControl)obj;
            if (kntrol != null)
            {
                model = kntrol.GetSelectPayWay();
            }

            ShowPayway = false;

            if (model == null)
            {
                return;
            }

            // Codes "03" and "04" are refused when the store has a non-blank terminalsn. The
            // picker is already closed and Payway keeps its old value.
            if ((model.code == "03" || model.code == "04") &&
                !string.IsNullOrWhiteSpace(Program.systemParam.StoreInfo.terminalsn))
            {
                CMessageBox.Show(Constants.AliPayRefundWarning);
                return;
            }
            this.Payway = model;
        }

        /// <summary>
        /// 退卡
        /// </summary>
        /// <returns></returns>
        private int Refund()
        {
            if (this.RefundAmt > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("实退金额不能超过" + Constants.MaxPriceNumber);
                return -1;
            }

            // The confirmation comes before any other check except the cap, so declining leaves
            // everything untouched.
            if (CMessageBox.Show("请确认是否给会员[" + Member.vipno + "]退卡？", "会员退卡", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return -1;
            }

            // A refund of zero or less skips the pay-way check, the balance comparison and
            // FinalyPay, and goes straight to MemberRefund.
            if (this.RefundAmt > 0)
            {
                //支付方式
                if (this.Payway == null || this.Payway.id == 0)
                {
                    CMessageBox.Show(Constants.SelectPaywayFirst);
                    return -1;
                }
                // Compared only when the balance is positive. With nowmoney 100, a refund of 120
                // is refused and 80 asks for confirmation. With a zero or negative balance, no
                // comparison is made.
                if (this.Member.nowmoney > 0)
                {
                    if (this.RefundAmt > this.Member.nowmoney)
                    {
                        CMessageBox.Show(Constants.MemberRefundAmtBiggerThanNowMoney);
                        return -1;
                    }
                    else if (this.RefundAmt != this.Member.nowmoney)
                    {
                        if (CMessageBox.Show("实退金额[" + this.RefundAmt.ToString("#0.00") + "]与会员余额[" +
                            this.Member.nowmoney.ToString("#0.00") + "]不同，是否继续？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                        {
                            return -1;
                        }
                    }
                }

                if (FinalyPay() < 0)
                {
                    return -1;
                }
            }

            // Posted with whatever Payway is current, even when no payout step ran above.
            BusunessResult result = this.memberBusiness.MemberRefund(Member, Payway, RefundAmt);

            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }

            this.Member = (MemberInfoModel)result.Data;

            //打印
            if (this.PrintFlag)
            {
                // Prints a single ticket with the refunded amount; this dialog has no print count.
                PrnVipOperInfo vipOperInfo = new PrnVipOperInfo()
                {
                    VipOperPayType = Payway.name,
                    VipOperPayMoney = this.RefundAmt,
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 6,
                    VipOperUser = Program.systemParam.SysUserModel.name
                };
                PrnSendModel prnSend = new PrnSendModel() { JudgeOpenBoxCmd = Payway.opendrawer };
                PrnModelBusiness.PrnVipTickInfo(vipOperInfo, this.Member, prnSend);
            }
            PrnModelBusiness.OpenDrawerCmdByPayway(Payway);

            // Saves the checkbox state so the next refund dialog starts with the same choice.
            this.PrintFlagParam.value = PrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(this.PrintFlagParam);

            return 1;
        }

        /// <summary>
        /// Deep-copies the member so edits here leave the caller's model untouched. RefundAmt is
        /// replaced only when the amount query succeeds, and otherwise keeps its previous value.
        /// </summary>
        public void InitMember(MemberInfoModel model)
        {
            Member = model.DeepClone<MemberInfoModel>();
            var result = memberBusiness.GetMemberRefundAmount(Member);

            if (result.Success)
            {
                this.RefundAmt = (decimal)result.Data;
            }
        }

        /// <summary>
        /// Pays the refund out by sending the amount negated: a refund of 80 goes to CommWechatPay
        /// or CommMemberPay as -80. Any other code needs no step and returns 1.
        /// </summary>
        private int FinalyPay()
        {
            switch (Payway.code)
            {
                case "03":
                case "04":
                    if (!CommViewModel.CommWechatPay(Payway, this.RefundAmt * -1, BillNo))
                    {
                        return -1;
                    }
                    break;
                case "02":
                    if (!CommViewModel.CommMemberPay(Payway, this.RefundAmt * -1, BillNo))
                    {
                        return -1;
                    }
                    break;
            }
            return 1;
        }
    }
}
