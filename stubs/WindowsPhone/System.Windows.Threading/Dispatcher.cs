// Stands in for the phone platform type System.Windows.Threading.Dispatcher: one queue, pumped by the host.
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// Runs posted work and due DispatcherTimer ticks only while the host calls PumpUntilIdle or
    /// PumpUntil, on the calling thread. Unlike the platform dispatcher, nothing runs on its own.
    /// An exception from queued work is passed to Application.ReportUnhandled and then rethrown out
    /// of the pump.
    /// </summary>
    public sealed class Dispatcher
    {
        private readonly object gate = new object();
        private readonly Queue<Action> queue = new Queue<Action>();
        private readonly AutoResetEvent arrived = new AutoResetEvent(false);
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private long lastArrival;
        internal readonly List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        internal readonly Thread Thread;
        internal int PendingOperations;

        internal Dispatcher(Thread thread)
        {
            Thread = thread;
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == Thread;
        }

        public void BeginInvoke(Action a)
        {
            lock (gate)
            {
                queue.Enqueue(a);
                lastArrival = clock.ElapsedMilliseconds;
            }
            arrived.Set();
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            BeginInvoke(() => d.DynamicInvoke(args));
        }

        internal void Signal()
        {
            lock (gate) lastArrival = clock.ElapsedMilliseconds;
            arrived.Set();
        }

        /// <summary>Runs queued work and due timers until nothing is queued, pending or arriving for ~200 ms.</summary>
        public void PumpUntilIdle(TimeSpan timeout)
        {
            Pump(() =>
            {
                lock (gate)
                    return queue.Count == 0 && Volatile.Read(ref PendingOperations) <= 0
                        && clock.ElapsedMilliseconds - lastArrival >= 200;
            }, timeout);
        }

        /// <summary>Runs queued work and due timers until done() is true; false on timeout.</summary>
        public bool PumpUntil(Func<bool> done, TimeSpan timeout)
        {
            return Pump(done, timeout);
        }

        private bool Pump(Func<bool> done, TimeSpan timeout)
        {
            long end = clock.ElapsedMilliseconds + (long)timeout.TotalMilliseconds;
            while (true)
            {
                bool ran = RunOne() | RunDueTimers();
                if (ran) continue;
                if (done()) return true;
                if (clock.ElapsedMilliseconds >= end) return false;
                arrived.WaitOne(20);
            }
        }

        private bool RunOne()
        {
            Action a;
            lock (gate)
            {
                if (queue.Count == 0) return false;
                a = queue.Dequeue();
            }
            Run(a);
            return true;
        }

        private bool RunDueTimers()
        {
            bool ran = false;
            foreach (DispatcherTimer t in Timers.ToArray())
            {
                if (t.IsEnabled && t.Due <= DateTime.UtcNow)
                {
                    t.Due = DateTime.UtcNow + t.Interval;
                    Run(t.RaiseTick);
                    ran = true;
                }
            }
            return ran;
        }

        private static void Run(Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                Exception inner = ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                Application.ReportUnhandled(inner);
                throw;
            }
        }
    }

    internal sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher dispatcher;

        public DispatcherSynchronizationContext(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            dispatcher.BeginInvoke(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (dispatcher.CheckAccess()) { d(state); return; }
            using (var done = new ManualResetEventSlim())
            {
                dispatcher.BeginInvoke(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        /// <summary>
        /// Counted so PumpUntilIdle keeps pumping while an async void method started under this
        /// context is still running.
        /// </summary>
        public override void OperationStarted()
        {
            Interlocked.Increment(ref dispatcher.PendingOperations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref dispatcher.PendingOperations);
            dispatcher.Signal();
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
