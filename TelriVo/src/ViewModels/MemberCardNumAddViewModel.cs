/*
 * Drives a dialog that sells a count-card package to a member and records the purchase. The
 * constructor loads the package list and the detail rows of the first package. It also loads a
 * default pay method looked up by code "01", the salesman list, a new bill number and the saved
 * print-flag parameter. Choosing a package reloads its detail rows and puts its sale price into
 * the amount text; the plus and minus commands then change row counts. OK runs AddCardNum, which
 * validates, charges through FinalyPay when needed, records the purchase, optionally prints, opens
 * the drawer and saves the print flag. m_PaidPayway and m_PaidAmt remember a completed charge, so
 * a retry after a later failure does not charge again.
 */
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models.DBModels;
using Models.PrintModels;
using TelriVo.CommControls.CMessageBox;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class MemberCardNumAddViewModel : BaseViewModel
    {
        /// <summary>
        /// The two actions go into base-class fields; Closecommand ends through BaseClose and
        /// oKCommand through BaseOkClose.
        /// </summary>
        public MemberCardNumAddViewModel(Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            OKCommand = new Models.Commands.DelegateCommand(oKCommand);
            ChoosePayWayCommand = new Models.Commands.DelegateCommand(choosePayWayCommand);
            PayWayClickCommand = new Models.Commands.DelegateCommand(this.payWayClickCommand);
            SelectionChangedCommand = new Models.Commands.DelegateCommand(selectionChangedComand);
            SelectionChangedComand = new Models.Commands.DelegateCommand(selectionChangedComand);
            ChooseNumKeyboardCommand = new Models.Commands.DelegateCommand(chooseNumKeyboardCommand);
            BtCloseCommand = new Models.Commands.DelegateCommand(btCloseCommand);
            NumDecCommand = new Models.Commands.DelegateCommand(numDecCommand);
            NumAddCommand = new Models.Commands.DelegateCommand(numAddCommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            CardNumComboList = memberBusiness.QueryVIPCardNumComboList<t_vip_cardnum_combo_Model>().ToObservableCollection();
            // The detail grid starts with the first package's rows; when the package list is
            // empty, CardNumSetList stays null.
            if (CardNumComboList.Count > 0)
            {
                var typeid = CardNumComboList[0].typeid;
                CardNumSetList = memberBusiness.QueryVIPCardNumSetList<t_vip_cardnum_set_Model>(typeid).ToObservableCollection();

            }
            Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");

            //订单业务员
            orgSalesManList = sysUserBusiness.GetSalesManList(true).ToList();
            // orgSalesManList keeps the typed users so AddCardNum can look one up by userid;
            // SalesManList is an object-typed collection for binding.
            SalesManList = orgSalesManList.ToObservableCollection<object>();
            //订单编号
            BillNo = memberBusiness.GetMemberBillNo();
            // The parameter is read per SID with "0" as its default. PrintFlag is true only when
            // the stored value is exactly "1". AddCardNum writes the flag back after a successful
            // purchase, so the last choice carries over to the next dialog.
            PrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberCardNumAddPrintFlag, "0");
            //是否打印小票
            PrintFlag = PrintFlagParam.value == "1" ? true : false;
        }

        public Models.DBModels.MemberInfoModel Member
        {
            get { return m_Member; }
            set { m_Member = value; RaisePropertyChanged("Member"); }
        }

        public Models.DBModels.PaywayinfoModel Payway
        {
            get { return m_Payway; }
            set { m_Payway = value; RaisePropertyChanged("Payway"); }
        }



        public Models.DBModels.sys_user_Model SalesMan
        {
            get { return m_SalesMan; }
            set { m_SalesMan = value; RaisePropertyChanged("SalesMan"); }
        }

        public string PayAmtText
        {
            get { return m_PayAmtText; }
            set { m_PayAmtText = value; RaisePropertyChanged("PayAmtText"); }
        }
        public bool ShowPayway
        {
            get { return m_ShowPayway; }
            set { m_ShowPayway = value; RaisePropertyChanged("ShowPayway"); }
        }
        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; RaisePropertyChanged("Remark"); }
        }

        public ObservableCollection<t_vip_cardnum_combo_Model> CardNumComboList
        {
            get { return m_CardNumComboList; }
            set { m_CardNumComboList = value; RaisePropertyChanged("CardNumComboList"); }
        }

        public ObservableCollection<t_vip_cardnum_set_Model> CardNumSetList
        {
            get { return m_CardNumSetList; }
            set { m_CardNumSetList = value; RaisePropertyChanged("CardNumSetList"); }
        }
        public t_vip_cardnum_set_Model SelectedDetailItem
        {
            get { return m_SelectedDetailItem; }
            set { m_SelectedDetailItem = value; RaisePropertyChanged("SelectedDetailItem"); }
        }
        public ObservableCollection<object> SalesManList
        {
            get { return m_SalesManList; }
            set { m_SalesManList = value; RaisePropertyChanged("SalesManList"); }
        }

        public bool PrintFlag
        {
            get { return m_PrintFlag; }
            set { m_PrintFlag = value; RaisePropertyChanged("PrintFlag"); }
        }

        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set { m_ShowNumKeyboard = value; RaisePropertyChanged("ShowNumKeyboard"); }
        }


        public Models.Commands.DelegateCommand CloseCommand { get; set; }
        public Models.Commands.DelegateCommand OKCommand { get; set; }
        public Models.Commands.DelegateCommand SelectionChangedCommand { get; set; }
        public Models.Commands.DelegateCommand ChoosePayWayCommand { get; set; }
        public Models.Commands.DelegateCommand PayWayClickCommand { get; set; }
        public Models.Commands.DelegateCommand SelectionChangedComand { get; set; }
        public Models.Commands.DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public Models.Commands.DelegateCommand BtCloseCommand { get; set; }
        public Models.Commands.DelegateCommand NumDecCommand { get; set; }
        public Models.Commands.DelegateCommand NumAddCommand { get; set; }


        /// <summary>
        /// Starts as an empty model and is replaced with the record that MemberAddNum returns after
        /// a successful purchase.
        /// </summary>
        private Models.DBModels.MemberInfoModel m_Member = new Models.DBModels.MemberInfoModel();

        private Models.DBModels.PaywayinfoModel m_Payway;
        /// <summary>
        /// Filled from PayAmtText in AddCardNum, or from the paid amount once payment has gone
        /// through. Text that does not parse leaves it at 0.
        /// </summary>
        public decimal PayAmt;
        /// <summary>
        /// Set only after FinalyPay succeeds. While it is non-null, AddCardNum reuses it and
        /// m_PaidAmt instead of charging again.
        /// </summary>
        private PaywayinfoModel m_PaidPayway;
        private decimal m_PaidAmt;
        private string m_PayAmtText;
        private bool m_ShowPayway;
        private string m_Remark;
        private ObservableCollection<t_vip_cardnum_combo_Model> m_CardNumComboList;
        private ObservableCollection<t_vip_cardnum_set_Model> m_CardNumSetList;
        private t_vip_cardnum_set_Model m_SelectedDetailItem;
        private bool m_ShowNumKeyboard;
        public string BillNo;
        private t_bi_parameter_Model PrintFlagParam;

        /// <summary>
        /// Starts as an empty user so that AddCardNum can read SalesMan.userid without a null
        /// check.
        /// </summary>
        private Models.DBModels.sys_user_Model m_SalesMan = new Models.DBModels.sys_user_Model();

        private ObservableCollection<object> m_SalesManList = new ObservableCollection<object>();
        /// <summary>
        /// The constructor overwrites this default with the stored parameter.
        /// </summary>
        private bool m_PrintFlag = true;

        List<Models.DBModels.sys_user_Model> orgSalesManList = new List<Models.DBModels.sys_user_Model>();



        private void Closecommand(object obj)
        {
            BaseClose();
        }

        private void oKCommand(object obj)
        {
            // Every failing path in AddCardNum returns -1, which leaves the dialog open so the
            // user can correct the input.
            if (AddCardNum() < 0)
                return;

            BaseOkClose();
        }

        /// <summary>
        /// 是否显示数字键盘
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        private void btCloseCommand(object obj)
        {
            ShowNumKeyboard = false;
        }

        void choosePayWayCommand(object obj)
        {
            ShowPayway = !ShowPayway;
        }


        /// <summary>
        /// Expects the pay-method picker control as the parameter; a different type makes the cast
        /// throw. The picker is hidden even when nothing was chosen, and in that case Payway keeps
        /// its previous value.
        /// </summary>
        void payWayClickCommand(object obj)
        {
            PaywayinfoModel selectPayway = null;

            CommControls.SelectPaywayControl payControl = (CommControls.SelectPaywayControl)obj;
            if (payControl != null)
            {
                selectPayway = payControl.GetSelectPayWay();
            }

            ShowPayway = false;


            if (selectPayway == null) return;

            Payway = selectPayway;

        }

        /// <summary>
        /// Acts as single selection: it clears every selected package, then marks the clicked one.
        /// It reloads that package's detail rows and copies each loaded cardnum into cardnumorg.
        /// PayAmtText is set to the sale price, for example 199.00m becomes "199.00".
        /// </summary>
        void selectionChangedComand(object obj)
        {

            if (obj == null)
                return;

            var model = (t_vip_cardnum_combo_Model)obj;

            if (model != null)
            {
                var selectedList = CardNumComboList.ToList().FindAll(c => c.IsSelected);
                foreach (var item in selectedList)
                {
                    item.IsSelected = false;
                }

                model.IsSelected = true;

                CardNumSetList = memberBusiness.QueryVIPCardNumSetList<t_vip_cardnum_set_Model>(model.typeid).ToObservableCollection();
                foreach (var iModel in CardNumSetList)
                {
                    iModel.cardnumorg = iModel.cardnum;
                }

                PayAmtText = model.salemoney.ToString();

            }



        }

        /// <summary>
        /// 购买次卡套餐
        /// </summary>
        /// <returns></returns>
        private int AddCardNum()
        {
            // Exactly one selected package is required; zero or more than one is refused with a
            // message.
            int itemCount = CardNumComboList.Where(c => c.IsSelected).Count();
            if (itemCount == 0)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.MemberCardNumComboSelectFirst, (int)CMessageBoxImage.None);
                return -1;
            }else if(itemCount>1)
            {
                CMessageBox.Show(Constants.MemberByCardNumComboByOne, (int)CMessageBoxImage.None);
                return -1;
            }
            if (CardNumSetList.Count <= 0)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.MemberCardNumComboNoDetailWarning, (int)CMessageBoxImage.None);
                return -1;
            }


            // Text that does not parse leaves PayAmt at 0. Once a charge has gone through, the
            // amount actually paid replaces whatever was typed.
            decimal.TryParse(PayAmtText, out PayAmt);
            if (m_PaidPayway != null)
                PayAmt = m_PaidAmt;

            var selectModel = CardNumComboList.Where(c => c.IsSelected).FirstOrDefault();
            if (selectModel == null) return -1;

            // With a package price of 200, a payment of 150 is refused, 250 asks for confirmation
            // and 200 goes on without a prompt.
            if (PayAmt < selectModel.salemoney)
            {
                CMessageBox.Show("收款金额不能小于套餐金额", (int)CMessageBoxImage.None);
                return -1;
            }


            if (PayAmt > selectModel.salemoney && CMessageBox.Show("收款金额大于套餐金额\r\n是否继续？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                return -1;

            //需要收款时校验支付方式
            if (PayAmt > (decimal)0 && m_PaidPayway == null)
            {
                if (Payway == null || Payway.id == 0)
                {
                    CMessageBox.Show(Constants.SelectPaywayFirst, (int)CMessageBoxImage.None);
                    return -1;
                }

                //最终操作
                if (FinalyPay() < 0)
                    return -1;
                // Recorded right after the charge, so a later failure such as a rejected
                // MemberAddNum lets the retry skip charging.
                m_PaidPayway = Payway;
                m_PaidAmt = PayAmt;
            }
            // Restores the pay method that was actually charged, even if the picker was changed
            // after payment.
            if (m_PaidPayway != null)
                Payway = m_PaidPayway;



            // When a salesman is chosen, a deep clone of the matching list entry replaces it; with
            // no match, SalesMan stays as it is.
            if (!string.IsNullOrWhiteSpace(SalesMan.userid))
            {
                var findSalesMan = orgSalesManList.Find(c => c.userid == SalesMan.userid);

                if (findSalesMan != null)
                {
                    SalesMan = findSalesMan.DeepClone();
                }
            }


            // Both the paid amount and the package price are passed, so an overpayment the user
            // confirmed reaches the business layer as it is.
            var rst = memberBusiness.MemberAddNum(Member, Payway, SalesMan, selectModel.typeid, PayAmt, selectModel.salemoney, BillNo, CardNumSetList.ToList(), Remark);
            if (!rst.Success)
            {
                CMessageBox.Show(rst.Message, (int)CMessageBoxImage.None);
                return -1;
            }

            Member = (MemberInfoModel)rst.Data;

            if (PrintFlag)
            {
                // The ticket uses the payment amount, not the package price, and the time comes
                // from CommBusiness.GetDateTimeNow.
                var vipOpModel = new PrnVipOperInfo()
                {
                    VipOperPayType = Payway.name,
                    VipOperPayMoney = PayAmt,
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 3,/*卡项购买*/
                    VipOperUser = Program.systemParam.SysUserModel.name
                };
                var prnControlModel = new PrnSendModel()
                {
                    JudgeOpenBoxCmd = Payway.opendrawer
                };

                PrnModelBusiness.PrnVipTickInfo(vipOpModel, Member, prnControlModel);
            }

            // Runs whether or not a ticket was printed.
            PrnModelBusiness.OpenDrawerCmdByPayway(Payway);

            // The print choice is saved only after a successful purchase.
            PrintFlagParam.value = PrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(PrintFlagParam);

            CMessageBox.ShowOK(ComBusinessLayer.BaseBusiness.Constants.BuySuccessfully);

            return 1;
        }

        /// <summary>
        /// 最终操作
        /// </summary>
        /// <returns></returns>
        private int FinalyPay()
        {
            // Returns -1 only when the payment call reports failure. Codes "03" and "04" share
            // CommWechatPay. Any code without a case needs no charge step and returns 1.
            switch (Payway.code)
            {
                case "03":
                case "04":
                    if (!CommViewModel.CommWechatPay(this.Payway, PayAmt, BillNo))
                        return -1;
                    break;
                case "02"://余额
                    if (!CommViewModel.CommMemberPay(Payway, PayAmt, BillNo))
                        return -1;
                    break;
            }


            return 1;
        }



        /// <summary>
        /// Works on the row passed as the parameter and stops at zero: a count of 1 becomes 0, and
        /// 0 stays 0.
        /// </summary>
        private void numDecCommand(object obj)
        {
            if (obj == null)
                return;

            var model = (t_vip_cardnum_set_Model)obj;

            if (model != null)
            {
                if (model.cardnum > (decimal)0)
                {
                    model.cardnum--;
                }
            }


        }

        /// <summary>
        /// 点击加号事件
        /// </summary>
        /// <param name="obj"></param>
        private void numAddCommand(object obj)
        {
            // Works on SelectedDetailItem rather than on a parameter, so it raises whichever row
            // is currently selected; there is no upper limit.
            if (SelectedDetailItem == null)
                return;

            SelectedDetailItem.cardnum++;
        }
    }
}
