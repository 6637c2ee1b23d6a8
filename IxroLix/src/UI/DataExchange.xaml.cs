using SeviceLayer;
using System.Windows;
using System.Windows.Input;

namespace IxroLix.UI
{
    /// <summary>
    /// 手动数据交换: latest (increment 1) or all (0)
    /// </summary>
    public partial class DataExchange : BaseWindow
    {
        ViewModels.LogLoadingViewModel vm;

        public DataExchange()
        {
            vm = new ViewModels.LogLoadingViewModel(Close, false, 1);
            InitializeComponent();
            this.DataContext = vm;
            Log4NetService.NotesToFile("进入 手动数据交换");
        }

        private void rbUpdate_Checked(object sender, RoutedEventArgs e)
        {
            vm.increment = 1;
        }

        private void rbAll_Checked(object sender, RoutedEventArgs e)
        {
            vm.increment = 0;
        }

        /// <summary>
        /// 界面快捷键
        /// </summary>
        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                //向上箭头键 最新
                case Key.Up:
                    rbUpdate.IsChecked = true;
                    break;
                //向下箭头键 全部
                case Key.Down:
                    rbAll.IsChecked = true;
                    break;
            }
        }
    }
}
