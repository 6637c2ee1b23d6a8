/*
 * View model for a countdown dialog that waits for a scale reading on a BackgroundWorker, then
 * closes the dialog with either the cancel path or the OK path. The constructor sets the weight
 * data to the selected product's sell price with zero total and weight, calls both weighing
 * initializers and wires the worker's handlers. Only after that may RunWeightWorker start the
 * loop. The loop lowers CountInfo about every 500 ms until CommBusiness reports a successful
 * reading, the count runs out, or a cancel is requested. Completion then maps a cancelled run to
 * BaseClose and any other end to BaseOkClose. CountInfo and CountShowInfo are written from the
 * worker thread.
 */
using Models.Commands;
using BYSoftFace;
using Models.DBModels;
using Models.DeviceModels;
using SeviceLayer;
using System;
using System.Threading;
using System.Windows.Threading;
using ComBusinessLayer.BaseBusiness;
using TelriVo.CommControls.CMessageBox;
using System.ComponentModel;

namespace TelriVo.ViewModels
{
    class WeightCountDownViewModel: BaseViewModel
    {
        /// <summary>
        /// 倒计时弹窗
        /// </summary>
        DispatcherTimer CountDownTimmer = new DispatcherTimer();
        /// <summary>
        /// 关闭命令
        /// </summary>
        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 红色关闭命令
        /// </summary>
        public DelegateCommand OkcloseCommand { get; set; }
        /// <summary>
        /// 计数倒计时
        /// </summary>
        int m_CountInfo = 10;
        public int CountInfo
        {
            get { return m_CountInfo; }
            set { m_CountInfo = value; RaisePropertyChanged("CountInfo"); }
        }
        /// <summary>
        /// 显示信息
        /// </summary>
        string m_CountShowInfo = "";
        public string CountShowInfo
        {
            get { return m_CountShowInfo; }
            set { m_CountShowInfo = value; RaisePropertyChanged("CountShowInfo"); }
        }
        /// <summary>
        /// 称重的数据
        /// </summary>
        WeightData m_CurrWeightData = new WeightData();
        public WeightData CurrWeightData
        {
            get { return m_CurrWeightData; }
            set { m_CurrWeightData = value; RaisePropertyChanged("CurrWeightData"); }
        }
        /// <summary>
        /// 当前称重的商品
        /// </summary>
        t_bi_product_Model m_CurrWeightProduct = new t_bi_product_Model();
        public t_bi_product_Model CurrWeightProduct
        {
            get { return m_CurrWeightProduct; }
            set { m_CurrWeightProduct = value; RaisePropertyChanged("CurrWeightProduct"); }
        }

        public BackgroundWorker bwAsyn = new BackgroundWorker();

        public WeightCountDownViewModel(t_bi_product_Model SelProduct,WeightData TmpWeightData,Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(this.ActCloseCommand);
            OkcloseCommand = new DelegateCommand(this.ActOkcloseCommand);
            CurrWeightData = TmpWeightData;
            this._closeAction = closeAction;
            this._OkcloseAction = OkcloseAction;
            CurrWeightProduct = SelProduct;          
            CurrWeightData.ProductsPrice = SelProduct.sellprice;//设置为当前的商品价格
            CurrWeightData.ProductsTotal =decimal.Parse("0");
            CurrWeightData.ProductsWeight=decimal.Parse("0");
            electronicBusiness.ComWeightInit();//初始化称重
            electronicBusiness.DllWeightInit();
            // Ten passes of a 500 ms sleep give a wait of about five seconds before the loop gives
            // up.
            CountInfo = 10;
            // ActCloseCommand calls CancelAsync, which throws InvalidOperationException on a
            // worker without cancellation support.
            bwAsyn.WorkerSupportsCancellation = true;
            bwAsyn.DoWork += BWAsyn_DoWork;
            bwAsyn.RunWorkerCompleted += BWAsyn_RunWorkerCompleted;
        }
        /// <summary>
        /// 使用后台线程来获取商品重量
        /// </summary>
        public void RunWeightWorker(t_bi_product_Model SelProduct, WeightData TmpWeightData)
        {
            // The product and the shared CurrWeightData are packed into the worker argument; the
            // loop reads only SendElecPara from it.
            WeightResult tmpW = new WeightResult() { SendElecPara=SelProduct,WeightRet=CurrWeightData };
            // A call while the worker is still running is ignored, since RunWorkerAsync throws on
            // a busy worker.
            if (!bwAsyn.IsBusy)
                bwAsyn.RunWorkerAsync(tmpW);

        }
        /// <summary>
        /// 计算完成的时候，可以手动，可以自动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled is true only when DoWork set e.Cancel, on timeout or on a cancel request.
            // A return after a good reading leaves it false.
            if (e.Cancelled == true)
            {
                BaseClose();
            }
            else
            {
                BaseOkClose();
            }
        }
        private void BWAsyn_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            while (true)
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                WeightResult tmpWr = (WeightResult)e.Argument;
                t_bi_product_Model tmpSendProduct = tmpWr.SendElecPara;
                // The text shows the count before it is lowered, so the first message shows 10 and
                // the last shows 1.
                CountShowInfo = "正在获取商品重量请稍等 " + CountInfo.ToString();
                CountInfo--;
                Thread.Sleep(500);
                //重量返回成功
                if (CommBusiness.GlobalWeightSuccess &&(CommBusiness.GlobalCurrWeight >= 0.001m) )
                {
                    // Returning here leaves e.Cancel false, so completion takes the OK close.
                    return;
                }
                if (CountInfo <= 0)
                {
                    e.Cancel = true;
                    break;
                }
            }
            // This is reached only after a break. Both break paths have already set e.Cancel, and
            // this sets it again for the timeout case.
            if (CountInfo <= 0)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// 关闭之后执行的事情，关闭倒计时子窗口命令
        /// </summary>
        /// <param name="obj"></param>
        private void ActCloseCommand(object obj)
        {
            // CancelAsync only raises a flag. The loop sees it at the top of its next pass, up to
            // about half a second later, and completion then runs BaseClose.
            if (bwAsyn.IsBusy)
            {
                Log4NetService.NotesToFile("手动取消 称重倒计时弹窗");
                bwAsyn.CancelAsync();
            }
            // The dialog closes at once, without waiting for the worker to stop.
            BaseClose();
        }
        /// <summary>
        /// 确定关闭倒计时子窗口命令
        /// </summary>
        /// <param name="obj"></param>
        private void ActOkcloseCommand(object obj)
        {
            // The OK close does not look at the worker or check for a weight.
            BaseOkClose();
        }

    }
}
