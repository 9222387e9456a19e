// Stands in for the phone platform type System.Windows.Media.Brush.
namespace System.Windows.Media
{
    public abstract class Brush : DependencyObject
    {
    }
}
