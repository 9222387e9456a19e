// Stands in for the phone platform types System.Windows.Media.Animation.Timeline, TimelineCollection, FillBehavior and RepeatBehavior.
using System.Collections.ObjectModel;

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Keeps timing settings as plain values only. The Storyboard here never reads Duration,
    /// BeginTime or RepeatBehavior.
    /// </summary>
    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public TimeSpan? BeginTime { get; set; }
        public FillBehavior FillBehavior { get; set; }
        public bool AutoReverse { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; }

        public event EventHandler Completed;

        internal void RaiseCompleted()
        {
            if (Completed != null) Completed(this, EventArgs.Empty);
        }
    }

    public sealed class TimelineCollection : Collection<Timeline>
    {
    }

    public enum FillBehavior { HoldEnd, Stop }

    public struct RepeatBehavior
    {
        public RepeatBehavior(double count) : this() { Count = count; }
        public double Count { get; private set; }
    }
}
