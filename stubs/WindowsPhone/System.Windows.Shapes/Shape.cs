// Stands in for the phone platform types System.Windows.Shapes.Shape, Line, Rectangle and Ellipse (values only, nothing drawn).
using System.Windows.Media;

namespace System.Windows.Shapes
{
    /// <summary>
    /// Nothing draws. StrokeThickness and StrokeDashArray are plain properties rather than
    /// dependency properties, and Line has no Y1 or Y2.
    /// </summary>
    public abstract class Shape : FrameworkElement
    {
        public static readonly DependencyProperty FillProperty =
            DependencyProperty.Register("Fill", typeof(Brush), typeof(Shape), null);
        public static readonly DependencyProperty StrokeProperty =
            DependencyProperty.Register("Stroke", typeof(Brush), typeof(Shape), null);

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        public Brush Stroke
        {
            get { return (Brush)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public double StrokeThickness { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
    }

    public sealed class Line : Shape
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
    }

    public sealed class Rectangle : Shape
    {
    }

    public sealed class Ellipse : Shape
    {
    }
}
