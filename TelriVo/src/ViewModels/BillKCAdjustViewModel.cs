/*
 * Backs a screen that looks up adjustment slips by date range, creator and review status, shows
 * the lines of the selected slip with four summed totals, and lets the user create, edit, delete
 * or print slips. The constructor wires the commands, loads the user list once and sets default
 * filters through KCAdjustInit. A query replaces the master list through shopBillBusiness, selects
 * the first slip and calls the selection handler, which is the only place the detail lines and
 * totals are rebuilt. Create, edit and delete each finish by re-running the query so the grid
 * shows the change. Query, create, edit and delete refuse to run while the client is offline.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Models.Commands;
using TelriVo.UI;
using Models.DBModels;
using TelriVo.CommControls.CMessageBox;
using Models.PrintModels;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.ViewModels
{
    public class BillKCAdjustViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaced as a whole on every query rather than edited in place, so the setter's
        /// notification is what makes a bound grid pick up new results.
        /// </summary>
        ObservableCollection<t_kc_modify_master_Model> m_KCAdjustMasterList = new ObservableCollection<t_kc_modify_master_Model>();
        public ObservableCollection<t_kc_modify_master_Model> KCAdjustMasterList
        {
            get { return m_KCAdjustMasterList; }
            set
            {
                m_KCAdjustMasterList = value;
                this.RaisePropertyChanged("KCAdjustMasterList");
            }
        }
        /// <summary>
        /// The selection handler clears the current instance and then may assign a new one, so code
        /// holding the old collection sees it emptied.
        /// </summary>
        ObservableCollection<t_kc_modify_detail_Model> m_KCAdjustDetailList = new ObservableCollection<t_kc_modify_detail_Model>();
        public ObservableCollection<t_kc_modify_detail_Model> KCAdjustDetailList
        {
            get { return m_KCAdjustDetailList; }
            set
            {
                m_KCAdjustDetailList = value;
                this.RaisePropertyChanged("KCAdjustDetailList");
            }
        }

        /// <summary>
        /// Assigning this only raises a notification; the detail lines and totals follow only when
        /// the selection-changed handler runs.
        /// </summary>
        t_kc_modify_master_Model m_SelectedKCAdjustMaster;
        public t_kc_modify_master_Model SelectedKCAdjustMaster
        {
            get { return m_SelectedKCAdjustMaster; }
            set
            {
                m_SelectedKCAdjustMaster = value;
                this.RaisePropertyChanged("SelectedKCAdjustMaster");
            }
        }
        /// <summary>
        /// Starts as DateTime.MinValue until KCAdjustInit assigns a real date.
        /// </summary>
        DateTime m_KCAdjustStartTime = new DateTime();
        public DateTime KCAdjustStartTime
        {
            get
            {
                // Reading the start corrects it silently: if it is later than the end, it becomes
                // yesterday at midnight with no change notification. Example: end is today
                // 23:59:59 and start is set to tomorrow, so the getter returns yesterday and the
                // query proceeds. The query's own range warning therefore fires only when even
                // yesterday is after the end.
                if (m_KCAdjustStartTime > m_KCAdjustEndTime)
                {
                    m_KCAdjustStartTime = DateTime.Today.AddDays(-1);
                }
                return m_KCAdjustStartTime;
            }
            set
            {
                m_KCAdjustStartTime = value;
                this.RaisePropertyChanged("KCAdjustStartTime");
            }
        }
        DateTime m_KCAdjustEndTime = new DateTime();
        public DateTime KCAdjustEndTime
        {
            get { return m_KCAdjustEndTime; }
            set
            {
                m_KCAdjustEndTime = value;
                this.RaisePropertyChanged("KCAdjustEndTime");
            }
        }
        /// <summary>
        /// Creator filter passed unchanged to GetKCAdjustList; KCAdjustInit sets it to "0".
        /// </summary>
        string m_KCAdjustCreateID = "";
        public string KCAdjustCreateID
        {
            get { return m_KCAdjustCreateID; }
            set
            {
                m_KCAdjustCreateID = value;
                this.RaisePropertyChanged("KCAdjustCreateID");
            }
        }

        /// <summary>
        /// Status filter whose values match the ids in ShowSignStatusList: -1, 0 or 1.
        /// </summary>
        int m_KCAdjustStatus = 0;
        public int KCAdjustStatus
        {
            get { return m_KCAdjustStatus; }
            set
            {
                m_KCAdjustStatus = value;
                this.RaisePropertyChanged("KCAdjustStatus");
            }
        }
        /// <summary>
        /// This and the three totals below are reset and summed only in the selection handler, from
        /// the lines of the selected slip.
        /// </summary>
        decimal m_KCAdjustTotalQty = 0;
        public decimal KCAdjustTotalQty
        {
            get { return m_KCAdjustTotalQty; }
            set
            {
                m_KCAdjustTotalQty = value;
                this.RaisePropertyChanged("KCAdjustTotalQty");
            }
        }
        decimal m_KCAdjustTotalModifyQty = 0;
        public decimal KCAdjustTotalModifyQty
        {
            get { return m_KCAdjustTotalModifyQty; }
            set
            {
                m_KCAdjustTotalModifyQty = value;
                this.RaisePropertyChanged("KCAdjustTotalModifyQty");
            }
        }
        decimal m_KCAdjustTotalStockQty = 0;
        public decimal KCAdjustTotalStockQty
        {
            get { return m_KCAdjustTotalStockQty; }
            set
            {
                m_KCAdjustTotalStockQty = value;
                this.RaisePropertyChanged("KCAdjustTotalStockQty");
            }
        }
        decimal m_KCAdjustTotalAmt = 0;
        public decimal KCAdjustTotalAmt
        {
            get { return m_KCAdjustTotalAmt; }
            set
            {
                m_KCAdjustTotalAmt = value;
                this.RaisePropertyChanged("KCAdjustTotalAmt");
            }
        }
        /// <summary>
        /// Options for the creator filter, built in KCAdjustInit from UserList.
        /// </summary>
        ObservableCollection<object> m_ShowUserList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowUserList
        {
            get
            {
                return m_ShowUserList;
            }
            set
            {
                m_ShowUserList = value;
                this.RaisePropertyChanged("ShowUserList");
            }
        }
        /// <summary>
        /// Filled once in the constructor and not reloaded, so users added later appear only in a
        /// new instance of this view model.
        /// </summary>
        List<sys_user_Model> UserList;
        /// <summary>
        /// Each entry is an anonymous object with id and name properties; KCAdjustInit rebuilds it
        /// with three entries whose ids are -1, 0 and 1.
        /// </summary>
        ObservableCollection<object> m_ShowSignStatusList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowSignStatusList
        {
            get
            {
                return m_ShowSignStatusList;
            }
            set
            {
                m_ShowSignStatusList = value;
                this.RaisePropertyChanged("ShowSignStatusList");
            }
        }
        //查询
        public DelegateCommand KCAdjustQueryCommand { get; set; }
        //主表列表改变
        public DelegateCommand KCAdjustMasterSelectionChangedComand { get; set; }
        //新增
        public DelegateCommand NewBillCommand { get; set; }
        //编辑
        public DelegateCommand EditBillCommand { get; set; }
        //删除
        public DelegateCommand DeleteBillCommand { get; set; }
        //关闭
        public DelegateCommand CloseCommand { get; set; }
        //打印
        public DelegateCommand KCAdjustPrintCommand { get; set; }

        /// <summary>
        /// UserList must be loaded before KCAdjustInit, because the init copies it into
        /// ShowUserList.
        /// </summary>
        public BillKCAdjustViewModel()
        {
            KCAdjustQueryCommand = new DelegateCommand(KCAdjustQuerycommand);   //查询
            KCAdjustMasterSelectionChangedComand = new DelegateCommand(KCAdjustMasterSelectionChangedcomand);   //更改主表列表
            NewBillCommand = new DelegateCommand(NewBillcommand);   //新增
            EditBillCommand = new DelegateCommand(EditBillcommand);   //编辑
            DeleteBillCommand = new DelegateCommand(DeleteBillcommand);   //删除
            CloseCommand = new DelegateCommand(Closecommand);   //退出
            KCAdjustPrintCommand = new DelegateCommand(KCAdjustPrintCommandEvent);   //打印
            UserList = sysUserBusiness.GetUserListWithAll().ToList();
            KCAdjustInit();
        }
        /// <summary>
        /// Closes this view first, then calls CommViewModel.ExitBusiness.
        /// </summary>
        private void Closecommand(object obj)
        {
            this.BaseClose();
            CommViewModel.ExitBusiness();
        }
        private void KCAdjustInit()
        {
            // The end is set before the start because any read of the start getter while the end
            // is still the MinValue default would reset the start to yesterday. Example: today is
            // day D, so the end becomes D 23:59:59 and the start D 00:00:00.
            KCAdjustEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            KCAdjustStartTime = DateTime.Today;
            ShowUserList = BaseHelper.ToObservableCollection<object>(UserList);
            // "0" is the default creator filter sent to the query.
            KCAdjustCreateID = "0";
            ShowSignStatusList.Clear();
            ShowSignStatusList.Add(new { id = -1, name = "全部" });
            ShowSignStatusList.Add(new { id = 0, name = "未审核" });
            ShowSignStatusList.Add(new { id = 1, name = "已审核" });
            // -1 matches the first status option, so the view opens with that entry chosen.
            KCAdjustStatus = -1;
        }
        private void KCAdjustQuerycommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // The getter above may already have pulled a late start back to yesterday, so this
            // only catches an end date earlier than yesterday.
            if (KCAdjustStartTime > KCAdjustEndTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning);
                return;
            }
            // result.Data is cast to List<t_kc_modify_master_Model>; a payload of another type
            // would throw here instead of showing a message.
            BusunessResult result = shopBillBusiness.GetKCAdjustList(KCAdjustStartTime, KCAdjustEndTime, KCAdjustCreateID, KCAdjustStatus);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            KCAdjustMasterList = BaseHelper.ToObservableCollection<t_kc_modify_master_Model>((List<t_kc_modify_master_Model>)result.Data);
            // Setting SelectedKCAdjustMaster only raises a notification, so the detail lines and
            // totals are rebuilt by calling the handler directly. When no slips match, the
            // selection is cleared and the lines and totals are emptied.
            if (KCAdjustMasterList.Count > 0)
            {
                SelectedKCAdjustMaster = KCAdjustMasterList[0];
                KCAdjustMasterSelectionChangedcomand(null);
            }
            else
            {
                SelectedKCAdjustMaster = null;
                KCAdjustMasterSelectionChangedcomand(null);
            }
        }
        private void KCAdjustMasterSelectionChangedcomand(object obj)
        {
            // Totals and lines are emptied first, so a null selection or a slip with no DetailList
            // leaves an empty detail view and zero totals.
            KCAdjustTotalQty = 0;
            KCAdjustTotalAmt = 0;
            KCAdjustTotalModifyQty = 0;
            KCAdjustTotalStockQty = 0;
            KCAdjustDetailList.Clear();
            if (SelectedKCAdjustMaster != null)
            {
                if(SelectedKCAdjustMaster.DetailList != null)
                {
                    // Lines are shown in ascending isort order, and the four sums are taken over
                    // that new collection.
                    KCAdjustDetailList = BaseHelper.ToObservableCollection<t_kc_modify_detail_Model>(SelectedKCAdjustMaster.DetailList.OrderBy(c => c.isort));
                    KCAdjustTotalQty = KCAdjustDetailList.Sum(c => c.qty);
                    KCAdjustTotalAmt = KCAdjustDetailList.Sum(c => c.amt);
                    KCAdjustTotalModifyQty = KCAdjustDetailList.Sum(c => c.modifyqty);
                    KCAdjustTotalStockQty = KCAdjustDetailList.Sum(c => c.stockqty);
                }
            }
        }
        //新增
        private void NewBillcommand(object obj)
        {
            if(!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // A denied permission returns without a further message from this method.
            var pr = CommViewModel.CheckPermission(EnumPermission.AddKCAdjust, null, true);
            if (!pr.permission)
            {
                return;
            }
            // Passing null opens the dialog for a new slip; the list is re-queried only when the
            // dialog returns true, so a cancelled dialog leaves the grid as it was.
            BillKCAdjustMain win = new BillKCAdjustMain(null);
            if (win.ShowDialog() == true)
            {
                KCAdjustQuerycommand(null);
            }
        }
        //编辑
        private void EditBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            var pr = CommViewModel.CheckPermission(EnumPermission.EditKCAdjust, null, true);
            if (!pr.permission)
            {
                return;
            }
            if (SelectedKCAdjustMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            // Status 1 marks a reviewed slip, which this screen will not open for editing.
            if (SelectedKCAdjustMaster.status == 1)//已审核
            {
                CMessageBox.Show(Constants.BillIsSigned);
                return;
            }
            // The selected slip is passed to the dialog itself, and the grid is refreshed from the
            // server only after a true result.
            BillKCAdjustMain win = new BillKCAdjustMain(SelectedKCAdjustMaster);
            if (win.ShowDialog() == true)
            {
                KCAdjustQuerycommand(null);
            }
        }
        //删除
        private void DeleteBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Delete checks selection and review status, then asks for confirmation, and only then
            // checks DelBill permission before calling the business layer.
            if (SelectedKCAdjustMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            if (SelectedKCAdjustMaster.status == 1)//已审核
            {
                CMessageBox.Show(Constants.BillIsSignedNotDelete);
                return;
            }
            if (CMessageBox.Show("是否删除库存调整单？", "库存调整单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                return;
            var pr = CommViewModel.CheckPermission(EnumPermission.DelBill, null, true);
            if (!pr.permission)
            {
                return;
            }
            // Deletion is by billid; a failed result shows its message and leaves the list
            // unchanged.
            BusunessResult result = shopBillBusiness.DeleteKCAdjust(SelectedKCAdjustMaster.billid);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccessfully);
            //写入操作
            ClientSynBusiness.SynSysLog("PC库存调整单", "删除库存调整单 单据号:[" + SelectedKCAdjustMaster.billno + "]");
            KCAdjustQuerycommand(null);
        }
        //打印
        private void KCAdjustPrintCommandEvent(object obj)
        {
            // Print info is built from the selected slip and the lines currently shown, so it
            // reflects the isort order used on screen.
            List<PrnTicketInfo> pInfo = new List<PrnTicketInfo>();
            pInfo = shopBillBusiness.GetBillKCModifyPrnInfo(SelectedKCAdjustMaster, KCAdjustDetailList.ToList());
            // When the business layer returns null or no entries, nothing is sent to the printer
            // and no message is shown.
            if (pInfo == null || pInfo.Count <= 0)
            {
                return;
            }
            PrnSendModel pm = new PrnSendModel();
            // PrnTicketNums is set to 1, and the request is sent with Program.sysPrnParam.
            pm.PrnTicketNums = 1;
            PrnModelBusiness.PrnBillBusinessInfo(pInfo, Program.sysPrnParam, pm);
        }
    }
}
