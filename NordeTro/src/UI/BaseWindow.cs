using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace NordeTro.UI
{
    /// <summary>
    /// 窗口基类: full screen on Loaded; windows that are their own DataContext raise PropertyChanged
    /// </summary>
    public class BaseWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// 是否全屏
        /// </summary>
        public Boolean IFWinFull = true;

        /// <summary>
        /// 是否确定关闭 (set by OkClose; read by callers when ShowDialog gave no result)
        /// </summary>
        public bool winDialogResult;

        public BaseWindow()
        {
            Loaded += NewWindow_Loaded;
        }

        void NewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (IFWinFull)
                this.WindowState = System.Windows.WindowState.Maximized;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 确定关闭 (DialogResult=true; a window opened with Show has no DialogResult to set)
        /// </summary>
        public void OkClose()
        {
            winDialogResult = true;
            try
            {
                this.DialogResult = true;
            }
            catch { }
            this.Close();
        }

        /// <summary>
        /// 扫描器按键的数字 (top row or keypad), null for any other key
        /// </summary>
        protected static string KeyDigit(Key key)
        {
            if (key >= Key.D0 && key <= Key.D9) return (key - Key.D0).ToString();
            if (key >= Key.NumPad0 && key <= Key.NumPad9) return (key - Key.NumPad0).ToString();
            return null;
        }
    }
}
