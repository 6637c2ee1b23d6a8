/*
 * Dialog for batch card making. It passes the VIP info flag, the VIP type id and the starting card
 * number to its view model, along with the window and two close callbacks. Closing with OK sets
 * DialogResult true.
 */
using System;
using System.Windows;
using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;

namespace TelriVo.UI
{
    /// <summary>
    /// BatchMakeCard.xaml 的交互逻辑
    /// </summary>
    public partial class BatchMakeCard : BaseWindow
    {
        public BatchMakeCard(bool bMakeVipInfoFlag, string vipTypeID, string sBeginCardNo)
        {
            // The designer skips InitializeComponent, but the view model is still built there.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                InitializeComponent();
            }
            this.DataContext = new BatchMakeCardViewModel(new Action(Close), new Action(okClose), this, bMakeVipInfoFlag, vipTypeID, sBeginCardNo);
        }

        private void BaseWindow_Loaded(object sender, RoutedEventArgs e)
        {

        }
        private void okClose()
        {
            this.DialogResult = true;
            this.Close();
        }        
    }
}
