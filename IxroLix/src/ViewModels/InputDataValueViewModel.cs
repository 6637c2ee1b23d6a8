/*
 * Backs a modal numeric input dialog whose buttons do all the work after the constructor stores
 * the prompt text, watermark, label, close callbacks and optional check and query delegates. A
 * button named keyClose closes plainly. A button named keyOk runs the caller's check, or a
 * non-blank test when there is none, then a range check chosen by the exact prompt text, and only
 * then closes through the OK path. The query command passes the current value to the query
 * delegate and closes through the OK path for the "优惠券" prompt when the delegate returns a
 * positive number.
 */
using Models.Commands;
using System;
using System.Windows;

namespace IxroLix.ViewModels
{
    public class InputDataValueViewModel : BaseViewModel
    {
        /// <summary>
        /// Each setter passes its property name as a literal string, so renaming a property without
        /// changing the string stops bindings from updating.
        /// </summary>
        public string CurrShowWater { get { return m_CurrShowWater; } set { m_CurrShowWater = value; RaisePropertyChanged("CurrShowWater"); } }
        public string CurrShowText { get { return m_CurrShowText; } set { m_CurrShowText = value; RaisePropertyChanged("CurrShowText"); } }
        public string CurrShowValue { get { return m_CurrShowValue; } set { m_CurrShowValue = value; RaisePropertyChanged("CurrShowValue"); } }
        public string ShowLabel { get { return m_ShowLabel; } set { m_ShowLabel = value; RaisePropertyChanged("ShowLabel"); } }

        /// <summary>
        /// Collapsed by default; only the full constructor makes it visible, and only when the
        /// prompt text is exactly "优惠券".
        /// </summary>
        public Visibility queryButtonVisibility { get { return m_queryButtonVisibility; } set { m_queryButtonVisibility = value; RaisePropertyChanged("queryButtonVisibility"); } }

        /// <summary>
        /// May stay null, and then keyOk only rejects a blank value; when set, a negative return
        /// blocks the close.
        /// </summary>
        private DelegateInputDataValueCheck CheckData;
        /// <summary>
        /// Used by queryCommand, which treats a positive return as success.
        /// </summary>
        private DelegateInputDataValuQuery QueryData;
        private string m_CurrShowWater;
        private string m_CurrShowText;
        private string m_CurrShowValue;
        private string m_ShowLabel;
        private Visibility m_queryButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// Public; each range check in BtClosecommand resets it to 0 before parsing, so input that
        /// fails to parse leaves 0 here.
        /// </summary>
        public decimal Nums = 0;
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand QueryCommand { get; set; }

        /// <summary>
        /// No prompt text, check or query delegate is set, so keyOk only requires a non-blank
        /// value, no range check matches, and the query button stays collapsed.
        /// </summary>
        public InputDataValueViewModel(Action closeAction)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.QueryCommand = new DelegateCommand(queryCommand);
            this._closeAction = closeAction;
        }

        /// <summary>
        /// CurrShowText is assigned before the "优惠券" test below because that test reads the
        /// property.
        /// </summary>
        public InputDataValueViewModel(string TmpShowText, string TmpShowWater, string showLabel, Action closeAction, Action OkcloseAction, DelegateInputDataValueCheck checkdata, DelegateInputDataValuQuery queryEvent)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.QueryCommand = new DelegateCommand(queryCommand);
            this.CurrShowText = TmpShowText;
            this.CurrShowWater = TmpShowWater;

            this.ShowLabel = showLabel;
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            if(checkdata != null)
            {
                this.CheckData = checkdata;
            }
            this.QueryData = queryEvent;
            if (this.CurrShowText == "优惠券")
            {
                this.queryButtonVisibility = Visibility.Visible;
            }
        }

        private void Closecommand(object obj)
        {
            base.BaseClose();
        }

        private void BtClosecommand(object obj)
        {
            // The command parameter must be the clicked Button; its Name picks the action, and any
            // other object or name does nothing.
            System.Windows.Controls.Button Tmpbutton = obj as System.Windows.Controls.Button;
            if (Tmpbutton != null)
            {
                if (Tmpbutton.Name == "keyClose")
                {
                    base.BaseClose();
                }
                else if (Tmpbutton.Name == "keyOk")
                {
                    // A check delegate replaces the blank test entirely, so if it returns 0 or
                    // more, a blank value goes on to the range checks.
                    if (this.CheckData != null)
                    {
                        if(this.CheckData(this.CurrShowValue) < 0)
                        {
                            return;
                        }
                    }
                    else if (string.IsNullOrWhiteSpace(this.CurrShowValue))
                    {
                        return;
                    }
                    // Range checks run only when the prompt equals one of these exact strings; any
                    // other prompt closes with the value that passed above. For "数量", "0" and
                    // "100000" are rejected and "2.5" passes.
                    if (this.CurrShowText == "数量")
                    {
                        this.Nums = 0;
                        // TryParse leaves 0 on failure, so text such as "abc" fails the <= 0 test
                        // and clears the field.
                        decimal.TryParse(this.CurrShowValue, out this.Nums);
                        if (this.Nums <= 0 || this.Nums > 99999)
                        {
                            IxroLix.CommControls.CMessageBox.CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.InputErrorNumWarning, 0, "");
                            this.CurrShowValue = "";
                            return;
                        }
                    }
                    if (this.CurrShowText == "价格")
                    {
                        this.Nums = 0;
                        decimal.TryParse(this.CurrShowValue, out this.Nums);
                        if (this.Nums <= 0 || this.Nums > 999999999)
                        {
                            IxroLix.CommControls.CMessageBox.CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.InputErrorNumWarning, 0, "");
                            this.CurrShowValue = "";
                            return;
                        }
                    }
                    // Only an upper bound is applied here, so 0 and negative amounts pass.
                    if (this.CurrShowText == "金额")
                    {
                        this.Nums = 0;
                        decimal.TryParse(this.CurrShowValue, out this.Nums);
                        if (this.Nums  > 999999999)
                        {
                            IxroLix.CommControls.CMessageBox.CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.InputErrorNumWarning, 0, "");
                            this.CurrShowValue = "";
                            return;
                        }
                    }
                    // Negative values are rejected, 0 needs a Yes in the confirmation box, and
                    // values above 999999 are rejected with a message but the typed value is kept.
                    if (this.CurrShowText == "当班收银")
                    {
                        this.Nums = 0;
                        decimal.TryParse(this.CurrShowValue, out this.Nums);
                        if (this.Nums < 0)
                        {
                            IxroLix.CommControls.CMessageBox.CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.InputErrorNumWarning, 0, "");
                            this.CurrShowValue = "";
                            return;
                        }
                        if(this.Nums == 0.0m)
                        {
                          if(  IxroLix.CommControls.CMessageBox.CMessageBox.Show("当班金额为0，是否继续？", "当班收银", IxroLix.CommControls.CMessageBox.CMessageBoxButton.YesNO)
                                != IxroLix.CommControls.CMessageBox.CMessageBoxResult.Yes)
                            {
                                this.CurrShowValue = "";
                                return;
                            }
                        }else if (this.Nums > 999999)
                        {
                            IxroLix.CommControls.CMessageBox.CMessageBox.Show("当班金额输入过大！", 0, "");                            
                            return;
                        }
                    }
                    // Reached only after every applicable check has passed.
                    base.BaseOkClose();
                }
            }
        }

        private void queryCommand(object obj)
        {
            // Without a query delegate the command does nothing.
            if(this.QueryData != null)
            {
                if(this.QueryData(this.CurrShowValue) > 0)
                {
                    // Only the "优惠券" prompt closes on success; other prompts stay open.
                    if (this.CurrShowText == "优惠券")
                    {
                        base.BaseOkClose();
                    }
                }
            }
        }
    }
}
