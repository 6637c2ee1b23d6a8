using System;
using System.ComponentModel;
using System.Windows;

namespace TelriVo.UI
{
    public class BaseWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// 是否全屏
        /// </summary>
        public Boolean IFWinFull = true;

        public BaseWindow()
        {
            Loaded += NewWindow_Loaded;
        }
        void NewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (IFWinFull)
                this.WindowState = System.Windows.WindowState.Maximized;
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUICommand()
        {
            this.Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
