/*
 * Runs a dialog that issues a new member card. It loads choice lists, a default payment method, a
 * bill number and a print setting, then checks the entered member, takes any payment and saves the
 * member through the business layer. InitMember fills the form and, through InitCardAmt, sets the
 * card and paid amounts. The OK path runs Issue, which returns 1 on success and -1 after showing a
 * message on any failure. Issue takes the payment before it saves, so a failed save after a
 * member-card payment leads to a reversal. The write-card command only stores a read serial on
 * Member, and Issue later passes that Member to MemberAdd.
 */
using TelriVo.CommControls.CMessageBox;
using TelriVo.CommControls;
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Models.Commands;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 会员发行视图模型
    /// </summary>
    public class MemberIssueViewModel : BaseViewModel
    {
        /// <summary>
        /// 会员档案
        /// </summary>
        MemberInfoModel m_Member = new MemberInfoModel();

        /// <summary>
        /// 会员档案
        /// </summary>
        public MemberInfoModel Member
        {
            get { return m_Member; }
            // InitMember and a successful Issue both replace this whole object, and this
            // notification is what rebinds the form to the new instance.
            set { m_Member = value; RaisePropertyChanged("Member"); }
        }

        /// <summary>
        /// 付款方式
        /// </summary>
        PaywayinfoModel m_Payway;

        /// <summary>
        /// 付款方式
        /// </summary>
        public PaywayinfoModel Payway
        {
            get { return m_Payway; }
            // The two-argument constructor loads the method with code "01", and payWayClickCommand
            // replaces it. Issue and FinalyPay branch on its code and id.
            set { m_Payway = value; RaisePropertyChanged("Payway"); }
        }

        /// <summary>
        /// 写卡标记
        /// </summary>
        Visibility m_WriteCardVisibility = Visibility.Collapsed;

        /// <summary>
        /// 写卡标记
        /// </summary>
        public Visibility WriteCardVisibility
        {
            get { return m_WriteCardVisibility; }
            // Both constructors set this from the IC reader port setting. Any port other than
            // "NONE" shows the write-card control.
            set { m_WriteCardVisibility = value; RaisePropertyChanged("WriteCardVisibility"); }
        }

        /// <summary>
        /// 销售人员
        /// </summary>
        private sys_user_Model m_SalesMan = new sys_user_Model();

        /// <summary>
        /// 销售人员
        /// </summary>
        public sys_user_Model SalesMan
        {
            get { return m_SalesMan; }
            // Issue replaces this with a deep copy of the matching entry in orgSalesManList, so
            // the form only needs to set userid correctly.
            set { m_SalesMan = value; RaisePropertyChanged("SalesMan"); }
        }

        /// <summary>
        /// 付款金额
        /// </summary>
        decimal m_PayAmt;

        /// <summary>
        /// 付款金额
        /// </summary>
        public decimal PayAmt
        {
            get { return m_PayAmt; }
            // InitCardAmt sets this equal to CardAmt. When CardAmt is above zero, Issue requires
            // this to be at least CardAmt. Any value above zero also requires a payment method and
            // runs FinalyPay.
            set { m_PayAmt = value; RaisePropertyChanged("PayAmt"); }
        }

        /// <summary>
        /// 持卡金额
        /// </summary>
        decimal m_CardAmt;

        /// <summary>
        /// 持卡金额
        /// </summary>
        public decimal CardAmt
        {
            get { return m_CardAmt; }
            // Comes from the selected member type's salemoney. When it is zero, Issue skips the
            // minimum-payment check.
            set { m_CardAmt = value; RaisePropertyChanged("CardAmt"); }
        }

        /// <summary>
        /// 性别
        /// </summary>
        private ObservableCollection<object> m_SexList = new ObservableCollection<object>();

        /// <summary>
        /// 性别
        /// </summary>
        public ObservableCollection<object> SexList
        {
            get { return m_SexList; }
            set { m_SexList = value; RaisePropertyChanged("SexList"); }
        }

        /// <summary>
        /// 会员类别
        /// </summary>
        ObservableCollection<object> m_VIPTypeList = new ObservableCollection<object>();

        /// <summary>
        /// 会员类别
        /// </summary>
        public ObservableCollection<object> VIPTypeList
        {
            get { return m_VIPTypeList; }
            set { m_VIPTypeList = value; RaisePropertyChanged("VIPTypeList"); }
        }

        /// <summary>
        /// 打开付款方式
        /// </summary>
        bool m_ShowPayway = false;


        /// <summary>
        /// 打开付款方式
        /// </summary>
        public bool ShowPayway
        {
            get { return m_ShowPayway; }
            // choosePayWayCommand toggles this, and payWayClickCommand always clears it after a
            // pick.
            set { m_ShowPayway = value; RaisePropertyChanged("ShowPayway"); }
        }

        /// <summary>
        /// 打印凭单标记
        /// </summary>
        bool m_PrintFlag = false;

        /// <summary>
        /// 打印凭单标记
        /// </summary>
        public bool PrintFlag
        {
            get { return m_PrintFlag; }
            // Starts from the stored parameter and is written back after each successful issue, so
            // the last choice becomes the default next time.
            set { m_PrintFlag = value; RaisePropertyChanged("PrintFlag"); }
        }

        /// <summary>
        /// 销售人员列表
        /// </summary>
        private ObservableCollection<object> m_SalesManList = new ObservableCollection<object>();

        /// <summary>
        /// 销售人员列表
        /// </summary>
        public ObservableCollection<object> SalesManList
        {
            get { return m_SalesManList; }
            // Holds the same entries as orgSalesManList, as objects for binding. Issue looks up
            // salesmen in the typed list instead.
            set { m_SalesManList = value; RaisePropertyChanged("SalesManList"); }
        }

        /// <summary>
        /// 销售人员原始列表
        /// </summary>
        private List<sys_user_Model> orgSalesManList = new List<sys_user_Model>();

        /// <summary>
        /// 介绍人
        /// </summary>
        private MemberInfoModel m_Introducer = new MemberInfoModel();

        /// <summary>
        /// 介绍人
        /// </summary>
        public MemberInfoModel Introducer
        {
            get { return m_Introducer; }
            // When the entered introducer number is valid, Issue replaces this with the fetched
            // record, and that record's vipid is passed to MemberAdd.
            set { m_Introducer = value; RaisePropertyChanged("Introducer"); }
        }

        /// <summary>
        /// 生日类型类别
        /// </summary>
        private ObservableCollection<object> m_BirthTypeList = new ObservableCollection<object>();

        /// <summary>
        /// 生日类型类别
        /// </summary>
        public ObservableCollection<object> BirthTypeList
        {
            get { return m_BirthTypeList; }
            set { m_BirthTypeList = value; RaisePropertyChanged("BirthTypeList"); }
        }

        /// <summary>
        /// 会员类型列表
        /// </summary>
        List<t_vip_type_Model> DataVipTypeList;

        /// <summary>
        /// 单号
        /// </summary>
        public string BillNo;

        /// <summary>
        /// 是否打印凭单参数
        /// </summary>
        t_bi_parameter_Model PrintFlagParam;

        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 写卡命令
        /// </summary>
        public DelegateCommand WriteCardCommand { get; set; }

        /// <summary>
        /// 确定命令
        /// </summary>
        public DelegateCommand OKCommand { get; set; }

        /// <summary>
        /// 关闭
        /// </summary>
        public DelegateCommand BtCloseCommand { get; set; }

        /// <summary>
        ///  会员类型选择改变命令
        /// </summary>
        public DelegateCommand SelectionChangedCommand { get; set; }

        /// <summary>
        /// 打开付款方式命令
        /// </summary>
        public DelegateCommand ChoosePayWayCommand { get; set; }

        /// <summary>
        /// 付款方式单击命令
        /// </summary>
        public DelegateCommand PayWayClickCommand { get; set; }

        /// <summary>
        /// 销售单已经选择OK提供发行办卡
        /// </summary>
        /// <param name="closeAction"></param>
        public MemberIssueViewModel(Action closeAction)
        {
            // Sets only the close, OK, close-button and type-selection commands. The lists,
            // Payway, BillNo and PrintFlagParam are not loaded here.
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(OKcommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.SelectionChangedCommand = new DelegateCommand(selectionChangedCommand);
            this._closeAction = closeAction;

            // ToUpper makes the check ignore case, so a port setting of "none" also hides the
            // write-card control.
            if (ComBusinessLayer.BaseBusiness.CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                this.WriteCardVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
               this.WriteCardVisibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 销售单已经选择OK提供发行办卡
        /// </summary>
        /// <param name="closeAction"></param>
        /// <param name="OkcloseAction"></param>
        public MemberIssueViewModel(Action closeAction, Action OkcloseAction)
        {
            // Wires all seven commands, then loads the sex, member type, salesman and
            // birthday-type lists, the "01" payment method, a bill number and the print setting.
            this.CloseCommand = new DelegateCommand(Closecommand);
            this.OKCommand = new DelegateCommand(OKcommand);
            this.BtCloseCommand = new DelegateCommand(BtClosecommand);
            this.SelectionChangedCommand = new DelegateCommand(selectionChangedCommand);
            this.ChoosePayWayCommand = new DelegateCommand(choosePayWayCommand);
            this.PayWayClickCommand = new DelegateCommand(payWayClickCommand);
            this.WriteCardCommand = new DelegateCommand(WriteCardCommandEvent);


            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;

            //性别
            this.SexList = BaseHelper.ToObservableCollection<object>(memberBusiness.GetMemberSex());

            //会员类别
            this.DataVipTypeList = memberBusiness.QueryVIPTypeList<t_vip_type_Model>();
            // The typed list is kept in DataVipTypeList so that InitMember can look up a type's
            // amounts by typeid. The bound collection holds the same items as objects.
            this.VIPTypeList = BaseHelper.ToObservableCollection<object>(this.DataVipTypeList);

            //销售人员
            this.orgSalesManList = sysUserBusiness.GetSalesManList(true).ToList();
            // orgSalesManList keeps the typed records so Issue can find a salesman by userid.
            // SalesManList is only for binding.
            this.SalesManList = BaseHelper.ToObservableCollection<object>(this.orgSalesManList);

            //获取付款方式
            this.Payway = payBusiness.GetPaywayinfolistByCode<PaywayinfoModel>("01");

            //获取会员单号
            this.BillNo = memberBusiness.GetMemberBillNo();

            if (ComBusinessLayer.BaseBusiness.CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                this.WriteCardVisibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.WriteCardVisibility = System.Windows.Visibility.Collapsed;
            }

            // The parameter object is kept so that Issue can write the user's print choice back to
            // the same record.
            this.PrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberIssuePrintFlag, "0");

            // Only the exact value "1" turns printing on. Any other stored value leaves it off.
            this.PrintFlag = this.PrintFlagParam.value == "1" ? true : false;

            this.BirthTypeList = BaseHelper.ToObservableCollection<object>(memberBusiness.GetMemberBirtyType());
        }

        #region 界面命令

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            // Closes without saving anything.
            BaseClose();
        }

        /// <summary>
        /// OK命令
        /// </summary>
        /// <param name="obj"></param>
        private void OKcommand(object obj)
        {
            // The dialog closes through the OK action only when Issue returns 1. On -1 it stays
            // open with the entered data so it can be corrected.
            if (Issue() > 0)
            {
                BaseOkClose();
            }
        }

        /// <summary>
        /// 自定义按钮关闭
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // Custom keys are told apart by their Name. Any other button name, or an argument that
            // is not a Button, does nothing.
            Button btn = obj as Button;
            if (btn != null)
            {
                if (btn.Name == "keyClose")
                {
                    BaseClose();
                }
                else if (btn.Name == "keyOk")
                {
                    // The keyOk button takes the same path as the OK command, so it validates and
                    // saves the same way.
                    OKcommand(null);
                }
            }
        }

        #endregion

        #region 界面方法

        /// <summary>
        /// 办卡发行
        /// </summary>
        /// <returns></returns>
        private int Issue()
        {
            #region 校验

            //判断实收是否小于持卡金额
            if (CardAmt > 0)
            {
                // For example, with CardAmt 100 and PayAmt 80, the message asks for "100.00" and
                // nothing is saved.
                if (this.PayAmt < CardAmt)
                {
                    CMessageBox.Show("请输入正确的付款金额[" + CardAmt.ToString("0.00") + "]");
                    return -1;
                }
            }

            //检查会员卡号
            if (string.IsNullOrWhiteSpace(this.Member.vipno))
            {
                CMessageBox.Show("请输入会员卡号");
                return -1;
            }
            // Trimming and then removing every space turns " 12 34 " into "1234" before the length
            // check, so the 20-character limit does not count spaces.
            this.Member.vipno = this.Member.vipno.Trim();
            this.Member.vipno = this.Member.vipno.Replace(" ", "");

            if (this.Member.vipno.Length > 20)
            {
                CMessageBox.Show("会员卡号长度不能超过20位");
                return -1;
            }

            //检查会员名称
            if (string.IsNullOrWhiteSpace(this.Member.vipname))
            {
                CMessageBox.Show("请输入会员名称");
                return -1;
            }
            // The name is not trimmed, so any spaces count toward the 20-character limit.
            if (this.Member.vipname.Length > 20)
            {
                CMessageBox.Show("会员名称长度不能超过20位");
                return -1;
            }

            // InitMember fills this with the first member type for new members, so it is usually
            // empty here only if the type lists were empty.
            if (string.IsNullOrWhiteSpace(this.Member.typeid))
            {
                CMessageBox.Show("请选择会员类别");
                return -1;
            }

            //检查手机号码
            if (!string.IsNullOrWhiteSpace(this.Member.mobile))
            {
                if (this.Member.mobile.Length > 15)
                {
                    CMessageBox.Show("手机号码长度不能超过15位");
                    return -1;
                }
                else
                {
                    // When vipEqualPhone is "2", the duplicate check is skipped. When it is "3", a
                    // duplicate blocks the issue. Any other value shows the warning and continues.
                    // A duplicate means a record with a different vipid, so a member's own number
                    // never counts.
                    if (Program.systemParam.vipEqualPhone != "2")
                    {
                        var dupMembers = memberBusiness.CheckDupMemberByMobile<MemberInfoModel>(this.Member.mobile);
                        if (dupMembers != null && dupMembers.FirstOrDefault(c => c.vipid != this.Member.vipid) != null)
                        {
                            CMessageBox.Show("此手机号码[" + this.Member.mobile + "]已被使用");
                            if (Program.systemParam.vipEqualPhone == "3")
                            {
                                return -1;
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(this.Member.address))
            {
                if (this.Member.address.Length > 50)
                {
                    CMessageBox.Show("地址长度不能超过50位");
                    return -1;
                }
            }

            if (!string.IsNullOrWhiteSpace(this.Member.memo))
            {
                if (this.Member.memo.Length > 50)
                {
                    CMessageBox.Show("备注长度不能超过50位");
                    return -1;
                }
            }

            //检查介绍人是否有效
            if (!string.IsNullOrWhiteSpace(this.Introducer.vipno))
            {
                // Only an introducer record with cardstatus 1 is accepted. The fetched record then
                // replaces Introducer.
                this.Introducer.vipno = this.Introducer.vipno.Trim();
                var introducer = memberBusiness.QueryVIPByVIPNo<MemberInfoModel>(this.Introducer.vipno);
                if (introducer == null || introducer.cardstatus != 1)
                {
                    CMessageBox.Show("介绍人[" + this.Introducer.vipno + "]无效");
                    return -1;
                }
                else
                {
                    this.Introducer = introducer;
                }
            }

            //检查日期是否大于今天
            DateTime? birthday = null;
            // When birthdaytype is 1, birthdaylan is kept and birthday is cleared. For any other
            // type it is the reverse, so only one value is saved. The kept value must not be after
            // today's date, and today itself passes.
            if (this.Member.birthdaytype == 1)
            {
                this.Member.birthday = null;
                birthday = this.Member.birthdaylan;
            }
            else
            {
                this.Member.birthdaylan = null;
                birthday = this.Member.birthday;
            }

            if (birthday != null && birthday > DateTime.Now.Date)
            {
                CMessageBox.Show(Constants.MemberBirthBiggerThanToday);
                return -1;
            }

            // The business-layer check runs after all local checks, and its own message is shown
            // on failure.
            var checkresult = memberBusiness.MemberAddCheck(this.Member);
            if (checkresult.Success == false)
            {
                CMessageBox.Show(checkresult.Message);
                return -1;
            }

            //检查录入金额是否正确
            if (this.PayAmt > 0)
            {
                // These checks run only when something is paid, so a zero-amount issue needs no
                // payment method and takes no payment.
                if (this.PayAmt > Constants.MaxPriceNumber)
                {
                    CMessageBox.Show("售卡实收不能超过" + Constants.MaxPriceNumber);
                    return -1;
                }

                // A Payway with id 0 is treated the same as no method being chosen.
                if (this.Payway == null || this.Payway.id == 0)
                {
                    CMessageBox.Show(Constants.SelectPaywayFirst);
                    return -1;
                }

                // The external charge happens here, before MemberAdd. From this point on, any
                // failure may leave a payment already taken.
                if (FinalyPay() < 0)
                {
                    return -1;
                }
            }

            // An empty userid, or one not found in orgSalesManList, leaves SalesMan unchanged.
            if (string.IsNullOrWhiteSpace(this.SalesMan.userid) == false)
            {
                var logoninfo = orgSalesManList.FirstOrDefault(c => c.userid == this.SalesMan.userid);
                if (logoninfo != null)
                {
                    this.SalesMan = logoninfo.DeepClone();
                }
            }

            #endregion

            // The same BillNo used for the payment is passed here, so the payment and the member
            // record carry one number.
            var result = memberBusiness.MemberAdd(this.Member, this.Payway, this.SalesMan, this.PayAmt, CardAmt, BillNo, this.Introducer.vipid);
            if (!result.Success)
            {
                // A member-card payment taken above is reversed with the arguments CommMemberPay
                // sent, so a retry does not charge the card twice. A card or app payment (03/04)
                // stays charged: CommWechatPay returns no trade number to refund it with.
                if (this.PayAmt > 0 && this.Payway.code == "02")
                {
                    MemberInfoModel payer = CommViewModel.GetLastMemberPayInfo();
                    new MemberBusiness().MemberUnPay(payer.vipid, payer.vipno, this.Payway.payid, this.Payway.name, this.PayAmt, payer.nowmoney, BillNo, 1);
                }
                CMessageBox.Show(result.Message);
                return -1;
            }
            // Replacing Member with the returned record means the ticket below is printed from the
            // saved data.
            this.Member = (MemberInfoModel)result.Data;//返回vipid

            // The print choice is stored only after a successful save. A failed issue leaves the
            // stored parameter unchanged.
            this.PrintFlagParam.value = this.PrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(this.PrintFlagParam);

            //打印办卡凭单
            if (this.PrintFlag)
            {
                // The ticket records the payment method name, the amount paid, the current time
                // and the logged-in user's name.
                PrnVipOperInfo vipoperinfo = new PrnVipOperInfo()
                {
                    VipOperPayType = this.Payway.name,
                    VipOperPayMoney = this.PayAmt,
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 5,
                    VipOperUser = Program.systemParam.SysUserModel.name
                };
                PrnSendModel prnSend = new PrnSendModel()
                {
                    JudgeOpenBoxCmd = this.Payway.opendrawer
                };
                // The payway's opendrawer value is passed with the ticket through prnSend.
                PrnModelBusiness.PrnVipTickInfo(vipoperinfo, this.Member, prnSend);
            }

            //打开钱箱
            PrnModelBusiness.OpenDrawerCmdByPayway(this.Payway);

            // The drawer command above runs on every successful issue, whether or not a ticket was
            // printed.
            CMessageBox.ShowOK(Constants.OperSuccessfully, "会员发行");
            return 1;
        }

        /// <summary>
        /// 相应的收款方式对应支付操作
        /// </summary>
        /// <returns></returns>
        private int FinalyPay()
        {
            // Codes "03" and "04" both go through CommWechatPay, and "02" goes through
            // CommMemberPay. Any other code, including the default "01", needs no external step
            // and returns 1.
            switch (this.Payway.code)
            {
                case "03":
                    //微信支付
                    if (CommViewModel.CommWechatPay(this.Payway, this.PayAmt, this.BillNo) == false)
                    {
                        return -1;
                    }
                    break;
                case "04":
                    //支付宝支付
                    if (CommViewModel.CommWechatPay(this.Payway, this.PayAmt, this.BillNo) == false)
                    {
                        return -1;
                    }
                    break;
                case "02":
                    if (CommViewModel.CommMemberPay(this.Payway, this.PayAmt, this.BillNo) == false)
                    {
                        return -1;
                    }
                    break;
            }

            return 1;
        }

        /// <summary>
        /// 选择会员类型改变 初始化金额
        /// </summary>
        /// <param name="obj"></param>
        private void selectionChangedCommand(object obj)
        {
            // The direct cast throws if the argument is not a LableCombox. A null argument just
            // returns.
            LableCombox selectComb = (LableCombox)obj;
            if (selectComb == null)
            {
                return;
            }
            // When nothing is selected, null is passed on, and InitCardAmt then sets CardAmt to 0.
            var selectedItem = (t_vip_type_Model)selectComb.ComboxSelectedItem;
            InitCardAmt(selectedItem);
        }

        /// <summary>
        /// 初始化金额
        /// </summary>
        /// <param name="type"></param>
        private void InitCardAmt(t_vip_type_Model type)
        {
            
            // CardAmt is reset to 0 first, so a null type leaves CardAmt at 0 while PayAmt keeps
            // its previous value. For a type with salemoney 200, CardAmt and PayAmt both become
            // 200, and Member.nowmoney takes the type's nowmoney.
            CardAmt = 0;
            if (type != null)
            {
                CardAmt = type.salemoney;
                PayAmt = CardAmt;
                this.Member.nowmoney = type.nowmoney;    
            }
        }

        /// <summary>
        /// 打开选择付款方式
        /// </summary>
        /// <param name="obj"></param>
        private void choosePayWayCommand(object obj)
        {
            // Each call flips the payment popup between open and closed.
            ShowPayway = !ShowPayway;
        }

        /// <summary>
        /// 检查会员是否存在
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public int MemberExists(string code, bool newMember = false)
        {
            // Delegates to a new MemberSearchViewModel and returns its result code.
            // WriteCardCommandEvent treats 1 as meaning the serial is already taken.
            MemberSearchViewModel vmodel = new MemberSearchViewModel();
            return vmodel.MemberExists(code, newMember);
        }

        /// <summary>
        /// 写卡命令
        /// </summary>
        /// <param name="obj"></param>
        private void WriteCardCommandEvent(object obj)
        {
            var result = new Models.DBModels.PermissionResult();
            // The permission check runs first. When permission is denied, this method returns
            // without a message of its own.
            result = CommViewModel.CheckPermission(EnumPermission.写卡操作);
            if (!result.permission)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(this.Member.vipno))
            {
                CMessageBox.Show(Constants.MembetNoSelect);
                return;
            }

            // Card writing is refused while the system is offline.
            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }

            // With no reader configured, serialNo stays empty, and the method ends by showing the
            // read-error message.
            string serialNo = "";
            if (ComBusinessLayer.BaseBusiness.CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
               serialNo= ICCard.ReadCard();
            }
           

            if (!string.IsNullOrWhiteSpace(serialNo))
            {
                // Any result other than 1 accepts the serial. It is stored only on the in-memory
                // Member until Issue saves.
                var existsCode = MemberExists(serialNo, true);
                if (existsCode != 1)
                {
                    //序列号可用
                    this.Member.rfcardid = serialNo;
                    CMessageBox.ShowOK("写卡完成！");
                }
                else
                {
                    CMessageBox.ShowOK("此序列号(" + serialNo + ")已经被其它会员档案占用，不能写卡！");
                }
            }
            else
            {
                CMessageBox.ShowOK(Constants.ReadICCardError);
            }
        }

        /// <summary>
        /// 付款方式单击命令
        /// </summary>
        /// <param name="obj"></param>
        private void payWayClickCommand(object obj)
        {
            PaywayinfoModel model = null;
            // The direct cast throws if the argument is not a SelectPaywayControl. A null argument
            // leaves model as null.
            SelectPaywayControl payControl = (SelectPaywayControl)obj;
            if (payControl != null)
            {
                model = payControl.GetSelectPayWay();
            }
            // The popup closes even when nothing was chosen. A null selection keeps the previous
            // Payway.
            ShowPayway = false;

            if (model == null)
            {
                return;
            }

            Payway = model;
        }

        /// <summary>
        /// 初始化会员档案
        /// </summary>
        /// <param name="model"></param>
        public void InitMember(MemberInfoModel model)
        {
            // A null model is ignored, and the form keeps its current member.
            if (model == null)
            {
                return;
            }

            //处理会员类型 为空时赋予第一个会员类型
            if (string.IsNullOrWhiteSpace(model.vipid))
            {
                // For a new member, meaning an empty vipid, a missing or "0" typeid gets the first
                // loaded member type. Existing members keep their own type.
                if (string.IsNullOrWhiteSpace(model.typeid) || model.typeid == "0")
                {
                    if (DataVipTypeList != null && DataVipTypeList.Count() > 0)
                    {
                        model.typeid = DataVipTypeList[0].typeid;
                    }
                }
            }

            // The deep copy means edits in the form do not change the caller's model.
            Member = model.DeepClone();

            //初始化会员建卡金额
            if (Member.typeid != "0" && Member.typeid != "")
            {
                // Finds the member type by typeid. When no type matches, the card and paid amounts
                // are left unchanged.
                var vipType = this.DataVipTypeList.FirstOrDefault(c => c.typeid == Member.typeid);
                if (vipType != null)
                {
                    InitCardAmt(vipType);
                }
            }

            if (!string.IsNullOrWhiteSpace(Member.jscardinfo))
            {
                // Copies jscardinfo into the introducer number, so Issue checks it the same way as
                // a typed-in number.
                this.Introducer.vipno = Member.jscardinfo;
            }
        }

        #endregion
    }
}
