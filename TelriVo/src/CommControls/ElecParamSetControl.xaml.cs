/*
 * Shows and edits the scale parameters held in CurrElecParam, and keeps the dependent controls in
 * step with them. When the control loads and whenever the scale-name selection changes, the "克"
 * item in cbbShowUnit is offered only when the name contains "顶尖". A selection change also
 * switches the shared fast-weighing visibility. Any weighing mode other than "自动" hides the two
 * weight checkboxes and writes "0" to both of their fields. While they are shown, checking one of
 * them clears the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;

using TelriVo.ViewModels;
using SeviceLayer.InterfaceService;
using Models.DBModels;
using TelriVo.UI;
using ComBusinessLayer.IBaseBusiness;
using System.Drawing.Printing;
using System.Windows.Automation.Provider;
using TelriVo.CommControls.CMessageBox;
using System.Data;
using TelriVo.CommControls.TreeViewCheckBox;
using TelriVo.CommControls;
using System.Windows.Threading;
using ElecGetWeight;
using Models.DeviceModels;


namespace TelriVo.CommControls
{
    /// <summary>
    /// ElecParamSetControl.xaml 的交互逻辑
    /// </summary>
    public partial class ElecParamSetControl : BaseUserControl
    {
        #region 附加属性

        //控制自定义控件属性要定义依赖属性
        public static readonly DependencyProperty CurrElecParamProperty =
          DependencyProperty.Register("CurrElecParam", typeof(Models.DeviceModels.ElectronicParam), typeof(ElecParamSetControl), new PropertyMetadata(new Models.DeviceModels.ElectronicParam()));
      

        /// <summary>
        /// Wraps CurrElecParamProperty. The default in its metadata is one ElectronicParam created
        /// at registration, so every instance that never has this property set shares that same
        /// object.
        /// </summary>
        public Models.DeviceModels.ElectronicParam CurrElecParam
        {
            get
            {
                return (Models.DeviceModels.ElectronicParam)this.GetValue(CurrElecParamProperty);
            }
            set
            {
                this.SetValue(CurrElecParamProperty, value);
            }
        }

        #endregion







        public ElecParamSetControl()
        {
            // Outside the designer the XAML is loaded here, so the named controls exist at run
            // time; the Loaded handler repeats the check.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();

              
            }
        }


        private void BaseUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
             
                // Uses the name already held by the bound parameter, so the unit list is right
                // before the user changes anything.
                if (CurrElecParam.ElecName.Contains("顶尖"))
                {
                   // The IndexOf guard stops "克" from being added a second time when Loaded fires
                   // again, for example after the control is re-attached.
                   if(cbbShowUnit.Items.IndexOf("克")<0)
                    {
                        cbbShowUnit.Items.Add("克");
                    }
                }
                else
                {
                    cbbShowUnit.Items.Remove("克");

                }
            }
        
        }

      

        private void CloseCommand()
        {


        }

       

       
        /// <summary>
        /// Runs on every scale-name change; with no selection nothing happens, so the unit list and
        /// the global visibility keep their last state.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string str = "";
            if (cbbElecName.SelectedValue != null)
            {
                str = cbbElecName.SelectedValue.ToString();

                if (str.Contains("顶尖"))
                {
                    if (cbbShowUnit.Items.IndexOf("克") < 0)
                    {
                        cbbShowUnit.Items.Add("克");
                    }
                }
                else
                {
                    cbbShowUnit.Items.Remove("克");

                }
                // This test reads CurrElecParam.ElecName, not str.
                if (CurrElecParam.ElecName.Contains("顶尖") || CurrElecParam.ElecName.Contains("麟罗"))
                {
                    // FastGetWeightModeVisibility lives on the shared Program.GlobalSetViewModel,
                    // so this change reaches any view bound to it, not only this control.
                    Program.GlobalSetViewModel.FastGetWeightModeVisibility = Visibility.Visible;

                }
                else
                {
                    Program.GlobalSetViewModel.FastGetWeightModeVisibility = Visibility.Collapsed;

                }
            }
        }


        private void ComboBox_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string str = "";
            if (cbbWeightAuto.SelectedValue != null)
            {
                str = cbbWeightAuto.SelectedValue.ToString();
                // Only the exact text "自动" shows the options; any other selected value counts as
                // manual.
                if(str=="自动")
                {
                    chkWeightAdd.Visibility = Visibility.Visible;
                    chkDecTareWeight.Visibility = Visibility.Visible;

                }
                else
                {
                    chkWeightAdd.Visibility = Visibility.Collapsed;
                    chkDecTareWeight.Visibility = Visibility.Collapsed;
                    // Zeroing both fields means options that are now hidden cannot stay switched
                    // on in the saved parameter.
                    CurrElecParam.WeightAdd = "0";
                    CurrElecParam.DecTareWeightMode = "0";
                }

            }

        }

        /// <summary>
        /// The tare checkbox and the add checkbox are exclusive: checking this one unchecks the
        /// other and resets its field to "0". Unchecking this one changes nothing else.
        /// </summary>
        private void chkDecTareWeight_Click(object sender, RoutedEventArgs e)
        {
            if (chkDecTareWeight.IsChecked == true)
            {
                chkWeightAdd.IsChecked = false;
                CurrElecParam.WeightAdd = "0";
            }
        }

        /// <summary>
        /// Mirror of chkDecTareWeight_Click: checking the add option clears the tare option and its
        /// field.
        /// </summary>
        private void chkWeightAdd_Click(object sender, RoutedEventArgs e)
        {
            if (chkWeightAdd.IsChecked == true)
            {
                chkDecTareWeight.IsChecked = false;
                CurrElecParam.DecTareWeightMode = "0";
            }
          
        }
    }
}
