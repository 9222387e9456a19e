// Stands in for the phone platform type System.Windows.UIElement: no rendering, events raised by the host.
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public abstract class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));
        public static readonly DependencyProperty RenderTransformProperty =
            DependencyProperty.Register("RenderTransform", typeof(Transform), typeof(UIElement), null);
        public static readonly DependencyProperty IsHitTestVisibleProperty =
            DependencyProperty.Register("IsHitTestVisible", typeof(bool), typeof(UIElement), new PropertyMetadata(true));

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public Transform RenderTransform
        {
            get { return (Transform)GetValue(RenderTransformProperty); }
            set { SetValue(RenderTransformProperty, value); }
        }

        public bool IsHitTestVisible
        {
            get { return (bool)GetValue(IsHitTestVisibleProperty); }
            set { SetValue(IsHitTestVisibleProperty, value); }
        }

        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<GestureEventArgs> DoubleTap;
        public event EventHandler<GestureEventArgs> Hold;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;
        public event MouseEventHandler MouseMove;
        public event KeyEventHandler KeyDown;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;

        internal void RaiseFocus(bool got)
        {
            RoutedEventHandler h = got ? GotFocus : LostFocus;
            if (h != null) h(this, new RoutedEventArgs { OriginalSource = this });
        }

        /// <summary>
        /// Ignores visual and returns a new GeneralTransform, unlike the platform, which computes
        /// the transform from this element to visual.
        /// </summary>
        public GeneralTransform TransformToVisual(UIElement visual)
        {
            return new GeneralTransform();
        }

        /// <summary>
        /// Empty here, while the platform runs a layout pass.
        /// </summary>
        public void UpdateLayout()
        {
        }

        /// <summary>
        /// Null in this base, so the Raise methods' bubbling stops at this element unless a
        /// subclass overrides it; the platform routes events through the real visual tree.
        /// </summary>
        internal virtual UIElement VisualParent
        {
            get { return null; }
        }

        /// <summary>Host-facing: a finger taps this element (at a point of it); Tap bubbles up the tree.</summary>
        public void RaiseTap(Point at = default(Point))
        {
            var e = new GestureEventArgs { OriginalSource = this, At = at };
            for (UIElement el = this; el != null; el = el.VisualParent)
                if (el.Tap != null) el.Tap(el, e);
        }

        /// <summary>Host-facing: a finger taps this element twice; DoubleTap bubbles up the tree.</summary>
        public void RaiseDoubleTap()
        {
            var e = new GestureEventArgs { OriginalSource = this };
            for (UIElement el = this; el != null; el = el.VisualParent)
                if (el.DoubleTap != null) el.DoubleTap(el, e);
        }

        /// <summary>Host-facing: a finger swipes dx pixels across this element (started, one delta, completed with a flick's speed); each bubbles up the tree.</summary>
        public void RaiseSwipe(double dx)
        {
            var translation = new Point(dx, 0);
            var started = new ManipulationStartedEventArgs { OriginalSource = this, ManipulationContainer = this };
            for (UIElement el = this; el != null; el = el.VisualParent)
                if (el.ManipulationStarted != null) el.ManipulationStarted(el, started);
            var delta = new ManipulationDeltaEventArgs { OriginalSource = this, CumulativeManipulation = new ManipulationDelta { Translation = translation } };
            for (UIElement el = this; el != null; el = el.VisualParent)
                if (el.ManipulationDelta != null) el.ManipulationDelta(el, delta);
            var completed = new ManipulationCompletedEventArgs { OriginalSource = this, FinalVelocities = new ManipulationVelocities { LinearVelocity = new Point(dx * 5, 0) } };
            for (UIElement el = this; el != null; el = el.VisualParent)
                if (el.ManipulationCompleted != null) el.ManipulationCompleted(el, completed);
        }

        /// <summary>Host-facing: a finger touches this element, drags dy pixels (down positive) and lifts: MouseEnter, MouseMove, MouseLeave.</summary>
        public void RaiseDrag(double dy)
        {
            var from = new Point(0, 400);
            var to = new Point(0, 400 + dy);
            if (MouseEnter != null) MouseEnter(this, new MouseEventArgs { OriginalSource = this, Position = from });
            if (MouseMove != null) MouseMove(this, new MouseEventArgs { OriginalSource = this, Position = to });
            if (MouseLeave != null) MouseLeave(this, new MouseEventArgs { OriginalSource = this, Position = to });
        }

        /// <summary>Host-facing: a key pressed while this element has focus (KeyDown, bubbling).</summary>
        public void RaiseKey(Key key)
        {
            var down = new KeyEventArgs { Key = key, OriginalSource = this };
            for (UIElement el = this; el != null; el = el.VisualParent)
                if (el.KeyDown != null) el.KeyDown(el, down);
        }
    }
}
