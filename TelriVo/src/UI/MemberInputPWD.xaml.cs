/*
 * Code-behind for a dialog whose MemberInputPWDViewModel receives the memberPwd string along with
 * the window's Close and okClose callbacks; txtInput is focused after load, and okClose sets a
 * true DialogResult before closing.
 */
using TelriVo.CommControls.keyboard;
using TelriVo.ViewModels;
using ComBusinessLayer;
using log4net;
using Models;
using Models.DBModels;
using SeviceLayer;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.UI
{
    /// <summary>
    /// MemberInputPWD.xaml 的交互逻辑
    /// </summary>
    public partial class MemberInputPWD : BaseWindow
    {
        public MemberInputPWD(string memberPwd)
        {
            InitializeComponent();
            this.DataContext = new MemberInputPWDViewModel(Close, okClose, memberPwd);
            this.Loaded += MemberInputPWD_Loaded;
        }

        void MemberInputPWD_Loaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
