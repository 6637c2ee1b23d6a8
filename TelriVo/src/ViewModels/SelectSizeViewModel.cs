/*
 * Lets the user choose which sizes of a size group a product uses, keeping two bound lists
 * (selected and not selected) of the group's size configurations. The constructor loads the
 * group's configurations and splits them by whether the product's colour/size rows already use
 * each size code. The move commands shift items between the two lists and keep each item's isNew
 * flag in step. A size used by a saved row (id greater than zero) stays in the selected list.
 * Changing the group reloads its sizes and puts them all in the not-selected list.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using Lierda.WPFHelper;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace TelriVo.ViewModels
{
    public class SelectSizeViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty, so a product with a blank sizegroupid leaves both lists empty after
        /// construction.
        /// </summary>
        private List<t_bi_size_group_config_Model> orgSizeGroupConfig = new List<t_bi_size_group_config_Model>();
        /// <summary>
        /// Rows with id greater than zero are treated as saved and pin their size code to the
        /// selected list; rows with id 0 are unsaved.
        /// </summary>
        private List<ProductColorSizeModel> ProductColorSizeList;
        private t_bi_product_Model m_ProductInfo;
        public t_bi_product_Model ProductInfo
        {
            get { return m_ProductInfo; }
            set { m_ProductInfo = value; RaisePropertyChanged("ProductInfo"); }
        }


        private ObservableCollection<object> m_SizeGroupList = new ObservableCollection<object>();
        public ObservableCollection<object> SizeGroupList
        {
            get { return m_SizeGroupList; }
            set { m_SizeGroupList = value; RaisePropertyChanged("SizeGroupList"); }
        }

        private bool m_sizeEnabled = true;
        /// <summary>
        /// Set to false only in the constructor, once any saved row exists, and never set back to
        /// true here.
        /// </summary>
        public bool sizeEnabled
        {
            get { return m_sizeEnabled; }
            set { m_sizeEnabled = value; RaisePropertyChanged("sizeEnabled"); }
        }


        private ObservableCollection<t_bi_size_group_config_Model> m_SelectSizeConfigList = new ObservableCollection<t_bi_size_group_config_Model>();
        public ObservableCollection<t_bi_size_group_config_Model> SelectSizeConfigList
        {
            get { return m_SelectSizeConfigList; }
            set { m_SelectSizeConfigList = value; RaisePropertyChanged("SelectSizeConfigList"); }
        }

        private ObservableCollection<t_bi_size_group_config_Model> m_NoSelectSizeConfigList = new ObservableCollection<t_bi_size_group_config_Model>();
        public ObservableCollection<t_bi_size_group_config_Model> NoSelectSizeConfigList
        {
            get { return m_NoSelectSizeConfigList; }
            set { m_NoSelectSizeConfigList = value; RaisePropertyChanged("NoSelectSizeConfigList"); }
        }

        private t_bi_size_group_config_Model m_CurrentSelectItem;
        public t_bi_size_group_config_Model CurrentSelectItem
        {
            get { return m_CurrentSelectItem; }
            set { m_CurrentSelectItem = value; RaisePropertyChanged("CurrentSelectItem"); }
        }


        private t_bi_size_group_config_Model m_CurrentNoSelectItem;
        public t_bi_size_group_config_Model CurrentNoSelectItem
        {
            get { return m_CurrentNoSelectItem; }
            set { m_CurrentNoSelectItem = value; RaisePropertyChanged("CurrentNoSelectItem"); }
        }


        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand OKCommand { get; set; }

        public DelegateCommand MoveToLeftCommand { get; set; }

        public DelegateCommand MoveToRightCommand { get; set; }
        public DelegateCommand MoveALLToLeftCommand { get; set; }

        public DelegateCommand MoveALLToRightCommand { get; set; }

        public DelegateCommand LableCbSelectionChangedCommand { get; set; }

        public SelectSizeViewModel(Action close, Action okclose, t_bi_product_Model model, List<ProductColorSizeModel> list)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            MoveToLeftCommand = new DelegateCommand(MoveToLeftcommand);
            MoveToRightCommand = new DelegateCommand(MoveToRightcommand);
            MoveALLToLeftCommand = new DelegateCommand(MoveALLToLeftcommand);
            MoveALLToRightCommand = new DelegateCommand(MoveALLToRightcommand);
            LableCbSelectionChangedCommand = new DelegateCommand(LableCbSelectionChangedcommand);
            _closeAction = close;
            _OkcloseAction = okclose;
            this.ProductInfo = model;
            this.ProductColorSizeList = list;
            // Any saved colour/size row turns sizeEnabled off.
            if (ProductColorSizeList.Where(c => c.id > 0).Count() > 0)
            {
                sizeEnabled = false;
            }
            if (!string.IsNullOrWhiteSpace(ProductInfo.sizegroupid))
            {
                orgSizeGroupConfig = productBusiness.GetSizeGroupConfiglist(this.ProductInfo.sizegroupid);
            }
            this.SizeGroupList = productBusiness.GetSizeGrouplist().ToObservableCollection<object>();
            // Example: rows {id 5, "M"} and {id 0, "L"} with group sizes S, M, L give selected M
            // (isNew unchanged) and L (isNew true), and not selected S.
            foreach (var size in orgSizeGroupConfig)
            {
                if (ProductColorSizeList.Where(c => c.sizecode == size.sizecode).Count() > 0)
                {
                    // A size that only unsaved rows use is flagged isNew.
                    if (ProductColorSizeList.Where(c => c.id == 0 && c.sizecode == size.sizecode).Count() > 0)
                    {
                        size.isNew = true;
                    }

                    SelectSizeConfigList.Add(size);
                }
                else
                {
                    NoSelectSizeConfigList.Add(size);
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
            if (CurrentNoSelectItem == null || NoSelectSizeConfigList.Count() <= 0)
            {
                return;
            }
            // Moving a size into the selected list always marks it new, even if it was selected
            // when the dialog opened.
            CurrentNoSelectItem.isNew = true;
            this.SelectSizeConfigList.Add(CurrentNoSelectItem);
            this.NoSelectSizeConfigList.Remove(CurrentNoSelectItem);
            // Selection moves to the first remaining unselected item, or to null when none is
            // left.
            if (NoSelectSizeConfigList.Count() > 0)
            {
                CurrentNoSelectItem = NoSelectSizeConfigList[0];
            }
            else
            {
                CurrentNoSelectItem = null;
            }
        }
        private void MoveToRightcommand(object obj)
        {
            if (CurrentSelectItem == null || SelectSizeConfigList.Count() <= 0)
            {
              
                return;
            }
            // A size code used by a saved row cannot be removed; a message box is shown and both
            // lists stay unchanged.
            if (ProductColorSizeList.Where(c => c.sizecode == CurrentSelectItem.sizecode && c.id > 0).Count() > 0)
            {
                CMessageBox.Show("尺码已被使用");
                return;
            }
            // isNew is cleared when a size leaves the selected list.
            CurrentSelectItem.isNew = false;
            this.NoSelectSizeConfigList.Add(CurrentSelectItem);
            this.SelectSizeConfigList.Remove(CurrentSelectItem);
            if (SelectSizeConfigList.Count() > 0)
            {
                CurrentSelectItem = SelectSizeConfigList[0];
            }
            else
            {
                CurrentSelectItem = null;
            }
        }

        /// <summary>
        /// Moves every unselected size with no check. Sizes pinned by saved rows are already in the
        /// selected list.
        /// </summary>
        private void MoveALLToLeftcommand(object obj)
        {
            foreach (var size in NoSelectSizeConfigList)
            {
                size.isNew = true;
                this.SelectSizeConfigList.Add(size);
            }
            this.NoSelectSizeConfigList.Clear();
            CurrentSelectItem = null;
        }

        private void MoveALLToRightcommand(object obj)
        {
            // Walking from the end keeps the indexes of items not yet visited valid while items
            // are removed.
            for (int i = SelectSizeConfigList.Count() - 1; i >= 0; i--)
            {
                var config = SelectSizeConfigList[i];
                // Sizes used by saved rows are skipped and stay selected.
                if (ProductColorSizeList.Where(c => c.sizecode == config.sizecode && c.id > 0).Count() <= 0)
                {
                    config.isNew = false;
                    this.NoSelectSizeConfigList.Add(config);
                    this.SelectSizeConfigList.Remove(config);
                }
            }
        }

        private void LableCbSelectionChangedcommand(object obj)
        {
            // Reloads configurations for the current ProductInfo.sizegroupid and puts all of them
            // in the not-selected list, whatever the product's rows use. It does not reset the
            // isNew flags of the reloaded items.
            orgSizeGroupConfig = productBusiness.GetSizeGroupConfiglist(this.ProductInfo.sizegroupid);
            SelectSizeConfigList.Clear();
            NoSelectSizeConfigList.Clear();
            foreach (var size in orgSizeGroupConfig)
            {
                NoSelectSizeConfigList.Add(size);
            }
            CurrentSelectItem = null;
            CurrentNoSelectItem = null;
        }
    }
}
