using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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

        // Stops the player and starts a new process' worth of state on the same saved data.
        protected void Restart()
        {
            Host.Quit();
            PlayerPrefs.Reload();
            foreach (Type type in typeof(Level).Assembly.GetTypes().Concat(typeof(MaxSdk).Assembly.GetTypes()))
            {
                if (type.IsGenericTypeDefinition || type.Namespace?.StartsWith("UnityEngine") == true) continue;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (type.TypeInitializer != null) Rerun(type.TypeInitializer);
            }
        }

        // Runs a type initializer again; reflection's Invoke runs it only once a process.
        static void Rerun(ConstructorInfo init)
        {
            var method = new DynamicMethod("cctor", null, Type.EmptyTypes, init.Module, true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Call, init);
            il.Emit(OpCodes.Ret);
            method.Invoke(null, null);
        }

        public void Dispose()
        {
            Host.Quit();
            PlayerPrefs.Reload();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
