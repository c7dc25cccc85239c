// Stand-in for the App Center analytics and crash service: events and errors are recorded in
// memory, nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static List<(string Name, Dictionary<string, string> Properties)> Events { get; } = new List<(string, Dictionary<string, string>)>();

        public static void TrackEvent(string name, Dictionary<string, string> properties = null)
        {
            lock (Events)
                Events.Add((name, properties));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static List<(Exception Error, Dictionary<string, string> Properties)> Errors { get; } = new List<(Exception, Dictionary<string, string>)>();

        public static void TrackError(Exception exception, Dictionary<string, string> properties = null)
        {
            lock (Errors)
                Errors.Add((exception, properties));
        }
    }
}
