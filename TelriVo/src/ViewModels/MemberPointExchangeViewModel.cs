/*
 * View model for a two-tab member gift screen. Tab 0 spends a member's current points on gifts
 * chosen from the catalogue, and tab 1 hands out gifts listed for a card by the business layer's
 * query. SelectedTabIndex decides which path the search and OK commands take. Each path reads a
 * card code (typed, or from the IC reader), loads the member, checks the ticked gifts and their
 * quantities, asks for confirmation and calls the business layer. It can then print a ticket and
 * save the print flag. PrintFlag and PrintFlagParam are loaded once in the constructor and shared
 * by both paths.
 */
namespace TelriVo.ViewModels
{
    using TelriVo.CommControls.CMessageBox;
    using Models.Commands;
    using ComBusinessLayer.BaseBusiness;
    using Models.DBModels;
    using Models.PrintModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Controls;

    public class MemberPointExchangeViewModel : BaseViewModel
    {
        #region property
        /// <summary>
        /// Starts as an empty model instead of null, so Point2Product's id check treats a screen
        /// with no search yet as having no member. A successful search replaces it with a deep
        /// copy.
        /// </summary>
        private MemberInfoModel m_Member = new MemberInfoModel();
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set { m_Member = value; RaisePropertyChanged("Member"); }
        }

        /// <summary>
        /// Member for the pickup tab, filled from the first element of the query result and reset
        /// to an empty model when that element is missing.
        /// </summary>
        private MemberInfoModel m_RecvMember = new MemberInfoModel();
        public MemberInfoModel RecvMember
        {
            get { return m_RecvMember; }
            set { m_RecvMember = value; RaisePropertyChanged("RecvMember"); }
        }

        /// <summary>
        /// Card code typed on the exchange tab. The IC reader may overwrite it, and it is cleared
        /// after each search that gets past the empty-input check.
        /// </summary>
        private string m_InputCode;
        public string InputCode
        {
            get { return m_InputCode; }
            set { m_InputCode = value; RaisePropertyChanged("InputCode"); }
        }

        private bool m_ShowNumKeyboard;
        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set { m_ShowNumKeyboard = value; RaisePropertyChanged("ShowNumKeyboard"); }
        }

        /// <summary>
        /// The default true is replaced in the constructor by the stored parameter. It is written
        /// back only after a successful exchange or pickup, so toggling it and then cancelling
        /// leaves the stored value unchanged.
        /// </summary>
        private bool m_PrintFlag = true;
        public bool PrintFlag
        {
            get { return m_PrintFlag; }
            set
            {
                m_PrintFlag = value; RaisePropertyChanged("PrintFlag");
            }
        }

        /// <summary>
        /// Gift catalogue for the exchange tab; the IsSelected and qty of each item decide what is
        /// exchanged and what it costs. GetGiftList replaces the whole collection.
        /// </summary>
        private ObservableCollection<t_vip_gift_set_Model> m_GiftList = new ObservableCollection<t_vip_gift_set_Model>();
        public ObservableCollection<t_vip_gift_set_Model> GiftList
        {
            get { return m_GiftList; }
            set { m_GiftList = value; RaisePropertyChanged("GiftList"); }
        }

        /// <summary>
        /// Row that the plus and minus commands act on; it is separate from the IsSelected tick
        /// that decides what gets exchanged.
        /// </summary>
        private t_vip_gift_set_Model m_SelectedItem;
        public t_vip_gift_set_Model SelectedItem
        {
            get { return m_SelectedItem; }
            set { m_SelectedItem = value; RaisePropertyChanged("SelectedItem"); }
        }

        /// <summary>
        /// Value 1 routes search and OK to the pickup path. Any other value sends search to the
        /// point exchange, while OK runs the exchange only for 0 and closes without action for
        /// other values.
        /// </summary>
        private int m_SelectedTabIndex;
        public int SelectedTabIndex
        {
            get { return m_SelectedTabIndex; }
            set { m_SelectedTabIndex = value; RaisePropertyChanged("SelectedTabIndex"); }
        }

        /// <summary>
        /// Gifts waiting for pickup, replaced from the second element of the query result.
        /// </summary>
        private ObservableCollection<t_vip_gift_set_Model> m_ReceivingList = new ObservableCollection<t_vip_gift_set_Model>();
        public ObservableCollection<t_vip_gift_set_Model> ReceivingList
        {
            get { return m_ReceivingList; }
            set { m_ReceivingList = value; RaisePropertyChanged("ReceivingList"); }
        }

        private t_vip_gift_set_Model m_SelectedReceivingItem;
        public t_vip_gift_set_Model SelectedReceivingItem
        {
            get { return m_SelectedReceivingItem; }
            set { m_SelectedReceivingItem = value; RaisePropertyChanged("SelectedReceivingItem"); }
        }

        private bool m_ReceivingShowNumKeyboard;
        public bool ReceivingShowNumKeyboard
        {
            get { return m_ReceivingShowNumKeyboard; }
            set { m_ReceivingShowNumKeyboard = value; RaisePropertyChanged("ReceivingShowNumKeyboard"); }
        }

        private string m_RecvInputCode;
        public string RecvInputCode
        {
            get { return m_RecvInputCode; }
            set { m_RecvInputCode = value; RaisePropertyChanged("RecvInputCode"); }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand SearchCommand { get; set; }
        public DelegateCommand NumDecCommand { get; set; }
        public DelegateCommand NumAddCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand TabChangeCommand { get; set; }
        public DelegateCommand ReceivingNumDecCommand { get; set; }
        public DelegateCommand ReceivingNumAddCommand { get; set; }
        public DelegateCommand ReceivingChooseNumKeyboardCommand { get; set; }

        #endregion
        /// <summary>
        /// Parameter row read in the constructor and reused as the object passed to
        /// UpdateParameter, so the save goes back to that same row.
        /// </summary>
        private t_bi_parameter_Model PrintFlagParam;
        public MemberPointExchangeViewModel(Action close, Action okclose)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            SearchCommand = new DelegateCommand(searchCommand);
            NumDecCommand = new DelegateCommand(numDecCommand);
            NumAddCommand = new DelegateCommand(numAddCommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            TabChangeCommand = new DelegateCommand(tabChangeCommand);
            ReceivingNumDecCommand = new DelegateCommand(receivingNumDecCommand);
            ReceivingNumAddCommand = new DelegateCommand(receivingNumAddCommand);
            ReceivingChooseNumKeyboardCommand = new DelegateCommand(receivingChooseNumKeyboardCommand);
            
            // The two close callbacks are kept in fields that this class does not declare, so they
            // come from BaseViewModel.
            _closeAction = close;
            _OkcloseAction = okclose;

            // Loads the catalogue before the print flag; on failure it shows the message and
            // leaves GiftList empty, and construction still completes.
            GetGiftList();

            PrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberPointExchgPrintFlag, "0");
            // Only the exact string "1" turns printing on; any other stored value means off.
            PrintFlag = (PrintFlagParam.value == "1" ? true : false);
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// A negative result from either path keeps the window open so the user can correct the
        /// input; only after success, or for an unknown tab, does BaseOkClose run.
        /// </summary>
        private void oKCommand(object obj)
        {
            switch (SelectedTabIndex)
            {
                case 0:
                    if (Point2Product() < 0) 
                    {
                        return;
                    }
                    break;

                case 1:
                    if (Receive() < 0)
                    {
                        return;
                    }
                    break;

                default:
                    break;
            }

            BaseOkClose();
        }

        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        /// <summary>
        /// Returns -1 at the first failed step and 1 on success. Steps run in this order: member
        /// loaded, at least one gift ticked, no ticked gift at zero quantity, enough points, user
        /// confirmation, server call.
        /// </summary>
        private int Point2Product()
        {
            if (Member == null || Member.id == 0)
            {
                // With no member loaded, OK runs a search with whatever is in InputCode and still
                // returns -1, so the user must press OK again once the member appears.
                searchCommand(null);
                return -1;
            }

            t_vip_gift_set_Model selmod = GiftList.FirstOrDefault(c => c.IsSelected == true);
            if (selmod == null)
            {
                CMessageBox.Show(Constants.SelectMemberGiftFirst, "积分兑换");
                return -1;
            }

            // A ticked gift left at zero or below blocks the whole exchange instead of being
            // skipped quietly.
            selmod = GiftList.FirstOrDefault(c => c.IsSelected == true && c.qty <= 0.0M);
            if (selmod != null)
            {
                CMessageBox.Show(Constants.CheckExchangedNumWarning, "积分兑换");
                return -1;
            }

            // Each selected gift adds its point value times its quantity, and the total is rounded to two places
            // with Math.Round's default to-even rule, e.g. 10.125 becomes 10.12. The balance check
            // and the local deduction below both use this same total.
            decimal sumpoint = Math.Round(GiftList.ToList().FindAll(c => c.IsSelected == true && c.qty > 0.0M).Sum(c => c.point * c.qty), 2);
            // Example: nowpoint 50 with gifts of 20 points at qty 2 and 5 points at qty 1 gives
            // sumpoint 45, so the check passes and 5 points remain after the deduction.
            if (Member.nowpoint < sumpoint)
            {
                CMessageBox.Show(Constants.NowPointLessThanUsePoint);
                return -1;
            }

            if (CMessageBox.Show(Constants.ConfirmPointExchange, "积分兑换", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return -1;
            }

            // Uses the same filter as sumpoint, so the business layer receives exactly the gifts
            // that were priced and checked.
            List<t_vip_gift_set_Model> exchgiftlist = GiftList.ToList().FindAll(c => c.IsSelected && c.qty > 0m);
            BusunessResult result = memberBusiness.MemberPoint2Product(Member, exchgiftlist);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            else
            {
                // The balance is reduced locally only after the business layer reports success;
                // the member is not reloaded, so the screen shows this computed balance.
                Member.nowpoint -= sumpoint;

                // Ticket operation type 12. Each printed line takes decnum from the gift's point
                // value, whereas the pickup ticket uses the quantity.
                if (PrintFlag)
                {
                    //打印
                    PrnVipOperInfo prnvipoper = new PrnVipOperInfo
                    {
                        VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                        VipOperType = 12,
                        VipOperUser = Program.systemParam.SysUserModel.name,
                    };

                    // The deep copy lets CardNumList be replaced for the printout without changing
                    // the Member bound to the screen.
                    MemberInfoModel mispmem = Member.DeepClone();
                    List<t_vip_cardnum_total_Model> PrnCardNumList = new List<t_vip_cardnum_total_Model>();
                    foreach (t_vip_gift_set_Model item in exchgiftlist)
                    {
                        PrnCardNumList.Add(new t_vip_cardnum_total_Model
                        {
                            decnum = item.point,
                            name = item.productname,
                            code = item.productcode,
                        });
                    }
                    mispmem.CardNumList = PrnCardNumList;
                    PrnModelBusiness.PrnVipTickInfo(prnvipoper, mispmem, new PrnSendModel());
                }

                // Saves the current checkbox state so the next time the screen opens, it starts
                // with the same print choice.
                PrintFlagParam.value = PrintFlag ? "1" : "0";
                DBBusiness.ParamBusiness.UpdateParameter(PrintFlagParam);

                CMessageBox.ShowOK(Constants.OperSuccessfully);

                return 1;
            }
        }

        /// <summary>
        /// Public entry for the search button; the OK paths and the keypad's OK button also call
        /// it.
        /// </summary>
        public void searchCommand(object obj)
        {
            switch (SelectedTabIndex)
            {
                case 1:
                    receivingsearchCommand();
                    break;

                default:
                    searchPointExchange();
                    break;
            }
        }

        /// <summary>
        /// If a reader port is configured (any value other than "NONE", compared
        /// case-insensitively), an empty code or a code of exactly 10 characters triggers a card
        /// read that replaces the code. With a reader, "12345" is used as typed, while "" reads the
        /// card.
        /// </summary>
        private void searchPointExchange()
        {
            string inputcard = InputCode;
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                if (string.IsNullOrWhiteSpace(inputcard) || inputcard.Length == 10)
                {
                    inputcard = ICCard.ReadCard();
                    InputCode = inputcard;
                }
            }

            if (string.IsNullOrWhiteSpace(inputcard))
            {
                CMessageBox.Show(Constants.InputMemberCardFrist);
                return;
            }

            MemberSearchViewModel memsearch = new MemberSearchViewModel();
            memsearch.GetMember(inputcard, false, true);
            // A failed lookup only shows a warning and keeps the previously loaded Member.
            if (memsearch.Member != null && memsearch.Member.id != 0)
            {
                // Copied so later edits such as the point deduction do not reach the search view
                // model's instance.
                Member = memsearch.Member.DeepClone();
            }
            else
            {
                CMessageBox.Show(Constants.MemberEmptyWarning);
            }
            // Runs whether or not a member was found, ready for the next card.
            InputCode = "";
        }

        /// <summary>
        /// Clears first so a failed call leaves an empty catalogue instead of stale gifts. On
        /// success, result.Data is cast to a list of gift models and wrapped in a new collection.
        /// </summary>
        private void GetGiftList()
        {
            GiftList.Clear();
            BusunessResult result = memberBusiness.GetMemberGiftList();
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            GiftList = BaseHelper.ToObservableCollection((List<t_vip_gift_set_Model>)result.Data);
        }

        /// <summary>
        /// Handles the keypad's buttons. Only "keyOk" runs a search, and any button closes both
        /// tabs' keypads. A parameter that is not a Button changes nothing.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            Button btnobj = obj as Button;
            if (btnobj != null)
            {
                switch (btnobj.Name)
                {
                    case "keyClose":
                        break;
                    case "keyOk":
                        searchCommand(null);
                        break;
                    default:
                        break;
                }

                ShowNumKeyboard = false;
                ReceivingShowNumKeyboard = false;
            }
        }

        /// <summary>
        /// Decrements only while qty is above zero, so a quantity of 0 stays at 0.
        /// </summary>
        private void numDecCommand(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (SelectedItem.qty > 0.0M)
            {
                SelectedItem.qty--;
            }
        }

        /// <summary>
        /// No upper bound here; the point total is checked against the balance only when OK runs.
        /// </summary>
        private void numAddCommand(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }

            SelectedItem.qty++;
        }

        /// <summary>
        /// Bound to a command but does nothing; tab-dependent behaviour reads SelectedTabIndex
        /// directly.
        /// </summary>
        private void tabChangeCommand(object obj)
        {
        }

        /// <summary>
        /// Same step-down rule as numDecCommand, applied to the pickup list's selected row.
        /// </summary>
        private void receivingNumDecCommand(object obj)
        {
            if (SelectedReceivingItem == null)
            {
                return;
            }

            if (SelectedReceivingItem.qty > 0.0M)
            {
                SelectedReceivingItem.qty--;
            }
        }

        /// <summary>
        /// No upper bound here; the business layer's verify call is the only later check on pickup
        /// quantities.
        /// </summary>
        private void receivingNumAddCommand(object obj)
        {
            if (SelectedReceivingItem == null)
            {
                return;
            }

            SelectedReceivingItem.qty++;
        }

        /// <summary>
        /// Toggles the pickup tab's keypad independently of the exchange tab's keypad.
        /// </summary>
        private void receivingChooseNumKeyboardCommand(object obj)
        {
            ReceivingShowNumKeyboard = !ReceivingShowNumKeyboard;
        }

        /// <summary>
        /// Uses the same card-reader rule as searchPointExchange. The query returns ArrayData with
        /// the member at index 0 and the pickup list at index 1.
        /// </summary>
        private void receivingsearchCommand()
        {
            string inputcard = RecvInputCode;
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                if (string.IsNullOrWhiteSpace(inputcard) || inputcard.Length == 10)
                {
                    inputcard = ICCard.ReadCard();
                    RecvInputCode = inputcard;
                }
            }

            if (string.IsNullOrWhiteSpace(inputcard))
            {
                CMessageBox.Show(Constants.InputMemberCardFrist);
                return;
            }

            BusunessResult result = memberBusiness.queryPoint2product(inputcard);
            if (!result.Success)
            {
                // On failure RecvInputCode is not cleared, so the code stays for another attempt.
                CMessageBox.Show(result.Message);
                return;
            }

            if (result.ArrayData.Length > 0 && result.ArrayData[0] != null)
            {
                RecvMember = (MemberInfoModel)result.ArrayData[0];
            }
            else
            {
                RecvMember = new MemberInfoModel();
            }

            if (result.ArrayData.Length > 1 && result.ArrayData[1] != null)
            {
                ReceivingList = (ObservableCollection<t_vip_gift_set_Model>)result.ArrayData[1];
            }
            else
            {
                ReceivingList = new ObservableCollection<t_vip_gift_set_Model>();
            }

            RecvInputCode = "";
        }

        /// <summary>
        /// Follows Point2Product's order of checks but has no point balance check and no local
        /// deduction; success comes from verifyPoint2product and returns 1, and every failure
        /// returns -1.
        /// </summary>
        private int Receive()
        {
            if (RecvMember == null || RecvMember.id == 0)
            {
                // With no member loaded, OK only runs the pickup search, because SelectedTabIndex
                // is 1 here.
                searchCommand(null);
                return -1;
            }

            t_vip_gift_set_Model selmod = ReceivingList.FirstOrDefault(c => c.IsSelected == true);
            if (selmod == null)
            {
                CMessageBox.Show(Constants.SelectMemberGiftFirst, "线上兑换取货");
                return -1;
            }

            selmod = ReceivingList.FirstOrDefault(c => c.IsSelected == true && c.qty <= 0.0M);
            if (selmod != null)
            {
                CMessageBox.Show(Constants.CheckExchangedNumWarning, "线上兑换取货");
                return -1;
            }

            if (CMessageBox.Show(Constants.ConfirmRecvPointGift, "线上兑换取货", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return -1;
            }

            // Only ticked rows with a positive quantity go to the business layer, matching the
            // checks above.
            List<t_vip_gift_set_Model> exchgiftlist = ReceivingList.ToList().FindAll(c => c.IsSelected && c.qty > 0m);
            BusunessResult result = memberBusiness.verifyPoint2product(RecvMember, exchgiftlist);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            else
            {
                // Ticket operation type 13. Each printed line carries the picked-up quantity in
                // decnum.
                if (PrintFlag)
                {
                    //打印
                    PrnVipOperInfo prnvipoper = new PrnVipOperInfo
                    {
                        VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                        VipOperType = 13,
                        VipOperUser = Program.systemParam.SysUserModel.name,
                    };

                    // Copied so the printout's CardNumList does not replace the one on the bound
                    // RecvMember.
                    MemberInfoModel mispmem = RecvMember.DeepClone();
                    List<t_vip_cardnum_total_Model> PrnCardNumList = new List<t_vip_cardnum_total_Model>();
                    foreach (t_vip_gift_set_Model item in exchgiftlist)
                    {
                        PrnCardNumList.Add(new t_vip_cardnum_total_Model
                        {
                            decnum = item.qty,
                            name = item.productname,
                            code = item.productcode,
                        });
                    }
                    mispmem.CardNumList = PrnCardNumList;
                    PrnModelBusiness.PrnVipTickInfo(prnvipoper, mispmem, new PrnSendModel());
                }

                // Saves the print choice only after a successful pickup, as in the exchange path.
                PrintFlagParam.value = PrintFlag ? "1" : "0";
                DBBusiness.ParamBusiness.UpdateParameter(PrintFlagParam);

                CMessageBox.ShowOK(Constants.OperSuccessfully);

                return 1;
            }
        }
    }
}
