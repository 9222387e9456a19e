// Stands in for the phone platform types System.Windows.Media.Geometry and RectangleGeometry (clips are kept, not applied).
namespace System.Windows.Media
{
    public abstract class Geometry : DependencyObject
    {
    }

    public sealed class RectangleGeometry : Geometry
    {
        public Rect Rect { get; set; }
    }
}
