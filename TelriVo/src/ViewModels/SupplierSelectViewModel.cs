/*
 * Backs a supplier picker: it loads suppliers through productBusiness, shows them Num rows per
 * page, and lets the user mark one before confirming or closing. searchCommand replaces the full
 * in-memory list and always calls ShowPage(1), while the page commands re-slice that same list
 * through ShowPage. The constructor runs one search with the initial InputCode and preselects the
 * first supplier found, and oKCommand will not close without a CurrentSupplier.
 */
using ComBusinessLayer.BaseBusiness;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class SupplierSelectViewModel : BaseViewModel
    {
        private string m_InputCode;


        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }


        /// <summary>
        /// Holds only the rows of the current page; ShowPage replaces the whole collection each
        /// time rather than editing it.
        /// </summary>
        public  ObservableCollection<t_supplier_info_Model> BindSupplierList
        {
            get { return m_BindSupplierList; }
            set
            {
                m_BindSupplierList = value;
                RaisePropertyChanged("BindSupplierList");
            }
        }

        private int m_PMTotalCount;

        public int PMTotalCount
        {
            get { return m_PMTotalCount; }
            set
            {
                m_PMTotalCount = value;
                RaisePropertyChanged("PMTotalCount");
            }
        }
        public int PMindex;

        private string m_currentPage;

        public virtual string currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }
        }
        private string m_totalPage;

        public virtual string totalPage
        {
            get { return m_totalPage; }
            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");
            }
        }
        private t_supplier_info_Model m_CurrentSupplier;

        /// <summary>
        /// The setter moves the IsSelected flag: the previous supplier is cleared before the new
        /// one is set, so assigning through this property leaves at most one of them flagged.
        /// Assigning null just clears the old flag.
        /// </summary>
        public t_supplier_info_Model CurrentSupplier
        {
            get { return m_CurrentSupplier; }
            set
            {
                if (m_CurrentSupplier != null)
                { 
                    m_CurrentSupplier.IsSelected = false;
                }
                m_CurrentSupplier = value;
                if (m_CurrentSupplier != null)
                { 
                  m_CurrentSupplier.IsSelected = true;
                }
                RaisePropertyChanged("CurrentSupplier");
            }
        }
        /// <summary>
        /// 确定 方法 
        /// </summary>
        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand SearchCommand { get; set; }
        
        /// <summary>
        /// 上页
        /// </summary>
        public DelegateCommand PageUpCommand { get; set; }

        /// <summary>
        /// 下页
        /// </summary>
        public DelegateCommand PageDownCommand { get; set; }



        /// <summary>
        /// Full result of the last search; every page is cut from this list.
        /// </summary>
        private List<t_supplier_info_Model> SupplierList = new List<t_supplier_info_Model>();


        private ObservableCollection<t_supplier_info_Model> m_BindSupplierList = new ObservableCollection<t_supplier_info_Model>();
        public int Num = 10;
        public SupplierSelectViewModel(Action closeAction, Action OkcloseAction)
        {
            this.OKCommand = new DelegateCommand(new Action<object>(this.oKCommand));
            this.CloseCommand = new DelegateCommand(new Action<object>(this.closeCommand));
            this.SearchCommand = new DelegateCommand(new Action<object>(this.searchCommand));
            this.PageUpCommand = new DelegateCommand(new Action<object>(this.pageUpCommand));
            this.PageDownCommand = new DelegateCommand(new Action<object>(this.pageDownCommand));
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;

            // Runs before the selection below so SupplierList and page 1 are already filled; the
            // first supplier is also the first row of that page.
            searchCommand(null);
            if (SupplierList.Count() > 0)
            {
                CurrentSupplier = SupplierList[0];
            }
        }
        private void closeCommand(object obj)
        {
            this.BaseClose();

        }

        public void oKCommand(object obj)
        {
            // Confirming needs a chosen supplier; otherwise a message box is shown and the window
            // stays open.
            if (CurrentSupplier == null)
            {
                CMessageBox.Show("请选择货商", 0, "");
                return;
            }
            BaseOkClose();

        }

        private void searchCommand(object obj)
        {
            // The query uses whatever InputCode holds now; the box is then emptied and the view
            // returns to page 1 of the new results.
            SupplierList = productBusiness.GetSupplierList(InputCode);
            this.InputCode = "";
            ShowPage(1);
        }

        private void pageUpCommand(object obj)
        {
            // currentPage is set by ShowPage, which the constructor reaches through searchCommand.
            // On page 1 nothing happens.
            int index = int.Parse(this.currentPage);
            if (index > 1)
            {
                ShowPage(index - 1);
            }
        }

        private void pageDownCommand(object obj)
        {
            int index = int.Parse(this.currentPage);
            // Moves on only while below totalPage; with no suppliers totalPage is "0", so page 1
            // stays put.
            if (index < int.Parse(totalPage))
            {
                ShowPage(index + 1);
            }
        }

        private void ShowPage(int currentSize)
        {
            int totalsize = SupplierList.Count;

            int remainder = 0;
            this.PMTotalCount = totalsize;

            // remainder ends up as the page count, rounded up: 23 suppliers with Num 10 give 23 /
            // 10 + 1 = 3 pages, 20 give exactly 2, and 0 give 0.
            if (totalsize % Num == 0)
            {
                remainder = totalsize / Num;
            }
            else
            {
                remainder = totalsize / Num + 1;
            }
            // Take then Skip cuts out one page: for page 3 of 23 rows, Take(30) yields all 23 and
            // Skip(20) leaves rows 21 to 23.
            this.BindSupplierList = SupplierList.Take(Num * currentSize).Skip(Num * (currentSize - 1)).ToObservableCollection(); ;


            this.totalPage = remainder.ToString();
            this.currentPage = currentSize.ToString();

        }

    }
}
