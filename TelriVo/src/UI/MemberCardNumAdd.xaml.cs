/*
 * Code-behind for the member card number dialog. The view model gets Close for cancelling and
 * OkClose for confirming, and the input box takes focus once the window loads.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using ComBusinessLayer;
using Models;
using Models.DBModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberCardNumAdd.xaml 的交互逻辑
    /// </summary>
    public partial class MemberCardNumAdd : BaseWindow
    {
        public MemberCardNumAdd()
        {
            this.InitializeComponent();
            this.DataContext = new MemberCardNumAddViewModel(new Action(this.Close), new Action(this.OkClose));
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
        }

        /// <summary>
        /// DialogResult true tells the ShowDialog caller that the card number was confirmed.
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
