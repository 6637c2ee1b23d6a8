/*
 * Shows a modal waiting dialog with a spinning ring of circles while a BackgroundWorker runs a
 * task. Callers create the window with its prompt text, add a DoWork handler to BWAsyn and start
 * it through RunBWAsyn. When the work completes, the window closes itself, with DialogResult true
 * only if the work neither failed nor was cancelled. The user can end the wait with the close
 * command or Esc after confirming, which requests cancellation and closes with DialogResult false.
 * The spinner timer runs only while the window is visible.
 */
using Models.Commands;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace ComBusinessLayer
{
    public partial class BusLoadingWait : BusinessBaseWindows
    {
        /// <summary>
        /// 旋转控件
        /// </summary>
        private readonly DispatcherTimer animationTimer;
        public BackgroundWorker BWAsyn;

        /// <summary>
        /// 提示文本
        /// </summary>
        private string m_LabelTextBoxText;
        /// <summary>
        /// Setting it raises PropertyChanged so the bound prompt text refreshes, since DataContext
        /// is the window itself.
        /// </summary>
        public string LabelTextBoxText
        {
            get
            {
                return m_LabelTextBoxText;
            }
            set
            {
                m_LabelTextBoxText = value;
                this.RaisePropertyChanged("LabelTextBoxText");
            }
        }

        public DelegateCommand CloseCommand { get; set; }
        /// <summary>
        /// 等待窗口构造函数
        /// </summary>
        public BusLoadingWait(string labelTextBoxText)
        {
            this.InitializeComponent();
            this.CloseCommand = new DelegateCommand(closeCommand);

            // 初始化动画控件计时器
            animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher);
            // Ticks every 90 ms at ContextIdle priority; at 36 degrees per tick, one full turn
            // takes 10 ticks, or 900 ms.
            animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 90);

            LabelTextBoxText = labelTextBoxText;
            //异步控件
            BWAsyn = new BackgroundWorker();
            //支持取消
            BWAsyn.WorkerSupportsCancellation = true;
            //处理异步执行完成的方法
            BWAsyn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWAsyn_RunWorkerCompleted);

            this.DataContext = this;
        }

        private void Start()
        {
            // Start and Stop follow visibility changes, which alternate, so the handler is not
            // attached twice.
            animationTimer.Tick += HandleAnimationTick;
            animationTimer.Start();
        }

        private void Stop()
        {
            animationTimer.Stop();
            animationTimer.Tick -= HandleAnimationTick;
        }


        private void HandleAnimationTick(object sender, EventArgs e)
        {
            // The modulo keeps the angle between 0 and 359.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
        }

        #region 控件加载事件
        /// <summary>
        /// Places nine circles on a circle of radius 50 centred at (50, 50), 36 degrees (0.2π)
        /// apart, starting at π. C0 gets sin π = 0 and cos π = -1, so Left 50 and Top 0. Nine of
        /// the ten slots are filled, leaving one gap.
        /// </summary>
        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            // Position Circles
            SetPosition(C0, Math.PI, 0, .2 * Math.PI);
            SetPosition(C1, Math.PI, 1, .2 * Math.PI);
            SetPosition(C2, Math.PI, 2, .2 * Math.PI);
            SetPosition(C3, Math.PI, 3, .2 * Math.PI);
            SetPosition(C4, Math.PI, 4, .2 * Math.PI);
            SetPosition(C5, Math.PI, 5, .2 * Math.PI);
            SetPosition(C6, Math.PI, 6, .2 * Math.PI);
            SetPosition(C7, Math.PI, 7, .2 * Math.PI);
            SetPosition(C8, Math.PI, 8, .2 * Math.PI);
        }

        private void SetPosition(Ellipse ellipse, double offset, double posOffSet, double step)
        {
            ellipse.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(offset + (posOffSet * step)) * 50));
            ellipse.SetValue(Canvas.TopProperty, 50 + (Math.Cos(offset + (posOffSet * step)) * 50));
        }

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isVisible = (bool)e.NewValue;
            if (isVisible)
            {
                Start();
            }
            else
            {
                Stop();
            }
        }
        #endregion

        #region 异步等待方法委托处理
        /// <summary>
        /// 异步进程后匿名处理方法(成功后自动关闭窗口相当于DialogResult=true)
        /// </summary>
        private void BWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // DialogResult can only be set on a window shown with ShowDialog, so the exception
            // thrown otherwise is ignored and the window still closes.
            if (!e.Cancelled && e.Error == null)
                try
                {
                    this.DialogResult = true;
                }
                catch { }

            this.Close();
        }

        /// <summary>
        /// 主动关闭窗口命令方法(相当于DialogResult=false)
        /// </summary>
        private void closeCommand(object obj)
        {
            if (MessageBox.Show("是否退出等待？", "提示", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                //取消异步委托
                if (BWAsyn.IsBusy)
                {
                    // CancelAsync only requests cancellation: the DoWork handler must check
                    // CancellationPending, and RunWorkerCompleted still runs afterwards.
                    BWAsyn.CancelAsync();
                }

                try
                {
                    this.DialogResult = false;
                }
                catch { }

                this.Close();
            }
        }
        #endregion

        #region 事件方法
        /// <summary>
        /// 键盘事件(按Esc键触发)
        /// </summary>
        private void LoadingWait_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.closeCommand(null);
                // Marked handled so Esc goes no further.
                e.Handled = true;
            }
        }
        #endregion

        #region 启动异步等待方法处理
        /// <summary>
        /// RunWorkerAsync throws if the worker is already busy, so each call must wait for the
        /// previous run to complete. A string argument picks this overload.
        /// </summary>
        public void RunBWAsyn(string param)
        {
            if (BWAsyn != null)
            {
                BWAsyn.RunWorkerAsync(param);
            }
        }

        public void RunBWAsyn(object obj)
        {
            if (BWAsyn != null)
            {
                BWAsyn.RunWorkerAsync(obj);
            }
        }

        public void RunBWAsyn()
        {
            if (BWAsyn != null)
            {
                BWAsyn.RunWorkerAsync();
            }
        }
        #endregion
    }
}
