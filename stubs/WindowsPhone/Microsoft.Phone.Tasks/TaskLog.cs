// Part of the phone platform stand-in: records what the launchers and choosers (and Windows.System.Launcher) showed.
using System;
using System.Collections.Generic;

namespace Microsoft.Phone.Tasks
{
    public static class TaskLog
    {
        private static readonly List<string> shown = new List<string>();

        /// <summary>Raised with a line such as "EmailComposeTask: To=a@b.c, Subject=..., Body=...".</summary>
        public static event Action<string> Shown;

        public static IList<string> All
        {
            get { lock (shown) return shown.ToArray(); }
        }

        public static void Clear()
        {
            lock (shown) shown.Clear();
        }

        internal static void Record(string line)
        {
            lock (shown) shown.Add(line);
            Action<string> handler = Shown;
            if (handler != null) handler(line);
        }
    }
}
