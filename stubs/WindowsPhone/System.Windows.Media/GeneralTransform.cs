// Stands in for the phone platform type System.Windows.Media.GeneralTransform (TransformToVisual: identity).
namespace System.Windows.Media
{
    public class GeneralTransform : DependencyObject
    {
        public Point Transform(Point point)
        {
            return point;
        }
    }
}
