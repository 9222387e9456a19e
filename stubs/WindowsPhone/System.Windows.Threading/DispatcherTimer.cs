// Stands in for the phone platform type System.Windows.Threading.DispatcherTimer: ticks through the UI queue.
namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        private readonly Dispatcher dispatcher = Deployment.UI;
        internal DateTime Due;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }
        public event EventHandler Tick;

        public void Start()
        {
            Due = DateTime.UtcNow + Interval;
            IsEnabled = true;
            if (!dispatcher.Timers.Contains(this)) dispatcher.Timers.Add(this);
        }

        public void Stop()
        {
            IsEnabled = false;
            dispatcher.Timers.Remove(this);
        }

        internal void RaiseTick()
        {
            if (IsEnabled && Tick != null) Tick(this, EventArgs.Empty);
        }
    }
}
