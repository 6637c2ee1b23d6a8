/*
 * Code-behind for an exit dialog. Its view model is built with the requested EnumProgramExitType
 * plus the window's Close and OkClose callbacks, and OkClose sets DialogResult true before
 * closing.
 */
using TelriVo.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// ElecProgramExit.xaml 的交互逻辑
    /// </summary>
    public partial class ElecProgramExit : BaseWindow
    {
        public ElecProgramExit(EnumProgramExitType enumType)
        {
            InitializeComponent();
            ProgramExitViewModel vm = new ProgramExitViewModel(Close, OkClose,enumType);
            this.DataContext = vm;
        }

        public void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
