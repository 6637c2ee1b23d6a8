/*
 * Holds the bindable state of the main cashier view: visibility switches, display text, mode
 * flags, popup sizes and the command slots the view binds to, plus two entry points that hand work
 * to the UI thread. Each notifying property stores the value in its backing field and then raises
 * a change notification under its own name, on every assignment, even when the new value equals
 * the old one. The command properties and LMActualWidth are plain auto-properties that raise
 * nothing, so a binding only sees the instance present when it first reads them. ActionDo and
 * ActionPagecontrolInit queue work on the application dispatcher and return before that work runs.
 */
using Models.Commands;
using System;
using System.Windows;

namespace TelriVo.ViewModels
{
    public partial class ZMmainVeiwModel : BaseViewModel
    {
        /// <summary>
        /// Visibility is the WPF enum with Visible, Hidden and Collapsed; Hidden keeps the
        /// element's layout space while Collapsed frees it, so the choice changes how neighbouring
        /// controls are arranged.
        /// </summary>
        public Visibility TestGetMoneyVisible
        {
            // The setter has no equality check, so assigning the current value still notifies
            // every listener and re-evaluates anything bound to it.
            set
            {
                // The field is written before the notification is raised, so a listener that reads
                // the getter while handling the notification already gets the new value; swapping
                // these two lines would hand listeners the old one.
                this.m_TestGetMoneyVisible = value;
                // The name is a string literal that the compiler does not check against the
                // property, so renaming the property without changing this string leaves bindings
                // on the new name without updates.
                this.RaisePropertyChanged("TestGetMoneyVisible");
            }
            get
            {
                return m_TestGetMoneyVisible;
            }
        }

        /// <summary>
        /// Any string, including null or empty, is stored and passed to the view unchanged; nothing
        /// here parses it as a number.
        /// </summary>
        public string WholeDiscountstext
        {
            set
            {
                this.m_WholeDiscountstext = value;
                this.RaisePropertyChanged("WholeDiscountstext");
            }
            get
            {
                return m_WholeDiscountstext;
            }
        }

        /// <summary>
        /// Being virtual, a derived class can override this property; an override whose setter
        /// skips base.machno never stores the value or notifies the view.
        /// </summary>
        public virtual string machno
        {
            set
            {
                this.m_machno = value;
                this.RaisePropertyChanged("machno");
            }
            get
            {
                return m_machno;
            }
        }

        /// <summary>
        /// Same store-then-notify pattern as machno; the value is kept as given, with no trimming
        /// or null check.
        /// </summary>
        public virtual string Operatorname
        {
            set
            {
                this.m_Operatorname = value;
                this.RaisePropertyChanged("Operatorname");
            }
            get
            {
                return m_Operatorname;
            }
        }

        /// <summary>
        /// Virtual like the properties above it, so the same rule applies: an override must call
        /// the base setter to keep notifications.
        /// </summary>
        public virtual string MiniVerFlagText
        {
            set
            {
                this.m_MiniVerFlagText = value;
                this.RaisePropertyChanged("MiniVerFlagText");
            }
            get
            {
                return m_MiniVerFlagText;
            }
        }


        /// <summary>
        /// Kept as a string rather than a DateTime, so whatever text the caller writes is shown
        /// verbatim; no parsing or format check happens here.
        /// </summary>
        public virtual string LastRabbitReceiveDate
        {
            set
            {
                this.m_LastRabbitReceiveDate = value;
                this.RaisePropertyChanged("LastRabbitReceiveDate");
            }
            get
            {
                return m_LastRabbitReceiveDate;
            }
        }

        /// <summary>
        /// 在线状态图片
        /// </summary>
        public virtual string IsOnlineImg
        {
            // Holds the image reference as plain text; nothing here checks that the image exists,
            // so a bad path only shows up when the view tries to load it.
            set
            {
                this.m_IsOnlineImg = value;
                this.RaisePropertyChanged("IsOnlineImg");
            }
            get
            {
                return m_IsOnlineImg;
            }
        }

        /// <summary>
        /// 在线模式0 ，1 手工切换在线，2
        /// </summary>
        public virtual int IsOnlineByHand
        {
            // Any int is accepted; the values listed in the summary are not enforced here, so
            // callers decide which numbers are meaningful.
            set
            {
                this.m_IsOnlineByHand = value;
                this.RaisePropertyChanged("IsOnlineByHand");
            }
            get
            {
                return m_IsOnlineByHand;
            }
        }


        /// <summary>
        /// 不良条码弹出窗口
        /// </summary>
        public bool NGBarMorePopOpen
        {

            set
            {
                // Setting this to true or false is the only thing this property does; showing or
                // hiding the popup depends on whatever element binds to it.
                this.m_NGBarMorePopOpen = value;
                this.RaisePropertyChanged("NGBarMorePopOpen");
            }
            get
            {
                return m_NGBarMorePopOpen;
            }
        }


        /// <summary>
        /// Any double is stored as given, including NaN or negative values; nothing here clamps it
        /// before the view reads it.
        /// </summary>
        public double MorePopHeight
        {
            set
            {
                this.m_MorePopHeight = value;
                this.RaisePropertyChanged("MorePopHeight");
            }
            get
            {
                return m_MorePopHeight;
            }
        }

        /// <summary>
        /// Width and height are separate properties, so resizing both raises two notifications and
        /// the view may lay out between them.
        /// </summary>
        public double MorePopWidth
        {
            set
            {
                this.m_MorePopWidth = value;
                this.RaisePropertyChanged("MorePopWidth");
            }
            get
            {
                return m_MorePopWidth;
            }
        }




        /// <summary>
        /// Independent of NGBarMorePopOpen: hiding the button does not close an open popup, and
        /// each must be set on its own.
        /// </summary>
        public Visibility NGBarMoreBtVisibility
        {
            set
            {
                this.m_NGBarMoreBtVisibility = value;
                this.RaisePropertyChanged("NGBarMoreBtVisibility");
            }
            get
            {
                return m_NGBarMoreBtVisibility;
            }
        }


        /// <summary>
        /// Each search panel has its own switch; setting this one does not change
        /// MemberSearchvisibility.
        /// </summary>
        public Visibility ProductSearchvisibility
        {
            set
            {
                this.m_ProductSearchvisibility = value;
                this.RaisePropertyChanged("ProductSearchvisibility");
            }
            get
            {
                return m_ProductSearchvisibility;
            }
        }

        /// <summary>
        /// Like ProductSearchvisibility, this starts at the backing field's default until assigned;
        /// for the Visibility enum that default is Visible.
        /// </summary>
        public Visibility MemberSearchvisibility
        {
            set
            {
                this.m_MemberSearchvisibility = value;
                this.RaisePropertyChanged("MemberSearchvisibility");
            }
            get
            {
                return m_MemberSearchvisibility;
            }
        }


        /// <summary>
        /// Assigning Hidden keeps the panel's space in the layout while Collapsed removes it.
        /// </summary>
        public Visibility HandOvervisibility
        {
            set
            {
                this.m_HandOvervisibility = value;
                this.RaisePropertyChanged("HandOvervisibility");
            }
            get
            {
                return m_HandOvervisibility;
            }
        }



        /// <summary>
        /// Follows the same pattern: stored, then announced under the literal name.
        /// </summary>
        public Visibility HotSalevisibility
        {
            set
            {
                this.m_HotSalevisibility = value;
                this.RaisePropertyChanged("HotSalevisibility");
            }
            get
            {
                return m_HotSalevisibility;
            }
        }





        /// <summary>
        /// 不良条码更多开关
        /// </summary>
        public bool ISSKeyBtMoreSelect
        {
            set
            {
                // Only the flag changes here; nothing in this setter opens or closes the popup or
                // updates its button.
                this.m_ISSKeyBtMoreSelect = value;
                this.RaisePropertyChanged("ISSKeyBtMoreSelect");
            }
            get
            {
                return m_ISSKeyBtMoreSelect;
            }
        }


        public bool lmShowKbPopup
        {
            set
            {
                // This flag and ShowKbPopup are separate fields; setting one leaves the other as
                // it was, so two keyboard popups can be open at once.
                this.m_lmShowKbPopup = value;

                this.RaisePropertyChanged("lmShowKbPopup");
            }
            get
            {
                return m_lmShowKbPopup;
            }
        }

        public bool ShowKbPopup
        {
            set
            {
                // Raised on every assignment, so writing true twice still notifies twice.
                this.m_ShowKbPopup = value;
                this.RaisePropertyChanged("ShowKbPopup");
            }
            get
            {
                return m_ShowKbPopup;
            }
        }


        /// <summary>
        /// 是否模糊查询
        /// </summary>
        public bool IsFuzzyQuery
        {
            set
            {
                // Only records the choice; no query runs when this changes.
                this.m_IsFuzzyQuery = value;
                this.RaisePropertyChanged("IsFuzzyQuery");
            }
            get
            {
                return m_IsFuzzyQuery;
            }
        }

        /// <summary>
        /// 小票查询按钮
        /// </summary>
        public Visibility BillQuerysvisibility
        {
            set
            {
                // Backed by its own field, like the other visibility switches.
                this.m_BillQuerysvisibility = value;
                this.RaisePropertyChanged("BillQuerysvisibility");
            }
            get
            {
                return this.m_BillQuerysvisibility;
            }
        }

        /// <summary>
        /// 商品模式
        /// </summary>
        public bool IsWholeSalesClerk
        {
            set
            {
                // Nothing here clears IsSalesClerk when this is set, so both mode flags can be
                // true at the same time; callers must reset the other one themselves.
                this.m_IsWholeSalesClerk = value;
                this.RaisePropertyChanged("IsWholeSalesClerk");
            }
            get
            {
                return m_IsWholeSalesClerk;
            }
        }

        /// <summary>
        /// 营业员模式
        /// </summary>
        public bool IsSalesClerk
        {
            set
            {
                // Like IsWholeSalesClerk, this setter touches only its own field.
                this.m_IsSalesClerk = value;
                this.RaisePropertyChanged("IsSalesClerk");
            }
            get
            {
                return m_IsSalesClerk;
            }
        }
        #region  输入框中的商品条码

        public string InputProductCode
        {
            set
            {
                // Every assignment notifies, so resetting the box to text it already holds still
                // pushes an update to the view.
                this.m_InputProductCode = value;
                this.RaisePropertyChanged("InputProductCode");
            }
            get
            {
                return m_InputProductCode;
            }
        }
        #endregion



        /// <summary>
        /// 是否显示锁屏
        /// </summary>
        public Visibility ZLvisible
        {
            set
            {
                // A value of Visible shows the lock overlay; whether input behind it is blocked
                // depends on the bound element.
                this.m_ZLvisible = value;
                this.RaisePropertyChanged("ZLvisible");
            }
            get
            {
                return m_ZLvisible;
            }
        }


        /// <summary>
        /// 支付界面的显示
        /// </summary>
        public Visibility payButtonVisibility
        {
            set
            {
                // Changes only this switch; other panels' visibility stays as it was.
                this.m_payButtonVisibility = value;
                this.RaisePropertyChanged("payButtonVisibility");
            }
            get
            {
                return m_payButtonVisibility;
            }
        }
        #region 生成批发销售单

        /// <summary>
        /// 生成批发销售单/前台销售前厅开单
        /// </summary>
        public Visibility genBillVisibility
        {
            set
            {
                // Visibility and genBillType are set separately; changing the type does not show
                // or hide the button.
                this.m_genBillVisibility = value;
                this.RaisePropertyChanged("genBillVisibility");
            }
            get
            {
                return m_genBillVisibility;
            }
        }
        /// <summary>
        /// 生成批发按钮标志类别(SALE批发,FRONT前台)
        /// </summary>
        public string genBillType
        {
            set
            {
                // Stored as free text; values other than those in the summary are accepted without
                // complaint.
                this.m_genBillType = value;
                this.RaisePropertyChanged("genBillType");
            }
            get
            {
                return m_genBillType;
            }
        }
        #endregion



        /// <summary>
        /// Raises no change notification, so a view bound to it keeps the value it read first; code
        /// that reads it gets the latest assignment.
        /// </summary>
        public decimal LMActualWidth { get; set; }

        /// <summary>
        /// 不良条码按钮
        /// </summary>
        public DelegateCommand NGBarCommand { get; set; }

        /// <summary>  
        /// 设置包装条码及商品名称的固定打印顺序
        /// </summary>
        public DelegateCommand ElecLogoSetCommand { get; set; }

        /// <summary>
        /// 退出系统
        /// </summary>
        public DelegateCommand ExitCommand { get; set; }

        /// <summary>
        /// 最小化
        /// </summary>
        public DelegateCommand MinimizedCommand { get; set; }
        /// <summary>
        /// V2.0  商品列表
        /// </summary>
        public DelegateCommand ProdctCommand { get; set; }
        /// <summary>
        /// 电子标签打印  商品列表用
        /// </summary>
        public DelegateCommand ElecPrnProdctCommand { get; set; }
        /// <summary>
        /// V2.0  不良条码
        /// </summary>
        public DelegateCommand NGBarChangeCommand { get; set; }
        /// <summary>
        /// V2.0  商品上翻页
        /// </summary>
        public DelegateCommand UpPageCommand { get; set; }
        /// <summary>
        /// V2.0 商品下翻页
        /// </summary>
        public DelegateCommand DownPageCommand { get; set; }
        /// <summary>
        /// V2.0 商品删除所有商品
        /// </summary>
        public DelegateCommand DeldetailallCommand { get; set; }
        /// <summary>
        /// V2.0 多种称量  Alt加上快捷键称量数量
        /// </summary>
        public DelegateCommand WeighMoreCommand { get; set; }
        /// <summary>
        /// 支付按钮
        /// </summary>
        public DelegateCommand PayCommand { get; set; }
        /// <summary>
        /// 微信支付
        /// </summary>
        public DelegateCommand WXCommand { get; set; }
        /// <summary>
        /// 支付宝支付
        /// </summary>
        public DelegateCommand ZFBCommand { get; set; }
        /// <summary>
        /// 增加置难称预警 强制推荐商品显示的方法
        /// </summary>
        public DelegateCommand ZNCPCommand { get; set; }
        /// <summary>
        /// 参数设置
        /// </summary>
        public DelegateCommand SetCommand { get; set; }

        /// <summary>
        /// 对接服务器登陆
        /// </summary>
        public DelegateCommand ServerLoginCommand { get; set; }

        /// <summary>
        /// 磅号注册
        /// </summary>
        public DelegateCommand RegisterCommand { get; set; }
        /// <summary>
        /// 键盘退格
        /// </summary>
        public DelegateCommand ReturnBtCommand { get; set; }
        /// <summary>
        /// 键盘退格失去焦点
        /// </summary>
        public DelegateCommand ReturnBtLostFocusCommand { get; set; }

        /// <summary>
        /// 商品退格
        /// </summary>
        public DelegateCommand ProductReturnCommand { get; set; }
        /// <summary>
        /// 小票退格
        /// </summary>
        public DelegateCommand BillReturnCommand { get; set; }

        /// <summary>
        /// 会员查询 
        /// </summary>
        public DelegateCommand MemberClickCommand { get; set; }

        /// <summary>
        /// 会员查询清空
        /// </summary>
        public DelegateCommand MemberClearClickCommand { get; set; }



        /// <summary>
        /// 游标重复打印和取单KeyDown方法
        /// </summary>
        public DelegateCommand TakeBillCommand { get; set; }

        /// <summary>
        /// 商品扫码录入
        /// </summary>
        public DelegateCommand ProductScanCodecommand { get; set; }

        /// <summary>
        /// 销售营业员筛选
        /// </summary>
        public DelegateCommand SalesClerkSelectCommand { get; set; }

        /// <summary>
        /// 清空营业员
        /// </summary>
        public DelegateCommand DelSalesClerkCommand { get; set; }

        /// <summary>
        /// 锁屏命令
        /// </summary>
        public DelegateCommand LockScreenCommand { get; set; }
        /// <summary>
        /// 扣皮重
        /// </summary>
        public DelegateCommand DecTareCommand { get; set; }
        /// <summary>
        /// 去皮
        /// </summary>
        public DelegateCommand ZeroCommand { get; set; }

        /// <summary>
        /// 人工扣皮
        /// </summary>
        public DelegateCommand HandDecTareCommand { get; set; }

        /// <summary>
        /// 重量清零
        /// </summary>
        public DelegateCommand ReWeightCommand { get; set; }


        /// <summary>
        /// V2.0参数维护绑定快捷键
        /// </summary>
        public DelegateCommand KeyBindingCommand { get; set; }






        /// <summary>
        /// 退货批次取值
        /// </summary>
        public DelegateCommand SelectBatchNoCommand { get; set; }

        /// <summary>
        /// 积分支付方法
        /// </summary>
        public DelegateCommand CardNumPayCommand { get; set; }
        /// <summary>
        /// 快捷键处理按钮  弹高快捷按键操作页面
        /// </summary>
        public DelegateCommand ShortCutKeyButtonCommand { get; set; }
        /// <summary>
        /// 重打及改价按钮
        /// </summary>
        public DelegateCommand ChangePWDCommand { get; set; }
        /// <summary>
        /// 磅边结算添加
        /// </summary>
        public DelegateCommand MemberLeaveAdd { get; set; }
        /// <summary>
        /// 磅边结算扣减
        /// </summary>
        public DelegateCommand MemberLeaveDec { get; set; }

        /// <summary>
        /// 标签打印补充按钮，设置称量需要等总重量稳定之后才能打印
        /// </summary>
        public DelegateCommand WeightPrintCommand { get; set; }
        /// <summary>
        /// 会员积分抵现按钮的提示
        /// </summary>
        public DelegateCommand MemberPointToCommand { get; set; }

        /// <summary>
        /// 数据采集程序测试按钮
        /// </summary>
        public DelegateCommand ProgramTestClickCommand { get; set; }

        /// <summary>
        /// 练习销售
        /// </summary>
        public DelegateCommand PracticeSaleCommand { get; set; }

        /// <summary>
        /// 重打P55小票
        /// </summary>
        public DelegateCommand RePrintCommand { get; set; }

        /// <summary>
        /// 开票机抽屉
        /// </summary>
        public DelegateCommand OpenDrawerCommand { get; set; }
        /// <summary>
        /// V2.0重打发货单
        /// </summary>
        public DelegateCommand PRePrintCommand { get; set; }
        /// <summary>
        /// 指定单退货功能
        /// </summary>
        public DelegateCommand MidRefundCommand { get; set; }
        /// <summary>
        /// V3.0 小票折让
        /// </summary>
        public DelegateCommand BillDiscountCommand { get; set; }
        /// <summary>
        /// V4.0 数据交换
        /// </summary>
        public DelegateCommand DataExchangeCommand { get; set; }
        /// <summary>
        /// V4.0 虚拟键盘弹出窗口
        /// </summary>
        public DelegateCommand BtlmShowKbPopupCommand { get; set; }
        /// <summary>
        /// V4.0 虚拟键盘弹出窗口
        /// </summary>
        public DelegateCommand BtShowKbPopupCommand { get; set; }
        /// <summary>
        /// 模糊查询按钮
        /// </summary>
        public DelegateCommand FuzzyQueryCommand { get; set; }
        /// <summary>
        /// 上下键盘按键事件  收银界面操作优化
        /// </summary>
        public DelegateCommand KeyUpCommand { get; set; }
        /// <summary>
        /// 上下键盘按键事件  收银界面操作优化
        /// </summary>
        public DelegateCommand KeyDownCommand { get; set; }

        /// <summary>
        /// 帮助文档  主界面点击F1调出帮助文档
        /// </summary>
        public DelegateCommand F1HelpCommand { get; set; }
        /// <summary>
        /// 切换在线销售模式
        /// </summary>
        public DelegateCommand ChangeOnLineCommand { get; set; }
        /// <summary>
        /// 商品销售模式按钮
        /// </summary>
        public DelegateCommand ChangeSaleProductCommand { get; set; }
        /// <summary>
        /// 抖音订单获取功能
        /// </summary>
        public DelegateCommand GetMallOrderCommand { get; set; }

  
        /// <summary>
        /// 无小票创建，即时扣减库存方法
        /// </summary>
        public DelegateCommand GenStockInCommand { get; set; }

        /// <summary>
        /// 无小票库存修改方法
        /// </summary>
        public DelegateCommand GenKCModifyCommand { get; set; }
        /// <summary>
        /// 餐饮-输入桌号
        /// </summary>
        public DelegateCommand InputTableNoCommand { get; set; }
        /// <summary>
        /// 退回原无票创建功能
        /// </summary>
        public DelegateCommand BackSaleCommand { get; set; }
        /// <summary>
        /// 生成批发小票功能
        /// </summary>
        public DelegateCommand GenBillCommand { get; set; }

        /// <summary>
        /// 生成前台商品销售单
        /// </summary>
        public DelegateCommand BusinessCommand { get; set; }

        /// <summary>
        /// V2.5 电子标签打印
        /// </summary>
        public DelegateCommand LabelPrintCommand { get; set; }
        /// <summary>
        /// V2.5 条码打印功能
        /// </summary>
        public DelegateCommand BarcodeElcCommand { get; set; }

        /// <summary>
        /// V2.5 生成批发销售单
        /// </summary>
        public DelegateCommand GenPFSellCommand { get; set; }

        /// <summary>
        /// V2.5 生成门店申请单
        /// </summary>
        public DelegateCommand GenShopApplyCommand { get; set; }

        /// <summary>
        /// V2.5 生成批发小票单
        /// </summary>
        public DelegateCommand GenByBillCommand { get; set; }
        /// <summary>
        /// V2.5 关闭称量打印窗口命令
        /// </summary>
        public DelegateCommand ElecWeightPrnCloseCommand { get; set; }

        /// <summary>
        /// V2.5 返回磅设置命令
        /// </summary>
        public DelegateCommand ParamSetBackCommand { get; set; }

        /// <summary>
        /// Safe to call from any thread: it only queues _ActionDo and returns at once, so callers
        /// cannot assume the work has finished when this returns.
        /// </summary>
        public void ActionDo()
        {
            // Exceptions thrown inside the queued delegate surface on the dispatcher thread,
            // through its unhandled-exception handling, not to the caller of ActionDo.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Runs on the UI thread, so it may touch bound properties and controls directly.
                _ActionDo();
            }));
        }

        /// <summary>
        /// Same pattern as ActionDo; both use the default priority, so two calls queued one after
        /// the other run in the order they were queued.
        /// </summary>
        public void ActionPagecontrolInit()
        {
            // Returns before _ActionPagecontrolInit runs, so any state that method sets is not yet
            // visible to the caller.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Runs later on the dispatcher thread, after work already waiting at the same
                // priority.
                _ActionPagecontrolInit();
            }));
        }
    }
}
