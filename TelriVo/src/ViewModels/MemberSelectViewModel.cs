/*
 * Shows a member list passed in by the caller as a paged, selectable list, with a toggle that
 * limits it to members whose cardstatus is 1. The toggle's state is read from a stored parameter
 * at construction and saved back whenever the user flips it. ShowNormalStatus rebuilds MemberList
 * from orgList, sorts it by vipno and selects its first member. ShowPage then cuts that list into
 * pages of Num rows into BindMemberList, and the page commands move between those pages. OKCommand
 * closes through the OK action only once CurrentMember is set.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TelriVo.ViewModels
{
    public class MemberSelectViewModel : BaseViewModel
    {
        #region 成员

        /// <summary>
        /// Full filtered and sorted list; ShowPage slices BindMemberList from it.
        /// </summary>
        private ObservableCollection<MemberInfoModel> m_MemberList;
        /// <summary>
        /// 结果列表
        /// </summary>
        public ObservableCollection<MemberInfoModel> MemberList
        {
            get { return m_MemberList; }
            set { m_MemberList = value; RaisePropertyChanged("MemberList"); }
        }


        private ObservableCollection<MemberInfoModel> m_BindMemberList;
        /// <summary>
        /// 绑定结果列表
        /// </summary>
        public ObservableCollection<MemberInfoModel> BindMemberList
        {
            get { return m_BindMemberList; }
            set { m_BindMemberList = value; RaisePropertyChanged("BindMemberList"); }
        }


        public MemberInfoModel m_CurrentMember;
        /// <summary>
        /// 选定会员
        /// </summary>
        public MemberInfoModel CurrentMember
        {
            get { return m_CurrentMember; }
            set { m_CurrentMember = value; RaisePropertyChanged("CurrentMember"); }
        }

        /// <summary>
        /// Page numbers are kept as strings and parsed back with int.Parse by the page commands.
        /// </summary>
        private string m_currentPage;
        public virtual string currentPage
        {
            get { return m_currentPage; }
            set { m_currentPage = value; RaisePropertyChanged("currentPage"); }
        }
        private string m_totalPage;
        public virtual string totalPage
        {
            get { return m_totalPage; }
            set { m_totalPage = value; RaisePropertyChanged("totalPage"); }
        }
        private int m_totalRowCount;
        public int totalRowCount
        {
            get { return m_totalRowCount; }
            set { m_totalRowCount = value; RaisePropertyChanged("totalRowCount"); }
        }

        private ObservableCollection<sys_store_Model> m_StoreList = new ObservableCollection<sys_store_Model>();

        /// <summary>
        /// 加载门店列表
        /// </summary>
        public ObservableCollection<sys_store_Model> StoreList
        {
            get { return m_StoreList; }
            set { m_StoreList = value; RaisePropertyChanged("StoreList"); }
        }

        /// <summary>
        /// Assigning this also rebuilds the list and saves the parameter, but only once orgList has
        /// been set.
        /// </summary>
        private bool m_StatusFlag;
        /// <summary>
        /// 状态控制
        /// </summary>
        public bool StatusFlag
        {
            get { return m_StatusFlag; }
            set { 
                m_StatusFlag = value;
                ShowNormalStatus(StatusFlag ? 1 : 0, true);
                RaisePropertyChanged("StatusFlag"); }
        }

        private t_bi_parameter_Model StatusFlagParam;

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand PageUpCommand { get; set; }

        public DelegateCommand PageDownCommand { get; set; }

        public DelegateCommand SelectionChangedCommand { get; set; }

        /// <summary>
        /// Search code passed in by the caller.
        /// </summary>
        private string sCondCode = "";

        /// <summary>
        /// 当前查询页数
        /// </summary>
        private int CurrQryPage = 1;

        /// <summary>
        /// 每页显示行行
        /// </summary>
        private int Num = 7;

        #endregion

        #region 构造方法

        public MemberSelectViewModel(System.Action closeAction)
        {
            this._closeAction = closeAction;
        }

        public MemberSelectViewModel(System.Action closeAction, System.Action okcloseAction, List<MemberInfoModel> list, string code)
        {
            this._closeAction = closeAction;
            this._OkcloseAction = okcloseAction;
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(okCommand);
            PageUpCommand = new DelegateCommand(pageUpCommand);
            PageDownCommand = new DelegateCommand(pageDownCommand);
            SelectionChangedCommand = new DelegateCommand(selectionChangedCommand);
            // Reads the stored toggle with a default of "1"; a stored value other than "1" turns
            // the filter off.
            StatusFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberSelectStatusFlag, "1");
            // The setter runs here while orgList is still null, so ShowNormalStatus does nothing
            // and the parameter is not re-saved.
            StatusFlag = StatusFlagParam.value == "1" ? true : false;

            // orgList must be set before the next call, because ShowNormalStatus ignores a null
            // orgList.
            orgList = list;

            ShowNormalStatus(StatusFlag ? 1 : 0);

            // Relies on MemberList having just been filled by ShowNormalStatus.
            totalRowCount = MemberList.Count();

            sCondCode = code;
            CurrQryPage = 1;
            ShowPage(this.Num, CurrQryPage);

            StoreList = storeBusiness.QueryStoreList<sys_store_Model>().ToObservableCollection();
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }


        public void okCommand(object obj)
        {
            if (CurrentMember == null)
            {
                CMessageBox.Show(Constants.MemberSelectFirst);
                return;
            }

            BaseOkClose();
        }

        private void pageUpCommand(object obj)
        {
            // Moves back one page and stops at page 1.
            int index = int.Parse(currentPage);
            if (index > 1)
            {
                ShowPage(Num, index - 1);
            }
        }

        private void pageDownCommand(object obj)
        {
            // Moves forward one page and stops at the last page computed by ShowPage.
            int index = int.Parse(currentPage);
            int pagenum = int.Parse(totalPage);
            if (index < pagenum)
            {
                ShowPage(Num, index + 1);
            }
        }

        private void selectionChangedCommand(object obj)
        {
        }

        /// <summary>
        /// 显示分页数据
        /// </summary>
        /// <param name="number">显示行</param>
        /// <param name="currentSize">当前页码</param>
        private void ShowPage(int number, int currentSize)
        {
            // Page count is rowCount divided by number, rounded up. For example, 15 rows at 7 per
            // page gives 15 / 7 + 1 = 3 pages, and 14 rows gives exactly 2.
            int rowCount = MemberList.Count;
            //获取总页数
            int RowNum = 0;
            if (rowCount % number == 0)
            {
                RowNum = rowCount / number;
            }
            else
            {
                RowNum = rowCount / number + 1;
            }
            // Takes the first number*currentSize rows, then skips the earlier pages. For page 3 at
            // 7 rows this is Take(21).Skip(14), which leaves rows 15 to 21, or only row 15 when
            // there are 15 rows.
            BindMemberList = MemberList.Take(number * currentSize).Skip(number * (currentSize - 1)).ToObservableCollection();
            totalPage = RowNum.ToString();
            currentPage = currentSize.ToString();
        }

        private List<MemberInfoModel> orgList;
        private void ShowNormalStatus(int flag, bool savePara = false)
        {
            if (orgList != null)
            {
                // With the filter on, only members with cardstatus 1 are kept. If none match, an
                // existing MemberList is left as it was, and the full list is used only when there
                // is none yet.
                if (flag == 1)
                {
                    if (orgList.Where(c => c.cardstatus == 1).Count() > 0)
                    {
                        MemberList = orgList.Where(c => c.cardstatus == 1).ToObservableCollection();
                    }
                    else if (MemberList == null)
                    {
                        MemberList = orgList.ToObservableCollection();
                    }
                }
                else
                {
                    MemberList = orgList.ToObservableCollection();
                }
                MemberList = MemberList.OrderBy(c => c.vipno).ToObservableCollection();
                // The first member in vipno order becomes the default selection.
                CurrentMember = MemberList[0];
                totalRowCount = MemberList.Count();
                // Any rebuild jumps back to page 1.
                ShowPage(Num, 1);
                if (savePara)
                {
                    // Writes the toggle back as "1" or "0" so the next dialog opens with the same
                    // filter.
                    StatusFlagParam.value = StatusFlag ? "1" : "0";
                    DBBusiness.ParamBusiness.UpdateParameter(StatusFlagParam);
                }
            }
        }

        #endregion
    }
}
