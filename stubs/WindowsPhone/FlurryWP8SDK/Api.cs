// Stands in for the Flurry analytics library types FlurryWP8SDK.Api and FlurryWP8SDK.Models.Parameter: records each call as a line.
using System;
using System.Collections.Generic;

namespace FlurryWP8SDK
{
    public static class Api
    {
        private static readonly List<string> logged = new List<string>();

        /// <summary>Raised with a line such as "LogEvent DetailsOnViewComments".</summary>
        public static event Action<string> Logged;

        public static IList<string> All
        {
            get { lock (logged) return logged.ToArray(); }
        }

        /// <summary>
        /// Ignores the API key and contacts no server, unlike the Flurry library, which starts an
        /// analytics session with that key.
        /// </summary>
        public static void StartSession(string apiKey)
        {
            Record("StartSession");
        }

        public static void LogEvent(string eventName)
        {
            Record("LogEvent " + eventName);
        }

        public static void LogPageView()
        {
            Record("LogPageView");
        }

        public static void LogError(string message, Exception exception)
        {
            Record("LogError " + message);
        }

        private static void Record(string line)
        {
            lock (logged) logged.Add(line);
            Action<string> handler = Logged;
            if (handler != null) handler(line);
        }
    }
}

namespace FlurryWP8SDK.Models
{
    public sealed class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}
