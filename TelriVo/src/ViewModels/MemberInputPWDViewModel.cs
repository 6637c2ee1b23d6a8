/*
 * Runs a password-prompt dialog that checks the typed text against the password passed to the
 * constructor. A blank entry shows a tip. A mismatch clears the input and shows a retry tip,
 * keeping the dialog open. A match closes the dialog through BaseOkClose.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using Models;
using SeviceLayer;
using System;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class MemberInputPWDViewModel : BaseViewModel
    {
        private string m_InputPWD;
        public string InputPWD
        {
            get { return m_InputPWD; }
            set
            {
                m_InputPWD = value;
                RaisePropertyChanged("InputPWD");
            }
        }
        
        private string m_Tips;
        public string Tips
        {
            get { return m_Tips; }
            set
            {
                m_Tips = value;
                RaisePropertyChanged("Tips");
            }
        }

        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        private string MemberPwd = "";

        public MemberInputPWDViewModel(Action close, Action okclose, string memberPWD)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(oKCommand);

            this._closeAction = close;
            this._OkcloseAction = okclose;

            this.MemberPwd = memberPWD;
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        private void oKCommand(object obj)
        {
            if(string.IsNullOrEmpty( InputPWD))
            {
                Tips = "请输入会员密码";
                return;
            }

            // Uses an ordinal, case-sensitive comparison. A null MemberPwd never matches a
            // non-empty entry.
            if(!InputPWD.Equals(MemberPwd))
            {
                InputPWD = "";
                Tips = "密码不正确，请重新输入";
                return;
            }

            BaseOkClose();
        }
    }
}
