// Stands in for the phone platform types System.Windows.Media.SolidColorBrush, GradientBrush, LinearGradientBrush, GradientStop(Collection) and ImageBrush.
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    /// <summary>
    /// Holds brush settings only, and nothing paints. Unlike the platform, GradientStop's Color and
    /// Offset are plain properties rather than dependency properties.
    /// </summary>
    public sealed class SolidColorBrush : Brush
    {
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(SolidColorBrush), new PropertyMetadata(Colors.Transparent));

        public SolidColorBrush() { }
        public SolidColorBrush(Color color) { Color = color; }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public override string ToString()
        {
            return Color.ToString();
        }
    }

    public abstract class GradientBrush : Brush
    {
        private GradientStopCollection stops = new GradientStopCollection();
        public GradientStopCollection GradientStops { get { return stops; } set { stops = value; } }
    }

    public sealed class LinearGradientBrush : GradientBrush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
    }

    public sealed class GradientStop : DependencyObject
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    public sealed class GradientStopCollection : Collection<GradientStop>
    {
    }
}
