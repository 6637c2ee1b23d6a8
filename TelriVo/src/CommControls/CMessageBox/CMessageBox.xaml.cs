using System;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls.CMessageBox
{
    public enum CMessageBoxButton
    {
        OK,
        OKCancel,
        YesNO,
        YesNoCancel
    }

    public enum CMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }

    /// <summary>
    /// 提示图标（与 WarningType 数值一致：0 无，1 信息，2 警告，3 错误）
    /// </summary>
    public enum CMessageBoxImage
    {
        None = 0,
        Information = 1,
        Warning = 2,
        Error = 3
    }

    /// <summary>
    /// 自定义消息框，在自己的窗口中显示
    /// </summary>
    public partial class CMessageBox : Window
    {
        private CMessageBoxResult result = CMessageBoxResult.None;

        private CMessageBox(string messageBoxText, string caption, CMessageBoxButton button, CMessageBoxImage icon)
        {
            InitializeComponent();
            this.Title = string.IsNullOrEmpty(caption) ? "提示" : caption;
            this.txtMessage.Text = messageBoxText;
            this.txtIcon.Text = icon == CMessageBoxImage.Information ? "i" : icon == CMessageBoxImage.Warning ? "!" : icon == CMessageBoxImage.Error ? "×" : "";
            this.btnOK.Visibility = button == CMessageBoxButton.OK || button == CMessageBoxButton.OKCancel ? Visibility.Visible : Visibility.Collapsed;
            this.btnYes.Visibility = button == CMessageBoxButton.YesNO || button == CMessageBoxButton.YesNoCancel ? Visibility.Visible : Visibility.Collapsed;
            this.btnNo.Visibility = this.btnYes.Visibility;
            this.btnCancel.Visibility = button == CMessageBoxButton.OKCancel || button == CMessageBoxButton.YesNoCancel ? Visibility.Visible : Visibility.Collapsed;
            Button first = button == CMessageBoxButton.OK || button == CMessageBoxButton.OKCancel ? btnOK : btnYes;
            first.IsDefault = true;
            this.Loaded += (s, e) => first.Focus();
            this.KeyDown += CMessageBox_KeyDown;
        }

        private void CMessageBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (btnYes.Visibility == Visibility.Visible && (e.Key == System.Windows.Input.Key.Y || e.Key == System.Windows.Input.Key.N))
            {
                Button_Click(e.Key == System.Windows.Input.Key.Y ? btnYes : btnNo, null);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            result = (CMessageBoxResult)Enum.Parse(typeof(CMessageBoxResult), (string)((Button)sender).Tag);
            this.Close();
        }

        private static CMessageBoxResult ShowBox(string messageBoxText, string caption, CMessageBoxButton button, CMessageBoxImage icon)
        {
            Func<CMessageBoxResult> show = () =>
            {
                CMessageBox box = new CMessageBox(messageBoxText, caption, button, icon);
                Window owner = Application.Current == null ? null : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive && w != box);
                if (owner != null)
                {
                    box.Owner = owner;
                }
                box.ShowDialog();
                return box.result;
            };
            if (Application.Current != null && !Application.Current.Dispatcher.CheckAccess())
            {
                return Application.Current.Dispatcher.Invoke(show);
            }
            return show();
        }

        public static CMessageBoxResult Show(string messageBoxText, int WarningType = 0, string caption = "")
        {
            return ShowBox(messageBoxText, caption, CMessageBoxButton.OK, (CMessageBoxImage)WarningType);
        }

        public static CMessageBoxResult Show(string messageBoxText, string caption, CMessageBoxButton button = CMessageBoxButton.OK, CMessageBoxImage icon = CMessageBoxImage.None)
        {
            return ShowBox(messageBoxText, caption, button, icon);
        }

        public static CMessageBoxResult Show(string messageBoxText, CMessageBoxButton button, string caption = "")
        {
            return ShowBox(messageBoxText, caption, button, CMessageBoxImage.None);
        }

        public static CMessageBoxResult ShowOK(string messageBoxText, string caption = "", int WarningType = 0)
        {
            return ShowBox(messageBoxText, caption, CMessageBoxButton.OK, (CMessageBoxImage)WarningType);
        }

        /// <summary>
        /// 响铃后提示
        /// </summary>
        public static CMessageBoxResult BeepShow(string messageBoxText)
        {
            SystemSounds.Beep.Play();
            return Show(messageBoxText);
        }
    }
}
