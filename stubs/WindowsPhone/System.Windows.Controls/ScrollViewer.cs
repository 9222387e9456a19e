// Stands in for the phone platform type System.Windows.Controls.ScrollViewer (the vertical offset kept, no scrolling).
namespace System.Windows.Controls
{
    public class ScrollViewer : ContentControl
    {
        public ScrollViewer()
        {
            SetTemplateRoot("ScrollStates", "VerticalCompression");
        }

        public double VerticalOffset { get; private set; }
        public double ScrollableHeight { get; set; }
        public double ScrollableWidth { get; set; }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; } = ScrollBarVisibility.Visible;

        public void ScrollToVerticalOffset(double offset)
        {
            // Stored without clamping to the range 0 to ScrollableHeight, unlike the platform.
            VerticalOffset = offset;
        }

        /// <summary>
        /// Ignored here; the platform scrolls horizontally.
        /// </summary>
        public void ScrollToHorizontalOffset(double offset)
        {
        }
    }
}
