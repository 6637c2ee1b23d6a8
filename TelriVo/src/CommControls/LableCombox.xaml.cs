using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using TelriVo.CommControls.TagTextBox;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace TelriVo.CommControls
{
    /// <summary>
    /// Interaction logic for LableCombox.xaml
    /// </summary>
    public partial class LableCombox
    {
        /// <summary>
        /// The setter only accepts an ObservableCollection&lt;object&gt;; a collection typed with
        /// another element type is not one, so the dependency property rejects it.
        /// </summary>
        public ObservableCollection<object> Sourcelist
        {
            get { return (ObservableCollection<object>)GetValue(SourcelistProperty); }
            set { SetValue(SourcelistProperty, value); }
        }
        public static readonly DependencyProperty SourcelistProperty =
            DependencyProperty.Register("Sourcelist", typeof(ObservableCollection<object>), typeof(LableCombox));
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(LableCombox));

        [Category("输入设置"), DefaultValue(76), Description("标签宽度")]
        public int LabelWidth
        {
            get { return (int)GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }
        /// <summary>
        /// Default 76 must match the DefaultValue attribute above, or the designer and the runtime
        /// disagree on the label column width.
        /// </summary>
        public static readonly DependencyProperty LabelWidthProperty =
               DependencyProperty.Register("LabelWidth", typeof(int), typeof(LableCombox), new PropertyMetadata(76));

        public string SystemStyle
        {
            get { return (string)GetValue(SystemStyleProperty); }
            set { SetValue(SystemStyleProperty, value); }
        }
        public static readonly DependencyProperty SystemStyleProperty =
          DependencyProperty.Register("SystemStyle", typeof(string), typeof(LableCombox));
        /// <summary>
        /// 选中的值
        /// </summary>
        public object ComboxSelectValue
        {
            get { return GetValue(ComboxSelectValueProperty); }
            set { SetValue(ComboxSelectValueProperty, value); }
        }
        /// <summary>
        /// 选中下拉绑定值名
        /// </summary>
        public string ComboxSelectValuePath
        {
            get { return (string)GetValue(ComboxSelectValuePathProperty); }
            set { SetValue(ComboxSelectValuePathProperty, value); }
        }
        /// <summary>
        /// 选中下拉显示值名
        /// </summary>
        public string ComboxDisplayMemberPath
        {
            get { return (string)GetValue(ComboxDisplayMemberPathProperty); }
            set { SetValue(ComboxDisplayMemberPathProperty, value); }
        }
        /// <summary>
        /// 下拉选中对象
        /// </summary>
        public object ComboxSelectedItem
        {
            get { return GetValue(ComboxSelectedItemProperty); }
            set { SetValue(ComboxSelectedItemProperty, value); }
        }
        #region 文本框

        public static readonly DependencyProperty ComboxSelectValueProperty =
               DependencyProperty.Register("ComboxSelectValue", typeof(object), typeof(LableCombox));
        /// <summary>
        /// An empty path means the item itself is the selected value and its ToString text is what
        /// is shown.
        /// </summary>
        public static readonly DependencyProperty ComboxSelectValuePathProperty =
               DependencyProperty.Register("ComboxSelectValuePath", typeof(string), typeof(LableCombox), new PropertyMetadata(""));
        public static readonly DependencyProperty ComboxDisplayMemberPathProperty =
              DependencyProperty.Register("ComboxDisplayMemberPath", typeof(string), typeof(LableCombox), new PropertyMetadata(""));
        /// <summary>
        /// The default is one non-null object shared by every instance, so an unset
        /// ComboxSelectedItem does not read as null.
        /// </summary>
        public static readonly DependencyProperty ComboxSelectedItemProperty =
              DependencyProperty.Register("ComboxSelectedItem", typeof(object), typeof(LableCombox), new PropertyMetadata(new Object()));

        /// <summary>  
        /// 定义路由事件LableCbTextChange 
        /// </summary>      
        public static readonly RoutedEvent LableCbTextChangeEvent = EventManager.RegisterRoutedEvent("LableCbTextChange", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LableCombox));
        public event RoutedEventHandler LableCbTextChange
        {
            add { this.AddHandler(LableCbTextChangeEvent, value); }
            remove { this.RemoveHandler(LableCbTextChangeEvent, value); }
        }

        /// <summary> 
        /// 引发(触发)路由事件LableCbTextChange 
        /// </summary> 
        public void RaiseLableCbTextChangeChangeEvent()
        {
            // Raised with this control as the event source; the overload taking a sender passes
            // that object as the source instead.
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LableCbTextChangeEvent);
            this.RaiseEvent(newEventArgs);
        }

        /// <summary>  
        /// 定义路由事件LableCbTextLostFocus 
        /// </summary>      
        public static readonly RoutedEvent LableCbTextLostFocusEvent = EventManager.RegisterRoutedEvent("LableCbTextLostFocus", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LableCombox));
        public event RoutedEventHandler LableCbTextLostFocus
        {
            add { this.AddHandler(LableCbTextLostFocusEvent, value); }
            remove { this.RemoveHandler(LableCbTextLostFocusEvent, value); }
        }

        /// <summary> 
        /// 引发(触发)路由事件LableCbTextLostFocus 
        /// </summary> 
        public void RaiseLableCbTextLostFocusEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LableCbTextLostFocusEvent);
            this.RaiseEvent(newEventArgs);
        }
        /// <summary> 
        /// 引发(触发)路由事件LableCbTextChange，并指定事件源 
        /// </summary> 
        public void RaiseLableCbTextChangeChangeEvent(object sender)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LableCbTextChangeEvent, sender);
            this.RaiseEvent(newEventArgs);
        }
        /// <summary> 
        /// 引发(触发)路由事件LableCbTextLostFocus，并指定事件源 
        /// </summary> 
        public void RaiseLableCbTextLostFocusEvent(object sender)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LableCbTextLostFocusEvent, sender);
            this.RaiseEvent(newEventArgs);
        }
        public Visibility MandatoryVisivble
        {
            get { return (Visibility)GetValue(MandatoryVisivbleProperty); }
            set { SetValue(MandatoryVisivbleProperty, value); }
        }
        /// <summary>
        /// The red asterisk is collapsed by default, so it takes no space in the label column until
        /// a host makes it visible.
        /// </summary>
        public static readonly DependencyProperty MandatoryVisivbleProperty =
              DependencyProperty.Register("MandatoryVisivble", typeof(Visibility), typeof(LableCombox), new PropertyMetadata(Visibility.Collapsed));
        #endregion

        #region textbox属性
        public bool TextboxFocusable
        {
            get { return (bool)GetValue(TextboxFocusableProperty); }
            set { SetValue(TextboxFocusableProperty, value); }
        }
        /// <summary>
        /// When false, the text box cannot take focus and typed text is not copied back into
        /// LBCText.
        /// </summary>
        public static readonly DependencyProperty TextboxFocusableProperty =
          DependencyProperty.Register("TextboxFocusable", typeof(bool), typeof(LableCombox), new PropertyMetadata(true));
        public string LBCText
        {
            get { return (string)GetValue(LBCTextProperty); }
            set { SetValue(LBCTextProperty, value); }
        }
        public static readonly DependencyProperty LBCTextProperty =
                        DependencyProperty.Register("LBCText", typeof(string), typeof(LableCombox), new PropertyMetadata(""));
        #endregion
        /// <summary>  
        /// 定义路由事件LableCbSelectionChanged 
        /// </summary>      
        public static readonly RoutedEvent LableCbLableCbSelectionChangedEvent = EventManager.RegisterRoutedEvent("LableCbSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LableCombox));
        public event RoutedEventHandler LableCbSelectionChanged
        {
            add { this.AddHandler(LableCbLableCbSelectionChangedEvent, value); }
            remove { this.RemoveHandler(LableCbLableCbSelectionChangedEvent, value); }
        }

        /// <summary> 
        /// 引发(触发)路由事件LableCbSelectionChanged 
        /// </summary> 
        public void RaiseLableCbSelectionChangedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LableCbLableCbSelectionChangedEvent);
            this.RaiseEvent(newEventArgs);
        }
        /// <summary> 
        /// 引发(触发)路由事件LableCbSelectionChanged，并指定事件源 
        /// </summary> 
        public void RaiseLableCbSelectionChangedEvent(object sender)
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(LableCbLableCbSelectionChangedEvent, sender);
            this.RaiseEvent(newEventArgs);
        }

        public LableCombox()
        {
            InitializeComponent();
            // Only the inner ComboBox gets this control as DataContext, so Sourcelist, the path
            // properties, LBCText and TextboxFocusable resolve against this control. The label
            // uses ElementName bindings, so the UserControl's own DataContext stays with the host.
            this.lableCombox.DataContext = this;
        }
        private void _txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // While TextboxFocusable is false, LBCText is left as it is, but the change event
            // below is still raised.
            if (TextboxFocusable && sender != null)
            {
                TextBox text = (TextBox)sender;
                if (text != null)
                {
                    // Stores the trimmed text, so typing "abc " leaves LBCText as "abc".
                    LBCText = text.Text.Trim();
                }
            }
            // Raised on every text change, whether or not LBCText was updated, with the template's
            // TextBox as the source.
            RaiseLableCbTextChangeChangeEvent(sender);
        }
        private void _txt1_LostFocus(object sender, RoutedEventArgs e)
        {
            RaiseLableCbTextLostFocusEvent(sender);
        }

        public void lableCombox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Host handlers receive the inner ComboBox as the source, not this control.
            RaiseLableCbSelectionChangedEvent(sender);

        }

        private void _txt1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each click flips the drop-down, so a second click closes the list the first one
            // opened.
            this.lableCombox.IsDropDownOpen = !this.lableCombox.IsDropDownOpen;
        }
    }
}
