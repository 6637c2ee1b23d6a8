/*
 * Collects a set of members plus one recharge amount, gift amount, gift points, remark, payment
 * way and salesman, then posts a single batch recharge for all of them. Members enter the shared
 * MemberList from the MemberBatchSelect dialog or by typing or card-reading a code in
 * searchCommand, and both paths skip a vipid already in the list. MemberTotalCount is recomputed
 * after each change. The keyOk button runs batchAddMoney, which validates the inputs, asks for
 * confirmation, takes any external payment in FinalyPay and then calls MemberBatchAddMoney with
 * the BillNo fetched once in the constructor. The window closes through BaseOkClose only when
 * batchAddMoney returns a value above zero.
 */
using Models.Commands;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.SetModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 会员批量充值页面
    /// </summary>
    public class MemberBatchRechargeViewModel : BaseViewModel
    {
        /// <summary>
        /// Row currently selected in the bound member list; memberDeleteCommand removes this object
        /// from MemberList and then sets it back to null.
        /// </summary>
        public MemberInfoModel m_CurrentMember;


        private bool m_ShowPayway;
        private PaywayinfoModel m_Payway;
        private decimal m_PayAmt;
        private decimal m_SendAmt;
        private decimal m_SendPoint;
        private string m_Remark;
        private bool m_SendEnabled;
        private int m_MemberTotalCount;
        private string m_InputCode;

        /// <summary>
        /// Starts as an empty model rather than null. batchAddMoney may swap it for a deep clone of
        /// the entry in orgSalesManList with the same userid.
        /// </summary>
        private sys_user_Model m_SalesMan = new sys_user_Model();
        private System.Collections.ObjectModel.ObservableCollection<object> m_SalesManList = new System.Collections.ObjectModel.ObservableCollection<object>();
        /// <summary>
        /// Typed salesman list kept next to the object-typed SalesManList that the view binds to;
        /// batchAddMoney looks the chosen userid up here.
        /// </summary>
        private List<sys_user_Model> orgSalesManList = new List<sys_user_Model>();
        /// <summary>
        /// Passed to MemberBatchAddMoney. In this class it is only ever reset to empty, by
        /// tagTextChangedCommand when PayAmt is zero or below.
        /// </summary>
        private string scopeid = "";



        /// <summary>
        /// 当前会员实体
        /// </summary>
        public MemberInfoModel CurrentMember
        {
            get { return m_CurrentMember; }
            set
            {
                m_CurrentMember = value;
                RaisePropertyChanged("CurrentMember");
            }
        }

        /// <summary>
        ///会员批量充值-会员列表
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<MemberInfoModel> m_MemberList = new System.Collections.ObjectModel.ObservableCollection<MemberInfoModel>();

        /// <summary>
        ///会员批量充值-会员列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MemberInfoModel> MemberList
        {
            get { return m_MemberList; }
            set
            {
                m_MemberList = value;
                RaisePropertyChanged("MemberList");
            }
        }

        /// <summary>
        /// 是否显示支付方式
        /// </summary>
        public bool ShowPayway
        {
            get { return m_ShowPayway; }
            set
            {
                m_ShowPayway = value;
                RaisePropertyChanged("ShowPayway");
            }
        }

        /// <summary>
        /// 当前支付方式实体
        /// </summary>
        public PaywayinfoModel Payway
        {
            get { return m_Payway; }
            set
            {
                m_Payway = value;
                RaisePropertyChanged("Payway");
            }
        }

        /// <summary>
        /// 支付金额
        /// </summary>
        public decimal PayAmt
        {
            get { return m_PayAmt; }
            set
            {
                m_PayAmt = value;
                RaisePropertyChanged("PayAmt");
            }
        }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal SendAmt
        {
            get { return m_SendAmt; }
            set
            {
                m_SendAmt = value;
                RaisePropertyChanged("SendAmt");
            }
        }

        public decimal SendPoint
        {
            get { return m_SendPoint; }
            set
            {
                m_SendPoint = value;
                RaisePropertyChanged("SendPoint");
            }
        }



        public string Remark
        {
            get { return m_Remark; }
            set
            {
                m_Remark = value;
                RaisePropertyChanged("Remark");
            }
        }

        /// <summary>
        /// 业务员
        /// </summary>
        public sys_user_Model SalesMan
        {
            get { return m_SalesMan; }
            set
            {
                m_SalesMan = value;
                RaisePropertyChanged("SalesMan");
            }
        }

        /// <summary>
        /// 业务员列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> SalesManList
        {
            get { return m_SalesManList; }
            set
            {
                m_SalesManList = value;
                RaisePropertyChanged("SalesManList");
            }
        }

        /// <summary>
        /// 是否启用赠送
        /// </summary>
        public bool SendEnabled
        {
            get { return m_SendEnabled; }
            set
            {
                m_SendEnabled = value;
                RaisePropertyChanged("SendEnabled");
            }
        }

        /// <summary>
        /// 会员总数
        /// </summary>
        public int MemberTotalCount
        {
            get { return m_MemberTotalCount; }
            set
            {
                m_MemberTotalCount = value;
                RaisePropertyChanged("MemberTotalCount");
            }
        }

        /// <summary>
        /// 输入的会员卡号
        /// </summary>
        public string InputCode
        {
            get { return m_InputCode; }
            set
            {
                m_InputCode = value;
                RaisePropertyChanged("InputCode");
            }
        }

        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand BtCloseCommand { get; set; }
        /// <summary>
        /// 显示支付方式
        /// </summary>
        public DelegateCommand ChoosePayWayCommand { get; set; }

        /// <summary>
        /// 支付方式
        /// </summary>
        public DelegateCommand PayWayClickCommand { get; set; }

        /// <summary>
        /// 金额改变重置赠送金额为0
        /// </summary>
        public DelegateCommand TagTextChangedCommand { get; set; }

        /// <summary>
        /// 会员选择
        /// </summary>
        public DelegateCommand MemberSelectCommand { get; set; }
        /// <summary>
        /// 导入会员
        /// </summary>
        public DelegateCommand MemberImportCommand { get; set; }
        /// <summary>
        /// 会员清空
        /// </summary>
        public DelegateCommand MemberResetCommand { get; set; }
        /// <summary>
        /// 会员删除
        /// </summary>
        public DelegateCommand MemberDeleteCommand { get; set; }
        /// <summary>
        /// 输入查询
        /// </summary>
        public DelegateCommand SearchCommand { get; set; }
        /// <summary>
        /// Fetched once in the constructor. The payment in FinalyPay, the batch post and any
        /// reversal all use this number, and every confirm attempt from this instance reuses it.
        /// </summary>
        public string BillNo = "";


        /// <summary>
        /// 会员批量充值构造
        /// </summary>
        /// <param name="closeAction">Dispatcher 委托（普通方法）</param>
        /// <param name="OkcloseAction">Dispatcher 委托（普通方法）</param>
        public MemberBatchRechargeViewModel(Action closeAction, Action OkcloseAction)
        {
            //命令事件
            CloseCommand = new DelegateCommand(Closecommand);//关闭
            BtCloseCommand = new DelegateCommand(BtClosecommand);//关闭
            ChoosePayWayCommand = new DelegateCommand(choosePayWayCommand);
            PayWayClickCommand = new DelegateCommand(payWayClickCommand);
            TagTextChangedCommand = new DelegateCommand(tagTextChangedCommand);
            MemberSelectCommand = new DelegateCommand(memberSelectCommand);//选择会员
            MemberImportCommand = new DelegateCommand(memberImportCommand);//导入会员
            MemberResetCommand = new DelegateCommand(memberResetCommand);//清空
            MemberDeleteCommand = new DelegateCommand(memberDeleteCommand);//删除
            SearchCommand = new DelegateCommand(searchCommand);//搜索

            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;

            #region 默认值

            //默认支付方式是现金
            Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");

            //VIP充值支付方式列表
            List<PaywayinfoModel> lis = payBusiness.GetVipAddPayWayList();
            // The default falls back to the first entry of the recharge payment list when the
            // default is null or its payid is not in that list. For example, if no entry of lis
            // has the default's payid, Payway becomes lis[0]. When lis is null or empty the
            // default is kept, even if it is null.
            if (lis != null && lis.Count > 0 && (Payway == null || lis.FirstOrDefault(c => c.payid == Payway.payid) == null))
            {
                Payway = lis[0];
            }             

            #endregion

            //业务员列表
            orgSalesManList = sysUserBusiness.GetSalesManList(true).ToList();
            // SalesManList is built from orgSalesManList. batchAddMoney later matches the bound
            // selection back to orgSalesManList by userid.
            SalesManList = orgSalesManList.ToObservableCollection<object>();

            BillNo = this.memberBusiness.GetMemberBillNo();
    }


        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // The command parameter has to be the Button itself. Any other object, or a button
            // named neither keyClose nor keyOk, does nothing.
            var btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    // batchAddMoney returns -1 on a failed check, a declined confirmation, a
                    // failed payment or a failed business call. In each of those cases the window
                    // stays open so the user can correct the input.
                    if (this.batchAddMoney() > 0)
                    {
                        BaseOkClose();
                    }
                }
            }
        }

        /// <summary>
        /// 选择支付方式
        /// </summary>
        /// <param name="obj"></param>
        private void choosePayWayCommand(object obj)
        {
            // Toggles the payment panel; payWayClickCommand hides it again after a valid choice.
            ShowPayway = !ShowPayway;
        }


        /// <summary>
        /// 支付方式
        /// </summary>
        /// <param name="obj"></param>
        private void payWayClickCommand(object obj)
        {
           PaywayinfoModel model = null;
            // This is a direct cast, so a parameter of another type throws InvalidCastException.
            // Only null reaches the null check.
            TelriVo.CommControls.SelectPaywayControl view = (TelriVo.CommControls.SelectPaywayControl)obj;
            if (view != null)
                model = view.GetSelectPayWay();

            //不允许选择会员卡
            if (model != null && model.code == Constants.PAY_MEMBERCARD)
            {
                CMessageBox.Show(Constants.UseMemberCardWarning);
                return;
            }

            this.ShowPayway = false;

            // An empty selection closes the panel but leaves the earlier Payway in place.
            if (model == null)
                return;
            Payway = model;
        }

        /// <summary>
        /// 充钱
        /// </summary>
        private int batchAddMoney()
        {

            // The checks run in a fixed order, and the first one that fails shows its message and
            // returns -1. A zero amount is always rejected. A negative amount goes on only if
            // CheckPermission grants 会员充值退货; otherwise the method returns -1 without a message of
            // its own.
            if (this.PayAmt == 0)
            {
                CMessageBox.Show(Constants.InputAddMoneyFirst);
                return -1;
            }

            if (PayAmt < 0)
            {
                //验证权限--会员充值退货--------------Start------------------------
                PermissionResult cpr = CommViewModel.CheckPermission(EnumPermission.会员充值退货);

                if (!cpr.permission)
                    return -1;
                //验证权限--会员充值退货--------------End------------------------
            }

            // PayAmt and SendAmt are each compared with MaxPriceNumber separately, and a value
            // equal to the limit passes.
            if (this.PayAmt > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("充值金额不能超过" + Constants.MaxPriceNumber);
                return -1;
            }

            if (this.SendAmt > Constants.MaxPriceNumber)
            {
                CMessageBox.Show("赠送金额不能超过" + Constants.MaxPriceNumber);
                return -1;
            }


            // A null or whitespace-only remark skips the length check. Otherwise 51 characters or
            // more are rejected, and exactly 50 is allowed.
            if (!string.IsNullOrWhiteSpace(Remark) && Remark.Length > 50)
            {
                CMessageBox.Show("备注长度不能超过50位");
                return -1;
            }

            // A Payway whose id is 0 is treated the same as no Payway at all.
            if (Payway == null || Payway.id == 0)
            {
                CMessageBox.Show(Constants.SelectPaywayFirst);
                return -1;
            }

            if (MemberList.Count <= 0)
            {
                CMessageBox.Show(Constants.MemberSelectFirst);
                return -1;
            }

            // Confirmation comes after every validation and before any money moves, so answering
            // No charges nothing.
            if (CMessageBox.Show("是否批量充值", "", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return -1;
            }   


            #region 微信支付 会员支付

            // The external payment is taken before the batch is posted. If it fails,
            // MemberBatchAddMoney is never called.
            if (FinalyPay() < 0)
                return -1;


            #endregion

            // Replaces the bound salesman with a deep clone of the orgSalesManList entry that has
            // the same userid. If no entry matches, or the userid is blank, the bound object is
            // sent as it is. Setting SalesMan also raises PropertyChanged.
            if (orgSalesManList != null && SalesMan != null && !string.IsNullOrWhiteSpace(SalesMan.userid))
            {
                var saleman = orgSalesManList.FirstOrDefault(c => c.userid == SalesMan.userid);

                if (saleman != null)
                    SalesMan = saleman.DeepClone();
            }

            SeviceLayer.Log4NetService.NotesToFile("会员批量充值，准备进入业务MemberBatchAddMoney ");
            // ToList passes a snapshot of MemberList. The shared amounts, BillNo, SendPoint and
            // scopeid go to the business layer in this one call for the whole list.
            BusunessResult rsult = this.memberBusiness.MemberBatchAddMoney(this.MemberList.ToList(), this.Payway, this.SalesMan, this.PayAmt, this.SendAmt, this.Remark, this.BillNo, 1, this.SendPoint, this.scopeid);

            if (!rsult.Success)
            {
                // A member-card payment taken above is reversed with the arguments CommMemberPay
                // sent, so a retry does not charge the card twice. A card or app payment (03/04)
                // stays charged: CommWechatPay returns no trade number to refund it with.
                if (Payway.code == "02")
                {
                    MemberInfoModel payer = CommViewModel.GetLastMemberPayInfo();
                    new MemberBusiness().MemberUnPay(payer.vipid, payer.vipno, Payway.payid, Payway.name, PayAmt, payer.nowmoney, BillNo, 1);
                }
                // The business message is shown after any reversal, and the -1 result keeps the
                // window open for another attempt with the same BillNo.
                CMessageBox.Show(rsult.Message);
                return -1;
            }

            //打开钱箱
            PrnModelBusiness.OpenDrawerCmdByPayway(this.Payway);
            CMessageBox.ShowOK(Constants.OperSuccessfully, "批量充值");

            return 1;
        }


        /// <summary>
        /// 最终支付（微信支付、会员支付）
        /// </summary>
        private int FinalyPay()
        {
            // Payway is non-null here because batchAddMoney checked it. Codes 03 and 04 go through
            // CommWechatPay, and 02 goes through CommMemberPay. In both cases PayAmt is charged
            // once for the whole batch under BillNo. Any other code needs no step here and returns
            // 1.
            switch (Payway.code)
            {
                case "03":
                case "04":
                    if (!CommViewModel.CommWechatPay(Payway, PayAmt, BillNo)) return -1;
                    break;

                case "02":
                    if (!CommViewModel.CommMemberPay(Payway, PayAmt, BillNo)) return -1;
                    break;
            }
            return 1;
        }

        /// <summary>
        /// 金额改变
        /// </summary>
        /// <param name="obj"></param>
        private void tagTextChangedCommand(object obj)
        {
            // Gift values are cleared only when the amount is zero or below. For example, entering
            // -100 resets SendAmt, SendPoint and scopeid, while entering 100 leaves them as they
            // are.
            if (PayAmt <= 0)
            {
                SendAmt = 0;
                SendPoint = 0;
                scopeid = "";
            }
        }

        /// <summary>
        /// 选择会员
        /// </summary>
        /// <param name="obj"></param>
        private void memberSelectCommand(object obj)
        {          
            // The dialog is modal. Only a result of false returns early; a null result still goes
            // on to read the selection.
            MemberBatchSelect vip = new MemberBatchSelect();
            if (vip.ShowDialog() == false)
                return;

            // Relies on the dialog's DataContext being a MemberBatchSelectViewModel. Its
            // MemberList holds the last search result together with the IsSelected flags set in
            // the dialog.
            MemberBatchSelectViewModel vm = (MemberBatchSelectViewModel)vip.DataContext;

            // Only members flagged in the dialog's current MemberList are taken. Rows on every
            // page count, not just the visible one.
            var LisMemberList = vm.MemberList.FindAll(c => c.IsSelected).ToList();

            if (LisMemberList != null)
            {
                foreach(var model in LisMemberList)
                {
                    //添加
                    if (MemberList.Where(c => c.vipid == model.vipid).Count() <= 0)
                    {
                        MemberList.Add(model.DeepClone());
                    }
                }    
                
            }

            MemberTotalCount = MemberList.Count();
        }

        /// <summary>
        /// 导入会员
        /// </summary>
        /// <param name="obj"></param>
        private void memberImportCommand(object obj)
        {
            // Import works only when online. The import dialog's result is not read here, so this
            // method adds nothing to MemberList itself.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            MemberBatchRechargeImport vip = new MemberBatchRechargeImport();

            vip.ShowDialog();
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="obj"></param>
        private void memberResetCommand(object obj)
        {
            // An empty list returns without asking for confirmation.
            if (MemberList.Count <= 0)
                return;

            if (CMessageBox.Show("是否清空会员", "", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
            {
                return;
            }

            MemberList.Clear();
            MemberTotalCount = 0;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="obj"></param>
        private void memberDeleteCommand(object obj)
        {
            // With no current row nothing is removed, but the count is still refreshed.
            if (CurrentMember != null)
            {
                MemberList.Remove(CurrentMember);
                CurrentMember = null;
            }

            MemberTotalCount = MemberList.Count();
        }

        private void searchCommand(object obj)
        {
            string code = InputCode;

            // When a card reader port is configured (anything other than NONE, case-insensitive),
            // an empty code or a 10-character code is replaced by the result of ICCard.ReadCard.
            // For example, typing a 10-character number triggers a card read, while a 6-character
            // code is searched as typed.
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE" && (string.IsNullOrWhiteSpace(code) || code.Length == 10))
            {
                    code = ICCard.ReadCard();

                    InputCode = code;
            }

            if (string.IsNullOrWhiteSpace(code))
            {
                CMessageBox.Show(Constants.InputMemberCardFrist);
                return;
            }

            // A Member that is null or has id 0 counts as not found. No message is shown and the
            // input is simply cleared.
            MemberSearchViewModel vm = new MemberSearchViewModel();
            vm.GetMember(code, false, true);

            if (vm.Member != null && vm.Member.id != 0)
            {
                // Only cardstatus 1 is accepted. The early return skips the final clear, so the
                // typed code stays in InputCode after the warning.
                if (vm.Member.cardstatus != 1)
                {
                    CMessageBox.Show(Constants.MemberStatusInvalid);
                    return;
                }

                // Unlike the dialog path, the found object is added directly rather than cloned; a
                // vipid already in the list is still skipped.
                if (MemberList.Where(c => c.vipid == vm.Member.vipid).Count() <= 0)
                {
                    MemberList.Add(vm.Member);
                }

                MemberTotalCount = MemberList.Count();

            }            

            InputCode = "";
        }
    }
}
