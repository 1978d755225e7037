using System;
using System.Collections.Generic;

namespace QuariRen.Stick
{
    /// <summary>
    /// Carries the typed delegate events: listeners are combined per delegate type, and a sender
    /// raises them with GetEvent&lt;T&gt;()?.Invoke(...).
    /// </summary>
    public static class EventDispatcher
    {
        private static readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

        public static void AddListener<T>(T listener) where T : Delegate
        {
            listeners[typeof(T)] = Delegate.Combine(GetEvent<T>(), listener);
        }

        public static void RemoveListener<T>(T listener) where T : Delegate
        {
            listeners[typeof(T)] = Delegate.Remove(GetEvent<T>(), listener);
        }

        public static T GetEvent<T>() where T : Delegate
        {
            return listeners.TryGetValue(typeof(T), out Delegate combined) ? (T)combined : null;
        }
    }
}
