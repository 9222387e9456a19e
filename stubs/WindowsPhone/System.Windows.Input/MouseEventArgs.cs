// Stands in for the phone platform type System.Windows.Input.MouseEventArgs (with MouseEventHandler).
using System.Windows;

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        /// <summary>Where the finger is (no layout: the same for every element).</summary>
        internal Point Position;

        public Point GetPosition(UIElement relativeTo)
        {
            return Position;
        }
    }
}
