/*
 * Backs a stock-in bill browser: the user picks a date range, a creator and a review status, and
 * the query loads matching bill headers, selecting the first one. Each selection rebuilds the
 * detail grid and its three totals from the header's own DetailList, with no further business
 * call. The new and edit commands open BillStockInMain as a modal dialog and re-run the query only
 * when it returns true, and delete re-runs it after a successful removal. The header, detail list
 * and totals are shared state: every path that changes the header list ends by calling the
 * selection handler so the other views stay consistent.
 */
namespace TelriVo.ViewModels
{
    using Models.Commands;
    using TelriVo.CommControls.CMessageBox;
    using TelriVo.UI;
    using ComBusinessLayer.BaseBusiness;
    using Models.DBModels;
    using Models.PrintModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The query, new, edit and delete commands refuse to run while Program.systemParam.IsOnline is
    /// false; print and close have no such check.
    /// </summary>
    public class BillStockInViewModel : BaseViewModel
    {
        private ObservableCollection<t_cg_stockin_master_Model> m_StockInMasterList = new ObservableCollection<t_cg_stockin_master_Model>();
        private ObservableCollection<t_cg_stockin_detail_Model> m_StockInDetailList = new ObservableCollection<t_cg_stockin_detail_Model>();
        private t_cg_stockin_master_Model m_SelectedStockInMaster;
        /// <summary>
        /// Both range fields start at DateTime.MinValue until StockInInit sets them; the start
        /// getter compares them, so their order of assignment matters.
        /// </summary>
        private DateTime m_StockInStartTime = new DateTime();
        private DateTime m_StockInEndTime = new DateTime();
        private string m_StockInCreateID = "";
        /// <summary>
        /// Holds the id of the chosen entry in ShowSignStatusList; -1 is the first entry and is
        /// passed unchanged to GetStockInList.
        /// </summary>
        private int m_StockInStatus;
        private decimal m_StockInTotalQty;
        private decimal m_StockInTotalPresentQty;
        private decimal m_StockInTotalAmt;
        private ObservableCollection<object> m_ShowUserList = new ObservableCollection<object>();
        private ObservableCollection<object> m_ShowSignStatusList = new ObservableCollection<object>();
        /// <summary>
        /// Loaded once in the constructor, and ShowUserList is rebuilt from it on each StockInInit.
        /// </summary>
        private List<sys_user_Model> UserList;

        public BillStockInViewModel()
        {
            this.StockInQueryCommand = new DelegateCommand(new Action<object>(this.StockInQuerycommand));
            this.StockInMasterSelectionChangedComand = new DelegateCommand(new Action<object>(this.StockInMasterSelectionChangedcomand));
            this.NewBillCommand = new DelegateCommand(new Action<object>(this.NewBillcommand));
            this.EditBillCommand = new DelegateCommand(new Action<object>(this.EditBillcommand));
            this.DeleteBillCommand = new DelegateCommand(new Action<object>(this.DeleteBillcommand));
            this.CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            this.StockInPrintCommand = new DelegateCommand(new Action<object>(this.StockInPrintCommandEvent));
            // The user list has to exist before StockInInit runs, because StockInInit copies it
            // into ShowUserList.
            this.UserList = this.sysUserBusiness.GetUserListWithAll().ToList<sys_user_Model>();
            this.StockInInit();
        }

        private void Closecommand(object obj)
        {
            base.BaseClose();
            CommViewModel.ExitBusiness();
        }

        private void StockInInit()
        {
            // End is set before start. If start were assigned first, a binding reading
            // StockInStartTime while end still held MinValue would find start after end and
            // replace it with yesterday. The end value works out to today at 23:59:59, one second
            // before midnight.
            this.StockInEndTime = DateTime.Today.AddDays(1.0).AddSeconds(-1.0);
            this.StockInStartTime = DateTime.Today;
            this.ShowUserList = this.UserList.ToObservableCollection<object>();
            this.StockInCreateID = "0";
            // Cleared first so that calling StockInInit again does not duplicate the three status
            // entries.
            this.ShowSignStatusList.Clear();
            this.ShowSignStatusList.Add(new
            {
                id = -1,
                name = "全部"
            });
            this.ShowSignStatusList.Add(new
            {
                id = 0,
                name = "未审核"
            });
            this.ShowSignStatusList.Add(new
            {
                id = 1,
                name = "已审核"
            });
            // Selects the first status entry, id -1, to match the list built above.
            this.StockInStatus = -1;
        }

        private void StockInQuerycommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
            }
            else if (this.StockInStartTime > this.StockInEndTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning, 0, "");
            }
            else
            {
                BusunessResult stockInList = this.shopBillBusiness.GetStockInList(this.StockInStartTime, this.StockInEndTime, this.StockInCreateID, this.StockInStatus);
                if (!stockInList.Success)
                {
                    CMessageBox.Show(stockInList.Message, 0, "");
                }
                else
                {
                    // Data is cast straight to List<t_cg_stockin_master_Model>, so GetStockInList
                    // must return that type whenever Success is true.
                    this.StockInMasterList = ((List<t_cg_stockin_master_Model>) stockInList.Data).ToObservableCollection<t_cg_stockin_master_Model>();
                    if (this.StockInMasterList.Count > 0)
                    {
                        this.SelectedStockInMaster = this.StockInMasterList[0];
                        // Called by hand because setting SelectedStockInMaster from code does not
                        // run the selection command.
                        this.StockInMasterSelectionChangedcomand(null);
                    }
                    else
                    {
                        this.SelectedStockInMaster = null;
                        // With no rows, this call zeroes the totals and leaves an empty detail
                        // grid instead of the previous bill's lines.
                        this.StockInMasterSelectionChangedcomand(null);
                    }
                }
            }
        }

        /// <summary>
        /// Resets first so that a null header or a header with no DetailList shows zeros and an
        /// empty grid. When there are lines, they are copied in isort order into a new collection
        /// and summed; for example, lines with qty 3 and 2 give StockInTotalQty 5, and presentqty
        /// and amt are totalled the same way.
        /// </summary>
        private void StockInMasterSelectionChangedcomand(object obj)
        {
            this.StockInTotalQty = 0M;
            this.StockInTotalPresentQty = 0M;
            this.StockInTotalAmt = 0M;
            this.StockInDetailList.Clear();
            if ((this.SelectedStockInMaster != null) && (this.SelectedStockInMaster.DetailList != null))
            {
                // Assigns a new collection rather than filling the one just cleared, so bindings
                // are told through the StockInDetailList property change.
                this.StockInDetailList = (from c in this.SelectedStockInMaster.DetailList
                    orderby c.isort
                    select c).ToObservableCollection<t_cg_stockin_detail_Model>();
                this.StockInTotalQty = this.StockInDetailList.Sum<t_cg_stockin_detail_Model>((Func<t_cg_stockin_detail_Model, decimal>) (c => c.qty));
                this.StockInTotalPresentQty = this.StockInDetailList.Sum<t_cg_stockin_detail_Model>((Func<t_cg_stockin_detail_Model, decimal>) (c => c.presentqty));
                this.StockInTotalAmt = this.StockInDetailList.Sum<t_cg_stockin_detail_Model>((Func<t_cg_stockin_detail_Model, decimal>) (c => c.amt));
            }
        }

        private void NewBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
            }
            else
            {
                // The permission check runs after the online check, so offline users get the
                // offline warning and never reach the permission prompt.
                if (!CommViewModel.CheckPermission(EnumPermission.StockInNew, null, true).permission)
                {
                    return;
                }
                // A null first argument opens the dialog for a new bill; edit passes the selected
                // header instead.
                BillStockInMain main = new BillStockInMain(null, null);
                bool? nullable = main.ShowDialog();
                bool flag = true;
                // True only when ShowDialog returned true; false and null (dialog cancelled) skip
                // the refresh.
                if ((((nullable.GetValueOrDefault() == flag) ? 1 : 0) & (nullable.HasValue ? 1 : 0)) != 0)
                {
                    this.StockInQuerycommand(null);
                }
            }
        }

        private void EditBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
            }
            else
            {
                if (!CommViewModel.CheckPermission(EnumPermission.StockInEdit, null, true).permission)
                {
                    return;
                }
                if (this.SelectedStockInMaster == null)
                {
                    CMessageBox.Show(Constants.SelectBillFirst, 0, "");
                }
                else if (this.SelectedStockInMaster.status == 1)
                {
                    CMessageBox.Show(Constants.BillIsSigned, 0, "");
                }
                else
                {
                    // The dialog receives the live selected header object, not a copy made here.
                    BillStockInMain main = new BillStockInMain(this.SelectedStockInMaster, null);
                    bool? nullable = main.ShowDialog();
                    bool flag = true;
                    if ((((nullable.GetValueOrDefault() == flag) ? 1 : 0) & (nullable.HasValue ? 1 : 0)) != 0)
                    {
                        this.StockInQuerycommand(null);
                    }
                }
            }
        }

        private void DeleteBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
            }
            else if (this.SelectedStockInMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst, 0, "");
            }
            else if (this.SelectedStockInMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSignedNotDelete, 0, "");
            }
            else if (CMessageBox.Show("是否删除入库单？", "入库单", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                if (!CommViewModel.CheckPermission(EnumPermission.StockInDelete, null, true).permission)
                {
                    return;
                }
                // Deletes by billid; billno is used only for the log message.
                BusunessResult result = this.shopBillBusiness.DeleteStockIn(this.SelectedStockInMaster.billid);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 0, "");
                }
                else
                {
                    CMessageBox.ShowOK(Constants.OperSuccessfully, "", 0);
                    // The log reads billno before the refresh below. The refresh replaces
                    // SelectedStockInMaster with the first row of the new list, or null when it is empty.
                    ClientSynBusiness.SynSysLog("PC入库单", "删除入库单 单据号:[" + this.SelectedStockInMaster.billno + "]");
                    this.StockInQuerycommand(null);
                }
            }
        }

        /// <summary>
        /// Builds ticket lines from the selected header and the detail rows now in the grid, then
        /// prints one copy through the system print settings. Nothing is printed when the business
        /// call returns null or an empty list.
        /// </summary>
        private void StockInPrintCommandEvent(object obj)
        {
            List<PrnTicketInfo> list = new List<PrnTicketInfo>();
            // The list created above is replaced at once by this call's result.
            list = this.shopBillBusiness.GetBillStockInPrnInfo(this.SelectedStockInMaster, this.StockInDetailList.ToList<t_cg_stockin_detail_Model>());
            if ((list != null) && (list.Count > 0))
            {
                PrnSendModel item = new PrnSendModel {
                    PrnTicketNums = 1
                };
                PrnModelBusiness.PrnBillBusinessInfo(list, Program.sysPrnParam, item);
            }
        }

        public ObservableCollection<object> ShowSignStatusList
        {
            get
            {
                return this.m_ShowSignStatusList;
            }
            set
            {
                this.m_ShowSignStatusList = value;
                base.RaisePropertyChanged("ShowSignStatusList");
            }
        }

        public ObservableCollection<object> ShowUserList
        {
            get
            {
                return this.m_ShowUserList;
            }
            set
            {
                this.m_ShowUserList = value;
                base.RaisePropertyChanged("ShowUserList");
            }
        }

        public t_cg_stockin_master_Model SelectedStockInMaster
        {
            get
            {
                return this.m_SelectedStockInMaster;
            }
            set
            {
                this.m_SelectedStockInMaster = value;
                base.RaisePropertyChanged("SelectedStockInMaster");
            }
        }

        public ObservableCollection<t_cg_stockin_detail_Model> StockInDetailList
        {
            get
            {
                return this.m_StockInDetailList;
            }
            set
            {
                this.m_StockInDetailList = value;
                base.RaisePropertyChanged("StockInDetailList");
            }
        }

        /// <summary>
        /// Bound to the header grid's selection change; it ignores its parameter and reads
        /// SelectedStockInMaster.
        /// </summary>
        public DelegateCommand StockInMasterSelectionChangedComand { get; set; }

        public ObservableCollection<t_cg_stockin_master_Model> StockInMasterList
        {
            get
            {
                return this.m_StockInMasterList;
            }
            set
            {
                this.m_StockInMasterList = value;
                base.RaisePropertyChanged("StockInMasterList");
            }
        }

        public DelegateCommand StockInPrintCommand { get; set; }

        public DelegateCommand StockInQueryCommand { get; set; }

        public decimal StockInTotalAmt
        {
            get
            {
                return this.m_StockInTotalAmt;
            }
            set
            {
                this.m_StockInTotalAmt = value;
                base.RaisePropertyChanged("StockInTotalAmt");
            }
        }

        public decimal StockInTotalPresentQty
        {
            get
            {
                return this.m_StockInTotalPresentQty;
            }
            set
            {
                this.m_StockInTotalPresentQty = value;
                base.RaisePropertyChanged("StockInTotalPresentQty");
            }
        }

        public decimal StockInTotalQty
        {
            get
            {
                return this.m_StockInTotalQty;
            }
            set
            {
                this.m_StockInTotalQty = value;
                base.RaisePropertyChanged("StockInTotalQty");
            }
        }

        public int StockInStatus
        {
            get
            {
                return this.m_StockInStatus;
            }
            set
            {
                this.m_StockInStatus = value;
                base.RaisePropertyChanged("StockInStatus");
            }
        }

        public DateTime StockInStartTime
        {
            get
            {
                if (this.m_StockInStartTime > this.m_StockInEndTime)
                {
                    this.m_StockInStartTime = DateTime.Today.AddDays(-1.0);
                }
                return this.m_StockInStartTime;
            }
            set
            {
                this.m_StockInStartTime = value;
                base.RaisePropertyChanged("StockInStartTime");
            }
        }

        public DateTime StockInEndTime
        {
            get
            {
                return this.m_StockInEndTime;
            }
            set
            {
                this.m_StockInEndTime = value;
                base.RaisePropertyChanged("StockInEndTime");
            }
        }

        public string StockInCreateID
        {
            // Passed as a string to GetStockInList; StockInInit sets it to "0".
            get
            {
                return this.m_StockInCreateID;
            }
            set
            {
                this.m_StockInCreateID = value;
                base.RaisePropertyChanged("StockInCreateID");
            }
        }

        public DelegateCommand NewBillCommand { get; set; }

        public DelegateCommand EditBillCommand { get; set; }

        public DelegateCommand DeleteBillCommand { get; set; }

        /// <summary>
        /// Closes through BaseClose, then calls CommViewModel.ExitBusiness.
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
    }
}
