/*
 * Settings dialog that binds to a SettingViewModel, which is given the window's Close and OkClose
 * methods as callbacks.
 */
using System.Windows;
using System.Windows.Controls;
using NordeTro.ViewModels;

namespace NordeTro.UI
{
    /// <summary>
    /// 设置
    /// </summary>
    public partial class Setting : BaseWindow
    {
        public Setting()
        {
            InitializeComponent();

            this.DataContext = new SettingViewModel(Close, OkClose);
        }
    }
}
