// Stands in for the phone platform type System.Windows.HorizontalAlignment.
namespace System.Windows
{
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
}
