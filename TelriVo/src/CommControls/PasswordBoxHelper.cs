using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls
{
    /// <summary>
    /// 密码框的可绑定密码：cc:PasswordBoxHelper.Password="{Binding X, Mode=TwoWay}"
    /// </summary>
    public static class PasswordBoxHelper
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.RegisterAttached("Password", typeof(string), typeof(PasswordBoxHelper),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));
        public static string GetPassword(DependencyObject d) { return (string)d.GetValue(PasswordProperty); }
        public static void SetPassword(DependencyObject d, string value) { d.SetValue(PasswordProperty, value); }

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as PasswordBox;
            if (box == null) return;
            box.PasswordChanged -= Box_PasswordChanged;
            if (box.Password != (string)e.NewValue)
                box.Password = (string)e.NewValue ?? "";
            box.PasswordChanged += Box_PasswordChanged;
        }

        private static void Box_PasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = (PasswordBox)sender;
            SetPassword(box, box.Password);
        }
    }
}
