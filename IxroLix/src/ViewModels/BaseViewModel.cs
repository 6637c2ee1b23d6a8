/*
 * Base class for the view models: it raises property-change notifications through
 * NotificationObject, gives each instance its own set of business-layer objects, and reads the
 * colour-size and batch flags once at construction. Views hand in Action delegates, and the Base
 * methods queue them on the application dispatcher with BeginInvoke, so they can be called from a
 * background thread and run later on the UI thread. BWAsyn is not created here; derived classes
 * assign it before RunWorkerAsync or BWAsynCancelAsync is called.
 */
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.IBaseBusiness;
using Models;
using Models.DBModels;
using System;
using System.ComponentModel;
using System.Windows;
using DevBusiness = ComBusinessLayer.BaseBusiness.DevBusiness;


namespace IxroLix.ViewModels
{



    public class BaseViewModel : NotificationObject
    {
        public BackgroundWorker BWAsyn;
        /// <summary>
        /// Filled in by the owning window; only _closeAction and _OkcloseAction are null-checked
        /// when invoked, so the others must be set before their Base method runs.
        /// </summary>
        public Action _closeAction;
        public Action _OkcloseAction;
        public Action _FocuseAction;
        public Action _ActionGetPayImg;
        public Action _UCLoadingStart;
        public Action _UCLoadingStop;
        public Action _ActionDo;
        public Action _ActionDo2;
        public Action _ActionDo3;

        /// <summary>
        /// False after BaseClose, true after BaseOkClose; it is set before the close is queued, so
        /// it is in place when the close runs.
        /// </summary>
        public bool winDialogResult;

        /// <summary>
        /// Both visibilities start collapsed and are set again from the flags in the constructor.
        /// </summary>
        private Visibility _colorSizeFlagVisibility = Visibility.Collapsed;
        public Visibility ColorSizeFlagVisibility
        {
            get { return _colorSizeFlagVisibility; }
            set
            {
                _colorSizeFlagVisibility = value;
                RaisePropertyChanged("ColorSizeFlagVisibility");
            }
        }

        private Visibility _batchFlagVisibility = Visibility.Collapsed;
        public Visibility BatchFlagVisibility
        {
            get { return _batchFlagVisibility; }
            set
            {
                _batchFlagVisibility = value;
                RaisePropertyChanged("BatchFlagVisibility");
            }
        }


        /// <summary>
        /// Created per view model instance, with each field initialiser run before the constructor
        /// body.
        /// </summary>
        public IMasterDBBusiness masterDB = new MasterDBBusiness();
        public IDetailBusiness detailBusiness = new DetailBusiness();
        public ITurnWorkBusiness turnWorkBusiness = new TurnWorkBusiness();
        public IDisplayBusiness displayBusiness = new DevBusiness.DisplayBusiness();
        public ICompareSynBusiness comparmSynBusiness = new CompareSynBusiness();
        public ILoginBusiness loginBusiness = new LoginBusiness();
        public IPayBusiness payBusiness = new PayBusiness();
        public IBarCodeBusiness barCodeBusiness = new BarCodeBusiness();
        public ICashBoxBusiness cashBoxBusiness = new DevBusiness.CashBoxBusiness();
        public IProductDBBusiness productBusiness = new ProductDBBusiness();
        public ILabelDBBusiness labelDBBusiness = new LabelDBBusiness();
        public IReturnBusiness returnBusiness = new ReturnBusiness();
        public ISysUserBusiness sysUserBusiness = new SysUserBusiness();
        public IUpdateDataBusiness updateDataBusiness = new UpdateDataBusiness();
        public IStockBusiness stockBusiness = new StockBusiness();
        public IShortCutKeyBusiness keyBusiness = new ShortCutKeyBusiness();
        public IimgBusiness imgBusiness = new ImgBusiness();
        public IReportCTBusiness reportCTBusiness = new ReportCTBusiness(); public IStoreBusiness storeBusiness = new StoreBusiness();
        public IUpLogBusiness upLogBusiness = new UpLogBusiness();
        public IFavourableBusiness favourableBusiness = new FavourableBusiness();
        public IShopBillBusiness shopBillBusiness = new ShopBillBusiness();
        public IPaymentBusiness paymentBusiness = new PaymentBusiness();
        public IICCardBusiness ICCard = new ICCardBusiness();
        public IMemberBusiness memberBusiness = new MemberBusiness();


        public Models.DeviceModels.WeightResult GloabalWeightRet = new Models.DeviceModels.WeightResult();
        private int BWCount = 100;


        public BaseViewModel()
        {
            // Only the string "1" makes it visible; any other value, null included, collapses it.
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
        }

        public void RunWorkerAsync(object argument = null)
        {
            // BackgroundWorker throws if started while busy, so a call made while a run is in
            // progress is dropped, and its argument with it.
            if (!BWAsyn.IsBusy)
            {
                BWAsyn.RunWorkerAsync(argument);
            }
        }

        public void BWAsynCancelAsync()
        {
            // This only requests cancellation; the DoWork handler has to check
            // CancellationPending, and the worker must have WorkerSupportsCancellation set or the
            // call throws.
            BWAsyn.CancelAsync();
        }

        /// <summary>
        /// 窗体关闭 dialog false
        /// </summary>
        public void BaseClose()
        {
            winDialogResult = false;
            // BeginInvoke returns at once, so the window closes after this method has returned.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_closeAction != null)
                    _closeAction();
            }));
        }

        /// <summary>
        /// 窗体关闭dialog=ture
        /// </summary>
        public void BaseOkClose()
        {
            winDialogResult = true;
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (_OkcloseAction != null)
                    _OkcloseAction();
            }));
        }

        public void BaseFocus()
        {
            // Only this method checks Application.Current; the others assume an application is
            // running.
            if (Application.Current != null)
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    _FocuseAction();
                }));
        }

        public void BaseGetPayImg()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionGetPayImg();
            }));
        }

        public void BaseDo()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionDo();
            }));
        }
        public void BaseDo2()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionDo2();
            }));
        }
        public void BaseDo3()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _ActionDo3();
            }));
        }

        public void BaseUCLoadingStart()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _UCLoadingStart();
            }));
        }

        public void BaseUCLoadingStop()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _UCLoadingStop();
            }));
        }

    }
}
