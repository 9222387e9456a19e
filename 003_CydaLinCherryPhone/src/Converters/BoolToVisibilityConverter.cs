/*
 * Converts a bound bool to Visible or Collapsed, and the parameter "!" inverts the result.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CydaLin.Cherry.Phone.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 参数 "!" 取反：为 false 时显示
            bool isVisible = (bool)value != (parameter as string == "!");
            // For example, false with "!" gives false != true, which is true, so the result is
            // Visible.
            return isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding is one-way only.
            throw new NotSupportedException();
        }
    }
}
