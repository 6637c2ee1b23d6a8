/*
 * Code-behind for the batch recharge dialog. It builds the view model with the window's Close and
 * an OkClose that sets DialogResult to true, binds it as DataContext, and focuses the input box on
 * load. When the salesman box loses focus, the typed text is mapped back to a user model.
 */
using TelriVo.CommControls;
using TelriVo.CommControls.TagTextBox;
using TelriVo.ViewModels;
using BYSoftFace;
using Models.DBModels;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberBatchRecharge.xaml 的交互逻辑
    /// </summary>
    public partial class MemberBatchRecharge : BaseWindow
    {
        private MemberBatchRechargeViewModel vm;
        public MemberBatchRecharge()
        {
            InitializeComponent();
            vm = new MemberBatchRechargeViewModel(Close, OkClose);
            this.DataContext = vm;
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }
        private void OkClose()
        {
            DialogResult = true;
            this.Close();
        }

        private void comboxUser_LableCbTextLostFocus(object sender, RoutedEventArgs e)
        {
            var txtbox = (TextBox)e.OriginalSource;
            if (vm.SalesManList != null && vm.SalesManList.Count > 0)
            {
                // Matches the exact name against list items cast to sys_user_Model, and the first
                // match wins when names repeat. No match, an empty list or a null list all leave
                // SalesMan null.
                if (vm.SalesManList.Where(a => ((Models.DBModels.sys_user_Model)a).name == txtbox.Text).FirstOrDefault() != null)
                {
                    vm.SalesMan = vm.SalesManList.Where(a => ((Models.DBModels.sys_user_Model)a).name == txtbox.Text).FirstOrDefault() as sys_user_Model;
                    return;
                }
            }
            vm.SalesMan = null;
        }

        private void dataGridMaster_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based, so index 0 shows 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
