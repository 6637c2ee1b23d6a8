/*
 * Backs the pay-way choice dialog: it shows the amount and quantity passed in, and when a button
 * is pressed it maps the button's Tag to a pay-way record, refusing offline use and an
 * insufficient member balance, then closes through BaseOkClose with paywayModel and paywayType
 * set.
 */
using Models.Commands;
using IxroLix.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using System;
using System.Windows.Controls;

namespace IxroLix.ViewModels
{
    public class SelectPaywayViewModel : BaseViewModel
    {
        #region 属性：totalQty
        private decimal m_totalQty;

        public decimal totalQty
        {
            get { return m_totalQty; }
            // Each setter raises PropertyChanged with the property's name so bound controls
            // refresh.
            set { m_totalQty = value; RaisePropertyChanged("totalQty"); }
        }
        #endregion

        #region 属性：payAmt
        private decimal m_payAmt;

        public decimal payAmt
        {
            get { return m_payAmt; }
            set { m_payAmt = value; RaisePropertyChanged("payAmt"); }
        }
        #endregion
        /// <summary>
        /// Null until a lookup in okCommand returns a record; set before the OK close.
        /// </summary>
        public PaywayinfoModel paywayModel;
        private MemberInfoModel Member;
        #region CloseCommand
        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand OKCommand { get; set; }
        #endregion
        public Int32 paywayType = 1;

        public SelectPaywayViewModel(Action closeAction, Action OkcloseAction, MemberInfoModel member, decimal amt, decimal qty)
        {
            CloseCommand = new DelegateCommand(closeCommand);
            OKCommand = new DelegateCommand(okCommand);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            Member = member;
            payAmt = amt;
            totalQty = qty;
        }

        /// <summary>
        /// Expects the clicked Button as parameter, and its Tag must be integer text or int.Parse
        /// throws. Tags 1 and 2 both look up code 03; any other value runs no case and paywayModel
        /// keeps its earlier value. The balance check for tag 3 applies only when a member is
        /// present.
        /// </summary>
        private void okCommand(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(ComBusinessLayer.BaseBusiness.Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            Button tag = (Button)obj;


            if (tag != null)
            {
                paywayType = int.Parse(tag.Tag.ToString());
                switch (paywayType)
                {
                    case 1:
                        paywayModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("03"); //扫码支付
                        break;
                    case 2:
                        paywayModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("03");
                        break;
                    case 3:
                        paywayModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("02"); //会员储值支付
                        if (Member != null && Member.nowmoney < this.payAmt)
                        {
                            CMessageBox.Show("会员余额不足,请使用扫码支付", 0, "");                            
                            return;
                        }
                        break;
                }
                // A failed lookup shows a message and keeps the dialog open.
                if (paywayModel == null)
                {
                    CMessageBox.Show("后台支付方式无效", 0, "");
                    return;
                }
                this.BaseOkClose();
            }
        }

        private void closeCommand(object obj)
        {
            this.BaseClose();
        }

    }
}
