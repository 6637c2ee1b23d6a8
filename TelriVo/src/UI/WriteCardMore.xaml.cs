/*
 * Card-writing dialog whose view model receives the Close and okClose callbacks along with the
 * window itself.
 */
using TelriVo.CommControls.TagTextBox;
using TelriVo.ViewModels;
using Lierda.WPFHelper;
using System.ComponentModel;
using System.Timers;
using System.Windows;
using System.Windows.Controls;


namespace TelriVo.UI
{
    /// <summary>
    /// WriteCardMore.xaml 的交互逻辑
    /// </summary>
    public partial class WriteCardMore : BaseWindow
    {
        public WriteCardMore()
        {
            // In the designer the XAML is not loaded, but a view model is still set as
            // DataContext.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
            }
            this.DataContext = new WriteCardMoreViewModel(Close, okClose,this);
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {
        }
        

        /// <summary>
        /// 确认关闭，并返回确认结果
        /// </summary>
        private void okClose()
        {
            // Closing after DialogResult true lets ShowDialog return true to the caller.
            this.DialogResult = true;
            this.Close();
        }
    }
}
