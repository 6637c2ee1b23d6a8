using System;
using System.Windows.Data;

namespace TelriVo.CommConvert
{
    /// <summary>
    /// A "0"/"1" switch of the parameter models shown as a check box: "1" is checked; checking
    /// writes "1" back and unchecking "0".
    /// </summary>
    public class StrToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null && value.ToString() == "1";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value is bool && (bool)value) ? "1" : "0";
        }
    }
}
