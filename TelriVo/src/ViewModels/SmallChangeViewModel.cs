/*
 * Drives a small-change dialog for a member. SCType selects one of two modes: storing part of the
 * bill's change, or paying from the member's pocketmoney. The constructor sets the title texts and
 * pre-fills inputNum with a suggested amount. BtClosecommand parses the input and checks it
 * against the mode's limits. Store mode calls memberBusiness.VipSmallChange, while pay mode closes
 * with OK without a business call.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class SmallChangeViewModel : BaseViewModel
    {
        /// <summary>
        /// Set to 0 in store mode and 29 in pay mode by the constructor.
        /// </summary>
        private int m_IsShowInfo = 29;

        public int IsShowInfo
        {
            get { return m_IsShowInfo; }
            set
            {
                m_IsShowInfo = value;
                RaisePropertyChanged("IsShowInfo");
            }
        }
        private string m_Topstr;

        public string Topstr
        {
            get { return m_Topstr; }
            set
            {
                m_Topstr = value;
                RaisePropertyChanged("Topstr");
            }
        }
        private string m_labstr;

        public string labstr
        {
            get { return m_labstr; }
            set
            {
                m_labstr = value;
                RaisePropertyChanged("labstr");
            }
        }
        private string m_inputNum;

        public string inputNum
        {
            get { return m_inputNum; }
            set { m_inputNum = value; RaisePropertyChanged("inputNum"); }
        }
        private decimal m_SmallChangeMoneytx;

        public decimal SmallChangeMoneytx
        {
            get { return m_SmallChangeMoneytx; }
            set
            {
                m_SmallChangeMoneytx = value;
                // Keeps the absolute value, so a typed "-2" becomes 2 and passes the non-positive
                // check in BtClosecommand.
                m_SmallChangeMoneytx = Math.Abs(m_SmallChangeMoneytx);
                RaisePropertyChanged("SmallChangeMoneytx");
            }
        }
        private decimal m_SaveValueAmt;

        public decimal SaveValueAmt
        {
            get { return m_SaveValueAmt; }
            set
            {
                m_SaveValueAmt = value;
                RaisePropertyChanged("SaveValueAmt");
            }
        }
        /// <summary>
        /// Stays 0 unless MemberChangeSaveValue is "2", "3" or "4". With 0 the store check rejects
        /// every positive amount.
        /// </summary>
        private decimal MaxVipSaveChangeAmt;//零钱存储金额最大金额不能等于此值

        private MemberInfoModel m_Member = new MemberInfoModel();

        public MemberInfoModel Member
        {
            get { return m_Member; }
            set { m_Member = value; RaisePropertyChanged("Member"); }
        }
        public SmallChangeType SCType;
        public DelegateCommand CloseCommand
        {
            get; set;
        }
        public DelegateCommand BtCloseCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 账单号
        /// </summary>
        public string billno { get; set; }
        /// <summary>
        /// Dueinamt is read only in pay mode. SmallChange is read only in store mode, and
        /// saveValueAmt is the change on the bill, which caps the stored amount.
        /// </summary>
        public SmallChangeViewModel(Action closeAction, Action OkcloseAction, decimal saveValueAmt, SmallChangeType _SCType, MemberInfoModel _Member, string _billno,  decimal SmallChange = 0, decimal Dueinamt = 0)
        {
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            SCType = _SCType;
            Member = _Member;
            billno = _billno;
            SaveValueAmt = saveValueAmt;
            if (SCType == SmallChangeType.SaveSmallChange)
            {
                switch (Program.systemParam.MemberChangeSaveValue)
                {
                    case "2":
                        MaxVipSaveChangeAmt = 0.5m;
                        break;
                    case "3":
                        MaxVipSaveChangeAmt = 1;
                        break;
                    case "4":
                        MaxVipSaveChangeAmt = 10;
                        break;
                    default:
                        break;
                }
                Topstr = "零钱存储";
                labstr = "存储金额";
                // Suggests the part of the change below the limit. For example, with SmallChange
                // 3.70 and a limit of 1 it suggests 0.70; with a limit of 0.5 it suggests 0.20.
                inputNum = MaxVipSaveChangeAmt > 0 ? (SmallChange % MaxVipSaveChangeAmt).ToString() : "0";
                IsShowInfo = 0;
            }
            else
            {
                Topstr = "零钱支付";
                labstr = "支付金额";
                decimal DueAmt = Dueinamt;
                // Starts from the fraction of the amount due and steps up by whole units while the
                // value stays within both pocketmoney and the amount due. For example, with 12.30
                // due and 5.80 in pocketmoney it tries 0.30, 1.30 and so on up to 5.30, then stops
                // at 6.30. If pocketmoney is below the fraction, it suggests 0.
                decimal DueAmt1 = DueAmt - Math.Floor(DueAmt);
                decimal PayMoney = 0;
                for (; DueAmt1 <= Member.pocketmoney && DueAmt1 <=DueAmt; DueAmt1++)
                {
                    PayMoney = DueAmt1;
                }
                inputNum = PayMoney.ToString();
                IsShowInfo = 29;
            }
          
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        /// <summary>
        /// Tells the buttons apart by their Name. Any other sender, or one that isn't a Button,
        /// does nothing.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            Button button = obj as Button;
            if (button != null)
            {
                if (button.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (button.Name == "keyOk")
                {
                    decimal num = 0;
                    // Unparseable text leaves num at 0, so the non-positive check rejects it.
                    decimal.TryParse(inputNum,out num);
                    SmallChangeMoneytx = num;
                    if (SmallChangeMoneytx <= 0)
                    {
                        CMessageBox.Show(labstr + "不能为零或空值");
                        return;
                    }
                    if (SCType == SmallChangeType.PaySmallChange && SmallChangeMoneytx > Member.pocketmoney)
                    {
                        CMessageBox.Show("输入金额不能大于零钱余额");
                        return;
                    }
                    if (SCType == SmallChangeType.SaveSmallChange)
                    {
                        // The limit is exclusive: with a limit of 1, a stored amount of 1 is
                        // refused and 0.99 passes.
                        if (SmallChangeMoneytx >= MaxVipSaveChangeAmt)
                        {
                            CMessageBox.Show("零钱存储不能等于或超过"+MaxVipSaveChangeAmt.ToString());
                            return;
                        }
                        if (SmallChangeMoneytx > SaveValueAmt)
                        {
                            CMessageBox.Show("零钱存储不能超过账单找零金额" + SaveValueAmt.ToString());
                            return;
                        }
                        BusunessResult result = null;
                        // Only store mode calls the member business here. The dialog closes with
                        // OK only on success and stays open with the error message on failure.
                        result = memberBusiness.VipSmallChange(this.Member, SmallChangeMoneytx.ToString(), billno);
                        if (result.Success)
                        {
                            BaseOkClose();
                        }
                        else
                        {
                            CMessageBox.Show(Topstr + "失败: " + result.Message);
                        }
                    }
                    else
                    {
                        // Pay mode has passed the pocketmoney check and closes with OK.
                        // SmallChangeMoneytx holds the amount it entered.
                        BaseOkClose();
                    }
                }
            }
        }
    }
}
