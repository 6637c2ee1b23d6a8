using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelriVo.CommControls.TagTextBox
{
    /// <summary>
    /// 标签文本框内的输入框
    /// </summary>
    public class NewBox : TextBox
    {
    }

    /// <summary>
    /// 带标签和清除按钮的文本框
    /// </summary>
    public partial class TagTextBox : UserControl
    {
        public static readonly DependencyProperty BindTextProperty =
            DependencyProperty.Register("BindText", typeof(string), typeof(TagTextBox),
                new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// 输入的文本
        /// </summary>
        public string BindText
        {
            get { return (string)GetValue(BindTextProperty); }
            set { SetValue(BindTextProperty, value); }
        }

        public static readonly DependencyProperty TagTextProperty =
            DependencyProperty.Register("TagText", typeof(string), typeof(TagTextBox));

        /// <summary>
        /// 标签文本
        /// </summary>
        public string TagText
        {
            get { return (string)GetValue(TagTextProperty); }
            set { SetValue(TagTextProperty, value); }
        }

        public static readonly DependencyProperty ClearButtonVisibilityProperty =
            DependencyProperty.Register("ClearButtonVisibility", typeof(Visibility), typeof(TagTextBox), new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 清除按钮是否显示
        /// </summary>
        public Visibility ClearButtonVisibility
        {
            get { return (Visibility)GetValue(ClearButtonVisibilityProperty); }
            set { SetValue(ClearButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// 文本改变路由事件
        /// </summary>
        public static readonly RoutedEvent TagTextChangedEvent = EventManager.RegisterRoutedEvent("TagTextChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TagTextBox));
        public event RoutedEventHandler TagTextChanged
        {
            add { this.AddHandler(TagTextChangedEvent, value); }
            remove { this.RemoveHandler(TagTextChangedEvent, value); }
        }

        public TagTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 焦点进入输入框
        /// </summary>
        public new bool Focus()
        {
            return _textbox.Focus();
        }

        private void _textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(TagTextChangedEvent, this));
        }

        private void Clear_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BindText = "";
            _textbox.Focus();
        }
    }
}
