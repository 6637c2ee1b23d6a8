/*
 * Code-behind for a dialog driven by MemberChgPwdViewModel, built with the EnumChagPwdType value
 * and the window's Close and OkClose callbacks. The view model's txtInputNewFocus and
 * txtInputCheckFocus events are answered by focusing txtInputNew and txtInputCheck, letting the
 * view model move focus without touching controls.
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
    /// MemberChgPwd.xaml 的交互逻辑
    /// </summary>
    public partial class MemberChgPwd : BaseWindow
    {
        TelriVo.ViewModels.MemberChgPwdViewModel vm;
        public MemberChgPwd(TelriVo.ViewModels.EnumChagPwdType enumType)
        {
            InitializeComponent();
            vm = new MemberChgPwdViewModel(Close, OkClose, enumType);
            // Subscribed right after construction, before DataContext is set and the window is
            // shown.
            vm.txtInputNewFocus += new MemberChgPwdViewModel.TxtFocus(txtInputNewFocus);
            vm.txtInputCheckFocus += new MemberChgPwdViewModel.TxtFocus(txtInputCheckFocus);
            this.DataContext = vm;
            this.Loaded += OnLoaded;

        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtInput.Focus();
        }

        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        void txtInputNewFocus()
        {
            txtInputNew.Focus();
        }

        void txtInputCheckFocus()
        {
            txtInputCheck.Focus();
        }
    }
}
