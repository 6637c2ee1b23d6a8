/*
 * Reissues a member card. The user enters a new card number in NewVipNo, or reads one into newRFID
 * with ReadCardCommand. The keyOk button then runs Supple, which asks for confirmation, calls
 * memberBusiness.MemberReissue and replaces Member with the returned record. The dialog closes
 * through the OK action only when Supple returns 1. Every early exit returns -1.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    public class MemberSuppleViewModel:BaseViewModel
    {
        #region 成员

        private MemberInfoModel m_Member;
        /// <summary>
        /// 会员
        /// </summary>
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set { m_Member = value; RaisePropertyChanged("Member"); }
        }

        private string m_NewVipNo;
        /// <summary>
        /// 新卡号
        /// </summary>
        public string NewVipNo
        {
            get { return m_NewVipNo; }
            set { m_NewVipNo = value; RaisePropertyChanged("NewVipNo"); }
        }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand ReadCardCommand { get; set; }

        /// <summary>
        /// Card id from the last ReadCardcommand call. Either this or NewVipNo must be filled
        /// before Supple goes on.
        /// </summary>
        private string newRFID = "";

        #endregion


        #region 构造方法

        public MemberSuppleViewModel(Action closeAction)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            ReadCardCommand = new DelegateCommand(ReadCardcommand);
            this._closeAction = closeAction;
        }

        public MemberSuppleViewModel(Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(Closecommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            ReadCardCommand = new DelegateCommand(ReadCardcommand);
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
        }

        private void Closecommand(object obj)
        {
            BaseClose();
        }

        private void BtClosecommand(object obj)
        {
            // Both actions share one command and are told apart by the x:Name of the clicked
            // button. A null or non-Button argument does nothing.
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    // On a failed or declined reissue the dialog stays open so the user can retry.
                    if (Supple() > 0)
                    {
                        BaseOkClose();
                    }
                    
                }
            }  
        }

        private void ReadCardcommand(object obj)
        {
            newRFID = ICCard.ReadCard();
        }

        private int Supple() {

            if (string.IsNullOrWhiteSpace(NewVipNo) && string.IsNullOrWhiteSpace(newRFID))
            {
                CMessageBox.Show(Constants.InputNewCardNoFirst);
                return -1;
            }

            // Declining the confirmation aborts without calling the business layer.
            if (CMessageBox.Show(Constants.ConfirmMemberSupple, "会员补卡", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return -1;
            }

            BusunessResult result = memberBusiness.MemberReissue(Member, NewVipNo, newRFID);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message);
                return -1;
            }
            // The returned Data replaces the bound member, so the view shows the reissued card.
            Member = (MemberInfoModel)result.Data;
            CMessageBox.ShowOK(Constants.OperSuccessfully, "会员补卡");
            return 1;
        }

        #endregion
    }
}
