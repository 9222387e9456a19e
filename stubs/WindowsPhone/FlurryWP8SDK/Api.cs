// Stands in for the Flurry analytics library types FlurryWP8SDK.Api and FlurryWP8SDK.Models.Parameter: accepts the calls, records nothing.
using System;

namespace FlurryWP8SDK
{
    public static class Api
    {
        public static void StartSession(string apiKey)
        {
        }

        public static void LogEvent(string eventName)
        {
        }

        public static void LogPageView()
        {
        }

        public static void LogError(string message, Exception exception)
        {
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
