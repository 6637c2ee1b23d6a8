using System;
using System.Windows;

namespace IxroLix.CommControls.CMessageBox
{
    public enum CMessageBoxButton
    {
        OK,
        YesNO
    }

    public enum CMessageBoxResult
    {
        None,
        OK,
        Yes,
        No
    }

    /// <summary>
    /// 提示框: shown on the UI thread whatever thread calls it, over the active window
    /// </summary>
    public static class CMessageBox
    {
        /// <summary>
        /// 警告提示 (WarningType 0 warning, any other value an error)
        /// </summary>
        public static CMessageBoxResult Show(string messageBoxText, int WarningType = 0, string caption = "")
        {
            return ShowBox(messageBoxText, caption, CMessageBoxButton.OK, WarningType == 0 ? MessageBoxImage.Warning : MessageBoxImage.Error);
        }

        public static CMessageBoxResult Show(string messageBoxText, string caption, CMessageBoxButton button)
        {
            return ShowBox(messageBoxText, caption, button, MessageBoxImage.Question);
        }

        /// <summary>
        /// 成功提示 (WarningType 0 information, any other value a warning)
        /// </summary>
        public static CMessageBoxResult ShowOK(string messageBoxText, string caption = "", int WarningType = 0)
        {
            return ShowBox(messageBoxText, caption, CMessageBoxButton.OK, WarningType == 0 ? MessageBoxImage.Information : MessageBoxImage.Warning);
        }

        private static CMessageBoxResult ShowBox(string text, string caption, CMessageBoxButton button, MessageBoxImage image)
        {
            MessageBoxResult result = MessageBoxResult.None;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                Window owner = null;
                foreach (Window w in Application.Current.Windows)
                {
                    if (w.IsActive) owner = w;
                }
                MessageBoxButton wpfButton = button == CMessageBoxButton.YesNO ? MessageBoxButton.YesNo : MessageBoxButton.OK;
                result = owner == null ? MessageBox.Show(text, caption, wpfButton, image)
                    : MessageBox.Show(owner, text, caption, wpfButton, image);
            }));
            switch (result)
            {
                case MessageBoxResult.OK: return CMessageBoxResult.OK;
                case MessageBoxResult.Yes: return CMessageBoxResult.Yes;
                case MessageBoxResult.No: return CMessageBoxResult.No;
                default: return CMessageBoxResult.None;
            }
        }
    }
}
