// Stands in for the phone platform type Microsoft.Phone.Scheduler.ScheduledActionService: actions kept in memory, agents run on request of the host.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace Microsoft.Phone.Scheduler
{
    public static class ScheduledActionService
    {
        private static readonly Dictionary<string, ScheduledAction> actions = new Dictionary<string, ScheduledAction>();

        public static void Add(ScheduledAction action)
        {
            lock (actions)
            {
                if (actions.ContainsKey(action.Name))
                    throw new InvalidOperationException("A scheduled action named " + action.Name + " already exists.");
                actions.Add(action.Name, action);
            }
        }

        public static ScheduledAction Find(string name)
        {
            ScheduledAction action;
            lock (actions) return actions.TryGetValue(name, out action) ? action : null;
        }

        public static void Remove(string name)
        {
            lock (actions)
            {
                if (!actions.Remove(name))
                    throw new InvalidOperationException("No scheduled action named " + name + ".");
            }
        }

        /// <summary>
        /// Not on the phone: runs the agent as the phone would for the registered task (the manifest's
        /// BackgroundServiceAgent Source and Type), pumping the UI dispatcher until the agent calls
        /// NotifyComplete or Abort, or the phone's 25 seconds are up.
        /// </summary>
        public static AgentExitReason RunAgent(string taskName, string assemblyName, string typeName)
        {
            ScheduledTask task = Find(taskName) as ScheduledTask;
            if (task == null)
                throw new InvalidOperationException("No scheduled task named " + taskName + ".");
            Type type = Assembly.Load(assemblyName).GetType(typeName, true);
            AgentExitReason exit = AgentExitReason.None;
            bool done = false;
            ScheduledTaskAgent agent = (ScheduledTaskAgent)Activator.CreateInstance(type);
            agent.Finished = reason => { exit = reason; done = true; };
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    agent.Invoke(task);
                }
                catch
                {
                    agent.Finish(AgentExitReason.UnhandledException);
                    throw;
                }
            });
            if (!Deployment.Current.Dispatcher.PumpUntil(() => done, TimeSpan.FromSeconds(25)))
                agent.Finish(AgentExitReason.ExecutionTimeExceeded);
            return exit;
        }
    }
}
