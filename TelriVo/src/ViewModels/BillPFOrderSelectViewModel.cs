/*
 * Backs a dialog for picking a wholesale order. It loads customers plus an "all" entry, queries
 * orders by date range, customer and bill number, and shows the selected order's detail rows six
 * to a page. The query picks the first order and shows page 1, and the selection-changed and
 * paging commands redraw the page through ShowPage. OK closes the dialog only when an order is
 * selected, so the caller can read SelectedPFOrderMaster afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Models.Commands;
using System.Windows.Documents;
using ComBusinessLayer.BaseBusiness;
using Models.PrintModels;
using Models.DBModels;
using TelriVo.UI;
using TelriVo.CommControls.CMessageBox;
using View = System.Windows.FrameworkElement;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 批发订单单据查询ViewModel
    /// </summary>
    public class BillPFOrderSelectViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// Replaced as a whole by each successful query.
        /// </summary>
        ObservableCollection<t_pf_order_master_Model> m_PFOrderMasterList = new ObservableCollection<t_pf_order_master_Model>();
        /// <summary>
        /// Holds only the rows of the current page, not all rows of the selected order.
        /// </summary>
        ObservableCollection<t_pf_order_detail_Model> m_PFOrderDetailList = new ObservableCollection<t_pf_order_detail_Model>();

        DateTime m_StartTime = new DateTime();
        DateTime m_EndTime = new DateTime();
        string m_CustID = "";
        ObservableCollection<object> m_ShowCustList = new ObservableCollection<object>();

        /// <summary>
        /// 订单单据列表
        /// </summary>
        public ObservableCollection<t_pf_order_master_Model> PFOrderMasterList
        {
            get { return m_PFOrderMasterList; }
            set
            {
                m_PFOrderMasterList = value;
                this.RaisePropertyChanged("PFOrderMasterList");
            }
        }
        /// <summary>
        /// 订单单据详细列表
        /// </summary>
        public ObservableCollection<t_pf_order_detail_Model> PFOrderDetailList
        {
            get { return m_PFOrderDetailList; }
            set
            {
                m_PFOrderDetailList = value;
                this.RaisePropertyChanged("PFOrderDetailList");
            }
        }
        t_pf_order_master_Model m_SelectedPFOrderMaster;
        /// <summary>
        /// 选择订单单据
        /// </summary>
        public t_pf_order_master_Model SelectedPFOrderMaster
        {
            get { return m_SelectedPFOrderMaster; }
            set
            {
                m_SelectedPFOrderMaster = value;
                this.RaisePropertyChanged("SelectedPFOrderMaster");
            }
        }

        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime StartTime
        {
            get { return m_StartTime; }
            set
            {
                m_StartTime = value;
                this.RaisePropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// 结束日期
        /// </summary>
        public DateTime EndTime
        {
            get { return m_EndTime; }
            set
            {
                m_EndTime = value;
                this.RaisePropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public string CustID
        {
            get { return m_CustID; }
            set
            {
                m_CustID = value;
                this.RaisePropertyChanged("CustID");
            }
        }

        /// <summary>
        /// 客户
        /// </summary>
        public ObservableCollection<object> ShowCustList
        {
            get
            {
                return m_ShowCustList;
            }
            set
            {
                m_ShowCustList = value;
                this.RaisePropertyChanged("ShowCustList");
            }
        }

        /// <summary>
        /// Page numbers are kept as strings for display; the paging commands convert them back with
        /// int.Parse.
        /// </summary>
        string m_currentPage = "0";
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                this.RaisePropertyChanged("currentPage");
            }
        }

        string m_totalPage = "0";
        public virtual string totalPage
        {
            get { return m_totalPage; }
            set
            {
                m_totalPage = value;
                this.RaisePropertyChanged("totalPage");
            }
        }

        /// <summary>
        /// 单据号
        /// </summary>
        string m_BillNo;
        /// <summary>
        /// Optional bill-number filter passed straight to the query; it stays null until the user
        /// enters one.
        /// </summary>
        public virtual string BillNo
        {
            get { return m_BillNo; }
            set
            {
                m_BillNo = value;
                this.RaisePropertyChanged("BillNo");
            }
        }
        #endregion
        #region 命令
        /// <summary>
        /// 确定
        /// </summary>
        public DelegateCommand OKCommand
        {
            get;
            set;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get;
            set;
        }


        /// <summary>
        /// 查询按钮
        /// </summary>
        public DelegateCommand QueryCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public DelegateCommand PageUpCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public DelegateCommand PageDownCommand
        {
            get;
            set;
        }

        /// <summary>
        /// 订单单据选择改变事件
        /// </summary>
        public DelegateCommand SelectionChangedComand
        {
            get;
            set;
        }

        /// <summary>
        /// 选择客户命令
        /// </summary>
        public DelegateCommand SelectCustomerCommand
        {
            get;
            set;
        }

        #endregion
        #region 字段
        List<t_customer_info_Model> CustomerList = new List<t_customer_info_Model>(); 
        #endregion
        #region 方法
        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <param name="obj"></param>
        private void closeCommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 确定选择订单并关闭页面
        /// </summary>
        /// <param name="obj"></param>
        private void oKCommand(object obj)
        {
            if (SelectedPFOrderMaster == null)
            {
                CMessageBox.Show("请选择订单");
                return;
            }
            BaseOkClose();
        }
        /// <summary>
        /// Page size for detail rows; ShowPage uses it both to count pages and to slice rows.
        /// </summary>
        public int Num = 6;
        public BillPFOrderSelectViewModel(Action closeAction, Action OkcloseAction)
        {
            this.OKCommand = new DelegateCommand(oKCommand);
            this.CloseCommand = new DelegateCommand(closeCommand);

            this.QueryCommand = new DelegateCommand(queryCommand);
            this.PageUpCommand = new DelegateCommand(PageUpcommand);
            this.PageDownCommand = new DelegateCommand(PageDowncommand);
            this.SelectionChangedComand = new DelegateCommand(selectionChangedComand);
            this.SelectCustomerCommand = new DelegateCommand(selectCustomerCommand);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;

            // The "all" entry with custid "0" is appended after the loaded customers and matches
            // the default CustID set below.
            CustomerList = productBusiness.GetCustomerList("");
            CustomerList.Add(new t_customer_info_Model() { custid = "0", name = "全部" });
            ShowCustList = CustomerList.ToObservableCollection<object>();

            // The default range covers today, from midnight to 23:59:59.
            EndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            StartTime = DateTime.Today;
            CustID = "0";
        }
        /// <summary>
        /// 批发订单单据查询
        /// </summary>
        /// <param name="obj"></param>
        private void queryCommand(object obj)
        {
            var list = shopBillBusiness.GetPFOrderList(StartTime, EndTime, CustID, BillNo);
            if (!list.Success)
            {
                CMessageBox.Show(list.Message);
                return;
            }
            PFOrderMasterList = ((List<t_pf_order_master_Model>)list.Data).ToObservableCollection();
            // On a non-empty result the first order is selected and page 1 shown. On an empty
            // result the earlier selection and detail page stay as they were.
            if (PFOrderMasterList.Count > 0)
            {
                SelectedPFOrderMaster = PFOrderMasterList[0];
                ShowPage(1);
            }
        }

        private void PageUpcommand(object obj)
        {
            int cur = int.Parse(currentPage);
            // Page up only acts above page 1.
            if (cur > 1)
            {
                ShowPage(cur - 1);
            }
        }

        private void PageDowncommand(object obj)
        {
            int cur = int.Parse(currentPage);

            // Page down only acts below the last page computed by ShowPage.
            if (cur < int.Parse(totalPage))
            {
                ShowPage(cur + 1);
            }
        }

        /// <summary>
        /// Uses ceiling division for the page count, then takes and skips to cut out one page.
        /// Example: 14 rows with Num 6 give 14 % 6 = 2, so 14 / 6 + 1 = 3 pages, and page 3 takes
        /// 18 then skips 12, leaving rows 13 and 14. With no rows the total is 0 while the current
        /// page still reads 1.
        /// </summary>
        private void ShowPage(int currentSize)
        {
            if (SelectedPFOrderMaster != null)
            {
                var allListing = SelectedPFOrderMaster.DetailList.Count;
                int new_totalPageProd = 0;
                if (allListing % Num == 0)
                {
                    new_totalPageProd = allListing / Num;
                }
                else
                {
                    new_totalPageProd = allListing / Num + 1;
                }

                PFOrderDetailList = SelectedPFOrderMaster.DetailList.Take(Num * currentSize).Skip(Num * (currentSize - 1)).ToObservableCollection();
                this.totalPage = new_totalPageProd.ToString();
                this.currentPage = currentSize.ToString();
            }
        }

        /// <summary>
        /// 订单单据改变事件
        /// </summary>
        /// <param name="obj"></param>
        private void selectionChangedComand(object obj)
        {
            // The current page is cleared first so that a missing selection or DetailList leaves
            // the grid empty.
            PFOrderDetailList.Clear();
            if (SelectedPFOrderMaster != null && SelectedPFOrderMaster.DetailList != null)
            {
                ShowPage(1);

            }
        }

        void selectCustomerCommand(object obj)
        {
            // Opens the customer picker modally; only a true result is read back, through the
            // dialog's DataContext.
            CustomerSelect ctl = new UI.CustomerSelect();
            var r = ctl.ShowDialog();
            if (r ?? false)
            {
                CustomerSelectViewModel model = (CustomerSelectViewModel)ctl.DataContext;
                if (model != null && model.CurrentCustomer != null)
                {
                    // Only the filter changes here; the order list is not re-queried until
                    // QueryCommand runs.
                    CustID = model.CurrentCustomer.custid;
                }
            }
        }

        #endregion
    }
}
