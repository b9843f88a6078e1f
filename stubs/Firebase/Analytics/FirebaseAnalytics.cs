// Replacement for Firebase Analytics (own code, not Firebase's): no server is reached. While
// collection is enabled, each event, user property and screen is kept in Recorded and logged.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        static bool collecting;
        public static readonly List<string> Recorded = new List<string>();

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            collecting = enabled;
        }

        /// <summary>The parameter's value is a string or a number.</summary>
        public static void LogEvent(string name, string parameterName, object parameterValue)
        {
            Record("event " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void SetUserProperty(string name, string property)
        {
            Record("property " + name + "=" + property);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Record("screen " + screenName + " " + screenClass);
        }

        static void Record(string line)
        {
            if (!collecting)
                return;
            Recorded.Add(line);
            Debug.Log("Analytics: " + line);
        }
    }
}
