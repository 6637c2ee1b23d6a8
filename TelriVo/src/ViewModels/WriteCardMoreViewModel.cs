/*
 * Writes member IC cards one at a time, stepping through card numbers. OK requires online mode, a
 * card number and a member type, then reads the card's ID from the reader. If a member already has
 * the typed number, the ID is bound to that member; if not, a new member is created whose number
 * and name are both the typed number. Either branch goes ahead only when the card ID is not yet in
 * use. After a successful save the number goes up by one, keeping its width, ready for the next
 * card. The batch command opens a separate dialog seeded with the flag, the type and the starting
 * number.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 批量写卡ViewModel
    /// </summary>
    public class WriteCardMoreViewModel : BaseViewModel
    {
        private MemberInfoModel m_Member;
        /// <summary>
        /// 会员信息
        /// </summary>
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set { m_Member = value; RaisePropertyChanged("Member"); }
        }
        List<t_vip_type_Model> vipTypeList;
        ObservableCollection<object> m_VIPTypeList = new ObservableCollection<object>();
        /// <summary>
        /// 会员类型列表
        /// </summary>
        public ObservableCollection<object> VIPTypeList
        {
            get { return m_VIPTypeList; }
            set { m_VIPTypeList = value; RaisePropertyChanged("VIPTypeList"); }
        }

        string m_VipCardNo = "";
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string VipCardNo
        {
            get { return m_VipCardNo; }
            set { m_VipCardNo = value; RaisePropertyChanged("VipCardNo"); }
        }
   
        /// <summary>
        /// Width used to pad the next card number. It is reset to the current number's length on
        /// each successful save.
        /// </summary>
        int m_VipCardNoLen = 5;
        /// <summary>
        /// 会员卡号长度
        /// </summary>
        public int VipCardNoLen
        {
            get { return m_VipCardNoLen; }
            set { m_VipCardNoLen = value; RaisePropertyChanged("VipCardNoLen"); }
        }

        bool m_MakeVipInfoFlag  ;

        public bool MakeVipInfoFlag
        {
            get { return m_MakeVipInfoFlag; }
            set { m_MakeVipInfoFlag = value; RaisePropertyChanged("MakeVipInfoFlag"); }
        }

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 确定命令
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 显示批量发卡命令
        /// </summary>
        public DelegateCommand ShowBatchWriteCommand { get; set; }

        public WriteCardMoreViewModel(Action close, Action okclose, UI.WriteCardMore win)
        {
            CloseCommand = new DelegateCommand(this.Closecommand);
            OKCommand = new DelegateCommand(this.oKCommand);
            ShowBatchWriteCommand = new DelegateCommand(this.ShowBatchWriteCommandEvent);
            Member = new MemberInfoModel();
            // Member types are loaded once, when the dialog is built.
            vipTypeList = memberBusiness.QueryVIPTypeList<t_vip_type_Model>();
            VIPTypeList = BaseHelper.ToObservableCollection<object>(vipTypeList);
            this._closeAction = close;
            this._OkcloseAction = okclose;
            this.thisWin = win;
        }

        public void Disposed()
        {
            VIPTypeList.Clear();
        }
        
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        private UI.WriteCardMore thisWin;

        private void oKCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (string.IsNullOrWhiteSpace(VipCardNo))
            {
                CMessageBox.Show(Constants.MemberCardEmptyWarning, (int)CMessageBoxImage.None);
                return;
            }
            // A type id of "0" counts as no type chosen.
            if (Member.typeid == "0")
            {
                CMessageBox.Show("会员类型不能为空！", (int)CMessageBoxImage.None);
                return;
            }
            //读取IC卡CID
            string iCCardID = "";
            // An empty or whitespace result from the reader is treated as a failed read.
            iCCardID = ICCard.ReadCard();
            if (!string.IsNullOrWhiteSpace(iCCardID))
            {
                MemberSearchViewModel memberSearchViewModel = new MemberSearchViewModel();
                memberSearchViewModel.GetMemberNoTip(VipCardNo, false, true);
                // A member counts as existing only when the search returns a model with a nonzero
                // id.
                if (memberSearchViewModel.Member != null && memberSearchViewModel.Member.id != 0)  //老卡会员卡需修改为绑定IC卡的状态
                {
                    MemberInfoModel oldMember = memberSearchViewModel.Member;
                    BusunessResult br = memberBusiness.PubMemberExists(iCCardID, true);
                    // A result of 1 means the card ID already belongs to a member, and the card is
                    // rejected with HasWriteCard.
                    if (br.iRetValue != 1)//IC卡未被使用，更新
                    {
                        oldMember.rfcardid = iCCardID;
                        // The existing member is saved with only the card ID changed; a failed
                        // save keeps the current number so the user can retry.
                        BusunessResult brUpdate = memberBusiness.MemberEdit(oldMember);
                        if (brUpdate.Success == false)
                        {
                            CMessageBox.Show(brUpdate.Message);
                            return;
                        }
                        VipCardNoLen = VipCardNo.Length;
                        // "00099" becomes "00100". A number that cannot be parsed stays as it is.
                        long nextNo;
                        if (long.TryParse(VipCardNo, out nextNo))
                            VipCardNo = (nextNo + 1).ToString().SubStringByCharLeft(VipCardNoLen, "0");
                        CMessageBox.ShowOK(Constants.SaveSuccessfully);
                    }
                    else
                    {
                        CMessageBox.Show(Constants.HasWriteCard);
                    }
                }
                else//新卡新开IC卡用户
                {
                    BusunessResult br = memberBusiness.PubMemberExists(iCCardID, true);
                    if (br.iRetValue != 1)//IC卡未被使用，新增
                    {
                        // The chosen type is checked against the database only when a new member
                        // is created.
                        t_vip_type_Model typeInfo = memberBusiness.QueryVipType<t_vip_type_Model>(Member.typeid);
                        if (typeInfo == null)
                        {
                            CMessageBox.Show(Constants.MemberTypeInvalidWarning);
                            return;
                        }
                        Member.rfcardid = iCCardID;
                        // The typed number is used both as the card number and as the member's
                        // name.
                        Member.vipno = VipCardNo;//卡号
                        Member.vipname = VipCardNo;
                        VipCardNoLen = VipCardNo.Length;
                        // The status is set on a deep copy, so Member keeps its typed fields for
                        // the next card and only the saved record is marked with status 1.
                        MemberInfoModel tmpSave = Member.DeepClone();
                        tmpSave.cardstatus = 1;//临时赋值 写卡功能需处理为正常
                        // Each new member is saved with a freshly issued member bill number.
                        BusunessResult brSave = memberBusiness.MemberAdd(tmpSave, null, null, 0, 0, memberBusiness.GetMemberBillNo(),Member.jscardid);
                        if (!brSave.Success)
                        {
                            CMessageBox.Show(brSave.Message);
                            return;
                        }
                        // Same step as in the existing-member branch. For example, "00041" becomes
                        // "00042".
                        long nextNo;
                        if (long.TryParse(VipCardNo, out nextNo))
                            VipCardNo = (nextNo + 1).ToString().SubStringByCharLeft(VipCardNoLen, "0");
                        CMessageBox.ShowOK(Constants.SaveSuccessfully);
                    }
                    else
                    {
                        CMessageBox.Show(Constants.HasWriteCard);
                    }
                }
            }
            else //未能读取到ID号，提示退出并更换IC卡
            {
                CMessageBox.Show(Constants.ReadICCardError);
            }
        }

        /// <summary>
        /// Checks the same card number and type as OK, but not online mode or the card reader.
        /// </summary>
        private void ShowBatchWriteCommandEvent(object obj)
        {
            if (string.IsNullOrWhiteSpace(VipCardNo))
            {
                CMessageBox.Show("会员卡号不能为空！", (int)CMessageBoxImage.None);
                return;
            }
            if (Member.typeid == "0")
            {
                CMessageBox.Show("会员类型不能为空！", (int)CMessageBoxImage.None);
                return;
            }
            UI.BatchMakeCard batchWrite = new UI.BatchMakeCard(MakeVipInfoFlag, Member.typeid, VipCardNo);
            // The batch dialog is modal, and nothing is read back from it after it closes.
            batchWrite.ShowDialog();
        }
    }
}
