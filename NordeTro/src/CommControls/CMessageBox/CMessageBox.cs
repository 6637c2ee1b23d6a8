using System;
using System.Windows;

namespace NordeTro.CommControls.CMessageBox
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

    public enum CMessageBoxImage
    {
        None,
        Warning,
        Error,
        Information
    }

    /// <summary>
    /// 提示框: shown on the UI thread whatever thread calls it, over the active window
    /// </summary>
    public static class CMessageBox
    {
        /// <summary>
        /// 警告提示 (WarningType 0 warning, any other value an error)
        /// </summary>
        public static CMessageBoxResult Show(string messageBoxText, int WarningType = 0)
        {
            return ShowBox(messageBoxText, "", CMessageBoxButton.OK, WarningType == 0 ? MessageBoxImage.Warning : MessageBoxImage.Error);
        }

        public static CMessageBoxResult Show(string messageBoxText, CMessageBoxImage image)
        {
            return ShowBox(messageBoxText, "", CMessageBoxButton.OK, ToImage(image));
        }

        public static CMessageBoxResult Show(string messageBoxText, CMessageBoxButton button)
        {
            return ShowBox(messageBoxText, "", button, MessageBoxImage.Question);
        }

        /// <summary>
        /// 成功提示 (WarningType 0 information, any other value a warning)
        /// </summary>
        public static CMessageBoxResult ShowOK(string messageBoxText, string caption = "", int WarningType = 0)
        {
            return ShowBox(messageBoxText, caption, CMessageBoxButton.OK, WarningType == 0 ? MessageBoxImage.Information : MessageBoxImage.Warning);
        }

        public static CMessageBoxResult ShowOK(string messageBoxText, string caption, CMessageBoxImage image)
        {
            return ShowBox(messageBoxText, caption, CMessageBoxButton.OK, ToImage(image));
        }

        private static MessageBoxImage ToImage(CMessageBoxImage image)
        {
            switch (image)
            {
                case CMessageBoxImage.Warning: return MessageBoxImage.Warning;
                case CMessageBoxImage.Error: return MessageBoxImage.Error;
                case CMessageBoxImage.Information: return MessageBoxImage.Information;
                default: return MessageBoxImage.None;
            }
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
