/*
 * Turns a nullable bool binding value into one of two display labels, "开启" for true and "关闭" for
 * false or null. Converting back is not supported and always throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Data;
using CydaLin.Cherry.Framework;
using CydaLin.Cherry.Framework.Phone;
using CydaLin.Cherry.Service;
using CydaLin.Cherry.Phone.Models;

namespace CydaLin.Cherry.Phone.Converters
{
    public class ToggleSwitchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isEnable = false;

            if (value != null)
            {
                // A non-null value that is not a bool makes this cast throw InvalidCastException.
                isEnable = (bool)value;
            }

            if (isEnable)
            {
                return "开启";
            }
            else
            {
                return "关闭";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
