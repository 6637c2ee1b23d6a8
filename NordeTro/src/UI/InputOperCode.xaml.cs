using NordeTro.ViewModels;
using System.Windows;

namespace NordeTro.UI
{
    /// <summary>
    /// 输入窗口 (operator, authorisation, product, receipt codes and quantities, by EnumInputType)
    /// </summary>
    public partial class InputOperCode : BaseWindow
    {
        InputOperCodeViewModel vm;

        public InputOperCode(EnumInputType type)
        {
            InitializeComponent();
            vm = new InputOperCodeViewModel(Close, OkClose, type);
            this.DataContext = vm;
            this.Loaded += (s, e) =>
            {
                if (vm.IsPasswordMode) txtPsw.Focus(); else txtCode.Focus();
            };
        }

        // A PasswordBox cannot be bound, so its text follows here.
        private void txtPsw_PasswordChanged(object sender, RoutedEventArgs e)
        {
            vm.InputPswCode = txtPsw.Password;
        }
    }
}
