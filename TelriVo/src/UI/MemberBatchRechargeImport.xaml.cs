/*
 * Code-behind for the batch recharge import dialog. It hands Close and a DialogResult-setting
 * close to the view model, binds that view model as DataContext, and numbers grid rows from 1.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberBatchRechargeImport.xaml 的交互逻辑
    /// </summary>
    public partial class MemberBatchRechargeImport : BaseWindow
    {
        MemberBatchRechargeImportViewModel vm;
        public MemberBatchRechargeImport()
        {
            InitializeComponent();
            vm = new MemberBatchRechargeImportViewModel(Close, OkClose);
            this.DataContext = vm;
        }
        private void OkClose()
        {
            // DialogResult is set before Close so a confirmed close can be told apart from a plain
            // Close.
            DialogResult = true;
            this.Close();
        }

        private void dataGridMaster_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }
    }
}
