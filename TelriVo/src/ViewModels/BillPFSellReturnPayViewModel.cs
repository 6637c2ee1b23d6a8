/*
 * Collects the refund figures for one bill (refund amount, waived amount, prepaid amount, payment
 * method, handler, bank and remark), checks them against the amount still to refund and the
 * available advance, then settles the bill. The constructor loads the user and bank lists, picks
 * the entries with code "01" as the default bank and payment method, and copies the display
 * amounts and bill identity out of the caller's dictionary. Confirming runs OKcommand, then
 * PFSellPay, then FinalyPay, which refunds a member balance when the payment method has code "02",
 * and then shopBillBusiness.SetSettlement. The dialog closes through BaseOkClose only when every
 * step succeeds.
 */
using TelriVo;
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using BYSoftFace;
using ComBusinessLayer.BaseBusiness;
using 
    Models.DBModels;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TelriVo.ViewModels
{
    public class BillPFSellReturnPayViewModel : BaseViewModel
    {
        /// <summary>
        /// Read from the "billid" key and passed back unchanged as "billid" in the settlement
        /// dictionary.
        /// </summary>
        public string BillID;
        /// <summary>
        /// Used only to build the member-payment reference "R" + BillNo in FinalyPay.
        /// </summary>
        public string BillNo;

        /// <summary>
        /// Raw text from the view. PFSellPay parses it for validation and treats unparseable text
        /// as 0, but this string itself goes into the "payamt" entry.
        /// </summary>
        private string m_PayAmt;
        public string PayAmt
        {
            get { return m_PayAmt; }
            set
            {
                m_PayAmt = value;
                RaisePropertyChanged("PayAmt");

            }
        }
        private string m_FreeAmt;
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
        /// The parsed value is capped at advance before it is sent, so the capped number, not this
        /// text, reaches the settlement.
        /// </summary>
        private string m_PrePaidAmt;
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
        /// Starts as the payment method with code "01" and is replaced by payWayClickCommand.
        /// PFSellPay refuses to continue while it is null or has id 0.
        /// </summary>
        private PaywayinfoModel m_Payway;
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
        /// Flipped by choosePayWayCommand. payWayClickCommand always clears it once a choice is
        /// made, even when nothing was selected.
        /// </summary>
        private bool m_ShowPayway;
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
        public string Remark
        {
            get
            {
                return m_Remark;
            }
            set
            {
                m_Remark = value;
                RaisePropertyChanged("Remark");
            }
        }
        /// <summary>
        /// Object-typed copy of orgOperUserList for binding. Lookups by id go through
        /// orgOperUserList instead.
        /// </summary>
        private ObservableCollection<object> m_OperUserList = new ObservableCollection<object>();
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
        /// The constructor fills only userid, using the logged-in user. PFSellPay replaces it with
        /// a deep clone of the matching list entry, so that name is available for "handlername".
        /// </summary>
        private sys_user_Model m_OperUser = new sys_user_Model();
        public sys_user_Model OperUser
        {
            get { return m_OperUser; }
            set
            {
                m_OperUser = value;
                RaisePropertyChanged("OperUser");
            }
        }

        private string m_name;
        public string name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                RaisePropertyChanged("name");

            }
        }
        /// <summary>
        /// Upper bound for the prepaid amount in PFSellPay.
        /// </summary>
        private decimal m_advance;
        public decimal advance
        {
            get
            {
                return m_advance;
            }
            set
            {
                m_advance = value;
                RaisePropertyChanged("advance");
            }
        }
        private decimal m_amountofarrears;
        public decimal amountofarrears
        {
            get { return m_amountofarrears; }
            set { m_amountofarrears = value; RaisePropertyChanged("amountofarrears"); }
        }
        private decimal m_amountofdocuments;
        public decimal amountofdocuments
        {
            get { return m_amountofdocuments; }
            set { m_amountofdocuments = value; RaisePropertyChanged("amountofdocuments"); }
        }
        private decimal m_amountpaid;
        public decimal amountpaid
        {
            get
            {
                return m_amountpaid;
            }
            set
            {
                m_amountpaid = value;
                RaisePropertyChanged("amountpaid");
            }
        }
        /// <summary>
        /// Limit for FreeAmt alone and for PayAmt + FreeAmt. When dicParam lacks "tobepaid" it
        /// stays 0, so any positive entry is rejected.
        /// </summary>
        private decimal m_tobepaid;
        public decimal tobepaid
        {
            get
            {
                return m_tobepaid;
            }
            set
            {
                m_tobepaid = value;
                RaisePropertyChanged("tobepaid");
            }
        }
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
        /// Defaults to the bank with code "01" when one exists; otherwise it stays an empty model.
        /// </summary>
        private t_bi_bank_Model m_BankInfo = new t_bi_bank_Model();
        public t_bi_bank_Model BankInfo
        {
            get { return m_BankInfo; }
            set
            {
                m_BankInfo = value;
                RaisePropertyChanged("BankInfo");
            }
        }

        public DelegateCommand CloseCommand
        {
            get;
            set;
        }
        public DelegateCommand OKCommand
        {
            get;
            set;
        }
        public DelegateCommand BtCloseCommand
        {
            get;
            set;
        }

        public DelegateCommand ChoosePayWayCommand
        {
            get;
            set;
        }
        public DelegateCommand PayWayClickCommand
        {
            get;
            set;
        }
        /// <summary>
        /// Typed source lists that user and bank ids are resolved against.
        /// </summary>
        List<sys_user_Model> orgOperUserList = new List<sys_user_Model>();
        List<t_bi_bank_Model> orgBankList = new List<t_bi_bank_Model>();
        /// <summary>
        /// Set after a successful member refund and never reset. If settlement then fails and OK is
        /// pressed again, FinalyPay skips the member refund.
        /// </summary>
        private bool m_MemberRefunded = false;

        /// <summary>
        /// closeAction and OkcloseAction are stored for BaseClose and BaseOkClose. A missing key
        /// leaves its property at its default, but a value that is not numeric makes
        /// Convert.ToDecimal throw.
        /// </summary>
        public BillPFSellReturnPayViewModel(Action closeAction, Action OkcloseAction, Dictionary<Object, Object> dicParam)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(OKcommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.ChoosePayWayCommand = new DelegateCommand(choosePayWayCommand);
            this.PayWayClickCommand = new DelegateCommand(payWayClickCommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            orgOperUserList = sysUserBusiness.GetUserListWithAll().ToList();
            this.OperUserList = BaseHelper.ToObservableCollection<object>(orgOperUserList);
           
            OperUser.userid = CommBusiness.systemParam.SysUserModel.userid;
            orgBankList = DBBusiness.GetBankList();
            this.BankList = BaseHelper.ToObservableCollection<object>(orgBankList);

            // Default bank is the first entry with code "01".
            var oper = orgBankList.FirstOrDefault(c => c.code == "01");
            if (oper != null)
            {
                this.BankInfo = oper;
            }
            Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");

            #region    //待退合计

            // A null dictionary leaves every amount at 0 and BillID and BillNo at null.
            if (dicParam != null)
            {
                Object objValue = null;

                #region    //姓名

                objValue = null;
                dicParam.TryGetValue("name", out objValue);
                if (objValue != null)
                {
                    name = objValue.ToString();
                }
                #endregion

                #region    //预存款

                objValue = null;
                dicParam.TryGetValue("advance", out objValue);
                if (objValue != null)
                {
                    advance =Convert.ToDecimal(objValue);
                }
                #endregion

                #region    //欠款

                objValue = null;
                dicParam.TryGetValue("amountofarrears", out objValue);
                if (objValue != null)
                {
                    amountofarrears = Convert.ToDecimal(objValue);
                }
                #endregion

                #region    //赊销

                objValue = null;
                dicParam.TryGetValue("amountofdocuments", out objValue);
                if (objValue != null)
                {
                    amountofdocuments = Convert.ToDecimal(objValue);
                }
                #endregion

                #region    //已付

                objValue = null;
                dicParam.TryGetValue("amountpaid", out objValue);
                if (objValue != null)
                {
                    amountpaid = Convert.ToDecimal(objValue);
                }
                #endregion

                #region    //待退

                objValue = null;
                dicParam.TryGetValue("tobepaid", out objValue);
                if (objValue != null)
                {
                    tobepaid = Convert.ToDecimal(objValue);
                }
                #endregion

                #region    //订单ID

                objValue = null;
                dicParam.TryGetValue("billid", out objValue);
                if (objValue != null)
                {
                    BillID = objValue.ToString();
                }
                #endregion

                #region    //订单NO

                objValue = null;
                dicParam.TryGetValue("billno", out objValue);
                if (objValue != null)
                {
                    BillNo = objValue.ToString();
                }
                #endregion
            }
            #endregion
        }

        void Closecommand(object obj)
        {
            this.BaseClose();
        }

        /// <summary>
        /// Keeps the dialog open on any failure; PFSellPay has already shown the reason.
        /// </summary>
        void OKcommand(object obj)
        {
           
            if (PFSellPay() > 0)
            {
                this.BaseOkClose();
            }
        }
        
        /// <summary>
        /// Routes key buttons by their Name. Any other name, or an argument that is not a Button,
        /// does nothing.
        /// </summary>
        private void BtClosecommand(Object obj)
        {
            var btn = obj as System.Windows.Controls.Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    this.BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    OKcommand(null);
                }
            }
        }
        /// <summary>
        /// Returns 1 when settlement succeeds and -1 on any rejection. Checks run in order: amounts
        /// not negative, amounts within tobepaid, prepaid capped, handler and bank resolved,
        /// payment method present, member refund, settlement.
        /// </summary>
        int PFSellPay()
        {
            decimal FreeAmtTemp = 0;
            decimal PayAmtTemp =0;
            decimal prepaidAmtTemp = 0;

            decimal.TryParse(FreeAmt, out FreeAmtTemp);
            decimal.TryParse(PayAmt, out PayAmtTemp);
            decimal.TryParse(PrePaidAmt, out prepaidAmtTemp);

            // Only FreeAmt is checked against tobepaid on its own, in the else-if below.
            if (FreeAmtTemp < 0)
            {
                CMessageBox.Show("【免退金额】不能是负数");
                return -1;
            }
            if (PayAmtTemp < 0)
            {
                CMessageBox.Show("【退款金额】不能是负数");
                return -1;
            }
            else if(FreeAmtTemp>0 && FreeAmtTemp>tobepaid)
            {
                CMessageBox.Show("【免退金额】不能大于【待退金额】");
                return -1;
            }

            // Example: tobepaid 100, FreeAmt "30", PayAmt "80". The first checks pass because 30 ≤
            // 100, but 30 + 80 = 110 exceeds 100, so the entry is rejected.
            if (PayAmtTemp+ FreeAmtTemp  > tobepaid )
            {
                CMessageBox.Show("【免退金额】加【退款金额】\r\n不能大于【待退金额】");
                return -1;
            }
            // Example: PrePaidAmt "50" with advance 20 is sent as "20". A value at or below the
            // advance is sent as typed.
            if (prepaidAmtTemp > 0 && prepaidAmtTemp > advance)
            {
                prepaidAmtTemp = advance;
            }


            // Swaps the id-only handler for the full list entry. If no entry matches, the current
            // object is kept unchanged.
            if (!String.IsNullOrWhiteSpace(OperUser.userid))
            {
                var temoser = orgOperUserList.FirstOrDefault(c => c.userid == OperUser.userid);
                if (temoser != null)
                {
                    OperUser = temoser.DeepClone();
                }
            }


            // An empty bankid skips the lookup, and that empty id is then sent as "bankid".
            if (!String.IsNullOrWhiteSpace(BankInfo.bankid))
            {
                var tempBank = orgBankList.FirstOrDefault(c => c.bankid == BankInfo.bankid);
                if (tempBank != null)
                {
                    BankInfo = tempBank.DeepClone();
                }
            }

            // Checked before FinalyPay, so a member refund never runs without a selected payment
            // method.
            if (Payway == null || Payway.id == 0)
            {
                CMessageBox.Show(Constants.SelectPaywayFirst);
                return -1;
            }
            // Runs before SetSettlement, so a failed member refund stops the settlement.
            if (FinalyPay() < 0)
            {
                return -1;
            }


            // The keys here are the fields that SetSettlement receives. Every value is a string,
            // and prepaidamt is the capped amount.
            Dictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam.Add("billid",BillID);
            dicParam.Add("payamt", PayAmt);
            dicParam.Add("freeamt", FreeAmt);
            dicParam.Add("prepaidamt", prepaidAmtTemp.ToString());
            dicParam.Add("payway", Payway.payid);
            dicParam.Add("handlerid", OperUser.userid);
            dicParam.Add("handlername", OperUser.name);
            dicParam.Add("bankid", BankInfo.bankid);
            dicParam.Add("remark", Remark);
            var result = shopBillBusiness.SetSettlement(dicParam);

           
            // Shows the settlement message and returns -1, which leaves the dialog open for a
            // retry.
            if (!result.Success)
            {
                CMessageBox.Show("结算失败:" + result.Message);
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// Only code "02" triggers an extra step, a member-balance payment for the negated refund
        /// amount. Codes "03", "04" and any other code pass straight through. Example: PayAmt
        /// "25.5" with BillNo "X1" calls CommMemberPay with -25.5 and reference "RX1".
        /// </summary>
        int FinalyPay()
        {
            decimal number = 0;
            decimal.TryParse(PayAmt, out number);
            switch (Payway.code)
            {
                case "03":
                case "04":
                    break;
                case "02":
                    if (m_MemberRefunded)
                    {
                        break;
                    }
                    if (!CommViewModel.CommMemberPay(Payway, -number, ("R" + BillNo)))
                    {
                        return -1;
                    }
                    m_MemberRefunded = true;
                    break;
            }

            return 1;
        }

        private void choosePayWayCommand(Object obj)
        {
            ShowPayway = !ShowPayway;
        }

        /// <summary>
        /// Casts the argument directly, so an argument of another type throws; a null argument only
        /// closes the selector. The bank follows the payment method: the bank with code "01" by
        /// default, or the bank matching the method's bankid when it has one.
        /// </summary>
        private void payWayClickCommand(Object obj)
        {
            CommControls.SelectPaywayControl payControl = (CommControls.SelectPaywayControl)obj;
            PaywayinfoModel paywaymodel = null;
            if (payControl != null)
            {
                paywaymodel = payControl.GetSelectPayWay();
            }
            ShowPayway = false;
            if (paywaymodel == null)
            {
                return;
            }
            // This local shadows the BankInfo property. When no bank matches, the property keeps
            // its previous value.
            var BankInfo = orgBankList.FirstOrDefault(c => c.code == "01");
            if (!string.IsNullOrWhiteSpace(paywaymodel.bankid))
            {
                BankInfo = orgBankList.FirstOrDefault(c => c.bankid == paywaymodel.bankid);
            }
            if (BankInfo != null)
            {
                this.BankInfo = BankInfo;
            }
            Payway = paywaymodel;
        }
    }
}
