// Stands in for the Windows Phone Toolkit gesture argument types in Microsoft.Phone.Controls (GestureEventArgs, FlickGestureEventArgs, DragDeltaGestureEventArgs, PinchStartedGestureEventArgs, PinchGestureEventArgs).
using System;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    /// <summary>
    /// Has no Handled property or GetPosition method here, unlike the toolkit's class, which offers
    /// both.
    /// </summary>
    public class GestureEventArgs : EventArgs
    {
        internal string Kind;
        public object OriginalSource { get; set; }
    }

    public class FlickGestureEventArgs : GestureEventArgs
    {
        public Orientation Direction { get; set; }
        public double HorizontalVelocity { get; set; }
        public double VerticalVelocity { get; set; }
    }

    public class DragDeltaGestureEventArgs : GestureEventArgs
    {
        public double HorizontalChange { get; set; }
        public double VerticalChange { get; set; }
    }

    public class PinchStartedGestureEventArgs : GestureEventArgs
    {
    }

    public class PinchGestureEventArgs : GestureEventArgs
    {
        public double DistanceRatio { get; set; } = 1;
    }
}
