/*
 * Runs a WPF screen for store-to-store allot bills, holding the query filters, the master rows
 * found by a query, the detail lines of the selected master and their totals. The constructor
 * wires the commands, loads the store list and calls ShopAllotInit to set default filters and
 * dropdown entries. A query fills ShopAllotMasterList, selects its first row and calls the
 * selection handler, which rebuilds the detail list, the totals and the confirm button's
 * visibility. Confirm and delete re-run the query on success, and new and edit do so when their
 * dialog returns true, so the grid is reloaded after a change. Every command except print and
 * close first refuses to run while offline.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class BillShopAllotViewModel : BaseViewModel
    {
        /// <summary>
        /// Master rows from the last query; the whole collection is replaced on each query rather
        /// than edited in place.
        /// </summary>
        private ObservableCollection<t_shop_allot_master_Model> m_ShopAllotMasterList = new ObservableCollection<t_shop_allot_master_Model>();
        public ObservableCollection<t_shop_allot_master_Model> ShopAllotMasterList
        {
            get { return m_ShopAllotMasterList; }
            set
            {
                m_ShopAllotMasterList = value;
                RaisePropertyChanged("ShopAllotMasterList");
            }
        }

        /// <summary>
        /// Detail lines of the selected master, rebuilt by the selection handler and passed as a
        /// list snapshot to receiving and printing.
        /// </summary>
        private ObservableCollection<t_shop_allot_detail_Model> m_ShopAllotDetailList = new ObservableCollection<t_shop_allot_detail_Model>();
        public ObservableCollection<t_shop_allot_detail_Model> ShopAllotDetailList
        {
            get { return m_ShopAllotDetailList; }
            set
            {
                m_ShopAllotDetailList = value;
                RaisePropertyChanged("ShopAllotDetailList");
            }
        }

        /// <summary>
        /// Set by the view's selection binding and by the query, which picks the first row or null;
        /// the confirm, edit, delete and print commands all act on this row.
        /// </summary>
        private t_shop_allot_master_Model m_SelectedShopAllotMaster;
        public t_shop_allot_master_Model SelectedShopAllotMaster
        {
            get { return m_SelectedShopAllotMaster; }
            set
            {
                m_SelectedShopAllotMaster = value;
                RaisePropertyChanged("SelectedShopAllotMaster");
            }
        }

        /// <summary>
        /// Start of the query date range; ShopAllotInit sets it to today at midnight, and a query
        /// is refused if it is later than ShopAllotEndTime.
        /// </summary>
        private DateTime m_ShopAllotStartTime = default(DateTime);
        public DateTime ShopAllotStartTime
        {
            get { return m_ShopAllotStartTime; }
            set
            {
                m_ShopAllotStartTime = value;
                RaisePropertyChanged("ShopAllotStartTime");
            }
        }

        private DateTime m_ShopAllotEndTime = default(DateTime);
        public DateTime ShopAllotEndTime
        {
            get { return m_ShopAllotEndTime; }
            set
            {
                m_ShopAllotEndTime = value;
                RaisePropertyChanged("ShopAllotEndTime");
            }
        }


        private int m_ShopAllotSendStoreID;
        public int ShopAllotSendStoreID
        {
            get { return m_ShopAllotSendStoreID; }
            set
            {
                m_ShopAllotSendStoreID = value;
                RaisePropertyChanged("ShopAllotSendStoreID");
            }
        }

        /// <summary>
        /// Not read by any method in this class.
        /// </summary>
        private bool m_ShopAllotReceiveFlag = false;
        public bool ShopAllotReceiveFlag
        {
            get { return m_ShopAllotReceiveFlag; }
            set
            {
                m_ShopAllotReceiveFlag = value;
                RaisePropertyChanged("ShopAllotReceiveFlag");
            }
        }

        /// <summary>
        /// Sum of inqty over ShopAllotDetailList, reset to 0 and recomputed on every selection
        /// change.
        /// </summary>
        private decimal m_ShopAllotTotalQty = 0;
        public decimal ShopAllotTotalQty
        {
            get { return m_ShopAllotTotalQty; }
            set
            {
                m_ShopAllotTotalQty = value;
                RaisePropertyChanged("ShopAllotTotalQty");
            }
        }

        /// <summary>
        /// Sum of inamt over ShopAllotDetailList, reset and recomputed together with
        /// ShopAllotTotalQty.
        /// </summary>
        private decimal m_ShopAllotTotalAmt = 0;
        public decimal ShopAllotTotalAmt
        {
            get { return m_ShopAllotTotalAmt; }
            set
            {
                m_ShopAllotTotalAmt = value;
                RaisePropertyChanged("ShopAllotTotalAmt");
            }
        }

        /// <summary>
        /// Out-store filter for the query, set by ShopAllotInit to the store id returned by
        /// CommBusiness.GetSID.
        /// </summary>
        private int m_ShopAllotOutStoreID;
        public int ShopAllotOutStoreID
        {
            get { return m_ShopAllotOutStoreID; }
            set
            {
                m_ShopAllotOutStoreID = value;
                RaisePropertyChanged("ShopAllotOutStoreID");
            }
        }

        /// <summary>
        /// In-store filter for the query; it also starts at the GetSID store id.
        /// </summary>
        private int m_ShopAllotInStoreID;
        public int ShopAllotInStoreID
        {
            get { return m_ShopAllotInStoreID; }
            set
            {
                m_ShopAllotInStoreID = value;
                RaisePropertyChanged("ShopAllotInStoreID");
            }
        }

        /// <summary>
        /// Status filter sent to GetAllotList; its values are the ids in ShowStatusList, where 0 is
        /// the 全部 entry.
        /// </summary>
        private int m_ShopAllotStatus = 0;
        public int ShopAllotStatus
        {
            get { return m_ShopAllotStatus; }
            set
            {
                m_ShopAllotStatus = value;
                RaisePropertyChanged("ShopAllotStatus");
            }
        }

        /// <summary>
        /// Sign status filter sent to GetAllotList; its values are the ids in ShowSignStatusList,
        /// where -1 is the 全部 entry.
        /// </summary>
        private int m_ShopAllotSignStatus = 0;
        public int ShopAllotSignStatus
        {
            get { return m_ShopAllotSignStatus; }
            set
            {
                m_ShopAllotSignStatus = value;
                RaisePropertyChanged("ShopAllotSignStatus");
            }
        }

        /// <summary>
        /// Bill number filter, passed to GetAllotList as typed; it starts empty.
        /// </summary>
        private string m_ShopAllotBillNo = "";
        public string ShopAllotBillNo
        {
            get { return m_ShopAllotBillNo; }
            set
            {
                m_ShopAllotBillNo = value;
                RaisePropertyChanged("ShopAllotBillNo");
            }
        }

        /// <summary>
        /// Shows the confirm-receipt button only when the selection handler finds a 已发货 bill whose
        /// insid is this store's id.
        /// </summary>
        private Visibility m_ShopAllotConfirmVisible = Visibility.Collapsed;
        public Visibility ShopAllotConfirmVisible
        {
            get { return m_ShopAllotConfirmVisible; }
            set
            {
                m_ShopAllotConfirmVisible = value;
                RaisePropertyChanged("ShopAllotConfirmVisible");
            }
        }

        #region  下拉框
        /// <summary>
        /// Stores as loaded in the constructor; StoreListWithALL is built from it.
        /// </summary>
        private List<sys_store_Model> StoreList;
        private List<sys_store_Model> StoreListWithALL;
        /// <summary>
        /// Sign status choices as anonymous objects with id and name, filled by ShopAllotInit.
        /// </summary>
        private ObservableCollection<object> m_ShowSignStatusList = new ObservableCollection<object>();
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
        /// Status choices as anonymous objects with id and name, filled by ShopAllotInit.
        /// </summary>
        private ObservableCollection<object> m_ShowStatusList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowStatusList
        {
            get { return m_ShowStatusList; }
            set
            {
                m_ShowStatusList = value;
                RaisePropertyChanged("ShowStatusList");
            }
        }


        /// <summary>
        /// Store choices built from StoreListWithALL, so the list includes the id 0 entry.
        /// </summary>
        private ObservableCollection<object> m_ShowStoreList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowStoreList
        {
            get { return m_ShowStoreList; }
            set
            {
                m_ShowStoreList = value;
                RaisePropertyChanged("ShowStoreList");
            }
        }
        #endregion

        #region Command

        public DelegateCommand ShopAllotQueryCommand { get; set; }
        public DelegateCommand ShopAllotMasterSelectionChangedComand { get; set; }
        public DelegateCommand ShopAllotPrintCommand { get; set; }

        public DelegateCommand ConfirmBillCommand { get; set; }
        public DelegateCommand NewBillCommand { get; set; }
        public DelegateCommand EditBillCommand { get; set; }
        public DelegateCommand DeleteBillCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        #endregion

        public BillShopAllotViewModel()
        {
            ShopAllotQueryCommand = new DelegateCommand(ShopAllotQuerycommand);
            ShopAllotMasterSelectionChangedComand = new DelegateCommand(ShopAllotMasterSelectionChangedcomand);
            ShopAllotPrintCommand = new DelegateCommand(ShopAllotPrintCommandEvent);
            ConfirmBillCommand = new DelegateCommand(ConfirmBillcommand);
            NewBillCommand = new DelegateCommand(NewBillcommand);
            EditBillCommand = new DelegateCommand(EditBillcommand);
            DeleteBillCommand = new DelegateCommand(DeleteBillcommand);
            CloseCommand = new DelegateCommand(Closecommand);

            // Stores must be loaded before ShopAllotInit runs, because it builds ShowStoreList
            // from StoreListWithALL.
            StoreList = storeBusiness.QueryStoreList<sys_store_Model>();
            StoreListWithALL = StoreList.DeepClone();
            // The id 0 entry labelled 全部门店 is added to the copy returned by DeepClone, not to
            // StoreList.
            StoreListWithALL.Add(new sys_store_Model() { id = 0, name = "全部门店" });
            ShopAllotInit();

        }

        private void Closecommand(object obj)
        {
            // The view closes first, then CommViewModel.ExitBusiness is called.
            BaseClose();
            CommViewModel.ExitBusiness();
        }


        private void ShopAllotInit()
        {
            // Adding one day and taking off one second gives 23:59:59 today, so the default range
            // covers the whole current day.
            ShopAllotEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            ShopAllotStartTime = DateTime.Today;
            ShowStoreList = BaseHelper.ToObservableCollection<object>(StoreListWithALL);

            ShopAllotOutStoreID = CommBusiness.GetSID();
            ShopAllotInStoreID = CommBusiness.GetSID();
            ShopAllotSendStoreID = 0;



            // The two lists are cleared before they are filled, so a second call does not add the
            // entries twice.
            ShowSignStatusList.Clear();
            ShowSignStatusList.Add(new { id = -1, name = "全部" });
            ShowSignStatusList.Add(new { id = 0, name = "未审核" });
            ShowSignStatusList.Add(new { id = 1, name = "已调出" });
            ShowSignStatusList.Add(new { id = 2, name = "已审核" });

            ShowStatusList.Clear();
            ShowStatusList.Add(new { id = 0, name = "全部" });
            ShowStatusList.Add(new { id = 1, name = "未收货" });
            ShowStatusList.Add(new { id = 2, name = "部分收货" });
            ShowStatusList.Add(new { id = 3, name = "全部收货" });
            ShowStatusList.Add(new { id = 4, name = "未发货" });
            ShowStatusList.Add(new { id = 5, name = "部分发货" });
            ShowStatusList.Add(new { id = 6, name = "全部发货" });

            // Defaults pick the 全部 entries: 0 in the status list and -1 in the sign status list.
            ShopAllotStatus = 0;

            ShopAllotSignStatus = -1;
        }

        private void ShopAllotQuerycommand(object obj)
        {

            // Checks run in this order: online state, then date order, and only then the business
            // call.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            if (ShopAllotStartTime > ShopAllotEndTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning);
                return;
            }
            // Argument order matters: bill number, start, end, in-store id, out-store id, status,
            // sign status.
            BusunessResult result = shopBillBusiness.GetAllotList(ShopAllotBillNo,ShopAllotStartTime, ShopAllotEndTime, ShopAllotInStoreID, ShopAllotOutStoreID, ShopAllotStatus, ShopAllotSignStatus);

            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            else
            {
                // Data is cast to a list of master models, and the collection is replaced so the
                // view rebinds to the new rows.
                ShopAllotMasterList = BaseHelper.ToObservableCollection((List<t_shop_allot_master_Model>)result.Data);
                if (ShopAllotMasterList.Count > 0)
                {
                    // Setting the selection does not fire the selection command, so details and
                    // totals are loaded by calling the handler directly. With an empty result the
                    // selection is cleared and the details and totals are emptied.
                    SelectedShopAllotMaster = ShopAllotMasterList[0];
                    ShopAllotMasterSelectionChangedcomand(null);
                }
                else
                {
                    // Clearing the selection and calling the handler empties the details and sets
                    // both totals to 0.
                    SelectedShopAllotMaster = null;
                    ShopAllotMasterSelectionChangedcomand(null);
                }
            }

        }

        /// <summary>
        /// Rebuilds the detail view for SelectedShopAllotMaster; the view's selection command and
        /// the query both call it.
        /// </summary>
        private void ShopAllotMasterSelectionChangedcomand(object obj)
        {
            // Totals and details are reset first, so a null selection or a master without
            // DetailList leaves zero totals and an empty list.
            ShopAllotTotalQty = 0;
            ShopAllotTotalAmt = 0;

            ShopAllotDetailList.Clear();
            if (SelectedShopAllotMaster != null)
            {
                if (SelectedShopAllotMaster.DetailList != null)
                {
                    // When DetailList is null, ShopAllotDetailList keeps the cleared collection
                    // instead of getting a new one.
                    ShopAllotDetailList = BaseHelper.ToObservableCollection(SelectedShopAllotMaster.DetailList);
                    // Unless the bill is already 收货, each line's inqty is preset to its qty, so
                    // receiving defaults to the full sent quantity. For example, lines with qty 3
                    // and 5 get inqty 3 and 5, and ShopAllotTotalQty becomes 8.
                    if (SelectedShopAllotMaster.status != (int)shop_allot_master_status_Enum.收货)
                    {
                        foreach (var item in ShopAllotDetailList)
                        {
                            item.inqty = item.qty;
                        }
                    }
                    ShopAllotTotalQty = ShopAllotDetailList.Sum(c => c.inqty);
                    // The amount total sums the stored inamt values, which this loop does not
                    // change.
                    ShopAllotTotalAmt = ShopAllotDetailList.Sum(c => c.inamt);

                }
                //收货可以进行验收单操作
                if ((SelectedShopAllotMaster.insid == CommBusiness.GetSID()) && SelectedShopAllotMaster.status == (int)shop_allot_master_status_Enum.已发货)
                {
                    ShopAllotConfirmVisible = Visibility.Visible;
                }
                else
                {
                    ShopAllotConfirmVisible = Visibility.Collapsed;
                }
            }

        }

        /// <summary>
        /// Posts receipt of the selected bill; the checks run in order: online, a selection exists,
        /// not already 收货, no negative inqty, a warning for zero quantity, then a final yes/no.
        /// </summary>
        private void ConfirmBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (SelectedShopAllotMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            if (SelectedShopAllotMaster.status == (int)shop_allot_master_status_Enum.收货)
            {
                CMessageBox.Show(Constants.AllotHasReceive);
                return;
            }

            // Any line with negative inqty blocks the receipt before any prompt is shown.
            if (ShopAllotDetailList.ToList().FindAll(c => c.inqty<0).Count>0)
            {
                CMessageBox.Show(Constants.AllotDetailQtyInvalidWarning);
                return;
            }

            // Only the first line with inqty 0 is named in the prompt; answering anything but Yes
            // cancels the receipt.
            t_shop_allot_detail_Model  d = ShopAllotDetailList.FirstOrDefault(c => c.inqty == 0);
            if (d != null)
            {
                if (CMessageBox.Show("[" + d.productname + "]\r\n收货数量为0，是否继续？", "配送验收单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }


            if (CMessageBox.Show("是否确认收货？", "配送验收单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            // The master and a list snapshot of the current detail lines, including any inqty
            // edits, are sent to the business layer.
            BusunessResult result = shopBillBusiness.ReceiveAllot(SelectedShopAllotMaster, ShopAllotDetailList.ToList());
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            else
            {
                CMessageBox.ShowOK(Constants.OperSuccessfully);
                // The log entry uses the bill number of the row that was confirmed, read before
                // the query replaces the selection.
                ClientSynBusiness.SynSysLog("PC配送验收", "确认收货 单据号:[" + SelectedShopAllotMaster.billno + "]");
                // Re-querying reloads the list, selects its first row and recomputes the totals
                // and visibility.
                ShopAllotQuerycommand(null);
            }
        }

        /// <summary>
        /// Opens BillShopAllotMain with no bill to create one, after the online and permission
        /// checks.
        /// </summary>
        private void NewBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // A permission denial returns without a message here.
            PermissionResult r = CommViewModel.CheckPermission(EnumPermission.门店调拨新增权限, null);
            if (!r.permission)
            {
                return;
            }
            BillShopAllotMain o = new BillShopAllotMain(null,null);
            // The list is refreshed only when the dialog returns true.
            if (o.ShowDialog() == true)
            {
                ShopAllotQuerycommand(null);
            }
        }

        /// <summary>
        /// Opens BillShopAllotMain on the selected bill; the permission check runs before the
        /// selection check.
        /// </summary>
        private void EditBillcommand(object obj)
        {

            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            PermissionResult r = CommViewModel.CheckPermission(EnumPermission.门店调拨修改权限, null);
            if (!r.permission)
            {
                return;
            }
            if (SelectedShopAllotMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }

            // Only bills still in status 新增 can be edited; any other status shows BillIsSigned.
            if (SelectedShopAllotMaster.status != (int)shop_allot_master_status_Enum.新增)
            {
                CMessageBox.Show(Constants.BillIsSigned);
                return;
            }

            BillShopAllotMain o = new BillShopAllotMain(SelectedShopAllotMaster,null);
            if (o.ShowDialog() == true)
            {
                ShopAllotQuerycommand(null);
            }
        }

        /// <summary>
        /// Deletes the selected bill after the online, selection and status checks, a yes/no prompt
        /// and a permission check, in that order.
        /// </summary>
        private void DeleteBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (SelectedShopAllotMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            if (SelectedShopAllotMaster.status != (int)shop_allot_master_status_Enum.新增)
            {
                CMessageBox.Show(Constants.BillIsSignedNotDelete);
                return;
            }
            if (CMessageBox.Show("是否删除调拔单？", "调拔单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }
            //管理员确认
            PermissionResult r = CommViewModel.CheckPermission(EnumPermission.出库删除单据权限, null);
            if (!r.permission)
            {
                return;
            }

            // Deletion is by billid, while the log message below uses billno.
            BusunessResult result = shopBillBusiness.DeleteShopAllot(SelectedShopAllotMaster.billid);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return;
            }
            else
            {
                CMessageBox.ShowOK(Constants.OperSuccessfully);
                ClientSynBusiness.SynSysLog("PC调拔单", "删除调拔单 单据号:[" + SelectedShopAllotMaster.billno + "]");
                ShopAllotQuerycommand(null);
            }
        }

        /// <summary>
        /// Prints the selected bill with its current detail lines; this command has no online or
        /// selection check.
        /// </summary>
        private void ShopAllotPrintCommandEvent(object obj)
        {
            List<PrnTicketInfo> lstPrnTicket = new List<PrnTicketInfo>();
            lstPrnTicket = shopBillBusiness.GetBillShopAllotPrnInfo(SelectedShopAllotMaster, ShopAllotDetailList.ToList());
            // A null or empty ticket list ends the command without printing.
            if (lstPrnTicket == null || lstPrnTicket.Count <= 0)
            {
                return;
            }
            PrnSendModel m = new PrnSendModel();
            // One ticket copy is requested, and the tickets are sent with the printer settings in
            // Program.sysPrnParam.
            m.PrnTicketNums = 1;
            PrnModelBusiness.PrnBillBusinessInfo(lstPrnTicket,Program.sysPrnParam, m);
        }


    }
}
