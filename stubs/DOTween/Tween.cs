// Stand-in for DOTween: Tween, Tweener and Sequence, played on a timeline with delay, loops (Restart,
// Yoyo, -1 = forever) and the real ease curves.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        const float Eps = 1e-4f;
        public TweenCallback onKill;
        internal TweenCallback onComplete, onStep;
        internal object target;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool active = true, started, completed;
        float elapsed;
        int loopsDone;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool Dead => target is UnityEngine.Object o && o == null;

        internal abstract void Startup();
        internal abstract void Apply(float position, int loop, bool callbacks);

        internal void Init()
        {
            if (started) return;
            started = true;
            Startup();
        }

        // One frame of a tween played on its own; a destroyed target kills it quietly.
        internal void Step(float dt)
        {
            if (!active) return;
            if (Dead)
            {
                Stop();
                return;
            }
            elapsed += dt;
            if (elapsed >= delay - Eps) Goto(Math.Max(0, elapsed - delay), true);
            if (completed) Stop();
        }

        // Moves to time t after the delay: the loop and its position, then the step and complete callbacks.
        internal void Goto(float t, bool callbacks)
        {
            Init();
            if (loops >= 0 && t >= FullDuration - Eps) t = FullDuration;
            int loop = duration > 0 ? (int)(t / duration) : Math.Max(loops, 1);
            int done = loops >= 0 ? Math.Min(loop, loops) : loop;
            if (loops >= 0 && loop >= loops) loop = loops - 1;
            float p = duration > 0 ? Math.Min(1, t / duration - loop) : 1;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p, loop, callbacks);
            for (; active && loopsDone < done; loopsDone++)
                if (callbacks) onStep?.Invoke();
            if (!active || done != loops || completed || !callbacks) return;
            completed = true;
            onComplete?.Invoke();
        }

        // Goes to the end (OnComplete once) and is killed.
        internal void Finish(bool withCallbacks)
        {
            if (!active) return;
            Goto(loops < 0 ? duration : FullDuration, withCallbacks);
            if (active && !completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
            Stop();
        }

        internal void Stop()
        {
            if (!active) return;
            active = false;
            onKill?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float position, int loop, bool callbacks) => apply?.Invoke(Evaluate(ease, position));

        /// <summary>
        /// Any ease not listed here falls to p * (2 - p), the OutQuad curve, in this stub, while
        /// DOTween evaluates each Ease value with its own curve; a tween set to, say, an InOut ease
        /// moves here with the OutQuad shape.
        /// </summary>
        static float Evaluate(Ease ease, float p) => ease switch
        {
            Ease.Linear => p,
            Ease.InCubic => p * p * p,
            Ease.OutCubic => 1 - (1 - p) * (1 - p) * (1 - p),
            Ease.OutBounce => OutBounce(p),
            _ => p * (2 - p),
        };

        static float OutBounce(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            if (p < 1 / d) return n * p * p;
            if (p < 2 / d) return n * (p -= 1.5f / d) * p + 0.75f;
            if (p < 2.5f / d) return n * (p -= 2.25f / d) * p + 0.9375f;
            return n * (p -= 2.625f / d) * p + 0.984375f;
        }
    }

    // A timeline of tweens and callbacks; the tweens put in it start when it reaches them.
    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float last = -1;
        int lastLoop;

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence AppendCallback(TweenCallback callback) => InsertCallback(duration, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Add(atPosition, null, callback, 0);

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Remove(t);
            return Add(atPosition + t.delay, t, null, t.FullDuration);
        }

        Sequence Add(float at, Tween tween, TweenCallback callback, float length)
        {
            items.Add((at, tween, callback));
            duration = Math.Max(duration, at + length);
            return this;
        }

        internal override void Startup() { }

        // A callback runs when the play head passes its time, either way; a restarted loop begins before 0.
        internal override void Apply(float position, int loop, bool callbacks)
        {
            float now = position * duration;
            if (loop != lastLoop && loopType == LoopType.Restart) last = -1;
            lastLoop = loop;
            for (int i = 0; i < items.Count && active; i++)
            {
                (float at, Tween tween, TweenCallback callback) = items[i];
                if (tween == null)
                {
                    if (callbacks && (last < now ? last < at && at <= now : now <= at && at < last)) callback();
                }
                else if ((now >= at || tween.started) && tween.active && !tween.Dead) tween.Goto(Math.Max(0, now - at), callbacks);
            }
            last = now;
        }
    }
}
