/*
 * Supports two member dialogs. MemberPointViewModel checks and submits a manual point adjustment
 * or a points-to-stored-value exchange for a Member that is already loaded. MemberReadViewModel
 * finds a member by typed code or by IC card reader, and from there can write a card serial, open
 * a recharge dialog or show an add-money button. Both receive close callbacks and end through
 * BaseClose, or through BaseOkClose once an operation has succeeded. In the point dialog, the OK
 * button runs the operation for the tab index last passed to TabChangeCommand. An exchange also
 * needs MoneyValue, which TagTextChangedCommand fills in beforehand. The card reader is used
 * whenever the configured reader port, upper-cased, is anything other than NONE.
 */
using TelriVo.CommControls.CMessageBox;
using Models.Commands;
using ComBusinessLayer.BaseBusiness;
using static ComBusinessLayer.BaseBusiness.DBBusiness;
using Models.DBModels;
using Models.PrintModels;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using TelriVo.UI;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 会员积分ViewModel
    /// </summary>
    public class MemberPointViewModel : BaseViewModel
    {

        #region "属性"
        //会员基本信息
        private MemberInfoModel m_Member;
        /// <summary>
        /// Setting Member also raises NewPoint, because NewPoint is computed from Member.nowpoint.
        /// Both operations replace Member with the business result after success, which refreshes
        /// the previewed balance.
        /// </summary>
        public MemberInfoModel Member
        {
            get { return this.m_Member; }
            set
            {
                this.m_Member = value;
                this.RaisePropertyChanged("Member");
                RaisePropertyChanged("NewPoint");
            }
        }

        private string m_AddPointText;
        /// <summary>
        /// Raw text of a signed point adjustment, parsed by PonitFinaly. A positive number adds
        /// points and a negative one subtracts them. Text that fails to parse counts as zero and is
        /// rejected.
        /// </summary>
        public string AddPointText
        {
            get { return this.m_AddPointText; }
            set
            {
                this.m_AddPointText = value;
                this.RaisePropertyChanged("AddPointText");
            }
        }
        private string m_PointRemark;
        /// <summary>
        /// Optional remark sent with a point adjustment. PonitFinaly rejects remarks longer than 50
        /// characters, while null or blank remarks pass unchecked.
        /// </summary>
        public string PointRemark
        {
            get { return m_PointRemark; }
            set
            {
                m_PointRemark = value;
                RaisePropertyChanged("PointRemark");
            }
        }


        private string m_MoneyPointText;
        /// <summary>
        /// Points the user wants to exchange for stored value. The setter raises NewPoint so the
        /// preview balance follows every edit. The matching money amount is not computed here but
        /// by tagTextChangedCommand.
        /// </summary>
        public string MoneyPointText
        {
            get { return this.m_MoneyPointText; }
            set
            {
                this.m_MoneyPointText = value;
                this.RaisePropertyChanged("MoneyPointText");
                RaisePropertyChanged("NewPoint");
            }
        }

        private decimal m_MoneyValue;
        /// <summary>
        /// Stored-value amount that the typed points convert to, as returned by QueryPoint2Amt. It
        /// drops back to 0 whenever the lookup cannot run or fails, and PointToMoneyFinaly refuses
        /// to exchange while it is 0 or less.
        /// </summary>
        public decimal MoneyValue
        {
            get { return this.m_MoneyValue; }
            set
            {
                this.m_MoneyValue = value;
                this.RaisePropertyChanged("MoneyValue");
            }
        }
        private decimal m_NewPoint;
        /// <summary>
        /// Preview of the balance left after an exchange. The getter ignores the backing field and
        /// always recomputes from Member and MoneyPointText. The setter only stores the value and
        /// raises the change.
        /// </summary>
        public decimal NewPoint
        {
            get
            {
                // A missing Member counts as 0 points, so the preview becomes the negated input
                // instead of failing.
                decimal _nowpoint = Member == null ? 0.00M : Member.nowpoint;
                decimal _point = 0.00M;
                // TryParse leaves 0 when the text is empty or not a number. For example, nowpoint
                // 500 with "120" previews 380, and with "abc" previews 500.
                decimal.TryParse(MoneyPointText, out _point);
                return _nowpoint - _point;
            }
            set
            {
                m_NewPoint = value;
                this.RaisePropertyChanged("NewPoint");
            }
        }

        /// <summary>
        /// 增加积分是否打印默认参数
        /// </summary>
        private t_bi_parameter_Model PointPrintFlagParam;

        /// <summary>
        /// 积分兑换是否打印默认参数
        /// </summary>
        private t_bi_parameter_Model Point2MoneyPrintFlagParam;

        /// <summary>
        /// Both print flags start true, but the two-action constructor overwrites them from stored
        /// parameters. After a successful operation the current checkbox value is written back, so
        /// it becomes the default next time.
        /// </summary>
        private bool m_PointPrintFlag = true;
        public bool PointPrintFlag
        {
            get { return m_PointPrintFlag; }
            set { m_PointPrintFlag = value; RaisePropertyChanged("PointPrintFlag"); }
        }

        private bool m_Point2MoneyPrintFlag = true;
        public bool Point2MoneyPrintFlag
        {
            get { return m_Point2MoneyPrintFlag; }
            set { m_Point2MoneyPrintFlag = value; RaisePropertyChanged("Point2MoneyPrintFlag"); }
        }

        /// <summary>
        /// Member types are loaded once by the two-action constructor and held as plain objects for
        /// binding.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<object> m_VIPTypeList = new System.Collections.ObjectModel.ObservableCollection<object>();
        /// <summary>
        /// 会员类型
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<object> VIPTypeList
        {
            get { return m_VIPTypeList; }
            set { m_VIPTypeList = value; RaisePropertyChanged("VIPTypeList"); }
        }

        #endregion

        #region "contractor"
        /// <summary>
        /// This constructor wires only the close, button and tab commands and loads no member types
        /// or print parameters.
        /// </summary>
        public MemberPointViewModel(Action closeAction)
        {
            this.CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            this.BtCloseCommand = new DelegateCommand(new Action<object>(this.BtClosecommand));
            this.TabChangeCommand = new DelegateCommand(new Action<object>(this.tabChangeCommand));
            _closeAction = closeAction;
        }
        /// <summary>
        /// Fetches the member type list and both print parameters during construction. Each
        /// parameter is requested with "0" as its default, so a parameter that has never been
        /// stored means printing is off.
        /// </summary>
        public MemberPointViewModel(Action closeAction, Action OkcloseAction)
        {
            this.CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            this.BtCloseCommand = new DelegateCommand(new Action<object>(this.BtClosecommand));
            this.TabChangeCommand = new DelegateCommand(new Action<object>(this.tabChangeCommand));
            this.TagTextChangedCommand = new DelegateCommand(new Action<object>(this.tagTextChangedCommand));
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            //载入数据
            VIPTypeList = BaseHelper.ToObservableCollection<object>(memberBusiness.QueryVIPTypeList<t_vip_type_Model>());
            PointPrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberPointPrintFlag, "0");
            // Only the exact stored value "1" turns printing on; any other value counts as off.
            PointPrintFlag = PointPrintFlagParam.value == "1" ? true : false;
            Point2MoneyPrintFlagParam = DBBusiness.ParamBusiness.GetParameter(CommBusiness.GetSID(), Constants.MemberPoint2MoneyPrintFlag, "0");
            Point2MoneyPrintFlag = Point2MoneyPrintFlagParam.value == "1" ? true : false;
        }
        #endregion

        #region "paigning"
        /// <summary>
        /// Which operation OK performs. It starts at Point, matching the first tab, and only
        /// tabChangeCommand changes it.
        /// </summary>
        private EnumPointType enumPointType = EnumPointType.Point;

        #endregion

        #region "触发事件"

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand TabChangeCommand { get; set; }

        public DelegateCommand TagTextChangedCommand { get; set; }
        #endregion

        #region "触发事件处理程序"
        /// <summary>
        /// 窗体关闭按钮
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }

        /// <summary>
        /// 窗体按键事件(会员录入)
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            // Buttons are told apart by their Name, so the view's keyClose and keyOk names must
            // match these strings. A parameter that is not a Button does nothing.
            Button _btnname = obj as Button;
            if(_btnname !=null)
            {
                if (_btnname.Name == "keyClose")
                {
                    BaseClose();
                    return;
                }
                if (_btnname.Name == "keyOk")
                {
                    // Each operation returns -1 on invalid input, missing permission, a declined
                    // confirmation or a business error, which keeps the window open for
                    // correction. Only a non-negative result reaches BaseOkClose.
                    switch (enumPointType)
                    {
                        case EnumPointType.Point:
                            if (PonitFinaly() < 0)
                                return;
                            break;
                        case EnumPointType.PointToMoney:
                            if (PointToMoneyFinaly() < 0)
                                return;
                            break;
                        default:
                            break;
                    }
                    BaseOkClose();
                }
            }
        }

        private void tabChangeCommand(object obj)
        {
            if (obj == null)
                return;
            // The tab index arrives as an object and is converted to a number. Index 0 selects
            // adjustment and 1 selects exchange; any other index leaves the current choice
            // unchanged.
            switch (Convert.ToInt16(obj))
            {
                case 0:
                    this.enumPointType = EnumPointType.Point;
                    break;
                case 1:
                    this.enumPointType = EnumPointType.PointToMoney;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// 累计积分
        /// </summary>
        private int PonitFinaly()
        {
            // The sign of the parsed amount decides the whole path: positive needs PointAdd
            // permission, negative needs PointSub and must not exceed the balance. Input checks
            // run before the permission prompts, those before the confirmation, and that before
            // the business call, so nothing is written until every check passes.
            var _point = 0.00M;
            decimal.TryParse(AddPointText, out _point);
            //1) 检查积分输入是否有效
            if (_point == 0.00M)
            {
                CMessageBox.Show(Constants.CheckPointInputWarning);
                return -1;
            }
            // The cap compares the absolute value, so large subtractions are bounded the same way
            // as large additions.
            if (Math.Abs(_point) > ComBusinessLayer.BaseBusiness.Constants.MaxPriceNumber)
            {
                CMessageBox.Show("输入的积分不能超过" + ComBusinessLayer.BaseBusiness.Constants.MaxPriceNumber);
                return -1;

            }
            if (!string.IsNullOrWhiteSpace(PointRemark) && PointRemark.Length > 50)
            {
                CMessageBox.Show("备注长度不能超过50位");
                return -1;
            }
            //增加积分时 检查是否有积分权限
            if (_point > 0M)
            {
                PermissionResult pr = CommViewModel.CheckPermission(EnumPermission.PointAdd, null, true);
                if (!pr.permission)
                    return -1;

            }
            //减少积分时 检查是否有减积分权限
            else
            {
                PermissionResult pr = CommViewModel.CheckPermission(EnumPermission.PointSub, null, true);
                if (!pr.permission)
                    return -1;

                // Example: with nowpoint 80, an input of -100 gives 100 > 80 and is rejected,
                // while -80 is allowed and empties the balance.
                if (Math.Abs(_point) > Member.nowpoint)
                {
                    CMessageBox.Show("积分[" + Math.Abs(_point).ToString("#0.00") + "]超出\r\n会员当前积分[" + Member.nowpoint.ToString("#0.00") + "]\r\n不能减少");
                    return -1;
                }
            }
            string Prompt = "";
            if (_point > 0)
            {
                Prompt = "是否确定 增加[" + _point.ToString() + "] 积分?";
            }
            else
            {
                Prompt = "是否确定 减少[" + Math.Abs(_point).ToString() + "] 积分?";
            }
            // Declining the confirmation returns -1 like a failed check, so nothing is written and
            // the window stays open.
            CMessageBoxResult result = CMessageBox.Show(Prompt, "冲减积分", CMessageBoxButton.YesNO);
            if (result != CMessageBoxResult.Yes)
                return -1;
            //进行积分的增加或减少
            BusunessResult br = this.memberBusiness.MemberPoint(Member, _point, PointRemark);
            if (!br.Success)
            {
                CMessageBox.Show(br.Message);
                return -1;
            }
            // The business result replaces Member through the property, which refreshes the bound
            // member details and NewPoint.
            Member = (MemberInfoModel)br.Data;
            if (PointPrintFlag)
            {
                // The ticket carries the current business time, operation type 2, the logged-in
                // user's name and the signed point amount.
                PrnVipOperInfo pvoInfo = new PrnVipOperInfo()
                {
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 2,
                    VipOperUser = Program.systemParam.SysUserModel.name,
                    VipOperDecFen = _point,
                };
                PrnModelBusiness.PrnVipTickInfo(pvoInfo, Member, new PrnSendModel());
            }
            // The print choice is saved whether or not a ticket was printed, but only after the
            // business call succeeded. Any earlier exit leaves the stored default as it was.
            PointPrintFlagParam.value = PointPrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(PointPrintFlagParam);
            CMessageBox.ShowOK(Constants.OperSuccessfully, "冲减积分");
            //关闭界面
            return 1;
        }


        /// <summary>
        /// 积分兑换转储值
        /// </summary>
        private int PointToMoneyFinaly()
        {
            var _point = 0.00M;
            // Unlike an adjustment, only positive amounts are accepted here. Zero, negative and
            // unparsable text all get the same warning.
            decimal.TryParse(MoneyPointText, out _point);
            //1) 检查积分输入是否有效
            if (_point <= 0.00M)
            {
                CMessageBox.Show(Constants.CheckPointInputWarning);
                return -1;
            }
            if (Math.Abs(_point) > ComBusinessLayer.BaseBusiness.Constants.MaxPriceNumber)
            {
                CMessageBox.Show("输入的积分不能超过" + ComBusinessLayer.BaseBusiness.Constants.MaxPriceNumber);
                return -1;

            }
            // Example: with nowpoint 200, a request for 250 is rejected, and exactly 200 is
            // allowed.
            if (_point > Member.nowpoint)
            {
                CMessageBox.Show("兑换积分[" + Math.Abs(_point).ToString("#0.00") + "]超出\r\n会员当前积分[" + Member.nowpoint.ToString("#0.00") + "]");
                return -1;
            }
            // MoneyValue is used exactly as tagTextChangedCommand last set it and is not
            // recomputed here. It therefore reflects the rate lookup for the most recent text
            // change.
            if (MoneyValue <= 0M)
            {
                CMessageBox.Show(Constants.MemberPointConvertZero);
                return -1;
            }

            //进行积分的增加或减少
            BusunessResult br = memberBusiness.Point2Amt(Member, _point, MoneyValue, "");
            if (!br.Success)
            {
                CMessageBox.Show(br.Message);
                return -1;
            }
            Member = (MemberInfoModel)br.Data;
            if (Point2MoneyPrintFlag)
            {
                // The ticket uses operation type 7 and records both the points spent and the
                // stored value gained.
                PrnVipOperInfo pvoInfo = new PrnVipOperInfo()
                {
                    VipOperTime = CommBusiness.GetDateTimeNow().ToString("yyyy-MM-dd HH:mm:ss"),
                    VipOperType = 7,
                    VipOperUser = Program.systemParam.SysUserModel.name,
                    VipOperDecFen = _point,
                    VipOperChangeYe = MoneyValue
                };
                PrnModelBusiness.PrnVipTickInfo(pvoInfo, Member, new PrnSendModel());
            }
            // The exchange print choice is persisted the same way as the adjustment one, using its
            // own parameter.
            Point2MoneyPrintFlagParam.value = Point2MoneyPrintFlag ? "1" : "0";
            DBBusiness.ParamBusiness.UpdateParameter(Point2MoneyPrintFlagParam);

            CMessageBox.ShowOK(Constants.OperSuccessfully, "积分转储值");
            //关闭界面
            return 1;
        }

        /// <summary>
        /// 查转换金额
        /// </summary>
        /// <param name="obj"></param>
        private void tagTextChangedCommand(object obj)
        {
            // Resetting first means a failed parse, a missing member type or a failed lookup
            // leaves 0 instead of an amount from earlier text. PointToMoneyFinaly then refuses the
            // exchange.
            MoneyValue = 0M;
            var _point = 0.00M;
            decimal.TryParse(MoneyPointText, out _point);
            if (_point <= 0.00M)
            {
                return;
            }
            // The conversion rate depends on the member type, so no lookup is made without a
            // typeid.
            if (string.IsNullOrWhiteSpace(Member.typeid))
            {
                return;
            }
            BusunessResult br = memberBusiness.QueryPoint2Amt(Member.typeid, _point);
            if (!br.Success)
            {
                return;
            }
            // Data from the business result is converted to decimal and becomes the amount
            // PointToMoneyFinaly will credit.
            MoneyValue = Convert.ToDecimal(br.Data);
        }

        #endregion
    }

    /// <summary>
    /// 会员读取
    /// </summary>
    public class MemberReadViewModel : BaseViewModel
    {
        #region "属性"
        /// <summary>
        /// The constructor replaces this title in OneCard mode.
        /// </summary>
        private string m_WinTitile = "读取会员卡";
        public string WinTitile
        {
            get { return m_WinTitile; }
            set
            {
                m_WinTitile = value;
                RaisePropertyChanged("WinTitile");
            }
        }

        //会员基本信息
        private MemberInfoModel m_Member;
        public MemberInfoModel Member
        {
            get { return this.m_Member; }
            set
            {
                this.m_Member = value;
                this.RaisePropertyChanged("Member");
            }
        }

        private string m_InputCode;
        public string InputCode
        {
            get { return this.m_InputCode; }
            set
            {
                this.m_InputCode = value;
                this.RaisePropertyChanged("InputCode");
            }
        }

        private string m_btnQryContent = "查询/读卡(F1)";
        public string btnQryContent
        {
            get { return this.m_btnQryContent; }
            set
            {
                this.m_btnQryContent = value;
                this.RaisePropertyChanged("btnQryContent");
            }
        }


        /// <summary>
        /// searchCommandFinal switches this and WriteCardVisibility together: one is shown and the
        /// other collapsed.
        /// </summary>
        private Visibility m_VipImageVisibility;
        public Visibility VipImageVisibility
        {
            get { return this.m_VipImageVisibility; }
            set
            {
                this.m_VipImageVisibility = value;
                this.RaisePropertyChanged("VipImageVisibility");
            }
        }

        private Visibility m_WriteCardVisibility = Visibility.Collapsed;
        public Visibility WriteCardVisibility
        {
            get { return this.m_WriteCardVisibility; }
            set
            {
                this.m_WriteCardVisibility = value;
                this.RaisePropertyChanged("WriteCardVisibility");
            }
        }

        /// <summary>
        /// The add-money button starts collapsed and is shown by the constructor in OneCard mode.
        /// In General mode it is recomputed after every search.
        /// </summary>
        private Visibility m_BtAddMoneyVisibility = Visibility.Collapsed;
        public Visibility BtAddMoneyVisibility
        {
            get { return this.m_BtAddMoneyVisibility; }
            set
            {
                this.m_BtAddMoneyVisibility = value;
                this.RaisePropertyChanged("BtAddMoneyVisibility");
            }
        }

        private Visibility m_OneCardInfoVisibility = Visibility.Collapsed;
        public Visibility OneCardInfoVisibility
        {
            get { return this.m_OneCardInfoVisibility; }
            set
            {
                this.m_OneCardInfoVisibility = value;
                this.RaisePropertyChanged("OneCardInfoVisibility");
            }
        }

        /// <summary>
        /// Starts at the default Visibility value and is collapsed only by the constructor in
        /// OneCard mode.
        /// </summary>
        private Visibility m_GeneralMemberVisibility;
        public Visibility GeneralMemberVisibility
        {
            get { return this.m_GeneralMemberVisibility; }
            set
            {
                this.m_GeneralMemberVisibility = value;
                this.RaisePropertyChanged("GeneralMemberVisibility");
            }
        }

        /// <summary>
        /// Counts consecutive successful General lookups. It is reset to 0 when a search fails or
        /// when an empty code triggers the prompt.
        /// </summary>
        public int isuccessReadNums = 0;
        /// <summary>
        /// When false, an empty search code returns silently once and sets this back to true. The
        /// constructor clears it before the automatic card read, so an empty read at startup raises
        /// no prompt.
        /// </summary>
        public bool iShowFlag = true;
        /// <summary>
        /// Guards searchCommand against re-entry. A search requested while another is running
        /// returns without doing anything.
        /// </summary>
        private bool isReading = false;
        /// <summary>
        /// Both values come from the constructor. In General mode the add-money button appears only
        /// when showAddMoney is true and the member's balance is below chkPayAmt.
        /// </summary>
        private bool showAddMoney = false;
        private decimal chkPayAmt = 0;
        #endregion

        #region "contractor"
        private EnumMemberReadType enumMemberType = EnumMemberReadType.General;
        /// <summary>
        /// The mode, add-money flag and amount are stored before the automatic read, because
        /// searchCommandFinal reads all three. The OneCard title and visibilities are applied only
        /// after that first read.
        /// </summary>
        public MemberReadViewModel(Action closeAction, Action OkcloseAction, EnumMemberReadType enumType, bool show, decimal amt)
        {
            this.CloseCommand = new DelegateCommand(new Action<object>(this.Closecommand));
            this.BtCloseCommand = new DelegateCommand(new Action<object>(this.BtClosecommand));
            this.SearchCommand = new DelegateCommand(new Action<object>(this.searchCommand));
            this.WriteCardCommand = new DelegateCommand(new Action<object>(this.WriteCardCommandEvent));
            this.KeyDownCommand = new DelegateCommand(new Action<object>(this.KeyDownCommandEvent));
            this.OneCardAddMoneyCommand = new DelegateCommand(new Action<object>(this.oneCardAddMoneyCommand));
            this.AddMoneyCommand = new DelegateCommand(new Action<object>(this.addMoneyCommand));
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
            isuccessReadNums = 0;
            iShowFlag = true;
            enumMemberType = enumType;
            showAddMoney = show;
            chkPayAmt = amt;
            //如果存在读卡器则马上读卡
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                // With a reader configured, the card is read as soon as the dialog is built, with
                // the empty-code prompt suppressed.
                iShowFlag = false;
                searchCommand(null);
            }
            if(enumMemberType == EnumMemberReadType.OneCard)
            {
                WinTitile = "读取一卡通会员";
                OneCardInfoVisibility = Visibility.Visible;
                BtAddMoneyVisibility = Visibility.Visible;
                GeneralMemberVisibility = Visibility.Collapsed;
            }
        }
        #endregion

        #region "触发事件"

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }

        public DelegateCommand SearchCommand { get; set; }

        public DelegateCommand KeyDownCommand { get; set; }

        public DelegateCommand WriteCardCommand { get; set; }

        public DelegateCommand OneCardAddMoneyCommand { get; set; }

        public DelegateCommand AddMoneyCommand { get; set; }

        #endregion

        #region "触发事件处理程序"

        /// <summary>
        /// Delegates to a fresh MemberSearchViewModel. WriteCardCommandEvent treats a result of 1
        /// as the serial already belonging to another member record.
        /// </summary>
        public int MemberExists(string code, bool newMember = false)
        {
            MemberSearchViewModel msv = new MemberSearchViewModel();
            return msv.MemberExists(code, newMember);
        }

        private void KeyDownCommandEvent(object obj)
        {

        }

        private void WriteCardCommandEvent(object obj)
        {
            // 检查是否具有权限
            PermissionResult pr = new PermissionResult();
            // Checks run in this order: write-card permission, a loaded member with a vipno, then
            // online mode. The card is read only after all three pass.
            pr = CommViewModel.CheckPermission(EnumPermission.MemberWriteCard, null, true);
            if (!pr.permission)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(Member.vipno))
            {
                CMessageBox.Show(Constants.MembetNoSelect);
                return;
            }
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            string sCardCode = "";
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                // Without a configured reader sCardCode stays empty, so the flow ends at the
                // read-error message.
                sCardCode = ICCard.ReadCard();
            }
            if (!string.IsNullOrWhiteSpace(sCardCode))
            {
                int ret = MemberExists(sCardCode, true);
                if (ret == 1)
                {
                    CMessageBox.ShowOK("此序列号(" + sCardCode + ")已经被其它会员档案占用，不能写卡！");
                    return;
                }
                // The card serial is set on the loaded Member and saved through MemberEdit. On
                // success the dialog closes with the OK callback.
                Member.rfcardid = sCardCode;
                var bRet = memberBusiness.MemberEdit(Member);
                if (!bRet.Success)
                {
                    CMessageBox.Show(bRet.Message);
                    return;
                }
                BaseOkClose();
                return;
            }
            CMessageBox.ShowOK(Constants.ReadICCardError);


        }

        /// <summary>
        /// 窗体关闭按钮
        /// </summary>
        /// <param name="obj"></param>
        private void Closecommand(object obj)
        {
            BaseClose();
        }



        /// <summary>
        /// 窗体按键事件(会员录入)
        /// </summary>
        /// <param name="obj"></param>
        private void BtClosecommand(object obj)
        {
            Button _btnname = obj as Button;
            if (_btnname != null)
            {
                if (_btnname.Name == "keyClose")
                {
                    BaseClose();
                    return;
                }
                if (_btnname.Name == "keyOk")
                {
                    // A member that is already loaded is confirmed immediately. Otherwise a typed
                    // code triggers a search, the window stays open, and a second OK confirms the
                    // member found. With no member and no code, OK does nothing.
                    if (this.Member != null)
                    {
                        BaseOkClose();
                        return;
                    }
                    //会员号或卡号不为空的情况下
                    if (!string.IsNullOrWhiteSpace(this.InputCode))
                    {
                        this.SelectMember();
                    }
                }
            }
        }



        /// <summary>
        ///选择会员
        /// </summary>
        private int SelectMember()
        {
            // A Member whose id is 0 counts as not found, just like null. The method returns 1
            // when a member is present after the optional search, otherwise -1.
            if (this.Member == null || this.Member.id == 0)
            {
                searchCommand(null);
                if (this.Member == null || this.Member.id == 0)
                {
                    return -1;
                }
            }
            return 1;
        }


        /// <summary>
        /// 查询会员/读卡
        /// </summary>
        private void searchCommand(object obj)
        {
            if (isReading == true)
            {
                return;
            }
            // The flag is set before the search and cleared after it, so only one search runs at a
            // time.
            isReading = true;
            searchCommandFinal(obj);
            isReading = false;
        }

        private void searchCommandFinal(object obj)
        {
            string _qryCode = this.InputCode;
            // With a reader configured, an empty code or a code of exactly ten characters is
            // replaced by what the reader returns, and the text box is updated. For example, an
            // empty box reads the card, while "A123" is searched as typed.
            if (CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
            {
                if (string.IsNullOrWhiteSpace(_qryCode) || _qryCode.Length == 10)
                {
                    _qryCode = ICCard.ReadCard();
                    InputCode = _qryCode;
                }
            }
            // An empty code with prompts enabled shows the input warning and resets the success
            // count.
            if (string.IsNullOrWhiteSpace(_qryCode) && iShowFlag)
            {
                isuccessReadNums = 0;
                CMessageBox.Show(Constants.InputMemberCardFrist);
                return;
            }
            // After a card read InputCode equals _qryCode, so this silent branch covers an empty
            // automatic read. It fires once, then turns prompts back on.
            if (!iShowFlag && string.IsNullOrWhiteSpace(InputCode))
            {
                iShowFlag = true;
                return;
            }
            switch (enumMemberType)
            {
                case EnumMemberReadType.General:
                    MemberSearchViewModel searchViewModel = new MemberSearchViewModel();
                    searchViewModel.GetMember(_qryCode);
                    // A result with id 0 is treated the same as no result.
                    if (searchViewModel.Member != null && searchViewModel.Member.id != 0)
                    {
                        Member = searchViewModel.Member;
                        this.InputCode = "";
                        isuccessReadNums = isuccessReadNums + 1;
                        // The write-card button is offered only when the found member has no card
                        // serial and a reader is configured. Otherwise the member image is shown.
                        if(string.IsNullOrWhiteSpace(Member.rfcardid)&& CommBusiness.sysCashBoxScreenParam.ICReaderPort.ToUpper() != "NONE")
                        {
                            WriteCardVisibility = Visibility.Visible;
                            VipImageVisibility = Visibility.Collapsed;
                        }
                        else
                        {
                            WriteCardVisibility = Visibility.Collapsed;
                            VipImageVisibility = Visibility.Visible;
                        }
                    }
                    else
                    {
                        isuccessReadNums = 0;
                        // A failed lookup clears Member, so OK cannot confirm a member found
                        // earlier.
                        Member = null;
                        WriteCardVisibility = Visibility.Collapsed;
                        VipImageVisibility = Visibility.Visible;
                        CMessageBox.Show(Constants.MemberEmptyWarning);
                    }

                    BtAddMoneyVisibility = Visibility.Collapsed;
                    // Example: isvipmoney 1, showAddMoney true, nowmoney 30 and chkPayAmt 50 shows
                    // the button. With nowmoney 50 it stays collapsed, because the comparison is
                    // strict.
                    if (Member != null && Member.isvipmoney == 1 && this.showAddMoney && Member.nowmoney < this.chkPayAmt)
                    {
                        BtAddMoneyVisibility = Visibility.Visible;
                    }
                    break;
                case EnumMemberReadType.OneCard:
                    // In OneCard mode the input is cleared whether or not a member was found. The
                    // success count and the image and write-card visibilities are left as they
                    // were.
                    GetOneCardMember(_qryCode);
                    this.InputCode = "";
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 取得一卡通会员信息
        /// </summary>
        private void GetOneCardMember(string code)
        {
            // A business failure shows its message and leaves Member unchanged. Zero results also
            // leave Member unchanged, and a single result is taken directly. Several results open
            // MemberSelect; cancelling it, or confirming with no selection, keeps the previous
            // Member.
            var bRet = memberBusiness.GetOneCardMemberList(code);
            if (!bRet.Success)
            {
                CMessageBox.Show(bRet.Message);
                return;
            }
            List<MemberInfoModel> MemberDataSource = bRet.Data as List<MemberInfoModel>;
            if (MemberDataSource.Count > 0)
            {
                if (MemberDataSource.Count > 1)
                {
                    var dlg = new MemberSelect(MemberDataSource, code);
                    if (dlg.ShowDialog() == false)
                        return;
                    var v = (MemberSelectViewModel)dlg.DataContext;
                    if (v.CurrentMember != null)
                    {
                        Member = v.CurrentMember;
                    }
                }
                else
                {
                    Member = MemberDataSource[0];
                }
            }
        }

        private void oneCardAddMoneyCommand(object obj)
        {
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            // Recharging also requires the machine-level charge setting to be exactly "1".
            if (CommBusiness.GetMachVipCharge() != "1")
            {
                CMessageBox.Show(Constants.MachVipChargeCloseWarning);
                return;
            }
            if (Member == null || this.Member.id == 0)
            {
                CMessageBox.Show(Constants.MemberSearchFirst);
                return;
            }
            // Expiry is checked only when validflag is 1 and validdate holds a real date, since
            // DateTime.MinValue.Date is treated as no date. For example, a member whose validdate
            // is yesterday is refused.
            if (Member.validflag == 1)
            {
                if (Member.validdate != null && Member.validdate != DateTime.MinValue.Date)
                {
                    if (CommBusiness.GetDateTimeNow() > Member.validdate)
                    {
                        CMessageBox.Show(Constants.MemberValidWarning);
                        return;
                    }
                }
            }
            // 检查是否具有权限
            PermissionResult pr = new PermissionResult();
            pr = CommViewModel.CheckPermission(EnumPermission.MemberCharge, null, true);
            if (!pr.permission)
            {
                return;
            }
            // Only card status 1 may be recharged; any other status is refused after the
            // permission check.
            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid);
                return;
            }
            var memberaddmoney = new TelriVo.UI.MemberRecharge(EnumMemberReadType.OneCard);
            var vm = (MemberRechargeViewModel)memberaddmoney.DataContext;
            // The recharge dialog is handed the result of DeepClone rather than this Member. After
            // a successful recharge the one-card member is queried again by vipno instead of
            // taking the dialog's member.
            vm.Member = this.Member.DeepClone();
            if (memberaddmoney.ShowDialog() == true)
            {
                GetOneCardMember(Member.vipno);
            }
        }

        /// <summary>
        /// 余额增加
        /// </summary>
        /// <param name="obj"></param>
        private void addMoneyCommand(object obj)
        {
            // The recharge path follows the mode the dialog was opened with: OneCard goes to the
            // one-card flow and every other mode to the general one.
            if(enumMemberType == EnumMemberReadType.OneCard)
            {
                this.oneCardAddMoneyCommand(null);
                return;
            }
            this.memberAddMoney();
        }

        /// <summary>
        /// 会员预存
        /// </summary>
        private void memberAddMoney()
        {
            // The checks match the one-card flow in the same order: online, machine charge
            // setting, loaded member, expiry, permission, then card status.
            if (!Program.systemParam.IsOnline)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return;
            }
            if (CommBusiness.GetMachVipCharge() != "1")
            {
                CMessageBox.Show(Constants.MachVipChargeCloseWarning);
                return;
            }
            if (Member == null || this.Member.id == 0)
            {
                CMessageBox.Show(Constants.MemberSearchFirst);
                return;
            }
            if (Member.validflag == 1)
            {
                if (Member.validdate != null && Member.validdate != DateTime.MinValue.Date)
                {
                    if (CommBusiness.GetDateTimeNow() > Member.validdate)
                    {
                        CMessageBox.Show(Constants.MemberValidWarning);
                        return;
                    }
                }
            }
            // 检查是否具有权限
            PermissionResult pr = new PermissionResult();
            pr = CommViewModel.CheckPermission(EnumPermission.MemberCharge, null, true);
            if (!pr.permission)
            {
                return;
            }
            //如果是挂失锁定
            if (Member.cardstatus != 1)
            {
                CMessageBox.Show(Constants.MemberStatusInvalid);
                return;
            }
            // Unlike the one-card path, a successful general recharge copies the dialog view
            // model's Member back instead of querying again.
            var memberaddmoney = new TelriVo.UI.MemberRecharge(EnumMemberReadType.General);
            var vm = (MemberRechargeViewModel)memberaddmoney.DataContext;
            vm.Member = this.Member.DeepClone();
            if (memberaddmoney.ShowDialog() == true)
            {
                Member = vm.Member;
            }
        }
        #endregion
    }


}
