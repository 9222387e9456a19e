// Stands in for the phone platform type System.Windows.Input.GestureEventArgs (Tap, DoubleTap, Hold).
using System.Windows;

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }

        public Point GetPosition(UIElement relativeTo)
        {
            return new Point(0, 0);
        }
    }
}
