/*
 * Edits which colors of a color group are attached to a product, using two lists:
 * SelectColorConfigList for colors in use and NoSelectColorConfigList for the rest. The
 * constructor loads the group's color configs and sorts each one into a list by checking
 * ProductColorSizeList, the product's color/size rows. A row with id above zero pins its color as
 * in use, and a row with id 0 marks the color isNew. The move commands shift configs between the
 * lists, setting isNew on the way in and clearing it on the way out, and refuse to move a pinned
 * color out. Changing the group reloads both lists; OK and Close only call the base close actions.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{

    public class SelectColorViewModel : BaseViewModel
    {
        /// <summary>
        /// Not changed after construction; every in-use check below queries it by colorcode and id.
        /// </summary>
        private List<ProductColorSizeModel> ProductColorSizeList;
        public ObservableCollection<object> ColorGroupList { get { return m_ColorGroupList; } set { m_ColorGroupList = value; this.RaisePropertyChanged("ColorGroupList"); } }
        public t_bi_product_Model ProductInfo { get { return m_ProductInfo; } set { m_ProductInfo = value; this.RaisePropertyChanged("ProductInfo"); } }
        private t_bi_product_Model m_ProductInfo;
        private ObservableCollection<object> m_ColorGroupList = new ObservableCollection<object>();
        public bool colorEnabled { get { return m_colorEnabled; } set { m_colorEnabled = value; this.RaisePropertyChanged("colorEnabled"); } }
        /// <summary>
        /// Starts true and is set to false in the constructor once any row has an id above zero;
        /// nothing here sets it back.
        /// </summary>
        private bool m_colorEnabled = true;
        public ObservableCollection<t_bi_color_group_config_Model> SelectColorConfigList { get { return m_SelectColorConfigList; } set { m_SelectColorConfigList = value; this.RaisePropertyChanged("SelectColorConfigList"); } }
        private ObservableCollection<t_bi_color_group_config_Model> m_SelectColorConfigList = new ObservableCollection<t_bi_color_group_config_Model>();
        public ObservableCollection<t_bi_color_group_config_Model> NoSelectColorConfigList { get { return m_NoSelectColorConfigList; } set { m_NoSelectColorConfigList = value; this.RaisePropertyChanged("NoSelectColorConfigList"); } }
        private ObservableCollection<t_bi_color_group_config_Model> m_NoSelectColorConfigList = new ObservableCollection<t_bi_color_group_config_Model>();
        public t_bi_color_group_config_Model CurrentSelectItem { get { return m_CurrentSelectItem; } set { m_CurrentSelectItem = value; RaisePropertyChanged("CurrentSelectItem"); } }
        public t_bi_color_group_config_Model CurrentNoSelectItem { get { return m_CurrentNoSelectItem; } set { m_CurrentNoSelectItem = value; RaisePropertyChanged("CurrentNoSelectItem"); } }
        private t_bi_color_group_config_Model m_CurrentSelectItem;
        private t_bi_color_group_config_Model m_CurrentNoSelectItem;
        //筛选颜色组
        private List<t_bi_color_group_config_Model> orgColorGroupConfig = new List<t_bi_color_group_config_Model>();
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand MoveToLeftCommand { get; set; }
        public DelegateCommand MoveToRightCommand { get; set; }
        public DelegateCommand MoveALLToLeftCommand { get; set; }
        public DelegateCommand MoveALLToRightCommand { get; set; }
        public DelegateCommand LableCbSelectionChangedCommand { get; set; }

        public SelectColorViewModel(Action close, Action okclose, t_bi_product_Model model, List<ProductColorSizeModel> list)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(OKcommand);
            this.MoveToLeftCommand = new DelegateCommand(MoveToLeftcommand); ;
            this.MoveToRightCommand = new DelegateCommand(MoveToRightcommand);
            this.MoveALLToLeftCommand = new DelegateCommand(MoveALLToLeftcommand);
            this.MoveALLToRightCommand = new DelegateCommand(MoveALLToRightcommand);
            this.LableCbSelectionChangedCommand = new DelegateCommand(LableCbSelectionChangedcommand);
            this._closeAction = close;
            this._OkcloseAction = okclose;
            this.ProductInfo = model;
            this.ProductColorSizeList = list;

            // For example, rows {A, id 5} and {B, id 0} turn colorEnabled off because of A.
            if (list.Where(c => c.id > 0).Count() > 0)
            {
                colorEnabled = false;
            }


            // With a blank colorgroupid the config list stays empty, so both lists start out
            // empty.
            if (!string.IsNullOrWhiteSpace(ProductInfo.colorgroupid))
            {
                orgColorGroupConfig = productBusiness.GetColorGroupConfiglist(ProductInfo.colorgroupid);
            }

            // ColorGroupList holds every color group, not only the product's own group.
            ColorGroupList = BaseHelper.ToObservableCollection<object>(productBusiness.GetColorGrouplist());

            //筛选规则
            foreach (t_bi_color_group_config_Model color in orgColorGroupConfig)
            {
                // Worked case: configs A, B, C with rows {A, id 5} and {B, id 0}. A goes to the
                // selected list with isNew left as loaded, B goes there with isNew set, and C goes
                // to the unselected list.
                if (ProductColorSizeList.Where(c => c.colorcode == color.colorcode).Count() > 0)
                {
                    if (ProductColorSizeList.Where(c => c.id == 0 && c.colorcode == color.colorcode).Count() > 0)
                    {
                        color.isNew = true;
                    }

                    SelectColorConfigList.Add(color);
                }
                else
                {
                    NoSelectColorConfigList.Add(color);
                }
            }
        }
        private void Closecommand(object obj)
        {
            this.BaseClose();
        }
        private void OKcommand(object obj)
        {
            this.BaseOkClose();
        }
        private void MoveToLeftcommand(object obj)
        {
            if (CurrentNoSelectItem == null || NoSelectColorConfigList.Count <= 0)
            {
                return;
            }

            // Marked new whenever it enters the selected list, whatever its earlier state.
            CurrentNoSelectItem.isNew = true;

            SelectColorConfigList.Add(CurrentNoSelectItem);
            NoSelectColorConfigList.Remove(CurrentNoSelectItem);

            if (NoSelectColorConfigList.Count > 0)
            {
                // The pointer moves to the first remaining unselected color so repeated clicks
                // keep moving colors; it becomes null once that list is empty.
                CurrentNoSelectItem = NoSelectColorConfigList[0];
            }
            else
            {
                CurrentNoSelectItem = null;
            }
        }
        private void MoveToRightcommand(object obj)
        {
            if (CurrentSelectItem == null || SelectColorConfigList.Count <= 0)
            {
                return;
            }
            // A color that has any row with an id above zero cannot be removed; the user is told,
            // and nothing moves.
            if (ProductColorSizeList.Where(c => c.colorcode == CurrentSelectItem.colorcode && c.id > 0).Count() > 0)
            {
                CMessageBox.Show("颜色已被使用");
                return;
            }

            // isNew is cleared as the color leaves the selected list.
            CurrentSelectItem.isNew = false;
            NoSelectColorConfigList.Add(CurrentSelectItem);
            SelectColorConfigList.Remove(CurrentSelectItem);

            if (SelectColorConfigList.Count > 0)
            {
                CurrentSelectItem = SelectColorConfigList[0];
            }
            else
            {
                CurrentSelectItem = null;
            }
        }
        private void MoveALLToLeftcommand(object obj)
        {
            // The loop only adds to the other list and clears this one afterwards, so the
            // collection being enumerated is not changed mid-loop.
            foreach (t_bi_color_group_config_Model config in NoSelectColorConfigList)
            {
                config.isNew = true;

                SelectColorConfigList.Add(config);
            }
            NoSelectColorConfigList.Clear();
            // Only the selected-side pointer is reset; CurrentNoSelectItem keeps pointing at a
            // config that has moved.
            CurrentSelectItem = null;
        }
        private void MoveALLToRightcommand(object obj)
        {
            // Walks from the end so that removing the current item does not shift the items still
            // to be visited.
            for (int i = SelectColorConfigList.Count - 1; i >= 0; i--)
            {
                t_bi_color_group_config_Model config = SelectColorConfigList[i];
                // Colors with any row id above zero stay selected; for example, with row {A, id
                // 5}, selected A and B move only B. Neither current-item pointer is changed.
                if (ProductColorSizeList.Where(c => c.colorcode == config.colorcode && c.id > 0).Count() <= 0)
                {
                    config.isNew = false;
                    NoSelectColorConfigList.Add(config);
                    SelectColorConfigList.Remove(config);
                }
            }
        }
        private void LableCbSelectionChangedcommand(object obj)
        {
            // Uses ProductInfo.colorgroupid as it stands when the command runs. It puts every
            // config of that group in the unselected list without checking ProductColorSizeList,
            // so colors with existing rows are not kept selected.
            orgColorGroupConfig = productBusiness.GetColorGroupConfiglist(ProductInfo.colorgroupid);

            SelectColorConfigList.Clear();
            NoSelectColorConfigList.Clear();
            foreach (t_bi_color_group_config_Model config in orgColorGroupConfig)
            {
                NoSelectColorConfigList.Add(config);
            }
            CurrentSelectItem = null;
            CurrentNoSelectItem = null;
        }
    }

}
