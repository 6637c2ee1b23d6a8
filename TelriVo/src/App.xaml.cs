using System.Windows;

namespace TelriVo
{
    /// <summary>
    /// App.xaml 的交互逻辑（由 Program.Main 启动）
    /// </summary>
    public partial class App : Application
    {
    }
}
