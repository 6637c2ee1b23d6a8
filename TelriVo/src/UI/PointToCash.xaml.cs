/*
 * Dialog for converting member points to cash. Its view model receives the member, member type,
 * sale details, due amount and two close callbacks; OkClose reports DialogResult true.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.ViewModels;
using Models.DBModels;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TelriVo.UI
{
    /// <summary>
    /// PointToCash.xaml 的交互逻辑
    /// </summary>
    public partial class PointToCash
    {
        private PointToCashViewModel vm;

        //会员积分兑现
        public PointToCash(MemberInfoModel member, t_vip_type_Model memberType, List<t_sale_detail_Model> detailList, decimal dueinamt)
        {
            InitializeComponent();

            vm = new PointToCashViewModel(Close, OkClose, member, memberType, detailList, dueinamt);
            this.DataContext = vm;
            this.Loaded += PointToCash_Loaded;
        }

        private void PointToCash_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs after load, when txtInput exists, so the helper call and the focus act on the
            // shown control.
            BaseHelper.TagTextSelectAll(txtInput);
            txtInput.Focus();
        }

        //点击确定
        private void OkClose()
        {
            this.DialogResult = true;
            Close();
        }
    }
}
