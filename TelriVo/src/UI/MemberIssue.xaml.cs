/*
 * Code-behind for a dialog driven by MemberIssueViewModel, built with the window's Close and
 * OkClose callbacks; txtInput is focused on load.
 */
using TelriVo.ViewModels;
using ComBusinessLayer;
using log4net;
using Models;
using Models.DBModels;
using SeviceLayer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelriVo.CommControls.keyboard;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberIssue.xaml 的交互逻辑
    /// </summary>
    public partial class MemberIssue : BaseWindow
    {
        public MemberIssue()
        {
            InitializeComponent();
            this.DataContext = new MemberIssueViewModel(Close, OkClose);
            this.Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void OkClose()
        {
            // The ShowDialog caller receives true.
            this.DialogResult = true;
            this.Close();
        }

        private void BaseWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes every key that reaches the window to paywaycontrol's own handler with the
            // same event args.
            paywaycontrol.BaseUserControl_KeyDown(sender, e);
        }

    }
}
