// Stands in for the phone platform type System.Windows.Controls.Image.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public sealed class Image : FrameworkElement
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(Image), null);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Stretch is plain here; on the platform it is a dependency property.
        /// </summary>
        public Stretch Stretch { get; set; } = Stretch.Uniform;
    }
}
