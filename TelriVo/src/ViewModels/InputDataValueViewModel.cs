/*
 * Backs a value-entry dialog whose prompt text (CurrShowText) picks the validation applied when
 * the OK key is pressed. Key presses arrive through BtCloseCommand as the pressed Button, and its
 * Name chooses between cancel and confirm. A caller-supplied check delegate can veto the value;
 * without one, a blank value is ignored. The parsed number is left in Nums for the caller. A
 * separate query delegate lets the coupon prompt confirm through a lookup instead.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// The first constructor sets no check or query delegates, so OK then only needs a non-blank
    /// value and the query command does nothing.
    /// </summary>
    public class InputDataValueViewModel : BaseViewModel
    {
        private string m_CurrShowWater;
        private string m_CurrShowText;
        private string m_CurrShowValue;
        private string m_ShowLabel;
        /// <summary>
        /// Starts collapsed and becomes visible only in the full constructor when the prompt is
        /// "优惠券" (coupon).
        /// </summary>
        private Visibility m_queryButtonVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Nums;

        public string CurrShowWater
        {
            get { return m_CurrShowWater; }
            set
            {
                m_CurrShowWater = value;
                RaisePropertyChanged("CurrShowWater");
            }
        }
        /// <summary>
        /// 当前输入提示
        /// </summary>
        public string CurrShowText
        {
            get { return m_CurrShowText; }
            set
            {
                m_CurrShowText = value;
                RaisePropertyChanged("CurrShowText");
            }
        }
        /// <summary>
        /// 当前输入数字
        /// </summary>
        public string CurrShowValue
        {
            get { return m_CurrShowValue; }
            set
            {
                m_CurrShowValue = value;
                RaisePropertyChanged("CurrShowValue");
            }
        }
        /// <summary>
        /// 标签提示
        /// </summary>
        public string ShowLabel
        {
            get { return m_ShowLabel; }
            set
            {
                m_ShowLabel = value;
                RaisePropertyChanged("ShowLabel");
            }
        }
        /// <summary>
        /// 查询按钮是否显示
        /// </summary>
        public Visibility queryButtonVisibility
        {
            get { return m_queryButtonVisibility; }
            set
            {
                m_queryButtonVisibility = value;
                RaisePropertyChanged("queryButtonVisibility");
            }
        }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand QueryCommand { get; set; }

        private DelegateInputDataValueCheck CheckData;
        private DelegateInputDataValuQuery QueryData;

        public InputDataValueViewModel(Action closeAction)
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.QueryCommand = new DelegateCommand(queryCommand);
            _closeAction = closeAction;
        }

        public InputDataValueViewModel(string TmpShowText, string TmpShowWater, string showLabel, Action closeAction, Action OkcloseAction, DelegateInputDataValueCheck checkdata, DelegateInputDataValuQuery queryEvent )
        {
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.QueryCommand = new DelegateCommand(queryCommand);
            this.CurrShowText = TmpShowText;
            this.CurrShowWater = TmpShowWater;
            this.ShowLabel = showLabel;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            if (checkdata != null)
            {
                this.CheckData = checkdata;
            }
            QueryData = queryEvent;
            // The query button is shown only for the coupon prompt, and only this prompt lets a
            // positive query result close the dialog.
            if (this.CurrShowText == "优惠券")
            {
                this.queryButtonVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 关闭当前页面
        /// </summary>
        /// <param name="obj"></param>
        void Closecommand(object obj)
        {
            this.BaseClose();
        }
        /// <summary>
        /// The command parameter must be a Button; anything else, or a name other than "keyClose"
        /// or "keyOk", is ignored.
        /// </summary>
        void BtClosecommand(object obj)
        {
            Button button = obj as Button;
            if (button != null)
            {
                if (button.Name == "keyClose")
                {
                    this.BaseClose();
                }
                else if (button.Name == "keyOk")
                {
                    if (CheckData != null)
                    {
                        // A negative result from the check delegate keeps the dialog open with the
                        // value unchanged; zero or positive lets the range checks run.
                        if (CheckData(CurrShowValue) < 0)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(CurrShowValue))
                        {
                            return;
                        }
                    }

                    // Quantity must be over 0 and at most 99999; unparsable text becomes 0 and is
                    // rejected, so "abc" shows the warning and clears the input.
                    if (CurrShowText == "数量")
                    {
                        Nums = 0;
                        decimal.TryParse(CurrShowValue, out Nums);
                        if (Nums <= 0 || Nums > 99999)
                        {
                            CMessageBox.Show(Constants.InputErrorNumWarning, 0);
                            CurrShowValue = "";
                            return;
                        }
                    }
                    if (CurrShowText == "价格")
                    {
                        Nums = 0;
                        decimal.TryParse(CurrShowValue, out Nums);
                        if (Nums <= 0 || Nums > 999999999)
                        {
                            CMessageBox.Show(Constants.InputErrorNumWarning, 0);
                            CurrShowValue = "";
                            return;
                        }
                    }
                    // Amount has no lower bound here, so 0, a negative value or unparsable text
                    // all pass.
                    if (CurrShowText == "金额")
                    {
                        Nums = 0;
                        decimal.TryParse(CurrShowValue, out Nums);
                        if (Nums > 999999999)
                        {
                            CMessageBox.Show(Constants.InputErrorNumWarning, 0);
                            CurrShowValue = "";
                            return;
                        }
                    }
                    // Manual tare only caps at 100: "150" is rejected, while "12.5" or a negative
                    // value passes.
                    if (CurrShowText == "手动去皮")
                    {
                        Nums = 0;
                        decimal.TryParse(CurrShowValue, out Nums);
                        if (Nums > 100)
                        {
                            CMessageBox.Show(Constants.InputErrorNumWarning, 0);
                            CurrShowValue = "";
                            return;
                        }
                    }
                    // Shift cash rejects negatives, asks for confirmation on 0 and rejects values
                    // over 999999; unlike the other failures, an oversized value stays in the
                    // input.
                    if (CurrShowText == "当班收银")
                    {
                        Nums = 0;
                        decimal.TryParse(CurrShowValue, out Nums);
                        if (Nums < 0)
                        {
                            CMessageBox.Show(Constants.InputErrorNumWarning, 0);
                            CurrShowValue = "";
                            return;
                        }
                        else if (Nums == 0)
                        {
                            if (CMessageBox.Show("当班金额为0，是否继续？", "当班收银",
                                CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                            {
                                this.CurrShowValue = "";
                                return;
                            }
                        }
                        else if (Nums > 999999)
                        {
                            CMessageBox.Show("当班金额输入过大！", 0);
                            return;
                        }
                    }
                    this.BaseOkClose();

                }
            }

        }

        void queryCommand(object obj)
        {
            if(QueryData == null)
            {
                return;
            }
            // The query delegate's result must be positive, and the prompt must be the coupon
            // prompt, before the dialog closes through BaseOkClose; otherwise it stays open.
            if (QueryData(CurrShowValue)>0)
            {
                if (CurrShowText == "优惠券")
                    this.BaseOkClose();
            }
        }
    }
}
