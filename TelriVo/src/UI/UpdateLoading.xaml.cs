/*
 * Non-full-screen window that shows update progress; its view model receives the Close and OkClose
 * callbacks and the version to install, which may be null.
 */
#region using

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

#endregion using

namespace TelriVo.UI
{
    /// <summary>
    /// UpdateLoading.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateLoading : BaseWindow
    {
        #region Constructors

        public UpdateLoading(Models.DBModels.versioninfo updateVersion = null)
        {
            IFWinFull = false;
            InitializeComponent();         
            this.DataContext = new ViewModels.UpdateLoadingViewModel(Close, OkClose, updateVersion);
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();

        }
        #endregion Constructors
    }
}
