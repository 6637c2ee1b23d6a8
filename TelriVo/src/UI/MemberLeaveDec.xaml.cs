/*
 * Code-behind for a dialog whose view model gets the window's Close, OkClose and Focus methods as
 * callbacks and becomes its DataContext. A tunnelling key handler sees keys before the focused
 * control. Up and Down move the view model's SelectedItem through BindList, Space flips that
 * item's IsSelected, and Return runs the view model's OK command. After each move, Selectnummove
 * locates the grid cell for the new row.
 */
using TelriVo.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// 会员流失配置
    /// </summary>
    public partial class MemberLeaveDec : BaseWindow
    {
        /// <summary>
        /// Created in the constructor; each key handler reads BindList and SelectedItem from it.
        /// </summary>
        MemberLeaveDecViewModel mav;

        public MemberLeaveDec()
        {
            InitializeComponent();
            mav = new MemberLeaveDecViewModel(Close, OkClose, Focus);
            this.DataContext = mav;

            this.Loaded += MemberLeaveDec_Loaded;

        }

        void MemberLeaveDec_Loaded(object sender, RoutedEventArgs e)
        {
            // This binds to this class's parameterless Focus, which hides the inherited one, so
            // loading puts focus in txtInput.
            this.Focus();
        }

        /// <summary>
        /// Handed to the view model so it can close the dialog with a true DialogResult, which is
        /// what ShowDialog returns.
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// 输入框获得焦点
        /// </summary>
        public void Focus()
        {
            this.txtInput.Focus();
        }

        private void datagridDetail_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if(this.datagridDetail.SelectedItem!=null)
            {
                this.datagridDetail.ScrollIntoView(this.datagridDetail.SelectedItem);
            }
        }

        private void BaseWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                if (mav.BindList != null && mav.BindList.Count() > 0)
                {
                    if (mav.SelectedItem != null)
                    {
                        // The next row is chosen unless the selection has the last item's id: with
                        // three rows, index 1 moves to 2 and index 2 stays put.
                        if (mav.SelectedItem.id != mav.BindList.LastOrDefault().id)
                        {
                            mav.SelectedItem = mav.BindList[mav.BindList.IndexOf(mav.SelectedItem) + 1];
                        }
                    }
                    else
                    {
                        mav.SelectedItem = mav.BindList.FirstOrDefault();
                    }
                    Selectnummove();
                }
                // Handled even when the list is empty, so the arrow never reaches the focused
                // control.
                e.Handled = true;
            }

            if (e.Key == Key.Up)
            {
                // Index 0 is excluded, so Up on the first row leaves the selection as it is.
                if (mav.BindList != null && mav.BindList.Count() > 0 && mav.SelectedItem != null && mav.BindList.IndexOf(mav.SelectedItem) != 0)
                {
                    mav.SelectedItem = mav.BindList[mav.BindList.IndexOf(mav.SelectedItem) - 1];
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

            if (e.Key == Key.Return)
            {
                
                // Return runs the OK command wherever focus is, and the key is handled so no
                // control also acts on it.
                mav.oKCommand(null);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 将数量光标移到文本后部方便退出后操作数量
        /// </summary>
        private void Selectnummove()
        {
            // Row index is the selection's position in BindList and column index is 5, the sixth
            // column; a null cell skips the text-box step.
            var cell = DataGridHelper.GetCell(this.datagridDetail, mav.BindList.IndexOf(mav.SelectedItem) == 0 ? 0 : mav.BindList.IndexOf(mav.SelectedItem),5);
            if (cell != null)
            {
                var t = BaseHelper.GetVisualChild<CommControls.TagTextBox.TagTextBox>(cell);

                BaseHelper.TagTextSelectAll(t);
            }
        }
    }
}
