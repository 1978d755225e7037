/*
 * Wraps UnityEngine.Debug logging so that calls are compiled in only when DEFINE_1 or DEFINE_2 is
 * defined.
 */
using System.Diagnostics;
using UnityEngine;

namespace QuariRen.Core
{
    public static class JoyLogger
    {
        // Static methods.

        [Conditional("DEFINE_1")]
        [Conditional("DEFINE_2")]
        public static void Log(string text) { UnityEngine.Debug.Log(text); }

        [Conditional("DEFINE_1")]
        [Conditional("DEFINE_2")]
        public static void LogError(string text) { UnityEngine.Debug.LogError(text); }

        /// <summary>
        /// When neither symbol is defined at the call site, the compiler drops the whole call,
        /// including evaluation of its arguments and the params array.
        /// </summary>
        [Conditional("DEFINE_1")]
        [Conditional("DEFINE_2")]
        public static void LogFormat(string format, params object[] args) { UnityEngine.Debug.LogFormat(format, args); }

        [Conditional("DEFINE_1")]
        [Conditional("DEFINE_2")]
        public static void LogWarning(string text) { UnityEngine.Debug.LogWarning(text); }

        [Conditional("DEFINE_1")]
        [Conditional("DEFINE_2")]
        public static void LogErrorFormat(string format, params object[] args) { UnityEngine.Debug.LogErrorFormat(format, args); }
    }
}
