using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls.ShortCutKeyMoreBt
{
    /// <summary>
    /// “更多”快捷键按钮：IsSelect 时加粗显示
    /// </summary>
    public class ShortCutKeyButton : Button
    {
        public static readonly DependencyProperty IsSelectProperty =
            DependencyProperty.Register("IsSelect", typeof(bool), typeof(ShortCutKeyButton),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectChanged));

        public bool IsSelect
        {
            get { return (bool)GetValue(IsSelectProperty); }
            set { SetValue(IsSelectProperty, value); }
        }

        private static void OnIsSelectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ShortCutKeyButton)d).FontWeight = (bool)e.NewValue ? FontWeights.Bold : FontWeights.Normal;
        }
    }
}
