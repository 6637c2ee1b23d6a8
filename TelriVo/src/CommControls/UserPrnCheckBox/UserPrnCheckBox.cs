using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls.UserPrnCheckBox
{
    /// <summary>
    /// 打印项勾选框：勾选时显示 CheckedText，否则显示 Text
    /// </summary>
    public class UserPrnCheckBox : CheckBox
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(UserPrnCheckBox), new PropertyMetadata("", OnTextChanged));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly DependencyProperty CheckedTextProperty =
            DependencyProperty.Register("CheckedText", typeof(string), typeof(UserPrnCheckBox), new PropertyMetadata("", OnTextChanged));

        public string CheckedText
        {
            get { return (string)GetValue(CheckedTextProperty); }
            set { SetValue(CheckedTextProperty, value); }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UserPrnCheckBox)d).ShowText();
        }

        private void ShowText()
        {
            Content = IsChecked == true ? CheckedText : Text;
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            ShowText();
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            ShowText();
        }
    }
}
