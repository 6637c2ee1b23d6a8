/*
 * Backs a coupon picker dialog. It holds the member and the full coupon list passed in, shows the
 * list Num items per page, and tracks selection through each coupon's IsSelected flag. Assigning
 * CurrentFavourable toggles that coupon's flag, and the select-all command sets or clears flags on
 * the current page. The OK command validates the selection and runs the caller's check delegate on
 * each selected coupon before closing. The constructor stores the list and builds page 1; the
 * paging commands then parse the page strings it wrote.
 */
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Lierda.WPFHelper;
using Microsoft.Win32;
using Newtonsoft.Json;
using Models;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace TelriVo.ViewModels
{
    public class CouponSelectViewModel : BaseViewModel
    {

        /// <summary>
        /// Page size used by every ShowPage call.
        /// </summary>
        public int Num = 7;

        /// <summary>
        /// 会员信息
        /// </summary>
        public MemberInfoModel m_Member;
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
            }
        }

        /// <summary>
        /// 前台绑定的集合
        /// </summary>
        private ObservableCollection<t_favourable_flow_Model> m_BindFavList;
        public ObservableCollection<t_favourable_flow_Model> BindFavList
        {
            get { return m_BindFavList; }
            set
            {
                m_BindFavList = value;
                RaisePropertyChanged("BindFavList");
            }
        }

        /// <summary>
        /// 当前优惠券选择项
        /// </summary>
        public t_favourable_flow_Model m_CurrentFavourable;
        /// <summary>
        /// The setter calls SelectFav, so each assignment, even of the same item, flips that
        /// coupon's IsSelected; assigning null changes nothing.
        /// </summary>
        public t_favourable_flow_Model CurrentFavourable
        {
            get { return m_CurrentFavourable; }
            set
            {
                m_CurrentFavourable = value;
                SelectFav();
                RaisePropertyChanged("CurrentFavourable");
            }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        private string m_currentPage;
        public virtual string currentPage
        {
            get { return m_currentPage; }

            set
            {
                m_currentPage = value;
                this.RaisePropertyChanged("currentPage");
            }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        private string m_totalPage;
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
        /// 总行数
        /// </summary>
        private int m_totalRowCount;
        public int totalRowCount
        {
            get { return m_totalRowCount; }

            set
            {
                m_totalRowCount = value;
                this.RaisePropertyChanged("totalRowCount");
            }
        }
        /// <summary>
        /// 全选
        /// </summary>
        private bool m_SelectAllChecked;
        public bool SelectAllChecked
        {
            get { return m_SelectAllChecked; }
            set
            {
                m_SelectAllChecked = value;
                RaisePropertyChanged("SelectAllChecked");
            }
        }

        /// <summary>
        /// The full list from the constructor; paging, selection counts and OK validation all read
        /// it, while BindFavList holds only the current page.
        /// </summary>
        private List<t_favourable_flow_Model> FavourableList;

        #region 命令属性
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand PageUpCommand { get; set; }
        public DelegateCommand PageDownCommand { get; set; }
        public DelegateCommand SelectAllCommand { get; set; }
        #endregion

        DelegateCouponSelectCheckHander checkFavourable;
        /// <summary>
        /// The list must not be null, because its count is read right away and page 1 is built from
        /// it.
        /// </summary>
        public CouponSelectViewModel(Action closeAction, Action okcloseAction, MemberInfoModel member, List<t_favourable_flow_Model> list, DelegateCouponSelectCheckHander funcCheck)
        {
            _closeAction = closeAction;
            _OkcloseAction = okcloseAction;
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(okCommand);
            PageUpCommand = new DelegateCommand(pageUpCommand);
            PageDownCommand = new DelegateCommand(pageDownCommand);
            SelectAllCommand = new DelegateCommand(selectAllCommand);
            Member = member;
            FavourableList = list;
            checkFavourable = funcCheck;
            totalRowCount = FavourableList.Count();
            ShowPage(Num, 1);
        }

        #region Command事件方法

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        public void okCommand(object obj)
        {
            //如果没选，默认当前项，不再提示 
            if (FavourableList.Where(t => t.IsSelected).Count() <= 0)
            {
                if (CurrentFavourable != null)
                {
                    CurrentFavourable.IsSelected = true;
                }
            }
            //判断读取设置的参数,卡券只能使用一张
            if (Program.systemParam.FavPayOneTimesOfBill == "1")
            {
                if (FavourableList.Where(t => t.IsSelected).Count() > 1)
                {
                    TelriVo.CommControls.CMessageBox.CMessageBox.Show("优惠券不能叠加使用");
                    return;
                }
            }

            List<t_favourable_flow_Model> selectedFavList = null;
            if (FavourableList.Where(t => t.IsSelected).Count() <= 0)
            {
                TelriVo.CommControls.CMessageBox.CMessageBox.Show(Constants.SelectFavourFrist);
                return;
            }
            else
            {
                selectedFavList = FavourableList.Where(t => t.IsSelected).ToList();
            }
            if (selectedFavList != null && checkFavourable != null)
            {
                // Each ticked coupon goes to the caller's check with true; the first negative
                // result returns without closing, and coupons already checked are not revisited.
                foreach (var item in selectedFavList)
                {
                    //要在使用券的时候，用优惠券的id去查询一下，优惠券是否已经被锁住或者使用，若是，则不允许使用，若否，继续执行。
                    if (checkFavourable(item, true) < 0)
                    {
                        return;
                    }
                }
            }

            BaseOkClose();
        }
        private void pageUpCommand(object obj)
        {
            // currentPage and totalPage are strings written by ShowPage, so the paging commands
            // parse them back to ints before comparing.
            var cur = int.Parse(currentPage);
            if (cur > 1)
            {
                ShowPage(Num, cur - 1);
            }
        }
        private void pageDownCommand(object obj)
        {
            var cur = int.Parse(currentPage);
            if (cur < int.Parse(totalPage))
            {
                ShowPage(Num, cur + 1);
            }
        }
        /// <summary>
        /// 翻页功能
        /// </summary>
        private void ShowPage(int number, int currentSize)
        {
            // Page count is the ceiling of count / number; example: 15 coupons at 7 per page gives
            // 15 % 7 = 1, so 2 + 1 = 3 pages.
            int count = FavourableList.Count;
            int pagesize = 0;
            if (count % number == 0)
            {
                pagesize = count / number;
            }
            else
            {
                pagesize = (count / number) + 1;
            }


            // Take then Skip yields one page; example: page 2 of 7 takes the first 14 items and
            // skips 7, leaving items 8 to 14. An empty list gives totalPage "0" and currentPage
            // "1", so neither paging command moves.
            this.BindFavList = FavourableList.Take(number * (currentSize)).Skip(number * (currentSize - 1)).ToObservableCollection();
            totalPage = (pagesize).ToString();
            currentPage = (currentSize).ToString();
        }
        /// <summary>
        /// 全选
        /// </summary>
        public void selectAllCommand(object obj)
        {
            // Acts only on the coupons of the current page; items on other pages keep their flags.
            if (!SelectAllChecked)
            {
                foreach (var item in BindFavList)
                {
                    item.IsSelected = false;
                }
            }
            else
            {
                foreach (var item in BindFavList)
                {
                    item.IsSelected = true;
                }
            }
        }
        #endregion
        /// <summary>
        /// 选择优惠券
        /// </summary>
        public void SelectFav()
        {
            if (CurrentFavourable != null)
            {
                CurrentFavourable.IsSelected = !CurrentFavourable.IsSelected;
            }
        }

        public void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing the current item on mouse down means the next selection is an assignment
            // from null, so clicking the same coupon again toggles it back.
            CurrentFavourable = null;
        }
    }
}
