/*
 * A dialog that shows a supplied list of sale records nine per page and lets the user pick one.
 * The constructor stores the list and shows page 1. The page-up and page-down commands read the
 * current and total page back from their string properties and call ShowPage again. OK closes only
 * when CurrentMaster is set, otherwise it shows a message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;
namespace TelriVo.ViewModels
{
    public class BillSelectViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the full, unpaged list; BindMasterList only ever holds the rows of the current
        /// page.
        /// </summary>
        List<t_sale_master_Model> MasterList;

        private ObservableCollection<t_sale_master_Model> m_BindMasterList;

        public t_sale_master_Model m_CurrentMaster;

        /// <summary>
        /// The page numbers are kept as strings for binding, and the paging commands parse them
        /// back with int.Parse.
        /// </summary>
        string m_currentPage;

        string m_totalPage;

        int m_totalRowCount;

        public ObservableCollection<t_sale_master_Model> BindMasterList
        {
            get { return m_BindMasterList; }
            set
            {
                m_BindMasterList = value;
                this.RaisePropertyChanged("BindMasterList");
            }
        }

        public t_sale_master_Model CurrentMaster
        {
            get { return m_CurrentMaster; }
            set
            {
                m_CurrentMaster = value;
                this.RaisePropertyChanged("CurrentMaster");
            }

        }
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set
            {
                m_currentPage = value;
                this.RaisePropertyChanged("currentPage");
            }
        }

        public virtual string totalPage
        {
            get { return m_totalPage; }
            set
            {
                m_totalPage = value;
                this.RaisePropertyChanged("totalPage");
            }
        }
        public int totalRowCount
        {
            get { return m_totalRowCount; }
            set
            {
                m_totalRowCount = value;
                this.RaisePropertyChanged("totalRowCount");
            }
        }


        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand PageUpCommand { get; set; }

        public DelegateCommand PageDownCommand { get; set; }
        /// <summary>
        /// The page size used by every ShowPage call.
        /// </summary>
        int Num = 9;
        public BillSelectViewModel(Action closeAction, Action okcloseAction, List<t_sale_master_Model> list)
        {
            this._closeAction = closeAction;
            this._OkcloseAction = okcloseAction;
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(okCommand);
            this.PageUpCommand = new DelegateCommand(pageUpCommand);
            this.PageDownCommand = new DelegateCommand(pageDownCommand);

            MasterList = list;
            totalRowCount = MasterList.Count();
            // Sets currentPage and totalPage for the first time; the paging commands parse them,
            // so this must run before either command is used.
            ShowPage(Num, 1);
        }


        private void Closecommand(object obj)
        {
            BaseClose();
        }

        public void okCommand(object obj)
        {
            // Without a selected record the dialog stays open and shows a message.
            if (CurrentMaster == null)
            {
                CMessageBox.Show(Constants.MemberSelectBill, CMessageBoxButton.OK, "");
                return;
            }
            this.BaseOkClose();

        }


        /// <summary>  
        /// 分页  
        /// </summary>  
        /// <param name="number">每页多少条记录</param>  
        /// <param name="currentSize">当前页码，从1开始</param>  
        private void ShowPage(int number, int currentSize)
        {
            int count = MasterList.Count;//集合数目  
            int pageCount = 0; //总页数  
            // Rounds the page count up, so 20 records at 9 per page give 3 pages, and an empty
            // list gives 0 pages.
            if (count % number == 0)
            {
                pageCount = count / number;
            }
            else
            {
                pageCount = count / number + 1;
            }
            //Skip()跳转索引至多少开始，Take()取集合记录数目  
            BindMasterList = BaseHelper.ToObservableCollection(MasterList.Take(number * currentSize).Skip(number * (currentSize - 1)));
            totalPage = pageCount.ToString();
            currentPage = currentSize.ToString();


        }

        /// <summary>  
        /// 上一页  
        /// </summary>  
        private void pageUpCommand(object obj)
        {
            int currsize = int.Parse(currentPage);
            // Does nothing on page 1, so the page number never goes below 1.
            if (currsize > 1)
                ShowPage(Num, currsize - 1);
        }

        /// <summary>  
        /// 下一页  
        /// </summary>  
        private void pageDownCommand(object obj)
        {
            int currsize = int.Parse(currentPage);
            // Stops at the last page. With an empty list, totalPage is 0 and page 1 is shown
            // empty, so this command never moves.
            if (currsize < int.Parse(totalPage))
                ShowPage(Num, currsize + 1);
        }

    }


}
