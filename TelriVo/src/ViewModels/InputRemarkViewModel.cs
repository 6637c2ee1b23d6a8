/*
 * Backs a remark-entry dialog: the title defaults to "备注" (Remark) and becomes "挂单备注" (held-order
 * remark) for the Register type. OK closes through BaseOkClose only when the remark is not blank;
 * otherwise it prompts and stays open.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using System;

namespace TelriVo.ViewModels
{
    public class InputRemarkViewModel : BaseViewModel
    {
        private string m_title = "备注";
        private string m_inputRemark = "";
        private EnumInputRemarkType enumRemarkType;

        public string title
        {
            get { return m_title; }
            set
            {
                m_title = value;
                RaisePropertyChanged("title");
            }
        }
        public string inputRemark
        {
            get { return m_inputRemark; }
            set
            {
                m_inputRemark = value;
                RaisePropertyChanged("inputRemark");
            }
        }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand OKCommand { get; set; }

        public InputRemarkViewModel(Action close, Action okclose,EnumInputRemarkType type,string remark)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(OKcommand);
            _closeAction = close;
            _OkcloseAction = okclose;
            enumRemarkType = type;
            // The remark passed in pre-fills the input, so an existing remark can be edited rather
            // than retyped.
            inputRemark = remark;

            // Only Register changes the title; any other type keeps "备注".
            switch (enumRemarkType)
            {
                case EnumInputRemarkType.Register:
                    title = "挂单备注";
                    break;
            }
        }

        void Closecommand(object obj)
        {
            this.BaseClose();
        }

        void OKcommand(object obj)
        {
            // Whitespace-only text counts as empty, so OK keeps the dialog open until real text is
            // typed.
            if (string.IsNullOrWhiteSpace(inputRemark))
            {
                CMessageBox.Show("请输入备注", 0);
                return;
            }

            this.BaseOkClose();
        }
    }
}
