/*
 * Hosts a memo selection dialog for one sale detail line; its view model gets Close for cancel and
 * OkClose, which sets DialogResult true before closing.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.ViewModels;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// MemoSelect.xaml 的交互逻辑
    /// </summary>
    public partial class MemoSelect
    {
        private MemoSelectViewModel vm;

        public MemoSelect(t_sale_detail_Model model)
        {
            InitializeComponent();

            vm = new MemoSelectViewModel(Close, OkClose, model);
            this.DataContext = vm;

        }

        public void OkClose()
        {
            this.DialogResult = true;
            Close();
        }

    }
}
