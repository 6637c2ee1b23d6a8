using SeviceLayer;
using System.Windows;
using System.Windows.Input;

namespace TelriVo.UI
{
    public partial class DataExchange : BaseWindow
    {
        ViewModels.LogLoadingViewModel vm;

        public DataExchange()
        {
            InitializeComponent();
            vm = new ViewModels.LogLoadingViewModel(Close, false, 1);
            this.DataContext = vm;
            // An empty or non-numeric DeputyScreenDPI counts as 0. Any value above 0
            // switches the shared deputy screen flag on for the whole program, not just this
            // dialog.
            int deputyScreenDpi;
            if (int.TryParse(Program.sysCashBoxScreenParam.DeputyScreenDPI, out deputyScreenDpi) && deputyScreenDpi > 0)
            {
                Program.systemParam.IsOpenDeputyScreen = 1;
            }
            else
            {
                Program.systemParam.IsOpenDeputyScreen = 0;
            }

            Log4NetService.NotesToFile("进入 手动数据交换");
        }
        
        /// <summary>
        /// 界面快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                //向上箭头键 重传
                case Key.Up:
                    // Keep vm.increment and the checked radio button in step: 1 for re-upload, 0
                    // for all.
                    vm.increment = 1;
                    rbUpdate.IsChecked = true;
                    break;
                //向下箭头键 全部
                case Key.Down:
                    vm.increment = 0;
                    rbAll.IsChecked = true;
                    break;
            }
        }

        private void rbUpdate_Checked(object sender, RoutedEventArgs e)
        {
            // 初始勾选发生在 vm 创建之前
            if (vm != null)
                vm.increment = 1;
        }

        private void rbAll_Checked(object sender, RoutedEventArgs e)
        {
            vm.increment = 0;
        }
    }
}
