/*
 * Dialog for picking a coupon for a member. The view model gets the member, the candidate coupon
 * list and a check delegate, along with Close and OKClose. On load the first row is selected and
 * focused, while the current coupon's IsSelected flag is cleared. Pressing Enter in the grid
 * confirms through the view model's okCommand.
 */
using TelriVo.ViewModels;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// 优惠券选择界面
    /// </summary>
    public partial class CouponSelect : BaseWindow
    {
        CouponSelectViewModel vm;

        public CouponSelect(MemberInfoModel member, List<t_favourable_flow_Model> list,TelriVo.ViewModels.DelegateCouponSelectCheckHander checkCoupon)
        {
            this.InitializeComponent();

            this.vm = new CouponSelectViewModel(this.Close, this.OKClose,member,list, checkCoupon);
            this.DataContext = vm;

            this.Loaded += CouponSelect_Loaded;
        }

        void CouponSelect_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.dataGrid1.Items.Count > 0)
            {
                // Selecting index 0 makes the first coupon the highlighted row; the flag of the
                // view model's current coupon is then cleared, so no coupon counts as chosen until
                // the user picks one.
                this.dataGrid1.SelectedIndex = 0;

                if (this.vm.CurrentFavourable != null)
                {
                    this.vm.CurrentFavourable.IsSelected = false;
                }
                // Keyboard focus goes onto the first row, so arrow keys and Enter work without a
                // click.
                DataGridHelper.FocusFirstRow(this.dataGrid1);
            }
        }

        private void OKClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 设置列表工号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Convert.ToInt32 returns 0 for a null page string. On page 3 with Num 10, row index 0
            // shows 0 + 2 * 10 + 1 = 21.
            if (Convert.ToInt32(this.vm.currentPage) == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                e.Row.Header = e.Row.GetIndex() + (Convert.ToInt32(this.vm.currentPage) - 1) * this.vm.Num + 1;
            }

           
        }

        /// <summary>
        /// 回车执行 确认
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            // PreviewKeyDown runs before the grid's own Enter handling; setting Handled stops the
            // grid from moving the selection down to the next row after the coupon is confirmed.
            if (e.Key == Key.Enter)
            {
                this.vm.okCommand(null);
                e.Handled = true;
            }
        }
    }
}
