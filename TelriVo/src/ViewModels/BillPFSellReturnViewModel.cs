/*
 * Backs a screen that queries wholesale return bills by audit time range, operator, audit status
 * and sender, and shows the chosen bill's detail lines with summed quantities and amount. The
 * constructor loads the lookup lists and calls PFSellInit to set default filters.
 * PFSellQuerycommand fills the master list and selects its first bill.
 * PFSellMasterSelectionChangedcomand rebuilds the detail list and the four totals from the
 * selected bill. New, edit, delete and pay actions check that the client is online, and the
 * bill-changing ones re-run the query afterwards so the list matches the server.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using ComBusinessLayer;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 批发退货查询
    /// </summary>
    public class BillPFSellReturnViewModel : BaseViewModel
    {
        #region 成员变量

        /// <summary>
        /// Bill whose details and totals are shown; edit, delete, print and pay all act on it, and
        /// it is null when nothing is selected.
        /// </summary>
        private Models.DBModels.t_pf_sell_master_Model m_SelectedPFSellMaster;
        /// <summary>
        /// 状态
        /// </summary>
        private int m_PFSellStatus;

        /// <summary>
        /// Running totals over PFSellDetailList; PFSellMasterSelectionChangedcomand resets them to
        /// zero before summing, so they never carry over from an earlier bill.
        /// </summary>
        private decimal m_PFSellTotalOrderedQty = 0;
        private decimal m_PFSellTotalQty = 0;
        private decimal m_PFSellTotalPresentQty = 0;
        private decimal m_PFSellTotalAmt = 0;

        /// <summary>
        /// Operator list loaded once in the constructor; PFSellInit copies it into ShowUserList on
        /// every reset.
        /// </summary>
        private List<Models.DBModels.sys_user_Model> UserList = null;

        private ObservableCollection<t_pf_sell_master_Model> m_PFSellMasterList = new ObservableCollection<t_pf_sell_master_Model>();
        private ObservableCollection<t_pf_sell_detail_Model> m_PFSellDetailList = new ObservableCollection<t_pf_sell_detail_Model>();
        private DateTime m_PFSellStartTime;
        private DateTime m_PFSellEndTime;
        private string m_PFSellCreateID = "";
        #endregion

        #region 属性

        public ObservableCollection<t_pf_sell_master_Model> PFSellMasterList
        {
            get { return m_PFSellMasterList; }
            set
            {
                m_PFSellMasterList = value;
                RaisePropertyChanged("PFSellMasterList");
            }
        }

        public ObservableCollection<t_pf_sell_detail_Model> PFSellDetailList
        {
            get { return m_PFSellDetailList; }
            set
            {
                m_PFSellDetailList = value;
                RaisePropertyChanged("PFSellDetailList");
            }
        }

        public Models.DBModels.t_pf_sell_master_Model SelectedPFSellMaster
        {
            get { return m_SelectedPFSellMaster; }
            set
            {
                m_SelectedPFSellMaster = value;
                RaisePropertyChanged("SelectedPFSellMaster");
            }
        }

        /// <summary>
        /// 审核开始时间
        /// </summary>
        public DateTime PFSellStartTime
        {
            // If the start is later than the end, reading this property silently moves the start
            // to yesterday at 00:00 without raising a change notification. Example: start on the
            // 10th and end on the 9th reads back as yesterday's midnight.
            get
            {
                if (m_PFSellStartTime > m_PFSellEndTime)
                {
                    m_PFSellStartTime = DateTime.Today.AddDays(-1);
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
        /// 审核结束时间
        /// </summary>
        public DateTime PFSellEndTime
        {
            get { return m_PFSellEndTime; }
            set
            {
                m_PFSellEndTime = value;
                RaisePropertyChanged("PFSellEndTime");
            }
        }
        /// <summary>
        /// 操作人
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

        public int PFSellStatus
        {
            get
            {
                return m_PFSellStatus;
            }
            set
            {
                m_PFSellStatus = value;
                RaisePropertyChanged("PFSellStatus");
            }
        }

        public decimal PFSellTotalOrderedQty
        {
            get { return m_PFSellTotalOrderedQty; }
            set
            {
                m_PFSellTotalOrderedQty = value;
                RaisePropertyChanged("PFSellTotalOrderedQty");
            }
        }

        public decimal PFSellTotalQty
        {
            get { return m_PFSellTotalQty; }
            set
            {
                m_PFSellTotalQty = value;
                RaisePropertyChanged("PFSellTotalQty");
            }
        }

        public decimal PFSellTotalPresentQty
        {
            get { return m_PFSellTotalPresentQty; }
            set
            {
                m_PFSellTotalPresentQty = value;
                RaisePropertyChanged("PFSellTotalPresentQty");
            }
        }

        public decimal PFSellTotalAmt
        {
            get { return m_PFSellTotalAmt; }
            set
            {
                m_PFSellTotalAmt = value;
                RaisePropertyChanged("PFSellTotalAmt");
            }
        }
        /// <summary>
        /// 操作员列表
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
                RaisePropertyChanged("ShowUserList");
            }
        }

        /// <summary>
        /// 审核状态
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
                RaisePropertyChanged("ShowSignStatusList");
            }
        }

        ObservableCollection<object> m_ShowSenderList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowSenderList
        {
            get
            {
                return m_ShowSenderList;
            }
            set
            {
                m_ShowSenderList = value;
                RaisePropertyChanged("ShowSenderList");
            }
        }
        /// <summary>
        /// 送货人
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

        #endregion

        #region 命令
        /// <summary>
        /// Each command is bound to a private handler in the constructor.
        /// </summary>
        public DelegateCommand PFSellQueryCommand { get; set; }
        public DelegateCommand PFSellMasterSelectionChangedComand { get; set; }

        public DelegateCommand BillPFPrintCommand { get; set; }

        public DelegateCommand NewBillCommand { get; set; }

        public DelegateCommand EditBillCommand { get; set; }

        public DelegateCommand DeleteBillCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand PayBillCommand { get; set; }
        #endregion



        public BillPFSellReturnViewModel()
        {
            PFSellQueryCommand = new DelegateCommand(PFSellQuerycommand);
            PFSellMasterSelectionChangedComand = new DelegateCommand(PFSellMasterSelectionChangedcomand);
            BillPFPrintCommand = new DelegateCommand(BillPFPrintCommandEvent);
            NewBillCommand = new DelegateCommand(NewBillcommand);
            EditBillCommand = new DelegateCommand(EditBillcommand);
            DeleteBillCommand = new DelegateCommand(DeleteBillcommand);
            CloseCommand = new DelegateCommand(Closecommand);
            PayBillCommand = new DelegateCommand(payBillCommand);
            // Reading the users here lets PFSellInit rebuild ShowUserList without another business
            // call.
            UserList = sysUserBusiness.GetUserListWithAll().ToList();




            // A blank-code "全部" entry is appended to the senders, matching the empty PFSellSender
            // that PFSellInit sets as the default.
            List<Models.DBModels.t_bi_otherdata_Model> list = shopBillBusiness.GetSenderList();
            list.Add(new t_bi_otherdata_Model() { code = "", name = "全部" });
            ShowSenderList = list.ToObservableCollection<object>();
            // Runs after the lookup lists are loaded, because PFSellInit builds ShowUserList from
            // UserList.
            PFSellInit();
        }


        void Closecommand(object obj)
        {
            // Closes the window first, then ends the current business session through
            // CommViewModel.
            BaseClose();
            CommViewModel.ExitBusiness();
        }


        /// <summary>
        /// Resets every filter to its default: today from 00:00:00 to 23:59:59, operator "0",
        /// status -1, and an empty sender.
        /// </summary>
        void PFSellInit()
        {
            // End is set before start so that when the start getter is read, it compares against
            // today's end and not the default DateTime.MinValue. Comparing against MinValue would
            // reset the start to yesterday.
            PFSellEndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            PFSellStartTime = DateTime.Today;

            ShowUserList = UserList.ToObservableCollection<object>();
            // "0" is the initial operator value passed to the query.
            PFSellCreateID = "0";



            // Cleared first so a repeat call does not add duplicate status entries. The ids -1, 0
            // and 1 are the values that PFSellStatus passes to the query.
            ShowSignStatusList.Clear();
            ShowSignStatusList.Add(new { id = -1, name = "全部" });
            ShowSignStatusList.Add(new { id = 0, name = "未审核" });
            ShowSignStatusList.Add(new { id = 1, name = "已审核" });
            PFSellStatus = -1;

            PFSellSender = "";
        }

        /// <summary>
        /// 批发退货单查询
        /// </summary>
        /// <param name="obj"></param>
        void PFSellQuerycommand(object obj)
        {
            // Querying needs the server, so the query is refused while the client is offline.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // The start is read through its getter, which has already moved a later start to
            // yesterday 00:00. So this warning shows only when the end also lies before
            // yesterday's midnight.
            if (PFSellStartTime > PFSellEndTime)
            {
                CMessageBox.Show(Constants.EndTimeLessThanStartTimeWarning);
                return;
            }

            // All five filters go to the business layer together. The result's Data is cast below
            // to a list of master models, each carrying its own DetailList.
            Models.DBModels.BusunessResult ret = shopBillBusiness.GetPFSellReturnList(PFSellStartTime, PFSellEndTime, PFSellCreateID, PFSellStatus, PFSellSender);


            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message);
                return;
            }


            // A new collection replaces the old one, and the setter raises the change notification
            // for the grid.
            PFSellMasterList = ((List<Models.DBModels.t_pf_sell_master_Model>)ret.Data).ToObservableCollection();
            if (PFSellMasterList.Count > 0)
            {
                SelectedPFSellMaster = PFSellMasterList[0];
                // Assigning the selection in code does not run the selection command, so the
                // details and totals are refreshed here by hand. If the result is empty, the
                // selection is cleared and its details and totals are emptied.
                PFSellMasterSelectionChangedcomand(null);
            }
            else
            {
                SelectedPFSellMaster = null;
                PFSellMasterSelectionChangedcomand(null);
            }

        }



        /// <summary>
        /// Bound to the master grid's selection change and also called directly after queries. It
        /// clears the shown details and totals, then, if the selected bill has details, rebuilds
        /// them.
        /// </summary>
        void PFSellMasterSelectionChangedcomand(object obj)
        {
            PFSellTotalQty = 0;
            PFSellTotalOrderedQty = 0;
            PFSellTotalAmt = 0;
            PFSellTotalPresentQty = 0;
            // Clearing the bound collection empties the detail grid even when the new selection
            // has no DetailList and the collection below is not replaced.
            PFSellDetailList.Clear();
            if (SelectedPFSellMaster != null && SelectedPFSellMaster.DetailList != null)
            {

                // Details are shown in isort order; sorting does not change the totals.
                PFSellDetailList = SelectedPFSellMaster.DetailList.OrderBy(c => c.isort).ToObservableCollection();



                // Example: detail lines with qty 3 and 2 give PFSellTotalQty 5. The ordered,
                // present and amount totals are summed the same way.
                PFSellTotalQty = PFSellDetailList.Sum(c => c.qty);
                PFSellTotalOrderedQty = PFSellDetailList.Sum(c => c.orderedqty);
                PFSellTotalAmt = PFSellDetailList.Sum(c => c.amt);
                PFSellTotalPresentQty = PFSellDetailList.Sum(c => c.presentqty);
            }
        }

       
        void NewBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
                // Passing null opens the entry window for a new bill. The list is re-queried only
                // when the dialog returns true.
                BillPFSellReturnMain w = new BillPFSellReturnMain(null, null);
                if (w.ShowDialog() == true)
                {
                    PFSellQuerycommand(null);
                }          
        }

        void EditBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (SelectedPFSellMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            // Status 1 is the audited state in ShowSignStatusList; audited bills cannot be edited.
            if (SelectedPFSellMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSigned);
                return;
            }

            // The selected bill is passed in so the entry window edits it; a true dialog result
            // triggers a fresh query.
            BillPFSellReturnMain w = new BillPFSellReturnMain(SelectedPFSellMaster, null);
            if (w.ShowDialog() == true)
            {
                PFSellQuerycommand(null);
            }
        }

        void DeleteBillcommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (SelectedPFSellMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            // Audited bills (status 1) cannot be deleted either.
            if (SelectedPFSellMaster.status == 1)
            {
                CMessageBox.Show(Constants.BillIsSignedNotDelete);
                return;
            }

            // Anything other than an explicit Yes cancels the delete.
            if (CMessageBox.Show("是否删除批发退货单？", "批发退货单", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            // Deletes by billid; on failure the business message is shown and the list is left
            // unchanged.
            Models.DBModels.BusunessResult ret = shopBillBusiness.DeletePFSellReturn(SelectedPFSellMaster.billid);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message);
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccessfully);
            // Logged before re-querying, because the query replaces SelectedPFSellMaster with the
            // first bill of the new list and the deleted bill's number would be lost.
            ClientSynBusiness.SynSysLog("PC批发退货单", "删除批发退货单 单据号:[" + SelectedPFSellMaster.billno + "]");
            PFSellQuerycommand(null);
        }


        void BillPFPrintCommandEvent(object obj)
        {
            List<PrnTicketInfo> list = new List<PrnTicketInfo>();


            // Builds the print tickets from the selected bill and the detail lines shown on
            // screen, in their isort order.
            list = shopBillBusiness.GetBillPFReturnPrnInfo(SelectedPFSellMaster, PFSellDetailList.ToList());


            // A null or empty ticket list means there is nothing to print, so the printer is not
            // called.
            if (list == null || list.Count <= 0)
            {
                return;
            }

            //打印
            PrnSendModel prnSendModel = new PrnSendModel();
            // Prints one copy.
            prnSendModel.PrnTicketNums = 1;



            PrnModelBusiness.PrnBillBusinessInfo(list, Program.sysPrnParam, prnSendModel);


        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="obj"></param>
        void payBillCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (SelectedPFSellMaster == null)
            {
                CMessageBox.Show(Constants.SelectBillFirst);
                return;
            }
            // Settlement is the reverse of editing: only audited bills (status 1) can be settled.
            if (SelectedPFSellMaster.status != 1)
            {
                CMessageBox.Show("单据未审核，不能结算");
                return;
            }

            var ret= shopBillBusiness.FindPFReturnSettlement(SelectedPFSellMaster.billid);

            if (!ret.Success)
            {
                CMessageBox.Show("结算失败:" + ret.Message);
                return;
            }

            // Settlement data comes back as a dictionary, and the bill's id and number are added
            // for the pay window. Dictionary.Add throws if either key is already present.
            var d = (Dictionary<object, object>)ret.Data;
            d.Add("billid",SelectedPFSellMaster.billid);
            d.Add("billno", SelectedPFSellMaster.billno);
            BillPFSellReturnPay billPFSellPay = new BillPFSellReturnPay(d);
            // The dialog result is not checked, and the list is not re-queried after the pay
            // window closes.
            billPFSellPay.ShowDialog();
        }

    }
}
