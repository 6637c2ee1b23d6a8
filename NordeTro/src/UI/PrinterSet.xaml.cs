/*
 * Code-behind for the printer settings window, which binds to a PrinterSetViewModel given both
 * close callbacks and the window itself; its Loaded handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using NordeTro.ViewModels;

namespace NordeTro.UI
{
    /// <summary>
    /// Interaction logic for PrinterSet.xaml
    /// </summary>
    public partial class PrinterSet : BaseWindow
    {
        public PrinterSet()
        {
            InitializeComponent();
            this.DataContext = new PrinterSetViewModel(Close,OkClose, this);
            this.Loaded += new RoutedEventHandler(PrinterSet_Loaded);
        }

        private void PrinterSet_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
