// Stands in for the phone platform type System.Windows.Input.MouseEventArgs (with MouseEventHandler).
using System.Windows;

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        public Point GetPosition(UIElement relativeTo)
        {
            return new Point(0, 0);
        }
    }
}
