/*
 * Backs the member login dialog: the entered code is resolved to one member through the member
 * business layer, offering a selection window whenever several match, and is then checked for card
 * status and expiry. A successful lookup leaves the result in Member and closes through
 * BaseOkClose, so the opener reads Member from the dialog's DataContext. Failures return before
 * closing, most of them after showing a message.
 */
using Commands = Models.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;

namespace NordeTro.ViewModels
{
    /// <summary>
    /// 会员登入弹窗视图模型
    /// </summary>
    public class MemberLoginViewModel : BaseViewModel
    {
        #region 属性
        /// <summary>
        /// Set by GetMember; reset to null when the card status or expiry check fails.
        /// </summary>
        public Models.DBModels.MemberInfoModel Member;

        private string m_InputCode = "";
        public virtual string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        private bool m_KeyBoardEnable;
        public virtual bool KeyBoardEnable
        {
            get { return m_KeyBoardEnable; }
            set
            {
                m_KeyBoardEnable = value;
                RaisePropertyChanged("KeyBoardEnable");
            }
        }
        #endregion

        #region 命令

        /// <summary>
        /// 关闭
        /// </summary>
        public Commands.DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 提交查询会员
        /// </summary>
        public Commands.DelegateCommand OKCommand { get; set; }

        #endregion

        public MemberLoginViewModel(System.Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new Commands.DelegateCommand(this.closeCommand);
            OKCommand = new Commands.DelegateCommand(this.okCommand);

            // The keyboard is enabled only when SelfVipNotInputNo is exactly "0"; a blank or any
            // other value disables it.
            if (string.IsNullOrWhiteSpace(CommBusiness.SelfVipNotInputNo))
            {
                KeyBoardEnable = false;
            }
            else
            {
                KeyBoardEnable = CommBusiness.SelfVipNotInputNo == "0" ? true : false;
            }


            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
        }

        void okCommand(object obj)
        {
            MemberLogin();
        }

        /// <summary>
        /// 会员登录
        /// </summary>
        public void MemberLogin()
        {
            // An empty code is rejected before any lookup.
            if (string.IsNullOrWhiteSpace(InputCode))
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.MemberCardEmptyWarning, 0);
                return;
            }

            if (GetMember(InputCode) < 0) return;

            BaseOkClose();
        }

        /// <summary>
        /// 获取会员信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public int GetMember(string code)
        {
            bool IsCanGetMemberCard = false;
            // Anything from the first '&' on is dropped, so "12345&x" becomes "12345"; a code
            // starting with '&' is kept whole because IndexOf returns 0 there.
            if (code.IndexOf("&") > 0)
            {
                code = code.Substring(0, code.IndexOf("&"));
            }
            // When online, an exact code match first resolves the member id; several matches open
            // a selection window whose cancel aborts. A resolved id also lets GetMemberList fetch
            // the card. When offline, the raw code is passed on.
            if (ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.IsOnline)
            {
                List<MemberInfoModel> mList = memberBusiness.QueryVIPByCodeAccurately<MemberInfoModel>(code);
                if (mList != null && mList.Count() > 0)
                {
                    if (mList.Count() > 1)
                    {
                        NordeTro.UI.MemberSelect win = new NordeTro.UI.MemberSelect(mList);
                        if (win.ShowDialog() == false)
                        {
                            return -1;
                        }
                        if (win.CurrentDetail != null)
                        {
                            code = win.CurrentDetail.vipid;
                        }
                    }
                    else
                    {
                        code = mList[0].vipid;
                    }
                    IsCanGetMemberCard = true;
                }
            }
            BusunessResult _busunessResult = memberBusiness.GetMemberList(code, "1", "50", true,IsCanGetMemberCard);
            if (!_busunessResult.Success)
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(_busunessResult.Message, 0);
                return -1;
            }

            //会员信息 
            List<MemberInfoModel> memberInfoList = _busunessResult.Data as List<MemberInfoModel>;
            // An empty result list means no valid member; more than one result opens the selection
            // window again.
            if (memberInfoList.Count <= 0)
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.MemberInvalidWarning, 0);
                return -1;
            }

            if (memberInfoList.Count > 1)
            {
                NordeTro.UI.MemberSelect win = new NordeTro.UI.MemberSelect(memberInfoList);
                if (win.ShowDialog() == false)
                {
                    return -1;
                }
                if (win.CurrentDetail != null)
                {
                    Member = win.CurrentDetail;
                }
            }
            else
            {
                Member = memberInfoList[0];
            }

            // Only card status 1 is accepted; a member rejected here or by the expiry check is
            // cleared, so the caller does not receive it.
            if (Member != null && Member.cardstatus != 1)
            {
                NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.MemberStatusInvalid, 0);
                Member = null;
                return -1;
            }

            // Expiry is checked only when validflag is 1 and validdate is set and not the default
            // DateTime. It is compared with CommBusiness.GetDateTimeNow().
            if (Member != null && Member.validflag == 1)
            {
                if (Member.validdate != null && Member.validdate != new DateTime())
                {
                    DateTime _now = CommBusiness.GetDateTimeNow();
                    if (_now > Member.validdate)
                    {
                        NordeTro.CommControls.CMessageBox.CMessageBox.Show(Constants.MemberValidWarning, 0);
                        Member = null;
                        return -1;
                    }
                }
            }

            return 1;
        }

        void closeCommand(object obj)
        {
            BaseClose();
        }
    }
}
