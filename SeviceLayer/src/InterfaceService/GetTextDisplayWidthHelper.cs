using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// 文本按字体显示的宽度(像素)
    /// </summary>
    public static class GetTextDisplayWidthHelper
    {
        public static double GetTextDisplayWidth(string str, FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            FormattedText formattedText = new FormattedText(str, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(fontFamily, fontStyle, fontWeight, fontStretch), fontSize, Brushes.Black);
            return formattedText.WidthIncludingTrailingWhitespace;
        }
    }
}
