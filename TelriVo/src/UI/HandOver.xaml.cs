/*
 * Code-behind for the shift hand-over panel, whose layout is set by
 * Program.systemParam.TurnWorkMoney. When it is "1", the cash input tab is shown and its box gets
 * focus; any other value shows the summary tab. The constructor sets no view model, so Init must
 * be called to bind one.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using ComBusinessLayer;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace TelriVo.UI
{
    /// <summary>
    /// HandOver.xaml 的交互逻辑
    /// </summary>
    public partial class HandOver : BaseUserControl
    {
        public HandOverViewModel vm;
        /// <summary>
        /// In the designer, the constructor returns before InitializeComponent and builds no XAML
        /// content.
        /// </summary>
        public HandOver()
        {
            //check if is in design mode
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            this.InitializeComponent();
        }
        private void HandOver_Loaded(object sender, RoutedEventArgs e)
        {
            if (Program.systemParam.TurnWorkMoney == "1")
            {
                this.txtInput.Focus();
            }
        }
        private void OkClose()
        {
        }
        private void ShowCurrJKDPanel()
        {
            //当班缴款
            if (Program.systemParam.TurnWorkMoney == "1")
            {
                this.tabItemHandOver.Visibility = Visibility.Collapsed;
                this.tabItemHandOverInput.Visibility = Visibility.Visible;
                this.tabControl.SelectedIndex = 1;
            }
            else
            {
                this.tabItemHandOver.Visibility = Visibility.Visible;
                this.tabItemHandOverInput.Visibility = Visibility.Collapsed;
            }
        }
        public void Init()
        {
            if (this.vm != null)
            {
                this.vm = null;
            }
            // Each call replaces any earlier view model, so repeated Init calls start from a fresh
            // HandOverViewModel.
            this.vm = new HandOverViewModel(this);
            this.DataContext = this.vm;

            ShowCurrJKDPanel();

            if(Program.systemParam.TurnWorkMoney == "1") 
            {
                // Focus is queued on the dispatcher so that it runs after the current work,
                // including the tab switch above.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.txtInput.Focus();
                    Program.KeyBoardTagTax = this.txtInput;
                }));
            }
        }

        /// <summary>
        /// Marking the event handled stops WPF from moving the window when a touch scroll reaches
        /// its end.
        /// </summary>
        private void SCManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
