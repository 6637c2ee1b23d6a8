/*
 * Backs a dialog that takes a removal amount off a payable amount. The payable text and the
 * removal text recompute each other as the user types, and the focus flag decides which of the two
 * is derived. Three quick-pick labels build candidate removal values from the tail digits of the
 * payable text. They cache those values in fields that the quick-pick command later copies into
 * the removal box. The OK button checks the removal amount against zero and against the user's
 * maximum before closing.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using Models;

using System;


using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class RemoveZeroVeiwModel : BaseViewModel
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public RemoveZeroVeiwModel(decimal amt,decimal hadRemoveAmt, Action closeAction, Action OkcloseAction)
        {
            Amt = amt;
            // Both start as the full amount in two-decimal form, so 123.4 becomes 123.40.
            // MaxSSText stays the fixed total that both fields are measured against.
            SSText = Amt.ToString("#0.00");
            MaxSSText = Amt.ToString("#0.00");
            HadRemoveAmt = hadRemoveAmt;
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            fastRemoveZeroCommand = new DelegateCommand(fastRemoveZerocommand);
            GotFocus1Command = new DelegateCommand(GotFocus1command);
            GotFocus2Command = new DelegateCommand(GotFocus2command);
            TextChangeCommand = new DelegateCommand(TextChangecommand);

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            // The label getters compute their text from m_SSText, so raising these after SSText is
            // set makes bindings read the labels for the starting amount.
            RaisePropertyChanged("QJtxt");
            RaisePropertyChanged("BYtxt");
            RaisePropertyChanged("QYtxt");
        }
        private void GotFocus2command(object obj)
        {
            FocusType = 2;
        }
        private void GotFocus1command(object obj)
        {
            FocusType = 1;
        }
        /// <summary>
        /// Blank or unparsable text counts as zero. With focus 1, a total of 123.45 and a removal
        /// of 0.45 give a payable of 123.00. With focus 2, a payable of 120 gives a removal of
        /// 3.45.
        /// </summary>
        private void TextChangecommand(object obj)
        {
            switch (FocusType)
            { 
                case 1:
                    SSText = ((BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(MaxSSText) ? "0" : MaxSSText)) - (BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(RemoveZeroText) ? "0" : RemoveZeroText))).ToString("#0.00");
                    break;
                case 2:
                    RemoveZeroText = ((BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(MaxSSText) ? "0" : MaxSSText)) - (BaseHelper.ToDecimalOrZero(string.IsNullOrWhiteSpace(SSText) ? "0" : SSText))).ToString("#0.00");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Option 0 removes the whole payable. Options 1 to 3 copy the values cached by the last
        /// reads of QJtxt, BYtxt and QYtxt, which stay empty until those getters run.
        /// </summary>
        private void fastRemoveZerocommand(object obj)
        {
            switch (obj.ToString())
            {
                case "0":
                    RemoveZeroText = SSText;
                    break;

                case "1":
                    RemoveZeroText = m_QJ;

                    break;

                case "2":
                    RemoveZeroText = m_BY;

                    break;

                case "3":
                    RemoveZeroText =  m_QY;
                    break;
            }
        }
        private void BtClosecommand(object obj)
        {
            var btctrl = obj as Button;
            if (btctrl != null)
            {
                if (btctrl.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (btctrl.Name == "keyOk")
                {
                    decimal RemoveZeroText_double = 0;
                    decimal.TryParse(RemoveZeroText, out RemoveZeroText_double);
                    // TryParse leaves the value at 0 on bad input, so unparsable text is rejected
                    // by the same check as zero or a negative.
                    if (string.IsNullOrWhiteSpace(RemoveZeroText) || (!string.IsNullOrWhiteSpace(RemoveZeroText) && RemoveZeroText_double <= 0))
                    {
                        CMessageBox.Show("抹零金额不能为零或空值", 0, "");
                        return;
                    }
                    else
                    {
                        // The new removal is added to what has already been removed before the cap
                        // is compared. With a cap of 5 and 2 already removed, entering 3.50 totals
                        // 5.50 and is refused. The user with code 1001 skips this check.
                        if ((RemoveZeroText_double + HadRemoveAmt) > Program.systemParam.SysUserModel.maxround&&Program.systemParam.SysUserModel.code!="1001")
                        {
                            CMessageBox.Show("抹零金额不能为大于用户最大可抹零金额(" + Program.systemParam.SysUserModel.maxround+")", 0, "");
                            return;
                        }
                    }
                    BaseOkClose();
                }
            }
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        #endregion

        #region 属性

        public decimal Amt { get; set; }
        public decimal HadRemoveAmt { get; set; }
        private string m_SSText;

        public string SSText
        {
            get { return m_SSText; }
            set { m_SSText = value; RaisePropertyChanged("SSText"); }
        }

        private string m_MaxSSText;

        public string MaxSSText
        {
            get { return m_MaxSSText; }
            set { m_MaxSSText = value; RaisePropertyChanged("MaxSSText"); }
        }

        private string m_YSText;

         public string YSText
        {
            get { return m_YSText; }
            set { m_YSText = value; RaisePropertyChanged("YSText"); }
        }

        private string m_RemoveZeroText;

        public string RemoveZeroText
        {
            get { return m_RemoveZeroText; }
            set { m_RemoveZeroText = value; RaisePropertyChanged("RemoveZeroText"); }
        }

        private string m_QJ = string.Empty;
        private string m_BY = string.Empty;
        private string m_QY = string.Empty;
        private string m_QJtxt;

        public string QJtxt
        {
            get {
                // The last three characters of a two-decimal amount are the point and the cents,
                // so 123.45 gives .45, padded to 0.45. Zero cents give 0.
                m_QJ = Convert.ToDecimal(m_SSText.Trim().Substring(m_SSText.Length - 3, 3).PadLeft(4, '0')) == 0 ? "0" : m_SSText.Trim().Substring(m_SSText.Length - 3, 3).PadLeft(4, '0');

                m_QJtxt = "抹 " + m_QJ + " 元";
                return m_QJtxt;
            }
            set { m_QJtxt = value; RaisePropertyChanged("QJtxt"); }
        }
        private string m_BYtxt;

        public string BYtxt
        {
            get
            {
                // The last four characters span the units digit and the cents. For 123.45 that is
                // 3.45. For 120.00 the value is zero, so the option is 0.
                if (Convert.ToDecimal(m_SSText.Trim().Substring(m_SSText.Length - 4, 4)) == 0)
                {
                    m_BY = "0";
                }
                else
                {
                    // The result is padded on the right with zeros to at least four characters.
                    m_BY = Convert.ToDecimal(m_SSText.Trim().Substring(m_SSText.Length - 4, 4)).ToString().PadRight(4, '0');
                }
                m_BYtxt = "抹 " + m_BY + " 元";
                return m_BYtxt;
            }
            set { m_BYtxt = value; RaisePropertyChanged("BYtxt"); }
        }
        private string m_QYtxt;

        public string QYtxt
        {
            get
            {
                // Two-decimal text has at least four characters, so short amounts such as 9.99 use
                // all four. Longer ones use the last five, so 123.45 gives 23.45. Unlike the other
                // two options, this one has no zero check.
                if (m_SSText.Trim().Length < 5)
                { m_QY = Convert.ToDecimal(m_SSText.Trim().Substring(m_SSText.Length - 4, 4)).ToString().PadRight(4, '0'); }
                else
                { m_QY = Convert.ToDecimal(m_SSText.Trim().Substring(m_SSText.Length - 5, 5)).ToString().PadRight(5, '0'); }
                
                m_QYtxt = "抹 " + m_QY + "元";
                return m_QYtxt;
            }
            set { m_QYtxt = value; RaisePropertyChanged("QYtxt"); }
        }
        #endregion

        #region 命令

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand fastRemoveZeroCommand { get; set; }
        public DelegateCommand TextChangeCommand { get; set; }
        public DelegateCommand GotFocus1Command { get; set; }
        public DelegateCommand GotFocus2Command { get; set; }

        //用于判断TextBox哪个获得焦点
        public int FocusType=1;


        #endregion
    }
}
