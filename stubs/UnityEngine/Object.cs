// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour: the lifecycle in
// Unity's order (Awake/OnEnable on add, Start before the first Update, OnDisable/OnEnable on
// SetActive, OnDestroy at the end of the frame), coroutines, Invoke and Instantiate. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        // A component's name is its GameObject's.
        public string name
        {
            get => this is Component c && c.gameObject is GameObject go ? go.name : objectName;
            set
            {
                if (this is Component c && c.gameObject is GameObject go) go.name = value;
                else objectName = value;
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            Host.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, null);
            Transform t = copy as Transform ?? (copy as Component)?.transform ?? (copy as GameObject)?.transform;
            if (t != null) t.position = position;
            return copy;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = Cloner.Clone(source, parent);
            if (original is GameObject) return (T)(Object)clone;
            int index = source.components.IndexOf((Component)(Object)original);
            return (T)(Object)clone.components[index];
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object =>
            Host.AllObjects().SelectMany(g => g.components).OfType<T>().FirstOrDefault(c => includeInactive || ((Component)(Object)c).gameObject.activeInHierarchy);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Host.BuildingAsset;
            components.Add(new Transform { gameObject = this });
            if (!isAsset) Host.roots.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.isAsset;

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                var rect = new RectTransform { gameObject = this };
                transform.MoveTo(rect);
                components[0] = rect;
                return rect;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !IsAsset) Lifecycle.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, list, includeInactive);
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            if (IsAsset || wasActive == activeInHierarchy) return;
            if (value) Lifecycle.Activate(this); else Lifecycle.Deactivate(this);
        }

        public static GameObject Find(string name) => Host.Find(name);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Host.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        internal bool awoken, started, enabledCalled;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Lifecycle.Enable(this); else Lifecycle.Disable(this);
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Routine> routines = new List<Routine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Routine(this, routine);
            routines.Add(r);
            r.Step();
            return r.handle;
        }

        public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.Stop(routine));
        public void StopCoroutine(Coroutine routine) => routines.RemoveAll(r => r.Stop(routine));

        public void StopAllCoroutines()
        {
            foreach (Routine r in routines) r.handle.done = true;
            routines.Clear();
        }

        public void Invoke(string methodName, float time) => Host.ScheduleInvoke(this, methodName, Time.time + time);
        public void CancelInvoke() => Host.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    internal sealed class Routine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly Coroutine handle = new Coroutine();
        object waiting;
        float resumeAt;

        public Routine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            stack.Push(root);
        }

        public bool Stop(object what)
        {
            if (!stack.Contains(what) && what != handle) return false;
            handle.done = true;
            return true;
        }

        bool Ready()
        {
            switch (waiting)
            {
                case WaitForSeconds _: return Time.time >= resumeAt - 0.0001f;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        // Runs the routine until its next wait; false once it has finished.
        public bool Step()
        {
            if (handle.done) return false;
            if (!Ready()) return true;
            waiting = null;
            while (stack.Count > 0)
            {
                if (handle.done || owner.destroyed) return false;
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waiting = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (Ready() && y != null && !(y is WaitForSeconds)) continue;
                return true;
            }
            handle.done = true;
            return false;
        }
    }

    // Calls the engine messages (Awake, Start, Update ...) that scripts declare, as Unity does.
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo Find(Type type, string method)
        {
            if (cache.TryGetValue((type, method), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method && (m.GetParameters().Length == 0 || method == "OnApplicationPause"));
            return cache[(type, method)] = found;
        }

        public static void Send(Component c, string method, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), method);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        public static void Awaken(Component c)
        {
            if (!(c is Behaviour b))
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake");
            }
            if (b.enabled && !b.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }

        public static void Enable(Behaviour b)
        {
            b.enabledCalled = true;
            if (b is MonoBehaviour) Send(b, "OnEnable");
        }

        public static void Disable(Behaviour b)
        {
            b.enabledCalled = false;
            if (b is MonoBehaviour m)
            {
                Send(b, "OnDisable");
                m.StopAllCoroutines();
            }
        }

        public static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        public static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is Behaviour b && b.enabledCalled) Disable(b);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }
    }
}
