/*
 * Online payment dialog with three entry points. A caller passes a sale's master, detail and
 * pay-way lists; the same plus an auth code; or only a due amount and bill number. Each
 * constructor builds an OnlinePayViewModels with three callbacks: close, close with DialogResult
 * true, and focus fkmTextBox. The view model therefore decides when the window closes and when the
 * code box gets focus.
 */
using TelriVo.ViewModels;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Windows;
using System.Windows.Controls;


namespace TelriVo.UI
{
    /// <summary>
    /// Interaction logic for OnlinePay.xaml
    /// </summary>
    public partial class OnlinePay : BaseWindow
    {
        /// <summary>
        /// Paycode defaults to null and apDueinamt to 0 when callers omit them.
        /// </summary>
        public OnlinePay(t_sale_master_Model Master, System.Collections.ObjectModel.ObservableCollection<t_sale_detail_Model> detailList, System.Collections.ObjectModel.ObservableCollection<t_sale_payway_Model> SalePaywaylist, string TopText, string Paycode = null, decimal apDueinamt = 0)
		{
			InitializeComponent();
            OnlinePayViewModels vm = new OnlinePayViewModels(Master, detailList, SalePaywaylist, TopText, new Action(() =>
            {
                this.Close();
            }), new Action(() =>
            {
                OkClose();
            }), new Action(() =>
            {
                fkmTextBoxFocus();
            }), Paycode, apDueinamt);
            this.DataContext = vm;

        }

        /// <summary>
        /// Differs from the first constructor only by passing sTmpAuthCode through as the view
        /// model's first argument.
        /// </summary>
        public OnlinePay(string sTmpAuthCode, t_sale_master_Model Master, System.Collections.ObjectModel.ObservableCollection<t_sale_detail_Model> detailList, System.Collections.ObjectModel.ObservableCollection<t_sale_payway_Model> SalePaywaylist, string TopText, string Paycode = null, decimal apDueinamt = 0)
        {
            InitializeComponent();
            OnlinePayViewModels vm = new OnlinePayViewModels(sTmpAuthCode, Master, detailList, SalePaywaylist, TopText, new Action(() =>
            {
                this.Close();
            }), new Action(() =>
            {
                OkClose();
            }), new Action(() =>
            {
                fkmTextBoxFocus();
            }), Paycode, apDueinamt);
            this.DataContext = vm;

        }

        public OnlinePay(string TopText, decimal apDueinamt, string billno)
        {
            InitializeComponent();
            // Master, detail and pay-way arguments are passed as null here, so only TopText,
            // apDueinamt and billno carry data.
            OnlinePayViewModels vm = new OnlinePayViewModels(null, null, null, TopText, new Action(() =>
            {
                this.Close();
            }), new Action(() =>
            {
                OkClose();
            }), new Action(() =>
            {
                fkmTextBoxFocus();
            }), null, apDueinamt, billno);
            this.DataContext = vm;
        }

		/// <summary>
		/// Setting DialogResult to true lets a caller of ShowDialog tell a confirmed payment from a
		/// plain Close, which leaves the result false.
		/// </summary>
		private void OkClose()
		{
			DialogResult = true;
			Close();
		}

		private void fkmTextBoxFocus()
		{
			fkmTextBox.Focus();
		}
	}
}
