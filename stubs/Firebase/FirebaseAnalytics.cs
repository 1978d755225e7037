// Stand-in for Firebase Analytics: logs each event and keeps it in a list; no server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string name, string value) { Name = name; Value = value; }
        public Parameter(string name, long value) { Name = name; Value = value; }
        public Parameter(string name, double value) { Name = name; Value = value; }

        public override string ToString() => Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public static class FirebaseAnalytics
    {
        public static readonly List<string> Logged = new List<string>();

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);
        public static void LogEvent(string name, string paramName, int value) => LogEvent(name, new Parameter(paramName, value));
        public static void LogEvent(string name, string paramName, long value) => LogEvent(name, new Parameter(paramName, value));
        public static void LogEvent(string name, string paramName, double value) => LogEvent(name, new Parameter(paramName, value));
        public static void LogEvent(string name, string paramName, string value) => LogEvent(name, new Parameter(paramName, value));

        /// <summary>
        /// Event and parameter names are not checked here, while the real SDK drops events whose
        /// names break its length and character rules, so the Logged list can hold events Analytics
        /// would never record.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = string.Join(" ", new[] { name }.Concat(parameters.Select(p => p.ToString())));
            Logged.Add(line);
            UnityEngine.Debug.Log($"[Firebase] {line}");
        }
    }
}
