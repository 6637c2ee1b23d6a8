using Models.Commands;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;

namespace TelriVo.CommControls
{
    /// <summary>
    /// 等待动画显示方式
    /// </summary>
    public enum ZMLoadingWaitAnimationShow
    {
        show
    }

    /// <summary>
    /// 异步等待窗口：BWAsyn 在后台执行，完成后窗口自动关闭（DialogResult=true），取消时 DialogResult=false
    /// </summary>
    public partial class LoadingWait : BaseWindow
    {
        /// <summary>
        /// 旋转控件
        /// </summary>
        private readonly DispatcherTimer animationTimer;
        public BackgroundWorker BWAsyn;

        /// <summary>
        /// 取消时是否先询问
        /// </summary>
        private readonly bool askOnClose;

        /// <summary>
        /// 允许取消的时间（打开后经过的秒数）
        /// </summary>
        private readonly DateTime closeEnabledTime;

        /// <summary>
        /// 提示文本
        /// </summary>
        private string m_LabelTextBoxText;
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

        public Visibility CloseVisibility { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 等待窗口构造函数
        /// </summary>
        public LoadingWait(string labelTextBoxText) : this(labelTextBoxText, true, true, 0)
        {
        }

        /// <param name="showClose">是否显示取消按钮（Esc 键总可取消）</param>
        /// <param name="askOnClose">取消前是否询问</param>
        public LoadingWait(string labelTextBoxText, bool showClose, bool askOnClose) : this(labelTextBoxText, showClose, askOnClose, 0)
        {
        }

        public LoadingWait(string labelTextBoxText, bool showClose, bool askOnClose, ZMLoadingWaitAnimationShow animation) : this(labelTextBoxText, showClose, askOnClose, 0)
        {
        }

        /// <param name="closeAfterSeconds">打开多少秒后才允许取消</param>
        public LoadingWait(string labelTextBoxText, bool showClose, bool askOnClose, int closeAfterSeconds)
        {
            this.InitializeComponent();
            this.CloseCommand = new DelegateCommand(closeCommand);
            this.CloseVisibility = showClose ? Visibility.Visible : Visibility.Collapsed;
            this.askOnClose = askOnClose;
            this.closeEnabledTime = DateTime.Now.AddSeconds(closeAfterSeconds);

            // 初始化动画控件计时器
            animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, Dispatcher);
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
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
        }

        #region 控件加载事件
        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            Ellipse[] circles = { C0, C1, C2, C3, C4, C5, C6, C7, C8 };
            for (int i = 0; i < circles.Length; i++)
            {
                circles[i].SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI + (i * .2 * Math.PI)) * 50));
                circles[i].SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI + (i * .2 * Math.PI)) * 50));
            }
        }

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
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
            if (DateTime.Now < closeEnabledTime)
            {
                return;
            }
            if (!askOnClose || CMessageBox.CMessageBox.Show("是否退出等待？", "提示", CMessageBoxButton.YesNO) == CMessageBoxResult.Yes)
            {
                //取消异步委托
                if (BWAsyn.IsBusy)
                {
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

        /// <summary>
        /// 键盘事件(按Esc键触发)
        /// </summary>
        private void LoadingWait_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.closeCommand(null);
                e.Handled = true;
            }
        }

        #region 启动异步等待方法处理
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
