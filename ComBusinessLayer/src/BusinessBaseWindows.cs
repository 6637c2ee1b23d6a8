/*
 * Base window for business dialogs. On Loaded it sets the application icon and, unless IFWinFull
 * is false, moves the window to the top-left corner and maximizes it. It also gives subclasses
 * RaisePropertyChanged for data binding.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ComBusinessLayer
{
    public class BusinessBaseWindows : Window, INotifyPropertyChanged
    {
        #region 子窗体加载位置处理

        /// <summary>
        /// 是否使用主窗口的全屏幕尺寸
        /// </summary>
        public bool IFWinFull = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BusinessBaseWindows()
        {
            this.Loaded += new RoutedEventHandler(NewWindow_Loaded);
        }

        /// <summary>
        /// 子窗体的加载位置处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // IFWinFull is read only here, so it must be set before Loaded fires.
            if (IFWinFull)
            {
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = 0;
                this.Top = 0;
                this.WindowState = WindowState.Maximized;
            }

            // The icon is loaded from a pack URI inside the application's resource assembly.
            string uriLogo = "pack://application:,,,/TelriVo;component/Resource/Img/ico-logo.png";
            BitmapSource bmLogo = BitmapFrame.Create(new Uri(uriLogo, UriKind.RelativeOrAbsolute));
            this.Icon = bmLogo;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
