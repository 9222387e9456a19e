// Stands in for the Windows Phone Toolkit types Microsoft.Phone.Controls.GestureService and GestureListener: the element's Tap, DoubleTap and Hold reach the listener, a manipulation that ends moving is a Flick; drags and pinches never come.
using System;
using System.Windows;

namespace Microsoft.Phone.Controls
{
    public static class GestureService
    {
        public static void SetGestureListener(DependencyObject obj, GestureListener value)
        {
            var element = obj as UIElement;
            if (element == null || value == null) return;
            element.Tap += (s, e) => value.Perform(new GestureEventArgs { OriginalSource = e.OriginalSource });
            element.DoubleTap += (s, e) => value.Perform(new GestureEventArgs { OriginalSource = e.OriginalSource, Kind = "DoubleTap" });
            element.Hold += (s, e) => value.Perform(new GestureEventArgs { OriginalSource = e.OriginalSource, Kind = "Hold" });
            // a touch that ends still moving is a flick
            element.ManipulationCompleted += (s, e) =>
            {
                Point v = e.FinalVelocities == null ? new Point() : e.FinalVelocities.LinearVelocity;
                if (v.X != 0 || v.Y != 0)
                    value.Perform(new FlickGestureEventArgs { OriginalSource = e.OriginalSource, HorizontalVelocity = v.X, VerticalVelocity = v.Y,
                        Direction = Math.Abs(v.X) >= Math.Abs(v.Y) ? System.Windows.Controls.Orientation.Horizontal : System.Windows.Controls.Orientation.Vertical });
            };
        }
    }

    public class GestureListener : DependencyObject
    {
        public event EventHandler<GestureEventArgs> GestureBegin;
        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> DoubleTap;
        public event EventHandler<GestureEventArgs> Hold;
        public event EventHandler<DragDeltaGestureEventArgs> DragDelta;
        public event EventHandler<FlickGestureEventArgs> Flick;
        public event EventHandler<PinchStartedGestureEventArgs> PinchStarted;
        public event EventHandler<PinchGestureEventArgs> PinchDelta;

        /// <summary>Raises GestureBegin, then the event that matches the arguments (no drag or pinch comes here).</summary>
        internal void Perform(GestureEventArgs e)
        {
            Raise(GestureBegin, e);
            if (e is FlickGestureEventArgs) Raise(Flick, (FlickGestureEventArgs)e);
            else if (e.Kind == "DoubleTap") Raise(DoubleTap, e);
            else if (e.Kind == "Hold") Raise(Hold, e);
            else Raise(Tap, e);
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : GestureEventArgs
        {
            if (handler != null) handler(this, e);
        }
    }
}
