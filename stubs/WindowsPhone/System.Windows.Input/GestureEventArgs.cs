// Stands in for the phone platform type System.Windows.Input.GestureEventArgs (Tap, DoubleTap, Hold).
using System.Windows;

namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
        /// <summary>Where the finger touched, relative to OriginalSource.</summary>
        internal Point At;

        /// <summary>No layout: the touch point moved by the Canvas positions between OriginalSource and relativeTo.</summary>
        public Point GetPosition(UIElement relativeTo)
        {
            Point p = At;
            for (var el = OriginalSource as UIElement; el != null && el != relativeTo; el = el.VisualParent)
                if (el.VisualParent is System.Windows.Controls.Canvas)
                    p = new Point(p.X + (double)el.GetValue(System.Windows.Controls.Canvas.LeftProperty), p.Y + (double)el.GetValue(System.Windows.Controls.Canvas.TopProperty));
            return p;
        }
    }
}
