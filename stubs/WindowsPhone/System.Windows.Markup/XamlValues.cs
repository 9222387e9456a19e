// Part of the phone platform stand-in's XAML loader: turns attribute text (and bound values) into property values.
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Markup
{
    /// <summary>
    /// Turns attribute text into property values by testing the target type in turn: strings, enums
    /// with | flags, Auto or NaN doubles, primitives, Uri, time spans, GridLength, colors, brushes,
    /// images, named values on a plural class, number-only structs and string constructors.
    /// </summary>
    internal static class XamlValues
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Text to a value of the type; false when the stand-in cannot convert it.</summary>
        public static bool TryConvert(string s, Type t, out object result)
        {
            result = null;
            try
            {
                t = Nullable.GetUnderlyingType(t) ?? t;
                s = s.Trim();
                if (t == typeof(string) || t == typeof(object)) { result = s; return true; }
                if (t.IsEnum) { result = Enum.Parse(t, s.Replace("|", ","), true); return true; }
                if (t == typeof(double) && (s == "Auto" || s == "NaN")) { result = double.NaN; return true; }
                if (t == typeof(bool) || t.IsPrimitive || t == typeof(decimal)) { result = Convert.ChangeType(s, t, Inv); return true; }
                if (t == typeof(Uri)) { result = new Uri(s, UriKind.RelativeOrAbsolute); return true; }
                if (t == typeof(TimeSpan)) { result = TimeSpan.Parse(s, Inv); return true; }
                if (t == typeof(Duration)) { result = new Duration(TimeSpan.Parse(s, Inv)); return true; }
                if (t == typeof(GridLength))
                {
                    if (s == "Auto") result = GridLength.Auto;
                    else if (s.EndsWith("*")) result = new GridLength(s == "*" ? 1 : double.Parse(s.TrimEnd('*'), Inv), GridUnitType.Star);
                    else result = new GridLength(double.Parse(s, Inv));
                    return true;
                }
                if (t == typeof(Color)) { result = ParseColor(s); return true; }
                if (t.IsAssignableFrom(typeof(SolidColorBrush))) { result = new SolidColorBrush(ParseColor(s)); return true; }
                if (t.IsAssignableFrom(typeof(BitmapImage))) { result = new BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute)); return true; }
                // named values on the plural class (FontWeights.Bold)
                Type plural = t.Assembly.GetType(t.FullName + "s");
                PropertyInfo named = plural == null ? null : plural.GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
                if (named != null && named.PropertyType == t) { result = named.GetValue(null, null); return true; }
                // structs made of numbers (Thickness, Rect, Point, Size)
                string[] parts = s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                ConstructorInfo numbers = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == parts.Length
                    && c.GetParameters().All(p => p.ParameterType == typeof(double)));
                if (t.IsValueType && numbers != null)
                {
                    result = numbers.Invoke(parts.Select(p => (object)double.Parse(p, Inv)).ToArray());
                    return true;
                }
                ConstructorInfo text = t.GetConstructor(new[] { typeof(string) });
                if (text != null && !t.IsAbstract) { result = text.Invoke(new object[] { s }); return true; }
            }
            catch (FormatException) { }
            catch (OverflowException) { }
            catch (ArgumentException) { }
            // Unconvertible text returns false and leaves the property unset, where platform type
            // converters throw.
            result = null;
            return false;
        }

        private static Color ParseColor(string s)
        {
            if (s.StartsWith("#"))
            {
                string h = s.Substring(1);
                if (h.Length == 6) h = "FF" + h;
                uint v = uint.Parse(h, NumberStyles.HexNumber, Inv);
                return Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            }
            PropertyInfo p = typeof(Colors).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (p == null) throw new FormatException(s);
            return (Color)p.GetValue(null, null);
        }

        /// <summary>A bound value to the target type (strings convert as in XAML, anything to string by ToString).</summary>
        public static bool TryCoerce(object value, Type t, out object result)
        {
            result = value;
            if (value == null || t.IsInstanceOfType(value)) return true;
            var s = value as string;
            if (s != null) return TryConvert(s, t, out result);
            if (t == typeof(string)) { result = value.ToString(); return true; }
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (value is IConvertible && (u.IsPrimitive || u.IsEnum))
            {
                try
                {
                    result = u.IsEnum ? Enum.ToObject(u, value) : Convert.ChangeType(value, u, Inv);
                    return true;
                }
                catch (InvalidCastException) { }
                catch (FormatException) { }
            }
            result = null;
            return false;
        }
    }
}
