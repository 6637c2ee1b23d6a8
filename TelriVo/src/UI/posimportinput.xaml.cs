/*
 * Account and password entry window for POS import. PosImportInputViewModel is the data context
 * and receives two callbacks: a plain Close, and OkClose, which sets DialogResult to true first so
 * the caller can tell a confirmed entry from a cancel. The view model's two focus events are wired
 * to methods that move keyboard focus between the account box and the password box. The account
 * box also takes focus when the window loads.
 */
using Models.SetModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TelriVo.ViewModels;
using TelriVo.CommControls.TagTextBox;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.keyboard;

namespace TelriVo.UI
{
    /// <summary>
    /// 要上传的pos机账号密码
    /// </summary> 
    public partial class PosImportInput : BaseWindow
    {
        PosImportInputViewModel vm;
        public PosImportInput()
            : base()
        {
            InitializeComponent();
            vm = new PosImportInputViewModel(this.Close, OkClose);
            vm.txtInputAccountFocus += new PosImportInputViewModel.TxtFocus(txtInputAccountFocus);
            vm.txtInputPswFocus += new PosImportInputViewModel.TxtFocus(txtInputPswFocus);
            this.DataContext = vm;
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            txtInputAccount.Focus();
        }

        private void txtInputAccountFocus()
        {
            txtInputAccount.Focus();
        }

        private void txtInputPswFocus()
        {
            txtInputPsw.Focus();
        }

        private void OkClose()
        {
            DialogResult = true;
            Close();
        }

        
    }
}
