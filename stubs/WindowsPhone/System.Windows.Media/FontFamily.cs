// Stands in for the phone platform type System.Windows.Media.FontFamily.
namespace System.Windows.Media
{
    public class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; private set; }
    }
}
