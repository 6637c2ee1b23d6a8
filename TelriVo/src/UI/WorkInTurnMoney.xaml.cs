/*
 * Dialog for a mid-shift withdrawal. The view model is built with a fixed text, an empty second
 * argument and the window's Close and OkClose callbacks. The work number box takes focus once the
 * window has loaded.
 */
using TelriVo.ViewModels;
using Lierda.WPFHelper;
using Models.DBModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// WorkInTurnMoney.xaml 的交互逻辑
    /// </summary>
    public partial class WorkInTurnMoney : BaseWindow
    {
        public WorkInTurnMoney()
        {
            InitializeComponent();

            WorkInTurnMoneyViewModel WorkInTurnMoneyVM = new WorkInTurnMoneyViewModel("中途提款", "", Close, OkClose);
            this.DataContext = WorkInTurnMoneyVM;
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtWorkNo.Focus();
        }

        /// <summary>
        /// 确认关闭，并返回结果
        /// </summary>
        private void OkClose()
        {
            // DialogResult true makes the caller's ShowDialog report confirmation.
            this.DialogResult = true;
            this.Close();
        }
    }
}
