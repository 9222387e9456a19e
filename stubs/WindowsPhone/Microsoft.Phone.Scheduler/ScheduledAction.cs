// Stands in for the phone platform types Microsoft.Phone.Scheduler.ScheduledAction, ScheduledTask, PeriodicTask and AgentExitReason.
using System;

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public DateTime ExpirationTime { get; set; }
    }

    public abstract class ScheduledTask : ScheduledAction
    {
        protected ScheduledTask(string name) : base(name)
        {
        }

        public string Description { get; set; }
    }

    public sealed class PeriodicTask : ScheduledTask
    {
        public PeriodicTask(string name) : base(name)
        {
        }
    }

    public enum AgentExitReason
    {
        None,
        Completed,
        Aborted,
        ExecutionTimeExceeded,
        UnhandledException
    }
}
