// Stand-in for DOTween: the tween manager (driven by UnityEngine.Host.Frame), DOTween.To, DOVirtual,
// the getter/setter and callback delegates and the enums the game names.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // Unset is what a tween has when no ease was set: DOTween's default ease, OutQuad.
    public enum Ease { Unset, Linear, InCubic, OutCubic, OutBounce }

    public enum LoopType { Restart, Yoyo }

    public enum UpdateType { Normal, Fixed }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static int frame;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, Lerp, null);

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            Make(getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * p), null);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            Make(getter, setter, endValue, duration, Vector2.Lerp, null);

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            Make(() => startValue, setter, endValue, duration, Lerp, null);

        public static Sequence Sequence() => Add(new Sequence());

        // Completes the running tweens whose target is this object (withCallbacks: a sequence's inner callbacks too).
        public static int Complete(object target, bool withCallbacks = false)
        {
            List<Tween> hits = active.Where(t => t.active && target != null && t.target == target).ToList();
            foreach (Tween t in hits) t.Finish(withCallbacks);
            return hits.Count;
        }

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        // A tweener from the getter's value (read when it starts) to endValue.
        internal static Tweener Make<T>(DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp, object target)
        {
            T from = default;
            return Add(new Tweener { duration = duration, target = target, startup = () => from = get(), apply = p => set(lerp(from, end, p)) });
        }

        // Plays a new tween from the next frame on; tweens left from before Host.Quit (the frame count went back) are dropped.
        internal static T Add<T>(T t) where T : Tween
        {
            if (Time.frameCount < frame) active.Clear();
            frame = Time.frameCount;
            Host.Frame -= Update;
            Host.Frame += Update;
            active.Add(t);
            return t;
        }

        // A tween put in a sequence is played by it, not on its own.
        internal static void Remove(Tween t) => active.Remove(t);

        static void Update()
        {
            frame = Time.frameCount;
            foreach (Tween t in active.ToArray())
            {
                try
                {
                    t.Step(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.Stop();
                }
            }
            active.RemoveAll(t => !t.active);
        }
    }

    public static class DOVirtual
    {
        // Calls back after the delay (each loop, if looped). The host has no time scale, so ignoreTimeScale changes nothing.
        public static Tweener DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Add(new Tweener { duration = delay, onStep = callback });
    }
}
