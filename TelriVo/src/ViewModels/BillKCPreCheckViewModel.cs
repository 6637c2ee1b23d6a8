/*
 * View model for a store screen that queries inventory pre-check bills (盘点单) and manages them. The
 * constructor loads the user list and then sets default filters. The query command sends the date
 * range, creator id and audit status to shopBillBusiness and fills the master list. Selecting a
 * master row fills the sorted detail list, the two quantity totals and the stock-column
 * visibility. SelectedKCPreCheckMaster is the state that edit, delete and print all read. New and
 * edit open a BillKCPreCheckMain dialog, and delete calls the business layer; each reruns the
 * query afterwards so the grid reflects the saved data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;

using Models.DBModels;
using Models.PrintModels;
using TelriVo.CommControls.CMessageBox;


namespace TelriVo.ViewModels
{
    /// <summary>
    ///     门店－盘点单查询
    /// </summary>
    public class BillKCPreCheckViewModel : BaseViewModel
    {
        #region 变量定义 

        //用户列表
        private List<sys_user_Model> UserList;

        /// <summary>
        ///     盘点单列表
        /// </summary>
        public ObservableCollection<t_kc_precheck_master_Model> KCPreCheckMasterList
        {
            get { return m_KCPreCheckMasterList; }
            set
            {
                // The whole collection is replaced rather than edited in place, so the change
                // notification makes bound grids rebind to the new instance.
                m_KCPreCheckMasterList = value;
                RaisePropertyChanged("KCPreCheckMasterList");
            }
        }

        /// <summary>
        /// 单据明细列表
        /// </summary>
        public ObservableCollection<t_kc_precheck_detail_Model> KCPreCheckDetailList
        {
            get { return m_KCPreCheckDetailList; }
            set
            {
                m_KCPreCheckDetailList = value;
                RaisePropertyChanged("KCPreCheckDetailList");
            }
        }


        /// <summary>
        ///     选中的盘点单
        /// </summary>
        public t_kc_precheck_master_Model SelectedKCPreCheckMaster
        {
            get { return m_SelectedKCPreCheckMaster; }
            set
            {
                m_SelectedKCPreCheckMaster = value;
                RaisePropertyChanged("SelectedKCPreCheckMaster");
            }
        }


        /// <summary>
        ///     开始日期
        /// </summary>
        public DateTime KCPreCheckStartTime
        {
            get
            {
                // The getter corrects itself: if the start is later than the end, the start
                // becomes yesterday at 00:00. For example, with end = today 23:59:59 and start =
                // tomorrow, reading this returns yesterday.
                if (m_KCPreCheckStartTime > m_KCPreCheckEndTime)
                {
                    // The field is written directly, so this correction raises no PropertyChanged.
                    m_KCPreCheckStartTime = DateTime.Today.AddDays(-1);
                }

                return m_KCPreCheckStartTime;
            }
            set
            {
                m_KCPreCheckStartTime = value;
                RaisePropertyChanged("KCPreCheckStartTime");
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime KCPreCheckEndTime
        {
            get { return m_KCPreCheckEndTime; }
            set
            {
                m_KCPreCheckEndTime = value;
                RaisePropertyChanged("KCPreCheckEndTime");
            }
        }

        //制单人查询条件
        public string KCPreCheckCreateID
        {
            get { return m_KCPreCheckCreateID; }
            set
            {
                m_KCPreCheckCreateID = value;
                RaisePropertyChanged("KCPreCheckCreateID");
            }
        }

        //审核状态查询条件
        public int KCPreCheckStatus
        {
            get { return m_KCPreCheckStatus; }
            set
            {
                m_KCPreCheckStatus = value;
                RaisePropertyChanged("KCPreCheckStatus");
            }
        }

        // 用户名称
        public ObservableCollection<object> ShowUserList
        {
            get { return m_ShowUserList; }
            set
            {
                m_ShowUserList = value;
                RaisePropertyChanged("ShowUserList");
            }
        }

        public ObservableCollection<object> ShowSignStatusList
        {
            get { return m_ShowSignStatusList; }
            set
            {
                m_ShowSignStatusList = value;
                RaisePropertyChanged("ShowSignStatusList");
            }
        }

        public ObservableCollection<object> ShowStatusList
        {
            get { return m_ShowStatusList; }
            set
            {
                m_ShowStatusList = value;
                RaisePropertyChanged("ShowStatusList");
            }
        }

        public decimal KCPreCheckTotalCheckQty
        {
            get { return m_KCPreCheckTotalCheckQty; }
            set
            {
                m_KCPreCheckTotalCheckQty = value;
                RaisePropertyChanged("KCPreCheckTotalCheckQty");
            }
        }
        
        public decimal KCPreCheckTotalQty
        {
            get { return m_KCPreCheckTotalQty; }
            set
            {
                m_KCPreCheckTotalQty = value;
                RaisePropertyChanged("KCPreCheckTotalQty");
            }
        }

        public Visibility StockQtyVisibility
        {
            get { return m_StockQtyVisibility; }
            set
            {
                m_StockQtyVisibility = value;
                RaisePropertyChanged("StockQtyVisibility");
            }
        }


        // 查询命令
        public DelegateCommand KCPreCheckQueryCommand { get; set; }
        // 选择单据号命令
        public DelegateCommand KCPreCheckMasterSelectionChangedComand { get; set; }
        // 新增命令
        public DelegateCommand NewBillCommand { get; set; }
        // 修改命令
        public DelegateCommand EditBillCommand { get; set; }
        // 删除命令
        public DelegateCommand DeleteBillCommand { get; set; }
        // 退出命令
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand KCPreCheckPrintCommand { get; set; }

        private ObservableCollection<t_kc_precheck_master_Model> m_KCPreCheckMasterList = new ObservableCollection<t_kc_precheck_master_Model>();
        private ObservableCollection<t_kc_precheck_detail_Model> m_KCPreCheckDetailList = new ObservableCollection<t_kc_precheck_detail_Model>();

        /// <summary>
        /// Both dates are DateTime.MinValue until KCPreCheckInit sets them.
        /// </summary>
        private DateTime m_KCPreCheckStartTime = new DateTime();
        private DateTime m_KCPreCheckEndTime = new DateTime();
        private t_kc_precheck_master_Model m_SelectedKCPreCheckMaster;
        private string m_KCPreCheckCreateID = "";
        private int m_KCPreCheckStatus;
        private ObservableCollection<object> m_ShowUserList = new ObservableCollection<object>();
        private ObservableCollection<object> m_ShowSignStatusList = new ObservableCollection<object>();
        private ObservableCollection<object> m_ShowStatusList = new ObservableCollection<object>();
        private decimal m_KCPreCheckTotalCheckQty;
        private decimal m_KCPreCheckTotalQty;
        private Visibility m_StockQtyVisibility;

        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化
        /// </summary>
        public BillKCPreCheckViewModel()
        {
            KCPreCheckQueryCommand = new DelegateCommand(KCPreCheckQuerycommand);
            KCPreCheckMasterSelectionChangedComand = new DelegateCommand(KCPreCheckMasterSelectionChangedcomand);
            NewBillCommand = new DelegateCommand(NewBillcommand);
            EditBillCommand = new DelegateCommand(EditBillcommand);
            DeleteBillCommand = new DelegateCommand(DeleteBillcommand);
            CloseCommand = new DelegateCommand(Closecommand);
            KCPreCheckPrintCommand = new DelegateCommand(KCPreCheckPrintCommandEvent);

            // Loaded before KCPreCheckInit runs, because the init copies this list into
            // ShowUserList.
            UserList = sysUserBusiness.GetUserListWithAll().ToList();

            //初始化
            KCPreCheckInit();
        }

        #endregion
        

        #region 方法区

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="obj"></param>
        void Closecommand(object obj)
        {
            // Closes the view first, then calls the shared exit routine.
            BaseClose();
            CommViewModel.ExitBusiness();
        }

        private void KCPreCheckInit()
        {
            // End is set before start so that any read of KCPreCheckStartTime, whose getter
            // compares against the end, sees the real end and not MinValue. Today 00:00 + 1 day −
            // 1 s gives today 23:59:59, so the whole day is covered.
            KCPreCheckEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            KCPreCheckStartTime = DateTime.Today;


            ShowUserList = UserList.ToObservableCollection<object>();

            // Initial creator filter value; it is passed unchanged to GetKCPreCheckList.
            KCPreCheckCreateID = "0";


            // Cleared first so that running the init again does not duplicate entries. The
            // anonymous items expose id and name for binding, with ids -1, 0 and 1 matching the
            // KCPreCheckStatus filter values.
            ShowSignStatusList.Clear();
            ShowSignStatusList.Add(new { id = -1, name = "全部" });
            ShowSignStatusList.Add(new { id = 0, name = "未审核" });
            ShowSignStatusList.Add(new { id = 1, name = "已审核" });
            // -1 selects the 全部 entry, so the first query is not limited by audit status.
            KCPreCheckStatus = -1;
        }
        /// <summary>
        /// 根据查询条件获取盘点单
        /// </summary>
        /// <param name="obj"></param>
        void KCPreCheckQuerycommand(object obj)
        {
            // Querying needs the server, so nothing is sent while offline.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }

            // Because the start getter has already replaced a start later than the end with
            // yesterday 00:00, this warning only appears when the end is earlier than that.
            if (KCPreCheckStartTime > KCPreCheckEndTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning, 0);
                return;
            }
            
            //调用服务
            BusunessResult result = shopBillBusiness.GetKCPreCheckList(KCPreCheckStartTime, KCPreCheckEndTime, KCPreCheckCreateID, KCPreCheckStatus);
            // On failure the service message is shown and the previous list and selection stay as
            // they were.
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0);
                return;
            }

            // result.Data is cast directly to a master-model list. The detail rows come inside
            // each master's DetailList, not from a separate call.
            KCPreCheckMasterList = ((List<t_kc_precheck_master_Model>)result.Data).ToObservableCollection();
            // The setter only raises PropertyChanged, so the selection handler is called directly
            // to refresh details and totals. The else branch clears the selection so an empty
            // result also empties the detail grid and zeroes the totals.
            if (KCPreCheckMasterList.Count > 0)
            {
                SelectedKCPreCheckMaster = KCPreCheckMasterList[0];
                KCPreCheckMasterSelectionChangedcomand(null);
            }
            else
            {
                SelectedKCPreCheckMaster = null;
                KCPreCheckMasterSelectionChangedcomand(null);
            }
        }

        private void KCPreCheckMasterSelectionChangedcomand(object obj)
        {
            // Totals and details are reset before the null checks. A null selection or a null
            // DetailList therefore shows an empty grid with zero totals, while StockQtyVisibility
            // keeps its previous value.
            KCPreCheckTotalQty = 0;
            KCPreCheckTotalCheckQty = 0;
            KCPreCheckDetailList.Clear();
            if (SelectedKCPreCheckMaster != null && SelectedKCPreCheckMaster.DetailList != null)
            {
                // Sorted ascending by isort into a new collection, so the grid order is
                // independent of the server order.
                KCPreCheckDetailList = SelectedKCPreCheckMaster.DetailList.OrderBy(c => c.isort).ToObservableCollection();
                // Sums over all detail rows. For example, precheckqty values 3 and 5 give 8, and
                // qty values 4 and 6 give 10.
                KCPreCheckTotalCheckQty = KCPreCheckDetailList.Sum(c => c.precheckqty);
                KCPreCheckTotalQty = KCPreCheckDetailList.Sum(c => c.qty);

                //是否启用盘点单核减库存
                if (Program.systemParam.InventoryStockflag == "1" && Program.systemParam.SysUserModel.checkstockflag != 1)
                {
                    // The stock column is shown only when all three hold: InventoryStockflag is
                    // "1", the user's checkstockflag is not 1, and the bill status is 1 (the 已审核
                    // value).
                    if (SelectedKCPreCheckMaster.status == 1)
                    {
                        StockQtyVisibility = Visibility.Visible;
                    }
                    else
                    {
                        StockQtyVisibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    StockQtyVisibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 新增盘点单
        /// </summary>
        /// <param name="obj"></param>
        void NewBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }

            // A denied permission returns silently here; any message depends on CheckPermission.
            PermissionResult permissionResult = CommViewModel.CheckPermission(EnumPermission.NEWADJPRICEBILL, null, true);
            if (!permissionResult.permission)
            {
                return;
            }

            // Passing null opens the dialog for a new bill rather than an existing one.
            BillKCPreCheckMain billPage = new BillKCPreCheckMain(null);
            bool? result = billPage.ShowDialog();
            // Only a true dialog result reruns the query; false or null leaves the list unchanged.
            if (result != null && (bool)result)
            {
                KCPreCheckQuerycommand(null);
            }
        }

        /// <summary>
        /// 修改盘点单
        /// </summary>
        /// <param name="obj"></param>
        void EditBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }

            // Permission is checked before the selection, so a user without it gets no "select a
            // bill" message.
            PermissionResult permissionResult = CommViewModel.CheckPermission(EnumPermission.EDITADJPRICEBILL, null, true);
            if (!permissionResult.permission)
            {
                return;
            }

            if (SelectedKCPreCheckMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst, 0);
                return;
            }

            // Bills with status 1 are blocked from editing and only shown a message.
            if (SelectedKCPreCheckMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSigned, 0);
                return;
            }
            else
            {
                //打开选中的盘点单
                BillKCPreCheckMain billPage = new BillKCPreCheckMain(SelectedKCPreCheckMaster);
                // The dialog receives the selected master object itself, and the list is reloaded
                // only on a true result.
                bool? result = billPage.ShowDialog();
                if (result != null && (bool)result)
                {
                    KCPreCheckQuerycommand(null);
                }
            }
        }

        /// <summary>
        /// 删除盘点单
        /// </summary>
        /// <param name="obj"></param>
        void DeleteBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }

            // Checks run in this order: online, selection, status, confirmation, permission,
            // delete. The user is therefore asked to confirm before the permission check.
            if (SelectedKCPreCheckMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst, 0);
                return;
            }
            else
            {
                // Status 1 bills cannot be deleted.
                if (SelectedKCPreCheckMaster.status == 1)
                {
                    CMessageBox.Show(Constants.BillIsSignedNotDelete, 0);
                    return;
                }

                if (CMessageBox.Show("是否删除盘点单？", "盘点单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }


                //获取删除权限
                PermissionResult permissionResult = CommViewModel.CheckPermission(EnumPermission.REMOVEBILL, null, true);
                if (!permissionResult.permission)
                {
                    return;
                }
                //删除盘点单
                BusunessResult result = shopBillBusiness.DeleteKCPreCheck(SelectedKCPreCheckMaster.billid);
                // On failure nothing is logged and the list is not reloaded.
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 0);
                    return;
                }
                CMessageBox.ShowOK(Constants.OperSuccessfully);

                // Logged before the query reruns, because the query replaces
                // SelectedKCPreCheckMaster and the billno here must still be the deleted bill's.
                ClientSynBusiness.SynSysLog("PC盘点单", "删除盘点单 单据号:[" + SelectedKCPreCheckMaster.billno + "]");
                KCPreCheckQuerycommand(null);
            }
        }
        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="obj"></param>
        private void KCPreCheckPrintCommandEvent(object obj)
        {
            List<PrnTicketInfo> prnTicketInfo = new List<PrnTicketInfo>();
            // Uses the current selection and the detail list as displayed, already sorted by
            // isort. Unlike the other commands, printing has no online check.
            prnTicketInfo = shopBillBusiness.GetBillKCPreCheckPrnInfo(SelectedKCPreCheckMaster, KCPreCheckDetailList.ToList());

            // Printing happens only when the business layer returns at least one ticket; a null or
            // empty result prints nothing.
            if (prnTicketInfo != null && prnTicketInfo.Count > 0)
            {
                PrnSendModel prnSendModel = new PrnSendModel();
                // One copy of the ticket is requested.
                prnSendModel.PrnTicketNums = 1;

                PrnModelBusiness.PrnBillBusinessInfo(prnTicketInfo, Program.sysPrnParam, prnSendModel);
            }
        }


        #endregion
    }
}
