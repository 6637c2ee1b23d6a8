using Models.Commands;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace IxroLix.CommControls
{
    /// <summary>
    /// 等待窗口: runs BWAsyn while shown; closes itself when the work ends (DialogResult=true
    /// unless cancelled). canCancel shows the cancel button (and Esc). showTime and seconds are
    /// taken in the callers' form; the one caller shows no time (false, 0).
    /// </summary>
    public partial class LoadingWait : Window
    {
        public BackgroundWorker BWAsyn;
        private readonly bool canCancel;

        public string LabelTextBoxText { get; set; }

        public DelegateCommand CloseCommand { get; set; }

        public LoadingWait(string labelTextBoxText, bool canCancel, bool showTime, int seconds)
        {
            this.InitializeComponent();
            this.CloseCommand = new DelegateCommand(closeCommand);
            this.canCancel = canCancel;
            LabelTextBoxText = labelTextBoxText;
            btnCancel.Visibility = canCancel ? Visibility.Visible : Visibility.Collapsed;

            BWAsyn = new BackgroundWorker();
            BWAsyn.WorkerSupportsCancellation = true;
            BWAsyn.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BWAsyn_RunWorkerCompleted);
            this.DataContext = this;
        }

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

        private void closeCommand(object obj)
        {
            if (!canCancel) return;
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
