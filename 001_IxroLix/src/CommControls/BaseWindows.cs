using System;
using System.ComponentModel;
using System.Windows;

namespace IxroLix.CommControls
{
    public class BaseWindows : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// 是否全屏
        /// </summary>
        public Boolean IFWinFull = true;

        public BaseWindows()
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

    }
}
