/*
 * Turns an integer into a black brush whose alpha is that integer; null yields a fully transparent
 * brush, and converting back returns null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace CydaLin.Cherry.Phone.Converters
{
    public class LuminanceSelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var shadown = 0;

            if (value == null)
            {
                shadown = 0; 
            }
            else
            {
                shadown = (int)value;
            }

            // The byte cast keeps the int's low byte as alpha: 128 gives half-opaque black, 0
            // fully transparent.
            return new SolidColorBrush(Color.FromArgb((byte)shadown, 0, 0, 0));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
