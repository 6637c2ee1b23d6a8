using IxroLix.ViewModels;
using System;

namespace IxroLix.UI
{
    /// <summary>
    /// 输入一个值 (InputType 3: 商户号)
    /// </summary>
    public partial class InputDataValue : BaseWindow
    {
        public InputDataValue(int InputType, DelegateInputDataValueCheck checkdata = null)
        {
            this.InitializeComponent();
            IFWinFull = false;
            //商户号
            if (InputType == 3)
            {
                this.DataContext = new InputDataValueViewModel("商户号", "请输入商户号", "商户号", new Action(this.Close), new Action(this.OkClose), checkdata, null);
            }
            this.Loaded += (s, e) => txtInput.Focus();
        }
    }
}
