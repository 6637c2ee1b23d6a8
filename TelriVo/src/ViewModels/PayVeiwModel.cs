/*
 * Runs the checkout window for a sale or a refund. It holds the sale header (Master), its detail
 * lines and the payment entries recorded so far (SalePaywaylist). The cashier picks a payment
 * method from bindpaywaylist and either types or taps an amount, or opens a method-specific dialog
 * such as stored value, QR pay, bank card, coupon, small change, on-account, city card, points or
 * manual rounding. Each method records an entry through payBusiness.InsertSalePaywayList and
 * recomputes the header with PayCalculation, which lowers Master.Dueinamt. Overpay settles: once
 * nothing is due it sends member and coupon charges to the server, saves the bill, opens the
 * drawer if an entry asks for it, and closes. The constructor must run first, because it builds
 * the method list, sets refund mode and computes the quick-amount buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models.DBModels;
using System.Collections.ObjectModel;
using TelriVo.UI;
using System.Diagnostics;
using TelriVo.CommControls.CMessageBox;
using SeviceLayer;
using SeviceLayer.InterfaceService;
using Models.Commands;
using System.Windows.Controls;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// View model behind the pay window. It is built once per checkout with the header, the detail
    /// lines and the member taken from the main window. It keeps the two close callbacks passed in;
    /// the window is closed through BaseClose on cancel and BaseOkClose after a saved bill. Master,
    /// bindpaywaylist and SalePaywaylist are replaced wholesale by the business calls, so a
    /// reference held outside this class can go stale after any payment step.
    /// </summary>
    public class PayVeiwModel : BaseViewModel
    {
        private string m_PayMoneyText;
        private bool m_PayMoneyIsFocused;
        private bool m_OddPayMoneyIsFocused;
        private string m_handyMoney1;
        private string m_handyMoney2;
        private string m_handyMoney3;
        private string m_handyMoney4;
        private Visibility m_OtherTotalPayMoneyVisible;
        private Visibility m_MoreTotalPayMoneyVisible;
        private decimal m_OtherPayTotal;
        private decimal m_MorePayTotal;
        private string m_Remarks;
        private string m_TableNo;
        private decimal m_TotalDetailCount;
        private decimal m_TotalItemCount;
        private MemberInfoModel m_Member;
        private Visibility m_ShowMemberRead;
        private bool m_ShowMorePopup;
        private string m_OtherbtTag;
        private string m_MoreOtherPaybtTag;
        private string m_PayName;

        /// <summary>
        /// Fixed in the constructor and never changed afterwards. While it is set, typed amounts
        /// are forced negative, the full due amount is prefilled, quick amounts above zero become
        /// "0", and WeChat, Alipay, coupons, points and on-account payment are refused.
        /// Stored-value payment then checks the member's alladdmoney instead of the balance.
        /// </summary>
        private bool refundMode;
        //储值卡取消存储零钱
        private bool cancelMemberChanedSave;
        //零钱消费数据前端移除，需要后台处理
        public bool ClearRemoveZeroFlag = false;
        /// <summary>
        /// Running total of the manual rounding entered in RemoveZeroPay, kept apart from
        /// Master.RemoveZero. ReloadSaleInfo rebuilds Master from the main window, and
        /// InitHandleAmount then adds this total back onto the fresh header. It is zero while the
        /// constructor runs, so the constructor's InitHandleAmount call skips that step.
        /// </summary>
        private decimal HandRemoveZeroAmt;
        /// <summary>
        /// Set when the constructor's stored-value prompt led to MemberPay. InitDefaultPayway reads
        /// it so that a default shortcut pointing at the member card does not open a second
        /// stored-value payment.
        /// </summary>
        private bool openMemberPayed;

        /// <summary>
        /// Supplied by the view to move keyboard focus into the amount box. Selectfirstbtpay and
        /// SelectSpecbtpay check it for null before invoking it. selectAllfalsecommand calls it
        /// directly, so the view has to assign it before any payment button can be clicked.
        /// </summary>
        public Focus txtInputFocus;

        /// <summary>
        /// The coupon button currently being filled. checkFavourableFinal writes the coupon amount,
        /// face value, number and card rule into it. FinalFavourablePay returns early while it is
        /// null, so server verification only happens after FavourablePay has run in this window.
        /// </summary>
        PaywayinfoModel FavourPayWay;
        /// <summary>
        /// Recreated at the start of each FavourablePay. checkFavourableFinal appends one entry per
        /// coupon that passes its checks, and FavourablePay applies the entries in order once the
        /// coupon dialog closes with OK.
        /// </summary>
        List<PaywayinfoModel> FavourPayWayList;

        /// <summary>
        /// The first keypad digit clears PayMoneyText, so a prefilled due amount is replaced
        /// instead of extended. Example: "88.5" is prefilled and the cashier presses 1, which gives
        /// "1", not "88.51". Later digits append. The flag is cleared on that first press and
        /// nothing sets it back.
        /// </summary>
        private bool firstNumKeyboardClick = true;
        /// <summary>
        /// The last method chosen other than rounding (05) and member card (02), tracked both by
        /// code and by payid. After a manual rounding, selectAllfalsecommand returns the selection
        /// here, unless it was a dialog-driven method; in that case the first button is chosen
        /// instead.
        /// </summary>
        private string sLastPayCode = "01";
        private string sLastPayID = "01";
        /// <summary>
        /// 销售单支付流水
        /// </summary>
        public ObservableCollection<t_sale_payway_Model> SalePaywaylist = new ObservableCollection<t_sale_payway_Model>();

        /// <summary>
        /// Bound from the view. Each command wraps one private handler, assigned in the constructor
        /// after BindingPaybt. Until the constructor finishes, each of these properties is null.
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ButtonBaseClickCommand { get; set; }
        public DelegateCommand OthserbtClickCommand { get; set; }
        public DelegateCommand OthserbtClickCommand2 { get; set; }
        public DelegateCommand TextChangedCommand { get; set; }
        public DelegateCommand ShowMorePopupClickCommand { get; set; }
        public DelegateCommand MemberReadClickCommand { get; set; }
        public DelegateCommand KeyBindingCommand { get; set; }
        public DelegateCommand PrintClickCommand { get; set; }
        public DelegateCommand PrintClickKeyCommand { get; set; }

        /// <summary>
        /// Height of the extra payment-button row. OthserbtClickcommand toggles it between 0 and
        /// 66. Every set also recomputes OtherbtTag, so the highlight on the "other" button follows
        /// the row state.
        /// </summary>
        public GridLength NGBar
        {
            get
            { return m_NGBar; }
            set
            {
                m_NGBar = value;
                OtherPaybtChangeColor();
                RaisePropertyChanged("NGBar");
            }
        }
        private GridLength m_NGBar = new GridLength(0);
        public string IsvipNone
        {
            get { return m_IsvipNone; }
            set
            {
                m_IsvipNone = value;
                RaisePropertyChanged("IsvipNone");
            }
        }
        private string m_IsvipNone = "0";
        /// <summary>
        /// Also raises OddPayMoneyText, because that getter blanks the change text whenever the
        /// paid text is empty.
        /// </summary>
        public string PayMoneyText
        {
            get
            {
                return m_PayMoneyText;
            }
            set
            {
                m_PayMoneyText = value;
                RaisePropertyChanged("PayMoneyText");
                RaisePropertyChanged("OddPayMoneyText");
            }
        }
        /// <summary>
        /// Change shown to the cashier, kept as text. TextChangedcommand, the online-pay dialogs
        /// and selectAllfalseOkClose set it from Master.change, and Overpay reads it back with
        /// Convert.ToDecimal.
        /// </summary>
        private string m_OddPayMoneyText = "0.00";
        /// <summary>
        /// 找零金额
        /// </summary>
        public string OddPayMoneyText
        {
            // The getter has a side effect: a blank PayMoneyText clears the stored change. The
            // change box is therefore empty whenever no amount is typed, whatever was last
            // computed.
            get
            {
                if (string.IsNullOrWhiteSpace(m_PayMoneyText))
                {
                    m_OddPayMoneyText = "";
                }
                return m_OddPayMoneyText;
            }
            set
            {
                m_OddPayMoneyText = value;
                RaisePropertyChanged("OddPayMoneyText");
            }
        }

        /// <summary>
        /// The getter also refreshes TagTextType: 1 when the amount box has focus, 2 when the
        /// change box has it. Otherwise the previous value is kept. The keypad and quick-amount
        /// handlers act only on 1, so reading either focus property decides where digits go.
        /// </summary>
        public bool PayMoneyIsFocused
        {
            get
            {
                if (m_PayMoneyIsFocused)
                {
                    TagTextType = 1;
                }
                else if (m_OddPayMoneyIsFocused)
                {
                    TagTextType = 2;
                }
                return m_PayMoneyIsFocused;
            }
            set
            {
                m_PayMoneyIsFocused = value;
                RaisePropertyChanged("PayMoneyIsFocused");
            }
        }

        public bool OddPayMoneyIsFocused
        {
            get
            {
                if (m_PayMoneyIsFocused)
                {
                    TagTextType = 1;
                }
                else if (m_OddPayMoneyIsFocused)
                {
                    TagTextType = 2;
                }
                return m_OddPayMoneyIsFocused;
            }
            set
            {
                m_OddPayMoneyIsFocused = value;
                RaisePropertyChanged("OddPayMoneyIsFocused");
            }
        }
        /// <summary>
        /// 币种列表
        /// </summary>
        public ObservableCollection<PaywayinfoModel> paywaylist = new ObservableCollection<PaywayinfoModel>();
        /// <summary>
        /// 动态绑定币种集合
        /// </summary>
        private ObservableCollection<PaywayinfoModel> m_bindpaywaylist = new ObservableCollection<PaywayinfoModel>();
        /// <summary>
        /// 快捷金额1
        /// </summary>
        public string handyMoney1
        {
            // The four quick-amount buttons are filled by InihandyMoney in reverse order.
            // handyMoney4 gets the smallest candidate, usually the exact due amount, and
            // handyMoney1 gets the fourth smallest.
            get { return m_handyMoney1; }
            set
            {
                m_handyMoney1 = value;
                RaisePropertyChanged("handyMoney1");
            }
        }
        /// <summary>
        /// 快捷金额2
        /// </summary>        
        public string handyMoney2
        {
            get { return m_handyMoney2; }
            set
            {
                m_handyMoney2 = value;
                RaisePropertyChanged("handyMoney2");
            }
        }
        /// <summary>
        /// 快捷金额3
        /// </summary>        
        public string handyMoney3
        {
            get { return m_handyMoney3; }
            set
            {
                m_handyMoney3 = value;
                RaisePropertyChanged("handyMoney3");
            }
        }
        /// <summary>
        /// 快捷金额4
        /// </summary>        
        public string handyMoney4
        {
            get { return m_handyMoney4; }
            set
            {
                m_handyMoney4 = value;
                RaisePropertyChanged("handyMoney4");
            }
        }

        /// <summary>
        /// Print switch kept as "1" or "0". The constructor loads it from the cached parameter, and
        /// both print commands write it back through DBBusiness.RefreshNGBarParameter.
        /// </summary>
        private string m_PrintPT = "1";
        public virtual string PrintPT
        {
            get
            {
                return m_PrintPT;
            }
            set
            {
                m_PrintPT = value;

                RaisePropertyChanged("PrintPT");
            }
        }

        public Visibility OtherTotalPayMoneyVisible
        {
            get
            {
                return m_OtherTotalPayMoneyVisible;
            }
            set
            {
                m_OtherTotalPayMoneyVisible = value;
                RaisePropertyChanged("OtherTotalPayMoneyVisible");
            }
        }
        public Visibility MoreTotalPayMoneyVisible
        {
            get
            {
                return m_MoreTotalPayMoneyVisible;
            }
            set
            {
                m_MoreTotalPayMoneyVisible = value;
                RaisePropertyChanged("MoreTotalPayMoneyVisible");
            }
        }

        /// <summary>
        /// Sum of rramt over the sixth and later buttons. CalOtherPayTotal sets it, so it also
        /// includes the buttons counted in MorePayTotal.
        /// </summary>
        public decimal OtherPayTotal
        {
            get
            {
                return m_OtherPayTotal;
            }
            set
            {
                m_OtherPayTotal = value;
                RaisePropertyChanged("OtherPayTotal");
            }
        }

        /// <summary>
        /// Sum of rramt over the eleventh and later buttons, as set by CalOtherPayTotal.
        /// </summary>
        public decimal MorePayTotal
        {
            get
            {
                return m_MorePayTotal;
            }
            set
            {
                m_MorePayTotal = value;
                RaisePropertyChanged("MorePayTotal");
            }
        }

        /// <summary>
        /// Target of keypad input: 1 is the amount box and 2 is the change box. It stays 0 until a
        /// focus getter runs. The constructor sets PayMoneyIsFocused, which only raises the change
        /// event; the getter that assigns 1 runs when the binding reads the property back.
        /// </summary>
        public int TagTextType { get; set; }
        /// <summary>
        /// Payment buttons shown in the window. BindingPaybt fills it once. After that, each
        /// PayCalculation or RetPayCalculation returns a replacement collection that is assigned
        /// here, so selection flags have to be read from the current instance.
        /// </summary>
        public virtual ObservableCollection<PaywayinfoModel> bindpaywaylist
        {
            get
            {
                return m_bindpaywaylist;
            }
            set
            {
                m_bindpaywaylist = value;
                RaisePropertyChanged("bindpaywaylist");
            }
        }
        /// <summary>
        /// 销售单头信息
        /// </summary>
        private t_sale_master_Model m_Master = new t_sale_master_Model();
        /// <summary>
        /// Sale header that carries the amounts. Dueinamt is what is still owed, Showamt and
        /// Showpayment are the displayed total and the amount paid, change is the change to give,
        /// and RemoveZero and roundamt hold rounding. Payment calls return a new header that
        /// replaces this one.
        /// </summary>
        public t_sale_master_Model Master
        {
            get
            {
                return m_Master;
            }
            set
            {
                m_Master = value;
                RaisePropertyChanged("Master");
            }
        }
        /// <summary>
        /// 销售单明细
        /// </summary>
        private ObservableCollection<t_sale_detail_Model> m_detailList = new ObservableCollection<t_sale_detail_Model>();
        public ObservableCollection<t_sale_detail_Model> detailList
        {
            get
            {
                return m_detailList;
            }
            set
            {
                m_detailList = value;
                RaisePropertyChanged("detailList");
                // When the secondary customer screen is enabled and open, the same collection is
                // handed to the main window's deputy-screen list, so both show the lines as priced
                // here.
                if (Program.systemParam.IsOpenDeputyScreen == 1 && Program.DepScreen != null)
                {
                    Program.zmmainVeiwModel.DeputyPaydetailList = value;
                }
            }
        }
        public virtual string Remarks
        {
            get
            {
                return m_Remarks;
            }
            set
            {
                m_Remarks = value;
                RaisePropertyChanged("Remarks");
            }
        }
        public virtual string TableNo
        {
            get
            {
                return m_TableNo;
            }
            set
            {
                m_TableNo = value;
                RaisePropertyChanged("TableNo");
            }
        }
        private Visibility m_TableNoVisibility = Visibility.Collapsed;
        public virtual Visibility TableNoVisibility
        {
            get
            {
                return m_TableNoVisibility;
            }
            set
            {
                m_TableNoVisibility = value;
                RaisePropertyChanged("TableNoVisibility");
            }
        }
        /// <summary>
        /// Sum of qty over all lines, computed by GetTotalDetailCount.
        /// </summary>
        public decimal TotalDetailCount
        {
            get
            {
                return m_TotalDetailCount;
            }
            set
            {
                m_TotalDetailCount = value;
                RaisePropertyChanged("TotalDetailCount");
            }
        }
        /// <summary>
        /// Item count from GetTotalDetailCount: one per line, except for price types 2, 3, 4 and 6,
        /// where the line's qty is added instead.
        /// </summary>
        public decimal TotalItemCount
        {
            get
            {
                return m_TotalItemCount;
            }
            set
            {
                m_TotalItemCount = value;
                RaisePropertyChanged("TotalItemCount");
            }
        }


        /// <summary>
        /// Also raises ShowMemberRead, because that property is derived from whether a member is
        /// set.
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
                RaisePropertyChanged("Member");
                RaisePropertyChanged("ShowMemberRead");
            }
        }

        public Visibility ShowMemberRead
        {
            get
            {
                // Computed from m_Member alone; the setter's stored value is never read. The
                // member-read button is hidden once a member is loaded.
                if (m_Member != null)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            set
            {
                m_ShowMemberRead = value;
                RaisePropertyChanged("ShowMemberRead");
            }
        }
        private Visibility m_TestGetMoneyVisible = Visibility.Collapsed;
        public Visibility TestGetMoneyVisible
        {
            get
            {
                return m_TestGetMoneyVisible;
            }
            set
            {
                m_TestGetMoneyVisible = value;
                RaisePropertyChanged("TestGetMoneyVisible");
            }
        }

        public bool ShowMorePopup
        {
            get
            {
                return m_ShowMorePopup;
            }
            set
            {
                m_ShowMorePopup = value;
                // Opening the popup hides the "more" total label and closing it shows the label.
                // MoreOtherPaybtChangeColor then refreshes the "more" button highlight for the new
                // state.
                if (m_ShowMorePopup)
                {
                    MoreTotalPayMoneyVisible = Visibility.Collapsed;
                }
                else
                {
                    MoreTotalPayMoneyVisible = Visibility.Visible;
                }
                MoreOtherPaybtChangeColor();
                RaisePropertyChanged("ShowMorePopup");
            }
        }

        private Visibility m_OverPayInfoVisibility = Visibility.Collapsed;
        public Visibility OverPayInfoVisibility
        {
            get
            {
                return m_OverPayInfoVisibility;
            }
            set
            {
                m_OverPayInfoVisibility = value;
                RaisePropertyChanged("OverPayInfoVisibility");
            }
        }

        /// <summary>
        /// 其他支付方式背景标记 默认为 0 无颜色大于0 选中颜色
        /// </summary>
        public virtual string OtherbtTag
        {
            get
            {
                return m_OtherbtTag;
            }
            set
            {
                m_OtherbtTag = value;
                RaisePropertyChanged("OtherbtTag");
            }
        }
        /// <summary>
        /// 其他支付方式样式切换
        /// </summary>
        public virtual string MoreOtherPaybtTag
        {
            get
            {
                return m_MoreOtherPaybtTag;
            }
            set
            {
                m_MoreOtherPaybtTag = value;
                RaisePropertyChanged("MoreOtherPaybtTag");
            }
        }
        /// <summary>
        /// 支付名称
        /// </summary>
        public virtual string PayName
        {
            get
            {
                return m_PayName;
            }
            set
            {
                m_PayName = value;
                RaisePropertyChanged("PayName");
            }
        }

        /// <summary>
        /// Colour-scheme value from the caller. BindingPaybt copies it to every payment button. The
        /// value "2" also switches the window into refund mode in the constructor.
        /// </summary>
        private string ReturnBtColor { get; set; }

        /// <summary>
        /// Builds the window state in a fixed order. First refund mode and the header are set, then
        /// the buttons and commands, then the optional stored-value prompt, then the amount
        /// prefill, quick amounts, counts and rounding. Later steps read bindpaywaylist and
        /// Master.Dueinamt, so BindingPaybt and any MemberPay have to come before GetFastPayText
        /// and InitHandleAmount.
        /// </summary>
        public PayVeiwModel(string returnBtColor, t_sale_master_Model master, ObservableCollection<t_sale_detail_Model> DetailList, MemberInfoModel member, Action closeAction, Action OkcloseAction)
        {
            ReturnBtColor = returnBtColor;
            // Refund mode applies when the caller passes colour "2", or when the main window is in
            // exchange mode and the bill total is negative. An exchange with a positive total
            // stays in normal sale mode.
            if (ReturnBtColor == "2" || (Program.zmmainVeiwModel.EnumTradeType == tradetype.换货 && master.amt < 0))
            {
                refundMode = true;
            }
            Master = master;
            Master.Dueinamt = master.Dueinamt;
            //发送副屏显示金额
            displayBusiness.DisplayHandle(master.amt.ToString(), DisplayInfoType.应收);
            detailList = DetailList;
            TableNo = master.tableno;
            // The table-number field is shown unless the table-number mode parameter is the "none"
            // value (无).
            if (CommBusiness.systemParam.MakeTableNoMode != "无")
            {
                TableNoVisibility = Visibility.Visible;
            }
            else
            {
                TableNoVisibility = Visibility.Collapsed;
            }
            // Has to run before the commands and before anything that selects, sums or reads
            // buttons, because Selectfirstbtpay, MemberPay and InitHandleAmount all work on
            // bindpaywaylist.
            BindingPaybt();//绑定币种
            CloseCommand = new Models.Commands.DelegateCommand(Closecommand);
            ButtonBaseClickCommand = new Models.Commands.DelegateCommand(ButtonBaseClickcommand);

            OthserbtClickCommand = new Models.Commands.DelegateCommand(OthserbtClickcommand);
            OthserbtClickCommand2 = new Models.Commands.DelegateCommand(OthserbtClickcommand2);
            TextChangedCommand = new Models.Commands.DelegateCommand(TextChangedcommand);
            ShowMorePopupClickCommand = new Models.Commands.DelegateCommand(ShowMorePopupClickcommand);
            MemberReadClickCommand = new Models.Commands.DelegateCommand(memberReadClickCommand);
            KeyBindingCommand = new Models.Commands.DelegateCommand(keyBindingCommand);
            PrintClickCommand = new Models.Commands.DelegateCommand(PrintClickcommand);
            PrintClickKeyCommand = new Models.Commands.DelegateCommand(PrintClickKeycommand);
            // Kept for the base class. The cancel path calls BaseClose and the saved-bill path
            // calls BaseOkClose.
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            // Puts focus in the amount box, so keypad and quick-amount input go to PayMoneyText
            // from the start.
            PayMoneyIsFocused = true;
            // Stored-value payment is offered only if the machine's member-money switch returns
            // "1", the station is online and a member came from the main window. The offline case
            // is handled separately just below.
            if (member != null && CommBusiness.GetMachVipMoney() == "1" && Program.systemParam.IsOnline) //开启储值余额支付
            {
                // Works on a deep copy, so the balance changes made in this window do not touch
                // the member object owned by the main window.
                Member = new MemberInfoModel();
                Member = member.DeepClone();
                //查询下当前会员信息，是否有最新的充值或消费金额
                BusunessResult result = memberBusiness.GetMemberInfo(Member.vipid, 0);
                if (result.Success)
                {
                    MemberInfoModel resultMember = (MemberInfoModel)result.Data;
                    Member = resultMember.DeepClone();

                    //查询会员成功，建议保存登陆信息
                    Program.zmmainVeiwModel.MVDMloglist.Add("刷会员卡,卡号:" + resultMember.vipno + "  姓名:" + resultMember.vipname);
                    Program.zmmainVeiwModel.SendVDMInfo();

                    //会员信息改变，主界面会员信息同步改变
                    if (Program.zmmainVeiwModel.MemberInfo != null)
                    {
                        if (Program.zmmainVeiwModel.MemberInfo.vipid.Equals(resultMember.vipid))
                        {
                            //因为储值卡取值接口、小票使用主界面的，所以需要同步会员信息，如果需要做储值卡操作的时候传递贵宾信息
                            Program.zmmainVeiwModel.MemberInfo = resultMember.DeepClone();
                        }
                    }
                }
                // Keeps the balance from before any payment in this window, so the low-balance
                // warning below reflects the card as read, not after MemberPay.
                var nowMoney = Member.nowmoney;
                //退货模式下，有储值消费则提示退储值卡金额
                if (refundMode && Member.alladdmoney > 0)
                {
                    // In refund mode, the refund-to-card prompt appears only if the member has
                    // alladdmoney above zero. Accepting it refunds through MemberPay and marks
                    // openMemberPayed.
                    if (CMessageBox.Show(Constants.SureToRefundByMemberCard, "提示", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        MemberPay();
                        //已使用储值支付标识，打开了会员窗口的情况下输入钱后点击结算不会再弹出储值窗口
                        openMemberPayed = true;
                    }
                }
                else
                {
                    // The conditions short-circuit, so the prompt box is shown only when the card
                    // has a balance, something is still owed and the no-popup parameter is not
                    // "1".
                    if (Member.nowmoney > 0 && Master.Dueinamt > 0 && Program.systemParam.NotPopUpMemberPay != "1" && CMessageBox.Show(Constants.SureToPayByMemberCard, "提示", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        MemberPay();
                        openMemberPayed = true;
                    }
                    // Warns about an empty card for stored-value members (isvipmoney 1), using the
                    // balance captured before any payment.
                    if (Member.isvipmoney == 1)
                    {
                        if (nowMoney <= 0)
                        {
                            CMessageBox.Show(Constants.MemberNowMoneyNotEnoughWarning);
                        }
                    }
                }

                // Moves the selection back to the first button unless a stored-value entry now
                // covers the whole bill. In that case the member button stays selected.
                if (SalePaywaylist.Count <= 0 || Master.Dueinamt > 0)//退货时 储值卡失败，默认现金支付后，不是第一次选择支付币种了，所以又取消了一次选中会员
                {
                    Selectfirstbtpay();//设置默认支付 去掉会员支付
                }
            }
            // Offline with a member who holds a balance: the cashier is told that the balance
            // cannot be checked and that cash should be taken. Stored-value payment is not
            // offered.
            if (member != null && CommBusiness.GetMachVipMoney() == "1" && member.nowmoney > 0 && !Program.systemParam.IsOnline)
            {
                CMessageBox.Show("网络已断开，查询储卡余额失败，无法使用会员卡余额支付!", 3, "请收取【现金】！");
            }
            // With the pay-in-full parameter or in refund mode, the amount box starts at the full
            // remaining due amount, after any stored-value payment above.
            if (Program.systemParam.PayAllMoney == "1" || refundMode)
            {
                PayMoneyText = Master.Dueinamt.ToString();//设置应缴金额
            }
            // GetFastPayText reads Master.Dueinamt and refundMode, and InihandyMoney reads the
            // list it builds, so these two must stay in this order. InitHandleAmount runs last and
            // writes rounding onto the 05 button.
            GetFastPayText();
            InihandyMoney();
            GetTotalDetailCount();
            InitHandleAmount();

            //检测缓存文件里是否有参数值
            string param = DBBusiness.GetmemoryParameter();
            // A blank cached value falls back to "1", so PrintPT always holds "1" or a stored
            // value.
            if (string.IsNullOrWhiteSpace(param))
                PrintPT = "1";
            else
                PrintPT = param;
        }


        /// <summary>
        ///  UI 颜色改变 其他支付方式
        /// </summary>
        private void OtherPaybtChangeColor()
        {
            // Sets the "other" highlight only while the popup is flagged. With more than five
            // buttons, the tag becomes "1" when one of the fifth to ninth buttons
            // (Skip(4).Take(5)) is selected. With five or fewer buttons the tag is left as it was.
            // Example: 8 buttons with the seventh selected gives "1"; with the third selected it
            // gives "0".
            if (ShowMorePopup)
            {
                if (bindpaywaylist != null && bindpaywaylist.Count > 5)
                {
                    if (bindpaywaylist.Skip(4).Take(5).Where(a => a.IsSelected).Count() > 0)
                    {
                        OtherbtTag = "1";
                    }
                    else
                    {
                        OtherbtTag = "0";
                    }
                }
            }
            else
            {
                OtherbtTag = "0";
            }
        }
        /// <summary>
        ///  UI 颜色改变 更多支付方式
        /// </summary>
        private void MoreOtherPaybtChangeColor()
        {
            // The reverse of OtherPaybtChangeColor. It acts only while the popup is closed and
            // more than ten buttons exist, and sets "1" when the tenth or a later button is
            // selected. With ten or fewer buttons the tag keeps its previous value.
            if (!ShowMorePopup)
            {
                if (bindpaywaylist != null && bindpaywaylist.Count > 10)
                {
                    if (bindpaywaylist.Skip(9).Where(a => a.IsSelected).Count() > 0)
                    {
                        MoreOtherPaybtTag = "1";
                    }
                    else
                    {
                        MoreOtherPaybtTag = "0";
                    }
                }
            }
            else
            {
                MoreOtherPaybtTag = "0";
            }
        }

        /// <summary>
        /// Saves the current print switch. The bound control has already changed PrintPT when this
        /// runs.
        /// </summary>
        private void PrintClickcommand(object obj)
        {
            DBBusiness.RefreshNGBarParameter(PrintPT);
        }

        /// <summary>
        /// Keyboard form of the print switch: it flips "1" and "0" itself, then saves the new
        /// value.
        /// </summary>
        private void PrintClickKeycommand(object obj)
        {
            PrintPT = PrintPT == "1" ? "0" : "1";
            DBBusiness.RefreshNGBarParameter(PrintPT);
        }

        /// <summary>
        /// Forwards the bound payment model to the click handler, so a shortcut key behaves exactly
        /// like clicking that button.
        /// </summary>
        private void keyBindingCommand(object obj)
        {
            selectAllfalsecommand(obj);
        }

        /// <summary>
        /// Keeps the amount box at the full due amount after each method change when pay-in-full or
        /// refund mode is on. Then it recomputes both totals. Example: 12 buttons, the seventh with
        /// rramt 20 and the eleventh with 5 give OtherPayTotal 25 and MorePayTotal 5.
        /// </summary>
        private void CalOtherPayTotal()
        {
            if (Program.systemParam.PayAllMoney == "1" || refundMode)
            {
                PayMoneyText = Master.Dueinamt.ToString();//设置应缴金额
                OddPayMoneyText = "0.00";
            }
            OtherPayTotal = bindpaywaylist.Skip(5).Sum(a => a.rramt);
            MorePayTotal = bindpaywaylist.Skip(10).Sum(a => a.rramt);
        }
        //获取明细单总商品数量
        private void GetTotalDetailCount()
        {
            // Recomputes both counts from scratch. Example: a line of qty 2.5 with price type 1
            // and a line of qty 3 with price type 2 give TotalDetailCount 5.5 and TotalItemCount 1
            // + 3 = 4.
            TotalDetailCount = 0;
            TotalItemCount = 0;
            foreach (var detail in detailList)
            {
                TotalDetailCount += detail.qty;
                if (detail.pricetype != 2 && detail.pricetype != 3 && detail.pricetype != 4 && detail.pricetype != 6)
                {
                    TotalItemCount++;
                }
                else
                {
                    TotalItemCount += detail.qty;
                }
            }
        }

        /// <summary>
        /// 显示更多按钮
        /// </summary>
        /// <param name="obj"></param>
        private void ShowMorePopupClickcommand(object obj)
        {
            // Toggles the popup. The ShowMorePopup setter updates the total label and the
            // highlight.
            ShowMorePopup = ShowMorePopup ? false : true;
        }
        /// <summary>
        /// 初始化 快捷金额
        /// </summary>
        private void InihandyMoney()
        {
            // Each index is checked separately, so a short list leaves the higher buttons
            // unchanged. GetFastPayText pads its list to at least five entries, so all four
            // buttons are filled after a normal call.
            if (FastPayText.Count() > 0)
            {
                handyMoney4 = FastPayText[0];
            }
            if (FastPayText.Count() > 1)
            {
                handyMoney3 = FastPayText[1];
            }
            if (FastPayText.Count() > 2)
            {
                handyMoney2 = FastPayText[2];
            }
            if (FastPayText.Count() > 3)
            {
                handyMoney1 = FastPayText[3];
            }
        }
        /// <summary>
        /// Candidate quick amounts as text, ascending and without repeats. GetFastPayText rebuilds
        /// the list, and InihandyMoney copies the first four into the buttons.
        /// </summary>
        public List<string> FastPayText = new List<string>();
        /// <summary>
        /// Builds eight candidates from the due amount and then sorts and de-duplicates them.
        /// Example: due 37.5 gives 37.5, 40 (next 10), 50 (next 50), 100 (next 100) and 57.5 (50
        /// plus 37.5 mod 10). The 5-step slot stays 100 because the amount is under 100. The result
        /// is 37.5, 40, 50, 57.5, 100, so the buttons hold handyMoney4=37.5, 3=40, 2=50 and 1=57.5.
        /// </summary>
        private void GetFastPayText()
        {
            decimal money = Master.Dueinamt;
            decimal flexMoneyBack = 0;
            // The default for every candidate is the next multiple of 100 above the amount. An
            // exact 100 keeps 100 instead of moving up to 200.
            if (money == 100)
            {
                flexMoneyBack = 100;
            }
            else
            {
                flexMoneyBack = (((int)(money / 100)) + 1) * 100;
            }
            decimal[] flexMoney = { money, flexMoneyBack, flexMoneyBack, flexMoneyBack, flexMoneyBack, flexMoneyBack, flexMoneyBack, flexMoneyBack };

            // The 5-step candidate is used only above 100. Below that, slot 1 keeps the
            // multiple-of-100 default.
            if (money % 5 != 0 && money > 100)
            {
                flexMoney[1] = (((int)(money / 5)) + 1) * 5;//5元快捷
            }
            if (money % 10 != 0)
            {
                flexMoney[2] = (((int)(money / 10)) + 1) * 10;//10元快捷
            }
            if (money % 50 != 0)
            {
                flexMoney[3] = (((int)(money / 50)) + 1) * 50;//50元快捷
            }
            if (money % 100 != 0)
            {
                flexMoney[4] = (((int)(money / 100)) + 1) * 100;//100元快捷
            }
            // Slot 6 gets an extra "round note plus odd part" amount, only when the amount is not
            // a multiple of 5. Under 50 it is 50 plus the amount mod 10; from 50 to under 100 it
            // is 100 plus the amount mod 10. Example: 73.2 gives 103.2.
            if (money < 50)
            {
                if (money % 5 != 0)
                {
                    flexMoney[6] = 50 + (money % 10);//50元快捷
                }
            }
            else if (money < 100)
            {
                if (money % 5 != 0)
                {
                    flexMoney[6] = 100 + (money % 10);//100元快捷
                }
            }
            // Exchange sort into ascending order: position i is swapped with each later element
            // that is not larger than it.
            for (int i = 0; i < flexMoney.Length; i++)
            {
                for (int j = i; j < flexMoney.Length - 1; j++)
                {
                    //按金额大小升序
                    if (flexMoney[i] >= flexMoney[j + 1])
                    {
                        decimal temp = flexMoney[i];
                        flexMoney[i] = flexMoney[j + 1];
                        flexMoney[j + 1] = temp;
                    }
                }
            }
            FastPayText.Clear();
            // The largest candidate, taken after sorting, is used to pad a short list.
            decimal lastMoney = flexMoney[flexMoney.Length - 1];
            for (int i = 0; i < flexMoney.Length; i++)
            {
                var payamt = flexMoney[i];
                //去重
                var saleConter = FastPayText.Where(c => c == payamt.ToString()).FirstOrDefault();
                // Repeats are removed by comparing the formatted text. In refund mode, values of
                // zero or above are stored as "0" and negative candidates are kept as they are.
                if (string.IsNullOrWhiteSpace(saleConter))
                {
                    //退货模式快捷付款只能设置0
                    if (!refundMode)
                    {
                        FastPayText.Add(payamt.ToString());//最多可自动设置8个 
                    }
                    else
                    {
                        FastPayText.Add(payamt >= 0 ? "0" : payamt.ToString());//最多可自动设置8个 
                    }
                }
            }

            // When fewer than five entries remain, the loop adds the largest amount until the list
            // holds six. This keeps every quick button filled.
            if (FastPayText.Count < 5)
            {
                for (int i = FastPayText.Count; i <= 5; i++)
                {
                    FastPayText.Add(lastMoney.ToString());//返回给前端的快捷付款只能显示4个
                }
            }
        }

        /// <summary>
        /// Runs on each edit of the amount box. It recomputes the change for the selected method,
        /// except for codes 02, 06, 07 and 10, and except in refund mode. Change is paid amount
        /// plus Showpayment minus Showamt, and only for methods with changeflag 1. Example: Showamt
        /// 88, nothing paid yet, 100 typed in cash gives "12.00".
        /// </summary>
        private void TextChangedcommand(object obj)
        {
            if (!string.IsNullOrWhiteSpace(PayMoneyText))
            {
                if (bindpaywaylist.Where(a => a.IsSelected).Count() > 0 && !refundMode)
                {
                    PaywayinfoModel yPayway = bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault();
                    if (yPayway != null && yPayway.code != "02" && yPayway.code != "06" && yPayway.code != "07" && yPayway.code != "10")
                    {
                        decimal paymoney = 0;
                        decimal paymentVal = 0;
                        // Unparsable text counts as 0 here, so the change becomes "0.00" instead
                        // of failing.
                        decimal.TryParse(PayMoneyText, out paymentVal);

                        paymoney = paymentVal + Master.Showpayment;
                        if (paymoney > Master.Showamt && yPayway.changeflag == 1)
                        {
                            OddPayMoneyText = (paymoney - Master.Showamt).ToString("#0.00");
                        }
                        else
                        {
                            OddPayMoneyText = "0.00";
                        }
                    }
                }
            }
            if (refundMode)
            {
                // In refund mode the text is made negative, except for "0" and text ending in ".".
                // This lets the cashier keep typing decimals. Example: "5." is left alone, "5.5"
                // becomes "-5.5".
                if (!string.IsNullOrWhiteSpace(PayMoneyText) && PayMoneyText.Trim() != "0" && PayMoneyText.Substring(PayMoneyText.Length - 1, 1) != ".")
                {
                    try
                    {
                        PayMoneyText = (Math.Abs(Convert.ToDecimal(PayMoneyText)) * -1).ToString();
                    }
                    catch
                    {

                    }
                }
            }
            // With nothing due, typed text is discarded and the edit is not logged.
            if (Master.Dueinamt == 0)
            {
                PayMoneyText = "";
                return;
            }
            Log4NetService.NotesToFile("已修改付款金额:" + PayMoneyText);
        }

        /// <summary>
        /// 绑定支付方式
        /// </summary>
        /// <returns></returns>
        public void BindingPaybt()
        {
            // Loads the configured methods. In the mini edition, codes 07, 08, 09, 10 and 66 are
            // removed, walking backwards so that RemoveAt does not shift the index of items still
            // to be checked.
            paywaylist = payBusiness.GetPaywayinfolist();
            if (CommBusiness.IsMiniVerion == "1")
            {
                for (int i = paywaylist.Count - 1; i >= 0; i--)
                {
                    switch (paywaylist[i].code)
                    {
                        case "07"://优惠券支付
                        case "08"://小额零钱支付
                        case "09"://零钱支付
                        case "10"://挂账
                        case "66"://一卡通消费
                            paywaylist.RemoveAt(i);
                            break;
                        default:
                            break;
                    }
                }
            }
            // The first remaining method starts selected and gives PayName its initial value.
            bool First = true;
            foreach (PaywayinfoModel pay in paywaylist)
            {
                if (First)
                {
                    pay.IsSelected = true;
                    PayName = pay.name;
                    First = false;
                }
                //配色方案
                pay.ReturnBtColor = ReturnBtColor;
 
                // Each button is wrapped with selectAllfalsecommand as its callback and appended
                // to bindpaywaylist without clearing it. This method runs once from the
                // constructor; a second call would add a second set of buttons.
                PaywayinfoModel result = new PaywayinfoModel(selectAllfalsecommand, pay);
                bindpaywaylist.Add(result);
            }
        }

        /// <summary>
        /// 页面button切换闭包方法传参
        /// </summary>
        /// <param name="obj"></param>
        public void selectAllfalsecommand(object obj)
        {
            // Central handler for choosing a method. It closes the popup, refocuses the amount
            // box, handles leaving a member-card payment, applies the mode guards, moves the
            // selection, runs the method's dialog, and then refreshes totals, the currency rate
            // and the quick amounts. A method's dialog may settle the bill itself through Overpay.
            ShowMorePopup = false;
            PayMoneyIsFocused = true;
            #region 根据币种进行相应的操作

            PaywayinfoModel pay = (PaywayinfoModel)obj;
            // Leaving a member-card selection needs confirmation. If the cashier declines, the
            // handler returns with the card still selected.
            if (pay.code != Constants.PAY_MEMBERCARD)
            {
                #region 储卡支付后 取消支付
                //先前的"储卡支付币种"不能直接单击其它币种,需要取消储卡方式后才可更改支付币种
                PaywayinfoModel memberPayWay = bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault();
                if (memberPayWay != null && memberPayWay.code == Constants.PAY_MEMBERCARD)
                {
                    if (CMessageBox.Show("已刷储值卡\r\n请确认是否取消会员储卡结算", "", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
                    {
                        // The amount restored to the local balance is the drop in recorded 02
                        // payments. Example: 30 paid by card before and 0 after RemoveSalePayway
                        // adds 30 back to Member.nowmoney.
                        decimal memberPaidBefore = SalePaywaylist.Where(c => c.paycode == "02").Sum(c => c.rramt);
                        SalePaywaylist = payBusiness.RemoveSalePayway(Master, SalePaywaylist, memberPayWay);
                        if (Member != null)
                        {
                            Member.nowmoney += memberPaidBefore - SalePaywaylist.Where(c => c.paycode == "02").Sum(c => c.rramt);
                        }
                        PayMoneyText = Master.Dueinamt.ToString();//设置应缴金额
                    }
                    else
                    {
                        return;
                    }
                }
                #endregion
            }

            Log4NetService.NotesToFile("选择币种[" + pay.name + "]");

            // With nothing left to pay, any method click settles the bill through PayOk instead of
            // selecting.
            if (Master.Dueinamt == 0)
            {
                PayOk();
                return;
            }
            txtInputFocus.Invoke();
            // A method with stopflag 1 gets focus but no selection change and no dialog.
            if (pay.stopflag == 1)
            {
                return;
            }
            // In practice-cashier mode only code 01 gets past this point, which the message names
            // as cash.
            if (CommBusiness.GlobalTestGetMoney && pay.code != "01")
            {
                CMessageBox.Show("练习收银模式下，只能用现金结算！", 0);
                return;
            }

            #region 退货 不能选择 支付宝、微信付款方式
            // Codes 03 and 04 (WeChat and Alipay in the switch below) are refused for returns and
            // in refund mode.
            if (Program.zmmainVeiwModel.EnumTradeType == tradetype.退出 || refundMode)
            {
                if (pay.code == "03" || pay.code == "04")
                {
                    CMessageBox.Show(Constants.RefundModelWechatWarning, 0);
                    return;
                }
            }
            #endregion

            //退货（返点）币种选中问题
            if (pay.code != "08")
            {
                // Code 08 (small-change deposit) leaves the current selection alone.
                // SaveSmallChange then records the paid amount through selectAllfalseOkClose
                // against whatever method was selected before. Other codes move the selection to
                // the button with the clicked id.
                foreach (PaywayinfoModel bindpay in bindpaywaylist.Where(a => a.IsSelected))
                {
                    bindpay.IsSelected = false;
                }
                if (bindpaywaylist.Where(a => a.id == ((PaywayinfoModel)obj).id).Count() > 0)
                {
                    bindpaywaylist.Where(a => a.id == ((PaywayinfoModel)obj).id).FirstOrDefault().IsSelected = true;
                    PayName = bindpaywaylist.Where(a => a.id == ((PaywayinfoModel)obj).id).FirstOrDefault().name;
                }
            }
            // Most branches run their dialog and then reselect the first button, so the next typed
            // amount goes to the default method.
            switch (pay.code)
            {
                case "02"://会员卡
                    // msgFlag means a card must be read first. That applies when no member is
                    // loaded, its id is 0, its balance is not above zero, or the cashier declines
                    // to use the loaded member. The payment goes ahead only when a member is
                    // usable or MemberRead succeeds.
                    bool msgFlag = false;
                    if (Member == null || Member.id == 0 || Member.nowmoney <= 0)
                    {
                        msgFlag = true;
                    }
                    else if (CMessageBox.Show("已刷会员\r\n使用当前会员结算吗？", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                    {
                        msgFlag = true;
                    }
                    if (!msgFlag || MemberRead() > 0)
                    {
                        MemberPay(pay);
                        if (Master.Dueinamt == 0)
                        { PayOk(); }
                    }
                    // Stays on the member button only when the card covered everything. Otherwise
                    // the selection returns to the first method.
                    if (Master.Dueinamt != 0)
                    {
                        Selectfirstbtpay();
                    }
                    break;
                case "03"://微信
                    // With IsOnlinePayway "1", this branch shows the message and returns before
                    // WeChatPay is called.
                    if (Program.systemParam.IsOnlinePayway == "1")
                    {
                        CMessageBox.Show("微信已关闭二维码支付通道,请选择“支付宝支付”，或者设置为“扫码支付”", 0);
                        Selectfirstbtpay();
                        return;
                    }
                    else
                    {
                        WeChatPay();
                        Selectfirstbtpay();
                        break;
                    }
                case "04"://支付宝
                    AliPay();
                    Selectfirstbtpay();
                    break;
                case "05"://抹零
                    // After a rounding entry, the change is recomputed for the new due amount. The
                    // selection then returns to the last ordinary method, or to the first button
                    // if that method was one of the dialog-driven codes or points (payid 12).
                    RemoveZeroPay(pay);
                    TextChangedcommand(null);
                    if (sLastPayCode == "03" || sLastPayCode == "04" || sLastPayCode ==
                        "07" || sLastPayCode == "08" || sLastPayCode == "09" ||
                        sLastPayCode == "10" || sLastPayCode == "11" || sLastPayCode == "66" || sLastPayID == "12")
                    {
                        Selectfirstbtpay();
                    }
                    else
                    {
                        SelectSpecbtpay(sLastPayCode);
                    }
                    break;
                case "06"://银行卡
                    BankCardPay(pay);
                    Selectfirstbtpay();
                    break;
                case "07"://优惠券
                    FavourablePay(pay);

                    Selectfirstbtpay();
                    break;
                case "08"://小额零钱
                    SaveSmallChange(pay);
                    Selectfirstbtpay();
                    break;
                case "09"://零钱支付
                    SmallChangePay(pay);
                    Selectfirstbtpay();
                    break;
                case "10"://会员挂账
                    MemberOverPay(pay);
                    Selectfirstbtpay();
                    break;
                case "66"://一卡通消费
                    OneCardPay(pay);
                    Selectfirstbtpay();
                    break;
                default:
                    break;
            }
            // Points-to-cash is identified by payid rather than code, so it is handled after the
            // switch.
            if (pay.payid == "12")//积分抵现
            {
                PointToCashPay(pay);
                Selectfirstbtpay();
            }

            //结算切换支付币种时，上一个支付类型为曾经选中过的币种时，会造成问题
            if (pay.code != "05" && pay.code != "02")
            {
                //记录上个选择的非抹零和非会员卡支付币种
                sLastPayCode = pay.code;
                // Rounding and member card are not stored as the last method, so a rounding step
                // returns to the method used before them.
                sLastPayID = pay.payid;
            }

            // Refreshes both totals and the "more" highlight after the dialog has changed the
            // amounts.
            CalOtherPayTotal();
            MoreOtherPaybtChangeColor();
            // Master takes the selected method's rate, and typed text is divided by it. Example:
            // "100" with rate 0.5 becomes "200.00". The result stays in the box only in
            // pay-in-full or refund mode, because the next step clears it otherwise.
            if (bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault() != null)
            {
                Master.rate = bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault().rate;

                if (!string.IsNullOrWhiteSpace(PayMoneyText) && Master.rate != 0)
                {
                    PayMoneyText = (Convert.ToDecimal(PayMoneyText) / Master.rate).ToString("#0.00");
                }
            }
            if (Program.systemParam.PayAllMoney != "1" && !refundMode)
            {
                PayMoneyText = "";
            }
            Master.Dueinamt = Master.Dueinamt;
            if (Master.Dueinamt != 0)//已经结算完了还更改支付方式 会重新计算一遍，影响快捷付款金额，导致支付失败
            {
                RefreshFashPayText();
            }
            #endregion
        }

        #region 插件 DLL调用

        /// <summary>
        /// DLL调用
        /// </summary>
        /// <param name="sSendStr"></param>
        public void DllSendMsg(string sSendStr)
        {
            // Sends the message only when a process named ChangeScreen is running, and sends it at
            // most once, even if several such processes exist.
            string sCallBackStr = sSendStr;

            Process[] myArr = Process.GetProcesses();
            foreach (var item in myArr)
            {
                if (item.ProcessName.Equals("ChangeScreen"))
                {
                    ZMPrnSaleDLL.DLLSendMessage("TFChangeScreen", "切换主副屏", sCallBackStr);
                    return;
                }
            }
            return;
        }

        #endregion

        #region 微信支付
        /// <summary>
        /// 微信支付
        /// </summary>
        private void WeChatPay()
        {
            // QR payment needs a configured payment platform. Without one, the cashier gets a
            // notice and nothing is recorded.
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.无)
            {
                CMessageBox.Show(Constants.PayFlatError, 0);//通知：在线支付通道为空
                return;
            }
            // In scan mode ("0") the OnlinePay dialog is used. The listed service ids and login
            // account get a different channel label; all others get the WeChat label.
            if (Program.systemParam.IsOnlinePayway == "0")//1表示电脑生成二维码付款 0 表示扫码支付
            {
                OnlinePay wxpay = null;
                if (CommBusiness.GetSPID() == 59 || CommBusiness.GetSPID() == 3048 || CommBusiness.GetLastLoginAccount() == "00000218")//银联支付
                {
                    wxpay = new OnlinePay(Master, detailList, SalePaywaylist, "云闪付");
                }
                else
                {
                    wxpay = new OnlinePay(Master, detailList, SalePaywaylist, "微信支付");
                }
                // On success the dialog has already recorded the payment. Master and the entry
                // list are copied back from its view model, rounding is cleared if configured, the
                // box is prefilled with what is still owed, and Overpay runs to settle or to
                // prompt.
                if (wxpay.ShowDialog() == true)
                {
                    OnlinePayViewModels minfo = (OnlinePayViewModels)wxpay.DataContext;
                    Master = minfo.Master;
                    SalePaywaylist = minfo.salePaywaylist;
                    OddPayMoneyText = Master.change.ToString();
                    //clear抹零支付子流水
                    ClearRemoveZeroPay(Constants.PAY_WECHAT);
                    if (Master.Dueinamt > 0)
                    {
                        PayMoneyText = Master.Dueinamt.ToString();
                    }
                    else
                    {
                        PayMoneyText = "";
                    }
                    Overpay();
                }
            }
            else if (Program.systemParam.IsOnlinePayway == "1")//1表示电脑生成二维码付款 0 表示扫码支付
            {
                EWMOnlinePay wxpay = new EWMOnlinePay(Master, detailList, SalePaywaylist, "微信支付");
                if (wxpay.ShowDialog() == true)
                {
                    EWMOnlinePayVeiwModel minfo = (EWMOnlinePayVeiwModel)wxpay.DataContext;
                    Master = minfo.Master;
                    SalePaywaylist = minfo.salePaywaylist;
                    OddPayMoneyText = Master.change.ToString();
                    //clear抹零支付子流水
                    ClearRemoveZeroPay(Constants.PAY_WECHAT);
                    if (Master.Dueinamt > 0)
                    {
                        PayMoneyText = Master.Dueinamt.ToString();
                    }
                    else
                    {
                        PayMoneyText = "";
                    }
                    Overpay();
                }
            }
        }
        #endregion

        #region 支付宝支付

        /// <summary>
        ///支付宝支付
        /// </summary>
        private void AliPay()
        {
            // Same flow as WeChatPay, without the channel-label switch. In both QR modes the
            // Alipay label is passed to the dialog, and its updated header and entries are copied
            // back on success.
            OnlinePay zfbpay;
            bool dialogResult;
            OnlinePayViewModels minfo;
            EWMOnlinePay aliPay;
            EWMOnlinePayVeiwModel minfo2;
            bool dialogResult2;
            if (CommBusiness.PaymentPlat == EnumPaymentPlatForm.无)
            {
                CMessageBox.Show(Constants.PayFlatError, 0);//通知：在线支付通道为空
                return;
            }
            if (Program.systemParam.IsOnlinePayway == "0")//1表示电脑生成二维码付款 0 表示扫码支付
            {
                zfbpay = new OnlinePay(Master, detailList, SalePaywaylist, "支付宝支付");
                dialogResult = zfbpay.ShowDialog() == true;
                if (dialogResult)
                {
                    minfo = (OnlinePayViewModels)zfbpay.DataContext;
                    Master = minfo.Master;
                    SalePaywaylist = minfo.salePaywaylist;
                    OddPayMoneyText = Master.change.ToString();
                    //clear抹零支付子流水
                    ClearRemoveZeroPay(Constants.PAY_ALIPAY);
                    if (Master.Dueinamt > 0)
                    {
                        PayMoneyText = Master.Dueinamt.ToString();
                    }
                    else
                    {
                        PayMoneyText = "";
                    }
                    Overpay();
                }
            }
            else if (Program.systemParam.IsOnlinePayway == "1")//1表示电脑生成二维码付款 0 表示扫码支付
            {
                aliPay = new EWMOnlinePay(Master, detailList, SalePaywaylist, "支付宝支付");
                dialogResult2 = aliPay.ShowDialog() == true;
                if (dialogResult2)
                {
                    minfo2 = (EWMOnlinePayVeiwModel)aliPay.DataContext;
                    Master = minfo2.Master;
                    SalePaywaylist = minfo2.salePaywaylist;
                    OddPayMoneyText = Master.change.ToString();
                    //clear抹零支付子流水
                    ClearRemoveZeroPay(Constants.PAY_ALIPAY);
                    if (Master.Dueinamt > 0)
                    {
                        PayMoneyText = Master.Dueinamt.ToString();
                    }
                    else
                    {
                        PayMoneyText = "";
                    }
                    Overpay();
                }
            }
        }
        #endregion

        #region 银行卡payid06
        private void BankCardPay(PaywayinfoModel Payway)
        {
            //退货模式下退多少钱，退款金额就是可用金额
            decimal dueinamt = payBusiness.GetDueinamt(Master, Constants.PAY_BANKCARD);
            // Opens the card dialog with the amount the bank card may take, as computed by
            // payBusiness for this method.
            UpCardPay card = new UpCardPay(dueinamt);
            if (card.ShowDialog() == true)
            {
                //clear抹零支付子流水
                ClearRemoveZeroPay(Constants.PAY_BANKCARD);
                // The voucher number is set on the shared button before the entry is recorded, so
                // the entry carries it. It is cleared afterwards so a later entry on the same
                // button does not reuse it.
                Payway.voucher = card.dvm.pzhTagTextBoxText;
                PayMoneyText = card.dvm.fkTagTextBoxText;
                selectAllfalseOkClose(Payway.code, PayMoneyText);
                Payway.voucher = "";
            }
        }
        #endregion

        #region 会员卡支付payid02

        /// <summary>
        /// Charges the card only in local state. The balance is lowered and an 02 entry is
        /// recorded; the server charge is sent later by CheckMemberOnlinePay during Overpay. With
        /// payway null it selects the member button itself, which is how the constructor and
        /// memberReadClickCommand call it.
        /// </summary>
        private void MemberPay(PaywayinfoModel payway = null)
        {
            // The guards run in order: something due, a member loaded, stored value enabled, a
            // balance for non-refund sales, a recharge history for refunds, and no coupon entry
            // that excludes card payment.
            if (Master.Dueinamt == 0)
            {
                return;
            }
            if (Member == null)
            {
                return;
            }
            //没有打开会员消费
            if (CommBusiness.GetMachVipMoney() != "1")
            {
                CMessageBox.Show(Constants.MachVipMoneyCloseWarning, 0);
                return;
            }
            //不能退储值卡 ,不放在外面判断，需要判断是否是会员消费或退储值卡
            if (!refundMode && Member.isvipmoney == 1 && Member.nowmoney <= 0)
            {
                CMessageBox.Show(Constants.MemberNowMoneyNotEnoughWarning, 0);
                return;
            }
            if (refundMode && Member.alladdmoney <= 0)
            {
                CMessageBox.Show(Constants.MemberRefundNotAddMoneyWarning, 0);
                return;
            }
            if (SalePaywaylist != null)
            {
                if (SalePaywaylist.Where(c => c.payid == Constants.PAY_FAVOURABLE && c.favcardnotpay == 1).Count() > 0)  //当优惠券有不包含会员卡设置时，限制会员卡参与支付
                {
                    CMessageBox.Show(Constants.MemberCardFavourPayWarning, 0);
                    return;
                }
            }
            //退货模式下不对储值卡余额判断
            if (!refundMode && Member.nowmoney <= 0)
            {
                // Outside refund mode an empty card stops here without a message; the warning
                // above only covers stored-value members.
                return;
            }
            // Offline, the sale path warns and stops. Refund mode stops silently, because the
            // balance cannot be checked.
            if (!Program.systemParam.IsOnline)
            {
                if (!refundMode)
                {
                    CMessageBox.Show("网络已断开，查询储卡余额失败，无法使用会员卡余额支付!", 3, "请收取【现金】！");
                }
                //退货模式查询余额要取消平台交互
                return;
            }
            // The most the card may take for this bill, as computed by payBusiness for this
            // method.
            decimal sumamt = payBusiness.GetDueinamt(Master, Constants.PAY_MEMBERCARD);
            //检查余额
            if (Member.nowmoney - sumamt < 0)
            {
                // A balance below that amount needs the cashier's consent. The amount is capped to
                // the balance further down.
                if (CMessageBox.Show("储卡余额：" + Member.nowmoney.ToString() + "," + Constants.NotCanPayByMemberCard, "提示", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    return;
                }
            }
            // Called without a button: clears the selection and selects the 02 button. If no such
            // button exists, nothing is charged.
            if (payway == null)
            {
                //退货（返点）币种选中问题
                foreach (PaywayinfoModel bindpay in bindpaywaylist.Where(a => a.IsSelected))
                {
                    bindpay.IsSelected = false;
                }
                var member = bindpaywaylist.Where(c => c.code == "02").FirstOrDefault();
                if (member == null)
                {
                    return;
                }
                member.IsSelected = true;
                payway = member;
            }
            // Uses the same conditions as ClearRemoveZeroPay, which runs below. When rounding is
            // about to be removed, the amount becomes the full unrounded due amount instead of the
            // typed one.
            if (Program.systemParam.PayAllMoney == "1" && Member.nowmoney > 0 && ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.AmountHandleType == "0" && ComBusinessLayer.BaseBusiness.CommBusiness.systemParam.OnlinePayNotRemoveZero == "1" && Master.RemoveZero != 0)
            { //关闭抹零，开启储值卡支付直接全款结算
                PayMoneyText = sumamt.ToString();
            }

            // An empty or zero amount box means "pay what the card may take".
            if (string.IsNullOrWhiteSpace(PayMoneyText) || Convert.ToDecimal(PayMoneyText) == 0)
            {
                PayMoneyText = sumamt.ToString();
            }
            decimal paymoney = Convert.ToDecimal(PayMoneyText);
            //退货模式下储卡消费限制不起作用
            if (!refundMode)
            {
                // The limit returns -99999 when the bill is below the member's minimum spend, and
                // stops the payment. A positive limit caps the amount. Then the balance and the
                // due amount cap it again. Example: 80 due, balance 50, empty box gives 80, which
                // is capped to 50.
                decimal vipSaleLimitAmount = memberBusiness.GetVIPSaleLimitAmount(Member, Master.Showamt);

                if (vipSaleLimitAmount > 0)
                {
                    if (paymoney > vipSaleLimitAmount)
                    {
                        paymoney = vipSaleLimitAmount;
                    }
                }
                else if (vipSaleLimitAmount == -99999)
                {
                    CMessageBox.Show("已限制最低消费[" + Member.salelimitamt + "]元才能使用储值卡付款！", 3, "请收取【现金】！");
                    return;
                }
                //不能超过储值卡余额
                if (Member.nowmoney < paymoney)
                {
                    paymoney = Member.nowmoney;
                }
                if (paymoney > sumamt)//防止超额支付
                {
                    paymoney = sumamt;
                }
                //检查储卡消费金额限制
                if (CheckMemberSaleLimit(paymoney) < 0)
                {
                    return;
                }
            }
            // With card-pays-all enabled, the capped amount must equal the full bill total
            // (Showamt). Otherwise nothing is charged.
            if (Program.systemParam.CardPayAllMoney == "1" && paymoney != Master.Showamt)
            {
                CMessageBox.Show("已启用【储卡消费必须付全款】", 0);
                return;
            }
            // The password dialog appears only for stored-value members with a password, when the
            // parameter is on, and not in refund mode.
            if (!refundMode && Program.systemParam.VipPassword == "1" && Member.isvipmoney == 1 && !string.IsNullOrWhiteSpace(Member.password))
            {
                //输入储值卡密码
                MemberInputPWD memberinputPWD = new MemberInputPWD(Member.password);
                if (memberinputPWD.ShowDialog() == false)
                {
                    return;
                }
            }
            //修改储值卡余额
            Member.nowmoney -= paymoney;
            //新增储值支付子流水
            payway.vipid = Member.vipid;
            // The button is stamped with the member's details and the balance after this charge.
            // CheckMemberOnlinePay later adds payamt back to vipnowmoney to send the balance from
            // before the charge.
            payway.vipno = Member.vipno;
            payway.vipname = Member.vipname;
            payway.vipnowmoney = Member.nowmoney;
            payway.viptypeid = Member.typeid;
            PayMoneyText = paymoney.ToString();
            //clear抹零支付子流水
            ClearRemoveZeroPay(Constants.PAY_MEMBERCARD);
            //结算
            object[] xResult = payBusiness.PayCalculation(Master, bindpaywaylist, PayMoneyText);
            // The header is recomputed with the final amount in the box before the entry is
            // recorded with the same amount.
            Master = (t_sale_master_Model)xResult[0];
            bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
            SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, payway, Master.saleid, 0, paymoney);

            // The box is reset for the next step: it shows the new remaining amount under
            // pay-in-full, and is empty otherwise.
            if (Program.systemParam.PayAllMoney == "1")//设置应缴金额
            {
                PayMoneyText = Master.Dueinamt.ToString();
            }
            else
            {
                PayMoneyText = "";
            }
            Master.Dueinamt = Master.Dueinamt;
        }
        #endregion

        #region 会员读取
        /// <summary>
        /// 会员读取
        /// </summary>
        /// <returns></returns>
        private int MemberRead()
        {
            // Reads a member by face or by card dialog and checks card status and expiry. It loads
            // the member, applying member pricing to the sale when no payment has been made yet,
            // and returns 1. Cancel, no member found, an inactive card or an expired card all
            // return -1 and leave the current member unchanged.
            MemberInfoModel result = null;
            if (Program.systemParam.MemberFace == 1)
            {

                result = FaceService.MemberFaceDetect();
            }
            else
            {
                MemberRead vip = new MemberRead(EnumMemberReadType.微信扫码, true, Master.Dueinamt);
                if (vip.ShowDialog() == false)
                {
                    return -1;
                }
                MemberReadViewModel jz = (MemberReadViewModel)vip.DataContext;
                result = jz.Member;
            }
            if (result == null)
            {
                return -1;
            }
            if (result.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0);//会员状态无效
                return -1;
            }
            // Expiry is checked only for members with validflag 1 and a real end date; an empty or
            // minimum date means no end.
            if (result.validflag == 1)
            {
                if (result.validdate != null && result.validdate != DateTime.MinValue)//会员结束日期，为空不去判断
                {
                    if (CommBusiness.GetDateTimeNow() > result.validdate)
                    {
                        CMessageBox.Show(Constants.MemberValidWarning, 0);
                        return -1;
                    }
                }
            }
            if (Program.zmmainVeiwModel.MemberInfo == null)
            {
                // If only rounding entries exist, member pricing is applied on the main window and
                // the sale is reloaded, because prices and gift lines may change. Once another
                // method has been used, the member is only attached, so amounts already paid stay
                // valid.
                if (SalePaywaylist.Where(c => c.paycode != "05").Count() <= 0)//当前已经选择币种不应该调用 促销满百赠
                {
                    //前端主页面Member Info如果这里不赋值的话，促销判断不了会员信息。
                    Program.zmmainVeiwModel.MemberSale(result);
                    ReloadSaleInfo();
                }
                else//已经选择了储值卡等后续币种，价格不一样，明细数量也不一样
                {
                    Program.zmmainVeiwModel.SetMemberInfo(result);
                }

                //会员刷卡后需要通知前台小票显示会员号和姓名
                Master.vipid = result.vipid;
                // The header carries the member so that the receipt shows number and name. This is
                // done only when the main window had no member.
                Master.vipno = result.vipno;
                Master.vipname = result.vipname;
            }
            if (Member == null)
            {
                Member = new MemberInfoModel();
            }
            Member = result.DeepClone();

            //退货（返点）特殊处理修改储值卡余额
            if (SalePaywaylist.Count > 0)
            {
                // The fresh balance is reduced by 02 payments already recorded for this member on
                // this bill (sale mode only), and the credit limit by 10 entries. Example: card
                // reads 100, an earlier 30 card entry gives nowmoney 70.
                if (!refundMode)
                {
                    decimal saleamt = SalePaywaylist.ToList().FindAll(c => c.vipid == Member.vipid && c.paycode == "02").Sum(c => c.rramt);
                    if (saleamt > 0)
                    {
                        Member.nowmoney -= saleamt;
                    }
                }
                decimal saleamt2 = SalePaywaylist.ToList().FindAll(c => c.vipid == Member.vipid && c.paycode == "10").Sum(c => c.rramt);
                if (saleamt2 > 0)
                {
                    Member.overmoney -= saleamt2;
                }
            }

            return 1;
        }
        #endregion

        #region 手动抹零
        private void RemoveZeroPay(PaywayinfoModel Payway)
        {
            // Manual rounding needs the amount-adjustment permission and something still owed.
            Models.DBModels.PermissionResult permmsg = CommViewModel.CheckPermission(EnumPermission.金额调整, null, true);
            if (!permmsg.permission)
            {
                return;
            }
            if (Master.Dueinamt <= 0)
            {
                return;
            }

            // 抹零之前已经抹的
            decimal RemoveZero = SalePaywaylist.Where(c => c.paycode == "05").Sum(c => c.rramt);
            //相同支付方式抹零操作
            RemoveZero removeZero = new RemoveZero(Master.ShowDueinamt, RemoveZero / Master.rate);//将已抹金额传到已抹金额文本框
            // The dialog shows the rounding already taken, divided by the current rate so it
            // appears in the selected currency, along with the current total.
            RemoveZeroVeiwModel minfo = (RemoveZeroVeiwModel)removeZero.DataContext;
            decimal showamt = Master.Showamt;
            minfo.YSText = showamt.ToString("#0.00");//应收文本
            if (removeZero.ShowDialog() == true)
            {
                RemoveZeroVeiwModel removeZeroModel = (RemoveZeroVeiwModel)removeZero.DataContext;
                // An empty entry counts as 0. The entered value is multiplied by the rate, so the
                // stored rounding is in the base currency.
                decimal removevalue = (Convert.ToDecimal(string.IsNullOrWhiteSpace(removeZeroModel.RemoveZeroText) ? "0" : removeZeroModel.RemoveZeroText)) * Master.rate;
                Master.RemoveZero += removevalue;
                Master.Dueinamt = Master.Dueinamt;
                // Kept separately so that InitHandleAmount can re-add it if ReloadSaleInfo
                // rebuilds the header.
                HandRemoveZeroAmt += removevalue;
                bindpaywaylist.Where(a => a.code == "05").FirstOrDefault().payamt = Master.RemoveZero;
                Log4NetService.NotesToFile("账单" + Master.billno + " 已手动抹零，本次抹零金额：" + removevalue + "元，本单累计抹零金额：" + Master.RemoveZero + "元");
                // The new rounding is spread or recorded, and then the quick amounts are rebuilt
                // for the lower due amount.
                RemoveZeroPayFinal(removevalue);
                GetFastPayText();
                InihandyMoney();
            }
        }
        #endregion

        #region 最终手动抹零支付 前端有两种抹零处理 1）全部总金额抹零  2. 按商品明细抹零，总金额分配，然后重新计算所有商品的抹零金额
        /// <summary>
        /// Applies rounding in one of two ways. With AmountHandleType "0" one rounding entry is
        /// recorded for this step's amount. Otherwise the running total Master.RemoveZero is spread
        /// over the detail lines, and their rrprice and roundamt are rewritten. The lists built
        /// here hold the same line objects as detailList, so the edits land in the sale itself.
        /// </summary>
        private void RemoveZeroPayFinal(decimal removezero)
        {
            //总金额抹零计算
            if (Program.systemParam.AmountHandleType == "0")
            {
                var result = payBusiness.InsertSalePaywayList(SalePaywaylist, bindpaywaylist.Where(a => a.code == "05").FirstOrDefault(), Master.saleid, 0, removezero);
                SalePaywaylist = result;
                return;
            }

            // With no detail lines, line rounding is skipped and the header's roundamt is not
            // updated.
            if (detailList.Count() > 0)
            {
                // Target amount after rounding; the proportional branch shares it across lines by
                // the ratio to retailamt.
                decimal sumpaymoney = Master.amt - Master.RemoveZero;
                decimal rate = 0;
                decimal sumround = 0;
                decimal sumremovezero = 0;
                decimal sumdiscamt = 0;
                if (Master.retailamt != 0)//计算抹零比率 
                {
                    rate = Math.Round(sumpaymoney / Master.retailamt, 6);
                }
                // The greedy branch is used when the ratio is 0 or the bill mixes returned and
                // sold lines. Only lines with positive qty take rounding.
                if (rate == 0 || (detailList.Where(c => c.qty < 0).Count() > 0 && detailList.Where(c => c.qty > 0).Count() > 0))//处理退货分两排情况
                {
                    List<t_sale_detail_Model> detailsale = new List<t_sale_detail_Model>();
                    if (detailList.Where(c => c.qty > 0).Count() > 0)
                    {
                        detailsale = detailList.ToList().FindAll(c => c.qty > 0);
                    }
                    for (int i = 0; i < detailsale.Count(); i++)
                    {
                        decimal roundamt = 0;//商品抹零金额
                        decimal remove = Master.RemoveZero - sumround;
                        // Each line takes as much of the remaining rounding as its amount allows,
                        // and the last line takes whatever is left. Example: rounding 1.5 over
                        // lines of 1.0 and 5.0 gives 1.0 and 0.5.
                        if (i == detailsale.Count - 1)//剩余抹零金额分配给最后一个商品
                        {
                            roundamt = remove;
                        }
                        else
                        {
                            if (detailsale[i].rramt > remove)
                            {
                                roundamt = remove;
                            }
                            else
                            {
                                roundamt = detailsale[i].rramt;
                            }
                        }
                        // New unit price is the line amount minus its rounding, divided by qty,
                        // kept to 6 decimals.
                        decimal rrrdetailamt = Math.Round((detailsale[i].rramt - roundamt), 2);
                        detailsale[i].rrprice = Math.Round(rrrdetailamt / detailsale[i].qty, 6);
                        detailsale[i].roundamt = roundamt;
                        sumround += roundamt;
                    }
                }
                else
                {
                    List<t_sale_detail_Model> detailsale = detailList.ToList();
                    if (detailsale.Count() > 0)
                    {
                        for (int i = 0; i < detailsale.Count(); i++)
                        {
                            // Each line's new amount is sellamt times the ratio, to 2 decimals.
                            // The last line absorbs the remainders, so the sums match exactly.
                            // Example: amt 100, rounding 0.5, retailamt 100 gives ratio 0.995; a
                            // 60 line becomes 59.70 with 0.30 rounding, and the last 40 line gets
                            // 0.20 and 39.80.
                            decimal rrrdetailamt = Math.Round((detailsale[i].sellamt * rate), 2);
                            decimal round = Math.Round((detailsale[i].rramt - rrrdetailamt), 2);

                            if (i == detailsale.Count - 1)//最后一个商品处理：总抹零-前面所有商品已经抹的零
                            {
                                round = Master.RemoveZero - sumround;
                                rrrdetailamt = sumpaymoney - sumremovezero;
                            }
                            detailsale[i].rrprice = Math.Round(rrrdetailamt / detailsale[i].qty, 6);
                            detailsale[i].roundamt = round;
                            sumround += round;
                            sumremovezero += rrrdetailamt;
                        }
                    }
                }
                // Both header fields take the running rounding total, not just this step's amount.
                Master.roundamt = Master.RemoveZero;//记录本次零头
                Master.roundamtbydetail = Master.RemoveZero;
            }
        }
        #endregion

        #region 小额零钱保存 payid = 08
        private void SaveSmallChange(PaywayinfoModel Payway)
        {
            //判断找零零钱余额是否足够
            decimal oddchange = string.IsNullOrWhiteSpace(OddPayMoneyText) ? 0 : Convert.ToDecimal(OddPayMoneyText);

            // A deposit needs a loaded member and some change to give.
            if (Member == null)
            {
                CMessageBox.Show(Constants.PaySmallChangefaile, "", CMessageBoxButton.OK);
                return;
            }
            //小于0就不能存入零钱
            if (oddchange <= 0)
            {
                return;
            }
            // The dialog offers the whole change as the default deposit.
            SmallChange sc = new SmallChange(oddchange, SmallChangeType.存入, Member, Master.billno, oddchange, 0);
            if (sc.ShowDialog() == true)
            {
                // The deposit is stored as a negative amount. Example: change 3.6 with 0.6
                // deposited gives result -0.6, pocketmoney +0.6 and change 3.0.
                decimal result = Math.Abs(sc.sv.SmallChangeMoneytx) * -1;
                Member.pocketmoney += Math.Abs(result);
                Master.change = oddchange + result;
                //新增零钱支付子流水
                Payway.vipid = Member.vipid;
                Payway.vipno = Member.vipno;
                Payway.vipname = Member.vipname;
                Payway.vipnowmoney = Member.nowmoney;
                Payway.viptypeid = Member.typeid;
                Payway.vippocketmoney = Member.pocketmoney;
                // The 08 entry and the 08 button both carry the negative amount. Overpay leaves 08
                // out of Master.payment.
                SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, bindpaywaylist.Where(a => a.code == "08").FirstOrDefault(), Master.saleid, 0, result);
                bindpaywaylist.Where(a => a.code == "08").FirstOrDefault().payamt += result;
                // Records the paid amount against the method selected before the click, as the
                // IsSmallChange path of selectAllfalseOkClose uses the selected button. This needs
                // a number in the amount box.
                selectAllfalseOkClose(Payway.code, Math.Abs(Convert.ToDecimal(PayMoneyText)).ToString(), true);
            }
        }
        #endregion

        #region 零钱支付 payid = 09

        /// <summary>
        /// 零钱支付
        /// </summary>
        /// <param name="Payway"></param>
        private void SmallChangePay(PaywayinfoModel Payway)
        {
            // Reads a card if no member is loaded; it stops if none is obtained.
            if (Member == null)
            {
                MemberRead();
                if (Member == null)
                {
                    return;
                }
            }
            //先会员支付再读卡，因为先读卡 零钱已经没了
            if (Member.pocketmoney <= 0)
            {
                CMessageBox.Show("零钱余额为零无法支付");
                return;
            }

            //查找会员支付密码
            if (Program.systemParam.VipPassword == "1" && Member.isvipmoney == 1 && !string.IsNullOrWhiteSpace(Member.password))
            {
                //输入储值卡密码
                MemberInputPWD memberinputPWD = new MemberInputPWD(Member.password);
                if (memberinputPWD.ShowDialog() == false)
                {
                    return;
                }
            }

            // The dialog's maximum is the smaller of the pocket balance and the amount due. The
            // pocket is debited on the server later, by LQZF during Overpay.
            SmallChange sc = new SmallChange(Member.pocketmoney < Master.Dueinamt ? Member.pocketmoney : Master.Dueinamt, SmallChangeType.支付, Member, Master.billno,0,Master.Dueinamt);
            if (sc.ShowDialog() == true)
            {
                // Paying from the pocket never exceeds the due amount here, so the change is set
                // to zero.
                Member.pocketmoney -= sc.sv.SmallChangeMoneytx;
                Master.change = 0;//零钱支付大于金额时肯定没有找零
                //新增零钱支付子流水
                Payway.vipid = Member.vipid;
                Payway.vipno = Member.vipno;
                Payway.vipname = Member.vipname;
                Payway.vipnowmoney = Member.nowmoney;
                Payway.viptypeid = Member.typeid;
                Payway.vippocketmoney = Member.pocketmoney;
                selectAllfalseOkClose(Payway.code, Math.Abs(sc.sv.SmallChangeMoneytx).ToString());
            }
        }
        #endregion

        #region 选中第一个币种支付
        /// <summary>
        /// 选中第一个币种支付
        /// </summary>
        public void Selectfirstbtpay()
        {
            // With no buttons, only the focus step runs.
            if (bindpaywaylist.Count() > 0)
            {
                foreach (PaywayinfoModel bindpay in bindpaywaylist.Where(a => a.IsSelected))
                {
                    bindpay.IsSelected = false;
                }
                bindpaywaylist.FirstOrDefault().IsSelected = true;
                PayName = bindpaywaylist.FirstOrDefault().name;
            }
            if (txtInputFocus != null)
            {
                txtInputFocus.Invoke();
            }
        }
        /// <summary>
        /// Selects the button with the given code. With an unknown code every button ends up
        /// unselected, which later steps that look for the selected method must tolerate.
        /// </summary>
        public void SelectSpecbtpay(string sPayCode)
        {
            if (bindpaywaylist.Count() > 0)
            {
                foreach (PaywayinfoModel bindpay in bindpaywaylist.Where(a => a.IsSelected))
                {
                    bindpay.IsSelected = false;
                }
                if (bindpaywaylist.Where(a => a.code == sPayCode).FirstOrDefault() != null)
                {
                    bindpaywaylist.Where(a => a.code == sPayCode).FirstOrDefault().IsSelected = true;
                    PayName = bindpaywaylist.Where(a => a.code == sPayCode).FirstOrDefault().name;
                }
            }
            if (txtInputFocus != null)
            {
                txtInputFocus.Invoke();
            }
        }

        #endregion

        #region 弹出支付弹框判断货币类型

        /// <summary>
        /// 弹出支付弹框判断货币类型
        /// </summary>
        /// <param name="Code"></param>
        public void selectAllfalseOkClose(string Code, string PayMoney, bool IsSmallChange = false)
        {
            // Recomputes the header from the paid text and records an entry with the computed
            // change. Small-change mode records it on the selected button; otherwise it goes on
            // the button whose code matches. The box is then cleared, and the bill settles when
            // nothing is due.
            object[] xResult = payBusiness.PayCalculation(Master, bindpaywaylist, PayMoney, IsSmallChange);
            Master = (t_sale_master_Model)xResult[0];
            bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
            PayMoneyText = PayMoney;
            OddPayMoneyText = Master.change.ToString();
            if (IsSmallChange)
            {
                SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault(), Master.saleid, string.IsNullOrWhiteSpace(OddPayMoneyText) ? 0 : Convert.ToDecimal(OddPayMoneyText), string.IsNullOrWhiteSpace(PayMoney) ? 0 : Convert.ToDecimal(PayMoney));
            }
            else
            {
                SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, bindpaywaylist.Where(a => a.code == Code).FirstOrDefault(), Master.saleid, string.IsNullOrWhiteSpace(OddPayMoneyText) ? 0 : Convert.ToDecimal(OddPayMoneyText), string.IsNullOrWhiteSpace(PayMoney) ? 0 : Convert.ToDecimal(PayMoney));
            }
            PayMoneyText = "";
            if (Master.Dueinamt == 0)
            {
                Overpay();
            }

        }
        #endregion

        #region 零钱支付

        /// <summary>
        /// 零钱支付
        /// </summary>
        private bool LQZF()
        {
            // Debits the pocket on the server for all 09 entries together. Example: entries of 2
            // and 1.5 send "-3.5". It returns false both on failure and when there are no 09
            // entries; Overpay calls it only when such entries exist.
            bool flag = false;
            if (SalePaywaylist.Where(a => a.paycode == "09").FirstOrDefault() != null)
            {
                decimal payamt = 0;
                foreach (var payinfo in SalePaywaylist.Where(a => a.paycode == "09"))
                {
                    payamt += payinfo.payamt;
                }

                //调用会员服务接口
                BusunessResult result1 = memberBusiness.VipSmallChange(Member, (Math.Abs(payamt) * -1).ToString(), Master.billno);
                if (result1.Success)
                {
                    flag = true;
                }
                else
                {
                    CMessageBox.Show("零钱支付失败: " + result1.Message);
                }
            }
            return flag;
        }
        #endregion

        #region 其他支付按钮处理
        private void OthserbtClickcommand2(object obj)
        {
            // Second binding for the same toggle; the parameter is ignored.
            OthserbtClickcommand(null);
        }
        /// <summary>
        /// 左下角其他支付按钮
        /// </summary>
        /// <param name="obj"></param>
        private void OthserbtClickcommand(object obj)
        {
            // Toggles the extra button row between hidden (0) and 66 high. Setting NGBar also
            // refreshes the "other" highlight.
            if (NGBar.Value == 0)
            {
                NGBar = new GridLength(66);
            }
            else
            {
                NGBar = new GridLength(0);
            }

            // The totals follow the row: closed shows the "other" total, open shows the "more"
            // total.
            if (NGBar.Value == 0)
            {
                OtherTotalPayMoneyVisible = Visibility.Visible;
                MoreTotalPayMoneyVisible = Visibility.Collapsed;
            }
            else
            {
                OtherTotalPayMoneyVisible = Visibility.Collapsed;
                MoreTotalPayMoneyVisible = Visibility.Visible;
            }
        }

        #endregion

        #region 键盘按钮

        /// <summary>
        /// 键盘按钮
        /// </summary>
        /// <param name="obj"></param>
        private void ButtonBaseClickcommand(object obj)
        {
            // Dispatches by the button's Name. Backspace, the four quick amounts, close and OK are
            // named keys. Any other button is treated as a digit or decimal point and takes its
            // text from Content.
            Button button = obj as Button;
            if (button != null)
            {
                int len = 0;
                // Backspace edits only the amount box (TagTextType 1). One character or less
                // leaves it empty.
                if (button.Name == "keyBackspace")
                {
                    switch (TagTextType)
                    {
                        case 1:
                            len = 0;
                            if (PayMoneyText != null)
                            {
                                len = PayMoneyText.Length;
                            }
                            if (len > 1)
                            {
                                PayMoneyText = PayMoneyText.Substring(0, len - 1);
                            }
                            else
                            {
                                PayMoneyText = "";
                            }
                            PayMoneyIsFocused = true;
                            break;
                    }
                }

                else if (button.Name == "Money1")
                {
                    // Quick-amount buttons settle at once through FastMoneyPay with the amount
                    // shown on them.
                    FastMoneyPay(handyMoney1);
                }
                else if (button.Name == "Money2")
                {
                    FastMoneyPay(handyMoney2);
                }
                else if (button.Name == "Money3")
                {
                    FastMoneyPay(handyMoney3);
                }
                else if (button.Name == "Money4")
                {
                    FastMoneyPay(handyMoney4);
                }
                else if (button.Name == "keyClose")
                {
                    Log4NetService.NotesToFile(Master.billno + "取消结算");
                    BaseClose();
                }
                else if (button.Name == "keyOk")
                {
                    // Amounts above 1,000,000 are rejected before settling. Overpay has its own
                    // higher cap.
                    decimal result = 0;
                    if (!decimal.TryParse(PayMoneyText, out result))
                    {
                        PayMoneyText = "";
                    }
                    // Unparsable text is cleared, counts as 0 and goes on to PayOk.
                    if (result > 1000000)
                    {
                        CMessageBox.Show("付款金额输入过大！", 0);
                        return;
                    }
                    PayOk();
                }
                else
                {
                    // With nothing due, digit keys do nothing.
                    if (Master.Dueinamt == 0)
                    {
                        return;
                    }
                    switch (TagTextType)
                    {
                        case 1:
                            if (firstNumKeyboardClick)
                            {
                                PayMoneyText = "";//第一次是数字点击 要重置Paymone文本值
                            }
                            firstNumKeyboardClick = false;//修改第一次点击键盘状态为第二次
                            // A second decimal point is ignored.
                            if (button.Content.ToString().Equals(".") && PayMoneyText.Contains("."))//当输入点和已存在点不进行累加
                            {
                                break;
                            }
                            // In refund mode each digit keeps the text negative. A bare "." is
                            // appended without conversion, so "-5." can be continued. Example:
                            // "-5" and "3" give "-53".
                            if (refundMode)
                            {
                                PayMoneyText = PayMoneyText + button.Content;
                                if (!string.IsNullOrWhiteSpace(PayMoneyText))
                                {
                                    if (!button.Content.ToString().Equals("."))//点击小数点不转成负数
                                    {
                                        PayMoneyText = (Math.Abs(Convert.ToDecimal(PayMoneyText)) * -1).ToString();
                                    }
                                }
                                PayMoneyIsFocused = true;
                            }
                            else
                            {
                                PayMoneyText = PayMoneyText + button.Content;
                                PayMoneyIsFocused = true;
                            }
                            break;
                        case 2:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 快捷金额支付
        /// </summary>
        /// <param name="fastMoney">快捷金额</param>
        private void FastMoneyPay(string fastMoney)
        {
            // Nothing happens with nothing due, or with an empty or zero amount.
            if (Master.Dueinamt == 0)
            {
                return;
            }
            decimal moneyResult = 0;
            if (string.IsNullOrWhiteSpace(fastMoney)) return;
            decimal.TryParse(fastMoney, out moneyResult);

            if (moneyResult == 0) return;
            //快捷金额不能使用会员卡支付、第三方支付
            var pay = bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault();
            // With no selection the first button is chosen. If the list is empty, it returns.
            if (pay == null)
            {
                Selectfirstbtpay();
                pay = bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault();
                if (pay == null) return;
            }
            // Quick amounts are accepted only for methods without their own dialog; every code
            // handled by a dialog and points (payid 12) are refused.
            if (pay.code == "02" || pay.code == "03" || pay.code == "04" ||
                pay.code == "05" || pay.code == "06" || pay.code == "07" ||
                pay.code == "08" || pay.code == "09" || pay.code == "10" ||
                pay.code == "11" || pay.code == "66" || pay.payid == "12")
            {
                CMessageBox.Show("当前选择的币种不支持快捷支付", 0);
                return;
            }
            // The rate conversion here changes the typed text, but for TagTextType 1 the quick
            // amount overwrites it straight after.
            CalOtherPayTotal();
            if (bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault() != null)
            {
                Master.rate = bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault().rate;
                if (!string.IsNullOrWhiteSpace(PayMoneyText) && Master.rate != 0)
                {
                    PayMoneyText = (Convert.ToDecimal(PayMoneyText) / Master.rate).ToString();
                }
            }
            switch (TagTextType)
            {
                case 1:
                    PayMoneyText = fastMoney;
                    PayMoneyIsFocused = true;
                    break;
                case 2:
                    break;
            }

            // Settles immediately with the quick amount as the paid figure; no OK press is needed.
            Overpay();
        }
        #endregion

        #region 结算计算
        /// <summary>
        /// 结算计算
        /// </summary>
        private void Overpay()
        {
            Log4NetService.NotesToFile("进入结算Overpay");
            //先判断赠品促销等是否足够零头抵现，如果足够抵消零头则执行完结
            if (Master.Dueinamt <= 0 && SalePaywaylist.Where(c => c.paycode != "05").Count() > 0)
            {
                // Checks payments already stored for this saleid. If their rramt reaches the bill
                // total, the window closes as paid without saving again.
                var payinfos = payBusiness.GetsalePaywaylistBysaleid<t_sale_payway_Model>(Master.saleid);
                if (payinfos != null && payinfos.Count() > 0)
                {
                    if (payinfos.Sum(c => c.rramt) >= Master.amt)
                    {
                        BaseOkClose();
                        return;
                    }
                }
            }
            // Path for bills of the return type; other bills, including refund-mode sales, go to
            // the sale branch below.
            if (Master.billflag == (int)BillType.退货单)//退货
            {
                if (Master.Dueinamt != 0)
                {
                    if (string.IsNullOrWhiteSpace(PayMoneyText) || (!string.IsNullOrWhiteSpace(PayMoneyText) && Convert.ToDecimal(PayMoneyText) == 0))
                    {
                        CMessageBox.Show("请输入退款金额", "", CMessageBoxButton.OK);
                        return;
                    }
                }
                //退货付款金额不能大于应退金额
                if (!string.IsNullOrWhiteSpace(PayMoneyText))
                {
                    // The returned total, with this entry, may not exceed the bill in absolute
                    // value. Example: Showamt -50, paid -30, typing -30 gives 60 > 50, which is
                    // rejected.
                    if (Math.Abs(Master.payment + Convert.ToDecimal(PayMoneyText)) > Math.Abs(Master.Showamt))
                    {
                        CMessageBox.Show(Constants.PaymentReOverFlowWarning, 0);
                        return;
                    }
                }
                // An entry is recorded when something is still due, or for a zero-total bill, so
                // that even a zero return has one payment entry.
                if (Master.Dueinamt != 0 || Master.Showamt == 0)
                {
                    SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, bindpaywaylist.Where(a => a.IsSelected).First(), Master.saleid, string.IsNullOrWhiteSpace(OddPayMoneyText) ? 0 : Convert.ToDecimal(OddPayMoneyText), string.IsNullOrWhiteSpace(PayMoneyText) ? 0 : Convert.ToDecimal(PayMoneyText));
                }
                object[] xResult = payBusiness.RetPayCalculation(Master, bindpaywaylist, PayMoneyText);
                Master = (t_sale_master_Model)xResult[0];
                bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
                PayMoneyText = "";//清空付款金额

                if (SalePaywaylist.Count <= 0)//退货必须设置支付币种
                {
                    CMessageBox.Show(Constants.SalePaywayZeroCountWarning, 0);
                    Log4NetService.NotesToFile(Constants.SalePaywayZeroCountWarning);
                    return;
                }

                // The return is written only once the bill amount is zero or negative and nothing
                // is left due. Otherwise the window stays open for another refund entry. Member
                // refunds are sent only here, so an earlier entry is not sent again with each
                // later one.
                if (Master.amt <= 0 && Master.Dueinamt == 0)
                {
                    //调用会员服务
                    if (CheckMemberOnlinePay() < 0)
                    {
                        return;
                    }
                    Master.memo = Remarks;
                    // Rounding entries (05) are not counted as money paid.
                    Master.payment = SalePaywaylist.Where(c => c.paycode != "05").Sum(a => a.payamt);
                    Master.change = 0;

                    //如果是抹零模式，退货会导致按总金额抹零，而不是按商品价格抹零。
                    if (Master.roundamt != 0 && Program.systemParam.AmountHandleType != "0")
                    {
                        // In line-rounding mode the header total is rebuilt from the line amounts,
                        // so it matches the rounded lines.
                        Master.amt = detailList.Sum(c => c.rramt);
                        Master.roundamtbydetail = Master.roundamt;
                    }

                    //写入退货档
                    var result = returnBusiness.ProductReturninfo(Master, detailList, SalePaywaylist);
                    // The return call yields a result array: success flag, header, lines, entries
                    // and failure message, in that order.
                    if ((bool)result[0])
                    {
                        Master = (t_sale_master_Model)result[1];
                        detailList = (ObservableCollection<t_sale_detail_Model>)result[2];
                        SalePaywaylist = (ObservableCollection<t_sale_payway_Model>)result[3];
                        //cashDrawer
                        bool isCashBoxOpen = false;
                        foreach (var payinfo in SalePaywaylist)
                        {
                            if (payinfo.opendrawer == 1)
                            {
                                isCashBoxOpen = true;
                                break;
                            }
                        }
                        if (isCashBoxOpen)
                        {
                            try
                            {
                                PrnModelBusiness.OpenDrawerCmd(Program.sysCashBoxScreenParam.OpenCashierBoxPort, Program.sysPrnParam.PrnName, Program.sysCashBoxScreenParam.OpenCashierBoxCmd);
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("PrnModelBusiness.OpenDrawerCmd " + ex.ToString());
                            }
                        }
                        BaseOkClose();
                    }
                    else
                    {
                        // If the return is not saved, stored-value and city-card charges sent by
                        // CheckMemberOnlinePay are reversed.
                        MemberOnlineUnPay();
                        CMessageBox.Show((string)result[4], "");//退货支付失败提示
                        return;
                    }
                }

            }
            else//结算
            {
                // Sale path, also used for refund-mode sales: validate the typed amount,
                // optionally deposit or use the member's pocket change, record the entry, then
                // save once nothing is due.
                if (Master.Dueinamt != 0)
                {
                    if (string.IsNullOrWhiteSpace(PayMoneyText) || (!string.IsNullOrWhiteSpace(PayMoneyText) && Convert.ToDecimal(PayMoneyText) == 0))
                    {
                        CMessageBox.Show("请输入付款金额", "", CMessageBoxButton.OK);
                        return;
                    }
                }
                //判断找零不能大于100
                if (!string.IsNullOrWhiteSpace(OddPayMoneyText) && Program.systemParam.RetLessHundred == "1")
                {
                    // When the under-100 parameter is on, change of 100 or more is rejected.
                    if (Convert.ToDecimal(OddPayMoneyText) >= 100)
                    {
                        CMessageBox.Show("找零金额必须小于100元", 0);
                        return;
                    }
                }

                #region 判读输入付款金额是否异常
                if (!string.IsNullOrWhiteSpace(PayMoneyText))
                {
                    // Typed amounts above 9,999,999 are rejected. Outside refund mode, negative
                    // amounts are cleared and rejected.
                    if (Convert.ToDecimal(PayMoneyText) > 9999999)
                    {
                        CMessageBox.Show("单笔销售额过大\r\n请确认是否输入有误！", 0);
                        return;
                    }
                    else if (!refundMode && Convert.ToDecimal(PayMoneyText) < 0)
                    {
                        CMessageBox.Show("销售额不允许输入负数\r\n请重新输入", 0);
                        PayMoneyText = "";
                        return;
                    }
                }
                #endregion

                //退货模式下已付金额不能大于需要付的金额
                if (refundMode && !string.IsNullOrWhiteSpace(PayMoneyText))
                {
                    // In refund mode, the amount paid back may not exceed the bill in absolute
                    // value.
                    if (Math.Abs(Master.payment + Convert.ToDecimal(PayMoneyText)) > Math.Abs(Master.Showamt))
                    {
                        CMessageBox.Show(Constants.PaymentReOverFlowWarning, 0);
                        return;
                    }
                }

                #region 存零钱到会员账户

                //小额零钱存储作为零钱时，检查是否支持，如果支持则放零钱保存在零钱途径的流水
                decimal roamt = 0;//存储实际存入零钱金额
                decimal oddchange = string.IsNullOrWhiteSpace(OddPayMoneyText) ? 0 : Convert.ToDecimal(OddPayMoneyText);
                // Offers to deposit the fractional part of the change when the deposit-off
                // parameter is not "1", a member is loaded, the station is online, the cashier has
                // not declined before and the change has a fractional part. Example: 12.40 change
                // opens the dialog; 12.00 does not.
                if (Program.systemParam.MemberChangeSaveValue != "1" && Member != null && Program.systemParam.IsOnline && !cancelMemberChanedSave && oddchange > 0 && oddchange - Math.Floor(oddchange) != 0)// 当小数部分为零时不触发存储零钱
                {
                    PaywayinfoModel PaywayinfoSmall = bindpaywaylist.Where(a => a.code == "08").FirstOrDefault();
                    if (PaywayinfoSmall != null)
                    {
                        SmallChange sc = new SmallChange(oddchange, SmallChangeType.存入, Member, Master.billno, oddchange, 0);
                        if (sc.ShowDialog() == true)
                        {
                            // The deposit is negative. It is recorded as an 08 entry, and the
                            // header is recomputed while 08 is the selected button; then the first
                            // button is selected again. The change shown drops by the amount
                            // deposited.
                            roamt = Math.Abs(sc.sv.SmallChangeMoneytx) * -1;
                            Member.pocketmoney += Math.Abs(roamt);
                            Master.change = oddchange + roamt;
                            //新增零钱支付子流水
                            PaywayinfoSmall.vipid = Member.vipid;
                            PaywayinfoSmall.vipno = Member.vipno;
                            PaywayinfoSmall.vipname = Member.vipname;
                            PaywayinfoSmall.vipnowmoney = Member.nowmoney;
                            PaywayinfoSmall.viptypeid = Member.typeid;
                            PaywayinfoSmall.vippocketmoney = Member.pocketmoney;
                            SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, PaywayinfoSmall, Master.saleid, 0, roamt);
                            SelectSpecbtpay("08");
                            object[] xResult1 = payBusiness.PayCalculation(Master, bindpaywaylist, roamt.ToString());
                            Master = (t_sale_master_Model)xResult1[0];
                            Selectfirstbtpay();
                            OddPayMoneyText = Master.change.ToString();
                        }
                        else
                        {
                            // Declining sets cancelMemberChanedSave and returns. The dialog is not
                            // offered again in this window, and the cashier has to press OK again
                            // to settle.
                            cancelMemberChanedSave = true;
                            return;
                        }
                    }
                    else
                    {
                        Log4NetService.NotesToFile("自动零钱存储时，零钱存储币种无效");
                    }
                }
                else if (Program.systemParam.MemberChangePayValue == "2" && oddchange <= 0 && Member != null && Member.pocketmoney > 0)
                {
                    //如果指定使用零钱支付 和会员卡支付一样 变成子流水
                    if (Program.systemParam.IsOnline)
                    {
                        // Pays from the pocket when parameter "2" is set, there is no change, and
                        // the member's pocket is above zero. If the pocket covers the whole due
                        // amount, that amount is used. Otherwise the shortfall is the due amount
                        // minus the typed amount.
                        decimal changeMoney = 0;
                        decimal smallc = 0;
                        bool flag = false;
                        if (Member.pocketmoney >= Master.Dueinamt)//零钱比应付款多直接用应付款
                        {
                            changeMoney = Master.Dueinamt;
                            flag = true;
                        }
                        else//零钱不足应付款，应付金额-已付现金 = 差额
                        {
                            decimal yday = string.IsNullOrWhiteSpace(PayMoneyText) ? 0 : Convert.ToDecimal(PayMoneyText);
                            changeMoney = Master.Dueinamt - yday;
                            // Example: due 20.30 with 20 typed gives a shortfall of 0.30, which is
                            // used whole because it is not above 1. With 15 typed the shortfall is
                            // 5.30 and its fractional part 0.30 is checked, but the dialog is
                            // opened with the full 5.30.
                            if (changeMoney > 1)
                            {
                                smallc = changeMoney - Math.Floor(changeMoney);
                            }
                            else
                            {
                                smallc = changeMoney;//计算差额
                            }
                        }
                        if (Master.Dueinamt != 0)
                        {
                            if ((smallc != 0 && (Member.pocketmoney - smallc) > 0) || (flag))//计算零钱抵现差额 or 金额足够
                            {
                                PaywayinfoModel paywayinfo = bindpaywaylist.Where(a => a.code == "09").FirstOrDefault();
                                if (paywayinfo != null)
                                {
                                    // The pocket payment dialog opens only with a shortfall the
                                    // pocket can exceed, or when the pocket covers the whole due
                                    // amount.
                                    SmallChange sct = new SmallChange(changeMoney, SmallChangeType.支付, Member, Master.billno, 0, Convert.ToDecimal(changeMoney));
                                    if (sct.ShowDialog() == true)
                                    {
                                        //会员如果开启了会员输入密码
                                        if (Program.systemParam.VipPassword == "1" && Member.isvipmoney == 1 && !string.IsNullOrWhiteSpace(Member.password))
                                        {
                                            //输入储值卡密码
                                            MemberInputPWD memberinputPWD = new MemberInputPWD(Member.password);
                                            if (memberinputPWD.ShowDialog() == false)
                                            {
                                                return;
                                            }
                                        }
                                        // The pocket is debited locally, an 09 entry is recorded,
                                        // and the header is recomputed with 09 selected. The box
                                        // then shows what is still owed; the server debit waits
                                        // for LQZF.
                                        decimal smallamt = sct.sv.SmallChangeMoneytx;

                                        Member.pocketmoney -= smallamt;
                                        //新增零钱支付子流水
                                        paywayinfo.vipid = Member.vipid;
                                        paywayinfo.vipno = Member.vipno;
                                        paywayinfo.vipname = Member.vipname;
                                        paywayinfo.vipnowmoney = Member.nowmoney;
                                        paywayinfo.viptypeid = Member.typeid;
                                        paywayinfo.vippocketmoney = Member.pocketmoney;
                                        SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, paywayinfo, Master.saleid, 0, smallamt);
                                        SelectSpecbtpay("09");
                                        object[] xResult1 = payBusiness.PayCalculation(Master, bindpaywaylist, smallamt.ToString());
                                        Master = (t_sale_master_Model)xResult1[0];
                                        Selectfirstbtpay(); if (Master.Dueinamt > 0)
                                        {
                                            PayMoneyText = Master.Dueinamt.ToString();
                                        }
                                        else
                                        {
                                            PayMoneyText = "";
                                        }
                                    }
                                }
                                else
                                {
                                    Log4NetService.NotesToFile("自动零钱支付时，零钱支付币种无效");
                                }
                            }
                        }
                    }
                }

                #endregion

                //写入小票支付子表
                if (Master.Dueinamt != 0 || Master.Showamt == 0)
                {
                    // The typed amount is recorded against the selected button, with the current
                    // change. First() needs a selected button here.
                    PaywayinfoModel selectedPayway = bindpaywaylist.Where(a => a.IsSelected).First();
                    if (selectedPayway != null)
                    {
                        Log4NetService.NotesToFile("有未付金额时结算，币种：" + selectedPayway.name + "，付款：" + PayMoneyText);
                    }
                    SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, bindpaywaylist.Where(a => a.IsSelected).First(), Master.saleid, string.IsNullOrWhiteSpace(OddPayMoneyText) ? 0 : Convert.ToDecimal(OddPayMoneyText), string.IsNullOrWhiteSpace(PayMoneyText) ? 0 : Convert.ToDecimal(PayMoneyText));
                }

                if (SalePaywaylist.Count <= 0)//必须设置支付币种
                {
                    CMessageBox.Show(Constants.SalePaywayZeroCountWarning, 0);
                    Log4NetService.NotesToFile(Constants.SalePaywayZeroCountWarning);
                    return;
                }
                //小票有会员卡但没有VIPID直接报错
                t_sale_payway_Model mPayway = SalePaywaylist.Where(c => c.payid == "02" && string.IsNullOrWhiteSpace(c.vipid)).FirstOrDefault();
                // A member-card entry without a member id blocks settlement, so that no charge is
                // sent without an account.
                if (mPayway != null)
                {
                    CMessageBox.Show("会员卡结算后未记录正确的会员信息，请取消重新结算", 0);
                    return;
                }

                #region 结算支付
                // The header is recomputed from the typed text, and the change goes to the
                // customer display before the box is cleared.
                object[] xResult = payBusiness.PayCalculation(Master, bindpaywaylist, PayMoneyText);
                Master = (t_sale_master_Model)xResult[0];
                PayMoneyText = "";
                displayBusiness.DisplayHandle(Master.change.ToString(), DisplayInfoType.找零);
                bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
                PayMoneyText = "";//清空付款金额
                // Settles at zero, or also when overpaid outside refund mode.
                if (Master.Dueinamt == 0 || (!refundMode && Master.Dueinamt <= 0))
                {
                    // Server steps run in this order: coupons are verified, then points,
                    // on-account, stored value and city card, then the small-change debit. A
                    // failure stops at that step and returns without saving the sale. If the
                    // small-change debit or the save fails, the stored-value and city-card charges
                    // are reversed.
                    if (FinalFavourablePay() < 0)
                    {
                        return;
                    }
                    if (CheckMemberOnlinePay() < 0)
                    {
                        return;
                    }
                    Master.memo = Remarks;
                    // The 09 total decides whether the pocket debit has to be sent.
                    decimal smallChangeAmt = 0;
                    foreach (var payinfo in SalePaywaylist.Where(a => a.paycode == "09"))
                    {
                        smallChangeAmt += payinfo.payamt;
                    }
                    if (smallChangeAmt > 0 && !LQZF())//smallChange
                    {
                        MemberOnlineUnPay();
                        return;
                    }
                    // Master.payment excludes rounding (05) and pocket deposits (08).
                    Master.payment = SalePaywaylist.Where(c => c.paycode != "05" && c.paycode != "08").Sum(a => a.payamt); //小额零钱是用于给客户找回零钱使用，不是门店收款，故不能作为门店收入
                    //如果是抹零模式，退货会导致按总金额抹零，而不是按商品价格抹零。
                    if (Master.roundamt != 0 && Program.systemParam.AmountHandleType != "0")
                    {
                        Master.amt = detailList.Sum(c => c.rramt);
                        Master.roundamtbydetail = Master.roundamt;
                    }
                    if (refundMode)//退货保存负数
                    {
                        Master.change = 0;
                    }
                    // Saves header, lines and entries together. On failure the member charges are
                    // reversed and the window stays open.
                    if (payBusiness.SavePayInfo(Master, detailList, SalePaywaylist))
                    {
                        //cashDrawer
                        bool isCashBoxOpen = false;
                        foreach (var payinfo in SalePaywaylist)
                        {
                            if (payinfo.opendrawer == 1)
                            {
                                isCashBoxOpen = true;
                                break;
                            }
                        }
                        if (isCashBoxOpen)
                        {
                            try
                            {
                                PrnModelBusiness.OpenDrawerCmd(Program.sysCashBoxScreenParam.OpenCashierBoxPort, Program.sysPrnParam.PrnName, Program.sysCashBoxScreenParam.OpenCashierBoxCmd);
                            }
                            catch (Exception ex)
                            {
                                Log4NetService.NotesToFile("PrnModelBusiness.OpenDrawerCmd " + ex.ToString());
                            }
                        }
                        BaseOkClose();
                    }
                    else
                    {
                        MemberOnlineUnPay();
                    }
                }
                else
                {
                    //快捷支付金额刷新
                    RefreshFashPayText();
                }
                #endregion
            }
            // Runs on every path that reaches the end, including after a save, to refresh the
            // "other" and "more" totals.
            CalOtherPayTotal();
        }

        /// <summary>
        /// Rebuilds the candidate list and then the four buttons, in that order.
        /// </summary>
        private void RefreshFashPayText()
        {
            //快捷支付金额刷新
            GetFastPayText();
            InihandyMoney();
        }
        #endregion

        #region 支付方式
        /// <summary>
        /// 支付方式
        /// </summary>
        private void PayOk()
        {
            // If Overpay left something owed, the selection returns to the first button and the
            // text is converted by its rate.
            Overpay();
            if (Master.Dueinamt != 0)
            {
                Selectfirstbtpay();
                if (bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault() != null)
                {
                    Master.rate = bindpaywaylist.Where(a => a.IsSelected).FirstOrDefault().rate;
                    if (!string.IsNullOrWhiteSpace(PayMoneyText) && Master.rate != 0)
                    {
                        PayMoneyText = (Convert.ToDecimal(PayMoneyText) / Master.rate).ToString();
                    }
                }
            }
        }
        #endregion

        #region 窗体关闭
        /// <summary>
        ///  窗体关闭
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            // Cancels checkout through the base close; nothing recorded here is saved.
            BaseClose();
        }

        #endregion

        #region 初始化零头处理

        /// <summary>
        /// 初始化零头处理 最后修改抹零后重新计算一次 并且设置抹零支付金额
        /// </summary>
        private void InitHandleAmount()
        {
            // Re-adds manual rounding after the header was rebuilt, and spreads it again over the
            // lines.
            if (HandRemoveZeroAmt != 0)
            {
                Master.RemoveZero += HandRemoveZeroAmt;
                Master.Dueinamt = Master.Dueinamt;
                RemoveZeroPayFinal(HandRemoveZeroAmt);//处理每个明细头抹零计算明细档实收金额rr
            }
            // The 05 button shows the header rounding. In line-rounding mode the line-based
            // roundamt replaces it. This step looks the button up by payid, while other places use
            // the code.
            if (Master.RemoveZero != 0)
            {
                bindpaywaylist.Where(a => a.payid == "05").FirstOrDefault().payamt = Master.RemoveZero;//抹零支付金额
            }
            if (Master.roundamt != 0 && Program.systemParam.AmountHandleType != "0")
            {
                bindpaywaylist.Where(a => a.payid == "05").FirstOrDefault().payamt = Master.roundamt;
            }
        }

        /// <summary>
        /// 更新主页面销售信息
        /// </summary>
        private void ReloadSaleInfo()
        {
            // Starts again from the main window's lines and applies gift promotions for the newly
            // read member, because member pricing can change both lines and totals.
            detailList = Program.zmmainVeiwModel.detailList.DeepClone();
            //赠品促销
            detailList = PromotionService.GetPresent(Member, detailList);
            GetTotalDetailCount();//刷新条数件数
            Master = masterDB.RefreshMasterAmount(Program.zmmainVeiwModel.Master.DeepClone(), detailList.ToList());
            // Recorded entries are dropped before the amounts are refreshed. MemberRead calls this
            // only while no entry other than rounding exists.
            SalePaywaylist.Clear();//清空币种
            masterDB.RefreshHandleAmount(Master, SalePaywaylist);
            // Manual rounding has to be re-applied after the fresh header, before the quick
            // amounts are computed from its due amount.
            InitHandleAmount();//初始化最终抹零计算
            GetFastPayText();
            InihandyMoney();
            if (Program.systemParam.PayAllMoney == "1")//设置应缴金额
            {
                PayMoneyText = Master.Dueinamt.ToString();
            }
        }

        #endregion

        #region 会员信息读取
        public void memberReadClickCommand(
            object obj)
        {
            // Works only when no member is loaded; otherwise the click does nothing.
            if (Member != null)
            {
                return;
            }
            // A successful read goes straight to stored-value payment, and settles if that covered
            // the bill.
            if (MemberRead() > 0)
            {
                MemberPay();
                if (Master.Dueinamt == 0)
                {
                    PayOk();//保存销售单头档
                }
            }
            // The box is prefilled again under pay-in-full. If money is still owed, the selection
            // returns to the first method.
            if (Program.systemParam.PayAllMoney == "1")//设置应缴金额
            {
                PayMoneyText = Master.Dueinamt.ToString();
            }
            if (Master.Dueinamt != 0)
            {
                Selectfirstbtpay();
            }
        }
        #endregion

        #region 会员在线支付

        private int CheckMemberOnlinePay()
        {
            //测试环境下不需要调用会员服务传递信息
            if (CommBusiness.GlobalTestGetMoney)
            {
                // Practice-cashier mode sends nothing to the member service.
                return 1;
            }
            //积分抵现扣减积分
            List<t_sale_payway_Model> pointList = SalePaywaylist.ToList().FindAll(c => c.payid == "12" && !string.IsNullOrWhiteSpace(c.vipid));

            // Points entries carry the number of points in voucher, as PointToCashPay sets it, and
            // each is deducted on the server.
            foreach (t_sale_payway_Model payway in pointList)
            {
                BusunessResult resultfp = memberBusiness.MemberReducePoint(payway.vipid, payway.voucher, Master.billno);
                if (!resultfp.Success)
                {
                    CMessageBox.Show(resultfp.Message);
                    return -1;
                }

            }
            //会员挂账
            List<t_sale_payway_Model> memberAdds = SalePaywaylist.ToList().FindAll(c => c.paycode == "10" && !string.IsNullOrWhiteSpace(c.vipid));

            foreach (t_sale_payway_Model payway in memberAdds)
            {
                // On-account and stored-value calls send payamt plus vipnowmoney, which is the
                // balance before this bill's charge.
                decimal nowMoney = payway.vipnowmoney + payway.payamt;
                BusunessResult meberResper = memberBusiness.MemberOverMoney(payway.vipid, payway.vipno, payway.payid, payway.payname, payway.payamt, nowMoney, Master.billno);
                if (!meberResper.Success)
                {
                    CMessageBox.Show(meberResper.Message);
                    return -1;
                }
            }
            //会员储值消费
            int i = 0;
            // Stored-value charges are numbered from 1 in list order. MemberOnlineUnPay counts the
            // same way, so a reversal matches its charge.
            List<t_sale_payway_Model> memberPays = SalePaywaylist.ToList().FindAll(c => c.paycode == "02" && !string.IsNullOrWhiteSpace(c.vipid));
            foreach (t_sale_payway_Model payway in memberPays)
            {
                if (!string.IsNullOrWhiteSpace(payway.vipid))
                {
                    if (payway.paycode == "02")
                    {
                        decimal nowMoney = payway.vipnowmoney + payway.payamt;
                        decimal payamt = payway.payamt;
                        i++;
                        BusunessResult result = memberBusiness.MemberPay(payway.vipid, payway.vipno, payway.payid, payway.payname, payamt, nowMoney, Master.billno, i);
                        if (!result.Success)
                        {
                            CMessageBox.Show(result.Message);
                            return -1;
                        }
                    }
                }

            }

            //一卡通消费
            int k = 0;
            List<t_sale_payway_Model> oneCardMemberPays = SalePaywaylist.ToList().FindAll(c => c.paycode == Constants.PAY_ONECARD && !string.IsNullOrWhiteSpace(c.vipid));
            foreach (t_sale_payway_Model payway in oneCardMemberPays)
            {
                if (!string.IsNullOrWhiteSpace(payway.vipid))
                {
                    if (payway.paycode == Constants.PAY_ONECARD)
                    {
                        decimal nowMoney = payway.vipnowmoney + payway.payamt;
                        //卡内金额其中补贴优惠金额
                        decimal subsidyamt = payway.subsidyamt;
                        //卡内金额中本金金额
                        decimal fundamt = payway.payamt - subsidyamt;
                        //补贴次数
                        decimal subsidyqty = payway.subsidyqty;
                        // The city-card charge sends only the principal: payamt minus the subsidy
                        // part. Example: payamt 30 with subsidy 10 sends 20, plus the subsidy and
                        // its count.
                        k++;
                        BusunessResult result = memberBusiness.OneCardMemberPay(payway.vipid, payway.vipno, payway.payid, payway.payname, fundamt
                            , nowMoney, Master.billno, subsidyamt, subsidyqty, k);
                        if (!result.Success)
                        {
                            CMessageBox.Show(result.Message);
                            return -1;
                        }
                    }
                }
            }
            // Returns -1 at the first server failure, with the message shown. Calls already made
            // in this run stay made.
            return 1;
        }

        /// <summary>
        /// Reverses the stored-value and city-card charges that CheckMemberOnlinePay sent, with the
        /// same arguments and seq, when the bill is then not saved, so a retry does not charge the
        /// card twice. Points, on-account and coupons have no reversal call and stay charged.
        /// </summary>
        private void MemberOnlineUnPay()
        {
            if (CommBusiness.GlobalTestGetMoney)
            {
                return;
            }
            // A separate business instance sends the reversals, and their results are not
            // examined.
            MemberBusiness unPayBusiness = new MemberBusiness();
            int i = 0;
            foreach (t_sale_payway_Model payway in SalePaywaylist.ToList().FindAll(c => c.paycode == "02" && !string.IsNullOrWhiteSpace(c.vipid)))
            {
                i++;
                unPayBusiness.MemberUnPay(payway.vipid, payway.vipno, payway.payid, payway.payname, payway.payamt, payway.vipnowmoney + payway.payamt, Master.billno, i);
            }
            int k = 0;
            foreach (t_sale_payway_Model payway in SalePaywaylist.ToList().FindAll(c => c.paycode == Constants.PAY_ONECARD && !string.IsNullOrWhiteSpace(c.vipid)))
            {
                k++;
                unPayBusiness.OneCardMemberUnPay(payway.vipid, payway.vipno, payway.payid, payway.payname, payway.payamt - payway.subsidyamt, payway.vipnowmoney + payway.payamt, Master.billno, k);
            }
        }
        #endregion

        #region 会员挂账支付

        /// <summary>
        /// On-account payment always charges the full remaining amount to the member's credit. It
        /// is refused in refund mode, with nothing due, when the member has no on-account
        /// permission, or when the member still holds a positive balance.
        /// </summary>
        private void MemberOverPay(PaywayinfoModel payway)
        {
            if (refundMode)
            {
                CMessageBox.Show(Constants.RefundModeWarning, 0);
                return;
            }
            if (Member == null || Member.id == 0)
            {
                MemberRead();
            }
            if (Member == null)
            {
                return;
            }
            decimal sumamt = Master.Dueinamt;
            if (sumamt <= 0)
            {
                CMessageBox.Show(Constants.MemberOverAmtLessZeroWarning, 0);
                return;
            }
            if (Member.overflag != 1)
            {
                CMessageBox.Show(Constants.MemberOverFlagCloseWarning, 0);
                return;
            }
            if (Member.nowmoney > 0)
            {
                CMessageBox.Show(Constants.MemberHasNowMoneyCannotOver, 0);
                return;
            }
            // nowmoney below zero is the amount already owed on credit. Example: credit 500, owed
            // -420, bill 100 gives -20, which is rejected with 80 remaining.
            if (Member.nowmoney + Member.overmoney - sumamt < 0)
            {
                var overamt = Member.overmoney + Member.nowmoney;
                CMessageBox.Show("会员信誉额度[" + Member.overmoney.ToString("#0.00") + "]\r\n已挂账[" + Math.Abs(Member.nowmoney).ToString("#0.00") + "]\r\n剩余[" + overamt.ToString("#0.00") + "]不足本次挂账", 0);
                return;
            }

            if (Program.systemParam.VipPassword == "1" && Member.isvipmoney == 1 && !string.IsNullOrWhiteSpace(Member.password))
            {
                //输入储值卡密码
                MemberInputPWD memberinputPWD = new MemberInputPWD(Member.password);
                if (memberinputPWD.ShowDialog() == false)
                {
                    return;
                }
            }

            //修改会员挂账额度
            Member.overmoney -= sumamt;
            //新增会员支付子流水
            payway.vipid = Member.vipid;
            // The entry stores the balance, and CheckMemberOnlinePay later sends the credit
            // charge. The local credit limit is lowered first so that later checks in this window
            // see it.
            payway.vipno = Member.vipno;
            payway.vipname = Member.vipname;
            payway.vipnowmoney = Member.nowmoney;
            PayMoneyText = sumamt.ToString();
            //结算
            object[] xResult = payBusiness.PayCalculation(Master, bindpaywaylist, PayMoneyText);
            Master = (t_sale_master_Model)xResult[0];
            bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
            SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, payway, Master.saleid, 0, sumamt);
            PayMoneyText = "";
        }
        #endregion

        #region 优惠券

        /// <summary>
        /// 优惠券
        /// </summary>
        private void FavourablePay(PaywayinfoModel payway)
        {
            // Coupons need the station online, something still due, and a non-return bill.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }
            decimal sumamt = Master.Dueinamt;
            if (sumamt <= 0)
            {
                CMessageBox.Show(Constants.DueinamtLessZeroCannotFavourable, 0);
                return;
            }
            if (Program.zmmainVeiwModel.EnumTradeType == tradetype.退出 || refundMode)
            {
                CMessageBox.Show(Constants.RetreatFavourPayWarning, 0);
                return;
            }
            //单据限制优惠券只能用一次
            if (Program.systemParam.FavPayOneTimesOfBill == "1" && SalePaywaylist != null)
            {
                // With the once-per-bill parameter, a bill that already has a coupon entry refuses
                // another one.
                if (SalePaywaylist.Where(c => c.payid == Constants.PAY_FAVOURABLE).Count() > 0)
                {
                    CMessageBox.Show(Constants.FavourableDoublePayWarning, 0);
                    return;
                }
            }
            FavourPayWay = payway;
            FavourPayWayList = new List<PaywayinfoModel>();
            // The input dialog checks typed coupon numbers with checkFavourable and offers
            // member-coupon lookup through queryFavourable. Both add accepted coupons to
            // FavourPayWayList.
            InputDataValue inputdata = new InputDataValue(4, checkFavourable, "", queryFavourable);
            if (inputdata.ShowDialog() == true)
            {
                foreach (var pay in FavourPayWayList)
                {
                    // Coupons are applied in order while something is still due. Each overwrites
                    // the shared button's coupon fields and records its own entry, so later
                    // coupons are skipped once the bill is covered.
                    if (Master.Dueinamt != 0)
                    {
                        //判断支付方式
                        payway.favpayamt = pay.favpayamt;
                        payway.faceamt = pay.faceamt;
                        payway.voucher = pay.voucher;
                        payway.favcardnotpay = pay.favcardnotpay;
                        PayMoneyText = pay.favpayamt.ToString();
                        //结算
                        object[] xResult = payBusiness.PayCalculation(Master, bindpaywaylist, PayMoneyText);
                        Master = (t_sale_master_Model)xResult[0];
                        bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
                        SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, payway, Master.saleid, 0, Convert.ToDecimal(PayMoneyText));
                        PayMoneyText = "";
                        Master.Dueinamt = Master.Dueinamt;//优惠券减掉金额
                    }
                }
            }
        }
        /// <summary>
        /// 优惠券结账检查
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int checkFavourable(string data)
        {
            // An empty number is rejected. Otherwise the coupon is looked up on the server and
            // passed to the common check.
            if (string.IsNullOrWhiteSpace(data))
            {
                CMessageBox.Show(Constants.InputFavourableNoFirst, 0);
                return -1;
            }
            BusunessResult result = favourableBusiness.Query(data);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0);
                return -1;
            }
            t_favourable_flow_Model favourable = (t_favourable_flow_Model)result.Data;
            return checkFavourableFinal(favourable, false);
        }
        //最终优惠券检查 三个地方调用 1. 直接输入付款编码结账 2. 选择优惠券后结账检查 3. 更新优惠券金额
        private int checkFavourableFinal(t_favourable_flow_Model favourable, bool refreshFavourable)
        {
            if (favourable == null)
            {
                CMessageBox.Show(Constants.InvalidFavourable, 0);
                return -1;
            }
            // Coupons limited to categories or products are fetched again, because their value can
            // change on the server.
            if (refreshFavourable && favourable.itemlimit != 0)
            {
                //查询优惠卷信息，优惠券关联的面额可能在后台修改过
                BusunessResult reBalance = favourableBusiness.Query(favourable.fno);
                if (reBalance.Success)
                {
                    favourable = (t_favourable_flow_Model)reBalance.Data;
                }
            }
            //优惠券处理
            if (favourable.faceamt <= 0)
            {
                // A coupon with no face value, or one already on this bill (matched by trimmed
                // number), is rejected.
                CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n面额无效", 0);
                return -1;
            }
            //查询小票是否有此优惠券存在
            if (SalePaywaylist != null && SalePaywaylist.Where(c => c.payid == Constants.PAY_FAVOURABLE && c.voucher == favourable.fno.Trim()).Count() > 0)
            {
                CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n已被使用", 0);
                return -1;
            }
            //优惠券限制判断
            if (favourable.itemlimit == 1)
            {
                // A limit type of 1 (categories) or 2 (products) needs a non-empty id list.
                if (favourable.limitidlist == null || favourable.limitidlist.Count() <= 0)
                {
                    CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n限制的类别信息无效\r\n不能使用", 0);
                    return -1;
                }
            }
            if (favourable.itemlimit == 2)
            {
                if (favourable.limitidlist == null || favourable.limitidlist.Count() <= 0)
                {
                    CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n限制的商品信息无效\r\n不能使用", 0);
                    return -1;
                }
            }
            //解析优惠券使用范围
            //特价,不积分,折扣,促销,假一赠一
            //0,0,0,0,0
            string[] favourUseScope = favourable.usescope.Split(',');
            // The usage scope is five comma-separated flags. A missing position counts as 0.
            int usescope1 = favourUseScope.Length > 0 && favourUseScope[0] != null ? Convert.ToInt16(favourUseScope[0]) : 0;
            int usescope2 = favourUseScope.Length > 1 && favourUseScope[1] != null ? Convert.ToInt16(favourUseScope[1]) : 0;
            int usescope3 = favourUseScope.Length > 2 && favourUseScope[2] != null ? Convert.ToInt16(favourUseScope[2]) : 0;
            int usescope4 = favourUseScope.Length > 3 && favourUseScope[3] != null ? Convert.ToInt16(favourUseScope[3]) : 0;
            int usescope5 = favourUseScope.Length > 4 && favourUseScope[4] != null ? Convert.ToInt16(favourUseScope[4]) : 0;
            //小票商品含有促销满减优惠
            if (detailList.Where(c => c.bxxpxxflag == 1).Count() > 0 && usescope3 != 1)
            {
                // A bill with promotion lines (bxxpxxflag 1) accepts the coupon only when the
                // third flag is 1.
                CMessageBox.Show("单据已使用促销满减\r\n优惠券[" + favourable.fno + "]\r\n不能使用", 0);
                return -1;
            }
            //如果使用了优惠券则不能选择会员卡支付
            if (usescope5 == 1)
            {
                // With the fifth flag set, a bill that already has a member-card payment refuses
                // the coupon. MemberPay refuses the opposite order.
                if (SalePaywaylist.Where(c => c.payid == Constants.PAY_MEMBERCARD).Count() > 0)
                {
                    CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n不能与会员卡组合支付", 0);
                    return -1;
                }
            }
            //遍历销售商品查看哪些商品满足优惠券要求
            bool isexistcateid = false;
            bool isexistitemid = false;
            decimal saleamt = 0;//满足条件的销售总价
            foreach (var detailmodel in detailList)
            {
                // Special-price lines count only with flag 1, discounted lines (discount not 100)
                // only with flag 4, and promotion lines only with flag 2. For limited coupons, a
                // line counts only when its category or product is on the list.
                if ((detailmodel.specpriceflag > 0 && usescope1 != 1) || detailmodel.discount != 100 && usescope4 != 1)//其他标志
                {
                    continue;
                }
                if (detailmodel.bxxpxxflag == 1 && usescope2 != 1)//促销赠送商品
                {
                    continue;
                }
                if (favourable.itemlimit == 1)
                {
                    if (!(favourable.limitidlist == null) && !favourable.limitidlist.Contains(detailmodel.typeid.Trim()))
                    {
                        continue;
                    }
                    else
                    {
                        isexistcateid = true;
                    }
                }
                else if (favourable.itemlimit == 2)
                {
                    if (!(favourable.limitidlist == null) && !favourable.limitidlist.Contains(detailmodel.productid.Trim()))
                    {
                        continue;
                    }
                    else
                    {
                        isexistitemid = true;
                    }
                }
                saleamt += detailmodel.rramt;
            }
            //查询是否达到优惠券消费要求
            if (saleamt <= 0)
            {
                CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n未达到消费要求，不能使用", 0);
                return -1;
            }

            // The eligible amount must be above zero and not below the coupon's minimum spend when
            // a minimum is set.
            if (saleamt < favourable.minamt && favourable.minamt >= 0)
            {
                CMessageBox.Show("本单可抵券金额 " + saleamt.ToString("#0.00") + " 元，\r\n优惠券[" + favourable.fno + "]最低消费金额 " + favourable.minamt.ToString("#0.00") + " 元，\r\n不能使用此券！", 0);
                return -1;
            }
            if (favourable.itemlimit == 1 && !isexistcateid)
            {
                CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n限制类别使用，\r\n不能使用此券！", 0);
                return -1;
            }
            if (favourable.itemlimit == 2 && !isexistitemid)
            {
                CMessageBox.Show("优惠券[" + favourable.fno + "]\r\n限制商品使用，\r\n不能使用此券！", 0);
                return -1;
            }
            // The coupon covers the smaller of eligible amount and face value. Example: face 20
            // with 15 eligible pays 15. The figures go onto the shared button and into a new list
            // item.
            FavourPayWay.favpayamt = saleamt > favourable.faceamt ? favourable.faceamt : saleamt;
            FavourPayWay.faceamt = favourable.faceamt;
            FavourPayWay.voucher = favourable.fno.Trim();
            FavourPayWay.favcardnotpay = usescope5;
            PaywayinfoModel items = new PaywayinfoModel();
            items.favpayamt = saleamt > favourable.faceamt ? favourable.faceamt : saleamt;
            items.faceamt = favourable.faceamt;
            items.voucher = favourable.fno.Trim();
            items.favcardnotpay = usescope5;
            FavourPayWayList.Add(items);
            return 1;
        }
        /// <summary>
        /// 优惠券查询
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int queryFavourable(string data)
        {
            // Online only. A member is read if none is loaded, and that member's coupons are
            // listed.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OffLineFavourPayWarning, 0);
                return -1;
            }
            if (Member == null || Member.id == 0)
            {
                MemberRead();
            }
            if (Member == null)
            {
                return -1;
            }
            BusunessResult balck = favourableBusiness.GetFavourableList(Member.vipid);
            if (!balck.Success)
            {
                CMessageBox.Show(balck.Message, 0);
                return -1;
            }
            List<t_favourable_flow_Model> favourableList = (List<t_favourable_flow_Model>)balck.Data;
            // The selection dialog runs each chosen coupon through checkFavourableFinal. OK
            // returns 1, which tells the input dialog that a coupon was taken.
            CouponSelect couponSelect = new CouponSelect(Member.DeepClone(), favourableList, checkFavourableFinal);
            if (couponSelect.ShowDialog() == true)
            {
                return 1;
            }
            return -1;
        }
        /// <summary>
        ///  优惠券最终结账校验
        /// </summary>
        private int FinalFavourablePay()
        {
            // Nothing is verified in practice mode, or when no coupon entry exists on the bill.
            if (CommBusiness.GlobalTestGetMoney)
            {
                return 1;
            }
            if (SalePaywaylist == null)
            {
                return 1;
            }
            if (FavourPayWay == null)
            {
                return 1;
            }
            if (SalePaywaylist.Where(c => c.payid == Constants.PAY_FAVOURABLE).Count() <= 0)
            {
                return 1;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OffLineFavourPayWarning, 0);
                return -1;
            }
            // Each coupon entry is verified on the server with its number and rramt. The first
            // failure stops settlement.
            foreach (t_sale_payway_Model favourableModel in SalePaywaylist)
            {
                if (favourableModel.payid == Constants.PAY_FAVOURABLE)
                {
                    BusunessResult fidf = favourableBusiness.Verify(favourableModel.voucher, favourableModel.rramt, Master.billno);
                    if (!fidf.Success)
                    {
                        CMessageBox.Show(fidf.Message, 0);
                        return -1;
                    }
                }
            }
            return 1;
        }
        #endregion

        #region 会员金额限制
        /// <summary>
        /// 会员金额限制
        /// </summary>
        /// <param name="payamt"></param>
        /// <returns></returns>
        private int CheckMemberSaleLimit(decimal payamt)
        {
            //没有会员，宽松限制
            if (Member == null)
            {
                // No member or no limit type means no restriction.
                return 1;
            }
            //没有限制
            if (Member.salelimittype == 0)
            {
                return 1;
            }
            // A limit of 0 means none, and -99999 means the minimum spend was not met.
            decimal vipSaleLimitAmount = memberBusiness.GetVIPSaleLimitAmount(Member, Master.Showamt);

            if (vipSaleLimitAmount == 0)
            {
                return 1;
            }
            if (vipSaleLimitAmount == -99999)
            {
                CMessageBox.Show("已限制需最低消费[" + Member.salelimitamt + "]才能使用储值卡付款！", 0);
                return -1;
            }
            //储值支付金额
            decimal mPay = SalePaywaylist.ToList().FindAll(c => c.viptypeid == Member.typeid).Sum(c => c.rramt);
            // Adds rramt of entries recorded for this member type to the new amount. Example:
            // limit 200, 150 already paid and 80 more gives 230, which is rejected.
            if (mPay + payamt > vipSaleLimitAmount)
            {
                CMessageBox.Show("储卡限制最高消费金额[" + vipSaleLimitAmount.ToString("#0.00") + "]元\r\n超出金额将不使用会员结算", 0);
                return -1;
            }
            return 1;
        }

        #endregion

        #region 一卡通消费
        /// <summary>
        /// 一卡通消费
        /// </summary>
        /// <param name="payway"></param>
        private void OneCardPay(PaywayinfoModel payway)
        {
            // The city card needs its account, code and key configured, the station online, and
            // something due.
            if (string.IsNullOrWhiteSpace(Program.systemParam.ccsaccount) || string.IsNullOrWhiteSpace(Program.systemParam.ccscode) || string.IsNullOrWhiteSpace(Program.systemParam.ccskey))
            {
                CMessageBox.Show("请检查后台一卡通配置！", 0);
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show("网络已断开，无法使用一卡通支付!", 3, "请收取【现金】！");
                return;
            }
            if (Master.Dueinamt == 0)
            {
                return;
            }
            // A city card must be read on every use; an already loaded member is not reused.
            if (OneCardMemberRead() <= 0)
            {
                return;
            }
            if (Member == null)
            {
                return;
            }
            if (CommBusiness.GetMachVipMoney() != "1")
            {
                CMessageBox.Show(Constants.MachVipMoneyCloseWarning, 0);
                return;
            }
            //卡内可用金额（含补贴金额）
            decimal nowMoney = Member.nowmoney;
            decimal subsidyAmt = 0;
            // Available money includes the subsidy while subsidy uses remain (subsidyqty above
            // xfcs). Example: 40 balance and a 10 subsidy give 50.
            if (Member.ccsinfo != null && Member.ccsinfo.subsidyqty > Member.ccsinfo.xfcs)
            {
                subsidyAmt = Member.ccsinfo.subsidyamt;
                nowMoney += subsidyAmt;
            }
            if (!refundMode && nowMoney <= 0)
            {
                CMessageBox.Show(Constants.MemberNowMoneyNotEnoughWarning, 0);
                // Rejection here clears Member, so the next step reads the card afresh.
                Member = null;
                return;
            }
            //检查余额
            if (nowMoney - Master.Dueinamt < 0)
            {
                if (CMessageBox.Show("储卡余额(含补贴金额)：" + nowMoney.ToString() + "," + Constants.NotCanPayByMemberCard, "提示", CMessageBoxButton.YesNO) != CMessageBoxResult.Yes)
                {
                    Member = null;
                    return;
                }
                // With less available than due and the cashier's consent, the box is set to the
                // full available amount.
                PayMoneyText = nowMoney.ToString();
            }
            if (payway == null)
            {
                foreach (PaywayinfoModel bindpay in bindpaywaylist.Where(a => a.IsSelected))
                {
                    bindpay.IsSelected = false;
                }
                var oneCardPayway = bindpaywaylist.Where(c => c.code == "66").FirstOrDefault();
                if (oneCardPayway == null)
                {
                    return;
                }
                oneCardPayway.IsSelected = true;
                payway = oneCardPayway;
            }
            if (string.IsNullOrWhiteSpace(PayMoneyText) || Convert.ToDecimal(PayMoneyText) == 0)
            {
                PayMoneyText = Master.Dueinamt.ToString();
            }
            decimal paymoney = Convert.ToDecimal(PayMoneyText);
            if (!refundMode && Program.systemParam.VipPassword == "1" && Member.isvipmoney == 1 && !string.IsNullOrWhiteSpace(Member.password))
            {
                //输入储值卡密码
                MemberInputPWD memberinputPWD = new MemberInputPWD(Member.password);
                if (memberinputPWD.ShowDialog() == false)
                {
                    return;
                }
            }
            //修改卡内余额
            Member.nowmoney -= paymoney - subsidyAmt;
            //新增一卡通支付子流水
            payway.vipid = Member.vipid;
            // The balance drops by the amount minus the subsidy. Example: paying 50 with a 10
            // subsidy takes 40 from nowmoney.
            payway.vipno = Member.vipno;
            payway.vipname = Member.vipname;
            payway.vipnowmoney = Member.nowmoney;
            payway.viptypeid = Member.typeid;
            payway.subsidyamt = subsidyAmt;
            if (Member.ccsinfo != null)
            {
                payway.subsidyqty = Member.ccsinfo.subsidyqty;
            }
            PayMoneyText = paymoney.ToString();
            //结算
            object[] xResult = payBusiness.PayCalculation(Master, bindpaywaylist, PayMoneyText);
            // The header is recomputed and a 66 entry is recorded with the full amount, subsidy
            // included.
            Master = (t_sale_master_Model)xResult[0];
            bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
            SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, payway, Master.saleid, 0, paymoney);
            if (Program.systemParam.PayAllMoney == "1")//设置应缴金额
            {
                PayMoneyText = Master.Dueinamt.ToString();
            }
            else
            {
                PayMoneyText = "";
            }
            Master.Dueinamt = Master.Dueinamt;
        }

        /// <summary>
        /// 一卡通会员读取
        /// </summary>
        /// <returns></returns>
        private int OneCardMemberRead()
        {
            MemberInfoModel result = null;
            // Reads in city-card mode, then checks card status and expiry the same way MemberRead
            // does.
            MemberRead vip = new MemberRead(EnumMemberReadType.一卡通, false, 0);
            if (vip.ShowDialog() == false)
            {
                return -1;
            }
            MemberReadViewModel jz = (MemberReadViewModel)vip.DataContext;
            result = jz.Member;
            if (result == null)
            {
                return -1;
            }
            if (result.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0);//会员状态无效
                return -1;
            }
            if (result.validflag == 1)
            {
                if (result.validdate != null && result.validdate != DateTime.MinValue)//会员结束日期，为空不去判断
                {
                    if (CommBusiness.GetDateTimeNow() > result.validdate)
                    {
                        CMessageBox.Show(Constants.MemberValidWarning, 0);
                        return -1;
                    }
                }
            }
            if (Member == null)
            {
                Member = new MemberInfoModel();
            }
            Member = result.DeepClone();

            //扣减本单已使用的一卡通金额
            if (SalePaywaylist.Count > 0 && !refundMode)
            {
                // Outside refund mode, 66 amounts already used on this bill are subtracted. If
                // subsidy uses were counted, one use is restored and its subsidy added back, so
                // the next payment sees the right balance.
                decimal saleamt = SalePaywaylist.ToList().FindAll(c => c.vipid == Member.vipid && c.paycode == "66").Sum(c => c.rramt);
                if (saleamt > 0)
                {
                    Member.nowmoney -= saleamt;
                    if (Member.ccsinfo != null && Member.ccsinfo.xfcs > 0)
                    {
                        Member.ccsinfo.xfcs--;
                        Member.nowmoney += Member.ccsinfo.subsidyamt;
                    }
                }
            }
            return 1;
        }
        #endregion

        #region 积分抵现
        /// <summary>
        /// 积分抵现
        /// </summary>
        /// <param name="payway"></param>
        private void PointToCashPay(PaywayinfoModel payway)
        {
            // Points need the station online, a sale, something due and a loaded member.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0);
                return;
            }
            if (refundMode)
            {
                CMessageBox.Show(Constants.RefundModeWarning, 0);
                return;
            }
            decimal sumamt = Master.Dueinamt;
            if (sumamt <= 0)
            {
                CMessageBox.Show(Constants.DueinamtLessZeroCannotFavourable, 0);
                return;
            }
            if (Member == null || Member.id == 0)
            {
                MemberRead();
            }
            if (Member == null)
            {
                return;
            }
            // The member type must allow points-to-cash, the member must have points, and the
            // minimum-points threshold must be met when one is set.
            t_vip_type_Model viptype = memberBusiness.QueryVipType<t_vip_type_Model>(Member.typeid);
            if (viptype == null)
            {
                CMessageBox.Show("当前会员类别无效", 0);
                return;
            }
            if (viptype.usepointflag != 1)//是否启用积分抵现功能
            {
                CMessageBox.Show("未启用积分抵现功能", 0);
                return;
            }
            if (Member.nowpoint <= 0)//会员积分为0还选择 积分抵现
            {
                CMessageBox.Show("会员积分无效", 0);
                return;
            }
            if (Member.nowpoint < viptype.usepointmin && viptype.usepointmin > 0)
            {
                CMessageBox.Show("当前会员积分[" + Member.nowpoint.ToString("#0.00") + "]\r\n最低抵现积分[" + viptype.usepointmin.ToString("#0.00") +
                   "]\r\n未达到最低抵现积分", 0);
                return;
            }
            // Called without a button: selects the payid 12 button, or stops if none exists.
            if (payway == null)
            {
                foreach (PaywayinfoModel bindpay in bindpaywaylist.Where(a => a.IsSelected))
                {
                    bindpay.IsSelected = false;
                }
                var pointPayway = bindpaywaylist.Where(c => c.payid == "12").FirstOrDefault();
                if (pointPayway == null)
                {
                    return;
                }
                pointPayway.IsSelected = true;
                payway = pointPayway;
            }
            PointToCash pointToCash = new PointToCash(Member, viptype, detailList.ToList(), Master.Dueinamt);
            if (pointToCash.ShowDialog() == true)
            {
                PointToCashViewModel pointInfo = (PointToCashViewModel)pointToCash.DataContext;
                // The dialog returns the cash value and the number of points used. A zero cash
                // value records nothing.
                decimal pointamt = pointInfo.retPointAmt;
                decimal usepoint = pointInfo.retUsePoint;
                if (pointamt > 0)
                {
                    Member.nowpoint -= usepoint;
                    payway.vipid = Member.vipid;
                    payway.vipno = Member.vipno;
                    payway.vipname = Member.vipname;
                    payway.vipnowmoney = Member.nowmoney;
                    // The points used go into voucher because CheckMemberOnlinePay sends voucher
                    // to the server as the points to deduct.
                    payway.voucher = usepoint.ToString();
                    PayMoneyText = pointamt.ToString();
                    //结算
                    object[] xResult = payBusiness.PayCalculation(Master, bindpaywaylist, PayMoneyText);
                    Master = (t_sale_master_Model)xResult[0];
                    bindpaywaylist = (ObservableCollection<PaywayinfoModel>)xResult[1];
                    SalePaywaylist = payBusiness.InsertSalePaywayList(SalePaywaylist, payway, Master.saleid, 0, pointamt);
                    if (Program.systemParam.PayAllMoney == "1")//设置应缴金额
                    {
                        PayMoneyText = Master.Dueinamt.ToString();
                    }
                    else
                    {
                        PayMoneyText = "";
                    }
                    Master.Dueinamt = Master.Dueinamt;
                }
            }
        }
        #endregion

        #region 清除抹零数据
        //会员而且修改金额情况下需要清除抹零
        private void ClearRemoveZeroPay(string payid)
        {
            // Rounding is dropped only in whole-bill rounding mode, with the
            // online-pay-no-rounding parameter on and rounding already applied. It applies to
            // member card, WeChat, Alipay and bank card.
            if (CommBusiness.systemParam.AmountHandleType == "0" && Program.systemParam.OnlinePayNotRemoveZero == "1" && Master.RemoveZero != 0)
            {
                if (payid == Constants.PAY_MEMBERCARD || payid == Constants.PAY_WECHAT || payid == Constants.PAY_ALIPAY || payid == Constants.PAY_BANKCARD)
                {
                    //取消抹零流水
                    var removezeropay = SalePaywaylist.FirstOrDefault(c => c.payid == Constants.PAY_REMOVEZERO);
                    // Only the first rounding entry is removed; both header rounding fields and
                    // the 05 button amount are reset to zero.
                    if (removezeropay != null)
                    {
                        SalePaywaylist.Remove(removezeropay);
                    }
                    Master.RemoveZero = 0;
                    Master.roundamt = 0;
                    //清除币种界面抹零信息
                    bindpaywaylist.Where(a => a.payid == Constants.PAY_REMOVEZERO).FirstOrDefault().payamt = 0;
                    // Marks that rounding was removed here. Nothing in this class sets it back to
                    // false.
                    ClearRemoveZeroFlag = true;
                }
            }
        }
        #endregion

        #region 初始化币种
        /// <summary>
        /// 初始化币种
        /// </summary>
        public void InitDefaultPayway(List<t_shortcutkey_Model> keyList)
        {
            // Selects the shortcut flagged as default through the normal click handler, so its
            // dialog runs. Cash is skipped, since the first button is already selected by
            // BindingPaybt.
            t_shortcutkey_Model defPaywayModel = keyList.Where(c => c.defflag == 1).FirstOrDefault();
            if (defPaywayModel != null && bindpaywaylist != null && defPaywayModel.paywaycode != Constants.PAY_CASH)//现金支付外的币种
            {
                PaywayinfoModel paywayModel = bindpaywaylist.Where(c => c.code == defPaywayModel.paywaycode).FirstOrDefault();
                if (paywayModel != null)
                {
                    // A member-card default is skipped when the constructor's prompt already
                    // charged the card.
                    if (defPaywayModel.paywaycode == Constants.PAY_MEMBERCARD && openMemberPayed)
                    {
                        return;//会员已经在弹窗里做过结算了，避免快捷键默认方式再选择一次
                    }
                    selectAllfalsecommand(paywayModel);
                }
            }
        }
        #endregion

        #region 输入框焦点委托
        /// <summary>
        /// Signature for txtInputFocus: no arguments and no result.
        /// </summary>
        public delegate void Focus();
        #endregion
    }
}
