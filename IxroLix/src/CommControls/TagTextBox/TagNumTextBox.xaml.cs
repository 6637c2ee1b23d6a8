/*
 * A numeric input control that filters typed text so only digits and at most one decimal point
 * reach the inner TextBox, and that blocks the space key. Its text is exposed as the
 * TagTextBoxText dependency property, and each change raises the bubbling TagNumTextChange routed
 * event. The exception is the clear-image handler, which turns the shared static canchange flag
 * off around its reset. Focus commands keep TagTextBoxIsFocused in step for bindings. The
 * constructor copies Program.systemParam and makes the control the DataContext of the inner Tgtext
 * element.
 */
using Models.Commands;
using Models.DBModels;
using SeviceLayer;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxroLix.CommControls.TagTextBox
{
    /// <summary>
    /// TagNumTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class TagNumTextBox : BaseUserControl, INotifyPropertyChanged
    {
        private string m_TagTextBoxTag;
        //启用/禁止 TagTextBoxText 变更事件
        private static bool canchange;


        public bool TagTextBoxIsFocused
        {
            get { return (bool)GetValue(TagTextBoxIsFocusedProperty); }
            set { SetValue(TagTextBoxIsFocusedProperty, value); }
        }
        public static readonly DependencyProperty TagTextBoxIsFocusedProperty =
            DependencyProperty.Register("TagTextBoxIsFocused", typeof(bool), typeof(TagNumTextBox));

        public Visibility TagNumtbClearIsvisiber
        {
            get { return (Visibility)GetValue(TagNumtbClearIsvisiberProperty); }
            set { SetValue(TagNumtbClearIsvisiberProperty, value); }
        }

        public static readonly DependencyProperty TagNumtbClearIsvisiberProperty =
            DependencyProperty.Register("TagNumtbClearIsvisiber", typeof(Visibility), typeof(TagNumTextBox));

        public Visibility MandatoryVisivble
        {
            get { return (Visibility)GetValue(MandatoryVisivbleProperty); }
            set { SetValue(MandatoryVisivbleProperty, value); }
        }

        public static readonly DependencyProperty MandatoryVisivbleProperty =
            DependencyProperty.Register("MandatoryVisivble", typeof(Visibility), typeof(TagNumTextBox),
            new PropertyMetadata(Visibility.Collapsed));

        public Visibility TagTextVisibility
        {
            get { return (Visibility)GetValue(TagTextVisibilityProperty); }
            set { SetValue(TagTextVisibilityProperty, value); }
        }

        public static readonly DependencyProperty TagTextVisibilityProperty =
            DependencyProperty.Register("TagTextVisibility", typeof(Visibility), typeof(TagNumTextBox));


        /// <summary>
        /// A plain field-backed property rather than a dependency property, so bindings learn of
        /// changes only through PropertyChanged.
        /// </summary>
        public string TagTextBoxTag
        {
            get { return m_TagTextBoxTag; }
            set { m_TagTextBoxTag = value; RaisePropertyChanged("TagTextBoxTag"); }
        }

        public string TagTextBoxText
        {
            get { return (string)GetValue(TagTextBoxTextProperty); }
            set { SetValue(TagTextBoxTextProperty, value); }
        }



        public static readonly DependencyProperty TagTextBoxTextProperty =
            DependencyProperty.Register("TagTextBoxText", typeof(string), typeof(TagNumTextBox),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(TagTextBoxTextPropertyChanged)));

        /// <summary>
        /// Runs for every value change of TagTextBoxText, whether from a binding, code or the clear
        /// image. While canchange is false the routed event is suppressed.
        /// </summary>
        private static void TagTextBoxTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (canchange)
            {
                var tagNumTextBox = d as TagNumTextBox;
                if (tagNumTextBox != null)
                {
                    tagNumTextBox.RaiseTagNumTextChangeEvent();
                }
            }
        }

        public event RoutedEventHandler TagNumTextChange
        {
            add { AddHandler(TagNumTextChangeEvent, value); }
            remove { RemoveHandler(TagNumTextChangeEvent, value); }
        }

        /// <summary>
        /// With bubble routing, any ancestor element can handle TagNumTextChange as well as the
        /// control itself.
        /// </summary>
        public static readonly RoutedEvent TagNumTextChangeEvent =
            EventManager.RegisterRoutedEvent("TagNumTextChange", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(TagNumTextBox));

        //触发文本变更事件
        public void RaiseTagNumTextChangeEvent()
        {
            var args = new RoutedEventArgs(TagNumTextChangeEvent);
            RaiseEvent(args);
        }

        //系统参数
        private SystemParam m_systemParam = new SystemParam();
        public SystemParam systemParam
        {
            get { return m_systemParam; }
            set { m_systemParam = value; RaisePropertyChanged("systemParam"); }
        }

        public DelegateCommand GotFocusCommand { get; set; }

        public DelegateCommand LostFocusCommand { get; set; }

        //构造函数
        public TagNumTextBox()
        {
            // Assigned before InitializeComponent, so it already holds Program.systemParam when
            // the XAML is loaded.
            systemParam = Program.systemParam;
            InitializeComponent();
            GotFocusCommand = new DelegateCommand(GotFocuscommand);
            LostFocusCommand = new DelegateCommand(LostFocuscommand);
            // Re-enables change notification for all instances, because the flag is static.
            TagNumTextBox.canchange = true;
            IFWinFull = false;
            // Bindings inside Tgtext resolve against this control's properties, such as the
            // commands and TagTextBoxText.
            this.Tgtext.DataContext = this;

        }

        /// <summary>
        /// Setting the property lets bound XAML react to focus loss.
        /// </summary>
        private void LostFocuscommand(object obj)
        {
            TagTextBoxIsFocused = false;
        }

        private void GotFocuscommand(object obj)
        {
            TagTextBoxIsFocused = true;
        }

        private void txPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Matches an input chunk made of digits optionally ending in one dot, for example "5",
            // "12." or "".
            Regex re = new Regex("^[0-9]*\\.?$");
            // A dot is refused when the box is empty or whitespace, so the text cannot start with
            // ".". It is also refused when the text already holds one; for example, "3.1" plus "."
            // is blocked.
            if (String.IsNullOrWhiteSpace(((TextBox)sender).Text) && e.Text.Contains(".") ||
                e.Text.Contains(".") && ((TextBox)sender).Text.Contains("."))
            {
                e.Handled = true;
            }
            else
            {
                // Any remaining chunk that fails the pattern, such as "a" or "-", is blocked.
                // Setting Handled to true keeps it out of the TextBox.
                if (!re.IsMatch(e.Text))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
        }

        private void txPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The space key is stopped at key-down, so a space never enters the text.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void ImgMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The flag is cleared so that setting the text to null raises no TagNumTextChange.
            // Because the flag is static, this briefly affects every instance.
            canchange = false;
            TagTextBoxText = null;
            canchange = true;
        }


    }
}
