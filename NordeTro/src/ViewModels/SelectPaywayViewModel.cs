/*
 * View model for a payment-choice dialog that shows the amount and quantity it was given.
 * OKCommand maps the clicked button's Tag to a payway record, refusing when offline, when no
 * record is found, or when a member's stored balance is below the amount. On success it closes
 * through BaseOkClose. The chosen type and record are then left in public fields for the caller to
 * read.
 */
using Commands = Models.Commands;
using NordeTro.CommControls.CMessageBox;
using NordeTro.CommControls.CNumKeyBoard;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using System;

namespace NordeTro.ViewModels
{
   public class SelectPaywayViewModel : BaseViewModel
    {
       private decimal m_totalQty;
       public decimal totalQty
       {
           get { return m_totalQty; }
           set { m_totalQty = value; RaisePropertyChanged("totalQty"); }
       }
       private decimal m_payAmt;
       public decimal payAmt
       {
           get { return m_payAmt; }
           set { m_payAmt = value; RaisePropertyChanged("payAmt"); }
       }
       public Commands.DelegateCommand CloseCommand { get; set; }
       public Commands.DelegateCommand OKCommand { get; set; }
       /// <summary>
       /// Keeps the last parsed Tag even when the choice is rejected afterwards.
       /// </summary>
       public int paywayType = 1;
       public PaywayinfoModel paywayModel;
       MemberInfoModel Member;
       public SelectPaywayViewModel(Action closeAction,Action OkcloseAction, MemberInfoModel member, decimal amt,decimal qty)
       {
           CloseCommand = new Commands.DelegateCommand(closeCommand);
           OKCommand = new Commands.DelegateCommand(okCommand);
           _closeAction = closeAction;
           _OkcloseAction = OkcloseAction;
           Member = member;
           payAmt = amt;
           totalQty = qty;
       }

       private void okCommand(object obj)
       {
           if (obj == null)
           {
               return;
           }
           // The check runs before the button is read, so no choice can be made offline.
           if (!Program.systemParam.IsOnline)
           {
               CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
               return;
           }
           var sender = (System.Windows.Controls.Button)obj;
           if (sender != null)
           {
               // Tags 1 and 2 both look up code "03", and tag 3 looks up "02". Any other tag
               // leaves paywayModel as it was from an earlier click.
               paywayType = int.Parse(sender.Tag.ToString());
               switch (paywayType)
               {
                   case 1://现金
                       paywayModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("03");
                       break;
                   case 2://扫码支付
                       paywayModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("03");
                       break;
                   case 3://会员预存款支付
                       paywayModel = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("02");
                       // Without a member, the balance check is skipped.
                       if (Member != null)
                       {
                           if (Member.nowmoney < payAmt)
                           {
                               CMessageBox.Show("会员余额不足,请使用扫码支付", 0);
                               return;
                           }
                       }
                       break;
               }
             if (paywayModel == null)
               {
                   CMessageBox.Show("后台支付方式无效", 0);
                   return;
               }
               
               // Reached only when a payway record was found and no check failed.
               BaseOkClose();
           }
       }

       

       
       private void closeCommand(object obj)
       {
           BaseClose();
       }




    }
}
