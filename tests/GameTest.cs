using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using QuariRen.Stick;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuariRen.Tests
{
    // Each test is a fresh start of the player: its own data folder, no objects, and the static state
    // of the game and of the service stand-ins as a new process has it.
    public abstract class GameTest : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "stick-tests-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
            Restart();
        }

        static Dictionary<FieldInfo, object> firstValues;

        // Stops the player and starts a new process' worth of state on the same saved data: every
        // static field of the game and of the service stand-ins back to its first value, and the
        // collections they hold emptied.
        protected void Restart()
        {
            Host.Quit();
            PlayerPrefs.Reload();
            if (firstValues == null)
            {
                var types = typeof(Level).Assembly.GetTypes().Concat(typeof(MaxSdk).Assembly.GetTypes())
                    .Where(t => !t.IsGenericTypeDefinition && t.Namespace?.StartsWith("UnityEngine") != true);
                var fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral);
                firstValues = fields.ToDictionary(f => f, f => f.GetValue(null));
            }
            foreach (var pair in firstValues)
            {
                if (!pair.Key.IsInitOnly) pair.Key.SetValue(null, pair.Value);
                if (pair.Value is System.Collections.IEnumerable && !(pair.Value is string))
                    pair.Value.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(pair.Value, null);
            }
        }

        public void Dispose()
        {
            Host.Quit();
            PlayerPrefs.Reload();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
