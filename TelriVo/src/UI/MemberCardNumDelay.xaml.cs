/*
 * Code-behind for the member card-count delay dialog. It is built from a member and a list of card
 * count totals, which go straight to the view model with Close, OKClose and a focus callback. That
 * callback moves the cursor to the input box and selects all of its text. It runs once on load and
 * stays available for the view model to call again.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberCardNumDelay.xaml 的交互逻辑
    /// </summary>
    public partial class MemberCardNumDelay : BaseWindow
    {
        MemberCardNumDelayViewModel vm;
        public MemberCardNumDelay(MemberInfoModel member,List<t_vip_cardnum_total_Model> list)
        {
            InitializeComponent();
            vm = new MemberCardNumDelayViewModel(Close, OKClose, Focus, member,list);
            this.DataContext = vm;
            this.Loaded += MemberCardNumDelay_Loaded;
        }

        void MemberCardNumDelay_Loaded(object sender, RoutedEventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Hides the base Focus, so calls made through this type focus the input box and select all
        /// of its text.
        /// </summary>
        private new void Focus()
        {
            this.txtInput.Focus();
            BaseHelper.TagTextSelectAll(this.txtInput);
        }
        private void OKClose()
        {
            DialogResult = true;
            this.Close();
        }

        private void dataGrid1_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if (Convert.ToInt32(vm.currentPage) == 1)
            {
                e.Row.Header = e.Row.GetIndex() + 1;
            }
            else
            {
                // currentPage is converted to an integer first: with Num 10 on page 2, index 4
                // shows 4 + 10 + 1 = 15.
                e.Row.Header = e.Row.GetIndex() + (Convert.ToInt32(vm.currentPage) - 1) * vm.Num + 1;
            }
        }
    }
}
