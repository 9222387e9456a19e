// Stands in for the phone platform type System.Windows.TextWrapping.
namespace System.Windows
{
    public enum TextWrapping { Wrap = 1, NoWrap = 2 }
}
