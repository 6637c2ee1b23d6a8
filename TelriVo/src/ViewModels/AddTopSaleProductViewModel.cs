/*
 * Lets the user fetch the top-selling products for a date range from the server and pick which
 * ones to keep, shown nine per page. Searchcommand refills TopSaleList, marks every row selected
 * and shows page 1. The page-up and page-down commands parse the current and total page numbers
 * back from their bound strings and call ShowPage, which slices the full list into
 * BindTopSaleList. OK succeeds only if at least one row in the full list, not just the visible
 * page, is still selected.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Runtime.CompilerServices;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.Commands;
using SeviceLayer;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer.InterfaceService;
using Newtonsoft.Json;

namespace TelriVo.ViewModels
{
    public class AddTopSaleProductViewModel : BaseViewModel
    {
        /// <summary>
        /// Full result of the last search; BindTopSaleList holds only the current page's slice of
        /// it.
        /// </summary>
        public System.Collections.Generic.List<t_bi_product_hotsale_Model> TopSaleList = new System.Collections.Generic.List<t_bi_product_hotsale_Model>();
        /// <summary>
        /// Rows per page used by every page calculation.
        /// </summary>
        public int Num = 9;
        private ObservableCollection<Models.DBModels.t_bi_product_hotsale_Model> m_BindTopSaleList = new ObservableCollection<Models.DBModels.t_bi_product_hotsale_Model>();
        public ObservableCollection<Models.DBModels.t_bi_product_hotsale_Model> BindTopSaleList
        {
            get
            {
                return m_BindTopSaleList;
            }
            set
            {
                m_BindTopSaleList = value;
                RaisePropertyChanged("BindTopSaleList");
            }
        }

        private Models.DBModels.t_bi_product_hotsale_Model m_SelectedItem;
        public Models.DBModels.t_bi_product_hotsale_Model SelectedItem
        {
            get
            {
                return m_SelectedItem;
            }
            set
            {
                m_SelectedItem = value;
                RaisePropertyChanged("SelectedItem");
            }
        }
        /// <summary>
        /// Page numbers are held as strings for binding, so the paging commands do nothing if
        /// either fails to parse.
        /// </summary>
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                RaisePropertyChanged("currentPage");
            }

        }

        public virtual string totalPage
        {
            get { return m_totalPage; }
            set
            {
                m_totalPage = value;
                RaisePropertyChanged("totalPage");
            }

        }

        public virtual int totaRowCount
        {
            get { return m_totaRowCount; }
            set
            {
                m_totaRowCount = value;
                RaisePropertyChanged("totaRowCount");
            }

        }

        public DateTime StartTime
        {
            get
            {
                // Reading a start date later than the end date resets it to yesterday, so a search
                // never sends an inverted range.
                if(m_StartTime > EndTime)
                {
                    m_StartTime = DateTime.Today.AddDays(-1);
                }
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
                RaisePropertyChanged("StartTime");
            }
        }

        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                m_EndTime = value;
                RaisePropertyChanged("EndTime");
            }
        }


        public virtual int TopSales
        {
            get { return m_TopSales; }
            set
            {
                m_TopSales = value;
                RaisePropertyChanged("TopSales");
            }
        }


        private string m_currentPage;
        private string m_totalPage;
        private int m_totaRowCount;

        private DateTime m_StartTime = new DateTime();
        private DateTime m_EndTime = new DateTime();
        /// <summary>
        /// Number of top sellers requested from the server; 50 unless the user changes it.
        /// </summary>
        private int m_TopSales = 50;

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }

        public DelegateCommand SearchCommand { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="close"></param>
        /// <param name="okclose"></param>
        public AddTopSaleProductViewModel(Action close, Action okclose)
        {

            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);

            PageUpCommand = new DelegateCommand(PageUpcommand);
            PageDownCommand = new DelegateCommand(PageDowncommand);
            SearchCommand = new DelegateCommand(Searchcommand);

            _closeAction = close;
            _OkcloseAction = okclose;

            // Default range is the 30 days up to yesterday, leaving today out.
            StartTime = DateTime.Today.AddDays(-30);
            EndTime = DateTime.Today.AddDays(-1);
        }

        private void Closecommand(Object obj)
        {
            this.BaseClose();
        }

        private void oKCommand(Object obj)
        {
            //验证数据有效性
            if (TopSaleList.Where(c => c.IsSelected == true).Count() <= 0)
            {
                CMessageBox.Show("请选择销量商品");
                return;
            }
            this.BaseOkClose();
        }

        private void Searchcommand(Object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            TopSaleList.Clear();
            // Dates are widened to whole days, from 00:00:00 on the start date to 23:59:59 on the
            // end date.
            BusunessResult bResult = productBusiness.GetServerTopSalesProduct(StartTime.ToString("yyyy-MM-dd 00:00:00"), EndTime.ToString("yyyy-MM-dd 23:59:59"), TopSales);
            if (!bResult.Success)
            {
                CMessageBox.Show(bResult.Message);
                return;
            }
            var addList = (List<Models.DBModels.t_bi_product_hotsale_Model>)bResult.Data;
            if (addList != null && addList.Count > 0)
            {
                TopSaleList.AddRange(addList);
                foreach (Models.DBModels.t_bi_product_hotsale_Model model in TopSaleList)
                {
                    model.IsSelected = true;
                }
            }
            // Always returns to page 1 after a search; with no results this shows an empty page
            // with currentPage "1" and totalPage "0".
            ShowPage(1);
        }
        
        private void gotoCurrentPage()
        {
            int total = TopSaleList.Count;
            int totalpage1 = total % Num == 0 ? total / Num : (total / Num) + 1;
            ShowPage(totalpage1);
        }

        private void PageUpcommand(Object obj)
        {
            int current;
            if (!int.TryParse(this.currentPage, out current))
            {
                return;
            }
            if (current > 1)
            {
                ShowPage(current - 1);
            }
        }
        private void PageDowncommand(Object obj)
        {
            int current;
            int total;
            if (!int.TryParse(this.currentPage, out current) || !int.TryParse(this.totalPage, out total))
            {
                return;
            }
            // With currentPage 1 and totalPage 0 this test fails, so paging is a no-op on an empty
            // result.
            if (current < total)
            {
                ShowPage(current + 1);
            }

        }

        /// <summary>
        /// Rounds the page count up; for 20 rows, 20 % 9 = 2, so 20 / 9 + 1 = 3 pages. Page 2 takes
        /// the first 18 rows and skips 9, showing rows 9 to 17. Page 3 takes 27 and skips 18,
        /// leaving only rows 18 and 19.
        /// </summary>
        private void ShowPage(int currentSize)
        {
            int total = TopSaleList.Count;

            this.totaRowCount = total;
            int totalpage1 = total % Num == 0 ? total / Num : (total / Num) + 1;
            this.BindTopSaleList = TopSaleList.Take(Num * currentSize).Skip(Num * (currentSize - 1)).ToList().ToObservableCollection<t_bi_product_hotsale_Model>();
            this.totalPage = totalpage1.ToString();
            this.currentPage = currentSize.ToString();
        }
    }
}
