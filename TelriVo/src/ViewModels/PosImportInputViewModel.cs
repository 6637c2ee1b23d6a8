#region
/***************************************************
 * 功能描述：POS单据导入 账号密码输入              *
 **************************************************
*/
#endregion
using System;
using System.Windows;
using System.Windows.Controls;
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// Dialog view model that collects a POS account and password and, on OK, stores them in
    /// CommBusiness static fields for later import calls.
    /// </summary>
    public class PosImportInputViewModel : BaseViewModel
    {
        #region//属性声明
        private string m_PosAccount;

        #region//界面绑定变量声明
        /// <summary>
        /// 账号
        /// </summary>
        public string PosAccount
        {
            get { return m_PosAccount; }
            set
            {
                m_PosAccount = value;
                RaisePropertyChanged("PosAccount");
            }
        }
        public string PosPsw
        {
            get { return m_PosPsw; }
            set
            {
                m_PosPsw = value;
                RaisePropertyChanged("PosPsw");
            }
        }
        #endregion
        #region //内部变量
        /// <summary>
        /// Set by the view to move keyboard focus; txtInputAccountFocus must be assigned before OK
        /// is pressed with empty input, because it is invoked there.
        /// </summary>
        public TxtFocus txtInputAccountFocus;
        public TxtFocus txtInputPswFocus;
        private string m_PosPsw = "";
        #endregion
        #endregion
        #region//命令变量声明
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }

       #endregion
        /// <summary>
        /// Overload that sets only the close action; the two-argument overload also sets the action
        /// used on an OK close.
        /// </summary>
        public PosImportInputViewModel(Action closeAction)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            _closeAction = closeAction;
            
        }
        public PosImportInputViewModel(Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
        }

        # region //委托声明
        public delegate void TxtFocus();
        #endregion
        #region//命令事件函数
        //关闭按钮
        private void Closecommand(object obj)
        {
            this.BaseClose();
        }
        /// <summary>
        /// 点击小键盘事件
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // The keypad passes the clicked Button, and its Name selects the action, so a
            // different parameter does nothing.
            Button btClick = obj as Button;
            if (btClick != null)
            {
                if (btClick.Name == "keyClose")
                {
                    this.BaseClose();
                }
                else if (btClick.Name == "keyOk")
                {
                    // 检查账号密码是否为空
                    if(string.IsNullOrWhiteSpace(PosAccount) || string.IsNullOrWhiteSpace(PosPsw) )
                    {
                        CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.AccountOrPswNotInput, (int)CMessageBoxImage.None, "");
                        // After the warning, focus goes back to the account box even if only the
                        // password was missing.
                        txtInputAccountFocus.Invoke();
                        return;
                    }
                    // The credentials are written only after both checks pass, so a cancelled or
                    // rejected dialog leaves the previous values in CommBusiness.
                    CommBusiness.sPosAccount = PosAccount;
                    CommBusiness.sPosPsw = PosPsw;
                    this.BaseOkClose();
                }
            }
        }
        #endregion
    }
}
