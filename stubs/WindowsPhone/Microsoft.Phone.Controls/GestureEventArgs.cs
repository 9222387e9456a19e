// Stands in for the Windows Phone Toolkit gesture argument types in Microsoft.Phone.Controls (GestureEventArgs, FlickGestureEventArgs, DragDeltaGestureEventArgs, PinchStartedGestureEventArgs, PinchGestureEventArgs).
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class GestureEventArgs : EventArgs
    {
        internal string Kind;
        public object OriginalSource { get; set; }
        public bool Handled { get; set; }

        public Point GetPosition(UIElement relativeTo)
        {
            return new Point(0, 0);
        }
    }

    public class FlickGestureEventArgs : GestureEventArgs
    {
        public Orientation Direction { get; set; }
        public double HorizontalVelocity { get; set; }
        public double VerticalVelocity { get; set; }
    }

    public class DragDeltaGestureEventArgs : GestureEventArgs
    {
        public Orientation Direction { get; set; }
        public double HorizontalChange { get; set; }
        public double VerticalChange { get; set; }
    }

    public class MultiTouchGestureEventArgs : GestureEventArgs
    {
        public Point GetPosition(UIElement relativeTo, int index)
        {
            return new Point(0, 0);
        }
    }

    public class PinchStartedGestureEventArgs : MultiTouchGestureEventArgs
    {
        public double Distance { get; set; }
    }

    public class PinchGestureEventArgs : MultiTouchGestureEventArgs
    {
        public double DistanceRatio { get; set; } = 1;
    }
}
