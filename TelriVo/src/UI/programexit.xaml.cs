/*
 * Exit window. ProgramExitViewModel receives Close, OkClose and the EnumProgramExitType that
 * chooses its mode. OkClose sets DialogResult to true so the caller can tell a confirmed exit from
 * a cancel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    /// <summary>
    /// ProgramExit.xaml 的交互逻辑
    /// </summary> 
    public partial class ProgramExit : BaseWindow
    {
        public ProgramExit(EnumProgramExitType enumType)
            : base()
        {
            InitializeComponent();
            ProgramExitViewModel vm = new ProgramExitViewModel(Close, OkClose, enumType);
            this.DataContext = vm;

        }



        public void OkClose()
        {
            DialogResult = true;
            this.Close();
        }
    }
}
