using System.Windows;
using System.Windows.Controls;

namespace TelriVo.CommControls
{
    /// <summary>
    /// 加载中提示
    /// </summary>
    public class UCLoading : UserControl
    {
        public UCLoading()
        {
            Content = new TextBlock { Text = "加载中……", FontSize = 18, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        }

        public void Start()
        {
            Visibility = Visibility.Visible;
        }

        public void Stop()
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
