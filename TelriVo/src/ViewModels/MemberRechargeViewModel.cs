/*
 * Runs the stored-value recharge dialog for one member. The constructor loads the default pay way,
 * the salesman list, a bill number and the saved print settings. Each amount change goes through
 * tagTextChangedCommand, which clears the bonus fields and, unless CheckReChageSendFunc refuses,
 * runs QueryAdd on a pool thread; the callback fills SendAmt, SendPoint and scopeid only if its
 * version is still current. Confirming calls addMoney. It waits on queryDone so the bonus for the
 * last amount is in place, then validates and collects payment through FinalyPay. It then posts
 * the recharge for the VIP or OneCardVIP read type, prints, opens the drawer and saves the print
 * settings.
 */
namespace TelriVo.ViewModels
{
    using TelriVo.CommControls;
    using TelriVo.CommControls.CMessageBox;
    using Models.Commands;
    using ComBusinessLayer.BaseBusiness;
    using static ComBusinessLayer.BaseBusiness.DBBusiness;
    using Models;
    using Models.DBModels;
    using Models.PrintModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Remoting.Messaging;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using SeviceLayer;

    public class MemberRechargeViewModel : BaseViewModel
    {
        private MemberInfoModel m_Member;
        private string m_WinTitile = "储卡充值";
        private bool m_ShowPayway;
        private PaywayinfoModel m_Payway;
        private decimal m_PayAmt;
        private string m_PayAmtText="";
        private decimal m_SendAmt;
        private decimal m_SendPoint;
        private string m_Remark;
        private sys_user_Model m_SalesMan = new sys_user_Model();
        private bool m_PrintFlag;
        private ObservableCollection<object> m_SalesManList = new ObservableCollection<object>();
        private bool m_SendEnabled;    //赠送文本框可编辑
        private int m_MemberTotalCount;
        /// <summary>
        /// Starts at one, but the second constructor overwrites it from the stored
        /// MemberRechargePrintTimes parameter.
        /// </summary>
        private int m_PrintTimes=1;
        /// <summary>
        /// 防止重复提交
        /// </summary>
        private bool isPaying = false;


        /// <summary>
        /// Chooses between MemberAddMoney and OneCardMemberAddMoney in addMoney. Only the
        /// three-argument constructor changes it, so the one-argument constructor keeps VIP.
        /// </summary>
        private EnumMemberReadType enumMemberType = EnumMemberReadType.VIP;

        /// <summary>
        /// 操作单号
        /// </summary>
        public string BillNo;

        /// <summary>
        /// The amount the bonus was last looked up for. It is set after a successful lookup and
        /// reset when the bonus is cleared, so a repeated change to the same amount does not
        /// trigger another lookup.
        /// </summary>
        private decimal lastPayAmt;

        /// <summary>
        /// Guards the bonus fields. Only a lookup whose version is still current is applied, and
        /// the event is set when no lookup for the current amount is outstanding.
        /// </summary>
        private readonly object queryLock = new object();
        /// <summary>
        /// Raised on every new bonus lookup and handed to BeginInvoke as the async state, so a
        /// callback can tell whether a newer amount has replaced its own.
        /// </summary>
        private int queryVersion;
        /// <summary>
        /// Created signalled, so addMoney does not block when no bonus lookup has ever been
        /// started.
        /// </summary>
        private readonly ManualResetEvent queryDone = new ManualResetEvent(true);

        /// <summary>
        /// Kept after loading so addMoney can write the checkbox state back into the same parameter
        /// record.
        /// </summary>
        private t_bi_parameter_Model PrintFlagParam;

        private t_bi_parameter_Model PrintTimesParam;

        /// <summary>
        /// Source for SalesManList and for the userid lookup in addMoney that replaces the bound
        /// SalesMan with a deep clone of the matching entry.
        /// </summary>
        private List<sys_user_Model> orgSalesManList = new List<sys_user_Model>();
        /// <summary>
        /// 会员授权域id
        /// </summary>
        private string scopeid = "";



        public string WinTitile
        {
            get
            {
                return m_WinTitile;
            }
            set
            {
                m_WinTitile = value;
                this.RaisePropertyChanged("WinTitile");
            }
        }
        /// <summary>
        /// 会员
        /// </summary>
        public MemberInfoModel Member
        {
            get
            {
                return m_Member;
            }
            set
            {
                m_Member = value;
                this.RaisePropertyChanged("Member");
            }
        }

        /// <summary>
        /// 显示支付方式
        /// </summary>
        public bool ShowPayway
        {
            set
            {
                m_ShowPayway = value;
                this.RaisePropertyChanged("ShowPayway");
            }
            get
            {
                return m_ShowPayway;
            }
        }

        /// <summary>
        /// 支付方式
        /// </summary>
        public PaywayinfoModel Payway
        {
            get
            {
                return m_Payway;
            }
            set
            {
                m_Payway = value;
                this.RaisePropertyChanged("Payway");
            }
        }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal PayAmt
        {
            set
            {
                m_PayAmt = value;
                this.RaisePropertyChanged("PayAmt");
            }
            get
            {
                return m_PayAmt;
            }
        }

        /// <summary>
        /// The setter parses straight into m_PayAmt without raising a PayAmt change. Blank text
        /// gives 0, and so does unparsable text, because TryParse writes 0 on failure: "12.5" gives
        /// 12.5, "abc" gives 0.
        /// </summary>
        public string PayAmtText
        {
            get
            {
                return m_PayAmtText;
            }
            set
            {
                m_PayAmtText = value;
                this.RaisePropertyChanged("PayAmtText");

                m_PayAmt = 0;
                if (!string.IsNullOrWhiteSpace(m_PayAmtText))
                {
                    decimal.TryParse(m_PayAmtText, out m_PayAmt);
                }

            }
        }

        /// <summary>
        /// 赠送金额
        /// </summary>
        public decimal SendAmt
        {
            set
            {
                m_SendAmt = value;
                this.RaisePropertyChanged("SendAmt");
            }
            get
            {
                return m_SendAmt;
            }
        }

        public decimal SendPoint
        {
            set
            {
                m_SendPoint = value;
                this.RaisePropertyChanged("SendPoint");
            }
            get
            {
                return m_SendPoint;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return m_Remark;
            }
            set
            {
                m_Remark = value;
                this.RaisePropertyChanged("Remark");
            }
        }

        /// <summary>
        /// 营销员
        /// </summary>
        public sys_user_Model SalesMan
        {
            get
            {
                return m_SalesMan;
            }
            set
            {
                m_SalesMan = value;
                this.RaisePropertyChanged("SalesMan");
            }
        }

        public bool PrintFlag
        {
            set
            {
                m_PrintFlag = value;
                this.RaisePropertyChanged("PrintFlag");
            }
            get
            {
                return m_PrintFlag;
            }
        }

        /// <summary>
        /// 营销员列表
        /// </summary>
        public ObservableCollection<object> SalesManList
        {
            get
            {
                return m_SalesManList;
            }
            set
            {
                m_SalesManList = value;
                this.RaisePropertyChanged("SalesManList");
            }
        }

        public bool SendEnabled
        {
            set
            {
                m_SendEnabled = value;
                this.RaisePropertyChanged("SendEnabled");
            }
            get
            {
                return m_SendEnabled;
            }
        }

        /// <summary>
        /// 会员数量
        /// </summary>
        public int MemberTotalCount
        {
            set
            {
                m_MemberTotalCount = value;
                this.RaisePropertyChanged("MemberTotalCount");
            }
            get
            {
                return m_MemberTotalCount;
            }
        }

        /// <summary>
        /// 打印次数
        /// </summary>
        public int PrintTimes
        {
            set
            {
                m_PrintTimes = value;
                this.RaisePropertyChanged("PrintTimes");
            }
            get
            {
                return m_PrintTimes;
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        public DelegateCommand ChoosePayWayCommand { get; set; }
        public DelegateCommand PayWayClickCommand { get; set; }
        public DelegateCommand TagTextChangedCommand { get; set; }

        /// <summary>
        /// Bound to comboxUserLostFocuscommand, whose body is empty.
        /// </summary>
        public DelegateCommand comboxUserLostFocusCommand { get; set; }//user选择关闭事件

        /// <summary>
        /// Sets up only the commands and an empty member. TagTextChangedCommand, Payway, BillNo and
        /// both print parameters stay unset with this constructor.
        /// </summary>
        public MemberRechargeViewModel(Action closeAction)
        {
            CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            BtCloseCommand = new DelegateCommand(new Action<object>(this.BtClosecommand));
            ChoosePayWayCommand = new DelegateCommand(new Action<object>(this.choosePayWayCommand));
            PayWayClickCommand = new DelegateCommand(new Action<object>(this.payWayClickCommand));
            comboxUserLostFocusCommand = new DelegateCommand(new Action<object>(this.comboxUserLostFocuscommand));
            this._closeAction = closeAction;

            this.Member = new MemberInfoModel();

        }

        private void comboxUserLostFocuscommand(object obj)
        {
        }

        /// <summary>
        /// Full setup: commands, read type, default pay way, salesmen, bill number and the stored
        /// print settings.
        /// </summary>
        public MemberRechargeViewModel(Action closeAction, Action OkcloseAction, EnumMemberReadType enumType)
        {
            CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            BtCloseCommand = new DelegateCommand(new Action<object>(this.BtClosecommand));
            ChoosePayWayCommand = new DelegateCommand(new Action<object>(this.choosePayWayCommand));
            PayWayClickCommand = new DelegateCommand(new Action<object>(this.payWayClickCommand));
            TagTextChangedCommand = new DelegateCommand(new Action<object>(this.tagTextChangedCommand));
            comboxUserLostFocusCommand = new DelegateCommand(new Action<object>(this.comboxUserLostFocuscommand));
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            this.Member = new MemberInfoModel();
            this.enumMemberType = enumType;

            if (this.enumMemberType == EnumMemberReadType.OneCardVIP)
            {
                WinTitile = "一卡通充值";
            }

            // The pay way with code "01" is the default, but it is kept only if its payid appears
            // in the recharge pay-way list. Otherwise the first list entry is used. With an empty
            // or null list, the "01" lookup stands as it is, even if null.
            Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");
            var list = payBusiness.GetVipAddPayWayList();
            if (list != null && list.Count > 0)
            {
                var dto = Payway == null ? null : list.FirstOrDefault(c => c.payid == Payway.payid);
                if (dto == null)
                {
                    Payway = list[0];
                }
            }

            orgSalesManList = sysUserBusiness.GetSalesManList(true).ToList();
            SalesManList = orgSalesManList.ToObservableCollection<object>();



            // Fetched once per dialog and reused by both FinalyPay and the recharge call, so a
            // retry after a failed confirm sends the same bill number.
            this.BillNo = memberBusiness.GetMemberBillNo();


            // Defaults to "0" when the parameter is absent. Printing starts enabled only when the
            // stored value is exactly "1".
            this.PrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberRechargePrintFlag, "0");
            this.PrintFlag = this.PrintFlagParam.value == "1";

            this.PrintTimesParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberRechargePrintTimes, "1");
            // Blank text falls back to 1. Any other text goes through int.Parse, which throws if
            // it is not a whole number.
            this.PrintTimes = string.IsNullOrWhiteSpace(this.PrintTimesParam.value) ? 1 : int.Parse(this.PrintTimesParam.value);
        }



        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            Log4NetService.NotesToFile("手动关闭充值界面");
            this.BaseClose();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // Only buttons named keyClose and keyOk act; any other sender, or one that is not a
            // Button, is ignored.
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    this.BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    // Ignores a repeat confirm while an earlier addMoney call is still running.
                    // The flag is cleared once addMoney returns, whether it succeeded or not.
                    if (isPaying)
                    {
                        return;
                    }
                    isPaying = true;

                    // A positive result means the recharge was posted, and only then does the
                    // dialog close through the OK path.
                    if (addMoney() > 0)
                    {
                        this.BaseOkClose();
                    }

                    isPaying = false;
                }
            }
        }

        private void choosePayWayCommand(object obj)
        {
            ShowPayway = !ShowPayway;
        }

        private void payWayClickCommand(object obj)
        {
            PaywayinfoModel model = null;
            // Direct cast: the command parameter must be a SelectPaywayControl or null, or this
            // throws.
            SelectPaywayControl kntrol = (SelectPaywayControl)obj;
            if (kntrol != null)
            {
                model = kntrol.GetSelectPayWay();
            }

            // The member-card pay way cannot pay for a recharge. This check returns before
            // ShowPayway is cleared, so the picker stays open after the warning.
            if (model != null && model.code == Constants.PAY_MEMBERCARD)
            {
                CMessageBox.Show(Constants.UseMemberCardWarning);
                return;
            }

            // Any other outcome closes the picker, even when nothing was selected and Payway stays
            // unchanged.
            ShowPayway = false;
            if (model == null)
            {
                return;
            }
            this.Payway = model;
        }

        /// <summary>
        /// 会员充值
        /// </summary>
        /// <returns></returns>
        private int addMoney()
        {
            // Blocks the UI thread until the newest bonus lookup has finished or been cancelled,
            // so SendAmt, SendPoint and scopeid match the amount being posted.
            queryDone.WaitOne();
            // A negative amount takes money off the card, which first needs the EnumPermission.退卡
            // permission.
            if (this.PayAmt < 0)
            {
                PermissionResult permission = CommViewModel.CheckPermission(EnumPermission.退卡, null, true);
                if (!permission.permission)
                {
                    return -1;
                }
            }

            //支付方式
            if (this.Payway == null || this.Payway.id == 0)
            {
                CMessageBox.Show(Constants.SelectPaywayFirst);
                return -1;
            }
            // Rejects a withdrawal larger than the balance. With nowmoney 30, PayAmt -50 gives -20
            // and is refused, while PayAmt -30 gives 0 and passes.
            if ((this.PayAmt + this.Member.nowmoney) < 0 && this.PayAmt < 0)
            {
                CMessageBox.Show(Constants.MemberRechargeLessZeroWarning);
                return -1;
            }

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

            if (!string.IsNullOrWhiteSpace(Remark) && Remark.Length > 50)
            {
                CMessageBox.Show("备注长度不能超过50位");
                return -1;
            }

            // Amounts above 9999 need an explicit Yes; any other answer aborts without changes.
            if (this.PayAmt > 9999)
            {
                if (CMessageBox.Show("本次充值[" + this.PayAmt.ToString() + "]元，是否继续？", "会员充值", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }

            // A failed downgrade check does not stop the recharge by itself: its message is shown
            // as a Yes/No question, and Yes carries on.
            var downgradeRet = memberBusiness.MemberAutoDowngrade(this.Member.vipid, this.Member.typeid, this.PayAmt);
            if (!downgradeRet.Success)
            {
                if (CMessageBox.Show(downgradeRet.Message, "会员充值", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return -1;
                }
            }

            // Payment is collected before MemberAddMoney or OneCardMemberAddMoney is called. A
            // cancelled or declined payment therefore returns before the recharge is posted.
            if (FinalyPay() < 0)
            {
                return -1;
            }

            // A salesman chosen in the combo box is swapped for a deep clone of the matching
            // orgSalesManList entry. When no userid is set, the SalesMan object is posted as it
            // is.
            if (!string.IsNullOrWhiteSpace(this.SalesMan.userid))//处理反向动态绑定
            {
                var salesPerson = orgSalesManList.FirstOrDefault(c => c.userid == SalesMan.userid);
                if (salesPerson != null)
                {
                    SalesMan = salesPerson.DeepClone();
                }
            }

            BusunessResult result = null;
            switch (enumMemberType)
            {
                case EnumMemberReadType.VIP:
                    result = memberBusiness.MemberAddMoney(Member, Payway, SalesMan, PayAmt, SendAmt, Remark, BillNo, SendPoint, scopeid);
                    if (!result.Success)
                    {
                        CMessageBox.Show(result.Message);
                        return -1;
                    }
                    break;
                case EnumMemberReadType.OneCardVIP:
                    result = memberBusiness.OneCardMemberAddMoney(Member, Payway, SalesMan, PayAmt, SendAmt, Remark, BillNo, SendPoint, scopeid);
                    if (!result.Success)
                    {
                        CMessageBox.Show(result.Message);
                        return -1;
                    }
                    break;
            }
            // The returned member carries the post-recharge state, and the ticket below prints
            // from it.
            this.Member = (MemberInfoModel)result.Data;

            //打印
            if (this.PrintFlag)
            {
                // Both the paid and the added amount are PayAmt; the bonus is reported separately
                // as VipOperSendMoney.
                PrnVipOperInfo vipOperInfo = new PrnVipOperInfo()
                {
                    VipOperPayType = Payway.name,
                    VipOperPayMoney = this.PayAmt,
                    VipOperAddMoney = this.PayAmt,
                    VipOperSendMoney = this.SendAmt,
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 1,
                    VipOperUser = Program.systemParam.SysUserModel.name,
                    VipAddMemo = this.Remark
                };
                PrnSendModel prnSend = new PrnSendModel() { JudgeOpenBoxCmd = Payway.opendrawer, PrnTicketNums = this.PrintTimes };

                // Sends the ticket PrintTimes times. A PrintTimes of 0 or less sends none,
                // although the flag is on.
                for (int i = 1; i <= this.PrintTimes; i++)
                {
                    PrnModelBusiness.PrnVipTickInfo(vipOperInfo, this.Member, prnSend);
                }

                Log4NetService.NotesToFile("已发送充值小票打印");
            }
            // Runs whether or not a ticket was printed; the pay way decides whether the drawer
            // opens.
            PrnModelBusiness.OpenDrawerCmdByPayway(Payway);

            // Saves the current checkbox state so the next recharge dialog starts with the same
            // choice.
            this.PrintFlagParam.value = PrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(this.PrintFlagParam);

            // A count of 0 or less is stored as "1", so the next dialog never loads a zero count.
            this.PrintTimesParam.value = this.PrintTimes <= 0 ? "1" : this.PrintTimes.ToString();
            DBBusiness.ParamBusiness.UpdateParameter(this.PrintTimesParam);

            CMessageBox.ShowOK(Constants.OperSuccessfully, "会员充值");
            Log4NetService.NotesToFile("充值成功");

            return 1;
        }

        /// <summary>
        /// Returns -1 when payment collection fails and 1 otherwise. Codes "03" and "04" go to
        /// CommWechatPay and code "02" goes to CommMemberPay, each with PayAmt and BillNo. Any
        /// other code needs no extra step and counts as paid.
        /// </summary>
        private int FinalyPay()
        {
            switch (Payway.code)
            {
                case "03":
                case "04":
                    if (!CommViewModel.CommWechatPay(Payway, this.PayAmt, BillNo))
                    {
                        return -1;
                    }
                    break;
                case "02":
                    if (!CommViewModel.CommMemberPay(Payway, this.PayAmt, BillNo))
                    {
                        return -1;
                    }
                    break;
            }
            return 1;
        }
        /// <summary>
        /// 发卡金额改变
        /// </summary>
        /// <param name="obj"></param>
        private void tagTextChangedCommand(object obj)
        {
            // Without a member type there is nothing to look the bonus up against.
            if (string.IsNullOrWhiteSpace(Member.typeid))
            {
                return;
            }

            // Skips a lookup when the amount has not changed since the last successful one.
            // Because clearing sets lastPayAmt to decimal.MinValue, a lookup that was cleared or
            // failed is always retried.
            if (this.PayAmt == this.lastPayAmt)
            {
                return;
            }

            // Raising the version makes any lookup still in flight discard its result. Setting the
            // event releases a waiting addMoney, and the bonus fields are zeroed so a stale bonus
            // is never posted.
            lock (queryLock)
            {
                queryVersion++;
                queryDone.Set();
                this.SendAmt = 0;
                this.SendPoint = 0;
                this.scopeid = "";
                this.lastPayAmt = decimal.MinValue;
            }

            // A negative result means no bonus applies. The fields stay zero and queryDone stays
            // signalled.
            var sendRet = this.memberBusiness.CheckReChageSendFunc(Member);
            if (sendRet < 0)
            {
                return;
            }

            QueryAddDelegate queryAddMethod = new QueryAddDelegate(QueryAdd);
            // Reset before BeginInvoke so addMoney waits for this lookup. The current version goes
            // along as the async state.
            queryDone.Reset();
            queryAddMethod.BeginInvoke(this.PayAmt, new AsyncCallback(queryAddHanderCallBack), queryVersion);
        }

        /// <summary>
        /// Lets QueryAdd run through BeginInvoke/EndInvoke on a pool thread.
        /// </summary>
        private delegate BusunessResult QueryAddDelegate(decimal payamt);

        /// <summary>
        /// Runs on a pool thread and reads Member.typeid at the moment it runs.
        /// </summary>
        private BusunessResult QueryAdd(decimal payamt)
        {
            return memberBusiness.QueryAdd(this.Member.typeid, payamt);
        }

        /// <summary>
        /// Runs on the pool thread when QueryAdd finishes. EndInvoke sits outside the lock and
        /// rethrows anything QueryAdd threw.
        /// </summary>
        private void queryAddHanderCallBack(IAsyncResult result)
        {
            if (result == null)
            {
                return;
            }
            QueryAddDelegate deleMethod = (QueryAddDelegate)((AsyncResult)result).AsyncDelegate;
            var ret = deleMethod.EndInvoke(result);
            lock (queryLock)
            {
                // A stale lookup returns without touching the event, because the newer lookup now
                // owns it.
                if ((int)result.AsyncState != queryVersion)
                {
                    return;
                }
                if (ret != null && ret.Success)
                {
                    // Element 0 becomes the bonus amount, element 1 the bonus points and element 2
                    // the scope id used when posting.
                    var objs = ret.ArrayData;
                    this.SendAmt = Convert.ToDecimal(objs[0]);
                    this.SendPoint = Convert.ToDecimal(objs[1]);
                    this.scopeid = objs[2].ToString();

                    lastPayAmt = this.PayAmt;
                }
                // Signalled even when the lookup fails, so addMoney goes on with a zero bonus
                // instead of waiting forever.
                queryDone.Set();
            }
        }
    }
}
