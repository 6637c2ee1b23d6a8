/*
 * Code-behind for a remark input dialog. The view model gets the remark type, the starting remark
 * text and the Close and OkClose callbacks. The input box takes focus once the window has loaded.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// InputRemark.xaml 的交互逻辑
    /// </summary>
    public partial class InputRemark : BaseWindow
    {
        InputRemarkViewModel vm;

        public InputRemark(EnumInputRemarkType type,string remark)
        {
            InitializeComponent();
            vm = new InputRemarkViewModel(Close, OkClose, type, remark);
            this.DataContext = vm;
            this.Loaded += InputRemark_Loaded;
        }

        void InputRemark_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        public void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
