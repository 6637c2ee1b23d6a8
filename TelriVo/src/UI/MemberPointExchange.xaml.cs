/*
 * Code-behind for a gift dialog wired like the member-leave window, except it steps through
 * GiftList instead of BindList. The view model receives Close and OkClose. PreviewKeyDown sees
 * keys before the focused control. Arrows move SelectedItem, Space toggles IsSelected, F2 returns
 * focus to txtInput, F3 flips the view model's PrintFlag, and F1 runs its search command.
 */
using TelriVo.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// 积分兑换
    /// </summary>
    public partial class MemberPointExchange : BaseWindow
    {
        /// <summary>
        /// Single view model instance shared by the DataContext and every key handler below.
        /// </summary>
        MemberPointExchangeViewModel mav;

        public MemberPointExchange()
        {
            InitializeComponent();
            mav = new MemberPointExchangeViewModel(Close, OkClose);
            this.DataContext = mav;

            this.Loaded += MemberPointExchange_Loaded;

        }

        void MemberPointExchange_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void BaseWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (mav.GiftList != null && mav.GiftList.Count() > 0)
                {
                    if (mav.SelectedItem != null)
                    {
                        // Moves down one row unless the selection carries the last gift's id; with
                        // no selection the first gift is picked, e.g. four gifts at index 3 stay
                        // at 3.
                        if (mav.SelectedItem.id != mav.GiftList.LastOrDefault().id)
                        {
                            mav.SelectedItem = mav.GiftList[mav.GiftList.IndexOf(mav.SelectedItem) + 1];
                        }
                    }
                    else
                    {
                        mav.SelectedItem = mav.GiftList.FirstOrDefault();
                    }
                    Selectnummove();
                }
                // The key is consumed even when GiftList is null or empty, so the grid never
                // handles the arrow itself.
                e.Handled = true;
            }

            if (e.Key == Key.Up)
            {
                // Up is ignored on the first row or with no selection, but still marked handled.
                if (mav.GiftList != null && mav.GiftList.Count() > 0 && mav.SelectedItem != null && mav.GiftList.IndexOf(mav.SelectedItem) != 0)
                {
                    mav.SelectedItem = mav.GiftList[mav.GiftList.IndexOf(mav.SelectedItem) - 1];
                    Selectnummove();
                }
                e.Handled = true;
            }

            if (e.Key == Key.Space)
            {
                if (mav.SelectedItem != null)
                {
                    mav.SelectedItem.IsSelected = mav.SelectedItem.IsSelected ? false : true;
                }
                e.Handled = true;
            }

            // Return is not intercepted here, so Enter reaches whichever control has focus.
            if (e.Key == Key.F2)
            {
                this.txtInput.Focus();
                e.Handled = true;
            }

            if (e.Key == Key.F3)
            {
                // Each F3 press inverts PrintFlag: true becomes false and false becomes true.
                mav.PrintFlag = mav.PrintFlag ? false : true;
                e.Handled = true;
            }

            if (e.Key == Key.F1)
            {
                mav.searchCommand(null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 将数量光标移到文本后部方便退出后操作数量
        /// </summary>
        private void Selectnummove()
        {
            // Looks up the sixth column of the selected row and passes its TagTextBox to
            // BaseHelper.TagTextSelectAll when the cell exists.
            var cell = DataGridHelper.GetCell(this.datagridDetail, mav.GiftList.IndexOf(mav.SelectedItem) == 0 ? 0 : mav.GiftList.IndexOf(mav.SelectedItem), 5);
            if (cell != null)
            {
                var t = BaseHelper.GetVisualChild<CommControls.TagTextBox.TagTextBox>(cell);

                BaseHelper.TagTextSelectAll(t);
            }
        }
    }
}
