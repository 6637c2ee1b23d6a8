/*
 * Backs a member lookup screen. A typed or IC-card-read code is resolved to one member record,
 * which the view sees through change-notifying properties. Card operations (issue, recharge,
 * points, password, return, loss, re-enable, void, timed-card add/refund/extend, IC binding, face
 * registration) run in modal dialogs. Most operations first pass an online check, a permission
 * check and CheckMember, give the dialog a DeepClone of Member, and take the dialog's member back
 * only when it returns true. Binding, edit and delete flows save, then set InputCode to the card
 * number and re-run Search to reload. Two further tabs list the member's transactions and members
 * by birthday, fetched whole and paged in memory.
 */
using TelriVo.CommControls;
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using TelriVo.UI;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DBModels;
using Models.ReportCTModels;
using SeviceLayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using BaseBusiness = ComBusinessLayer.BaseBusiness;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 会员查询
    /// </summary>
    public class MemberSearchViewModel : BaseViewModel
    {        
        /// <summary>
        /// Empties the type and sex option lists and both query result lists so the view drops
        /// their items. The two result lists are null until transSearchCommand or
        /// birthSearchCommand has run, so they are only cleared when present. BirthTypeList,
        /// ValidTypeList and both store lists are left as they are.
        /// </summary>
        public void Disposed()
        {
            VIPTypeList.Clear();
            SexList.Clear();
            if(vipCardTransList!=null)
            {
                vipCardTransList.Clear();
            }
            if (vipBirthList != null)
            {
                vipBirthList.Clear();
            }
        }

        #region 属性
        #region 会员信息
        /// <summary>
        /// 会员信息对象
        /// </summary>
        private MemberInfoModel m_Member;
        /// <summary>
        /// Record that every command reads and most commands replace. The setter raises change only
        /// for Member itself. Fields changed in place, such as birthdaytype in Search or typename
        /// in SetMemberTypeName, reach the view only if MemberInfoModel raises its own
        /// notifications.
        /// </summary>
        public MemberInfoModel Member
        {
            get { return m_Member; }
            set
            {
                m_Member = value;
                RaisePropertyChanged("Member");
            }
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        private string m_InputCode;
        /// <summary>
        /// Text that Search resolves, either typed or filled from an IC card read. Search clears it
        /// after a lookup. The write-card, delete-binding, change-card and edit flows set it to the
        /// member's vipno before calling Search again, so that the saved record is reloaded.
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

        /// <summary>
        /// 会员信息输入框是否输入
        /// </summary>
        private bool m_gridEnabled;
        /// <summary>
        /// True while the member fields can be edited. MemberEdit uses it as the toggle between
        /// opening the fields and saving them. It also raises ButtonEditText, because that caption
        /// is computed from this flag on every read and would otherwise not refresh.
        /// </summary>
        public bool gridEnabled
        {
            get { return m_gridEnabled; }
            set
            {
                m_gridEnabled = value;
                RaisePropertyChanged("gridEnabled");
                RaisePropertyChanged("ButtonEditText");//编辑按钮的文字
            }
        }

        /// <summary>
        /// 会员更多
        /// </summary>
        private bool m_popOpen;
        /// <summary>
        /// Open state of the extra-operations popup. MemberMore flips it on each call.
        /// </summary>
        public bool popOpen
        {
            get { return m_popOpen; }
            set
            {
                m_popOpen = value;
                RaisePropertyChanged("popOpen");
            }
        }

        /// <summary>
        /// 会员更多IC卡
        /// </summary>
        private bool m_popICOpen;
        /// <summary>
        /// Open state of the IC-card popup. ICCardMoreCommandEvent flips it only after the
        /// WriteCard permission check passes.
        /// </summary>
        public bool popICOpen
        {
            get { return m_popICOpen; }
            set
            {
                m_popICOpen = value;
                RaisePropertyChanged("popICOpen");
            }
        }

        /// <summary>
        /// 会员类型
        /// </summary>
        private ObservableCollection<object> m_VIPTypeList = new ObservableCollection<object>();
        /// <summary>
        /// Built in the constructor from the same items held in the typed vipTypeList.
        /// SetMemberTypeName checks this collection's count but looks names up in vipTypeList, so
        /// replacing one without the other makes the two disagree.
        /// </summary>
        public ObservableCollection<object> VIPTypeList
        {
            get { return m_VIPTypeList; }
            set
            {
                m_VIPTypeList = value;
                RaisePropertyChanged("VIPTypeList");
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        private ObservableCollection<object> m_SexList = new ObservableCollection<object>();
        /// <summary>
        /// Option source for the sex selector. The constructor fills it from
        /// memberBusiness.GetMemberSex and Disposed clears it.
        /// </summary>
        public ObservableCollection<object> SexList
        {
            get { return m_SexList; }
            set
            {
                m_SexList = value;
                RaisePropertyChanged("SexList");
            }
        }

        /// <summary>
        /// 出生类型
        /// </summary>
        private ObservableCollection<object> m_BirthTypeList = new ObservableCollection<object>();
        /// <summary>
        /// Options for Member.birthdaytype. Search, MemberIssuecommand and MemberEdit treat 0 as
        /// "the birthday field is used" and 1 as "the birthdaylan field is used".
        /// </summary>
        public ObservableCollection<object> BirthTypeList
        {
            get { return m_BirthTypeList; }
            set
            {
                m_BirthTypeList = value;
                RaisePropertyChanged("BirthTypeList");
            }
        }

        /// <summary>
        /// 有效类型
        /// </summary>

        private ObservableCollection<object> m_ValidTypeList = new ObservableCollection<object>();
        /// <summary>
        /// Option source for the validity-type selector. The constructor fills it once from
        /// memberBusiness.GetMemberValidType.
        /// </summary>
        public ObservableCollection<object> ValidTypeList
        {
            get { return m_ValidTypeList; }
            set
            {
                m_ValidTypeList = value;
                RaisePropertyChanged("ValidTypeList");
            }
        }

        /// <summary>
        /// 编辑按钮的文字
        /// </summary>
        private string m_ButtonEditText = "编辑";
        /// <summary>
        /// The caption depends only on gridEnabled: "保存(F10)" while the fields are editable and
        /// "编辑(F10)" otherwise.
        /// </summary>
        public string ButtonEditText
        {
            get
            {
                if (m_gridEnabled)
                {
                    return "保存(F10)";
                }
                else
                {
                    return "编辑(F10)";
                }
            }
            set
            {
                m_ButtonEditText = value;
                RaisePropertyChanged("ButtonEditText");
            }
        }

        /// <summary>
        /// 显示数字键盘
        /// </summary>
        private bool m_ShowNumKeyboard;
        /// <summary>
        /// Shows the on-screen number pad for the member search box. chooseNumKeyboardCommand
        /// toggles it, and BtClosecommand closes it whenever the selected tab is not 2.
        /// </summary>
        public bool ShowNumKeyboard
        {
            get { return m_ShowNumKeyboard; }
            set
            {
                m_ShowNumKeyboard = value;
                RaisePropertyChanged("ShowNumKeyboard");
            }
        }

        /// <summary>
        /// 会员卡号是否可编辑
        /// </summary>
        private bool m_VipNoEdit = true;
        /// <summary>
        /// Search sets this to true when no saved member is loaded (empty vipid), so a new card
        /// number can be typed. It sets it to false once an existing member is shown.
        /// FaceDetectcommand also sets it to false.
        /// </summary>
        public bool VipNoEdit
        {
            get { return m_VipNoEdit; }
            set
            {
                m_VipNoEdit = value;
                RaisePropertyChanged("VipNoEdit");
            }
        }
        #endregion

        /// <summary>
        /// IC卡Visibility
        /// true  显示出来
        /// false 隐藏
        /// </summary>
        private Visibility m_ICCardVisibility = Visibility.Collapsed;
        /// <summary>
        /// The constructor sets this from the configured IC reader port. It is visible for any port
        /// other than "NONE" (compared case-insensitively), and ReMakeCardVisibility is then set
        /// the opposite way, so exactly one of the two is shown.
        /// </summary>
        public Visibility ICCardVisibility
        {
            get { return m_ICCardVisibility; }
            set
            {
                m_ICCardVisibility = value;
                RaisePropertyChanged("ICCardVisibility");
            }
        }

        /// <summary>
        /// 补办卡Visibility
        /// true  显示出来
        /// false 隐藏
        /// </summary>
        private Visibility m_ReMakeCardVisibility = Visibility.Collapsed;
        /// <summary>
        /// Opposite of ICCardVisibility. It is visible only when no IC reader port is configured.
        /// </summary>
        public Visibility ReMakeCardVisibility
        {
            get { return m_ReMakeCardVisibility; }
            set
            {
                m_ReMakeCardVisibility = value;
                RaisePropertyChanged("ReMakeCardVisibility");
            }
        }

        /// <summary>
        /// 人脸照片URL
        /// </summary>
        private string m_HeaderImgURL = "";
        /// <summary>
        /// Photo address. GetMember and GetMemberNoTip build it as Constants.DownImgURI followed by
        /// Member.imageurl, or an empty string when the member has no image. FaceDeletecommand
        /// clears it after a successful delete.
        /// </summary>
        public string HeaderImgURL
        {
            get { return m_HeaderImgURL; }
            set
            {
                m_HeaderImgURL = value;
                RaisePropertyChanged("HeaderImgURL");
            }
        }

        /// <summary>
        /// 门店List
        /// </summary>
        private ObservableCollection<object> m_ShowStoreList = new ObservableCollection<object>();
        /// <summary>
        /// Store choices for the transaction filter. The constructor builds it from the back-end
        /// list with an extra "全部门店" entry of id 0 appended at the end.
        /// </summary>
        public ObservableCollection<object> ShowStoreList
        {
            get { return m_ShowStoreList; }
            set
            {
                m_ShowStoreList = value;
                RaisePropertyChanged("ShowStoreList");
            }
        }

        /// <summary>
        /// Tab选中得Index
        /// </summary>
        private int m_TabSelectedIndex;
        /// <summary>
        /// Zero-based index of the selected tab. Value 2 routes the shortcut commands, keypad and
        /// input clearing to the transaction tab, and value 3 routes the shortcut commands to the
        /// birthday tab. Every other value falls back to member-search behaviour or does nothing.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return m_TabSelectedIndex; }
            set
            {
                m_TabSelectedIndex = value;
                RaisePropertyChanged("TabSelectedIndex");
            }
        }

        /// <summary>
        /// Tab=1时，按钮界面右键列表Visibility
        /// </summary>
        private Visibility m_TabMoreVisibility = Visibility.Collapsed;
        /// <summary>
        /// Visibility of the right-click list on the buttons tab. It starts collapsed and nothing
        /// else here changes it.
        /// </summary>
        public Visibility TabMoreVisibility
        {
            get { return m_TabMoreVisibility; }
            set
            {
                m_TabMoreVisibility = value;
                RaisePropertyChanged("TabMoreVisibility");
            }
        }

        /// <summary>
        /// 显示数字键盘
        /// </summary>
        private bool m_ShowNumKeyboard2;
        /// <summary>
        /// Number pad for the transaction filter box. BtClosecommand closes this pad instead of
        /// ShowNumKeyboard while tab 2 is selected.
        /// </summary>
        public bool ShowNumKeyboard2
        {
            get { return m_ShowNumKeyboard2; }
            set
            {
                m_ShowNumKeyboard2 = value;
                RaisePropertyChanged("ShowNumKeyboard2");
            }
        }

        /// <summary>
        /// 交易记录-汇总/明细
        /// </summary>
        private bool m_TransSummaryFlag;
        /// <summary>
        /// Chooses the query in transSearchCommand: true runs QueryVipCardTransSummary and false
        /// runs QueryVipCardTrans. transSummaryCheckedCommand also hides TransSummaryVisibility
        /// while it is true.
        /// </summary>
        public bool TransSummaryFlag
        {
            get { return m_TransSummaryFlag; }
            set
            {
                m_TransSummaryFlag = value;
                RaisePropertyChanged("TransSummaryFlag");
            }
        }

        /// <summary>
        /// 交易记录-筛选条件
        /// </summary>
        private string m_TransInputCode = "";
        /// <summary>
        /// Free-text filter passed to both transaction queries. BtClosecommand's "keyClose" button
        /// clears it on tab 2.
        /// </summary>
        public string TransInputCode
        {
            get { return m_TransInputCode; }
            set
            {
                m_TransInputCode = value;
                RaisePropertyChanged("TransInputCode");
            }
        }

        /// <summary>
        /// 交易记录-开始时间
        /// </summary>
        private DateTime m_TransStartTime = new DateTime();
        /// <summary>
        /// Starts as default(DateTime). InitTrans replaces that default with today the first time
        /// the transaction tab is prepared, so the first query covers the current day.
        /// </summary>
        public DateTime TransStartTime
        {
            get { return m_TransStartTime; }
            set
            {
                m_TransStartTime = value;
                RaisePropertyChanged("TransStartTime");
            }
        }

        /// <summary>
        /// 交易记录-结束时间
        /// </summary>
        private DateTime m_TransEndTime = new DateTime();
        /// <summary>
        /// Like TransStartTime, replaced with today by InitTrans while it still holds the default
        /// value.
        /// </summary>
        public DateTime TransEndTime
        {
            get { return m_TransEndTime; }
            set
            {
                m_TransEndTime = value;
                RaisePropertyChanged("TransEndTime");
            }
        }

        /// <summary>
        /// 交易记录-交易门店
        /// </summary>
        private int m_TransSID;
        /// <summary>
        /// Store id passed to both transaction queries. Id 0 is the "全部门店" entry that the
        /// constructor appends to ShowStoreList.
        /// </summary>
        public int TransSID
        {
            get { return m_TransSID; }
            set
            {
                m_TransSID = value;
                RaisePropertyChanged("TransSID");
            }
        }

        /// <summary>
        /// 会员交易查询
        /// </summary>
        private List<VIPCardTransModel> m_vipCardTransList;
        /// <summary>
        /// Complete result of the last transaction query. ShowTransPage slices pages out of this
        /// list, so paging never queries again, and the totals are computed over the whole list.
        /// </summary>
        public List<VIPCardTransModel> vipCardTransList
        {
            get { return m_vipCardTransList; }
            set
            {
                m_vipCardTransList = value;
                RaisePropertyChanged("vipCardTransList");
            }
        }

        /// <summary>
        /// 会员交易查询-显示的
        /// </summary>
        private List<VIPCardTransModel> m_showVipCardTransList;
        /// <summary>
        /// Rows of the page currently shown. ShowTransPage fills it with at most TransNum (8) rows.
        /// </summary>
        public List<VIPCardTransModel> showVipCardTransList
        {
            get { return m_showVipCardTransList; }
            set
            {
                m_showVipCardTransList = value;
                RaisePropertyChanged("showVipCardTransList");
            }
        }

        /// <summary>
        /// 交易记录是否已初始化
        /// </summary>
        private bool DoSearchTrans;

        /// <summary>
        /// 交易记录-明细
        /// </summary>
        private Visibility m_TransSummaryVisibility;
        /// <summary>
        /// Visibility of the detail view. It starts at the enum default, Visible.
        /// transSummaryCheckedCommand collapses it while TransSummaryFlag is true and shows it
        /// otherwise.
        /// </summary>
        public Visibility TransSummaryVisibility
        {
            get { return m_TransSummaryVisibility; }
            set
            {
                m_TransSummaryVisibility = value;
                RaisePropertyChanged("TransSummaryVisibility");
            }
        }

        /// <summary>
        /// 门店列表
        /// </summary>
        private ObservableCollection<sys_store_Model> m_storeList;
        /// <summary>
        /// 门店列表
        /// </summary>
        public ObservableCollection<sys_store_Model> storeList
        {
            // Loaded lazily by InitTrans on the first visit to the transaction tab. It is separate
            // from ShowStoreList and does not include the "全部门店" entry.
            get { return m_storeList; }
            set
            {
                m_storeList = value;
                RaisePropertyChanged("storeList");
            }
        }

        /// <summary>
        /// 总数量
        /// </summary>
        private decimal m_transTotalQty;
        /// <summary>
        /// 总数量
        /// </summary>
        public decimal transTotalQty
        {
            // Sum of qty over every row of vipCardTransList, not just the visible page. It is
            // recomputed on each transaction search.
            get { return m_transTotalQty; }
            set
            {
                m_transTotalQty = value;
                RaisePropertyChanged("transTotalQty");
            }
        }

        /// <summary>
        /// 总金额
        /// </summary>
        private decimal m_transTotalAmt;
        /// <summary>
        /// 总金额
        /// </summary>
        public decimal transTotalAmt
        {
            // Sum of rramt over every row of vipCardTransList. transSearchCommand recomputes it
            // together with the count and quantity.
            get { return m_transTotalAmt; }
            set
            {
                m_transTotalAmt = value;
                RaisePropertyChanged("transTotalAmt");
            }
        }

        /// <summary>
        /// 交易记录-当前页数
        /// </summary>
        private int m_transCurrentPage;
        /// <summary>
        /// 交易记录-当前页数
        /// </summary>
        public virtual int transCurrentPage
        {
            // One-based number of the displayed transaction page. Only ShowTransPage sets it, and
            // the up/down commands keep it between 1 and transTotalPage.
            get { return m_transCurrentPage; }
            set
            {
                m_transCurrentPage = value;
                RaisePropertyChanged("transCurrentPage");
            }
        }

        /// <summary>
        /// 交易记录-总共页数
        /// </summary>
        private int m_transTotalPage;
        /// <summary>
        /// 交易记录-总共页数
        /// </summary>
        public virtual int transTotalPage
        {
            // Number of transaction pages: row count divided by TransNum, rounded up. It is 0 when
            // the query returned no rows.
            get { return m_transTotalPage; }
            set
            {
                m_transTotalPage = value;
                RaisePropertyChanged("transTotalPage");
            }
        }

        /// <summary>
        /// 交易记录-总共数量
        /// </summary>
        private int m_transTotalCount;
        /// <summary>
        /// 交易记录-总共数量
        /// </summary>
        public virtual int transTotalCount
        {
            // Number of rows in the whole transaction result. transSearchCommand sets it;
            // ShowTransPage does not.
            get { return m_transTotalCount; }
            set
            {
                m_transTotalCount = value;
                RaisePropertyChanged("transTotalCount");
            }
        }

        /// <summary>
        /// 生日-开始时间
        /// </summary>
        private DateTime m_BirthStartTime = new DateTime();
        /// <summary>
        /// Starts as default(DateTime). InitBirth replaces the default with today, so entering the
        /// birthday tab first lists members whose birthday is today.
        /// </summary>
        public DateTime BirthStartTime
        {
            get { return m_BirthStartTime; }
            set
            {
                m_BirthStartTime = value;
                RaisePropertyChanged("BirthStartTime");
            }
        }

        /// <summary>
        /// 生日-结束时间
        /// </summary>
        private DateTime m_BirthEndTime = new DateTime();
        /// <summary>
        /// End of the birthday range. InitBirth replaces a default value with today, as it does for
        /// the start.
        /// </summary>
        public DateTime BirthEndTime
        {
            get { return m_BirthEndTime; }
            set
            {
                m_BirthEndTime = value;
                RaisePropertyChanged("BirthEndTime");
            }
        }
        /// <summary>
        /// 会员生日-筛选条件
        /// </summary>
        private string m_BirthInputCode = "";
        /// <summary>
        /// Text filter passed to QueryMemberByBirth together with the date range.
        /// </summary>
        public string BirthInputCode
        {
            get { return m_BirthInputCode; }
            set
            {
                m_BirthInputCode = value;
                RaisePropertyChanged("BirthInputCode");
            }
        }

        /// <summary>
        /// 会员生日查询
        /// </summary>
        private List<MemberInfoModel> m_vipBirthList;
        /// <summary>
        /// Full result of the last birthday query. ShowBirthPage pages through it in memory.
        /// </summary>
        public List<MemberInfoModel> vipBirthList
        {
            get { return m_vipBirthList; }
            set
            {
                m_vipBirthList = value;
                RaisePropertyChanged("vipBirthList");
            }
        }

        /// <summary>
        /// 会员生日查询-显示的
        /// </summary>
        private List<MemberInfoModel> m_bindVipBirthList;
        /// <summary>
        /// Members on the birthday page currently shown. It holds at most BirthNum (9) entries.
        /// </summary>
        public List<MemberInfoModel> bindVipBirthList
        {
            get { return m_bindVipBirthList; }
            set
            {
                m_bindVipBirthList = value;
                RaisePropertyChanged("bindVipBirthList");
            }
        }

        /// <summary>
        /// 会员生日-当前页数
        /// </summary>
        private int m_birthCurrentPage;
        /// <summary>
        /// 会员生日-当前页数
        /// </summary>
        public virtual int birthCurrentPage
        {
            // One-based number of the displayed birthday page. Only ShowBirthPage sets it.
            get { return m_birthCurrentPage; }
            set
            {
                m_birthCurrentPage = value;
                RaisePropertyChanged("birthCurrentPage");
            }
        }

        /// <summary>
        /// 会员生日-总共页数
        /// </summary>
        private int m_birthTotalPage;
        /// <summary>
        /// 会员生日-总共页数
        /// </summary>
        public virtual int birthTotalPage
        {
            // Number of birthday pages: count divided by BirthNum, rounded up. It is 0 when no
            // members match.
            get { return m_birthTotalPage; }
            set
            {
                m_birthTotalPage = value;
                RaisePropertyChanged("birthTotalPage");
            }
        }

        /// <summary>
        /// 会员生日-总共数量
        /// </summary>
        private int m_birthTotalCount;
        /// <summary>
        /// 会员生日-总共数量
        /// </summary>
        public virtual int birthTotalCount
        {
            // Total number of matching birthday members. Unlike the transaction count,
            // ShowBirthPage sets it on every page change.
            get { return m_birthTotalCount; }
            set
            {
                m_birthTotalCount = value;
                RaisePropertyChanged("birthTotalCount");
            }
        }

        #endregion

        #region 命令
        public DelegateCommand CloseCommand { get; set; }

        public DelegateCommand SearchCommand { get; set; }

        public DelegateCommand GoToSaleCommand { get; set; }

        /// <summary>
        /// Its parameter is the zero-based tab index. tabChangeCommand ignores a null parameter.
        /// </summary>
        public DelegateCommand TabChangeCommand { get; set; }


        /// <summary>
        /// 发卡命令
        /// </summary>
        public DelegateCommand MemberIssueCommand { get; set; }

        /// <summary>
        /// 充值命令
        /// </summary>
        public DelegateCommand MemberAddMoneyCommand { get; set; }

        /// <summary>
        /// 充积分命令
        /// </summary>
        public DelegateCommand MemberPointCommand { get; set; }

        /// <summary>
        /// 更多命令
        /// </summary>
        public DelegateCommand MemberMoreCommand { get; set; }
        /// <summary>
        /// 更多命令IC卡
        /// </summary>
        public DelegateCommand ICCardMoreCommand { get; set; }

        /// <summary>
        /// 更多命令-写卡绑定
        /// </summary>
        public DelegateCommand MemberWriteCardCommand { get; set; }

        /// <summary>
        /// 更多命令-删除绑定
        /// </summary>
        public DelegateCommand MemberDeleteCardCommand { get; set; }

        /// <summary>
        /// 更多命令-换卡
        /// </summary>
        public DelegateCommand MemberChangeCardCommand { get; set; }



        /// <summary>
        /// 编辑命令
        /// </summary>
        public DelegateCommand MemberEditCommand { get; set; }

        /// <summary>
        /// 修改密码命令
        /// </summary>
        public DelegateCommand MemberChangePwdCommand { get; set; }

        /// <summary>
        /// 退卡命令
        /// </summary>
        public DelegateCommand MemberReturnCommand { get; set; }

        /// <summary>
        /// 补卡命令
        /// </summary>
        public DelegateCommand MemberSuppleCommand { get; set; }

        /// <summary>
        /// 挂失命令
        /// </summary>
        public DelegateCommand MemberLossCommand { get; set; }

        /// <summary>
        /// 启用命令
        /// </summary>
        public DelegateCommand MemberEnabledCommand { get; set; }

        /// <summary>
        /// 作废命令
        /// </summary>
        public DelegateCommand MemberVoidCommand { get; set; }

        /// <summary>
        /// 增加次卡
        /// </summary>
        public DelegateCommand AddCardNumCommand { get; set; }

        /// <summary>
        /// 计次卡退卡
        /// </summary>
        public DelegateCommand RefundCardNumCommand { get; set; }

        /// <summary>
        /// 选择键盘
        /// </summary>
        public DelegateCommand ChooseNumKeyboardCommand { get; set; }

        /// <summary>
        /// 选择键盘
        /// </summary>
        public DelegateCommand ChooseNumKeyboard2Command { get; set; }

        /// <summary>
        /// 按钮关闭超级键盘命令
        /// </summary>
        public DelegateCommand BtCloseCommand { get; set; }

        /// <summary>
        /// 人脸注册
        /// </summary>
        public DelegateCommand FaceRegisterCommand { get; set; }

        /// <summary>
        /// 人脸删除
        /// </summary>
        public DelegateCommand FaceDeleteCommand { get; set; }

        /// <summary>
        /// 人脸识别
        /// </summary>
        public DelegateCommand FaceDetectCommand { get; set; }

        /// <summary>
        /// 会员交易查询命令
        /// </summary>
        public DelegateCommand TransSearchCommand { get; set; }

        /// <summary>
        /// 会员交易查询-汇总/明细
        /// </summary>
        public DelegateCommand TransSummaryCheckedCommand { get; set; }

        /// <summary>
        /// 交易记录-上一页
        /// </summary>
        public DelegateCommand TransUpPageCommand { get; set; }

        /// <summary>
        /// 交易记录-下一页
        /// </summary>
        public DelegateCommand TransDownPageCommand { get; set; }

        /// <summary>
        /// 批量充值
        /// </summary>
        public DelegateCommand BatchRechargeCommand { get; set; }

        /// <summary>
        /// 批量写卡
        /// </summary>
        public DelegateCommand BatchWriteCardCommand { get; set; }

        /// <summary>
        /// 选择Tab
        /// </summary>
        public DelegateCommand TabSelect1Command { get; set; }
        /// <summary>
        /// Like TabSelect1Command, each of these moves the view's tab control itself and then runs
        /// the tab-change logic for its index.
        /// </summary>
        public DelegateCommand TabSelect2Command { get; set; }
        public DelegateCommand TabSelect3Command { get; set; }
        public DelegateCommand TabSelect4Command { get; set; }

        /// <summary>
        /// 会员生日查询
        /// </summary>
        public DelegateCommand BirthSearchCommand { get; set; }

        /// <summary>
        /// 会员生日-上一页
        /// </summary>
        public DelegateCommand BirthUpPageCommand { get; set; }

        /// <summary>
        /// 会员生日-下一页
        /// </summary>
        public DelegateCommand BirthDownPageCommand { get; set; }

        /// <summary>
        /// 根据Tab判断查询
        /// </summary>
        public DelegateCommand ShortCutSearchCommand { get; set; }
        /// <summary>
        /// 根据Tab判断 上一页
        /// </summary>
        public DelegateCommand ShortCutUpPageCommand { get; set; }
        /// <summary>
        /// 根据Tab判断 下一页
        /// </summary>
        public DelegateCommand ShortCutDownPageCommand { get; set; }

        /// <summary>
        /// 会员类型 选项改变
        /// </summary>
        public DelegateCommand MemberTypeSelectionChangedCommand { get; set; }

        /// <summary>
        /// 计次卡次卡延期
        /// </summary>
        public DelegateCommand DelayCardNumCommand { get; set; }

        /// <summary>
        /// 选择Tab
        /// </summary>
        public DelegateCommand TabSelect5Command { get; set; }

        #endregion

        #region 门店列表

        /// <summary>
        /// 门店列表
        /// </summary>
        private List<sys_store_Model> StoreList;

        #endregion

        /// <summary>
        /// 会员类型列表
        /// </summary>
        private List<t_vip_type_Model> vipTypeList;
       
        /// <summary>
        /// 交易记录-分页-每页数
        /// </summary>
        private int TransNum = 8;

        /// <summary>
        /// 会员生日-分页-每页数
        /// </summary>
        private int BirthNum = 9;

        /// <summary>
        /// Wires every command to its handler, then reads configuration and back-end data
        /// synchronously: the IC reader setting, the member type, sex, validity-type and
        /// birthday-type options, and the store list. The view model is therefore usable only after
        /// these lookups have returned.
        /// </summary>
        public MemberSearchViewModel()
        {            
            CloseCommand = new DelegateCommand(Closecommand);
            SearchCommand = new DelegateCommand(Search);
            GoToSaleCommand = new DelegateCommand(GoToSale);
            TabChangeCommand = new DelegateCommand(tabChangeCommand);
            MemberIssueCommand = new DelegateCommand(MemberIssuecommand);
            MemberAddMoneyCommand = new DelegateCommand(MemberAddMoney);
            MemberPointCommand = new DelegateCommand(MemberPoint);
            MemberMoreCommand = new DelegateCommand(MemberMore);
            ICCardMoreCommand = new DelegateCommand(ICCardMoreCommandEvent);
            MemberWriteCardCommand = new DelegateCommand(MemberWriteCardCommandEvent);// 写卡
            MemberDeleteCardCommand = new DelegateCommand(MemberDeleteCardCommandEvent);//删除绑定
            MemberChangeCardCommand = new DelegateCommand(MemberChangeCardCommandEvent);//换卡
            MemberEditCommand = new DelegateCommand(MemberEdit);
            MemberChangePwdCommand = new DelegateCommand(MemberChangePwd);
            MemberReturnCommand = new DelegateCommand(MemberReturn);
            MemberSuppleCommand = new DelegateCommand(MemberSupple);
            MemberLossCommand = new DelegateCommand(MemberLoss);
            MemberEnabledCommand = new DelegateCommand(MemberEnabled);
            MemberVoidCommand = new DelegateCommand(MemberVoid);
            AddCardNumCommand = new DelegateCommand(AddCardNumcommand);
            RefundCardNumCommand = new DelegateCommand(RefundCardNumcommand);
            ChooseNumKeyboardCommand = new DelegateCommand(chooseNumKeyboardCommand);
            BtCloseCommand = new DelegateCommand(BtClosecommand);
            FaceRegisterCommand = new DelegateCommand(FaceRegistercommand);
            FaceDeleteCommand = new DelegateCommand(FaceDeletecommand);
            FaceDetectCommand = new DelegateCommand(FaceDetectcommand);
            ChooseNumKeyboard2Command = new DelegateCommand(chooseNumKeyboard2Command);
            TransSearchCommand = new DelegateCommand(transSearchCommand);
            TransSummaryCheckedCommand = new DelegateCommand(transSummaryCheckedCommand);
            TransUpPageCommand = new DelegateCommand(transUpPageCommand);
            TransDownPageCommand = new DelegateCommand(transDownPageCommand);
            BatchRechargeCommand = new DelegateCommand(batchRechargeCommand);
            BatchWriteCardCommand = new DelegateCommand(BatchWriteCardCommandEvent);
            TabSelect1Command = new DelegateCommand(tabSelect1Command);
            TabSelect2Command = new DelegateCommand(tabSelect2Command);
            TabSelect3Command = new DelegateCommand(tabSelect3Command);
            TabSelect4Command = new DelegateCommand(tabSelect4Command);
            TabSelect5Command = new DelegateCommand(tabSelect5Command);
            BirthSearchCommand = new DelegateCommand(birthSearchCommand);
            BirthUpPageCommand = new DelegateCommand(birthUpPageCommand);
            BirthDownPageCommand = new DelegateCommand(birthDownPageCommand);
            ShortCutSearchCommand = new DelegateCommand(shortCutSearchCommand);
            ShortCutUpPageCommand = new DelegateCommand(shortCutUpPageCommand);
            ShortCutDownPageCommand = new DelegateCommand(shortCutDownPageCommand);
            MemberTypeSelectionChangedCommand = new DelegateCommand(memberTypeSelectionChangedCommand);
            DelayCardNumCommand = new DelegateCommand(delayCardNumCommand);
            

            // Starts with an empty member, so handlers that read Member.id or Member.cardstatus
            // before any search find 0 instead of a null reference.
            Member = new MemberInfoModel();

            #region IC读卡器、人脸识别

            #region 判断是否使用写卡绑定

            // The IC reader is treated as present for any port value other than "NONE". ToUpper
            // means "none" in any letter case also counts as absent. Search, write-card and
            // change-card repeat this same test before reading a card.
            if (BaseBusiness.CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                ICCardVisibility = Visibility.Visible;
                ReMakeCardVisibility = Visibility.Collapsed;
            }
            else
            {
                ICCardVisibility = Visibility.Collapsed;
                ReMakeCardVisibility = Visibility.Visible;
            }

            #endregion


            #endregion                        

            #region 会员信息初始化

            // The typed list is kept for typeid lookups in Search and SetMemberTypeName. The same
            // items are wrapped as objects for binding.
            vipTypeList = memberBusiness.QueryVIPTypeList<t_vip_type_Model>();
            VIPTypeList = BaseHelper.ToObservableCollection<object>(vipTypeList);
            SexList = BaseHelper.ToObservableCollection<object>(memberBusiness.GetMemberSex());
            ValidTypeList = BaseHelper.ToObservableCollection<object>(memberBusiness.GetMemberValidType());
            BirthTypeList = BaseHelper.ToObservableCollection<object>(memberBusiness.GetMemberBirtyType());

            #endregion

            #region 明细
            // The back-end store list gets an id 0 "全部门店" entry added after the real stores, so it
            // appears last in the selector.
            StoreList = storeBusiness.QueryStoreList<sys_store_Model>();
            StoreList.Add(new sys_store_Model()
            {
                id = 0,
                name = "全部门店"
            });
            ShowStoreList = BaseHelper.ToObservableCollection<object>(StoreList);
            #endregion
        }

        #region 基础处理

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 搜索会员  Code 会员卡号 手机号、姓名首字母、身份证号
        /// </summary>
        /// <param name="obj"></param>
        private void Search(object obj)
        {
            // Resolves InputCode to a member through GetMember with newMember true and accurately
            // false. When nothing matches, it offers to start a new member, but only if
            // store-level member adding is enabled. Afterwards it sets the edit flags from whether
            // a saved member is loaded, converts the introducer id into a card number for display,
            // and derives birthdaytype from which birthday field is filled.
            string code = "";
            string IcCode = "";
            code = InputCode;
            #region 判断是否使用写卡绑定

            if (BaseBusiness.CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                // A blank box or exactly 10 characters makes the reader get polled, and the card
                // value replaces both the code and the box text. Example: typing 8 digits skips
                // the reader, while an empty box or 10 characters triggers ICCard.ReadCard. Any
                // other length is looked up as typed.
                if (string.IsNullOrWhiteSpace(code) || code.Length == 10)
                {
                    code = ICCard.ReadCard();
                    // IcCode is filled only by a card read. Later branches use it to tell a
                    // scanned card from typed input.
                    IcCode = code;
                    InputCode = code;
                }
            }

            #endregion

            // Catches both an empty box with no reader configured and a reader that returned
            // nothing.
            if (string.IsNullOrWhiteSpace(code))
            {
                CMessageBox.Show(Constants.InputMemberCardFrist, 0, "");
                return;
            }

            // Everything from the first '&' onward is dropped, so "A123&xyz" becomes "A123".
            // Because the test is greater than zero, an '&' in the first position is kept.
            if (code.IndexOf("&") > 0)
            {
                code = code.Substring(0, code.IndexOf("&"));
            }

            // accurately false skips the exact-match pre-check and runs only the list query.
            // newMember true lets an empty result return -2 instead of showing the back-end
            // message. A flag of -1 falls through to the state updates below.
            int flag = GetMember(code, true, false);
            if (flag == -2 && !string.IsNullOrWhiteSpace(code))//增加会员输入控制
            {

                // An unbound IC serial never starts a new member. The box is cleared and the user
                // is directed to bind the card with the write-card operation.
                if (!string.IsNullOrWhiteSpace(IcCode))
                {
                    InputCode = "";
                    CMessageBox.Show("此IC卡还未绑定会员，请先通过IC卡操作-写卡 绑定会员！", 0, "");
                    return;
                }

                // GetVipAddFlag must be 1 for the store to create members. The same switch is
                // checked again in MemberIssuecommand and in MemberEdit's add path.
                if (BaseBusiness.CommBusiness.GetVipAddFlag() == 1)
                {
                    //弹出是否新增框
                    CMessageBoxResult messageBoxResult = CMessageBox.Show("卡号[" + code + "]不存在\r\n是否新增？", "会员查询", CMessageBoxButton.YesNO);
                    if (messageBoxResult != CMessageBoxResult.Yes)
                    {
                        return;
                    }

                    // Replaces Member with a blank record that carries the entered code and opens
                    // the fields for input. The first configured type is preselected so that its
                    // validity rule is applied at once.
                    Member = new MemberInfoModel();
                    if (!string.IsNullOrWhiteSpace(IcCode))
                    {
                        Member.rfcardid = IcCode;
                    }
                    else
                    {
                        Member.vipno = code;
                    }
                    gridEnabled = true;
                    if (vipTypeList!=null && vipTypeList.Count() > 0)
                    {
                        Member.typeid = vipTypeList[0].typeid;
                        // gridEnabled has already been set to true, so the type-change handler
                        // does not return early and fills validflag/validdate from the first
                        // type's validdays.
                        memberTypeSelectionChangedCommand((object)null);
                    }

                }
                else
                {
                    CMessageBox.Show("卡号[" + code + "]不存在", 0, "");
                }
            }
            // Reached by every path that was not cut short above, including "not found" and
            // successful lookups. The early returns for empty input, a declined add and an unbound
            // card skip this line.
            InputCode = "";

            // An empty vipid means a new or blank record. Its card number stays editable, and
            // gridEnabled keeps whatever value the add branch gave it.
            if (string.IsNullOrWhiteSpace(Member.vipid))
            {
                VipNoEdit = true;
            }
            else
            {
                VipNoEdit = false;
                gridEnabled = false;

                //获取介绍人卡号
                if (!string.IsNullOrWhiteSpace(Member.jscardid))
                {
                    // jscardid holds the introducer's vipid. This lookup turns it into the
                    // introducer's card number, jscardinfo, for display. MemberEdit's add path
                    // performs the reverse conversion.
                    MemberInfoModel jszmmi = memberBusiness.QueryVIP<MemberInfoModel>(Member.jscardid);
                    if (jszmmi != null)
                    {
                        Member.jscardinfo = jszmmi.vipno;
                    }
                }
            }

            // When both fields are filled, birthday wins and birthdaytype becomes 0. When neither
            // is filled, birthdaytype keeps its previous value.
            if (Member.birthday != null)
            {
                Member.birthdaytype = 0;
            }
            else if (Member.birthdaylan != null)
            {
                Member.birthdaytype = 1;
            }
        }

        /// <summary>
        /// 会员不存在
        /// -2不存在（可新增）
        /// -1不存在
        /// 1存在
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public int MemberExists(string code, bool newMember = false)
        {
            // Checks whether a code, usually an IC serial, is already used. It returns 1 on an
            // exact match or when the list query has rows. It returns -2 when newMember is true
            // and the query fails with the empty-member message, and -1 otherwise. Only the
            // non-empty failure shows a message.
            if (code.IndexOf("&") > 0)
            {
                code = code.Substring(0, code.IndexOf("&"));
            }

            List<MemberInfoModel> vipList = memberBusiness.QueryVIPByCodeAccurately<MemberInfoModel>(code);
            if (vipList != null && vipList.Count() > 0)
            {
                return 1;
            }

            // Runs the list query with accurately true and onlyCheck false. An exact-match miss
            // can therefore still find the code through this second lookup.
            BusunessResult result = memberBusiness.GetMemberList(code, "1", "50", true, false);
            if (!result.Success)
            {
                if (newMember && result.Message.Contains(Constants.MemberEmptyWarning))
                {
                    return -2;
                }

                CMessageBox.Show(result.Message, 0, "");
                return -1;
            }

            List<MemberInfoModel> list = result.Data as List<MemberInfoModel>;
            // A successful reply with no rows counts as "not present" (-1), so callers that test
            // for a result other than 1 may go ahead.
            if (list.Count <= 0)
            {
                return -1;
            }

            return 1;
        }


        /// <summary>
        /// 获取会员（不提示）
        /// -1未找到会员
        /// 1找到会员
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public int GetMemberNoTip(string code, bool newMember = false, bool accurately = true)
        {
            // Same resolution as GetMember, but when the list query fails it returns -1 without
            // showing the back-end message. The selection dialogs for several matches still
            // appear.
            bool onlyCheck = false;
            if (code.IndexOf("&") > 0)
            {
                code = code.Substring(0, code.IndexOf("&"));
            }

            // The exact pre-check runs only when accurately is true and the system is online.
            // Offline, the raw code goes straight to the list query.
            if (accurately && BaseBusiness.CommBusiness.systemParam.IsOnline)
            {
                //先判断是否有IC序号绑定
                //先判断会员卡号是否存在
                List<MemberInfoModel> vipList = memberBusiness.QueryVIPByCodeAccurately<MemberInfoModel>(code);
                // Several exact matches open MemberSelect and cancelling returns -1. One match
                // uses that member's vipid directly. Either way the list query then runs with the
                // resolved vipid and onlyCheck true.
                if (vipList != null && vipList.Count() > 0)
                {
                    if (vipList.Count() > 1)
                    {
                        MemberSelect select = new MemberSelect(vipList, code);
                        if (select.ShowDialog() == false)
                        {
                            return -1;
                        }

                        MemberSelectViewModel ve = (MemberSelectViewModel)select.DataContext;
                        if (ve != null)
                        {
                            code = ve.CurrentMember.vipid;
                        }
                    }
                    else
                    {
                        code = vipList[0].vipid;
                    }
                    onlyCheck = true;
                }
            }


            // The same list query is used whether or not the pre-check resolved a vipid. Only the
            // code and the onlyCheck flag differ.
            BusunessResult result = memberBusiness.GetMemberList(code, "1", "50", accurately, onlyCheck);
            if (!result.Success)
            {
                if (newMember && result.Message.Contains(Constants.MemberEmptyWarning))
                {
                    return -2;
                }

                return -1;
            }

            List<MemberInfoModel> list = result.Data as List<MemberInfoModel>;
            if (list.Count <= 0)
            {
                return -1;
            }

            // Several rows open a selection dialog. Only this path reloads the card-count list
            // through SearchCardNum; a single row is taken as returned.
            if (list.Count > 1)
            {
                MemberSelect select = new MemberSelect(list, code);
                if (select.ShowDialog() == false)
                {
                    return -1;
                }

                MemberSelectViewModel ve = (MemberSelectViewModel)select.DataContext;
                if (ve.CurrentMember != null)
                {
                    Member = ve.CurrentMember;

                    //显示次卡信息
                    SearchCardNum();
                }

            }
            else
            {
                Member = list[0];
            }

            //获取照片地址
            if (string.IsNullOrWhiteSpace(Member.imageurl))
            {
                HeaderImgURL = "";
            }
            else
            {
                // Plain concatenation: an imageurl of "a.jpg" becomes Constants.DownImgURI
                // followed by "a.jpg".
                HeaderImgURL = Constants.DownImgURI + Member.imageurl;
            }

            return 1;
        }

        /// <summary>
        /// 获取会员
        /// -1未找到会员
        /// 1找到会员
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public int GetMember(string code, bool newMember = false, bool accurately = true)
        {
            // Returns 1 after setting Member and HeaderImgURL. It returns -1 when nothing is found
            // or a selection dialog is cancelled, and -2 when newMember is true and the back end
            // reports its empty-member message. Any other failure shows the back-end message
            // before returning -1.
            bool onlyCheck = false;
            if (code.IndexOf("&") > 0)
            {
                code = code.Substring(0, code.IndexOf("&"));
            }

            // Online with accurately true, the code is first matched exactly, which covers bound
            // IC serials as well as card numbers. Search passes accurately false and skips this
            // step; FaceDetectcommand passes true.
            if (accurately && BaseBusiness.CommBusiness.systemParam.IsOnline)
            {
                //先判断是否有IC序号绑定
                //先判断会员卡号是否存在
                List<MemberInfoModel> vipList = memberBusiness.QueryVIPByCodeAccurately<MemberInfoModel>(code);
                if (vipList != null && vipList.Count() > 0)
                {
                    if (vipList.Count() > 1)
                    {
                        MemberSelect select = new MemberSelect(vipList, code);
                        if (select.ShowDialog() == false)
                        {
                            return -1;
                        }

                        MemberSelectViewModel ve = (MemberSelectViewModel)select.DataContext;
                        if (ve != null)
                        {
                            code = ve.CurrentMember.vipid;
                        }
                    }
                    else
                    {
                        code = vipList[0].vipid;
                    }
                    // From here the list query receives the resolved vipid instead of the typed
                    // code, with onlyCheck true.
                    onlyCheck = true;
                }
            }


            // The result's Data must be a List<MemberInfoModel>. Its row count decides among -1,
            // the selection dialog and a direct assignment.
            BusunessResult result = memberBusiness.GetMemberList(code, "1", "50", accurately, onlyCheck);
            if (!result.Success)
            {
                if (newMember && result.Message.Contains(Constants.MemberEmptyWarning))
                {
                    return -2;
                }

                CMessageBox.Show(result.Message, 0, "");
                return -1;
            }

            List<MemberInfoModel> list = result.Data as List<MemberInfoModel>;
            if (list.Count <= 0)
            {
                return -1;
            }

            // Several candidates open MemberSelect. A confirmed choice becomes Member and its
            // card-count list is loaded. If the dialog's CurrentMember is null, Member keeps its
            // previous value but 1 is still returned.
            if (list.Count > 1)
            {
                MemberSelect select = new MemberSelect(list, code);
                if (select.ShowDialog() == false)
                {
                    return -1;
                }

                MemberSelectViewModel ve = (MemberSelectViewModel)select.DataContext;
                if (ve.CurrentMember != null)
                {
                    Member = ve.CurrentMember;

                    //显示次卡信息
                    SearchCardNum();
                }

            }
            else
            {
                // Exactly one row becomes Member. Its CardNumList is whatever the list query
                // returned.
                Member = list[0];
            }

            //获取照片地址
            if (string.IsNullOrWhiteSpace(Member.imageurl))            {
                HeaderImgURL = "";
            }
            else
            {
                HeaderImgURL =Constants.DownImgURI + Member.imageurl;
            }

            return 1;
        }

        /// <summary>
        /// 显示会员次卡信息
        /// </summary>
        private void SearchCardNum()
        {
            // The list is emptied in place before the id check, so a blank record (id 0) ends with
            // an empty list. For a saved member, GetMemberInfo with the vipid refetches the full
            // record and its CardNumList replaces the current one when present. On failure the
            // message is shown and the list stays empty.
            if (Member.CardNumList != null)
            {
                Member.CardNumList.Clear();
            }
            if (Member.id == 0)
            {
                return;
            }
            BusunessResult result = memberBusiness.GetMemberInfo(Member.vipid, 0);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0, "");
                return;
            }

            MemberInfoModel member = (MemberInfoModel)result.Data;
            if (member.CardNumList != null)
            {
                Member.CardNumList = member.CardNumList;
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 转会员消费
        /// </summary>
        /// <param name="obj"></param>
        private void GoToSale(object obj)
        {
            // Hands the loaded member to the main sale screen. It refuses when no saved member is
            // loaded, when the VipNotInputNo system parameter is "1", when cardstatus is not 1, or
            // when the validity period has passed.
            if (Member == null || Member.id == 0)
            {
                CMessageBox.Show(Constants.MemberSearchFirst, 0, "");
                return;
            }

            //增加会员输入控制

            if (Program.systemParam.VipNotInputNo == "1")
            {
                CMessageBox.Show("已启用【会员卡不能使用键盘输入】参数，不允许转会员消费", 0, "");
                return;
            }

            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0, "");
                return;
            }
            // Expired means validflag is 1, validdate is null or not default(DateTime), and the
            // current time is later than validdate. A null validdate makes the nullable comparison
            // false, so it never counts as expired, and a default date is excluded explicitly. The
            // same test appears in MemberEdit and CheckMember.
            if (Member.validflag == 1
                && (Member.validdate == null || Member.validdate.Value != default(DateTime))
                && CommBusiness.GetDateTimeNow() > Member.validdate)
            {
                CMessageBox.Show(Constants.MemberValidWarning, 0, "");
                return;
            }
            SeviceLayer.Log4NetService.NotesToFile("进入 转会员消费");
            // A member already attached to the main sale is detached and its sale cancelled first,
            // so MemberSale starts from a clean state.
            if (Program.zmmainVeiwModel.MemberInfo != null)
            {
                Program.zmmainVeiwModel.MemberInfo = null;
                Program.zmmainVeiwModel.CancelMemberSales();
            }
            Program.zmmainVeiwModel.MemberSale(Member);
            Program.zmmainVeiwModel.ShowSaleMain();
        }

        /// <summary>
        /// tab切换命令
        /// </summary>
        /// <param name="obj"></param>
        private void tabChangeCommand(object obj)
        {
            // Stores the new index and prepares the tab. Index 2 sets the transaction defaults and
            // the store list without querying. Index 3 sets the birthday defaults and queries
            // immediately. Convert.ToInt16 accepts the boxed ints passed by tabSelectNCommand as
            // well as numeric strings.
            if (null == obj)
            {
                return;
            }

            TabSelectedIndex = Convert.ToInt16(obj);

            switch (TabSelectedIndex)
            {
                case 1:
                    break;
                case 2:
                    InitTrans();
                    break;
                case 3:
                    InitBirth();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 选择Tab-1
        /// </summary>
        /// <param name="obj"></param>
        private void tabSelect1Command(object obj)
        {
            // Sets the view's tab control directly through Program.main and then runs the
            // tab-change logic, so this command has the same effect as a tab click routed through
            // TabChangeCommand.
            Program.main.UCMemberSearch.tabControl.SelectedIndex = 0;
            tabChangeCommand((object)0);
        }
        /// <summary>
        /// 选择Tab-2
        /// </summary>
        /// <param name="obj"></param>
        private void tabSelect2Command(object obj)
        {
            // Selects tab index 1. tabChangeCommand does nothing beyond storing this index.
            Program.main.UCMemberSearch.tabControl.SelectedIndex = 1;
            tabChangeCommand((object)1);
        }
        /// <summary>
        /// 选择Tab-3
        /// </summary>
        /// <param name="obj"></param>
        private void tabSelect3Command(object obj)
        {
            // Selects the transaction tab. tabChangeCommand then runs InitTrans for index 2.
            Program.main.UCMemberSearch.tabControl.SelectedIndex = 2;
            tabChangeCommand((object)2);
        }
        /// <summary>
        /// 选择Tab-4
        /// </summary>
        /// <param name="obj"></param>
        private void tabSelect4Command(object obj)
        {
            // Selects the birthday tab. tabChangeCommand then runs InitBirth, which queries
            // immediately.
            Program.main.UCMemberSearch.tabControl.SelectedIndex = 3;
            tabChangeCommand((object)3);
        }
        /// <summary>
        /// 选择Tab-5
        /// </summary>
        /// <param name="obj"></param>
        private void tabSelect5Command(object obj)
        {
            // Selects index 4. tabChangeCommand has no case for it, so only the index is stored.
            Program.main.UCMemberSearch.tabControl.SelectedIndex = 4;
            tabChangeCommand((object)4);
        }

        /// <summary>
        /// 显示会员次卡信息
        /// </summary>
        private void InitCardNum()
        {
            // Loads the card-count list once: only when it is still null and the member is saved.
            // An empty list is assigned before the fetch, so a failed fetch is not retried on
            // later calls. On success it stores a DeepClone of the returned list.
            if (Member.CardNumList == null && Member.id > 0)
            {
                Member.CardNumList = new List<t_vip_cardnum_total_Model>();
                BusunessResult result = memberBusiness.GetMemberInfo(Member.vipid, 0);
                if (!result.Success)
                {
                    CMessageBox.Show(result.Message, 0, "");
                    return;
                }

                MemberInfoModel member = (MemberInfoModel)result.Data;
                if (member.CardNumList != null)
                {
                    Member.CardNumList = ObjectCopierExtensions.DeepClone(member.CardNumList);
                }
            }

        }

        /// <summary>
        /// 发卡
        /// </summary>
        /// <param name="obj"></param>
        private void MemberIssuecommand(object obj)
        {
            // Issues a card. The checks run in this order: online, memberAdd permission, then the
            // store add switch. The current Member is remembered and restored if the dialog is
            // cancelled. On confirmation the dialog's member is adopted and birthdaytype is
            // derived again, as in Search.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberAdd);
            if (!power.permission)
            {
                return;
            }
            MemberInfoModel copyMember = Member;
            // A record with cardstatus 0 is passed on to the dialog unchanged. MemberEdit relies
            // on this when it adds a new member whose type has a sale price. Any other status
            // starts the dialog from a blank record.
            if (Member.cardstatus != 0)
            {
                Member = new MemberInfoModel();
            }

            //是否开启门店新增会员控制
            if (BaseBusiness.CommBusiness.GetVipAddFlag() != 1)
            {
                // With store adding off, a record without a vipid is refused. The blank record
                // from the step above always fails this test, so only an existing record can be
                // issued.
                if (Member == null || string.IsNullOrWhiteSpace(Member.vipid))
                {
                    CMessageBox.Show(Constants.StoreAddVipFlagWarning, 0, "");
                    return;
                }
            }

            MemberIssue memberIssue = new MemberIssue();
            MemberIssueViewModel ve = (MemberIssueViewModel)memberIssue.DataContext;
            ve.InitMember(Member);
            if (memberIssue.ShowDialog() == true)
            {
                Member = ve.Member;
                if (Member.birthday != null)
                {
                    Member.birthdaytype = 0;
                }
                else if (Member.birthdaylan != null)
                {
                    Member.birthdaytype = 1;
                }
            }
            else
            {
                // A cancelled dialog puts the remembered record back, including the case where a
                // blank record replaced it above.
                Member = copyMember;
            }
        }

        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="obj"></param>
        private void MemberAddMoney(object obj)
        {
            // Recharge requires, in order: online; the store recharge switch, GetMachVipCharge
            // equal to "1"; memberRecharge permission; CheckMember; and cardstatus 1. The dialog
            // receives a DeepClone of Member, and Member is replaced by the dialog's member only
            // when it returns true.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }

            //是否开启门店会员充值控制
            if (BaseBusiness.CommBusiness.GetMachVipCharge() != "1")
            {
                CMessageBox.Show(Constants.MachVipChargeCloseWarning, 0, "");
                return;
            }

            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberRecharge);
            if (!power.permission)
            {
                return;
            }

            if (CheckMember() < 0)
            {
                return;
            }

            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0, "");
                return;
            }
            MemberRecharge memberRecharge = new MemberRecharge(EnumMemberReadType.未读卡);
            MemberRechargeViewModel ve = (MemberRechargeViewModel)memberRecharge.DataContext;
            ve.Member = ObjectCopierExtensions.DeepClone(Member);

            if (memberRecharge.ShowDialog() == true)
            {
                Member = ve.Member;                
            }
        }

        /// <summary>
        /// 充积分
        /// </summary>
        /// <param name="obj"></param>
        private void MemberPoint(object obj)
        {
            // Points top-up follows the recharge pattern without a permission or store-switch
            // check: online, CheckMember, cardstatus 1, then a dialog on a DeepClone that is
            // adopted only when confirmed.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0, "");
                return;
            }
            MemberPoint memberPoint = new MemberPoint();
            MemberPointViewModel ve = (MemberPointViewModel)memberPoint.DataContext;
            ve.Member = ObjectCopierExtensions.DeepClone(Member);
            if (memberPoint.ShowDialog() == true)
            {
                Member = ve.Member;
            }
        }

        /// <summary>
        /// 更多
        /// </summary>
        /// <param name="obj"></param>
        private void MemberMore(object obj)
        {
            // Flips the popup state on each call, so the same button opens and closes the menu.
            popOpen = !popOpen;
        }

        /// <summary>
        /// 更多IC卡
        /// </summary>
        /// <param name="obj"></param>
        private void ICCardMoreCommandEvent(object obj)
        {
            // The popup is opened or closed only for users with the WriteCard permission. A failed
            // check leaves popICOpen unchanged.
            PermissionResult power = new PermissionResult();
            power = CommViewModel.CheckPermission(EnumPermission.WriteCard);
            if (!power.permission)
            {
                return;
            }

            popICOpen = !popICOpen;
        }

        /// <summary>
        /// 更多命令-写卡绑定
        /// </summary>
        /// <param name="obj"></param>
        private void MemberWriteCardCommandEvent(object obj)
        {
            // Binds a newly read IC serial to the loaded member. It needs a saved member and an
            // online system. The card is read only when a reader port is configured; an empty read
            // shows ReadICCardError.
            if (Member.id == 0)
            {
                CMessageBox.Show(Constants.MembetNoSelect, 0, "");
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }

            string IcCode = "";

            if (BaseBusiness.CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                IcCode = ICCard.ReadCard();
            }

            if (!string.IsNullOrWhiteSpace(IcCode))
            {
                //判断会员卡号和手机号码是否重复
                int flag = MemberExists(IcCode, true);

                if (flag != 1)
                {
                    // The serial is stored in rfcardid and the whole record is saved through
                    // MemberEdit. Search then reloads the member by card number.
                    Member.rfcardid = IcCode;
                    //写入会员IC卡卡号
                    BusunessResult resultX = memberBusiness.MemberEdit(Member);
                    if (!resultX.Success)
                    {
                        CMessageBox.Show(resultX.Message, 0, "");
                        return;
                    }

                    CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
                    InputCode = Member.vipno;
                    Search(null);
                }
                else
                {
                    CMessageBox.ShowOK("此序列号(" + IcCode + ")已经被其它会员档案占用，不能写卡！", "", 0);
                }
            }
            else
            {
                CMessageBox.ShowOK(Constants.ReadICCardError, "", 0);
            }

        }

        /// <summary>
        /// 更多命令-删除绑定
        /// </summary>
        /// <param name="obj"></param>
        private void MemberDeleteCardCommandEvent(object obj)
        {
            // Removes the IC serial from the loaded member after confirmation by saving the whole
            // record with an empty rfcardid. It does nothing when no saved member is loaded. It
            // requires online but no permission check of its own.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }

            if (Member != null && Member.id > 0)
            {
                CMessageBoxResult messageBoxResult = CMessageBox.Show("请确认是否将会员[" + Member.vipno + "]\r\n【IC卡序号删除】", "IC卡序号删除", CMessageBoxButton.YesNO);
                if (messageBoxResult != CMessageBoxResult.Yes)
                {
                    return;
                }

                Member.rfcardid = "";

                //写入会员IC卡卡号
                BusunessResult resultX = memberBusiness.MemberEdit(Member);
                if (!resultX.Success)
                {
                    CMessageBox.Show(resultX.Message, 0, "");
                    return;
                }

                CMessageBox.ShowOK(Constants.OperSuccessfully, "IC卡序号删除", 0);
                InputCode = Member.vipno;
                Search(null);
            }
        }

        /// <summary>
        /// 更多命令-换卡
        /// </summary>
        /// <param name="obj"></param>
        private void MemberChangeCardCommandEvent(object obj)
        {
            // Replaces the card of a lost member (cardstatus 2) with a new IC serial. The new
            // serial is read and checked for prior use, then the replacement dialog runs on a
            // DeepClone of Member, and the new serial is saved and the member reloaded.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }

            if (CheckMember() < 0)
            {
                return;
            }

            if (Member.cardstatus != 2)
            {
                CMessageBox.Show(Constants.MemberSuppleNeedLostFirst, 0, "");
                return;
            }

            string IcCode = "";

            if (BaseBusiness.CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                IcCode = ICCard.ReadCard();
            }

            if (!string.IsNullOrWhiteSpace(IcCode))
            {
                //判断会员卡号和手机号码是否重复
                int flag = MemberExists(IcCode, true);

                // A serial already matched to a member (flag 1) is refused. Any other result
                // allows the change.
                if (flag != 1 && Member != null)
                {
                    // The old serial is cleared and saved before the replacement dialog opens. The
                    // new serial is written only after the dialog has been confirmed.
                    Member.rfcardid = "";

                    //写入会员IC卡卡号
                    memberBusiness.MemberEdit(Member);

                    // Cancelling returns early, after the old serial has already been cleared, and
                    // without writing the new one.
                    MemberSupple memberSupple = new MemberSupple();
                    MemberSuppleViewModel ve = (MemberSuppleViewModel)memberSupple.DataContext;
                    ve.Member = ObjectCopierExtensions.DeepClone(Member);

                    if (memberSupple.ShowDialog() == true)
                    {
                        Member = ve.Member;
                    }
                    else
                    {
                        return;
                    }

                    // The serial is set on the member returned by the dialog, so the changes made
                    // by the replacement dialog are kept in the saved record.
                    Member.rfcardid = IcCode;
                    //写入会员IC卡卡号
                    BusunessResult resultX = memberBusiness.MemberEdit(Member);
                    if (!resultX.Success)
                    {
                        CMessageBox.Show(resultX.Message, 0, "");
                        return;
                    }

                    CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
                    InputCode = Member.vipno;
                    Search(null);
                }
                else
                {
                    CMessageBox.ShowOK("此序列号(" + IcCode + ")已经被其它会员档案占用，不能换卡！", "", 0);
                }
            }
            else
            {
                CMessageBox.ShowOK(Constants.ReadICCardError, "", 0);
            }
        }

        /// <summary>
        /// 保存or编辑
        /// </summary>
        /// <param name="obj"></param>
        private void MemberEdit(object obj)
        {
            // Two-press edit toggle. The first press only opens the fields, because baseEnabled is
            // false and nothing is saved. The second press checks permission, validates and then
            // updates or adds. The online and expiry checks run before both presses, so an expired
            // member cannot even enter edit mode.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            if (Member.validflag == 1
                && (Member.validdate == null || Member.validdate.Value != default(DateTime))
                && CommBusiness.GetDateTimeNow() > Member.validdate)
            {
                CMessageBox.Show(Constants.MemberValidWarning, 0, "");
                return;
            }

            // Example: with caption "编辑(F10)", a press sets gridEnabled to true, the caption
            // becomes "保存(F10)" and the method ends. On the next press baseEnabled is true, so
            // saving runs. Failed validations return with gridEnabled still true so the user can
            // correct the input.
            bool baseEnabled = gridEnabled;
            //编辑/保存
            gridEnabled = true;
            if (baseEnabled)
            {
                PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberEdit);
                if (!power.permission)
                {
                    return;
                }

                if (Member != null)
                {
                    if (string.IsNullOrWhiteSpace(Member.vipno))
                    {
                        CMessageBox.Show(Constants.MemberCardEmptyWarning, 0, "");
                        return;
                    }


                    // Trims and then removes every inner space, so " 12 34 " becomes "1234". The
                    // 20-character limit applies to the cleaned number.
                    Member.vipno = Member.vipno.Trim();
                    Member.vipno = Member.vipno.Replace(" ", "");

                    if (Member.vipno.Length > 20)
                    {
                        CMessageBox.Show("会员卡号长度不能超过20位", 0, "");
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(Member.typeid))
                    {
                        CMessageBox.Show(Constants.MemberTypeSelectWarning, 0, "");
                        return;
                    }

                    // Only the birthday field chosen by birthdaytype survives; the other is set to
                    // null before validation and saving.
                    if (Member.birthdaytype == 1)
                    {
                        Member.birthday = null;
                    }
                    else
                    {
                        Member.birthdaylan = null;
                    }
                    if (Member.birthday != null)
                    {
                        // Future birthdays are refused. The date is then round-tripped through
                        // ToString and TryParse and compared with GetSqlMinDatetime, so a birthday
                        // earlier than that minimum is also refused.
                        if (Member.birthday > DateTime.Now.Date)
                        {
                            CMessageBox.Show(Constants.MemberBirthBiggerThanToday, 0, "");
                            return;
                        }
                        DateTime birth;
                        DateTime.TryParse(Member.birthday.ToString(), out birth);
                        if (birth < CommBusiness.GetSqlMinDatetime())
                        {
                            CMessageBox.Show(Constants.MemberBirthWarning, 0, "");
                            return;
                        }
                    }

                    // A positive id means an existing record to update. Otherwise the record is
                    // added, subject to the store switch, a type check and an introducer check.
                    if (Member.id > 0)
                    {
                        //修改命令
                        BusunessResult result = memberBusiness.MemberEdit(Member);
                        // A successful update reloads the member through Search. Search finds the
                        // vipid set and turns gridEnabled off again.
                        if (!result.Success)
                        {
                            CMessageBox.Show(result.Message, 0, "");
                            return;
                        }

                        CMessageBox.ShowOK(Constants.SaveSuccessfully, "", 0);
                        InputCode = Member.vipno;
                        Search(null);
                    }
                    else
                    {
                        //新增操作
                        //是否开启门店新增会员控制
                        if (BaseBusiness.CommBusiness.GetVipAddFlag() != 1)
                        {
                            // Uses the same store add switch as Search, so a record started there
                            // cannot be saved as new once the switch is off.
                            CMessageBox.Show(Constants.StoreAddVipFlagWarning, 0, "");
                            return;
                        }

                        //增加会员类型合法性校验
                        t_vip_type_Model vipTypeM = memberBusiness.QueryVipType<t_vip_type_Model>(Member.typeid);
                        // The type id is checked against the back end, not only against the cached
                        // option list.
                        if (vipTypeM == null)
                        {
                            CMessageBox.Show(Constants.MemberTypeInvalidWarning, 0, "");
                            return;
                        }

                        if (!string.IsNullOrWhiteSpace(Member.jscardinfo))
                        {
                            // The introducer card number typed into jscardinfo must belong to a
                            // member with cardstatus 1. That member's vipid is stored in jscardid
                            // and passed to MemberAdd.
                            MemberInfoModel jscardM = memberBusiness.QueryVIPByVIPNo<MemberInfoModel>(Member.jscardinfo);
                            if (jscardM == null || jscardM.cardstatus != 1)
                            {
                                CMessageBox.Show("介绍人卡号[" + Member.jscardinfo + "]无效", 0, "");
                                return;
                            }
                            Member.jscardid = jscardM.vipid;
                        }

                        if (vipTypeM.salemoney > 0)
                        {
                            // A type with a sale price greater than 0 goes through the card-issue
                            // dialog. If Member still has no vipid afterwards, because the dialog
                            // was cancelled or refused, the method stops before reloading.
                            MemberIssuecommand(null);

                            if (string.IsNullOrWhiteSpace(Member.vipid))
                            {
                                return;
                            }
                        }
                        else
                        {
                            // A type with no sale price is added directly. A DeepClone with
                            // cardstatus 1 is saved through MemberAdd using a new bill number from
                            // GetMemberBillNo, while Member itself keeps its status. Search then
                            // reloads the saved record by card number.
                            MemberInfoModel _member = ObjectCopierExtensions.DeepClone(Member);
                            _member.cardstatus = 1;
                            BusunessResult result = memberBusiness.MemberAdd(_member, null, null, 0, 0, memberBusiness.GetMemberBillNo(),
                                Member.jscardid);
                            if (!result.Success)
                            {
                                CMessageBox.Show(result.Message, 0, "");
                                return;
                            }
                        }

                        InputCode = Member.vipno;
                        Search(null);
                    }
                }
            }
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="obj"></param>
        private void MemberChangePwd(object obj)
        {
            // Password change needs, in order: online, memberChangePwd permission, CheckMember and
            // cardstatus 1. The dialog works on a DeepClone that is adopted only when confirmed.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberChangePwd);
            if (!power.permission)
            {
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0, "");
                return;
            }

            MemberChgPwd memberChgPwd = new MemberChgPwd(EnumChagPwdType.Member);
            MemberChgPwdViewModel ve = (MemberChgPwdViewModel)memberChgPwd.DataContext;
            ve.Member = ObjectCopierExtensions.DeepClone(Member);
            if (memberChgPwd.ShowDialog() == true)
            {
                Member = ve.Member;
            }
        }

        /// <summary>
        /// 退卡
        /// </summary>
        /// <param name="obj"></param>
        private void MemberReturn(object obj)
        {
            // Card return is refused while any timed-card item in the in-memory CardNumList has
            // surplus > 0. The list is filled only by SearchCardNum or InitCardNum, and a null
            // list passes this check. Status 0 (not issued) and 3 (voided) are refused, while
            // other statuses, including 2, reach the dialog. The dialog is initialised with the
            // live Member, not a clone.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            if (Member.CardNumList != null && Member.CardNumList.FindAll(c => c.surplus > 0).Count() > 0)
            {
                //有次卡记录，必须先退次卡
                CMessageBox.Show(Constants.MemberCardNumRefundFirst, 0, "");
                return;
            }
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberRefund);
            if (!power.permission)
            {
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus == 0)
            {
                CMessageBox.Show(Constants.MembetNotIssueNotRefund, 0, "");
                return;
            }
            if (Member.cardstatus == 3)
            {
                CMessageBox.Show(Constants.MemberHasVoided, 0, "");
                return;
            }
            MemberRefund memberRefund = new MemberRefund();
            MemberRefundViewModel ve = (MemberRefundViewModel)memberRefund.DataContext;
            ve.InitMember(Member);
            if (memberRefund.ShowDialog() == true)
            {
                Member = ve.Member;
            }
        }

        /// <summary>
        /// 补卡
        /// </summary>
        /// <param name="obj"></param>
        private void MemberSupple(object obj)
        {
            // Checks permission before the online test, unlike most handlers here. Only a member
            // with cardstatus 2 can get a replacement, and the dialog works on a DeepClone.
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberArraySupply);
            if (!power.permission)
            {
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus != 2)
            {
                CMessageBox.Show(Constants.MemberSuppleNeedLostFirst, 0, "");
                return;
            }
            MemberSupple memberSupple = new MemberSupple();
            MemberSuppleViewModel ve = (MemberSuppleViewModel)memberSupple.DataContext;
            ve.Member = ObjectCopierExtensions.DeepClone(Member);
            if (memberSupple.ShowDialog() == true)
            {
                Member = ve.Member;
            }
        }

        /// <summary>
        /// 挂失
        /// </summary>
        /// <param name="obj"></param>
        private void MemberLoss(object obj)
        {
            // Marks the member as lost after confirmation. Status 2 is refused as already lost. On
            // success Member becomes the record returned in result.Data instead of a local edit.
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberLost);
            if (!power.permission)
            {
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus == 2)
            {
                CMessageBox.Show(Constants.MemberHasLosted, 0, "");
                return;
            }
            CMessageBoxResult messageBoxResult = CMessageBox.Show("请确认是否将会员[" + Member.vipno + "]\r\n【挂失】", "会员挂失", CMessageBoxButton.YesNO);
            if (messageBoxResult != CMessageBoxResult.Yes)
            {
                return;
            }
            BusunessResult result = memberBusiness.MemberLost(Member);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0, "");
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccessfully, "会员挂失", 0);
            Member = (MemberInfoModel)result.Data;
        }

        /// <summary>
        /// 启用
        /// </summary>
        /// <param name="obj"></param>
        private void MemberEnabled(object obj)
        {
            // Only status 1 is refused, so members with any other status can be re-enabled.
            // MemberUnLost's returned record replaces Member.
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberBack);
            if (!power.permission)
            {
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus == 1)
            {
                CMessageBox.Show(Constants.MemberHasIssued, 0, "");
                return;
            }
            CMessageBoxResult messageBoxResult = CMessageBox.Show("请确认是否将会员[" + Member.vipno + "]\r\n【启用】", "会员启用", CMessageBoxButton.YesNO);
            if (messageBoxResult != CMessageBoxResult.Yes)
            {
                return;
            }
            BusunessResult result = memberBusiness.MemberUnLost(Member);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0, "");
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccessfully, "会员操作", 0);
            Member = (MemberInfoModel)result.Data;
        }

        /// <summary>
        /// 作废
        /// </summary>
        /// <param name="obj"></param>
        private void MemberVoid(object obj)
        {
            // Voids the member after confirmation and refuses status 3. The back end's returned
            // record becomes Member.
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberVoid);
            if (!power.permission)
            {
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus == 3)
            {
                CMessageBox.Show(Constants.MemberHasVoided, 0, "");
                return;
            }
            CMessageBoxResult messageBoxResult = CMessageBox.Show("请确认是否将会员[" + Member.vipno + "]\r\n【作废】", "会员作废", CMessageBoxButton.YesNO);
            if (messageBoxResult != CMessageBoxResult.Yes)
            {
                return;
            }
            BusunessResult result = memberBusiness.MemberInvalid(Member);
            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0, "");
                return;
            }
            CMessageBox.ShowOK(Constants.OperSuccessfully, "会员作废", 0);
            Member = (MemberInfoModel)result.Data;
        }

        /// <summary>
        /// 批量充值
        /// </summary>
        /// <param name="obj"></param>
        private void batchRechargeCommand(object obj)
        {
            // Opens the batch recharge window. It is not tied to the loaded member and needs only
            // MemberBatchRecharge permission and an online system.
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.MemberBatchRecharge);
            if (!power.permission)
            {
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            MemberBatchRecharge mbr = new MemberBatchRecharge();
            mbr.ShowDialog();
        }

        /// <summary>
        /// 批量写卡
        /// </summary>
        /// <param name="obj"></param>
        private void BatchWriteCardCommandEvent(object obj)
        {
            // Opens the batch card-writing window. It is independent of the loaded member and
            // requires only that the system be online.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            WriteCardMore mbr = new WriteCardMore();
            mbr.ShowDialog();
        }

        /// <summary>
        /// 判断是否可进行操作
        /// 先判断是否查询会员，是否有效，是否超过有效期
        /// </summary>
        /// <returns></returns>
        private int CheckMember()
        {
            // Shared gate for card operations. It returns -1 after a message when no saved member
            // is loaded or the validity period has passed, and 1 otherwise. On success it
            // refreshes Member.typename before the caller opens its dialog.
            if (Member == null || Member.id == 0)
            {
                CMessageBox.Show(Constants.MemberSearchFirst, 0, "");
                return -1;
            }

            if (Member.validflag == 1 && (Member.validdate == null || Member.validdate.Value != default(DateTime))
                            && CommBusiness.GetDateTimeNow() > Member.validdate)
            {
                CMessageBox.Show(Constants.MemberValidWarning, 0, "");
                return -1;
            }

            SetMemberTypeName();

            return 1;
        }

        /// <summary>
        /// 键盘
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboardCommand(object obj)
        {
            // Flips the member-search number pad on each call.
            ShowNumKeyboard = !ShowNumKeyboard;
        }

        /// <summary>
        /// 键盘2
        /// </summary>
        /// <param name="obj"></param>
        private void chooseNumKeyboard2Command(object obj)
        {
            // Flips the transaction-filter number pad on each call.
            ShowNumKeyboard2 = !ShowNumKeyboard2;
        }

        /// <summary>
        /// 按钮关闭超级键盘
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // obj is the clicked Button, and its Name picks the action. "keyClose" clears the
            // input of the current tab; "keyOk" runs that tab's search. Any other name only closes
            // the pad. Tab 2 uses the transaction box and pad, and every other tab uses the member
            // box and pad.
            Button bt = obj as Button;
            if (null != bt)
            {
                switch (bt.Name)
                {
                    case "keyClose":
                        if (TabSelectedIndex == 2)
                        {
                            TransInputCode = "";                            
                        }
                        else
                        { 
                            InputCode = "";
                        }                        
                        break;
                    case "keyOk":
                        if (TabSelectedIndex == 2)
                        {
                            transSearchCommand(null);
                        }
                        else
                        { 
                            Search(null);
                        }
                        break;
                }

                if (TabSelectedIndex == 2)
                {
                    ShowNumKeyboard2 = false;
                }
                else
                {
                    ShowNumKeyboard = false;
                }
                
            }
        }

        /// <summary>
        /// 设置会员类型名称
        /// </summary>
        private void SetMemberTypeName()
        {
            // Looks the name up in the typed vipTypeList by Member.typeid. When no type matches,
            // the existing typename is kept.
            if (VIPTypeList.Count <= 0)
            {
                return;
            }
            t_vip_type_Model vipType = vipTypeList.FirstOrDefault(c => c.typeid == Member.typeid);
            if (vipType != null)
            {
                Member.typename = vipType.name;
            }
        }

        /// <summary>
        /// 根据Tab判断查询
        /// </summary>
        /// <param name="obj"></param>
        private void shortCutSearchCommand(object obj)
        {
            // Tab 2 runs the transaction search and tab 3 the birthday search. Any other tab
            // ignores the shortcut.
            switch (TabSelectedIndex)
            {
                case 2:
                    transSearchCommand(null);
                    break;
                case 3:
                    birthSearchCommand(null);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 根据Tab判断 上一页
        /// </summary>
        /// <param name="obj"></param>
        private void shortCutUpPageCommand(object obj)
        {
            // Moves one page back on the transaction or birthday tab. The paging command itself
            // stops at page 1.
            switch (TabSelectedIndex)
            {
                case 2:
                    transUpPageCommand(null);
                    break;
                case 3:
                    birthUpPageCommand(null);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 根据Tab判断 下一页
        /// </summary>
        /// <param name="obj"></param>
        private void shortCutDownPageCommand(object obj)
        {
            // Moves one page forward on tab 2 or 3. The target command stops at the last page.
            switch (TabSelectedIndex)
            {
                case 2:
                    transDownPageCommand(null);
                    break;
                case 3:
                    birthDownPageCommand(null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 会员类型 选项改变
        /// </summary>
        /// <param name="obj"></param>
        private void memberTypeSelectionChangedCommand(object obj)
        {
            // Acts only while the fields are editable. For a type with validdays > 0, a validity
            // date is set only when validflag is not already 1, so an existing date survives a
            // type switch. A type with 0 or fewer days clears both validflag and validdate.
            if (Member == null) return;

            if (gridEnabled)
            {
                t_vip_type_Model type = memberBusiness.QueryVipType<t_vip_type_Model>(Member.typeid);
                if (null != type)
                {
                    if (type.validdays > 0)
                    {
                        if (Member.validflag != 1)
                        {
                            Member.validflag = 1;
                            // The date is formatted as yyyy-MM-dd and parsed back, which drops the
                            // time of day. Example: validdays 30 at 15:42 gives midnight 30 days
                            // later.
                            Member.validdate = DateTime.Parse(DateTime.Now.AddDays(type.validdays).ToString("yyyy-MM-dd"));
                        }
                    }
                    else
                    {
                        Member.validflag = 0;
                        Member.validdate = null;
                    }

                }
            }
        }

        /// <summary>
        /// 检查扩展列信息
        /// </summary>
        private int CheckExtranColumns()
        {
            // Checks the configured required extra columns on Member. For each setting with
            // notempty 1, the property named by extracolumn is read by reflection. Columntype 1
            // must be non-blank text and columntype 2 a non-default date. Unknown property names
            // and other column types are skipped. It returns -1 after a message on the first
            // missing value, and 1 when nothing is required or all values are filled.
            List<t_vip_info_more_set_Model> list = ComBusinessLayer.BaseBusiness.DBBusiness.memberBusiness.QueryVipMoreSet();
            if (list == null || list.Count() <= 0)
            {
                return 1;
            }
            if (list.Where(c => c.notempty == 1).Count() <= 0)
            {
                return 1;
            }
            foreach (t_vip_info_more_set_Model item in list)
            {
                if (item.notempty == 1)
                {
                    System.Reflection.PropertyInfo p = Member.GetType().GetProperty(item.extracolumn);
                    if (p != null)
                    {
                        object value = p.GetValue(Member, null);
                        if (item.columntype == 1)
                        {
                            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                            {
                                CMessageBox.Show(item.title + " 为必填项，请检查", 0, "");
                                return -1;
                            }
                        }
                        else if (item.columntype == 2)
                        {
                            if (value == null || Convert.ToDateTime(value) == default(DateTime))
                            {
                                CMessageBox.Show(item.title + " 为必填项，请检查", 0, "");
                                return -1;
                            }
                        }
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// 增加次卡
        /// </summary>
        /// <param name="obj"></param>
        private void AddCardNumcommand(object obj)
        {
            // Adding timed-card uses needs online, memberCardNumAdd permission, CheckMember and
            // cardstatus 1. The dialog's member replaces Member only when the dialog is confirmed.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberCardNumAdd);
            if (!power.permission)
            {
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }
            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0, "");
                return;
            }
            MemberCardNumAdd memberRefund = new MemberCardNumAdd();
            MemberCardNumAddViewModel ve = (MemberCardNumAddViewModel)memberRefund.DataContext;
            ve.Member = ObjectCopierExtensions.DeepClone(Member);
            if (memberRefund.ShowDialog() == true)
            {
                Member = ve.Member;
            }

        }

        /// <summary>
        /// 计次卡退卡
        /// </summary>
        /// <param name="obj"></param>
        private void RefundCardNumcommand(object obj)
        {
            // Timed-card refund needs a CardNumList with at least one item whose surplus is
            // greater than 0. The dialog is then initialised with the live Member.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberCardNumRefund);
            if (!power.permission)
            {
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }

            if (Member.CardNumList == null || Member.CardNumList.Count <= 0)
            {
                CMessageBox.Show(Constants.MemberHasNotCardNum, 0, "");
                return;
            }

            t_vip_cardnum_total_Model cardNum = Member.CardNumList.FirstOrDefault(c => c.surplus > 0);
            if (cardNum == null)
            {
                CMessageBox.Show(Constants.MemberCardNumNoSurplus, 0, "");
                return;
            }
            MemberCardNumRefund memberRefund = new MemberCardNumRefund();
            MemberCardNumRefundViewModel ve = (MemberCardNumRefundViewModel)memberRefund.DataContext;
            ve.InitMember(Member);
            if (memberRefund.ShowDialog() == true)
            {
                Member = ve.Member;
            }
        }

        /// <summary>
        /// 计次卡次卡延期
        /// </summary>
        /// <param name="obj"></param>
        private void delayCardNumCommand(object obj)
        {
            // Only timed-card items with remaining uses (surplus > 0) and validflag 1 can be
            // extended. Example: an item with surplus 3 but validflag 0 is excluded, and if
            // nothing remains the combined message is shown. The dialog receives a DeepClone of
            // Member together with the eligible items taken from the live list.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning, 0, "");
                return;
            }
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.memberCardCancel);//暂时用这个权限标识
            if (!power.permission)
            {
                return;
            }
            if (CheckMember() < 0)
            {
                return;
            }

            if (Member.CardNumList == null || Member.CardNumList.Count <= 0)
            {
                CMessageBox.Show(Constants.MemberHasNotCardNum, 0, "");
                return;
            }

            List<t_vip_cardnum_total_Model> list = new List<t_vip_cardnum_total_Model>();
            if (Member.CardNumList.Where(c => c.surplus > 0 && c.validflag == 1).Count() > 0)
            {
                list = Member.CardNumList.Where(c => c.surplus > 0 && c.validflag == 1).ToList();
            }
            if (list.Count <= 0)
            {
                CMessageBox.Show("当前无可延期的次卡项目\r\n未启用有效期控制\r\n或 剩余次数不足", 0, "");
                return;
            }

            MemberCardNumDelay memberRefund = new MemberCardNumDelay(ObjectCopierExtensions.DeepClone(Member), list);
            if (memberRefund.ShowDialog() == true)
            {
                MemberCardNumDelayViewModel ve = (MemberCardNumDelayViewModel)memberRefund.DataContext;
                Member = ve.Member;
            }
        }

        /// <summary>
        /// 人脸注册
        /// </summary>
        /// <param name="obj"></param>
        private void FaceRegistercommand(object obj)
        {
            // Face registration needs, in order: permission, FaceService.Check, a saved member
            // with cardstatus 1 and a non-empty face group id. Member is not reloaded after the
            // dialog closes.
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.MemberFaceRegister);
            if (!power.permission)
            {
                return;
            }

            if (FaceService.Check() < 0)
            {
                return;
            }
            if (Member == null || Member.id == 0)
            {
                CMessageBox.Show(Constants.SearchMemberFirst, 0, "");
                return;
            }
            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid, 0, "");
                return;
            }

            string groupid = FaceService.GetMemberFaceGroupID();
            if (string.IsNullOrWhiteSpace(groupid))
            {
                CMessageBox.Show(Constants.FaceGroupIDEmptyRestart, 0, "");
                return;
            }

            MemberFaceRegister register = new MemberFaceRegister(groupid, Member);
            register.ShowDialog();
        }

        /// <summary>
        /// 人脸删除
        /// </summary>
        /// <param name="obj"></param>
        private void FaceDeletecommand(object obj)
        {
            // After confirmation, deletes the member's face from the group by vipid and reads the
            // reply as a JSON object. An error_code of "0" clears the photo locally and in the
            // back end through UpdateImageURl. One specific code shows FaceNotRegister, and any
            // other code is turned into a message by FaceErrorMsg.Convert together with error_msg.
            PermissionResult power = CommViewModel.CheckPermission(EnumPermission.MemberFaceDelete);
            if (!power.permission)
            {
                return;
            }

            if (FaceService.Check() < 0)
            {
                return;
            }

            if (Member == null || Member.id == 0)
            {
                CMessageBox.Show(Constants.SearchMemberFirst, 0, "");
                return;
            }
            string groupid = FaceService.GetMemberFaceGroupID();
            if (string.IsNullOrWhiteSpace(groupid))
            {
                CMessageBox.Show(Constants.FaceGroupIDEmptyRestart, 0, "");
                return;
            }
            CMessageBoxResult messageBoxResult = CMessageBox.Show("请确认是否删除人脸？", "会员查询", CMessageBoxButton.YesNO);
            if (messageBoxResult != CMessageBoxResult.Yes)
            {
                return;
            }

            object result = FaceService.FaceHelper.UserDelete(groupid, Member.vipid);
            Newtonsoft.Json.Linq.JObject resultobj = (Newtonsoft.Json.Linq.JObject)result;
            if (resultobj != null)
            {
                string error_code = resultobj["error_code"].ToString();
                if ("0" == error_code)
                {
                    HeaderImgURL = "";
                    Member.imageurl = "";
                    // 更新会员照片URL
                    memberBusiness.UpdateImageURl(Member.vipid, Member.vipno, "");

                    CMessageBox.ShowOK(Constants.DeleteSuccessfully, "", 0);
                }
                else if ("223103" == error_code)
                {
                    CMessageBox.Show(Constants.FaceNotRegister, 0, "");
                }
                else
                {
                    CMessageBox.Show(BYSoftFace.FaceErrorMsg.Convert(error_code, resultobj["error_msg"].ToString()), 0, "");
                }
            }
        }

        /// <summary>
        /// 人脸识别
        /// </summary>
        /// <param name="obj"></param>
        private void FaceDetectcommand(object obj)
        {
            // Does nothing when IsMiniVerion is "1". Otherwise it takes the recognised member's
            // vipno and resolves it with GetMember using the exact pre-check. It then fills the
            // introducer card number and locks the fields, as Search does for a loaded member.
            if (BaseBusiness.CommBusiness.IsMiniVerion=="1")
            {
                return;
            }
            MemberInfoModel memberInfo = FaceService.MemberFaceDetect();
            if (null == memberInfo)
            {
                return;
            }

            GetMember(memberInfo.vipno, false,true);
            //获取介绍人卡号
            if (!string.IsNullOrWhiteSpace(Member.jscardid))
            {
                MemberInfoModel jszmmi = memberBusiness.QueryVIP<MemberInfoModel>(Member.jscardid);
                if (jszmmi != null)
                {
                    Member.jscardinfo = jszmmi.vipno;
                }
            }
            VipNoEdit = false;
            gridEnabled = false;            
        }

        /// <summary>
        /// 交易记录-初始化
        /// </summary>
        private void InitTrans()
        {
            // Setting DoSearchTrans lets transSummaryCheckedCommand query; before this, toggling
            // the summary switch does nothing. Default dates become today and the store list is
            // loaded only once. No query is run here.
            DoSearchTrans = true;
            if (TransStartTime == default(DateTime))
            {
                TransStartTime = DateTime.Today;
            }
            if (TransEndTime == default(DateTime))
            {
                TransEndTime = DateTime.Today;
            }
            if (null == storeList)
            {
                storeList = BaseHelper.ToObservableCollection(storeBusiness.QueryStoreList<sys_store_Model>());
            }
        }

        /// <summary>
        /// 查询会员交易
        /// </summary>
        /// <param name="obj"></param>
        public void transSearchCommand(object obj)
        {
            // Needs a saved member. It fetches the whole result for the current dates, filter text
            // and store. It then recomputes the count, quantity and amount over all rows and shows
            // page 1.
            if (Member == null || Member.id == 0)
            {
                CMessageBox.Show(Constants.SearchMemberFirst, 0, "");
                return;
            }
            BusunessResult result;
            if (TransSummaryFlag)
            {
                result = memberBusiness.QueryVipCardTransSummary(Member, TransStartTime, TransEndTime, TransInputCode, TransSID);
            }
            else
            {
                result = memberBusiness.QueryVipCardTrans(Member, TransStartTime, TransEndTime, TransInputCode, TransSID);
            }

            if (!result.Success)
            {
                CMessageBox.Show(result.Message, 0, "");
                return;
            }
            vipCardTransList = (List<VIPCardTransModel>)result.Data;
            transTotalCount = vipCardTransList.Count();
            transTotalQty = vipCardTransList.Sum(c => c.qty);
            transTotalAmt = vipCardTransList.Sum(c => c.rramt);
            ShowTransPage(1);
        }

        /// <summary>
        /// 明细
        /// </summary>
        /// <param name="obj"></param>
        private void transSummaryCheckedCommand(object obj)
        {
            // Re-runs the search whenever the summary switch changes, once the transaction tab has
            // been prepared, and shows or hides the detail area to match the new mode.
            if (DoSearchTrans)
            {
                transSearchCommand(null);

                if (TransSummaryFlag)
                {
                    TransSummaryVisibility = Visibility.Collapsed;
                }
                else
                {
                    TransSummaryVisibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 交易记录-上一页
        /// </summary>
        /// <param name="obj"></param>
        private void transUpPageCommand(object obj)
        {
            // Moves back only when past page 1.
            if (transCurrentPage > 1)
            {
                ShowTransPage(transCurrentPage - 1);
            }
        }

        /// <summary>
        /// 交易记录-下一页
        /// </summary>
        /// <param name="obj"></param>
        private void transDownPageCommand(object obj)
        {
            // Moves forward only while a later page exists. With transTotalPage 0 this never
            // fires.
            if (transCurrentPage < transTotalPage)
            {
                ShowTransPage(transCurrentPage + 1);
            }
        }

        /// <summary>
        /// 显示会员交易记录页数
        /// </summary>
        private void ShowTransPage(int currentSize)
        {
            // Example with TransNum 8 and 19 rows: 19 % 8 is 3, so there are 19 / 8 + 1 = 3 pages.
            // Page 3 takes the first 24 rows, which is all 19, and skips 16, leaving 3 rows. 16
            // rows give exactly 2 pages. 0 rows give 0 pages while the current page is set to 1
            // with an empty list.
            int dNum = TransNum;
            int count = vipCardTransList.Count();
            int aPage = 0;
            if (count % dNum == 0)
            {
                aPage = count / dNum;
            }
            else
            {
                aPage = count / dNum + 1;
            }
            showVipCardTransList = vipCardTransList.Take(dNum * currentSize).Skip(dNum * (currentSize - 1)).ToList();
            transTotalPage = aPage;
            transCurrentPage = currentSize;
        }

        /// <summary>
        /// 会员生日-初始化
        /// </summary>
        private void InitBirth()
        {
            // Also sets DoSearchTrans, so visiting the birthday tab enables the summary-switch
            // query as well. Dates that are still default become today, and the query runs
            // immediately.
            DoSearchTrans = true;
            if (BirthStartTime == default(DateTime))
            {
                BirthStartTime = DateTime.Today;
            }
            if (BirthEndTime == default(DateTime))
            {
                BirthEndTime = DateTime.Today;
            }
            birthSearchCommand(null);
        }

        /// <summary>
        /// 查询会员生日
        /// </summary>
        /// <param name="obj"></param>
        private void birthSearchCommand(object obj)
        {
            // Does not depend on the loaded member. Every call replaces the full result and
            // returns to page 1.
            vipBirthList = memberBusiness.QueryMemberByBirth(BirthStartTime, BirthEndTime, BirthInputCode);
            ShowBirthPage(1);
        }

        /// <summary>
        /// 会员生日-上一页
        /// </summary>
        /// <param name="obj"></param>
        private void birthUpPageCommand(object obj)
        {
            // Moves back only when past the first page.
            if (birthCurrentPage > 1)
            {
                ShowBirthPage(birthCurrentPage - 1);
            }
        }

        /// <summary>
        /// 会员生日-下一页
        /// </summary>
        /// <param name="obj"></param>
        private void birthDownPageCommand(object obj)
        {
            // Moves forward only while birthCurrentPage is below birthTotalPage.
            if (birthCurrentPage < birthTotalPage)
            {
                ShowBirthPage(birthCurrentPage + 1);
            }
        }

        /// <summary>
        /// 显示会员生日页数
        /// </summary>
        private void ShowBirthPage(int currentSize)
        {
            // Same paging as ShowTransPage with BirthNum 9. Example: 20 members give 20 % 9 = 2,
            // so 3 pages, and page 3 takes the first 27 and skips 18, leaving 2 members. Unlike
            // the transaction version, it also sets the total count.
            int dNum = BirthNum;
            int count = vipBirthList.Count();
            int aPage = 0;
            if (count % dNum == 0)
            {
                aPage = count / dNum;
            }
            else
            {
                aPage = count / dNum + 1;
            }
            bindVipBirthList = vipBirthList.Take(dNum * currentSize).Skip(dNum * (currentSize - 1)).ToList();
            birthTotalPage = aPage;
            birthCurrentPage = currentSize;
            birthTotalCount = count;
        }
        #endregion



    }
}
