/*
 * Picks a title brush from the application resources based on whether an item has been read.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CydaLin.Cherry.Phone.Converters
{
    public class StatusIsReadConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 已读（1）的标题变灰，未读用标题颜色
            if (value is int && (int)value == 1)
            {
                // Only a boxed int equal to 1 counts as read; 0, null or any other type falls
                // through to the normal title brush.
                return Application.Current.Resources["CherryDarkGrayBrush"];
            }
            return Application.Current.Resources["CherryArticleTitleBrush"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding is one-way only.
            throw new NotSupportedException();
        }
    }
}
