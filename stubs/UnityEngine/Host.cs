// Stand-in for the Unity player loop: the one entry point through which the example and the tests
// run frames (fixed steps of 1/60 s), tap an object, look at the screen and register prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Action> nextFrame = new List<Action>();
        static readonly DateTime started = DateTime.Now;
        static double skipped;
        internal static bool BuildingAsset;

        // Raised once a frame after the scripts' Update; the tween engine and services run here.
        public static event Action Frame;

        // The clock of the simulated player: real time, moved on by the frames that were run and by Skip.
        public static DateTime Now
        {
            get
            {
                double real = (DateTime.Now - started).TotalSeconds;
                return started.AddSeconds(Math.Max(real, Time.time) + skipped);
            }
        }

        // Moves the clock of the simulated player on without running frames, as while the player is away.
        public static void Skip(double seconds) => skipped += seconds;

        public static void NextFrame(Action action) => nextFrame.Add(action);

        // Builds a prefab (kept out of the scene, no lifecycle) and registers it for Resources.Load.
        public static GameObject RegisterPrefab(string path, Action<GameObject> build)
        {
            BuildingAsset = true;
            try
            {
                var go = new GameObject(path.Split('/').Last());
                go.isAsset = true;
                build(go);
                prefabs[path] = go;
                return go;
            }
            finally
            {
                BuildingAsset = false;
            }
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>
        /// Each frame runs FixedUpdate exactly once, before Update. In Unity, FixedUpdate runs as
        /// many times as fixed steps of Time.fixedDeltaTime fit in the elapsed time, which can be
        /// zero or several.
        /// </summary>
        public static void Step()
        {
            Time.time += FrameTime;
            Time.frameCount++;
            List<Action> pending = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action a in pending) a();
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour b in live.Where(b => !b.started && Alive(b)))
            {
                b.started = true;
                Lifecycle.Send(b, "Start");
            }
            foreach (MonoBehaviour b in live.Where(b => b.started && Alive(b))) Lifecycle.Send(b, "FixedUpdate");
            foreach (MonoBehaviour b in live.Where(b => b.started && Alive(b))) Lifecycle.Send(b, "Update");
            foreach (MonoBehaviour b in live.Where(b => Alive(b)))
                foreach (Routine r in b.routines.ToList())
                    if (!r.Step()) b.routines.Remove(r);
            foreach (var inv in invokes.Where(i => i.at <= Time.time + 0.0001f).ToList())
            {
                invokes.Remove(inv);
                if (inv.target != null) Lifecycle.Find(inv.target.GetType(), inv.method)?.Invoke(inv.target, null);
            }
            Frame?.Invoke();
            foreach (MonoBehaviour b in live.Where(b => b.started && Alive(b))) Lifecycle.Send(b, "LateUpdate");
            foreach (var d in destroys.Where(d => d.at <= Time.time + 0.0001f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        static bool Alive(MonoBehaviour b) => !b.destroyed && b.isActiveAndEnabled;

        static List<MonoBehaviour> Behaviours() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        public static IEnumerable<GameObject> AllObjects()
        {
            var stack = new Stack<GameObject>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                yield return go;
                for (int i = go.transform.children.Count - 1; i >= 0; i--) stack.Push(go.transform.children[i].gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float at) => destroys.Add((obj, at));

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) Lifecycle.Deactivate(go);
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour m && m.awoken) Lifecycle.Send(m, "OnDestroy");
                    c.destroyed = true;
                }
                go.transform.SetParent(null, false);
                roots.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.enabledCalled) Lifecycle.Disable(b);
                if (c is MonoBehaviour m && m.awoken) Lifecycle.Send(m, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void ScheduleInvoke(MonoBehaviour target, string method, float at) => invokes.Add((target, method, at));
        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));

        public static GameObject Find(string name) => AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        // A player's tap: the Button's onClick, else the object's pointer handlers.
        public static bool Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            Button button = go.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                for (Transform t = go.transform; t != null; t = t.parent)
                    if (t.GetComponent<CanvasGroup>() is CanvasGroup group && !group.interactable) button = null;
                if (button == null || !button.interactable) return false;
                button.onClick.Invoke();
                return true;
            }
            var data = new PointerEventData();
            var handlers = go.GetComponents<IEventSystemHandler>();
            foreach (var h in handlers.OfType<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in handlers.OfType<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (var h in handlers.OfType<IPointerClickHandler>()) h.OnPointerClick(data);
            return handlers.Length > 0;
        }

        public static bool Tap(string name) => Tap(Find(name));

        // The stand-in for looking at the screen: every active object with its text and sprite.
        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (GameObject root in roots.ToList()) Describe(root, 0, sb);
            return sb.ToString();
        }

        static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled) sb.Append(" \"").Append(text.text).Append('"');
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']');
            if (go.GetComponent<Slider>() is Slider slider) sb.Append(' ').Append(slider.value.ToString("0.00"));
            if (go.GetComponent<Button>() is Button b && !b.interactable) sb.Append(" (disabled)");
            sb.AppendLine();
            foreach (Transform child in go.transform.children.ToList()) Describe(child.gameObject, depth + 1, sb);
        }

        // Raised by the example when the player leaves and comes back to the app.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours()) Lifecycle.Send(b, "OnApplicationPause", paused);
        }

        // Ends the player: OnApplicationQuit, prefs written, and the scene cleared for a new start.
        public static void Quit()
        {
            foreach (MonoBehaviour b in Behaviours()) Lifecycle.Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            destroys.Clear();
            invokes.Clear();
            nextFrame.Clear();
            prefabs.Clear();
            Frame = null;
            Time.time = 0;
            skipped = 0;
            Time.frameCount = 0;
        }
    }

    // Instantiate's deep copy: the hierarchy, its components and their fields; references to objects
    // inside the copied hierarchy point at the copies.
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.activeSelfValue = source.activeSelfValue;
            copy.transform.SetParent(parent, false);
            if (parent == null && !Host.roots.Contains(copy)) Host.roots.Add(copy);
            if (!copy.IsAsset && copy.activeInHierarchy) Lifecycle.Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            bool wasBuilding = Host.BuildingAsset;
            Host.BuildingAsset = true;
            var copy = new GameObject(source.name);
            Host.BuildingAsset = wasBuilding;
            copy.isAsset = false;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            for (int i = 0; i < source.components.Count; i++)
            {
                Component c = source.components[i];
                Component n = i == 0 ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (i == 0 && c is RectTransform) { n = new RectTransform(); copy.transform.MoveTo((Transform)n); copy.components[0] = n; }
                n.gameObject = copy;
                if (i > 0) copy.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                map[c] = n;
            }
            Transform t = source.transform, nt = copy.transform;
            nt.localPosition = t.localPosition;
            nt.localScale = t.localScale;
            nt.localEulerAngles = t.localEulerAngles;
            // Unity also copies a RectTransform's anchors, pivot and anchored position. Here only
            // position, scale, rotation and sizeDelta are carried over.
            if (t is RectTransform rt) ((RectTransform)nt).sizeDelta = rt.sizeDelta;
            foreach (Transform child in t.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(nt);
            }
            return copy;
        }

        /// <summary>
        /// Unity's Instantiate copies only serialized fields, so private non-serialized fields
        /// start at their defaults in the copy. This copies every instance field declared below
        /// MonoBehaviour, Behaviour and Component, private ones included. That is why a component
        /// such as SkeletonAnimation resets its cached state in Awake.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly || !f.FieldType.IsValueType)
                        f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType && !IsSerializable(value.GetType())) return value;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            switch (value)
            {
                case Object _: return value;
                // Unity does not serialize plain delegate fields, so a copy would hold null or the
                // field's initializer. Here each delegate is copied, and any part whose target
                // lies inside the cloned hierarchy is rebound to the copy.
                case Delegate d: return Remap(d, map);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case System.Collections.IList list when value.GetType().IsGenericType:
                    var newList = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Copy(item, map));
                    return newList;
            }
            if (!IsSerializable(value.GetType())) return value;
            object copy = value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
            if (!value.GetType().IsValueType) map[value] = copy;
            for (Type t = value.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Copy(f.GetValue(value), map));
            return copy;
        }

        static bool IsSerializable(Type t) =>
            t.IsSerializable && !t.IsPrimitive && !t.IsEnum && t.Namespace?.StartsWith("System") != true || typeof(Events.UnityEventBase).IsAssignableFrom(t);

        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate next = part.Target != null && map.TryGetValue(part.Target, out object target)
                    ? Delegate.CreateDelegate(part.GetType(), target, part.Method)
                    : part;
                result = Delegate.Combine(result, next);
            }
            return result;
        }
    }
}
