/*
 * Backs a face-pay success screen that shows the paid amount and counts down before returning
 * home. The three-argument constructor prefixes the amount with "¥ ", hooks the background worker
 * and stores both close callbacks. RunFacePayShow starts the countdown, which runs off the calling
 * thread and updates CountInfo once per second. When the loop ends, the completion handler calls
 * BaseOkClose. The one-argument constructor never hooks the worker, so RunFacePayShow has no
 * countdown or auto-close there.
 */
using Models.Commands;
using System;

namespace TelriVo.ViewModels
{
    public class WxFacePaySuccessViewModel : BaseViewModel
    {
        private string m_paymoney = "";
        public string paymoney
        {
            get { return m_paymoney; }
            set
            {
                m_paymoney = value;
                RaisePropertyChanged("paymoney");
            }
        }

        private string m_CountInfo = "回到首页（5s）";
        public string CountInfo
        {
            get { return m_CountInfo; }
            set
            {
                m_CountInfo = value;
                RaisePropertyChanged("CountInfo");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand BtCloseCommand { get; set; }
        /// <summary>
        /// 计数器
        /// </summary>
        public int CountNums = 6;
        /// <summary>
        /// 线程计数器
        /// </summary>
        public System.ComponentModel.BackgroundWorker bwAsyn = new System.ComponentModel.BackgroundWorker();

        public WxFacePaySuccessViewModel(Action closeAction)
        {
            CloseCommand = new DelegateCommand(new Action<object>(Closecommand));
            BtCloseCommand = new DelegateCommand(new Action<object>(BtClosecommand));
            _closeAction = closeAction;
        }

        public WxFacePaySuccessViewModel(string TmpPay,Action closeAction, Action OkcloseAction)
        {
            CloseCommand = new DelegateCommand(new Action<object>(Closecommand));
            BtCloseCommand = new DelegateCommand(new Action<object>(BtClosecommand));
            paymoney = "¥ " + TmpPay;
            CountNums = 6;
            bwAsyn.DoWork += new System.ComponentModel.DoWorkEventHandler(BWAsyn_DoWork);
            bwAsyn.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(BWAsyn_RunWorkerCompleted);
            bwAsyn.WorkerSupportsCancellation = true;
            _closeAction = closeAction;
            _OkcloseAction = OkcloseAction;
        }

        public  void RunFacePayShow()
        {            
            // The IsBusy check stops a repeated call while counting from making RunWorkerAsync
            // throw.
            if (!bwAsyn.IsBusy)
            {
                bwAsyn.RunWorkerAsync();
            }
        }
        /*异步退出业务类结束事件*/
        private void BWAsyn_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs only after BWAsyn_DoWork has returned, so the screen closes once the countdown
            // is shown as finished.
            BaseOkClose();
        }

        /*异步判断业务类*/
        private void BWAsyn_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            do
            {
                // Starting from 6, each pass decrements before displaying, giving 5s, 4s, 3s, 2s,
                // 1s with a one-second sleep after each; the loop stops once CountNums reaches 1,
                // about five seconds in all.
                CountNums--;
                CountInfo = "回到首页（" + CountNums.ToString() + "s）";
                System.Threading.Thread.Sleep(1000);

            } while (CountNums > 1);

            bwAsyn.CancelAsync();
        }
        private void Closecommand(object obj)
        {
            BaseClose();
        }
        private void BtClosecommand(object obj)
        {

        }

    }
}
