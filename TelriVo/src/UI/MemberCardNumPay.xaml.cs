/*
 * Code-behind for a dialog that lists member card numbers in datagridCombo, driven by a
 * MemberCardNumPayViewModel given the window's Close and OkClose callbacks plus the refund flag.
 * When system parameter VipNotInputNo is "1", a 50 ms timer keeps clearing short leftover text
 * from txtInput; otherwise txtInput is focused on load. Keys change the view model's selection and
 * flags, and every row move selects the text in the row's TagTextBox.
 */
using TelriVo.CommControls.keyboard;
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
    /// MemberCardNumPay.xaml 的交互逻辑
    /// </summary>
    public partial class MemberCardNumPay : BaseWindow
    {
        /// <summary>
        /// Exists only when VipNotInputNo is "1"; otherwise it stays null.
        /// </summary>
        public System.Timers.Timer CheckMemberInputTimer;
        public TelriVo.ViewModels.MemberCardNumPayViewModel mav;
        public MemberCardNumPay(bool refund)
        {
            InitializeComponent();
            mav = new TelriVo.ViewModels.MemberCardNumPayViewModel(Close, OkClose, refund, this);
            this.DataContext = mav;
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (Program.systemParam.VipNotInputNo == "1")
            {
                //如果不输入任何字符，那么需要清空读取卡号
                CheckMemberInputTimer = new System.Timers.Timer(50);
                CheckMemberInputTimer.Elapsed += CheckMemberInputTimer_Elapsed;
                CheckMemberInputTimer.Start();
                // Stopping and disposing on Closed ends the ticks when the window goes away.
                this.Closed += (s, args) => { CheckMemberInputTimer.Stop(); CheckMemberInputTimer.Dispose(); };
            }
            else
            {
                txtInput.Focus();
            }
        }

        private void CheckMemberInputTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so the check is queued on the Dispatcher.
            // Text of one to three characters, say "12", is wiped at the next tick, while "1234"
            // stays.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (txtInput.BindText != null && txtInput.BindText.Length <= 3) //不超过3个字符，我们就删除文本框中残留的字符串
                    {
                        txtInput.BindText = "";
                    }
                }));
        }

        private void OkClose()
        {
            // The ShowDialog caller receives true.
            this.DialogResult = true;
            this.Close();
        }

        private void BaseWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (mav.CardNumList != null && mav.CardNumList.Count() > 0)
                {
                    if (mav.SelectedItem != null)
                    {
                        // The last row is matched by id, and there Down keeps the selection; with
                        // nothing selected it takes the first row. With three rows, index 1 moves
                        // to 2, then stays.
                        if (mav.SelectedItem.id != mav.CardNumList.LastOrDefault().id)
                        {
                            mav.SelectedItem = mav.CardNumList[mav.CardNumList.IndexOf(mav.SelectedItem) + 1];
                        }
                    }
                    else
                    {
                        mav.SelectedItem = mav.CardNumList.FirstOrDefault();
                    }

                    Selectnummove();
                }
                // Handled even with an empty list, so the arrow never reaches the focused control.
                e.Handled = true;
            }
            if (e.Key == Key.Up)
            {
                if (mav.CardNumList != null && mav.CardNumList.Count() > 0 && mav.SelectedItem != null)
                {
                    // No move at index 0 or without a selection.
                    if (mav.CardNumList.IndexOf(mav.SelectedItem) != 0)
                    {
                        mav.SelectedItem = mav.CardNumList[mav.CardNumList.IndexOf(mav.SelectedItem) - 1];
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
            if (e.Key == Key.F2)
            {
                txtInput.Focus();
                e.Handled = true;
            }
            if (e.Key == Key.F3)
            {
                mav.RefundFlag = (mav.RefundFlag ? false : true);
                e.Handled = true;
            }
        }

        private void Selectnummove()
        {
            // Column index 7 holds the TagTextBox whose text gets selected; a null cell is
            // skipped.
            var sourceCell1 = DataGridHelper.GetCell(datagridCombo, mav.CardNumList.IndexOf(mav.SelectedItem), 7);
            if (sourceCell1 != null)
            {
                var tag1 = BaseHelper.GetVisualChild<CommControls.TagTextBox.TagTextBox>(sourceCell1);
                BaseHelper.TagTextSelectAll(tag1);
            }
        }
    }
}
