/*
 * Provides the change-notification base and the base class that screen view models derive from.
 * NotificationObject raises PropertyChanged by property name. BaseViewModel gives every instance
 * its own set of business-layer service objects and sets the color/size and batch input visibility
 * from CommBusiness flags when constructed. It also wraps a BackgroundWorker that the derived
 * class assigns. The window hands in Action delegates for close, focus, loading animation and
 * custom actions, and the Base* methods queue them on the application dispatcher, so they can be
 * called from worker threads and still run on the UI thread.
 */
using System;
using System.ComponentModel;
using Models;
using Models.DeviceModels;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System.Windows;
using NordeTro.CommControls.CMessageBox;
using Models.DBModels;

namespace NordeTro.ViewModels
{
    [Serializable]
    public class NotificationObject : INotifyPropertyChanged
    {
        /// <summary>
        /// The event's backing field is left out of serialization, so the handlers subscribed to it
        /// are not serialized with the object.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 用户通知
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        public void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class BaseViewModel : NotificationObject
    {
        public BackgroundWorker BWAsyn;//后台线程

        public Action _closeAction;//关闭事件
        public Action _OkcloseAction;//关闭事件，成功关闭
        public Action _FocuseAction;//定位光标
        public Action _ActionGetPayImg;//获取支付二维码
        public Action _UCLoadingStart;//动画
        public Action _UCLoadingStop;//动画
        public Action _ActionDo;//动作Do regin
        public Action _ActionDo2;//动作Do regin
        public Action _ActionDo3;//动作Do regin

        public bool winDialogResult;//判断是否关闭ok or cancel
        #region 平台级

        /// <summary>
        /// 数据访问层基类
        /// </summary>
        public IMasterDBBusiness masterDB = new MasterDBBusiness();
        /// <summary>
        /// This field and every service field around it are created per instance, so each new view
        /// model constructs its own business objects.
        /// </summary>
        public IDetailBusiness detailBusiness = new DetailBusiness();
        public ITurnWorkBusiness turnWorkBusiness = new TurnWorkBusiness();
        public IDisplayBusiness displayBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.DisplayBusiness();
        public ICompareSynBusiness comparmSynBusiness = new CompareSynBusiness();
        public ILoginBusiness loginBusiness = new LoginBusiness();
        public IPayBusiness payBusiness = new PayBusiness();
        public IBarCodeBusiness barCodeBusiness = new BarCodeBusiness();
        public ICashBoxBusiness cashBoxBusiness = new ComBusinessLayer.BaseBusiness.DevBusiness.CashBoxBusiness();
        public IProductDBBusiness productBusiness = new ProductDBBusiness();
        public IReturnBusiness returnBusiness = new ReturnBusiness();
        public ISysUserBusiness sysUserBusiness = new SysUserBusiness();
        public IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();
        public IStockBusiness stockBusiness = new StockBusiness();
        public IShortCutKeyBusiness keyBusiness = new ShortCutKeyBusiness();
        public IimgBusiness imgBusiness = new ImgBusiness();
        public IReportCTBusiness reportCTBusiness = new ReportCTBusiness();
        public IStoreBusiness storeBusiness = new StoreBusiness();
        public IUpLogBusiness upLogBusiness = new UpLogBusiness();
        public IFavourableBusiness favourableBusiness = new FavourableBusiness();
        public IShopBillBusiness shopBillBusiness = new ShopBillBusiness();
        public IPaymentBusiness paymentBusiness = new PaymentBusiness();
        public IICCardBusiness ICCard = new ICCardBusiness();
        public IMemberBusiness memberBusiness = new MemberBusiness();


        #endregion

        #region 视图类公用

        /// <summary>
        /// 控制界面显示,在销售界面中颜色尺码输入框输入时显隐
        /// </summary>
        private Visibility m_ColorSizeFlagVisibility = Visibility.Collapsed;
        public Visibility ColorSizeFlagVisibility
        {
            get
            {
                return m_ColorSizeFlagVisibility;
            }
            set
            {
                m_ColorSizeFlagVisibility = value;
                this.RaisePropertyChanged("ColorSizeFlagVisibility");
            }
        }


        /// <summary>
        /// 控制界面显示,在销售界面中批次号输入框输入时显隐
        /// </summary>
        private Visibility m_BatchFlagVisibility = Visibility.Collapsed;
        public Visibility BatchFlagVisibility
        {
            get
            {
                return m_BatchFlagVisibility;
            }
            set
            {
                m_BatchFlagVisibility = value;
                this.RaisePropertyChanged("BatchFlagVisibility");
            }
        }

        #endregion


        //不用频繁更新的称重数据缓存
        public WeightResult GloabalWeightRet = new WeightResult();

        private int BWCount = 100;//读取数据次数
        public BaseViewModel()
        {
            // Only the exact string "1" shows the color/size input; any other value, including
            // null or empty, collapses it.
            if (CommBusiness.ColorSizeFlag == "1")
            {
                ColorSizeFlagVisibility = Visibility.Visible;
            }
            else
            {
                ColorSizeFlagVisibility = Visibility.Collapsed;
            }

            // The batch input follows the same rule as the color/size input.
            if (CommBusiness.BatchFlag == "1")
            {
                BatchFlagVisibility = Visibility.Visible;
            }
            else
            {
                BatchFlagVisibility = Visibility.Collapsed;
            }
        }

        #region AsynWorker

        /// <summary>
        /// BackgroundWorker前台运行线程
        /// </summary>
        /// <returns></returns>
        public void RunWorkerAsync(object argument = null)
        {
            // BWAsyn must already be assigned. While the worker is busy, a further call is ignored
            // rather than queued, and its argument is dropped.
            if (!BWAsyn.IsBusy)
            {
                BWAsyn.RunWorkerAsync(argument);
            }
        }

        /// <summary>
        /// BackgroundWorker
        /// </summary>
        /// <returns></returns>
        public void BWAsynCancelAsync()
        {
            // CancelAsync only sets CancellationPending, which the DoWork handler has to check. It
            // also requires WorkerSupportsCancellation to be true on BWAsyn.
            BWAsyn.CancelAsync();
        }

        #endregion


        #region 关闭
        /// <summary>
        /// 关闭事件1
        /// </summary>
        public void BaseClose()
        {
            // The result flag is set immediately, before the queued close runs, so code reading
            // winDialogResult after the window closes sees false. If _closeAction is unassigned,
            // the queued call does nothing.
            winDialogResult = false;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_closeAction != null)
                {
                    _closeAction();
                }
            }));
        }

        /// <summary>
        /// 关闭事件2
        /// </summary>
        public void BaseOkClose()
        {
            // Works like BaseClose but records true, which callers read as an OK result.
            winDialogResult = true;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_OkcloseAction != null)
                {
                    _OkcloseAction();
                }
            }));
        }

        #endregion

        #region 获取光标

        /// <summary>
        /// 获取光标
        /// </summary>
        public void BaseFocus()
        {
            // Without a WPF Application nothing happens. The queued lambda calls _FocuseAction
            // directly, so it has to be assigned before this runs.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _FocuseAction();
                }));
            }
        }
        #endregion

        #region 获取支付二维码
        public void BaseGetPayImg()
        {
            // Like the other Base* methods below, this queues the delegate and returns at once.
            // The delegate runs later on the UI thread, after the caller's current work.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionGetPayImg();
            }));
        }
        #endregion

        #region Action Do事件
        public void BaseDo()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionDo();
            }));
        }
        #endregion

        #region Action Do事件
        public void BaseDo2()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionDo2();
            }));
        }
        #endregion
        #region Action Do事件
        public void BaseDo3()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionDo3();
            }));
        }
        #endregion

        #region 开启关闭动画

        /// <summary>
        /// 开启动画
        /// </summary>
        public void BaseUCLoadingStart()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _UCLoadingStart();
            }));
        }

        public void BaseUCLoadingStop()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _UCLoadingStop();
            }));
        }
        #endregion


    }
}
