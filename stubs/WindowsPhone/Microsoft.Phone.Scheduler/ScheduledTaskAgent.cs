// Stands in for the phone platform types Microsoft.Phone.BackgroundAgent and Microsoft.Phone.Scheduler.ScheduledTaskAgent.
using System;
using System.Threading;

namespace Microsoft.Phone
{
    public abstract class BackgroundAgent
    {
        internal Action<Scheduler.AgentExitReason> Finished;

        protected void NotifyComplete()
        {
            Finish(Scheduler.AgentExitReason.Completed);
        }

        protected void Abort()
        {
            Finish(Scheduler.AgentExitReason.Aborted);
        }

        internal void Finish(Scheduler.AgentExitReason reason)
        {
            // Only the first ending counts: the exchange clears Finished, so later NotifyComplete,
            // Abort or timeout calls report nothing.
            Action<Scheduler.AgentExitReason> finished = Interlocked.Exchange(ref Finished, null);
            if (finished != null) finished(reason);
        }
    }
}

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledTaskAgent : BackgroundAgent
    {
        protected abstract void OnInvoke(ScheduledTask task);

        internal void Invoke(ScheduledTask task)
        {
            OnInvoke(task);
        }
    }
}
