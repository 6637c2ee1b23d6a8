/*
 * View model for a member screen that looks up a member by typed code or card read, lists the
 * member's stored items, lets the user pick items and quantities, and submits the pickup.
 * searchCommand finds the member through MemberSearchViewModel and loads the member's items into
 * LeaveItemList. BindData then filters that list into BindList according to ZeroFlag. oKCommand
 * runs LeaveDec, which checks the input, asks for confirmation and sometimes a password, and sends
 * the chosen rows to memberBusiness. On success it prints a ticket and then calls BaseOkClose.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class MemberLeaveDecViewModel : BaseViewModel
    {
        /// <summary>
        /// Member starts as an empty model with id 0, which LeaveDec treats as no member loaded and
        /// answers by running a search instead of submitting.
        /// </summary>
        private MemberInfoModel m_Member = new MemberInfoModel();
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
            }
        }
        /// <summary>
        /// LeaveDec refuses to submit while InputCode is non-blank and searches with it instead; a
        /// successful search sets it back to an empty string.
        /// </summary>
        private string m_InputCode;
        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        private bool m_ShowNumKeyboard;
        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        /// <summary>
        /// ZeroFlag decides whether BindData keeps items whose stored num is 0; ShowZeroCommand
        /// only flips it, and the list changes when BindData runs again.
        /// </summary>
        private bool m_ZeroFlag;
        public bool ZeroFlag
        {
            get { return m_ZeroFlag; }
            set
            {
                m_ZeroFlag = value;
                RaisePropertyChanged("ZeroFlag");
            }
        }

        /// <summary>
        /// BindData assigns a new collection to BindList rather than refilling this one, so the
        /// view must bind to the property and not hold on to the first instance.
        /// </summary>
        private ObservableCollection<t_vip_leave_item_Model> m_BindList = new ObservableCollection<t_vip_leave_item_Model>();
        public ObservableCollection<t_vip_leave_item_Model> BindList
        {
            get { return m_BindList; }
            set
            {
                m_BindList = value;
                RaisePropertyChanged("BindList");
            }
        }
        /// <summary>
        /// Unfiltered result of the last successful GetMemberLeaveItemList call, and null until one
        /// succeeds; BindData returns an empty list while it is null.
        /// </summary>
        private List<t_vip_leave_item_Model> LeaveItemList;

        private t_vip_leave_item_Model m_SelectedItem;
        public t_vip_leave_item_Model SelectedItem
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
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }

        public DelegateCommand SearchCommand { get; set; }
        public DelegateCommand NumDecCommand { get; set; }
        public DelegateCommand NumAddCommand { get; set; }
        public DelegateCommand ZeroCheckCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand FocusCommand { get; set; }
        public DelegateCommand ShowZeroCommand { get; set; }

        #region  构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public MemberLeaveDecViewModel(Action close, Action okclose, Action _focus)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            SearchCommand = new DelegateCommand(searchCommand);
            NumDecCommand = new DelegateCommand(numDecCommand);
            NumAddCommand = new DelegateCommand(numAddCommand);
            ZeroCheckCommand = new DelegateCommand(zeroCheckCommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            FocusCommand = new DelegateCommand(Focuscommand);
            ShowZeroCommand = new DelegateCommand(ShowZerocommand);
            // _focus is what FocusCommand invokes later; close and okclose are only stored here.
            _closeAction = close;
            _OkcloseAction = okclose;
            _ActionDo = _focus;
        }
        #endregion

        private void ShowZerocommand(object obj)
        {
            // Only the flag changes here; the shown rows stay the same until zeroCheckCommand or a
            // new search calls BindData.
            this.ZeroFlag = (this.ZeroFlag ? false : true);
        }

        private void Focuscommand(object obj)
        {
            _ActionDo();
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// BaseOkClose runs only when LeaveDec returns 1. Every -1 path leaves the window open:
        /// failed checks, a declined confirmation, a cancelled password or a server error.
        /// </summary>
        public void oKCommand(object obj)
        {
            if (LeaveDec() < 0)
            {
                return;
            }
            BaseOkClose();
        }

        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        /// <summary>
        /// Returns 1 on success and -1 otherwise. The input checks come first, then the
        /// confirmation, then the password. The user is asked to confirm only once the selection
        /// has passed every check.
        /// </summary>
        private int LeaveDec()
        {
            #region 参数检查
            if (this.Member == null || Member.id == 0)
            {
                // Pressing OK with a code typed but no member loaded performs the lookup and
                // returns -1, so OK must be pressed again to submit.
                searchCommand(null);
                return -1;
            }
            if (!string.IsNullOrWhiteSpace(InputCode))
            {
                searchCommand(null);
                return -1;
            }
            t_vip_leave_item_Model item = this.BindList.FirstOrDefault(c => c.IsSelected == true);
            if (item == null)
            {
                CMessageBox.Show(Constants.SelectLeaveDecProductFirst);
                return -1;
            }
            // One selected row with inputnum of 0 or less blocks the whole submission; such rows
            // are not skipped.
            item = this.BindList.FirstOrDefault(c => c.IsSelected == true && c.inputnum <= 0);
            if (item != null)
            {
                CMessageBox.Show(Constants.LeaveAddProductZeroWarning );
                return -1;
            }

            // For example, a selected row with num 3 and inputnum 5 shows a message naming the
            // item and both quantities, and nothing is sent.
            item = this.BindList.FirstOrDefault(c => c.IsSelected == true && c.inputnum > c.num);
            if (item != null)
            {
                CMessageBox.Show("商品[" + item.name + "]\r\n取货数量[" + item.inputnum + "]超过存货数量[" + item.num + "]\r\n不允许取货");
                return -1;
            }

            if (CMessageBox.Show(Constants.ConfirmLeaveDec, "会员取货", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return -1;
            }

            // The password dialog appears only when the VipPassword setting is "1", the member's
            // isvipmoney is 1, and the member has a non-blank password; a false dialog result
            // cancels.
            if (Program.systemParam.VipPassword == "1" && this.Member.isvipmoney == 1 && !string.IsNullOrWhiteSpace(this.Member.password))
            {
                var fPwd = new MemberInputPWD(Member.password);
                if (fPwd.ShowDialog() == false)
                {
                    return -1;
                }
            }

            // Each selected row with a positive inputnum becomes one dictionary with productname,
            // productid and qty, where qty is the quantity as text; an inputnum of 2 gives "2".
            List<t_vip_leave_item_Model> nLeaveItemList = this.BindList.ToList().FindAll(c => c.IsSelected && c.inputnum > 0);
            List<Dictionary<string, string>> dictlist = new List<Dictionary<string, string>>();
            foreach (t_vip_leave_item_Model item1 in nLeaveItemList)
            {
                Dictionary<string, string> d = new Dictionary<string, string>();
                d.Add("productname", item1.name);
                d.Add("productid", item1.productid);
                d.Add("qty", item1.inputnum.ToString());
                dictlist.Add(d);
            }
            var r = memberBusiness.MemberLeaveDec(Member, dictlist);
            if (!r.Success)
            {
                CMessageBox.Show(r.Message);
                return -1;
            }
            #endregion

            #region  获取数据 打印
            // Rows from the server result are matched to the submitted rows by productid and given
            // this request's inputnum and code, so the ticket shows the quantities taken. A
            // submitted item with no match in the result is left off the ticket.
            var list = r.Data as List<t_vip_leave_item_Model>;
            List<t_vip_leave_item_Model> itemList = new List<t_vip_leave_item_Model>();
            foreach (t_vip_leave_item_Model item2 in nLeaveItemList)
            {
                var d = list.FirstOrDefault(c => c.productid == item2.productid);
                if (d != null)
                {
                    d.inputnum = item2.inputnum;
                    d.code = item2.code;
                    itemList.Add(d);
                }
            }
            // The operation time is formatted to the second, and the operator is the current
            // system user's name.
            PrnVipOperInfo p = new PrnVipOperInfo()
            {
                VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                VipOperType = 11,
                VipOperUser = Program.systemParam.SysUserModel.name,
                GetLeaveItemList = itemList
            };
            PrnModelBusiness.PrnVipTickInfo(p, Member, new PrnSendModel());
            CMessageBox.ShowOK(Constants.OperSuccessfully);
            #endregion
            return 1;

        }

        /// <summary>
        /// The code source is chosen first, then the lookup runs. When an IC reader port is
        /// configured (anything but NONE, compared case-insensitively), a blank code or one exactly
        /// 10 characters long is replaced by a card read. The card value is written back to
        /// InputCode.
        /// </summary>
        private void searchCommand(object obj)
        {
            #region
            string _inputcode = InputCode;
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                if (string.IsNullOrWhiteSpace(_inputcode) || _inputcode.Length == 10)
                {
                    _inputcode = ICCard.ReadCard();
                    InputCode = _inputcode;
                }
            }
            if (string.IsNullOrWhiteSpace(_inputcode))
            {
                CMessageBox.Show(Constants.InputMemberCardFrist);
                return;
            }
            #endregion

            #region
            MemberSearchViewModel search = new MemberSearchViewModel();
            search.GetMember(_inputcode, false,true);
            // A member counts as found only with a non-zero id; otherwise the current Member and
            // list stay unchanged.
            if (search.Member != null && search.Member.id != 0)
            {
                this.Member = search.Member.DeepClone();
                var r = memberBusiness.GetMemberLeaveItemList(Member.vipid);
                if (!r.Success)
                {
                    CMessageBox.Show(r.Message);
                    return ;
                }
                // InputCode is cleared only after the items are bound, so the next OK press goes
                // on to submission instead of searching again.
                LeaveItemList = r.Data as List<t_vip_leave_item_Model>;
                BindData();
                InputCode = "";
                return;
            }
            else
            {
                CMessageBox.Show(Constants.MemberEmptyWarning);
                return;
            }
            #endregion
        }

        /// <summary>
        /// The list is cleared and then replaced. With ZeroFlag false, rows with num 0 are hidden.
        /// For example, nums 0, 2 and 5 show two rows, while ZeroFlag true shows all three.
        /// </summary>
        private void BindData()
        {
            //会员取货
            this.BindList.Clear();
            if (LeaveItemList == null)
            {
                return;
            }
            if (!ZeroFlag)
            {
                BindList = LeaveItemList.FindAll(c => c.num != 0).ToObservableCollection();
                return;
            }
            BindList = LeaveItemList.ToObservableCollection();
        }

        /// <summary>
        /// A button named keyOk searches with the current code before the keypad is hidden. Any
        /// other button only hides it, and a parameter that is not a Button does nothing.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            Button b = obj as Button;
            if (b == null)
            {
                return;
            }

            if (b.Name == "keyOk")
            {
                searchCommand(null);
            }
            ShowNumKeyboard = false;
            return;
        }

        /// <summary>
        /// Decrements the selected row's inputnum but never below 0; with no selected row nothing
        /// happens.
        /// </summary>
        private void numDecCommand(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.inputnum > 0)
            {
                SelectedItem.inputnum--;
            }
        }

        /// <summary>
        /// Increments only while inputnum is below the stored num, so a row with num 3 stops at 3.
        /// </summary>
        private void numAddCommand(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }
            if (SelectedItem.inputnum < SelectedItem.num)
            {
                SelectedItem.inputnum++;
            }
        }

        /// <summary>
        /// Rebuilds BindList from LeaveItemList using the current ZeroFlag, without querying the
        /// server again.
        /// </summary>
        private void zeroCheckCommand(object obj)
        {
            BindData();
        }
    }
}
