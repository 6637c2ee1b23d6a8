/*
 * Base view model for screens that raises property change notifications through NotificationObject
 * and gives every instance its own set of business and device service objects through field
 * initializers. Its constructor reads edition and permission flags from CommBusiness and Program
 * once and turns them into Visibility properties for binding. The public Action hooks are run
 * through BaseClose, BaseOkClose, BaseFocus, BaseGetPayImg and BaseDo, which set any result flag
 * synchronously and then queue the hook on the application dispatcher. Each queued hook is checked
 * for null only when it runs, not when it is queued.
 */
using System;
using ComBusinessLayer.IBaseBusiness;
using ComBusinessLayer.BaseBusiness;
using Models;
using Models.DeviceModels;
using System.Windows;
using System.Media;
using SeviceLayer;

namespace TelriVo.ViewModels
{
    /// <summary>
    /// 界面Base类，公有方法和字段
    /// </summary>
    public class BaseViewModel : NotificationObject
    {
        #region "USERS"
        /// <summary>
        ///主表
        /// </summary>
        public IMasterDBBusiness masterDB = new MasterDBBusiness();
        /// <summary>
        /// 明细表
        /// </summary>
        public IDetailBusiness detailBusiness = new DetailBusiness();
        /// <summary>
        /// 交班开班
        /// </summary>
        public ITurnWorkBusiness turnWorkBusiness = new TurnWorkBusiness();
        /// <summary>
        /// 显示器
        /// </summary>
        public ComBusinessLayer.IBaseBusiness.IDisplayBusiness displayBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.DisplayBusiness();
        /// <summary>
        /// 会员后台与PAD比较数据
        /// </summary>
        public ICompareSynBusiness comparmSynBusiness = new CompareSynBusiness();
        /// <summary>
        /// 登录接口
        /// </summary>
        public ILoginBusiness loginBusiness = new LoginBusiness();
        /// <summary>
        /// 电子称功能
        /// </summary>
        public ElecGetWeight.IBaseGetWeight.IElecGetWeightUnit electronicBusiness = new ElecGetWeight.BaseGetWeight.ElecGetWeightUnit(Program.sysElecParam);
        /// <summary>
        /// 支付
        /// </summary>
        public IPayBusiness payBusiness = new PayBusiness();
        /// <summary>
        /// 条码解析
        /// </summary>
        public IBarCodeBusiness barCodeBusiness = new BarCodeBusiness();
        /// <summary>
        /// 钱箱
        /// </summary>
        public ComBusinessLayer.IBaseBusiness.ICashBoxBusiness cashBoxBusiness = new
            ComBusinessLayer.BaseBusiness.DevBusiness.CashBoxBusiness();
        /// <summary>
        /// 查询业务
        /// </summary>
        public IProductDBBusiness productBusiness = new ProductDBBusiness();
        /// <summary>
        /// 退货通用类
        /// </summary>
        public IReturnBusiness returnBusiness = new ReturnBusiness();
        /// <summary>
        /// Like every business field here, this is created anew for each view model by its field
        /// initializer, before the constructor body runs.
        /// </summary>
        public ISysUserBusiness sysUserBusiness = new SysUserBusiness();
        public IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();
        /// <summary>
        /// 库存扣减通用方法
        /// </summary>
        public IStockBusiness stockBusiness = new StockBusiness();
        /// <summary>
        /// 定义一个全局键鼠业务处理类
        /// </summary>
        public IShortCutKeyBusiness keyBusiness = new ShortCutKeyBusiness();
        public IimgBusiness imgBusiness = new ImgBusiness();

        public IReportCTBusiness reportCTBusiness = new ReportCTBusiness();

        public ComBusinessLayer.IBaseBusiness.IStoreBusiness storeBusiness = new StoreBusiness();
        /// <summary>
        /// 一个全局日志业务处理类
        /// </summary>
        public ComBusinessLayer.IBaseBusiness.IUpLogBusiness upLogBusiness = new UpLogBusiness();
        /// <summary>
        /// 一个全局优惠业务处理类
        /// </summary>
        public ComBusinessLayer.IBaseBusiness.IFavourableBusiness favourableBusiness = new FavourableBusiness();
        public ComBusinessLayer.IBaseBusiness.IShopBillBusiness shopBillBusiness = new ShopBillBusiness();
        public ComBusinessLayer.IBaseBusiness.IPaymentBusiness paymentBusiness = new PaymentBusiness();
        /// <summary>
        /// IC卡接口实现类
        /// </summary>
        public ComBusinessLayer.IBaseBusiness.IICCardBusiness ICCard = new ICCardBusiness();
        /// <summary>
        /// 会员卡接口实现类
        /// </summary>
        public ComBusinessLayer.IBaseBusiness.IMemberBusiness memberBusiness = new MemberBusiness();

        int BWCount = 100;
        /// <summary>
        /// Starts as an empty WeightResult rather than null.
        /// </summary>
        public WeightResult GloabalWeightRet = new WeightResult();

        Visibility m_ColorSizeFlagVisibility = Visibility.Collapsed;
        public Visibility ColorSizeFlagVisibility
        {
            get { return m_ColorSizeFlagVisibility; }
            set
            {
                // The setter raises PropertyChanged even when the value is unchanged; the other
                // properties in this region follow the same pattern.
                m_ColorSizeFlagVisibility = value;
                this.RaisePropertyChanged("ColorSizeFlagVisibility");
            }
        }

        Visibility m_BatchFlagVisibility = Visibility.Collapsed;
        public Visibility BatchFlagVisibility
        {
            get { return m_BatchFlagVisibility; }
            set
            {
                m_BatchFlagVisibility = value;
                this.RaisePropertyChanged("BatchFlagVisibility");
            }
        }

        /// <summary>
        /// With no initializer this starts at Visibility.Visible, the enum's default, but the
        /// constructor always assigns it.
        /// </summary>
        Visibility m_InPriceColVisibility;
        /// <summary>
        /// 成本价的列可见性
        /// </summary>
        public Visibility InPriceColVisibility
        {
            get { return m_InPriceColVisibility; }
            set
            {
                m_InPriceColVisibility = value;
                this.RaisePropertyChanged("InPriceColVisibility");
            }
        }

        Visibility m_InPriceMaskColVisibility = Visibility.Collapsed;
        /// <summary>
        /// 成本价的列可见性,*相反
        /// </summary>
        public Visibility InPriceMaskColVisibility
        {
            get { return m_InPriceMaskColVisibility; }
            set
            {
                m_InPriceMaskColVisibility = value;
                this.RaisePropertyChanged("InPriceMaskColVisibility");
            }
        }

        Visibility m_MiniVerVisibility = Visibility.Collapsed;
        /// <summary>
        /// 迷你版没有订金功能
        /// </summary>
        public Visibility MiniVerVisibility
        {
            get { return m_MiniVerVisibility; }
            set
            {
                m_MiniVerVisibility = value;
                this.RaisePropertyChanged("MiniVerVisibility");
            }
        }

        /// <summary>
        /// Holds a string flag; the constructor overwrites this default with
        /// CommBusiness.IsMiniVerion.
        /// </summary>
        string m_isMiniVer = "0";
        /// <summary>
        /// 是否是迷你版客户端
        /// </summary>
        public string isMiniVer
        {
            get { return m_isMiniVer; }
            set
            {
                m_isMiniVer = value;
                this.RaisePropertyChanged("isMiniVer");
            }
        }

        string m_IsDishMemoVer = "0";
        /// <summary>
        /// 是否是轻餐饮备注版客户端
        /// </summary>
        public string IsDishMemoVer
        {
            get { return m_IsDishMemoVer; }
            set
            {
                m_IsDishMemoVer = value;
                this.RaisePropertyChanged("IsDishMemoVer");
            }
        }

        string m_BaseSystemStyle = "1";
        /// <summary>
        /// 系统配置
        /// </summary>
        public string BaseSystemStyle
        {
            get { return m_BaseSystemStyle; }
            set
            {
                m_BaseSystemStyle = value;
                this.RaisePropertyChanged("BaseSystemStyle");
            }
        }

        int m_baseCloudVersion;
        public int baseCloudVersion
        {
            get { return m_baseCloudVersion; }
            set
            {
                m_baseCloudVersion = value;
                this.RaisePropertyChanged("baseCloudVersion");
            }
        }

        /// <summary>
        /// Starts at Visibility.Visible by default until the constructor sets it from the pay
        /// plugin setup value.
        /// </summary>
        Visibility m_basePayPlugInSetupVisibility;
        public Visibility basePayPlugInSetupVisibility
        {
            get { return m_basePayPlugInSetupVisibility; }
            set
            {
                m_basePayPlugInSetupVisibility = value;
                this.RaisePropertyChanged("basePayPlugInSetupVisibility");
            }
        }
        #endregion

        /// <summary>
        /// UI关闭方法(关闭时为假值)
        /// </summary>
        public Action _closeAction;
        /// <summary>
        /// UI关闭方法(关闭时为真值)
        /// </summary>
        public Action _OkcloseAction;
        /// <summary>
        /// UI焦点方法
        /// </summary>
        public Action _FocuseAction;
        /// <summary>
        /// 从服务器获取图片到本地
        /// </summary>
        public Action _ActionGetPayImg;
        /// <summary>
        /// 控件正在加载此方法
        /// </summary>
        public Action _UCLoadingStart;

        /// <summary>
        /// 控件加载完成后此方法
        /// </summary>
        public Action _UCLoadingStop;

        /// <summary>
        /// 业务交互Action
        /// </summary>
        public Action _ActionDo;
        /// <summary>
        /// Unlike _ActionDo, these two hooks have no dispatcher wrapper in this class.
        /// </summary>
        public Action _ActionDo2;
        public Action _ActionDo3;
        /// <summary>
        /// 窗体单击是否成功
        /// 成功为真,不成功为假
        /// </summary>
        public bool winDialogResult = false;
        /// <summary>
        /// 构造
        /// </summary>
        public BaseViewModel()
        {
            // Only the exact string "1" shows the column; any other value, including null,
            // collapses it.
            if (CommBusiness.ColorSizeFlag == "1")
            {
                ColorSizeFlagVisibility = Visibility.Visible;
            }
            else
            {
                ColorSizeFlagVisibility = Visibility.Collapsed;
            }

            if (CommBusiness.BatchFlag == "1")
            {
                BatchFlagVisibility = Visibility.Visible;
            }
            else
            {
                BatchFlagVisibility = Visibility.Collapsed;
            }

            // The cost price column is hidden only when both systemParam and SysUserModel exist
            // and newinpriceflag is not 1; if either is null the column is shown.
            if (CommBusiness.systemParam != null
                && CommBusiness.systemParam.SysUserModel != null
                && CommBusiness.systemParam.SysUserModel.newinpriceflag != 1)
            {
                InPriceColVisibility = System.Windows.Visibility.Collapsed;
                // The masked column is always the opposite of the real cost price column.
                InPriceMaskColVisibility = System.Windows.Visibility.Visible;
                // Writes shared static state, so every view model construction resets
                // InPriceColShow for any code that reads it.
                CommBusiness.InPriceColShow = false;
            }
            else
            {
                InPriceColVisibility = System.Windows.Visibility.Visible;
                InPriceMaskColVisibility = System.Windows.Visibility.Collapsed;
                CommBusiness.InPriceColShow = true;
            }

            // This depends only on Program.SystemStyle being "5" and is set independently of
            // isMiniVer.
            if (Program.SystemStyle == "5")
            {
                MiniVerVisibility = Visibility.Visible;
            }
            else
            {
                MiniVerVisibility = Visibility.Collapsed;
            }

            isMiniVer = ComBusinessLayer.BaseBusiness.CommBusiness.IsMiniVerion;
            BaseSystemStyle = Program.SystemStyle;
            // Queried on every construction, not cached by this class.
            baseCloudVersion = ComBusinessLayer.BaseBusiness.CommBusiness.GetCloudVersion();

            var SetupValue = ComBusinessLayer.BaseBusiness.CommBusiness.GetPayPluginSetup();
            // Only "1" shows the pay plugin setup; any other returned value collapses it.
            if (SetupValue == "1")
            {
                basePayPlugInSetupVisibility = Visibility.Visible;
            }
            else
            {
                basePayPlugInSetupVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 基础关闭
        /// </summary>
        public void BaseClose()
        {
            // Set before the close is queued so the close handler can read a false result;
            // BaseClose returns before the handler runs.
            winDialogResult = false;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Checked when the dispatcher runs the action, so a hook assigned or cleared after
                // BaseClose returns still counts.
                if (this._closeAction != null)
                {
                    _closeAction();
                }
            }));
        }
        /// <summary>
        /// 基础Ok关闭
        /// </summary>
        public void BaseOkClose()
        {
            // Set to true synchronously, so the result is already in place when _OkcloseAction
            // runs on the dispatcher.
            winDialogResult = true;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this._OkcloseAction != null)
                {
                    _OkcloseAction();
                }
            }));
        }

        /// <summary>
        /// 基础设置焦点
        /// </summary>
        public void BaseFocus()
        {
            // Only this method guards against a missing Application.Current; when there is none,
            // nothing is queued and focus is not requested.
            if (System.Windows.Application.Current != null)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (_FocuseAction != null)
                    {
                        _FocuseAction();
                    }
                }));
            }
        }

        /// <summary>
        /// 基础从服务器获取图片到本地
        /// </summary>
        public void BaseGetPayImg()
        {
            // Queued on the UI dispatcher so the hook runs on the UI thread even when called from
            // another thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_ActionGetPayImg != null)
                {
                    _ActionGetPayImg();
                }
            }));
        }

        /// <summary>
        /// 业务交互
        /// </summary>
        public void BaseDo()
        {
            // BaseDo returns at once; _ActionDo runs later on the dispatcher and is skipped if it
            // is null by then.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_ActionDo != null)
                {
                    _ActionDo();
                }
            }));
        }
    }
}
