/*
 * A modal window for entering a change amount, with its logic in SmallChangeViewModel. The view
 * model receives Close to cancel and OkClose to confirm, plus the amounts, type, member and bill
 * number passed to the constructor.
 */
using System;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System.Windows;
using System.Windows.Controls;
using TelriVo.ViewModels;

namespace TelriVo.UI
{
    public partial class SmallChange : BaseWindow
    {
        public SmallChangeViewModel sv;
        public SmallChange(decimal saveValueAmt, SmallChangeType _SCType, MemberInfoModel _Member, string _billno, decimal SmallChange = 0, decimal Dueinamt = 0)
        {
            InitializeComponent();
            sv = new SmallChangeViewModel(new Action(Close), new Action(OkClose), saveValueAmt, _SCType, _Member, _billno, SmallChange, Dueinamt);
            this.DataContext = sv;
        }
        /// <summary>
        /// Setting DialogResult to true lets the caller of ShowDialog see that the entry was
        /// confirmed.
        /// </summary>
        private void OkClose()
        {
            this.DialogResult = true;
            this.Close();
        }

        private void SmallChange_Loaded(object sender, RoutedEventArgs e)
        {
            // Focuses the amount box on load so typing starts there without a click.
            SCMoneytagetext.Focus();
        }
    }
}
