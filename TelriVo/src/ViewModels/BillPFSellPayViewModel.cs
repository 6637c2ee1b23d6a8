/*
 * Backs the payment dialog that settles a wholesale sale bill. The constructor loads operator and
 * bank lists and sets defaults: the logged-in user, the bank with code "01" and the payway with
 * code "01". It then copies the bill totals and ids from an optional parameter dictionary. The
 * user types the collected, waived and prepaid amounts as text. The OK command runs PFSellPay,
 * which checks those amounts against tobepaid and advance, resolves the operator and bank from the
 * loaded lists, charges any payment device through FinalyPay, and sends the settlement through
 * shopBillBusiness.SetSettlement. The dialog closes through BaseOkClose only when every step
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Models.Commands;
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using System.Windows;
using System.Windows.Controls;
using Models.DBModels;
using System.Collections.ObjectModel;

namespace TelriVo.ViewModels
{
    public class BillPFSellPayViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the amount as typed. PFSellPay and FinalyPay parse it with decimal.TryParse, so
        /// empty or invalid text counts as 0 in the checks. SetSettlement still receives this raw
        /// text under "payamt".
        /// </summary>
        private string m_PayAmt;
        /// <summary>
        /// 【收款金额】
        /// </summary>
        public string PayAmt
        {
            get { return m_PayAmt; }
            set
            {
                m_PayAmt = value;
                RaisePropertyChanged("PayAmt");
            }
        }

        /// <summary>
        /// As with PayAmt, the checks use the parsed value, but the raw text is what goes out under
        /// "freeamt".
        /// </summary>
        private string m_FreeAmt;
        /// <summary>
        /// 【免付金额】
        /// </summary>
        public string FreeAmt
        {
            get { return m_FreeAmt; }
            set
            {
                m_FreeAmt = value;
                RaisePropertyChanged("FreeAmt");
            }
        }

        /// <summary>
        /// Unlike the other two amounts, this one goes out as the parsed number after it is capped
        /// at advance.
        /// </summary>
        private string m_PrePaidAmt;
        /// <summary>
        /// 【预付金额】
        /// </summary>
        public string PrePaidAmt
        {
            get { return m_PrePaidAmt; }
            set
            {
                m_PrePaidAmt = value;
                RaisePropertyChanged("PrePaidAmt");
            }
        }

        /// <summary>
        /// Object-typed copy of orgOperUserList for binding. PFSellPay looks users up in
        /// orgOperUserList, not in this collection.
        /// </summary>
        private ObservableCollection<object> m_OperUserList = new ObservableCollection<object>();
        /// <summary>
        /// 操作人
        /// </summary>
        public ObservableCollection<object> OperUserList
        {
            get { return m_OperUserList; }
            set
            {
                m_OperUserList = value;
                RaisePropertyChanged("OperUserList");
            }
        }

        /// <summary>
        /// 操作人
        /// </summary>
        private sys_user_Model m_OperUser = new sys_user_Model();
        /// <summary>
        /// The constructor sets only userid on the initial model. The full record, including the
        /// name sent as "handlername", comes from the clone made in PFSellPay.
        /// </summary>
        public sys_user_Model OperUser
        {
            get { return m_OperUser; }
            set
            {
                m_OperUser = value;
                RaisePropertyChanged("OperUser");
            }
        }

        /// <summary>
        /// A null Payway or an id of 0 blocks settlement. Its code picks the device path in
        /// FinalyPay, and its payid is what is sent.
        /// </summary>
        private PaywayinfoModel m_Payway;
        /// <summary>
        /// 【结算方式】
        /// </summary>
        public PaywayinfoModel Payway
        {
            get { return m_Payway; }
            set
            {
                m_Payway = value;
                RaisePropertyChanged("Payway");
            }
        }

        /// <summary>
        /// choosePayWayCommand toggles this flag, and payWayClickCommand clears it after any pick.
        /// </summary>
        private bool m_ShowPayway;
        /// <summary>
        /// 是否显示支付方式选项列表
        /// </summary>
        public bool ShowPayway
        {
            get { return m_ShowPayway; }
            set
            {
                m_ShowPayway = value;
                RaisePropertyChanged("ShowPayway");
            }
        }


        private string m_Remark;
        /// <summary>
        /// 【备注】
        /// </summary>
        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                RaisePropertyChanged("Remark");
            }
        }

        /// <summary>
        /// 开单卖家会员
        /// </summary>
        private string m_name;
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");
            }
        }

        /// <summary>
        /// 预付余额
        /// </summary>
        private decimal m_advance;
        /// <summary>
        /// Upper limit for the prepaid amount. PFSellPay uses it both in the sum check and when
        /// capping the value it sends.
        /// </summary>
        public decimal advance
        {
            get { return m_advance; }
            set
            {
                m_advance = value;
                RaisePropertyChanged("advance");
            }
        }
        /// <summary>
        /// 欠款金额
        /// </summary>
        private decimal m_amountofarrears;
        public decimal amountofarrears
        {
            get { return m_amountofarrears; }
            set
            {
                m_amountofarrears = value;
                RaisePropertyChanged("amountofarrears");
            }
        }
        /// <summary>
        /// 单据金额
        /// </summary>
        private decimal m_amountofdocuments;
        public decimal amountofdocuments
        {
            get { return m_amountofdocuments; }
            set
            {
                m_amountofdocuments = value;
                RaisePropertyChanged("amountofdocuments");
            }
        }
        /// <summary>
        /// 已结金额
        /// </summary>
        private decimal m_amountpaid;
        public decimal amountpaid
        {
            get { return m_amountpaid; }
            set
            {
                m_amountpaid = value;
                RaisePropertyChanged("amountpaid");
            }
        }

        /// <summary>
        /// 待结金额
        /// </summary>
        private decimal m_tobepaid;
        /// <summary>
        /// Upper bound for the waived amount alone and for the sum of all three entered amounts.
        /// </summary>
        public decimal tobepaid
        {
            get { return m_tobepaid; }
            set
            {
                m_tobepaid = value;
                RaisePropertyChanged("tobepaid");
            }
        }

        /// <summary>
        /// 银行列表
        /// </summary>
        private ObservableCollection<object> m_BankList = new ObservableCollection<object>();
        public ObservableCollection<object> BankList
        {
            get { return m_BankList; }
            set
            {
                m_BankList = value;
                RaisePropertyChanged("BankList");
            }
        }
        /// <summary>
        /// 当前银行信息
        /// </summary>
        private t_bi_bank_Model m_BankInfo = new t_bi_bank_Model();
        /// <summary>
        /// Starts as an empty model. If no bank has code "01", bankid stays unset, the lookup in
        /// PFSellPay is skipped, and that bankid is sent as is.
        /// </summary>
        public t_bi_bank_Model BankInfo
        {
            get { return m_BankInfo; }
            set
            {
                m_BankInfo = value;
                RaisePropertyChanged("BankInfo");
            }
        }
        
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        //自定义按钮特殊处理
        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand ChoosePayWayCommand { get; set; }
        public DelegateCommand PayWayClickCommand { get; set; }

        //单据id
        public string BillID;
        //单据号
        public string BillNo;

        /// <summary>
        /// Typed source lists that PFSellPay and payWayClickCommand search by id or code. The bound
        /// collections hold the same items as objects.
        /// </summary>
        List<sys_user_Model> orgOperUserList = new List<sys_user_Model>();
        List<t_bi_bank_Model> orgBankList = new List<t_bi_bank_Model>();
        /// <summary>
        /// Set once a member-card charge succeeds, so a later OK after a failed SetSettlement does
        /// not charge the card again. Nothing here clears it, even if the payway changes.
        /// </summary>
        private bool m_MemberPaid = false;

        /// <summary>
        /// Loads users, banks and the default payway before reading dicParam. Each key is optional:
        /// a missing key or a null value leaves the property at 0 or null. Convert.ToDecimal throws
        /// if a value cannot convert to a number.
        /// </summary>
        public BillPFSellPayViewModel(Action closeAction, Action OkcloseAction, Dictionary<object, object> dicParam)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            ChoosePayWayCommand = new DelegateCommand(choosePayWayCommand);
            PayWayClickCommand = new DelegateCommand(payWayClickCommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;


            //操作员(默认当前登录操作员))
            orgOperUserList = sysUserBusiness.GetUserListWithAll().ToList();
            OperUserList = orgOperUserList.ToObservableCollection<object>();
            // Writes into the model created by the field initializer. The rest of the record is
            // filled in later by PFSellPay.
            OperUser.userid = CommBusiness.systemParam.SysUserModel.userid;

            //默认公司银行账户
            orgBankList = DBBusiness.GetBankList();
            BankList = orgBankList.ToObservableCollection<object>();

            // The default account is the first bank with code "01". If there is none, BankInfo
            // keeps its empty initial model.
            var tempBank = orgBankList.FirstOrDefault(c => c.code == "01");
            if (tempBank != null)
            {
                BankInfo = tempBank;
            }

            //默认为现金结算
            Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");

            //由外界传入最终结算参数
            if (dicParam != null)
            {
                object tempObj = null;

                dicParam.TryGetValue("name", out tempObj);
                if (tempObj != null)
                {
                    name = tempObj.ToString();
                }

                tempObj = null;
                dicParam.TryGetValue("advance", out tempObj);
                if (tempObj != null)
                {
                    // Accepts any convertible value. For example, the string "12.5" or the int 12
                    // both work, but "abc" throws here and the constructor fails.
                    advance = Convert.ToDecimal(tempObj);
                }

                tempObj = null;
                dicParam.TryGetValue("amountofarrears", out tempObj);
                if (tempObj != null)
                {
                    amountofarrears = Convert.ToDecimal(tempObj);
                }

                tempObj = null;
                dicParam.TryGetValue("amountofdocuments", out tempObj);
                if (tempObj != null)
                {
                    amountofdocuments = Convert.ToDecimal(tempObj);
                }
                
                tempObj = null;
                dicParam.TryGetValue("amountpaid", out tempObj);
                if (tempObj != null)
                {
                    amountpaid = Convert.ToDecimal(tempObj);
                }

                tempObj = null;
                dicParam.TryGetValue("tobepaid", out tempObj);
                if (tempObj != null)
                {
                    tobepaid = Convert.ToDecimal(tempObj);
                }

                tempObj = null;
                dicParam.TryGetValue("billid", out tempObj);
                if (tempObj != null)
                {
                    BillID = tempObj.ToString();
                }

                tempObj = null;
                dicParam.TryGetValue("billno", out tempObj);
                if (tempObj != null)
                {
                    BillNo = tempObj.ToString();
                }
            }
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// PFSellPay has already shown a message for each failure it returns, so on -1 the dialog
        /// simply stays open.
        /// </summary>
        private void OKcommand(object obj)
        {
            if (PFSellPay() > 0)
            {
                BaseOkClose();
            }
        }

        /// <summary>
        /// Dispatches by the button's Name. "keyClose" cancels and "keyOk" runs the OK path. Any
        /// other name or a non-Button parameter does nothing.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            Button bt = obj as Button;

            if (bt != null && bt.Name == "keyClose")
            {
                BaseClose();
                return;
            }
            else if (bt != null && bt.Name == "keyOk")
            {
                OKcommand(null);
            }
        }

        /// <summary>
		/// 批发结算
		/// </summary>
		private int PFSellPay()
        {
            // TryParse writes 0 on failure, so unparseable input behaves like zero. Example:
            // PayAmt "" gives payAmtNum 0.
            decimal freeAmtNum = 0, payAmtNum = 0, prepaidAmtNum = 0;
            decimal.TryParse(FreeAmt, out freeAmtNum);
            decimal.TryParse(PayAmt, out payAmtNum);
            decimal.TryParse(PrePaidAmt, out prepaidAmtNum);

            // Only the waived amount gets a sign check before the total check.
            if (freeAmtNum < 0)
            {
                CMessageBox.Show("【免付金额】不能是负数");
                return -1;
            }

            // Example: tobepaid 100 with FreeAmt 120 is rejected here, before the sum is checked.
            if (freeAmtNum > 0 && freeAmtNum > tobepaid)
            {
                CMessageBox.Show("【免付金额】不能大于【待结金额】");
                return -1;
            }

            // Checks the sum, including the prepaid part after its cap below, as well as the waived
            // part alone. Example: tobepaid 100, FreeAmt 30,
            // PayAmt 80 gives 110, which is rejected even though each part is under 100.
            if (payAmtNum + freeAmtNum + (prepaidAmtNum > 0 ? Math.Min(prepaidAmtNum, advance) : 0) > tobepaid)
            {
                CMessageBox.Show("【免付金额】加【收款金额】加【预付金额】\r\n不能大于【待结金额】");
                return -1;
            }

            // Matches the Math.Min used in the sum check. Example: advance 50 and PrePaidAmt 80
            // gives 50, which is what is sent.
            if (prepaidAmtNum > 0 && prepaidAmtNum > advance)
            {
                prepaidAmtNum = advance;
            }

            //处理操作员
            if (!string.IsNullOrWhiteSpace(OperUser.userid))
            {
                // Replaces OperUser with a copy of the matching list entry so handlername is
                // filled. If the id is not in the list, OperUser is left as it was and its name
                // may be empty.
                var tempUser = orgOperUserList.FirstOrDefault(c => c.userid == OperUser.userid);
                if (tempUser != null)
                {
                    //解引用
                    OperUser = tempUser.DeepClone();
                }
            }
            //处理银行账户
            if (!string.IsNullOrWhiteSpace(BankInfo.bankid))
            {
                // Same resolution for the bank. If no list entry matches, the current BankInfo and
                // its bankid are kept.
                var tempBank = orgBankList.FirstOrDefault(c => c.bankid == BankInfo.bankid);
                if (tempBank != null)
                {
                    //解引用
                    BankInfo = tempBank.DeepClone();
                }
            }


            // Runs after the lookups but before any device is charged, so nothing is charged
            // without a payway.
            if (Payway == null || Payway.id == 0)
            {
                CMessageBox.Show(Constants.SelectPaywayFirst);
                return -1;
            }

            //最终调用支付外设操作 会员卡支付小于0 微信支付小于0都是失败的
            if (FinalyPay() < 0)
            {
                return -1;
            }

            // Every value goes out as a string, and missing inputs go as null. Only prepaidamt is
            // normalised. The key names must match what SetSettlement reads.
            Dictionary<string, string> dicparam = new Dictionary<string, string>();
            dicparam.Add("billid", BillID);
            dicparam.Add("payamt", PayAmt);
            dicparam.Add("freeamt", FreeAmt);
            dicparam.Add("prepaidamt", prepaidAmtNum.ToString());
            dicparam.Add("payway", Payway.payid);
            dicparam.Add("handlerid", OperUser.userid);
            dicparam.Add("handlername", OperUser.name);
            dicparam.Add("bankid", BankInfo.bankid);
            dicparam.Add("remark", Remark);


            // A failure here comes after FinalyPay may already have charged a device. A retry
            // skips a member-card payment because of m_MemberPaid, but WeChat and Alipay have no
            // such flag and are called again.
            var rr = shopBillBusiness.SetSettlement(dicparam);
            if (!rr.Success)
            {
                CMessageBox.Show("结算失败:" + rr.Message);
                return -1;
            }

            return 1;
        }


        /// <summary>
		/// 最终调用支付外设操作 会员卡支付小于0 微信支付小于0都是失败的
		/// </summary>
		private int FinalyPay()
        {
            // Parses PayAmt again, so the device is charged the parsed amount. Invalid text
            // charges 0.
            decimal payAmtNum = 0;
            decimal.TryParse(PayAmt, out payAmtNum);
            // Codes "03" and "04" both go through CommWechatPay, and "02" goes through
            // CommMemberPay. Any other code, including the default "01", makes no device call and
            // returns 1.
            switch (Payway.code)
            {
                case "03"://微信支付 
                case "04"://支付宝支付
                    if (CommViewModel.CommWechatPay(Payway, payAmtNum, BillNo) == false)
                    {
                        return -1;
                    }
                    break;
                case "02"://会员卡支付 
                    if (m_MemberPaid)
                    {
                        break;
                    }
                    if (CommViewModel.CommMemberPay(Payway, payAmtNum, BillNo) == false)
                    {
                        return -1;
                    }
                    m_MemberPaid = true;
                    break;
                default:
                    break;
            }

            return 1;
        }


        /// <summary>
		/// 选择支付方式
		/// </summary>
		/// <param name="obj"></param>
		private void choosePayWayCommand(object obj)
        {
            // Each press opens or closes the payway list.
            ShowPayway = !ShowPayway;
        }

        /// <summary>
        /// 选择支付方式完成
        /// </summary>
        /// <param name="obj"></param>
        private void payWayClickCommand(object obj)
        {
            // A direct cast: a null parameter passes through, but an object of another type throws
            // InvalidCastException.
            SelectPaywayControl kk = (SelectPaywayControl)obj;
            PaywayinfoModel paywaymodel = null;
            if (kk != null)
            {
                paywaymodel = kk.GetSelectPayWay();
            }

            // Clears the flag before checking the result, so the list closes even when nothing was
            // selected.
            ShowPayway = false;

            if (paywaymodel == null)
            {
                return;
            }

            //根据支付方式修改所的账户信息
            var defaultBank = orgBankList.FirstOrDefault(c => c.code == "01");
            if (!string.IsNullOrWhiteSpace(paywaymodel.bankid))
            {
                defaultBank = orgBankList.FirstOrDefault(c => c.bankid == paywaymodel.bankid);
            }

            if (defaultBank != null)
            {
                BankInfo = defaultBank;
            }
            
            // Set after the bank, even when no bank was found. The new payway is kept as is.
            Payway = paywaymodel;
        }
    }
}
