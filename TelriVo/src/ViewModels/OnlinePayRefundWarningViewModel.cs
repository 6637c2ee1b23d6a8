/*
 * Asks for a random four-digit code to be typed before an online payment refund goes ahead. The
 * constructor makes the code and shows it with the payment method name. OKcommand closes through
 * the OK action only when the typed text equals the code exactly. An on-screen number pad, toggled
 * by ChooseNumKeyboardCommand, shares the same check through its keyOk button.
 */
using System;
using Models.Commands;
using System.Windows.Controls;
using TelriVo.CommControls.CMessageBox;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 在线退款警示界面
    /// </summary>
    public class OnlinePayRefundWarningViewModel : BaseViewModel
    {

        public string paywayName
        {
            get { return m_paywayName; }
            set { m_paywayName = value; RaisePropertyChanged("paywayName"); }
        }
        private string m_paywayName = "";

        /// <summary>
        /// Code to be retyped; it is fixed for the life of the dialog.
        /// </summary>
        public string radomText
        {
            get { return m_radomText; }
            set { m_radomText = value; RaisePropertyChanged("radomText"); }
        }
        private string m_radomText = "";

        public string inputRadomText
        {
            get { return m_inputRadomText; }
            set { m_inputRadomText = value; RaisePropertyChanged("inputRadomText"); }
        }
        private string m_inputRadomText = "";

        private bool m_ShowNumKeyboard;
        /// <summary>
        /// 数字键盘控制面板 
        /// </summary>
        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set { m_ShowNumKeyboard = value; RaisePropertyChanged("ShowNumKeyboard"); }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }

        public OnlinePayRefundWarningViewModel(Action closeAction, Action OkcloseAction, string payname)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            OKCommand = new DelegateCommand(OKcommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            this.paywayName = payname;
            //生成4位随机数做为退单验证码
            Random rd = new Random();
            // Next has an exclusive upper bound, so the code is always between 1000 and 9999 and
            // has four digits.
            int seed = rd.Next(1000, 10000);
            radomText = seed.ToString();
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        private void OKcommand(object obj)
        {
            if (string.IsNullOrWhiteSpace(inputRadomText))
            {
                CMessageBox.Show("请输入退款码");
                return;
            }
            // Plain string comparison, so surrounding spaces or any other extra characters count
            // as a mismatch. The input is cleared after a wrong entry.
            if (!inputRadomText.Equals(radomText))
            {
                CMessageBox.Show("退款码输入有误，请重新输入");
                inputRadomText = "";
                return;
            }
            BaseOkClose();
        }

        private void chooseNumKeyboardCommand(object obj)
        {
            this.ShowNumKeyboard = !this.ShowNumKeyboard;
        }

        private void BtClosecommand(object obj)
        {
            // A key on the number pad: keyClose only clears the input and does not close the
            // dialog, while keyOk runs the same check as OKCommand.
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    inputRadomText = "";
                }
                else if (btn.Name == "keyOk")
                {
                    OKcommand(null);
                }
                // The pad is hidden after either key, even when the code was wrong.
                this.ShowNumKeyboard = false;
            }
        }
    }
}
