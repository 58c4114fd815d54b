// Stand-in for the Unity Analytics service: each event prints one line (name and data) and is kept
// for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Every event sent this run, in order.</summary>
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> sent = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            sent.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            Console.WriteLine("[Analytics] " + customEventName + string.Concat(eventData.Select(e => " " + e.Key.Trim() + "=" + e.Value)));
            return AnalyticsResult.Ok;
        }
    }
}
