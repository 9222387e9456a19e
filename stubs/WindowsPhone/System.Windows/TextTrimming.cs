// Stands in for the phone platform type System.Windows.TextTrimming.
namespace System.Windows
{
    public enum TextTrimming { None = 0, WordEllipsis = 2 }
}
