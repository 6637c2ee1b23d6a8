using Models.Commands;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace IxroLix.CommControls
{
    /// <summary>
    /// 等待窗口: runs BWAsyn while shown; closes itself when the work ends (DialogResult=true
    /// unless cancelled). canCancel shows the cancel button (and Esc); with showTime the text
    /// counts down the given seconds.
    /// </summary>
    public partial class LoadingWait : Window, INotifyPropertyChanged
    {
        public BackgroundWorker BWAsyn;
        private readonly string labelText;
        private readonly bool canCancel;
        private int seconds;
        private readonly DispatcherTimer timer = new DispatcherTimer();

        private string m_LabelTextBoxText;
        public string LabelTextBoxText
        {
            get { return m_LabelTextBoxText; }
            set
            {
                m_LabelTextBoxText = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("LabelTextBoxText"));
            }
        }

        public DelegateCommand CloseCommand { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public LoadingWait(string labelTextBoxText, bool canCancel, bool showTime, int seconds)
        {
            this.InitializeComponent();
            this.CloseCommand = new DelegateCommand(closeCommand);
            this.labelText = labelTextBoxText;
            this.canCancel = canCancel;
            this.seconds = seconds;
            LabelTextBoxText = labelTextBoxText;
            btnCancel.Visibility = canCancel ? Visibility.Visible : Visibility.Collapsed;
            if (showTime && seconds > 0)
            {
                timer.Interval = TimeSpan.FromSeconds(1);
                timer.Tick += Timer_Tick;
                timer.Start();
            }

            BWAsyn = new BackgroundWorker();
            BWAsyn.WorkerSupportsCancellation = true;
            BWAsyn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWAsyn_RunWorkerCompleted);
            this.DataContext = this;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (seconds > 0) seconds--;
            LabelTextBoxText = labelText + " " + seconds + "s";
        }

        private void BWAsyn_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            timer.Stop();
            if (!e.Cancelled)
                try
                {
                    this.DialogResult = true;
                }
                catch { }
            this.Close();
        }

        private void closeCommand(object obj)
        {
            if (!canCancel) return;
            if (BWAsyn.IsBusy)
            {
                BWAsyn.CancelAsync();
            }
            timer.Stop();
            try
            {
                this.DialogResult = false;
            }
            catch { }
            this.Close();
        }

        private void LoadingWait_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.closeCommand(null);
                e.Handled = true;
            }
        }

        public void RunBWAsyn()
        {
            BWAsyn.RunWorkerAsync();
        }
    }
}
