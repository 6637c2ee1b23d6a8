/*
 * Drives a dialog that extends the validity of a member's count-card items by a number of days.
 * The constructor takes the member and the full item list. It shows the list in pages of Num rows,
 * keeping currentPage and totalPage as strings for binding; the paging commands parse them back.
 * okCommand checks the day count and that some item is selected, then asks for confirmation. It
 * builds one dictionary per selected item and sends them to memberBusiness.MemberCardNumDelay; on
 * success it takes the returned member and closes.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using TelriVo.CommControls.CMessageBox;
using Lierda.WPFHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static ComBusinessLayer.BaseBusiness.DBBusiness;

namespace TelriVo.ViewModels
{
    public class MemberCardNumDelayViewModel : BaseViewModel
    {
        public Models.DBModels.MemberInfoModel m_Member;
        ObservableCollection<t_vip_cardnum_total_Model> m_BindCardNumList;
        string m_currentPage;
        string m_totalPage;
        int m_totalRowCount;
        /// <summary>
        /// The page size used by every ShowPage call.
        /// </summary>
        public int Num = 7;
        bool m_ShowNumKeyboard;

        int m_DelayDays;
        string m_Remark;
        /// <summary>
        /// Holds every item, not just the visible page; okCommand reads IsSelected from this full
        /// list.
        /// </summary>
        List<t_vip_cardnum_total_Model> CardNumList;

        public Models.DBModels.MemberInfoModel Member
        {
            get { return m_Member; }
            set { m_Member = value; RaisePropertyChanged("Member");}
        }


        public ObservableCollection<t_vip_cardnum_total_Model> BindCardNumList
        {
            get { return m_BindCardNumList; }
            set { m_BindCardNumList = value; this.RaisePropertyChanged("BindCardNumList"); }
        }

        public virtual string currentPage
        {
            get { return m_currentPage; }
            set { m_currentPage = value; this.RaisePropertyChanged("currentPage"); }
        }

        public virtual string totalPage
        {
            get { return m_totalPage; }
            set { m_totalPage = value; this.RaisePropertyChanged("totalPage"); }
        }

        public int totalRowCount
        {
            get { return m_totalRowCount; }
            set { m_totalRowCount = value; this.RaisePropertyChanged("totalRowCount"); }
        }


        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set { m_ShowNumKeyboard = value; RaisePropertyChanged("ShowNumKeyboard"); }
        }


        public int DelayDays
        {
            get { return m_DelayDays; }
            set { m_DelayDays= value; RaisePropertyChanged("DelayDays"); }
        }

        public string Remark
        {
            get { return m_Remark; }
            set { m_Remark = value; RaisePropertyChanged("Remark"); }
        }

        public Models.Commands.DelegateCommand CloseCommand { get; set; }
        public Models.Commands.DelegateCommand OKCommand { get; set; }
        public Models.Commands.DelegateCommand PageUpCommand { get; set; }
        public Models.Commands.DelegateCommand PageDownCommand { get; set; }
        public Models.Commands.DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public Models.Commands.DelegateCommand BtCloseCommand { get; set; }

        /// <summary>
        /// The list must not be null, because its Count is read at once; the first page is then
        /// shown.
        /// </summary>
        public MemberCardNumDelayViewModel(Action closeAction, Action okcloseAction,Action focusAction, Models.DBModels.MemberInfoModel member, System.Collections.Generic.List<Models.DBModels.t_vip_cardnum_total_Model> list)
        {
            _closeAction = closeAction;
            _OkcloseAction = okcloseAction;
            _FocuseAction = focusAction;

            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            OKCommand = new Models.Commands.DelegateCommand(okCommand);
            PageUpCommand = new Models.Commands.DelegateCommand(this.pageUpCommand);
            PageDownCommand = new Models.Commands.DelegateCommand(this.pageDownCommand);
            ChooseNumKeyboardCommand = new Models.Commands.DelegateCommand(chooseNumKeyboardCommand);
            BtCloseCommand = new Models.Commands.DelegateCommand(BtClosecommand);

            Member = member;
            CardNumList = list;
            totalRowCount = CardNumList.Count();

            ShowPage(Num, 1);
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        public void okCommand(object obj)
        {
            // A day count of 0 is refused, and focus goes back to the input through the focus
            // action.
            if(DelayDays==0)
            {
                CMessageBox.Show("请输入延期天数", (int)CMessageBoxImage.None);
                _FocuseAction.Invoke();
                return;

            }

            // A value over 365, such as 400, shows a message, resets the field to 0 and moves
            // focus back to the input.
            if (DelayDays > 365)
            {
                CMessageBox.Show("延期天数不能大于365天，请重新输入！", (int)CMessageBoxImage.None);
                DelayDays = 0;
                _FocuseAction.Invoke();
                return;
            }

            // At least one selected item is needed; several may be selected, and each gets its own
            // entry below.
            var selectedModel = CardNumList.Where(c => c.IsSelected).FirstOrDefault();

            if (selectedModel == null)
            {
                CMessageBox.Show("请选择要延期的次卡项目", (int)CMessageBoxImage.None);
                return;
            }

            if (CMessageBox.Show("次卡延期，是否继续？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                return;

            // Each entry carries productid, productname, num (the day count as text) and validdate
            // as yyyy-MM-dd, or an empty string when the item has no date.
            List<Dictionary<string, string>> MyList = new List<Dictionary<string, string>>();
            foreach (var item in CardNumList)
            {
                if (item.IsSelected)
                {
                    Dictionary<string, string> info = new Dictionary<string, string>();

                    info.Add("productid", item.productid);
                    info.Add("productname", item.name);
                    info.Add("num", DelayDays.ToString());

                    info.Add("validdate", !item.validdate.HasValue? "": item.validdate.Value.ToString("yyyy-MM-dd"));

                    MyList.Add(info);
                }
            }

            var BillNo = memberBusiness.GetMemberBillNo();

            var rst = memberBusiness.MemberCardNumDelay(Member, MyList, Remark);

            if (!rst.Success)
            {
                CMessageBox.Show(rst.Message, (int)CMessageBoxImage.None);
                return;
            }

            Member = (MemberInfoModel)rst.Data;

            CMessageBox.ShowOK(ComBusinessLayer.BaseBusiness.Constants.OperSuccessfully);
            BaseOkClose();
        }

        private void pageUpCommand(object obj)
        {

            // currentPage is set only by ShowPage from an int, so int.Parse gets digits here.
            int currentSize = int.Parse(currentPage);

            if (currentSize > 1)
            {
                ShowPage(Num, currentSize - 1);
            }
        }

        private void pageDownCommand(object obj)
        {

            int currentSize = int.Parse(currentPage);

            if (currentSize < int.Parse(totalPage))
            {
                ShowPage(Num, currentSize + 1);
            }
        }

        /// <summary>
        /// totalPages rounds up: with 15 items and 7 per page, 15/7 is not whole, giving 2+1=3,
        /// while 14 items give 2. Page 3 takes the first 21 items, which yields 15, then skips 14,
        /// leaving one row. An empty list gives 0 pages while currentPage is "1".
        /// </summary>
        private void ShowPage(int number, int currentSize)
        {
            int totalCount = CardNumList.Count;
            int totalPages = 0;
            if (((decimal)totalCount / (decimal)number) % 1 == 0)
            {
                totalPages = totalCount / number;
            }
            else
            {
                totalPages = (totalCount / number) + 1;
            }

            //填充数据
            BindCardNumList = CardNumList.Take(number * currentSize).Skip(number * (currentSize - 1)).ToObservableCollection();
            totalPage = totalPages.ToString();
            currentPage = currentSize.ToString();
        }

        private void chooseNumKeyboardCommand(object obj)
        {
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        private void BtClosecommand(object obj)
        {
            // The keyboard is hidden only when the parameter is a Button; any other parameter
            // leaves it as it is.
            var model = obj as Button;
            if (model != null)
            {
                ShowNumKeyboard = false;
            }
        }
    }
}
