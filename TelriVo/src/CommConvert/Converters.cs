/*
 * Two one-way WPF value converters: one passes a bound value through CommBusiness.GetFormatString
 * when the global VIP privacy setting is on or the binding parameter forces it, and the other maps
 * a device-type text to Visible or Collapsed. Both throw on ConvertBack, so they fit only one-way
 * bindings.
 */
using ComBusinessLayer.BaseBusiness;
using System;
using System.Windows;
using System.Windows.Data;

namespace TelriVo.CommConvert
{
    public class VIPAlwaysFormatConvert : IValueConverter
    {
        public object Convert(object value, Type targetType,
                               object parameter, System.Globalization.CultureInfo culture)
        {
            int isAlwaysFormat = 0; //是否一直保护，1则是
            if (parameter != null)
            {
                // The parameter must be numeric text, or int.Parse throws; only the value 1 forces
                // formatting.
                isAlwaysFormat = int.Parse(parameter.ToString());
            }
            if (value != null)
            {
                // Either switch alone is enough; for example, setting "0" with parameter "1" still
                // formats.
                if (Program.systemParam.VipPrivateProtect == "1" || isAlwaysFormat == 1)
                {
                    
                        return CommBusiness.GetFormatString(value.ToString());
                }
            }
            // A null value, or any value when neither switch is on, is returned unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType,
                               object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    //微信刷脸IP显示
    public class WXFacePayIPVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                               object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // This is an exact match on ToString(); any other text, or a null value, gives
                // Collapsed.
                if (value.ToString() == "安卓微信刷脸设备")
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType,
                               object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
