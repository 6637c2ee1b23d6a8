/*
 * Code-behind for a single-value entry dialog. The InputType code chooses the caption, prompt and
 * description passed to one InputDataValueViewModel. The view model also gets the cancel and
 * confirm callbacks and the optional check and query delegates. Once the window loads, the input
 * box gets focus and is recorded in Program.KeyBoardTagTax.
 */
using TelriVo.CommControls;
using TelriVo.ViewModels;
using ComBusinessLayer;
using ElecGetWeight;
using Models.DBModels;
using Models.DeviceModels;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Timers;

namespace TelriVo.UI
{
    /// <summary>
    /// InputDataValue.xaml 的交互逻辑
    /// </summary>
    public partial class InputDataValue : BaseWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="InputType"></param>
        public InputDataValue(int InputType, DelegateInputDataValueCheck checkdata = null, string productDesc = "", DelegateInputDataValuQuery querydata = null)
        {
            // InputType codes are 1 quantity, 2 price, 3 merchant number, 4 coupon number, 5
            // current-shift takings, 6 amount, 7 table number and 8 manual tare. Any other value
            // leaves DataContext unset, so the dialog has no view model.
            this.InitializeComponent();
            //数量
            if (InputType == 1)
            {
                // Codes 1, 2, 5 and 6 show the caller's productDesc as the description. Codes 3,
                // 4, 7 and 8 ignore productDesc and use a fixed label instead.
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("数量", "请输入数量", productDesc,  new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            //价格
            else if (InputType == 2)
            {
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("价格", "请输入价格", productDesc, new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            //商户号
            else if (InputType == 3)
            {
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("商户号", "请输入商户号", "商户号", new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            //优惠券号
            else if (InputType == 4)
            {
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("优惠券", "请输入券号", "优惠券", new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            //当班收银
            else if (InputType == 5)
            {
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("当班收银", "请输入当班金额", productDesc, new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            //金额
            else if (InputType == 6)
            {
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("金额", "请输入金额", productDesc, new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            //餐座号
            else if (InputType == 7)
            {
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("台号", "请输入台号", "台号", new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            //手动去皮
            else if (InputType == 8)
            {
                // The manual tare description gives the unit as kilograms, so the entered tare is
                // expected in kg.
                InputDataValueViewModel SelfViewModel = new InputDataValueViewModel("手动去皮", "请输入皮重", "皮重（单位：公斤）", new Action(this.Close), new Action(this.OkClose), checkdata, querydata);
                this.DataContext = SelfViewModel;
            }
            // Focusing waits for Loaded, when the window's elements are in the visual tree and can
            // take keyboard focus.
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.txtInput.Focus();
            Program.KeyBoardTagTax = this.txtInput;
        }
        /// <summary>
        /// The view model calls this to confirm. DialogResult true tells the ShowDialog caller that
        /// the value was accepted, while the plain Close callback leaves it unset.
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
