/*
 * Code-behind for a dialog listing sale detail rows in datagridDetail, bound to a
 * MemberLeaveAddViewModel that receives Close, OKClose and this window's Focus as callbacks. Down
 * and Up move the view model's selected row, Space toggles its IsSelected, and each move selects
 * text in the new row's TagTextBox.
 */
using TelriVo.ViewModels;
using ComBusinessLayer;
using log4net;
using Models;
using Models.DBModels;
using SeviceLayer;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberLeaveAdd.xaml 的交互逻辑
    /// </summary>
    public partial class MemberLeaveAdd : BaseWindow
    {
        TelriVo.ViewModels.MemberLeaveAddViewModel mav;
        public MemberLeaveAdd()
        {
            InitializeComponent();
            mav = new MemberLeaveAddViewModel(Close, OKClose, Focus);
            this.DataContext = mav;
            this.Loaded += MemberLeaveAdd_Loaded;
        }

        void MemberLeaveAdd_Loaded(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        private void OKClose()
        {
            this.DialogResult = true;
            this.Close();
        }


        /// <summary>
        /// Having the same signature as the inherited UIElement.Focus, this void method hides it,
        /// so both the Loaded handler and the constructor's callback use this version.
        /// </summary>
        public void Focus()
        {
            txtInput.Focus();
        }

        private void datagridDetail_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (datagridDetail.SelectedItem != null)
            {
                // Keeps the chosen row visible when keyboard moves select a row outside the
                // scrolled area.
                datagridDetail.ScrollIntoView(datagridDetail.SelectedItem);
            }
        }

        private void BaseWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (mav.SaleDetailList != null && mav.SaleDetailList.Count() > 0)
                {
                    if (mav.SelectedItem != null)
                    {
                        // The last row is found by saleno; at the end Down keeps the selection,
                        // and with none selected it takes the first row. Example: four rows, index
                        // 3 selected, Down leaves it at 3.
                        if (mav.SelectedItem.saleno != mav.SaleDetailList.LastOrDefault().saleno)
                        {
                            mav.SelectedItem = mav.SaleDetailList[mav.SaleDetailList.IndexOf(mav.SelectedItem) + 1];
                        }
                    }
                    else
                    {
                        mav.SelectedItem = mav.SaleDetailList.FirstOrDefault();
                    }

                    Selectnummove();
                }
                e.Handled = true;
            }
            if (e.Key == Key.Up)
            {
                if (mav.SaleDetailList != null && mav.SaleDetailList.Count() > 0 && mav.SelectedItem != null)
                {
                    // Up stops at index 0 and does nothing without a selection.
                    if (mav.SaleDetailList.IndexOf(mav.SelectedItem) != 0)
                    {
                        mav.SelectedItem = mav.SaleDetailList[mav.SaleDetailList.IndexOf(mav.SelectedItem) - 1];
                        Selectnummove();
                    }

                }
                e.Handled = true;
            }
            if (e.Key == Key.Space)
            {
                if (mav.SelectedItem != null)
                {
                    mav.SelectedItem.IsSelected = (mav.SelectedItem.IsSelected ? false : true);
                }
                e.Handled = true;
            }
        }
        private void Selectnummove()
        {
            // Column index 4 holds the TagTextBox whose text gets selected; when no cell is
            // returned nothing happens.
            var sourceCell1 = DataGridHelper.GetCell(datagridDetail, mav.SaleDetailList.IndexOf(mav.SelectedItem), 4);
            if (sourceCell1 != null)
            {
                var tag1 = BaseHelper.GetVisualChild<CommControls.TagTextBox.TagTextBox>(sourceCell1);
                BaseHelper.TagTextSelectAll(tag1);
            }
        }
    }
}
