/*
 * Maps a boolean selection flag to one of two image paths stored as strings in the application
 * resources; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CydaLin.Cherry.Phone.Converters
{
    public class IsSelectToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws unless value is a boxed bool, so null isn't accepted.
            bool retValue = (bool)value;
            if (retValue)
            {
                return (string)Application.Current.Resources["CherryImageSectionSelect"];
            }
            return (string)Application.Current.Resources["CherryImageSectionUnSelect"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
