// Stands in for the phone platform type System.Windows.Data.Binding (with BindingMode and IValueConverter).
using System.Globalization;

namespace System.Windows.Data
{
    public enum BindingMode { OneWay = 1, OneTime = 2, TwoWay = 3 }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>
    /// This stub has no ElementName, RelativeSource, StringFormat or UpdateSourceTrigger, unlike
    /// the platform Binding.
    /// </summary>
    public class Binding
    {
        public Binding() { Path = new PropertyPath(""); }
        public Binding(string path) { Path = new PropertyPath(path); }

        public PropertyPath Path { get; set; }
        public object Source { get; set; }
        public BindingMode Mode { get; set; } = BindingMode.OneWay;
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object FallbackValue { get; set; }
        public object TargetNullValue { get; set; }
    }
}
