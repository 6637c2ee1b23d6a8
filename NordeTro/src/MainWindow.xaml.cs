using System.Windows;

namespace NordeTro
{
    /// <summary>
    /// 自助首页: its DataContext is the one Program.MainWindowViewModel that login and the sale screen drive
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContext = Program.MainWindowViewModel;
        }
    }
}
