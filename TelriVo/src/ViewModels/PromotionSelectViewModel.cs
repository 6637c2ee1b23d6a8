/*
 * Backs a dialog where the user picks promotions and the free items each one offers. The
 * constructor loads the given promotions and makes the first one the master item. When there is
 * only one promotion it is pre-selected. PresentList shows the free items of whichever promotion
 * the selection-changed command last received. The OK command closes only after CheckSelect
 * passes. CheckSelect marks promotions selected from their chosen free items, asks for
 * confirmation when none is selected, and rejects a promotion whose chosen free items exceed its
 * privilege count.
 */
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using System;
using Models.Commands;
using Models.DBModels;
using TelriVo.CommControls.CMessageBox;
using System.Windows.Controls;
using System.Windows;
using Models;
using SeviceLayer;
using ComBusinessLayer;

namespace TelriVo.ViewModels
{
    public class PromotionSelectViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the bound properties; each setter replaces the whole collection or
        /// item and raises PropertyChanged.
        /// </summary>
        ObservableCollection<PromotionInfo> m_PromotionList = new ObservableCollection<PromotionInfo>();
        ObservableCollection<t_mp_pt_free_Model> m_PresentList = new ObservableCollection<t_mp_pt_free_Model>();
        PromotionInfo m_MasterSelectedItem = null;

        public ObservableCollection<PromotionInfo> PromotionList
        {
            set
            {
                m_PromotionList = value;
                RaisePropertyChanged("PromotionList");
            }
            get { return m_PromotionList; }
        }
        public ObservableCollection<t_mp_pt_free_Model> PresentList 
        {
            set
            {
                m_PresentList = value;
                RaisePropertyChanged("PresentList");
            }
            get { return m_PresentList; }
        }
        public PromotionInfo MasterSelectedItem
        {
            set
            {
                m_MasterSelectedItem = value;
                RaisePropertyChanged("MasterSelectedItem");
            }
            get { return m_MasterSelectedItem; }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { set; get; }

        /// <summary>
        /// 确定命令
        /// </summary>
        public DelegateCommand OKCommand { set; get; }

        public DelegateCommand SelectionChangedComand { set; get; }



        public PromotionSelectViewModel(Action close, Action okclose, List<PromotionInfo> list)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(oKCommand);

            SelectionChangedComand = new DelegateCommand(selectionChangedComand);

            _closeAction = close;
            _OkcloseAction = okclose;

            PromotionList = BaseHelper.ToObservableCollection(list);
            if (PromotionList.Count > 0)
            { 
                // Only a lone promotion is auto-selected; if its privilege is 0, all of its free
                // items are selected too.
                if(PromotionList.Count==1)
                {
                    PromotionList[0].IsSelected = true;
                    if (PromotionList[0].FreeList != null && PromotionList[0].privilege == 0)
                    {
                        foreach (t_mp_pt_free_Model item in PromotionList[0].FreeList)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
                // The first promotion becomes the master even when there are several. The
                // selection handler is called directly because assigning the property does not run
                // the command.
                MasterSelectedItem = PromotionList[0];
                selectionChangedComand(MasterSelectedItem);
            }
        }

        void Closecommand(object obj)
        {
            this.BaseClose();
        }
        void oKCommand(object obj) 
        {
            if (CheckSelect() < 0)
            {
                return;
            }

            this.BaseOkClose();
        }

        /// <summary>
        /// 检查用户选择
        /// </summary>
        /// <returns></returns>
        int CheckSelect()
        {
            // A promotion with any selected free item is marked selected. Promotions are never
            // unselected here.
            foreach (PromotionInfo item in PromotionList)
            {
                if (item.FreeList != null)
                {
                    if (item.FreeList.FindAll(c => c.IsSelected).Count() > 0)
                    {
                        item.IsSelected = true;
                    }
                }
            }
            List<PromotionInfo> list = PromotionList.ToList().FindAll(c => c.IsSelected);
            // FindAll never returns null, so only the empty case applies. Answering Yes lets an
            // empty selection through and returns 1.
            if (list == null || list.Count <= 0)
            {
                CMessageBoxResult ret = CMessageBox.Show("未选择促销方案，是否继续？", "促销选择", CMessageBoxButton.YesNO);
                if (ret != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }
            foreach (PromotionInfo item in list)
            {
                // A non-zero privilege is the maximum number of free items; 0 skips the check.
                // Example: privilege 2 with 3 items chosen shows the message and returns -1.
                if (item.privilege != 0 && item.FreeList != null)
                {
                    //任选
                    int freecount = item.FreeList.FindAll(c => c.IsSelected).Count();
                    if (freecount > item.privilege)
                    {
                        CMessageBox.Show("[" + item.billname + "]优惠为任选[" + item.privilege + "]项\r\n当前已选择[" + freecount + "]项", 0, "");
                        return -1;
                    }
                }
            }
            return 1;
        }
        void selectionChangedComand(object obj)
        {
            // A null argument leaves the current present list untouched.
            if (obj == null)
            {
                return;
            }
            // The old list is cleared first, so a promotion with no FreeList leaves PresentList
            // empty instead of showing the previous gifts.
            PresentList.Clear();
            PromotionInfo item = (PromotionInfo)obj;
            if (item.FreeList != null)
            {
                PresentList = BaseHelper.ToObservableCollection(item.FreeList);
            }
        }
    }
}
