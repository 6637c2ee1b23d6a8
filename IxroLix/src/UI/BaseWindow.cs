/*
 * Base window that maximizes itself when it loads, as long as IFWinFull is still true at that
 * moment. It also exposes INotifyPropertyChanged through RaisePropertyChanged. OkClose reports a
 * positive dialog result where possible and closes the window.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace IxroLix.UI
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
            // The flag is read only when Loaded fires, so it must be changed before the window
            // loads to have any effect.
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
            try
            {
                // WPF throws InvalidOperationException here for a window not opened with
                // ShowDialog; the empty catch absorbs it so Close below still runs.
                this.DialogResult = true;
            }
            catch { }
            this.Close();
        }

    }
}
