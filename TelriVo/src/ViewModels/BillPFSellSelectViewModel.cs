/*
 * Drives a dialog for picking one wholesale sales order by date range, customer and bill number,
 * showing the selected order's detail lines six per page. The constructor loads the customer list
 * and sets default filters. queryCommand fills the order list, selects the first order and shows
 * page 1. ShowPage slices the selected order's DetailList into PFOrderDetailList and updates the
 * page counters that PageUpcommand and PageDowncommand read back. oKCommand closes the dialog only
 * when an order is selected.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;


namespace TelriVo.ViewModels
{
    /// <summary>
    /// Order-picking dialog model; the chosen order is left in SelectedPFOrderMaster when OK closes
    /// the window.
    /// </summary>
    public class BillPFSellSelectViewModel : BaseViewModel
    {
        #region 成员变量

        private Models.DBModels.t_pf_order_master_Model m_SelectedPFOrderMaster;

        private ObservableCollection<t_pf_order_master_Model> m_PFOrderMasterList = new ObservableCollection<t_pf_order_master_Model>();
        private ObservableCollection<t_pf_order_detail_Model> m_PFOrderDetailList = new ObservableCollection<t_pf_order_detail_Model>();
        private DateTime m_StartTime;
        private DateTime m_EndTime;

        #endregion

        #region 属性
        public ObservableCollection<t_pf_order_master_Model> PFOrderMasterList
        {
            get { return m_PFOrderMasterList; }
            set
            {
                m_PFOrderMasterList = value;
                RaisePropertyChanged("PFOrderMasterList");
            }
        }

        public ObservableCollection<t_pf_order_detail_Model> PFOrderDetailList
        {
            get { return m_PFOrderDetailList; }
            set
            {
                m_PFOrderDetailList = value;
                RaisePropertyChanged("PFOrderDetailList");
            }
        }

        public Models.DBModels.t_pf_order_master_Model SelectedPFOrderMaster
        {
            get { return m_SelectedPFOrderMaster; }
            set
            {
                m_SelectedPFOrderMaster = value;
                RaisePropertyChanged("SelectedPFOrderMaster");
            }
        }

        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                RaisePropertyChanged("StartTime");
            }
        }
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                RaisePropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// Customer filter; "0" matches the "全部" entry appended to the customer list in the
        /// constructor.
        /// </summary>
        string m_CustID = "";
        public string CustID
        {
            get
            {
                return m_CustID;
            }
            set
            {
                m_CustID = value;
                RaisePropertyChanged("CustID");
            }
        }

        ObservableCollection<object> m_ShowCustList = new ObservableCollection<object>();
        public ObservableCollection<object> ShowCustList
        {
            get
            {
                return m_ShowCustList;
            }
            set
            {
                m_ShowCustList = value;
                RaisePropertyChanged("ShowCustList");
            }
        }
       

        /// <summary>
        /// Customers loaded once in the constructor, with a "全部" entry whose custid is "0"
        /// appended.
        /// </summary>
        List<t_customer_info_Model> CustomerList = new List<t_customer_info_Model>();

        /// <summary>
        /// Page counters are kept as strings for display. The paging commands parse them back with
        /// int.Parse, so they must always hold whole numbers.
        /// </summary>
        string m_currentPage = "0";
        public virtual string currentPage
        {
            get
            {
                return m_currentPage;
            }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");

            }
        }
        string m_totalPage = "0";
        public virtual string totalPage
        {
            get
            {
                return m_totalPage;
            }
            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");

            }
        }

        private string m_BillNo;
        public virtual string BillNo
        {
            get
            {
                return m_BillNo;
            }
            set
            {
                m_BillNo = value;
                RaisePropertyChanged("BillNo");

            }
        }
        #endregion

        #region 命令
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand QueryCommand { get; set; }

      
        public DelegateCommand PageUpCommand { get; set; }

        public DelegateCommand PageDownCommand { get; set; }
        public DelegateCommand SelectionChangedComand { get; set; }
        public DelegateCommand SelectCustomerCommand { get; set; }
        /// <summary>
        /// Number of detail lines per page, used by ShowPage both to count pages and to slice
        /// lines.
        /// </summary>
        public int Num = 6;
        #endregion

     

        public BillPFSellSelectViewModel(Action closeAction, Action OkcloseAction)
        {
            OKCommand = new DelegateCommand(oKCommand);
            CloseCommand = new DelegateCommand(closeCommand);
            QueryCommand = new DelegateCommand(queryCommand);
            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            SelectionChangedComand = new DelegateCommand(selectionChangedComand);
            SelectCustomerCommand = new DelegateCommand(selectCustomerCommand);

            // The close callbacks are stored in fields inherited from the base view model.
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            

            CustomerList = productBusiness.GetCustomerList("");
            CustomerList.Add(new t_customer_info_Model() { custid = "0", name = "全部" });
            ShowCustList = CustomerList.ToObservableCollection<object>();

            // Defaults the range to today 00:00:00 through 23:59:59.
            EndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            StartTime = DateTime.Today;
            CustID = "0";
        }


        void closeCommand(object obj)
        {
            BaseClose();
        }

        void oKCommand(object obj)
        {

            if (SelectedPFOrderMaster == null)
            {
                CMessageBox.Show("请选择销售单");
                return;
            }

            BaseOkClose();
        }

        void queryCommand(object obj)
        {

            // BillNo starts out null until the user types one, and it is passed to the business
            // layer as it stands.
            Models.DBModels.BusunessResult ret = shopBillBusiness.GetSelectPFSellList(StartTime, EndTime, CustID, BillNo);
            if (!ret.Success)
            {
                CMessageBox.Show(ret.Message);
                return;
            }
            PFOrderMasterList = ((List<Models.DBModels.t_pf_order_master_Model>)ret.Data).ToObservableCollection();
            // When orders are found, the first one is selected and its first page is shown.
            if (PFOrderMasterList.Count > 0)
            {
                SelectedPFOrderMaster = PFOrderMasterList[0];
                ShowPage(1);

            }
       

        }

        void PageUpcommand(object obj)
        {
            // Moves back one page only when the current page is above 1.
            int size = int.Parse(currentPage);
            if (size > 1)
            {
                ShowPage(size - 1);
            }
        }

        void PageDowncommand(object obj)
        {
            // Moves forward only while the current page is below the total.
            int size = int.Parse(currentPage);
            if (size < int.Parse(totalPage))
            {

                ShowPage(size + 1);
            }
        }

        /// <summary>
        /// Computes the page count by ceiling division of the detail count by Num, then takes the
        /// lines for the requested 1-based page. Example: 13 lines with Num 6 give 3 pages, and
        /// page 3 is Take(18).Skip(12), a single line. With no lines the total page count becomes
        /// "0" while the current page becomes the requested number.
        /// </summary>
        void ShowPage(int currentSize)
        {
            if (SelectedPFOrderMaster != null)
            {
                int totalSize = SelectedPFOrderMaster.DetailList.Count;
                int size = 0;
                if (totalSize % Num == 0)
                {
                    size = totalSize / Num;
                }
                else
                {
                    size = totalSize / Num + 1;
                }

                // Take before Skip limits the list to the end of the requested page first, then
                // drops the earlier pages.
                PFOrderDetailList = SelectedPFOrderMaster.DetailList.Take(Num * currentSize).Skip(Num * (currentSize - 1)).ToObservableCollection();


                totalPage = size.ToString();
                currentPage = currentSize.ToString();
            }
        }
        void selectionChangedComand(object obj)
        {
            // Cleared first so the grid empties when the new selection is null or has no details.
            PFOrderDetailList.Clear();
            if (SelectedPFOrderMaster != null && SelectedPFOrderMaster.DetailList != null)
            {
                ShowPage(1);
            }
        }

        /// <summary>
        /// Opens the customer picker and, only when it returns true and has a current customer,
        /// copies that customer's custid into the filter.
        /// </summary>
        void selectCustomerCommand(object obj)
        {
            CustomerSelect item = new CustomerSelect();
            if (item.ShowDialog()==true)
            {
                // The picker's result is read from its DataContext, which must be a
                // CustomerSelectViewModel.
                CustomerSelectViewModel vm = (CustomerSelectViewModel)(item.DataContext);
                if (vm!=null&&vm.CurrentCustomer!=null)
                {
                    CustID = vm.CurrentCustomer.custid;
                }
            }
        }
    }
}
