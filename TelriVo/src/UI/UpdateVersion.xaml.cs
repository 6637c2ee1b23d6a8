/*
 * User control for the version update view. The constructor only builds the XAML, so no view model
 * or data context exists until Init is called. Init replaces any earlier view model with a new
 * instance.
 */
#region using

using System.Windows;
using System.Windows.Controls;

#endregion using

namespace TelriVo.UI
{
    /// <summary>
    /// UpdateVersion.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateVersion : CommControls.BaseUserControl
    {
        #region member

        ViewModels.UpdateVersionViewModel vm;

        #endregion member

        #region construct

        public UpdateVersion()
        {
            InitializeComponent();
        }

        #endregion construct

        #region event handler

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            if (vm != null)
                vm = null;
            vm = new ViewModels.UpdateVersionViewModel();
            this.DataContext = vm;
        }

        #endregion event handler
    }
}
