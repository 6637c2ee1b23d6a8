/*
 * Backs a wholesale sales bill list screen, where the user filters bills by time range, creator,
 * status and sender and sees the selected bill's lines and totals. The constructor wires the
 * commands, loads users and senders, then calls PFSellInit to set default filters. The query
 * command passes the filters to shopBillBusiness.GetPFSellList, replaces the master list, selects
 * the first bill and calls the selection handler, which rebuilds the detail lines and the four
 * totals. New, edit and delete each check the online flag and a permission, then re-run the query
 * on success. Print and settle act on the selected bill.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 批发销售单
    /// </summary>
    public class BillPFSellViewModel : BaseViewModel
    {

        /// <summary>
        /// 批发销售单列表
        /// </summary>
        private ObservableCollection<t_pf_sell_master_Model> m_PFSellMasterList = new ObservableCollection<t_pf_sell_master_Model>();
        /// <summary>
        /// Each query assigns a new collection here rather than filling the old one, so the
        /// setter's notification is what tells the bound list to refresh.
        /// </summary>
        public ObservableCollection<t_pf_sell_master_Model> PFSellMasterList
        {
            get { return m_PFSellMasterList; }
            set
            {
                m_PFSellMasterList = value;
                RaisePropertyChanged("PFSellMasterList");
            }
        }

        /// <summary>
        /// 批发销售单明细
        /// </summary>
        private ObservableCollection<t_pf_sell_detail_Model> m_PFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();

        /// <summary>
        /// Holds a sorted copy of the selected bill's lines, rebuilt by
        /// PFSellMasterSelectionChangedcomand; the totals below are summed from this collection.
        /// </summary>
        public ObservableCollection<t_pf_sell_detail_Model> PFSellDetailList
        {
            get { return m_PFSellDetailList; }
            set
            {
                m_PFSellDetailList = value;
                RaisePropertyChanged("PFSellDetailList");
            }
        }

        /// <summary>
        /// 查询起始时间
        /// </summary>
        private DateTime m_PFSellStartTime = new DateTime();

        /// <summary>
        /// Setting this only raises change notification; the detail lines and totals follow it only
        /// when PFSellMasterSelectionChangedcomand runs.
        /// </summary>
        private t_pf_sell_master_Model m_SelectedPFSellMaster;
        /// <summary>
        /// 当选中单据发生变更的时候
        /// </summary>
        public t_pf_sell_master_Model SelectedPFSellMaster
        {
            get { return m_SelectedPFSellMaster; }
            set
            {
                m_SelectedPFSellMaster = value;
                RaisePropertyChanged("SelectedPFSellMaster");
            }
        }

        public DateTime PFSellStartTime
        {
            get
            {
                // Reading start silently replaces a start later than the end with yesterday's
                // midnight and raises no notification. Example: start tomorrow 00:00 and end today
                // 23:59:59 make this return yesterday 00:00.
                if (m_PFSellStartTime > m_PFSellEndTime)
                {
                    m_PFSellStartTime = System.DateTime.Today.AddDays(-1);
                }
                return m_PFSellStartTime;
            }
            set
            {
                m_PFSellStartTime = value;
                RaisePropertyChanged("PFSellStartTime");
            }
        }

        /// <summary>
        /// 查询结束时间
        /// </summary>
        private DateTime m_PFSellEndTime = new DateTime();
        public DateTime PFSellEndTime
        {
            get
            {
                return m_PFSellEndTime;
            }
            set
            {
                m_PFSellEndTime = value;
                RaisePropertyChanged("PFSellEndTime");
            }
        }

        /// <summary>
        /// 制单人id
        /// </summary>
        private string m_PFSellCreateID = "";
        /// <summary>
        /// Passed as a string to GetPFSellList; PFSellInit sets "0" as the all-creators default.
        /// </summary>
        public string PFSellCreateID
        {
            get
            {
                return m_PFSellCreateID;
            }
            set
            {
                m_PFSellCreateID = value;

                RaisePropertyChanged("PFSellCreateID");
            }
        }


        /// <summary>
        /// 用户类用来保存制单人模糊查询的结果
        /// </summary>
        private List<sys_user_Model> UserList;
        /// <summary>
        /// 保存显示制单人模糊查询的结果
        /// </summary>
        private ObservableCollection<object> m_ShowUserList = new ObservableCollection<object>();
        /// <summary>
        /// Filled from UserList in PFSellInit, typed as object so the bound list can show
        /// sys_user_Model items.
        /// </summary>
        public ObservableCollection<object> ShowUserList
        {
            get { return m_ShowUserList; }
            set
            {
                m_ShowUserList = value;
                RaisePropertyChanged("ShowUserList");
            }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        private ObservableCollection<object> m_ShowSignStatusList = new ObservableCollection<object>();
        /// <summary>
        /// Holds anonymous items with id and name; the id values are the ones stored in
        /// PFSellStatus.
        /// </summary>
        public ObservableCollection<object> ShowSignStatusList
        {
            get { return m_ShowSignStatusList; }
            set
            {
                m_ShowSignStatusList = value;
                RaisePropertyChanged("ShowSignStatusList");
            }
        }

        /// <summary>
        /// 单据状态
        /// </summary>
        private int m_PFSellStatus;
        /// <summary>
        /// Sent to the query as -1 for all, 0 or 1; a bill's status of 1 blocks edit and delete and
        /// is required for settlement.
        /// </summary>
        public int PFSellStatus
        {
            get { return m_PFSellStatus; }
            set
            {
                m_PFSellStatus = value;
                RaisePropertyChanged("PFSellStatus");
            }
        }

        /// <summary>
        /// 保存显示发货方模糊查询的结果
        /// </summary>
        private ObservableCollection<object> m_ShowSenderList = new ObservableCollection<object>();
        /// <summary>
        /// Built in the constructor from the business layer's sender list plus an appended "全部"
        /// entry whose empty code matches the empty PFSellSender default.
        /// </summary>
        public ObservableCollection<object> ShowSenderList
        {
            get { return m_ShowSenderList; }
            set
            {
                m_ShowSenderList = value;
                RaisePropertyChanged("ShowSenderList");
            }
        }
        /// <summary>
        /// 发货方
        /// </summary>
        private string m_PFSellSender = "";
        public string PFSellSender
        {
            get
            {
                return m_PFSellSender;
            }
            set
            {
                m_PFSellSender = value;
                RaisePropertyChanged("PFSellSender");
            }
        }

        /// <summary>
        /// 批发销售单数量合计
        /// </summary>
        private decimal m_PFSellTotalOrderedQty = 0;
        /// <summary>
        /// This and the next three totals are zeroed and re-summed by
        /// PFSellMasterSelectionChangedcomand whenever the selection is processed.
        /// </summary>
        public decimal PFSellTotalOrderedQty
        {
            get
            {
                return m_PFSellTotalOrderedQty;
            }
            set
            {
                m_PFSellTotalOrderedQty = value;
                RaisePropertyChanged("PFSellTotalOrderedQty");
            }
        }

        /// <summary>
        /// 批发销售单实发数量合计
        /// </summary>
        private decimal m_PFSellTotalQty = 0;
        public decimal PFSellTotalQty
        {
            get
            {
                return m_PFSellTotalQty;
            }
            set
            {
                m_PFSellTotalQty = value;
                RaisePropertyChanged("PFSellTotalQty");
            }
        }

        /// <summary>
        /// 批发销售单赠送数量合计
        /// </summary>
        private decimal m_PFSellTotalPresentQty = 0;
        public decimal PFSellTotalPresentQty
        {
            get
            {
                return m_PFSellTotalPresentQty;
            }
            set
            {
                m_PFSellTotalPresentQty = value;
                RaisePropertyChanged("PFSellTotalPresentQty");
            }
        }

        /// <summary>
        /// 批发销售单总计金额（应付金额）
        /// </summary>
        private decimal m_PFSellTotalAmt = 0;
        public decimal PFSellTotalAmt
        {
            get
            {
                return m_PFSellTotalAmt;
            }
            set
            {
                m_PFSellTotalAmt = value;
                RaisePropertyChanged("PFSellTotalAmt");
            }
        }


        /// <summary>
        /// 查询按钮事件
        /// </summary>
        public DelegateCommand PFSellQueryCommand { get; set; }

        /// <summary>
        /// 批发销售单列表选中项改变事件
        /// </summary>
        public DelegateCommand PFSellMasterSelectionChangedComand { get; set; }

        /// <summary>
        /// 打印事件
        /// </summary>
        public DelegateCommand BillPFPrintCommand { get; set; }

        /// <summary>
        /// 新建销售订单命令
        /// </summary>
        public DelegateCommand NewBillCommand { get; set; }

        /// <summary>
        /// 修改销售订单命令
        /// </summary>
        public DelegateCommand EditBillCommand { get; set; }

        /// <summary>
        /// 删除销售订单命令
        /// </summary>
        public DelegateCommand DeleteBillCommand { get; set; }

        /// <summary>
        /// 关闭窗口命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 结算销售订单命令
        /// </summary>
        public DelegateCommand PayBillCommand { get; set; }

        /// <summary>
        /// Commands are created first, then UserList and ShowSenderList are loaded; PFSellInit must
        /// come after UserList is filled because it copies that list into ShowUserList.
        /// </summary>
        public BillPFSellViewModel()
        {
            PFSellQueryCommand = new DelegateCommand(PFSellQuerycommand);
            PFSellMasterSelectionChangedComand = new DelegateCommand(PFSellMasterSelectionChangedcomand);
            BillPFPrintCommand = new DelegateCommand(BillPFPrintCommandEvent);
            NewBillCommand = new DelegateCommand(NewBillcommand);
            EditBillCommand = new DelegateCommand(EditBillcommand);
            DeleteBillCommand = new DelegateCommand(DeleteBillcommand);
            CloseCommand = new DelegateCommand(Closecommand);
            PayBillCommand = new DelegateCommand(payBillCommand);
            UserList = sysUserBusiness.GetUserListWithAll().ToList();
            var Sender = shopBillBusiness.GetSenderList();
            // Appended after the fetched senders, so the all-senders entry is listed last.
            Sender.Add(new t_bi_otherdata_Model() { code = "", name = "全部" });
            ShowSenderList = Sender.ToObservableCollection<object>();
            PFSellInit();
        }

        #region 事件
        /// <summary>
        /// 关闭窗口命令
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            // Closes the window through the base class, then calls CommViewModel.ExitBusiness.
            BaseClose();
            CommViewModel.ExitBusiness();
        }

        /// <summary>
        /// 初始化页面信息
        /// </summary>
        private void PFSellInit()
        {
            // End is set before start because the start getter compares against the end; with the
            // end still at DateTime's default minimum, a read of start would reset it to
            // yesterday. Example: today 00:00 plus one day minus one second gives today 23:59:59.
            PFSellEndTime = System.DateTime.Today.AddDays(1).AddSeconds(-1);
            PFSellStartTime = System.DateTime.Today;
            ShowUserList = UserList.ToObservableCollection<object>();
            PFSellCreateID = "0"; //默认为全部

            //订单状态，全部，未审核，已审核
            ShowSignStatusList.Clear();
            // The ids match the status values the query sends and the status checks in edit,
            // delete and settle.
            ShowSignStatusList.Add(new { id = -1, name = "全部" });
            ShowSignStatusList.Add(new { id = 0, name = "未审核" });
            ShowSignStatusList.Add(new { id = 1, name = "已审核" });
            PFSellStatus = -1;//单据状态默认为-1 全部

            PFSellSender = "";//发货方
        }

        /// <summary>
        /// 查询批发销售单列表
        /// </summary>
        /// <param name="obj"></param>
        private void PFSellQuerycommand(object obj)
        {
            // Every command that reaches the server begins with this offline guard and shows the
            // same warning.
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }

            // Since the start getter first turns a later start into yesterday 00:00, this warning
            // appears only when the end is before yesterday 00:00; start tomorrow with end today
            // 23:59:59 passes and queries from yesterday.
            if (PFSellStartTime > PFSellEndTime)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.EndTimeLessThanStartTimeWarning,CMessageBoxButton.OK,"");
                return;
            }
            // All five filters go to the business layer together; on failure its message is shown
            // and the current list is left unchanged.
            BusunessResult result = shopBillBusiness.GetPFSellList(PFSellStartTime, PFSellEndTime, PFSellCreateID, PFSellStatus, PFSellSender);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, CMessageBoxButton.OK, "");
                return;
            }

            // On success the code relies on result.Data being a List<t_pf_sell_master_Model>; the
            // cast fails otherwise.
            PFSellMasterList = ((List<t_pf_sell_master_Model>)(result.Data)).ToObservableCollection();

            // Setting the selection does not reload the lines, so the totals are recomputed here
            // for the first row. With no rows, the selection is cleared and the lines and totals
            // are emptied.
            if (PFSellMasterList.Count > 0)
            {
                SelectedPFSellMaster = PFSellMasterList[0];

                // The handler ignores its argument, so null is passed.
                PFSellMasterSelectionChangedcomand(null);
            }
            else
            {
                SelectedPFSellMaster = null;
                PFSellMasterSelectionChangedcomand(null);
            }
        }

        /// <summary>
        /// 批发销售单列表选中项改变事件
        /// </summary>
        /// <param name="obj"></param>
        private void PFSellMasterSelectionChangedcomand(object obj)
        {
            // Zeroing the totals and clearing the lines first means a null selection or a bill
            // with no DetailList ends with an empty grid and zero totals.
            PFSellTotalQty = 0;
            PFSellTotalOrderedQty = 0;
            PFSellTotalAmt = 0;
            PFSellTotalPresentQty = 0;

            PFSellDetailList.Clear();

            if (SelectedPFSellMaster != null && SelectedPFSellMaster.DetailList != null)
            {
                //按照序号正序
                PFSellDetailList = SelectedPFSellMaster.DetailList.OrderBy(c => c.isort).ToObservableCollection();
                // Each total is summed over the sorted copy. Example: lines with qty 3 and 2 and
                // amt 30 and 20 give PFSellTotalQty 5 and PFSellTotalAmt 50.
                PFSellTotalQty = PFSellDetailList.Sum(c => c.qty);
                PFSellTotalOrderedQty = PFSellDetailList.Sum(c => c.orderedqty);
                PFSellTotalAmt = PFSellDetailList.Sum(c => c.amt);
                PFSellTotalPresentQty = PFSellDetailList.Sum(c => c.presentqty);

            }
        }

        /// <summary>
        /// 新建批发销售单命令
        /// </summary>
        /// <param name="obj"></param>
        private void NewBillcommand(object obj)
        {
            // Order of checks: online flag, then the PF_SELL_SAVE permission, then the dialog.
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            // A denied permission returns without a message here; any feedback comes from
            // CheckPermission itself.
            PermissionResult result = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission.PF_SELL_SAVE);
            if (!result.permission)
            {
                return;
            }
            var window = new UI.BillPFSellMain();
            // ShowDialog returns bool?, so only an explicit true reloads the list; false or null
            // leave it as it is.
            bool? isRefesh = window.ShowDialog();
            if (isRefesh == true)
            {
                PFSellQuerycommand(null);
            }
        }

        /// <summary>
        /// 修改批发销售单命令
        /// </summary>
        /// <param name="obj"></param>
        private void EditBillcommand(object obj)
        {
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            // The PF_SELL_UPDATE permission is checked before the selection, so a user without it
            // gets no prompt to select a bill.
            PermissionResult result = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission.PF_SELL_UPDATE);
            if (!result.permission)
            {
                return;
            }
            if (SelectedPFSellMaster == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SelectBillFirst,CMessageBoxButton.OK,"");
                return;
            }
            // Status 1 marks an audited bill, which can no longer be edited.
            if (SelectedPFSellMaster.status == 1)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.BillIsSigned, CMessageBoxButton.OK, "");
                return;
            }
            // The selected bill is handed to the edit window; after a true result the list is
            // re-queried, which also replaces the selection.
            var window = new UI.BillPFSellMain(SelectedPFSellMaster);
            bool? isRefesh = window.ShowDialog();
            if (isRefesh == true)
            {
                PFSellQuerycommand(null);
            }
        }

        /// <summary>
        /// 删除批发销售单
        /// </summary>
        /// <param name="obj"></param>
        private void DeleteBillcommand(object obj)
        {
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            if (SelectedPFSellMaster == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SelectBillFirst, CMessageBoxButton.OK, "");
                return;
            }
            if (SelectedPFSellMaster.status == 1)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.BillIsSignedNotDelete, CMessageBoxButton.OK, "");
                return;
            }
            // The confirmation comes before the PF_SELL_DEL permission check, so a user may
            // confirm and then be refused.
            if (CMessageBox.Show("是否删除批发销售单？", "批发销售单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                return;
            PermissionResult result = CommViewModel.CheckPermission(ComBusinessLayer.BaseBusiness.EnumPermission.PF_SELL_DEL);
            if (!result.permission)
            {
                return;
            }
            // Deletion is by billid; a failure shows the business message and skips the log and
            // refresh.
            BusunessResult deleteResult = shopBillBusiness.DeletePFSell(SelectedPFSellMaster.billid);
            if (!deleteResult.Success)
            {
                CMessageBox.Show(deleteResult.Message, CMessageBoxButton.OK, "");
                return;
            }
            CMessageBox.ShowOK(ComBusinessLayer.BaseBusiness.Constants.OperSuccessfully,"");
            // Logged before the refresh because PFSellQuerycommand replaces SelectedPFSellMaster,
            // and billno must come from the deleted bill.
            ClientSynBusiness.SynSysLog("PC批发销售单", "删除批发销售单 单据号:[" + SelectedPFSellMaster.billno + "]");
            PFSellQuerycommand(null);
        }
                          
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="obj"></param>
        private void BillPFPrintCommandEvent(object obj)
        {
            // No selection or online check is made here; the business call receives the selected
            // bill and the lines currently shown.
            List<Models.PrintModels.PrnTicketInfo> data = new List<Models.PrintModels.PrnTicketInfo>();
            data = shopBillBusiness.GetBillPFSellPrnInfo(SelectedPFSellMaster, PFSellDetailList.ToList());
            // A null or empty ticket list ends printing silently.
            if (data == null || data.Count <= 0)
                return;
            Models.PrintModels.PrnSendModel prnSendModel = new Models.PrintModels.PrnSendModel();
            prnSendModel.PrnTicketNums = 1;
            PrnModelBusiness.PrnBillBusinessInfo(data, Program.sysPrnParam, prnSendModel);
        }
        #endregion
        /// <summary>
        /// Settlement is only offered for audited bills: online flag, selection and status 1 are
        /// checked in that order.
        /// </summary>
        private void payBillCommand(object obj)
        {
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning, CMessageBoxButton.OK, "");
                return;
            }
            if (SelectedPFSellMaster == null)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.SelectBillFirst, CMessageBoxButton.OK, "");
                return;
            }
            if (SelectedPFSellMaster.status!=1)
            {
                CMessageBox.Show("单据未审核，不能结算", CMessageBoxButton.OK, "");
                return;
            }
            // Loads the settlement data for the bill; on failure the message is prefixed with
            // "结算失败:".
            BusunessResult result = shopBillBusiness.FindPFSaleSettlement(SelectedPFSellMaster.billid);
            if (!result.Success)
            {
                CMessageBox.Show("结算失败:" + result.Message, CMessageBoxButton.OK, "");
                return;
            }
            Dictionary<object, object> data = (Dictionary<object, object>)result.Data;
            // Dictionary.Add throws on a duplicate key, so the returned dictionary must not
            // already hold "billid" or "billno".
            data.Add("billid", SelectedPFSellMaster.billid);
            data.Add("billno", SelectedPFSellMaster.billno);
            var win = new UI.BillPFSellPay(data);

            // The dialog's result is not used and the list is not re-queried afterwards.
            win.ShowDialog();
        }

    }
}
