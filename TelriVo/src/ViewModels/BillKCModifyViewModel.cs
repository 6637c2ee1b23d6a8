/*
 * Backs a screen for querying, viewing, creating, editing, deleting and printing stock-modify
 * (loss) bills. The date range, creator id and status filters go to
 * shopBillBusiness.GetKCModifyList; the returned masters fill KCModifyMasterList, the first row is
 * selected, and its details are sorted and totalled. New and edit open a BillKCModifyMain dialog
 * and re-run the query only when the dialog returns true, while delete confirms, checks
 * permission, deletes, logs and re-queries. Query, new, edit and delete stop with a warning when
 * the system is offline. The constructor must load UserList before KCModifyInit, which copies it
 * into ShowUserList.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriVo.ViewModels
{
    public class BillKCModifyViewModel: BaseViewModel
    {
        #region 属性

        /// <summary>
        /// Each query replaces this collection with a new one rather than changing its items, so
        /// bindings are updated through the property setter.
        /// </summary>
        private ObservableCollection<t_kc_modify_master_Model> m_KCModifyMasterList = new ObservableCollection<t_kc_modify_master_Model>();
        public ObservableCollection<t_kc_modify_master_Model> KCModifyMasterList
        {
            get { return m_KCModifyMasterList; }
            set 
            { 
                m_KCModifyMasterList = value;
                this.RaisePropertyChanged("KCModifyMasterList");
            }
        }

        private t_kc_modify_master_Model m_SelectedKCModifyMaster;
        public t_kc_modify_master_Model SelectedKCModifyMaster
        {
            get { return m_SelectedKCModifyMaster; }
            set 
            { 
                m_SelectedKCModifyMaster = value;
                this.RaisePropertyChanged("SelectedKCModifyMaster");
            }
        }

        /// <summary>
        /// Cleared in place on every selection change, then replaced by a new sorted collection
        /// when the selected master has details.
        /// </summary>
        private ObservableCollection<t_kc_modify_detail_Model> m_KCModifyDetailList = new ObservableCollection<t_kc_modify_detail_Model>();
        public ObservableCollection<t_kc_modify_detail_Model> KCModifyDetailList
        {
            get { return m_KCModifyDetailList; }
            set
            {
                m_KCModifyDetailList = value;
                this.RaisePropertyChanged("KCModifyDetailList");
            }
        }

        /// <summary>
        /// Holds DateTime.MinValue until KCModifyInit sets today's range.
        /// </summary>
        private DateTime m_KCModifyStartTime = new DateTime();
        public DateTime KCModifyStartTime
        {
            get
            { 
                // A read that finds start later than end resets start to yesterday's midnight
                // without raising PropertyChanged. Example: end two days ago and start today
                // becomes start yesterday, still later than end, so the query check below still
                // warns.
                if(m_KCModifyStartTime > m_KCModifyEndTime)
                {
                    m_KCModifyStartTime = DateTime.Today.AddDays(-1);
                }
                return m_KCModifyStartTime; }
            set 
            { 
                m_KCModifyStartTime = value;
                RaisePropertyChanged("KCModifyStartTime");
            }
        }

        private DateTime m_KCModifyEndTime = new DateTime();
        public DateTime KCModifyEndTime
        {
            get { return m_KCModifyEndTime; }
            set 
            { 
                m_KCModifyEndTime = value;
                RaisePropertyChanged("KCModifyEndTime");
            }
        }

        /// <summary>
        /// Creator filter passed to the query as a string; KCModifyInit sets it to "0".
        /// </summary>
        private string m_KCModifyCreateID = "";
        public string KCModifyCreateID
        {
            get { return m_KCModifyCreateID; }
            set
            { 
                m_KCModifyCreateID = value;
                RaisePropertyChanged("KCModifyCreateID");
            }
        }

        /// <summary>
        /// Status filter; its values -1, 0 and 1 match the ids in ShowSignStatusList, and 1 is the
        /// status that blocks editing and deleting.
        /// </summary>
        private int m_KCModifyStatus = 0;
        public int KCModifyStatus
        {
            get { return m_KCModifyStatus; }
            set 
            { 
                m_KCModifyStatus = value;
                RaisePropertyChanged("KCModifyStatus");
            }
        }

        /// <summary>
        /// Recomputed from the detail rows on each selection change, and reset to 0 when nothing is
        /// selected.
        /// </summary>
        private decimal m_KCModifyTotalQty = 0;
        public decimal KCModifyTotalQty
        {
            get { return m_KCModifyTotalQty; }
            set 
            { 
                m_KCModifyTotalQty = value;
                RaisePropertyChanged("KCModifyTotalQty");
            }
        }

        private decimal m_KCModifyTotalAmt = 0;
        public decimal KCModifyTotalAmt
        {
            get { return m_KCModifyTotalAmt; }
            set 
            { 
                m_KCModifyTotalAmt = value;
                RaisePropertyChanged("KCModifyTotalAmt");
            }
        }

        /// <summary>
        /// Holds the users as plain objects so a list control can bind to them.
        /// </summary>
        private ObservableCollection<Object> m_ShowUserList = new ObservableCollection<object>();
        public ObservableCollection<Object> ShowUserList
        {
            get { return m_ShowUserList; }
            set
            {
                m_ShowUserList = value;
                RaisePropertyChanged("ShowUserList");
            }
        }

        /// <summary>
        /// Filled with anonymous id/name items, so the view binds to them by property name.
        /// </summary>
        private ObservableCollection<Object> m_ShowSignStatusList = new ObservableCollection<object>();
        public ObservableCollection<Object> ShowSignStatusList
        {
            get { return m_ShowSignStatusList; }
            set
            {
                m_ShowSignStatusList = value;
                RaisePropertyChanged("ShowSignStatusList");
            }

        }
        #endregion

        #region 命令
        public DelegateCommand KCModifyQueryCommand { get; set; } //查询
        public DelegateCommand KCModifyMasterSelectionChangedComand { get; set; } //查询结果改变
        public DelegateCommand NewBillCommand { get; set; } //新建
        public DelegateCommand EditBillCommand { get; set; } //修改
        public DelegateCommand DeleteBillCommand { get; set; } //删除
        public DelegateCommand CloseCommand { get; set; } //关闭
        public DelegateCommand KCModifyPrintCommand { get; set; } //报损单打印
        #endregion

        /// <summary>
        /// Loaded once in the constructor and reused by KCModifyInit.
        /// </summary>
        private List<sys_user_Model> UserList;
        public BillKCModifyViewModel()
        {
            this.KCModifyQueryCommand = new DelegateCommand(this.KCModifyQuerycommand);
            this.KCModifyMasterSelectionChangedComand = new DelegateCommand(this.KCModifyMasterSelectionChangedcomand);
            this.NewBillCommand = new DelegateCommand(this.NewBillcommand);
            this.EditBillCommand = new DelegateCommand(this.EditBillcommand);
            this.DeleteBillCommand = new DelegateCommand(this.DeleteBillcommand);
            this.CloseCommand = new DelegateCommand(this.Closecommand);
            this.KCModifyPrintCommand = new DelegateCommand(this.KCModifyPrintCommandEvent);


            // Must run before KCModifyInit, which calls ToObservableCollection on this list.
            UserList = sysUserBusiness.GetUserListWithAll().ToList();

            KCModifyInit();
        }

        private void Closecommand(object obj)
        {
            this.BaseClose();
            // Runs after the view is closed by BaseClose.
            CommViewModel.ExitBusiness();
        }

        private void KCModifyInit()
        {
            // End is set first, to the last second of today (23:59:59). If start were set first, a
            // binding reading start while end was still MinValue would make the getter reset start
            // to yesterday.
            KCModifyEndTime = System.DateTime.Today.AddDays(1).AddSeconds(-1);
            KCModifyStartTime = System.DateTime.Today;

            // Builds a new collection typed as object for ShowUserList.
            ShowUserList = UserList.ToObservableCollection<object>();

            KCModifyCreateID = "0";

            ShowSignStatusList.Clear();
            // The -1 entry is the "all" choice and is selected by default below.
            ShowSignStatusList.Add(new { id = -1, name = "全部" });
            ShowSignStatusList.Add(new { id = 0, name = "未审核" });
            ShowSignStatusList.Add(new { id = 1, name = "已审核" });
            KCModifyStatus = -1;
        }
        public void KCModifyQuerycommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Compares through the getter, which may already have moved start to yesterday.
            if (KCModifyStartTime > KCModifyEndTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning);
                return;
            }
            BusunessResult busResult = shopBillBusiness.GetKCModifyList(KCModifyStartTime, KCModifyEndTime, KCModifyCreateID, KCModifyStatus);
            if (!busResult.Success)
            {
                CMessageBox.Show(busResult.Message);
                return;
            }
            // The cast assumes Data holds a List<t_kc_modify_master_Model> whenever Success is
            // true.
            KCModifyMasterList = ((List<t_kc_modify_master_Model>)busResult.Data).ToObservableCollection();

            // Setting SelectedKCModifyMaster does not reload the details, so the selection handler
            // is called directly. If the query returns no rows, the selection is cleared and its
            // details are emptied.
            if (KCModifyMasterList.Count > 0)
            {
                SelectedKCModifyMaster = KCModifyMasterList[0];
                KCModifyMasterSelectionChangedcomand(null);
            }
            else
            {
                SelectedKCModifyMaster = null;
                KCModifyMasterSelectionChangedcomand(null);
            }
        }

        private void KCModifyMasterSelectionChangedcomand(object obj)
        {
            // Totals and the grid are cleared first, so a null selection or a master with no
            // DetailList leaves zeros and an empty list.
            KCModifyTotalQty = 0;
            KCModifyTotalAmt = 0; ;
            KCModifyDetailList.Clear();
            if (SelectedKCModifyMaster != null && SelectedKCModifyMaster.DetailList!=null)
            {
                // Details are shown in isort order, and both sums are taken from this sorted copy.
                KCModifyDetailList = SelectedKCModifyMaster.DetailList.OrderBy(c => c.isort).ToObservableCollection();

                KCModifyTotalQty = KCModifyDetailList.Sum(c=>c.qty);
                KCModifyTotalAmt =KCModifyDetailList.Sum(c=>c.amt);
            }
        }

        private void NewBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Creating a bill needs the report_loss_bill_pc permission; a denied check returns
            // without a message here.
            PermissionResult per = CommViewModel.CheckPermission(EnumPermission.report_loss_bill_pc, null, true);
            if (!per.permission)
            {
                return;
            }

            BillKCModifyMain lossMain = new BillKCModifyMain();
            bool? bResult = lossMain.ShowDialog();
            // ShowDialog returns a nullable bool; a false or null result leaves the list as it is.
            if (bResult.HasValue && bResult.Value)
            {
                KCModifyQuerycommand(null);
            }
        }

        private void EditBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // Editing checks permission before the selection and status checks, so a user without
            // rights is stopped first.
            PermissionResult per = CommViewModel.CheckPermission(EnumPermission.change_loss_bill_pc, null, true);
            if (!per.permission)
            {
                return;
            }

            if (SelectedKCModifyMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            // Status 1 is the reviewed state in the status list, and such bills cannot be edited.
            if (SelectedKCModifyMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSigned);
                return;
            }

            // The selected master is handed to the dialog, which edits that existing bill.
            BillKCModifyMain lossMain = new BillKCModifyMain(SelectedKCModifyMaster);
            bool? bResult = lossMain.ShowDialog();
            if (bResult.HasValue && bResult.Value)
            {     
                KCModifyQuerycommand(null);
            }
        }

        private void DeleteBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (SelectedKCModifyMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            // Reviewed bills are refused before the user is asked to confirm.
            if (SelectedKCModifyMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSignedNotDelete);
                return;
            }


            // Delete asks for confirmation before checking permission, the reverse of the order
            // used by edit.
            if (CMessageBox.Show("是否删除报损单？","报损单",CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            PermissionResult per = CommViewModel.CheckPermission(EnumPermission.del_loss_bill_pc, null, true);
            if (!per.permission)
            {
                return;
            }

            // The bill is deleted by its billid.
            BusunessResult busResult = shopBillBusiness.DeleteKCModify(SelectedKCModifyMaster.billid);
            if (!busResult.Success)
            {
                CMessageBox.Show(busResult.Message);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccessfully);

            // The log reads billno from the still-selected master, so it must run before the
            // re-query replaces the selection.
            ClientSynBusiness.SynSysLog("PC报损单", "删除报损单 单据号:[" + SelectedKCModifyMaster.billno + "]");

            // Re-querying reloads the list without the deleted bill and selects the new first row.
            KCModifyQuerycommand(null);
        }

        private void KCModifyPrintCommandEvent(object obj)
        {
            List<PrnTicketInfo> prnLists = new List<PrnTicketInfo>();
            // Print data is built from the selected master and a copy of the detail list as
            // currently shown, in isort order.
            prnLists = shopBillBusiness.GetBillKCModifyPrnInfo(SelectedKCModifyMaster, KCModifyDetailList.ToList());
            // An empty or null result means nothing is sent to the printer.
            if (prnLists == null || prnLists.Count <= 0)
            {
                return;
            }
            PrnSendModel sendModel = new PrnSendModel();
            // Asks for one printed copy of the ticket.
            sendModel.PrnTicketNums = 1;
            PrnModelBusiness.PrnBillBusinessInfo(prnLists, Program.sysPrnParam, sendModel);
        }
    }
}
