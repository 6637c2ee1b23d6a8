/*
 * Backs a screen that lists shop apply bills for a date range and a sending store, shows the
 * detail lines and total quantity of the selected bill, and lets the user create, edit,
 * auto-generate, delete and print bills. The constructor wires each command, loads the store list,
 * decides whether price columns show and sets the default filter. A query replaces the master
 * list, selects its first row and then calls the selection-changed command to rebuild the detail
 * list. Each dialog that closes with true, and each successful delete, re-runs the query so the
 * grid reflects the change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;

namespace TelriVo.ViewModels
{
    public class BillShopApplyViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaced as a whole on every query rather than edited in place, which is why the setter
        /// raises the change notification.
        /// </summary>
        private ObservableCollection<t_shop_apply_master_Model> m_ShopApplyMasterList = new ObservableCollection<t_shop_apply_master_Model>();
        public ObservableCollection<t_shop_apply_master_Model> ShopApplyMasterList
        {
            get
            {
                return m_ShopApplyMasterList;
            }
            set
            {
                m_ShopApplyMasterList = value;
                RaisePropertyChanged("ShopApplyMasterList");
            }
        }

        /// <summary>
        /// Rebuilt from the selected master's DetailList by ShopApplyMasterSelectionChangedcomand.
        /// </summary>
        private ObservableCollection<t_shop_apply_detail_Model> m_ShopApplyDetailList = new ObservableCollection<t_shop_apply_detail_Model>();
        public ObservableCollection<t_shop_apply_detail_Model> ShopApplyDetailList
        {
            get
            {
                return m_ShopApplyDetailList;
            }
            set
            {
                m_ShopApplyDetailList = value;
                RaisePropertyChanged("ShopApplyDetailList");
            }
        }

        /// <summary>
        /// Setting this alone does not reload the details; callers must also run
        /// ShopApplyMasterSelectionChangedcomand, as the query does.
        /// </summary>
        private t_shop_apply_master_Model m_SelectedShopApplyMaster;
        public t_shop_apply_master_Model SelectedShopApplyMaster
        {
            get
            {
                return m_SelectedShopApplyMaster;
            }
            set
            {
                m_SelectedShopApplyMaster = value;
                RaisePropertyChanged("SelectedShopApplyMaster");
            }
        }

        private DateTime m_ShopApplyStartTime = new DateTime();
        public DateTime ShopApplyStartTime
        {
            get
            {
                // If the start is later than the end, the getter replaces it with yesterday's
                // midnight without raising a change notification. For example, with the end at
                // today 23:59:59 and the start set to tomorrow, reading it yields yesterday 00:00.
                if (m_ShopApplyStartTime > m_ShopApplyEndTime)
                {
                    m_ShopApplyStartTime = DateTime.Today.AddDays(-1);
                }
                return m_ShopApplyStartTime;
            }
            set
            {
                m_ShopApplyStartTime = value;
                RaisePropertyChanged("ShopApplyStartTime");
            }
        }

        private DateTime m_ShopApplyEndTime = new DateTime();
        public DateTime ShopApplyEndTime
        {
            get
            {
                return m_ShopApplyEndTime;
            }
            set
            {
                m_ShopApplyEndTime = value;
                RaisePropertyChanged("ShopApplyEndTime");
            }
        }

        /// <summary>
        /// Store filter passed to GetApplyList; 0 selects the all-stores entry added in the
        /// constructor.
        /// </summary>
        private int m_ShopApplySendStoreID;
        public int ShopApplySendStoreID
        {
            get
            {
                return m_ShopApplySendStoreID;
            }
            set
            {
                m_ShopApplySendStoreID = value;
                RaisePropertyChanged("ShopApplySendStoreID");
            }
        }

        /// <summary>
        /// Sum of qty over the current detail lines; reset to 0 whenever the selection changes.
        /// </summary>
        private Decimal m_ShopApplyTotalQty;
        public Decimal ShopApplyTotalQty
        {
            get
            {
                return m_ShopApplyTotalQty;
            }
            set
            {
                m_ShopApplyTotalQty = value;
                RaisePropertyChanged("ShopApplyTotalQty");
            }
        }

        /// <summary>
        /// Typed as object so the combo box can bind to the store models directly.
        /// </summary>
        private ObservableCollection<object> m_ShowStoreList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowStoreList
        {
            get
            {
                return m_ShowStoreList;
            }
            set
            {
                m_ShowStoreList = value;
                RaisePropertyChanged("ShowStoreList");
            }
        }

        private Visibility m_PriceColVisibility;
        public Visibility PriceColVisibility
        {
            get
            {
                return m_PriceColVisibility;
            }
            set
            {
                m_PriceColVisibility = value;
                RaisePropertyChanged("PriceColVisibility");
            }
        }

        public Models.Commands.DelegateCommand ShopApplyQueryCommand { get; set; }
        public Models.Commands.DelegateCommand ShopApplyPrintCommand { get; set; }
        public Models.Commands.DelegateCommand ShopApplyMasterSelectionChangedComand { get; set; }
        public Models.Commands.DelegateCommand AutoGenApplyCommand { get; set; }
        public Models.Commands.DelegateCommand NewBillCommand { get; set; }
        public Models.Commands.DelegateCommand EditBillCommand { get; set; }
        public Models.Commands.DelegateCommand DeleteBillCommand { get; set; }
        public Models.Commands.DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// Stores from storeBusiness; StoreListWithALL is a deep clone with an extra id 0 entry, so
        /// adding that entry leaves StoreList unchanged.
        /// </summary>
        private List<sys_store_Model> StoreList;
        private List<sys_store_Model> StoreListWithALL;

        public BillShopApplyViewModel()
        {
            ShopApplyQueryCommand = new Models.Commands.DelegateCommand(ShopApplyQuerycommand);
            ShopApplyPrintCommand = new Models.Commands.DelegateCommand(ShopApplyPrintCommandEvent);
            ShopApplyMasterSelectionChangedComand = new Models.Commands.DelegateCommand(ShopApplyMasterSelectionChangedcomand);
            AutoGenApplyCommand   = new Models.Commands.DelegateCommand(AutoGenApplycommand);
            NewBillCommand        = new Models.Commands.DelegateCommand(NewBillcommand);
            EditBillCommand       = new Models.Commands.DelegateCommand(EditBillcommand);
            DeleteBillCommand     = new Models.Commands.DelegateCommand(DeleteBillcommand);
            CloseCommand          = new Models.Commands.DelegateCommand(Closecommand);

            StoreList = storeBusiness.QueryStoreList<sys_store_Model>();
            StoreListWithALL = StoreList.DeepClone();
            StoreListWithALL.Add(new sys_store_Model() { id = 0,name= "全部门店" });

            // Price columns show unless the store's distprice is 1 and the user's newinpriceflag
            // is not 1, or distprice is 6 and inpriceflag is not 1. For example, distprice 6 with
            // inpriceflag 0 collapses them, while any other distprice value keeps them visible.
            bool visibilityFlag = true;
            if (CommBusiness.systemParam.StoreInfo.distprice == 1 && CommBusiness.systemParam.SysUserModel.newinpriceflag != 1)
            {
                visibilityFlag = false;
            }
            if (CommBusiness.systemParam.StoreInfo.distprice == 6 && CommBusiness.systemParam.SysUserModel.inpriceflag != 1)
            {
                visibilityFlag = false;
            }

            PriceColVisibility = (visibilityFlag ? Visibility.Visible : Visibility.Collapsed);

            // Runs last because it reads StoreListWithALL, built above.
            ShopApplyInit();
        }

        private void Closecommand(object obj)
        {
            BaseClose();
            CommViewModel.ExitBusiness();
        }

        /// <summary>
        /// Sets today's range: the end is today plus one day minus one second, i.e. 23:59:59, and
        /// the start is today at 00:00. The end is set first so that any read of the start getter
        /// compares against the new end rather than the default DateTime value, which would force
        /// the start back to yesterday.
        /// </summary>
        private void ShopApplyInit()
        {
            ShopApplyEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            ShopApplyStartTime = DateTime.Today;

            ShowStoreList = StoreListWithALL.ToObservableCollection<object>();
            ShopApplySendStoreID = 0;
        }


        /// <summary>
        /// 新建要货单
        /// </summary>
        /// <param name="obj"></param>
        private void NewBillcommand(object obj)
        {
            // Creating a bill needs an online connection and the btn开要货单 permission.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            PermissionResult isper = CommViewModel.CheckPermission(EnumPermission.btn开要货单);
            if (!isper.permission)
            {
                return;
            }

            // A null master opens the dialog for a new bill; only an explicit true result
            // refreshes the list.
            BillShopApplyMain win = new BillShopApplyMain(null);
            var dialogResult = win.ShowDialog();
            if (dialogResult != null && (bool)dialogResult == true)
            {
                ShopApplyQuerycommand(null);
            }
        }

        /// <summary>
        /// 编辑要货单
        /// </summary>
        /// <param name="obj"></param>
        private void EditBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            PermissionResult isper = CommViewModel.CheckPermission(EnumPermission.btn编辑要货单);
            if (!isper.permission)
            {
                return;
            }

            // Editing needs a selected bill whose status is not 1, the status rejected with the
            // BillIsSigned message.
            if (SelectedShopApplyMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }

            if (SelectedShopApplyMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSigned);
                return;
            }

            // Passes the selected master so the dialog edits that bill.
            BillShopApplyMain win = new BillShopApplyMain(SelectedShopApplyMaster);
            var dialogResult = win.ShowDialog();
            if (dialogResult != null && (bool)dialogResult == true)
            {
                ShopApplyQuerycommand(null);
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="obj"></param>
        private void DeleteBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (SelectedShopApplyMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }

            if (SelectedShopApplyMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSigned);
                return;
            }

            // The user confirms before the DeleteApply permission is checked, so both must succeed
            // before anything is deleted.
            if (CMessageBox.Show("是否删除要货单？", "要货单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            PermissionResult isper = CommViewModel.CheckPermission(EnumPermission.DeleteApply);
            if (!isper.permission)
            {
                return;
            }

            // Deletes by billid; on failure the business message is shown and the list is left
            // unchanged.
            BusunessResult result = shopBillBusiness.DeleteApply(SelectedShopApplyMaster.billid);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }

            CMessageBox.ShowOK(Constants.OperSuccessfully);
            // Logged before the query because the refresh replaces SelectedShopApplyMaster, and
            // the billno must come from the deleted bill.
            ClientSynBusiness.SynSysLog("PC要货单", "删除要货单 单据号:[" + SelectedShopApplyMaster.billno + "]");
            ShopApplyQuerycommand(null);
        }

        private void ShopApplyQuerycommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // The start getter runs inside this comparison, so a start later than the end is first
            // replaced by yesterday's midnight. This warning therefore appears only when the end
            // also falls before yesterday's midnight.
            if (ShopApplyEndTime < ShopApplyStartTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning);
                return;
            }

            BusunessResult result = shopBillBusiness.GetApplyList(ShopApplyStartTime, ShopApplyEndTime, ShopApplySendStoreID);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            // result.Data is cast to List<t_shop_apply_master_Model>, the type this method expects
            // GetApplyList to return.
            ShopApplyMasterList = ((List<t_shop_apply_master_Model>)result.Data).ToObservableCollection();
            // The first row becomes selected, or the selection is cleared when the result is
            // empty. Either way the detail list and total are rebuilt explicitly, because setting
            // the selection does not do it.
            if (ShopApplyMasterList.Count > 0)
            {
                SelectedShopApplyMaster = ShopApplyMasterList[0];
                ShopApplyMasterSelectionChangedcomand(null);
            }
            else
            {
                SelectedShopApplyMaster = null;
                ShopApplyMasterSelectionChangedcomand(null);
            }
        }

        /// <summary>
        /// Builds print tickets from the selected master and the currently shown detail lines,
        /// returns without printing when none come back, and sends a single copy.
        /// </summary>
        private void ShopApplyPrintCommandEvent(object obj)
        {
            List<PrnTicketInfo> prnTicketInfoList = new List<PrnTicketInfo>();
            prnTicketInfoList = shopBillBusiness.GetBillShopApplyPrnInfo(SelectedShopApplyMaster, ShopApplyDetailList.ToList());

            if (prnTicketInfoList == null || prnTicketInfoList.Count <= 0)
            {
                return;
            }

            PrnSendModel prnSendModel = new PrnSendModel();
            prnSendModel.PrnTicketNums = 1;
            PrnModelBusiness.PrnBillBusinessInfo(prnTicketInfoList, Program.sysPrnParam, prnSendModel);
        }

        /// <summary>
        /// Clears the current details and resets the total before loading. With no selection or a
        /// null DetailList, the grid stays empty and the total stays 0. For example, lines with qty
        /// 2 and 3.5 give a total of 5.5.
        /// </summary>
        private void ShopApplyMasterSelectionChangedcomand(object obj)
        {
            ShopApplyTotalQty = 0;

            ShopApplyDetailList.Clear();
            if (SelectedShopApplyMaster != null && SelectedShopApplyMaster.DetailList != null)
            {
                ShopApplyDetailList = SelectedShopApplyMaster.DetailList.ToObservableCollection();
                ShopApplyTotalQty = ShopApplyDetailList.Sum(c => c.qty);
            }
        }


        /// <summary>
        /// Uses the same permission as a new bill, opens the replenish dialog, and re-queries only
        /// when it closes with true.
        /// </summary>
        private void AutoGenApplycommand(object obj)
        {
            PermissionResult isper = CommViewModel.CheckPermission(EnumPermission.btn开要货单);
            if (!isper.permission)
            {
                return;
            }

            BillShopApplyReplenish win = new BillShopApplyReplenish();
            var dialogResult = win.ShowDialog();
            if (dialogResult != null && (bool)dialogResult == true)
            {
                ShopApplyQuerycommand(null);
            }
        }
    }
}
