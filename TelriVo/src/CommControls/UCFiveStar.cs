using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace TelriVo.CommControls
{
    /// <summary>
    /// 门店评价星级（副屏）：按当前门店评价分值显示五颗星
    /// </summary>
    public class UCFiveStar : UserControl
    {
        private readonly TextBlock stars = new TextBlock { FontSize = 24, Foreground = Brushes.Orange };

        public UCFiveStar()
        {
            Content = stars;
        }

        /// <summary>
        /// 刷新星级
        /// </summary>
        public void RefreTags()
        {
            decimal value;
            decimal.TryParse(Convert.ToString(Program.zmmainVeiwModel.DeputyEvaluateStoreInfo.starvalue), out value);
            int full = (int)Math.Round(Math.Max(0, Math.Min(5, value)));
            stars.Text = new string('★', full) + new string('☆', 5 - full);
        }
    }
}
