/*
 * Shows a payment-complete window with the paid amount and a five-second countdown. A one-second
 * DispatcherTimer lowers AutoCounter on each tick, and when it reaches zero the timer stops itself
 * and closes the window. The close command lets the user dismiss the window sooner. Both
 * properties raise change notifications, so the bound amount and remaining seconds refresh on
 * screen.
 */
using Commands = Models.Commands;
using System.Windows;
using System.Windows.Threading;

namespace NordeTro.UI
{
    /// <summary>
    /// PayOK.xaml 的交互逻辑
    /// </summary>
    public partial class PayOK : BaseWindow
    {
        /// <summary>
        /// 应付
        /// </summary>
        private decimal m_PayAmt;

        /// <summary>
        /// 应付
        /// </summary>
        public decimal PayAmt
        {
            get
            {
                return m_PayAmt;
            }

            set
            {
                m_PayAmt = value;
                // Raising the notification is what makes a bound display show the new amount.
                this.RaisePropertyChanged("PayAmt");
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        public Commands.DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// 计时器时间
        /// </summary>
        private DispatcherTimer AutoCloseTimer = new DispatcherTimer();

        /// <summary>
        /// 倒计时计数
        /// </summary>
        private int m_AutoCounter = 5;

        /// <summary>
        /// 倒计时计数
        /// </summary>
        public int AutoCounter
        {
            get
            {
                return m_AutoCounter;
            }

            set
            {
                m_AutoCounter = value;
                // Each change is announced so the visible countdown drops with every tick.
                this.RaisePropertyChanged("AutoCounter");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="payAmt">支付金额</param>
        public PayOK(decimal payAmt)
        {
            this.InitializeComponent();
            CloseCommand = new Commands.DelegateCommand(this.closeCommand);//取消
            this.DataContext = this;
            this.PayAmt = payAmt;

            AutoCloseTimer.Tick += new System.EventHandler(AutoCloseTimer_Tick);
            // TimeSpan(0, 0, 1) is one second, so starting from 5 the window closes on the fifth
            // tick, about five seconds after construction.
            AutoCloseTimer.Interval = new System.TimeSpan(0, 0, 1);
            AutoCloseTimer.Start();
        }

        /// <summary>
        /// 关闭事件
        /// </summary>
        private void closeCommand(object obj)
        {
            this.Close();
        }

        /// <summary>
        /// 自动关闭
        /// </summary>
        private void AutoCloseTimer_Tick(object sender, System.EventArgs e)
        {
            this.AutoCounter = this.AutoCounter - 1;
            // The check is for exactly zero after each decrement, which with a start of 5 happens
            // on the fifth tick.
            if (this.AutoCounter == 0)
            {
                // The timer is stopped before closing so it does not keep ticking against a closed
                // window.
                this.AutoCloseTimer.Stop();
                this.Close();
            }
        }

    }



}
