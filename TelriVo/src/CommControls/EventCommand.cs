using System;
using System.Windows;
using System.Windows.Input;

namespace TelriVo.CommControls
{
    /// <summary>
    /// 把控件事件交给视图模型：属性名即事件名，同一控件可挂多个事件。
    /// 值为命令时执行它（参数取 cc:EventCommand.Parameter）：cc:EventCommand.TagTextChanged="{Binding X}"；
    /// 值为文字时调用 DataContext 上同名的 (object sender, XxxEventArgs e) 方法：cc:EventCommand.KeyDown="LMTextBoxKeyDown"
    /// </summary>
    public static class EventCommand
    {
        public static readonly DependencyProperty ParameterProperty = DependencyProperty.RegisterAttached("Parameter", typeof(object), typeof(EventCommand));
        public static object GetParameter(DependencyObject d) { return d.GetValue(ParameterProperty); }
        public static void SetParameter(DependencyObject d, object value) { d.SetValue(ParameterProperty, value); }

        public static readonly DependencyProperty TagTextChangedProperty = Register("TagTextChanged");
        public static object GetTagTextChanged(DependencyObject d) { return d.GetValue(TagTextChangedProperty); }
        public static void SetTagTextChanged(DependencyObject d, object value) { d.SetValue(TagTextChangedProperty, value); }

        public static readonly DependencyProperty GotFocusProperty = Register("GotFocus");
        public static object GetGotFocus(DependencyObject d) { return d.GetValue(GotFocusProperty); }
        public static void SetGotFocus(DependencyObject d, object value) { d.SetValue(GotFocusProperty, value); }

        public static readonly DependencyProperty LostFocusProperty = Register("LostFocus");
        public static object GetLostFocus(DependencyObject d) { return d.GetValue(LostFocusProperty); }
        public static void SetLostFocus(DependencyObject d, object value) { d.SetValue(LostFocusProperty, value); }

        public static readonly DependencyProperty SelectionChangedProperty = Register("SelectionChanged");
        public static object GetSelectionChanged(DependencyObject d) { return d.GetValue(SelectionChangedProperty); }
        public static void SetSelectionChanged(DependencyObject d, object value) { d.SetValue(SelectionChangedProperty, value); }

        public static readonly DependencyProperty KeyDownProperty = Register("KeyDown");
        public static object GetKeyDown(DependencyObject d) { return d.GetValue(KeyDownProperty); }
        public static void SetKeyDown(DependencyObject d, object value) { d.SetValue(KeyDownProperty, value); }

        public static readonly DependencyProperty PreviewKeyDownProperty = Register("PreviewKeyDown");
        public static object GetPreviewKeyDown(DependencyObject d) { return d.GetValue(PreviewKeyDownProperty); }
        public static void SetPreviewKeyDown(DependencyObject d, object value) { d.SetValue(PreviewKeyDownProperty, value); }

        public static readonly DependencyProperty PreviewMouseLeftButtonDownProperty = Register("PreviewMouseLeftButtonDown");
        public static object GetPreviewMouseLeftButtonDown(DependencyObject d) { return d.GetValue(PreviewMouseLeftButtonDownProperty); }
        public static void SetPreviewMouseLeftButtonDown(DependencyObject d, object value) { d.SetValue(PreviewMouseLeftButtonDownProperty, value); }

        private static DependencyProperty Register(string eventName)
        {
            DependencyProperty dp = null;
            dp = DependencyProperty.RegisterAttached(eventName, typeof(object), typeof(EventCommand), new PropertyMetadata(null, (d, e) =>
            {
                // 首次赋值时挂上事件，之后每次触发都取当时的值
                if (e.OldValue != null) return;
                var info = d.GetType().GetEvent(eventName);
                var hook = new Hook { Target = d, Property = dp };
                info.AddEventHandler(d, Delegate.CreateDelegate(info.EventHandlerType, hook, typeof(Hook).GetMethod("Run")));
            }));
            return dp;
        }

        private class Hook
        {
            public DependencyObject Target;
            public DependencyProperty Property;

            public void Run(object sender, EventArgs e)
            {
                // 子控件冒泡上来的选择改变不算本控件的
                if (e is System.Windows.Controls.SelectionChangedEventArgs && ((RoutedEventArgs)e).OriginalSource != Target) return;
                var value = Target.GetValue(Property);
                var methodName = value as string;
                if (methodName != null)
                {
                    var dataContext = ((FrameworkElement)Target).DataContext;
                    if (dataContext != null)
                        dataContext.GetType().GetMethod(methodName).Invoke(dataContext, new object[] { sender, e });
                    return;
                }
                var command = value as ICommand;
                var parameter = Target.GetValue(ParameterProperty);
                if (command != null && command.CanExecute(parameter))
                    command.Execute(parameter);
            }
        }
    }
}
