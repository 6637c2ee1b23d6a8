/*
 * Backs a payment-entry dialog. It prefills two text fields with the due amount. When the OK
 * button fires, it validates the amount in fkTagTextBoxText and the optional pzhTagTextBoxText,
 * then closes through the OK action. The close commands go through the plain close action instead.
 * Both actions come from the caller and are stored in the base class, so what happens after the
 * dialog closes is decided outside this class.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using TelriVo.CommControls.CMessageBox;


namespace TelriVo.ViewModels
{
    public class UpCardPayViewModel : BaseViewModel
    {
        public decimal Dueinamt { get; set; }
        private string m_jeTagTextBoxText;
        public string jeTagTextBoxText
        {
            get { return m_jeTagTextBoxText; }
            set
            {
                m_jeTagTextBoxText = value;
                RaisePropertyChanged("jeTagTextBoxText");
            }
        }
        private string m_fkTagTextBoxText;
        public string fkTagTextBoxText
        {
            get { return m_fkTagTextBoxText; }
            set
            {
                m_fkTagTextBoxText = value;
                RaisePropertyChanged("fkTagTextBoxText");
            }
        }
        private string m_pzhTagTextBoxText;
        public string pzhTagTextBoxText
        {
            get { return m_pzhTagTextBoxText; }
            set
            {
                m_pzhTagTextBoxText = value;
                RaisePropertyChanged("pzhTagTextBoxText");
            }
        }
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
         
        /// <summary>
        /// Both jeTagTextBoxText and fkTagTextBoxText start as the due amount's string form.
        /// Pressing OK without editing therefore passes the amount check, unless the due amount is
        /// zero.
        /// </summary>
        public UpCardPayViewModel(decimal dueinamt, Action closeAction, Action OkcloseAction)
        {
            this.Dueinamt = dueinamt;
            this.jeTagTextBoxText = this.Dueinamt.ToString();
            this.fkTagTextBoxText = this.Dueinamt.ToString();
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            base._closeAction = closeAction;
            base._OkcloseAction = OkcloseAction;
        }

        /// <summary>
        /// One command serves every keypad button, and the Button's Name tells them apart. A
        /// parameter that is not a Button, or a name other than keyClose or keyOk, does nothing.
        /// </summary>
        private void BtClosecommand(object obj)
        {
            Button bt = obj as Button;
            if (bt != null)
            { 
                if (bt.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (bt.Name == "keyOk")
                {
                    decimal fkje;
                    if (string.IsNullOrWhiteSpace(this.fkTagTextBoxText) || !decimal.TryParse(this.fkTagTextBoxText, out fkje) || fkje == 0)
                    {
                        CMessageBox.Show("付款金额不能为零或空值");
                        return;
                    }
                    if (fkje > 9999999)
                    {
                        CMessageBox.Show("付款金额过大\r\n请确认是否输入有误！");
                        return;
                    }
                    // When this parameter is "1", change must stay below 100. For a due amount of
                    // 35.50, paying 135.49 leaves 99.99 and passes, while paying 135.50 leaves
                    // exactly 100 and is rejected.
                    if(Program.systemParam.RetLessHundred == "1" && fkje - Dueinamt >= 100)
                    {
                        CMessageBox.Show("找零金额必须小于100元");
                        return;
                    }
                    // The pzh field is optional. An over-length value is cleared so the user can
                    // re-enter it, and the dialog stays open.
                    if (!string.IsNullOrWhiteSpace(this.pzhTagTextBoxText) && this.pzhTagTextBoxText.Length > 30)
                    {
                        CMessageBox.Show("凭证号长度不超过30个字符\r\n请重新输入");
                        this.pzhTagTextBoxText = string.Empty;
                        return;
                    }
                    BaseOkClose();
                }
            }
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

    }
}
