/*
 * Stores goods from a recent sale bill on a member's account. The user loads a bill with
 * searchCommand, either from a typed bill number or from the last bill, which fills SaleDetailList
 * with the sale's lines and takes the member from the bill. The user then ticks lines and sets
 * each line's vipcardnum with the plus, minus and row-check commands, which keep it between 0 and
 * the line's qty. OKCommand runs LeaveAdd, which checks the input, asks for confirmation, saves
 * product and quantity pairs through memberBusiness.MemberLeaveAdd, can print a receipt, and
 * stores the print switch as a parameter.
 */
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models.DBModels;
using Models.PrintModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 会员存货ViewModel
    /// </summary>
    public class MemberLeaveAddViewModel : BaseViewModel
    {
        #region 界面绑定变量

        /// <summary>
        /// Member starts as a fresh model. LeaveAdd will not save while it is null or its id is 0,
        /// so a real member must come from the loaded bill or from the change-member dialog.
        /// </summary>
        private MemberInfoModel m_Member = new MemberInfoModel();
        public MemberInfoModel Member { get { return m_Member; } set { m_Member = value; RaisePropertyChanged("Member"); } }

        //搜索内容
        private string m_InputCode;
        /// <summary>
        /// searchCommand clears this after a bill loads. LeaveAdd treats any non-blank value as a
        /// search still to run and does not save.
        /// </summary>
        public string InputCode { get { return m_InputCode; } set { m_InputCode = value; RaisePropertyChanged("InputCode"); } }
        //数字键盘标志
        private bool m_ShowNumKeyboard;
        public bool ShowNumKeyboard { get { return m_ShowNumKeyboard; } set { m_ShowNumKeyboard = value; RaisePropertyChanged("ShowNumKeyboard"); } }

        private string m_BillNo;
        public string BillNo { get { return m_BillNo; } set { m_BillNo = value; RaisePropertyChanged("BillNo"); } }

        /// <summary>
        /// The constructor overwrites this starting value with the stored parameter.
        /// </summary>
        private bool m_PrintFlag = true;
        public bool PrintFlag { get { return m_PrintFlag; } set { m_PrintFlag = value; RaisePropertyChanged("PrintFlag"); } }


        /// <summary>
        /// Stays null until the first search that succeeds. LeaveAdd takes null to mean no bill is
        /// loaded.
        /// </summary>
        private ObservableCollection<t_sale_detail_Model> m_SaleDetailList;

        public ObservableCollection<t_sale_detail_Model> SaleDetailList
        {
            get { return m_SaleDetailList; }
            set { m_SaleDetailList = value; RaisePropertyChanged("SaleDetailList"); }
        }

        /// <summary>
        /// This is the row that the plus, minus and row-check commands change.
        /// </summary>
        private t_sale_detail_Model m_SelectedItem;
        public t_sale_detail_Model SelectedItem
        {
            get { return m_SelectedItem; }
            set { m_SelectedItem = value; RaisePropertyChanged("SelectedItem"); }
        }


        //界面按钮

        //关闭
        public DelegateCommand CloseCommand { get; set; }
        //OK
        public DelegateCommand OKCommand { get; set; }

        //数字键盘选择
        public DelegateCommand ChooseNumKeyboardCommand { set; get; }
        //查询
        public DelegateCommand SearchCommand { set; get; }
        //更换会员    
        public DelegateCommand ChangeMemberCommand { set; get; }

        //数字减
        public DelegateCommand NumDecCommand { set; get; }
        //数字加
        public DelegateCommand NumAddCommand { set; get; }

        //数字键盘关闭
        public DelegateCommand BtCloseCommand { set; get; }

        //选择行检测
        public DelegateCommand SelectedCheckCommand { set; get; }

        //获取上一单
        public DelegateCommand GetLastBillCommand { set; get; }

        //获取焦点
        public DelegateCommand FocusCommand { set; get; }

        //打印开关
        public DelegateCommand ShowZeroCommand { set; get; }
        #endregion



        /// <summary>
        /// Read once in the constructor and written back only after a save succeeds, so changing
        /// the print switch and then cancelling does not persist it.
        /// </summary>
        private t_bi_parameter_Model PrintFlagParam;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="close"></param>
        /// <param name="okclose"></param>
        public MemberLeaveAddViewModel(Action close, Action okclose, Action _focus)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            SearchCommand = new DelegateCommand(searchCommand);
            ChangeMemberCommand = new DelegateCommand(changeMemberCommand);
            NumDecCommand = new DelegateCommand(numDecCommand);
            NumAddCommand = new DelegateCommand(numAddCommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            SelectedCheckCommand = new DelegateCommand(selectedCheckCommand);
            GetLastBillCommand = new DelegateCommand(getLastBillCommand);
            FocusCommand = new DelegateCommand(Focuscommand);
            ShowZeroCommand = new DelegateCommand(ShowZerocommand);

            _closeAction = close;
            _OkcloseAction = okclose;
            _ActionDo = _focus;

            // PrintFlag is true only when the stored value is exactly "1". Any other value turns
            // printing off.
            PrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberLeaveAddPrintFlag, "0");
            PrintFlag = (PrintFlagParam.value == "1" ? true : false);
        }

        private void ShowZerocommand(object obj)
        {
            PrintFlag = (PrintFlag ? false : true);
        }

        private void Focuscommand(object obj)
        {
            // Calls the focus action passed to the constructor.
            _ActionDo();
        }

        #region Action

        //关闭按钮
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        //OK按钮
        private void oKCommand(object obj)
        {
            // LeaveAdd returns -1 when a check stops it, when the user declines or when the save
            // fails, and 1 on success. The window closes only on success.
            if (LeaveAdd() < 0)
            {
                return;
            }
            BaseOkClose();
        }
 
       
        //选择数字键盘
        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        //存货

        private int LeaveAdd()
        {
            // With no list loaded, or with a bill number still typed in, a click on OK runs the
            // search instead of saving, and the user has to confirm again afterwards.
            if (SaleDetailList == null)
            {
                searchCommand(null);
                return -1;
            }

            if (!string.IsNullOrWhiteSpace(InputCode))
            {
                searchCommand(null);
                return -1;
            }

            if (Member == null || Member.id == 0)
            {
                CMessageBox.Show(Constants.MemberInvalidWarning);
                return -1;
            }
            var tmpSelectItem = SaleDetailList.FirstOrDefault(c => c.IsSelected);
            if (tmpSelectItem == null)
            {
                CMessageBox.Show(Constants.SelectLeaveAddProductFirst);
                return -1;
            }

            // The whole save is refused if any ticked line has a quantity of 0 or less. For
            // example, ticked lines with quantities 2 and 0 block the save of both lines.
            tmpSelectItem = SaleDetailList.FirstOrDefault(c => c.IsSelected && c.vipcardnum <= 0);
            if (tmpSelectItem != null)
            {
                CMessageBox.Show(Constants.LeaveAddProductZeroWarning);
                return -1;
            }

            if (CMessageBox.Show(Constants.ConfirmLeaveAdd, "会员存货", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return -1;
            }

            // After the check above, this holds every ticked line.
            var selid = SaleDetailList.ToList().FindAll(c => c.IsSelected && c.vipcardnum > 0);
            var pairs = new List<Dictionary<string, string>>();
            foreach (var item in selid)
            {
                Dictionary<string, string> pair = new Dictionary<string, string>();
                pair.Add("productname", item.productname);
                pair.Add("productid", item.productid);
                pair.Add("qty", item.vipcardnum.ToString());
                pairs.Add(pair);
            }

            // BillNo is the bill number from the last search that succeeded, so the saved items
            // refer to the lines shown.
            var res = memberBusiness.MemberLeaveAdd(Member, pairs, BillNo);

            if (!res.Success)
            {
                CMessageBox.Show(res.Message);
                return -1;
            }

            // Assumes the business layer returns the saved items as a list of this type when it
            // succeeds.
            var leaveItemList = (List<t_vip_leave_item_Model>)res.Data;

            if (PrintFlag)
            {
                var val = new List<t_vip_leave_item_Model>();
                foreach (var item in selid)
                {
                    // Receipt lines are matched to the saved items by productid, and the first
                    // match wins; ticked lines of the same product add up on that one receipt
                    // line. A ticked line with no returned item is left off the receipt but is
                    // still saved.
                    var c = leaveItemList.FirstOrDefault(k => k.productid != null && k.productid == item.productid);
                    if (c != null && val.Contains(c))
                    {
                        c.inputnum += (int)item.vipcardnum;
                    }
                    else if (c != null)
                    {
                        // For example, two ticked lines of one product with quantities 2 and 3
                        // give one receipt line with inputnum 5. The first line sets inputnum to
                        // 2, replacing any returned value, and the second adds 3.
                        c.inputnum = (int)item.vipcardnum;
                        c.code = item.productcode;
                        val.Add(c);
                    }
                }
                // The time is taken from CommBusiness and formatted as a string. The operator name
                // comes from the logged-in system user.
                var printin = new PrnVipOperInfo()
                {
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 10,
                    VipOperUser = Program.systemParam.SysUserModel.name,
                    GetLeaveItemList = val
                };
                PrnModelBusiness.PrnVipTickInfo(printin, Member, new PrnSendModel());
            }
            
            // Saved after printing, whether printing was on or off, so the next window opens with
            // the same choice.
            PrintFlagParam.value = (PrintFlag ? "1" : "0");
            DBBusiness.ParamBusiness.UpdateParameter(PrintFlagParam);
            CMessageBox.ShowOK(Constants.OperSuccessfully);
            return 1;
        }



        //查询
        private void searchCommand(object obj)
        {
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                CMessageBox.Show(Constants.InputBillNoFirst);
                return;
            }
            // Midnight at the start of yesterday. Bills from yesterday and today can match,
            // whatever the time of day.
            DateTime  beginDate = DateTime.Now.Date.AddDays(-1);

            var masters = masterDB.GetMasterListByBillNo(InputCode, beginDate);
            if (masters == null || masters.Count() <= 0)
            {
                CMessageBox.Show("未找到相关单据\r\n(仅查询最近两天的单据)");
                return;
            }

            t_sale_master_Model tsm = null;
            // A single match loads directly. Several matches open a dialog, and only a result of
            // false cancels; any other result reads the dialog's CurrentMaster.
            if (masters.Count == 1)
            {
                tsm = masters[0];
            }
            else
            {
                BillSelect bst = new BillSelect(masters);
                bool? res = bst.ShowDialog();
                if (res == false)
                {
                    return;
                }
                BillSelectViewModel bsvm = (BillSelectViewModel)bst.DataContext;
                tsm = bsvm.CurrentMaster;
            }

            if (tsm == null)
            {
                return;
            }

            // Replaces the list wholesale, so ticks and quantities from an earlier bill are lost.
            SaleDetailList = detailBusiness.GetdetaillistBysaleid<t_sale_detail_Model>(tsm.saleid).ToObservableCollection();

            BillNo = tsm.billno;
            // A bill without a vipid keeps the member that was already set, for example one picked
            // with the change-member dialog.
            if (!string.IsNullOrWhiteSpace(tsm.vipid))
            {
                Member = memberBusiness.QueryVIP<MemberInfoModel>(tsm.vipid);
            }
            // Cleared so that LeaveAdd does not treat the bill number as a pending search.
            InputCode = "";
        }

        //查询上一单
        private void getLastBillCommand(object obj)
        {
            // Reuses the normal search path, so the date window and the selection dialog for
            // several matches still apply.
            var mast = masterDB.GetLastedSaleMaster();
            if (mast != null)
            {
                InputCode = mast.billno;
                searchCommand(null);
            }
        }

        //更换会员
        private void changeMemberCommand(object obj)
        {
            MemberRead mv = new MemberRead(EnumMemberReadType.OnlyForMemberRead, false, 0);
            bool? res = mv.ShowDialog();

            // Only a result of false cancels. A non-null member from the dialog then becomes the
            // current member.
            if (res == false)
            {
                return;
            }
            MemberReadViewModel mvm = (MemberReadViewModel)mv.DataContext;
            if (mvm.Member == null)
            {
                return;
            }

           
            if (Member == null)
            {
                Member = new MemberInfoModel();
            }

            Member = mvm.Member.DeepClone();
        }

        //数字键盘关闭
        private void BtClosecommand(object obj)
        {
            // Only a Button argument hides the keyboard. Any other argument leaves it open. The
            // keyOk button also runs the search on the typed code.
            Button bt = obj as Button;
            if (bt != null)
            {
                if (bt.Name == "keyOk")
                {
                    searchCommand(null);
                }

                ShowNumKeyboard = false;
            }
        }


        //数字键盘-，条码数量-
        void numDecCommand(object obj)
        {
            if (SelectedItem ==null)
            {
                return;
            }

            // Together with numAddCommand this keeps vipcardnum between 0 and qty. With qty 3, the
            // plus command stops at 3 and the minus command stops at 0.
            if (SelectedItem.vipcardnum > 0)
                SelectedItem.vipcardnum--;
        }
        //数字键盘+  条码数量+
        private void numAddCommand(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }

            if (SelectedItem.vipcardnum < SelectedItem.qty)
                SelectedItem.vipcardnum++;
        }

        #endregion

        
        void selectedCheckCommand(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }

            // A row with quantity 0 gets its full sale quantity. For example, qty 4 gives
            // vipcardnum 4. A quantity the user has already set is kept.
            if (SelectedItem.vipcardnum == 0)
            {
                SelectedItem.vipcardnum = SelectedItem.qty;
            }
        }
    }
}
