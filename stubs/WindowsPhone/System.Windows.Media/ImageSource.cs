// Stands in for the phone platform type System.Windows.Media.ImageSource.
namespace System.Windows.Media
{
    public abstract class ImageSource : DependencyObject
    {
    }
}
